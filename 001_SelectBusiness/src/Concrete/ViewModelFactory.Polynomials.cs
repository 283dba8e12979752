/*
 * Builds the view models for exporting a selected model's performance as polynomial coefficients,
 * in two ways. GetPolynomialsForProject calculates the model at adjusted operating conditions and
 * pulls a performance table. It then fits a 10-term polynomial to each parameter through
 * GetPolynomialsRow. GetCoefficientsForProject skips fitting and reads a compressor's stored
 * variable-speed coefficients through GetCoefficientsRow. Both fill header fields (units, model,
 * refrigerant, speed, EVI details) and axis label strings (X, D, S, R) built from "[key.*]"
 * placeholders, listed in the same order as the coefficient rows.
 */
using System.Collections.Generic;
using System.Text;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Treats KCal as SI and adjusts the operating conditions, then calculates the model. It
        /// may swap in standard export conditions, selects a table at those conditions and fits one
        /// row per output parameter. If no model is found for the project's index, the result
        /// carries only the four unit strings.
        /// </summary>
        protected PolynomialsViewModel GetPolynomialsForProject(ProjectModel project, bool isAhri, MeasurementUnits units, bool isCustom)
        {
            //For polynomials KCal is transformed to SI          
            if (units == MeasurementUnits.KCal)
                units = MeasurementUnits.SI;

            OpConditions op = project.OperatingConditions;
            // The dew point protocol is set for every polynomial export, custom or not, before the
            // model is calculated.
            op.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

            // A standard export is calculated at full load and 50 Hz with requirement matching
            // off; a custom export keeps the project's own load, speed and matching setting.
            if (!isCustom)
            {
                op.percentLoaded = 100;
                op.SpeedHz = 50d;
                op.matchRequirement = false;
            }

            PolynomialsViewModel vm = new PolynomialsViewModel();

            BaseModel model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            //Stuff common for all export types
            vm.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
            vm.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
            vm.VolumeUnit = UnitConversions.GetUnitForParam(Params.SweptVol, units, "cm³");
            vm.PressureUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar");


            if (model != null)
            {
                // Runs with the adjusted conditions before any of the model's values are read
                // below.
                model.calculate(op, GetProductClass(project.View));

                vm.IsTranscriticalModel = model.isTL();
                vm.ModelName = model.modelName;

                // Falls back to the power supply's text when the model lists no motor codes.
                if (model.MotorCodes.Count > 0)//Must be unless project is corrupted
                    vm.PowerSupplyName = model.MotorCodes.First().description;
                else
                    vm.PowerSupplyName = project.PowerSupply.ToString();

                vm.RefrigerantName = project.Refrigerant.name;

                if (!isCustom)
                {
                    // The swap happens after calculate, so the model was calculated with the
                    // earlier conditions, while the header values and the table below use the
                    // returned ones.
                    op = GetOpCondsForPolynomialsExport(op, model.stdCond, isAhri, project.Refrigerant.isCO2);
                }

                // Condition values are held in SI and converted to the export units here; these
                // header values are not rounded, unlike the swept volume.
                vm.LiquidSubcooling = UnitConversions.ConvertFromSI(op.Subcooling, Params.TempDiff, units);
                vm.UseSGR = op.useSGR;
                vm.SuctionSuperheat = UnitConversions.ConvertFromSI(op.Superheat, Params.TempDiff, units);
                vm.SuctionReturnTemp = UnitConversions.ConvertFromSI(op.SuctionGasReturnTemperature, Params.Temperature, units);
                // Swept volume is converted first and then rounded by the Displacement rule, not
                // by the SweptVol rule.
                vm.SweptVolume = Rounding.KRound(UnitConversions.ConvertFromSI(model.getValue(Params.SweptVol), Params.SweptVol, units), Params.Displacement);
                vm.Voltage = project.PowerSupply.nominalVoltage;

                vm.IsDigital = model.isDigital() && model.hasCapControl();
                vm.IsVariableSpeed = model.isVariableSpeed();

                // An automatically selected custom project reports the speed the model computed.
                // Otherwise the speed comes from the conditions and is converted to RPM from the
                // power frequency and nominal speed. The int cast truncates, so 49.7 Hz shows as
                // 49.
                if (isCustom && !project.ManualSelection)
                {
                    vm.SpeedHz = (int)model.RequiredHzSpeed;
                    vm.SpeedRPM = model.RequiredRpmSpeed;
                }
                else
                {
                    vm.SpeedHz = (int)op.SpeedHz;
                    vm.SpeedRPM = (int)UnitConversions.ConvertHzToRpm(op.SpeedHz, project.PowerFrequency, model.NominalSpeed);
                }

                vm.IsSynchronous = model.IsSynchronous();

                vm.IsEVI = model.isEVI();
                vm.IsMusselEVI = ((Compressor)model).IsNewCoolMediumTemp && model.isEVI();
                // These are fixed presentation values: 0 K subcooling and a 29 °C condenser
                // outlet, converted to the export units. The info step of 5 K equals 9 °R, which
                // is why Imperial shows 9.
                if (vm.IsMusselEVI)
                {
                    vm.EviSetup = project.EviSetupFilterIndex;
                    vm.Subcooling = Rounding.KRound(UnitConversions.ConvertFromSI(0d, Params.TempDiff, units), Params.Subcooling);
                    vm.CondenserOutletTemp = (int)Rounding.KRound(UnitConversions.ConvertFromSI(29d, Params.Temperature, units), Params.Temperature);
                    vm.MusselEVIInfoTemp = units == MeasurementUnits.Imperial ? 9 : 5;
                    vm.MusselEVIInfoUnit = units == MeasurementUnits.Imperial ? "°R" : "K";
                }

                vm.ShowFlashTankAbsPressure = op.useBoosterCycle;
                vm.FlashTankAbsPressure = UnitConversions.ConvertFromSI(op.FlashTankAbsPressure, Params.EvapPressure, units);

                vm.PercentLoaded = op.percentLoaded;

                TableManager tableManager = new TableManager();
                TableObject table = tableManager.SelectTableData(model, project.View, op, units, true);

                // Rows are added in a fixed order that the X label below repeats. Capacity comes
                // first for non-transcritical models, TsiDew first for transcritical EVI models.
                // Power, current and mass flow always follow, with heating capacity last unless
                // the model is transcritical or booster-cycle compatible.
                if (!model.isTL())
                {
                    vm.CoefficientRows.Add(GetPolynomialsRow(Params.Capacity, table, units, project.View));
                }

                if (model.isTL() && model.isEVI())
                {
                    vm.CoefficientRows.Add(GetPolynomialsRow(Params.TsiDew, table, units, project.View));
                }

                vm.CoefficientRows.Add(GetPolynomialsRow(Params.Power, table, units, project.View));
                vm.CoefficientRows.Add(GetPolynomialsRow(Params.Current, table, units, project.View));
                vm.CoefficientRows.Add(GetPolynomialsRow(Params.MassFlow, table, units, project.View));

                if (!model.isTL())
                {
                    if (!model.IsBoosterCycleCompatible)
                    {
                        vm.CoefficientRows.Add(GetPolynomialsRow(Params.HeatingCapacity, table, units, project.View));
                    }
                }

                // True only when every row's coefficients are all zero, which is what
                // GetPolynomialsRow returns when a fit fails.
                vm.IsTablesEmpty = vm.CoefficientRows.Where(r => r.Coefficients.Max() == 0 && r.Coefficients.Min() == 0).Count() == vm.CoefficientRows.Count;

                string capUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
                string powUnit = UnitConversions.GetUnitForParam(Params.Power, units, "kW");

                // Imperial exports override the unit helper for these two, matching the units
                // GetPolynomialsRow gives the Capacity and Power rows.
                if (units == MeasurementUnits.Imperial)
                {
                    capUnit = "Btu/h";
                    powUnit = "W";
                }

                if (!model.isTL())
                {

                    // Placeholder {0} is used twice because heating capacity shares the capacity
                    // unit. The heating capacity entry is dropped for booster-compatible models,
                    // as its row is. Condensing units label the flow as mass flow, every other
                    // product group as suction mass flow.
                    vm.X = string.Format(
                                    "[key.Capacity], {0}; [key.PowerInput], {1}; [key.Current], {2}; "
                                    + (project.View == ProductGroup.CondensingUnits ? "[key.MassFlow]" : "[key.SuctionMassFlow]")
                                    + ", {3};" + (model.IsBoosterCycleCompatible ? "" : "[key.HeatingCapacity], {0}"),
                                    capUnit,
                                    powUnit,
                                    UnitConversions.GetUnitForParam(Params.Current, units, "A"),
                                    UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s"));

                    // The Replace turns a "&#176;" entity from the unit helper into a plain degree
                    // sign for this label.
                    vm.D = "[key.CondTemp], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                }
                else
                {
                    if (model.isEVI())
                    {
                        // Placeholder {3} is placed first so TsiDew leads the label, matching the
                        // row order, even though its unit is the last argument.
                        vm.X = string.Format("[key.TsiDew], {3}; [key.PowerInput], {0}; [key.Current], {1}; [key.MassFlow], {2}",
                            powUnit,
                            UnitConversions.GetUnitForParam(Params.Current, units, "A"),
                            UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s"),
                            UnitConversions.GetUnitForParam(Params.TsiDew, units, "°C").Replace("&#176;", "°"));
                    }
                    else
                    {
                        vm.X = "[key.PowerInput], " + powUnit + "; [key.Current], " + UnitConversions.GetUnitForParam(Params.Current, units, "A")
                        + "; [key.MassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s");
                    }

                    // Transcritical models use discharge pressure as the second axis instead of
                    // condensing temperature.
                    vm.D = "[key.DischargePressure], " + UnitConversions.GetUnitForParam(Params.CondPressure, units, "bar");
                }

                // Every model uses evaporating temperature as the suction axis.
                vm.S = "[key.EvaporatingTemperature], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
            }

            return vm;
        }

        /// <summary>
        /// Gets data points for one parameter from the table and fits a 10-coefficient polynomial.
        /// When Fit reports failure, the row gets ten zeros, which the caller treats as an empty
        /// row. The point list is passed by ref, so Fit may change it.
        /// </summary>
        protected PolynomialsRowViewModel GetPolynomialsRow(Params tableParam, TableObject table, MeasurementUnits units, ProductGroup productGroup)
        {
            List<PolynomialFit.DataPoint> dataPoints = PolynomialFit.GetDataPointsForParam(tableParam, table, units);

            double[] coefficients;
            if (!PolynomialFit.Fit(10, ref dataPoints, out coefficients))
            {
                coefficients = new double[10];
            }

            PolynomialsRowViewModel vm = new PolynomialsRowViewModel();
            vm.Coefficients = coefficients;

            // In the compressors view the mass flow row is titled SuctionMassFlow; every other row
            // and group uses the parameter's own name.
            if (productGroup == ProductGroup.Compressors && tableParam.Equals(Params.MassFlow))
            {
                vm.Title = "SuctionMassFlow";
            }
            else
                vm.Title = tableParam.ToString();


            // Imperial capacity is shown in Btu/h and power in W, overriding the unit helper;
            // every other case uses the helper with an empty default.
            if (units == MeasurementUnits.Imperial && tableParam == Params.Capacity)
            {
                vm.Unit = "Btu/h";
            }
            else if (units == MeasurementUnits.Imperial && tableParam == Params.Power)
            {
                vm.Unit = "W";
            }
            else
            {
                vm.Unit = UnitConversions.GetUnitForParam(tableParam, units, string.Empty);
            }

            return vm;
        }

        /// <summary>
        /// Builds the coefficient export from the compressor's stored data without calculating the
        /// model or changing the project's conditions. Header values come from the compressor's
        /// rating data. Rows and axis labels are produced only in the compressors view, and
        /// coefficient rows only for variable-speed compressors. The model is cast to Compressor.
        /// </summary>
        protected PolynomialsViewModel GetCoefficientsForProject(ProjectModel project, MeasurementUnits units)
        {
            //For coefficients KCal is transformed to SI       
            if (units == MeasurementUnits.KCal)
                units = MeasurementUnits.SI;

            OpConditions op = project.OperatingConditions;

            PolynomialsViewModel vm = new PolynomialsViewModel();

            BaseModel model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            //Stuff common for all export types
            vm.TemperatureUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "&deg;C");
            vm.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
            vm.VolumeUnit = UnitConversions.GetUnitForParam(Params.SweptVol, units, "cm³");

            if (model != null)
            {
                Compressor compressor = (Compressor)model;

                vm.IsTranscriticalModel = model.isTL();
                vm.ModelName = model.modelName;

                if (model.MotorCodes.Count > 0)//Must be unless project is corrupted
                    vm.PowerSupplyName = model.MotorCodes.First().description;
                else
                    vm.PowerSupplyName = project.PowerSupply.ToString();

                vm.RefrigerantName = project.Refrigerant.name;

                // Subcooling, SGR flag, return gas temperature and superheat come from the
                // compressor's rating data, not from the project's conditions. UseSGR is true only
                // when tempType is 0.
                vm.LiquidSubcooling = Rounding.KRound(UnitConversions.ConvertFromSI(compressor.data.subcooling, Params.TempDiff, units), Params.Subcooling);

                vm.UseSGR = compressor.data.tempType == 0;
                vm.SuctionReturnTemp = Rounding.KRound(UnitConversions.ConvertFromSI(compressor.data.gasTemp, Params.Temperature, units), Params.Temperature);
                vm.SuctionSuperheat = Rounding.KRound(UnitConversions.ConvertFromSI(compressor.data.gasTemp, Params.TempDiff, units), Params.Temperature);
                vm.SweptVolume = Rounding.KRound(UnitConversions.ConvertFromSI(model.getValue(Params.SweptVol), Params.SweptVol, units), Params.Displacement);

                vm.IsCoefficientsAreInDew = compressor.IsCoeffsAreInDewPoint();
                vm.Voltage = project.PowerSupply.nominalVoltage;

                vm.IsDigital = model.isDigital() && model.hasCapControl();
                vm.IsVariableSpeed = model.isVariableSpeed();
                vm.IsEVI = model.isEVI();
                vm.IsMusselEVI = compressor.IsNewCoolMediumTemp && model.isEVI();
                vm.IsBoosterCycleCompatible = compressor.IsBoosterCycleCompatible;
                if (vm.IsMusselEVI)
                {
                    vm.EviSetup = project.EviSetupFilterIndex;
                    vm.Subcooling = Rounding.KRound(UnitConversions.ConvertFromSI(0d, Params.TempDiff, units), Params.Subcooling);
                    vm.CondenserOutletTemp = (int)Rounding.KRound(UnitConversions.ConvertFromSI(29d, Params.Temperature, units), Params.Temperature);
                    vm.MusselEVIInfoTemp = units == MeasurementUnits.Imperial ? 9 : 5;
                    vm.MusselEVIInfoUnit = units == MeasurementUnits.Imperial ? "°R" : "K";
                }

                // Speed here always comes from the project's conditions, unlike the custom branch
                // of GetPolynomialsForProject.
                vm.SpeedHz = (int)op.SpeedHz;
                vm.SpeedRPM = (int)UnitConversions.ConvertHzToRpm(op.SpeedHz, project.PowerFrequency, compressor.NominalSpeed);

                vm.IsSynchronous = model.IsSynchronous();

                vm.PercentLoaded = op.percentLoaded;

                if (project.View == ProductGroup.Compressors)
                {
                    // Capacity and mass flow rows are emitted only when the stored coefficients
                    // are non-empty. The current row is skipped when capacity control is method4.
                    bool capControl = !compressor.IsCoeffsAreEmpty(Params.Capacity);
                    bool flowControl = !compressor.IsCoeffsAreEmpty(Params.MassFlow);
                    var currentControl = (compressor.capacityControl() != CapControlMethod.method4);

                    string capUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
                    string powUnit = UnitConversions.GetUnitForParam(Params.Power, units, "kW");
                    string currUnit = UnitConversions.GetUnitForParam(Params.Current, units, "A");
                    string flowUnit = UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s");

                    if (units == MeasurementUnits.Imperial)
                    {
                        capUnit = "Btu/h";
                        powUnit = "W";
                    }

                    // Fixed-speed compressors get no coefficient rows and no X or R label, only
                    // the D and S labels below.
                    if (compressor.isVariableSpeed())
                    {
                        Params capParam = Params.Capacity;
                        Params suctionParam = Params.MassFlow;
                        // Transcritical EVI compressors show their capacity row as TsiDew, and
                        // valid_data 3 relabels the mass flow row as TsiDew. The coefficients are
                        // still taken from the Capacity and MassFlow getters; only the title and
                        // unit change to a temperature.
                        capParam = (compressor.isEVI() && compressor.isTL()) ? Params.TsiDew : capParam;
                        suctionParam = compressor.data.valid_data == 3 ? Params.TsiDew : suctionParam;

                        if (capParam == Params.TsiDew)
                            capUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");

                        if (suctionParam == Params.TsiDew)
                            flowUnit = UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");

                        if (capControl)
                            vm.CoefficientRows.Add(GetCoefficientsRow(capParam, compressor.getVS20Coefficients(Params.Capacity, units), units));

                        vm.CoefficientRows.Add(GetCoefficientsRow(Params.Power, compressor.getVS20Coefficients(Params.Power, units), units));

                        if (currentControl)
                            vm.CoefficientRows.Add(GetCoefficientsRow(Params.Current, compressor.getVS20Coefficients(Params.Current, units), units));

                        if (flowControl)
                            vm.CoefficientRows.Add(GetCoefficientsRow(suctionParam, compressor.getVS20Coefficients(Params.MassFlow, units), units));

                        // The label follows the row order. With every row present and SI unit
                        // texts kW, kW, A and g/s, it reads "[key.Capacity], kW; [key.PowerInput],
                        // kW; [key.Current], A; [key.MassFlow], g/s".
                        StringBuilder varSpeedX = new StringBuilder();
                        if (capControl)
                        {
                            varSpeedX.AppendFormat("[key.{1}], {0}; ", capUnit, capParam.ToString());
                        }

                        varSpeedX.AppendFormat("[key.PowerInput], {0}; ", powUnit);

                        if (currentControl)
                        {
                            varSpeedX.AppendFormat("[key.Current], {0}", currUnit);
                        }

                        if (flowControl)
                        {
                            varSpeedX.AppendFormat("; [key.{1}], {0}", flowUnit, suctionParam.ToString());
                        }

                        vm.X = varSpeedX.ToString();

                        // Synchronous compressors are described by shaft speed in 1/min, others by
                        // drive frequency in Hz, which matches the SpeedRPM and SpeedHz fields.
                        if (model.IsSynchronous())
                        {
                            vm.R = "[key.CompressorSpeed], 1/min";
                        }
                        else
                        {
                            vm.R = "[key.DriveFrequency], Hz";
                        }
                    }

                    if (!model.isTL())
                    {

                        vm.D = "[key.CondTemp], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                    }
                    else
                    {
                        vm.D = "[key.DischargePressure], " + UnitConversions.GetUnitForParam(Params.CondPressure, units, "bar");
                    }

                    vm.S = "[key.EvaporatingTemperature], " + UnitConversions.GetUnitForParam(Params.Temperature, units, "°C").Replace("&#176;", "°");
                }
            }

            return vm;
        }

        /// <summary>
        /// Wraps coefficients that were already computed, with no fitting. The title is the
        /// parameter name, without the SuctionMassFlow rename used in GetPolynomialsRow. Imperial
        /// overrides cover capacity, power and also TsiDew, shown in °F.
        /// </summary>
        protected PolynomialsRowViewModel GetCoefficientsRow(Params tableParam, double[] coeffs, MeasurementUnits units)
        {
            PolynomialsRowViewModel vm = new PolynomialsRowViewModel();
            vm.Coefficients = coeffs;

            vm.Title = tableParam.ToString();

            if (units == MeasurementUnits.Imperial && tableParam == Params.Capacity)
            {
                vm.Unit = "Btu/h";
            }
            else if (units == MeasurementUnits.Imperial && tableParam == Params.TsiDew)
            {
                vm.Unit = "°F";
            }
            else if (units == MeasurementUnits.Imperial && tableParam == Params.Power)
            {
                vm.Unit = "W";
            }
            else
            {
                vm.Unit = UnitConversions.GetUnitForParam(tableParam, units, string.Empty);
            }

            return vm;
        }
    }
}
