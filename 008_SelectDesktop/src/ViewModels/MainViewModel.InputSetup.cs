/*
 * Copies a conditions-settings object into the main view model's bound inputs and rebuilds its
 * selection lists (refrigerants, power supplies, families, CSV formats and filter choices) from
 * lists and enums, wiring each item's change event. Every selection change funnels into
 * StatusUpdated, which only stamps the time and marks the state dirty. A polled UpdateStatus then
 * runs StatusUpdate once 900 ms have passed with no further change, unless the caller forces it at
 * once. The *IsUpdated flags set by other code decide which edited values SetupOpConds overwrites
 * from the settings, and SetupOpConds clears those flags before it returns.
 */
using DevExpress.Mvvm;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using SelectBusiness.ViewModels;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using System.Windows;
using SelectBusiness;
using SelectBusiness.SelectObjects;
using System.Resources;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Forms;
using Omu.ValueInjecter;
using SelectDesktop.Properties;
using SelectDesktop.ViewModels.Families;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        /// <summary>
        /// Applies calculated operating conditions from settings, while respecting which inputs the
        /// user has just edited. A group of values is copied only when its update flag is set (or a
        /// mode forces it); otherwise a grouped change notification is raised instead. Null
        /// nullable settings become 0. The flags are read before they are reset near the end, so
        /// steps that use them must stay above that reset.
        /// </summary>
        protected void SetupOpConds(ConditionsSettingsViewModel settings)
        {
            MinEvap = settings.MinEvap;
            MaxEvap = settings.MaxEvap;
            MinCond = settings.MinCond;
            MaxCond = settings.MaxCond;
            MinSystemPressureDrop = settings.MinPressureDrop;
            MaxSystemPressureDrop = settings.MaxPressureDrop;
            MinTgc = settings.MinTgc;
            MaxTgc = settings.MaxTgc;
            MinFlashTankTemp = settings.MinFlashTankTemp;
            MaxFlashTankTemp = settings.MaxFlashTankTemp;
            MinFlashTankPress = settings.MinFlashTankPress;
            MaxFlashTankPress = settings.MaxFlashTankPress;
            MinEvapLT = settings.MinEvapLT;
            MaxEvapLT = settings.MaxEvapLT;
            MinEvapMT = settings.MinEvapMT;
            MaxEvapMT = settings.MaxEvapMT;

            IsTranscritical = settings.IsTranscrit;
            RegionIsAhri = settings.IsAHRI;
            EvapIsTemp = settings.EvapIsTemp;
            // Evaporating values are taken from the settings only after an evaporating edit;
            // otherwise only the "Evap" notification is raised, so the view re-reads the current
            // values.
            if (EvapIsUpdated)
            {
                EvaporatingTemperature = (decimal)(settings.EvaporatingTemp ?? 0);
                EvaporatingPressure = (decimal)(settings.EvaporatingPressure ?? 0);
            }
            else
            {
                RaisePropertyChanged("Evap");
            }

            // A transcritical cycle always forces the condensing values to be copied, whatever was
            // edited.
            if (settings.IsTranscrit)
                CondIsUpdated = true;
            CondIsTemp = settings.CondIsTemp;
            CondIsTempBubble = settings.CondIsTempBubble;
            // Mussel auto mode counts as a condensing update only when it is also available.
            // Setting SubcoolingOrLiqTempIsUpdated here makes the subcooling block below copy its
            // values too, so this block must stay above it.
            if ((CondIsUpdated || (MusselAutoMode && MusselAutoModeAvailable)))
            {
                CondensingTemperature = (decimal)(settings.CondensingTemp ?? 0);
                CondensingPressure = (decimal)(settings.CondensingPressure ?? 0);

                SubcoolingOrLiqTempIsUpdated = true;
            }
            else
            {
                RaisePropertyChanged("Cond");
            }

            UseSGR = settings.UseSgr;
            if (SuctionIsUpdated)
            {
                SuctionGasReturn = (decimal)(settings.SGR ?? 0);
                SuctionSuperheat = (decimal)(settings.Superheat ?? 0);
            }
            else
            {
                RaisePropertyChanged("Suction");
            }

            UseSubcooling = !settings.UseLiq;
            // Subcooling and liquid temperature are also copied in Mussel auto mode and for the
            // cascade cycle, even if neither was edited.
            if (SubcoolingOrLiqTempIsUpdated || ((MusselAutoMode && MusselAutoModeAvailable) || (CycleOptionSelection == (int)SystemCycleOptions.CascadeSystem)))
            {
                Subcooling = (decimal)(settings.Subcooling ?? 0);
                LiquidTemperature = (decimal)(settings.LiquidTemp ?? 0);
            }
            else
            {
                RaisePropertyChanged("SubcoolingOrLiqTemp");
            }

            UseUsefulSuperheat = settings.UseUsefulSuperheat;
            UsefulSuperheat = (decimal)(settings.UsefulSuperheat ?? 0);

            CoolGasTemp = (decimal)(settings.CoolGasTemp ?? 0);
            Ambient = (decimal)(settings.Ambient ?? 0);

            SystemPressureDrop = (decimal)(settings.SystemPressureDrop ?? 0);
            SystemCoolingCapacity = (decimal)(settings.SystemCoolingCapacity ?? 0);

            // Pressure difference and bubble condensing temperature are copied only in the
            // component view.
            if (IsComponentView)
            {
                PressureDiff = (decimal)(settings.PressureDiff);
                CondensingTempBubble = (decimal)(settings.CondensingTempBubble ?? 0);
            }

            // For a CO2 unit the ambient limit is 45 in SI temperature units, converted to the
            // user's unit system. Every other case, including a null base model, gets a fixed
            // 1000.
            if (settings.BaseModel != null && settings.BaseModel.IsCo2Unit)
                MaxAmbient = (decimal)UnitConversions.ConvertFromSI(45, Params.Temperature, UserDetails.Units);
            else
                MaxAmbient = 1000;
            
            DischargePressure = settings.DischargePressure;
            SuctionPressure = settings.SuctionPressure;

            EvapCapacityMT = (decimal)(settings.EvapCapacityMT ?? 0);
            EvapCapacityLT = (decimal)(settings.EvapCapacityLT ?? 0);
            InputFlashTankTemp = (decimal)(settings.InputFlashTankTemp ?? 0);
            InputFlashTankPressure = (decimal)(settings.InputFlashTankPressure);
            EvapTempMT = (decimal)(settings.EvapTempMT ?? 0);
            EvapTempLT = (decimal)(settings.EvapTempLT ?? 0);
            DeltaTEconomizer = (decimal)(settings.DeltaTEconomizer ?? 0);
            EconomizerSuperHeat = (decimal)(settings.EconomizerSuperheat ?? 0);          



            // Must be computed before the flags are cleared below; otherwise it would always be
            // false. A condensing edit counts only when the cycle is not transcritical.
            CellSelectionNeedsUpdate =
                EvapIsUpdated || (CondIsUpdated && !_isTranscritical) || AmbIsUpdated || CoolGasIsUpdated || ObbemexSysPdIsUpdated;

            if (View == ProductGroup.CondensingUnits)
            {
                // Adjusted survives only if it was already adjusted, was not marked wrong, and
                // ambient or condensing changed. Wrong is then derived from the new Adjusted
                // value. With Adjusted true, Wrong false and a condensing edit, the result is
                // Adjusted true, Wrong false. With Adjusted false and a condensing edit, it is
                // Adjusted false, Wrong true. With no ambient or condensing edit, both become
                // false.
                FlashTankPressIsAdjusted = FlashTankPressIsAdjusted && !FlashTankPressIsWrong && (AmbIsUpdated || CondIsUpdated);
                FlashTankPressIsWrong = !FlashTankPressIsAdjusted && (AmbIsUpdated || CondIsUpdated);
            }
            else
                ClearCustomControlStyling();

            // Resets every edit flag, so the next call copies only what the user changes after
            // this point.
            CondIsUpdated = false;
            EvapIsUpdated = false;
            SuctionIsUpdated = false;
            SubcoolingOrLiqTempIsUpdated = false;
            AmbIsUpdated = false;
            ObbemexSysPdIsUpdated = false;
            CoolGasIsUpdated = false;

            // Unit labels may arrive with the HTML degree entity, which is swapped for the literal
            // degree character before display.
            TemperatureUnit = settings.TemperatureUnit.Replace("&#176;", "°");
            TempDiffUnit = settings.TempDiffUnit.Replace("&#176;", "°");
            PressureUnit = settings.PressureUnit;
            CapacityUnit = settings.CapacityUnit;

            SysChargeDiamUnit = settings.SysChargeDiamUnit;
            SysChargeLenUnit = settings.SysChargeLenUnit;

            bool selectedRefrigerantIsGlide = settings.PrimaryRefrigerant?.IsGlide ?? false;
            // In liquid-temperature mode, subcooling is negative when the liquid temperature
            // exceeds the condensing temperature once both are rounded to 2 decimals. For example,
            // 40.004 against 40.001 rounds to 40.00 on both sides and is not flagged. In
            // subcooling mode, or with a glide refrigerant, a rounded subcooling below 0 is
            // flagged. A transcritical cycle is never flagged.
            SubcoolingIsNegative = !settings.IsTranscrit && (
                (settings.UseLiq && Math.Round((settings.LiquidTemp ?? 0), 2) > Math.Round(settings.CondensingTemp ?? 0, 2)) ||
                ((!settings.UseLiq || selectedRefrigerantIsGlide) && Math.Round(settings.Subcooling ?? 0, 2) < 0)
            );

            // The critical-point temperature flag counts only when condensing is entered as a
            // temperature; the pressure flag counts either way.
            CondIsCriticalPoint = settings.IsCondPressCritPoint || (settings.CondIsTemp && settings.IsCondTempCritPoint);
          
            SystemView = settings.SystemView;
            // The booster cycle overrides the liquid temperature and the negative-subcooling
            // result set above, checking only the sign of subcooling. The three line values must
            // be non-null here, because .Value on a null nullable throws.
            if (settings.UseBoosterCycle)
            {
                DiagramFlashTankTemp = settings.DiagramFlashTankTemp;
                LiquidTemperature = (decimal)(settings.LiquidTemp ?? 0);
                SubcoolingIsNegative = Math.Round(settings.Subcooling ?? 0, 2) < 0;
                LiquidLineTempRise = (decimal)settings.LiquidLineTempRise.Value;
                _suctionLinePd = (decimal)settings.SuctionLinePd.Value;
                _dischargeLinePd = (decimal)settings.DischargeLinePd.Value;
            }
            else
            {
                ClearCustomControlStyling();
            }

            LiquidLineDiameter = (decimal)settings.LiquidLineDiameter;
            LiquidLineLength = (decimal)settings.LiquidLineLength;
            SuctionLineDiameter = (decimal)settings.SuctionLineDiameter;
            SuctionLineLength = (decimal)settings.SuctionLineLength;

            EvaporatorInnerVol = (decimal)settings.EvaporatorInnerVolume;
            // The filling level is scaled by 100 for display, so 0.35 becomes 35.
            EvaporatorFillingLevel = (decimal)(settings.EvaporatorFillingLevel * 100);

            // These notifications come after every assignment, so the bindings refresh even for
            // values whose grouped notification was raised earlier instead.
            RaisePropertyChanged(nameof(CondensingTemperature));
            RaisePropertyChanged(nameof(CondensingTempBubble));
            RaisePropertyChanged(nameof(Cond));
            RaisePropertyChanged(nameof(CondensingPressure));
            RaisePropertyChanged(nameof(EvaporatingTemperature));
            RaisePropertyChanged(nameof(EvaporatingPressure));
            RaisePropertyChanged(nameof(SuctionGasReturn));
            RaisePropertyChanged(nameof(SuctionSuperheat));
            RaisePropertyChanged(nameof(Subcooling));
            RaisePropertyChanged(nameof(LiquidTemperature));
            RaisePropertyChanged(nameof(UsefulSuperheat));
            RaisePropertyChanged(nameof(CoolGasTemp));
            RaisePropertyChanged(nameof(Ambient));
            RaisePropertyChanged(nameof(DischargePressure));
            RaisePropertyChanged(nameof(SuctionPressure));
            RaisePropertyChanged(nameof(PressureDiff));
        }

        /// <summary>
        /// Loads speed limits in the unit chosen by SpeedTypeIndex. Index 0 uses Hz rounded to 2
        /// decimals with the "n2" mask. Index 1 uses rpm rounded to whole numbers with the "d"
        /// mask, so 1499.6 becomes 1500. Any other index leaves the speed values and mask
        /// unchanged. The int casts on nominal speed and percent loaded drop any fraction, so 72.9
        /// becomes 72.
        /// </summary>
        protected void SetupSpeedAndLoading(ConditionsSettingsViewModel settings)
        {
            SpeedTypeIndex = (int)settings.SpeedTypeIndex;
            IsSynchronous = settings.IsSynchronous;
            switch (settings.SpeedTypeIndex)
            {
                case 0:
                    MaxSpeed = (decimal)Math.Round(settings.MaxSpeedHz, 2);
                    Speed = (decimal)Math.Round(settings.SpeedHz, 2);
                    MinSpeed = (decimal)Math.Round(settings.MinSpeedHz, 2);
                    SpeedBoxMask = "n2";
                    break;
                case 1:
                    MaxSpeed = (decimal)(int)Math.Round(settings.MaxSpeedRpm);
                    Speed = (decimal)(int)Math.Round(settings.RpmSpeed);
                    MinSpeed = (decimal)(int)Math.Round(settings.MinSpeedRpm);
                    SpeedBoxMask = "d";
                    break;
            }
            NominalSpeed = (decimal)(int)settings.NominalSpeed;
            FreqRange = settings.SpeedRangeLabel;
            PercentLoaded = (decimal)(int)settings.PercentLoaded;
        }

        /// <summary>
        /// Set by SetupRefrigerantList when more than one refrigerant index is selected.
        /// </summary>
        protected bool _isMultipleRefrigerantSelected { get; set; } = false;

        /// <summary>
        /// Rebuilds the refrigerant display from the given list and selected indexes and subscribes
        /// to each group's and item's events. RefrigerantList must currently be an
        /// ObservableCollection of RefrigerantListItem, or the cast that clears it throws. The list
        /// is then replaced by the one extracted from the new display.
        /// </summary>
        protected void SetupRefrigerantList(List<RefrigerantViewModel> refrigerants, List<int> selectedRefrigerantIndexes, string refrigerantNames)
        {
            ((ObservableCollection<RefrigerantListItem>)RefrigerantList).Clear();
            PackRefrigerants.Clear();
            var refrigerantDisplay = new RefrigerantDisplayViewModel(refrigerants, selectedRefrigerantIndexes);
            Refrigerants = refrigerantDisplay;
            foreach (RefrigerantGroupViewModel group in Refrigerants.Groups)
            {
                // A group starts as select-all only when every refrigerant in it is selected; All
                // also returns true for an empty group.
                group.IsSelectAll = group.Refrigerants.All(r => r.IsSelected);
                group.Updated += refrigerantListItem_SelectAllChanged;
                // Select-all is hidden in the component view, where only one refrigerant may be
                // chosen.
                group.ShowSelectAllOption = this.View != ProductGroup.Components;
                foreach (var refrigerant in group.Refrigerants)
                {
                    ((RefrigerantListItem)refrigerant).SelectedChanged += refrigerantListItem_SelectedChanged;
                }
            }
            refrigerants.ForEach(r =>
            {
                PackRefrigerants.Add(r);
            });
            this.RefrigerantList = refrigerantDisplay.ExtractRefrigerantList();
            // The single selection is the refrigerant whose index equals the first selected index.
            // If several match, the last one wins; with no selection the previous value is kept.
            foreach (var refrigerant in refrigerants)
            {
                if (selectedRefrigerantIndexes.Count > 0 && refrigerant.Index == selectedRefrigerantIndexes[0])
                {
                    SingleRefrigerantSelection = refrigerant;
                }
            }
            this._isMultipleRefrigerantSelected = selectedRefrigerantIndexes.Count() > 1;
            // With nothing selected, a translated prompt replaces the joined names.
            if (!selectedRefrigerantIndexes.Any())
            {
                RefrigerantText = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "SelectRefrigerants");
            }
            else
            {
                RefrigerantText = refrigerantNames;
            }
            RaisePropertyChanged(nameof(ShowRefrigerantColumn));
        }

        /// <summary>
        /// In the component view, selecting an item deselects every other selected item, giving
        /// single selection. The _refrigerantListUpdating guard keeps changes made inside the loop
        /// from re-entering this logic or triggering extra status updates. Deselecting an item
        /// deselects nothing else.
        /// </summary>
        protected void refrigerantListItem_SelectedChanged(object sender, EventArgs e)
        {
            if (!_refrigerantListUpdating)
            {
                if (this.View == ProductGroup.Components)
                {
                    _refrigerantListUpdating = true;
                    var selectedItem = (IRefrigerantListItem)sender;
                    if (selectedItem?.IsSelected ?? false)
                    {
                        foreach (var refrigerant in RefrigerantList.Where(r => r.RefrigerantIndex != selectedItem.RefrigerantIndex && r.IsSelected))
                        {
                            refrigerant.IsSelected = false;
                        }
                    }
                    _refrigerantListUpdating = false;
                }
                this.StatusUpdated();
            }
        }

        /// <summary>
        /// Pushes the group's select-all state onto every refrigerant in that group and then marks
        /// the status dirty. Ignored in the component view and for senders that are not groups.
        /// </summary>
        protected void refrigerantListItem_SelectAllChanged(object sender, EventArgs e)
        {
            if (sender is RefrigerantGroupViewModel && this.View != ProductGroup.Components)
            {
                var refrigerantGroup = sender as RefrigerantGroupViewModel;
                if (refrigerantGroup != null)
                {
                    foreach (var refrigerant in refrigerantGroup.Refrigerants)
                    {
                        refrigerant.IsSelected = refrigerantGroup.IsSelectAll;
                    }
                    this.StatusUpdated();
                }
            }
        }

        /// <summary>
        /// Builds one translated option per CSVFormat member, with Code holding the enum's integer
        /// value. An existing SelectedCSVFormat is kept; otherwise the first option is chosen.
        /// </summary>
        protected ObservableCollection<CSVFormatViewModel> GetCSVFormatOptions()
        {
            var availableOptions = new ObservableCollection<CSVFormatViewModel>();
            foreach (CSVFormat csv in Enum.GetValues(typeof(CSVFormat)))
            {
                availableOptions.Add(new CSVFormatViewModel()
                {
                    Code = (int)csv,
                    DisplayName = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, csv.ToString())
                });
            }
            SelectedCSVFormat = SelectedCSVFormat ?? availableOptions[0];
            return availableOptions;
        }

        /// <summary>
        /// Wraps each custom family, marks it selected when its ID is in selectedFamilies, and
        /// routes its change event to the shared family handler.
        /// </summary>
        protected ObservableCollection<CustomFamilyOptionViewModel> GetCustomFamilyOptions(List<CustomFamilyViewModel> families, List<Guid> selectedFamilies)
        {
            var availableOptions = new ObservableCollection<CustomFamilyOptionViewModel>();
            foreach (var family in families)
            {
                var viewModel = new CustomFamilyOptionViewModel()
                {
                    ID = family.ID,
                    Name = family.Name,
                    IsSelected = selectedFamilies.Contains(family.ID)
                };
                viewModel.FamilyOptionUpdated += familyOption_FamilyOptionUpdated;
                availableOptions.Add(viewModel);
            }
            return availableOptions;
        }

        /// <summary>
        /// InjectFrom copies properties with matching names and types from the family. The name is
        /// then replaced by the translated title. A blank translation falls back to the index in
        /// parentheses, so index 12 shows as "(12)". Selection is decided by index membership.
        /// </summary>
        protected ObservableCollection<FamilyOptionViewModel> GetFamilyOptions(List<FamilyViewModel> families, List<int> selectedFamilies)
        {
            var availableOptions = new ObservableCollection<FamilyOptionViewModel>();
            foreach (var family in families)
            {
                var viewModel = new FamilyOptionViewModel();
                viewModel.InjectFrom(family);
                viewModel.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, family.TitleKey);
                viewModel.BaseName = family.Name;
                if (viewModel.Name.Trim().Length == 0)
                {
                    viewModel.Name = "(" + family.Index + ")";
                }
                viewModel.IsSelected = selectedFamilies.Contains(family.Index);
                viewModel.FamilyOptionUpdated += familyOption_FamilyOptionUpdated;
                availableOptions.Add(viewModel);
            }
            return availableOptions;
        }

        /// <summary>
        /// Raised when a family change clears a selection from another category, or leaves no
        /// component family selected.
        /// </summary>
        private bool _resetObbemexFamilySelectedColumns { get; set; }

        /// <summary>
        /// Only FamilyOptionViewModel senders go through the unique-selection rules; senders of any
        /// other type go straight to the status update. The reset flag is checked against
        /// ComponentSections whatever the current view is.
        /// </summary>
        private void familyOption_FamilyOptionUpdated(object sender, EventArgs e)
        {
            if (sender is FamilyOptionViewModel)
            {
                this.ToggleUniqueSelectionFamilies(sender as FamilyOptionViewModel);
                var familyDisplay = this.Families;
                if (familyDisplay != null && !familyDisplay.ComponentSections.Any(s => s.Groups.Any(g => g.Families.Any(f => f.IsSelected))))
                {
                    _resetObbemexFamilySelectedColumns = true;
                }
            }
            this.StatusUpdated();
        }

        /// <summary>
        /// Picks the section set that matches the current view; any other view changes nothing.
        /// </summary>
        protected void ToggleUniqueSelectionFamilies(FamilyOptionViewModel selectedFamily)
        {
            switch (this.View)
            {
                case ProductGroup.CondensingUnits:
                    this.ToggleUniqueSelectionFamilies(this.Families?.CondensingUnitSections, selectedFamily);
                    break;
                case ProductGroup.Compressors:
                    this.ToggleUniqueSelectionFamilies(this.Families?.CompressorSections, selectedFamily);
                    break;
                case ProductGroup.Components:
                    this.ToggleUniqueSelectionFamilies(this.Families?.ComponentSections, selectedFamily);
                    break;
            }
        }

        /// <summary>
        /// A null section set, for example when Families is null, leaves every option unchanged.
        /// </summary>
        protected void ToggleUniqueSelectionFamilies(IEnumerable<IFamilySection> sections, FamilyOptionViewModel selectedFamily)
        {
            if (sections != null)
            {
                foreach (var section in sections)
                {
                    foreach (var group in section.Groups)
                    {
                        this.ToggleUniqueSelectionFamilies(selectedFamily, group.Families);
                    }
                }
            }
        }

        /// <summary>
        /// Applies exclusivity within one group. A unique family that allows in-group selection
        /// clears only options of other category types. A unique family that does not allow it
        /// clears every option except itself. A non-unique family clears only the unique options.
        /// For example, selecting unique family 5 of type A without in-group selection clears 6 of
        /// type A silently, but clearing a selected 7 of type B also raises the reset flag. The
        /// selected family itself always survives the first two branches.
        /// </summary>
        protected void ToggleUniqueSelectionFamilies(FamilyOptionViewModel selectedFamily, IEnumerable<IFamilyViewModel> optionList)
        {
            if (selectedFamily.IsUniqueSelection)
            {
                if (selectedFamily.AllowSelectionWithinGroup)
                {
                    foreach (var option in optionList)
                    {
                        if (option.CategoryType != selectedFamily.CategoryType)
                        {
                            if (option.IsSelected)
                            {
                                _resetObbemexFamilySelectedColumns = true;
                            }
                            option.UpdateIsSelected(false);
                        }
                    }
                }
                else
                {
                    foreach (var option in optionList)
                    {
                        if (option.Index != selectedFamily.Index)
                        {
                            if (option.IsSelected && option.CategoryType != selectedFamily.CategoryType)
                            {
                                _resetObbemexFamilySelectedColumns = true;
                            }
                            option.UpdateIsSelected(false);
                        }
                    }
                }
            }
            else
            {
                foreach (var option in optionList)
                {
                    if (option.IsUniqueSelection)
                    {
                        option.UpdateIsSelected(false);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the power supply list, marking items whose index is in the selected indexes,
        /// and keeps the pack list in step. As with refrigerants, the single selection is the last
        /// supply whose index equals the first selected index. PowerSupplyList must be an
        /// ObservableCollection of PowerSupplyListItem.
        /// </summary>
        protected void SetupPowerSupplies(List<PowerSupplyViewModel> powerSupplies, List<int> selectedPowerSupplyIndexes, string powerSupplyNames)
        {
            var powerSupplyList = (ObservableCollection<PowerSupplyListItem>)this.PowerSupplyList;
            powerSupplyList.Clear();
            PackPowerSupplies.Clear();
            foreach (var s in powerSupplies)
            {
                var item = new PowerSupplyListItem(s, selectedPowerSupplyIndexes.Contains(s.Index));
                item.SelectedChanged += powerSupplyListItem_SelectedChanged;
                powerSupplyList.Add(item);
                PackPowerSupplies.Add(s);
                if (selectedPowerSupplyIndexes.Count > 0 && s.Index == selectedPowerSupplyIndexes[0])
                {
                    SinglePowerSupplySelection = s;
                }
            }
            if (selectedPowerSupplyIndexes.Count == 0)
            {
                PowerSupplyText = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "SelectPowerSupplies");
            }
            else
            {
                PowerSupplyText = powerSupplyNames;
            }
            RaisePropertyChanged(nameof(ShowVoltageAndPhaseColumn));
        }

        /// <summary>
        /// Any power supply toggle only marks the status dirty; the debounce decides when the work
        /// runs.
        /// </summary>
        protected void powerSupplyListItem_SelectedChanged(object sender, EventArgs e)
        {
            this.StatusUpdated();
        }

        /// <summary>
        /// Fills the filter with one translated name per ModelFilterOptions member, in declaration
        /// order. An out-of-range selection falls back to 0, and -1 is used when the list is empty.
        /// </summary>
        protected void SetupModels()
        {           
            ModelsFilter.Clear();
            foreach (ModelFilterOptions opt in Enum.GetValues(typeof(ModelFilterOptions)))
            {
                ModelsFilter.Add(LanguageTranslator.GetTranslatedWord(Settings.Default.Language, Enum.GetName(typeof(ModelFilterOptions), opt)));
            }
            if (ModelsFilter.Count > 0)
            {
                if (ModelsFilterSelection < 0 || ModelsFilterSelection >= ModelsFilter.Count)
                    ModelsFilterSelection = 0;
            }
            else
            {
                ModelsFilterSelection = -1;
            }
        }

        /// <summary>
        /// Positions follow enum declaration order. The comparison with
        /// (int)SystemCycleOptions.CascadeSystem in SetupOpConds therefore matches a list position
        /// only while the enum values run 0, 1, 2 and so on.
        /// </summary>
        protected void SetupCycleOptions()
        {
            CycleOption.Clear();
            foreach (SystemCycleOptions opt in Enum.GetValues(typeof(SystemCycleOptions)))
            {
                CycleOption.Add(LanguageTranslator.GetTranslatedWord(Settings.Default.Language, Enum.GetName(typeof(SystemCycleOptions), opt)));
            }
        }

        /// <summary>
        /// Refills all five valve filter lists from the filter keys, translated with
        /// SelectedLanguage.Code rather than the saved language setting used by the other lists.
        /// </summary>
        private void SetupValveFilters(ValveFiltersViewModel valveFilters)
        {
            ValveMOPFlag.Clear();
            ValveConnectionType.Clear();
            ValveEqualizerLineType.Clear();
            ValveSystemOfUnits.Clear();
            ValveValveType.Clear();

            foreach (var filter in valveFilters.SystemOfUnits)
            {
                var item = LanguageTranslator.GetTranslatedText(SelectedLanguage.Code, filter.Key);
                ValveSystemOfUnits.Add(item);
            }
            foreach (var filter in valveFilters.ConnectionType)
            {
                ValveConnectionType.Add(LanguageTranslator.GetTranslatedText(SelectedLanguage.Code, filter.Key));
            }
            foreach (var filter in valveFilters.MOPFlag)
            {
                ValveMOPFlag.Add(LanguageTranslator.GetTranslatedText(SelectedLanguage.Code, filter.Key));
            }
            foreach (var filter in valveFilters.EqualizerLineType)
            {
                ValveEqualizerLineType.Add(LanguageTranslator.GetTranslatedText(SelectedLanguage.Code, filter.Key));
            }
            foreach (var filter in valveFilters.ValveType)
            {
                ValveValveType.Add(LanguageTranslator.GetTranslatedText(SelectedLanguage.Code, filter.Key));
            }
           
        }

        /// <summary>
        /// Each filter is shown or hidden according to the settings. Hiding a filter also resets
        /// its selection to 0, so a hidden filter goes back to its first entry.
        /// </summary>
        private void RefreshValveFilters(ConditionsSettingsViewModel settings)
        {
            if (settings.ShowConnectionTypeFilter)
            {
                ShowConnectionTypeFilter = true;
            }
            else
            {
                ShowConnectionTypeFilter = false;
                SelectedValveConnectionType = 0;
            }
            if (settings.ShowMOPFlagFilter)
            {
                ShowMOPFlagFilter= true;
            }
            else
            {
                ShowMOPFlagFilter= false;
                SelectedValveMOPFlag= 0;
            }
            if (settings.ShowEqualizerTypeFilter)
            {
                ShowEqualizerTypeFilter = true;
            }
            else
            {
                ShowEqualizerTypeFilter = false;
                SelectedValveEqualizerType = 0;
            }
            if (settings.ShowValveTypeFilter)
            {
                ShowValveTypeFilter = true;
            }
            else
            {
                ShowValveTypeFilter= false;
                SelectedValveValveType = 0;
            }          
        }

        /// <summary>
        /// Same rebuild and clamp as the model filter: an out-of-range index becomes 0, and -1 is
        /// used when the list is empty.
        /// </summary>
        protected void SetupErpCompliance()
        {    
            ErpFilter.Clear();
            foreach (ErpFilterOptions opt in Enum.GetValues(typeof(ErpFilterOptions)))
            {
                ErpFilter.Add(LanguageTranslator.GetTranslatedWord(Settings.Default.Language, Enum.GetName(typeof(ErpFilterOptions), opt)));
            }
            if (ErpFilter.Count > 0)
            {
                if (ErpFilterIndex < 0 || ErpFilterIndex >= ErpFilter.Count)
                    ErpFilterIndex = 0;
            }
            else
            {
                ErpFilterIndex = -1;
            }
        }

        /// <summary>
        /// Because one member is skipped, EviSetupFilterIndex is a list position, not an enum
        /// value; it is clamped the same way as the other filters.
        /// </summary>
        protected void SetupEviSetup()
        {
            EviSetupFilter.Clear();
            foreach (MusselEviSetupOptions opt in Enum.GetValues(typeof(MusselEviSetupOptions)))
            {
                // SystemLess is never offered, so list positions do not match enum values after it.
                if(opt != MusselEviSetupOptions.SystemLess)
                    EviSetupFilter.Add(LanguageTranslator.GetTranslatedWord(Settings.Default.Language, Enum.GetName(typeof(MusselEviSetupOptions), opt)));

            }
            if (EviSetupFilter.Count > 0)
            {
                if (EviSetupFilterIndex < 0 || EviSetupFilterIndex >= EviSetupFilter.Count)
                    EviSetupFilterIndex = 0;
            }
            else
            {
                EviSetupFilterIndex = -1;
            }
        }

        /// <summary>
        /// Records the change and marks the state dirty; the actual refresh is left to UpdateStatus
        /// unless overrideTimer runs it immediately.
        /// </summary>
        public void StatusUpdated(bool overrideTimer = false)
        {
            _lastUiChange = DateTime.Now;
            _modelStateDirty = true;
            if (overrideTimer)
            {
                this.StatusUpdate();
            }
        }

        /// <summary>
        /// Meant to be polled. It runs the refresh only after 900 ms with no new change, so a burst
        /// of edits causes one refresh. For example, with a change at t = 0, a poll at 500 ms does
        /// nothing and a poll at 1000 ms refreshes.
        /// </summary>
        public void UpdateStatus()
        {
            if (_modelStateDirty)
            {
                var timeSinceChange = DateTime.Now.Subtract(_lastUiChange);
                var debounceTime = 900;
                if (timeSinceChange.TotalMilliseconds > debounceTime)
                {
                    this.StatusUpdate();
                }
            }
        }

        /// <summary>
        /// Skips the work while loading is in progress but still clears the dirty flag, so a change
        /// made during loading is not replayed later. A full conditions-and-families setup runs
        /// whenever _recalculateCond is set. Because it is set back to true at the end, a
        /// display-only refresh happens only when other code clears it before the next run.
        /// </summary>
        private void StatusUpdate()
        {          
            if (!_loadingInProgress)
            {              
                // A wait cursor is shown for the duration of the update and cleared afterwards.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                if (this.ShowSingleRefrigerant)
                {
                    this.SetSingleRefrigerantForUpdate();
                }
                if (this.ShowSinglePowerSupply)
                {
                    this.SetSinglePowerSupplyForUpdate();
                }                
                UpdateConditionsAndFamilies();
                if (_recalculateCond)
                {
                    SetupConditionsAndFamilies(setupFamilies: true);
                }
                else if (_refreshUIDisplay)
                {
                    SetupDisplay(null);
                    _refreshUIDisplay = false;
                }
                if (IsNewCoolLTBooster)
                {
                    UpdateComboBoxKeys();
                }
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
            _lastUiChange = DateTime.Now;
            _recalculateCond = true;
            _modelStateDirty = false;           
        }

        /// <summary>
        /// In single-refrigerant mode, the list is reduced to just the chosen refrigerant, marked
        /// selected, or emptied when none is chosen. The list must be an ObservableCollection of
        /// RefrigerantListItem.
        /// </summary>
        protected void SetSingleRefrigerantForUpdate()
        {
            var refrigerantList = (ObservableCollection<RefrigerantListItem>)this.RefrigerantList;
            refrigerantList.Clear();
            if (this.SingleRefrigerantSelection != null)
            {
                refrigerantList.Add(new RefrigerantListItem(this.SingleRefrigerantSelection, isSelected: true));
            }
        }

        /// <summary>
        /// Same reduction for power supplies: only the chosen supply remains, or the list is
        /// emptied when none is chosen.
        /// </summary>
        protected void SetSinglePowerSupplyForUpdate()
        {
            var powerSupplyList = (ObservableCollection<PowerSupplyListItem>)this.PowerSupplyList;
            powerSupplyList.Clear();
            if (this.SinglePowerSupplySelection != null)
            {
                powerSupplyList.Add(new PowerSupplyListItem(this.SinglePowerSupplySelection, isSelected: true));
            }
        }

        /// <summary>
        /// Chooses one of eight low-temperature presets from three tests: non-HLR condensing unit
        /// or not, CO2 or not, and AHRI region or not. Condensing units test the unit's base model
        /// for CO2, while other selections test the base model's refrigerant, so the matching
        /// selection object must be non-null.
        /// </summary>
        public void SetToLowTempPreset()
        {
            if (this.IsNonHlrCondensingUnit)
            {
                if (this.SelectedCondensingUnit.BaseModel.IsCo2Unit)
                {
                    if (this.RegionIsAhri)
                        this.SetToPreset(DefaultOperatingConditions.AriR744CuLowTemp);
                    else
                        this.SetToPreset(DefaultOperatingConditions.R744CuLowTemp);
                }
                else
                {
                    if (this.RegionIsAhri)
                        this.SetToPreset(DefaultOperatingConditions.AriCuLowTemp);
                    else
                        this.SetToPreset(DefaultOperatingConditions.CuLowTemp);
                }
            }
            else
            {
                if (this.SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
                {
                    if (this.RegionIsAhri)
                    {
                        this.SetToPreset(DefaultOperatingConditions.AriR744LowTemp);
                    }
                    else
                    {
                        this.SetToPreset(DefaultOperatingConditions.R744LowTemp);
                    }
                }
                else
                {
                    if (this.RegionIsAhri)
                    {
                        this.SetToPreset(DefaultOperatingConditions.AriLowTemp);
                    }
                    else
                    {
                        this.SetToPreset(DefaultOperatingConditions.EnLowTemp);
                    }
                }
            }
        }
    }
}
