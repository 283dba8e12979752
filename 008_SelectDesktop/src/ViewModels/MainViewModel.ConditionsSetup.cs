/*
 * Loads a ConditionsSettingsViewModel snapshot into the main view model's bindable state and
 * rebuilds the lists, results and titles that depend on it. SetupConditions is the entry point. It
 * copies scalar settings, then fills each option list before it restores the stored index into
 * that list. It then pulls the selection list, tables, performance, technical data, drawings and
 * accessories from ViewModelFactory for the current user, and fills the annual running cost panels
 * when they are shown. Bound collections such as Currencies, Locations and ComparisonModels are
 * cleared and refilled in place, and computed properties are re-announced at the end.
 * ToggleUniqueSelectionFamilyGroup and revertTranslatedLocation are separate helpers that
 * SetupConditions does not call.
 */
using SelectDesktop.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.ViewModels.Families;
using SelectBusiness.Abstract.Families;
using Data = SelectBusiness.ViewModels;
using Enumerable = System.Linq.Enumerable;
using SB = SelectBusiness.SelectObjects;
namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        /// <summary>
        /// Applies selection states across all family groups after selectedGroup changes. A group
        /// counts as unique when its first family has IsUniqueSelection set, and an empty group
        /// counts as not unique. When the selected group or the visited group is unique, only a
        /// select-all group with the same FamilyGroup as selectedGroup keeps its families selected,
        /// and every other group is cleared. When neither is unique, selectedGroup's own
        /// IsSelectAll state is re-applied to selectedGroup's families.
        /// </summary>
        protected void ToggleUniqueSelectionFamilyGroup(FamilyOptionGroupViewModel selectedGroup, IEnumerable<IFamilySection> sections)
        {
            // A null sections argument leaves every selection state as it is.
            if (sections == null)
                return;

            // The first family is cast to FamilyOptionViewModel to read IsUniqueSelection, and the
            // null-conditional turns an empty group into false.
            bool unique = ((FamilyOptionViewModel)selectedGroup.Families.FirstOrDefault())?.IsUniqueSelection ?? false, othersAreUnique = false;
            foreach (var section in sections)
            {
                foreach (var group in section.Groups)
                {
                    // othersAreUnique is recomputed for each visited group, so it describes only
                    // the current group and not the earlier ones.
                    othersAreUnique = ((FamilyOptionViewModel)group.Families.FirstOrDefault())?.IsUniqueSelection ?? false;
                    if (unique || othersAreUnique)
                    {
                        // Example: the selected group is unique and group B has the same
                        // FamilyGroup with IsSelectAll true, so all of B's families are selected;
                        // group C with another FamilyGroup has all its families deselected.
                        if (group.IsSelectAll && group.FamilyGroup == selectedGroup.FamilyGroup)
                            group.Families.ToList().ForEach(f => f.UpdateIsSelected(true));
                        else
                            group.Families.ToList().ForEach(f => f.UpdateIsSelected(false));
                    }
                    else if (selectedGroup.IsSelectAll)
                        selectedGroup.Families.ToList().ForEach(f => f.UpdateIsSelected(true));
                    else
                        selectedGroup.Families.ToList().ForEach(f => f.UpdateIsSelected(false));
                }
            }
        }

        /// <summary>
        /// Copies the stored conditions into this view model and rebuilds the dependent UI state in
        /// a fixed order. Each option list is set up before its stored index is assigned, so the
        /// index points into the fresh list. The factory results are requested after the
        /// selection-related properties are set, and the change notifications and the loading flag
        /// come last.
        /// </summary>
        public void SetupConditions(ConditionsSettingsViewModel conditionsSettings)
        {
            // Pack mode applies only to the compressor view, and it is switched off before
            // ShowRequirementOptions below reads ShowPack.
            if (View != SB.ProductGroup.Compressors && ShowPack)
                ShowPack = false;
            MusselAutoMode = conditionsSettings.MusselAutoMode;
            MusselAutoModeAvailable = conditionsSettings.MusselAutoModeAvailable;
            IsFixSpeedRunning = conditionsSettings.IsFixSpeedRunning;
            DiagramFlashTankTemp = conditionsSettings.DiagramFlashTankTemp;
            DiagramFlashTankPressure = conditionsSettings.DiagramFlashTankPressure;
            // The component filters are rebuilt first, so their selections are in place before the
            // operating conditions are applied.
            SetupComponentFilters(conditionsSettings.ComponentFilter);
            SetupOpConds(conditionsSettings);
            UseRequirement = !conditionsSettings.IsManualSelection;
            // A missing requirement or pressure difference becomes zero through GetValueOrDefault
            // before the cast to decimal.
            Requirement = (decimal)conditionsSettings.Requirement.GetValueOrDefault();
            RequiredPressureDiff = (decimal)conditionsSettings.RequiredPressureDiff.GetValueOrDefault();
            SelectedCapRequirementType = (SB.CapacityRequirementType)conditionsSettings.CapRequirementType;
            ShowRequirementOptions = (IsCompressorView || ShowPack) && !ShowAnnualRunningCost;
            EnableRequirement = true;
            ShowReqForSelectedFamily = conditionsSettings.ShowReqForSelectedFamily;

            var availableRefrigerants = ViewModelFactory.GetAvailableRefrigerants();
            SetupRefrigerantList(availableRefrigerants, conditionsSettings.SelectedRefrigerantIndexes, conditionsSettings.RefrigerantNames);

            SelectedPowerFrequency = (SB.PowerFrequency)conditionsSettings.PowerFrequency;
            // The available power supplies depend on the frequency, so SelectedPowerFrequency must
            // be assigned before the list is fetched.
            var availablePowerSupplies = ViewModelFactory.GetAvailablePowerSuppliesForFrequency(SelectedPowerFrequency);
            SetupPowerSupplies(availablePowerSupplies, conditionsSettings.SelectedPowerSupplyIndexes, conditionsSettings.PowerSupplyNames);

            UseMidPoint = conditionsSettings.UseMidPoint;
            // SetupModels fills the model filter options that ModelFilterIndex is an index into.
            SetupModels();
            ModelsFilterSelection = conditionsSettings.ModelFilterIndex;

            var availableValveFilterOptions = ViewModelFactory.GetValveFilterOptions();
            SetupValveFilters(availableValveFilterOptions);
            // Each valve filter turns a stored value into a position in its option list. A hidden
            // filter falls back to its default entry, see ValveFilterSelectedIndex.
            SelectedValveConnectionType = ValveFilterSelectedIndex(availableValveFilterOptions.ConnectionType, conditionsSettings.SelectedValveConnectionType, conditionsSettings.ShowConnectionTypeFilter);
            // The system-of-units filter is always treated as visible, so its stored value is kept
            // whenever it exists in the list.
            SelectedValveSystemOfUnits = ValveFilterSelectedIndex(availableValveFilterOptions.SystemOfUnits, conditionsSettings.SelectedValveSystemOfUnits, true);
            SelectedValveEqualizerType = ValveFilterSelectedIndex(availableValveFilterOptions.EqualizerLineType, conditionsSettings.SelectedValveEqualizerType, conditionsSettings.ShowEqualizerTypeFilter);
            SelectedValveMOPFlag = ValveFilterSelectedIndex(availableValveFilterOptions.MOPFlag, conditionsSettings.SelectedValveMOPFlag, conditionsSettings.ShowMOPFlagFilter);
            SelectedValveValveType = ValveFilterSelectedIndex(availableValveFilterOptions.ValveType, conditionsSettings.SelectedValveValveType, conditionsSettings.ShowValveTypeFilter);

            SetupCycleOptions();
            CycleOptionSelection = conditionsSettings.CycleOptionIndex;
            // For condensing units with a booster-compatible base model, the stored cycle option
            // is overridden with the first entry.
            if (conditionsSettings.View == SB.ProductGroup.CondensingUnits)
            {
                if (conditionsSettings.BaseModel?.IsBoosterCycleCompatible ?? false)
                    CycleOptionSelection = 0;
            }
            R744ToolAvailable = !IsComponentView;
            ShowErpFilter = conditionsSettings.IsNonHlrCondensingUnit && !ShowAnnualRunningCost;
            // SetupErpCompliance and SetupEviSetup fill their option lists before the stored
            // indexes are applied.
            SetupErpCompliance();
            ErpFilterIndex = conditionsSettings.ErpFilterIndex;
            SetupEviSetup();
            EviSetupFilterIndex = conditionsSettings.EviSetupFilterIndex;
            IsLowTempPreset = conditionsSettings.MatchesLowTempPresets;
            IsMediumTempPreset = conditionsSettings.MatchesMedTempPresets;
            IsHighTempPreset = conditionsSettings.MatchesHighTempPresets;

            // A sort column of -1 means none has been chosen yet, so a default is looked up from
            // the user's selected columns.
            if (SelectionListSortColumn == -1)
            {
                var viewModel = ViewModelFactory.GetSelectionListColumnsForCurrentProject(UserDetails.UserId, View == SB.ProductGroup.NotSet ? 4 : 10);

                // The loop scans from the last selected column backwards and stops at the first
                // hit, so the right-most match wins. Outside the NotSet view it looks for cooling
                // capacity, and in the NotSet view it looks for refrigerant. If nothing matches,
                // the sort column stays -1.
                for (int i = viewModel.SelectedColumns.Count - 1; i >= 0; i--)
                {
                    if (View != SB.ProductGroup.NotSet)
                        if (viewModel.SelectedColumns[i] == ((int)ColumnValues.CoolingCapacity).ToString())
                        {
                            // The stored sort column is the list position plus 9. Example: a match
                            // at i = 2 stores 11.
                            SelectionListSortColumn = 9 + i;
                            break;
                        }
                    if (View == SB.ProductGroup.NotSet)
                        if (viewModel.SelectedColumns[i] == ((int)ColumnValues.Refrigerant).ToString())
                        {
                            SelectionListSortColumn = 9 + i;
                            break;
                        }
                }
            }
            // The offset of 9 is taken back off. Example: a sort column of 11 gives
            // ListColumnIndex 2. A value below 9, including -1, passes -1 to the factory.
            int ListColumnIndex = -1;
            if (SelectionListSortColumn >= 9)
            {
                ListColumnIndex = SelectionListSortColumn - 9;
            }
            // Only SetupSelectionList and SetupSpeedAndLoading are timed. The elapsed milliseconds
            // are stored as text with two decimals in UpdateTime.
            var UpStartTim = DateTime.Now;
            // conditionsSettings is passed by ref, so SetupSelectionList may replace the object
            // that every later step reads.
            SetupSelectionList(ViewModelFactory.GetSelectionListTableForCurrentProject(UserDetails.UserId, ListColumnIndex, true), ref conditionsSettings);
            SetupSpeedAndLoading(conditionsSettings);
            UpdateTime = DateTime.Now.Subtract(UpStartTim).TotalMilliseconds.ToString("N2");
            SetupAsercomButton(conditionsSettings);
            SetupObbemexButton(conditionsSettings);
            SetupCurrencies(conditionsSettings);
            SetupCSVFormat(conditionsSettings);
            Data.TablesViewModel tablesViewModel;
            // A pending recalculation fetches fresh tables and clears the flag. Otherwise the
            // cached TableData is reused, and it is refreshed only when the selected cell changed.
            if (TableNeedsReCalc)
            {
                tablesViewModel = ViewModelFactory.GetTablesForCurrentProject(UserDetails.UserId);
                TableNeedsReCalc = false;
            }
            else
            {
                tablesViewModel = TableData;
                if (CellSelectionNeedsUpdate)
                    tablesViewModel = ViewModelFactory.GetTablesWithNewlySelectedCellForCurrentProject(UserDetails.UserId, tablesViewModel);
            }
            SetupTables(tablesViewModel);
            SetupPerformance(ViewModelFactory.GetPerformanceForCurrentProject(UserDetails.UserId));
            SetupTechData(ViewModelFactory.GetTechnicalDataForCurrentProject(UserDetails.UserId));
            var billOfMaterial = ViewModelFactory.GetBillOfMaterial(UserDetails.UserId);
            SetupBillOfMaterial(billOfMaterial);
            SetupDrawing(ViewModelFactory.GetDrawingForCurrentProject(UserDetails.UserId));
            if (!IsComponentView)
                SetupMotorCodes(ViewModelFactory.GetMotorCodesForCurrentProject(UserDetails.UserId));

            // Documentation and spare-parts links, preset tooltips and ERP compliance all need a
            // selected base model. Without one, the links are cleared and compliance is reset to
            // false.
            if (SelectedBaseModel != null && SelectedBaseModel.BaseModel != null)
            {
                SetPresetToolTips(conditionsSettings.IsAHRI, conditionsSettings.View, SelectedBaseModel.BaseModel.Refrigerant.IsCO2, SelectedBaseModel.BaseModel.IsHeatingCompressor);
                // The {LANG} placeholder in the model's documentation URL is filled with the
                // current locale in lower case.
                DocumentationUrl = SelectedBaseModel.BaseModel.DocumentationURL.Replace("{LANG}", LanguageTranslator.CurrentLocale.ToLower());
                // The spare-parts link template comes from configuration, and its {LOCALE}, {LANG}
                // and {KEY} placeholders are filled in turn. A blank spare-parts key leaves no
                // link at all.
                if (!string.IsNullOrWhiteSpace(SelectedBaseModel.BaseModel.SparePartsKey))
                    SparePartsUrl = Config.GetSetting("SparePartsLink").Replace("{LOCALE}", Translate.Locale(Properties.Settings.Default.Language)).Replace("{LANG}", Translate.SparePartsLanguage(Properties.Settings.Default.Language)).Replace("{KEY}", SelectedBaseModel.BaseModel.SparePartsKey);
                else
                    SparePartsUrl = null;

                IsErpCompliant = SelectedBaseModel.BaseModel.IsErpCompliant;
            }
            else
            {
                DocumentationUrl = null;
                SparePartsUrl = null;
                IsErpCompliant = false;
            }
            RefreshValveFilters(conditionsSettings);
            SetupAccessories(ViewModelFactory.GetAccessoriesForCurrentProject(UserDetails.UserId));

            // The envelope is drawn only outside the component view and only when both of its
            // dimensions are positive.
            if (!IsComponentView && EnvelopeWidth > 0 && EnvelopeHeight > 0)
                SetupEnvelope();

            if (ShowPack)
            {
                UpdatePackDisplay();
                ReqSelectionTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "PackRequirements");
            }
            else
                ReqSelectionTitle = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.Requirement] / [key.Selection]");
            SetupCustomLoads();
            SetupLocations(conditionsSettings);
            SetupDayNightGraphs();
            SetupCustomLoadsDiagrams();
            DayElectricityCost = conditionsSettings.DayElectricityCost;
            NightElectricityCost = conditionsSettings.NightElectricityCost;
            // The annual running cost view is closed when neither the single-model calculator nor
            // the pack variant is available. The pack variant takes priority when both flags are
            // set.
            if (!ARCVisible && !ShowPackAnnualRunningCost)
                ShowAnnualRunningCost = false;
            if (ShowAnnualRunningCost)
            {
                if (ShowPackAnnualRunningCost)
                {
                    SetupPackAnnualRunningCostComparison();
                    SetupPackAnnualRunningCost();
                }
                else
                {
                    SetupAnnualRunningCostComparison();
                    SetupAnnualRunningCost();
                }
            }
            LoadProjectDetails();
            SetupVersionInfo();
            SetupPanelTitles();

            SetObbemexToolDescription();
            // Evaporating pressure is disabled only for a non-HLR condensing unit that uses the
            // midpoint and whose selected model has a glide refrigerant. A missing model keeps it
            // enabled.
            EvapPressureEnabled = (!IsNonHlrCondensingUnit || !conditionsSettings.UseMidPoint || SelectedBaseModel?.BaseModel == null || !SelectedBaseModel.BaseModel.Refrigerant.IsGlide);
            SpeedLabel = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, conditionsSettings.SpeedLabelKey.ToString());
            DataSheetENLabel = conditionsSettings.IsCompressorOrHlr ? @"EN12900" : @"EN13215";
            // These properties are computed from state set above, so they are announced explicitly
            // to make bindings re-read them.
            RaisePropertyChanged(nameof(ShowRequirement));
            RaisePropertyChanged(nameof(ShowRequirementOptions));
            RaisePropertyChanged(nameof(ResultsAreVisible));
            RaisePropertyChanged(nameof(DataSheetAvailable));
            RaisePropertyChanged(nameof(TableExportAvailable));
            RaisePropertyChanged(nameof(MultipleModelsAreSelected));
            RaisePropertyChanged(nameof(SoundDataIsAvailable));
            RaisePropertyChanged(nameof(ShowSystemDiagram));
            RaisePropertyChanged(nameof(ShowComponentSystemDiagram));
            RaisePropertyChanged(nameof(PolynomialsExportAvailable));
            RaisePropertyChanged(nameof(CoefficientExportAvailable));
            RaisePropertyChanged(nameof(PolynomialsMenuAvailable));
            RaisePropertyChanged(nameof(SuctionLinePd));
            RaisePropertyChanged(nameof(DischargeLinePd));
            RaisePropertyChanged(nameof(LiquidLineTempRise));
            RaisePropertyChanged(nameof(DataSheetENLabel));
            UpdateComboBoxKeys();

            // Loading is marked as finished only after all setup and notifications are done.
            _loadingInProgress = false;
            ShowBackgroundHighlight = false;

            // The adjusted flag survives only while the rounded input pressure still equals the
            // rounded minimum or maximum. Example: an input of 31.6 and a minimum of 32.2 both
            // round to 32, so the flag stays set.
            if (FlashTankPressRangeIsAdjusted)
                FlashTankPressRangeIsAdjusted = (Math.Round(conditionsSettings.InputFlashTankPressure) == Math.Round(MinFlashTankPress) || Math.Round(conditionsSettings.InputFlashTankPressure) == Math.Round(MaxFlashTankPress));
        }

        /// <summary>
        /// Returns the list position of selectedValue. A value that is not in the list, or a hidden
        /// filter, is first replaced by a default: the first item's value when every value is
        /// positive, and 0 otherwise. An empty list returns 0.
        /// </summary>
        private int ValveFilterSelectedIndex(List<Data.ValveFilterItemViewModel> items, int selectedValue, bool showFilter)
        {
            // Example: values [2, 0, 5] with a stored 9 are not all positive, so the value becomes
            // 0 and the result is position 1. Values [1, 2, 3] with the filter hidden fall back to
            // 1, which is position 0.
            if (items.All(i => i.Value != selectedValue) || !showFilter)
            {
                if (items.Count > 0 && items.All(i => i.Value > 0))
                    selectedValue = items[0].Value;
                else
                    selectedValue = 0;
            }

            // The result is 0 when even the default value is absent, for example values [3, 4]
            // with a fallback of 0.
            for (int x = 0; x < items.Count; x++)
                if (items[x].Value == selectedValue)
                    return x;
            return 0;
        }

        /// <summary>
        /// Each bound collection is cleared and refilled before its selection is set, so the
        /// selected item is present in the list it belongs to.
        /// </summary>
        private void SetupComponentFilters(ComponentFilterViewModel componentFilter)
        {
            ComponentManufacturers.Clear();
            componentFilter.Manufacturers.ForEach(m => ComponentManufacturers.Add(m));
            SelectedComponentManufacturer = componentFilter.SelectedManufacturer;

            ComponentGroups.Clear();
            componentFilter.Groups.ForEach(m => ComponentGroups.Add(m));
            SelectedComponentGroup = componentFilter.SelectedGroup;

            ComponentCompressorModels.Clear();
            componentFilter.CompressorModels.ForEach(m => ComponentCompressorModels.Add(m));
            SelectedComponentCompressorModel = componentFilter.SelectedCompModel;
        }

        /// <summary>
        /// Table names and item descriptions are translated in place before the object is
        /// published, so bindings see the translated text.
        /// </summary>
        private void SetupBillOfMaterial(BillOfMaterialViewModel billOfMaterial)
        {
            foreach (var table in billOfMaterial.Tables)
            {
                table.Name = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, table.Name);
                foreach (var item in table.Items)
                    item.Description = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, item.Description);
            }
            BillOfMaterial = billOfMaterial;
        }

        /// <summary>
        /// Currency names are translated first and sorted by the translated text, so the order
        /// follows the current language. The selection is matched on the three-letter ISO code, and
        /// SelectedCurrency is left unchanged when no code matches.
        /// </summary>
        protected void SetupCurrencies(ConditionsSettingsViewModel conditionsSettings)
        {
            List<CurrencyViewModel> available_currencies = ViewModelFactory.GetAvailableCurrencies();
            foreach (var currency in available_currencies)
                currency.DisplayName = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, currency.DisplayName);
            available_currencies = available_currencies.OrderBy(c => c.DisplayName).ToList();
            
            Currencies.Clear();
            foreach (var currency in available_currencies)
            {
                Currencies.Add(currency);
                if (currency.ThreeLetterISO.Equals(conditionsSettings.Currency))
                    SelectedCurrency = currency;
            }
        }

        /// <summary>
        /// Rebuilds the CSV format options and selects the one whose code equals the stored format.
        /// When no code matches, the previous selection stays.
        /// </summary>
        protected void SetupCSVFormat(ConditionsSettingsViewModel conditionsSettings)
        {
            ObservableCollection<CSVFormatViewModel> available_csvformat = GetCSVFormatOptions();
            CSVFormatOption.Clear();
            foreach (var option in available_csvformat)
            {
                CSVFormatOption.Add(option);
                if (option.Code == conditionsSettings.CSVFormat)
                    SelectedCSVFormat = option;
            }
        }

        /// <summary>
        /// Rebuilds the comparison model list from the alternate versions of the selected model and
        /// recalculates the comparison running cost. Nothing changes when no base model is
        /// selected.
        /// </summary>
        protected void SetupAnnualRunningCostComparison()
        {
            // The previous comparison model is captured before the list is cleared, so it can be
            // re-matched by Index to the fresh instance.
            var comparisonModel = ComparisonModel;
            ComparisonModels.Clear();
            if (SelectedBaseModel != null && SelectedBaseModel.BaseModel != null)
            {
                foreach (var baseModel in ViewModelFactory.GetAlternateVersionsOfModel(SelectedBaseModel.BaseModel.Name, SelectedBaseModel.BaseModel.PowerSupplyIndex, View))
                {
                    ComparisonModels.Add(baseModel);
                    if (comparisonModel != null && UseModelComparison && baseModel.Index == comparisonModel.Index)
                        ComparisonModel = baseModel;
                    // When model comparison is off, the comparison defaults to the selected model
                    // itself.
                    if (!UseModelComparison && baseModel.Index == SelectedBaseModel.BaseModel.Index)
                        ComparisonModel = baseModel;
                }
                // If the earlier choice is gone, the first alternate is used. An empty list
                // switches model comparison off, and the method returns without updating
                // AnnualRunningCostComparison.
                if (!ComparisonModels.Contains(ComparisonModel))
                    ComparisonModel = ComparisonModels.FirstOrDefault();
                if (ComparisonModel == null)
                {
                    UseModelComparison = false;
                    return;
                }
                // Each comparison input follows the main conditions unless its own override flag
                // is set.
                if (!UseEvapTempComparison)
                    ComparisonEvapTemp = EvaporatingTemperature;
                if (!UseMinCondComparison)
                    ComparisonMinCond = MinCondensing;
                if (!UseSubcoolingComparison)
                    ComparisonSubcooling = Subcooling;
                AnnualRunningCostViewModel comparisonViewModel;
                if (UseCustomLoads)
                {
                    comparisonViewModel = ViewModelFactory.GetAnnualRunningCostComparisonForCurrentProject(UserDetails.UserId, (double)CondAboveAmbient, (double)ComparisonMinCond, CustomLoadIntervals.ToArray(), (double)ComparisonEvapTemp, (double)ComparisonSubcooling, ComparisonModel);
                }
                else
                {
                    comparisonViewModel = ViewModelFactory.GetAnnualRunningCostComparisonForCurrentProject(UserDetails.UserId, (double)CondAboveAmbient, (double)ComparisonMinCond, (double)DayLoad, (double)NightLoad, (double)ComparisonEvapTemp, (double)ComparisonSubcooling, ComparisonModel);
                }
                if (comparisonViewModel.IsError)
                    comparisonViewModel.ErrorToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.Error]: [key." + comparisonViewModel.ErrorToolTip + "]");
                comparisonViewModel.DecimalSeparator = DecimalSeparator;
                AnnualRunningCostComparison = comparisonViewModel;
            }
        }

        /// <summary>
        /// Fetches the running cost for the current model with either the custom load intervals or
        /// the day and night loads. It then translates the top-level error through the template and
        /// each failed detail's key as a single word.
        /// </summary>
        protected void SetupAnnualRunningCost()
        {
            AnnualRunningCostViewModel annualRunningCost;
            if (UseCustomLoads)
                annualRunningCost = ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(UserDetails.UserId, (double)CondAboveAmbient, (double)MinCondensing, CustomLoadIntervals.ToArray());
            else
                annualRunningCost = ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(UserDetails.UserId, (double)CondAboveAmbient, (double)MinCondensing, (double)DayLoad, (double)NightLoad);
            if (annualRunningCost.IsError)
                annualRunningCost.ErrorToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.Error]: [key." + annualRunningCost.ErrorToolTip + "]");
            foreach (var detail in annualRunningCost.Details.Where(detail => detail.IsError))
                detail.ErrorToolTip = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, detail.ErrorToolTip);
            annualRunningCost.DecimalSeparator = DecimalSeparator;
            AnnualRunningCost = annualRunningCost;
        }

        /// <summary>
        /// Works like SetupAnnualRunningCostComparison, but the first model in the current pack is
        /// the reference. It does nothing when the pack has no model list, and it keeps the old
        /// list cleared when the pack is empty.
        /// </summary>
        protected void SetupPackAnnualRunningCostComparison()
        {
            if (CurrentPack.ModelsInPack != null)
            {
                var comparisonModel = ComparisonModel;
                ComparisonModels.Clear();
                if (CurrentPack.ModelsInPack.Count > 0)
                {
                    foreach (var baseModel in ViewModelFactory.GetAlternateVersionsOfModel(CurrentPack.ModelsInPack.FirstOrDefault().Name, CurrentPack.ModelsInPack.FirstOrDefault().PowerSupplyIndex, View))
                    {
                        ComparisonModels.Add(baseModel);
                        if (comparisonModel != null && UseModelComparison && baseModel.Index == comparisonModel.Index)
                            ComparisonModel = baseModel;
                        if (!UseModelComparison && baseModel.Index == CurrentPack.ModelsInPack.FirstOrDefault().Index)
                            ComparisonModel = baseModel;
                    }
                    if (!ComparisonModels.Contains(ComparisonModel))
                        ComparisonModel = ComparisonModels.FirstOrDefault();
                    if (ComparisonModel == null)
                    {
                        UseModelComparison = false;
                        return;
                    }
                    if (!UseEvapTempComparison)
                        ComparisonEvapTemp = EvaporatingTemperature;
                    if (!UseMinCondComparison)
                        ComparisonMinCond = MinCondensing;
                    if (!UseSubcoolingComparison)
                        ComparisonSubcooling = Subcooling;
                    AnnualRunningCostViewModel comparisonViewModel;
                    if (UseCustomLoads)
                    {
                        comparisonViewModel = ViewModelFactory.GetPackAnnualRunningCostComparisonForCurrentProject(UserDetails.UserId, CurrentPack, (double)CondAboveAmbient, (double)ComparisonMinCond, CustomLoadIntervals.ToArray(), (double)ComparisonEvapTemp, (double)ComparisonSubcooling, ComparisonModel);
                    }
                    else
                    {
                        comparisonViewModel = ViewModelFactory.GetPackAnnualRunningCostComparisonForCurrentProject(UserDetails.UserId, CurrentPack, (double)CondAboveAmbient, (double)ComparisonMinCond, (double)DayLoad, (double)NightLoad, (double)ComparisonEvapTemp, (double)ComparisonSubcooling, ComparisonModel);
                    }
                    if (comparisonViewModel.IsError)
                        comparisonViewModel.ErrorToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.Error]: [key." + comparisonViewModel.ErrorToolTip + "]");
                    comparisonViewModel.DecimalSeparator = DecimalSeparator;
                    AnnualRunningCostComparison = comparisonViewModel;
                }
            }
        }

        /// <summary>
        /// The pack version of SetupAnnualRunningCost. It also announces the header properties,
        /// which depend on the pack's running cost data.
        /// </summary>
        public void SetupPackAnnualRunningCost()
        {
            if (CurrentPack.ModelsInPack != null)
            {
                AnnualRunningCostViewModel annualRunningCost;
                if (UseCustomLoads)
                    annualRunningCost = ViewModelFactory.GetPackAnnualRunningCostDetailsForCurrentProject(UserDetails.UserId, CurrentPack, (double)CondAboveAmbient, (double)MinCondensing, CustomLoadIntervals.ToArray());
                else
                    annualRunningCost = ViewModelFactory.GetPackAnnualRunningCostDetailsForCurrentProject(UserDetails.UserId, CurrentPack, (double)CondAboveAmbient, (double)MinCondensing, (double)DayLoad, (double)NightLoad);
                if (annualRunningCost.IsError)
                    annualRunningCost.ErrorToolTip = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.Error]: [key." + annualRunningCost.ErrorToolTip + "]");
                foreach (var detail in annualRunningCost.Details.Where(detail => detail.IsError))
                    detail.ErrorToolTip = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, detail.ErrorToolTip);
                annualRunningCost.DecimalSeparator = DecimalSeparator;
                AnnualRunningCost = annualRunningCost;

                RaisePropertyChanged(nameof(HeaderRefrigerant));
                RaisePropertyChanged(nameof(HeaderVoltageAndPhase));
                RaisePropertyChanged(nameof(HeaderModelName));
            }
        }

        /// <summary>
        /// Translates each location in place and sorts by the translated text. LocationDisplayed is
        /// set by comparing the untranslated value before it is overwritten, and it stays unchanged
        /// when no location matches the stored one.
        /// </summary>
        public void SetupLocations(ConditionsSettingsViewModel settings)
        {
            var availableLocations = ViewModelFactory.GetAvailableLocations();
            Locations.Clear();
            for (int i = 0; i < availableLocations.Count; i++)
            {
                string translatedLocation = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, ViewModelFactory.GetLocationTranslationKey(availableLocations[i]));
                if (availableLocations[i].Equals(settings.Location))
                {
                    LocationDisplayed = translatedLocation;
                }
                availableLocations[i] = translatedLocation;
            }

            availableLocations.Sort();

            foreach (var translatedLocation in availableLocations)
            {
                Locations.Add(translatedLocation);
            }
        }

        /// <summary>
        /// Maps a translated location name back to its stored value by re-translating every
        /// available location. The first match wins, and unknown text is returned as it was.
        /// </summary>
        public string revertTranslatedLocation(string transloc)
        {
            var availableLocations = ViewModelFactory.GetAvailableLocations();
            foreach (var loc in availableLocations)
            {
                if (LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, ViewModelFactory.GetLocationTranslationKey(loc)).Equals(transloc))
                {
                    return loc;
                }
            }
            return transloc;
        }

        /// <summary>
        /// Pack mode takes priority over the annual running cost title. In running cost mode, only
        /// condensing units and compressors set a title, so any other view keeps the previous
        /// DisplayTitle.
        /// </summary>
        public void SetupPanelTitles()
        {
            FamiliesTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Families");
            ConditionsTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Conditions");
            if (ShowPack)
            {
                DisplayTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "PackSelection");
            }
            else if (ShowAnnualRunningCost)
            {
                switch (View)
                {
                    case SB.ProductGroup.CondensingUnits:
                        DisplayTitle = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.AnnualRunningCostCalculator] - [key.CondensingUnit]");
                        break;
                    case SB.ProductGroup.Compressors:
                        DisplayTitle = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, "[key.AnnualRunningCostCalculator] - [key.Compressor]");
                        break;
                }
            }
            else
            {
                DisplayTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Selection");
            }
        }
    }
}
