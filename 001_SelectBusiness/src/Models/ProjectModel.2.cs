/*
 * Holds a selection project's saved settings as flat, mostly nullable or comma-separated string
 * fields, and exposes typed views over them. Those views resolve indexes to refrigerants, power
 * supplies, families and base models through the ISelectData given to the constructor. Index lists
 * are parsed on every read and rebuilt on every write. Many accessors route by View or
 * PowerFrequency, so those must be set before the routed members are used. Operating conditions
 * make a round trip: reads pack the fields into a new OpConditions and run calculateCycle, and
 * writes run calculateCycle again and unpack the fields. InsertDefaults fills a new project from
 * configuration and ends by writing the conditions back and applying SetCVDefaults.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models.Families;
using SelectBusiness.SelectObjects;
using SelectConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SelectBusiness.Models
{
	public class ProjectModel : ICloneable
	{
		/// <summary>
		/// Lookup source for every index-to-object resolution here, covering refrigerants, power
		/// supplies, families and base models. It is set only in the constructors, and the shallow
		/// copies made by Clone share it, so it must be non-null before any of those accessors run.
		/// </summary>
		private ISelectData _data;

		public bool Online { get; set; }

		public ProductGroup View { get; set; }

		public Guid Id { get; set; }

		public string Title { get; set; }

		public bool IsAutoSave { get; set; }

		public DateTime LastUpdate { get; set; }

		public string ContactName { get; set; }

		public string CompanyName { get; set; }

		public string PhoneNumber { get; set; }

		public string AddressLine1 { get; set; }

		public string AddressLine2 { get; set; }

		public string AddressLine3 { get; set; }

		public string Postcode { get; set; }

		public string Country { get; set; }

		public string EmailAddress { get; set; }

		public Guid? UserId { get; set; }

		/// <summary>
		/// One stored model index per product group. BaseModelIndex reads and writes whichever of
		/// these three matches View.
		/// </summary>
		public int? CompressorIndex { get; set; }

		public int? CondensingUnitIndex { get; set; }

		public int? ComponentIndex { get; set; }
		public int? RefrigerantIndex { get; set; }

		/// <summary>
		/// SelectedRefrigerants uses this refrigerant when View is Components, instead of the comma
		/// list in SelectedRefrigerantIndexes.
		/// </summary>
		public int? ObbemexRefrigerantIndex { get; set; }

		public string SelectedRefrigerantIndexes { get; set; }
		public int? PowerSupplyIndex { get; set; }

		/// <summary>
		/// Comma-separated power supply indexes, kept separately for each mains frequency.
		/// SelectedPowerSupplyIndexes picks one of the two lists by PowerFrequency.
		/// </summary>
		public string SelectedPowerSupply50Indexes { get; set; }

		public string SelectedPowerSupply60Indexes { get; set; }
		/// <summary>
		/// Comma-separated family indexes for each product group, parsed by GetFamilyList and
		/// written by SetFamilyIndexes.
		/// </summary>
		public string CompressorFamilyIndexes { get; set; }

		public string CondensingUnitFamilyIndexes { get; set; }
		/// <summary>
		/// Comma-separated GUID strings, read through GetCustomFamilyIndexes and written through
		/// SetCustomFamilyIndexes.
		/// </summary>
		public string CustomFamilyIndexes { get; set; }

		public bool ShowCustomFamilies { get; set; }
		/// <summary>
		/// These flags and the nullable values below are the stored form of OpConditions.
		/// InitializeOpConds reads them, and the OperatingConditions setter writes them.
		/// </summary>
		public bool EvapIsTemp { get; set; }

		public bool CondIsTemp { get; set; }

		public bool CondIsTempBubble { get; set; }

		public double? LiquidTemp { get; set; }

		public double? Subcooling { get; set; }

		public double? CoolGasTemp { get; set; }

		public double? EvaporatingTemp { get; set; }

		public double? EvaporatingPressure { get; set; }

		public double? CondensingTemp { get; set; }

		public double? CondensingPressure { get; set; }

		public double? Superheat { get; set; }

		public double? UsefulSuperheat { get; set; }

		public double? SGR { get; set; }

		public double? Ambient { get; set; }

		public double? SuctionLinePd { get; set; }

		public double? DischargeLinePd { get; set; }

		public double? EviLiquidLineTempRise { get; set; }

		public bool UseSgr { get; set; }

		public bool UseAll { get; set; }

		public bool UseLiq { get; set; }

		public bool Advanced { get; set; }
		/// <summary>
		/// Only 50 and 60 select a power supply list. Any other value makes
		/// SelectedPowerSupplyIndexes read as empty and ignore writes.
		/// </summary>
		public int PowerFrequency { get; set; }
		/// <summary>
		/// Serialized compressor selection list, one SelectionListColumn string per comma-separated
		/// entry. CuSelectionListColumns holds the condensing unit list in the same form.
		/// </summary>
		public string SelectionListColumns { get; set; }

		public string CuSelectionListColumns { get; set; }

		public double? SystemPressureDrop { get; set; }
		public double? EvapCapacityMT { get; set; }

		public double? EvapCapacityLT { get; set; }

		public double? FlashTankTemp { get; set; }

		public double? EvapTempMT { get; set; }

		public double? EvapTempLT { get; set; }

		public double? SystemCoolingCapacity { get; set; }
		public string ComponentFamilyIndexes { get; set; }

		public bool IsTranscriticalMode { get; set; }

		public ProjectLegacyFields LegacyFields { get; set; }
		/// <summary>
		/// Visibility strings handed to FamilyDisplayModel by GetFamilyDisplay and taken back by
		/// SetFamilyDisplay. FamilyIsAvailable reads them through that model.
		/// </summary>
		public string CompressorGroupVisibility { get; set; }

		public string CondensingUnitGroupVisibility { get; set; }

		public string ComponentGroupVisibility { get; set; }
		public bool ManualSelection { get; set; }

		public double? Requirement { get; set; }

		public double? RequiredPressureDiff { get; set; }

		/// <summary>
		/// InitializeOpConds maps 2 to CapacityRequirementType.Required and every other value to
		/// Functional. The OperatingConditions setter stores the enum's integer value.
		/// </summary>
		public int CapRequirementType { get; set; }
		public string Region { get; set; }
		public bool ShowAccessories { get; set; }

		public bool ShowDrawing { get; set; }

		public bool ShowEnvelope { get; set; }

		public bool ShowMotorCodes { get; set; }

		public bool ShowPerformance { get; set; }

		public bool ShowSelectionList { get; set; }

		public bool ShowTables { get; set; }

		public bool ShowTechnicalData { get; set; }
		public Guid? LastSaveId { get; set; }
		public int SelectedProduct { get; set; }

		public bool ARISelected { get; set; }

		public int ModelFilterIndex { get; set; }

		public int ErpFilterIndex { get; set; }

		/// <summary>
		/// Cast to MusselEviSetupOptions when conditions are built. The OperatingConditions setter
		/// stores 1 for FlashTank and 0 for any other setup.
		/// </summary>
		public int EviSetupFilterIndex { get; set; }
		public int RpmSpeed { get; set; }

		public double? SpeedHz { get; set; }

		public double NominalSpeed { get; set; }

		public int SpeedTypeIndex { get; set; }

		public bool IsSynchronous { get; set; }

		public int PercentLoaded { get; set; }
		public string DisplayTabId { get; set; }

		/// <summary>
		/// True selects GlideRefrigerantProtocol.MidPoint when conditions are built, and false
		/// selects EndPoint.
		/// </summary>
		public bool UseMidPointForGlide { get; set; }
		public string Location { get; set; }

		public decimal? DayElectricityCost { get; set; }

		public decimal? NightElectricityCost { get; set; }

		public string Currency { get; set; }
		/// <summary>
		/// Comma-separated integer column widths, handled here only through GetTableColumnWidth and
		/// SetTableColumnWidth.
		/// </summary>
		public string TableColumnWidths { get; set; }

		public string SelectionListColumnWidths { get; set; }
		public int SelectedValveConnectionType { get; set; }

		public int SelectedValveSystemOfUnits { get; set; }

		public int SelectedValveMOPFlag { get; set; }

		public int SelectedValveEqualizerType { get; set; }

		public int SelectedValveValveType { get; set; }
		public string SelectedManufacturerFilter { get; set; }

		public string SelectedGroupFilter { get; set; }

		public string SelectedCompModelFilter { get; set; }
		public bool MusselAutoMode { get; set; }

		public double OptimizedP2 { get; set; }
		/// <summary>
		/// True when any one of CoolGasTemp, FlashTankTemp, EvapTempMT, EvapCapacityMT, EvapTempLT
		/// or EvapCapacityLT is null, so it is false only when all six hold values. SetCVDefaults
		/// writes these same six.
		/// </summary>
		public bool CVDefaultsNotSet
		{
			get
			{
				if (!CoolGasTemp.HasValue || !FlashTankTemp.HasValue || !EvapTempMT.HasValue || !EvapCapacityMT.HasValue || !EvapTempLT.HasValue)
				{
					return true;
				}
				return !EvapCapacityLT.HasValue;
			}
		}
		/// <summary>
		/// Returns the width at a zero-based position, falling back to 55 when the position is past
		/// the end or its entry is not an integer. An empty or blank string is first replaced by a
		/// default list of 55s, so even a read stores that default. Empty entries are dropped
		/// before indexing, so "60,,70" gives 70 at position 1. The index must be zero or more.
		/// </summary>
		public int GetTableColumnWidth(int index)
		{
			if (string.IsNullOrWhiteSpace(TableColumnWidths))
			{
				TableColumnWidths = "55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55";
			}
			string[] array = TableColumnWidths.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
			if (array.Length <= index)
			{
				return 55;
			}
			int result = default(int);
			if (int.TryParse(array[index], out result))
			{
				return result;
			}
			return 55;
		}

		/// <summary>
		/// Pads the list with "55" up to the index, replaces that entry and joins the list again
		/// with commas. For example, "60,70" with index 4 and value 80 becomes "60,70,55,55,80".
		/// Empty entries are dropped on the split, so a stored "60,,70" is rewritten without the
		/// gap and later positions move.
		/// </summary>
		public void SetTableColumnWidth(int index, int value)
		{
			if (string.IsNullOrWhiteSpace(TableColumnWidths))
			{
				TableColumnWidths = "55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55";
			}
			List<string> list = TableColumnWidths.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
			while (list.Count <= index)
			{
				list.Add("55");
			}
			list[index] = value.ToString();
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
				{
					stringBuilder.Append(",");
				}
				stringBuilder.Append(list[i]);
			}
			TableColumnWidths = stringBuilder.ToString();
		}

		/// <summary>
		/// Reads and writes the model index slot for the current View. A read treats any View other
		/// than CondensingUnits and Components as Compressors, but a write stores only for the
		/// three named groups, so View has to be set first.
		/// </summary>
		public int? BaseModelIndex
		{
			get
			{
				switch (View)
				{
				case ProductGroup.CondensingUnits:
					return CondensingUnitIndex;
				case ProductGroup.Components:
					return ComponentIndex;
				default:
					return CompressorIndex;
				}
			}
			set
			{
                switch (View)
                {
                    case ProductGroup.CondensingUnits:
                        CondensingUnitIndex = value;
                        break;
                    case ProductGroup.Components:
                        ComponentIndex = value;
                        break;
                    case ProductGroup.Compressors:
                        CompressorIndex = value;
                        break;
                }
            }
		}
		public bool ValidForAsercomPreset { get; set; }

		public bool IsAdvanceSearchMode { get; set; }

		public string ModelNameFilter { get; set; }

		public string SelectedRefrigerantIndexesFilter { get; set; }

		public string SelectedPowerSupplyIndexesFilter { get; set; }

		public bool IncludeACFilter { get; set; }

		public bool IncludeRefMTFilter { get; set; }

		public bool IncludeRefLTFilter { get; set; }

		public bool IncludeRefLTBoosterFilter { get; set; }

		public bool IncludeHeatingFilter { get; set; }

		public bool IncludeLiquidReceiverFilter { get; set; }

		public bool IncludePistonsFilter { get; set; }

		public bool IncludeScrollsFilter { get; set; }

		public bool IncludeIndoorFilter { get; set; }

		public bool IncludeOutdoorFilter { get; set; }

		public bool IncludeOtherTechFilter { get; set; }

		public bool IncludeStandardModelFilter { get; set; }

		public bool IncludeDigitalFilter { get; set; }

		public bool IncludeVariableSpeedFilter { get; set; }

		public bool IncludeVapourInjectionFilter { get; set; }

		/// <summary>
		/// Starts with an empty ProjectLegacyFields. All other members keep their type defaults
		/// until InsertDefaults or an injection fills them.
		/// </summary>
		public ProjectModel(ISelectData data)
		{
			_data = data;
			LegacyFields = new ProjectLegacyFields();
		}

		/// <summary>
		/// Copies same-named properties from the template with ValueInjecter, then copies the
		/// template's legacy fields when it has any.
		/// </summary>
		public ProjectModel(ISelectData data, ProjectModel template)
		{
            _data = data;
            LegacyFields = new ProjectLegacyFields();
            this.InjectFrom(template);
            if (template.LegacyFields != null)
            {
                LegacyFields.InjectFrom(template.LegacyFields);
            }
        }

		/// <summary>
		/// Resets the project to its starting state from fixed values and configuration settings.
		/// Order matters here: PowerFrequency is set before SelectedPowerSupplyIndexes, and View
		/// before BaseModelIndex and the family defaults. The operating conditions are read,
		/// adjusted and written back last, so calculateCycle runs against the refrigerant chosen
		/// here.
		/// </summary>
		public void InsertDefaults()
		{
            IsAutoSave = true;
            LastUpdate = DateTime.Now;
            View = ProductGroup.Compressors;
            Title = "New Project";
            AddressLine1 = string.Empty;
            AddressLine2 = string.Empty;
            AddressLine3 = string.Empty;
            EmailAddress = string.Empty;
            PhoneNumber = string.Empty;
            Postcode = string.Empty;
            CompanyName = string.Empty;
            ContactName = string.Empty;
            Country = string.Empty;
            ShowAccessories = false;
            ShowDrawing = false;
            ShowEnvelope = true;
            ShowMotorCodes = false;
            ShowPerformance = false;
            ShowSelectionList = false;
            ShowTables = true;
            ShowTechnicalData = false;
            // The same six default columns seed both selection lists, and each setter stores them
            // as its comma string.
            Params[] defaultColumns = DefaultColumns;
            CompressorSelectionListDataColumns = (from columnParam in defaultColumns
                                                  select new SelectionListColumn(columnParam)).ToArray();
            CondensingUnitSelectionListDataColumns = (from columnParam in defaultColumns
                                                      select new SelectionListColumn(columnParam)).ToArray();
            CapRequirementType = 1;
            // The initial supply is index 1 at 50; both are replaced below when a configured or
            // first available supply is found.
            PowerFrequency = 50;
            PowerSupply = _data.GetPowerSupplyByIndex(1);
            // When the configured default refrigerant is missing, the fallback lookup further down
            // is still reached.
            Refrigerant = _data.GetRefrigerantByDisplayName(Config.GetSetting("DefaultRefrigerant"));
            SelectedRefrigerantIndexes = Refrigerant?.index.ToString();
            CompressorFamilies = new Family[0];
            CondensingUnitFamilies = new Family[0];
            ComponentFamilies = new Family[0];
            LegacyFields.ShowScrollAirCon = true;
            LegacyFields.ShowScrollHeating = true;
            LegacyFields.ShowScrollRefrigeration = true;
            LegacyFields.ShowScrolls = true;
            LegacyFields.ShowSemiHermetics = true;
            ShowCustomFamilies = true;
            LegacyFields.ShowCondensingUnitDWM = true;
            LegacyFields.ShowCondensingUnitEasyCool = true;
            LegacyFields.ShowCondensingUnitScroll = true;
            Requirement = 10.0;
            ManualSelection = true;
            int value;
            // A missing or non-integer DefaultPercentLoaded setting gives 100.
            if (!int.TryParse(Config.GetSetting("DefaultPercentLoaded"), out value))
            {
                value = 100;
            }
            PercentLoaded = value;
            CompressorIndex = null;
            CondensingUnitIndex = null;
            ComponentIndex = null;

        // The lookup is repeated into a local so that the second lookup below and
        // GetBaseModelByName use the same refrigerant. The local stays null when neither lookup
        // finds one, and the Refrigerant property then keeps its earlier value.
        Refrigerant refrigerant = _data.GetRefrigerantByDisplayName(global::SelectConfiguration.Config.GetSetting("DefaultRefrigerant"));

        if (refrigerant == null)
        {
            refrigerant = _data.GetRefrigerantByDisplayName(global::SelectConfiguration.Config.GetSetting("R22"));
        }
        if (refrigerant != null)
        {
            Refrigerant = refrigerant;
        }
        DisplayTabId = global::SelectConfiguration.Config.GetSetting("DefaultTabId");
        PowerSupply powerSupply = _data.GetPowerSupplyByName(global::SelectConfiguration.Config.GetSetting("DefaultPowerSupply"));

        // Without a configured match, the first supply in the data list is used. When that list is
        // empty, PowerSupply keeps the value set above.
        if (powerSupply == null && _data.PowerSupplies.Count > 0)
        {
            powerSupply = _data.PowerSupplies[0];
        }
        if (powerSupply != null)
        {
            PowerFrequency = powerSupply.frequency;
            PowerSupply = powerSupply;
            // The chosen supply's index is written to the list that matches its frequency.
            SelectedPowerSupply50Indexes = "";
            SelectedPowerSupply60Indexes = "";
            SelectedPowerSupplyIndexes = powerSupply.index.ToString();
        }
        // The default manual selection is looked up by name for the chosen refrigerant and supply,
        // and either of these may be null here.
        BaseModel baseModel = _data.GetBaseModelByName(global::SelectConfiguration.Config.GetSetting("DefaultManualSelection"), refrigerant, powerSupply);

        if (baseModel != null)
        {
            // BaseModelIndex writes to the slot for the current View, so View is switched first.
            ManualSelection = true;
            if (baseModel is CondensingUnit)
            {
                View = ProductGroup.CondensingUnits;
            }
            else if (baseModel is Compressor)
            {
                View = ProductGroup.Compressors;
            }
            else if (baseModel is Component)
            {
                View = ProductGroup.Components;
            }
            BaseModelIndex = baseModel.index;
        }
        bool value2;

        // A DefaultRequirement of true means the project matches a capacity requirement instead of
        // using a manual selection. A value that does not parse leaves ManualSelection true.
        if (bool.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultRequirement"), out value2))
        {
            ManualSelection = !value2;
        }
        double value3;

        // Requirement stays at 10.0 unless DefaultRequirementValue parses as a number.
        if (double.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultRequirementValue"), out value3))
        {
            Requirement = value3;
        }
        // Default families go only to the slot of the View settled above, so a default condensing
        // unit model puts them in CondensingUnitFamilyIndexes.
        switch (View)
        {
            case ProductGroup.CondensingUnits:
                CondensingUnitFamilyIndexes = global::SelectConfiguration.Config.GetSetting("DefaultFamilies");
                break;
            case ProductGroup.Compressors:
                CompressorFamilyIndexes = global::SelectConfiguration.Config.GetSetting("DefaultFamilies");
                break;
            case ProductGroup.Components:
                ComponentFamilyIndexes = global::SelectConfiguration.Config.GetSetting("DefaultFamilies");
                break;
        }
        Region = global::SelectConfiguration.Config.GetSetting("DefaultRegion");

        // Built from the properties as they stand now. The edits below act on this object and
        // reach the properties only through SetOperatingConditions at the end.
        OpConditions currentOperationConditions = GetCurrentOperationConditions();
        double result;
        // A failed parse leaves the value at 0.0. A DefaultEvaporating setting of exactly "1"
        // marks the value as a temperature, and anything else, including a missing setting, stores
        // it as a pressure.
        double.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultEvaporatingValue"), out result);
        if (global::SelectConfiguration.Config.GetSetting("DefaultEvaporating") == "1")
        {
            currentOperationConditions.useEvapTemp = true;
            currentOperationConditions.EvaporatingTemperature = result;
        }
        else
        {
            currentOperationConditions.useEvapTemp = false;
            currentOperationConditions.EvaporatingPressure = result;
        }
        double result2;
        // Same rule for the condensing value: "1" selects a temperature, and anything else a
        // pressure.
        double.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultCondensingValue"), out result2);
        if (global::SelectConfiguration.Config.GetSetting("DefaultCondensing") == "1")
        {
            currentOperationConditions.useCondTemp = true;
            currentOperationConditions.CondensingTemperature = result2;
        }
        else
        {
            currentOperationConditions.useCondTemp = false;
            currentOperationConditions.CondensingPressure = result2;
        }
        double result3;
        // "1" stores the value as suction gas return temperature with useSGR on, and anything else
        // stores it as superheat.
        double.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultSuctionValue"), out result3);
        if (global::SelectConfiguration.Config.GetSetting("DefaultSuction") == "1")
        {
            currentOperationConditions.useSGR = true;
            currentOperationConditions.SuctionGasReturnTemperature = result3;
        }
        else
        {
            currentOperationConditions.useSGR = false;
            currentOperationConditions.Superheat = result3;
        }
        double result4;
        double.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultSubcoolingValue"), out result4);
        // Here "1" means subcooling with useLiq off. Otherwise the value is a liquid temperature
        // with useLiq on.
        if (global::SelectConfiguration.Config.GetSetting("DefaultSubcooling") == "1")
        {
            currentOperationConditions.useLiq = false;
            currentOperationConditions.Subcooling = result4;
        }
        else
        {
            currentOperationConditions.useLiq = true;
            currentOperationConditions.LiquidTemperature = result4;
        }
        double result5;
        double.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultAmbient"), out result5);
        Ambient = result5;
        SystemPressureDrop = 0.0;
        SystemCoolingCapacity = 0.0;
        int result6;
        // Speed comes from an integer setting, so "50.5" fails to parse and falls back to 50.0.
        if (int.TryParse(global::SelectConfiguration.Config.GetSetting("DefaultSpeedHz"), out result6))
        {
            currentOperationConditions.SpeedHz = result6;
        }
        else
        {
            currentOperationConditions.SpeedHz = 50.0;
        }

        // The setter stores this as UseAll, and later reads of the conditions take it back from
        // there.
        currentOperationConditions.useAll = true;

        DayElectricityCost = 1m;
        NightElectricityCost = 1m;
        ErpFilterIndex = 0;
        // Writes the conditions back, which runs calculateCycle with the refrigerant chosen above.
        // SetCVDefaults then reads them again and lays the six configured values over them.
        SetOperatingConditions(currentOperationConditions);
        SetCVDefaults();
    }

		/// <summary>
		/// Enum view over ModelFilterIndex. The cast is unchecked, so any stored integer comes back
		/// as an enum value even if no member has that value.
		/// </summary>
		public ModelFilterOptions ModelFilter
		{
			get
			{
				return (ModelFilterOptions)ModelFilterIndex;
			}
			set
			{
				ModelFilterIndex = (int)value;
			}
		}

		public ErpFilterOptions ErpFilter
		{
			get
			{
				return ErpFilterOptions.AllModels;
			}
			set
			{
				value = ErpFilterOptions.AllModels;
				ErpFilterIndex = (int)value;
			}
		}

		/// <summary>
		/// Each read parses SelectionListColumns into new objects, so changing an element of the
		/// returned array is not stored. Assign the whole array back instead.
		/// </summary>
		public SelectionListColumn[] CompressorSelectionListDataColumns
		{
			get
			{
				return GetColumns(SelectionListColumns ?? string.Empty);
			}
			set
			{
				SelectionListColumns = GetColumnData(value);
			}
		}

		public SelectionListColumn[] CondensingUnitSelectionListDataColumns
		{
			get
			{
				return GetColumns(CuSelectionListColumns ?? string.Empty);
			}
			set
			{
				CuSelectionListColumns = GetColumnData(value);
			}
		}

		/// <summary>
		/// Creates one SelectionListColumn per non-empty comma entry, fills positions up to six
		/// from DefaultColumns by position, then pads with HideColumn up to ten. For example, "a,b"
		/// gives a, b, COP, Current, MassFlow, Displacement and four hidden columns. Lists longer
		/// than ten are kept whole, and empty input gives the six defaults plus four hidden
		/// columns.
		/// </summary>
		private SelectionListColumn[] GetColumns(string columnData)
		{
			List<SelectionListColumn> list = new List<SelectionListColumn>();
			if (!string.IsNullOrEmpty(columnData))
			{
				string[] array = columnData.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string source in array)
				{
					list.Add(new SelectionListColumn(source));
				}
				while (list.Count < 6 && list.Count < DefaultColumns.Length)
				{
					list.Add(new SelectionListColumn(DefaultColumns[list.Count]));
				}
				while (list.Count < 10)
				{
					list.Add(new SelectionListColumn(Params.HideColumn));
				}
			}
			else
			{
				for (int j = 0; j < DefaultColumns.Length; j++)
				{
					list.Add(new SelectionListColumn(DefaultColumns[j]));
				}
				while (list.Count < 10)
				{
					list.Add(new SelectionListColumn(Params.HideColumn));
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns a new array on each access, so a caller may change it without affecting later
		/// reads.
		/// </summary>
		private Params[] DefaultColumns
		{
			get
			{
				return new Params[6]
				{
					Params.Capacity,
					Params.Power,
					Params.COP,
					Params.Current,
					Params.MassFlow,
					Params.Displacement
				};
			}
		}

		/// <summary>
		/// Joins each column's ToString with commas, which is the form GetColumns parses back
		/// through the SelectionListColumn string constructor.
		/// </summary>
		private string GetColumnData(SelectionListColumn[] columns)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (SelectionListColumn selectionListColumn in columns)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(",");
				}
				stringBuilder.Append(selectionListColumn.ToString());
			}
			if (columns.Length < 6)
			{
				int num = 6 - columns.Length;
				for (int j = 0; j < 6 - num; j++)
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(",");
					}
					stringBuilder.Append("1");
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The getter builds a new OpConditions from the stored fields on every call, so edits to
		/// it are kept only after it is assigned back. The setter runs calculateCycle on the given
		/// object with the current Refrigerant, then copies its fields.
		/// </summary>
		public OpConditions OperatingConditions
		{
			get
			{
				return InitializeOpConds();
			}
			set
			{
                OpConditions opConditions = value;
                opConditions.calculateCycle(Refrigerant);
                EvapIsTemp = opConditions.useEvapTemp;
                CondIsTemp = opConditions.useCondTemp;
                Subcooling = opConditions.Subcooling;
                LiquidTemp = opConditions.LiquidTemperature;
                CoolGasTemp = opConditions.CoolGasTemperature;
                EvaporatingTemp = opConditions.EvaporatingTemperature;
                EvaporatingPressure = opConditions.EvaporatingPressure;
                CondensingTemp = opConditions.CondensingTemperature;
                CondensingPressure = opConditions.CondensingPressure;
                Superheat = opConditions.Superheat;
                SGR = opConditions.SuctionGasReturnTemperature;
                UseSgr = opConditions.useSGR;
                UseAll = opConditions.useAll;
                UseLiq = opConditions.useLiq;
                Advanced = opConditions.advanced;
                Ambient = opConditions.ambient;
                SystemPressureDrop = opConditions.obbemexPD;
                SystemCoolingCapacity = opConditions.SystemCoolingCapacity;
                SpeedHz = opConditions.SpeedHz;
                PercentLoaded = opConditions.percentLoaded;
                // Stored inverted: matchRequirement true means ManualSelection false, the reverse
                // of the mapping in InitializeOpConds.
                ManualSelection = !opConditions.matchRequirement;
                // Only MidPoint sets the flag. Any other protocol stores false, which reads back
                // as EndPoint.
                UseMidPointForGlide = opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                SuctionLinePd = opConditions.slpd;
                DischargeLinePd = opConditions.dlpd;
                UsefulSuperheat = opConditions.UsefulSuperheat;
                EviLiquidLineTempRise = opConditions.heatgain;
                IsTranscriticalMode = opConditions.IsTranscritMode;
                EvapCapacityLT = opConditions.EvapCapacityLT;
                EvapCapacityMT = opConditions.EvapCapacityMT;
                FlashTankTemp = opConditions.FlashTankTemp;
                EvapTempLT = opConditions.EvapTempLT;
                EvapTempMT = opConditions.EvapTempMT;
                MusselAutoMode = opConditions.OptimizedPressureMode;
                EviSetupFilterIndex = opConditions.EviSetup == MusselEviSetupOptions.FlashTank ? 1 : 0;
                OptimizedP2 = opConditions.OptimizedP2;
                CapRequirementType = (int)opConditions.CapRequirementType;
            }
        }

		/// <summary>
		/// Same as reading OperatingConditions, so each call builds a new object.
		/// </summary>
		public OpConditions GetCurrentOperationConditions()
		{
			return OperatingConditions;
		}

		public void SetOperatingConditions(OpConditions opConditions)
		{
			OperatingConditions = opConditions;
		}

		/// <summary>
		/// Unset nullable fields become 0.0 in the built conditions, so OpConditions cannot tell a
		/// missing value from a stored zero. The base model for View is looked up to set useEVI,
		/// and calculateCycle runs with the current Refrigerant, which may be null, before the
		/// object is returned.
		/// </summary>
		private OpConditions InitializeOpConds()
		{
			bool useEvapTemperature = true;
			bool useCondTemperature = true;
			double subcooling = 0.0;
			double liquidTemp = 0.0;
			double coolGasTemp = 0.0;
			double evapTemp = 0.0;
			double evapPressure = 0.0;
			double condTemp = 0.0;
			double condPressure = 0.0;
			double superheat = 0.0;
			double usefulSuperheat = 0.0;
			double suctionLinePd = 0.0;
			double dischargeLinePd = 0.0;
			double returnTemp = 0.0;
			double ambientTemp = 0.0;
			double systemPressureDrop = 0.0;
			double heatgain = 0.0;
			int loading = 0;
			bool useSGR = false;
			bool useAll = false;
			bool useLiq = false;
			bool advanced = false;
			bool matchRequirement = false;
			double requirementValue = 0.0;
			double requiredPD = 0.0;
			double speedHz = 0.0;
			double evapCapacityMT = 0.0;
			double evapCapacityLT = 0.0;
			double flashTankTemp = 0.0;
			double evapTempMT = 0.0;
			double evapTempLT = 0.0;
			double systemCoolingCapacity = 0.0;

			useEvapTemperature = EvapIsTemp;
			useCondTemperature = CondIsTemp;

			if (Subcooling.HasValue)
			{
				subcooling = Subcooling.Value;
			}

			if (LiquidTemp.HasValue)
			{
				liquidTemp = LiquidTemp.Value;
			}

			if (CoolGasTemp.HasValue)
			{
				coolGasTemp = CoolGasTemp.Value;
			}

			if (EvaporatingTemp.HasValue)
			{
				evapTemp = EvaporatingTemp.Value;
			}

			if (EvaporatingPressure.HasValue)
			{
				evapPressure = EvaporatingPressure.Value;
			}

			if (CondensingTemp.HasValue)
			{
				condTemp = CondensingTemp.Value;
			}

			if (CondensingPressure.HasValue)
			{
				condPressure = CondensingPressure.Value;
			}

			if (Superheat.HasValue)
			{
				superheat = Superheat.Value;
			}

			if (SGR.HasValue)
			{
				returnTemp = SGR.Value;
			}

			if (Ambient.HasValue)
			{
				ambientTemp = Ambient.Value;
			}

			if (SystemPressureDrop.HasValue)
			{
				systemPressureDrop = SystemPressureDrop.Value;
			}

			if (SystemCoolingCapacity.HasValue)
			{
				systemCoolingCapacity = SystemCoolingCapacity.Value;
			}

			if (Requirement.HasValue)
			{
				requirementValue = Requirement.Value;
			}

			if (RequiredPressureDiff.HasValue)
			{
				requiredPD = RequiredPressureDiff.Value;
			}

			if (SuctionLinePd.HasValue)
			{
				suctionLinePd = SuctionLinePd.Value;
			}

			if (DischargeLinePd.HasValue)
			{
				dischargeLinePd = DischargeLinePd.Value;
			}

			// UsefulSuperheat falls back to Superheat when unset. For example, Superheat 10 with
			// no UsefulSuperheat gives 10 for both.
			if (UsefulSuperheat.HasValue)
			{
				usefulSuperheat = UsefulSuperheat.Value;
			}
			else if (Superheat.HasValue)
			{
				usefulSuperheat = Superheat.Value;
			}

			if (EviLiquidLineTempRise.HasValue)
			{
				heatgain = EviLiquidLineTempRise.Value;
			}

			if (SpeedHz.HasValue)
			{
				speedHz = SpeedHz.Value;
			}

			if (EvapCapacityMT.HasValue)
			{
				evapCapacityMT = EvapCapacityMT.Value;
			}

			if (EvapCapacityLT.HasValue)
			{
				evapCapacityLT = EvapCapacityLT.Value;
			}

			if (FlashTankTemp.HasValue)
			{
				flashTankTemp = FlashTankTemp.Value;
			}

			if (EvapTempMT.HasValue)
			{
				evapTempMT = EvapTempMT.Value;
			}

			if (EvapTempLT.HasValue)
			{
				evapTempLT = EvapTempLT.Value;
			}

			useSGR = UseSgr;
			useAll = UseAll;
			useLiq = UseLiq;
			advanced = Advanced;
			loading = PercentLoaded;
			matchRequirement = !ManualSelection;
			OpConditions opConditions = new OpConditions
			{
				useEvapTemp = useEvapTemperature,
				useCondTemp = useCondTemperature,
				Subcooling = subcooling,
				CoolGasTemperature = coolGasTemp,
				LiquidTemperature = liquidTemp,
				EvaporatingTemperature = evapTemp,
				EvaporatingPressure = evapPressure,
				CondensingTemperature = condTemp,
				CondensingPressure = condPressure,
				Superheat = superheat,
				SuctionGasReturnTemperature = returnTemp,
				useSGR = useSGR,
				useAll = true,
				useLiq = useLiq,
				advanced = advanced,
				ambient = ambientTemp,
				obbemexPD = systemPressureDrop,
				SystemCoolingCapacity = systemCoolingCapacity,
				SpeedHz = speedHz,
				percentLoaded = loading,
				matchRequirement = matchRequirement,
				RequiredCapacity = requirementValue,
				RequiredPressureDiff = requiredPD,
				CapRequirementType = ((CapRequirementType == 2) ? CapacityRequirementType.Required : CapacityRequirementType.Functional),
				RefrigerantProtocol = ((!UseMidPointForGlide) ? GlideRefrigerantProtocol.EndPoint : GlideRefrigerantProtocol.MidPoint),
				slpd = suctionLinePd,
				dlpd = dischargeLinePd,
				heatgain = heatgain,
				UsefulSuperheat = usefulSuperheat,
				IsTranscritMode = IsTranscriticalMode,
				EvapCapacityLT = evapCapacityLT,
				EvapCapacityMT = evapCapacityMT,
				FlashTankTemp = flashTankTemp,
				EvapTempLT = evapTempLT,
				EvapTempMT = evapTempMT
			};
			// Replaces the useAll set in the initializer with the stored UseAll flag.
			opConditions.useAll = useAll;
			opConditions.OptimizedPressureMode = MusselAutoMode;
			opConditions.EviSetup = (MusselEviSetupOptions)EviSetupFilterIndex;
			opConditions.OptimizedP2 = OptimizedP2;
			// useEVI changes only when a model with a positive index is found; otherwise it keeps
			// its OpConditions default.
			BaseModel baseModelByIndex = _data.GetBaseModelByIndex(BaseModelIndex, View);
			if (baseModelByIndex != null && baseModelByIndex.index > 0)
			{
				opConditions.useEVI = baseModelByIndex.isEVI();
			}
			opConditions.calculateCycle(Refrigerant);
			return opConditions;
		}

		/// <summary>
		/// Only the index is stored. Each read looks the refrigerant up again, and assigning null
		/// clears the index.
		/// </summary>
		public Refrigerant Refrigerant
		{
			get
			{
				if (!RefrigerantIndex.HasValue)
				{
					return null;
				}
				return _data.GetRefrigerantByIndex(RefrigerantIndex.Value);
			}
			set
			{
				if (value != null)
				{
					RefrigerantIndex = value.index;
				}
				else
				{
					RefrigerantIndex = null;
				}
			}
		}

		/// <summary>
		/// In the Components view this is a list of at most one refrigerant, taken from
		/// ObbemexRefrigerantIndex; other views parse SelectedRefrigerantIndexes.
		/// </summary>
		public List<Refrigerant> SelectedRefrigerants
		{
			get
			{
				List<Refrigerant> list = new List<Refrigerant>();
				if (View == ProductGroup.Components)
				{
					if (ObbemexRefrigerantIndex.HasValue)
					{
						Refrigerant refrigerantByIndex = _data.GetRefrigerantByIndex(ObbemexRefrigerantIndex.Value);
						if (refrigerantByIndex != null)
						{
							list.Add(refrigerantByIndex);
						}
					}
				}
				else if (!string.IsNullOrEmpty(SelectedRefrigerantIndexes))
				{
					string[] array = SelectedRefrigerantIndexes.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					List<int> list2 = new List<int>();
					string[] array2 = array;
					foreach (string s in array2)
					{
						int result = default(int);
						// Entries are trimmed, non-integers are skipped and repeated indexes count
						// once. An index with no refrigerant is still marked as seen, so " 3,
						// 3,x,5" gives refrigerants 3 and 5 when both exist.
						if (int.TryParse(s.Trim(), out result) && !list2.Contains(result))
						{
							Refrigerant refrigerantByIndex2 = _data.GetRefrigerantByIndex(result);
							if (refrigerantByIndex2 != null)
							{
								list.Add(refrigerantByIndex2);
							}
							list2.Add(result);
						}
					}
				}
				return list;
			}
			// In the Components view only the first refrigerant is kept, and an empty list clears
			// the index. Other views join all indexes in order without removing repeats.
			set
			{
				if (View == ProductGroup.Components)
				{
					ObbemexRefrigerantIndex = value.FirstOrDefault()?.index;
					return;
				}
				StringBuilder stringBuilder = new StringBuilder();
				foreach (Refrigerant item in value)
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(",");
					}
					stringBuilder.Append(item.index);
				}
				SelectedRefrigerantIndexes = stringBuilder.ToString();
			}
		}

		/// <summary>
		/// Routes to the 50 or 60 list by PowerFrequency, so the frequency must be set before
		/// reading or writing. A read also turns a null list into an empty string.
		/// </summary>
		public string SelectedPowerSupplyIndexes
		{
			get
			{
				SelectedPowerSupply50Indexes = (string.IsNullOrEmpty(SelectedPowerSupply50Indexes) ? "" : SelectedPowerSupply50Indexes);
				SelectedPowerSupply60Indexes = (string.IsNullOrEmpty(SelectedPowerSupply60Indexes) ? "" : SelectedPowerSupply60Indexes);
				if (PowerFrequency == 50)
				{
					return SelectedPowerSupply50Indexes;
				}
				if (PowerFrequency == 60)
				{
					return SelectedPowerSupply60Indexes;
				}
				return string.Empty;
			}
			set
			{
				if (PowerFrequency == 50)
				{
					SelectedPowerSupply50Indexes = value;
				}
				else if (PowerFrequency == 60)
				{
					SelectedPowerSupply60Indexes = value;
				}
			}
		}

		public List<PowerSupply> SelectedPowerSupplies
		{
			get
			{
				// Parsed with the same trimming and repeat rule as SelectedRefrigerants.
				List<PowerSupply> list = new List<PowerSupply>();
				if (!string.IsNullOrEmpty(SelectedPowerSupplyIndexes))
				{
					string[] array = SelectedPowerSupplyIndexes.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
					List<int> list2 = new List<int>();
					string[] array2 = array;
					foreach (string s in array2)
					{
						int result = default(int);
						if (int.TryParse(s.Trim(), out result) && !list2.Contains(result))
						{
							PowerSupply powerSupplyByIndex = _data.GetPowerSupplyByIndex(result);
							if (powerSupplyByIndex != null)
							{
								list.Add(powerSupplyByIndex);
							}
							list2.Add(result);
						}
					}
				}
				return list;
			}
			// Keeps only supplies whose frequency equals PowerFrequency. An empty input clears the
			// list, but a non-empty input with no matching supply leaves it unchanged. At 50,
			// supplies 3 at 50 and 7 at 60 store "3", while supply 7 at 60 alone keeps the old
			// list.
			set
			{
				StringBuilder stringBuilder = new StringBuilder();
				int num = 0;
				foreach (PowerSupply item in value)
				{
					num++;
					if (item.frequency == PowerFrequency)
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.Append(",");
						}
						stringBuilder.Append(item.index);
					}
				}
				if (num <= 0)
				{
					SelectedPowerSupplyIndexes = string.Empty;
				}
				else if (!string.IsNullOrEmpty(stringBuilder.ToString()))
				{
					SelectedPowerSupplyIndexes = stringBuilder.ToString();
				}
			}
		}

		/// <summary>
		/// Only the index is stored, and each read looks the supply up through _data.
		/// </summary>
		public PowerSupply PowerSupply
		{
			get
			{
				if (!PowerSupplyIndex.HasValue)
				{
					return null;
				}
				return _data.GetPowerSupplyByIndex(PowerSupplyIndex.Value);
			}
			set
			{
				int? powerSupplyIndex;
				if (value == null)
				{
					powerSupplyIndex = null;
				}
				else
				{
					powerSupplyIndex = value.index;
				}
				PowerSupplyIndex = powerSupplyIndex;
			}
		}

		/// <summary>
		/// Routes by View like BaseModelIndex, but treats any other View as Compressors for both
		/// reads and writes.
		/// </summary>
		public Family[] Families
		{
			get
			{
				switch (View)
				{
				case ProductGroup.CondensingUnits:
					return GetFamilyList(CondensingUnitFamilyIndexes);
				case ProductGroup.Components:
					return GetFamilyList(ComponentFamilyIndexes);
				default:
					return GetFamilyList(CompressorFamilyIndexes);
				}
			}
			set
			{
				switch (View)
				{
				case ProductGroup.CondensingUnits:
					SetFamilyIndexes(value, ProductGroup.CondensingUnits);
					break;
				case ProductGroup.Components:
					SetFamilyIndexes(value, ProductGroup.Components);
					break;
				default:
					SetFamilyIndexes(value, ProductGroup.Compressors);
					break;
				}
			}
		}

		public Family[] CompressorFamilies
		{
			get
			{
				return GetFamilyList(CompressorFamilyIndexes);
			}
			set
			{
				SetFamilyIndexes(value, ProductGroup.Compressors);
			}
		}

		public Family[] CondensingUnitFamilies
		{
			get
			{
				return GetFamilyList(CondensingUnitFamilyIndexes);
			}
			set
			{
				SetFamilyIndexes(value, ProductGroup.CondensingUnits);
			}
		}

		public Family[] ComponentFamilies
		{
			get
			{
				return GetFamilyList(ComponentFamilyIndexes);
			}
			set
			{
				SetFamilyIndexes(value, ProductGroup.Components);
			}
		}

		/// <summary>
		/// Unlike CompressorFamilies, this drops any family that FamilyIsAvailable rejects under
		/// the current visibility settings.
		/// </summary>
		public Family[] AvailableCompressorFamilies
		{
			get
			{
				return GetAvailableFamilyList(ProductGroup.Compressors, CompressorFamilyIndexes);
			}
		}

		public Family[] AvailableCondensingUnitFamilies
		{
			get
			{
				return GetAvailableFamilyList(ProductGroup.CondensingUnits, CondensingUnitFamilyIndexes);
			}
		}

		public Family[] AvailableComponentFamilies
		{
			get
			{
				return GetAvailableFamilyList(ProductGroup.Components, ComponentFamilyIndexes);
			}
		}

		/// <summary>
		/// Splits on commas, skips entries that are not integers, and adds each lookup result as
		/// returned. Null or empty input gives an empty array.
		/// </summary>
		private Family[] GetFamilyList(string familyIndexList)
		{
			if (!string.IsNullOrEmpty(familyIndexList))
			{
				List<Family> list = new List<Family>();
				string[] array = familyIndexList.Split(',');
				foreach (string s in array)
				{
					int result = default(int);
					if (int.TryParse(s, out result))
					{
						list.Add(_data.GetFamilyByIndex(result));
					}
				}
				return list.ToArray();
			}
			return new Family[0];
		}

		private Family[] GetAvailableFamilyList(ProductGroup view, string familyIndexList)
		{
			if (!string.IsNullOrEmpty(familyIndexList))
			{
				// Built once per call and reused for every family check.
				FamilyDisplayModel familyStructure = GetFamilyDisplay();
				List<Family> list = new List<Family>();
				string[] array = familyIndexList.Split(',');
				foreach (string s in array)
				{
					int result = default(int);
					if (int.TryParse(s, out result))
					{
						Family family = _data.GetFamilyByIndex(result);
						if (FamilyIsAvailable(view, familyStructure, family))
						{
							list.Add(family);
						}
					}
				}
				return list.ToArray();
			}
			return new Family[0];
		}

		/// <summary>
		/// With AllFamiliesAvailable set, every family passes. Otherwise the family's section must
		/// exist in the view's list and be shown, unless ShowModelsFromCollapsedGroups is set. Its
		/// group must then exist, and it passes when the group is shown or collapsed groups are
		/// allowed. A missing section or group, or a view outside the three groups, gives false.
		/// </summary>
		private bool FamilyIsAvailable(ProductGroup view, FamilyDisplayModel familyStructure, Family family)
		{
			if (Config.AllFamiliesAvailable)
			{
				return true;
			}
			List<FamilySectionModel> list;
			switch (view)
			{
			case ProductGroup.Compressors:
				list = familyStructure.CompressorSections;
				break;
			case ProductGroup.CondensingUnits:
				list = familyStructure.CondensingUnitSections;
				break;
			case ProductGroup.Components:
				list = familyStructure.ComponentSections;
				break;
			default:
				list = new List<FamilySectionModel>();
				break;
			}
			if (list.FirstOrDefault((FamilySectionModel s) => s.Section == family.Section) is FamilySectionModel familySectionModel)
            {
				if (!familySectionModel.IsShown && !Config.ShowModelsFromCollapsedGroups)
				{
					return false;
				}
				FamilyGroupModel familyGroupModel = familySectionModel?.Groups.FirstOrDefault((FamilyGroupModel g) => g.Group == family.Group);
				if (familyGroupModel != null)
				{
					return Config.ShowModelsFromCollapsedGroups || familyGroupModel.IsShown;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes each index with a trailing comma and then trims the last one, so families 5 and 9
		/// give "5,9" and an empty array gives an empty string.
		/// </summary>
		private void SetFamilyIndexes(Family[] familyList, ProductGroup productGroup)
		{
			StringBuilder stringBuilder = new StringBuilder();
			Family[] array = familyList;
			foreach (Family family in array)
			{
				stringBuilder.Append(family.index + ",");
			}
			string familyIndexList = stringBuilder.ToString().TrimEnd(',');
			switch (productGroup)
			{
			case ProductGroup.CondensingUnits:
				CondensingUnitFamilyIndexes = familyIndexList;
				break;
			case ProductGroup.Compressors:
				CompressorFamilyIndexes = familyIndexList;
				break;
			case ProductGroup.Components:
				ComponentFamilyIndexes = familyIndexList;
				break;
			}
		}

		/// <summary>
		/// Splits CustomFamilyIndexes, keeps the entries that match the GUID pattern and parses
		/// them. A null string gives an empty list.
		/// </summary>
		public List<Guid> GetCustomFamilyIndexes()
		{
			List<Guid> list = new List<Guid>();
			if (CustomFamilyIndexes != null)
			{
				string[] array = CustomFamilyIndexes.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string stringValue in array)
				{
					if (IsGuid(stringValue))
					{
						list.Add(new Guid(stringValue));
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Checks for the 8-4-4-4-12 layout of hex digits joined by hyphens. Null or empty strings
		/// fail before the regex is built.
		/// </summary>
		private static bool IsGuid(string stringValue)
		{
			string pattern = "[a-fA-F0-9]{8}(\\-[a-fA-F0-9]{4}){3}\\-[a-fA-F0-9]{12}";
			if (string.IsNullOrEmpty(stringValue))
			{
				return false;
			}
			Regex regex = new Regex(pattern);
			return regex.IsMatch(stringValue);
		}

		/// <summary>
		/// Joins each GUID in its default hyphenated form with commas, the form
		/// GetCustomFamilyIndexes accepts. An empty list stores an empty string.
		/// </summary>
		public void SetCustomFamilyIndexes(List<Guid> indexes)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (Guid index in indexes)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(",");
				}
				stringBuilder.Append(index.ToString());
			}
			CustomFamilyIndexes = stringBuilder.ToString();
		}

		/// <summary>
		/// MemberwiseClone copies every field, so the copy shares _data and any other reference
		/// fields with this instance. Only LegacyFields gets its own object: it is cloned when
		/// present, or filled by injection from another shallow copy when absent.
		/// </summary>
		public virtual object Clone()
		{
			ProjectModel projectModel = (ProjectModel)MemberwiseClone();
			if (LegacyFields != null)
			{
				projectModel.LegacyFields = (ProjectLegacyFields)LegacyFields.Clone();
			}
			else
			{
				projectModel.LegacyFields = new ProjectLegacyFields();
				projectModel.LegacyFields.InjectFrom((ProjectModel)MemberwiseClone());
			}
			return projectModel;
		}

		/// <summary>
		/// Null visibility strings are passed as empty, so FamilyDisplayModel always receives three
		/// strings.
		/// </summary>
		public FamilyDisplayModel GetFamilyDisplay()
		{
			return new FamilyDisplayModel(CompressorGroupVisibility ?? string.Empty, CondensingUnitGroupVisibility ?? string.Empty, ComponentGroupVisibility ?? string.Empty);
		}

		public void SetFamilyDisplay(FamilyDisplayModel familyDisplay)
		{
			CompressorGroupVisibility = familyDisplay.CompressorGroupVisibility;
			CondensingUnitGroupVisibility = familyDisplay.CondensingUnitGroupVisibility;
			ComponentGroupVisibility = familyDisplay.ComponentGroupVisibility;
		}

		/// <summary>
		/// Initializes fields from a template project model.
		/// </summary>
		public void InitializeFrom(ProjectModel template)
		{
			// InjectFrom copies same-named properties. When the template has no legacy fields,
			// they are filled from the template's own properties with matching names.
			this.InjectFrom(template);
			if (template.LegacyFields != null)
			{
				LegacyFields.InjectFrom(template.LegacyFields);
			}
			else
			{
				LegacyFields.InjectFrom(template);
			}
		}

		/// <summary>
		/// Overwrites only the six values checked by CVDefaultsNotSet with configured numbers and
		/// keeps all other conditions. Writing them back runs calculateCycle again.
		/// </summary>
		public void SetCVDefaults()
		{
			OpConditions opConditions = OperatingConditions;
			opConditions.CoolGasTemperature = Config.GetSettingAsDouble("DefaultTgc");
			opConditions.FlashTankTemp = Config.GetSettingAsDouble("DefaultFlashTankTemp");
			opConditions.EvapTempMT = Config.GetSettingAsDouble("DefaultEvapTempMT");
			opConditions.EvapCapacityMT = Config.GetSettingAsDouble("DefaultEvapCapacityMT");
			opConditions.EvapTempLT = Config.GetSettingAsDouble("DefaultEvapTempLT");
			opConditions.EvapCapacityLT = Config.GetSettingAsDouble("DefaultEvapCapacityLT");
			SetOperatingConditions(opConditions);
		}
	}
}
