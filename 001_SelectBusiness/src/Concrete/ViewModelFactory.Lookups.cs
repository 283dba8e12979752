/*
 * Builds view models and updates the stored project for a user, for the lookup, bill-of-material,
 * search-filter, table and saturation-helper screens. Many methods load the user's project with
 * GetCurrentProject(userId) and find its base model through _selectData using BaseModelIndex and
 * View. Read-only methods return a new or filled view model. Setter methods change fields on the
 * loaded ProjectModel and then save it with _projectManager.UpdateCurrentProject, so changes last
 * only after that call. Temperature helpers convert between the user's MeasurementUnits and SI
 * around the refrigerant calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System.IO;
using SelectConfiguration;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using System.Resources;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Builds the countries file path from configuration. When AllowUpdates is exactly "true",
        /// the path starts in the local application data folder plus AppDataPath; otherwise it
        /// starts in the application base directory plus AppDataInstallPath. A build subfolder
        /// follows, unless the build is Provision, and then the CountriesTextFile name.
        /// </summary>
        public List<CountryViewModel> GetListOfCountries()
        {
            bool live = Config.GetSetting("AllowUpdates") == "true";
            String appDataStart = (live ? Config.GetSetting("AppDataPath") : Config.GetSetting("AppDataInstallPath"));
            String appDataPrefix = (live ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) : AppDomain.CurrentDomain.BaseDirectory);
            if (Config.BuildConfiguration != BuildVersion.Provision)
            {
                // The subfolder is BuildSource.FolderName when that is set, otherwise the
                // BuildConfiguration enum name, followed by a backslash. The parts are joined by
                // plain string concatenation, not Path.Combine, so any other separators must come
                // from the setting values themselves.
                appDataStart = appDataStart + (String.IsNullOrEmpty(Config.BuildSource?.FolderName) ? Config.BuildConfiguration.ToString() : Config.BuildSource?.FolderName) + @"\";
            }
            return GetListOfCountries(appDataPrefix + appDataStart + Config.GetSetting("CountriesTextFile"));
        }

        /// <summary>
        /// File.ReadAllLines throws if the file is missing. Only lines of exactly two characters
        /// are kept, so blank lines, comments and codes with trailing spaces are skipped. For
        /// example "DE" becomes DisplayName "[key.Country_DE]", while "DE " (length 3) is dropped.
        /// </summary>
        public List<CountryViewModel> GetListOfCountries(String dataPath)
        {

            string[] countries = File.ReadAllLines(dataPath);
            List<CountryViewModel> countryList = new List<CountryViewModel>();
            foreach (string container in countries)
            {
                if (container.Length == 2)
                {
                    countryList.Add(new CountryViewModel() { ISOTwoLetterCode = container, DisplayName = "[key.Country_" + container + "]" });
                }
            }

            return countryList;
        }


        /// <summary>
        /// Returns a new default ValveFiltersViewModel built without reading any project state.
        /// </summary>
        public ValveFiltersViewModel GetValveFilterOptions()
        {
            return new ValveFiltersViewModel();

        }


        /// <summary>
        /// Uses the bill of material of the user's current project.
        /// </summary>
        public BillOfMaterialViewModel GetBillOfMaterial(Guid userId)
        {
            ProjectModel currProj = GetCurrentProject(userId);
            return GetBillOfMaterialForProject(currProj);
        }


        /// <summary>
        /// Tables are added only when the project view is Components, BaseModelIndex has a value
        /// and the component lookup succeeds. Otherwise the model comes back with no tables added
        /// and IsAvailable not set here.
        /// </summary>
        private BillOfMaterialViewModel GetBillOfMaterialForProject(ProjectModel project)
        {

            BillOfMaterialViewModel billOfMaterialModel = new BillOfMaterialViewModel();
            if (project.View == ProductGroup.Components)
            {
                if (project.BaseModelIndex.HasValue)
                {
                    Component comp = _selectData.GetComponentByIndex(project.BaseModelIndex.Value);
                    if (comp != null)
                    {
                        billOfMaterialModel.IsAvailable = true;

                        // Enum.GetValues returns the categories ordered by their underlying
                        // values, so the tables appear in that order.
                        BOMCategory[] categories = (BOMCategory[])Enum.GetValues(typeof(BOMCategory));

                        if (comp.family.CategoryType == CategoryType.OilManagement)
                        {
                            // For oil-management families, the list is the first six enum values
                            // followed by these five categories, in that order, in place of the
                            // full enum.
                            List<BOMCategory> cats = categories.Take(6).ToList();
                            cats.Add(BOMCategory.Body);
                            cats.Add(BOMCategory.Adapter);
                            cats.Add(BOMCategory.Coil);
                            cats.Add(BOMCategory.PowerSupplyCableAssembly);
                            cats.Add(BOMCategory.CableAlarmRelay);
                            categories = cats.ToArray();
                        }

                        foreach (BOMCategory category in categories)
                        {
                            // The table name is a translation key built from the enum name, for
                            // example BOMCategory.Coil gives "[key.Coil]".
                            BillOfMaterialTableViewModel billOfMaterialTableModel = new BillOfMaterialTableViewModel() { Category = category, Name = "[key." + category.ToString() + "]" };

                            // The Valve table is renamed from the project's component families in
                            // priority order. A liquid- or suction-line filter drier wins over a
                            // suction accumulator, which wins over an oil separator. With none of
                            // these, the table keeps "[key.Valve]".
                            if (category == BOMCategory.Valve)
                            {
                                if (project.ComponentFamilies.Any((f) => f.CategoryType == CategoryType.LiquidLineFilterDrier || f.CategoryType == CategoryType.SuctionLineFilterDrier))
                                {
                                    billOfMaterialTableModel.Name = "[key.Filter]";
                                }
                                else if (project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator))
                                {
                                    billOfMaterialTableModel.Name = "[key.SuctionAccumulator]";
                                }
                                else if (project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.OilSeparator))
                                {
                                    billOfMaterialTableModel.Name = "[key.OilSeparator]";
                                }
                            }

                            // Each table gets only the component's BoM items whose Category equals
                            // this table's category. Items in a category that is not in the list,
                            // such as one outside the oil-management subset, appear in no table.
                            billOfMaterialTableModel.Items.AddRange(comp.BoMItems.Where((b) => { return b.Category == category; }).Select(GetBillOfMaterialItem));
                            billOfMaterialModel.Tables.Add(billOfMaterialTableModel);
                        }
                    }
                }
            }
            return billOfMaterialModel;
        }
        /// <summary>
        /// A positive translation key replaces the raw text. ItemNameTransKey 42 gives
        /// "[key.BOM42]", while 0 or less falls back to the trimmed ItemName. A description without
        /// a key is shown as "-".
        /// </summary>
        private BillOfMaterialItemViewModel GetBillOfMaterialItem(BoMItem item)
        {
            String name = (item.ItemNameTransKey > 0 ? String.Format("[key.BOM{0}]", item.ItemNameTransKey) : item.ItemName.Trim());
            String description = (item.ItemDescriptionTransKey > 0 ? String.Format("[key.BOM{0}]", item.ItemDescriptionTransKey) : "-");
            return new BillOfMaterialItemViewModel(item.ItemNumber, name, description);
        }

        /// <summary>
        /// Copies NominalSpeed from the base model. SpeedTypeIndex is kept only for synchronous
        /// models and reset to 0 for others. When no base model is found, both fields stay as they
        /// were, but the project is still saved.
        /// </summary>
        public void SetSpeedConfig(Guid userId)
        {
            ProjectModel currProj = GetCurrentProject(userId);
            BaseModel model = this._selectData.GetBaseModelByIndex(currProj.BaseModelIndex, currProj.View);
            currProj.NominalSpeed = model != null ? model.NominalSpeed : currProj.NominalSpeed;
            currProj.SpeedTypeIndex = model != null ? (model.IsSynchronous() ? currProj.SpeedTypeIndex : 0) : currProj.SpeedTypeIndex;

            this._projectManager.UpdateCurrentProject(currProj, userId);
            return;

        }
        /// <summary>
        /// Resets the system charge inputs to fixed defaults: liquid line diameter 10 and suction
        /// line diameter 20, with both line lengths and the evaporator volume and filling level set
        /// to 0. The project is then saved.
        /// </summary>
        public void SetDefaultSystemChargeInput(Guid userId)
        {

            ProjectModel currProj = GetCurrentProject(userId);
            currProj.LiquidLineDiameter = 10;
            currProj.LiquidLineLength = 0;
            currProj.SuctionLineDiameter = 20;
            currProj.SuctionLineLength = 0;
            currProj.EvaporatorInnerVolume = 0;
            currProj.EvaporatorFillingLevel = 0;
            this._projectManager.UpdateCurrentProject(currProj, userId);
            return;

        }

        /// <summary>
        /// Stores the index as given, without checking it against _selectData, and saves the
        /// project.
        /// </summary>
        public void SetBaseModelIndex(Guid userId, Int32 baseModelIndex)
        {
            ProjectModel currProj = GetCurrentProject(userId);
            currProj.BaseModelIndex = baseModelIndex;
            this._projectManager.UpdateCurrentProject(currProj, userId);
        }

        /// <summary>
        /// The enum is stored on the project as its integer value.
        /// </summary>
        public void SetSelectedCapRequirementType(Guid userId, CapacityRequirementType capReqType)
        {
            ProjectModel currProj = GetCurrentProject(userId);
            currProj.CapRequirementType = (int)capReqType;
            this._projectManager.UpdateCurrentProject(currProj, userId);
        }

        /// <summary>
        /// Returns null when the project is not in advanced search mode. Otherwise it copies the
        /// stored filter flags and search key into a new model.
        /// </summary>
        public SearchFilterViewModel GetSearchFilterDetails(Guid userId)
        {
            var project = GetCurrentProject(userId);
            if (project.IsAdvanceSearchMode)
            {
                var SearchFilterDetails = new SearchFilterViewModel();

                try
                {
                    SearchFilterDetails.IsAdvanceSearchMode = project.IsAdvanceSearchMode;
                    SearchFilterDetails.SearchKey = project.ModelNameFilter;
                    SearchFilterDetails.IncludeAC = project.IncludeACFilter;
                    SearchFilterDetails.IncludeRefMT = project.IncludeRefMTFilter;
                    SearchFilterDetails.IncludeRefLT = project.IncludeRefLTFilter;
                    SearchFilterDetails.IncludeRefLTBooster = project.IncludeRefLTBoosterFilter;
                    SearchFilterDetails.IncludeHeating = project.IncludeHeatingFilter;
                    SearchFilterDetails.IncludeLiquidReceiver = project.IncludeLiquidReceiverFilter;
                    SearchFilterDetails.IncludePistons = project.IncludePistonsFilter;
                    SearchFilterDetails.IncludeScrolls = project.IncludeScrollsFilter;
                    SearchFilterDetails.IncludeIndoor = project.IncludeIndoorFilter;
                    SearchFilterDetails.IncludeOutdoor = project.IncludeOutdoorFilter;
                    SearchFilterDetails.IncludeOtherTech = project.IncludeOtherTechFilter;
                    SearchFilterDetails.IncludeStandardModel = project.IncludeStandardModelFilter;
                    SearchFilterDetails.IncludeDigital = project.IncludeDigitalFilter;
                    SearchFilterDetails.IncludeVariableSpeed = project.IncludeVariableSpeedFilter;
                    SearchFilterDetails.IncludeVapourInjection = project.IncludeVapourInjectionFilter;
                    // The refrigerant and power supply selections are stored as comma-separated
                    // index strings. For example "1,4,7" becomes [1, 4, 7]. An empty string splits
                    // into one empty entry that int.Parse rejects, and the catch below then
                    // returns null for the whole filter.
                    SearchFilterDetails.RefrigerantIndexes = project.SelectedRefrigerantIndexesFilter.Split(',').Select(x => int.Parse(x)).ToList();
                    SearchFilterDetails.PowerSupplyIndexes = project.SelectedPowerSupplyIndexesFilter.Split(',').Select(x => int.Parse(x)).ToList();

                    return SearchFilterDetails;
                }
                catch { return null; }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Marks the selected cell in each table from the project's operating conditions and the
        /// user's units. The tables are changed in place and the same instance is returned. With no
        /// base model, the tables come back untouched.
        /// </summary>
        public TablesViewModel GetTablesWithNewlySelectedCellForCurrentProject(Guid userId, TablesViewModel tableModel)
        {

            ProjectModel currProj = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            BaseModel model = this._selectData.GetBaseModelByIndex(currProj.BaseModelIndex, currProj.View);

            if (model != null)
            {
                Compressor comp = _selectData.BaseModelCompressor(model, currProj.View);

                // HLR base models are handled as compressors whatever the project view is.
                ProductGroup group = model.isHlr ? ProductGroup.Compressors : currProj.View;

                // CO2 transcritical - Envelope
                bool transcrit = false;
                if (group == ProductGroup.Compressors)
                {
                    double tC, tE, pC, pE;
                    // The call passes pE before pC, so the value compared is whatever
                    // getEnvelopeLimits writes to its fourth out argument. Transcritical mode is
                    // set only when that succeeds, the refrigerant is CO2 and this pressure is
                    // above the refrigerant's critical pressure.
                    if (comp.getEnvelopeLimits(out tC, out tE, out pE, out pC))
                    {
                        if (currProj.Refrigerant.isCO2 && pC > currProj.Refrigerant.critPress)
                        {
                            transcrit = true;
                        }
                    }
                }

                foreach (TableViewModel tab in tableModel.Tables)
                {
                    // ShowOpConds is cleared on every table. For a group outside the three cases,
                    // that flag is the only change.
                    tab.ShowOpConds = false;
                    switch (group)
                    {
                        case ProductGroup.CondensingUnits:
                            SetCondensingUnitTableViewModelSelectedCell(tab, currProj.OperatingConditions, userDetails.Units);
                            break;
                        case ProductGroup.Compressors:
                            if (transcrit)
                            {
                                // Transcritical tables also need the critical pressure to place
                                // the selected cell.
                                SetCompressorTranscritTableViewModelSelectedCell(tab, currProj.OperatingConditions, currProj.Refrigerant.critPress, userDetails.Units);
                            }
                            else
                            {
                                SetCompressorTableViewModelSelectedCell(tab, currProj.OperatingConditions, userDetails.Units);
                            }
                            break;
                        case ProductGroup.Components:
                            SetComponentTableViewModelSelectedCell(tab, currProj.OperatingConditions, userDetails.Units);
                            break;
                    }
                }
            }
            return tableModel;
        }

        /// <summary>
        /// Fills dew-point and mid-point preset lists for each category. CategoryType.Unknown gives
        /// the general lists, and each component category gives its own pair. Every pair uses the
        /// same refrigerant list and units.
        /// </summary>
        public ObbemexPresetsViewModel GetObbemexPresets(MeasurementUnits units)
        {
            ObbemexPresetsViewModel vm = new ObbemexPresetsViewModel();
            List<Refrigerant> refs = _selectData.Refrigerants;

            vm.DewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.Unknown);
            vm.MidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.Unknown);

            vm.ElectroExpansionDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.ObbemexElectroExpansion);
            vm.ElectroExpansionMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.ObbemexElectroExpansion);

            vm.SuctionDutyDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.SuctionDuty);
            vm.SuctionDutyMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.SuctionDuty);

            vm.LiquidHeadPressureDutyDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.LiquidHeadPressureDuty);
            vm.LiquidHeadPressureDutyMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.LiquidHeadPressureDuty);

            vm.HotGasBypassDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.HotGasBypass);
            vm.HotGasBypassMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.HotGasBypass);

            vm.HeatReclaimDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.HeatReclaim);
            vm.HeatReclaimMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.HeatReclaim);

            vm.LiquidFilterDrierDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.LiquidLineFilterDrier);
            vm.LiquidFilterDrierMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.LiquidLineFilterDrier);

            vm.SuctionFilterDrierDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.SuctionLineFilterDrier);
            vm.SuctionFilterDrierMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.SuctionLineFilterDrier);

            vm.SolenoidDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.SuctionLineSolenoid);
            vm.SolenoidMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.SuctionLineSolenoid);

            vm.SuctionAccumulatorDewPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.SuctionAccumulator);
            vm.SuctionAccumulatorMidPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.SuctionAccumulator);

            vm.OilSeparatorDewPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refs, units, CategoryType.OilSeparator);
            vm.OilSeparatorMidPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refs, units, CategoryType.OilSeparator);

            return vm;
        }

        /// <summary>
        /// Maps a product group to its product class. Any group other than the three listed falls
        /// back to Compressor.
        /// </summary>
        private ProductClass GetProductClass(ProductGroup group)
        {
            switch (group)
            {
                case ProductGroup.Compressors: { return ProductClass.Compressor; }
                case ProductGroup.CondensingUnits: { return ProductClass.CondUnit; }
                case ProductGroup.Components: { return ProductClass.Component; }
                default: { return ProductClass.Compressor; }
            }
        }

        /// <summary>
        /// Converts a bubble-point condensing temperature into the dew or mid-point value. The
        /// input is converted to SI, its saturation pressure is found at the bubble point, and then
        /// either the glide mid temperature or the dew temperature at that pressure is converted
        /// back to the user's units. With no base model, the input is returned unchanged.
        /// </summary>
        public Double GetCondTempDewOrMeanFromBubbleTemp(Guid userId, Double bubbleTemp, MeasurementUnits units)
        {
            ProjectModel currProj = GetCurrentProject(userId);
            BaseModel model = this._selectData.GetBaseModelByIndex(currProj.BaseModelIndex, currProj.View);
            if (model != null)
            {
                Double bubblePress = model.refrigerant.p1_p_B(UnitConversions.ConvertToSI(bubbleTemp, Params.Temperature, units));
                Double ambient;
                if (currProj.UseMidPointForGlide)
                {
                    model.refrigerant.getMidFromPress(bubblePress, out ambient);
                    ambient = UnitConversions.ConvertFromSI(ambient, Params.Temperature, units);
                }
                else
                {
                    ambient = UnitConversions.ConvertFromSI(model.refrigerant.p1_t_D(bubblePress), Params.Temperature, units);
                }
                return ambient;
            }
            return bubbleTemp;
        }

        /// <summary>
        /// Unlike the bubble-temperature helper, this treats ambient and cond as SI values and
        /// converts them into the given units before getFlashTankPressure is called. When
        /// condIsTemp is false, cond is a pressure whose dew temperature is used instead. With no
        /// base model it returns 0.
        /// </summary>
        public Double GetFlashTankPressureFromAmbientAndCond(Guid userId, Double ambient, Boolean condIsTemp, Double cond, MeasurementUnits units)
        {
            ProjectModel currProj = GetCurrentProject(userId);
            BaseModel model = this._selectData.GetBaseModelByIndex(currProj.BaseModelIndex, currProj.View);
            if (model != null)
            {
                Double condTemp = UnitConversions.ConvertFromSI(cond, Params.Temperature, units);
                Double ambientTemp = UnitConversions.ConvertFromSI(ambient, Params.Temperature, units);
                if (!condIsTemp)
                {
                    condTemp = UnitConversions.ConvertFromSI(model.refrigerant.p1_t_D(cond), Params.Temperature, units);
                }
                return model.refrigerant.getFlashTankPressure(condTemp, ambientTemp);
            }
            return 0d;
        }

        /// <summary>
        /// Chooses the performance columns for a data frame. Compressors get ten columns, including
        /// heating capacity and heating COP. Condensing units get the first seven columns of that
        /// list. Every other group gets an empty list.
        /// </summary>
        private List<Params> GetDataFramePerformanceColumns(ProductGroup productGroup)
        {
            if (productGroup == ProductGroup.Compressors)
            {
                return new List<Params> {
                    Params.Capacity, Params.Power,
                    Params.COP, Params.Current,
                    Params.MassFlow, Params.IsenEfficiency,
                    Params.VolEfficiency, Params.DischargeTemp,
                    Params.HeatingCapacity, Params.HeatingCOP
                };
            }
            else if (productGroup == ProductGroup.CondensingUnits)
            {
                return new List<Params> { Params.Capacity, Params.Power, Params.COP, Params.Current, Params.MassFlow, Params.IsenEfficiency, Params.VolEfficiency };
            }
            else
            {
                return new List<Params>();
            }

        }

        /// <summary>
        /// Custom families are included only when a custom data source exists and the project has
        /// ShowCustomFamilies set. A null UserId becomes Guid.Empty through GetValueOrDefault.
        /// </summary>
        public List<BaseModel> GetRawBaseModelsForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies = new List<CustomFamilyModel>();
            if (_customData != null && project.ShowCustomFamilies)
            {
                customFamilies = this._customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault());
            }
            // Each entry of the selection list is turned back into a BaseModel by looking up its
            // Index under the project's view, keeping the selection order.
            return _selectData.GetSelectionList(project, customFamilies, null, false).CompressorData.Select(comp => _selectData.GetBaseModelByIndex(comp.Index, project.View)).ToList();
        }
    }

}
