/*
 * Classifies a product family from a one-character kind code and a number, working out a section,
 * a category type and a group once, in the constructor. The number carries two parts. The part
 * from the tens upward (SetIndex) picks a set and the last digit (CategoryIndex) picks a category.
 * Condensing units instead match the whole integer (CategoryValue). Compressors, condensing units
 * and components each decode these numbers with their own table, and any other kind falls to
 * Other/Unknown. Read-only properties then derive technology, placement, subcategory and selection
 * rules from the same kind and number.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    [Serializable()]
	public class Family
	{
		public string name { get; private set; }
		public int index { get; private set; }
		public char kind { get; private set; }
		public char brand { get; private set; }
        /// <summary>
        /// Both 'C' and 'H' count as compressors, 'U' as condensing units and 'V' as components.
        /// Any other character, including lowercase, gives Unknown, which SetGroupsAndCategories
        /// then classifies as Other/Unknown.
        /// </summary>
        public FamilyKind FamilyKind
        {
            get
            {
                switch (kind)
                {
                    case 'C':
                    case 'H':
                        return FamilyKind.Compressor;
                    case 'U':
                        return FamilyKind.CondensingUnit;
                    case 'V':
                        return FamilyKind.Component;
                    default:
                        return FamilyKind.Unknown;
                }

            }
        }

        /// <summary>
        /// SetGroupsAndCategories reads kind, Value and index, so all three must be assigned before
        /// it is called. Section, CategoryType and Group are not recomputed later, even if a
        /// subclass changes Value.
        /// </summary>
        public Family(string aName, int anID, char compUnit, double value, char headerBrand)
		{
			name = aName;
			index = anID;
			kind = compUnit;
			Value = value;
            brand = headerBrand;
            SetGroupsAndCategories();
		}
		override public string ToString(){ return name; }

		protected double Value { get; set; }
		/// <summary>
		/// Drops the last digit and divides by ten, truncating toward zero. Value 13 gives (13 -
		/// 3)/10 = 1, 102 gives (102 - 2)/10 = 10, and 12.5 gives (12.5 - 2.5)/10 = 1.
		/// </summary>
		public int SetIndex {
			get
			{
				return (int)((Value - (Value % 10d))/10d);
			}
		}

		/// <summary>
		/// Last digit of the integer part: 13 gives 3, 102 gives 2, and 12.5 gives 2 after
		/// truncating 2.5. The C# remainder keeps the sign, so -13 gives -3, which matches no case
		/// and ends as Unknown.
		/// </summary>
		public int CategoryIndex
		{
			get
			{
				return (int)(Value % 10d);
			}
		}

		/// <summary>
		/// Condensing-unit category, technology and placement match on this truncated whole value
		/// rather than on its digits.
		/// </summary>
		public int CategoryValue
		{
			get
			{
				return (int)Value;
			}
		}

		public FamilySection Section { get; private set; }
		public CategoryType CategoryType { get; private set; }
        public FamilyGroup Group { get; private set; }

		/// <summary>
		/// Sets the three values per kind, then applies an HLR override for value 102 after every
		/// branch, so the override wins over any category chosen above.
		/// </summary>
		private void SetGroupsAndCategories()
		{
            //condensing units
			if (FamilyKind == FamilyKind.CondensingUnit)
			{
				#region set Section
				// Condensing-unit sections follow the tens part: 0 scroll, 1 EasyCool, 2
				// semi-hermetic, and anything else (such as 10 for value 102) Other.
				switch (SetIndex)
				{
					case 0:
							Section = FamilySection.ScrollCondensingUnits;
							break;
					case 1:
							Section = FamilySection.EasyCoolCondensingUnits;
							break;
					case 2:
							Section = FamilySection.SemiHermeticCondensingUnits;
							break;
					default:
							Section = FamilySection.Other;
							break;
				}
				#endregion

				#region set CategoryType
				// Matches the whole number, not its digits: value 13 is Indoor even though its
				// section is EasyCool. Unlisted values give Unknown.
				switch ((int)Value)
				{
					case 1:
					case 13:
                            CategoryType = CategoryType.Indoor;
							break;

					case 2:
					case 102:
                            CategoryType = CategoryType.HLR;
							break;

					case 11:
                            CategoryType = CategoryType.ScrollCDU;
							break;
					
					case 21:
                            CategoryType = CategoryType.HermeticUnits;
							break;
					
					case 22:
                            CategoryType = CategoryType.FractionalUnits;
							break;
					
					case 12:
                            CategoryType = CategoryType.OutdoorNetwork;
							break;

					case 9:
					case 19:
					case 29:
                            CategoryType = CategoryType.Other;
							break;
					
					default:
							CategoryType = CategoryType.Unknown;
							break;
				}
                #endregion

                // The cast goes by underlying integer, so each CategoryType reached here needs a
                // FamilyGroup member with the same number.
                Group = (FamilyGroup)CategoryType;
            }

            // select controls
            else if (FamilyKind == FamilyKind.Component)
            {
                Section = FamilySection.ObbemexControls;

                #region set CategoryType
                // For components the last digit picks a category family and the set refines it.
                // Value 12 (digit 2, set 1) is electro expansion, while 22 (digit 2, set 2) is oil
                // management.
                switch (CategoryIndex)
				{
    				case 1:
    								if (SetIndex == 2) {
                                        CategoryType = CategoryType.ObbemexTXVHermetic;
											}
											else if (SetIndex == 3) {
                                        CategoryType= CategoryType.ObbemexLiquidInjection;
											}
											else {
                                        CategoryType= CategoryType.ObbemexTXV;
											}

    								break;
    				case 2:
                            if (SetIndex == 2)
							{
                                CategoryType = CategoryType.OilManagement;
							}
							else
							{
                                CategoryType = CategoryType.ObbemexElectroExpansion;
							}
							break;
    				case 3:
                            if (SetIndex == 2)
							{
                                CategoryType = CategoryType.HotGasSolenoid;
							}
							else if (SetIndex == 0) {
                                CategoryType= CategoryType.LiquidLineSolenoid;
							}
							else {
                                CategoryType= CategoryType.HotGasBypass;
							}
    								break;
    				// When the set is not 1, 2 or 3, the family id decides: 2021 is an oil
    				// separator and 2022 a suction accumulator. Two families sharing value 4
    				// therefore differ only by id.
    				case 4:
                            if (SetIndex == 2) {
                                CategoryType = CategoryType.SuctionLineSolenoid;
                            } else if (SetIndex == 3) {
                                CategoryType = CategoryType.ObbemexLiquidInjection;
                            } else if (SetIndex == 1) {
                                CategoryType = CategoryType.SuctionDuty;
                            } else if (index == 2021) {
                                CategoryType = CategoryType.OilSeparator;
                            } else if (index == 2022) {
                                CategoryType = CategoryType.SuctionAccumulator;
                            } else {
                                CategoryType = CategoryType.Unknown;
                            }
                            break;
    				case 5:
                        if (SetIndex == 3)
                            CategoryType = CategoryType.ObbemexLiquidInjection;
                        else
                            CategoryType = CategoryType.LiquidHeadPressureDuty;
                        break;

    				case 6:
    								if (SetIndex == 1) {
                                        CategoryType= CategoryType.HeatReclaim;
											}
											else if (SetIndex == 3) {
                                        CategoryType= CategoryType.HotGasBypassRegulator;
											}
											else {
                                        CategoryType= CategoryType.LiquidLineFilterDrier;
                                    }
                        break;
    				case 7:
									if (SetIndex == 1) {
                                        CategoryType= CategoryType.ObbemexHPV;
											}
											else if (SetIndex == 3) {
                                        CategoryType= CategoryType.EvapBypassRegulator;
											}
											else {
                                        CategoryType= CategoryType.SuctionLineFilterDrier;
                                    }
										break;
					case 8:
                        CategoryType = CategoryType.ObbemexBPV;
						break;
					default:
                        CategoryType = CategoryType.Unknown;
                        break;
				}
				#endregion

                #region set specialized Group for Accumulators and OilSeparators
                // These two categories share one misc group instead of a group cast from their
                // category; AllowSelectionWithinGroup checks this group.
                if (CategoryType == CategoryType.SuctionAccumulator || CategoryType == CategoryType.OilSeparator)
                {
                    Group = FamilyGroup.ObbemexMisc;
                }
                else
                    Group = (FamilyGroup)CategoryType;
                #endregion
            }
            else if (FamilyKind == FamilyKind.Compressor)
            {
                #region set Section
                // Compressor sections: set 0 scroll, 1 semi-hermetic, 10 scroll condensing units,
                // anything else Other.
                switch (SetIndex)
                {
                    case 0:
                        Section = FamilySection.ScrollCompressors;
                        break;
                    case 1:
                        Section = FamilySection.SemiHermeticCompressors;
                        break;
                    case 10:
                        Section = FamilySection.ScrollCondensingUnits;
                        break;
                    default:
                        Section = FamilySection.Other;
                        break;
                }
                #endregion

                #region set CategoryType
                // Digits 1 to 4 split on whether the set is 0, so value 1 is Refrigeration and 11
                // is Stream. Digits 5, 8 and 9 ignore the set.
                switch (CategoryIndex)
                {
                    //Scroll, Semi-hermetic Indoor
                    case 1:
                        CategoryType = (SetIndex == 0) ? CategoryType.Refrigeration : CategoryType.Stream;
                        break;
                    //Scroll, Semi-hermetic Outdoor
                    case 2:
                        CategoryType = (SetIndex == 0) ? CategoryType.AirCon : CategoryType.Valrerix;
                        break;
                    //Scroll, Semi-hermetic IndoorMTPH
                    case 3:
                        CategoryType = (SetIndex == 0) ? CategoryType.Heating : CategoryType.ServiceCompressor;
                        break;
                    //CDU
                    case 4:
                        CategoryType = 	(SetIndex == 0) ? CategoryType.Other : CategoryType.PreviousGen;
                        break;
                    //Hermetic
                    case 5:
                        CategoryType = CategoryType.Hermetic;
                        break;
                    //Other
                    case 8:
                        CategoryType = CategoryType.Other;
                        break;
                    //Competitor
                    case 9:
                        CategoryType = CategoryType.Competitor;
                        break;
                    default:
                        CategoryType = CategoryType.Unknown;
                        break;
                }
                #endregion

                Group = (FamilyGroup)CategoryType;
            }
            else
            {
                // Unknown kinds get no decoding, but the value-102 override below still applies to
                // them.
                Section = FamilySection.Other;
                CategoryType = CategoryType.Unknown;
                Group = FamilyGroup.Unknown;
            }

            #region HLR condensing units (special)
            // Example: a compressor with value 102 first gets set 10, digit 2, category Valrerix
            // and a cast group, then ends here as HLR with group HLR.
            if ((int)Value == 102)
            {
                CategoryType = CategoryType.HLR;
                Group = FamilyGroup.HLR;
            }
			#endregion
        }

        #region Properties
            /// <summary>
            /// Only one combination is recognised: a component in oil management whose id is 236.
            /// </summary>
            public SubCategoryType SubCategoryType
            {
                get
                {
                    // level type
                    if (FamilyKind == FamilyKind.Component && CategoryType == CategoryType.OilManagement &&
                        index == 236)
                        return SubCategoryType.LevelWater;
                    return SubCategoryType.Unknown;
                }
            }

            /// <summary>
            /// Compressors with values 1 to 3 are scrolls, 11 to 14 pistons and the rest Others.
            /// Condensing units use their own list, where 102 counts as scroll. Components and
            /// unknown kinds get NotSet.
            /// </summary>
            public TechnologyType TechnologyType
            {
                get
                {
                    if (FamilyKind == FamilyKind.Compressor)
                        switch (CategoryValue)
                        {
                            case 1:
                            case 2:
                            case 3:
                                return TechnologyType.Scrolls;
                            case 11:
                            case 12:
                            case 13:
                            case 14:
                                return TechnologyType.Pistons;
                            default:
                                return TechnologyType.Others;
                        }

                    if (FamilyKind == FamilyKind.CondensingUnit)
                        switch (CategoryValue)
                        {
                            case 1:
                            case 9:
                            case 11:
                            case 12:
                            case 13:
                            case 19:
                            case 102:
                                return TechnologyType.Scrolls;
                            case 21:
                            case 22:
                            case 29:
                                return TechnologyType.Pistons;
                            default:
                                return TechnologyType.Others;
                        }
                    // default
                    return TechnologyType.NotSet;
                }
            }

            /// <summary>
            /// Only condensing units get a placement; for example 13 is indoor and 12 outdoor.
            /// Unlisted values and all other kinds give NotSet.
            /// </summary>
            public UnitPlacementType UnitPlacementType
            {
                get
                {
                    if (FamilyKind == FamilyKind.CondensingUnit)
                        switch (CategoryValue)
                        {
                            case 1:
                            case 9:
                            case 13:
                            case 21:
                            case 102:
                                return UnitPlacementType.Indoor;
                            case 11:
                            case 12:
                            case 19:
                            case 22:
                            case 29:
                                return UnitPlacementType.Outdoor;
                            default:
                                return UnitPlacementType.NotSet;
                        }
                    // default
                    return UnitPlacementType.NotSet;
                }
            }


            /// <summary>
            /// Components are always unique, compressors only in set 10 (values 100 up to 110), and
            /// condensing units and unknown kinds never.
            /// </summary>
            public bool IsUniqueSelection
            {
                get
                {
                    if (FamilyKind == FamilyKind.Compressor)
                    {
                        if (SetIndex == 10) // however allow select of H with P or M
                            return true;
                    }
                    else if (FamilyKind == FamilyKind.Component)
                    {
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// True for every component outside the misc group of oil separators and suction
            /// accumulators; false for every other kind.
            /// </summary>
            public bool AllowSelectionWithinGroup
            {
                get
                {
                    if (FamilyKind == FamilyKind.Component)
                        return Group != FamilyGroup.ObbemexMisc;
                    return false;
                }
            }
        #endregion
	}
}
