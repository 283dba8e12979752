/*
 * Holds one selection project's contact details, product choices and operating conditions. Most
 * lists are kept as comma-separated index strings and most numbers as nullable fields, so the
 * object stays flat. Typed properties rebuild refrigerants, power supplies, families and
 * selection-list columns through the ISelectData lookup passed to each constructor. The View
 * product group decides which per-group index, family list and refrigerant storage the
 * view-dependent properties read and write. Operating conditions are not stored as an object: each
 * read of OperatingConditions builds a new OpConditions and runs its cycle calculation, and each
 * assignment runs it again and copies the values back onto the flat fields.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models.Families;
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SelectConfiguration;

namespace SelectBusiness.Models
{
    /// <summary>
    /// Implements ICloneable through Clone below, which copies members as they are except
    /// LegacyFields, which gets its own object.
    /// </summary>
    public class ProjectModel : ICloneable
    {
        /// <summary>
        /// Lookup source for refrigerants, power supplies, families and base models. The model
        /// stores only indexes, so every typed getter queries this again. MemberwiseClone copies
        /// the reference, so clones share it.
        /// </summary>
        private ISelectData _data;
        public bool Online { get; set; }
        /// <summary>
        /// Product group being shown. BaseModelIndex, Families and SelectedRefrigerants branch on
        /// it, and most getters treat any value other than condensing units or components as
        /// compressors.
        /// </summary>
        public ProductGroup View { get; set; }

        // General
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
        // Selection
        public int? CompressorIndex { get; set; }
        public int? CondensingUnitIndex { get; set; }
        public int? ComponentIndex { get; set; }
        public int? RefrigerantIndex { get; set; }
        /// <summary>
        /// Refrigerant of the Components view; SelectedRefrigerants reads and writes this instead
        /// of SelectedRefrigerantIndexes when View is Components.
        /// </summary>
        public int? ObbemexRefrigerantIndex { get; set; }

        /// <summary>
        /// Comma-separated refrigerant indexes for the other views, parsed by the
        /// SelectedRefrigerants getter.
        /// </summary>
        public string SelectedRefrigerantIndexes { get; set; }
        public int? PowerSupplyIndex { get; set; }
        /// <summary>
        /// Power supply index lists, kept apart per mains frequency; SelectedPowerSupplyIndexes
        /// exposes whichever one matches PowerFrequency.
        /// </summary>
        public string SelectedPowerSupply50Indexes { get; set; }
        public string SelectedPowerSupply60Indexes { get; set; }
        /// <summary>
        /// Comma-separated family indexes per product group, parsed by GetFamilyList and written by
        /// SetFamilyIndexes.
        /// </summary>
        public string CompressorFamilyIndexes { get; set; }
        public string CondensingUnitFamilyIndexes { get; set; }
        /// <summary>
        /// Comma-separated GUIDs, read by GetCustomFamilyIndexes and written by
        /// SetCustomFamilyIndexes.
        /// </summary>
        public string CustomFamilyIndexes { get; set; }
        public bool ShowCustomFamilies { get; set; }

        /// <summary>
        /// Flat copies of OpConditions fields. InitializeOpConds reads them into a new OpConditions
        /// and the OperatingConditions setter writes them back, so a field added here needs
        /// handling in both places.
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
        public int PowerFrequency { get; set; }
        /// <summary>
        /// Stored selection-list columns, one comma entry per column, written by GetColumnData and
        /// parsed back by the column getters.
        /// </summary>
        public string SelectionListColumns { get; set; }
        public string CuSelectionListColumns { get; set; }
        public string CmpSelectionListColumns { get; set; }
        public double? SystemPressureDrop { get; set; }
        public double? EvapCapacityMT { get; set; }
        public double? EvapCapacityLT { get; set; }
        public double? FlashTankTemp { get; set; }
        public double? EvapTempMT { get; set; }
        public double? EvapTempLT { get; set; }
        public double? SystemCoolingCapacity { get; set; }
        public int CycleOptionIndex { get; set; }
        public double? FlashTankAbsPressure { get; set; }
        public bool? UseBoosterCycle { get; set; }
        public double? DeltaTEconomizer { get; set; }
        public double? EconomizerSuperheat { get; set; }
        public bool? UseEconomizer { get; set; }
        public string ComponentFamilyIndexes { get; set; }
        public bool? IsTranscriticalMode { get; set; }
        /// <summary>
        /// Extra older fields kept in a separate object. Both constructors create it, and Clone and
        /// InitializeFrom copy its contents instead of sharing one instance between projects.
        /// </summary>
        public ProjectLegacyFields LegacyFields { get; set; }
        /// <summary>
        /// Group visibility strings per product group, turned into a FamilyDisplayModel by
        /// GetFamilyDisplay and stored back by SetFamilyDisplay.
        /// </summary>
        public string CompressorGroupVisibility { get; set; }
        public string CondensingUnitGroupVisibility { get; set; }
        public string ComponentGroupVisibility { get; set; }
        /// <summary>
        /// True when a model is picked by hand; it is stored as the opposite of
        /// OpConditions.matchRequirement in both conversion directions.
        /// </summary>
        public bool ManualSelection { get; set; }
        public double? Requirement { get; set; }
        public double? RequiredPressureDiff { get; set; }
        /// <summary>
        /// Capacity requirement kind as an int; InitializeOpConds keeps 2 and maps every other
        /// value, including 0, to 1.
        /// </summary>
        public int CapRequirementType { get; set; }
        /// <summary>
        /// Set from the DefaultRegion setting by InsertDefaults.
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// True while any of the six values that SetCVDefaults writes is still null; false only
        /// once all six have values.
        /// </summary>
        public bool CVDefaultsNotSet
        {
            get { return !(CoolGasTemp.HasValue && FlashTankTemp.HasValue && EvapTempMT.HasValue && EvapCapacityMT.HasValue && EvapTempLT.HasValue && EvapCapacityLT.HasValue); }
        }

        /// <summary>
        /// Returns one width from the comma list TableColumnWidths. A blank list is first reset to
        /// seventeen entries of 55, so this getter can change state. A position past the end or an
        /// entry that isn't an integer gives 55. Empty entries are dropped by the split, so in
        /// "60,,70" position 1 holds 70.
        /// </summary>
        public int GetTableColumnWidth(int index)
        {
            if (string.IsNullOrWhiteSpace(TableColumnWidths))
                TableColumnWidths = "55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55";
            string[] values = TableColumnWidths.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length <= index)
                return 55;
            int value;
            if (Int32.TryParse(values[index], out value))
                return value;
            return 55;
        }

        /// <summary>
        /// Writes one width, first padding the list with "55" entries until the position exists.
        /// For example "60,70" with index 4 and value 90 becomes "60,70,55,55,90". Because empty
        /// entries are dropped on the split, a stored "60,,70" is compacted to "60,70" before the
        /// new value is placed.
        /// </summary>
        public void SetTableColumnWidth(int index, int value)
        {
            if (string.IsNullOrWhiteSpace(TableColumnWidths))
                TableColumnWidths = "55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55";
            var values = TableColumnWidths.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            while (values.Count <= index)
                values.Add("55");
            values[index] = value.ToString();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                sb.Append(values[i]);
            }
            TableColumnWidths = sb.ToString();
        }

        /// <summary>
        /// Maps the single selected-model index onto the per-group field chosen by View. The getter
        /// treats any View other than condensing units or components as compressors. The setter
        /// writes only for the three named groups, so for any other View a set is dropped and the
        /// getter still returns CompressorIndex.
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

        /// <summary>
        /// Gets/Sets the status of which Capacity and power filter Option is selected.
        /// </summary>
        public ModelFilterOptions ModelFilter { get { return (ModelFilterOptions)this.ModelFilterIndex; } set { this.ModelFilterIndex = (int)value; } }
        /// <summary>
        /// Backing int for ModelFilter; the enum casts in both directions do not check the range.
        /// </summary>
        public int ModelFilterIndex { get; set; }

        /// <summary>
        /// Gets/Sets the status of which ERP filter Option is selected.
        /// </summary>
        public ErpFilterOptions ErpFilter { get { return (ErpFilterOptions)this.ErpFilterIndex; } set { this.ErpFilterIndex = (int)value; } }
        /// <summary>
        /// Backing int for ErpFilter, cast in both directions without a range check.
        /// </summary>
        public int ErpFilterIndex { get; set; }

        public bool IsMusselEvi { get; set; }
        /// <summary>
        /// Backing int for the EVI setup: the OperatingConditions setter stores 1 for FlashTank and
        /// 0 for every other setup, and InitializeOpConds casts it straight back to the enum.
        /// </summary>
        public int EviSetupFilterIndex { get; set; }

        /// <summary>
        /// Both constructors take the ISelectData used by every lookup property. LegacyFields is
        /// created here because InsertDefaults and InitializeFrom write into it without checking
        /// for null.
        /// </summary>
        public ProjectModel(ISelectData data)
        {
            _data = data;
            LegacyFields = new ProjectLegacyFields();
        }

        /// <summary>
        /// Copies the template's matching properties with ValueInjecter, then replaces LegacyFields
        /// with a new instance filled from the template's legacy fields, so the two projects do not
        /// share one LegacyFields object.
        /// </summary>
        public ProjectModel(ISelectData data, ProjectModel template)
        {
            _data = data;
            this.InjectFrom(template);
            LegacyFields = new ProjectLegacyFields();
            if (template.LegacyFields != null)
            {
                LegacyFields.InjectFrom(template.LegacyFields);
            }
        }

        /// <summary>
        /// Resets the project to configured defaults, and the order of steps matters. View is
        /// settled by the default base model before the default family list is written for that
        /// view. Refrigerant and power supply are set before the conditions are built, because
        /// building them runs the cycle calculation for the current refrigerant. SetCVDefaults runs
        /// last, so its six values replace those that SetOperatingConditions wrote.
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

            // Column defaults go through the typed setters, which serialise them into the column
            // strings.
            Params[] defaultColumns = DefaultColumns;
            CompressorSelectionListDataColumns = defaultColumns.Select(columnParam => new SelectionListColumn(columnParam)).ToArray();
            CondensingUnitSelectionListDataColumns = defaultColumns.Select(columnParam => new SelectionListColumn(columnParam)).ToArray();
            // Components get their own two-column default list instead of the six compressor
            // columns.
            ComponentSelectionListDataColumns = DefaultObbemexColumns.Select(columnParam => new SelectionListColumn(columnParam)).ToArray();

            CapRequirementType = (int)CapacityRequirementType.Cooling;
            PowerFrequency = 50;
            // PowerSupply and Refrigerant are set here and again further down once the configured
            // names have been looked up; the later assignments win when those lookups succeed.
            PowerSupply = _data.GetPowerSupplyByIndex(1);
            Refrigerant = _data.GetRefrigerantByDisplayName(Config.GetSetting("DefaultRefrigerant"));
            // SelectedRefrigerantIndexes gets the default refrigerant only when the configured
            // name is found; otherwise it keeps its current value.
            if (Refrigerant != null)
                SelectedRefrigerantIndexes = Refrigerant.index.ToString();
            CompressorFamilies = new Family[0];
            CondensingUnitFamilies = new Family[0];
            ComponentFamilies = new Family[0];
            // LegacyFields cannot be null here because both constructors create it.
            LegacyFields.ShowScrollAirCon = true;
            LegacyFields.ShowScrollHeating = true;
            LegacyFields.ShowScrollRefrigeration = true;
            LegacyFields.ShowScrolls = true;
            LegacyFields.ShowSemiHermetics = true;
            ShowCustomFamilies = true;
            LegacyFields.ShowCondensingUnitDWM = true;
            LegacyFields.ShowCondensingUnitEasyCool = true;
            LegacyFields.ShowCondensingUnitScroll = true;
            Requirement = 10;
            ManualSelection = true;

            int percentLoaded;
            // A missing or non-numeric DefaultPercentLoaded setting gives 100.
            if (!int.TryParse(Config.GetSetting("DefaultPercentLoaded"), out percentLoaded))
                percentLoaded = 100;
            PercentLoaded = percentLoaded;
            IsFixSpeedRunning = true;
            CompressorIndex = null;
            CondensingUnitIndex = null;
            ComponentIndex = null;

            // Falls back to the display name held in the R22 setting. If neither lookup finds a
            // refrigerant, Refrigerant keeps the value set above.
            Refrigerant refrigerant = _data.GetRefrigerantByDisplayName(Config.GetSetting("DefaultRefrigerant"));
            if (refrigerant == null)
                refrigerant = _data.GetRefrigerantByDisplayName(Config.GetSetting("R22"));
            if (refrigerant != null)
                Refrigerant = refrigerant;

            DisplayTabId = Config.GetSetting("DefaultTabId");

            PowerSupply powerSupply = _data.GetPowerSupplyByName(Config.GetSetting("DefaultPowerSupply"));
            // Without a match for DefaultPowerSupply the first power supply in the data is used.
            // With no power supplies at all, the supply set above from index 1 stays in place.
            if (powerSupply == null && _data.PowerSupplies.Count > 0)
                powerSupply = _data.PowerSupplies[0];
            if (powerSupply != null)
            {
                // PowerFrequency is set before SelectedPowerSupplyIndexes because that setter
                // stores into the 50 Hz or 60 Hz list according to the frequency, and stores
                // nothing for any other frequency. Both lists are cleared first, so only this
                // supply stays selected.
                PowerFrequency = powerSupply.frequency;
                PowerSupply = powerSupply;
                SelectedPowerSupply50Indexes = "";
                SelectedPowerSupply60Indexes = "";
                SelectedPowerSupplyIndexes = powerSupply.index.ToString();
            }

            // The default base model is looked up with the refrigerant and power supply chosen
            // above, either of which may be null.
            BaseModel baseModel = _data.GetBaseModelByName(Config.GetSetting("DefaultManualSelection"), refrigerant, powerSupply);
            if (baseModel != null)
            {
                ManualSelection = true;
                // A model of none of the three types keeps the current View.
                if (baseModel is CondensingUnit)
                    View = ProductGroup.CondensingUnits;
                else if (baseModel is Compressor)
                    View = ProductGroup.Compressors;
                else if (baseModel is Component)
                    View = ProductGroup.Components;
                // Set after View changes, so BaseModelIndex writes to the index of the model's view.
                BaseModelIndex = baseModel.index;
            }

            bool defaultRequirement;
            // When DefaultRequirement parses as a boolean it overrides ManualSelection, including
            // the true set for a found base model. A value of true means matching a requirement,
            // so ManualSelection becomes false.
            if (bool.TryParse(Config.GetSetting("DefaultRequirement"), out defaultRequirement))
                ManualSelection = !defaultRequirement;

            double requirementValue;
            // Requirement stays 10 unless DefaultRequirementValue parses as a double.
            if (double.TryParse(Config.GetSetting("DefaultRequirementValue"), out requirementValue))
                Requirement = requirementValue;

            // Uses the View left by the base-model lookup. With no default branch, the setting is
            // stored for one group only.
            switch (View)
            {
                case ProductGroup.CondensingUnits:
                    CondensingUnitFamilyIndexes = Config.GetSetting("DefaultFamilies");
                    break;
                case ProductGroup.Compressors:
                    CompressorFamilyIndexes = Config.GetSetting("DefaultFamilies");
                    break;
                case ProductGroup.Components:
                    ComponentFamilyIndexes = Config.GetSetting("DefaultFamilies");
                    break;
            }

            Region = Config.GetSetting("DefaultRegion");

            // Built from the current flat fields. The configured values below are applied to this
            // object and reach the model through SetOperatingConditions at the end.
            OpConditions opConditions = GetCurrentOperationConditions();

            double evaporatingValue;
            // TryParse leaves 0 when the setting is missing or not a number. A DefaultEvaporating
            // of "1" makes the value a temperature; anything else, including a missing setting,
            // makes it a pressure.
            double.TryParse(Config.GetSetting("DefaultEvaporatingValue"), out evaporatingValue);
            if (Config.GetSetting("DefaultEvaporating") == "1")
            {
                opConditions.useEvapTemp = true;
                opConditions.EvaporatingTemperature = evaporatingValue;
            }
            else
            {
                opConditions.useEvapTemp = false;
                opConditions.EvaporatingPressure = evaporatingValue;
            }

            double condensingValue;
            double.TryParse(Config.GetSetting("DefaultCondensingValue"), out condensingValue);
            // Same rule for condensing: "1" makes the value a temperature, anything else a
            // pressure.
            if (Config.GetSetting("DefaultCondensing") == "1")
            {
                opConditions.useCondTemp = true;
                opConditions.CondensingTemperature = condensingValue;
            }
            else
            {
                opConditions.useCondTemp = false;
                opConditions.CondensingPressure = condensingValue;
            }

            double suctionValue;
            double.TryParse(Config.GetSetting("DefaultSuctionValue"), out suctionValue);
            // "1" makes the value a suction gas return temperature; anything else makes it
            // superheat.
            if (Config.GetSetting("DefaultSuction") == "1")
            {
                opConditions.useSGR = true;
                opConditions.SuctionGasReturnTemperature = suctionValue;
            }
            else
            {
                opConditions.useSGR = false;
                opConditions.Superheat = suctionValue;
            }

            double subcoolingValue;
            double.TryParse(Config.GetSetting("DefaultSubcoolingValue"), out subcoolingValue);
            // Here "1" makes the value subcooling with useLiq off; any other setting makes it a
            // liquid temperature with useLiq on.
            if (Config.GetSetting("DefaultSubcooling") == "1")
            {
                opConditions.useLiq = false;
                opConditions.Subcooling = subcoolingValue;
            }
            else
            {
                opConditions.useLiq = true;
                opConditions.LiquidTemperature = subcoolingValue;
            }

            double ambient;
            double.TryParse(Config.GetSetting("DefaultAmbient"), out ambient);
            Ambient = ambient;
            SystemPressureDrop = 0;
            SystemCoolingCapacity = 0;
            UseBoosterCycle = false;
            FlashTankAbsPressure = 38;
            UseEconomizer = true;
            DeltaTEconomizer = 5;
            EconomizerSuperheat = 5;

            int speedHz;
            // SpeedHz is 50 when DefaultSpeedHz is not an integer.
            if (int.TryParse(Config.GetSetting("DefaultSpeedHz"), out speedHz))
                opConditions.SpeedHz = speedHz;
            else
                opConditions.SpeedHz = 50;
            // useAll is set on the conditions object, so it reaches UseAll through
            // SetOperatingConditions.
            opConditions.useAll = true;

            DayElectricityCost = 1m;
            NightElectricityCost = 1m;
            ErpFilterIndex = (int)ErpFilterOptions.ErpCompliantModels;
            // Writing the conditions runs calculateCycle with the refrigerant chosen above and
            // copies every operating field back onto the model.
            SetOperatingConditions(opConditions);
            SetCVDefaults();
        }

        /// <summary>
        /// The compressor and condensing unit column properties parse on get and serialise on set.
        /// Each get returns a new array of new column objects, so a change to an element does
        /// nothing until the array is assigned back.
        /// </summary>
        public SelectionListColumn[] CompressorSelectionListDataColumns
        {
            get
            {
                return GetColumns(SelectionListColumns ?? string.Empty);
            }
            set
            {
                SelectionListColumns = GetColumnData(value, ProductGroup.Compressors);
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
                CuSelectionListColumns = GetColumnData(value, ProductGroup.CondensingUnits);
            }
        }

        public SelectionListColumn[] ComponentSelectionListDataColumns
        {
            get
            {
                List<SelectionListColumn> columns = new List<SelectionListColumn>();
                // Unlike GetColumns, stored component columns are not completed with defaults;
                // they are only followed by hidden columns up to 10, and a longer list is returned
                // as it is. With nothing stored, the result is Capacity and LoadRatio followed by
                // eight hidden columns.
                if (!String.IsNullOrEmpty(this.CmpSelectionListColumns))
                {
                    // Parameters are followed by a comma
                    var columnData = this.CmpSelectionListColumns.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string columnParam in columnData)
                    {
                        columns.Add(new SelectionListColumn(columnParam));
                    }
                    while (columns.Count < 10)
                    {
                        columns.Add(new SelectionListColumn(Params.HideColumn));
                    }
                }
                else
                {
                    for (int i = 0; i < DefaultObbemexColumns.Length; i++)
                    {
                        columns.Add(new SelectionListColumn(DefaultObbemexColumns[i]));
                    }
                    while (columns.Count < 10)
                    {
                        columns.Add(new SelectionListColumn(Params.HideColumn));
                    }
                }
                return columns.ToArray();
            }
            set
            {
                CmpSelectionListColumns = GetColumnData(value, ProductGroup.Components);
            }
        }

        /// <summary>
        /// Builds at least ten columns. In the stored branch, entries are parsed from columnData,
        /// then a list shorter than six is completed from DefaultColumns at the same positions,
        /// then hidden columns pad it to ten. For example, two stored entries get COP, Current,
        /// MassFlow and Displacement added, followed by four hidden columns.
        /// </summary>
        private SelectionListColumn[] GetColumns(string columnData)
        {
            List<SelectionListColumn> columns = new List<SelectionListColumn>();
            if (!String.IsNullOrEmpty(SelectionListColumns))
            {
                // Parameters are followed by a comma
                var storedColumnData = columnData.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string columnParam in storedColumnData)
                {
                    columns.Add(new SelectionListColumn(columnParam));
                }

                while (columns.Count < 6)
                {
                    // Stops early if DefaultColumns holds fewer than six entries, so the index
                    // below stays inside the array.
                    if (columns.Count >= DefaultColumns.Length)
                        break;
                    columns.Add(new SelectionListColumn(DefaultColumns[columns.Count]));
                }
                while (columns.Count < 10)
                {
                    columns.Add(new SelectionListColumn(Params.HideColumn));
                }
            }
            else
            {
                // The default branch gives the six DefaultColumns followed by four hidden columns.
                for (int i = 0; i < DefaultColumns.Length; i++)
                {
                    columns.Add(new SelectionListColumn(DefaultColumns[i]));
                }
                while (columns.Count < 10)
                {
                    columns.Add(new SelectionListColumn(Params.HideColumn));
                }
            }
            return columns.ToArray();
        }

        /// <summary>
        /// Builds a new array on each access, so a caller that changes the result does not change
        /// the defaults.
        /// </summary>
        private Params[] DefaultColumns
        {
            get
            {
                return new Params[] { Params.Capacity, Params.Power, Params.COP, Params.Current, Params.MassFlow, Params.Displacement };
            }
        }

        private Params[] DefaultObbemexColumns
        {
            get
            {
                return new Params[] { Params.Capacity, Params.LoadRatio };
            }
        }

        /// <summary>
        /// Joins each column's ToString value with commas; the getters parse these entries back
        /// through SelectionListColumn's string constructor.
        /// </summary>
        private string GetColumnData(SelectionListColumn[] columns, ProductGroup view)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SelectionListColumn column in columns)
            {
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(column.ToString());
            }
            // first 6 are visible to pad with defaults
            if (columns.Length < 6 && view != ProductGroup.Components)
            {
                int addColumns = 6 - columns.Length;
                for (int i = 0; i < 6 - addColumns; i++)
                {
                    if (sb.Length > 0)
                        sb.Append(",");
                    sb.Append(((int)Params.HideColumn).ToString());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The getter builds a new OpConditions on each read, so changes to the returned object
        /// have no effect until it is assigned back, as SetCVDefaults does. The setter runs
        /// value.calculateCycle with the current Refrigerant before copying any field, so
        /// Refrigerant must be set first. It does not copy RequiredCapacity or RequiredPressureDiff
        /// back; Requirement and RequiredPressureDiff change only through their own properties.
        /// </summary>
        public OpConditions OperatingConditions
        {
            get { return InitializeOpConds(); }
            set
            {
                value.calculateCycle(Refrigerant);
                EvapIsTemp = value.useEvapTemp;
                CondIsTemp = value.useCondTemp;
                Subcooling = value.Subcooling;
                LiquidTemp = value.LiquidTemperature;
                CoolGasTemp = value.CoolGasTemperature;
                EvaporatingTemp = value.EvaporatingTemperature;
                EvaporatingPressure = value.EvaporatingPressure;
                CondensingTemp = value.CondensingTemperature;
                CondensingPressure = value.CondensingPressure;
                Superheat = value.Superheat;
                SGR = value.SuctionGasReturnTemperature;
                UseSgr = value.useSGR;
                UseAll = value.useAll;
                UseLiq = value.useLiq;
                Advanced = value.advanced;
                Ambient = value.ambient;
                SystemPressureDrop = value.obbemexPD;
                SystemCoolingCapacity = value.SystemCoolingCapacity;
                SpeedHz = value.SpeedHz;
                PercentLoaded = value.percentLoaded;
                ManualSelection = !value.matchRequirement;
                // Only the MidPoint protocol maps to true; InitializeOpConds turns the flag back
                // into protocol value 1 or 2.
                UseMidPointForGlide = value.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                SuctionLinePd = value.slpd;
                DischargeLinePd = value.dlpd;
                UsefulSuperheat = value.UsefulSuperheat;
                EviLiquidLineTempRise = value.heatgain;
                IsTranscriticalMode = value.IsTranscritMode;
                EvapCapacityLT = value.EvapCapacityLT;
                EvapCapacityMT = value.EvapCapacityMT;
                FlashTankTemp = value.FlashTankTemp;
                EvapTempLT = value.EvapTempLT;
                EvapTempMT = value.EvapTempMT;
                MusselAutoMode = value.OptimizedPressureMode;
                // Only the FlashTank setup maps to 1; every other setup is stored as 0.
                EviSetupFilterIndex = value.EviSetup == MusselEviSetupOptions.FlashTank ? 1 : 0;
                OptimizedP2 = value.OptimizedP2;
                CapRequirementType = (int)value.CapRequirementType;
                IsFixSpeedRunning = value.IsFixSpeedRunning;
                FlashTankAbsPressure = value.FlashTankAbsPressure;
                UseBoosterCycle = value.useBoosterCycle;
                // Advanced is kept only when UseBoosterCycle equals false; with the booster cycle
                // on, it is cleared even if the conditions had it set.
                Advanced = Advanced && UseBoosterCycle == false;
                UseEconomizer = value.useEconomizer;
                DeltaTEconomizer = value.deltaTHX;
                EconomizerSuperheat = value.HXsh;
                LiquidLineDiameter = value.liquidLineDiameter;
                LiquidLineLength = value.liquidLineLength;
                SuctionLineDiameter = value.suctionLineDiameter;
                SuctionLineLength = value.suctionLineLength;
                EvaporatorInnerVolume = value.evaporatorInnerVol;
                EvaporatorFillingLevel = value.evaporatorFillingLevel;
            }
        }

        /// <summary>
        /// Method form of the OperatingConditions getter, with the same cost: each call rebuilds
        /// the conditions and reruns the cycle calculation.
        /// </summary>
        public OpConditions GetCurrentOperationConditions()
        {
            return OperatingConditions;
        }

        /// <summary>
        /// Method form of the OperatingConditions setter, so the same refrigerant-first rule
        /// applies.
        /// </summary>
        public void SetOperatingConditions(OpConditions opConditions)
        {
            OperatingConditions = opConditions;
        }

        /// <summary>
        /// Converts the flat fields into an OpConditions. Null numbers and flags become 0 or false,
        /// except for the defaults set below: flash tank pressure 38, economizer delta T and
        /// superheat 5, liquid line diameter 10, suction line diameter 20 and fixed-speed running
        /// true. The base model selected for the current View decides useEVI. The cycle is
        /// calculated with the current Refrigerant, which is null while RefrigerantIndex is unset.
        /// </summary>
        private OpConditions InitializeOpConds()
        {
            var evapIsTemp = true;
            var condIsTemp = true;
            double subcooling = 0,
                    liquidTemp = 0,
                    coolGasTemp = default(double),
                    evaporatingTemp = default(double),
                    evaporatingPressure = default(double),
                    condensingTemp = default(double),
                    condensingPressure = default(double),
                    superheat = default(double),
                    sgr = default(double),
                    ambient = default(double),
                    obbemexPD = default(double),
                    coolingCap = default(double);
            int percentLoaded = default(int);
            bool useSGR = false,
                    useAll = false,
                    useLiq = false,
                    advanced = false,
                    matchRequirement = false;
            double requirement = default(double), pressureDiff = default(double),
                obbemexSl = default(double), obbemexDl = default(double), obbemexSh = 0, heatgain = 0;
            double speedHz = 0;
            double evapCapA = default(double), evapCapB = default(double), tflash = default(double);
            double evapTempA = default(double), evapTempB = default(double);

            // for economizer cycle
            bool isFixSpeedRunning = true, useBoosterCycle = false, useEconomizer = false;
            double flashTankAbsPressure = 38, deltaTEconomizer = 5, economizerSuperheat = 5;

            double liquidLineDiameter = 10, suctionLineDiameter = 20;

            evapIsTemp = EvapIsTemp;
            condIsTemp = CondIsTemp;
            if (Subcooling != null)
                subcooling = Subcooling.Value;
            if (LiquidTemp != null)
                liquidTemp = LiquidTemp.Value;
            if (CoolGasTemp != null)
                coolGasTemp = CoolGasTemp.Value;
            if (EvaporatingTemp != null)
                evaporatingTemp = EvaporatingTemp.Value;
            if (EvaporatingPressure != null)
                evaporatingPressure = EvaporatingPressure.Value;
            if (CondensingTemp != null)
                condensingTemp = CondensingTemp.Value;
            if (CondensingPressure != null)
                condensingPressure = CondensingPressure.Value;
            if (Superheat != null)
                superheat = Superheat.Value;
            if (SGR != null)
                sgr = SGR.Value;
            if (Ambient != null)
                ambient = Ambient.Value;
            if (SystemPressureDrop != null)
                obbemexPD = SystemPressureDrop.Value;
            if (SystemCoolingCapacity != null)
                coolingCap = SystemCoolingCapacity.Value;
            if (Requirement != null)
                requirement = Requirement.Value;
            if (RequiredPressureDiff != null)
                pressureDiff = RequiredPressureDiff.Value;
            if (SuctionLinePd != null)
                obbemexSl = SuctionLinePd.Value;
            if (DischargeLinePd != null)
                obbemexDl = DischargeLinePd.Value;
            // Useful superheat falls back to Superheat, then to 0; for example, a null
            // UsefulSuperheat with Superheat 8 gives 8.
            if (UsefulSuperheat != null)
                obbemexSh = UsefulSuperheat.Value;
            else if (Superheat != null)
                obbemexSh = Superheat.Value;
            if (EviLiquidLineTempRise != null)
                heatgain = EviLiquidLineTempRise.Value;
            if (SpeedHz != null)
                speedHz = SpeedHz.Value;
            if (EvapCapacityMT != null)
                evapCapA = EvapCapacityMT.Value;
            if (EvapCapacityLT != null)
                evapCapB = EvapCapacityLT.Value;
            if (FlashTankTemp != null)
                tflash = FlashTankTemp.Value;
            if (EvapTempMT != null)
                evapTempA = EvapTempMT.Value;
            if (EvapTempLT != null)
                evapTempB = EvapTempLT.Value;

            if (IsFixSpeedRunning != null)
                isFixSpeedRunning = IsFixSpeedRunning.Value;

            if (FlashTankAbsPressure != null)
                flashTankAbsPressure = FlashTankAbsPressure.Value;
            if (DeltaTEconomizer != null)
                deltaTEconomizer = DeltaTEconomizer.Value;
            if (EconomizerSuperheat != null)
                economizerSuperheat = EconomizerSuperheat.Value;
            if (UseBoosterCycle != null)
                useBoosterCycle = UseBoosterCycle.Value;
            if (UseEconomizer != null)
                useEconomizer = UseEconomizer.Value;


            if (SuctionLineDiameter != null)
                suctionLineDiameter = SuctionLineDiameter.Value;
            if (LiquidLineDiameter != null)
                liquidLineDiameter = LiquidLineDiameter.Value;

            useSGR = this.UseSgr;
            useAll = this.UseAll;
            useLiq = this.UseLiq;
            advanced = this.Advanced;
            percentLoaded = this.PercentLoaded;
            matchRequirement = !ManualSelection;

            // CapRequirementType 2 stays 2 and any other stored value becomes 1.
            // UseMidPointForGlide gives protocol 1 when true and 2 when false.
            var opConditions = new OpConditions
            {
                useEvapTemp = evapIsTemp,
                useCondTemp = condIsTemp,
                Subcooling = subcooling,
                CoolGasTemperature = coolGasTemp,
                LiquidTemperature = liquidTemp,
                EvaporatingTemperature = evaporatingTemp,
                EvaporatingPressure = evaporatingPressure,
                CondensingTemperature = condensingTemp,
                CondensingPressure = condensingPressure,
                Superheat = superheat,
                SuctionGasReturnTemperature = sgr,
                useSGR = useSGR,
                useAll = true,
                useLiq = useLiq,
                advanced = advanced,
                ambient = ambient,
                obbemexPD = obbemexPD,
                SystemCoolingCapacity = coolingCap,
                SpeedHz = speedHz,
                percentLoaded = percentLoaded,
                matchRequirement = matchRequirement,
                RequiredCapacity = requirement,
                RequiredPressureDiff = pressureDiff,
                CapRequirementType = (CapacityRequirementType)(CapRequirementType == 2 ? 2 : 1),
                RefrigerantProtocol = (GlideRefrigerantProtocol)(UseMidPointForGlide ? 1 : 2),
                slpd = obbemexSl,
                dlpd = obbemexDl,
                heatgain = heatgain,
                UsefulSuperheat = obbemexSh,
                IsTranscritMode = IsTranscriticalMode,
                EvapCapacityLT = evapCapB,
                EvapCapacityMT = evapCapA,
                FlashTankTemp = tflash,
                EvapTempLT = evapTempB,
                EvapTempMT = evapTempA,
                IsFixSpeedRunning = isFixSpeedRunning,
                FlashTankAbsPressure = flashTankAbsPressure,
                deltaTHX = deltaTEconomizer,
                HXsh = economizerSuperheat,
                useBoosterCycle = useBoosterCycle,
                useEconomizer = useEconomizer,
                liquidLineDiameter = liquidLineDiameter,
                liquidLineLength = LiquidLineLength,
                suctionLineDiameter = suctionLineDiameter,
                suctionLineLength = SuctionLineLength,
                evaporatorInnerVol = EvaporatorInnerVolume,
                evaporatorFillingLevel = EvaporatorFillingLevel
            };


            // The initializer sets useAll to true, but it is replaced here by the stored UseAll,
            // so the conditions carry the stored flag.
            opConditions.useAll = useAll;
            opConditions.OptimizedPressureMode = this.MusselAutoMode;
            // The stored int is cast to the enum without a range check.
            opConditions.EviSetup = (MusselEviSetupOptions)this.EviSetupFilterIndex;
            opConditions.OptimizedP2 = this.OptimizedP2;

            // useEVI is set only when the selected model is found with an index above 0; otherwise
            // it keeps whatever the new OpConditions started with.
            var baseModel = this._data.GetBaseModelByIndex(this.BaseModelIndex, this.View);
            if (baseModel != null && baseModel.index > 0)
                opConditions.useEVI = baseModel.isEVI();

            opConditions.calculateCycle(this.Refrigerant);
            return opConditions;
        }

        /// <summary>
        /// Only the index is stored. Each get asks _data again, and setting null clears
        /// RefrigerantIndex.
        /// </summary>
        public Refrigerant Refrigerant
        {
            get
            {
                if (!RefrigerantIndex.HasValue) return null;

                return _data.GetRefrigerantByIndex(RefrigerantIndex.Value);
            }
            set
            {
                RefrigerantIndex = value != null ? (int?)value.index : null;
            }
        }

        /// <summary>
        /// Components use the single ObbemexRefrigerantIndex. Other views parse the comma list,
        /// skipping entries that are not integers, repeated indexes and indexes with no
        /// refrigerant. For example, "3, 5,3,x" gives refrigerants 3 and 5, in that order.
        /// </summary>
        public List<Refrigerant> SelectedRefrigerants
        {
            get
            {
                List<Refrigerant> refrigerants = new List<Refrigerant>();
                if (View == ProductGroup.Components)
                {
                    if (ObbemexRefrigerantIndex != null)
                    {
                        Refrigerant refrigerant = _data.GetRefrigerantByIndex(ObbemexRefrigerantIndex.Value);
                        if (refrigerant != null)
                            refrigerants.Add(refrigerant);
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(SelectedRefrigerantIndexes))
                    {
                        var refindexsplit = SelectedRefrigerantIndexes.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        List<int> processedIndex = new List<int>();

                        foreach (string refindex in refindexsplit)
                        {
                            int index = 0;
                            if (Int32.TryParse(refindex.Trim(), out index))
                            {
                                if (!processedIndex.Contains(index))
                                {
                                    Refrigerant refrigerant = _data.GetRefrigerantByIndex(index);
                                    if (refrigerant != null)
                                        refrigerants.Add(refrigerant);
                                    processedIndex.Add(index);
                                }
                            }
                        }
                    }
                }

                return refrigerants;
            }
            set
            {
                // Components keep only the first refrigerant of the list, or null for an empty
                // list. The other views join every index in list order without removing repeats;
                // the getter drops repeats when it reads.
                if (View == ProductGroup.Components)
                {
                    ObbemexRefrigerantIndex = value.FirstOrDefault() != null ? (int?)value.FirstOrDefault().index : null;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Refrigerant refregrigerant in value)
                    {
                        if (sb.Length > 0)
                            sb.Append(",");
                        sb.Append(refregrigerant.index);
                    }
                    SelectedRefrigerantIndexes = sb.ToString();
                }
            }
        }

        /// <summary>
        /// Picks the list by PowerFrequency. 50 and 60 each have their own string, while any other
        /// frequency reads as empty and ignores writes. The getter also turns null lists into empty
        /// strings, so reading it changes stored state.
        /// </summary>
        public string SelectedPowerSupplyIndexes
        {
            get
            {
                SelectedPowerSupply50Indexes = String.IsNullOrEmpty(SelectedPowerSupply50Indexes) ? "" : SelectedPowerSupply50Indexes;
                SelectedPowerSupply60Indexes = String.IsNullOrEmpty(SelectedPowerSupply60Indexes) ? "" : SelectedPowerSupply60Indexes;

                if (PowerFrequency == 50)
                    return SelectedPowerSupply50Indexes;
                else if (PowerFrequency == 60)
                    return SelectedPowerSupply60Indexes;
                else
                    return string.Empty;
            }
            set
            {
                if (PowerFrequency == 50)
                    SelectedPowerSupply50Indexes = value;
                else if (PowerFrequency == 60)
                    SelectedPowerSupply60Indexes = value;
            }
        }

        public List<PowerSupply> SelectedPowerSupplies
        {
            // Parses the list for the current frequency the same way SelectedRefrigerants does:
            // entries that are not integers, repeats and indexes with no power supply are skipped,
            // and the order is kept.
            get
            {
                List<PowerSupply> powerSupplies = new List<PowerSupply>();
                if (!String.IsNullOrEmpty(SelectedPowerSupplyIndexes))
                {
                    var supplyIndexsplit = SelectedPowerSupplyIndexes.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    List<int> processedIndex = new List<int>();

                    foreach (string powerSupplyIndex in supplyIndexsplit)
                    {
                        int index = 0;
                        if (Int32.TryParse(powerSupplyIndex.Trim(), out index))
                        {
                            if (!processedIndex.Contains(index))
                            {
                                PowerSupply powerSupply = _data.GetPowerSupplyByIndex(index);
                                if (powerSupply != null)
                                    powerSupplies.Add(powerSupply);
                                processedIndex.Add(index);
                            }
                        }
                    }
                }
                return powerSupplies;
            }
            // Keeps only supplies whose frequency equals PowerFrequency. An empty list clears the
            // selection, but a non-empty list with no supply at the current frequency leaves the
            // stored string as it was: with PowerFrequency 50, a list holding only 60 Hz supplies
            // changes nothing.
            set
            {
                StringBuilder sb = new StringBuilder();
                int validCount = 0;
                foreach (PowerSupply powersupplies in value)
                {
                    validCount++;
                    if (powersupplies.frequency == this.PowerFrequency)
                    {
                        if (sb.Length > 0)
                            sb.Append(",");
                        sb.Append(powersupplies.index);
                    }
                }
                if (validCount > 0)
                {
                    if (!string.IsNullOrEmpty(sb.ToString()))
                        SelectedPowerSupplyIndexes = sb.ToString();
                }
                else
                {
                    this.SelectedPowerSupplyIndexes = string.Empty;
                }
            }
        }

        /// <summary>
        /// As with Refrigerant, only PowerSupplyIndex is stored, and each get looks the supply up
        /// again.
        /// </summary>
        public PowerSupply PowerSupply
        {
            get
            {
                if (!PowerSupplyIndex.HasValue) return null;

                return _data.GetPowerSupplyByIndex(PowerSupplyIndex.Value);
            }
            set
            {
                PowerSupplyIndex = value != null ? (int?)value.index : null;
            }
        }

        private bool _validForAsercomPreset = false;
        public bool ValidForAsercomPreset { get { return _validForAsercomPreset; } set { _validForAsercomPreset = value;  } }

        /// <summary>
        /// Reads and writes the family list of the group chosen by View; any View other than
        /// condensing units or components uses the compressor list.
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
        /// The available lists keep only the selected families that FamilyIsAvailable accepts under
        /// the current group visibility settings.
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
        /// Splits on commas without dropping empty entries; TryParse then skips empty and
        /// non-numeric parts. Repeated indexes are kept, and each result from _data is added as
        /// returned.
        /// </summary>
        private Family[] GetFamilyList(string familyIndexList)
        {
            if (!String.IsNullOrEmpty(familyIndexList))
            {
                List<Family> families = new List<Family>();
                foreach (string family in familyIndexList.Split(','))
                {
                    int index;
                    if (int.TryParse(family, out index))
                    {
                        families.Add(_data.GetFamilyByIndex(index));
                    }
                }

                return families.ToArray();
            }
            else
            {
                return new Family[0];
            }
        }

        /// <summary>
        /// Builds the FamilyDisplayModel once per call from the visibility strings and tests each
        /// parsed family against it, keeping the order of the index string.
        /// </summary>
        private Family[] GetAvailableFamilyList(ProductGroup view, string familyIndexList)
        {
            if (!String.IsNullOrEmpty(familyIndexList))
            {
                FamilyDisplayModel familyStructure = GetFamilyDisplay();
                List<Family> families = new List<Family>();
                foreach (string family in familyIndexList.Split(','))
                {
                    int i;
                    if (int.TryParse(family, out i))
                    {
                        Family familyObject = _data.GetFamilyByIndex(i);
                        if (FamilyIsAvailable(view, familyStructure, familyObject))
                        {
                            families.Add(familyObject);
                        }
                    }
                }
                return families.ToArray();
            }
            else
            {
                return new Family[0];
            }
        }

        /// <summary>
        /// Decides in this order. The AllFamiliesAvailable setting accepts every family. A family
        /// whose section is not in the view's list is rejected. A hidden section rejects unless
        /// ShowModelsFromCollapsedGroups is set. The family's group must then exist in the section:
        /// with ShowModelsFromCollapsedGroups it is accepted even when hidden, otherwise its
        /// IsShown decides. A missing group rejects.
        /// </summary>
        private bool FamilyIsAvailable(ProductGroup view, FamilyDisplayModel familyStructure, Family family)
        {
            if (Config.AllFamiliesAvailable)
                return true;

            List<FamilySectionModel> sections;
            switch (view)
            {
                case ProductGroup.Compressors:
                    sections = familyStructure.CompressorSections;
                    break;
                case ProductGroup.CondensingUnits:
                    sections = familyStructure.CondensingUnitSections;
                    break;
                case ProductGroup.Components:
                    sections = familyStructure.ComponentSections;
                    break;
                // Views outside the three groups get no sections, so their families are rejected
                // unless all families are available.
                default:
                    sections = new List<FamilySectionModel>();
                    break;
            }

            var section = sections.FirstOrDefault(s => s.Section == family.Section);
            if (section != null)
            {
                if (!section.IsShown && !Config.ShowModelsFromCollapsedGroups)
                    return false;

                var group = section?.Groups.FirstOrDefault(g => g.Group == family.Group);
                if (group != null)
                    return Config.ShowModelsFromCollapsedGroups ? true : group.IsShown;
            }

            return false;
        }

        /// <summary>
        /// Joins indexes with commas and trims the trailing comma, so an empty array stores an
        /// empty string. A product group outside the three leaves every string unchanged.
        /// </summary>
        private void SetFamilyIndexes(Family[] familyList, ProductGroup productGroup)
        {
            StringBuilder sb = new StringBuilder();

            foreach (Family family in familyList)
            {
                sb.Append(family.index.ToString() + ",");
            }
            string familyIndexList = sb.ToString().TrimEnd(',');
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
        /// Parses CustomFamilyIndexes, skipping entries that IsGuid rejects; a null string gives an
        /// empty list.
        /// </summary>
        public List<Guid> GetCustomFamilyIndexes()
        {
            var result = new List<Guid>();

            if (CustomFamilyIndexes != null)
            { 
                var customFamilyIndexSplit = CustomFamilyIndexes.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string index in customFamilyIndexSplit)
                {
                    if (IsGuid(index))
                        result.Add(new Guid(index));
                }
            }

            return result;
        }

        /// <summary>
        /// The pattern is not anchored, so IsMatch finds it anywhere in the string. Null and empty
        /// inputs return false before the Regex is built.
        /// </summary>
        private static bool IsGuid(string stringValue)
        {
            string pattern = @"[a-fA-F0-9]{8}(\-[a-fA-F0-9]{4}){3}\-[a-fA-F0-9]{12}";
            if (string.IsNullOrEmpty(stringValue))
            {
                return false;
            }
            var reg = new Regex(pattern);
            return reg.IsMatch(stringValue);
        }

        /// <summary>
        /// Guid.ToString gives the hyphenated form that the IsGuid pattern matches, so values
        /// written here read back through GetCustomFamilyIndexes. An empty list stores an empty
        /// string.
        /// </summary>
        public void SetCustomFamilyIndexes(List<Guid> indexes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Guid index in indexes)
            {
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(index.ToString());
            }

            CustomFamilyIndexes = sb.ToString();
        }

        /// <summary>
        /// The copy shares _data and every other reference-typed member with this project.
        /// </summary>
        public virtual object Clone()
        {
            // shallow copy of all the normal fields, deep copy of the legacy fields
            var copy = (ProjectModel)MemberwiseClone();
            // LegacyFields is not null on all projects so don't assume it is
            if (LegacyFields != null)
            {
                copy.LegacyFields = (ProjectLegacyFields)LegacyFields.Clone();
            }
            else
            {
                // InjectFrom copies the same-named properties of a second memberwise copy of this
                // project into the new legacy fields.
                copy.LegacyFields = new ProjectLegacyFields();
                copy.LegacyFields.InjectFrom(MemberwiseClone()); // during the data migration I found a lot of projects with LegacyFields = null, defaulting now reduces the chance of NullReferences later
            }
            return copy;
        }

        /// <summary>
        /// Null visibility strings are passed to the FamilyDisplayModel constructor as empty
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
        /// Copies all matching properties from the template but keeps this project's own
        /// LegacyFields instance, which both constructors create. That instance is then filled from
        /// the template's legacy fields, or from the template itself when it has none.
        /// </summary>
        public void InitializeFrom(ProjectModel template)
        {
            var legacyFields = LegacyFields;
            this.InjectFrom(template);
            LegacyFields = legacyFields;
            // this project may not have legacy values at this stage. we still need to copy over the oldest fields to be sure it's all copied.
            if (template.LegacyFields != null)
            {
                LegacyFields.InjectFrom(template.LegacyFields);
            }
            else
            {
                LegacyFields.InjectFrom(template);  // during the data migration I found a lot of projects with LegacyFields = null, defaulting now reduces the chance of NullReferences later
            }
        }

        /// <summary>
        /// Reads the conditions, replaces the six CV values with settings, and writes them back.
        /// The write reruns calculateCycle and rewrites every operating field on the model, not
        /// only these six.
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

        /// <summary>
        /// Search filter state; none of these members is used by this class's own methods.
        /// </summary>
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

        public string SelectedManufacturerFilter { get; set; }
        public string SelectedGroupFilter { get; set; }
        public string SelectedCompModelFilter { get; set; }

        /// <summary>
        /// Mapped to and from OpConditions.OptimizedPressureMode.
        /// </summary>
        public bool MusselAutoMode { get; set; }

        /// <summary>
        /// InitializeOpConds treats null as true.
        /// </summary>
        public bool? IsFixSpeedRunning { get; set; }
        public int RpmSpeed { get; set; }

        /// <summary>
        /// Null becomes 0 in the conditions; InsertDefaults sets the configured speed or 50.
        /// </summary>
        public double? SpeedHz { get; set; }
        public double NominalSpeed { get; set; }
        public int SpeedTypeIndex { get; set; }
        public bool IsSynchronous { get; set; }
        /// <summary>
        /// Passed straight to OpConditions.percentLoaded; InsertDefaults sets the configured value
        /// or 100.
        /// </summary>
        public int PercentLoaded { get; set; }

        /// <summary>
        /// Set from the DefaultTabId setting by InsertDefaults.
        /// </summary>
        public string DisplayTabId { get; set; }

        public bool UseMidPointForGlide { get; set; }
        public string Location { get; set; }

        /// <summary>
        /// InsertDefaults sets both costs to 1.
        /// </summary>
        public decimal? DayElectricityCost { get; set; }
        public decimal? NightElectricityCost { get; set; }
        public string Currency { get; set; }

        public int CSVFormat { get; set; }
        /// <summary>
        /// Comma-separated widths, read and written by GetTableColumnWidth and SetTableColumnWidth.
        /// </summary>
        public string TableColumnWidths { get; set; }
        public string SelectionListColumnWidths { get; set; }

        public int SelectedValveConnectionType { get; set; }
        public int SelectedValveSystemOfUnits { get; set; }
        public int SelectedValveMOPFlag { get; set; }
        public int SelectedValveEqualizerType { get; set; }
        public int SelectedValveValveType { get; set; }

        /// <summary>
        /// Copied to and from OpConditions.OptimizedP2 outside the object initializer.
        /// </summary>
        public double OptimizedP2 { get; set; }

        /// <summary>
        /// Null diameters become 10 for the liquid line and 20 for the suction line in the
        /// conditions; the lengths pass through unchanged.
        /// </summary>
        public double? LiquidLineDiameter { get; set; }
        public double LiquidLineLength { get; set; }
        public double? SuctionLineDiameter { get; set; }
        public double SuctionLineLength { get; set; }

        /// <summary>
        /// Passed to and from OpConditions without change.
        /// </summary>
        public double EvaporatorInnerVolume { get; set; }
        public double EvaporatorFillingLevel { get; set; }

    }
}
