/*
 * Builds one row of a selection list from a model and its operating conditions, running the
 * model's calculation and copying flags, speed ranges and an error code onto the row. Compressors,
 * condensing units and components each take their own branch. After that, every value is flattened
 * into DataItems: one numeric item per Params name, then text tech items from the model's data
 * tables, then SEPR/COP items for condensing units. The lookup methods and SetVisibility read
 * DataItems, matching numeric items by Parameter and tech items by a string key. Only the
 * constructor fills DataItems.
 */
using SelectBusiness.SelectObjects;
using SelectConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.Models
{
    public class SelectionListCompressor
    {
        public Refrigerant Refrigerant { get; set; }

        public bool IsInverter { get; set; }

        public bool IsDigital { get; set; }
        
        public bool IsCompressor { get; set; }

        public bool IsValve { get; set; }
        
        public bool IsHLR { get; set; }

        public bool IsFilterDrier => Is(CategoryType.SuctionLineFilterDrier) || Is(CategoryType.LiquidLineFilterDrier);
        
        public bool IsSolenoid => Is(CategoryType.LiquidLineSolenoid) || Is(CategoryType.SuctionLineSolenoid) || Is(CategoryType.HotGasSolenoid);

        public bool IsPreliminary { get; set; }

        public bool IsOfficialModel { get; set; }

        public bool IsSynchronous { get; set; }

        public bool IsElectroValve { get; set; }

        public bool IsBoosterCycleCompatible { get; set; }

        public double SpeedHz { get; set; }

        public double SpeedRPM { get; set; }

        public double DriveFreq { get; set; }

        public string VoltageAndPhase { get; set; }

        public ErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Relies on the ErrorCode enum ordering, where every code at or above FirstFatalError
        /// counts as fatal.
        /// </summary>
        public bool IsFatalError => ErrorCode >= ErrorCode.FirstFatalError;

        public bool IsVariableSpeed { get; set; }

        public bool IsMussel { get; set; }

        public bool IsTandemCompressor { get; set; }

        public RestrictionType RestrictionType { get; set; }

        public string CompressorName { get; set; }

        public CategoryType FamilyType { get; set; }

        public FamilyKind FamilyKind { get; set; }

        public int FamilyIndex { get; set; }

        public string Orifice { get; set; }

        public string TempRange { get; set; }

        public string Application { get; set; }

        public string Name { get; set; }

        public int Index { get; set; }

        public bool IsCo2Unit { get; set; }

        public string ValidDriveFrequencyRange { get; set; }

        public string ValidCompressorSpeedRange { get; set; }

        public bool HasValidCompressorRange { get; set; }

        /// <summary>
        /// Filled once by the constructor; later calls only read it or toggle each item's Visible
        /// flag.
        /// </summary>
        public List<SelectionListDataItem> DataItems { get; private set; }

        public bool IsCustom { get; set; }

        public bool HasAdditionalParameters { get; internal set; }

        public bool IsCo2ExpansionPWM { get; set; }

        public bool IsCo2InjectionPWM { get; set; }

        public bool IsCo2SuctionDuty { get; set; }

        public double LoadRatioMaxPoint { get; set; }

        public double LoadRatioMinPoint { get; set; }

        public double LoadRatioOrangePoint { get; set; }

        /// <summary>
        /// Builds the SelectionListCompressor object.
        /// </summary>
        /// <param name="baseModel">The BaseModel from the selection</param>
        /// <param name="operatingConditions">The OpConditions of the selection</param>
        /// <param name="calculateSEPR">SEPR is calculated if this is true</param>
        public SelectionListCompressor(BaseModel baseModel, OpConditions operatingConditions, bool calculateSEPR = true)
        {
            // The requested speed and loading are written onto the passed model before any
            // calculate call below. This means the constructor changes the caller's model.
            if (!operatingConditions.matchRequirement)
            {
                baseModel.RequiredHzSpeed = operatingConditions.SpeedHz;
                baseModel.requiredLoading = operatingConditions.percentLoaded;
            }

            Refrigerant = baseModel.refrigerant;
            Name = baseModel.modelName;
            Index = baseModel.index;
            IsPreliminary = baseModel.isPrelim();
            // Digital is reported only when the model is digital and also has capacity control.
            IsDigital = baseModel.isDigital() && baseModel.hasCapControl();
            IsHLR = baseModel.isHlr;
            IsInverter = baseModel.isInverter();
            IsVariableSpeed = baseModel.isVariableSpeed();
            IsOfficialModel = baseModel.isOfficialModel();
            IsSynchronous = baseModel.IsSynchronous();
            IsBoosterCycleCompatible = baseModel.IsBoosterCycleCompatible;

            // For example, a nominal voltage of 400 and 3 phases give "400 V / 3~". A missing
            // power supply shows 0 phases.
            VoltageAndPhase = $"{baseModel.getVNom()} V / {(baseModel.powerSupply?.phases ?? 0)}~";

            FamilyType = baseModel.family.CategoryType;
            FamilyIndex = baseModel.family.index;
            IsCustom = baseModel.IsCustom;

            // Compressors calculate with the extra flag set to true. A speed range is built only
            // for variable-speed models that are Mussel or booster-cycle compatible.
            if (baseModel is Compressor)
            {
                ErrorCode = baseModel.calculate(operatingConditions, ProductClass.Compressor, true);

                IsCompressor = true;
                FamilyKind = FamilyKind.Compressor;
                IsMussel = ((Compressor)baseModel).IsNewCoolMediumTemp;
                IsTandemCompressor = (Compressor)baseModel is TandemCompressor;
                RestrictionType = ((Compressor)baseModel).getRestriction();

                if (baseModel.isVariableSpeed())
                {
                    if (IsMussel || baseModel.IsBoosterCycleCompatible)
                    {
                        var minHzOfRange = baseModel.getValue(Params.MinSpeedRange);
                        var maxHzOfRange = baseModel.getValue(Params.MaxSpeedRange);

                        // Both Hz bounds must be above zero. Otherwise the row shows the
                        // no-valid-range key instead of an RPM range.
                        HasValidCompressorRange = minHzOfRange > 0 && maxHzOfRange > 0;

                        // Each bound is converted from Hz to RPM using the supply frequency and
                        // nominal speed, then rounded with ToRoundedInteger(0.4).
                        ValidCompressorSpeedRange = HasValidCompressorRange ?
                            $"{UnitConversions.ConvertHzToRpm(minHzOfRange, baseModel.powerSupply.frequency, baseModel.NominalSpeed).ToRoundedInteger(0.4)} - {UnitConversions.ConvertHzToRpm(maxHzOfRange, baseModel.powerSupply.frequency, baseModel.NominalSpeed).ToRoundedInteger(0.4)}" :
                            "[key.NoValidRangeForCondition]";
                    }
                }
            }

            if (baseModel is CondensingUnit)
            {
                ErrorCode = baseModel.calculate(operatingConditions, ProductClass.CondUnit);

                CompressorName = ((CondensingUnit)baseModel).comp.modelName;
                IsCo2Unit = ((CondensingUnit)baseModel).CUType == CuType.CO2;
                FamilyKind = FamilyKind.CondensingUnit;
                IsMussel = ((CondensingUnit)baseModel).IsNewCoolMediumTemp;
                IsTandemCompressor = ((CondensingUnit)baseModel).comp is TandemCompressor;
                RestrictionType = ((CondensingUnit)baseModel).getRestriction();

                // Unlike the compressor branch, the bounds are read whatever the speed type.
                var minHzOfRange = ((CondensingUnit)baseModel).getValue(Params.MinSpeedRange);
                var maxHzOfRange = ((CondensingUnit)baseModel).getValue(Params.MaxSpeedRange);

                // Mussel or booster units get an RPM range in ValidCompressorSpeedRange. Other CO2
                // units get the raw Hz bounds, shown to two places, in ValidDriveFrequencyRange
                // instead.
                if (IsMussel || ((CondensingUnit)baseModel).IsBoosterCycleCompatible)
                {
                    HasValidCompressorRange = minHzOfRange > 0 && maxHzOfRange > 0;

                    ValidCompressorSpeedRange = HasValidCompressorRange ?
                        $"{UnitConversions.ConvertHzToRpm(minHzOfRange, baseModel.powerSupply.frequency, baseModel.NominalSpeed).ToRoundedInteger(0.4)} - {UnitConversions.ConvertHzToRpm(maxHzOfRange, baseModel.powerSupply.frequency, baseModel.NominalSpeed).ToRoundedInteger(0.4)}" :
                        "[key.NoValidRangeForCondition]";
                }
                else if (IsCo2Unit)
                {
                    HasValidCompressorRange = minHzOfRange > 0 && maxHzOfRange > 0;

                    ValidDriveFrequencyRange = HasValidCompressorRange ?
                        $"{minHzOfRange.ToRoundedString(2)} - {maxHzOfRange.ToRoundedString(2)}" :
                        "[key.NoValidRangeForCondition]";
                }
            }

            if (baseModel is Component)
            {
                HasAdditionalParameters = ((Component)baseModel).HasAdditionalParameters;

                FamilyKind = FamilyKind.Component;
                IsCompressor = false;
                // Filters take this branch too, so IsValve is true for both valves and filters.
                if (baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
                {
                    IsValve = true;

                    LoadRatioMaxPoint = ((Component)baseModel).LoadRatioMaxPoint;
                    LoadRatioMinPoint = ((Component)baseModel).LoadRatioMinPoint;
                    LoadRatioOrangePoint = ((Component)baseModel).LoadRatioOrangePoint;

                    ErrorCode = baseModel.Type == BaseModelType.Component ?
                        ErrorCode.NoError :
                        baseModel.calculate(operatingConditions, ProductClass.Component);

                    IsCo2ExpansionPWM = ((Component)baseModel).IsCo2ExpansionPWM;
                    IsCo2InjectionPWM = ((Component)baseModel).IsCo2InjectionPWM;
                    IsCo2SuctionDuty = ((Component)baseModel).IsCo2SuctionDuty;

                    if (baseModel.Type == BaseModelType.Valve)
                    {
                        Orifice = ((Component)baseModel).Orifice;
                        // Uses the description of the first temperature range, or an empty string
                        // when there are no ranges.
                        TempRange = ((Component)baseModel).TempRanges?.FirstOrDefault()?.Desc ?? string.Empty;
                        IsElectroValve = ((Component)baseModel).IsElectro;
                        Application = string.Empty;

                        // Application stays empty except for Obbemex liquid injection families.
                        // Index 2055 gets the with-hot-gas key, 2027 stays empty, and any other
                        // index gets the without key.
                        if (((Component)baseModel).family?.CategoryType == CategoryType.ObbemexLiquidInjection)
                        {
                            if (((Component)baseModel).family?.index != 2027)
                            {
                                Application = ((Component)baseModel).family?.index == 2055 ?
                                    "[key.WithHotGasByPass]" :
                                    "[key.WithOutHotGasByPass]";
                            }
                        }
                    }
                }
                else if (baseModel.Type != BaseModelType.Component)
                {
                    // The result is kept as ErrorCode for these components.
                    ErrorCode = baseModel.calculate(operatingConditions, ProductClass.Component);
                }
            }

            // Computed after the calculation branches, so it reflects any RequiredHzSpeed set
            // above.
            DriveFreq = UnitConversions.DisplayHzAsDriveFreq(baseModel.RequiredHzSpeed, baseModel.IsSynchronous(), baseModel.PolePairs);
            // Under matchRequirement the raw required Hz is shown; otherwise the display drive
            // frequency is shown.
            SpeedHz = operatingConditions.matchRequirement ? baseModel.RequiredHzSpeed : DriveFreq;
            SpeedRPM = baseModel.RequiredRpmSpeed;

            DataItems = new List<SelectionListDataItem>();
            // Adds one item for each enum name, including aliases, so lookups by Parameter return
            // the first match. A getValue failing with IndexOutOfRangeException is logged and that
            // item is left out. Any other exception leaves the constructor.
            foreach (var name in Enum.GetNames(typeof(Params)))
            {
                try
                {
                    var dataItem = new SelectionListDataItem()
                    { 
                        Parameter = (Params)Enum.Parse(typeof(Params), name),
                        Name = name,                        
                        Value = baseModel.getValue((Params)Enum.Parse(typeof(Params), name))
                    };

                    DataItems.Add(dataItem);
                }
                catch (IndexOutOfRangeException ex)
                {
                    ex.ToDebugLog(null);
                }
            }

            // Mechanical items are keyed by header index in Name and by the row's own index in
            // TechParameter.
            foreach (var techData in baseModel.MechanicalData)
            {
                var dataItem = new SelectionListDataItem
                {
                    IsTechItem = true,
                    Name = techData.Header.Index.ToString(),
                    TechParameter = techData.Index.ToString(),
                    TechValue = techData.Name,
                    TechSortValue = techData.SortValue
                };

                DataItems.Add(dataItem);
            }

            // Electrical items carry the header index in both Name and TechParameter.
            foreach (var techData in baseModel.ElectricalData)
            {
                var dataItem = new SelectionListDataItem
                {
                    IsTechItem = true,
                    Name = techData.Header.Index.ToString(),
                    TechParameter = techData.Header.Index.ToString(),
                    TechValue = techData.Name,
                    TechSortValue = techData.SortValue
                };

                DataItems.Add(dataItem);
            }

            if (baseModel is CondensingUnit)
            {
                // Tube diameter, design pressure and minimum system data are added only for these
                // condensing units.
                if (baseModel.IsNewCoolMediumTemp || baseModel.IsBoosterCycleCompatible)
                {
                    foreach (var techData in baseModel.TubeDiameterData)
                    {
                        var dataItem = new SelectionListDataItem
                        {
                            IsTechItem = true,
                            Name = techData.Header.Index.ToString(),
                            TechParameter = techData.Index.ToString(),
                            TechValue = techData.Name,
                            TechSortValue = techData.SortValue
                        };

                        DataItems.Add(dataItem);
                    }

                    foreach (var techData in baseModel.DesignPressureData)
                    {
                        var dataItem = new SelectionListDataItem
                        {
                            IsTechItem = true,
                            Name = techData.Header.Index.ToString(),
                            TechParameter = techData.Index.ToString(),
                            TechValue = techData.Name,
                            TechSortValue = techData.SortValue
                        };

                        DataItems.Add(dataItem);
                    }

                    foreach (var techData in baseModel.MinRequiredSystemData)
                    {
                        var dataItem = new SelectionListDataItem
                        {
                            IsTechItem = true,
                            Name = techData.Header.Index.ToString(),
                            TechParameter = techData.Index.ToString(),
                            TechValue = techData.Name,
                            TechSortValue = techData.SortValue
                        };

                        DataItems.Add(dataItem);
                    }
                }
            }

            if (baseModel is Component)
            {
                // Obbemex items take their text from Desc and use the header index as both keys.
                foreach (var techData in ((Component)baseModel).ObbemexTechData)
                {
                    var dataItem = new SelectionListDataItem
                    {
                        IsTechItem = true,
                        Name = techData.Header.Index.ToString(),
                        TechParameter = techData.Header.Index.ToString(),
                        TechValue = techData.Desc,
                        TechSortValue = techData.SortValue
                    };

                    DataItems.Add(dataItem);
                }
            }

            // SEPR items are added only for condensing units, and only when calculateSEPR is true.
            if (baseModel is CondensingUnit && calculateSEPR)
            {
                var cu = (CondensingUnit)baseModel;

                if (cu.SeprStatus > 0)
                {
                    // The speed is saved before CalcSepr. It is written back only for
                    // variable-speed units, so the model keeps the selection speed afterwards.
                    // SpeedHz and DriveFreq were already set above.
                    var currentSpeed = cu.RequiredHzSpeed;

                    cu.CalcSepr();

                    if (cu.isVariableSpeed())
                    {                        
                        cu.RequiredHzSpeed = currentSpeed;
                    }

                    // Stays 0 when there is no result or its error is fatal. Otherwise it is
                    // COP[0] when the result uses COP, else Sepr. A value of 0 or less is shown as
                    // "-", while the raw number is kept as the sort value.
                    double seprValueLT = 0;
                    if (cu.SeprLt != null && cu.SeprLt.Error < ErrorCode.FirstFatalError)
                    {
                        seprValueLT = cu.SeprLt.UsesCOP ? cu.SeprLt.COP[0] : cu.SeprLt.Sepr;
                    }

                    DataItems.Add(
                        new SelectionListDataItem { IsTechItem = true, Name = "SEPR_COP_LT", TechParameter = "SEPR_COP_LT", TechValue = seprValueLT > 0 ? seprValueLT.ToRoundedString(2) : "-", TechSortValue = seprValueLT });

                    //Sepr/Cop MT
                    double seprValueMT = 0;
                    // Same rule as the LT value, applied to the MT result.
                    if (cu.SeprMt != null && cu.SeprMt.Error < ErrorCode.FirstFatalError)
                    {
                        seprValueMT = cu.SeprMt.UsesCOP ? cu.SeprMt.COP[0] : cu.SeprMt.Sepr;
                    }

                    DataItems.Add(
                        new SelectionListDataItem { IsTechItem = true, Name = "SEPR_COP_MT", TechParameter = "SEPR_COP_MT", TechValue = seprValueMT > 0 ? seprValueMT.ToRoundedString(2) : "-", TechSortValue = seprValueMT });
                }
                else
                {
                    // When SeprStatus is 0 or less, both items still exist so the columns stay
                    // aligned, shown as "-" with sort value 0.
                    DataItems.AddRange(
                        new List<SelectionListDataItem>
                        {
                            new SelectionListDataItem { IsTechItem = true, Name = "SEPR_COP_LT", TechParameter = "SEPR_COP_LT", TechValue = "-", TechSortValue = 0 },
                            new SelectionListDataItem { IsTechItem = true, Name = "SEPR_COP_MT", TechParameter = "SEPR_COP_MT", TechValue = "-", TechSortValue = 0 }
                        }
                    );
                }

                // Refrigerants whose glide is not "N" and that do not use dew for glide get the
                // mid-point key. All others get the dew-point key.
                DataItems.Add(
                    new SelectionListDataItem { IsTechItem = true, Name = "SEPR_COP_TEMPREF", TechParameter = "SEPR_COP_TEMPREF", TechValue = Refrigerant.glide.ToString() != "N" && !Refrigerant.useDewForGlide ? "[key.MidPoint]" : "[key.DewPoint]", TechSortValue = 0 });
            }
        }

        /// <summary>
        /// Tech columns match an item's Name against the column's TechParameter and return
        /// TechSortValue. Other columns match Parameter and return Value. The result is 0 when
        /// nothing matches.
        /// </summary>
        public double GetSortValue(SelectionListColumn column)
        {
            return column.IsTechItem ? DataItems.Where(dataItem => dataItem.Name == column.TechParameter).Select(dataItem => dataItem.TechSortValue).FirstOrDefault() : DataItems.Where(dataItem => dataItem.Parameter == column.Parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
        }

        /// <summary>
        /// Returns an empty string when no item has that name or its TechValue is null.
        /// </summary>
        public string GetTechValue(string name)
        {
            return DataItems.Where(dataItem => dataItem.Name == name).Select(dataItem => dataItem.TechValue).FirstOrDefault() ?? string.Empty;
        }

        public double GetValue(Params parameter)
        {
            // Returns the first matching item's Value, or 0 when none matches.
            return DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
        }

        public double? GetRawValue(Params parameter)
        {
            // The selected values are non-nullable doubles, so this also yields 0 rather than null
            // when no item matches.
            return DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
        }

        /// <summary>
        /// Every item is hidden first. An item then becomes visible if any column matches it, since
        /// the results are OR-ed. Tech items compare TechParameter, others compare Parameter.
        /// </summary>
        public void SetVisibility(SelectionListColumn[] visibleParameters)
        {
            foreach (var dataItem in DataItems)
            {
                dataItem.Visible = false;
            }

            foreach (var column in visibleParameters)
            {
                foreach (var dataItem in DataItems)
                {
                    if (dataItem.IsTechItem)
                    {
                        dataItem.Visible |= dataItem.TechParameter == column.TechParameter;
                    }
                    else
                    {
                        dataItem.Visible |= dataItem.Parameter == column.Parameter;
                    }
                }
            }
        }

        public string GetName(Params parameter)
        {
            // Returns null when no item has that parameter.
            return DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Name).FirstOrDefault();
        }

        /// <summary>
        /// A plain equality check on FamilyType, used by IsFilterDrier and IsSolenoid.
        /// </summary>
        public bool Is(CategoryType categoryType)
        {
            return FamilyType == categoryType;
        }
    }
}
