using System;
using System.Collections.Generic;
using System.Linq;
using SelectConfiguration;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Represents a condenser unit.
    /// </summary>
    public class CondensingUnit : BaseModel
    {
        private const double AUX_POWER_LOSS = 0.115;

        /// <summary>
        /// Constructs an empty <see cref="CondensingUnit"/>.
        /// </summary>
        public CondensingUnit() { }

        /// <summary>
        /// Constructs a <see cref="CondensingUnit"/>.
        /// </summary>
        /// <param name="name">Model name</param>
        /// <param name="anID">Index</param>
        /// <param name="aComp">Compressor untit</param>
        /// <param name="aRate">Nominal Duty</param>
        /// <param name="aFan">Fan data</param>
        /// <param name="idU">Universal selection data embedded resource ID</param>
        /// <param name="idDrawing2d">Drawing 2D embedded resource ID</param>
        /// <param name="idDrawing3d">Drawing 3D embedded resource ID</param>
        /// <param name="introTextId">Intro text id</param>
        /// <param name="aStdCond">Standard condition data</param>
        public CondensingUnit(string name, int anID, Compressor aComp, double aRate, Fan aFan,
            int idU, int idDrawing2d, int idDrawing3d, int idDrawingPr, string introTextId,
            int aStdCond, double absoluteMaxOp, int cert, string pssKey, int seprStatus, char ratingAtMidOrDew, CuType cuType,
            string pdoKey, int pubStatus)
        {
            modelName = name;
            index = anID;
            comp = aComp;
            rate = aRate;
            Fan = aFan;
            idDraw2d = idDrawing2d;
            idDraw3d = idDrawing3d;
            idDrawPr = idDrawingPr;
            idIntroText = introTextId;
            mechInd = idU;
            absoluteMaxPressure = absoluteMaxOp;
            stdCond = aStdCond;
            refrigerant = comp.refrigerant;
            powerSupply = comp.powerSupply;
            isHlr = aComp.isHlr;
            asercomCert = cert;
            SparePartsKey = pssKey;
            SeprStatus = seprStatus;
            this.RatingPoint = ratingAtMidOrDew == 'D' ? TemperatureRef.DewPoint : TemperatureRef.MidPoint;
            this.CUType = cuType;
            this.DocumentationKey = pdoKey;
            publicationStatus = pubStatus;

            // This must run after SeprStatus is set, because the calculators are chosen from it.
            SetupSepr();
        }

        /// <summary>
        /// Compressor name.
        /// </summary>
        public string compName { get; set; }
        /// <summary>Nominal rating
        /// </summary>
        public double rate { get; set; }
        /// <summary>
        /// Absolute maximum operating pressure.
        /// </summary>
        public double absoluteMaxPressure { get; set; }
        /// <summary>
        /// Embedded compressor.
        /// </summary>
        public Compressor comp { get; set; }
        /// <summary>CondensingUnit here represents a compressor to be used within a
        /// multi-condensing unit. The value of isMaster is true if it is a master
        /// compressor otherwise it is false.
        /// </summary>
        public bool isMaster { get; set; }

        /// <summary>Indicates whether it is Asercom certified (=1) or not (=0).
        /// </summary>
        public int asercomCert { get; set; }

        public int SeprStatus
        {
            get; set;
        }

        /// <summary>
        /// Condensing temperature reference (Bubble or Dew point).
        /// </summary>
        public TemperatureRef RatingPoint { get; set; }

        /// <summary>
        /// Define if the condensing unit is a standard one or a CO2 one.
        /// </summary>
        public CuType CUType { get; set; }

        public Co2UnitData Co2Data { get; set; }

        /// <summary>
        /// The Fan element model has been done to support friend classes inside
        /// select software interface. 
        /// </summary>
        public Fan Fan { get; set; }

        /// <summary>
        /// Returns true if the embedded compressor is of type ZB-R or ZB-T.
        /// </summary>
        public override bool IsMusselType
        {
            get => comp.IsMusselType;
        }

        /// <summary>
        /// Seasonal energy performance ratio calculator for Low Temperature applications.
        /// </summary>
        public SeprCalculationLt SeprLt { get; set; }
        /// <summary>
        /// Seasonal energy performance ratio calculator for Medium Temperature applications.
        /// </summary>
        public SeprCalculationMt SeprMt { get; set; }

        public int uperf_id { get; set; }
        /// <summary>
        /// Performance data from external source (performance file).
        /// </summary>
        public PerformanceData u_data { get; set; }
        /// <summary>
        /// Indicates whether if there is external performance data or not.
        /// </summary>
        public bool hasUnitPerf
        {
            get => u_data != null;
        }

        /// <summary>
        /// Creates the seasonal energy performance ratio calculators according to the SEPR status.
        /// </summary>
        private void SetupSepr()
        {
            // The status is a two-bit set: 1 is low temperature, 2 is medium temperature, and 3 is
            // both. Any other value leaves both calculators null.
            if (SeprStatus == 1 || SeprStatus == 3)
            {
                SeprLt = new SeprCalculationLt(this);
            }
            else
            {
                SeprLt = null;
            }

            if (SeprStatus == 2 || SeprStatus == 3)
            {
                SeprMt = new SeprCalculationMt(this);
            }
            else
            {
                SeprMt = null;
            }
        }

        /// Calculates absolute maximum temperature from maximum operation pressure.
        /// 
        /// @return Maximum operation pressure in terms of temperature (Celsius).
        /// 
        public double MaxPressureAsTemp
        {
            get
            {
                // float.MinValue is returned when no maximum pressure is defined. This makes a
                // "greater than" check never fail.
                double temperature = float.MinValue;
                if (absoluteMaxPressure > 0.0)
                {
                    // Glide refrigerants with 'M' are converted at the mid point. All others use
                    // the dew temperature.
                    if (refrigerant.glide == 'M')
                    {
                        refrigerant.getMidFromPress(absoluteMaxPressure, out temperature);
                    }
                    else
                    {
                        temperature = refrigerant.p1_t_D(absoluteMaxPressure);
                    }
                }
                return temperature;
            }
        }

        /// Returns true if the model is from production.
        /// 
        public override bool isOfficialModel()
        {
            return publicationStatus == 1;
        }

        public override bool isPrelim()
        {
            return comp.isPrelim();
        }

        public override RestrictionType getRestriction()
        {
            return comp.getRestriction();
        }

        public override bool isEVI()
        {
            return comp.isEVI();
        }

        public override bool isOpen()
        {
            return comp.isOpen();
        }

        /// <summary>
        /// Returns false all the time. Heating is not supported for CO2 multiplex condensing units.
        /// </summary>
        /// <returns> False</returns>
        public override bool isHeating()
        {
            return false;
        }

        /// <summary>
        /// Returns true if the embedded compressor is RPM based.
        /// </summary>
        public override bool isRPM()
        {
            return comp.isRPM();
        }

        /// Returns envelope data.
        /// 
        /// @param[out] cmin The lowest Condensing Temperature (Celsius).
        /// 
        /// @param[out] cmax The highest Condensing Temperature (Celsius).
        /// 
        /// @param[out] emin The lowest Evaporating Temperature (Celsius).
        /// 
        /// @param[out] emax The highest Evaporating Temperature (Celsius).
        /// 
        /// @retval bool true on valid data
        public override bool getEnvelopeLimits(out double cmin, out double cmax, out double emin, out double emax)
            => getEnvelopeLimits(out cmin, out cmax, out emin, out emax, (PerformanceData)u_data ?? comp.data);

        public double GetEnvelopeMinCond()
        {
            // This returns the minimum of the third envelope limit, which is used here as the
            // minimum condensing bound for CO2 discharge pressure. It returns 0 when the limits
            // are invalid.
            if (comp.getEnvelopeLimits(out var _, out var _, out var emin, out var _))
            {
                return emin;
            }
            return 0;
        }

        /// Sets standard -10 evap/24 Tc (Celsius) in table object.
        /// 
        /// @param [in,out] table Table values in SI units.
        /// 
        /// @param[in,out] units 'SI' or 'Imperial' units used.
        /// 
        public override void setStandardTable(TableObject table, MeasurementUnits units)
        {
            if (isHlr)
            {
                comp.setStandardTable(table, units);
                return;
            }
            table.clear();
            table.units = units;

            // The columns and rows both take unit data first, falling back to the compressor data.
            getEnvelopeLimits(out var cmin, out var cmax, out var emin, out var emax);
            comp.setTableColumns(table, cmin, cmax, units);
            setTableRows(table, emin, emax, units);
        }
        protected override void setTableRows(TableObject table, double minCond, double maxcond)
            => setTableRows(table, minCond, maxcond, MeasurementUnits.SI);

        /// <summary>
        /// Sets Evaporating temperature value (SI or Imperial units) to table object.
        /// </summary>
        /// <param name="table">Table values in SI units.</param>
        /// <param name="minCond">The smallest condensing temperature (Celsius).</param>
        /// <param name="maxcond">The highest condensing temperature (Celsius).</param>
        /// <param name="units">'SI' or 'Imperial' units used.</param>
        protected void setTableRows(TableObject table, double minCond, double maxcond, MeasurementUnits units)
        {
            int[] vals = new[] { 27, 32, 38, 43, 48 };
            if (refrigerant.isCO2)
            {
                // For CO2, the rows are ambient temperatures. With unit performance data they are
                // built from the envelope limits in steps of 5; without it a fixed list is used.
                vals = hasUnitPerf ? buildAmbientRows(minCond, maxcond, 5) : new[] { 5, 15, 25, 27, 32, 38 };
            }
            int value = 0;
            for (int idx = 0; idx < vals.Length; idx++)
            {
                value = vals[idx];
                if (units == MeasurementUnits.Imperial)
                {
                    // The displayed Imperial value is rounded to a whole degree. The SI value is
                    // kept alongside it as the row key, so calculations are not affected by the
                    // rounding.
                    value = (int)Math.Round(UnitConversions.ConvertFromSI(vals[idx], Params.Temperature, MeasurementUnits.Imperial), MidpointRounding.AwayFromZero);
                }
                SelectTableRow row = new SelectTableRow(value, vals[idx]);
                table.theRows.Add(row);
            }
        }

        private int[] buildAmbientRows(double minCond, double maxCond, int steps)
        {
            // Rounds the lower bound down to a multiple of steps by integer division. With minCond
            // 22.4 and steps 5: Round gives 22, 22/5 is 4, so min is 20. A negative minCond rounds
            // toward zero here rather than down.
            int min = steps * ((int)Math.Round(minCond) / steps);
            // Counts the step intervals from min up to maxCond rounded up to a multiple of steps.
            // With min 20, maxCond 43 and steps 5: Ceiling(43/5) is 9, times 5 is 45, (45-20)/5
            // gives 5, and the increment after this makes 6 rows.
            int count = (steps * (int)Math.Ceiling(Math.Round(maxCond) / steps) - min) / steps;
            count++;
            int[] result = new int[count];
            result[0] = min;
            // The inner rows advance by steps from min. The last slot is filled separately so the
            // table ends exactly at maxCond rather than at the rounded-up multiple.
            for (int i = 1; i < count - 1; i++)
            {
                result[i] = result[i - 1] + steps;
            }
            // Truncates maxCond rather than rounding it. In the example above the rows are 20, 25,
            // 30, 35, 40, 43. When count is 1, this overwrites min in the single slot.
            result[count - 1] = (int)maxCond;

            return result;
        }

        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode)
            => calculate(opConditions, mode, true);

        /// <summary>
        /// Calculates refrigeration values for the condensing unit. Called by mul-condensing unit.
        /// </summary>
        /// <param name="opConditions">Calculation specific data.</param>
        /// <exception cref="ValueTooLowForTableRangeException">
        /// Evaporating temperature lower than envelope min. or process type not found in refrigerant data file. </exception>
        /// <exception cref="ValueTooHighForTableRangeException">
        /// Evaporating temperature higher than envelope max.</exception>
        /// <exception cref="NoImplementationException">Error occurred during iteration (invalid input?).</exception>
        /// <returns>An ErrorCode, where a value less than 7 is a success code, and 7 or higher an error code.</returns>
        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            // Both paths calculate from condensing temperature, and this flag is written onto the
            // caller's object.
            opConditions.useCondTemp = true;
            if (isHlr)
            {
                ErrorCode err = comp.calculate(opConditions, ProductClass.Compressor);
                // A unit with isHlr is calculated as its compressor alone, with no fan or balance,
                // and the compressor results are copied unchanged.
                copyPerfFrom(comp);
                return err;
            }

            // package check for external package file on desired compressor
            if (hasUnitPerf)
            {
                double sg = 0, sh = 0;
                if (opConditions.useSGR)
                {
                    sg = opConditions.SuctionGasReturnTemperature;
                    sh = sg - opConditions.EvaporatingTemperature;
                }
                else
                {
                    sh = opConditions.Superheat;
                    sg = opConditions.EvaporatingTemperature + sh;
                }
                ErrorCode internalCode = ErrorCode.NoError;
                if (!appcheck(opConditions.EvaporatingTemperature, opConditions.ambient, 0,
                     sg, sh, RequiredHzSpeed, u_data, out internalCode, true))
                {
                    // A failed application check stops the calculation only for codes at
                    // OutOfRange or above. Milder codes fall through to the full calculation.
                    if (internalCode >= ErrorCode.OutOfRange)
                    {
                        // A low-condensing failure of a unit is reported to the caller as low
                        // ambient.
                        if (internalCode == ErrorCode.LowCond)
                        {
                            return ErrorCode.LowAmbient;
                        }
                        else
                        {
                            return internalCode;
                        }
                    }
                }
            }
            if (CUType == CuType.CO2)
            {
                if (IsMusselType)
                {
                    // Mussel-type CO2 units always start in flash-tank mode. This flag is set on
                    // the caller's conditions before the copy is made.
                    opConditions.EviSetup = MusselEviSetupOptions.FlashTank;
                    // CO2 paths work on a copy, so the derived gas cooler conditions do not leak
                    // back to the caller.
                    return calcCo2MusselUnitDeltaTGC(new OpConditions(opConditions), shouldAdjustToRequirement);
                }
                else
                {
                    return calcCo2Unit(new OpConditions(opConditions), shouldAdjustToRequirement);
                }
            }

            // try starting with cond = amb + 5
            // (will be minimum 30 Celsius)
            double startTemp = opConditions.ambient + 5;
            // The iteration start is ambient + 5 K with a floor of 30 C. For example, ambient 20
            // starts at 30 and ambient 32 starts at 37.
            if (startTemp < 30.0)
            {
                startTemp = 30.0;
            }
            return calcUnit(opConditions, startTemp, 0.0, false, shouldAdjustToRequirement);
        }

        private ErrorCode calcCo2MusselUnitHeatTransferApproach(OpConditions originalConditions, double initialCondenserOutletTemp, bool shouldAdjustToRequirement)
        {
            OpConditions calculationConditions = originalConditions;
            ErrorCode result = ErrorCode.NoError;
            double sg = 0, sh = 0, initialCondensingPressure = initialCondenserOutletTemp;
            // Delta temperature
            double approachTemperature = initialCondensingPressure - originalConditions.ambient;

            if (!refrigerant.DataAvailable)
            {
                return ErrorCode.NoData;
            }

            double nextApproachTemperature = approachTemperature;
            int iterations = 0;

            double dtSpeedRatio = 0;
            // The speed fraction uses the maximum speed of the first envelope. Under method1 that
            // speed is in rpm, so it is converted to rps to match SpeedHz.
            double max = ((VariableEnvelope)comp.EnvelopeList(0)[0]).maxSpeed;
            if (capacityControl() == CapControlMethod.method1)
            {
                max /= 60.0; // From rpm to rps
            }
            dtSpeedRatio = originalConditions.SpeedHz / max;

            do
            {
                approachTemperature = nextApproachTemperature;
                try
                {
                    // Each pass evaluates the residual at T and at T + 0.001 to form a numerical
                    // derivative for a Newton step on the approach temperature.
                    calculationConditions = GetCO2UnitOpConditions(originalConditions, initialCondensingPressure);

                    CalculatedResult firstStep = RatioOfCapacities(calculationConditions, initialCondensingPressure, dtSpeedRatio);
                    calculationConditions = GetCO2UnitOpConditions(originalConditions, initialCondensingPressure + 0.001);

                    CalculatedResult secondStep = RatioOfCapacities(calculationConditions, initialCondensingPressure + 0.001, dtSpeedRatio);

                    result = firstStep.ErrorCode;
                    if (result < ErrorCode.LowCond && secondStep.ErrorCode < ErrorCode.LowCond)
                    {
                        var ratingFirstDerivate = Math.Abs(DeriveRatioOfCapacities(firstStep.Value, secondStep.Value, 0.001));
                        // This is a Newton step using the absolute slope. It is taken from the
                        // residual at the shifted point, not at T.
                        nextApproachTemperature = approachTemperature - secondStep.Value / ratingFirstDerivate;
                        // A negative approach would put the outlet below ambient, so the step is
                        // clamped to 0.5 K.
                        if (nextApproachTemperature < 0)
                        {
                            nextApproachTemperature = 0.5;
                        }
                        initialCondensingPressure = calculationConditions.ambient + nextApproachTemperature;
                        sg = calculationConditions.Superheat;
                        sh = calculationConditions.Superheat + calculationConditions.EvaporatingTemperature;
                    }
                    else
                    {
                        break;
                    }
                    iterations++;

                    // After more than 20 Newton steps the result is HighIterations, and the last
                    // state is still copied out.
                    if (iterations > 20)
                    {
                        result = ErrorCode.HighIterations;
                        break;
                    }
                }
                catch (Exception)
                {
                }
            } while (Math.Abs(nextApproachTemperature - approachTemperature) > 0.001);

            copyPerfFrom(comp);
            double fPower = 0;
            double fSpeed = 0;
            try
            {
                fPower = ((ControlledFan)Fan).Power(calculationConditions.ambient, dtSpeedRatio);
                fSpeed = ((ControlledFan)Fan).Speed(calculationConditions.ambient, dtSpeedRatio);
            }
            catch (Exception)
            {
                fPower = 0;
            }
            double totalPowerConsumption = performanceValues.getValue(Params.Power) + (fPower / 1000);
            performanceValues.setValue(totalPowerConsumption, Params.Power);
            if (totalPowerConsumption < -0.001 || totalPowerConsumption > 0.001)
            {
                performanceValues.setValue(performanceValues.getValue(Params.Capacity) / totalPowerConsumption, Params.COP);
            }
            else
            {
                performanceValues.setValue(-1.0, Params.COP);
            }

            // The reported mass flow is reduced by the vapour fraction at the receiver pressure,
            // leaving the liquid part. For example, quality 0.2 and 100 g/s give 80 g/s.
            performanceValues.setValue(((1 - getVapourQualityForCO2(calculationConditions, Co2Data.LiqReceiverPressure)) * performanceValues.getValue(Params.MassFlow)), Params.MassFlow);
            // A condensing temperature exists only below the critical pressure, so it is written
            // only in the subcritical case.
            if (calculationConditions.pressDis < refrigerant.critPress)
            // Values must not be set in the transcritical zone.
            {
                performanceValues.setValue(calculationConditions.CondensingTemperature, Params.CondTemp);
            }
            performanceValues.setValue(calculationConditions.CoolGasTemperature, Params.CoolGasTemp);
            performanceValues.setValue(calculationConditions.pressDis, Params.DischAbsPressure);
            performanceValues.setValue(calculationConditions.Subcooling, Params.Subcooling);
            performanceValues.setValue(sg, Params.CompressorSuperheat);
            performanceValues.setValue(sh, Params.CompressorSuctionTemp);
            performanceValues.setValue(fSpeed, Params.FanSpeed);
            performanceValues.setValue(fPower, Params.FanPower);
            performanceValues.errorCode = result;

            return result;
        }

        private ErrorCode calcCo2MusselUnitDeltaTGC(OpConditions originalConditions, bool shouldAdjustToRequirement)
        {
            var errorCode = ErrorCode.NoError;
            double sg = 0, sh = 0;
            double fPower = 0;
            double fSpeed = 0;
            double realCap = 0;
            double requiredLoad;
            double bypassMassFlow = 0;
            OpConditions conditions = null;
            try
            {
                // Without a capacity requirement, the requested speed is used directly. With one,
                // it is taken from a previous search.
                if (!originalConditions.matchRequirement)
                {
                    RequiredHzSpeed = originalConditions.SpeedHz;
                }
                comp.RequiredHzSpeed = RequiredHzSpeed;
                requiredLoad = calcLoad(originalConditions);
                // The load fraction selects the gas cooler approach from the table in
                // GetCO2UnitOpConditions.
                conditions = GetCO2UnitOpConditions(originalConditions, requiredLoad);
                conditions.useCO2UnitPressure = true;
                // After adjusting to the requirement, the speed can change, so the load and
                // conditions are rebuilt from it.
                if ((originalConditions.matchRequirement && shouldAdjustToRequirement))
                {
                    adjustToRequirement(originalConditions, ProductClass.CondUnit);
                    requiredLoad = calcLoad(originalConditions);
                    conditions = GetCO2UnitOpConditions(originalConditions, requiredLoad);
                }
                fPower = ((ControlledFan)Fan).Power(conditions.ambient, requiredLoad);
                fSpeed = ((ControlledFan)Fan).Speed(conditions.ambient, requiredLoad);
            }
            catch (Exception x)
            {
                // Table range errors from the fan or conditions become ambient errors. Any other
                // exception leaves NoError with conditions possibly null, which the catch below
                // turns into NoApplication.
                if(x is ValueTooLowForTableRangeException)
                {
                    errorCode = ErrorCode.LowAmbient;
                }
                if(x is ValueTooHighForTableRangeException)
                {
                    errorCode = ErrorCode.HighAmbient;
                }
            }

            if (errorCode < ErrorCode.LowCond)
            {
                try
                {
                    // calculate compressor with fan power included here and cond from GC.
                    errorCode = comp.calculate(conditions, ProductClass.CondUnit, false);
                    // When the evaporating temperature is too high for the current pressure, the
                    // calculation is retried once at the bubble temperature of the envelope's
                    // minimum condensing pressure.
                    if (errorCode == ErrorCode.HighEvap)
                    {
                        comp.getVSenvelopeRange(conditions.EvaporatingTemperature, out var minPress, out var _);
                        conditions.CondensingTemperature = refrigerant.p1_t_B(minPress);
                        conditions.calculateCycle(comp.refrigerant);
                        errorCode = comp.calculate(conditions, ProductClass.CondUnit, false);
                    }

                    // When the intermediate pressure is not allowed, the flash tank is dropped.
                    // The liquid line temperature is taken at the highest allowed intermediate
                    // pressure, and the cycle is recalculated with bypass.
                    if (errorCode == ErrorCode.IntermediatePressValueNotAllowed
                        || errorCode == ErrorCode.MaximumIntermediatePressInUse)
                    {
                        //Stop using Flash Tanks / EVI Economizer Functionality
                        conditions.EviSetup = MusselEviSetupOptions.SystemLess;
                        // TLO is set as the condensing temperature at the maximum intermediate pressure allowed
                        conditions.TLO = refrigerant.p1_t_B(OpConditions.MaxAllowedIntermediatePressure(conditions.CondensingPressure));

                        // Recalculate the conditions now with the HX turned off
                        conditions.HXsh = 0;
                        // This first pass yields the intermediate pressure and volumetric
                        // efficiencies. They feed the superheat rise before the second pass.
                        errorCode = comp.calculate(conditions, ProductClass.CondUnit, false);

                        // Using the HX to subcool raises the suction gas temperature
                        // Therefore, raise the suction superheat by the same amount
                        // HX superheat becomes the new suction superheat
                        conditions.Superheat = conditions.CompressorSuperheatFromFlashTankBypass(refrigerant, originalConditions.Superheat,
                                                                    comp.getValue(Params.IntermediatePressure),
                                                                    comp.getValue(Params.VolEfficiency),
                                                                    comp.getValue(Params.VolEfficiencyAtInjection),
                                                                    comp.displacement(),
                                                                    0.1);
                        conditions.SuctionGasReturnTemperature = conditions.EvaporatingTemperature + conditions.Superheat;

                        errorCode = comp.calculate(conditions, ProductClass.CondUnit, false);

                        double q = refrigerant.computeVapourQualityInFlashTank(conditions.CoolGasTemperature, conditions.CondensingPressure, conditions.TLO);
                        double mfm = comp.getValue(Params.MassFlow);
                        double inj = comp.getValue(Params.InjectionMassFlow);
                        double mft = mfm + inj;

                        // This splits the main flow into the part passing through and the part
                        // bypassed. Bypass = q * (main + injection) - injection. For example, main
                        // 100, injection 20 and q 0.3 give a bypass of 16, with 84 passing
                        // through.
                        double mdot_ph = mfm - (q * mft - inj); //mdot_ph = flowPH
                        // need the pressure and the temperature/enthalpy from the preceding point (possible flash tank)
                        bypassMassFlow = mfm - mdot_ph; //mdot_bp = flowBypass

                        double h_1;
                        // Enthalpy is taken from the vapour or liquid branch by comparing specific
                        // volume with the critical volume.
                        if (refrigerant.p1_v_V(originalConditions.SuctionGasReturnTemperature, conditions.EvaporatingPressure) >= refrigerant.critVol)
                        {
                            h_1 = refrigerant.p1_h_V(originalConditions.SuctionGasReturnTemperature, conditions.EvaporatingPressure);
                        }
                        else
                        {
                            h_1 = refrigerant.p1_h_L(originalConditions.SuctionGasReturnTemperature, conditions.EvaporatingPressure);
                        }

                        double h_flashtank;
                        if (comp.getValue(Params.IntermediatePressure) >= refrigerant.critPress)
                        {
                            // A 0.003 K offset below the liquid line temperature keeps the state
                            // point just on the liquid side of saturation.
                            h_flashtank = refrigerant.p1_h_V((conditions.TLO - 0.003), comp.getValue(Params.IntermediatePressure));
                        }
                        else
                        {
                            h_flashtank = refrigerant.p1_h_L((conditions.TLO - 0.003), comp.getValue(Params.IntermediatePressure));
                        }

                        // Cooling capacity is only the through-flow times the enthalpy difference.
                        // With J/kg and kg/s, dividing by 1000 gives kW.
                        realCap = (mdot_ph * (h_1 - h_flashtank) / 1000);
                    }
                    else
                    {
                        // Without bypass, the liquid line temperature follows the intermediate
                        // pressure the compressor found, and compressor capacity is used.
                        conditions.TLO = refrigerant.p1_t_B(comp.getValue(Params.IntermediatePressure));
                        realCap = comp.getValue(Params.Capacity);
                    }

                    sh = conditions.Superheat;
                    sg = conditions.SuctionGasReturnTemperature;

                    // Exceeding the economizer limit is accepted here because bypass covers it.
                    if (errorCode == ErrorCode.IntermediatePressValueNotAllowedInjMf)
                    {
                        errorCode = ErrorCode.NoError; // Eco SH/Sub limit exceeded .. bypass will be used
                    }
                    copyPerfFrom(comp);
                    performanceValues.setValue(realCap, Params.Capacity);
                    double co2V5RatedPowerAdjustment = 0.0;
                    // Model names with this prefix carry a fixed extra power of 0.231 kW on top of
                    // the auxiliary loss.
                    if (modelName.StartsWith("OME-16T"))
                    {
                        co2V5RatedPowerAdjustment = 0.231; // Power adjustment placed on CO2 MT frame size 7
                    }
                    // Total power is compressor plus fan (converted from W to kW), plus
                    // AUX_POWER_LOSS of 0.115 kW, plus any model adjustment.
                    double totalPowerConsumption = comp.getValue(Params.Power) + (fPower / 1000) + AUX_POWER_LOSS + co2V5RatedPowerAdjustment;
                    performanceValues.setValue(totalPowerConsumption, Params.Power);
                    // Heating capacity adds 95% of compressor power to the cooling capacity.
                    performanceValues.setValue(realCap + comp.getValue(Params.Power) * 0.95, Params.HeatingCapacity);
                    if (totalPowerConsumption < -0.0001 || totalPowerConsumption > EPSILON)
                    {
                        performanceValues.setValue(performanceValues.getValue(Params.Capacity) / totalPowerConsumption, Params.COP);
                    }
                    else
                    {
                        performanceValues.setValue(-1.0, Params.COP);
                    }

                    // Vapour quality here uses the intermediate pressure, not the receiver
                    // pressure.
                    performanceValues.setValue(((1 - getVapourQualityForCO2(conditions, performanceValues.getValue(Params.IntermediatePressure))) * performanceValues.getValue(Params.MassFlow)), Params.MassFlow);
                    performanceValues.setValue(bypassMassFlow, Params.ByPassMassFlow);
                    if (conditions.pressDis < refrigerant.critPress)
                    // Values must not be set in the transcritical zone.
                    {
                        performanceValues.setValue(conditions.CondensingTemperature, Params.CondTemp);
                    }
                    performanceValues.setValue(conditions.CoolGasTemperature, Params.CoolGasTemp);
                    performanceValues.setValue(conditions.pressDis, Params.DischAbsPressure);
                    performanceValues.setValue(conditions.Subcooling, Params.Subcooling);
                    // The liquid temperature is reported as the gas cooler outlet temperature.
                    performanceValues.setValue(conditions.CoolGasTemperature, Params.LiquidTemp);
                    performanceValues.setValue(sh, Params.CompressorSuperheat);
                    performanceValues.setValue(sg, Params.CompressorSuctionTemp);
                    performanceValues.setValue(fSpeed, Params.FanSpeed);
                    performanceValues.setValue(fPower, Params.FanPower);
                    performanceValues.errorCode = errorCode;
                }
                catch (Exception)
                {
                    errorCode = ErrorCode.NoApplication;
                }
            }

            return errorCode;
        }

        private double calcLoad(OpConditions opCond)
        {
            // The same conversion as the Newton routine: the load is a fraction of the first
            // envelope's maximum speed. For example, 30 Hz against 60 Hz gives 0.5.
            double max = ((VariableEnvelope)comp.EnvelopeList(0)[0]).maxSpeed;

            if (capacityControl() == CapControlMethod.method1)
            {
                max /= 60.0; // From rpm to rps
            }
            return (RequiredHzSpeed / max);
        }

        private double DeriveRatioOfCapacities(double f1, double f2, double dt) => ((f1 - f2) / dt);

        private CalculatedResult RatioOfCapacities(OpConditions conditions, double condenserOutletTemp, double load)
        {
            var result = double.NaN;

            var errorCode = ErrorCode.NoError;


            // This is the approach at the gas cooler outlet, used as one end of the log mean
            // temperature difference.
            var initialTemp = condenserOutletTemp - conditions.ambient;
            try
            {
                // The adjustment to requirement has been done before, no need to do it again.
                // If the capacity is lower than required, calculated from the compressor,
                // adjust to requirement will go to the maximum evaporating temperature to
                // achieve the requirement, also the maximum condensing temperature will be
                // needed following the compressor data.
                errorCode = comp.calculate(conditions, ProductClass.CondUnit, false);

                var finalFanSpeed = ((ControlledFan)Fan).FanAnalogOutput(conditions.ambient, load);

                // Setting the rate field changes the unit state, which calcUnit later divides by.
                rate = getRatingForControlledFan(comp.getValue(Params.DischargeMassFlow), comp.getValue(Params.DischargeTemp), conditions, finalFanSpeed);
            }
            catch (Exception)
            {
                errorCode = ErrorCode.NoApplication;
            }

            if (errorCode < ErrorCode.LowCond)
            {
                var finalTemp = comp.getValue(Params.DischargeTemp) - conditions.ambient;
                // Gas cooler duty is LMTD × rate, where the LMTD is (dT_in - dT_out) / ln(dT_in /
                // dT_out). For example, 60 and 5 K give about 22.1 K. Equal differences divide by
                // zero and give NaN.
                var qcc = ((finalTemp - initialTemp) / (Math.Log(finalTemp / initialTemp)) * rate);
                var powerCalc = comp.getValue(Params.Capacity) + comp.getValue(Params.Power) * 0.95;

                // The residual is zero when the gas cooler duty matches capacity plus 95% of
                // compressor power. A positive result means the cooler has a surplus.
                result = (qcc / powerCalc) - 1;
            }

            return new CalculatedResult(errorCode, result);
        }

        /// <summary>
        /// Returns the compressor to calculate with, using the unit performance data when available.
        /// </summary>
        /// <returns>The compressor.</returns>
        public Compressor getComp()
        {
            if (hasUnitPerf)
            {
                // A clone is returned so that swapping in unit data never changes the shared
                // compressor. The data is replaced only when the unit data has envelopes.
                Compressor newComp = (Compressor)comp.Clone();
                if (u_data.envelopeList.Count > 0)
                {
                    newComp.data = u_data;
                }
                return newComp;
            }
            return comp;
        }

        /// <summary>
        /// Calculates refrigeration values for the condensing unit. Called by mul-condensing unit.
        /// </summary>
        /// <param name="opConditions">Calculation specific data.</param>
        /// <param name="minCond">Minimum condensing temp for ambient sensitive calcs (Celsius).</param>
        /// <exception cref="ValueTooLowForTableRangeException">
        /// Evaporating temperature lower than envelope min. or process type not found in refrigerant data file. </exception>
        /// <exception cref="ValueTooHighForTableRangeException">
        /// Evaporating temperature higher than envelope max.</exception>
        /// <exception cref="NoImplementationException">Error occurred during iteration (invalid input?).</exception>
        /// <returns>An ErrorCode, where a value less than 7 is a success code, and 7 or higher an error code.</returns>
        public ErrorCode calculateWithMinCond(OpConditions opConditions, double minCond)
        {
            opConditions.useCondTemp = true;
            if (isHlr)
            {
                ErrorCode err = comp.calculate(opConditions, ProductClass.Compressor);
                copyPerfFrom(comp);
                return err;
            }

            if (CUType == CuType.CO2)
            {
                if (IsMusselType)
                {
                    opConditions.EviSetup = MusselEviSetupOptions.FlashTank;
                    return calcCo2MusselUnitDeltaTGC(new OpConditions(opConditions), false);
                }
                else
                {
                    return calcCo2Unit(new OpConditions(opConditions), false);
                }
            }
            else
            {
                // try starting with cond = amb + 5
                // (will be minimum 30 Celsius)
                double startTemp = opConditions.ambient + 5;
                if (startTemp < 30.0)
                {
                    startTemp = 30.0;
                }
                return calcUnit(opConditions, startTemp, minCond, true, false);
            }
        }

        private ErrorCode calcCo2Unit(OpConditions originalConditions, bool shouldAdjustToRequirement)
        {
            // Without a requirement, the requested speed is used and pushed to the compressor
            // before the conditions are built.
            if (!originalConditions.matchRequirement)
            {
                RequiredHzSpeed = originalConditions.SpeedHz;
            }
            OpConditions newCalculationConditions = GetCO2UnitOpConditions(originalConditions);

            var retVal = ErrorCode.NoError;
            comp.RequiredHzSpeed = RequiredHzSpeed;
            if ((originalConditions.matchRequirement && shouldAdjustToRequirement))
            {
                adjustToRequirement(originalConditions, ProductClass.CondUnit);
                newCalculationConditions = GetCO2UnitOpConditions(originalConditions);
            }
            double sg = newCalculationConditions.Superheat;
            double sh = newCalculationConditions.Superheat + newCalculationConditions.EvaporatingTemperature;
            retVal = comp.calculate(newCalculationConditions, ProductClass.CondUnit, false);
            // With unit data and a failed result, the condensing point is raised to the envelope
            // minimum and the calculation rerun. TL compressors compare pressures; others compare
            // temperatures.
            if (hasUnitPerf && retVal >= ErrorCode.LowCond)
            {
                double minCond = 0, maxCond = 0;
                comp.getVSenvelopeRange(newCalculationConditions.EvaporatingTemperature, out minCond, out maxCond);
                if (comp.isTL())
                {
                    if (newCalculationConditions.CondensingPressure < minCond)
                    {
                        bool useC = newCalculationConditions.useCondTemp;
                        // The pressure is forced and calculateCycle is told to keep it. The
                        // caller's useCondTemp choice is restored afterwards.
                        newCalculationConditions.CondensingPressure = minCond;
                        newCalculationConditions.useCondTemp = false;
                        // because they are not based on discharge pressure when using CO2 unit
                        newCalculationConditions.useCO2UnitPressure = true;
                        newCalculationConditions.calculateCycle(refrigerant);
                        newCalculationConditions.useCondTemp = useC;
                    }
                }
                else if (newCalculationConditions.CondensingTemperature < minCond)
                // Values matching envelope temp.
                {
                    if (newCalculationConditions.useCondTemp)
                    {
                        newCalculationConditions.CondensingTemperature = minCond;
                    }
                    else
                    {
                        newCalculationConditions.CondensingPressure = comp.refrigerant.p1_p_D(minCond);
                    }
                    newCalculationConditions.calculateCycle(refrigerant);
                }
                retVal = comp.calculate(newCalculationConditions, ProductClass.CondUnit, false);
            }
            // This clears the flag on the caller's original conditions. The working copy keeps its
            // own setting.
            originalConditions.useCO2UnitPressure = false;

            copyPerfFrom(comp);

            if (retVal < ErrorCode.LowCond)
            {
                if (retVal == ErrorCode.NeedsFan)
                    retVal = ErrorCode.NoError;
                if (!originalConditions.useAll)  // need to check suction pressure
                {
                    // This mirrors the suction correction in calcUnit. Capacity is reduced only
                    // when the ratio exceeds 1.
                    double cond = refrigerant.p1_p_D(newCalculationConditions.satDis);
                    double cond1;
                    if (refrigerant.glide == 'N')  // non-bluefin
                        cond1 = newCalculationConditions.satDis;
                    else  // bluefin - crossref cond press (which is mid pt) w dew to pick up bubble pt
                        cond1 = refrigerant.p1_t_B(cond);

                    double evap = newCalculationConditions.EvaporatingTemperature;
                    double suc = refrigerant.p1_p_D(newCalculationConditions.satSuc);
                    double h1 = refrigerant.p1_h_L(cond1, cond);
                    double h4 = refrigerant.p1_h_V(evap + newCalculationConditions.UsefulSuperheat, suc);
                    double capCorr = (refrigerant.p1_h_V(newCalculationConditions.SuctionGasReturnTemperature, suc) - h1) / (h4 - h1);
                    if (capCorr > 1.0)
                        performanceValues.setValue(performanceValues.getValue(Params.Capacity) / capCorr, Params.Capacity);

                }

                // Power and fan ratio

                double power = 0;

                var fanSpeed = 0.0;
                if (Fan.IsControlled)
                {
                    // A controlled fan follows the compressor load fraction. Otherwise it runs at
                    // fixed power, with the reported speed left at 0.
                    var actualLoad = comp.RequiredHzSpeed / comp.getVSpeed();
                    power = ((ControlledFan)Fan).Power(newCalculationConditions.ambient, actualLoad);
                    fanSpeed = ((ControlledFan)Fan).Speed(newCalculationConditions.ambient, actualLoad);
                }
                else
                {
                    power = Fan.Power();
                }
                double totalPowerConsumption = performanceValues.getValue(Params.Power) + (power / 1000);
                performanceValues.setValue(totalPowerConsumption, Params.Power);
                performanceValues.setValue(fanSpeed, Params.FanSpeed);
                if (totalPowerConsumption < -0.0001 || totalPowerConsumption > EPSILON)
                {
                    performanceValues.setValue(performanceValues.getValue(Params.Capacity) / totalPowerConsumption, Params.COP);
                }
                else
                {
                    performanceValues.setValue(-1.0, Params.COP);
                }
                // adjust mass flow for bypass usage in vapor qualified point.
                performanceValues.setValue(((1 - getVapourQualityForCO2(newCalculationConditions, Co2Data.LiqReceiverPressure)) * performanceValues.getValue(Params.MassFlow)), Params.MassFlow);
                if (newCalculationConditions.pressDis < refrigerant.critPress)
                // Values must not be set in the transcritical zone.
                {
                    performanceValues.setValue(newCalculationConditions.CondensingTemperature, Params.CondTemp);
                }
                performanceValues.setValue(newCalculationConditions.CoolGasTemperature, Params.CoolGasTemp);
                performanceValues.setValue(newCalculationConditions.pressDis, Params.DischAbsPressure);
                performanceValues.setValue(newCalculationConditions.Subcooling, Params.Subcooling);
                performanceValues.setValue(sg, Params.CompressorSuperheat);
                performanceValues.setValue(sh, Params.CompressorSuctionTemp);

                performanceValues.errorCode = retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Calculates refrigeration performance values. Called by Mul-Condensing Unit
        /// </summary>
        ///  
        /// @param opConditions OpConditions: calculation specific data.
        /// 
        /// @param condTemp double: Initial value for iteration.
        /// 
        /// @param minCond double: Minimum value for iteration.
        /// 
        /// @param useMin bool: True when compare with minimum is necessary.
        /// 
        /// <returns>An ErrorCode</returns>
        /// <exception cref="ValueTooLowForTableRangeException">
        /// Evaporating temperature lower than envelope min. or process type not found in refrigerant data file. </exception>
        /// <exception cref="ValueTooHighForTableRangeException">
        /// Evaporating temperature higher than envelope max.</exception>
        /// <exception cref="NoImplementationException">Error occurred during iteration (invalid input?).</exception>
        private ErrorCode calcUnit(OpConditions opConditions, double condTemp, double minCond, bool useMin, bool shouldAdjustToRequirement)
        {

            if (!refrigerant.DataAvailable)
            {
                return ErrorCode.NoData;
            }
            // The working copy is forced to use all given values, with no subcooling and a ratio
            // of 1. The caller's conditions are left unchanged, and the later suction correction
            // reads the caller's original flags.
            OpConditions co = new OpConditions(opConditions); //cloning
            co.useAll = true;
            co.Subcooling = 0;
            co.ratio = 1;
            co.clearSystemView();
            // initial values are not valid until set by calculate method
            ErrorCode result = ErrorCode.NoError;

            // package check for external package file on desired compressor
            if (u_data != null)
            {
                double sg = 0, sh = 0;
                if (co.useSGR)
                {
                    sg = co.SuctionGasReturnTemperature;
                    sh = sg - co.EvaporatingTemperature;
                }
                else
                {
                    sh = co.Superheat;
                    sg = co.EvaporatingTemperature + sh;
                }
                ErrorCode internalCode = ErrorCode.NoError;
                if (!appcheck(co.EvaporatingTemperature, co.ambient, 0,
                     sg, sh, RequiredHzSpeed, u_data, out internalCode, true))
                {
                    if (internalCode >= ErrorCode.OutOfRange)
                        return internalCode;
                }
            }
            bool done = true;
            double t = condTemp;
            int n = 0;
            // glide refrigerant with mid point protocol
            bool isMidPointGlide = co.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrigerant.glide != 'N';
            Compressor c = getComp();
            do
            {
                n++;
                done = true;
                try
                {
                    // A zero rate would divide by zero in the balance below, so it is reported as
                    // LowCondRating before any calculation.
                    if (Math.Abs(rate) < 0.001)  // should never happen - keep just in case
                    {
                        result = ErrorCode.LowCondRating;
                    }
                    else
                    {
                        co.CondensingTemperature = t;
                        // satDis is read by the compressor calculation, so it is set together with
                        // the condensing temperature for every guess.
                        co.satDis = t;  // needed when we're starting off to set up satDis for next iteration
                        if (isEVI() && isMidPointGlide)
                        {
                            // For an EVI compressor with mid-point glide, the pressure is taken
                            // from the mid-point temperature so that the compressor does not
                            // convert it as a dew temperature.
                            refrigerant.getPressFromMid(t, out double p);
                            co.CondensingPressure = p;
                        }
                        result = c.calculate(co, ProductClass.CondUnit, shouldAdjustToRequirement);
                    }
                }
                catch (Exception)
                {
                    result = ErrorCode.NoApplication;
                }
                if (result < ErrorCode.LowCond)
                {
                    // The unit balance is condensing temperature = ambient + heat rejection /
                    // rate. The loop looks for the fixed point of this relation. For example,
                    // ambient 32, heat rejection 12 and rate 1.5 give 40.
                    double totalHeatRej = co.ambient + (c.getValue(Params.HeatRejection) / rate);

                    // The unit rating point and the refrigerant protocol can differ. The balance
                    // temperature is therefore moved onto the same reference as t before the two
                    // are compared.
                    if (RatingPoint == TemperatureRef.MidPoint && !isMidPointGlide)
                    {
                        refrigerant.getPressFromMid(totalHeatRej, out double p);  // need pressure
                        totalHeatRej = refrigerant.p1_t_D(p);  // need basic cond
                    }
                    if (RatingPoint == TemperatureRef.DewPoint && isMidPointGlide)
                    // get the mid pt condensing temperature and use that as totalHeatRej
                    {
                        double p = refrigerant.p1_p_D(totalHeatRej);
                        refrigerant.getMidFromPress(p, out totalHeatRej);
                    }
                    // The converged tolerance is 0.005 K. Each pass averages the guess with the
                    // balance value, which damps oscillation. After 20 passes the result is
                    // HighIterations, and the last t is kept.
                    if (Math.Abs(t - totalHeatRej) > 0.005)
                    {
                        if (n > 20)
                        {
                            result = ErrorCode.HighIterations;
                        }
                        else
                        {
                            // Averaging halves the error when the balance is locally flat. For
                            // example, t = 30 with a balance of 40 gives 35 on the next pass.
                            t = (t + totalHeatRej) / 2;
                            done = false;
                        }
                    }
                }
                else if (t < 40 && n < 3)
                {
                    // bad guess: try next temp
                    t += 5;
                    done = false;
                }
            } while (!done);

            // rerun the product with cond = cond min
            // if the value of cond is now < than the min allowed
            if (useMin && t < minCond)
            {
                t = minCond;
                co.CondensingTemperature = t;
                co.satDis = t;
                result = c.calculate(co, ProductClass.CondUnit);
            }

            if (result < ErrorCode.LowCond && absoluteMaxPressure > 0.0)
            // check max op press also
            {
                // Exceeding the maximum operating pressure, expressed as a temperature, turns a
                // success into HighCond. MaxPressureAsTemp is float.MinValue only when the
                // pressure is 0 or less, and that case is excluded here.
                if (MaxPressureAsTemp < t)
                {
                    result = ErrorCode.HighCond;
                }
            }

            copyPerfFrom(c);

            if (result < ErrorCode.LowCond)
            {
                if (result == ErrorCode.NeedsFan)
                    result = ErrorCode.NoError;
                if (!opConditions.useAll)  // need to check suction pressure
                {
                    double cond = refrigerant.p1_p_D(co.satDis);
                    double cond1;
                    if (refrigerant.glide == 'N')  // non-bluefin
                        cond1 = co.satDis;
                    else  // bluefin - crossref cond press (which is mid pt) w dew to pick up bubble pt
                        cond1 = refrigerant.p1_t_B(cond);

                    double evap = co.EvaporatingTemperature;
                    double suc = refrigerant.p1_p_D(co.satSuc);
                    double h1 = refrigerant.p1_h_L(cond1, cond);
                    double h4 = refrigerant.p1_h_V(evap + opConditions.UsefulSuperheat, suc);
                    double capCorr = (refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, suc) - h1) / (h4 - h1);
                    if (capCorr > 1.0)
                        performanceValues.setValue(performanceValues.getValue(Params.Capacity) / capCorr, Params.Capacity);

                } // end of useAll if 

                // Power and fan ratio
                double power = 0;

                var fanSpeed = 0.0;
                if (Fan.IsControlled)
                {
                    // Fan load is the required speed as a fraction of the compressor's maximum
                    // speed. For example, 45 Hz against 60 Hz gives 0.75.
                    var actualLoad = c.RequiredHzSpeed / c.getVSpeed();
                    power = ((ControlledFan)Fan).Power(opConditions.ambient, actualLoad);
                    fanSpeed = ((ControlledFan)Fan).Speed(opConditions.ambient, actualLoad);
                }
                else
                {
                    power = Fan.Power();
                }
                // The fan power is in W and the compressor power in kW, hence the division by 1000
                // before adding.
                double totalPowerConsumption = performanceValues.getValue(Params.Power) + (power / 1000);
                performanceValues.setValue(totalPowerConsumption, Params.Power);
                performanceValues.setValue(fanSpeed, Params.FanSpeed);
                // COP is reported as -1 when total power is about zero, which avoids a division by
                // zero.
                if (totalPowerConsumption < -0.0001 || totalPowerConsumption > EPSILON)
                {
                    performanceValues.setValue(performanceValues.getValue(Params.Capacity) / totalPowerConsumption, Params.COP);
                }
                else
                {
                    performanceValues.setValue(-1.0, Params.COP);
                }

                // The converged loop temperature is reported as the condensing temperature, not
                // the compressor's own value.
                performanceValues.setValue(t, Params.CondTemp);
                performanceValues.setValue(co.Subcooling, Params.Subcooling);
                performanceValues.errorCode = result;
            }
            return result;
        }

        /// <summary>
        /// Calculates the gas cooler rating for a controlled fan.
        /// </summary>
        /// <param name="compDischargeMassflow">in Kg/s</param>
        /// <param name="compDischargeTemp">in Celsius</param>
        /// <param name="opConditions">Operating conditions of the gas cooler.</param>
        /// <param name="fanAO">Fan analog output.</param>
        /// <returns></returns>
        private double getRatingForControlledFan(double compDischargeMassflow, double compDischargeTemp, OpConditions opConditions, double fanAO)
        {
            double pressure = opConditions.CondensingPressure;

            double outletTemperatureOfGasCooler = opConditions.CoolGasTemperature;
            double inletTemperatureOfGasCooler = compDischargeTemp;
            double massFlowRateOfGasCooler = compDischargeMassflow;

            // Reynolds number is evaluated at the bulk temperature between the gas cooler inlet
            // and outlet along the isobar.
            double bulkTemperatureGasCooler = (refrigerant.getTemperatureThermodynamicIsobaric(pressure, inletTemperatureOfGasCooler, outletTemperatureOfGasCooler));

            double reynoldsNumber = refrigerant.getReynoldsNumber(massFlowRateOfGasCooler, pressure, bulkTemperatureGasCooler);

            // Rating = coefficient × Re^a × fanAO^b / 1000. The empirical coefficients come from
            // the CO2 unit data.
            double result = ((Co2Data.AUEquReynoldsCoefficient) * (Math.Pow(reynoldsNumber, (Co2Data.AUEquReynoldsExponent))) *
                                (Math.Pow(fanAO, (Co2Data.AUEqufanAOExponent)))) / 1000;

            return result;

        }

        /// <summary>
        /// Calculates EPR data for a CU.
        /// </summary>
        public void CalcSepr()
        {
            if (SeprLt != null)
            {
                SeprLt.CalcSEPR();
            }

            if (SeprMt != null)
            {
                SeprMt.CalcSEPR();
            }
        }

        public override bool isCert()
        {
            return asercomCert == 1;
        }

        public override bool isDigital()
        {
            return comp.data.comp_sub_typ.HasFlag(CompressorSubType.DIGITAL);
        }

        public override bool hasCapControl()
        {
            return comp.hasCapControl();
        }

        public bool IsSEPRWithSteps()
        {
            return false;
        }


        /// <summary>
        /// Returns true if the embedded compressor is variable speed.
        /// </summary>
        /// <returns></returns>
        public override bool isVariableSpeed()
        {
            return comp.isVariableSpeed();
        }

        /// Returns capacity control method for compressor as int.
        /// 
        /// @return 0 for method 0, 1 for method 1, 10 for TLH, 11 for TLX
        /// 
        public override CapControlMethod capacityControl()
        {
            return comp.capacityControl();
        }

        /// <summary>
        /// Gets maximum speed from the first envelope level.
        /// </summary>
        /// <returns>Speed</returns>
        public override double getVSpeed()
        {
            return comp.getVSpeed();
        }

        public OpConditions GetCO2UnitOpConditions(OpConditions opConditions, double load = 0d)
        {
            var newOpConditions = new OpConditions(opConditions);
            newOpConditions.useAll = true;
            // Need to set to false so the liquid will be recalculated when it is asked by the VS compressors.
            newOpConditions.useLiq = false;
            newOpConditions.ratio = 1;
            double dischPressure;
            // Standard CO2 units take the gas cooler approach from the unit data by speed.
            // Discharge pressure comes from a cubic in temperature, with the first-degree term
            // subtracted.
            if (!IsMusselType)
            {
                newOpConditions.CoolGasTemperature = opConditions.GetDeltaTForCo2Unit(Co2Data, RequiredHzSpeed);
                dischPressure = newOpConditions.DischAbsPressureForCo2Unit(Co2Data, GetEnvelopeMinCond(), refrigerant, Co2Data.SwitchPointTemperature,
                    temp => Co2Data.P2EquThirdDegreeTermCoeff * Math.Pow(temp, 3) + Co2Data.P2EquSecondDegreeTermCoeff * Math.Pow(temp, 2)
                            - Co2Data.P2EquFirstDegreeTermCoeff * temp + Co2Data.P2EquConstantTerm);
            }
            else
            {
                // Mussel units interpolate the approach in two directions, by load fraction
                // (0.05–1.0) and ambient (-5–47.5). The approach grows with load and shrinks with
                // ambient, for example 10 K at full load and -5 C, and 2.5 K at 47.5 C.
                var dts = new double[] { -5, 21, 30.5, 47.5 };
                var loadValues = new double[] { 0.05, 0.37, 0.70, 1.00 };
                var temperatureDifferences = new double[][] {
                    new double[] { 0.00,3.30,6.70,10.00 },
                    new double[] { 0.00,2.64,5.36, 8.00 },
                    new double[] { 0.00,1.16,2.35, 3.50 },
                    new double[] { 0.00,0.83,1.68, 2.50 },
                };
                try
                {
                    newOpConditions.CoolGasTemperature = (opConditions.ambient + ToolBox.interpolateXY(load, opConditions.ambient, dts, loadValues, temperatureDifferences));
                }
                catch (Exception)
                {
                    throw;
                }
                // Mussel discharge pressure is linear in temperature, with the switch point from
                // the fan controller.
                dischPressure = newOpConditions.DischAbsPressureForCo2Unit(Co2Data, GetEnvelopeMinCond(), refrigerant, ((ControlledFan)Fan).ControllerSettings.SwitchPointTemperature,
                    temp => Co2Data.P2EquFirstDegreeTermCoeff * temp + Co2Data.P2EquConstantTerm);
            }

            // Above the critical pressure there is no condensation, so subcooling is zero and
            // pressure is what defines the state. Below it, subcooling becomes the gap between
            // condensing and gas cooler outlet temperatures.
            bool isTranscritical = dischPressure >= refrigerant.critPress;
            if (isTranscritical)
            {
                newOpConditions.Subcooling = 0;
            }
            else
            {
                // 3 K is a provisional value. It is replaced by the computed gap below in the
                // subcritical case.
                newOpConditions.Subcooling = 3;
            }

            newOpConditions.CondensingPressure = dischPressure;
            newOpConditions.pressDis = newOpConditions.CondensingPressure;
            newOpConditions.CondensingTemperature = refrigerant.p1_t_B(newOpConditions.CondensingPressure);

            if (!newOpConditions.useEvapTemp)
            {
                newOpConditions.EvaporatingTemperature = refrigerant.p1_t_D(newOpConditions.EvaporatingPressure);
                newOpConditions.useEvapTemp = true;
            }
            // This writes the speed onto the shared compressor as a side effect.
            if (!opConditions.matchRequirement)
            {
                comp.RequiredHzSpeed = opConditions.SpeedHz;
            }
            newOpConditions.useSGR = false;
            // For standard units, compressor superheat comes from suction superheat adjusted
            // across the receiver. Mussel units keep the given superheat.
            if (!IsMusselType)
            {
                newOpConditions.Superheat = newOpConditions.CompressorSuperheatFromSuctionSuperheat(refrigerant, opConditions.Superheat, Co2Data.LiqReceiverPressure, newOpConditions.pressDis);
            }
            newOpConditions.SuctionGasReturnTemperature = newOpConditions.EvaporatingTemperature + newOpConditions.Superheat;

            if (isTranscritical)
            {
                newOpConditions.useCondTemp = false;
            }
            else
            {
                newOpConditions.useCondTemp = true;
                newOpConditions.Subcooling = newOpConditions.CondensingTemperature - newOpConditions.CoolGasTemperature;
            }
            newOpConditions.IsCO2UnitOpConds = true;
            newOpConditions.clearSystemView();
            return newOpConditions;
        }


        public override ErrorCode calculateSpeed(OpConditions opConditions, ProductClass mode, double requiredCap, double step)
        {
            if (CUType == CuType.CO2)
            {
                // Considering all compressors envelopes are increased to 50hz, the initial values for the calculation point
                // is taken from compressor datasheets, and convert it into HZ.
                return calculateCO2UnitSpeedWithBinarySearch(opConditions, mode, requiredCap, !IsMusselType);
            }
            else
            {
                return base.calculateSpeed(opConditions, mode, requiredCap, step);
            }
        }

        private ErrorCode calculateCO2UnitSpeedWithBinarySearch(OpConditions originalConditions, ProductClass mode,
            double requiredCap, bool toRound)
        {
            // The search halves a speed interval between function limits, or the mussel rpm range
            // converted to Hz. Results are stored by speed so that it stops when a midpoint
            // repeats.
            double epsilon = EPSILON;

            var calculations = new Dictionary<double, SpeedCalculationItem>();
            var initial = getVSpeed();
            var valueWithIssue = 0.0;

            var fromSpeed = Co2Data.FunctionMinSpeed;
            var toSpeed = Co2Data.FunctionMaxSpeed;

            if (IsMusselType)
            {
                getSpeedRange(originalConditions.EvaporatingTemperature, originalConditions.CondensingTemperature,
                          originalConditions.pressDis, originalConditions.SuctionGasReturnTemperature, originalConditions.Superheat,
                          out var minRpm, out var maxRpm);
                fromSpeed = UnitConversions.ConvertRpmToHz(minRpm, this.comp.powerSupply.frequency, this.comp.NominalSpeed);
                toSpeed = UnitConversions.ConvertRpmToHz(maxRpm, this.comp.powerSupply.frequency, this.comp.NominalSpeed);
            }

            var speedDif = initial - fromSpeed;
            
            
            RequiredHzSpeed = initial;

            var continueLooking = true;

            // Verify if there is a conflict in the
            // result, which means that a conflict speed will not be found with the new range,
            // then pick the biggest capacity minimum speed.
            while (continueLooking)
            {
                // The requirement is not adjusted inside the search, so the fixed RequiredHzSpeed
                // decides the result.
                var result = this.calculate(new OpConditions(originalConditions), mode, false);
                var calculationResult = this.getPrimaryValue(mode, Params.Capacity);

                // Save new calculation
                calculations[initial] = new SpeedCalculationItem { SpeedHz = initial, Result = result, Capacity = calculationResult };

                // After the first success, a failing speed narrows the interval toward the last
                // point that was not failing.
                if (result < ErrorCode.LowCond || valueWithIssue > 0)
                {
                    if (result >= ErrorCode.LowCond)
                    {
                        // Found a conflicting range!
                        if (valueWithIssue > initial)
                        {
                            toSpeed = valueWithIssue;
                            fromSpeed = initial;
                            speedDif = toSpeed - fromSpeed;

                            if (calculations.ContainsKey(fromSpeed + speedDif / 2.0))
                            {
                                continueLooking = false;
                            }
                            else
                            {
                                initial = fromSpeed + speedDif / 2.0;

                                // Rounding goes up when moving toward higher capacity and down
                                // when moving toward lower capacity, so whole Hz steps are kept
                                // for standard units only.
                                RequiredHzSpeed = toRound ? Math.Ceiling(initial) : initial;
                            }
                        }
                        else if (valueWithIssue < initial)
                        {
                            fromSpeed = valueWithIssue;
                            toSpeed = initial;
                            speedDif = toSpeed - fromSpeed;

                            if (calculations.ContainsKey(fromSpeed + speedDif / 2.0))
                            {
                                continueLooking = false;
                            }
                            else
                            {
                                initial = fromSpeed + speedDif / 2.0;

                                RequiredHzSpeed = toRound ? Math.Floor(initial) : initial;
                            }
                        }
                        else
                        {
                            continueLooking = false;
                        }
                    }
                    else if (calculationResult > requiredCap + epsilon)
                    {
                        // go to max Hz/2 and repeat
                        // after a while of looking and not converging,
                        // just return the result
                        toSpeed = initial;
                        speedDif = toSpeed - fromSpeed;

                        if (calculations.ContainsKey(fromSpeed + speedDif / 2.0))
                        {
                            continueLooking = false;
                        }
                        else
                        {
                            valueWithIssue = initial;

                            initial = fromSpeed + speedDif / 2.0;

                            RequiredHzSpeed = toRound ? Math.Floor(initial) : initial;
                        }
                    }
                    else if (calculationResult < requiredCap - epsilon)
                    {
                        // go to min + Hz/2 and repeat
                        fromSpeed = initial;
                        speedDif = toSpeed - fromSpeed;

                        if (calculations.ContainsKey(fromSpeed + speedDif / 2.0))
                        {
                            continueLooking = false;
                        }
                        else
                        {
                            valueWithIssue = initial;

                            initial = fromSpeed + speedDif / 2.0;

                            RequiredHzSpeed = toRound ? Math.Ceiling(initial) : initial;
                        }
                    }
                    else
                    {
                        continueLooking = false;
                    }
                }
                else
                {
                    continueLooking = false;
                }
            }

            // When the final speed fails, the last non-failing speed is used if one exists.
            // Otherwise the calculation is done at 50 Hz.
            if (calculations[initial].Result >= ErrorCode.LowCond)
            {
                if (valueWithIssue > 0)
                {
                    if (calculations[valueWithIssue].Result < ErrorCode.LowCond)
                    {
                        RequiredHzSpeed = valueWithIssue;
                        initial = valueWithIssue;
                    }
                    else
                    {
                        // If the speed changes due to a wrong found value, there is nothing else that can be done,
                        // therefore, it will be returned at maximum speed how ever the result will be returned.
                        RequiredHzSpeed = 50;
                        // 50 Hz is used as the final fallback speed.
                        initial = 50;
                        return this.calculate(new OpConditions(originalConditions), mode, false);
                    }
                }
            }

            // Reverify the speed following the capacity needs.
            if (calculations.ContainsKey(initial) && calculations[initial].Capacity < requiredCap - epsilon)
            {
                // Found the speed within the calculated range with the lowest capacity.
                var newSpeed = calculations.Values.Where(v => (v.Capacity >= (requiredCap - epsilon)) && (v.Result < ErrorCode.LowCond)).OrderBy(v => v.Capacity).FirstOrDefault();
                if (newSpeed != null)
                {
                    RequiredHzSpeed = newSpeed.SpeedHz;
                }
            }
            return this.calculate(new OpConditions(originalConditions), mode, false);
        }

        /// <summary>
        /// Returns faimly identification number.
        /// </summary>
        /// <returns>1-RTAC, 2-Hermetic, 3-Semihermetic, 4-HHermetic, 5-ZB-VZH, 6-ZB-VZC</returns>
        public override int FamilyCategoryValue()
        {
            return comp.FamilyCategoryValue();
        }
        /// <summary>
        /// Returns true if the embedded compressor is synchronous.
        /// </summary>
        /// <returns></returns>
        public override bool IsSynchronous()
        {
            return comp.IsSynchronous();
        }

        /// <summary>
        /// Returns true if the unit runs CO2 at or above the critical pressure.
        /// </summary>
        /// <returns></returns>
        public bool IsTranscritical()
        {
            // This reads the stored discharge pressure, so it is only meaningful after a
            // calculation.
            return refrigerant.isCO2 && getValue(Params.DischAbsPressure) >= refrigerant.critPress;
        }

        /// <summary>
        /// Gets the speed range of the embedded compressor.
        /// </summary>
        /// <param name="t0">Evaporating temperature in Celsius.</param>
        /// <param name="tc">Condensing temperature in Celsius.</param>
        /// <param name="pv2"></param>
        /// <param name="sgr">Suction gas return temperature in Celsius.</param>
        /// <param name="sht">Suction gas superheat in Celsius.</param>
        /// <param name="minSpeed">RPMs</param>
        /// <param name="maxSpeed">RPMs</param>
        /// <returns></returns>
        /// <exception cref="ValueTooLowForTableRangeException"></exception>
        /// <exception cref="ValueTooHighForTableRangeException"></exception>
        public override ErrorCode getSpeedRange(double t0, double tc, double pv2, double sgr, double sht, out double minSpeed, out double maxSpeed)
        {
            return comp.getSpeedRange(t0, tc, pv2, sgr, sht, out minSpeed, out maxSpeed);
        }

        private class CalculatedResult
        {
            public ErrorCode ErrorCode { get; }

            public double Value { get; }

            public CalculatedResult(ErrorCode err, double result)
            {
                this.ErrorCode = err;
                this.Value = result;
            }
        }
    }
}
