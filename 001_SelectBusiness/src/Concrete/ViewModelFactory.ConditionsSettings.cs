using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Works for a null project too: only the default limits, the critical-point flags and the
        /// family type selection are set then. With a project, calcOptimizedPressure decides
        /// whether a new-cool medium-temperature compressor recomputes OptimizedP2 or shows the
        /// value already stored in the operating conditions.
        /// </summary>
        private ConditionsSettingsViewModel GetConditionsSettingsForProject(ProjectModel project, MeasurementUnits units, bool calcOptimizedPressure = false)
        {
            ConditionsSettingsViewModel viewModel = new ConditionsSettingsViewModel();

            // The units chosen here drive every ConvertFromSI call below, which turns the SI
            // values held by the project into what the view shows.
            viewModel.Units = units;

            //setup limits
            viewModel.MinEvap = -200;
            // These bounds are plain numbers, not passed through ConvertFromSI. For Imperial only
            // the four upper bounds are replaced below, so the lower bounds -200 and 0 are the
            // same in both unit systems.
            viewModel.MaxEvap = 200;
            viewModel.MinCond = -200;
            viewModel.MaxCond = 200;
            viewModel.MinPressureDrop = 0;
            viewModel.MaxPressureDrop = 1000;
            viewModel.MinTgc = -200;
            viewModel.MaxTgc = 200;

            // Both flags stay false unless the project has a refrigerant; at most one of them is
            // set below, depending on the transcritical decision.
            viewModel.IsCondPressCritPoint = false;
            viewModel.IsCondTempCritPoint = false;


            if (units == MeasurementUnits.Imperial)
            {
                viewModel.MaxCond = 392;
                viewModel.MaxEvap = 392;
                viewModel.MaxPressureDrop = 9999;
                viewModel.MaxTgc = 392;
            }


            if (project != null) //values are in SI
            {
                // oc is the project's current operating conditions; later steps change it in place
                // and assign it back to the project, so the view model and the saved project see
                // the same values.
                OpConditions oc = project.GetCurrentOperationConditions();
                BaseModel baseModel = null;

                Refrigerant r = project.Refrigerant;
                if (r != null)
                {
                    // Transcritical means a CO2 refrigerant whose condensing input lies above the
                    // critical point: temperature against critTemp when useCondTemp is set,
                    // otherwise pressure against critPress. Example: useCondTemp true,
                    // CondensingTemperature 35, critTemp 31 gives true.
                    bool isTranscrit = r.isCO2 && (oc.useCondTemp && oc.CondensingTemperature > r.critTemp || !oc.useCondTemp && oc.CondensingPressure > r.critPress);
                    // When a base model is chosen, its own isTL() answer replaces the test above,
                    // but only if the lookup finds the model. baseModel is set back to null so the
                    // later block fetches it again on its own terms.
                    if (project.BaseModelIndex != null && isTranscrit)
                    {
                        baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                        isTranscrit = baseModel != null ? baseModel.isTL() : isTranscrit;
                        baseModel = null;
                    }
                    if (isTranscrit)
                    {
                        viewModel.IsTranscrit = true;
                        oc.IsTranscritMode = true;
                        // A pressure 0.01 above critPress. When the user entered a temperature,
                        // the input switches to pressure and is set to this value, because above
                        // the critical point condensing is given as a pressure.
                        double cp = r.critPress + 0.01;
                        if (oc.useCondTemp)
                        {
                            oc.useCondTemp = false;
                            oc.CondensingPressure = cp;
                        }
                        // True only when the pressure equals cp exactly: either it was just forced
                        // above, or it was stored with that same value earlier.
                        viewModel.IsCondPressCritPoint = oc.CondensingPressure == cp;

                        //this might change the state of the project which will be saved later...:
                        oc.calculateCycle(r);
                        // calculateCycle runs before the conditions are put back on the project,
                        // so the saved project and the base-model calculation further down both
                        // use the recomputed cycle.
                        project.OperatingConditions = oc;

                        // Only a project with a user id is saved; otherwise the changes live only
                        // on this in-memory project object.
                        if (project.UserId != null)
                        {
                            this._projectRepository.UpdateCurrentProject(project, project.UserId.Value);
                        }
                    }
                    else
                    {
                        // Outside transcritical mode the temperature critical-point flag comes
                        // from the operating conditions instead of the pressure check.
                        viewModel.IsCondTempCritPoint = oc.IsCondTempCritical(r);

                        // IsTranscritMode is nullable: null and true are both reset to false and
                        // saved, so a project leaving CO2 or transcritical range loses the mode. A
                        // stored false causes no save.
                        if (oc.IsTranscritMode == null || (bool)oc.IsTranscritMode == true)
                        {
                            oc.IsTranscritMode = false;
                            project.OperatingConditions = oc;
                            if (project.UserId != null)
                            {
                                this._projectRepository.UpdateCurrentProject(project, project.UserId.Value);
                            }
                        }
                    }
                }
                viewModel.MusselAutoMode = project.MusselAutoMode;
                // Copies the operating conditions into the view model after the transcritical
                // adjustment above, so the forced condensing pressure is what the view shows.
                SetConditionsSettingsFromOpConds(ref viewModel, oc, units);

                viewModel.View = project.View;

                viewModel.IsElectroValveSelected = false;
                viewModel.BaseModelIndex = project.BaseModelIndex;
                viewModel.SpeedLabelKey = SpeedLabel.CompressorSpeed;
                viewModel.CycleOptionIndex = project.CycleOptionIndex;

                // Defaults used when no base model is found: non-synchronous with one pole pair,
                // which later turns the speed type to Hz.
                bool isSync = false;
                int polePairs = 1;
                if (project.BaseModelIndex != null)
                {
                    baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                    if (baseModel != null)
                    {
                        isSync = baseModel.IsSynchronous();
                        polePairs = baseModel.PolePairs;

                        // A nominal speed of 0 is treated as unset and taken from the base model;
                        // the power supply, however, is always replaced by the model's.
                        project.NominalSpeed = project.NominalSpeed == 0 ? baseModel.NominalSpeed : project.NominalSpeed;
                        project.PowerSupply = baseModel.powerSupply;

                        if (baseModel.Type != BaseModelType.Component)
                        {
                            // Component-type models are not calculated here. The rest calculate
                            // against oc, as a condensing unit in the CondensingUnits view and as
                            // a component in every other view.
                            baseModel.calculate(oc, (project.View == ProductGroup.CondensingUnits ? ProductClass.CondUnit : ProductClass.Component));
                        }

                        // The label switches to drive frequency for family category values 10
                        // through 19 inclusive, and for any non-synchronous model.
                        if ((baseModel.FamilyCategoryValue() >= 10 && baseModel.FamilyCategoryValue() <= 19) || !isSync)
                        {
                            viewModel.SpeedLabelKey = SpeedLabel.DriveFrequency;
                        }

                        if (project.View == ProductGroup.CondensingUnits)
                        {
                            // In the CondensingUnits view the base model is cast to
                            // CondensingUnit; ERP compliance is any SeprStatus above zero.
                            CondensingUnit cu = (CondensingUnit)baseModel;
                            viewModel.IsErpCompliant = cu.SeprStatus > 0;
                            if (cu.comp.isInverter())
                            {
                                viewModel.SpeedLabelKey = SpeedLabel.DriveFrequency;
                            }

                            // Booster-compatible units force the booster cycle option and show the
                            // flash tank pressure with a fixed range of 30 to 60 in SI, converted
                            // to the display units.
                            if (cu.IsBoosterCycleCompatible)
                            {
                                viewModel.CycleOptionIndex = (int)SystemCycleOptions.BoosterSystem;
                                viewModel.InputFlashTankPressure = UnitConversions.ConvertFromSI(oc.FlashTankAbsPressure, Params.EvapPressure, units);
                                viewModel.MinFlashTankPress = UnitConversions.ConvertFromSI(30, Params.EvapPressure, units);
                                viewModel.MaxFlashTankPress = UnitConversions.ConvertFromSI(60, Params.EvapPressure, units);
                            }

                            // Line diameters and lengths are converted with the system-charge
                            // parameters; evaporator volume and filling level are copied without
                            // conversion.
                            viewModel.LiquidLineDiameter = UnitConversions.ConvertFromSI(oc.liquidLineDiameter, Params.SystemChargeInputDiameter, units);
                            viewModel.LiquidLineLength = UnitConversions.ConvertFromSI(oc.liquidLineLength, Params.SystemChargeInputLength, units);

                            viewModel.SuctionLineDiameter = UnitConversions.ConvertFromSI(oc.suctionLineDiameter, Params.SystemChargeInputDiameter, units);
                            viewModel.SuctionLineLength = UnitConversions.ConvertFromSI(oc.suctionLineLength, Params.SystemChargeInputLength, units);

                            viewModel.EvaporatorInnerVolume = oc.evaporatorInnerVol;
                            viewModel.EvaporatorFillingLevel = oc.evaporatorFillingLevel;
                        }
                        else if (project.View == ProductGroup.Components && baseModel.Type != BaseModelType.Component)
                        {
                            // The default differential is condensing minus evaporating pressure
                            // minus obbemexPD. Solenoid valves use the model's own calculated
                            // differential instead.
                            double pressureDiff = oc.CondensingPressure - oc.EvaporatingPressure - oc.obbemexPD;
                            if(((Component)baseModel).IsSolenoid)
                            {
                                pressureDiff = baseModel.getValue(Params.PressureDiff);
                            }
                            // The difference is converted as a PressureDiff. The condensing bubble
                            // temperature that follows takes the displayed condensing pressure
                            // back to SI, looks up p1_t_B on the project refrigerant and converts
                            // the result to display units; with no condensing pressure it is 0.
                            viewModel.PressureDiff = UnitConversions.ConvertFromSI(pressureDiff,
                                                                                   Params.PressureDiff, units);

                            // setting CondensingTempBubble 
                            viewModel.CondensingTempBubble = viewModel.CondensingPressure.HasValue
                                                              ? UnitConversions.ConvertFromSI(
                                                                  project.Refrigerant.p1_t_B(
                                                                      UnitConversions.ConvertToSI(
                                                                          (double)viewModel.CondensingPressure.Value,
                                                                          Params.EvapPressure, units)), Params.Temperature,
                                                                  units)
                                                              : 0;
                        }

                        // Booster values are shown only when the compressor supports the booster
                        // cycle and the conditions use it; SystemView is then turned off.
                        if (baseModel is Compressor)
                        {
                            Compressor comp = (Compressor)baseModel;
                            if (comp.IsBoosterCycleCompatible && oc.useBoosterCycle)
                            {
                                viewModel.InputFlashTankPressure = (double)UnitConversions.ConvertFromSI(oc.FlashTankAbsPressure, Params.EvapPressure, units);
                                viewModel.DiagramFlashTankTemp = (decimal)UnitConversions.ConvertFromSI(oc.FlashTankTemp, Params.Temperature, units);
                                viewModel.MinFlashTankPress = UnitConversions.ConvertFromSI(30, Params.EvapPressure, units);
                                viewModel.MaxFlashTankPress = UnitConversions.ConvertFromSI(60, Params.EvapPressure, units);
                                viewModel.SystemView = false;
                            }

                            #region setup EVI values function of filter type

                            if (comp.IsNewCoolMediumTemp)
                            {
                                // The required speed is saved here and, outside MusselAutoMode,
                                // written back at the end of this block, so any change the calls
                                // in between make to it does not stay in manual mode.
                                double hz = comp.RequiredHzSpeed;
                                {
                                    // EVI diagram values are set only for compressors that are not
                                    // booster-compatible; booster ones keep the values set just
                                    // above.
                                    if (!comp.IsBoosterCycleCompatible)
                                    {
                                        // FlashTank setup: the diagram temperature is the
                                        // compressor's FlashTankTemp value, and the diagram
                                        // pressure is the dew pressure (p1_p_D) at its TsiDew
                                        // temperature, each rounded with KRound for its parameter.
                                        if (project.EviSetupFilterIndex == (int)MusselEviSetupOptions.FlashTank)
                                        {
                                            viewModel.DiagramFlashTankTemp = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(comp.getValue(Params.FlashTankTemp, 0), Params.FlashTankTemp, units), Params.FlashTankTemp);
                                            viewModel.DiagramFlashTankPressure = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(project.Refrigerant.p1_p_D(comp.getValue(Params.TsiDew, 0)), Params.EvapPressure, units), Params.EvapPressure);
                                        }
                                        else if (project.EviSetupFilterIndex == (int)MusselEviSetupOptions.EconomizerHX)
                                        {
                                            // EconomizerHX setup: the pressure comes from the
                                            // operating conditions, and the temperature is the
                                            // bubble temperature (p1_t_B) at that pressure. The
                                            // input range widens to -1000 through 1000 in SI.
                                            viewModel.InputFlashTankPressure = (double)UnitConversions.ConvertFromSI(oc.FlashTankAbsPressure, Params.EvapPressure, units);
                                            viewModel.DiagramFlashTankTemp = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(project.Refrigerant.p1_t_B(oc.FlashTankAbsPressure), Params.Temperature, units), Params.Temperature);
                                            viewModel.DiagramFlashTankPressure = (decimal)Rounding.KRound(viewModel.InputFlashTankPressure, Params.EvapPressure);
                                            viewModel.MinFlashTankPress = UnitConversions.ConvertFromSI(-1000, Params.EvapPressure, units);
                                            viewModel.MaxFlashTankPress = UnitConversions.ConvertFromSI(1000, Params.EvapPressure, units);
                                        }
                                        else
                                        {
                                            // Any other EVI setup option shows zero for both
                                            // diagram values.
                                            viewModel.DiagramFlashTankTemp = 0;
                                            viewModel.DiagramFlashTankPressure = 0;
                                        }
                                    }

                                    // Without calcOptimizedPressure the OptimizedP2 already on the
                                    // conditions is shown unchanged.
                                    if (calcOptimizedPressure)
                                    {
                                        oc.OptimizedP2 = comp.GetOptimizedPressure(oc);
                                    }

                                    viewModel.MusselAutoDischAbsPressure = (decimal)UnitConversions.ConvertFromSI(oc.OptimizedP2, Params.DischAbsPressure, units);

                                    if (!project.MusselAutoMode)
                                    {
                                        comp.RequiredHzSpeed = hz;
                                    }
                                }
                            }

                            #endregion
                        }
                        else if (baseModel.Type == BaseModelType.Valve)
                        {
                            // Valves report whether they are electro valves. ObbemexHPV and
                            // ObbemexBPV families also show diagram values: temperature from
                            // InputFlashTankTemp (0 when unset), pressures from the model's flash
                            // tank and discharge values.
                            Component comp = (Component)baseModel;
                            viewModel.IsElectroValveSelected = comp.IsElectro;

                            if (baseModel != null && baseModel.family?.CategoryType == CategoryType.ObbemexHPV || baseModel?.family?.CategoryType == CategoryType.ObbemexBPV)
                            {
                                viewModel.DiagramFlashTankTemp = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(viewModel.InputFlashTankTemp.GetValueOrDefault(), Params.Temperature, units), Params.Temperature);
                                viewModel.DiagramFlashTankPressure = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(comp.getValue(Params.FlashTankPressure), Params.EvapPressure, units), Params.EvapPressure); 
                                viewModel.DischargePressure = Rounding.KRound(UnitConversions.ConvertFromSI(comp.getValue(Params.DischAbsPressure), Params.DischAbsPressure, units), Params.DischAbsPressure);
                            }
                        }

                        // Heat reclaim with CO2 switches both condensing inputs to pressure and
                        // uses the transcritical limits; other refrigerants use the normal heat
                        // reclaim limits.
                        if (baseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            if (baseModel.refrigerant.isCO2)
                            {
                                viewModel.CondIsTemp = false;
                                viewModel.CondIsTempBubble = false;
                                SetHeatReclaimTranscritOpCondLimits(ref viewModel, baseModel.refrigerant, oc, units);
                            }
                            else
                            {
                                SetHeatReclaimOpCondLimits(ref viewModel, baseModel.refrigerant, oc, units);
                            }
                        }

                        // The family checks below run one after another and only turn flags off or
                        // narrow limits; a later check can overwrite a limit an earlier one set.
                        if(baseModel.family.CategoryType == CategoryType.SuctionDuty
                            && baseModel.refrigerant.isCO2)
                        {
                            viewModel.CondIsTempBubble = false;
                        }

                        if(baseModel.family.CategoryType == CategoryType.ObbemexElectroExpansion)
                        {
                            Component component = (Component)baseModel;
                            // CO2 expansion or injection PWM variants switch the bubble
                            // temperature input off.
                            if (component.IsCo2ExpansionPWM || component.IsCo2InjectionPWM)
                            {
                                viewModel.CondIsTempBubble = false;
                            }
                        }

                        if (baseModel.family.CategoryType == CategoryType.LiquidLineFilterDrier)
                        {
                            SetFilterDrierOpCondLimits(ref viewModel, units);
                        }

                        // SetCVOpCondLimits overwrites MinTgc and MaxTgc from the defaults above
                        // with 31 to 45 in SI and adds flash tank and evaporating ranges.
                        if (baseModel.family.CategoryType == CategoryType.ObbemexHPV || baseModel.family.CategoryType == CategoryType.ObbemexBPV)
                        {
                            SetCVOpCondLimits(ref viewModel, oc, units);
                        }

                    }
                    // Runs whenever a base model index is set, even when the lookup returned null,
                    // and after the family limits above.
                    SetConditionsSettingsFromBaseModel(ref viewModel, baseModel, project.UseMidPointForGlide, oc);
                }

                viewModel.ValidForAsercomPreset = project.ValidForAsercomPreset;

                // Stays false outside the Components view or when no component families are
                // chosen; it then also hides the valve type filter and keeps the stored required
                // pressure difference.
                bool componentAllowsHpRange = false;

                if (project.View == ProductGroup.Components)
                {
                    viewModel.ValidForObbemexPreset = _projectManager.ValidForObbemexPreset(project, units);
                    viewModel.CondIsTempBubble = project.CondIsTempBubble;

                    // Each flag below is true when at least one chosen family has the named
                    // category; the filter visibility is derived from them.
                    if (project.ComponentFamilies.Length > 0)
                    {
                        bool isElectroExpansion = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexElectroExpansion);

                        if (baseModel != null)
                        {
                            // A selected base model with IsCo2InjectionPWM counts as
                            // electro-expansion even if no such family is chosen; otherwise the
                            // family check stands.
                            isElectroExpansion = ((Component)baseModel).IsCo2InjectionPWM ? true : isElectroExpansion;
                        }

                        bool hasValveTypes = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexHPV || f.CategoryType == CategoryType.ObbemexBPV);
                        bool hasConnectionType = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineFilterDrier || f.CategoryType == CategoryType.SuctionLineFilterDrier);
                        bool hasSuctionAccumulator = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator);
                        componentAllowsHpRange = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineSolenoid ||
                                                                                    f.CategoryType == CategoryType.HotGasSolenoid ||
                                                                                    f.CategoryType == CategoryType.SuctionLineSolenoid);
                        bool hasOilSep = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.OilSeparator);

                        // Heat reclaim only counts when the project refrigerant is CO2.
                        bool hasHeatReclaim = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.HeatReclaim) && project.Refrigerant != null && project.Refrigerant.isCO2;

                        //filters

                        viewModel.ShowConnectionTypeFilter = !(isElectroExpansion || hasValveTypes || componentAllowsHpRange || hasHeatReclaim);
                        // MOP flag and equalizer filters are hidden by the same set of families;
                        // the connection type filter is hidden by a smaller set, and the valve
                        // type filter appears only for the solenoid families.
                        viewModel.ShowMOPFlagFilter = !(isElectroExpansion || hasValveTypes || hasConnectionType || componentAllowsHpRange || hasSuctionAccumulator || hasOilSep || hasHeatReclaim);
                        viewModel.ShowEqualizerTypeFilter = !(isElectroExpansion || hasValveTypes || hasConnectionType || componentAllowsHpRange || hasSuctionAccumulator || hasOilSep || hasHeatReclaim);
                        viewModel.ShowValveTypeFilter = componentAllowsHpRange;
                    }
                    else
                    {
                        // With no component families every filter but valve type is shown.
                        viewModel.ShowConnectionTypeFilter = true;
                        viewModel.ShowMOPFlagFilter = true;
                        viewModel.ShowEqualizerTypeFilter = true;
                        viewModel.ShowValveTypeFilter = false;
                    }

                }
                else
                {
                    // The Obbemex preset only applies in the Components view.
                    viewModel.ValidForObbemexPreset = false;
                }

                // Set electricity cost
                viewModel.DayElectricityCost = project.DayElectricityCost.GetValueOrDefault();
                // Missing costs show as 0.
                viewModel.NightElectricityCost = project.NightElectricityCost.GetValueOrDefault();

                //set filter properties
                viewModel.ModelFilterIndex = project.ModelFilterIndex;
                viewModel.ErpFilterIndex = project.ErpFilterIndex;
                viewModel.EviSetupFilterIndex = project.EviSetupFilterIndex;

                //set power input
                int poleFrequency = project.PowerSupply?.frequency ?? 50;

                //set ManSelCheckBox
                viewModel.IsManualSelection = project.ManualSelection;

                // ARI checkbox
                viewModel.IsAHRI = project.ARISelected;


                //projects requirement
                viewModel.UseRequirement = oc.matchRequirement;
                // A missing requirement becomes 0 before conversion.
                viewModel.Requirement = UnitConversions.ConvertFromSI(project.Requirement.GetValueOrDefault(), Params.Capacity, units);
                viewModel.CapRequirementType = project.CapRequirementType;

                // Manual selection with solenoid families fixes the required pressure difference
                // at 0.05, set directly without unit conversion; otherwise the project's value (0
                // when null) is converted.
                if (componentAllowsHpRange && project.View == ProductGroup.Components && viewModel.IsManualSelection)
                {
                    viewModel.RequiredPressureDiff = 0.05;
                }
                else
                {
                    viewModel.RequiredPressureDiff = UnitConversions.ConvertFromSI(project.RequiredPressureDiff.GetValueOrDefault(), Params.PressureDiff, units);
                }

                // RPM is derived from the stored Hz, the pole frequency and the nominal speed,
                // which may have been taken from the base model above.
                viewModel.RpmSpeed = UnitConversions.ConvertHzToRpm(project.SpeedHz.GetValueOrDefault(), poleFrequency, project.NominalSpeed);
                viewModel.SpeedHz = project.SpeedHz.GetValueOrDefault();

                // if it's not a synchronous compressor, the speed type defaults to Hz (as in SetSpeedConfig)
                viewModel.SpeedTypeIndex = isSync ? project.SpeedTypeIndex : (int)SpeedType.SpeedTypeHz;
                viewModel.IsSynchronous = isSync;

                // The forced Hz speed type is written back to the project object; it is saved here
                // only if the speed clamp below triggers a save.
                if (viewModel.SpeedTypeIndex != project.SpeedTypeIndex)
                {
                    project.SpeedTypeIndex = viewModel.SpeedTypeIndex;
                }

                // Limits depend on the compressor index (0 when unset) and on the load percentage
                // of the operating conditions.
                viewModel.MaxSpeedHz = (double)_selectData.MaxSpeedHzForCompressorIndex(viewModel.CompressorIndex.GetValueOrDefault(), oc.percentLoaded);
                viewModel.MinSpeedHz = (double)_selectData.MinSpeedHzForCompressorIndex(viewModel.CompressorIndex.GetValueOrDefault(), oc.percentLoaded);
                viewModel.MaxSpeedRpm = UnitConversions.ConvertHzToRpm(viewModel.MaxSpeedHz, poleFrequency, project.NominalSpeed);
                viewModel.MinSpeedRpm = UnitConversions.ConvertHzToRpm(viewModel.MinSpeedHz, poleFrequency, project.NominalSpeed);

                // Range labels go through DisplayHzAsDriveFreq with the synchronous flag and pole
                // pairs found above.
                viewModel.MaxSpeedRangeHz = UnitConversions.DisplayHzAsDriveFreq(viewModel.MaxSpeedHz, isSync, polePairs);
                viewModel.MinSpeedRangeHz = UnitConversions.DisplayHzAsDriveFreq(viewModel.MinSpeedHz, isSync, polePairs);
                viewModel.NominalSpeed = project.NominalSpeed;

                // The stored speed is clamped to the compressor range. Example: SpeedHz 20 with
                // MinSpeedHz 25 sets the project to 25 Hz and to MinSpeedRpm cut to an integer,
                // then saves.
                bool update = false;
                if (viewModel.SpeedHz < viewModel.MinSpeedHz)
                {
                    project.SpeedHz = viewModel.MinSpeedHz;
                    project.RpmSpeed = (int)viewModel.MinSpeedRpm;
                    update = true;
                }
                else if (viewModel.SpeedHz > viewModel.MaxSpeedHz)
                {
                    project.SpeedHz = viewModel.MaxSpeedHz;
                    project.RpmSpeed = (int)viewModel.MaxSpeedRpm;
                    update = true;
                }

                if (update)
                {
                    // As above, only projects with a user id are saved.
                    if (project.UserId != null)
                    {
                        this._projectRepository.UpdateCurrentProject(project, project.UserId.Value);
                    }
                }

                // Percent loaded
                viewModel.PercentLoaded = project.PercentLoaded;


                viewModel.PowerFrequency = project.PowerFrequency;
                viewModel.PowerSupplyIndex = project.PowerSupplyIndex;
                if (project.PowerSupply != null)
                {
                    // Uses the power supply's own string form, which may be the one the base model
                    // set above.
                    viewModel.DefaultPowerSupplyName = project.PowerSupply.ToString();
                }

                StringBuilder sb = new StringBuilder();

                // Gathers the selected supply indexes and joins their names with ", "; for
                // supplies A and B the result is "A, B", and none gives an empty string.
                foreach (var ps in project.SelectedPowerSupplies)
                {
                    viewModel.SelectedPowerSupplyIndexes.Add(ps.index);
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(ps.ToString());
                }

                viewModel.PowerSupplyNames = sb.ToString();

                viewModel.FamiliesAreSelected = project.Families.Length > 0;

                // A fixed refrigerant index wins; otherwise the first selected refrigerant drives
                // the settings, and with neither nothing is set.
                if (project.RefrigerantIndex != null)
                {
                    SetConditionsSettingsFromRefrigerant(ref viewModel, project.Refrigerant);
                }
                else if (project.SelectedRefrigerants.Count > 0)
                {
                    SetConditionsSettingsFromRefrigerant(ref viewModel, project.SelectedRefrigerants[0]);
                }

                #region Glide List

                sb = new StringBuilder();
                StringBuilder sbWithRef = new StringBuilder();

                // Builds two lists: plain names, and names where each refrigerant whose glide is
                // not N gets a bracketed key for midpoint or dew point. Example: R1 with glide N
                // and R2 otherwise with midpoint on gives "R1, R2 ([key.MidPoint])".
                foreach (Refrigerant item in project.SelectedRefrigerants)
                {
                    viewModel.SelectedRefrigerantIndexes.Add(item.index);

                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                        sbWithRef.Append(", ");
                    }
                    sb.Append(item.name);
                    sbWithRef.Append(item.name);

                    if (item.glide.ToString() != "N")
                    {
                        sbWithRef.AppendFormat(" ({0})", project.UseMidPointForGlide ? "[key.MidPoint]" : "[key.DewPoint]");
                    }
                } 

                viewModel.UseMidPoint = project.UseMidPointForGlide;
                viewModel.RefrigerantNames = sb.ToString();
                viewModel.RefrigerantNamesWithTempRef = sbWithRef.ToString();

                #endregion Glide List

                #region Preset items

                // The three checks run on their own, so more than one may be true.
                viewModel.MatchesHighTempPresets = _projectManager.IsHighTempDefaults(project, units);
                viewModel.MatchesMedTempPresets = _projectManager.IsMedTempDefaults(project, units);
                viewModel.MatchesLowTempPresets = _projectManager.IsLowTempDefaults(project, units);

                //locations

                if (project.Location == null && _selectData.DayNightRecords.Count > 0)
                {
                    // A project without a location takes the name of the first day/night record;
                    // if there are no records, the project's null location is passed on as is.
                    viewModel.Location = _selectData.DayNightRecords[0].Name;
                    viewModel.LocationKey = GetLocationTranslationKey(viewModel.Location);
                }
                else
                {
                    viewModel.Location = project.Location;
                    viewModel.LocationKey = GetLocationTranslationKey(viewModel.Location);
                }

                // A missing currency shows as EUR.
                viewModel.Currency = project.Currency ?? "EUR";
                viewModel.CSVFormat = project.CSVFormat;

                #endregion Preset items

                // The last argument is passed along with the parameter and units to
                // GetUnitForParam: degrees Celsius, K, bar, kW, mm and m.
                viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
                viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                viewModel.PressureUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar");
                viewModel.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");

                viewModel.SysChargeDiamUnit = UnitConversions.GetUnitForParam(Params.SystemChargeInputDiameter, units, "mm");
                viewModel.SysChargeLenUnit = UnitConversions.GetUnitForParam(Params.SystemChargeInputLength, units, "m");

                // valve global filter
                viewModel.SelectedValveConnectionType = viewModel.ShowConnectionTypeFilter ? project.SelectedValveConnectionType : 0;
                // Hidden filters are reported with their default value (0, "Any") rather than the project's
                // stored choice. A stale selection therefore cannot narrow results on a filter the
                // user cannot see. The project itself is not changed.
                viewModel.SelectedValveEqualizerType = viewModel.ShowEqualizerTypeFilter ? project.SelectedValveEqualizerType : 0;
                viewModel.SelectedValveMOPFlag = viewModel.ShowMOPFlagFilter ? project.SelectedValveMOPFlag : 0;
                // System of units has no visibility flag, so the project's stored value is always
                // passed on.
                viewModel.SelectedValveSystemOfUnits = project.SelectedValveSystemOfUnits;
                viewModel.SelectedValveValveType = viewModel.ShowValveTypeFilter ? project.SelectedValveValveType : 0;

                // Component Filter ViewModel
                viewModel.ComponentFilter = GetComponentFilter(project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter);
            }

            if (project != null)
            {
                // The manufacturer filter shows only in the Components view when an OilManagement
                // family outside the LevelWater subcategory is selected.
                viewModel.ShowComponentManufacturerFilter = project.View == ProductGroup.Components && project.Families.Any(f => f.CategoryType == CategoryType.OilManagement &&
                                                                                                                                !(f.SubCategoryType == SubCategoryType.LevelWater));
                // In the Components view the requirement field shows only if some family is not
                // OilManagement; every other view always shows it.
                viewModel.ShowReqForSelectedFamily = project.View == ProductGroup.Components ? project.Families.Any(f => f.CategoryType != CategoryType.OilManagement) :
                                                                                                true;

                viewModel.IsAdvanceSearchMode = project.IsAdvanceSearchMode;
            }


            // Runs for a null project too.
            viewModel.SelectedFamilyType = GetFamilyTypeSelectionViewModel(project);

            return viewModel;
        }

        /// <summary>
        /// Builds a cascading selection: a requested manufacturer, group or model is kept only if
        /// it appears in the loaded list, otherwise the first entry or null is used. Groups load
        /// only when a manufacturer is selected, and models only when a group is selected.
        /// </summary>
        public ComponentFilterViewModel GetComponentFilter(string manufacturer, string group, string compressorModel)
        {
            ComponentFilterViewModel filterViewModel = new ComponentFilterViewModel();

            // Get Manufacturers
            filterViewModel.Manufacturers = _selectData.GetComponentFilterManufacturers();

            // A null or unknown manufacturer falls back to the first one, which is null when the
            // list is empty and stops the cascade.
            if (manufacturer != null && filterViewModel.Manufacturers.Contains(manufacturer))
            {
                filterViewModel.SelectedManufacturer = manufacturer;
            }
            else
            {
                filterViewModel.SelectedManufacturer = filterViewModel.Manufacturers.FirstOrDefault();
            }

            if (filterViewModel.Manufacturers != null && filterViewModel.SelectedManufacturer != null)
            {
                // Get Groups
                filterViewModel.Groups = _selectData.GetComponentFilterGroups(filterViewModel.SelectedManufacturer);

                if (group != null && filterViewModel.Groups.Contains(group))
                {
                    filterViewModel.SelectedGroup = group;
                }
                else
                {
                    filterViewModel.SelectedGroup = filterViewModel.Groups.FirstOrDefault();
                }

                // The models list depends on both the selected manufacturer and the selected
                // group.
                if (filterViewModel.Groups != null && filterViewModel.SelectedGroup != null)
                {
                    //Get CompressorModels
                    filterViewModel.CompressorModels = _selectData.GetComponentFilterModels(filterViewModel.SelectedManufacturer, filterViewModel.SelectedGroup);

                    if (compressorModel != null && filterViewModel.CompressorModels.Contains(compressorModel))
                    {
                        filterViewModel.SelectedCompModel = compressorModel;
                    }
                    else
                    {
                        filterViewModel.SelectedCompModel = filterViewModel.CompressorModels.FirstOrDefault();
                    }
                }
            }

            return filterViewModel;
        }

        /// <summary>
        /// Sets fixed SI ranges converted to display units: Tgc 31 to 45, flash tank temperature -5
        /// to 10, MT evaporating -20 to 5 and LT evaporating -45 to -25. They overwrite any earlier
        /// values for these fields.
        /// </summary>
        private void SetCVOpCondLimits(ref ConditionsSettingsViewModel viewModel, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.MinTgc = UnitConversions.ConvertFromSI(31, Params.Temperature, units);
            viewModel.MaxTgc = UnitConversions.ConvertFromSI(45, Params.Temperature, units);
            viewModel.MinFlashTankTemp = UnitConversions.ConvertFromSI(-5, Params.Temperature, units);
            viewModel.MaxFlashTankTemp = UnitConversions.ConvertFromSI(10, Params.Temperature, units);
            viewModel.MinEvapMT = UnitConversions.ConvertFromSI(-20, Params.Temperature, units);
            viewModel.MaxEvapMT = UnitConversions.ConvertFromSI(5, Params.Temperature, units);
            viewModel.MinEvapLT = UnitConversions.ConvertFromSI(-45, Params.Temperature, units);
            viewModel.MaxEvapLT = UnitConversions.ConvertFromSI(-25, Params.Temperature, units);
        }
    }
}
