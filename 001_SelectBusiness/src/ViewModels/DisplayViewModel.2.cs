/*
 * Builds every show/hide flag for the selection display in the constructor, from one
 * ConditionsSettingsViewModel snapshot: the product group view, the chosen base model, the
 * selected family type and the condensing inputs. The flags are set in a fixed order because
 * several read earlier ones. ResultsAvailable feeds ShowCVInputs and ShowOperatingConditions,
 * ShowCVInputs feeds ShowTables, and ShowRequiredPressureDiff feeds ShowRequirementInput.
 * ShowTranscritOpConds and DisplayForMusselAutoMode feed ShowDischargeLinePd, which is set last.
 * Nothing recomputes the get-only flags, so changed conditions need a new instance.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class DisplayViewModel
    {
        public bool ResultsAvailable { get; }
        public bool ShowAmbient { get; }
        public bool ShowSuction { get; }
        public bool ShowEvap { get; }
        public bool ShowCond { get; }
        public bool ShowLiqOrSubcooling { get; }
        public bool ShowSystemPressureDrop { get; }
        public bool ShowSystemCoolingCapacity { get; }
        public bool ShowObbemexFilters { get; }
        public bool ShowObbemexLiquidInjectionHotGasBypass { get; }
        public bool ShowPowerSelection { get; }
        public bool ShowModelsFilter { get; }
        public bool ShowCVInputs { get; }
        public bool ShowDischargeLinePd { get; }
        public bool ShowOperatingConditions { get; }
        public bool ShowOverviewHeaders { get; }
        public bool ShowTables { get; }
        public bool ShowComponentManufacturerFilter { get; }
        public bool DisplayForMusselAutoMode { get; }
        public bool ShowTranscritOpConds { get; }

        public bool ShowCoolingReqCapacity { get; set; }
        public bool ShowHeatingReqCapacity { get; set; }
        public bool ShowRequiredPressureDiff { get; }
        public bool ShowBypassCoolingCapacity { get; }
        public bool ShowCapacityHeatReclaim { get; }
        public bool ShowEvaporatorCoolingCapacity { get; }
        public bool ShowRequiredPressureDrop { get; }
        public bool ShowDiffPressAcrossComponent { get; }
        public bool ShowRequirementInput { get; }
        public bool ShowFlashTankTempForCond { get; }

        /// <summary>
        /// conditions must not be null, because it is dereferenced directly at the start. BaseModel
        /// may be null. Each `?.IsX != true` test then passes and each `?.IsX == true` test fails,
        /// so with no model the exclusion-style flags tend to show and the inclusion-style flags
        /// tend to hide.
        /// </summary>
        public DisplayViewModel(ConditionsSettingsViewModel conditions)
        {
            ResultsAvailable = (conditions.BaseModel != null && conditions.View != ProductGroup.Unknown);

            // Ambient input appears only in the condensing-units view, and even there it is hidden
            // when the conditions describe a compressor or HLR.
            ShowAmbient = (conditions.View == ProductGroup.CondensingUnits)
                && (!conditions.IsCompressorOrHlr);

            ShowSuction = conditions.View != ProductGroup.Components;

            // Evaporating input is hidden for hot-gas bypass, transcritical valve and
            // transcritical heat-reclaim models. With no base model all three tests pass, so it
            // shows.
            ShowEvap = (conditions.BaseModel?.IsHotGasBypass != true)
                && (conditions.BaseModel?.IsTranscritValve != true)
                && (conditions.BaseModel?.IsHeatReclaimTranscrit != true);

            // Condensing input shows for any compressor or HLR. Otherwise it shows only in the
            // components view, and not for transcritical valves, hot-gas solenoids or suction
            // accumulators.
            ShowCond = (conditions.IsCompressorOrHlr)
                || ((conditions.View == ProductGroup.Components)
                    && (conditions.BaseModel?.IsTranscritValve != true)
                    && (conditions.BaseModel?.IsHotGasSolenoid != true)
                    && (conditions.BaseModel?.IsSuctionAccumulator != true));
            
            // when compressor or component       
            ShowLiqOrSubcooling = (conditions.IsCompressorOrHlr)
                || ((conditions.View == ProductGroup.Components)
                    && (conditions.BaseModel?.IsHotGasBypass != true)
                    && ((conditions.BaseModel?.IsHeatReclaim != true)
                        || (conditions.BaseModel?.IsHeatReclaimTranscrit == true))
                    && (conditions.BaseModel?.IsSuctionLineFilterDrier != true)
                    && (conditions.BaseModel?.IsHotGasSolenoid != true)
                    && (conditions.BaseModel?.IsSuctionAccumulator != true)
                    && (conditions.BaseModel?.IsOilSeparator != true)
                    && (conditions.BaseModel?.IsHotGasBypassRegulator != true)
                    && (conditions.BaseModel?.IsEvapBypassRegulator != true));

            // This is a components-only input with a list of excluded model types. FamilyId 255 is
            // excluded here, and the same value alone turns on
            // ShowObbemexLiquidInjectionHotGasBypass, so a model with that family never shows
            // both.
            ShowSystemPressureDrop = (conditions.View == ProductGroup.Components)
                                     && (conditions.BaseModel?.IsHotGasBypass != true)
                                     && (conditions.BaseModel?.IsTranscritValve != true)
                                     && (conditions.BaseModel?.IsSuctionLineFilterDrier != true)
                                     && (conditions.BaseModel?.IsSolenoid != true)
                                     && (conditions.BaseModel?.IsSuctionAccumulator != true)
                                     && (conditions.BaseModel?.IsOilSeparator != true)
                                     && (conditions.BaseModel?.FamilyId != 255)
                                     && (conditions.BaseModel?.IsHotGasBypassRegulator != true)
                                     && (conditions.BaseModel?.IsEvapBypassRegulator != true);

            // Uses the same condition as ShowRequiredPressureDiff: a solenoid model in the
            // components view.
            ShowSystemCoolingCapacity = (conditions.View == ProductGroup.Components)
                                        && (conditions.BaseModel?.IsSolenoid == true);

            ShowObbemexFilters = (conditions.View == ProductGroup.Components)
                              && (conditions.BaseModel?.IsObbemexLiquidInjection != true)
                              && (conditions.BaseModel?.IsHotGasBypassRegulator != true)
                              && (conditions.BaseModel?.IsEvapBypassRegulator != true);

            ShowObbemexLiquidInjectionHotGasBypass = (conditions.BaseModel?.FamilyId == 255);

            ShowPowerSelection = conditions.View != ProductGroup.Components;

            ShowModelsFilter = conditions.View != ProductGroup.Components;

            ShowCVInputs = (conditions.BaseModel?.IsTranscritValve == true)
                                       && (ResultsAvailable)
                                       && (conditions.View == ProductGroup.Components);

            ShowOperatingConditions = (ResultsAvailable)
                                      && (conditions.BaseModel?.IsOilManagement != true);

            // Unlike ShowOperatingConditions, this ignores ResultsAvailable, so the headers show
            // even before a model is chosen.
            ShowOverviewHeaders = (conditions.BaseModel?.IsOilManagement != true);

            ShowTables = (!ShowCVInputs)
                         && (conditions.BaseModel?.IsOilManagement != true)
                         && (conditions.BaseModel?.IsSuctionLineFilterDrier != true);

            ShowComponentManufacturerFilter = conditions.ShowComponentManufacturerFilter;

            // CapRequirementType 1 selects cooling and 2 selects heating. Any other value, or a
            // view other than Compressors, hides both. These two flags have setters, so holders of
            // the instance can change them after construction.
            ShowCoolingReqCapacity = (conditions.View == ProductGroup.Compressors) && (conditions.CapRequirementType == 1);

            ShowHeatingReqCapacity = (conditions.View == ProductGroup.Compressors) && (conditions.CapRequirementType == 2);

            ShowRequiredPressureDiff = (conditions.View == ProductGroup.Components)
                                       && (conditions.BaseModel?.IsSolenoid == true);

            // From here the requirement flags read SelectedFamilyType instead of BaseModel. They
            // follow the chosen family type even when no base model is set, and a null family type
            // hides them.
            ShowBypassCoolingCapacity = (conditions.View == ProductGroup.Components)
                                        && ((conditions.SelectedFamilyType?.IsHotGasBypassRegulator == true)
                                            || (conditions.SelectedFamilyType?.IsHotGasBypass == true));

            ShowCapacityHeatReclaim = (conditions.View == ProductGroup.Components)
                                      && (conditions.SelectedFamilyType?.IsHeatReclaim == true);

            ShowEvaporatorCoolingCapacity = (conditions.View == ProductGroup.Components)
                                            && (conditions.SelectedFamilyType?.IsLiquidHeadPressureDuty == true);

            ShowRequiredPressureDrop = (conditions.View == ProductGroup.Components)
                                       && ((conditions?.SelectedFamilyType?.IsLiquidHeadPressureDuty == true)
                                           || (conditions?.SelectedFamilyType?.IsHotGasBypass == true)
                                           || (conditions?.SelectedFamilyType?.IsHotGasBypassRegulator == true)
                                           || (conditions?.SelectedFamilyType?.IsHeatReclaim == true));

            ShowDiffPressAcrossComponent = (conditions.View == ProductGroup.Components)
                                       && (conditions?.SelectedFamilyType?.IsFilterDrier == true);

            ShowFlashTankTempForCond = (conditions.View == ProductGroup.Components)
                                       && (conditions.BaseModel?.IsCo2ElectroPWM == true);

            DisplayForMusselAutoMode = conditions.MusselAutoModeAvailable && conditions.MusselAutoMode;

            // Must run after ShowRequiredPressureDiff is set. The requirement input hides whenever
            // that flag is on or the model is a transcritical valve.
            ShowRequirementInput = !ShowRequiredPressureDiff && conditions?.BaseModel?.IsTranscritValve != true;

            // Transcritical valves and transcritical heat reclaim in the components view always
            // show these conditions. An indexed CO2 TL compressor in the Compressors view compares
            // the entered condensing value against the refrigerant's critical point. Every other
            // case hides them.
            if (((conditions.BaseModel?.IsTranscritValve == true) || (conditions.BaseModel?.IsHeatReclaimTranscrit == true)) && (conditions.View == ProductGroup.Components))
                ShowTranscritOpConds = true;
            else if (((conditions.BaseModel != null) && (conditions.BaseModel.Index > -1 && conditions.BaseModel.Refrigerant.IsCO2
                && conditions.BaseModel.IsTL && conditions.View == ProductGroup.Compressors)))
            {
                // Critical temperature and pressure are held in SI and converted to the user's
                // units so they compare directly with the entered values. The pressure conversion
                // uses the EvapPressure parameter type.
                var condTemp = UnitConversions.ConvertFromSI(conditions.BaseModel.Refrigerant.CritTemp, Params.Temperature, conditions.Units);
                var condPress = UnitConversions.ConvertFromSI(conditions.BaseModel.Refrigerant.CritPress, Params.EvapPressure, conditions.Units);

                // Mussel auto mode compares pressure only; otherwise CondIsTemp picks temperature
                // or pressure. A missing entry counts as 0. Example: a converted critical pressure
                // of 73.8 and an entry of 90 give true, and an entry of 60 gives false.
                if (conditions.MusselAutoModeAvailable && conditions.MusselAutoMode)
                    ShowTranscritOpConds = (conditions.CondensingPressure ?? 0d) >= condPress;
                else
                    ShowTranscritOpConds = ((conditions.CondIsTemp && (conditions.CondensingTemp ?? 0d) >= condTemp)
                                            || !conditions.CondIsTemp && (conditions.CondensingPressure ?? 0d) >= condPress);
            }
            else
                ShowTranscritOpConds = false;

            // The discharge line pressure drop is hidden whenever transcritical conditions or
            // mussel auto mode are displayed.
            ShowDischargeLinePd = !ShowTranscritOpConds && !DisplayForMusselAutoMode;
        }
    }
}
