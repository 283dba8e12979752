/*
 * Handles the main view model's user actions for operating-condition presets, stepping through the
 * selection list, autosave, building compressor packs and exporting CSV files. Each preset method
 * picks one DefaultOperatingConditions value from the selected unit's type, refrigerant and
 * RegionIsAhri, and hands it to SetToPreset. SetToPreset writes the preset through ProjectManager
 * and rebuilds conditions and families. The pack methods share CurrentPack with the
 * RequiredCapacity, MinimumCapacity, NumberOfCompressors and NumberOfModels fields. Adding or
 * removing a compressor marks the pack custom and goes through UpdatePackDisplay, which adjusts,
 * rebuilds, recalculates or clears the pack. SetToPreset does nothing while _loadingInProgress is
 * set, and the pack toggles set that flag around their selection swaps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using DevExpress.Mvvm;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        /// <summary>
        /// Chooses the medium-temperature preset in three levels. First it checks whether
        /// IsNonHlrCondensingUnit is set, which decides between the condensing unit and the base
        /// model. Then it checks for CO2, then RegionIsAhri. For example, a non-CO2 base model with
        /// RegionIsAhri false gets EnMediumTemp.
        /// </summary>
        public void SetToMediumTempPreset()
        {
            if (IsNonHlrCondensingUnit)
            {
                // The condensing unit branch reads SelectedCondensingUnit and tests IsCo2Unit on
                // its base model, whereas the other branch tests the refrigerant of
                // SelectedBaseModel.
                if (SelectedCondensingUnit.BaseModel.IsCo2Unit)
                {
                    if (RegionIsAhri)
                    {
                        SetToPreset(DefaultOperatingConditions.AriR744CuMediumTemp);
                    }
                    else
                    {
                        SetToPreset(DefaultOperatingConditions.R744CuMediumTemp);
                    }
                }
                else
                {
                    if (RegionIsAhri)
                    {
                        SetToPreset(DefaultOperatingConditions.AriCuMediumTemp);
                    }
                    else
                    {
                        SetToPreset(DefaultOperatingConditions.CuMediumTemp);
                    }
                }
            }
            else
            {
                // This path reads SelectedBaseModel without a null test, so it relies on a model
                // being selected.
                if (SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
                {
                    if (RegionIsAhri)
                    {
                        // A CO2 base model flagged IsTL or IsHeatReclaimTranscrit gets the plain
                        // R744 preset; every other CO2 model gets the Subcritical variant.
                        if ((SelectedBaseModel.BaseModel.IsTL) || (SelectedBaseModel.BaseModel.IsHeatReclaimTranscrit))
                        {
                            SetToPreset(DefaultOperatingConditions.AriR744MedTemp);
                        }
                        else
                        {
                            SetToPreset(DefaultOperatingConditions.AriR744MedTempSubcritical);
                        }
                    }
                    else
                    {
                        if ((SelectedBaseModel.BaseModel.IsTL) || (SelectedBaseModel.BaseModel.IsHeatReclaimTranscrit))
                        {
                            SetToPreset(DefaultOperatingConditions.R744MedTemp);
                        }
                        else
                        {
                            SetToPreset(DefaultOperatingConditions.R744MedTempSubcritical);
                        }
                    }
                }
                else
                {
                    if (RegionIsAhri)
                    {
                        SetToPreset(DefaultOperatingConditions.AriMediumTemp);
                    }
                    else
                    {
                        SetToPreset(DefaultOperatingConditions.EnMediumTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SetToMediumTempPreset case for case, choosing the high-temperature counterpart
        /// of each preset. When a unit type or region is added, both trees must change together or
        /// the two buttons will disagree.
        /// </summary>
        public void SetToHighTempPreset()
        {
            if (IsNonHlrCondensingUnit)
            {
                if (SelectedCondensingUnit.BaseModel.IsCo2Unit)
                {
                    if (RegionIsAhri)
                    {
                        SetToPreset(DefaultOperatingConditions.AriR744CuHighTemp);
                    }
                    else
                    {
                        SetToPreset(DefaultOperatingConditions.R744CuHighTemp);
                    }
                }
                else
                {
                    if (RegionIsAhri)
                    {
                        SetToPreset(DefaultOperatingConditions.AriCuHighTemp);
                    }
                    else
                    {
                        SetToPreset(DefaultOperatingConditions.CuHighTemp);
                    }
                }
            }
            else
            {
                if (SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
                {
                    if (RegionIsAhri)
                    {
                        if ((SelectedBaseModel.BaseModel.IsTL) || (SelectedBaseModel.BaseModel.IsHeatReclaimTranscrit))
                        {
                            SetToPreset(DefaultOperatingConditions.AriR744HighTemp);
                        }
                        else
                        {
                            SetToPreset(DefaultOperatingConditions.AriR744HighTempSubcritical);
                        }
                    }
                    else
                    {
                        if ((SelectedBaseModel.BaseModel.IsTL) || (SelectedBaseModel.BaseModel.IsHeatReclaimTranscrit))
                        {
                            SetToPreset(DefaultOperatingConditions.R744HighTemp);
                        }
                        else
                        {
                            SetToPreset(DefaultOperatingConditions.R744HighTempSubcritical);
                        }
                    }
                }
                else
                {
                    if (RegionIsAhri)
                    {
                        SetToPreset(DefaultOperatingConditions.AriHighTemp);
                    }
                    else
                    {
                        SetToPreset(DefaultOperatingConditions.EnHighTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the temperature presets, this method checks SelectedBaseModel for null. When no
        /// case fits, it clears IsAsercomPresetAvailable and applies nothing. The tests run in
        /// order: condensing-unit view, refrigeration family, air-con family, then CO2. So a CO2
        /// model in the refrigeration family gets AsercomRef, not an R744 preset.
        /// </summary>
        public void SetToAsercomPreset()
        {
            if (SelectedBaseModel != null)
            {        
                if (View == ProductGroup.CondensingUnits)
                {
                    SetToPreset(DefaultOperatingConditions.AsercomCU);
                }
                else if (((BaseModelViewModelBase)SelectedBaseModel).BaseModelFamilyType == CategoryType.Refrigeration)
                {
                    SetToPreset(DefaultOperatingConditions.AsercomRef);
                }
                else if (((BaseModelViewModelBase)SelectedBaseModel).BaseModelFamilyType == CategoryType.AirCon)
                {
                    SetToPreset(DefaultOperatingConditions.AsercomAirCon);
                }
                else if (SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
                {
                    // This uses the view model's IsTranscritical rather than the IsTL and
                    // IsHeatReclaimTranscrit flags that the temperature presets test.
                    if (IsTranscritical)
                    {
                        SetToPreset(DefaultOperatingConditions.AsercomR744Transcritical);
                    }
                    else
                    {
                        SetToPreset(DefaultOperatingConditions.AsercomR744Subcritical);
                    }
                }
                else
                { 
                    // The current conditions stay as they were; only the availability flag
                    // changes.
                    IsAsercomPresetAvailable = false;
                }
            }
            else
            {
                IsAsercomPresetAvailable = false;
            }
        }

        public void SetToObbemexComponentPreset()
        {
            SetToPreset(DefaultOperatingConditions.ObbemexComponent);
        }

        /// <summary>
        /// Applies a preset only when no load is in progress. This keeps a preset from firing while
        /// TogglePackSelection or ToggleAnnualRunningCost are swapping selections.
        /// </summary>
        protected void SetToPreset(DefaultOperatingConditions preset)
        {
            if (!_loadingInProgress)
            {
                // UpdateConditionsAndFamilies runs before the preset is written, and
                // SetupConditionsAndFamilies(false) runs at the end to rebuild from the newly
                // stored conditions.
                UpdateConditionsAndFamilies();
                ProjectManager.SetOpCondsToPreset(preset, UserDetails.UserId, UserDetails.Units); 

                // A preset can replace every condition at once, so each field is flagged as
                // updated and the table is marked for recalculation.
                CondIsUpdated = true;
                EvapIsUpdated = true;
                SuctionIsUpdated = true;
                SubcoolingOrLiqTempIsUpdated = true;
                TableNeedsReCalc = true;
                ClearCustomControlStyling();
                SetupConditionsAndFamilies(false);
            }
        }

        /// <summary>
        /// Moves the selection by amount rows and wraps around at both ends. With 5 rows, index 1
        /// plus -3 gives -2, which the first loop raises to 3. Index 4 plus 2 gives 6, which the
        /// second loop lowers to 1. The loops also handle amounts larger than the row count. The
        /// method does nothing when no row is selected or there are fewer than two rows.
        /// </summary>
        public void ChangeSelectedBaseModelByAmount(int amount)
        {
            if ((SelectedBaseModel != null)&&(SelectionListRows.Count>1))
            {
                int currentIndex = SelectionListRows.IndexOf(SelectedBaseModel);
                currentIndex = currentIndex + amount;
                while (currentIndex < 0)
                {
                    currentIndex = SelectionListRows.Count + currentIndex;
                }
                while (currentIndex > SelectionListRows.Count - 1)
                {
                    currentIndex = currentIndex - SelectionListRows.Count;
                }
                SelectedBaseModel = SelectionListRows[currentIndex];
            }
        }



        public void AutoSave()
        {
            // The path joins the application-data folder, the AutoSavePath setting and a fixed
            // file name by plain concatenation. The setting must therefore carry its own
            // separators, and LoadFromAutoSave must build exactly the same string.
            var autoSavePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AutoSavePath") + "autosave.sd8";
            try
            {
                ProjectFileStoreManager.SaveProject(UserDetails.UserId, autoSavePath);
            }
            catch (Exception e)
            {
                // The autosave runs in the background; a failure is logged and the next one tries again.
                e.ToDebugLog();
            }
        }

        /// <summary>
        /// Returns false when no autosave file exists, or when a load fails and the user answers
        /// Yes. Returns true after a successful load, or after a failed load answered with No.
        /// </summary>
        public Boolean LoadFromAutoSave(Guid userId)
        {            
            var autoSavePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AutoSavePath")+"autosave.sd8";

            if (File.Exists(autoSavePath))
                {
                    try
                    {
                        ProjectFileStoreManager.LoadProject(userId, autoSavePath);
                    }
                    catch (Exception)
                    {
                        // The caller sees false for Yes and true for No, so the translated
                        // question's wording must match that meaning.
                        if (
                            MessageBox.Show(TranslateText("[key.LoadAutoSaveError_Message]"),
                                TranslateText("[key.LoadAutoSaveError_Title]"),
                                MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                            MessageBoxResult.Yes)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    // A successfully loaded autosave gets a new project id and an empty
                    // CurrentFileSaveLocation, so the restored project is tied to no file on disk.
                    ProjectManager.GenerateNewProjectIdForCurrentProject(userId);
                    CurrentFileSaveLocation = string.Empty;
                    return true;
                }
            return false;
        }


        /// <summary>
        /// ShowPack is read before it flips. When pack mode is off, the current multi-selections
        /// are stored and single selections are derived from them. When pack mode is on, the stored
        /// multi-selections are restored. The flag flips only after _loadingInProgress is cleared,
        /// and then the titles and status are refreshed.
        /// </summary>
        public void TogglePackSelection()
        {
            _loadingInProgress = true;
            if (!ShowPack)
            {
                SwitchToSingleRefrigerants();
                SwitchToSinglePowerSupplies();  
            }
            else
            {
                SwitchToMultipleRefrigerants();
                SwitchToMultiplePowerSupplies(); 
            }
            _loadingInProgress = false;
            ShowPack = !ShowPack;
            SetupPanelTitles();
            StatusUpdated(false);
        }

        /// <summary>
        /// Saves SelectedBaseModel in _nonPackSeelctedModel and the indexes of the ticked
        /// refrigerants in _multipleRefrigerantSelection. It then sets SingleRefrigerantSelection
        /// to the pack refrigerant whose Index matches the selected model's refrigerant. If nothing
        /// matches or no model is selected, SingleRefrigerantSelection keeps its earlier value.
        /// </summary>
        protected void SwitchToSingleRefrigerants()
        {
            _nonPackSeelctedModel = SelectedBaseModel;
            // The list is cleared first so that indexes stored by an earlier switch do not survive
            // into this one.
            _multipleRefrigerantSelection.Clear();
            foreach (var refrigerant in RefrigerantList)
            {
                if (refrigerant.IsSelected)
                {
                    _multipleRefrigerantSelection.Add(refrigerant.RefrigerantIndex);
                }
            }
            foreach (var refrigerant in PackRefrigerants)
            {
                if (SelectedBaseModel != null && refrigerant.Index == SelectedBaseModel.BaseModel.Refrigerant.Index)
                {
                    SingleRefrigerantSelection = refrigerant;
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the saved model, then ticks exactly the refrigerants whose index was stored and
        /// unticks all the others.
        /// </summary>
        protected void SwitchToMultipleRefrigerants()
        {
            SelectedBaseModel = _nonPackSeelctedModel;

            foreach (RefrigerantListItem refrigerant in RefrigerantList)
            {
                refrigerant.IsSelected = _multipleRefrigerantSelection.Contains(refrigerant.RefrigerantIndex);
            }
        }

        /// <summary>
        /// Follows the same pattern as SwitchToSingleRefrigerants for power supplies. It stores
        /// _nonPackSeelctedModel again, but TogglePackSelection calls both methods back to back, so
        /// the value is the same.
        /// </summary>
        protected void SwitchToSinglePowerSupplies()
        {
            _nonPackSeelctedModel = SelectedBaseModel;
            _multiplePowerSupplySelection.Clear();
            foreach (var power in PowerSupplyList)
            {
                if (power.IsSelected)
                {
                    _multiplePowerSupplySelection.Add(power.PowerSupplyIndex);
                }
            }
            // Matches on the selected model's PowerSupplyIndex; without a match,
            // SinglePowerSupplySelection keeps its earlier value.
            foreach (var power in PackPowerSupplies)
            {
                if (SelectedBaseModel != null && power.Index == SelectedBaseModel.BaseModel.PowerSupplyIndex)
                {
                    SinglePowerSupplySelection = power;
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the saved model and the ticked state of each power supply from
        /// _multiplePowerSupplySelection.
        /// </summary>
        protected void SwitchToMultiplePowerSupplies()
        {
            SelectedBaseModel = _nonPackSeelctedModel;

            foreach (PowerSupplyListItem power in PowerSupplyList)
            {
                power.IsSelected = _multiplePowerSupplySelection.Contains(power.PowerSupplyIndex);
            }
        }

        /// <summary>
        /// When pack mode is on, only the refrigerant multi-selection is restored, under the
        /// loading flag; ShowPack and the power supplies are left alone here. If
        /// ShowPackAnnualRunningCost was set, it is cleared and ShowPack is turned on in place of
        /// the status refresh.
        /// </summary>
        public void ToggleAnnualRunningCost()
        {
            if (ShowPack)
            {
                _loadingInProgress = true;
                SwitchToMultipleRefrigerants();
                _loadingInProgress = false;
            }
            ShowAnnualRunningCost = !ShowAnnualRunningCost; 
            SetupPanelTitles();
            if (ShowPackAnnualRunningCost)
            {
                ShowPackAnnualRunningCost = false;
                ShowPack = true;
            }
            else
            {
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Zeroes the four pack inputs and sets both maximums to 5000, then calls ClearPackResults.
        /// That call overwrites RequiredCapacityMax with the unit-converted limit, so only the 5000
        /// in MinimumCapacityMax lasts.
        /// </summary>
        protected void SetupPack()
        {
            RequiredCapacity = 0M;
            MinimumCapacity = 0M;
            NumberOfCompressors = 0M;
            NumberOfModels = 0M;

            RequiredCapacityMax = 5000M;
            MinimumCapacityMax = 5000M;
            ClearPackResults();
        }

        /// <summary>
        /// Replaces CurrentPack with a pack built from all-zero sizing inputs and then picks one
        /// message. A selection list mixing variable and fixed speed, or scroll and semis, gets one
        /// warning. A list with variable speed only gets a different warning. Any other list gets
        /// the no-results message. Both messages are cleared first, so at most one is non-empty
        /// afterwards.
        /// </summary>
        public void ClearPackResults()
        {
            CurrentPack = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId,0,0,0,0);
            RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
            MinimumCapacityMax = 5000M;
            NoPackResultsMessage = string.Empty;
            PackSelectionListWarningMessage = string.Empty;
            if (CurrentPack.SelectionListContainsVarSpeedAndFixedSpeed || CurrentPack.SelectionListContainsScrollAndSemis)
            {
                PackSelectionListWarningMessage =
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language,
                        "PackSelectionListSuggestModeDisabledWarning");
            }
            else if (CurrentPack.SelectionListContainsVarSpeedOnly)
            {
                PackSelectionListWarningMessage =
                    LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language,
                        "PackSelectionListNoStandardModelWarning");
            }
            else
            {
                NoPackResultsMessage = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "NoPackResultsMessage");
            }
            // These notifications make the bound pack panels re-read their visibility and enable
            // state from the new CurrentPack.
            RaisePropertyChanged("PackResultsVisible");
            RaisePropertyChanged("PackSelectionResultsVisible");
            RaisePropertyChanged("IsPackSelectionValidForARC");
            RaisePropertyChanged("IsPackSelectionListValidForSuggestMode");
            RaisePropertyChanged("EnablePackRequirement");
        }

        /// <summary>
        /// Checks all four inputs and collects the translation key of each invalid one before
        /// asking for a pack. RequiredCapacity must be above 0 and at most RequiredCapacityMax.
        /// MinimumCapacity must be from 0 to MinimumCapacityMax and not above RequiredCapacity.
        /// NumberOfCompressors must be 1 to 99. NumberOfModels must be 1 to 3 and not above
        /// NumberOfCompressors. For example, 3 models with 2 compressors fails only the models
        /// check.
        /// </summary>
        public void CalculatePack()
        {
            bool packParamsAreValid = true;
            List<string> invalidPackFields = new List<string>();

            if (RequiredCapacity <= 0M || RequiredCapacity > RequiredCapacityMax)
            {
                packParamsAreValid = false;
                invalidPackFields.Add("[key.RequiredCapacity]");
            }
            if (MinimumCapacity < 0 || MinimumCapacity > MinimumCapacityMax || MinimumCapacity > RequiredCapacity)
            {
                packParamsAreValid = false;
                invalidPackFields.Add("[key.MinimumCapacity]");
            }
            if (NumberOfCompressors < 1 || NumberOfCompressors > 99)
            {
                packParamsAreValid = false;
                invalidPackFields.Add("[key.NumberOfCompressors]");
            }
            if (NumberOfModels < 1 || NumberOfModels > 3 || NumberOfModels > NumberOfCompressors)
            {
                packParamsAreValid = false;
                invalidPackFields.Add("[key.NumberOfModels]");
            }

            if (packParamsAreValid)
            {
                // The int casts truncate, so a NumberOfCompressors of 2.7 passes validation and
                // reaches the factory as 2.
                CurrentPack = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId, (double)RequiredCapacity, (double)MinimumCapacity, 
                    (int)NumberOfCompressors,(int)NumberOfModels);
                RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
                // MinimumCapacityMax is taken from the pack just returned, so the next validation
                // checks against this result's limit.
                MinimumCapacityMax = CurrentPack.MinimumCapacityMax;
                PackResultsTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "SuggestedPackage");
                RaisePropertyChanged("PackSelectionResultsVisible");
                RaisePropertyChanged("PackResultsVisible");
                RaisePropertyChanged("IsPackSelectionValidForARC");
                RaisePropertyChanged("IsPackSelectionListValidForSuggestMode");
                RaisePropertyChanged("EnablePackRequirement");
                RaisePropertyChanged("ShowTables");
                RaisePropertyChanged("ShowOverviewHeaders");
                RaisePropertyChanged("ShowRequirement");
                RaisePropertyChanged("ShowRequirementOptions");
                RaisePropertyChanged("ResultsAreVisible");
                RaisePropertyChanged("DataSheetAvailable");
                RaisePropertyChanged("TableExportAvailable");
                // An empty suggestion still replaces CurrentPack; only the message tells the user
                // that nothing fitted.
                if (CurrentPack.ModelsInPack.Count == 0)
                {                   
                    NoPackResultsMessage = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "NoPackSuggestion");
                }
            }
            else
            {
                // On invalid input an empty pack replaces the previous result, so no stale result
                // is shown next to the error.
                CurrentPack = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId, 0, 0, 0, 0);
                RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
                MinimumCapacityMax = CurrentPack.MinimumCapacityMax;
                RaisePropertyChanged("PackSelectionResultsVisible");
                // Every invalid path adds a key, so the separator always appears. The text reads
                // like "InvalidParameters : [key.RequiredCapacity],[key.NumberOfModels]", with the
                // whole key list passed through GetTranslatedText.
                NoPackResultsMessage = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "InvalidParameters")+
                    (invalidPackFields.Count > 0? " : " : "")+
                    LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, String.Join(",", invalidPackFields));
                RaisePropertyChanged("PackResultsVisible");
                RaisePropertyChanged("IsPackSelectionValidForARC");
                RaisePropertyChanged("IsPackSelectionListValidForSuggestMode");
                RaisePropertyChanged("EnablePackRequirement");
            }
        }

        /// <summary>
        /// Passes the current pack and RequiredCapacity to the factory, takes the returned pack and
        /// its minimum-capacity limit, and titles the results as a custom package.
        /// </summary>
        public void AdjustCustomPack()
        {
            CurrentPack = ViewModelFactory.AdjustPackForCurrentProject(UserDetails.UserId, 
                CurrentPack, (double)RequiredCapacity);
            RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
            MinimumCapacityMax = CurrentPack.MinimumCapacityMax;
            PackResultsTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomPackage");
        }

        /// <summary>
        /// Chooses how to refresh CurrentPack, then sets the column titles and notifies the
        /// bindings. A pack that already has compressors is either a custom pack, handled below, or
        /// a suggested pack, which CalculatePack recomputes from the current inputs.
        /// </summary>
        protected void UpdatePackDisplay()
        {
            if (CurrentPack != null && CurrentPack.TotalNumberOfCompressors > 0)
            {
                if (CurrentPack.IsCustomPack)
                {
                    // A custom pack is adjusted when RequiredCapacity is set and the list mixes
                    // speed types, mixes digital and non-digital, or is variable speed only with
                    // LTorMTNewCool variable speed. It is also adjusted at zero capacity when a
                    // digital model is in the list and the pack holds models. Otherwise it is
                    // rebuilt by RefreshCustomPack.
                    if (RequiredCapacity > 0M && (CurrentPack.SelectionListContainsVarSpeedAndFixedSpeed ||
                                                  CurrentPack.SelectionListContainsDigitalAndNonDigital ||
                                                  ((CurrentPack.SelectionListContainsVarSpeedOnly) &&
                                                   (CurrentPack.SelectionListContainsLTorMTNewCoolVarSpeed))))
                    {
                        AdjustCustomPack();
                    }
                    else if (RequiredCapacity == 0M && CurrentPack.SelectionListContainsDigital
                             && CurrentPack.ModelsInPack.Count > 0)
                    {
                        AdjustCustomPack();
                    }
                    else
                    {
                        RefreshCustomPack();
                    }                    
                } 
                else
                {
                    CalculatePack();
                }
            } 
            else
            {
                // With no compressors chosen, a pack whose list has models but is not valid for
                // suggest mode goes through the same capacity test. Every other pack is cleared.
                if (CurrentPack != null && CurrentPack.Models.Count > 0 && !IsPackSelectionListValidForSuggestMode)
                {
                    if (RequiredCapacity > 0M && (CurrentPack.SelectionListContainsVarSpeedAndFixedSpeed ||
                                                  CurrentPack.SelectionListContainsDigitalAndNonDigital ||
                                                  ((CurrentPack.SelectionListContainsVarSpeedOnly) &&
                                                   (CurrentPack.SelectionListContainsLTorMTNewCoolVarSpeed))))
                    {
                        AdjustCustomPack();
                    }
                    else
                    {
                        RefreshCustomPack();
                    }
                } 
                else
                {
                    ClearPackResults();
                }
            }


            // Each branch above replaces CurrentPack before this point, so the titles follow the
            // new pack. DisplaySpeedType picks rpm or frequency headings for the selection table.
            if (CurrentPack.DisplaySpeedType == SpeedType.SpeedTypeRpm)
            {
                PackSelectionSpeedOrLoadColumnTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CompressorSpeed") + ", 1/min";
                PackSelectionSpeedRangeColumnTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechDataValidCompressorSpeedRange");
            } 
            else
            {
                PackSelectionSpeedOrLoadColumnTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DriveFrequency") + ", Hz";
                PackSelectionSpeedRangeColumnTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "TechDataValidDriveFrequencyRange");
            }
            // The results heading is tested in order: synchronous, asynchronous, then digital. If
            // none applies, PackResultsSpeedOrLoadColumnTitle keeps its earlier value.
            if (CurrentPack.ContainsSynchronousVariableSpeed)
            {
                PackResultsSpeedOrLoadColumnTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CompressorSpeed") + ", 1/min";
            }
            else if (CurrentPack.ContainsAsynchronousVariableSpeed)
            {
                PackResultsSpeedOrLoadColumnTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DriveFrequency") + ", Hz";
            }
            else if (CurrentPack.ContainsDigital)
            {
                PackResultsSpeedOrLoadColumnTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "PercentLoaded") + ", %";
            }

            // Any branch above may have changed the pack's contents, so every dependent
            // visibility, availability and title property is raised.
            RaisePropertyChanged("PackSelectionResultsVisible");
            RaisePropertyChanged("PackResultsVisible");
            RaisePropertyChanged("PackResultsSpeedOrLoadColumnTitle");
            RaisePropertyChanged("PackSelectionSpeedOrLoadColumnTitle");
            RaisePropertyChanged("ResultsAreVisible");
            RaisePropertyChanged("IsPackSelectionValidForARC");
            RaisePropertyChanged("IsPackSelectionListValidForSuggestMode");
            RaisePropertyChanged("EnablePackRequirement");
            RaisePropertyChanged("ShowTables");
            RaisePropertyChanged("ShowOverviewHeaders");
            RaisePropertyChanged("ShowRequirement");
            RaisePropertyChanged("ShowRequirementOptions");
            RaisePropertyChanged("DataSheetAvailable");
            RaisePropertyChanged("TableExportAvailable");
            RaisePropertyChanged("SoundDataIsAvailable");
            RaisePropertyChanged("PolynomialsExportAvailable");
            RaisePropertyChanged("CoefficientExportAvailable");
            RaisePropertyChanged("PolynomialsMenuAvailable");
        }

        /// <summary>
        /// Starts from a fresh pack built with zero inputs and marks it custom and valid. It then
        /// copies NumberInPack from each old model with a count above zero onto the new model with
        /// the same Index. An old model with no match in the new list is dropped.
        /// </summary>
        protected void RefreshCustomPack()
        {
            var packViewModel = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId, 0, 0, 0, 0);
            packViewModel.IsCustomPack = true;
            packViewModel.IsValidPack = true;
            foreach (var baseModel in CurrentPack.Models)
            {
                if (baseModel.NumberInPack > 0)
                {
                    foreach (var targetModel in packViewModel.Models)
                    {
                        if (baseModel.Index == targetModel.Index)
                        {
                            targetModel.NumberInPack = baseModel.NumberInPack;
                            break;
                        }
                    }                  
                }
            }
            // CurrentPack is replaced only after the counts are copied, because the loop above
            // still reads the old pack's models.
            CurrentPack = packViewModel;
            RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
            MinimumCapacityMax = CurrentPack.MinimumCapacityMax;
            PackResultsTitle = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomPackage");
        }

        /// <summary>
        /// The count goes up only while the pack total is below 99, the same ceiling that
        /// CalculatePack enforces. At 99 the call still marks the pack custom and refreshes it.
        /// </summary>
        public void AddPackCompressor(PackCompressorViewModel modelToAdd)
        {
            if (CurrentPack.TotalNumberOfCompressors<99)
            {
                modelToAdd.NumberInPack++;
            }
            CurrentPack.IsCustomPack = true;
            UpdatePackDisplay();
        }

        /// <summary>
        /// Maps each error code to one translated message box under a shared title.
        /// ExcessiveVariableSpeedModel and ExcessiveDigitalModel share one message, and any code
        /// not listed shows nothing.
        /// </summary>
        public void ShowPackSelectionListError(PackViewModel.SelectionErrorMessage errorCode)
        {                                              
            if (errorCode ==  PackViewModel.SelectionErrorMessage.StandardModelUnavailable)
            {
                MessageBox.Show(TranslateText("[key.PackSelectionNoStandardModelError]"),TranslateText("[key.PackSelectionErrorTitle]"),MessageBoxButton.OK);
            }
            else if (errorCode == PackViewModel.SelectionErrorMessage.ExcessiveVariableSpeedModel ||
                errorCode == PackViewModel.SelectionErrorMessage.ExcessiveDigitalModel)
            {
                MessageBox.Show(TranslateText("[key.PackSelectionSingleNonStandardModelAllowedError]"), TranslateText("[key.PackSelectionErrorTitle]"), MessageBoxButton.OK);                                   
            }            
            else if (errorCode == PackViewModel.SelectionErrorMessage.NoCapacityAvailable)
            {
                MessageBox.Show(TranslateText("[key.PackSelectionModelNoCapacityError]"), TranslateText("[key.PackSelectionErrorTitle]"), MessageBoxButton.OK);
            }
            else if (errorCode == PackViewModel.SelectionErrorMessage.MixedScrollAndSemis)
            {
                MessageBox.Show(TranslateText("[key.PackSelectionMixedFamilyTypeNotAllowedError]"), TranslateText("[key.PackSelectionErrorTitle]"), MessageBoxButton.OK);
            }
            else if (errorCode == PackViewModel.SelectionErrorMessage.MixedVariableSpeedAndDigital)
            {
                MessageBox.Show(TranslateText("[key.PackSelectionMixedNonStdTypeNotAllowedError]"), TranslateText("[key.PackSelectionErrorTitle]"), MessageBoxButton.OK);
            }
            else if (errorCode == PackViewModel.SelectionErrorMessage.MixedNewCoolLTandMT)
            {
                MessageBox.Show(TranslateText("[key.PackSelectionMixedNewCoolTypeNotAllowedError]"), TranslateText("[key.PackSelectionErrorTitle]"), MessageBoxButton.OK);
            }                        
        }

        /// <summary>
        /// The count never drops below zero. Even at zero, the pack is marked custom and refreshed,
        /// as with adding.
        /// </summary>
        public void RemovePackCompressor(PackCompressorViewModel modelToAdd)
        {
            if (modelToAdd.NumberInPack > 0)
            {
                modelToAdd.NumberInPack--;
            }
            CurrentPack.IsCustomPack = true;
            UpdatePackDisplay();
        }

        /// <summary>
        /// Returns the column view model from the factory, passing the value 10 as given.
        /// </summary>
        public SelectionListColumnsViewModel GetSelectionListColumns()
        {
            var columnsVm = ViewModelFactory.GetSelectionListColumnsForCurrentProject(UserDetails.UserId, 10);
            return columnsVm;
        }

        
        /// <summary>
        /// Stores the column layout string, then rebuilds so that the selection list picks up the
        /// new columns.
        /// </summary>
        public void SetSelectionListColumns(String columnData)
        {
            ProjectManager.SetSelectionListColumns(UserDetails.UserId, columnData);
            SetupConditionsAndFamilies(false);
        }

        /// <summary>
        /// Acts only in the components view, resetting the columns to the factory's default for
        /// components.
        /// </summary>
        public void ResetObbemexSelectedColumns()
        {
            if (View == ProductGroup.Components)
            {
                ProjectManager.ResetObbemexSelectedColumns(UserDetails.UserId,ViewModelFactory.GetDefaultSelectionListColumnForComponent(UserDetails.UserId));
                SetupConditionsAndFamilies(false);
            }          
        }

        /// <summary>
        /// Builds the polynomial CSV in the project's CSV format, translates it, writes it as UTF-8
        /// and opens it. An empty table set stops with a message before any file is touched. An
        /// unofficial model gets the preliminary-data disclaimer. Otherwise a restricted model gets
        /// a key built from RestrictionType, so type 2 gives "[key.Restriction2_popup]". Any other
        /// model gets no disclaimer.
        /// </summary>
        public void ExportPolynomials(String exportPath,Boolean isAhri, Boolean isCustom)
        {
            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            ISpreadsheetGenerator gen = new SpreadsheetGenerator(Properties.Settings.Default.Language, conditions.CSVFormat);
            var polynomialsViewModel = ViewModelFactory.GetPolynomialsForCurrentProject(UserDetails.UserId, isAhri, isCustom);
            if (polynomialsViewModel.IsTablesEmpty)
            {
                MessageBox.Show(TranslateText("[key.LimitedPointsError_Message]"), TranslateText("[key.LimitedPointsError_Title]"), MessageBoxButton.OK);
                return;
            }
            // SelectedBaseModel is read without a null test, so a model must be selected before
            // exporting.
            var isPreliminary = !SelectedBaseModel.IsOfficialModel;
            var disclaimerCode = string.Empty;
            if (isPreliminary)
            {
                disclaimerCode = "[key.PrelimAndUnofficialData_popup]";
            }
            else if (SelectedBaseModel.HasRestriction)
            {
                disclaimerCode = string.Format("[key.Restriction{0}_popup]", (int)SelectedBaseModel.RestrictionType);
            }

            String polysString = gen.GeneratePolynomialsCsv(polynomialsViewModel,
                SelectedBaseModel.BaseModel.Refrigerant.IsGlide, 
                disclaimerCode, 
                VersionManager.GetDatabaseRevisionVersion(), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            // The whole generated text goes through the translator, so key placeholders such as
            // the disclaimer code are translated along with everything else.
            polysString = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, polysString);
            try
            {
                // The writer overwrites any existing file. If writing or opening fails, the
                // exception is logged and its message shown, and nothing is returned to the
                // caller.
                StreamWriter csvWriter = new StreamWriter(exportPath, false, System.Text.Encoding.GetEncoding("UTF-8"));
                csvWriter.WriteLine(polysString);
                csvWriter.Close();
                csvWriter.Dispose();
                if (File.Exists(exportPath))
                {
                    // Process.Start with a file path opens the file in the program associated with
                    // its extension.
                    System.Diagnostics.Process.Start(exportPath);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Follows the same flow as ExportPolynomials, but with no empty-table check and no
        /// restriction disclaimer. The temperature reference is the dew point when
        /// IsCoefficientsAreInDew is set and the midpoint otherwise.
        /// </summary>
        public void ExportCoefficients(String exportPath)
        {
            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            SpreadsheetGenerator gen = new SpreadsheetGenerator(Properties.Settings.Default.Language, conditions.CSVFormat);
            var polynomialsViewModel = ViewModelFactory.GetCoefficientsForCurrentProject(UserDetails.UserId);
            var isPreliminary = !SelectedBaseModel.IsOfficialModel;
            var disclaimerCode = string.Empty;
            if (isPreliminary)
            {
                disclaimerCode = "[key.PrelimAndUnofficialData_popup]";
            }

            // The generator is cast to ISpreadsheetGenerator to reach GenerateCoefficientCsv
            // through the interface.
            String polysString = ((ISpreadsheetGenerator)gen).GenerateCoefficientCsv(polynomialsViewModel,
                SelectedBaseModel.BaseModel.Refrigerant.IsGlide,
                polynomialsViewModel.IsCoefficientsAreInDew?TemperatureRef.DewPoint:TemperatureRef.MidPoint,
                disclaimerCode, 
                VersionManager.GetDatabaseRevisionVersion(), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            polysString = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, polysString);
            try
            {
                StreamWriter csvWriter = new StreamWriter(exportPath, false, System.Text.Encoding.GetEncoding("UTF-8"));
                csvWriter.WriteLine(polysString);
                csvWriter.Close();
                csvWriter.Dispose();
                if (File.Exists(exportPath))
                {
                    System.Diagnostics.Process.Start(exportPath);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fetches the project's default export parameters and builds tables for just those before
        /// the shared export.
        /// </summary>
        public void ExportDefaultTables(String fileName)
        {
            var exportParams = ViewModelFactory.GetDefaultExportParamsForCurrentProject(UserDetails.UserId);
            var tables = ViewModelFactory.GetTablesForCurrentProject(UserDetails.UserId, exportParams);
            ExportTables(fileName, tables);
        }

        /// <summary>
        /// Uses the factory overload without export parameters, then shares the CSV writing in
        /// ExportTables.
        /// </summary>
        public void ExportAllTables(String fileName)
        {
            var tables = ViewModelFactory.GetTablesForCurrentProject(UserDetails.UserId);
            ExportTables(fileName, tables);
        }

        protected void ExportTables(String exportPath, TablesViewModel tables)
        {
            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            ISpreadsheetGenerator gen = new SpreadsheetGenerator(Properties.Settings.Default.Language, conditions.CSVFormat);
            // The report header model comes from the conditions' BaseModelIndex, using 0 when it
            // is null, together with the conditions' view.
            var modelsVm = ViewModelFactory.GetBaseModel(conditions.BaseModelIndex.GetValueOrDefault(), conditions.View);
            String tablesString = gen.GenerateTablesReportCsv(tables, conditions, modelsVm,
                VersionManager.GetDatabaseRevisionVersion(), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            // As with the other exports, the generated report is translated as a whole before
            // writing, and failures are logged and shown.
            tablesString = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, tablesString);
            try
            {
                StreamWriter csvWriter = new StreamWriter(exportPath, false, System.Text.Encoding.GetEncoding("UTF-8"));
                csvWriter.WriteLine(tablesString);
                csvWriter.Close();
                csvWriter.Dispose();
                if (File.Exists(exportPath))
                {
                    System.Diagnostics.Process.Start(exportPath);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }
        }
     
        public void ExportSelectionListWithDefaultColumns(String fileName)
        {
            // Passes 0 and false to the factory for the list with default columns.
            var selectionVm = ViewModelFactory.GetSelectionListForCurrentProject(UserDetails.UserId, 0, false);
            ExportSelectionList(fileName, selectionVm);
        }

        /// <summary>
        /// In the components view this export uses the same default-column list as
        /// ExportSelectionListWithDefaultColumns. Other views ask the factory for every column.
        /// </summary>
        public void ExportSelectionListWithAllColumns(String fileName)
        {
            if (IsComponentView)
            {                
                var selectionVm = ViewModelFactory.GetSelectionListForCurrentProject(UserDetails.UserId, 0, false);
                ExportSelectionList(fileName, selectionVm);
            }
            else
            {
                var selectionVm = ViewModelFactory.GetSelectionListForCurrentProjectWithAllColumns(UserDetails.UserId, 0);
                ExportSelectionList(fileName, selectionVm);
            }
        }

    }
}
