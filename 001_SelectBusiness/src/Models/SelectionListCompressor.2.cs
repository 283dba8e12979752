using SelectBusiness.Helpers;
using SelectBusiness.Models;
using SelectBusiness.OutputWrappers;
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using static SelectBusiness.SelectObjects.BaseModel;

namespace SelectBusiness.Models
{
	/// <summary>
	/// Snapshot of one product's results under one set of operating conditions, flattened into data
	/// items for the result list.
	/// </summary>
	public class SelectionListCompressor
	{
		#region Contructor

		/// <summary>
		/// Initialize the object with all member initialized.
		/// </summary>
		/// <param name="baseModel">The model used to populate the member variables.</param>
		/// <param name="operatingConditions">The operating condition for this calculation.</param>
		public SelectionListCompressor(BaseModel baseModel, OpConditions operatingConditions, bool calculateSEPR = true)
		{
			// Writes into the base model before calculating, so the requested speed and loading
			// feed the calculation below and remain on the shared model afterwards.
			if (!operatingConditions.matchRequirement)
			{
				// Use the requested Hz speed
				baseModel.RequiredHzSpeed = operatingConditions.SpeedHz;

				// set the required loading for compressors with digital control to help when digital/non-digital and full-unloading toggles are changed
				baseModel.requiredLoading = operatingConditions.percentLoaded;
			}

			// Assign all compressor properties
			Refrigerant = baseModel.refrigerant;
			Name = baseModel.modelName;
			Index = baseModel.index;
			IsPreliminary = baseModel.isPrelim();
			// Counts as digital only when capacity control is also present.
			IsDigital = baseModel.isDigital() && baseModel.hasCapControl();
			IsHLR = baseModel.isHlr;
			IsInverter = baseModel.isInverter();
			IsVariableSpeed = baseModel.isVariableSpeed();
			IsOfficialModel = baseModel.isOfficialModel();
			IsSynchronous = baseModel.IsSynchronous();
			// A missing power supply shows phase 0, e.g. "400 V / 0~".
			VoltageAndPhase = String.Format("{0} V / {1}~", baseModel.getVNom(), baseModel.powerSupply?.phases ?? 0);
			FamilyType = baseModel.family.CategoryType;
			FamilyIndex = baseModel.family.index;
			IsCustom = baseModel.IsCustom;

			// compressors, CUs, and components will all have different calulcate methods as well as different Sub -properties
			if (baseModel is Compressor)
			{
				// calculate the compressor, this creates TechItems and gets values from the tables with those techItems
				ErrorCode = baseModel.calculate(operatingConditions, ProductClass.Compressor);

				IsCompressor = true;
				FamilyKind = FamilyKind.Compressor;

				// Let the compressor set its type to navigate to Mussel-Type
				IsMussel = ((Compressor)baseModel).IsMusselType;

				// Update restriction type flag
				RestrictionType = ((Compressor)baseModel).getRestriction();
			}
			// The type checks are separate ifs, so a model matching several types runs each block,
			// and a later calculate overwrites ErrorCode.
			if (baseModel is CondensingUnit)
			{
				// Collect error code and restrictions
				ErrorCode = baseModel.calculate(operatingConditions, ProductClass.CondUnit);

				CompressorName = ((CondensingUnit)baseModel).comp.modelName;
				IsCo2Unit = ((CondensingUnit)baseModel).CUType == CuType.CO2;

				FamilyKind = FamilyKind.CondensingUnit;

				RestrictionType = ((CondensingUnit)baseModel).getRestriction();
			}
			if (baseModel is Component)
			{
				HasAdditionalParameters = ((Component)baseModel).HasAdditionalParameters;
				FamilyKind = FamilyKind.Component;
				IsCompressor = false;
				// Only valves and filters are calculated; other components keep the default
				// ErrorCode.
				if (baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
				{
					this.IsValve = true;

					LoadRatioMaxPoint = ((Component)baseModel).LoadRatioMaxPoint;
					LoadRatioMinPoint = ((Component)baseModel).LoadRatioMinPoint;
					LoadRatioOrangePoint = ((Component)baseModel).LoadRatioOrangePoint;

					// Collect error code and restrictions
					ErrorCode = baseModel.calculate(operatingConditions, ProductClass.Component);

					if (baseModel.Type == BaseModelType.Valve)
					{
						Orifice = ((Component)baseModel).Orifice;
						TempRange = ((Component)baseModel).TempRanges?.FirstOrDefault()?.Desc ?? string.Empty;

						IsElectroValve = ((Component)baseModel).IsElectro;

						Application = string.Empty;
						if (((Component)baseModel).family?.CategoryType == CategoryType.ObbemexLiquidInjection)
						{
							// Family 227 gets an empty application text; 255 is with hot gas
							// bypass and every other liquid injection family is without it.
							if (((Component)baseModel).family?.index != 227)
							{
								if (((Component)baseModel).family?.index == 255)
								{
									Application = Resources.Language.WithHotGasByPass;
								}
								else
								{
									Application = Resources.Language.WithOutHotGasByPass;
								}
							}
						}
					}
				}
			}

			// Computed after calculate, so it reflects any speed the calculation set.
			DriveFreq = UnitConversions.DisplayHzAsDriveFreq(baseModel.RequiredHzSpeed, baseModel.IsSynchronous(), baseModel.PolePairs);
			// With matchRequirement the raw required speed is shown; otherwise the drive frequency
			// derived from it.
			SpeedHz = operatingConditions.matchRequirement ? baseModel.RequiredHzSpeed : DriveFreq;
			SpeedRPM = baseModel.RequiredRpmSpeed;

			// Create entries in the DataItems list
			DataItems = new List<SelectionListDataItem>();

			// Start with the values of all parameters of the enumeration
			var names = Enum.GetNames(typeof(Params));
			// One item per Params name, so lookups by parameter find these before any tech item,
			// whose Parameter is left at the enum default.
			foreach (var fName in names)
			{
				try
				{
					var param = new SelectionListDataItem
					{
						Parameter = (Params)Enum.Parse(typeof(Params), fName), Name = fName, Value = baseModel.getValue((Params)Enum.Parse(typeof(Params), fName))
					};
					DataItems.Add(param);
				}
				catch (IndexOutOfRangeException ex)
				{
					// Only index errors from getValue are logged and skipped; any other exception
					// aborts construction.
					ex.ToDebugLog();
				}
			}

			// Now add in the tech items
			foreach (var mechanicalDataItem in baseModel.MechanicalData)
			{
				// Mechanical items use the header index as TechParameter, as electrical and
				// liquid injection items do.
				var techItem = new SelectionListDataItem { IsTechItem = true, Name = mechanicalDataItem.Header.Index.ToString(), TechParameter = mechanicalDataItem.Header.Index.ToString(), TechValue = mechanicalDataItem.Name, TechSortValue = mechanicalDataItem.SortValue };
				DataItems.Add(techItem);
			}
			foreach (var electricalDataItem in baseModel.ElectricalData)
			{
				var techItem = new SelectionListDataItem { IsTechItem = true, Name = electricalDataItem.Header.Index.ToString(), TechParameter = electricalDataItem.Header.Index.ToString(), TechValue = electricalDataItem.Name, TechSortValue = electricalDataItem.SortValue };
				DataItems.Add(techItem);
			}
			if (baseModel is Component)
			{
				foreach (var obbemexTechItem in ((Component)baseModel).ObbemexTechData)
				{
					var techItem = new SelectionListDataItem { IsTechItem = true, Name = obbemexTechItem.Header.Index.ToString(), TechParameter = obbemexTechItem.Header.Index.ToString(), TechValue = obbemexTechItem.Desc, TechSortValue = obbemexTechItem.SortValue };
					DataItems.Add(techItem);
				}
			}
		} 

		#endregion

		#region Methods

		/// <summary>
		/// Tech columns match on Name against the column's TechParameter; a missing item sorts as
		/// 0.
		/// </summary>
		public double GetSortValue(SelectionListColumn column)
		{
			// Tech items
			return column.IsTechItem ? this.DataItems.Where(dataItem => dataItem.Name == column.TechParameter).Select(dataItem => dataItem.TechSortValue).FirstOrDefault() : this.DataItems.Where(dataItem => dataItem.Parameter == column.Parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
		}

		public string GetTechValue(string name)
		{
			// Missing or null tech values show as an empty string.
			return this.DataItems.Where(dataItem => dataItem.Name == name).Select(dataItem => dataItem.TechValue).FirstOrDefault() ?? string.Empty;
		}

		/// <summary>
		/// Return the value of the given parameter.
		/// </summary>
		/// <param name="parameter">The parameter of choice</param>
		/// <returns></returns>
		public double GetValue(Params parameter)
		{
			// Returns 0 when the parameter is absent, indistinguishable from a real zero.
			return this.DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
		}

		public double? GetRawValue(Params parameter)
		{
			// Never null in practice: the double default 0 is widened to double?.
			return DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Value).FirstOrDefault();
		}

		/// <summary>
		/// Resets every item to hidden, then shows items matching any given column; an empty array
		/// hides everything.
		/// </summary>
		public void SetVisibility(SelectionListColumn[] visibleParameters)
		{
			// For every parameter - not tech item - sets the visibility of the items in the list
			foreach (var dataItem in this.DataItems)
			{
				dataItem.Visible = false;
			}
			foreach (var item in visibleParameters)
			{
				foreach (var dataItem in this.DataItems)
				{
					if (dataItem.IsTechItem)
					{
						// Tech items with a null TechParameter also match any non-tech column,
						// whose TechParameter is null.
						dataItem.Visible |= dataItem.TechParameter == item.TechParameter;
					}
					else
					{
						// Tech items are excluded here because their Parameter is the enum default
						// and would match that column.
						dataItem.Visible |= dataItem.Parameter == item.Parameter;
					}
				}
			}
		}

		public string GetName(Params parameter)
		{
			return this.DataItems.Where(dataItem => dataItem.Parameter == parameter).Select(dataItem => dataItem.Name).FirstOrDefault();
		}

		public bool Is(CategoryType categoryType)
		{
			return FamilyType == categoryType;
		}

		#endregion

		#region Properties

		public Refrigerant Refrigerant { get; set; }

		public bool IsInverter { get; set; }

		public bool IsDigital { get; set; }

		public bool IsCompressor { get; set; }

		public bool IsValve { get; set; }

		public bool IsHLR { get; set; }

		public bool IsFilterDrier
		{
			get { return Is(CategoryType.SuctionLineFilterDrier) || Is(CategoryType.LiquidLineFilterDrier); }
		}
		public bool IsSolenoid
		{
			get { return Is(CategoryType.LiquidLineSolenoid) || Is(CategoryType.SuctionLineSolenoid) || Is(CategoryType.HotGasSolenoid); }
		}

		public bool IsPreliminary { get; set; }

		public bool IsOfficialModel { get; set; }

		public bool IsSynchronous { get; set; }

		public bool IsElectroValve { get; set; }

		public double SpeedHz { get; set; }

		public double SpeedRPM { get; set; }

		public double DriveFreq { get; set; }

		public string VoltageAndPhase { get; set; }

		public ErrorCode ErrorCode { get; set; }

		/// <summary>
		/// This compressor has greater than warning errors. It is a major error and should be displayed differently.
		/// </summary>
		public bool IsFatalError { get { return (int)ErrorCode >= 7; } }

		public bool IsVariableSpeed { get; set; }

		public bool IsMussel { get; set; }

		public RestrictionType RestrictionType { get; set; }

		public string CompressorName { get; set; }

		/// <summary>
		/// Family category of the selected pack option. 
		/// Not to be confused with <see cref="FamilyKind"/> which is a more general grouping "CondensingUnit", "Compressor", etc.
		/// </summary>
		public CategoryType FamilyType { get; set; }

		public FamilyKind FamilyKind { get; set; }

		public int FamilyIndex { get; set; }

		public string Orifice { get; set; }

		public string TempRange { get; set; }

		public string Application { get; set; }

		public string Name { get; set; }

		public int Index { get; set; }

		public bool IsCo2Unit { get; set; }

		public List<SelectionListDataItem> DataItems { get; private set; }

		public bool IsCustom { get; set; }

		public bool HasAdditionalParameters { get; internal set; }

		public double LoadRatioMaxPoint
		{
			get; set;
		}
		public double LoadRatioMinPoint
		{
			get; set;
		}
		public double LoadRatioOrangePoint
		{
			get; set;
		}
		#endregion
	}
}
