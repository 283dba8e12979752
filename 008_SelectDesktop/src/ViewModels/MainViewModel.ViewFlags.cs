/*
 * Holds the main view model's bindable state for one screen. It covers the requirement inputs
 * (capacities, evaporating temperatures, pipe and evaporator data, power supply), the preset and
 * region flags, and a large set of read-only flags that decide what the view shows or enables.
 * Stored properties write through SetProperty, which raises the change notification, and most
 * input setters then call StatusUpdated. Several capacity and temperature setters also set
 * TableNeedsReCalc and ObbemexSysPdIsUpdated when the value really changes and _loadingInProgress
 * is false, so restoring a saved project does not mark results stale. The derived flags have no
 * backing field and read View, SelectedBaseModel, ShowPack and similar state, so the setters of
 * SelectedBaseModel, Display, RegionIsAhri and ShowAnnualRunningCost raise their change events by
 * name.
 */
using DevExpress.Mvvm;
using Ionic.Zip;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region Capacities
        /// <summary>
        /// Label of the cooling/heating capacity requirement input 
        /// </summary>
        public string CapacityLabel
        {
            get => _capacityLabel;
            set => SetProperty(ref _capacityLabel, value);
        }

        /// <summary>
        /// Cooling capacity specified as a requirement input by the user
        /// </summary>
        public decimal SystemCoolingCapacity
        {
            get => _systemCoolingCapacity;
            set
            {
                //Setting capacity to indicate need to recalc
                if (_systemCoolingCapacity != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                    ObbemexSysPdIsUpdated = true;
                }

                // The change test above has to run before SetProperty, because SetProperty
                // overwrites the field. After it, old and new would always be equal and the
                // recalculation flags would never be set. For example, 10 → 12 outside loading
                // sets both flags, while 12 → 12 or a change during loading leaves them as they
                // were. Nothing here sets them back to false.
                SetProperty(ref _systemCoolingCapacity, value);
                // StatusUpdated runs on every assignment, including an unchanged value and a set
                // made during loading, so status refreshes even when the recalculation flags are
                // left alone.
                StatusUpdated();
            }
        }

        /// <summary>
        /// Evap capacity of the MT circuit specified by the user in a MT/LT system
        /// </summary>
        public decimal EvapCapacityMT
        {
            get => _evapCapacityMT;
            set
            {
                // Same recalculation rule as SystemCoolingCapacity: only a real change outside
                // loading marks the table and the Obbemex system pressure drop for update.
                if (_evapCapacityMT != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                    ObbemexSysPdIsUpdated = true;
                }
                // Written after the change test for the same reason as in SystemCoolingCapacity;
                // moving SetProperty above the test would stop the flags from ever being raised.
                SetProperty(ref _evapCapacityMT, value);
                StatusUpdated();
            }
        }
        /// <summary>
        /// Evap capacity of the LT circuit specified by the user in a MT/LT system
        /// </summary>
        public decimal EvapCapacityLT
        {
            get => _evapCapacityLT;
            set
            {
                // Same recalculation rule as SystemCoolingCapacity: only a real change outside
                // loading marks the table and the Obbemex system pressure drop for update.
                if (_evapCapacityLT != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                    ObbemexSysPdIsUpdated = true;
                }
                SetProperty(ref _evapCapacityLT, value);
                StatusUpdated();
            }
        }
        /// <summary>
        /// Flash tank temp specified by the user in a MT/LT system
        /// </summary>
        public decimal InputFlashTankTemp
        {
            get => _inputFlashTankTemp;
            set
            {
                // Same recalculation rule as SystemCoolingCapacity: only a real change outside
                // loading marks the table and the Obbemex system pressure drop for update.
                if (_inputFlashTankTemp != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                    ObbemexSysPdIsUpdated = true;
                }
                SetProperty(ref _inputFlashTankTemp, value);
                // The flash tank temperature is treated as a requirement input, so changing it
                // marks the table and the Obbemex pressure drop for update exactly like the two
                // evaporator capacities.
                StatusUpdated();
            }
        }
        #endregion

        #region Evaporating Temps
        /// <summary>
        /// Evaporating temperature of the MT circuit in an MT/LT system 
        /// </summary>
        public decimal EvapTempMT
        {
            get => _evapTempMT;
            set
            {
                // Same recalculation rule as SystemCoolingCapacity: only a real change outside
                // loading marks the table and the Obbemex system pressure drop for update.
                if (_evapTempMT != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                    ObbemexSysPdIsUpdated = true;
                }
                SetProperty(ref _evapTempMT, value);
                // Both circuit temperatures follow the same pattern: flags first, then store, then
                // StatusUpdated.
                StatusUpdated();
            }
        }

        /// <summary>
        /// Evaporating temperature of the LT circuit in an MT/LT system 
        /// </summary>
        public decimal EvapTempLT
        {
            get => _evapTempLT;
            set
            {
                // Same recalculation rule as SystemCoolingCapacity: only a real change outside
                // loading marks the table and the Obbemex system pressure drop for update.
                if (_evapTempLT != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                    ObbemexSysPdIsUpdated = true;
                }
                SetProperty(ref _evapTempLT, value);
                StatusUpdated();
            }
        }
        #endregion
        #region System Temps

        /// <summary>
        /// Plain stored value: setting it raises only its own change event, with no StatusUpdated
        /// call and no recalculation flag.
        /// </summary>
        public decimal PressureDiff
        {
            get => _pressureDiff;
            set => SetProperty(ref _pressureDiff, value);
        }
        // Indicates whether any of the inputs which rely on the ambient temperature have been changed (liquid temps)
        public bool AmbIsUpdated { get; set; }
        /// <summary>
        /// Set to true by the capacity and evaporating-temperature setters above. Because it is an
        /// auto-property, changes to it raise no change notification for bindings.
        /// </summary>
        public bool ObbemexSysPdIsUpdated { get; set; }

        /// <summary>
        /// Written by the SelectedBaseModel setter, which copies it from the selected condensing
        /// unit and forces it to false for compressors and components.
        /// </summary>
        public bool IsCo2Unit
        {
            get => _isCo2Unit;
            set { SetProperty(ref _isCo2Unit, value); }
        }

        /// <summary>
        /// The pipe and evaporator inputs from here down only store the value and call
        /// StatusUpdated. Unlike the capacity inputs, they set neither TableNeedsReCalc nor
        /// ObbemexSysPdIsUpdated.
        /// </summary>
        public decimal LiquidLineDiameter
        {
            get => _liquidLineDiameter;
            set
            {
                SetProperty(ref _liquidLineDiameter, value);
                StatusUpdated();
            }
        }

        public decimal LiquidLineLength
        {
            get => _liquidLinelength;
            set
            {
                SetProperty(ref _liquidLinelength, value);
                StatusUpdated();
            }
        }
        public decimal SuctionLineDiameter
        {
            get => _suctionLineDiameter;
            set
            {
                SetProperty(ref _suctionLineDiameter, value);
                StatusUpdated();
            }

        }

        public decimal SuctionLineLength
        {
            get => _suctionLinelength;
            set
            {
                SetProperty(ref _suctionLinelength, value);
                StatusUpdated();
            }
        }

        
        public decimal EvaporatorInnerVol
        {
            get => _evaporatorInnerVol;
            set
            {
                SetProperty(ref _evaporatorInnerVol, value);
                StatusUpdated();
            }
        }

        public decimal EvaporatorFillingLevel
        {
            get => _evaporatorFillingLevel;
            set
            {
                SetProperty(ref _evaporatorFillingLevel, value);
                StatusUpdated();
            }
        }
        /// <summary>
        /// DefaultTableExportParamNames reads this value: a Heating requirement swaps the capacity
        /// column key. That export string's change event is raised from the SelectedBaseModel
        /// setter, not from here.
        /// </summary>
        public CapacityRequirementType SelectedCapRequirementType
        {
            get => _selectedCapRequirementType;
            set
            {
                SetProperty(ref _selectedCapRequirementType, value);
                StatusUpdated();
            }
        }
        #endregion

        #region Power Supply
        /// <summary>
        /// Auto-property, so assigning a new list raises no change notification.
        /// </summary>
        public IEnumerable<IPowerSupplyListItem> PowerSupplyList { get; set; }

        public string PowerSupplyText
        {
            get => _powerSupplyText;
            set => SetProperty(ref _powerSupplyText, value);
        }

        /// <summary>
        /// Power frequency selected by the user
        /// </summary>
        public PowerFrequency SelectedPowerFrequency
        {
            get => _selectedPowerFrequency;
            set
            {
                SetProperty(ref _selectedPowerFrequency, value);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Power voltage selected by the user
        /// </summary>
        public PowerSupplyViewModel SelectedPowerSupply
        {
            get => _selectedPowerSupply;
            set
            {
                SetProperty(ref _selectedPowerSupply, value);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Calls StatusUpdated with true, as CycleOptionSelection does, while most other setters
        /// here use the parameterless call.
        /// </summary>
        public int ModelsFilterSelection
        {
            get => _modelsFilterSelection;
            set
            {
                SetProperty(ref _modelsFilterSelection, value);
                StatusUpdated(true);
            }
        }

        /// <summary>
        /// Only TableNeedsReCalc is raised on a real change outside loading. ObbemexSysPdIsUpdated
        /// is left alone, unlike the capacity and temperature inputs.
        /// </summary>
        public int CycleOptionSelection
        {
            get => _cycleOptionSelection;
            set
            {
                //Setting cycleOption to indicate need to recalc
                if (_cycleOptionSelection != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }
                SetProperty(ref _cycleOptionSelection, value);
                StatusUpdated(true);
            }
        }

        public bool IsUsingSynchronousMotor
        {
            get => _isUsingSynchronousMotor;
            set => SetProperty(ref _isUsingSynchronousMotor, value);
        }


        #endregion

        #region Tempature Options β

        /// <summary>
        /// True if FPD or low temp preset is selected
        /// </summary>
        public bool IsLowTempPreset
        {
            get => _isLowTempPreset;
            set => SetProperty(ref _isLowTempPreset, value);
        }
        /// <summary>
        /// True if FPD or medium temp preset is selected
        /// </summary>
        public bool IsMediumTempPreset
        {
            get => _isMediumTempPreset;
            set => SetProperty(ref _isMediumTempPreset, value);
        }
        /// <summary>
        /// True if FPD or high temp preset is selected
        /// </summary>
        public bool IsHighTempPreset
        {
            get => _isHighTempPreset;
            set => SetProperty(ref _isHighTempPreset, value);
        }
        /// <summary>
        /// True if FPD or Asercom preset is selected
        /// </summary>
        public bool IsAsercomPreset
        {
            get => _isAsercomPreset;
            set => SetProperty(ref _isAsercomPreset, value);
        }
        /// <summary>
        /// True if the Asercom preset is available
        /// </summary>
        public bool IsAsercomPresetAvailable
        {
            get => _isAsercomPresetAvailable;
            set => SetProperty(ref _isAsercomPresetAvailable, value);
        }
        /// <summary>
        /// Stored flag only; no setter in this part computes it from the operating conditions.
        /// </summary>
        public bool OpCondsInAsercomEnvelope
        {
            get => _opCondsInAsercomEnvelope;
            set => SetProperty(ref _opCondsInAsercomEnvelope, value);
        }
        /// <summary>
        /// True if FPD or Obbemex preset is selected
        /// </summary>
        public bool IsObbemexPreset
        {
            get => _isObbemexPreset;
            set => SetProperty(ref _isObbemexPreset, value);
        }
        public string LowTempPresetToolTip
        {
            get => _lowTempPresetToolTip;
            set => SetProperty(ref _lowTempPresetToolTip, value);
        }
        public string MidTempPresetToolTip
        {
            get => _midTempPresetToolTip;
            set => SetProperty(ref _midTempPresetToolTip, value);
        }
        public string HighTempPresetToolTip
        {
            get => _highTempPresetToolTip;
            set => SetProperty(ref _highTempPresetToolTip, value);
        }
        #endregion

        #region Region β
        /// <summary>
        /// True if region is AHRI
        /// </summary>
        public bool RegionIsAhri
        {
            // The single stored region flag; RegionIsEn below is its negation with no field of its
            // own.
            get => _regionIsAhri;
            set
            {
                //Setting region to indicate need to recalc
                if (_regionIsAhri != value && !_loadingInProgress)
                {
                    TableNeedsReCalc = true;
                }

                SetProperty(ref _regionIsAhri, value);
                // RegionIsEn has no setter path of its own that notifies, so its event is raised
                // here by name, or a control bound to the EN option would keep showing the old
                // state.
                RaisePropertyChanged("RegionIsEn");
                StatusUpdated();
            }
        }
        /// <summary>
        /// True if region is EN 
        /// </summary>
        public bool RegionIsEn
        {
            get => !RegionIsAhri;
            // Setting RegionIsEn = true runs the RegionIsAhri setter with false. If the region was
            // AHRI, that marks the table for recalculation and raises both region events.
            set => RegionIsAhri = !value;
        }        
        #endregion

        public PerformanceViewModel Performance
        {
            get => _performance;
            set { SetProperty(ref _performance, value); }
        }
        /// <summary>
        /// Routes to the selection of the current View: condensing unit, compressor or component.
        /// Any other View, such as NotSet, reads as null.
        /// </summary>
        public SelectionListRowViewModel SelectedBaseModel
        {
            get
            {
                switch (View)
                {
                    case ProductGroup.CondensingUnits:
                        return SelectedCondensingUnit;
                    case ProductGroup.Compressors:
                        return SelectedCompressor;
                    case ProductGroup.Components:
                        return SelectedComponent;
                    default:
                        return null;
                }
            }
            set
            {
                // Captures the previous index before the assignment changes what the getter
                // returns. A null selection counts as index 0, so a change between no selection
                // and a model whose Index is 0 counts as no change.
                int prevSelectedIndex = SelectedBaseModel?.BaseModel.Index ?? 0; 
                // For a View outside the three groups, no case matches: the value is not stored
                // and the getter still returns null.
                switch (View)
                {
                    case ProductGroup.CondensingUnits:
                        SelectedCondensingUnit = value;
                        if (SelectedCondensingUnit != null)
                        {
                            // Only condensing units carry their own CO2 flag; the compressor and
                            // component cases below always clear it.
                            IsCo2Unit = SelectedCondensingUnit.BaseModel.IsCo2Unit;
                        }
                        else
                        {
                            IsCo2Unit = false;
                        }
                        break;
                    case ProductGroup.Compressors:
                        SelectedCompressor = value;
                        IsCo2Unit = false;
                        break;
                    case ProductGroup.Components:
                        SelectedComponent = value;
                        IsCo2Unit = false;
                        break;
                }
                // Evaluated after the assignment, so the getter now returns the new selection.
                // Custom styling is cleared only when the index really changes and no project is
                // loading.
                if ((SelectedBaseModel?.BaseModel.Index ?? 0) != prevSelectedIndex && !_loadingInProgress)
                {
                    ClearCustomControlStyling();
                }
                // Raise property changed events
                RaisePropertyChanged("HeaderRefrigerant");
                // The names raised here are derived getters without setters, so bindings refresh
                // only when these events fire. A new property that depends on the selection must
                // be added to this list or its control will keep the old value.
                RaisePropertyChanged("HeaderVoltageAndPhase");
                RaisePropertyChanged("HeaderModelName");
                RaisePropertyChanged("ShowCompressorView");
                RaisePropertyChanged("ShowLiqOrSubcooling");
                RaisePropertyChanged("ObbemexPresetAvailable");
                RaisePropertyChanged("IsCompressorOrHlr");
                RaisePropertyChanged("ShowSystemDiagram");
                RaisePropertyChanged("ShowComponentSystemDiagram");
                RaisePropertyChanged("CompressorIsSelected");
                RaisePropertyChanged("IsEviTranscritical");
                RaisePropertyChanged("IsEviSubcritical");
                RaisePropertyChanged("IsEviSupercritical");
                RaisePropertyChanged("IsEviSetupFlashTank");
                RaisePropertyChanged("IsEviSetupEcoHX");
                RaisePropertyChanged("UseDefaultCompDiagram");
                RaisePropertyChanged("IsMusselEvi");
                RaisePropertyChanged("IsMusselTranscritical");
                RaisePropertyChanged("ARCVisible");
                RaisePropertyChanged("SpeedRequirementLabel");
                RaisePropertyChanged("TemperatureRefShortNameForERP");
                RaisePropertyChanged("IsDisplayCondTempBubbleAndDew");
                RaisePropertyChanged("CondSelectedIndex");
                RaisePropertyChanged("DefaultTableExportParamNames");
                RaisePropertyChanged("ShowFixSpeedCompOption");
                RaisePropertyChanged("ShowCycleOption");
                RaisePropertyChanged("IsNewCoolLTBooster");
                RaisePropertyChanged("IsCo2InjectionPWM");
                RaisePropertyChanged("SubcoolingIsNegative"); 
                RaisePropertyChanged("ShowPreferences");
            }
        }

        /// <summary>
        /// In pack mode with exactly one model, the header shows that model's refrigerant;
        /// otherwise it shows the selected base model's, or an empty string when nothing is
        /// selected.
        /// </summary>
        public string HeaderRefrigerant 
        { 
            get
            {
                if (ShowPackAnnualRunningCost && CurrentPack != null && CurrentPack.ModelsInPack.Count == 1)
                {
                    return CurrentPack.ModelsInPack.FirstOrDefault()?.Refrigerant?.Name ?? string.Empty;
                }
                else if (SelectedBaseModel != null)
                {
                    return SelectedBaseModel.BaseModel.Refrigerant.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Unlike the refrigerant and model-name headers, this accepts any non-empty pack. A pack
        /// of several models shows the first model's voltage and phase.
        /// </summary>
        public string HeaderVoltageAndPhase
        {
            get
            {
                if (ShowPackAnnualRunningCost && CurrentPack != null && CurrentPack.ModelsInPack.Count > 0)
                {
                    return CurrentPack.ModelsInPack.FirstOrDefault()?.VoltageAndPhase ?? string.Empty;
                }
                else if (SelectedBaseModel != null)
                {
                    return SelectedBaseModel.BaseModel.VoltageAndPhase;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// In pack mode with one model, the name is built as count and name. For example,
        /// NumberInPack 3 and Name M give "3 x M". Otherwise the selected model's plain name is
        /// shown.
        /// </summary>
        public string HeaderModelName
        {
            get
            {
                if (ShowPackAnnualRunningCost && CurrentPack != null && CurrentPack.ModelsInPack.Count == 1)
                {
                    return $"{CurrentPack.ModelsInPack.FirstOrDefault()?.NumberInPack ?? 0} x {CurrentPack.ModelsInPack.FirstOrDefault()?.Name ?? string.Empty}";
                }
                else if (SelectedBaseModel != null)
                {
                    return SelectedBaseModel.BaseModel.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        #region Compliance
        /// <summary>
        /// Indicates whether ERP compliance is on or off
        /// </summary>
        public bool IsErpCompliant
        {
            get => _isErpCompliant;
            set => SetProperty(ref _isErpCompliant, value);
        }

        /// <summary>
        /// Authentication fails only when a key is required; then a missing key file or an invalid
        /// key fails it. With KeyRequired false, KeyAuthPassed is always true.
        /// </summary>
        public bool KeyAuthFailed =>
            VersionStatus.KeyRequired && (!VersionStatus.KeyFileExists || VersionStatus.IsInvalidKey);
        public bool KeyAuthPassed => !KeyAuthFailed;

        public bool InvalidDataVersion => VersionStatus.IsInvalidVersion;
        #endregion

        /// <summary>
        /// Builds a comma-separated list of translation keys, then translates it in the configured
        /// language. For a condensing unit with a Heating requirement and speed shown:
        /// "[key.HeatingCapacity],[key.Power],[key.COP],[key.Current],[key.MassFlow]," followed by
        /// SpeedLabel. Compressor and component views use the suction mass flow key instead.
        /// </summary>
        public string DefaultTableExportParamNames => LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language,
            ((UseRequirement && SelectedCapRequirementType == CapacityRequirementType.Heating)
                                    ? "[key.HeatingCapacity]"
                                    : "[key.Capacity]") +
                                ",[key.Power],[key.COP],[key.Current]," +
                                (View == ProductGroup.CondensingUnits ? "[key.MassFlow]" : "[key.SuctionMassFlow]") +
                                (UseRequirement && ShowSpeed ? "," + SpeedLabel : ""));

        /// <summary>
        /// Same pattern as the table export names, but the capacity key never switches to heating,
        /// no speed column is added, and the list always ends with the displacement key.
        /// </summary>
        public string DefaultSelectionListExportParamNames => LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language,
            "[key.Capacity],[key.Power],[key.COP],[key.Current]," +
                    (View == ProductGroup.CondensingUnits ? "[key.MassFlow]" : "[key.SuctionMassFlow]") +
                    ",[key.Displacement]");
        #region Product To Select
        /// <summary>
        /// True if component view is selected
        /// </summary>
        public bool IsComponentView => View == ProductGroup.Components;
        /// <summary>
        /// True if condensing unit view is selected
        /// </summary>
        public bool IsCondensingUnitView => View == ProductGroup.CondensingUnits;
        /// <summary>
        /// True if compressor view is selected
        /// </summary>
        public bool IsCompressorView => View == ProductGroup.Compressors;
        /// <summary>
        /// True is compressor and selected. False if condensing unit is selected and compressor view is selected as the requirement type.
        /// </summary>
        public bool CompressorIsSelected => View == ProductGroup.Compressors && SelectedBaseModel != null;
        /// <summary>
        /// True if compressor view is selected, or if the selected base model is a Hot liquid recovery
        /// </summary>
        public bool IsCompressorOrHlr =>
            View == ProductGroup.Compressors || (SelectedBaseModel != null && SelectedBaseModel.BaseModel.IsHLR);
        /// <summary>
        /// True if condensing unit view is selected, and the selected base model is not a hot liquid recovery
        /// </summary>
        public bool IsNonHlrCondensingUnit => View == ProductGroup.CondensingUnits 
                                           && (SelectedBaseModel == null || !SelectedBaseModel.BaseModel.IsHLR);
        /// <summary>
        /// The == false tests on nullable bools make a null selection yield false, so this needs a
        /// selected component that is none of the three CO2 valve types.
        /// </summary>
        public bool IsDisplayCondTempBubbleAndDew =>
            IsComponentView && SelectedBaseModel?.BaseModel?.IsCo2ExpansionPWM == false
                            && SelectedBaseModel?.BaseModel?.IsCo2InjectionPWM == false
                            && SelectedBaseModel?.BaseModel?.IsCo2SuctionDuty == false;

        /// <summary>
        /// The ?? false guards make both CO2 component flags false when no model is selected or the
        /// view is not Components.
        /// </summary>
        public bool IsCo2InjectionPWM => IsComponentView && (SelectedBaseModel?.BaseModel?.IsCo2InjectionPWM ?? false);
        public bool IsCo2SuctionDuty => IsComponentView && (SelectedBaseModel?.BaseModel?.IsCo2SuctionDuty ?? false);
        /// <summary>
        /// EVI Transcritical case
        /// </summary>
        public bool IsEviTranscritical =>
            (SelectedBaseModel?.BaseModel?.IsEvi ?? false)
            && (SelectedBaseModel?.BaseModel?.Refrigerant?.IsCO2 ?? false);

        /// <summary>
        /// Uses the IsTranscritical operating state, where IsEviTranscritical above checks for a
        /// CO2 refrigerant.
        /// </summary>
        public bool IsEviSupercritical => IsTranscritical && (SelectedBaseModel?.BaseModel?.IsEvi ?? false);

        /// <summary>
        /// EVI Subcritical case
        /// </summary>
        public bool IsEviSubcritical => !IsTranscritical && 
                                        (SelectedBaseModel?.BaseModel?.IsEvi ?? false)
                                        && (SelectedBaseModel?.BaseModel?.Refrigerant?.IsCO2 ?? false);
        /// <summary>
        /// EviSetupFilterIndex 1 selects the flash tank setup and 0 the economizer HX setup. Any
        /// other index makes both false, and both need a Mussel compressor.
        /// </summary>
        public bool IsEviSetupFlashTank => (SelectedBaseModel?.BaseModel?.IsMusselCompressor ?? false) 
                                           && EviSetupFilterIndex == 1;
        public bool IsEviSetupEcoHX => (SelectedBaseModel?.BaseModel?.IsMusselCompressor ?? false)
                                           && EviSetupFilterIndex == 0;
        #endregion

        #region Buttons
        /// <summary>
        /// The custom families, editor and tables options are all off in the Components view and
        /// while no product group is chosen. Tables also need passing key authentication.
        /// </summary>
        public bool CustomFamiliesAvailable => CustomFamilies.Any() 
                                               && View != ProductGroup.Components && View != ProductGroup.NotSet;
        public bool CustomUnitsEditorAvailable => View != ProductGroup.Components && View != ProductGroup.NotSet;

        public bool CustomTablesEnabled => KeyAuthPassed && View != ProductGroup.Components && View != ProductGroup.NotSet;

        public bool CustomFamiliesEnabled => View != ProductGroup.Components && View != ProductGroup.NotSet;

        /// <summary>
        /// False when Display is null or no model is selected; Display's setter raises this name
        /// when it is replaced.
        /// </summary>
        public bool AddDelayOnSystemPressureDrop => (Display?.ShowSystemPressureDrop ?? false)
            && (SelectedBaseModel?.IsLiquidLineFilterDrier ?? false);

        /// <summary>
        /// The != true tests let a null selection count as not a transcritical valve, so in the
        /// Components view the preset is available before any model is selected.
        /// </summary>
        public bool ObbemexPresetAvailable => View == ProductGroup.Components && SelectedBaseModel?.IsTranscritValve != true
                                            && SelectedBaseModel?.IsHeatReclaimTranscrit != true;

        public bool AllowAhriDataSheet => !IsTranscritical;

        /// <summary>
        /// Results count as visible only with list rows, a chosen product group and pack results
        /// hidden. The data sheet, table export and multiple-model flags below build on it.
        /// </summary>
        public bool ResultsAreVisible => SelectionListRows.Count > 0 && View != ProductGroup.NotSet && !PackResultsVisible;
        public bool DataSheetAvailable => ResultsAreVisible && !IsComponentView;
        public bool TableExportAvailable => ResultsAreVisible && !IsComponentView;
        public bool MultipleModelsAreSelected => ResultsAreVisible || PackResultsVisible;

        public bool PolynomialsMenuAvailable => PolynomialsExportAvailable || CoefficientExportAvailable;
        /// <summary>
        /// Starts from compressor view with rows, then blocks transcritical selections in imperial
        /// units. For example, a transcritical compressor shown in imperial units returns false
        /// even with results visible. Mussel compressors are also excluded.
        /// </summary>
        public bool PolynomialsExportAvailable
        {
            get
            {
                bool allowPolynomialExport = View == ProductGroup.Compressors && SelectionListRows.Count > 0;
                if (IsTranscritical && UserDetails.Units == MeasurementUnits.Imperial)
                {
                    allowPolynomialExport = false;
                }
                return allowPolynomialExport && ResultsAreVisible && SelectedBaseModel != null 
                                   && !SelectedBaseModel.BaseModel.IsMusselCompressor;

            }
        }
        /// <summary>
        /// Needs a selected compressor with visible results that uses 20 coefficients and is not a
        /// Mussel compressor; together with the polynomial flag it drives PolynomialsMenuAvailable.
        /// </summary>
        public bool CoefficientExportAvailable => View == ProductGroup.Compressors 
                                                  && SelectedBaseModel != null
                                                  && ResultsAreVisible 
                                                  && SelectedBaseModel.BaseModel.IsUsing20Coefficients
                                                  && !SelectedBaseModel.BaseModel.IsMusselCompressor;
        public bool DocumentationUrlAvailable => !string.IsNullOrWhiteSpace(DocumentationUrl);
        public bool SparePartsUrlAvailable => !string.IsNullOrWhiteSpace(SparePartsUrl);

        #region Select Free/Online Limitations Display
        /// <summary>
        /// These availability and visibility flags are constants, so every binding to them always
        /// shows or enables its control.
        /// </summary>
        public bool ComponentTabAvailable => true; 
        public bool IsNotComponentOnlyTab => true;
        public bool SparePartsButtonVisible => true;

        public bool SelectOnlineAvailable => true;
        public bool OnlineAuthAvailable => true;

        public bool DocumentationButtonVisible => true;
        public bool MailAvailable => true;

        #endregion

        #endregion

        #region Settings β
        /// <summary>
        /// True if advance seach filters is visible
        /// </summary>
        public bool ShowAdvanceSearch =>
            ShowReqSelection && !ShowAnnualRunningCost && !IsComponentView;
        public bool ShowModelsFilter => Display.ShowModelsFilter && !ShowPackAnnualRunningCost;
        /// <summary>
        /// True if the requirement control should be shown
        /// </summary>
        public bool ShowRequirement => !ShowAnnualRunningCost
                                    && ShowReqForSelectedFamily;
        /// <summary>
        /// The standard display is hidden by either pack mode or the annual running cost view.
        /// </summary>
        public bool ShowStandardDisplay => !ShowPack && !ShowAnnualRunningCost;

        public bool ShowCVInputs => Display?.ShowCVInputs ?? false;
        /// <summary>
        /// ShowPack switches between the multiple and single pickers for refrigerant and power
        /// supply; each pair is exact complements.
        /// </summary>
        public bool ShowMultipleRefrigerants => !ShowPack;
        public bool ShowMultiplePowerSupplies => !ShowPack;
        public bool ShowSingleRefrigerant => ShowPack;
        public bool ShowSinglePowerSupply => ShowPack;
        public bool ShowReqSelection => !ShowPack;

        /// <summary>
        /// Replacing Display raises the two derived flags that read it, since they have no fields
        /// of their own.
        /// </summary>
        public DisplayViewModel Display
        {
            get => _display;
            set
            {
                SetProperty(ref _display, value);
                RaisePropertyChanged("AddDelayOnSystemPressureDrop");
                RaisePropertyChanged("ShowModelsFilter");
            }
        }

        public bool ShowModelNameFilterBox
        {
            get => _showModelNameFilterBox;
            set => SetProperty(ref _showModelNameFilterBox, value);
        }

        public bool ShowCustomFamilies
        {
            get => _showCustomFamilies;
            set
            {
                SetProperty(ref _showCustomFamilies, value);
                StatusUpdated();
            }
        }
        /// <summary>
        /// Private input to ShowRequirement; that flag is false in the running cost view whatever
        /// this holds.
        /// </summary>
        private bool ShowReqForSelectedFamily
        {
            get => _showReqForSelectedFamily;
            set => SetProperty(ref _showReqForSelectedFamily, value);
        }
        public bool ShowSelectedModelInfo
        {
            get => _showSelectedModelInfo;
            set => SetProperty(ref _showSelectedModelInfo, value);
        }
        public bool ShowErpFilter
        {
            get => _showErpFilter;
            set => SetProperty(ref _showErpFilter, value);
        }

        public bool ShowSeprReport
        {
            get => _showSeprReport;
            set => SetProperty(ref _showSeprReport, value);
        }

        /// <summary>
        /// Turning this on first switches off pack mode and the ERP filter and resets the ERP
        /// filter index to 0; turning it off changes nothing else. The derived display flags are
        /// then raised by name.
        /// </summary>
        public bool ShowAnnualRunningCost
        {
            get => _showAnnualRunningCost;
            set
            {
                if (value)
                {
                    ShowPack = false;
                    ShowErpFilter = false;
                    ErpFilterIndex = 0;
                }
                SetProperty(ref _showAnnualRunningCost, value);
                RaisePropertyChanged("ShowStandardDisplay");
                RaisePropertyChanged("ShowAdvanceSearch");
                RaisePropertyChanged("ShowRequirementOptions");
            }
        }

        /// <summary>
        /// Hidden only when the selected model is oil management; with no selection it stays
        /// visible.
        /// </summary>
        public bool ShowPreferences { get
            {
                if (SelectedBaseModel?.BaseModel?.IsOilManagement ?? false)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Needs a selection, then requires visible results and either compressor view or a hot
        /// liquid recovery model.
        /// </summary>
        public bool ShowSystemDiagram
        {
            get
            {
                if (SelectedBaseModel == null)
                {
                    return false;
                }
                return IsCompressorOrHlr && ResultsAreVisible;
            }
        }
        /// <summary>
        /// Shown for a selected component with visible results, except oil management models.
        /// </summary>
        public bool ShowComponentSystemDiagram
        {
            get
            {
                if (SelectedBaseModel == null)
                {
                    return false;
                }
                return IsComponentView && ResultsAreVisible 
                       && SelectedBaseModel?.BaseModel?.IsOilManagement != true;
            }
        }

        /// <summary>
        /// Offered only without a requirement, for a tandem model that is a Mussel compressor in
        /// compressor view or a Mussel unit in condensing unit view.
        /// </summary>
        public bool ShowFixSpeedCompOption
        {
            get
            {
                if (SelectedBaseModel == null)
                {
                    return false;
                }
                return !UseRequirement
                       && ((IsCompressorView && (SelectedBaseModel?.BaseModel?.IsMusselCompressor ?? false))
                           || (IsCondensingUnitView && (SelectedBaseModel?.BaseModel?.IsMusselUnit ?? false)))
                       && (SelectedBaseModel?.BaseModel?.IsTandemCompressor ?? false);
            }
        }

        public bool ShowBackgroundHighlight
        {
            get => _showBackgroundHighlight;
            set => SetProperty(ref _showBackgroundHighlight, value);
        }

        /// <summary>
        /// Unlike the other Show toggles in this section, changing comparison mode also calls
        /// StatusUpdated.
        /// </summary>
        public bool ShowComparison
        {
            get => _showComparison;
            set
            {
                SetProperty(ref _showComparison, value);
                StatusUpdated();
            }
        }

        public bool ShowConnectionTypeFilter
        {
            get => _showConnectionTypeFilter;
            set => SetProperty(ref _showConnectionTypeFilter, value);
        }

        public bool ShowMOPFlagFilter
        {
            get => _showMOPFlagFilter;
            set => SetProperty(ref _showMOPFlagFilter, value);
        }

        public bool ShowEqualizerTypeFilter
        {
            get => _showEqualizerTypeFilter;
            set => SetProperty(ref _showEqualizerTypeFilter, value);
        }

        #endregion
    }
}
