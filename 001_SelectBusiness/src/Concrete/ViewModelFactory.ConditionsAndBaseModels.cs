/*
 * Builds the view models behind the operating-conditions and product-selection screens from
 * project, product and refrigerant data held by the selection data source and the repositories.
 * Values stay in SI inside OpConditions, and each number goes through
 * UnitConversions.ConvertFromSI on its way into a view model, so the user's unit choice only
 * affects the output. The datasheet path loads the current project and applies a rating standard's
 * fixed suction and liquid settings to its operating conditions. It then runs calculateCycle with
 * the model's refrigerant and copies everything into ConditionsSettingsViewModel. Other helpers
 * set input limits per product type, flag whether the conditions fall inside the compressor's
 * ASERCOM envelope, and flatten base models, refrigerants and families into display view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectBusiness.ViewModels.Families;
using SelectConfiguration;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Sets the input limits for heat reclaim selections in SI before conversion: pressure drop
        /// 0.1 to 1, evaporating -45 to 15 and condensing 30 to 60 as temperatures. Each
        /// evaporating and condensing limit is shown in the same mode as its input, temperature or
        /// pressure.
        /// </summary>
        private void SetHeatReclaimOpCondLimits(ref ConditionsSettingsViewModel viewModel, Refrigerant refrigerant, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.MinPressureDrop = UnitConversions.ConvertFromSI(0.1, Params.PressureDiff, units);
            viewModel.MaxPressureDrop = UnitConversions.ConvertFromSI(1, Params.PressureDiff, units);

            // When both inputs are temperatures, the fixed bounds need only unit conversion and no
            // cycle calculation.
            if (opConditions.useEvapTemp && opConditions.useCondTemp)
            {
                viewModel.MinEvap = UnitConversions.ConvertFromSI(-45, Params.Temperature, units);
                viewModel.MaxEvap = UnitConversions.ConvertFromSI(15, Params.Temperature, units);
                viewModel.MinCond = UnitConversions.ConvertFromSI(30, Params.Temperature, units);
                viewModel.MaxCond = UnitConversions.ConvertFromSI(60, Params.Temperature, units);
            }
            else
            {
                // Two scratch conditions are built from the project's conditions, so the bounds
                // can be turned into pressures without changing the caller's object.
                OpConditions opCondsMinLimits = new OpConditions(opConditions);
                OpConditions opCondsMaxLimits = new OpConditions(opConditions);

                // Both scratch copies are forced into temperature mode, so calculateCycle starts
                // from the fixed bound temperatures set next.
                opCondsMinLimits.useEvapTemp = true;
                opCondsMinLimits.useCondTemp = true;
                opCondsMinLimits.EvaporatingTemperature = -45;
                opCondsMinLimits.CondensingTemperature = 30;

                opCondsMaxLimits.useEvapTemp = true;
                opCondsMaxLimits.useCondTemp = true;
                opCondsMaxLimits.EvaporatingTemperature = 15;
                opCondsMaxLimits.CondensingTemperature = 60;

                // The cycle is run with the given refrigerant so each copy's pressure fields can
                // be read below when an input is in pressure mode.
                opCondsMinLimits.calculateCycle(refrigerant);
                opCondsMaxLimits.calculateCycle(refrigerant);

                // Example: with evaporating in pressure mode and condensing in temperature mode,
                // MinEvap and MaxEvap become the pressures calculated for -45 and 15, while
                // MinCond and MaxCond are the converted 30 and 60.
                if (opConditions.useEvapTemp)
                {
                    viewModel.MinEvap = UnitConversions.ConvertFromSI(opCondsMinLimits.EvaporatingTemperature, Params.Temperature, units);
                    viewModel.MaxEvap = UnitConversions.ConvertFromSI(opCondsMaxLimits.EvaporatingTemperature, Params.Temperature, units);
                }
                else
                {
                    viewModel.MinEvap = UnitConversions.ConvertFromSI(opCondsMinLimits.EvaporatingPressure, Params.EvapPressure, units);
                    viewModel.MaxEvap = UnitConversions.ConvertFromSI(opCondsMaxLimits.EvaporatingPressure, Params.EvapPressure, units);
                }

                if (opConditions.useCondTemp)
                {
                    viewModel.MinCond = UnitConversions.ConvertFromSI(opCondsMinLimits.CondensingTemperature, Params.Temperature, units);
                    viewModel.MaxCond = UnitConversions.ConvertFromSI(opCondsMaxLimits.CondensingTemperature, Params.Temperature, units);
                }
                else
                {
                    viewModel.MinCond = UnitConversions.ConvertFromSI(opCondsMinLimits.CondensingPressure, Params.EvapPressure, units);
                    viewModel.MaxCond = UnitConversions.ConvertFromSI(opCondsMaxLimits.CondensingPressure, Params.EvapPressure, units);
                }
            }
        }

        /// <summary>
        /// Transcritical heat reclaim uses fixed limits only, in SI before conversion: Tgc from 31
        /// to 43 as a temperature, and the condensing bound from 80 to 120 as a pressure whatever
        /// the input mode. No cycle is calculated, and this method leaves the evaporating limits
        /// untouched.
        /// </summary>
        private void SetHeatReclaimTranscritOpCondLimits(ref ConditionsSettingsViewModel viewModel, Refrigerant refrigerant, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.MinPressureDrop = UnitConversions.ConvertFromSI(0.1, Params.PressureDiff, units);
            viewModel.MaxPressureDrop = UnitConversions.ConvertFromSI(1, Params.PressureDiff, units);
            viewModel.MinTgc = UnitConversions.ConvertFromSI(31, Params.Temperature, units);
            viewModel.MaxTgc = UnitConversions.ConvertFromSI(43, Params.Temperature, units);
            viewModel.MinCond = UnitConversions.ConvertFromSI(80, Params.EvapPressure, units);
            viewModel.MaxCond = UnitConversions.ConvertFromSI(120, Params.EvapPressure, units);
        }

        /// <summary>
        /// Filter driers only get a pressure drop range, 0.07 to 0.14 in SI. Every other limit
        /// keeps whatever the view model already holds.
        /// </summary>
        private void SetFilterDrierOpCondLimits(ref ConditionsSettingsViewModel viewModel, MeasurementUnits units)
        {
            viewModel.MinPressureDrop = UnitConversions.ConvertFromSI(0.07, Params.PressureDiff, units);
            viewModel.MaxPressureDrop = UnitConversions.ConvertFromSI(0.14, Params.PressureDiff, units);
        }

        /// <summary>
        /// Public datasheet entry: reads the user's details only to learn their measurement units,
        /// then works on that user's current project.
        /// </summary>
        public ConditionsSettingsViewModel GetDataSheetConditionsSettingsForCurrentProject(Guid userId, StandardCondition cond)
        {
            UserDetailsViewModel currentUserModel = this._userRepository.GetUserDetails(userId);
            return GetDataSheetConditionsSettingsForProject(GetCurrentProject(userId), cond, currentUserModel.Units);
        }

        /// <summary>
        /// Overwrites the suction and liquid settings of opConditions with the fixed values of the
        /// chosen rating standard. The base model's standard code selects the case, and CO2
        /// refrigerants get their own values. Standards other than AHRI and EN12900 leave the
        /// conditions unchanged.
        /// </summary>
        private void SetOpCondsToStandardConditions(ref OpConditions opConditions, int stdCond, StandardCondition cond, bool isCO2)
        {
            // Only the first decimal digit of the code is used, so 23 becomes 2 and 4 stays 4. A
            // negative code has "-" as its first character, and int.Parse then throws.
            stdCond = int.Parse(stdCond.ToString().Substring(0, 1));

            if (cond == StandardCondition.AHRI)
            {
                // Under AHRI the CO2 check comes first, so a CO2 model gets the subcooling and
                // superheat values whatever its code.
                if (isCO2)
                {
                    opConditions.useLiq = false;
                    opConditions.useSGR = false;
                    opConditions.Subcooling = 8.3333333333333339;
                    opConditions.Superheat = 11.111111111111109;
                }
                else if (stdCond == 1)
                {
                    // Code 1 rates on a suction gas return temperature with zero subcooling, while
                    // codes 2 and 4 rate on superheat with useSGR off.
                    opConditions.useLiq = false;
                    opConditions.useSGR = true;
                    opConditions.Subcooling = 0;
                    opConditions.SuctionGasReturnTemperature = 18.333333333333332;
                }
                else if (stdCond == 2 || stdCond == 4)
                {
                    opConditions.useLiq = false;
                    opConditions.useSGR = false;
                    opConditions.Subcooling = 8.3333333333333339;
                    opConditions.Superheat = 11.111111111111109;
                }

                // Ambient is set in every AHRI case, including codes such as 3 that match no
                // branch and keep their fluid settings.
                opConditions.ambient = 32.22;
            }
            else if (cond == StandardCondition.EN12900)
            {
                // EN12900 splits first on CO2, then on code 1 versus codes 2 or 4, and sets
                // ambient to 32 on both sides.
                if (isCO2)
                {
                    if (stdCond == 1)
                    {
                        opConditions.useLiq = false;
                        opConditions.useSGR = false;
                        opConditions.Subcooling = 0;
                        opConditions.Superheat = 10;
                    }
                    else if (stdCond == 2 || stdCond == 4)
                    {
                        // This is the only case in the method that switches useLiq on, together
                        // with a cool gas temperature of 35.
                        opConditions.useLiq = true;
                        opConditions.useSGR = false;
                        opConditions.CoolGasTemperature = 35;
                        opConditions.Superheat = 10;
                        opConditions.Subcooling = 0;
                    }

                    opConditions.ambient = 32;
                }
                else
                {
                    if (stdCond == 1)
                    {
                        opConditions.useLiq = false;
                        opConditions.useSGR = true;
                        opConditions.Subcooling = 0;
                        opConditions.SuctionGasReturnTemperature = 20;
                    }
                    else if (stdCond == 2 || stdCond == 4)
                    {
                        opConditions.useLiq = false;
                        opConditions.useSGR = false;
                        opConditions.Subcooling = 0;
                        opConditions.Superheat = 10;
                    }

                    opConditions.ambient = 32;
                }
            }
        }

        /// <summary>
        /// Builds the datasheet conditions. It starts from the project's general settings, replaces
        /// the operating conditions with the standard's values, recalculates them and converts them
        /// to the caller's units. With no project, the empty view model created first is returned
        /// unchanged.
        /// </summary>
        private ConditionsSettingsViewModel GetDataSheetConditionsSettingsForProject(ProjectModel project, StandardCondition cond, MeasurementUnits units)
        {
            ConditionsSettingsViewModel viewModel = new ConditionsSettingsViewModel();

            if (project != null)
            {
                //OperatingConditions Limits
                BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                // The project's settings are requested in SI. Only the values copied from
                // opConditions below are converted to the caller's units.
                viewModel = GetConditionsSettingsForProject(project, MeasurementUnits.SI, false);

                //OperatingConditions
                OpConditions opConditions = project.GetCurrentOperationConditions();
                // Simple mode with useAll set makes SetConditionsSettingsFromOpConds copy
                // superheat into useful superheat.
                opConditions.advanced = false;
                opConditions.useAll = true;

                // The CO2 branch follows the project's refrigerant, but the standard code and the
                // cycle's refrigerant come from the base model. The base model must therefore
                // resolve for the project's model index and view.
                SetOpCondsToStandardConditions(ref opConditions, baseModel.stdCond, cond, project.Refrigerant.isCO2);

                // Must run after the standard values are applied, so the copied values are
                // calculated from them.
                opConditions.calculateCycle(baseModel.refrigerant);
                SetConditionsSettingsFromOpConds(ref viewModel, opConditions, units);

                // A missing electricity cost becomes 0.
                viewModel.DayElectricityCost = project.DayElectricityCost.GetValueOrDefault();
                viewModel.NightElectricityCost = project.NightElectricityCost.GetValueOrDefault();

                // Rated standards fix speed at 50 Hz and full load. The two custom options keep
                // whatever the project settings supplied.
                if (cond != StandardCondition.Custom && cond != StandardCondition.CustomStdEnv)
                {
                    viewModel.SpeedHz = 50;
                    viewModel.PercentLoaded = 100;
                }

                // Each unit label is looked up for the chosen units, with the SI label passed
                // alongside the parameter.
                viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
                viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                viewModel.PressureUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar");
                viewModel.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");

                viewModel.SysChargeDiamUnit = UnitConversions.GetUnitForParam(Params.SystemChargeInputDiameter, units, "mm");
                viewModel.SysChargeLenUnit = UnitConversions.GetUnitForParam(Params.SystemChargeInputLength, units, "m");
            }

            return viewModel;
        }

        /// <summary>
        /// Copies an SI OpConditions into the view model, converting each quantity with the
        /// matching parameter kind: temperature, temperature difference, pressure, pressure
        /// difference or capacity. Flags, the suction and discharge line values and the heat gain
        /// are copied without conversion.
        /// </summary>
        private void SetConditionsSettingsFromOpConds(ref ConditionsSettingsViewModel viewModel, OpConditions opConditions, MeasurementUnits units)
        {
            viewModel.Ambient = UnitConversions.ConvertFromSI(opConditions.ambient, Params.Temperature, units);
            viewModel.SystemPressureDrop = UnitConversions.ConvertFromSI(opConditions.obbemexPD, Params.PressureDiff, units);
            viewModel.SystemCoolingCapacity = UnitConversions.ConvertFromSI(opConditions.SystemCoolingCapacity, Params.Capacity, units);
            viewModel.CondensingPressure = UnitConversions.ConvertFromSI(opConditions.CondensingPressure, Params.EvapPressure, units);
            viewModel.CondensingTemp = UnitConversions.ConvertFromSI(opConditions.CondensingTemperature, Params.Temperature, units);
            viewModel.CondIsTemp = opConditions.useCondTemp;
            viewModel.CoolGasTemp = UnitConversions.ConvertFromSI(opConditions.CoolGasTemperature, Params.Temperature, units);
            viewModel.EvapIsTemp = opConditions.useEvapTemp;
            viewModel.EvaporatingPressure = UnitConversions.ConvertFromSI(opConditions.EvaporatingPressure, Params.EvapPressure, units);
            viewModel.EvaporatingTemp = UnitConversions.ConvertFromSI(opConditions.EvaporatingTemperature, Params.Temperature, units);
            viewModel.LiquidTemp = UnitConversions.ConvertFromSI(opConditions.LiquidTemperature, Params.Temperature, units);
            viewModel.SGR = UnitConversions.ConvertFromSI(opConditions.SuctionGasReturnTemperature, Params.Temperature, units);
            viewModel.Subcooling = UnitConversions.ConvertFromSI(opConditions.Subcooling, Params.TempDiff, units);
            viewModel.Superheat = UnitConversions.ConvertFromSI(opConditions.Superheat, Params.TempDiff, units);
            viewModel.UseLiq = opConditions.useLiq;
            viewModel.UseSgr = opConditions.useSGR;
            viewModel.UseUsefulSuperheat = opConditions.useAll;

            // Example: with useAll set and Superheat 10 K in SI, UsefulSuperheat takes the
            // superheat already converted above, so both fields match. A null Superheat gives 0.
            if (opConditions.useAll)
            {
                viewModel.UsefulSuperheat = viewModel.Superheat.GetValueOrDefault();
            }
            else
            {
                viewModel.UsefulSuperheat = UnitConversions.ConvertFromSI(opConditions.UsefulSuperheat, Params.TempDiff, units);
            }

            viewModel.SystemView = opConditions.advanced;
            viewModel.SuctionLinePd = opConditions.slpd;
            viewModel.DischargeLinePd = opConditions.dlpd;
            viewModel.LiquidLineTempRise = opConditions.heatgain;
            viewModel.SuctionPressure = UnitConversions.ConvertFromSI(opConditions.pressSuc, Params.EvapPressure, units);
            viewModel.DischargePressure = UnitConversions.ConvertFromSI(opConditions.pressDis, Params.EvapPressure, units);
            viewModel.EvapCapacityMT = UnitConversions.ConvertFromSI(opConditions.EvapCapacityMT, Params.Capacity, units);
            viewModel.EvapCapacityLT = UnitConversions.ConvertFromSI(opConditions.EvapCapacityLT, Params.Capacity, units);
            viewModel.InputFlashTankTemp = UnitConversions.ConvertFromSI(opConditions.FlashTankTemp, Params.Temperature, units);
            viewModel.EvapTempMT = UnitConversions.ConvertFromSI(opConditions.EvapTempMT, Params.Temperature, units);
            viewModel.EvapTempLT = UnitConversions.ConvertFromSI(opConditions.EvapTempLT, Params.Temperature, units);
            viewModel.IsFixSpeedRunning = opConditions.IsFixSpeedRunning;
            viewModel.IsSystemChargeInputFilled = opConditions.IsSystemChargeInputFilled();
            viewModel.InputFlashTankPressure = UnitConversions.ConvertFromSI(opConditions.FlashTankAbsPressure, Params.EvapPressure, units);
            // The flash tank pressure limits are fixed at 30 to 60 in SI, independent of the
            // conditions.
            viewModel.MinFlashTankPress = UnitConversions.ConvertFromSI(30, Params.EvapPressure, units);
            viewModel.MaxFlashTankPress = UnitConversions.ConvertFromSI(60, Params.EvapPressure, units);
            viewModel.DeltaTEconomizer = UnitConversions.ConvertFromSI(opConditions.deltaTHX, Params.TempDiff, units);
            viewModel.EconomizerSuperheat = UnitConversions.ConvertFromSI(opConditions.HXsh, Params.TempDiff, units);
        }

        /// <summary>
        /// Fills in the base model, unit and compressor details and works out the two ASERCOM
        /// flags. The compressor is fetched from the selection data, using the product group chosen
        /// by the model type.
        /// </summary>
        private void SetConditionsSettingsFromBaseModel(ref ConditionsSettingsViewModel viewModel, BaseModel baseModel, bool useMidPointForGlide, OpConditions opConditions)
        {
            // Reset first, so the flag stays false when there is no base model or no compressor is
            // found.
            viewModel.OpCondsInAsercomEnvelope = false;
            // Called before the null check, because a null base model yields an empty
            // BaseModelViewModel.
            viewModel.BaseModel = GetViewModelForBaseModel(baseModel);

            ProductGroup productGroup = ProductGroup.Compressors;

            if (baseModel != null)
            {
                viewModel.BaseModelName = baseModel.modelName;
                // Both speeds are rounded with the inverter speed rule before display.
                viewModel.BaseModel.SpeedHz = Rounding.KRound(viewModel.BaseModel.SpeedHz, Params.InverterSpeed);
                viewModel.BaseModel.SpeedRPM = Rounding.KRound(viewModel.BaseModel.SpeedRPM, Params.InverterSpeed);

                // Condensing units are looked up in the condensing unit group; all other models
                // use the compressor group.
                if (baseModel is CondensingUnit) { productGroup = ProductGroup.CondensingUnits; }
                Compressor selectedCompressor = _selectData.BaseModelCompressor(baseModel, productGroup);

                if (baseModel is CondensingUnit)
                {
                    viewModel.CondensingUnitIndex = ((CondensingUnit)baseModel).index;
                    viewModel.CondensingUnitName = ((CondensingUnit)baseModel).modelName;
                }

                if (selectedCompressor != null)
                {
                    viewModel.MusselAutoModeAvailable = selectedCompressor.IsNewCoolMediumTemp;
                    viewModel.CompressorIndex = selectedCompressor.index;
                    viewModel.CompressorName = selectedCompressor.modelName;

                    // For a condensing unit, the preset needs an ASERCOM envelope at the current
                    // load. For other models, both the model and the compressor must be certified.
                    if (baseModel is CondensingUnit)
                    {
                        viewModel.AsercomPresetAvailable = (baseModel.isCert() && selectedCompressor.GetAsercomEnvelope(opConditions.percentLoaded) != null);
                    }
                    else
                    {
                        viewModel.AsercomPresetAvailable = (baseModel.isCert() && selectedCompressor.isCert());
                    }

                    // The envelope is fetched at the current part load; a null envelope makes the
                    // in-envelope check return false.
                    Envelope envelope = selectedCompressor.GetAsercomEnvelope(opConditions.percentLoaded);

                    viewModel.OpCondsInAsercomEnvelope = OpCondsInAsercomEnvelope(envelope, baseModel, opConditions);
                }
            }
        }

        /// <summary>
        /// Returns true only when both an envelope and a base model exist and the envelope's inside
        /// check reports NoError for the current point. The condensing coordinate is a pressure in
        /// transcritical operation and a temperature otherwise. For a condensing unit it is the
        /// unit's own value rather than the requested one, and currCondTemp holds whichever
        /// applies.
        /// </summary>
        private bool OpCondsInAsercomEnvelope(Envelope asercomEnvelope, BaseModel baseModel, OpConditions opConditions)
        {
            if (asercomEnvelope != null && baseModel != null)
            {
                double currCondTemp;

                if (opConditions.isTranscrit(baseModel.refrigerant))
                {
                    currCondTemp = baseModel is CondensingUnit ? ((CondensingUnit)baseModel).getValue(Params.CondPressure) : opConditions.CondensingPressure;
                    return (asercomEnvelope.inside(currCondTemp, opConditions.EvaporatingTemperature, baseModel.refrigerant.glide) == ErrorCode.NoError);
                }
                else
                {
                    currCondTemp = baseModel is CondensingUnit ? ((CondensingUnit)baseModel).getValue(Params.CondTemp) : opConditions.CondensingTemperature;
                    return (asercomEnvelope.inside(currCondTemp, opConditions.EvaporatingTemperature, baseModel.refrigerant.glide) == ErrorCode.NoError);
                }
            }

            return false;
        }

        /// <summary>
        /// Creates a new primary refrigerant view model from the refrigerant's properties,
        /// replacing any earlier one.
        /// </summary>
        private void SetConditionsSettingsFromRefrigerant(ref ConditionsSettingsViewModel viewModel, Refrigerant refrigerant)
        {
            viewModel.PrimaryRefrigerant = new RefrigerantViewModel();
            viewModel.PrimaryRefrigerant.Index = refrigerant.index;
            viewModel.PrimaryRefrigerant.Name = refrigerant.name;
            viewModel.PrimaryRefrigerant.IsCO2 = refrigerant.isCO2;
            // IsGlide is false only when the glide value's text is exactly "N".
            viewModel.PrimaryRefrigerant.IsGlide = (refrigerant.glide.ToString() != "N");
            viewModel.PrimaryRefrigerant.CritPress = refrigerant.critPress;
            viewModel.PrimaryRefrigerant.CritTemp = refrigerant.critTemp;

            //Library Version
            viewModel.PrimaryRefrigerant.VersionInfo = "[key.AserepVersion]: " + refrigerant.LibVersionNumber + " / " + refrigerant.Revision;
            viewModel.PrimaryRefrigerant.UseDewForGlide = refrigerant.useDewForGlide;
            viewModel.PrimaryRefrigerant.GWP = refrigerant.GWP;
            viewModel.PrimaryRefrigerant.Classification = refrigerant.classification;
            viewModel.PrimaryRefrigerant.SortOrder = refrigerant.SortOrder;
        }

        /// <summary>
        /// Lists every family from the selection data in its stored order, one view model each.
        /// </summary>
        public FamilyOptionsViewModel GetFamilyOptions()
        {
            FamilyOptionsViewModel viewModel = new FamilyOptionsViewModel();

            foreach (Family currFam in _selectData.Families)
            {
                FamilyViewModel fvm = new FamilyViewModel();
                fvm.Index = currFam.index;
                fvm.Name = currFam.name;
                fvm.CategoryType = currFam.CategoryType;
                fvm.Group = currFam.Group;
                fvm.FamilyKind = currFam.FamilyKind;
                fvm.FamilySection = currFam.Section;
                fvm.SetIndex = currFam.SetIndex;
                fvm.IsUniqueSelection = currFam.IsUniqueSelection;
                fvm.AllowSelectionWithinGroup = currFam.AllowSelectionWithinGroup;

                // Compressor families with set index 10 are flagged as HLR; all others keep the
                // default.
                if (currFam.FamilyKind == FamilyKind.Compressor && currFam.SetIndex == 10)
                    fvm.IsHlr = true;

                viewModel.AllFamilies.Add(fvm);
            }

            return viewModel;
        }

        /// <summary>
        /// Looks the model up by index and group with no project context, so no recalculation
        /// happens.
        /// </summary>
        public BaseModelViewModel GetBaseModel(int index, ProductGroup productGroup)
        {
            return GetViewModelForBaseModel(_selectData.GetBaseModelByIndex(index, productGroup));
        }

        /// <summary>
        /// Recalculates the model at the user's current operating conditions first, unless the
        /// project uses manual selection. A null project makes the property access throw.
        /// </summary>
        public BaseModelViewModel GetBaseModel(int index, ProductGroup productGroup, Guid userId)
        {
            ProjectModel project = _projectRepository.GetCurrentProject(userId);
            BaseModel baseModel = _selectData.GetBaseModelByIndex(index, productGroup);

            if (!project.ManualSelection) { baseModel.calculate(project.OperatingConditions, GetProductClass(productGroup)); }

            return GetViewModelForBaseModel(baseModel);
        }

        /// <summary>
        /// Maps an application range code to a short label. Codes 4, 8 and 1 each have their own
        /// label, and 2, 3, 6 and 9 share "MT". Any other code, such as 0 or 5, returns an empty
        /// string.
        /// </summary>
        private string GetAppRange(int appRange)
        {
            string applicationRange = string.Empty;
            switch (appRange)
            {
                case 4:
                    applicationRange = "AC";
                    break;
                case 8:
                    applicationRange = "HP";
                    break;
                case 1:
                    applicationRange = "LT";
                    break;
                case 2:
                case 3:
                case 6:
                case 9:
                    applicationRange = "MT";
                    break;
            }

            return applicationRange;
        }

        /// <summary>
        /// The configured template's {ProductFamily} token is replaced with the model's
        /// documentation key.
        /// </summary>
        private string GetDocumentationURL(BaseModel baseModel)
        {
            return Config.GetSetting("DocumentationBaseUrl").Replace("{ProductFamily}", baseModel.DocumentationKey);
        }

        /// <summary>
        /// Flattens any base model into one view model; a null model returns an empty one. The
        /// compressor, condensing unit and component blocks each add their own fields, and the
        /// shared fields after them are set for every model.
        /// </summary>
        private BaseModelViewModel GetViewModelForBaseModel(BaseModel baseModel)
        {
            BaseModelViewModel viewmodel = new BaseModelViewModel();

            if (baseModel != null)
            {
                viewmodel.Name = baseModel.modelName;
                viewmodel.Index = baseModel.index;
                viewmodel.Brand = baseModel.family.brand.ToString();
                viewmodel.FamilyId = baseModel.family.index;
                viewmodel.BaseModelFamilyType = baseModel.family.CategoryType;

                if (baseModel is Compressor)
                {
                    Compressor compressor = (Compressor)baseModel;
                    viewmodel.FamilyType = compressor.family.CategoryType.ToString();
                    viewmodel.IsDigital = compressor.isDigital();
                    viewmodel.IsVariableSpeed = compressor.isVariableSpeed();
                    viewmodel.IsVapourInjection = compressor.isEVI();
                    viewmodel.ApplicationRange = GetAppRange(compressor.appRange);
                    viewmodel.IsOfficialModel = compressor.isOfficialModel();
                    viewmodel.RestrictionCode = (int)compressor.getRestriction();
                    viewmodel.IsMusselCompressor = compressor.IsNewCoolMediumTemp;
                    viewmodel.IsBoosterCycleCompatible = compressor.IsBoosterCycleCompatible;
                    viewmodel.IsTL = compressor.isTL();
                    viewmodel.IsSynchronous = compressor.IsSynchronous();
                    viewmodel.IsHeatingCompressor = compressor.isHeating();
                    viewmodel.IsTandemCompressor = compressor is TandemCompressor;
                    viewmodel.IsBigStreamModel = compressor.isBigStream();
                    // Capacity control methods 1, 2 and 4 mark the model as using 20 coefficients;
                    // any other method leaves the flag false.
                    viewmodel.IsUsing20Coefficients = compressor.capacityControl() == CapControlMethod.method1 || compressor.capacityControl() == CapControlMethod.method2 || compressor.capacityControl() == CapControlMethod.method4;
                    viewmodel.SpeedHz = compressor.RequiredHzSpeed;
                    viewmodel.SpeedRPM = compressor.RequiredRpmSpeed;
                }

                if (baseModel is CondensingUnit)
                {
                    CondensingUnit cu = (CondensingUnit)baseModel;
                    viewmodel.ApplicationRange = GetAppRange(cu.comp.appRange);
                    viewmodel.FamilyType = string.Empty;
                    viewmodel.IsDigital = false;
                    viewmodel.IsVariableSpeed = cu.comp.isVariableSpeed();
                    viewmodel.IsVapourInjection = cu.comp.isEVI();
                    // Any positive SEPR status counts as ErP compliant.
                    viewmodel.IsErpCompliant = cu.SeprStatus > 0;
                    viewmodel.IsCo2Unit = cu.CUType == CuType.CO2;
                    viewmodel.IsSystemChargeCompatible = cu.CUType == CuType.Normal_SystemCharge;
                    viewmodel.IsOfficialModel = cu.isOfficialModel();
                    viewmodel.RestrictionCode = (int)cu.getRestriction();
                    viewmodel.IsMusselUnit = cu.IsNewCoolMediumTemp;
                    viewmodel.IsTandemCompressor = cu.comp is TandemCompressor;
                    viewmodel.IsTL = cu.isTL();
                    viewmodel.IsSynchronous = cu.IsSynchronous();
                    viewmodel.IsBigStreamModel = cu.comp.isBigStream();
                    viewmodel.SpeedHz = cu.RequiredHzSpeed;
                    viewmodel.SpeedRPM = cu.RequiredRpmSpeed;
                    viewmodel.IsBoosterCycleCompatible = cu.comp.IsBoosterCycleCompatible;

                    // A custom unit's name gets its rate to three decimals and its fan power to
                    // one, as "name [rate;power]", using the configured decimal separator.
                    if (cu.IsCustom)
                    {
                        viewmodel.Name = cu.modelName + " [" + cu.rate.ToRoundedString(3, DecimalSeparator) + ";" + cu.Fan.Power().ToRoundedString(1, DecimalSeparator) + "]";
                        // The compressor's motor codes are written onto the unit itself, so the
                        // motor code check below finds them and fills in the power supply fields.
                        baseModel.MotorCodes = cu.comp.MotorCodes;
                    }
                }

                if (baseModel is Component)
                {
                    Component component = (Component)baseModel;
                    viewmodel.FamilyType = component.family.CategoryType.ToString();
                    viewmodel.ApplicationRange = GetAppRange(component.appRange);
                    viewmodel.IsOfficialModel = component.isOfficialModel();
                    viewmodel.IsOMLevelWater = component.family.SubCategoryType == SubCategoryType.LevelWater;
                    viewmodel.IsCo2ExpansionPWM = component.IsCo2ExpansionPWM;
                    viewmodel.IsCo2InjectionPWM = component.IsCo2InjectionPWM;
                    viewmodel.IsCo2SuctionDuty = component.IsCo2SuctionDuty;
                }

                viewmodel.IsCert = (baseModel.isCert());
                viewmodel.IsHLR = (baseModel.isHlr);
                viewmodel.DocumentationURL = GetDocumentationURL(baseModel);
                viewmodel.SparePartsKey = baseModel.SparePartsKey;

                // Families with category values 10 through 19 inclusive count as semi.
                viewmodel.IsSemi = (baseModel.family.CategoryValue >= 10 && baseModel.family.CategoryValue <= 19);

                // Components without a refrigerant still get an empty refrigerant view model,
                // while other models without one leave it unset.
                if (baseModel.refrigerant != null)
                {
                    viewmodel.Refrigerant = GetViewModelForRefrigerant(baseModel.refrigerant);
                }
                else if (baseModel.Type == BaseModelType.Component)
                {
                    viewmodel.Refrigerant = new RefrigerantViewModel();
                }

                // The power supply name comes from the first motor code only; with no motor codes,
                // both text fields stay unset. Example: a nominal voltage of 230 with 1 phase
                // gives "230 V / 1~".
                if (baseModel.MotorCodes.Count > 0)
                {
                    viewmodel.PowerSupplyName = baseModel.MotorCodes.First().description;
                    viewmodel.VoltageAndPhase = String.Format("{0} V / {1}~", baseModel.getVNom(), baseModel.powerSupply.phases);
                }

                // Models without a power supply report index 0.
                viewmodel.PowerSupplyIndex = baseModel.powerSupply != null ? baseModel.powerSupply.index : 0;

                viewmodel.IsInverter = baseModel.isInverter();
                viewmodel.IsCustom = baseModel.IsCustom;
                viewmodel.IsEvi = baseModel.isEVI();
            }

            return viewmodel;
        }

        /// <summary>
        /// Resolves the user's current project and delegates to the project-level method.
        /// </summary>
        public FamilySettingsViewModel GetFamilySettingsForCurrentProject(Guid userId)
        {
            return GetFamilySettingsForProject(GetCurrentProject(userId));
        }

        public BaseModelViewModel GetSelectedBaseModelForCurrentProject(Guid userId)
        {
            return GetSelectedBaseModelForProject(GetCurrentProject(userId));
        }

        /// <summary>
        /// A missing base model index defaults to 0 and is looked up in the project's view group
        /// without recalculation.
        /// </summary>
        private BaseModelViewModel GetSelectedBaseModelForProject(ProjectModel project)
        {
            return GetBaseModel(project.BaseModelIndex.GetValueOrDefault(), project.View);
        }

        /// <summary>
        /// Copies the project's family choices into a new settings view model: view, legacy
        /// visibility, selected family indexes in project order, the custom family settings and the
        /// display structure.
        /// </summary>
        private FamilySettingsViewModel GetFamilySettingsForProject(ProjectModel project)
        {
            FamilySettingsViewModel settingsVm = new FamilySettingsViewModel();
            settingsVm.View = project.View;

            settingsVm.LegacyFields = new ProjectLegacyFields();
            settingsVm.LegacyFields.SetFamilyVisibility(project.LegacyFields);

            foreach (Family fam in project.Families)
            {
                settingsVm.SelectedFamilyIndexes.Add(fam.index);
            }

            settingsVm.ShowCustomFamilies = project.ShowCustomFamilies;
            settingsVm.SelectedCustomFamilyIndexes = project.GetCustomFamilyIndexes();
            settingsVm.Structure = new FamilyDisplayViewModel(project.GetFamilyDisplay());

            return settingsVm;
        }
    }
}
