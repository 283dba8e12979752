/*
 * Builds the view models behind a project's cycle diagram, currency list, default export columns
 * and polynomial or coefficient exports, all from the base model looked up by the project's
 * BaseModelIndex and View. Two export paths exist: GetPolynomialsForProject calculates the model,
 * selects a performance table and fits ten coefficients per parameter through GetPolynomialsRow,
 * while GetCoefficientsForProject reads coefficients already held by the compressor through
 * GetCoefficientsRow. In both paths the X header string lists its parameters in the same order as
 * the CoefficientRows it labels, so a change to one needs the matching change to the other. Values
 * are computed in SI and converted to the requested units only for display, with KCal treated as
 * SI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using System.Text;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Fills diagram values only when the base model is found, the view is Compressors and the
        /// user's details exist; otherwise it returns a DiagramSettingsViewModel with default
        /// property values.
        /// </summary>
        private DiagramSettingsViewModel GetDiagramSettingsForProject(ProjectModel project, ISystemDiagramViewModel system)
        {
            var viewModel = new DiagramSettingsViewModel();
            // A project with no UserId is looked up as user 0 through GetValueOrDefault.
            var user = _userRepository.GetUserDetails(project.UserId.GetValueOrDefault());
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            
            if (baseModel != null && project.View == ProductGroup.Compressors && user != null)
            {
                var opc = project.GetCurrentOperationConditions();

                // Switches the operating conditions to advanced input so the explicit temperatures
                // and pressure drops written below are used.
                opc.advanced = true;

                // Diagram inputs arrive in the user's units and are converted to SI first, because
                // the cycle and model calculations below work in SI. Absolute temperatures use
                // Params.Temperature; superheat, line pressure drops and heat gain use
                // Params.TempDiff, so they are converted as differences and not offset like
                // absolute temperatures.
                opc.SuctionGasReturnTemperature = UnitConversions.ConvertToSI((double)system.SuctionGasReturn,
                    Params.Temperature, user.Units);
                opc.LiquidTemperature = UnitConversions.ConvertToSI((double)system.LiquidTemperature,
                    Params.Temperature, user.Units);

                opc.EvaporatingTemperature = UnitConversions.ConvertToSI((double)system.EvaporatingTemperature,
                    Params.Temperature, user.Units);
                opc.CondensingTemperature = UnitConversions.ConvertToSI((double)system.CondensingTemperature,
                    Params.Temperature, user.Units);
                // Turns on the four supplied temperatures individually while useAll is cleared two
                // steps later.
                opc.useSGR = true;
                opc.useLiq = true;
                opc.useCondTemp = true;
                opc.useEvapTemp = true;
                opc.UsefulSuperheat = UnitConversions.ConvertToSI(
                    (double)system.UsefulSuperheat, Params.TempDiff, user.Units);
                opc.useAll = false;
                opc.slpd = UnitConversions.ConvertToSI(
                    (double)system.SuctionLinePd, Params.TempDiff, user.Units);
                opc.dlpd = UnitConversions.ConvertToSI((double)system.DischargeLinePd, 
                    Params.TempDiff, user.Units);
                opc.heatgain = UnitConversions.ConvertToSI((double)system.EviLiquidLineTempRise,
                    Params.TempDiff, user.Units);

                // calculateCycle runs with the model's refrigerant before baseModel.calculate
                // reads opc. pressSuc and pressDis are read only after both calls, so the
                // pressures shown reflect whatever those calls leave in opc.
                opc.calculateCycle(baseModel.refrigerant);
                baseModel.calculate(opc, ProductClass.Compressor);

                // Each output follows the same chain: SI value, converted to the user's units,
                // KRound with the parameter kind, ToRoundedDecimal(2), then cast back to double.
                // The outlet vapour temperature is the dew temperature plus HXsh, added in SI
                // before conversion so the superheat is never converted as an absolute
                // temperature.
                viewModel.OutletVapourTemperature = (double)Rounding.KRound(UnitConversions.ConvertFromSI(baseModel.getValue(Params.TsiDew) + opc.HXsh, 
                    Params.Temperature, user.Units), Params.Temperature).ToRoundedDecimal(2);

                viewModel.IntermediateDewPointSuctionTemp = (double)Rounding.KRound(UnitConversions.ConvertFromSI(baseModel.getValue(Params.TsiDew),
                    Params.Temperature, user.Units), Params.Temperature).ToRoundedDecimal(2);

                viewModel.IntermediateSuctionPressure = (double)Rounding.KRound(UnitConversions.ConvertFromSI(baseModel.getValue(Params.IntermediatePressure),
                    Params.EvapPressure, user.Units), Params.EvapPressure).ToRoundedDecimal(2);

                viewModel.HeatExchangerOutletLiquidTemp = (double)Rounding.KRound(UnitConversions.ConvertFromSI(baseModel.getValue(Params.LiquidTemp),
                    Params.Temperature, user.Units), Params.Temperature).ToRoundedDecimal(2);

                viewModel.DiagramFlashTankTemp = (double)Rounding.KRound(UnitConversions.ConvertFromSI(baseModel.getValue(Params.FlashTankTemp, 0),
                    Params.FlashTankTemp, user.Units), Params.FlashTankTemp).ToRoundedDecimal(2);

                // Heat gain is added to the liquid temperature in SI for the same reason, giving
                // the liquid temperature at the valve inlet.
                viewModel.ValveInletLiquidTemp = (double)Rounding.KRound(UnitConversions.ConvertFromSI(
                    baseModel.getValue(Params.LiquidTemp) + opc.heatgain,
                    Params.Temperature, user.Units), Params.Temperature).ToRoundedDecimal(2);

                viewModel.SuctionPressure = 
                    (double)Rounding.KRound(UnitConversions.ConvertFromSI(opc.pressSuc, Params.EvapPressure, user.Units), 
                        Params.EvapPressure).ToRoundedDecimal(2);

                viewModel.DischargePressure =
                    (double)Rounding.KRound(UnitConversions.ConvertFromSI(opc.pressDis, Params.EvapPressure, user.Units),
                        Params.EvapPressure).ToRoundedDecimal(2);
            }

            return viewModel;
        }

        /// <summary>
        /// Wraps each currency entry in a view model and sorts the list by ThreeLetterISO. OrderBy
        /// is a stable sort, so entries with the same code keep the order GetCurrencyData returned
        /// them in.
        /// </summary>
        public List<CurrencyViewModel> GetAvailableCurrencies()
        {
            var availableCurrency = new List<CurrencyViewModel>();

            foreach (var currency in _selectData.GetCurrencyData())
            {
                // Uses the first two elements of each entry, so every entry needs at least two
                // elements or the indexer throws.
                availableCurrency.Add(new CurrencyViewModel(currency[0], currency[1]));
            }
            return availableCurrency.OrderBy(v => v.ThreeLetterISO).ToList();
        }

        /// <summary>
        /// Builds the default export columns, giving five parameters or six when a speed column is
        /// added. Example: a variable-speed, non-synchronous model with matchRequirement set and a
        /// heating requirement gives HeatingCapacity, Power, COP, Current, MassFlow, InverterSpeed.
        /// </summary>
        protected List<ParamViewModel> GetDefaultExportParamsForProject(ProjectModel project)
        {
            var list = new List<ParamViewModel>();

            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            var opCons = project.GetCurrentOperationConditions();
            var paramList = new List<Params>();

            // HeatingCapacity replaces Capacity only when the requirement is being matched and its
            // type is heating capacity; every other case exports Capacity.
            if (opCons.matchRequirement &&
                project.CapRequirementType == (int)CapRequirementEnum.HeatingCapacity)
            {
                paramList.Add(Params.HeatingCapacity);
            }
            else
            {
                paramList.Add(Params.Capacity);
            }

            paramList.Add(Params.Power);
            paramList.Add(Params.COP);
            paramList.Add(Params.Current);
            paramList.Add(Params.MassFlow);

            // A speed column is added only for a found variable-speed model while matching a
            // requirement: RPM for synchronous drives, inverter speed otherwise.
            if (baseModel != null && baseModel.isVariableSpeed() && opCons.matchRequirement)
            {
                if (baseModel.IsSynchronous())
                {
                    paramList.Add(Params.RpmSpeed);
                }
                else
                {
                    paramList.Add(Params.InverterSpeed);
                }
            }

            foreach (var param in paramList)
            {
                // DisplayName is the enum member name, and Unit is resolved for this project so it
                // agrees with the project's unit settings.
                var viewModel = new ParamViewModel()
                {
                    DisplayName = param.ToString(),
                    Unit = _selectData.GetUnitForParam(param, project),
                    ActualParam = param
                };

                list.Add(viewModel);
            }
            return list;
        }

        /// <summary>
        /// Rewrites suction, liquid and subcooling settings to the fixed values of the model's
        /// standard condition. The values depend on AHRI versus other rating and on CO2 versus
        /// other refrigerants. A standardCondition outside the listed cases returns opCons
        /// unchanged. The caller passes the model's stdCond.
        /// </summary>
        protected OpConditions GetOpCondsForPolynomialsExport(OpConditions opCons, int standardCondition, 
            bool isAhri, bool isCO2)
        {
            switch (standardCondition)
            {
                case (int)StandardConditions.HBP:
                case (int)StandardConditions.N2B:
                case (int)StandardConditions.L2B:
                    {
                        // Every listed condition turns off the explicit liquid temperature, so
                        // subcooling governs the liquid side.
                        opCons.useLiq = false;

                        
                        if (isAhri)
                        {
                            // CO2 in this group is rated by superheat with return gas off; other
                            // refrigerants are rated by a fixed suction gas return temperature.
                            if (isCO2)
                            {
                                opCons.useSGR = false;
                                opCons.Superheat = 18.333333333333332;
                            }
                            else
                            {
                                opCons.useSGR = true;
                                opCons.SuctionGasReturnTemperature = 18.333333333333332;
                            }
                        }
                        else
                        {
                            if (isCO2)
                            {
                                opCons.useSGR = false;
                                opCons.Superheat = 10;
                            }
                            else
                            {
                                // In the non-AHRI, non-CO2 case Superheat is not written and keeps
                                // whatever value opCons already held.
                                opCons.SuctionGasReturnTemperature = 20;
                                opCons.useSGR = true;
                            }
                        }
                        // Every case in this group ends with zero subcooling.
                        opCons.Subcooling = 0;

                        break;
                    }
                case (int)StandardConditions.LBP:
                case (int)StandardConditions.MBP:
                case (int)StandardConditions.L2B1:
                case (int)StandardConditions.L2B2:
                case (int)StandardConditions.M4B1:
                case (int)StandardConditions.M4B2:
                    {
                        // This group always rates by superheat, never by return gas temperature.
                        opCons.useSGR = false;
                        opCons.useLiq = false;


                        if (isAhri)
                        {
                            if (isCO2)
                            {
                                opCons.Subcooling = 0;
                                opCons.Superheat = 11.11111111111111;
                            }
                            else
                            {
                                // AHRI rating for non-CO2 refrigerants is the only case in this
                                // group with non-zero subcooling; every other combination ends
                                // with Subcooling 0.
                                opCons.Subcooling = 8.333333333333334;
                                opCons.Superheat = 11.11111111111111;
                            }
                        }
                        else
                        {
                            if (isCO2)
                            {
                                // Non-AHRI CO2 is the only combination that also sets
                                // CoolGasTemperature.
                                opCons.CoolGasTemperature = 35;
                                opCons.Superheat = 10;
                            }
                            else
                            {
                                opCons.Superheat = 10;
                            }
                            opCons.Subcooling = 0;
                        }

                        break;
                    }
                // This group always uses superheat with zero subcooling, with the superheat value
                // depending only on isAhri and not on the refrigerant.
                case (int)StandardConditions.MBP3DD:
                case (int)StandardConditions.M4B1_3DD:
                case (int)StandardConditions.M4B2_3DD:
                    if (isAhri)
                    {
                        opCons.Superheat = 5.555555555555555;
                    }
                    else
                    {
                        opCons.Superheat = 5;
                    }
                    opCons.Subcooling = 0;
                    opCons.useSGR = false;
                    opCons.useLiq = false;
                    break;
            }
            return opCons;
        }


        /// <summary>
        /// Produces fitted polynomial coefficients for export. With isCustom false the model is
        /// rated at fixed full-load, 50 Hz standard conditions; with isCustom true the project's
        /// own operating conditions are kept. Only the unit labels are filled when the base model
        /// is not found.
        /// </summary>
        protected PolynomialsViewModel GetPolynomialsForProject(ProjectModel project, bool isAhri, MeasurementUnits units, bool isCustom)
        {
            //Kcal is not used so... we will use the default SI unit in this case.
            if (units == MeasurementUnits.KCal)
            {
                units = MeasurementUnits.SI;
            }

            var opCons = project.OperatingConditions;
            // Dew-point glide handling is applied in both the custom and standard paths.
            opCons.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
            // Standard exports fix load to 100 percent, speed to 50 Hz and disable requirement
            // matching, so the coefficients do not depend on the project's part-load or matched
            // speed.
            if (!isCustom)
            {
                opCons.percentLoaded = 100;
                opCons.SpeedHz = 50;
                opCons.matchRequirement = false;
            }

            var viewModel = new PolynomialsViewModel();
            var usedBaseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            // The unit labels are set before the null check, so they are filled even when no base
            // model is found.
            viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
            viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
            viewModel.VolumeUnit = UnitConversions.GetUnitForParam(Params.SweptVol, units, "cm³");

            if (usedBaseModel != null)
            {
                // calculate runs with the project's conditions before the standard overrides are
                // applied. The overrides therefore reach the header values and the table selection
                // below, but not this calculate call.
                usedBaseModel.calculate(opCons, GetProductClass(project.View));

                viewModel.IsTranscriticalModel = usedBaseModel.isTL();
                viewModel.ModelName = usedBaseModel.modelName;

                // The first motor code's description names the power supply; without motor codes,
                // the project's PowerSupply text is used.
                if (usedBaseModel.MotorCodes.Count > 0)
                {
                    viewModel.PowerSupplyName = usedBaseModel.MotorCodes.First().description;
                }
                else
                {
                    viewModel.PowerSupplyName = project.PowerSupply.ToString();
                }

                viewModel.RefrigerantName = project.Refrigerant.name;

                if (!isCustom)
                {
                    opCons = GetOpCondsForPolynomialsExport(opCons, usedBaseModel.stdCond, isAhri, project.Refrigerant.isCO2);
                }
                
                viewModel.LiquidSubcooling = UnitConversions.ConvertFromSI(opCons.Subcooling, Params.TempDiff, units);
                viewModel.UseSGR = opCons.useSGR;
                viewModel.SuctionSuperheat = UnitConversions.ConvertFromSI(opCons.Superheat, Params.TempDiff, units);
                viewModel.SuctionReturnTemp = UnitConversions.ConvertFromSI(opCons.SuctionGasReturnTemperature, Params.Temperature, units);
                // Swept volume is converted with the SweptVol kind but rounded with the
                // Displacement kind.
                viewModel.SweptVolume = Rounding.KRound(UnitConversions.ConvertFromSI(
                        usedBaseModel.getValue(Params.SweptVol), Params.SweptVol, units), Params.Displacement);

                viewModel.Voltage = project.PowerSupply.nominalVoltage;
                viewModel.IsDigital = usedBaseModel.isDigital() && usedBaseModel.hasCapControl();
                viewModel.IsVariableSpeed = usedBaseModel.isVariableSpeed();
                
                // Custom, non-manual selections show the speed the calculation required. Otherwise
                // the operating-condition Hz is shown, which is 50 for standard exports, together
                // with its RPM from the supply frequency and the model's nominal speed.
                if (isCustom && !project.ManualSelection)
                {
                    viewModel.SpeedHz = (int)usedBaseModel.RequiredHzSpeed;
                    viewModel.SpeedRPM = usedBaseModel.RequiredRpmSpeed;
                }
                else
                {
                    viewModel.SpeedHz = (int)opCons.SpeedHz;
                    viewModel.SpeedRPM = (int)UnitConversions.ConvertHzToRpm(opCons.SpeedHz, project.PowerFrequency, usedBaseModel.NominalSpeed);
                }

                viewModel.IsSynchronous = usedBaseModel.IsSynchronous();
                viewModel.IsEVI = usedBaseModel.isEVI();

                // The cast requires the base model to be a Compressor; any other type throws
                // InvalidCastException here.
                viewModel.IsMusselEVI = ((Compressor)usedBaseModel).IsMusselType && usedBaseModel.isEVI();

                if (viewModel.IsMusselEVI)
                {
                    //this is the value as the filter index
                    viewModel.EviSetup = project.EviSetupFilterIndex;

                    // Mussel EVI exports carry fixed display values converted to the chosen units,
                    // plus an info temperature and unit picked by whether the units are Imperial.
                    viewModel.Subcooling = Rounding.KRound(UnitConversions.ConvertFromSI(0, Params.TempDiff, units), Params.Subcooling);
                    viewModel.CondenserOutletTemp = (int)Rounding.KRound(UnitConversions.ConvertFromSI(29, Params.Temperature, units), Params.Temperature);
                    viewModel.MusselEVIInfoTemp = (units == MeasurementUnits.Imperial) ? 9 : 5;
                    viewModel.MusselEVIInfoUnit = (units == MeasurementUnits.Imperial) ? "°R" : "K";
                }

                viewModel.PercentLoaded = opCons.percentLoaded;

                var tableManager = new TableManager();
                // The table is selected with the final opCons, after any standard-condition
                // overrides, and in the chosen units, so the fitted coefficients are already in
                // those units.
                TableObject table = tableManager.SelectTableData(usedBaseModel, project.View, opCons, units, true);

                // Row sets depend on the model type. A non-transcritical model gets Capacity,
                // Power, Current, MassFlow; a transcritical EVI model gets TsiDew, Power, Current,
                // MassFlow; a transcritical non-EVI model gets only Power, Current, MassFlow.
                if (!usedBaseModel.isTL())
                {
                        viewModel.CoefficientRows.Add(GetPolynomialsRow(Params.Capacity, table, units, project.View));
                }

                if (usedBaseModel.isTL() && usedBaseModel.isEVI())
                {
                    viewModel.CoefficientRows.Add(GetPolynomialsRow(Params.TsiDew, table, units, project.View));
                }
                
                viewModel.CoefficientRows.Add(GetPolynomialsRow(Params.Power, table, units, project.View));
                viewModel.CoefficientRows.Add(GetPolynomialsRow(Params.Current, table, units, project.View));
                viewModel.CoefficientRows.Add(GetPolynomialsRow(Params.MassFlow, table, units, project.View));

                // True when every row's coefficients are all zero, which is what GetPolynomialsRow
                // leaves after a failed fit. For example, three all-zero rows out of three sets it
                // true, while one non-zero row out of four leaves it false.
                viewModel.IsTablesEmpty = viewModel.CoefficientRows.Where(r => r.Coefficients.Max() == 0 && r.Coefficients.Min() == 0).Count()
                    == viewModel.CoefficientRows.Count;

                var capUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
                var powerUnit = UnitConversions.GetUnitForParam(Params.Power, units, "kW");

                // Imperial overrides the capacity and power labels to the same units
                // GetPolynomialsRow writes on those rows.
                if (units == MeasurementUnits.Imperial)
                {
                    capUnit = "Btu/h";
                    powerUnit = "W";
                }

                if (!usedBaseModel.isTL())
                {
                    // The X label lists the four non-transcritical rows in row order. The mass
                    // flow entry is labelled plain mass flow for condensing units and suction mass
                    // flow otherwise.
                    viewModel.X = String.Format("[key.Capacity], {0}; [key.PowerInput], {1}; [key.Current], {2}; " + (project.View == ProductGroup.CondensingUnits ? "[key.MassFlow]" : "[key.SuctionMassFlow]") + ", {3}", capUnit, powerUnit,
                        UnitConversions.GetUnitForParam(Params.Current, units, "A"), 
                        UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s"));
                    // Replaces the HTML numeric entity for the degree sign with the character
                    // itself, because this label is plain text.
                    viewModel.D = "[key.CondTemp], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                }
                else
                {
                    if (usedBaseModel.isEVI())
                    {
                        // The TsiDew unit is passed as argument {3} but placed first in the format
                        // string, so the label order matches the rows, where TsiDew is added
                        // before Power.
                        viewModel.X = String.Format("[key.TsiDew], {3}; [key.PowerInput], {0}; [key.Current], {1}; [key.MassFlow], {2}", powerUnit, 
                            UnitConversions.GetUnitForParam(Params.Current, units, "A"), 
                            UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s"),
                            UnitConversions.GetUnitForParam(Params.TsiDew, units, "°C").Replace("&#176;", "°"));
                    }
                    else
                    {
                        viewModel.X = "[key.PowerInput], " + powerUnit + "; [key.Current], " + 
                            UnitConversions.GetUnitForParam(Params.Current, units, "A") + "; [key.MassFlow], " +
                            UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s");
                    }
                    // Transcritical models express the D axis as discharge pressure rather than
                    // condensing temperature.
                    viewModel.D = "[key.DischargePressure], " + 
                        UnitConversions.GetUnitForParam(Params.CondPressure, units, "bar");
                }

                viewModel.S = "[key.EvaporatingTemperature], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
            }

            return viewModel;
        }
        
        /// <summary>
        /// Fits ten coefficients to the table points for one parameter and wraps them with a title
        /// and unit.
        /// </summary>
        protected PolynomialsRowViewModel GetPolynomialsRow(Params tableParam, TableObject table, MeasurementUnits units, ProductGroup productGroup)
        {
            var points = PolynomialFit.GetDataPointsForParam(tableParam, table, units);

            double[] coeffs;
            // A failed fit falls back to ten zero coefficients, which keeps the row's length fixed
            // and lets IsTablesEmpty detect it.
            if (!PolynomialFit.Fit(10, ref points, out coeffs))
            {
                coeffs = new double[10];
            }

            var viewModel = new PolynomialsRowViewModel();
            viewModel.Coefficients = coeffs;
            // For compressors, mass flow is titled as suction mass flow; every other parameter
            // uses its enum name.
            if (productGroup == ProductGroup.Compressors && tableParam.Equals(Params.MassFlow))
            {
                viewModel.Title = "SuctionMassFlow";
            }
            else
            {
                viewModel.Title = tableParam.ToString();
            }
            
            // Imperial capacity and power use fixed unit labels; any other case asks
            // UnitConversions with an empty default.
            if (units == MeasurementUnits.Imperial && tableParam == Params.Capacity)
            {
                viewModel.Unit = "Btu/h";
            }
            else if (units == MeasurementUnits.Imperial && tableParam == Params.Power)
            {
                viewModel.Unit = "W";
            }
            else
            {
                viewModel.Unit = UnitConversions.GetUnitForParam(tableParam, units, String.Empty);
            }
            return viewModel;
        }

        /// <summary>
        /// Exports the coefficients already stored on the compressor instead of fitting table data,
        /// so no calculate call or table selection happens here. Coefficient rows, X and R are
        /// filled only for variable-speed compressors in the Compressors view.
        /// </summary>
        protected PolynomialsViewModel GetCoefficientsForProject(ProjectModel project, MeasurementUnits units)
        {
            //Kcal is not used so... we will use the default SI unit in this case.
            if (units == MeasurementUnits.KCal)
            {
                units = MeasurementUnits.SI;
            }

            var opCons = project.OperatingConditions;
            var viewModel = new PolynomialsViewModel();
            var usedBaseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
            viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
            viewModel.VolumeUnit = UnitConversions.GetUnitForParam(Params.SweptVol, units, "cm³");

            if (usedBaseModel != null)
            {
                // The cast requires the base model to be a Compressor; any other type throws
                // InvalidCastException.
                var compressor = ((Compressor)usedBaseModel);

                viewModel.IsTranscriticalModel = usedBaseModel.isTL();
                viewModel.ModelName = usedBaseModel.modelName;

                if (usedBaseModel.MotorCodes.Count > 0)
                {
                    viewModel.PowerSupplyName = usedBaseModel.MotorCodes.First().description;
                }
                else
                {
                    viewModel.PowerSupplyName = project.PowerSupply.ToString();
                }

                viewModel.RefrigerantName = project.Refrigerant.name;
                
                // Header rating conditions come from the compressor's stored data rather than from
                // opCons, each converted and then rounded with KRound.
                viewModel.LiquidSubcooling = Rounding.KRound(UnitConversions.ConvertFromSI(compressor.data.subcooling, Params.TempDiff, units), Params.Subcooling);
                // Return-gas rating is reported only when the stored tempType is 0.
                viewModel.UseSGR = compressor.data.tempType == 0;
                viewModel.SuctionReturnTemp = Rounding.KRound(UnitConversions.ConvertFromSI(compressor.data.gasTemp, Params.Temperature, units), Params.Temperature);
                viewModel.SuctionSuperheat = Rounding.KRound(UnitConversions.ConvertFromSI(compressor.data.gasTemp, Params.TempDiff, units), Params.Temperature);

                viewModel.SweptVolume = Rounding.KRound(UnitConversions.ConvertFromSI(
                        usedBaseModel.getValue(Params.SweptVol), Params.SweptVol, units), Params.Displacement);

                viewModel.IsCoefficientsAreInDew = compressor.IsCoeffsAreInDewPoint();

                viewModel.Voltage = project.PowerSupply.nominalVoltage;

                viewModel.IsDigital = usedBaseModel.isDigital() && usedBaseModel.hasCapControl();
                viewModel.IsVariableSpeed = usedBaseModel.isVariableSpeed();

                viewModel.IsEVI = usedBaseModel.isEVI();

                viewModel.IsMusselEVI = ((Compressor)usedBaseModel).IsMusselType && usedBaseModel.isEVI();

                if (viewModel.IsMusselEVI)
                {
                    viewModel.EviSetup = project.EviSetupFilterIndex;

                    viewModel.Subcooling = Rounding.KRound(UnitConversions.ConvertFromSI(0, Params.TempDiff, units), Params.Subcooling);
                    viewModel.CondenserOutletTemp = (int)Rounding.KRound(UnitConversions.ConvertFromSI(29, Params.Temperature, units), Params.Temperature);
                    viewModel.MusselEVIInfoTemp = (units == MeasurementUnits.Imperial) ? 9 : 5;
                    viewModel.MusselEVIInfoUnit = (units == MeasurementUnits.Imperial) ? "°R" : "K";
                }

                // Speed and load come from the project's operating conditions unchanged, since no
                // standard-condition overrides are applied in this path.
                viewModel.SpeedHz = (int)opCons.SpeedHz;
                viewModel.SpeedRPM = (int)UnitConversions.ConvertHzToRpm(opCons.SpeedHz, project.PowerFrequency, compressor.NominalSpeed);
                viewModel.IsSynchronous = usedBaseModel.IsSynchronous();
                viewModel.PercentLoaded = opCons.percentLoaded;

                // Rows and axis labels are built only for the Compressors view; other views return
                // just the header fields.
                if (project.View == ProductGroup.Compressors)
                {
                    // Both flags are true when IsCoeffsAreEmpty returns false. The capacity and
                    // mass flow rows, and their X entries, are added only in that case.
                    var coeffActualCapEmpty = !compressor.IsCoeffsAreEmpty(Params.Capacity);
                    var coeffActualMFEmpty = !compressor.IsCoeffsAreEmpty(Params.MassFlow);

                    var capUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
                    var powerUnit = UnitConversions.GetUnitForParam(Params.Power, units, "kW");
                    var currentUnit = UnitConversions.GetUnitForParam(Params.Current, units, "A");
                    var massFlowUnit = UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s");

                    if (units == MeasurementUnits.Imperial)
                    {
                        capUnit = "Btu/h";
                        powerUnit = "W";
                    }

                    // Only variable-speed compressors get coefficient rows, an X label and an R
                    // axis label. Fixed-speed compressors still get D and S below.
                    if (compressor.isVariableSpeed())
                    {
                        Params actualCapParam = Params.Capacity;
                        Params actualMassFlowParam = Params.MassFlow;

                        // A transcritical EVI compressor titles its capacity row TsiDew, while the
                        // coefficients are still requested with Params.Capacity.
                        actualCapParam = compressor.isEVI() && compressor.isTL() ? Params.TsiDew : actualCapParam;
                        // When valid_data is 3, the mass flow row is likewise titled TsiDew, with
                        // its coefficients requested with Params.MassFlow.
                        actualMassFlowParam = compressor.data.valid_data == 3 ? Params.TsiDew : actualMassFlowParam;

                        // A row retitled TsiDew carries a temperature unit in the X label instead
                        // of a capacity or mass flow unit.
                        if (actualCapParam == Params.TsiDew)
                        {
                            capUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                        }

                        if (actualMassFlowParam == Params.TsiDew)
                        {
                            massFlowUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                        }

                        if (coeffActualCapEmpty)
                        {
                            viewModel.CoefficientRows.Add(GetCoefficientsRow(actualCapParam, 
                                compressor.getVS20Coefficients(Params.Capacity, units), units));
                        }
                        viewModel.CoefficientRows.Add(GetCoefficientsRow(Params.Power, 
                            compressor.getVS20Coefficients(Params.Power, units), units));
                        viewModel.CoefficientRows.Add(GetCoefficientsRow(Params.Current, 
                            compressor.getVS20Coefficients(Params.Current, units), units));

                        if (coeffActualMFEmpty)
                        {
                            viewModel.CoefficientRows.Add(GetCoefficientsRow(actualMassFlowParam, 
                                compressor.getVS20Coefficients(Params.MassFlow, units), units));
                        }
                        
                        // The X label follows the row order exactly. Example: with both flags true
                        // and no retitling, it reads capacity, power input, current, then mass
                        // flow; with both false, only power input and current remain.
                        var sbX = new StringBuilder();

                        if (coeffActualCapEmpty)
                        {
                            sbX.AppendFormat("[key.{1}], {0}; ", capUnit, actualCapParam.ToString());
                        }
                        sbX.AppendFormat("[key.PowerInput], {0}; ", powerUnit);
                        sbX.AppendFormat("[key.Current], {0}", currentUnit);
                        
                        if (coeffActualMFEmpty)
                        {
                            sbX.AppendFormat("; [key.{1}], {0}", massFlowUnit, actualMassFlowParam.ToString());
                        }

                        viewModel.X = sbX.ToString();

                        // The R axis is compressor speed in 1/min for synchronous drives and drive
                        // frequency in Hz otherwise.
                        if (compressor.IsSynchronous())
                        {
                            viewModel.R = "[key.CompressorSpeed], 1/min";
                        }
                        else
                        {
                            viewModel.R = "[key.DriveFrequency], Hz";
                        }
                    }
                    // The D axis is condensing temperature for non-transcritical compressors and
                    // discharge pressure for transcritical ones.
                    if (!compressor.isTL())
                    {
                        viewModel.D = "[key.CondTemp], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                    }
                    else
                    {
                        viewModel.D = "[key.DischargePressure], " + UnitConversions.GetUnitForParam(Params.CondPressure, units, "bar");
                    }
                    viewModel.S = "[key.EvaporatingTemperature], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                }
            }
            return viewModel;
        }

        /// <summary>
        /// Wraps supplied coefficients without fitting. The title is always the enum name, and
        /// Imperial TsiDew gets a fixed °F unit alongside the Btu/h and W overrides used for
        /// capacity and power.
        /// </summary>
        protected PolynomialsRowViewModel GetCoefficientsRow(Params tableParam, double[] coeffs, MeasurementUnits units)
        {
            var viewModel = new PolynomialsRowViewModel();
            viewModel.Coefficients = coeffs;
            viewModel.Title = tableParam.ToString();
            if (units == MeasurementUnits.Imperial && tableParam == Params.Capacity)
            {
                viewModel.Unit = "Btu/h";
            }
            else if (units == MeasurementUnits.Imperial && tableParam == Params.TsiDew)
            {
                viewModel.Unit = "°F";
            }
            else if (units == MeasurementUnits.Imperial && tableParam == Params.Power)
            {
                viewModel.Unit = "W";
            }
            else
            {
                viewModel.Unit = UnitConversions.GetUnitForParam(tableParam, units, String.Empty);
            }
            return viewModel;
        }
    }
}
