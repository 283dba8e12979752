/*
 * Builds the conditions-settings view model for a project, giving the user-facing input limits,
 * flags, filters and labels. It starts from wide default limits. When a project is present, it
 * turns CO2 transcritical mode on or off against the refrigerant's critical point, then loads the
 * selected base model to set speed labels, diagram values and family-specific limits. It then
 * copies requirements, speed range, power supplies, refrigerants, location and filter choices from
 * the project. The passed project is changed along the way, but it is saved through the project
 * repository only when transcritical mode is entered or left or the speed is clamped, and only
 * when it has a user id. Small helpers supply fixed limit sets and the cascading component filter.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.Utilities;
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
        /// Always returns a view model: with a null project only the default limits and units are
        /// filled, and every project-dependent field stays at its initial value. Defaults are ±1000
        /// for evaporating, condensing and gas cooler outlet, and 0–1000 for pressure drop, before
        /// any unit-specific or family-specific override.
        /// </summary>
        private ConditionsSettingsViewModel GetConditionsSettingsForProject(ProjectModel project, MeasurementUnits units)
        {
            ConditionsSettingsViewModel viewModel = new ConditionsSettingsViewModel();
            viewModel.Units = units;
            viewModel.MinEvap = -1000;
            viewModel.MaxEvap = 1000;
            viewModel.MinCond = -1000;
            viewModel.MaxCond = 1000;
            viewModel.MinPressureDrop = 0;
            viewModel.MaxPressureDrop = 1000;
            viewModel.MinTgc = -1000;
            viewModel.MaxTgc = 1000;
            viewModel.IsCondPressCritPoint = false;
            viewModel.IsCondTempCritPoint = false;
            // Imperial raises only the upper bounds to 9999; the minimums stay at -1000 and 0.
            if (units == MeasurementUnits.Imperial)
            {
                viewModel.MaxCond = 9999;
                viewModel.MaxEvap = 9999;
                viewModel.MaxPressureDrop = 9999;
                viewModel.MaxTgc = 9999;
            }
            if (project != null)
            {


                // These conditions are read and changed throughout the method, and in the
                // transcritical branches they are assigned back to project.OperatingConditions
                // before saving.
                OpConditions opConditions = project.GetCurrentOperationConditions();

                //Auto transcrit for co2
                if (project.Refrigerant != null)
                {
                    // Transcritical is tested only for CO2 and only on the active input:
                    // condensing temperature against critTemp when useCondTemp is set, otherwise
                    // condensing pressure against critPress. For example, a pressure input above
                    // critPress with useCondTemp false gives true.
                    var condIsTranscrit = project.Refrigerant.isCO2 && ((opConditions.useCondTemp && opConditions.CondensingTemperature > project.Refrigerant.critTemp)
                        || (!opConditions.useCondTemp && opConditions.CondensingPressure > project.Refrigerant.critPress));
                    // This runs only when the flag is already true, so the selected model's isTL()
                    // can keep it true or turn it false. If the model lookup returns null, the
                    // earlier result stands.
                    if (project.BaseModelIndex.HasValue && condIsTranscrit)
                    {
                        condIsTranscrit = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View)?.isTL() ?? condIsTranscrit;
                    }
                    if (condIsTranscrit)
                    {
                        viewModel.IsTranscrit = true;
                        opConditions.IsTranscritMode = true;
                        // The forced pressure sits just above the critical pressure, e.g. a
                        // critPress of 70 gives 70.01.
                        double transcritP = project.Refrigerant.critPress + 0.01;
                        // A temperature-based condensing input is switched to a pressure input at
                        // transcritP. A pressure input that is already above the critical pressure
                        // is kept as entered.
                        if (opConditions.useCondTemp)
                        {
                            opConditions.useCondTemp = false;
                            opConditions.CondensingPressure = transcritP;
                        }

                        // True only when the condensing pressure equals transcritP exactly, either
                        // because it was just forced above or because it already held that value.
                        // A higher user pressure leaves it false.
                        viewModel.IsCondPressCritPoint = opConditions.CondensingPressure == transcritP;
                        // The cycle is recalculated after the mode and input changes so derived
                        // values match the new pressure. Only then are the conditions stored on
                        // the project and saved.
                        opConditions.calculateCycle(project.Refrigerant);
                        project.OperatingConditions = opConditions;
                        if (project.UserId != null)
                        {
                            _projectRepository.UpdateCurrentProject(project, (Guid)project.UserId);
                        }
                    }
                    else
                    {
                        // Below the critical point, the critical-temperature flag comes from the
                        // conditions. A stale IsTranscritMode is cleared and saved, but a
                        // condensing input switched to pressure earlier is not switched back here.
                        viewModel.IsCondTempCritPoint = opConditions.IsCondTempCritical(project.Refrigerant);
                        if (opConditions.IsTranscritMode)
                        {
                            opConditions.IsTranscritMode = false;
                            project.OperatingConditions = opConditions;
                            if (project.UserId != null)
                            {
                                _projectRepository.UpdateCurrentProject(project, (Guid)project.UserId);
                            }
                        }
                    }
                }
                viewModel.MusselAutoMode = project.MusselAutoMode;
                // Runs after the transcritical adjustments, so the view model reflects any forced
                // pressure and mode change.
                SetConditionsSettingsFromOpConds(ref viewModel, opConditions, units);

                viewModel.View = project.View;
                if (viewModel.View == ProductGroup.Default)
                {
                    viewModel.View = project.View;
                }
                viewModel.IsElectroValveSelected = false;
                viewModel.BaseModelIndex = project.BaseModelIndex;
                // The speed label starts as compressor speed. It changes to drive frequency for
                // family category values 10–19, for non-synchronous models, or for condensing
                // units whose compressor is an inverter. isSynchronous and polePairs keep false
                // and 1 when there is no model.
                viewModel.SpeedLabelKey = SpeedLabel.CompressorSpeed;
                bool isSynchronous = false;
                int polePairs = 1;
                if (project.BaseModelIndex != null)
                {
                    BaseModel bModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                    if (bModel != null)
                    {
                        isSynchronous = bModel.IsSynchronous();
                        polePairs = bModel.PolePairs;
                        // A NominalSpeed of 0 is treated as unset and replaced by the model's
                        // value, while PowerSupply is always overwritten. These project changes
                        // are saved only if the speed clamp further down triggers a save.
                        project.NominalSpeed = project.NominalSpeed == 0 ? bModel.NominalSpeed : project.NominalSpeed;
                        project.PowerSupply = bModel.powerSupply;
                        // calculate runs on the current conditions before any getValue reads
                        // below. It uses the CondensingUnit product class in the condensing units
                        // view and Compressor otherwise, and the later pressure and flash tank
                        // values are read from this result.
                        bModel.calculate(opConditions, project.View == ProductGroup.CondensingUnits ? ProductClass.CondensingUnit : ProductClass.Compressor);

                        if (bModel.FamilyCategoryValue() >= 10 && bModel.FamilyCategoryValue() <= 19)
                        {
                            //Multi compressor
                            viewModel.SpeedLabelKey = SpeedLabel.DriveFrequency;
                        }
                        else if (!isSynchronous)
                        {
                            viewModel.SpeedLabelKey = SpeedLabel.DriveFrequency;
                        }

                        if (project.View == ProductGroup.CondensingUnits)
                        {
                            // In this view the model is cast to CondensingUnit. A SeprStatus above
                            // zero marks ErP compliance.
                            viewModel.IsErpCompliant = ((CondensingUnit)bModel).SeprStatus > 0;
                            if (((CondensingUnit)bModel).comp.isInverter())
                            {
                                viewModel.SpeedLabelKey = SpeedLabel.DriveFrequency;
                            }
                        }
                        else if (project.View == ProductGroup.Components)
                        {
                            // The default pressure difference is condensing minus evaporating,
                            // less obbemexPD. Solenoid components replace it with the model's own
                            // calculated value.
                            double pressureDiff = opConditions.CondensingPressure - opConditions.EvaporatingPressure - opConditions.obbemexPD;
                            if (((Component)bModel).IsSolenoid)
                            {
                                pressureDiff = bModel.getValue(Params.PressureDiff);
                            }
                            // The SI pressure difference chosen above is converted to display
                            // units for the view model.
                            viewModel.PressureDiff = UnitConversions.ConvertFromSI(pressureDiff, Params.PressureDiff, units);

                            // Takes the condensing pressure already on the view model, converts it
                            // back to SI, turns it into a bubble temperature with p1_t_B, and
                            // converts that to display units. It falls back to 0 when no
                            // condensing pressure is set.
                            viewModel.CondensingTempBubble = viewModel.CondensingPressure.HasValue ?
                                UnitConversions.ConvertFromSI(project.Refrigerant.p1_t_B(UnitConversions.ConvertToSI((double)viewModel.CondensingPressure, Params.EvapPressure, units)), Params.Temperature, units) : 0;
                        }

                        bModel.isInverter();

                        //Mussel
                        if (bModel is Compressor)
                        {
                            // The required speed is captured before GetOptimizedPressure and
                            // written back afterwards unless MusselAutoMode is on. Only auto mode
                            // keeps whatever speed the model holds after that call.
                            if (((Compressor)bModel).IsMusselType)
                            {
                                double prevHzSpeed = ((Compressor)bModel).RequiredHzSpeed;
                                // The diagram flash tank temperature is shown only for EVI setup
                                // filter index 1. It is the model's value converted and rounded
                                // with KRound; every other index shows 0.
                                if (project.EviSetupFilterIndex == 1)
                                {
                                    viewModel.DiagramFlashTankTemp = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(((Compressor)bModel).getValue(Params.FlashTankTemp, 0), Params.FlashTankTemp, units), Params.FlashTankTemp);
                                }
                                else
                                {
                                    viewModel.DiagramFlashTankTemp = 0;
                                }

                                // The optimised discharge pressure is kept on the conditions and
                                // also shown, converted to display units.
                                opConditions.OptimizedP2 = ((Compressor)bModel).GetOptimizedPressure(opConditions);
                                viewModel.MusselAutoDischAbsPressure = (decimal)UnitConversions.ConvertFromSI(opConditions.OptimizedP2, Params.DischAbsPressure, units);
                                if (!project.MusselAutoMode)
                                {
                                    ((Compressor)bModel).RequiredHzSpeed = prevHzSpeed;
                                }
                            }
                        }
                        //Valves
                        else if (bModel.Type == BaseModelType.Valve)
                        {
                            // For valves, only the HPV and BPV families get diagram values. Flash
                            // tank temperature comes from the user input, 0 when unset. Flash tank
                            // and discharge pressures come from the valve's calculated values,
                            // each converted and rounded.
                            Component valve = (Component)bModel;
                            viewModel.IsElectroValveSelected = valve.IsElectro;
                            if (bModel != null && (bModel.family?.CategoryType == CategoryType.ObbemexHPV || bModel.family?.CategoryType == CategoryType.ObbemexBPV))
                            {
                                viewModel.DiagramFlashTankTemp = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(viewModel.InputFlashTankTemp.GetValueOrDefault(), Params.Temperature, units), Params.Temperature);
                                viewModel.DiagramFlashTankPressure = (decimal)Rounding.KRound(UnitConversions.ConvertFromSI(valve.getValue(Params.FlashTankPressure), Params.EvapPressure, units), Params.EvapPressure);
                                viewModel.DischargePressure = (double)Rounding.KRound(UnitConversions.ConvertFromSI(valve.getValue(Params.DischAbsPressure), Params.DischAbsPressure, units), Params.DischAbsPressure);
                            }
                        }

                        // These family checks run after the model-specific values above and
                        // overwrite the default limits. CO2 heat reclaim turns off
                        // temperature-based condensing and bubble inputs before setting
                        // transcritical pressure limits, and other refrigerants get temperature-
                        // or pressure-based limits.
                        if (bModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            if (bModel.refrigerant.isCO2)
                            {
                                viewModel.CondIsTemp = false;
                                viewModel.CondIsTempBubble = false;
                                SetHeatReclaimTranscritOpCondLimits(ref viewModel, bModel.refrigerant, opConditions, units);
                            }
                            else
                            {
                                SetHeatReclaimOpCondLimits(ref viewModel, bModel.refrigerant, opConditions, units);
                            }
                        }
                        // CO2 PWM electronic expansion valves drop the bubble-temperature
                        // condensing option.
                        if (bModel.family.CategoryType == CategoryType.ObbemexElectroExpansion && ((Component)bModel).IsCo2ElectroPWM)
                        {
                            viewModel.CondIsTempBubble = false;
                        }
                        if (bModel.family.CategoryType == CategoryType.LiquidLineFilterDrier)
                        {
                            // Liquid-line filter driers narrow only the pressure-drop range;
                            // suction-line driers are not matched here.
                            SetFilterDrierOpCondLimits(ref viewModel, units);
                        }
                        if (bModel.family.CategoryType == CategoryType.ObbemexHPV || bModel.family.CategoryType == CategoryType.ObbemexBPV)
                        {
                            SetCVOpCondLimits(ref viewModel, opConditions, units);
                        }
                    }
                    // Called whenever a base model index is set, even when the lookup returned
                    // null, so it can receive a null model.
                    SetConditionsSettingsFromBaseModel(ref viewModel, bModel, project.UseMidPointForGlide, opConditions);
                }
                viewModel.ValidForAsercomPreset = project.ValidForAsercomPreset;
                bool isComponentParallelFamily = false;
                // In the Components view, filter visibility depends on the selected families. For
                // example, only an oil separator shows the connection type filter and hides the
                // MOP, equalizer and valve type filters. Any solenoid family hides the first three
                // and shows valve type. Heat reclaim counts only with a CO2 refrigerant.
                if (project.View == ProductGroup.Components)
                {
                    viewModel.ValidForObbemexPreset = _projectManager.ValidForObbemexPreset(project, units);
                    // This replaces any CondIsTempBubble value the model-specific branches set
                    // above with the project's own setting.
                    viewModel.CondIsTempBubble = project.CondIsTempBubble;
                    if (project.ComponentFamilies.Length > 0)
                    {
                        bool isDEV = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexElectroExpansion);
                        bool isCV = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.ObbemexHPV || f.CategoryType == CategoryType.ObbemexBPV);
                        bool isFilterDrier = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineFilterDrier || f.CategoryType == CategoryType.SuctionLineFilterDrier);
                        bool isSuctionAccumulator = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator);
                        isComponentParallelFamily = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.LiquidLineSolenoid
                        || f.CategoryType == CategoryType.HotGasSolenoid || f.CategoryType == CategoryType.SuctionLineSolenoid);
                        bool isOilSeparator = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.OilSeparator);

                        bool isHRV = project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.HeatReclaim) && project.Refrigerant != null && project.Refrigerant.isCO2;

                        viewModel.ShowConnectionTypeFilter = !(isDEV || isCV || isComponentParallelFamily || isHRV);
                        viewModel.ShowMOPFlagFilter = !(isDEV || isCV || isFilterDrier || isComponentParallelFamily || isSuctionAccumulator || isOilSeparator || isHRV);
                        viewModel.ShowEqualizerTypeFilter = !(isDEV || isCV || isFilterDrier || isComponentParallelFamily || isSuctionAccumulator || isOilSeparator || isHRV);
                        viewModel.ShowValveTypeFilter = isComponentParallelFamily;
                    }
                    else
                    {
                        // With no component families selected, the three general valve filters are
                        // shown and valve type is hidden. Outside the Components view these flags
                        // are not set here, so the view model's defaults decide them.
                        viewModel.ShowConnectionTypeFilter = true;
                        viewModel.ShowMOPFlagFilter = true;
                        viewModel.ShowEqualizerTypeFilter = true;
                        viewModel.ShowValveTypeFilter = false;
                    }
                }
                else
                {
                    viewModel.ValidForObbemexPreset = false;
                }
                viewModel.DayElectricityCost = project.DayElectricityCost ?? 0;
                viewModel.NightElectricityCost = project.NightElectricityCost ?? 0;
                viewModel.ModelFilterIndex = project.ModelFilterIndex;
                viewModel.ErpFilterIndex = 0;
                viewModel.EviSetupFilterIndex = project.EviSetupFilterIndex;
                // Mains frequency for the Hz-to-rpm conversions falls back to 50 when the project
                // has no power supply. The power supply may have just been taken from the model.
                int frequency = project.PowerSupply?.frequency ?? 50;

                //General requirements
                viewModel.IsManualSelection = project.ManualSelection;
                viewModel.IsAHRI = project.ARISelected;
                viewModel.UseRequirement = opConditions.matchRequirement;
                viewModel.Requirement = UnitConversions.ConvertFromSI(project.Requirement ?? 0, Params.Capacity, units);
                viewModel.CapRequirementType = project.CapRequirementType;
                // Manual selection of a solenoid family in the Components view fixes the required
                // pressure difference at 0.05, stored as is without unit conversion. Otherwise the
                // project's SI value is converted, with null treated as 0.
                if (isComponentParallelFamily && project.View == ProductGroup.Components && viewModel.IsManualSelection)
                {
                    viewModel.RequiredPressureDiff = 0.05;
                }
                else
                {
                    viewModel.RequiredPressureDiff = UnitConversions.ConvertFromSI(project.RequiredPressureDiff ?? 0, Params.PressureDiff, units);
                }

                //Variable speed requirements
                viewModel.RpmSpeed = UnitConversions.ConvertHzToRpm((double)(project.SpeedHz ?? 0), frequency, project.NominalSpeed);
                viewModel.SpeedHz = (double)(project.SpeedHz ?? 0);
                // The speed type is kept only for synchronous models and forced to 0 otherwise. A
                // change is written onto the project but not saved unless the clamp below saves
                // it.
                viewModel.SpeedTypeIndex = isSynchronous ? project.SpeedTypeIndex : 0;
                viewModel.IsSynchronous = isSynchronous;
                if (viewModel.SpeedTypeIndex != project.SpeedTypeIndex)
                {
                    project.SpeedTypeIndex = viewModel.SpeedTypeIndex;
                }
                // The allowed range depends on the compressor index, taken as 0 when null, and the
                // percent loaded. It is shown both in Hz and rpm and as drive frequency using the
                // pole pairs.
                viewModel.MaxSpeedHz = (double)_selectData.MaxSpeedHzForCompressorIndex(viewModel.CompressorIndex.GetValueOrDefault(), opConditions.percentLoaded);
                viewModel.MinSpeedHz = (double)_selectData.MinSpeedHzForCompressorIndex(viewModel.CompressorIndex.GetValueOrDefault(), opConditions.percentLoaded);
                viewModel.MaxSpeedRpm = UnitConversions.ConvertHzToRpm(viewModel.MaxSpeedHz, frequency, project.NominalSpeed);
                viewModel.MinSpeedRpm = UnitConversions.ConvertHzToRpm(viewModel.MinSpeedHz, frequency, project.NominalSpeed);
                viewModel.MaxSpeedRangeHz = UnitConversions.DisplayHzAsDriveFreq(viewModel.MaxSpeedHz, isSynchronous, polePairs);
                viewModel.MinSpeedRangeHz = UnitConversions.DisplayHzAsDriveFreq(viewModel.MinSpeedHz, isSynchronous, polePairs);
                viewModel.NominalSpeed = project.NominalSpeed;
                bool updateProject = false;
                // A stored speed outside the range is clamped on the project only. For a 30–70 Hz
                // range, a null or 25 Hz speed sets project.SpeedHz to 30 and RpmSpeed to the
                // truncated minimum rpm. The view model keeps the unclamped SpeedHz and RpmSpeed.
                if (viewModel.SpeedHz < viewModel.MinSpeedHz)
                {
                    project.SpeedHz = viewModel.MinSpeedHz;
                    project.RpmSpeed = (int)viewModel.MinSpeedRpm;
                    updateProject = true;
                }
                else if (viewModel.SpeedHz > viewModel.MaxSpeedHz)
                {
                    project.SpeedHz = viewModel.MaxSpeedHz;
                    project.RpmSpeed = (int)viewModel.MaxSpeedRpm;
                    updateProject = true;
                }
                if (updateProject)
                {
                    // This save also carries the NominalSpeed, PowerSupply and SpeedTypeIndex
                    // changes made earlier on the project.
                    if (project.UserId != null)
                    {
                        _projectRepository.UpdateCurrentProject(project, (Guid)project.UserId);
                    }
                }
                viewModel.PercentLoaded = project.PercentLoaded;

                viewModel.PowerFrequency = project.PowerFrequency;
                viewModel.PowerSupplyIndex = project.PowerSupplyIndex;
                if (project.PowerSupply != null)
                {
                    viewModel.DefaultPowerSupplyName = project.PowerSupply.ToString();
                }
                // Power supply indexes are added in project order and their names joined with ",
                // ". An empty selection leaves an empty string.
                StringBuilder powerSupplyNames = new StringBuilder();
                foreach (PowerSupply powSup in project.SelectedPowerSupplies)
                {
                    viewModel.SelectedPowerSupplyIndexes.Add(powSup.index);
                    if (powerSupplyNames.Length > 0)
                    {
                        powerSupplyNames.Append(", ");
                    }
                    powerSupplyNames.Append(powSup.ToString());
                }
                viewModel.PowerSupplyNames = powerSupplyNames.ToString();

                //Filters
                viewModel.FamiliesAreSelected = project.Families.Length > 0;
                // Refrigerant-specific settings come from the project's refrigerant when an index
                // is set, otherwise from the first selected refrigerant. When neither exists, they
                // are skipped.
                if (project.RefrigerantIndex != null)
                {
                    SetConditionsSettingsFromRefrigerant(ref viewModel, project.Refrigerant);
                }
                else if (project.SelectedRefrigerants.Count > 0)
                {
                    SetConditionsSettingsFromRefrigerant(ref viewModel, project.SelectedRefrigerants[0]);
                }
                viewModel.UseMidPoint = project.UseMidPointForGlide;
                viewModel.MatchesHighTempPresets = _projectManager.IsHighTempDefaults(project, units);
                viewModel.MatchesMedTempPresets = _projectManager.IsMedTempDefaults(project, units);
                viewModel.MatchesLowTempPresets = _projectManager.IsLowTempDefaults(project, units);

                viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
                viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                viewModel.PressureUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar");
                viewModel.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");

                // Two lists are built in step: plain names, and names followed by a mid-point or
                // dew-point key for any refrigerant whose glide is not "N". For example, two
                // refrigerants where only the second glides, with mid point on, give "A, B
                // ([key.MidPoint])".
                StringBuilder selectedRefs = new StringBuilder();
                StringBuilder selectedRefsTempName = new StringBuilder();

                foreach (var reference in project.SelectedRefrigerants)
                {
                    viewModel.SelectedRefrigerantIndexes.Add(reference.index);
                    if (selectedRefs.Length > 0)
                    {
                        selectedRefs.Append(", ");
                        selectedRefsTempName.Append(", ");
                    }
                    selectedRefs.Append(reference.name);
                    selectedRefsTempName.Append(reference.name);
                    if (reference.glide.ToString() != "N")
                    {
                        selectedRefsTempName.AppendFormat(" ({0})",
                            project.UseMidPointForGlide ? "[key.MidPoint]" : "[key.DewPoint]");
                    }


                }
                viewModel.RefrigerantNames = selectedRefs.ToString();
                viewModel.RefrigerantNamesWithTempRef = selectedRefsTempName.ToString();
                // A missing location falls back to the first day/night record's name when records
                // exist. Otherwise the project's location is used even if null, and the
                // translation key is derived from whichever value is chosen.
                if (project.Location == null && _selectData.DayNightRecords.Count > 0)
                {
                    viewModel.Location = _selectData.DayNightRecords[0].Name;
                    viewModel.LocationKey = GetLocationTranslationKey(viewModel.Location);
                }
                else
                {
                    viewModel.Location = project.Location;
                    viewModel.LocationKey = GetLocationTranslationKey(viewModel.Location);
                }
                // Currency defaults to EUR when the project has none.
                viewModel.Currency = project.Currency ?? "EUR";
                // A hidden filter's selection is reset to 0, so a value saved while it was visible
                // does not reach the view. The system-of-units choice is copied unconditionally.
                viewModel.SelectedValveConnectionType = viewModel.ShowConnectionTypeFilter ? project.SelectedValveConnectionType : 0;
                viewModel.SelectedValveEqualizerType = viewModel.ShowEqualizerTypeFilter ? project.SelectedValveEqualizerType : 0;
                viewModel.SelectedValveMOPFlag = viewModel.ShowMOPFlagFilter ? project.SelectedValveMOPFlag : 0;
                viewModel.SelectedValveSystemOfUnits = project.SelectedValveSystemOfUnits;
                viewModel.SelectedValveValveType = viewModel.ShowValveTypeFilter ? project.SelectedValveValveType : 0;
                viewModel.ComponentFilter = GetComponentFilter(project.SelectedManufacturerFilter, project.SelectedGroupFilter, project.SelectedCompModelFilter);

                // These read the project, so they run inside the null check.
                viewModel.ShowComponentManufacturerFilter = project.View == ProductGroup.Components && project.Families.Any(f => f.CategoryType == CategoryType.OilManagement && f.SubCategoryType != SubCategoryType.LevelWater);
                // Outside the Components view this is always true. Inside it, at least one
                // selected family must be outside oil management, so an empty family list gives
                // false.
                viewModel.ShowReqForSelectedFamily = project.View == ProductGroup.Components ? project.Families.Any(f => f.CategoryType != CategoryType.OilManagement) : true;
                viewModel.IsAdvanceSearchMode = project.IsAdvanceSearchMode;
                viewModel.SelectedFamilyType = GetFamilyTypeSelectionViewModel(project);
            }
            return viewModel;
        }

        /// <summary>
        /// Resolves a manufacturer, group and model cascade. At each level the requested value is
        /// kept only if it is in the freshly loaded list; otherwise the first entry is used, or
        /// null for an empty list. Groups load only for the resolved manufacturer and models only
        /// for the resolved group. A fallback manufacturer therefore usually sends the old group to
        /// its own fallback too.
        /// </summary>
        public ComponentFilterViewModel GetComponentFilter(string manufacturer, string group, string compressorModel)
        {
            ComponentFilterViewModel viewModel = new ComponentFilterViewModel();
            viewModel.Manufacturers = _selectData.GetComponentFilterManufacturers();
            if (manufacturer != null && viewModel.Manufacturers.Contains(manufacturer))
            {
                viewModel.SelectedManufacturer = manufacturer;
            }
            else
            {
                viewModel.SelectedManufacturer = viewModel.Manufacturers.FirstOrDefault();
            }
            // With no manufacturer resolved, Groups and CompressorModels are left unset, along
            // with their selections.
            if (viewModel.Manufacturers != null && viewModel.SelectedManufacturer != null)
            {
                viewModel.Groups = _selectData.GetComponentFilterGroups(viewModel.SelectedManufacturer);
                if (group != null && viewModel.Groups.Contains(group))
                {
                    viewModel.SelectedGroup = group;
                }
                else
                {
                    viewModel.SelectedGroup = viewModel.Groups.FirstOrDefault();
                }
                if (viewModel.Groups != null && viewModel.SelectedGroup != null)
                {
                    viewModel.CompressorModels = _selectData.GetComponentFilterModels(viewModel.SelectedManufacturer, viewModel.SelectedGroup);
                    if (compressorModel != null && viewModel.CompressorModels.Contains(compressorModel))
                    {
                        viewModel.SelectedCompModel = compressorModel;
                    }
                    else
                    {
                        viewModel.SelectedCompModel = viewModel.CompressorModels.FirstOrDefault();
                    }
                }
            }
            return viewModel;
        }

        /// <summary>
        /// These are fixed SI limits for the Obbemex HPV/BPV families: gas cooler outlet 31–45,
        /// flash tank −5–10, and MT and LT evaporating ranges. All are converted to display units.
        /// </summary>
        private void SetCVOpCondLimits(ref ConditionsSettingsViewModel viewModel, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.MinTgc = UnitConversions.ConvertFromSI(31, Params.Temperature, units);
            viewModel.MaxTgc = UnitConversions.ConvertFromSI(45, Params.Temperature, units);
            viewModel.MinFlashTankTemp = UnitConversions.ConvertFromSI(-5, Params.Temperature, units);
            viewModel.MaxFlashTankTemp = UnitConversions.ConvertFromSI(10, Params.Temperature, units);

            // Evaporating ranges in SI are -20 to 5 for MT and -45 to -25 for LT, converted like
            // the other limits.
            viewModel.MinEvapMT = UnitConversions.ConvertFromSI(-20, Params.Temperature, units);
            viewModel.MaxEvapMT = UnitConversions.ConvertFromSI(5, Params.Temperature, units);
            viewModel.MinEvapLT = UnitConversions.ConvertFromSI(-45, Params.Temperature, units);
            viewModel.MaxEvapLT = UnitConversions.ConvertFromSI(-25, Params.Temperature, units);
        }


        /// <summary>
        /// Sets heat reclaim limits with a 0.1–1 SI pressure drop range. When both inputs are
        /// temperatures, fixed ranges apply: evaporating -45 to 15 and condensing 30 to 60.
        /// Otherwise two condition sets at those extreme temperatures are run through
        /// calculateCycle. Each pressure-based input then takes the computed pressures, so a
        /// pressure condensing input gets this refrigerant's pressures at 30 and 60.
        /// </summary>
        private void SetHeatReclaimOpCondLimits(ref ConditionsSettingsViewModel viewModel, Refrigerant refrigerant, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.MinPressureDrop = UnitConversions.ConvertFromSI(0.1, Params.PressureDiff, units);
            viewModel.MaxPressureDrop = UnitConversions.ConvertFromSI(1F, Params.PressureDiff, units);

            if (opConditions.useEvapTemp && opConditions.useCondTemp)
            {
                viewModel.MinEvap = UnitConversions.ConvertFromSI(-45F, Params.Temperature, units);
                viewModel.MaxEvap = UnitConversions.ConvertFromSI(15F, Params.Temperature, units);
                viewModel.MinCond = UnitConversions.ConvertFromSI(30F, Params.Temperature, units);
                viewModel.MaxCond = UnitConversions.ConvertFromSI(60F, Params.Temperature, units);
            }
            else
            {
                // Both sets start from the current conditions, so only the evaporating and
                // condensing temperatures and their mode flags differ before the cycle is
                // calculated.
                OpConditions opCondMin = new OpConditions(opConditions);
                OpConditions opCondMax = new OpConditions(opConditions);
                opCondMin.useEvapTemp = true;
                opCondMin.useCondTemp = true;
                opCondMin.EvaporatingTemperature = -45F;
                opCondMin.CondensingTemperature = 30;
                opCondMax.useEvapTemp = true;
                opCondMax.useCondTemp = true;
                opCondMax.EvaporatingTemperature = 15F;
                opCondMax.CondensingTemperature = 60F;

                opCondMin.calculateCycle(refrigerant);
                opCondMax.calculateCycle(refrigerant);

                if (opConditions.useEvapTemp)
                {
                    viewModel.MinEvap = UnitConversions.ConvertFromSI(opCondMin.EvaporatingTemperature, Params.Temperature, units);
                    viewModel.MaxEvap = UnitConversions.ConvertFromSI(opCondMax.EvaporatingTemperature, Params.Temperature, units);
                }
                else
                {
                    viewModel.MinEvap = UnitConversions.ConvertFromSI(opCondMin.EvaporatingPressure, Params.EvapPressure, units);
                    viewModel.MaxEvap = UnitConversions.ConvertFromSI(opCondMax.EvaporatingPressure, Params.EvapPressure, units);
                }
                if (opConditions.useCondTemp)
                {
                    viewModel.MinCond = UnitConversions.ConvertFromSI(opCondMin.CondensingTemperature, Params.Temperature, units);
                    viewModel.MaxCond = UnitConversions.ConvertFromSI(opCondMax.CondensingTemperature, Params.Temperature, units);
                }
                else
                {
                    viewModel.MinCond = UnitConversions.ConvertFromSI(opCondMin.CondensingPressure, Params.EvapPressure, units);
                    viewModel.MaxCond = UnitConversions.ConvertFromSI(opCondMax.CondensingPressure, Params.EvapPressure, units);
                }
            }
        }

        /// <summary>
        /// Used for CO2 heat reclaim, where the caller has already made condensing pressure-based.
        /// Limits are a 0.1–1 pressure drop, a gas cooler outlet of 31–43, and condensing 80–120
        /// converted as pressures.
        /// </summary>
        private void SetHeatReclaimTranscritOpCondLimits(ref ConditionsSettingsViewModel viewModel, Refrigerant refrigerant, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.MinPressureDrop = UnitConversions.ConvertFromSI(0.1, Params.PressureDiff, units);
            viewModel.MaxPressureDrop = UnitConversions.ConvertFromSI(1F, Params.PressureDiff, units);

            viewModel.MinTgc = UnitConversions.ConvertFromSI(31, Params.Temperature, units);
            viewModel.MaxTgc = UnitConversions.ConvertFromSI(43, Params.Temperature, units);

            viewModel.MinCond = UnitConversions.ConvertFromSI(80F, Params.EvapPressure, units);
            viewModel.MaxCond = UnitConversions.ConvertFromSI(120F, Params.EvapPressure, units);
        }

        /// <summary>
        /// Filter driers allow a pressure drop of only 0.07 to 0.14 in SI, converted to display
        /// units; other limits are left unchanged.
        /// </summary>
        private void SetFilterDrierOpCondLimits(ref ConditionsSettingsViewModel viewModel, MeasurementUnits units)
        {
            viewModel.MinPressureDrop = UnitConversions.ConvertFromSI(0.07, Params.PressureDiff, units);
            viewModel.MaxPressureDrop = UnitConversions.ConvertFromSI(0.14, Params.PressureDiff, units);
        }

        /// <summary>
        /// Display units come from the user's details and the project from the user's current
        /// project. Both are handed to the data-sheet variant along with the standard condition.
        /// </summary>
        public ConditionsSettingsViewModel GetDataSheetConditionsSettingsForCurrentProject(Guid userId, StandardCondition cond)
        {
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);
            ProjectModel project = GetCurrentProject(userId);
            return GetDataSheetConditionsSettingsForProject(project, cond, user.Units);
        }


    }
}
