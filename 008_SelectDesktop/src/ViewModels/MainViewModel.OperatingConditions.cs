using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.Properties;

namespace SelectDesktop.ViewModels
{
    /// <summary>
    /// Handles the MainWindow view.
    /// </summary>
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        /// <summary>
        /// This is the view within the program, e.g. refrigeration, compen. The value
        /// set here influences how the inputs and families are set up.
        /// </summary>
        public ProductGroup View
        {
            get { return _view; }
            set
            {
                // Read the refrigerant index before SetProperty switches the view, so
                // CheckSelectedRefChanged can compare the old base model's refrigerant with the
                // one set up for the new view. -1 stands for "no base model" and never equals a
                // real index.
                int prevRef = SelectedBaseModel?.BaseModel?.Refrigerant?.Index ?? -1;
                // Captured before SetProperty, because afterwards _view already holds the new
                // value and the comparison would always report "same view".
                bool isDifferentView = !_view.Equals(value);
                SetProperty(ref _view, value);

                // Many panels and menus derive their visibility from View, so every dependent
                // property is raised here; a property left out of this list keeps showing its
                // state for the previous view.
                RaisePropertyChanged("IsComponentView");
                RaisePropertyChanged("IsCondensingUnitView");
                RaisePropertyChanged("IsCompressorView");
                RaisePropertyChanged("IsCompressorViewOrHlr");
                RaisePropertyChanged("CompressorIsSelected");
                RaisePropertyChanged("DefaultTableExportParamNames");
                RaisePropertyChanged("DefaultSelectionListExportParamNames");
                RaisePropertyChanged(nameof(FamiliesTabSelectedIndex));
                RaisePropertyChanged("Display");
                RaisePropertyChanged(nameof(ShowSystemDiagram));
                RaisePropertyChanged(nameof(ShowComponentSystemDiagram));
                RaisePropertyChanged(nameof(SelectedBaseModel));
                RaisePropertyChanged(nameof(ShowRequirement));
                RaisePropertyChanged(nameof(ShowRequirementOptions));
                RaisePropertyChanged(nameof(ResultsAreVisible));
                RaisePropertyChanged(nameof(DataSheetAvailable));
                RaisePropertyChanged(nameof(TableExportAvailable));
                RaisePropertyChanged(nameof(MultipleModelsAreSelected));
                RaisePropertyChanged(nameof(SoundDataIsAvailable));
                RaisePropertyChanged(nameof(PolynomialsExportAvailable));
                RaisePropertyChanged(nameof(CoefficientExportAvailable));
                RaisePropertyChanged(nameof(PolynomialsMenuAvailable));
                RaisePropertyChanged("ARCVisible");
                RaisePropertyChanged(nameof(CustomTablesEnabled));
                RaisePropertyChanged(nameof(CustomFamiliesEnabled));
                RaisePropertyChanged(nameof(CustomUnitsEditorAvailable));
                RaisePropertyChanged(nameof(ShowVoltageAndPhaseColumn));
                RaisePropertyChanged(nameof(ObbemexPresetAvailable));
                RaisePropertyChanged(nameof(ShowAdvanceSearch));
                RaisePropertyChanged(nameof(SpeedRequirementLabel));
                RaisePropertyChanged(nameof(ShowDataFrameTool));
                RaisePropertyChanged(nameof(IsDisplayCondTempBubbleAndDew));
                RaisePropertyChanged(nameof(IsCo2InjectionPWM));
                RaisePropertyChanged(nameof(CondSelectedIndex));
                RaisePropertyChanged(nameof(ShowFixSpeedCompOption));
                RaisePropertyChanged(nameof(ShowCycleOption));
                RaisePropertyChanged(nameof(ShowFixSpeedStatus));
                RaisePropertyChanged(nameof(ShowPreferences));
                // While a project is loading, the stored values are restored as they are; skipping
                // this block keeps a load from saving the view back, resetting the sort column or
                // flagging the conditions as changed.
                if (!_loadingInProgress)
                {
                    if (isDifferentView)
                    {
                        // The sort column of one view's selection list has no meaning in another
                        // view, so the sort is cleared (-1) only on a real change of view.
                        SelectionListSortColumn = -1;
                    }
                    // The view is stored with the current project before the conditions and
                    // families are rebuilt, so SetupConditionsAndFamilies reads the settings of
                    // the new view.
                    ProjectManager.SetCurrentProjectView(UserDetails.UserId, value);
                    TableNeedsReCalc = true;
                    // Must run after the view has been stored, so the conditions settings fetched
                    // inside CheckSelectedRefChanged belong to the new view.
                    CheckSelectedRefChanged(prevRef);
                    SetupConditionsAndFamilies(true);
                }

                //Annual cost panels bindings update only if the current view changed but not by IAC
                if (isDifferentView && ShowAnnualRunningCost)
                {
                    SetupPanelTitles();
                }
                // Raised last, after the conditions and panel titles have been set up, so handlers
                // see the finished state of the new view.
                if (ViewChanged != null)
                {
                    ViewChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Check if the SelectedBaseModel is changed(with its ref), if so set the ConditionsUpdated
        /// </summary>
        /// <param name="refIndex">The index of previous refrigerant</param>
        public void CheckSelectedRefChanged(int refIndex)
        {
            // Reads the conditions settings stored for the current project, which after a view
            // change hold the new view's base model.
            ConditionsSettingsViewModel condSetting = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            // If the new settings have no base model, the right side is null and never equals
            // refIndex, so every condition is flagged as updated. The same happens when refIndex
            // is -1 and a base model exists.
            if (refIndex != condSetting.BaseModel?.Refrigerant.Index)
            {
                // A different refrigerant makes every entered temperature and pressure need
                // converting again, so all condition flags are set together.
                CondIsUpdated = true;
                EvapIsUpdated = true;
                SuctionIsUpdated = true;
                SubcoolingOrLiqTempIsUpdated = true;
                AmbIsUpdated = true;
                ObbemexSysPdIsUpdated = true;
                CoolGasIsUpdated = true;
            }
        }

        /// <summary>
        /// This is the selected tab in the family tabs at the left of the main window. 
        /// </summary>
        public int FamiliesTabSelectedIndex
        {
            // The tabs are zero-based and start at the first ProductGroup after None, so group
            // value 1 maps to tab 0; None or anything below it falls back to tab 0.
            get
            {
                if (View > ProductGroup.NotSet)
                {
                    return (int)View - 1;
                }
                return 0;
            }
            set
            {
                // Reverse of the getter: tab 0 selects group value 1. Going through View runs the
                // whole view change before the search result is applied to the new list.
                View = (ProductGroup)(value + 1);
                ApplySearchResultToSelectionList(null);
            }
        }

        /// <summary>
        /// This is the family information of the selected tab.
        /// </summary>
        public IFamilyDisplay Families
        {
            get { return _families; }
            set
            {
                SetProperty(ref _families, value);
            }
        }

        /// <summary>
        /// When the user selects any view type this property is used to set is custom units are available.
        /// </summary>
        public bool CustomUnitsAvailable
        {
            get
            {
                return _customUnitsAvailable;
            }
            set
            {
                SetProperty(ref _customUnitsAvailable, value);
            }
        }

        /// <summary>
        /// Is there at least one selected glide refrigerants
        /// true if there is at least one selected glide refrigerants
        /// otherwise false.
        /// </summary>
        public bool HasGlideRefrigerant
        {
            get
            {
                // Selected entries in RefrigerantList carry only an index, so each one is looked
                // up in the available refrigerants to find out whether it is a glide refrigerant.
                List<RefrigerantViewModel> availRefrigerants = ViewModelFactory.GetAvailableRefrigerants();
                foreach (IRefrigerantListItem rli in RefrigerantList)
                {
                    if (rli.IsSelected)
                    {
                        foreach (RefrigerantViewModel refVm in availRefrigerants)
                        {
                            // Returns on the first selected glide refrigerant found; an empty list
                            // or one with nothing selected gives false.
                            if (rli.RefrigerantIndex.Equals(refVm.Index) && refVm.IsGlide)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Get or set the value of refrigerant text label in the condition panel.
        /// </summary>
        public string RefrigerantText
        {
            get { return _refrigerantText; }
            set
            {
                SetProperty(ref _refrigerantText, value);
            }
        }

        /// <summary>
        /// This controls whether the Dew temp or the Mid temp is used for condensing and evaporating for glide refrigerants
        /// i.e. use Dew if good until the last drop, otherwise use Mid
        /// </summary>
        public bool UseMidPoint
        {
            get
            {
                return _useMidPoint;
            }
            set
            {
                // The dew or mid point choice changes how every glide temperature is read, so
                // condensing, evaporating, suction and subcooling are all flagged and the table is
                // marked for recalculation. The check is skipped while loading.
                if (value != _useMidPoint && !_loadingInProgress)
                {
                    CondIsUpdated = true;
                    EvapIsUpdated = true;
                    SuctionIsUpdated = true;
                    SubcoolingOrLiqTempIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _useMidPoint, value);
                RaisePropertyChanged(nameof(TemperatureRefIcon));
                RaisePropertyChanged(nameof(TemperatureRefName));
                RaisePropertyChanged(nameof(TemperatureRefShortNameForERP));
                RaisePropertyChanged(nameof(SelectedTemperatureRefShortName));
                // Without a glide refrigerant selected, dew and mid point give the same values, so
                // no condensing recalculation is requested.
                if (!HasGlideRefrigerant)
                {
                    _recalculateCond = false;
                }
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// Gets the image of refrigerant checkbox based on the settings (Dew or Mid point temperature of selected GlideRef)
        /// </summary>
        public string TemperatureRefIcon
        {
            get
            {
                return UseMidPoint ? "/SelectDesktop;component/Images/midpoint_icon.png" : "/SelectDesktop;component/Images/dewpoint_icon.png";
            }
        }

        /// <summary>
        /// Gets name of refrigerant checkbox in the conditions panel.
        /// </summary>
        public string TemperatureRefName
        {
            get
            {
                // The mid point name is shown only when the selected base model uses a glide
                // refrigerant; otherwise dew point is shown even with UseMidPoint set.
                if (SelectedBaseModel != null && SelectedBaseModel.BaseModel.Refrigerant.IsGlide && UseMidPoint)
                { return LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "MidPoint"); }
                return LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "DewPoint");
            }
        }

        public string SelectedTemperatureRefShortName
        {
            get
            {
                // Unlike TemperatureRefName, this follows only the UseMidPoint setting and ignores
                // whether the refrigerant has a glide.
                return LanguageTranslator.GetTranslatedWord(Settings.Default.Language, UseMidPoint ? "MidPt" : "DewPt");
            }

        }

        /// <summary>
        /// Gets the following text in the second line under PerformanceCalculationMethod
        /// e.g. (Mid point), (Dew point), if no glides are selected, its value empty.
        /// </summary>
        public string TemperatureRefShortNameForERP
        {
            get
            {
                // Follows the refrigerant's own UseDewForGlide flag rather than the UseMidPoint
                // setting, and falls back to dew point when no base model is selected.
                if (SelectedBaseModel != null && SelectedBaseModel.BaseModel.Refrigerant.IsGlide && !SelectedBaseModel.BaseModel.Refrigerant.UseDewForGlide)
                { return "(" + LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "MidPoint") + ")"; }
                return "(" + LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "DewPoint") + ")";
            }
        }

        /// <summary>
        /// When this is true the the R744 tool is available for use.
        /// </summary>
        public bool R744ToolAvailable
        {
            get { return _r744ToolAvailable; }
            set { SetProperty(ref _r744ToolAvailable, value); }
        }

        /// <summary>
        /// True if package selection tools are available for use
        /// </summary>
        public bool ShowPackSelectionTools
        {
            get { return _showPackSelectionTools; }
            set { SetProperty(ref _showPackSelectionTools, value); }
        }

        /// <summary>
        /// True if package annual running cost is visible
        /// </summary>
        public bool ShowPackAnnualRunningCost
        {
            get { return _showPackAnnualRunningCost; }
            set { SetProperty(ref _showPackAnnualRunningCost, value); }
        }

        /// <summary>
        /// Indicate whether the currentpack selection list is valid for running cost check
        /// CO2 TL compressors and variable speed compressors are not valid
        /// returns true if running cost is valid for the pack
        /// </summary>
        public bool IsPackSelectionValidForARC
        {
            get
            {
                // Running cost is checked only for a pack that is shown, holds exactly one model
                // and has a cooling capacity requirement.
                if (PackResultsVisible == true && CurrentPack.TotalNumberOfModels == 1 && SelectedCapRequirementType == CapacityRequirementType.Cooling)
                {
                    // A CO2 transcritical model gives false. Otherwise the result is true unless
                    // the model is variable speed; a pack with no first model also gives true
                    // here.
                    if (!(CurrentPack.ModelsInPack.FirstOrDefault()?.Refrigerant?.IsCO2 == true &&
                      CurrentPack.ModelsInPack.FirstOrDefault()?.IsTranscritical == true))
                        return CurrentPack.ModelsInPack.FirstOrDefault()?.IsVariableSpeed != true;
                }
                return false;
            }
        }

        /// <summary>
        /// Indicate whether to enable or disable specific check boxes in package selection list if they
        /// cannot be mixed in together.
        /// true if they can mix in together.
        /// </summary>
        public bool IsPackSelectionListValidForSuggestMode
        {
            get
            {
                // True only when none of the blocked combinations appear in the pack selection
                // list; any one of them turns suggest mode off.
                return (!CurrentPack.SelectionListContainsVarSpeedAndFixedSpeed) && (!CurrentPack.SelectionListContainsVarSpeedOnly)
                    && (!CurrentPack.SelectionListContainsScrollAndSemis) && (!CurrentPack.SelectionListContainsLTandMTNewCool)
                    && (!CurrentPack.SelectionListContainsSemisStandardAndDigital);
            }
        }

        /// <summary>
        /// Indicates whether the Package requirement input controls is enabled/disabled based on the selected models
        /// in the Package Selection List.
        /// true: Enable package requirement controls
        /// false: Disable package requirement controls.
        /// </summary>
        public bool EnablePackRequirement
        {
            get
            {
                // The requirement controls stay enabled unless the list holds only variable speed
                // models, with one exception: variable speed models that include LT or MT NewCool
                // ones.
                return !CurrentPack.SelectionListContainsVarSpeedOnly || (CurrentPack.SelectionListContainsVarSpeedOnly && CurrentPack.SelectionListContainsLTorMTNewCoolVarSpeed);
            }
        }

        /// <summary>
        /// Gets or sets the filter index which is to be used for ERP values.
        /// - Index 0: ErP ignore
        /// - Index 1: Low Ambient Temp
        /// - Index 2: High Ambient Temp
        /// </summary>
        public int ErpFilterIndex
        {
            get
            {
                return _erpFilterIndex;
            }
            set
            {
                SetProperty(ref _erpFilterIndex, value);
                // False is passed here, while the radio group setters that switch between inputs
                // pass true.
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// This controls whether the checkbox for 'EVI Setup' is checked or not
        /// i.e. use EVI if checked but the value is ignored if either of the conditions
        /// is true: 1) not a compressor serires 2) not an EVI compressor selected
        /// true if EviSetup is to be taken into account for the search calculation
        /// false if EviSetup is to be ignored for the search calculation.
        /// </summary>
        public int EviSetupFilterIndex
        {
            get
            {
                return _eviSetupIndex;
            }
            set
            {
                // Only a real change outside loading marks the table for recalculation; setting
                // the same value again leaves the flag alone.
                if (_eviSetupIndex != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _eviSetupIndex, value);
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// This controls whether the requirement will be evaluated
        /// true if requirement model is possible.
        /// false if manual selection is to be done.
        /// </summary>
        public bool UseRequirement
        {
            get
            {
                return _useRequirement;
            }
            set
            {
                // Switching between requirement and manual selection changes what the table shows,
                // so a real change outside loading marks it for recalculation.
                if (_useRequirement != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _useRequirement, value);
                // IsManualSelection has no field of its own and is derived from UseRequirement, so
                // its change is raised here.
                RaisePropertyChanged("IsManualSelection");
                RaisePropertyChanged(nameof(DefaultTableExportParamNames));
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// This controls whether the manual selection radio button is checked or not
        /// i.e. do manual selection if true.
        /// true if manual
        /// false if requirement.
        /// </summary>
        public bool IsManualSelection
        {
            get { return !UseRequirement; }
        }

        /// <summary>
        /// The requirement if used.
        /// </summary>
        public decimal Requirement
        {
            get { return _requirement; }
            set
            {
                // Set only on a real change outside loading, so restoring a saved project does not
                // mark the table as outdated.
                if (_requirement != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _requirement, value);
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// RequiredPressureDiff if used.
        /// </summary>
        public decimal RequiredPressureDiff
        {
            get { return _requiredPressureDiff; }
            set
            {
                if (_requiredPressureDiff != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _requiredPressureDiff, value);
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// This controls whether the requirement field is enabled or not
        /// is true if the field is enabled
        /// false if the field is disabled
        /// updates as per the field value (e.g. if pump down is selected
        /// this property becomes false).
        /// </summary>
        public bool EnableRequirement
        {
            get
            {
                return _enableRequirement;
            }
            set
            {
                SetProperty(ref _enableRequirement, value);
            }
        }

        /// <summary>
        /// Controls whether requirement options button is shown or not.
        /// </summary>
        public bool ShowRequirementOptions
        {
            get
            {
                return _showRequirementOption;
            }
            set
            {
                SetProperty(ref _showRequirementOption, value);
            }
        }

        /// <summary>
        /// The chosen discharge pressure in bar or Pa.
        /// </summary>
        public double DischargePressure
        {
            get
            {
                return _dischargePressure;
            }
            set
            {
                SetProperty(ref _dischargePressure, value);
            }
        }

        /// <summary>
        /// The selected suction pressure in bar or Pa (depends on the displayed property)
        /// </summary>
        public double SuctionPressure
        {
            get
            {
                return _suctionPressure;
            }
            set
            {
                SetProperty(ref _suctionPressure, value);
            }
        }

        /// <summary>
        /// True if EvaporatingTemperature has been selected, false if EvaporatingPressure has been selected (cf SelectedSuctionIndex).
        /// </summary>
        public bool EvapIsTemp
        {
            get
            {
                return _evapIsTemp;
            }
            set
            {
                // Switching between temperature and pressure marks the evaporating input as
                // updated even during loading, unlike the value setters below.
                if (value != _evapIsTemp)
                {
                    EvapIsUpdated = true;
                }
                SetProperty(ref _evapIsTemp, value);
                RaisePropertyChanged(nameof(EvapSelectedIndex));
                RaisePropertyChanged(nameof(Evap));
                // A condensing recalculation is requested only when more than one refrigerant is
                // selected.
                _recalculateCond = _isMultipleRefrigerantSelected;
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// Contains the selected index of the Evap radio group (which is whether the temp or pressure entry is selected).
        /// </summary>
        public int EvapSelectedIndex
        {
            get
            {
                return EvapIsTemp ? 0 : 1;
            }
            set
            {
                // Index 0 is the temperature entry and any other index is pressure.
                EvapIsTemp = value == 0;
            }
        }

        /// <summary>
        /// The Evaporating temp chosen by the user in degrees Celcius.
        /// The temperature may be a dew point based on the GlideRef setting.
        /// </summary>
        public decimal EvaporatingTemperature
        {
            get
            {
                return _evapTemp;
            }
            set
            {
                if (_evapTemp != value && !_loadingInProgress)
                {
                    // Evaporating temperature also feeds the suction value, so both flags are set.
                    // The table flag is not set here; TableNeedsReCalc is left as it was.
                    EvapIsUpdated = true;
                    SuctionIsUpdated = true;
                }
                SetProperty(ref _evapTemp, value);
                RaisePropertyChanged(nameof(Evap));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// This controls the evaporation pressure (depending on units of selected base model, in bar or Pa)
        /// </summary>
        public decimal EvaporatingPressure
        {
            get
            {
                return _evapPressure;
            }
            set
            {
                if (_evapPressure != value && !_loadingInProgress)
                {
                    EvapIsUpdated = true;
                    SuctionIsUpdated = true;
                }
                SetProperty(ref _evapPressure, value);
                RaisePropertyChanged(nameof(Evap));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Returns the EvaporatingPressure or EvaporatingTemperature, whichever is selected.
        /// </summary>
        public decimal Evap
        {
            get
            {
                // Reads and writes go to whichever input the radio group currently selects; the
                // other stored value is kept unchanged.
                return !EvapIsTemp ? EvaporatingPressure : EvaporatingTemperature;
            }
            set
            {
                if (EvapIsTemp)
                {
                    EvaporatingTemperature = value;
                }
                else
                {
                    EvaporatingPressure = value;
                }
            }
        }

        /// <summary>
        /// will be set true when evaporating temperature has been changed but not yet updated, otherwise false.
        /// </summary>
        public bool EvapIsUpdated
        {
            get;
            set;
        }

        /// <summary>
        /// If the user has chosen to use Suction Gas Return (SGR) or not (i.e. Superheat)
        /// </summary>
        public bool UseSGR
        {
            get
            {
                return _useSgr;
            }
            set
            {
                // This check also runs while loading. Setting the same value again clears any
                // pending condensing recalculation rather than leaving it as it was.
                if (_useSgr != value)
                {
                    _recalculateCond = true;
                    TableNeedsReCalc = true;
                }
                else
                {
                    _recalculateCond = false;
                }
                SetProperty(ref _useSgr, value);
                RaisePropertyChanged(nameof(SuctionSelectedIndex));
                RaisePropertyChanged(nameof(Suction));
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// The selected index of Suction Gas Return/Superheat radio group (true if SGR is selected).
        /// </summary>
        public int SuctionSelectedIndex
        {
            get
            {
                return UseSGR ? 0 : 1;
            }
            set
            {
                // Index 0 selects suction gas return and any other index selects superheat.
                UseSGR = value == 0;
            }
        }

        /// <summary>
        /// The Suction gas return in degrees K as entered by the user.
        /// </summary>
        public decimal SuctionGasReturn
        {
            get { return _suctionGasReturn; }
            set
            {
                // A suction change affects the table directly, so besides the suction flag the
                // table is marked for recalculation.
                if (_suctionGasReturn != value && !_loadingInProgress)
                {
                    SuctionIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _suctionGasReturn, value);
                RaisePropertyChanged(nameof(Suction));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// The Suction Superheat in degrees K - i.e. as entered by the user.
        /// </summary>
        public decimal SuctionSuperheat
        {
            get { return _suctionSuperheat; }
            set
            {
                if (_suctionSuperheat != value && !_loadingInProgress)
                {
                    SuctionIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _suctionSuperheat, value);
                RaisePropertyChanged(nameof(Suction));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// The selected Suction_Superheat or Suction_SGR - depending on which is selected by the user.
        /// </summary>
        public decimal Suction
        {
            get
            {
                // Reads and writes go to the input that is currently selected, either superheat or
                // suction gas return; the other one keeps its value.
                return !UseSGR ? SuctionSuperheat : SuctionGasReturn;
            }
            set
            {
                if (UseSGR)
                {
                    SuctionGasReturn = value;
                }
                else
                {
                    SuctionSuperheat = value;
                }
            }
        }

        /// <summary>
        /// will be set true when suction temperature has been changed but not yet updated, otherwise false.
        /// </summary>
        public bool SuctionIsUpdated
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether Condensing Temp was selected by the user instead of Condensing Pressure (cf CondSelectedIndex).
        /// </summary>
        public bool CondIsTemp
        {
            get
            {
                return _condIsTemp;
            }
            set
            {
                // Like EvapIsTemp, this is flagged even while loading, because switching between
                // temperature and pressure changes what Cond holds.
                if (value != _condIsTemp)
                {
                    CondIsUpdated = true;
                }
                SetProperty(ref _condIsTemp, value);

                RaisePropertyChanged(nameof(IsDisplayCondTempBubbleAndDew));
                RaisePropertyChanged(nameof(CondSelectedIndex));
                RaisePropertyChanged(nameof(Cond));
                // A condensing recalculation is requested only when more than one refrigerant is
                // selected.
                _recalculateCond = _isMultipleRefrigerantSelected;
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// Flag for bubble temp which will disable the approximate rule loop and 
        /// makes sure selected bubble temp value is not overwritten.
        /// </summary>
        public bool CondIsTempBubble
        {
            get
            {
                return _condIsTempBubble;
            }
            set
            {
                // Set directly rather than through SetProperty, so only Cond is raised and the
                // bubble flag itself sends no change notice.
                _condIsTempBubble = value;
                RaisePropertyChanged(nameof(Cond));
            }
        }

        /// <summary>
        /// Contains the selected Index of the CondTemp/CondPressure radio group.
        /// </summary>
        public int CondSelectedIndex
        {
            get
            {
                // For a CO2 cascade NewCool LT booster the radio group offers only two choices,
                // temperature as 0 and pressure as 1, with no bubble option.
                if (View == ProductGroup.CondensingUnits && IsNewCoolLTBooster)
                {
                    return CondIsTemp ? 0 : 1;
                }
                // With bubble and dew shown the indexes are 0 for dew or mid temperature, 1 for
                // bubble temperature and 2 for pressure. Without them, pressure still uses index 2
                // and index 1 is not returned.
                if (IsDisplayCondTempBubbleAndDew)
                {
                    if (!CondIsTemp)
                    { return 2; }
                    if (CondIsTempBubble)
                    { return 1; }
                    return 0;
                }
                else
                {
                    if (!CondIsTemp)
                    { return 2; }
                    return 0;
                }
            }
            set
            {
                // The bubble flag is set first, so when CondIsTemp raises Cond the getter already
                // picks the right source.
                CondIsTempBubble = IsDisplayCondTempBubbleAndDew && value == 1;

                // In the component view indexes 0 and 1 are both temperatures (dew and bubble);
                // elsewhere only 0 is a temperature. This does not follow the two-choice layout of
                // the CO2 booster getter, where 1 means pressure.
                CondIsTemp = !IsComponentView ? value == 0 : value <= 1;
            }
        }

        /// <summary>
        /// The chosen condensing temperature in degrees.
        /// </summary>
        public decimal CondensingTemperature
        {
            get { return _condTemp; }
            set
            {
                if (_condTemp != value && !_loadingInProgress)
                {
                    CondIsUpdated = true;
                }
                SetProperty(ref _condTemp, value);
                RaisePropertyChanged(nameof(Cond));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// The conversion depends on the current project's refrigerant and on the user's units.
        /// </summary>
        private double getCondTempDewOrMeanFromBubbleTemp(double cond)
        {
            return ViewModelFactory.GetCondTempDewOrMeanFromBubbleTemp(UserDetails.UserId, cond, UserDetails.Units);
        }

        /// <summary>
        /// The chosen condensing pressure. Either in bar or Pa depending on the displayed units.
        /// </summary>
        public decimal CondensingPressure
        {
            get
            {
                return _condPressure;
            }
            set
            {
                if (_condPressure != value && !_loadingInProgress)
                {
                    CondIsUpdated = true;
                }
                SetProperty(ref _condPressure, value);
                RaisePropertyChanged(nameof(Cond));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Bubble temp value.
        /// </summary>
        public decimal Cond
        {
            get
            {
                // Bubble mode returns the stored bubble temperature, while CondensingTemperature
                // holds the matching dew or mean value used for the calculation.
                if (CondIsTemp && !CondIsTempBubble) { return CondensingTemperature; }

                if (CondIsTemp && CondIsTempBubble) { return CondensingTempBubble; }

                return CondensingPressure;
            }
            set
            {
                // A bubble entry is converted to dew or mean and stored as the condensing
                // temperature, and the entered bubble value is kept for display. Unlike the other
                // two branches, the flash tank pressure is not adjusted here.
                if (CondIsTempBubble)
                {
                    CondensingTemperature = (decimal)getCondTempDewOrMeanFromBubbleTemp((double)value);
                    CondensingTempBubble = value;
                }
                else
                    if (CondIsTemp) { CondensingTemperature = value; adjustFlashtankPressure(); }
                else { CondensingPressure = value; adjustFlashtankPressure(); }
            }
        }

        /// <summary>
        /// will be set true when condensing temperature has been changed but not yet updated, otherwise false.
        /// </summary>
        public bool CondIsUpdated
        {
            get;
            set;
        }

        /// <summary>
        /// The mirror value of the condensing temp (bubble and dew are mirror values)
        /// </summary>
        public decimal CondensingTempBubble
        {
            get { return _condTempBubble; }
            set
            {
                SetProperty(ref _condTempBubble, value);
            }
        }

        /// <summary>
        /// Indicates whether 'SubCooling' was selected by the user instead of
        /// Liquid Temp (cf SubcoolingOrLiqTempIndex).
        /// </summary>
        public bool UseSubcooling
        {
            get
            {
                return _useSubcooling;
            }
            set
            {
                SetProperty(ref _useSubcooling, value);
                RaisePropertyChanged(nameof(SubcoolingOrLiqTempSelectedIndex));
                RaisePropertyChanged(nameof(SubcoolingOrLiqTemp));
                _recalculateCond = false;
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// Contains the selected index of the Subcooling/LiquidTemp radioGroup.
        /// </summary>
        public int SubcoolingOrLiqTempSelectedIndex
        {
            get
            {
                return UseSubcooling ? 0 : 1;
            }
            set
            {
                UseSubcooling = value == 0;
            }
        }

        /// <summary>
        /// The subcooling chosen by the user.
        /// </summary>
        public decimal Subcooling
        {
            get
            {
                return _subcooling;
            }
            set
            {
                if (_subcooling != value && !_loadingInProgress)
                {
                    SubcoolingOrLiqTempIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _subcooling, value);
                RaisePropertyChanged(nameof(SubcoolingOrLiqTemp));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// The Liquid temp chosen by the user.
        /// </summary>
        public decimal LiquidTemperature
        {
            get
            {
                return _liquidTemp;
            }
            set
            {
                if (_liquidTemp != value && !_loadingInProgress)
                {
                    SubcoolingOrLiqTempIsUpdated = true;
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _liquidTemp, value);
                RaisePropertyChanged(nameof(SubcoolingOrLiqTemp));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// The selected subcooling or liquid temp.
        /// </summary>
        public decimal SubcoolingOrLiqTemp
        {
            get
            {
                return !UseSubcooling ? LiquidTemperature : Subcooling;
            }
            set
            {
                if (UseSubcooling)
                {
                    Subcooling = value;
                }
                else
                {
                    LiquidTemperature = value;
                }
            }
        }

        /// <summary>
        /// will be set true when subcooling temperature has been changed but not yet updated, otherwise false.
        /// </summary>
        public bool SubcoolingOrLiqTempIsUpdated
        {
            get;
            set;
        }

        /// <summary>
        /// Flag to determine whether the main table needs to be recalculated.
        /// </summary>
        public bool TableNeedsReCalc
        {
            get;
            set;
        }

        /// <summary>
        /// Is complete recalculation of selection cells is required? 
        /// When true if user selects a model then complete selection calcs will be carried out.
        /// </summary>
        protected bool CellSelectionNeedsUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the FlashTankPressure which will be passed to all calculation
        /// </summary>
        public decimal InputFlashTankPressure
        {
            get
            {
                return _inputFlashTankPresssure;
            }
            set
            {
                // The table is flagged only on a real change outside loading. The extra raise
                // after SetProperty sends a second notice for the same property.
                if (_inputFlashTankPresssure != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _inputFlashTankPresssure, value);
                RaisePropertyChanged(nameof(InputFlashTankPressure));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// DeltaTHX of economizer.
        /// </summary>
        public decimal DeltaTEconomizer
        {
            get
            {
                return _deltaTHX;
            }
            set
            {
                if (_deltaTHX != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _deltaTHX, value);
                RaisePropertyChanged(nameof(DeltaTEconomizer));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// SuperHeat in the economizer.
        /// </summary>
        public decimal EconomizerSuperHeat
        {
            get
            {
                return _economizerSuperHeat;
            }
            set
            {
                if (_economizerSuperHeat != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                // The change notice uses the property name, so bindings to EconomizerSuperHeat
                // are told about the change.
                SetProperty(ref _economizerSuperHeat, value, nameof(EconomizerSuperHeat));
                RaisePropertyChanged(nameof(EconomizerSuperHeat));
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Get or set MinimumFlashTankPress determined by the Referigerant's calculation
        /// such as Ammonia e.f.
        /// - So this property is not under user's control and is calculated
        /// internally.
        /// </summary>
        public double MinFlashTankPress
        {
            get
            {
                return _minFlashTankPress;
            }
            set
            {
                SetProperty(ref _minFlashTankPress, value);
            }
        }

        /// <summary>
        /// Get or set  MaximumFlashTankPress determined by the Referigerant's calculation
        /// such as Ammonia e.f.
        /// - So this property is not under user's control and is calculated
        /// internally.
        /// </summary>
        public double MaxFlashTankPress
        {
            get
            {
                return _maxFlashTankPress;
            }
            set
            {
                SetProperty(ref _maxFlashTankPress, value);
            }
        }

        private void adjustFlashtankPressure()
        {
            // Only the CO2 cascade NewCool LT booster derives its flash tank pressure from ambient
            // and condensing values; in every other view this does nothing.
            if (View == ProductGroup.CondensingUnits && IsNewCoolLTBooster)
            {
                double ftp = ViewModelFactory.GetFlashTankPressureFromAmbientAndCond(UserDetails.UserId, (double)Ambient, CondIsTemp, (double)Cond, UserDetails.Units);
                // NaN from the calculation marks the pressure as wrong and stores 0; any other
                // result is stored and marked as adjusted automatically.
                FlashTankPressIsWrong = double.IsNaN(ftp);
                FlashTankPressIsAdjusted = !FlashTankPressIsWrong;
                // Writes the field directly instead of going through the InputFlashTankPressure
                // setter, so the automatic value neither marks the table for recalculation nor
                // calls StatusUpdated.
                SetProperty(ref _inputFlashTankPresssure, FlashTankPressIsWrong ? 0 : (decimal)ftp, nameof(InputFlashTankPressure));
                RaisePropertyChanged(nameof(InputFlashTankPressure));
            }
        }

        /// <summary>
        /// Indicates whether FlashTankPress has been adjusted automatically.
        /// </summary>
        public bool FlashTankPressIsAdjusted
        {
            get
            {
                return _flashTankPressIsAdjusted;
            }
            set
            {
                SetProperty(ref _flashTankPressIsAdjusted, value);
                RaisePropertyChanged(nameof(FlashTankPressIsAdjusted));
            }
        }

        /// <summary>
        /// Indicates whether FlashTankPress has been adjusted due to being outside of actual range.
        /// </summary>
        public bool FlashTankPressRangeIsAdjusted
        {
            get
            {
                return _flashTankPressRangeIsAdjusted;
            }
            set
            {
                SetProperty(ref _flashTankPressRangeIsAdjusted, value);
                RaisePropertyChanged(nameof(FlashTankPressRangeIsAdjusted));
            }
        }

        /// <summary>
        /// Indicates that calculated FlashTankPress is wrong - see manual for
        /// calculation of FlashTankPress.
        /// </summary>
        public bool FlashTankPressIsWrong
        {
            get
            {
                return _flashTankPressIsWrong;
            }
            set
            {
                SetProperty(ref _flashTankPressIsWrong, value);
                RaisePropertyChanged(nameof(FlashTankPressIsWrong));
            }
        }

        /// <summary>
        /// This value is set everytime a new calcsearch is run (CoolProp).
        /// </summary>
        public decimal LiquidTempAtFlashTank
        {
            get
            {
                return _liquidTempAtFlashTank;
            }
            set
            {
                SetProperty(ref _liquidTempAtFlashTank, value);
                RaisePropertyChanged(nameof(LiquidTempAtFlashTank));
            }
        }

        /// <summary>
        /// Controls the mode of Eco operation true for Auto mode, false for fullyopen mode 
        /// manual mode is not available as manual control of ECO is done through the 
        /// InputFlashTankPress.
        /// </summary>
        public bool MusselAutoMode
        {
            get
            {
                return _musselAutoMode;
            }
            set
            {
                if (_musselAutoMode != value && !_loadingInProgress)
                {
                    // Switching the Eco mode clears the recalculation flag and asks only for a
                    // refresh of the display. Turning auto mode on requests a condensing
                    // recalculation, while turning it off clears that request.
                    TableNeedsReCalc = false;
                    _refreshUIDisplay = true;
                }
                SetProperty(ref _musselAutoMode, value);
                _recalculateCond = value;
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Controls whether automatic mode checkbox is shown or not.
        /// </summary>
        public bool MusselAutoModeAvailable
        {
            get
            {
                return _musselAutoModeAvailable;
            }
            set
            {
                SetProperty(ref _musselAutoModeAvailable, value);
            }
        }

        /// <summary>
        /// Indicates whether compressor is running at fix speed or not.
        /// </summary>
        public bool IsFixSpeedRunning
        {
            get
            {
                return _isFixSpeedRunning;
            }
            set
            {
                // This check also runs while loading, so restoring a different value marks the
                // condensing and the table for recalculation.
                if (_isFixSpeedRunning != value)
                {
                    _recalculateCond = true;
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _isFixSpeedRunning, value);
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Mussel Diagram Flash Tank temperature
        /// </summary>
        public decimal DiagramFlashTankTemp
        {
            get
            {
                return _DiagramFlashTankTemp;
            }
            set
            {
                SetProperty(ref _DiagramFlashTankTemp, value);
            }
        }
        /// <summary>
        /// Mussel Diagram Flash Tank Pressure
        /// </summary>
        public decimal DiagramFlashTankPressure
        {
            get
            {
                return _DiagramFlashTankPressure;
            }
            set
            {
                SetProperty(ref _DiagramFlashTankPressure, value);
            }
        }
        /// <summary>
        /// Indicates whether the current view is NewCool LT Booster.
        /// </summary>
        public bool IsNewCoolLTBooster
        {
            get
            {
                // True only for a base model that can run in a booster cycle, with the first cycle
                // option (0) chosen; no base model gives false.
                return (SelectedBaseModel?.BaseModel?.IsBoosterCycleCompatible ?? false) && CycleOptionSelection == 0;
            }
        }

        /// <summary>
        /// The cycle option (booster or cascade) is offered for models that can run in a booster
        /// cycle.
        /// </summary>
        public bool ShowCycleOption => SelectedBaseModel?.BaseModel?.IsBoosterCycleCompatible ?? false;

        /// <summary>
        /// Indicate whether the selected model is a Mussel EVI
        /// </summary>
        public bool IsMusselEvi
        {
            get
            {
                return SelectedBaseModel?.BaseModel?.IsMusselCompressor == true && SelectedBaseModel?.BaseModel?.IsEvi == true;
            }
        }

        /// <summary>
        /// Indicate whether the selected model is a Mussel transcritical
        /// </summary>
        public bool IsMusselTranscritical
        {
            get
            {
                return SelectedBaseModel?.BaseModel?.IsMusselCompressor == true && SelectedBaseModel?.BaseModel?.IsTL == true;
            }
        }

        /// <summary>
        /// Indicate whether the default diagram can be used.
        /// </summary>
        public bool UseDefaultCompDiagram
        {
            get
            {
                // Mussel EVI and NewCool LT booster models each have their own diagram; every
                // other model uses the default one.
                return !IsMusselEvi && !IsNewCoolLTBooster;
            }
        }

        /// <summary>
        /// Gets or sets the temp of cool gas
        /// </summary>
        public decimal CoolGasTemp
        {
            get
            {
                return _coolGasTemp;
            }
            set
            {
                if (_coolGasTemp != value && !_loadingInProgress)
                {
                    CoolGasIsUpdated = true;
                }
                SetProperty(ref _coolGasTemp, value);
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Indicates whether CoolGas changed.
        /// </summary>
        public bool CoolGasIsUpdated
        {
            get;
            set;
        }

        /// <summary>
        /// Sets or returns the ambient temperature.
        /// </summary>
        public decimal Ambient
        {
            get
            {
                return _ambient;
            }
            set
            {
                // The ambient temperature takes part in the flash tank calculation, so the
                // pressure is worked out again after every set, including during loading.
                if (_ambient != value && !_loadingInProgress)
                {
                    AmbIsUpdated = true;
                }
                SetProperty(ref _ambient, value);
                StatusUpdated(false);
                adjustFlashtankPressure();
            }
        }

        /// <summary>
        /// The maximum allowed ambient temp depends upon the Product group - this value
        /// will be set up during initialisation.
        /// </summary>
        public decimal MaxAmbient
        {
            get
            {
                return _maxAmbient;
            }
            set
            {
                SetProperty(ref _maxAmbient, value);
            }
        }

        /// <summary>
        /// Sets or returns the dTsystem.
        /// </summary>
        public decimal SystemPressureDrop
        {
            get
            {
                return _systemPressureDrop;
            }
            set
            {
                // System pressure drop both marks the table for recalculation and sets its own
                // updated flag; both are skipped while loading.
                if (_systemPressureDrop != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                    ObbemexSysPdIsUpdated = true;
                }
                SetProperty(ref _systemPressureDrop, value);
                StatusUpdated(false);
            }
        }

        /// <summary>
        /// Get or set MinimumSystemPressureDrop pressure determined by the Referigerant's calculation
        /// such as Ammonia e.f.
        /// - So this property is not under user's control and is calculated
        /// internally.
        /// </summary>
        public double MinSystemPressureDrop
        {
            get
            {
                return _minSystemPressureDrop;
            }
            set
            {
                SetProperty(ref _minSystemPressureDrop, value);
            }
        }

        /// <summary>
        /// Get or set MaximumSystemPressureDrop determined by the Referigerant's calculation
        /// such as Ammonia e.f.
        /// - So this property is not under user's control and is calculated
        /// internally.
        /// </summary>
        public double MaxSystemPressureDrop
        {
            get
            {
                return _maxSystemPressureDrop;
            }
            set
            {
                SetProperty(ref _maxSystemPressureDrop, value);
            }
        }

        /// <summary>
        /// Gets or sets string displayed on pressure drop label in condition panel.
        /// </summary>
        public string SystemPressureDropLabel
        {
            get { return _systemPressureDropLabel; }
            set
            {
                SetProperty(ref _systemPressureDropLabel, value);
            }
        }

        /// <summary>
        /// Gets or sets the Requirement label for panel and export.
        /// </summary>
        public string RequirementLabel
        {
            get
            {
                return _requirementLabel;
            }
            set
            {
                SetProperty(ref _requirementLabel, value);
            }
        }

        /// <summary>
        /// Gets or sets the unit of Requirement used for panel and export.
        /// </summary>
        public string RequirementUnitLabel
        {
            get
            {
                return _requirementUnitLabel;
            }
            set
            {
                SetProperty(ref _requirementUnitLabel, value);
            }
        }

        /// <summary>
        /// Sets or returns the label shown for requirement for exports. e.g. Capacity (kW)
        /// </summary>
        public string RequirementCompleteLabel
        {
            get
            {
                return _requirementCompleteLabel;
            }
            set
            {
                SetProperty(ref _requirementCompleteLabel, value);
            }
        }

        /// <summary>
        /// This is the label displayed in the minimum requirement text box.
        /// </summary>
        public string MinRequirementLabel
        {
            get
            {
                return _minRequirementLabel;
            }
            set
            {
                SetProperty(ref _minRequirementLabel, value);
            }
        }

        /// <summary>
        /// Sets or returns the label shown for minimum requirement for exports. e.g. MinCapacity (kW)
        /// </summary>
        public string MinRequirementCompleteLabel
        {
            get
            {
                return _minRequiremenCompletetLabel;
            }
            set
            {
                SetProperty(ref _minRequiremenCompletetLabel, value);
            }
        }

        /// <summary>
        /// This the tooltip displayed in the requirment text box.
        /// </summary>
        public string RequirementToolTip
        {
            get { return _requirementToolTip; }
            set
            {
                SetProperty(ref _requirementToolTip, value);
            }
        }
    }
}
