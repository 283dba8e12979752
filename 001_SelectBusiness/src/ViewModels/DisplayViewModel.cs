/*
 * Turns one ConditionsSettingsViewModel into show and hide flags for the selection screen, all
 * computed once in the constructor. Only the two requirement-capacity flags have setters, so every
 * other flag is fixed after construction. Most flags combine the product group in View with type
 * tests on BaseModel, a few read SelectedFamilyType, and some read flags assigned earlier, so the
 * order of assignments matters. A test written as ?. followed by != true passes when BaseModel is
 * null, while == true and ?? false fail, so with no model the exclusion-only flags stay on.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels {
  public class DisplayViewModel {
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
    public bool ShowPreferences { get; }
    public bool ShowExtendedOperatingConditions { get; }
    public bool ShowOverviewHeaders { get; }
    public bool ShowTables { get; }
    public bool ShowMassFlowRequirement { get; }
    public bool ShowComponentManufacturerFilter { get; }
    public bool DisplayForMusselAutoMode { get; }
    public bool ShowTranscritOpConds { get; }
    public bool ShowFixSpeedOption { get; }
    public bool ResultsAvailable { get; }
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
    public bool ShowSystemCycleOption { get; }
    public bool ShowSystemChargeCalculator { get; }

    /// <summary>
    /// conditions is dereferenced directly from the first statement, so it must not be null.
    /// </summary>
    public DisplayViewModel(ConditionsSettingsViewModel conditions) {
      // Results need both a selected model and a product group other than NotSet.
      ResultsAvailable = conditions.BaseModel != null && conditions.View != ProductGroup.NotSet;
      ShowAmbient = conditions.View == ProductGroup.CondensingUnits && !conditions.IsCompressorOrHlr;
      ShowSuction = conditions.View != ProductGroup.Components;
      // With no BaseModel every test here is true, so the evaporating input shows. Only hot gas
      // bypass, transcrit valve and transcrit heat reclaim models hide it.
      ShowEvap = conditions.BaseModel?.IsHotGasBypass != true
                 && conditions.BaseModel?.IsTranscritValve != true
                 && conditions.BaseModel?.IsHeatReclaimTranscrit != true;
      // && binds tighter than ||, so IsCompressorOrHlr alone turns this on in any view. Otherwise
      // it needs the Components view and none of the three excluded model types.
      ShowCond = conditions.IsCompressorOrHlr ||
                 conditions.View == ProductGroup.Components
                 && conditions.BaseModel?.IsTranscritValve != true
                 && conditions.BaseModel?.IsHotGasSolenoid != true
                 && conditions.BaseModel?.IsSuctionAccumulator != true;
      // The precedence is the same as in ShowCond. Heat reclaim models are excluded unless they
      // are transcrit heat reclaim, which the inner || lets back in.
      ShowLiqOrSubcooling = conditions.IsCompressorOrHlr ||
                            conditions.View == ProductGroup.Components
                            && conditions.BaseModel?.IsHotGasBypass != true
                            && (conditions.BaseModel?.IsHeatReclaim != true
                                || conditions.BaseModel?.IsHeatReclaimTranscrit == true)
                            && conditions.BaseModel?.IsSuctionLineFilterDrier != true
                            && conditions.BaseModel?.IsHotGasSolenoid != true
                            && conditions.BaseModel?.IsSuctionAccumulator != true
                            && conditions.BaseModel?.IsOilSeparator != true
                            && conditions.BaseModel?.IsHotGasBypassRegulator != true
                            && conditions.BaseModel?.IsEvapBypassRegulator != true;
      // FamilyId 255 is excluded here. The same family turns on
      // ShowObbemexLiquidInjectionHotGasBypass below.
      ShowSystemPressureDrop = conditions.View == ProductGroup.Components
                               && conditions.BaseModel?.IsHotGasBypass != true
                               && conditions.BaseModel?.IsTranscritValve != true
                               && conditions.BaseModel?.IsSuctionLineFilterDrier != true
                               && conditions.BaseModel?.IsSolenoid != true
                               && conditions.BaseModel?.IsSuctionAccumulator != true
                               && conditions.BaseModel?.IsOilSeparator != true
                               && conditions.BaseModel?.FamilyId != 255
                               && conditions.BaseModel?.IsHotGasBypassRegulator != true
                               && conditions.BaseModel?.IsEvapBypassRegulator != true;
      // ?? false keeps this off when BaseModel is null, unlike the != true exclusions above.
      ShowSystemCoolingCapacity = conditions.View == ProductGroup.Components
                                  && (conditions.BaseModel?.IsSolenoid ?? false);
      // Liquid injection models are excluded unless they are also CO2 injection PWM. Hot gas
      // bypass regulators, evaporator bypass regulators and oil management models are always
      // excluded.
      ShowObbemexFilters = conditions.View == ProductGroup.Components
                        && (conditions.BaseModel?.IsObbemexLiquidInjection != true 
                            || conditions.BaseModel?.IsCo2InjectionPWM == true)
                        && conditions.BaseModel?.IsHotGasBypassRegulator != true
                        && conditions.BaseModel?.IsEvapBypassRegulator != true
                        && conditions.BaseModel?.IsOilManagement != true;
      ShowObbemexLiquidInjectionHotGasBypass = conditions.BaseModel?.FamilyId == 255;
      ShowPowerSelection = conditions.View != ProductGroup.Components;
      ShowModelsFilter = conditions.View != ProductGroup.Components;
      ShowMassFlowRequirement = conditions.BaseModel?.IsCo2InjectionPWM == true;
      // ResultsAvailable already requires a BaseModel, so this is off without one.
      ShowCVInputs = conditions.BaseModel?.IsTranscritValve == true && ResultsAvailable && conditions.View == ProductGroup.Components;
      // ?? true would count a null BaseModel as oil management, but ResultsAvailable already rules
      // that case out. The result is results available and not oil management.
      ShowOperatingConditions = ResultsAvailable && (conditions.BaseModel?.IsOilManagement ?? true) != true;
      ShowPreferences = conditions.BaseModel?.IsOilManagement != true;
      ShowOverviewHeaders = conditions.BaseModel?.IsOilManagement != true;
      // Reads ShowCVInputs, so this must stay after that assignment. The tables are hidden
      // whenever the transcrit valve inputs show.
      ShowTables = !ShowCVInputs && conditions.BaseModel?.IsOilManagement != true && conditions.BaseModel?.IsSuctionLineFilterDrier != true;
      ShowComponentManufacturerFilter = conditions.ShowComponentManufacturerFilter;
      // CapRequirementType is an int, so the enum is cast for the comparison. Both of these flags
      // are false outside the Compressors view.
      ShowCoolingReqCapacity = conditions.View == ProductGroup.Compressors && conditions.CapRequirementType == (int)CapacityRequirementType.Cooling;
      ShowHeatingReqCapacity = conditions.View == ProductGroup.Compressors && conditions.CapRequirementType == (int)CapacityRequirementType.Heating;
      ShowRequiredPressureDiff = conditions.View == ProductGroup.Components && (conditions.BaseModel?.IsSolenoid ?? false);
      // This flag and the next three read SelectedFamilyType rather than BaseModel. They therefore
      // follow the chosen family type, whether or not a model is selected.
      ShowBypassCoolingCapacity = conditions.View == ProductGroup.Components
                                  && (conditions.SelectedFamilyType?.IsHotGasBypassRegulator == true
                                  || conditions.SelectedFamilyType?.IsHotGasBypass == true);
      ShowCapacityHeatReclaim = conditions.View == ProductGroup.Components
                                && (conditions.SelectedFamilyType?.IsHeatReclaim ?? false);
      ShowEvaporatorCoolingCapacity = conditions.View == ProductGroup.Components
                                      && (conditions.SelectedFamilyType?.IsLiquidHeadPressureDuty ?? false);
      ShowRequiredPressureDrop = conditions.View == ProductGroup.Components && 
        (conditions.SelectedFamilyType?.IsLiquidHeadPressureDuty == true
        || conditions.SelectedFamilyType?.IsHotGasBypass == true
        || conditions.SelectedFamilyType?.IsHotGasBypassRegulator == true
        || conditions.SelectedFamilyType?.IsHeatReclaim == true);
      ShowDiffPressAcrossComponent = conditions.View == ProductGroup.Components &&
                                     (conditions.SelectedFamilyType?.IsFilterDrier ?? false);
      ShowFlashTankTempForCond = conditions.View == ProductGroup.Components
                                 && (conditions.BaseModel?.IsCo2ExpansionPWM == true || conditions.BaseModel?.IsCo2InjectionPWM == true || conditions.BaseModel?.IsCo2SuctionDuty == true);

      DisplayForMusselAutoMode = conditions.MusselAutoModeAvailable && conditions.MusselAutoMode;
      ShowSystemChargeCalculator = conditions.BaseModel?.IsSystemChargeCompatible ?? false;

      // Reads ShowRequiredPressureDiff, so this must stay after that assignment. The input is
      // hidden for solenoid models in the Components view and for transcrit valves.
      ShowRequirementInput = !ShowRequiredPressureDiff && conditions?.BaseModel?.IsTranscritValve != true;
      ShowSystemCycleOption = conditions.View == ProductGroup.Compressors &&
                              (conditions.BaseModel?.IsBoosterCycleCompatible ?? false);
      // && binds tighter than ||. The flag needs the Compressors or CondensingUnits view, plus
      // either a booster-compatible model with the booster cycle chosen or a Mussel compressor
      // with the economizer HX EVI setup.
      ShowExtendedOperatingConditions = (conditions.View == ProductGroup.Compressors || conditions.View == ProductGroup.CondensingUnits) &&
        ((conditions.BaseModel?.IsBoosterCycleCompatible ?? false) && conditions.CycleOptionIndex == (int)SystemCycleOptions.BoosterSystem
        || (conditions.BaseModel?.IsMusselCompressor ?? false) && conditions.EviSetupFilterIndex == (int)MusselEviSetupOptions.EconomizerHX);
      // First branch: transcrit valve and transcrit heat reclaim models in the Components view
      // always show the transcritical conditions.
      if (((conditions.BaseModel?.IsTranscritValve ?? false) ||
            (conditions.BaseModel?.IsHeatReclaimTranscrit ?? false)) &&
          conditions.View == ProductGroup.Components) {
        ShowTranscritOpConds = true;
      } else if (conditions.BaseModel != null && conditions.BaseModel.Index > -1 &&
                 (conditions.BaseModel.Refrigerant?.IsCO2 ?? false) &&
                 conditions.BaseModel.IsTL &&
                 conditions.View == ProductGroup.Compressors) {
        // Second branch, for a CO2 TL compressor whose Index is above -1 in the Compressors view.
        // The refrigerant's critical point is converted from SI into the user's units so it can be
        // compared with the condensing input as entered.
        var critTemp = UnitConversions.ConvertFromSI(conditions.BaseModel.Refrigerant.CritTemp, Params.Temperature, conditions.Units);
        var critPress = UnitConversions.ConvertFromSI(conditions.BaseModel.Refrigerant.CritPress, Params.EvapPressure, conditions.Units);
        // In Mussel auto mode only the condensing pressure is compared. GetValueOrDefault turns a
        // missing value into 0, which meets the threshold only if the converted critical value is
        // 0 or less.
        if (conditions.MusselAutoModeAvailable && conditions.MusselAutoMode) {
          ShowTranscritOpConds = conditions.CondensingPressure.GetValueOrDefault() >= critPress;
        } else {
          // CondIsTemp picks which input is compared. For example, with critTemp converted to 31
          // and CondIsTemp set, a CondensingTemp of 35 gives true and 25 gives false, and the
          // pressure is ignored.
          ShowTranscritOpConds = conditions.CondIsTemp && conditions.CondensingTemp.GetValueOrDefault() >= critTemp || !conditions.CondIsTemp && conditions.CondensingPressure.GetValueOrDefault() >= critPress;
        }
      } else {
        ShowTranscritOpConds = false;
      }

      // This must come after ShowTranscritOpConds and DisplayForMusselAutoMode are set. The
      // discharge-line pressure drop is hidden when either of them is true.
      ShowDischargeLinePd = !this.ShowTranscritOpConds && !this.DisplayForMusselAutoMode;

      // This is the only place that sets ShowFixSpeedOption, and it only sets it to true. That
      // needs a tandem model that is a Mussel compressor in the Compressors view or a Mussel unit
      // in the CondensingUnits view; otherwise it stays false.
      if (conditions.View == ProductGroup.Compressors && (conditions.BaseModel?.IsMusselCompressor ?? false) ||
          conditions.View == ProductGroup.CondensingUnits && (conditions.BaseModel?.IsMusselUnit ?? false)) {
        if (conditions.BaseModel?.IsTandemCompressor ?? false) {
          ShowFixSpeedOption = true;
        }
      }
    }
  }
}
