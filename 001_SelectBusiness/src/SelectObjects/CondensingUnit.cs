/*
 * Computes the operating point and performance values of a condensing unit built from a
 * compressor, a fan and the compressor's refrigerant, and builds its rating table. calculate
 * chooses one path: isHlr units hand everything to the compressor. CO2 units go to the delta-T gas
 * cooler model (calcCo2MusselUnitDeltaTGC), the low-temperature module (calcLTModule) or
 * calcCo2Unit, and all other units go to calcUnit, which iterates the condensing temperature until
 * the fan rating balances the compressor's heat rejection. Each path runs a compressor, copies its
 * results into performanceValues with copyPerfFrom, then rewrites power with fan power added, COP
 * and related values. RequiredHzSpeed on the unit and on comp is shared mutable state that the
 * speed searches (calcUnitCo2AccurateMinMaxSpeed stepping by 0.01,
 * calculateCO2UnitSpeedWithBinarySearch bisecting) overwrite and restore, so the order of speed
 * assignments and calculations matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Derives from BaseModel. Most of the capability queries below are answered by forwarding to
    /// the composed comp rather than by the unit's own data.
    /// </summary>
    public class CondensingUnit : BaseModel
    {
        /// <summary>
        /// Leaves every member at its default: comp and Fan are null, and SeprLt/SeprMt are not
        /// built, so any forwarding member called on such an instance dereferences a null comp.
        /// </summary>
        public CondensingUnit() { }

        /// <summary>
        /// ratingAtMidOrDew selects the rating reference: 'D' gives DewPoint and any other
        /// character gives MidPoint. idU is stored as mechInd. compName is not set here.
        /// </summary>
        public CondensingUnit(string name, int anID, Compressor aComp, double aRate, Fan aFan,
            int idU, int idDrawing2d, int idDrawing3d, int idDrawingPr, string introTextId, int aStdCond, double absoluteMaxOp,
            int cert, string pssKey, int seprStatus, char ratingAtMidOrDew, CuType cuType, string pdoKey, int pubStatus)
        {
            this.modelName = name;
            this.index = anID; this.comp = aComp; this.rate = aRate; this.Fan = aFan;
            this.idDraw2d = idDrawing2d; this.idDraw3d = idDrawing3d; this.idDrawPr = idDrawingPr; this.idIntroText = introTextId;
            this.mechInd = idU; this.absoluteMaxPressure = absoluteMaxOp; this.stdCond = aStdCond;
            this.refrigerant = comp.refrigerant; this.powerSupply = comp.powerSupply;
            // isHlr is copied from the compressor once. Later changes on the compressor are not
            // reflected unless this is set again.
            this.isHlr = aComp.isHlr;
            // Stored as an int flag; isCert treats only the value 1 as certified.
            this.asercomCert = cert;
            this.SparePartsKey = pssKey;
            this.SeprStatus = seprStatus;
            // Example: 'D' gives DewPoint. 'M', 'd' or any other character gives MidPoint.
            this.RatingPoint = ratingAtMidOrDew == 'D' ? TemperatureRef.DewPoint : TemperatureRef.MidPoint;
            this.CUType = cuType;
            this.DocumentationKey = pdoKey;
            // isOfficialModel compares this against 1.
            this.publicationStatus = pubStatus;
            // Must run last because SetupSepr reads SeprStatus and IsBoosterCycleCompatible, and
            // the latter forwards to comp.
            SetupSepr();
        }
        public Fan Fan { get; set; }
        /// <summary>
        /// Optional. calcUnit runs the system charge calculations only when this is non-null and
        /// the conditions report system charge input.
        /// </summary>
        public SystemCharge SystemCharge { get; set; }
        public string compName { get; set; }
        /// <summary>
        /// Condenser rating used by calcUnit as the divisor that turns heat rejection into a
        /// temperature lift over ambient (cond = ambient + HeatRejection / rate). A magnitude below
        /// 0.001 makes calcUnit report LowCondRating. RatioOfCapacities overwrites it on every
        /// call.
        /// </summary>
        public double rate { get; set; }
        /// <summary>
        /// A value of zero or less disables the high-condensing check in calcUnit and makes
        /// MaxPressureAsTemp return its sentinel.
        /// </summary>
        public double absoluteMaxPressure { get; set; }
        public Compressor comp { get; set; }
        public bool isMaster { get; set; }
        public int asercomCert { get; set; }
        /// <summary>
        /// 1 builds only the LT SEPR calculation, 2 only the MT one, 3 both. Any other value builds
        /// neither (see SetupSepr).
        /// </summary>
        public int SeprStatus { get; set; }
        public TemperatureRef RatingPoint { get; set; }
        public CuType CUType { get; set; }
        /// <summary>
        /// Required by every CO2 path: gas cooler pressures and subcooling, liquid receiver
        /// pressure, auxiliary power loss, fan rating coefficients and the speed limits used by the
        /// binary search.
        /// </summary>
        public Co2UnitData Co2Data { get; set; }
        public override bool IsNewCoolMediumTemp => comp.IsNewCoolMediumTemp;
        public override bool IsBoosterCycleCompatible => comp.IsBoosterCycleCompatible;
        public SeprCalculationLt SeprLt { get; set; }
        public SeprCalculationMt SeprMt { get; set; }
        public int uperf_id { get; set; }
        /// <summary>
        /// Unit-level performance data. When present it replaces the compressor's data for envelope
        /// limits, application checks and the compressor returned by getComp.
        /// </summary>
        public PerformanceData u_data { get; set; }
        public bool hasUnitPerf => u_data != null;

        private void SetupSepr()
        {
            // Booster-cycle compatible units get no SEPR calculation, whatever their status.
            // Example: SeprStatus 3 on a non-booster unit builds both the LT and MT calculations.
            if ((SeprStatus == 1 || SeprStatus == 3) && !IsBoosterCycleCompatible)
                SeprLt = new SeprCalculationLt(this);
            else
                SeprLt = null;
            if ((SeprStatus == 2 || SeprStatus == 3) && !IsBoosterCycleCompatible)
                SeprMt = new SeprCalculationMt(this);
            else
                SeprMt = null;
        }

        /// <summary>
        /// Converts absoluteMaxPressure into a saturation temperature so calcUnit can compare it
        /// with the converged condensing temperature.
        /// </summary>
        public double MaxPressureAsTemp
        {
            get
            {
                // float.MinValue is the result when no maximum pressure is configured. calcUnit
                // checks absoluteMaxPressure > 0 before comparing, so the sentinel is not compared
                // there.
                double pConvT = float.MinValue;
                if (absoluteMaxPressure > 0)
                {
                    // For refrigerants whose glide is 'M' the pressure is turned into a mid-point
                    // temperature; all others use the p1_t_D conversion.
                    if (refrigerant.glide == 'M')
                    {
                        refrigerant.getMidFromPress(absoluteMaxPressure, out pConvT);
                    }
                    else
                    {
                        pConvT = refrigerant.p1_t_D(absoluteMaxPressure);
                    }
                }
                return pConvT;
            }
        }


        public override bool isOfficialModel()
        {
            // Only publication status 1 counts as official; every other value is not.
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
        public override bool isEVI() { return comp.isEVI(); }
        public override bool isOpen() { return comp.isOpen(); }
        /// <summary>
        /// A condensing unit reports false here in every case; the other queries on these lines
        /// forward to the compressor.
        /// </summary>
        public override bool isHeating() { return false; }
        public override bool isRPM() { return comp.isRPM(); }

        public override bool getEnvelopeLimits(out double cmin, out double cmax, out double emin, out double emax)
        {
            // Prefers unit performance data over the compressor's own data when the unit has it.
            // The out parameters are filled by the base overload that takes the data set.
            return getEnvelopeLimits(out cmin, out cmax, out emin, out emax, u_data ?? comp.data);
        }

        public override void setStandardTable(TableObject table, MeasurementUnits units)
        {
            // isHlr units use the compressor's own table and skip the unit-specific rows below.
            if (isHlr) { comp.setStandardTable(table, units); return; }
            // The table is cleared and its units set before any column or row is added, so rows
            // from an earlier call are not mixed in.
            table.clear();
            table.units = units;
            double minCond;
            double maxcond;
            double minEvap;
            double maxEvap;

            // The first pair of limits goes to the compressor for the columns, and the second pair
            // goes to setTableRows for the rows.
            getEnvelopeLimits(out minEvap, out maxEvap, out minCond, out maxcond);

            comp.setTableColumns(table, minEvap, maxEvap, units);
            setTableRows(table, minCond, maxcond, units);
        }

        /// <summary>
        /// The override without a units argument builds rows in SI.
        /// </summary>
        protected override void setTableRows(TableObject table, double minCond, double maxcond) => setTableRows(table, minCond, maxcond, MeasurementUnits.SI);

        /// <summary>
        /// Rows are condensing temperatures. Each row keeps the SI value as its key and shows a
        /// label in the requested units.
        /// </summary>
        protected void setTableRows(TableObject table, double minCond, double maxCond, MeasurementUnits units)
        {
            // Default row set for non-CO2 refrigerants, in SI degrees.
            int[] rows = new int[] { 27, 32, 38, 43, 46, 49 };
            if (this.refrigerant.isCO2)
            {
                // Mussel Applications?
                if (hasUnitPerf || IsBoosterCycleCompatible)
                {
                    rows = buildRows(minCond, maxCond, 5);
                }
                else
                {
                    rows = new int[] { 5, 15, 25, 27, 32, 38 };
                }
            }
            int decorator = 0;
            for (int i = 0; i < rows.Length; i++)
            {
                // In SI the label equals the row value. Only Imperial replaces it with a
                // converted, rounded label.
                decorator = rows[i];
                if (units == MeasurementUnits.Imperial)
                {
                    // The converted temperature is rounded to a whole label with halves away from
                    // zero, e.g. 80.5 becomes 81. rows[i] itself stays in SI.
                    decorator = (int)Math.Round(UnitConversions.ConvertFromSI(rows[i], Params.Temperature, MeasurementUnits.Imperial), MidpointRounding.AwayFromZero);
                }
                SelectTableRow row = new SelectTableRow(decorator, rows[i]);
                table.theRows.Add(row);
            }
        }

        /// <summary>
        /// Builds evenly spaced rows from the envelope. Trace with minCond 6, maxCond 58 and steps
        /// 5: start is 5, nbOfSteps is (60 - 5) / 5 + 1 = 12, rows are 5, 10, ..., 55, and the last
        /// entry is 58. maxCond must not fall below the start value, or the array length becomes
        /// zero or negative and the code throws.
        /// </summary>
        private int[] buildRows(double minCond, double maxCond, int steps)
        {
            // Integer division rounds toward zero, so a positive minCond is floored to a multiple
            // of steps while a negative one moves up, e.g. -6 gives -5.
            int start = steps * ((int)Math.Round(minCond) / steps); // ex: 6 / 5
            int nbOfSteps = ((steps * (int)Math.Ceiling(Math.Round(maxCond) / steps)) - start) / steps; // ex: (60 - 5) / 5;
            // Adds one so that both the first and the last row are counted.
            nbOfSteps = ++nbOfSteps; // ex: 12

            int[] rows = new int[nbOfSteps];

            rows[0] = start;

            // Fills only the interior entries. The last one is set separately below.
            for (int inc = 1; inc < nbOfSteps - 1; inc++)
            {
                rows[inc] = rows[inc - 1] + steps;
            }

            // The final row is the truncated maxCond rather than the rounded-up multiple, so the
            // table ends at the envelope limit. With a single row this overwrites rows[0].
            rows[nbOfSteps - 1] = (int)maxCond;

            return rows;
        }

        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode)
        {
            // Defaults: adjust to the requirement and include the min/max capacity probes.
            return calculate(opConditions, mode, true);
        }
        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            return calculate(opConditions, mode, shouldAdjustToRequirement, false);
        }

        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjustToRequirement, bool excludeMinMaxCap)
        {
            // Non-booster units are forced onto condensing-temperature input. This writes to the
            // caller's object, not to a copy.
            opConditions.useCondTemp = IsBoosterCycleCompatible ? opConditions.useCondTemp : true;
            // isHlr units are calculated as a bare compressor and its results are copied
            // unchanged.
            if (isHlr)
            {
                ErrorCode errC = comp.calculate(opConditions, ProductClass.Compressor);
                copyPerfFrom(comp);
                return errC;
            }
            // With unit performance data the working point is checked against the unit envelope
            // before any calculation. Non-fatal check results let the calculation continue.
            if (hasUnitPerf)
            {
                double suction;
                double superh;
                // Either the suction gas return temperature or the superheat is the input, and the
                // other is derived. Example: evaporating -10 and suction gas return 5 give a
                // superheat of 15.
                if (opConditions.useSGR)
                {
                    suction = opConditions.SuctionGasReturnTemperature;
                    superh = suction - opConditions.EvaporatingTemperature;
                }
                else
                {
                    superh = opConditions.Superheat;
                    suction = opConditions.EvaporatingTemperature + superh;
                }
                // Compressor appcheck
                ErrorCode appCheck = ErrorCode.NoError;
                // check that the evap/cond working point is within the application envelope +- 2 K/0.10 bar
                if (!appcheck(opConditions.EvaporatingTemperature, opConditions.ambient, 0, suction, superh, this.RequiredHzSpeed, u_data, out appCheck, true) && appCheck >= ErrorCode.FirstFatalError)
                {
                    // appcheck received the ambient in place of a condensing temperature, so its
                    // LowCond is reported as LowAmbient. Only results at or above FirstFatalError stop
                    // the calculation here.
                    if (appCheck == ErrorCode.LowCond)
                        return ErrorCode.LowAmbient;
                    // Any other fatal application check result is returned as is, and
                    // performanceValues is left untouched.
                    return appCheck;
                }
            }

            // CO2 units go to one of three models. All other refrigerants use the iterative
            // condensing-temperature balance in calcUnit.
            if (CUType == CuType.CO2)
            {

                if (IsNewCoolMediumTemp)
                {
                    // This branch forces the flash tank EVI setup on the caller's conditions
                    // before any calculation.
                    opConditions.EviSetup = MusselEviSetupOptions.FlashTank;
                    double calcMinSpeedRange = 0;
                    double calcMaxSpeedRange = 0;
                    double retCalcMinCoolingCap = 0;
                    double retCalcMaxCoolingCap = 0;
                    // The min/max probes below reuse opConditions, so its speed and
                    // matchRequirement are saved first and restored afterwards.
                    if (!excludeMinMaxCap)
                    {
                        // Store current Speed
                        double Speed = opConditions.SpeedHz;
                        bool matchReq = opConditions.matchRequirement;

                        // Calculate Min and Max Speeds from Transcritical envelope data
                        calcUnitCo2AccurateMinMaxSpeed(new OpConditions(opConditions), out calcMinSpeedRange, out calcMaxSpeedRange);

                        // There's transcritical operation
                        if (Math.Round(performanceValues.getValue(Params.MinSpeedRange), 2) != Math.Round(calcMinSpeedRange, 2)
                            || Math.Round(performanceValues.getValue(Params.MaxSpeedRange), 2) != Math.Round(calcMaxSpeedRange, 2))
                        {
                            // Runs only when the rounded min or max speed differs from the range
                            // already in performanceValues from the previous calculation.
                            // Otherwise the stored min/max capacities are reused.
                            opConditions.SpeedHz = calcMinSpeedRange;
                            // matchRequirement is cleared so that calcCo2MusselUnitDeltaTGC takes
                            // RequiredHzSpeed from SpeedHz and runs at exactly the probe speed.
                            opConditions.matchRequirement = false;
                            calcCo2MusselUnitDeltaTGC(new OpConditions(opConditions), false);
                            // The probe writes its result into performanceValues, so the capacity
                            // at minimum speed is read back from there.
                            retCalcMinCoolingCap = this.getValue(Params.Capacity);

                            // The maximum-speed probe runs only after a positive minimum capacity.
                            // Otherwise the maximum capacity stays 0.
                            if (retCalcMinCoolingCap > 0)
                            {
                                opConditions.SpeedHz = calcMaxSpeedRange;
                                opConditions.matchRequirement = false;
                                calcCo2MusselUnitDeltaTGC(new OpConditions(opConditions), false);
                                retCalcMaxCoolingCap = this.getValue(Params.Capacity);
                            }
                        }
                        else
                        {
                            // Reuses the capacities from the previous result when the speed range
                            // did not change.
                            retCalcMinCoolingCap = performanceValues.getValue(Params.MinCoolingCapacity);
                            retCalcMaxCoolingCap = performanceValues.getValue(Params.MaxCoolingCapacity);
                        }
                        // restore stored Speed
                        opConditions.SpeedHz = Speed;
                        opConditions.matchRequirement = matchReq;
                    }
                    // The final calculation runs on a copy, so the caller's conditions are not
                    // changed by it.
                    ErrorCode errCode = calcCo2MusselUnitDeltaTGC(new OpConditions(opConditions), shouldAdjustToRequirement);
                    if (!excludeMinMaxCap)
                    {
                        // Written after the final calculation, so these four values are the last
                        // ones stored, whatever that calculation put into performanceValues.
                        performanceValues.setValue(calcMinSpeedRange, Params.MinSpeedRange);
                        performanceValues.setValue(calcMaxSpeedRange, Params.MaxSpeedRange);
                        performanceValues.setValue(retCalcMinCoolingCap, Params.MinCoolingCapacity);
                        performanceValues.setValue(retCalcMaxCoolingCap, Params.MaxCoolingCapacity);
                    }
                    return errCode;
                }
                else if (IsBoosterCycleCompatible)
                {
                    // Booster-cycle units are calculated without subcooling, and satSub mirrors
                    // that zero.
                    opConditions.Subcooling = 0;
                    opConditions.satSub = opConditions.Subcooling;

                    double calcMinSpeedRange = 0;
                    double calcMaxSpeedRange = 0;
                    double retCalcMinCoolingCap = 0;
                    double retCalcMaxCoolingCap = 0;
                    // The min/max capacity probes run only at ambient 40 or below. Above that the
                    // zero initial values are still stored by the block after the final
                    // calculation.
                    if (!excludeMinMaxCap && opConditions.ambient <= 40)
                    {
                        // Store current Speed
                        double Speed = opConditions.SpeedHz;
                        // These flags are set on the caller's object and, unlike the speed, are
                        // not restored.
                        opConditions.useBoosterCycle = true;
                        opConditions.IsCO2UnitOpConds = true;
                        // Calculate Min and Max Speeds from Transcritical envelope data
                        calcUnitCo2AccurateMinMaxSpeed(new OpConditions(opConditions), out calcMinSpeedRange, out calcMaxSpeedRange);

                        // calcLTModule copies SpeedHz into RequiredHzSpeed only when
                        // matchRequirement is false, so with matching on, these probes run at the
                        // current RequiredHzSpeed.
                        opConditions.SpeedHz = calcMinSpeedRange;
                        calcLTModule(new OpConditions(opConditions), shouldAdjustToRequirement);
                        retCalcMinCoolingCap = this.getValue(Params.Capacity);

                        opConditions.SpeedHz = calcMaxSpeedRange;
                        calcLTModule(new OpConditions(opConditions), shouldAdjustToRequirement);
                        retCalcMaxCoolingCap = this.getValue(Params.Capacity);

                        // restore stored Speed
                        opConditions.SpeedHz = Speed;
                    }

                    // Unlike the probes, this call receives the caller's object itself, so the
                    // flags calcLTModule sets stay on it.
                    ErrorCode errCode = calcLTModule(opConditions, shouldAdjustToRequirement);

                    if (!excludeMinMaxCap)
                    {
                        performanceValues.setValue(calcMinSpeedRange, Params.MinSpeedRange);
                        performanceValues.setValue(calcMaxSpeedRange, Params.MaxSpeedRange);
                        performanceValues.setValue(retCalcMinCoolingCap, Params.MinCoolingCapacity);
                        performanceValues.setValue(retCalcMaxCoolingCap, Params.MaxCoolingCapacity);
                    }
                    return errCode;
                }
                else
                {
                    // Remaining CO2 units go through calcCo2Unit on a copy, which also computes
                    // min/max capacities unless excluded.
                    return calcCo2Unit(new OpConditions(opConditions), shouldAdjustToRequirement, excludeMinMaxCap);
                }
            }
            else
            {
                // Initial condensing guess for calcUnit: ambient + 5, but never below 30. Example:
                // ambient 20 gives 30, ambient 32 gives 37.
                double condTemp = opConditions.ambient + 5;
                if (condTemp < 30) condTemp = 30;
                return calcUnit(opConditions, condTemp, 0, false, shouldAdjustToRequirement);
            }
        }

        /// <summary>
        /// Calculate the unit for TransCritical Application with Low Temp Module for Pressure Regulation
        /// </summary>
        /// <param name="originalConditions"></param>
        /// <param name="shouldAdjustToRequirement"></param>
        /// <returns></returns>
        private ErrorCode calcLTModule(OpConditions originalConditions, bool shouldAdjustToRequirement)
        {
            // Condition only seen in Select for CO2 LT only
            if (originalConditions.ambient > 44)
            {
                // Rejected before any calculation, so performanceValues keeps whatever the
                // previous calculation left.
                return ErrorCode.HighAmbient;
            }

            // Without requirement matching the requested speed drives the compressor. With
            // matching, adjustToRequirement below sets the speed.
            if (!originalConditions.matchRequirement)
            {
                this.RequiredHzSpeed = originalConditions.SpeedHz;
            }
            ErrorCode errCode = ErrorCode.NoError;
            // Both flags are forced on the object passed in, so a caller passing its own object
            // sees them changed.
            originalConditions.useBoosterCycle = true;
            originalConditions.IsCO2UnitOpConds = true;

            // Take compressor with unit performances if it exists
            Compressor lCompressor = this.getComp();

            // need to set the closest upper speed value to be synchro with TF
            lCompressor.RequiredHzSpeed = RequiredHzSpeed;

            // Adjustment runs only when the conditions ask for matching and the caller allows it.
            if (originalConditions.matchRequirement && shouldAdjustToRequirement)
                adjustToRequirement(originalConditions, ProductClass.CondUnit);

            // lCompressor comes from getComp, so with unit performance data it is a Clone of comp
            // carrying that data, and this calculation does not change the compressor held by the
            // unit.
            errCode = lCompressor.calculate(originalConditions, ProductClass.CondUnit, false);

            // Return unknow error if flash tank pressure can't be resolved
            if (double.IsNaN(originalConditions.FlashTankAbsPressure))
            {
                // A NaN flash tank pressure turns even a successful compressor result into
                // NoApplication, which skips every output below.
                errCode = ErrorCode.NoApplication;
            }

            // Outputs are derived only for non-fatal results. On a fatal result only CondTemp is
            // written.
            if (errCode < ErrorCode.FirstFatalError)
            {
                // UNIT OUTPUT CALCULATION
                //  Compressor
                double ltCompMassflow = lCompressor.getValue(Params.MassFlow);
                double ltCompDischTemp = lCompressor.getValue(Params.DischargeTemp);

                // The p1_h_V value at discharge temperature and pressure is treated below as the
                // enthalpy entering the desuperheater.
                double ltCompIntPressure = refrigerant.p1_h_V(ltCompDischTemp, originalConditions.pressDis);

                //  De-Superheater

                double desuperheaterPinchDt = Math.Max(0.5,
                                                            ((-0.2659 * originalConditions.ambient)
                                                            + 25.284) - 12);
                // Trace: the pinch is max(0.5, 13.284 - 0.2659 * ambient). At ambient 20 it is
                // 7.966, so the outlet is 27.966. At 44, the highest ambient accepted above, it is
                // still about 1.58, so the 0.5 floor is not reached there.
                double desuperheaterOutletTemp = originalConditions.ambient + desuperheaterPinchDt;

                // Defaults to the inlet value so that an inactive desuperheater contributes zero
                // capacity and leaves the enthalpy unchanged.
                double ltCompOutletEnthalpy = ltCompIntPressure;
                double desuperheaterCapacity = 0.0;
                // if desuperheater is not in heating mode, we go to the next step
                if (isDesuperHeaterActive(ltCompDischTemp, desuperheaterOutletTemp))
                {
                    // Get outlet enthalpy
                    ltCompOutletEnthalpy = refrigerant.p1_h_V(desuperheaterOutletTemp,
                                                                    originalConditions.pressDis);

                    // Calculate DeSuperHeater power in kJ
                    desuperheaterCapacity = ((ltCompMassflow * (ltCompIntPressure - ltCompOutletEnthalpy)) / 1000); // kJ
                }

                // Flash Tank output point
                double flashTankOutletTemp = originalConditions.satDis + 20; // ASERCOM-465
                // This p1_h_V value is used as an enthalpy in the mass balance below, despite its
                // name.
                double flashTankOutletPressure = refrigerant.p1_h_V(flashTankOutletTemp, originalConditions.pressDis);
                double hfcLiqLineOutletEnthalpy = refrigerant.p1_h_L(lCompressor.getValue(Params.LiquidTemp), originalConditions.FlashTankAbsPressure);
                // Energy balance for the injected flow: m_inj = m_lt * (h_tank - h_out) /
                // (h_liquid - h_tank), clamped at zero. Example: m_lt 0.1, h_tank 400, h_out 380,
                // h_liquid 250 gives 0.1 * 20 / -150, which is negative, so the result is 0.
                double injectionMassflow = Math.Max(0, (ltCompMassflow * (flashTankOutletPressure - ltCompOutletEnthalpy))
                                                            / (hfcLiqLineOutletEnthalpy - flashTankOutletPressure));

                // Final output
                double totalMassflow = ltCompMassflow + injectionMassflow;
                //-----------------------------------------------------
                // OUTPUT
                copyPerfFrom(lCompressor);
                // Fan Calculation
                double fanPower = this.Fan.Power();

                // Scumulate compressor's and fan's power (In kW)
                double power = performanceValues.getValue(Params.Power) + ((fanPower) / 1000);

                performanceValues.setValue(performanceValues.getValue(Params.Capacity) + performanceValues.getValue(Params.Power) * 0.95 - desuperheaterCapacity, Params.HeatingCapacity);
                performanceValues.setValue(power, Params.Power);

                // COP is only computed when total power is clearly non-zero. Otherwise -1 is
                // stored as a marker.
                if (power < -0.0001 || power > EPSILON)
                {
                    performanceValues.setValue(performanceValues.getValue(Params.Capacity)
                                        / power, Params.COP);
                }
                else
                {
                    performanceValues.setValue(-1, Params.COP);
                }

                performanceValues.setValue(injectionMassflow, Params.InjectionMassFlow);
                performanceValues.setValue(totalMassflow, Params.MassFlow);
                performanceValues.setValue(ltCompMassflow, Params.LTCompMassFlow);
                // The unit reports the flash tank outlet temperature as its liquid temperature,
                // replacing the compressor's value.
                performanceValues.setValue(flashTankOutletTemp, Params.LiquidTemp);

                performanceValues.setValue(ltCompDischTemp, Params.DischargeTemp);
                performanceValues.setValue(originalConditions.FlashTankAbsPressure, Params.FlashTankPressure);
                performanceValues.setValue(desuperheaterOutletTemp, Params.DeSuperheaterOutletTemp);
                performanceValues.setValue(desuperheaterCapacity, Params.DeSuperheaterCapacity);
                // Stored with the result only on the non-fatal path. A fatal code is returned but
                // not written into performanceValues.
                performanceValues.errorCode = errCode;
            }

            // Written on every path past the ambient check, including fatal results.
            performanceValues.setValue(originalConditions.CondensingTemperature, Params.CondTemp);

            return errCode;
        }

        // Activate when dlt is greater than the ambient temperature + Dt
        private bool isDesuperHeaterActive(double t2, double t3)
        {
            // True when t3 (outlet temperature) is not above t2 (discharge temperature), equality
            // included. Example: t2 90, t3 28 gives true; t2 25, t3 28 gives false.
            return Math.Min(t3, t2) == t3;
        }

        /// <summary>
        /// Inactive below -10 ambient, or when the discharge temperature does not exceed ambient
        /// plus pinch. Example: ambient 20 and pinch 8 give false for dlt 27.9 and true for 28.
        /// </summary>
        private bool isDesuperHeaterActiveExcelAlgo(double dlt, double ambient, double pinch)
        {
            // Desuperheater not active if dlt is below ambient
            if (ambient < -10 || dlt <= ambient || dlt < (ambient + pinch))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Newton-style search for the condenser approach (outlet minus ambient) at which the fan's
        /// convective capacity equals the heat the compressor rejects, as measured by
        /// RatioOfCapacities.
        /// </summary>
        private ErrorCode calcCo2MusselUnitHeatTransferApproach(OpConditions originalConditions, double initialCondenserOutletTemp, bool shouldAdjustToRequirement)
        {
            // Starts as the caller's object so the output block below still has conditions if no
            // iteration completes.
            OpConditions createOpConditionsForIteration = originalConditions;
            ErrorCode errCode = ErrorCode.NoError;
            double condenserOutletTemp = initialCondenserOutletTemp;
            // From here on this holds the approach temperature, not an absolute temperature.
            // Example: initial outlet 35 at ambient 30 gives 5.
            double newCondenserOutletTemp = initialCondenserOutletTemp - originalConditions.ambient;
            double usefulSuperheat = 0;
            double suctionTemp = 0;


            if (!refrigerant.DataAvailable)
                return ErrorCode.NoData;

            double previousCondenserOutletTemp;
            int iterations = 0;

            // Normalize compressor speed
            double speed = ((VariableEnvelope)comp.EnvelopeList(0)[0]).maxSpeed;

            // With capacity control method1 the envelope's maximum speed is divided by 60 before
            // normalising, e.g. 6000 becomes 100.
            if (capacityControl() == CapControlMethod.method1)
                speed /= 60;
            double speedCorrectionFactor;
            // Example: SpeedHz 50 against a maximum of 100 gives 0.5. This factor is passed to
            // RatioOfCapacities and to the fan curves.
            speedCorrectionFactor = originalConditions.SpeedHz / speed;

            do
            {
                // previous and new are equal at the start of each pass, so an exception before the
                // update ends the loop through the while test.
                previousCondenserOutletTemp = newCondenserOutletTemp;

                try
                {
                    // Calculate the capacity ratio at the initial required temperature;
                    createOpConditionsForIteration = GetCO2UnitOpConditions(originalConditions, condenserOutletTemp);

                    // Two ratios 0.001 apart give a finite-difference slope for the Newton step.
                    CalculatedResult capacityInitial = RatioOfCapacities(createOpConditionsForIteration, condenserOutletTemp, speedCorrectionFactor);
                    // Calculate the capacity ratio at a small temperature increment above the initial required temperature
                    createOpConditionsForIteration = GetCO2UnitOpConditions(originalConditions, condenserOutletTemp + 0.001);

                    CalculatedResult capacityNext = RatioOfCapacities(createOpConditionsForIteration, condenserOutletTemp + 0.001, speedCorrectionFactor);
                    // Only the first probe's code is kept. A fatal second probe also stops the
                    // loop while errCode can still be non-fatal.
                    errCode = capacityInitial.ErrorCode;
                    if (errCode < ErrorCode.FirstFatalError && capacityNext.ErrorCode < ErrorCode.FirstFatalError)
                    {
                        // Derive the gradient (dY/dX) of the capacity ratio as a function of temperature
                        double dyOnDx = Math.Abs(DeriveRatioOfCapacities(capacityInitial.Value, capacityNext.Value, 0.001));
                        // Yn+1 = Yn - [Y2(X2)-Y1(X1)] / |(dY/dX)|
                        newCondenserOutletTemp = previousCondenserOutletTemp - (capacityNext.Value / dyOnDx);

                        // Second guard condition that the estimated condenser outlet temperature is positive
                        if (newCondenserOutletTemp < 0)
                        {
                            // A negative approach is replaced by 0.5 so the next pass still has a
                            // positive pinch for the logarithm in RatioOfCapacities.
                            newCondenserOutletTemp = 0.5;
                        }
                        // Converts the new approach back to an absolute outlet temperature for the
                        // next pass.
                        condenserOutletTemp = createOpConditionsForIteration.ambient + newCondenserOutletTemp;
                        usefulSuperheat = createOpConditionsForIteration.Superheat;
                        suctionTemp = createOpConditionsForIteration.Superheat + createOpConditionsForIteration.EvaporatingTemperature;
                    }
                    else
                    {
                        break;
                    }

                    iterations++;
                    // After more than 20 passes the search gives up with HighIterations and keeps
                    // the last estimate.
                    if (iterations > 20)
                    {
                        errCode = ErrorCode.HighIterations;
                        break;
                    }
                }
                catch (Exception)
                { }
            }
            while (Math.Abs(newCondenserOutletTemp - previousCondenserOutletTemp) > 0.001); // Convergence criteria

            // The last compressor calculation was the +0.001 probe of the final pass, so those are
            // the values copied.
            copyPerfFrom(this.comp);

            //the output point has been resolved by iterating on condenser outlet pressure for a given cond temp

            double fanPower = 0.0;
            double controllerSpeed = 0;
            try
            {
                // The cast requires a ControlledFan. Any exception, including a failed cast,
                // leaves fan power at 0 and controller speed at 0.
                fanPower = ((ControlledFan)this.Fan).Power(createOpConditionsForIteration.ambient, speedCorrectionFactor, 1);
                controllerSpeed = ((ControlledFan)this.Fan).Speed(createOpConditionsForIteration.ambient, speedCorrectionFactor);
            }
            catch (Exception)  //ambient too low
            {
                fanPower = 0.0;
            }

            // Fan power is in W and is added in kW.
            double totalPower = this.performanceValues.getValue(Params.Power) + ((fanPower) / 1000);

            performanceValues.setValue(totalPower, Params.Power);
            // This path uses a ±0.001 threshold for a non-zero power, while the other paths use
            // EPSILON on the positive side.
            if (totalPower < -0.001 || totalPower > 0.001)
            {
                performanceValues.setValue(performanceValues.getValue(Params.Capacity)
                                    / totalPower, Params.COP);
            }
            else
            {
                performanceValues.setValue(-1, Params.COP);
            }

            // Only the liquid part of the flow at liquid receiver pressure is reported. Example:
            // vapour quality 0.2 keeps 80 % of MassFlow.
            double vapourQualityForCO2 = getVapourQualityForCO2(createOpConditionsForIteration, this.Co2Data.LiqReceiverPressure);
            performanceValues.setValue((1 - vapourQualityForCO2) * performanceValues.getValue(Params.MassFlow), Params.MassFlow);
            // A condensing temperature is reported only in subcritical operation. Transcritical
            // results keep whatever CondTemp was copied from the compressor.
            if (createOpConditionsForIteration.pressDis < this.refrigerant.critPress)
            {
                performanceValues.setValue(createOpConditionsForIteration.CondensingTemperature, Params.CondTemp);
            }

            performanceValues.setValue(createOpConditionsForIteration.CoolGasTemperature, Params.CoolGasTemp);
            performanceValues.setValue(createOpConditionsForIteration.pressDis, Params.DischAbsPressure);
            performanceValues.setValue(createOpConditionsForIteration.Subcooling, Params.Subcooling);
            performanceValues.setValue(usefulSuperheat, Params.CompressorSuperheat);
            performanceValues.setValue(suctionTemp, Params.CompressorSuctionTemp);
            performanceValues.setValue(controllerSpeed, Params.FanSpeed);
            performanceValues.setValue(fanPower, Params.FanPower);
            performanceValues.errorCode = errCode;
            return errCode;
        }
        /// <summary>
        /// Gas cooler outlet model: conditions come from GetCO2UnitOpConditions using the
        /// compressor load, the fan curves use that load too, and the compressor result is then
        /// corrected for fan and auxiliary power.
        /// </summary>
        private ErrorCode calcCo2MusselUnitDeltaTGC(OpConditions originalConditions, bool shouldAdjustToRequirement)
        {
            ErrorCode errCode = ErrorCode.NoError;
            double reqLoad;
            double fanPower = 0;
            // Stays 0 when the fan curves throw, and is reported as FanSpeed.
            double controllerSpeed = 0;

            // Scaling Factor for Multi Comp FixSpeed running State
            double multiCompScalingFactor = 1;
            // Stays null if GetCO2UnitOpConditions throws before assigning it.
            OpConditions oCond = null;

            try
            {
                //if synchro opConditions are handled the same way as variable
                if (!originalConditions.matchRequirement)
                {
                    // Without matching the requested speed is used. The unit's speed is then
                    // copied to the compressor.
                    this.RequiredHzSpeed = originalConditions.SpeedHz;
                }
                this.comp.RequiredHzSpeed = this.RequiredHzSpeed;

                if (this.comp is TandemCompressor)
                {
                    // For a tandem compressor the fan power is scaled by total maximum
                    // displacement over the controlled compressor's. Example: 20 over 10 gives 2.
                    TandemCompressor mCompressor = (TandemCompressor)this.comp;
                    mCompressor.IsFixSpeedRunning = originalConditions.IsFixSpeedRunning;
                    multiCompScalingFactor = mCompressor.MaxDisplacement / mCompressor.CapControlledComp.MaxDisplacement;
                }

                // calcLoad returns the compressor's displacement over its maximum displacement,
                // e.g. 7.5 / 10 = 0.75.
                reqLoad = calcLoad(originalConditions);
                //first evaluate the request fan speed with the matchRequirement flag
                oCond = GetCO2UnitOpConditions(originalConditions, reqLoad);
                // Set only on this first set of conditions. The set rebuilt after adjustment takes
                // the flag from originalConditions.
                oCond.useCO2UnitPressure = true;

                if (originalConditions.matchRequirement && shouldAdjustToRequirement)
                {
                    // The adjusted oCond is discarded right after. Load and conditions are rebuilt
                    // from originalConditions, so only changes adjustToRequirement leaves on the
                    // unit or compressor reach them.
                    adjustToRequirement(oCond, ProductClass.CondUnit);
                    reqLoad = calcLoad(originalConditions);
                    oCond = GetCO2UnitOpConditions(originalConditions, reqLoad);
                }
                fanPower = ((ControlledFan)this.Fan).Power(oCond.ambient, reqLoad, multiCompScalingFactor);
                controllerSpeed = ((ControlledFan)this.Fan).Speed(oCond.ambient, reqLoad);
            }
            catch (Exception ex)
            {
                // The two table-range exceptions become LowAmbient or HighAmbient. Any other
                // exception leaves errCode at NoError and the calculation continues.
                if (ex is ValueTooLowForTableRangeException)
                    errCode = ErrorCode.LowAmbient;
                if (ex is ValueTooHighForTableRangeException)
                    errCode = ErrorCode.HighAmbient;
            }
            if (errCode < ErrorCode.FirstFatalError)
            {
                // The compressor is calculated at the gas-cooler conditions built above, and its
                // results are copied over performanceValues.
                errCode = comp.calculate(oCond, ProductClass.CondUnit, false);
                // This error code is downgraded to NoError on this path.
                if (errCode == ErrorCode.IntermediatePressValueNotAllowedInjMf)
                {
                    errCode = ErrorCode.NoError;
                }
                copyPerfFrom(this.comp);
                double power = this.comp.getValue(Params.Power) + (fanPower) / 1000;
                // The auxiliary power loss is added after rounding to three decimals.
                power += Math.Round(this.Co2Data.AuxiliaryPowerLoss, 3);
                performanceValues.setValue(power, Params.Power);
                // Uses compressor power without the fan, unlike Power just above.
                performanceValues.setValue(this.comp.getValue(Params.Capacity) + this.comp.getValue(Params.Power) * 0.95, Params.HeatingCapacity);

                if (power < -0.0001 || power > EPSILON)
                {
                    performanceValues.setValue(performanceValues.getValue(Params.Capacity)
                                        / power, Params.COP);
                }
                else
                {
                    performanceValues.setValue(-1, Params.COP);
                }

                // Bypass and liquid injection flows are subtracted from the reported mass flow.
                performanceValues.setValue(performanceValues.getValue(Params.MassFlow)
                                            - performanceValues.getValue(Params.ByPassMassFlow)
                                            - performanceValues.getValue(Params.LiquidInjectionMassFlow), Params.MassFlow);
                performanceValues.setValue(controllerSpeed, Params.FanSpeed);
                performanceValues.setValue(fanPower, Params.FanPower);
                performanceValues.errorCode = errCode;
                return errCode;
            }
            // On a fatal result performanceValues is left as it was before this call.
            return errCode;
        }

        private double calcLoad(OpConditions opCond)
        {
            // Example: displacement 7.5 of a maximum 10 gives a load of 0.75.
            return comp.displacement() / comp.MaxDisplacement;
        }

        /// <summary>
        /// Calculate the derivative of the capacity ratio with respect to approach temperature
        /// </summary>
        /// <param name="f1"></param>
        /// <param name="f2"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private double DeriveRatioOfCapacities(double f1, double f2, double dt)
        {
            // Forward difference taken as (f1 - f2) / dt. The sign is reversed relative to the
            // usual slope, so the caller uses its absolute value. Example: 0.10 and 0.098 with dt
            // 0.001 give 2.0.
            return (f1 - f2) / dt;
        }
        /// <summary>
        /// Calculate the ratio of the convective air transfer capacity of the fan to the heat rejected by
        /// the compressor
        /// </summary>
        /// <param name="conditions"></param>
        /// <param name="condenserOutletTemp"></param>
        /// <param name="load"></param>
        /// <returns></returns>
        private CalculatedResult RatioOfCapacities(OpConditions conditions, double condenserOutletTemp, double load)
        {
            // Stays NaN when the compressor or fan evaluation fails.
            double capacityRatio = double.NaN;
            ErrorCode errCode = ErrorCode.NoError;
            // The pinch is the outlet temperature minus ambient, e.g. outlet 35 at ambient 30
            // gives 5.
            double condenserPinchDT = condenserOutletTemp - conditions.ambient;

            try
            {
                errCode = comp.calculate(conditions, ProductClass.CondUnit, false);
                double fanAnalogOutput = ((ControlledFan)this.Fan).FanAnalogOutput(conditions.ambient, load);
                // Overwrites the unit's rate property as a side effect, so later readers see the
                // rating from the last probe.
                rate = getRatingForControlledFan(this.comp.getValue(Params.DischargeMassFlow),
                                                    this.comp.getValue(Params.DischargeTemp),
                                                    conditions,
                                                    fanAnalogOutput);
            }
            catch (Exception)
            {
                // Any exception, including a failed ControlledFan cast, is reported as
                // NoApplication.
                errCode = ErrorCode.NoApplication;
            }
            if (errCode < ErrorCode.FirstFatalError)
            {
                double compDischargeTemp = this.comp.getValue(Params.DischargeTemp);
                double compDischargeMinusAmbientTemp = compDischargeTemp - conditions.ambient;
                // Log-mean temperature difference times the rating. Example: discharge 100,
                // ambient 30 and pinch 5 give (70 - 5) / ln(14), about 24.6, times rate.
                double fanCapacity = ((compDischargeMinusAmbientTemp - condenserPinchDT) / Math.Log(compDischargeMinusAmbientTemp / condenserPinchDT)) * rate;
                double capacity = this.comp.getValue(Params.Capacity) + this.comp.getValue(Params.Power) * 0.95;
                // Zero when fan capacity matches rejected heat. Positive means the fan has surplus
                // capacity.
                capacityRatio = (fanCapacity / capacity) - 1.0;
            }

            return new CalculatedResult(errCode, capacityRatio);
        }

        /// <summary>
        /// Returns a compressor for calculations. With unit performance data it is a Clone of comp,
        /// so calculations on it do not touch comp. Otherwise it is comp itself.
        /// </summary>
        public Compressor getComp()
        {
            if (hasUnitPerf)
            {
                Compressor lComp = (Compressor)this.comp.Clone();
                // The unit data replaces the clone's data only when it has at least one envelope.
                // Otherwise the clone keeps the compressor's data.
                if (u_data.envelopeList.Count > 0) lComp.data = u_data;
                return lComp;
            }
            return this.comp;
        }

        public ErrorCode calculateWithMinCond(OpConditions opConditions, double minCond)
        {
            // Unlike calculate, condensing-temperature input is forced for every unit type here.
            opConditions.useCondTemp = true;
            if (isHlr)
            {
                ErrorCode errC = comp.calculate(opConditions, ProductClass.Compressor);
                copyPerfFrom(comp);
                return errC;
            }
            else if (CUType == CuType.CO2)
            {
                if (IsNewCoolMediumTemp)
                {
                    opConditions.EviSetup = MusselEviSetupOptions.FlashTank;
                    // The CO2 paths ignore minCond and run without adjustment. calcCo2Unit still
                    // computes min/max capacities because excludeMinMaxCap is false.
                    return calcCo2MusselUnitDeltaTGC(new OpConditions(opConditions), false);
                }
                else if (IsBoosterCycleCompatible)
                {
                    return calcCo2Unit(new OpConditions(opConditions), false, false);
                }
                else
                {
                    return calcCo2Unit(new OpConditions(opConditions), false, false);
                }
            }
            else
            {
                double condTemp = opConditions.ambient + 5;
                if (condTemp < 30) condTemp = 30;
                // Only the non-CO2 path honours minCond, through useMin.
                return calcUnit(opConditions, condTemp, minCond, true, false);
            }
        }

        /// <summary>
        /// Calculate the unit for Transcritical Application based on the min and max cond temperatures
        /// Need 2 params excludeMinMaxCap and shouldAdjustToRequirement as both user input and method behaviour
        /// are contractdictive with the same flag
        /// </summary>
        /// <param name="originalConditions"></param>
        /// <param name="shouldAdjustToRequirement"></param>
        /// <param name="excludeMinMaxCap">Calculate without MinMaxCap</param>
        /// <returns></returns>
        private ErrorCode calcCo2Unit(OpConditions originalConditions, bool shouldAdjustToRequirement, bool excludeMinMaxCap)
        {
            // Stored required speed.... Will need to restore this speed for TF.
            double speed = originalConditions.SpeedHz;
            // The stored speed is restored into RequiredHzSpeed after the min/max probes, which
            // overwrite it.
            OpConditions oCond;
            oCond = GetCO2UnitOpConditions(originalConditions);
            ErrorCode errCode = ErrorCode.NoError;
            // The compressor takes the unit's current speed before any calculation.
            this.comp.RequiredHzSpeed = this.RequiredHzSpeed;
            if (originalConditions.matchRequirement && shouldAdjustToRequirement)
            {
                adjustToRequirement(originalConditions, ProductClass.CondUnit);
                // After adjustment the adjusted speed replaces the stored one, so it is the speed
                // restored at the end.
                speed = RequiredHzSpeed;
                oCond = GetCO2UnitOpConditions(originalConditions);
            }

            // Min Calc
            double minCoolingSpeed;
            double maxCoolingSpeed;
            // Runs on originalConditions. The search restores RequiredHzSpeed before returning but
            // changes the SpeedHz of the object it is given.
            calcUnitCo2AccurateMinMaxSpeed(originalConditions, out minCoolingSpeed, out maxCoolingSpeed);

            // Captured before the compressor calculation so the reported superheat and suction
            // temperature come from the built conditions.
            double minSuctionSuperheat = oCond.Superheat;
            double minSuctionTemp = oCond.Superheat + oCond.EvaporatingTemperature;
            errCode = comp.calculate(oCond, ProductClass.CondUnit, false);
            // In case of Backup operation the App envelope can be changed not considering gas return with high superheat
            // In this case the App check can be successful however with Hz speed above max compressor range
            if (hasUnitPerf && errCode > ErrorCode.FirstFatalError)
            {
                // Retry when unit data exists and the first result is past FirstFatalError: the
                // condensing input is raised to the envelope minimum for the evaporating
                // temperature.
                double evapTempMinEnvelope = 0;
                double evapTemMaxEnvelope = 0;
                comp.getVSenvelopeRange(oCond.EvaporatingTemperature, out evapTempMinEnvelope, out evapTemMaxEnvelope);
                if (comp.isTL())
                {
                    // For compressors where isTL is true the envelope value is compared with the
                    // condensing pressure, and the cycle is recomputed from pressure with the
                    // user's useCondTemp choice restored afterwards.
                    if (oCond.CondensingPressure < evapTempMinEnvelope)
                    {
                        bool cond_user_input = oCond.useCondTemp;
                        oCond.CondensingPressure = evapTempMinEnvelope;
                        oCond.useCondTemp = false;
                        oCond.useCO2UnitPressure = true;
                        oCond.calculateCycle(this.refrigerant);
                        oCond.useCondTemp = cond_user_input;
                    }
                }
                else
                {
                    if (oCond.CondensingTemperature < evapTempMinEnvelope)
                    {
                        // Raises the condensing input in whichever form the conditions use,
                        // temperature or pressure.
                        if (oCond.useCondTemp)
                            oCond.CondensingTemperature = evapTempMinEnvelope;
                        else
                            oCond.CondensingPressure = comp.refrigerant.p1_p_D(evapTempMinEnvelope);
                        oCond.calculateCycle(this.refrigerant);
                    }
                }
                // The retried result replaces the first one.
                errCode = comp.calculate(oCond, ProductClass.CondUnit, false);
            }
            // Clears the flag on the caller's object.
            originalConditions.useCO2UnitPressure = false;
            // Copied before the error check, so a fatal result still leaves the compressor's
            // values in performanceValues.
            copyPerfFrom(comp);

            if (errCode < ErrorCode.FirstFatalError)
            {
                // NeedsFan is not an error for a unit, which has its own fan.
                if (errCode == ErrorCode.NeedsFan) { errCode = ErrorCode.NoError; }
                // When the caller did not set useAll, capacity is rescaled by the ratio of
                // enthalpy gains at the actual suction gas return temperature and at evaporating
                // temperature plus useful superheat. Only ratios above 1 reduce capacity, e.g. 10
                // / 1.05 gives 9.52.
                if (!originalConditions.useAll)
                {
                    double fa;
                    double cond_p = refrigerant.p1_p_D(oCond.satDis);
                    // Non-gliding refrigerants use the saturated discharge temperature directly.
                    // Gliding ones use p1_t_B at the same pressure.
                    if (refrigerant.glide == 'N')
                        fa = oCond.satDis;
                    else
                        fa = refrigerant.p1_t_B(cond_p);
                    double tdd = oCond.EvaporatingTemperature;
                    double ps = refrigerant.p1_p_D(oCond.satSuc);
                    double hdd = refrigerant.p1_h_L(fa, cond_p);
                    double h1d = refrigerant.p1_h_V(tdd + oCond.UsefulSuperheat, ps);
                    double divider = (refrigerant.p1_h_V(oCond.SuctionGasReturnTemperature, ps) - hdd) / (h1d - hdd);
                    if (divider > 1.0) performanceValues.setValue(performanceValues.getValue(Params.Capacity) / divider, Params.Capacity);
                }
                double power;
                double speedSrx;
                if (this.Fan.IsControlled == true)
                {
                    // Compressor scaling factor. Current Speed/Max Speed.
                    double _multi_mc_scaling_factor = comp.RequiredHzSpeed / comp.getVSpeed();

                    // Example: RequiredHzSpeed 35 over a variable speed of 70 gives a fan scaling
                    // factor of 0.5.
                    power = ((ControlledFan)this.Fan).Power(oCond.ambient, _multi_mc_scaling_factor, 1);
                    speedSrx = ((ControlledFan)this.Fan).Speed(oCond.ambient, _multi_mc_scaling_factor);
                }
                else
                {
                    // An uncontrolled fan has a fixed power and reports speed 0.
                    power = this.Fan.Power();
                    speedSrx = 0;
                }

                // Fan power is converted from W to kW before it is added.
                double totalpower = performanceValues.getValue(Params.Power) + (power) / 1000;
                performanceValues.setValue(totalpower, Params.Power);
                performanceValues.setValue(speedSrx, Params.FanSpeed);
                if (totalpower < -0.0001 || totalpower > EPSILON)
                {
                    performanceValues.setValue(performanceValues.getValue(Params.Capacity)
                                        / totalpower, Params.COP);
                }
                else
                {
                    performanceValues.setValue(-1, Params.COP);
                }
                // Only the liquid fraction at liquid receiver pressure counts as mass flow.
                double vapourQualityForCO2 = getVapourQualityForCO2(oCond, this.Co2Data.LiqReceiverPressure);
                performanceValues.setValue((1 - vapourQualityForCO2) * performanceValues.getValue(Params.MassFlow), Params.MassFlow);
                if (oCond.pressDis < this.refrigerant.critPress)
                {
                    performanceValues.setValue(oCond.CondensingTemperature, Params.CondTemp);
                }
                performanceValues.setValue(oCond.CoolGasTemperature, Params.CoolGasTemp);
                performanceValues.setValue(oCond.pressDis, Params.DischAbsPressure);
                performanceValues.setValue(oCond.Subcooling, Params.Subcooling);
                performanceValues.setValue(minSuctionSuperheat, Params.CompressorSuperheat);
                performanceValues.setValue(minSuctionTemp, Params.CompressorSuctionTemp);
                performanceValues.errorCode = errCode;
            }

            // Both capacities start at 0, so a failed probe reports 0 rather than a stale value.
            if (!excludeMinMaxCap)
            {
                performanceValues.setValue(0, Params.MinCoolingCapacity);
                performanceValues.setValue(0, Params.MaxCoolingCapacity);

                // Min Calc
                this.RequiredHzSpeed = minCoolingSpeed;
                // These probes change SpeedHz on originalConditions, which callers in this file
                // pass as a copy.
                originalConditions.SpeedHz = minCoolingSpeed;
                oCond = GetCO2UnitOpConditions(originalConditions);
                this.comp.RequiredHzSpeed = minCoolingSpeed;
                // The probes read capacity straight from comp without copyPerfFrom, so the main
                // operating point stays in performanceValues.
                if (comp.calculate(oCond, ProductClass.CondUnit, false) < ErrorCode.FirstFatalError)
                {
                    performanceValues.setValue(comp.getValue(Params.Capacity), Params.MinCoolingCapacity);
                }

                // Max Calc
                this.RequiredHzSpeed = maxCoolingSpeed;
                originalConditions.SpeedHz = maxCoolingSpeed;
                oCond = GetCO2UnitOpConditions(originalConditions);
                this.comp.RequiredHzSpeed = maxCoolingSpeed;
                if (comp.calculate(oCond, ProductClass.CondUnit, false) < ErrorCode.FirstFatalError)
                {
                    performanceValues.setValue(comp.getValue(Params.Capacity), Params.MaxCoolingCapacity);
                }
                performanceValues.setValue(minCoolingSpeed, Params.MinSpeedRange);
                performanceValues.setValue(maxCoolingSpeed, Params.MaxSpeedRange);

                // Only the unit's speed is restored. comp.RequiredHzSpeed stays at the maximum
                // probe speed.
                RequiredHzSpeed = speed;
            }
            return errCode;
        }

        /// <summary>
        /// Fixed-point iteration: guess a condensing temperature, run the compressor, derive the
        /// condensing temperature the fan can sustain from heat rejection and rate, and average the
        /// two until they agree within 0.005.
        /// </summary>
        private ErrorCode calcUnit(OpConditions opConditions, double condTemp, double minCond, bool useMin, bool shouldAdjustToRequirement)
        {
            if (!this.refrigerant.DataAvailable)
                return ErrorCode.NoData;

            // dealing with original conditions
            var conditions = new OpConditions(opConditions);
            // The working copy forces useAll, zero subcooling and ratio 1. The caller's useAll
            // still decides the capacity correction further down.
            conditions.useAll = true;
            conditions.Subcooling = 0;
            conditions.ratio = 1;
            conditions.clearSystemView();

            // 0
            ErrorCode errCode = ErrorCode.NoError;

            // App check
            // Compressor appcheck
            if (this.u_data != null)
            {
                double suction;
                double superh;
                // Same derivation as in calculate, but a fatal check is returned here without the
                // LowCond to LowAmbient mapping.
                if (conditions.useSGR)
                {
                    suction = conditions.SuctionGasReturnTemperature;
                    superh = suction - conditions.EvaporatingTemperature;
                }
                else
                {
                    superh = conditions.Superheat;
                    suction = conditions.EvaporatingTemperature + superh;
                }
                // Compressor appcheck
                ErrorCode appCheck = ErrorCode.NoError;
                // check that the evap/cond working point is within the application envelope +- 2 K/0.10 bar
                if (!appcheck(conditions.EvaporatingTemperature, conditions.ambient, 0, suction, superh, this.RequiredHzSpeed, u_data, out appCheck, true) && appCheck >= ErrorCode.FirstFatalError)
                    return appCheck;
            }

            // 1
            bool weAreDone = true;
            // Holds the current guess. It is what is finally reported as CondTemp.
            double condTempAdj = condTemp;
            int iterations = 0;
            // Gliding handling applies only when the conditions use the mid-point protocol and the
            // refrigerant glide is not 'N'.
            bool isCondTempPressureReferenced = (conditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint);
            bool gliding = isCondTempPressureReferenced && (refrigerant.glide.ToString() != "N");
            // Fetch compressor
            Compressor comp = getComp();
            // The local comp (from getComp) hides the property in the rest of this method.
            if (comp.isVariableSpeed()) { comp.RequiredHzSpeed = RequiredHzSpeed; }
            // 2
            do
            {
                iterations++;
                // The loop repeats only when a branch below sets this to false.
                weAreDone = true;
                try
                {
                    // A near-zero rating would divide by almost zero below, so the unit is
                    // rejected without running the compressor.
                    if (Math.Abs(rate) < 0.001)
                    {
                        errCode = ErrorCode.LowCondRating;
                    }
                    else
                    {
                        conditions.CondensingTemperature = condTempAdj;
                        conditions.satDis = condTempAdj;

                        // Gliding EVI units get the discharge pressure from the mid-point
                        // temperature as well.
                        if (isEVI() && gliding)
                        {
                            double pressDis;
                            refrigerant.getPressFromMid(condTempAdj, out pressDis);
                            conditions.CondensingPressure = pressDis;
                        }
                        errCode = comp.calculate(conditions, ProductClass.CondUnit, shouldAdjustToRequirement);
                    }
                }
                catch (Exception)
                {
                    // Any exception counts as NoApplication for this pass.
                    errCode = ErrorCode.NoApplication;
                }
                if (errCode < ErrorCode.FirstFatalError)
                {
                    // Example: ambient 25, heat rejection 12 and rate 0.8 give 40.
                    double cond = conditions.ambient + (comp.getValue(Params.HeatRejection) / rate);
                    // A unit rated at mid-point on non-gliding conditions converts the result to a
                    // dew temperature, and a unit rated at dew on gliding conditions converts it
                    // to a mid-point. Otherwise cond is used as computed.
                    if (this.RatingPoint == TemperatureRef.MidPoint && !gliding)
                    {
                        double press;
                        refrigerant.getPressFromMid(cond, out press);
                        cond = refrigerant.p1_t_D(press);
                    }
                    if (this.RatingPoint == TemperatureRef.DewPoint & gliding)
                    {
                        double press;
                        press = refrigerant.p1_p_D(cond);
                        refrigerant.getMidFromPress(press, out cond);
                    }
                    // Example: guess 30 and result 40 give a next guess of 35, which damps
                    // oscillation.
                    if (Math.Abs(condTempAdj - cond) > 0.005)
                    {
                        if (iterations > 20)
                        {
                            // After 20 passes the loop ends with HighIterations and the
                            // unconverged guess.
                            errCode = ErrorCode.HighIterations;
                        }
                        else
                        {
                            condTempAdj = (condTempAdj + cond) / 2.0;
                            weAreDone = false;
                        }
                    }
                }
                else
                {
                    // A fatal result on the first two passes raises a guess below 40 by 5, e.g.
                    // 30, then 35, then 40. Later failures end the loop.
                    if (condTempAdj < 40 && iterations < 3)
                    {
                        condTempAdj += 5;
                        weAreDone = false;
                    }
                }
            } while (!weAreDone);

            // With useMin, a converged temperature below minCond is replaced by minCond and the
            // compressor is recalculated there.
            if (useMin && condTempAdj < minCond)
            {
                condTempAdj = minCond;
                conditions.CondensingTemperature = condTempAdj;
                conditions.satDis = condTempAdj;
                errCode = comp.calculate(conditions, ProductClass.CondUnit);
            }

            // The converged temperature is checked against the configured maximum pressure,
            // expressed as a temperature.
            if (errCode < ErrorCode.FirstFatalError && absoluteMaxPressure > 0 && MaxPressureAsTemp < condTempAdj)
            {
                errCode = ErrorCode.HighCond;
            }
            // Copied even on a fatal result, so performanceValues always holds the compressor's
            // last output.
            copyPerfFrom(comp);
            if (errCode < ErrorCode.FirstFatalError)
            {
                if (errCode == ErrorCode.NeedsFan) { errCode = ErrorCode.NoError; }
                // Same enthalpy-ratio capacity correction as in calcCo2Unit, driven by the
                // caller's conditions.
                if (!opConditions.useAll)
                {
                    double fa;
                    double cond_p = refrigerant.p1_p_D(conditions.satDis);
                    if (refrigerant.glide == 'N')
                        fa = conditions.satDis;
                    else
                        fa = refrigerant.p1_t_B(cond_p);
                    double tdd = conditions.EvaporatingTemperature;
                    double ps = refrigerant.p1_p_D(conditions.satSuc);
                    double hdd = refrigerant.p1_h_L(fa, cond_p);
                    double h1d = refrigerant.p1_h_V(tdd + opConditions.UsefulSuperheat, ps);
                    double divider = (refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, ps) - hdd) / (h1d - hdd);
                    if (divider > 1.0) performanceValues.setValue(performanceValues.getValue(Params.Capacity) / divider, Params.Capacity);
                }
                double power;
                double controllerSpeed;
                if (this.Fan.IsControlled == true)
                {
                    // Fan curves are scaled by required speed over the compressor's variable
                    // speed, e.g. 35 / 70 gives 0.5.
                    double speed_norm = comp.RequiredHzSpeed / comp.getVSpeed();
                    power = ((ControlledFan)this.Fan).Power(opConditions.ambient, speed_norm, 1);
                    controllerSpeed = ((ControlledFan)this.Fan).Speed(opConditions.ambient, speed_norm);
                }
                else
                {
                    power = this.Fan.Power();
                    controllerSpeed = 0;
                }
                double totalpower = performanceValues.getValue(Params.Power) + (power) / 1000;
                performanceValues.setValue(totalpower, Params.Power);
                performanceValues.setValue(controllerSpeed, Params.FanSpeed);
                if (totalpower < -0.0001 || totalpower > EPSILON)
                {
                    performanceValues.setValue(performanceValues.getValue(Params.Capacity)
                                        / totalpower, Params.COP);
                }
                else
                {
                    performanceValues.setValue(-1, Params.COP);
                }
                // Reports the guess the loop stopped on, not the cond value from the last pass.
                performanceValues.setValue(condTempAdj, Params.CondTemp);
                performanceValues.setValue(conditions.Subcooling, Params.Subcooling);
                performanceValues.errorCode = errCode;

                // system view calcs if system charge is selected
                if (this.SystemCharge != null && opConditions.IsSystemChargeInputFilled())
                {
                    // System charge uses the caller's conditions with the converged condensing
                    // temperature, and the cycle is recalculated first.
                    var sysViewOpConditions = new OpConditions(opConditions);
                    sysViewOpConditions.CondensingTemperature = condTempAdj;
                    sysViewOpConditions.calculateCycle(refrigerant);
                    this.SystemCharge.calculate(sysViewOpConditions, refrigerant);
                    this.performanceValues.setValue(this.SystemCharge.GetZXUnitMaximalCharge(), Params.ZXUnitMaxCharge);
                    this.performanceValues.setValue(this.SystemCharge.GetZXUnitMinimalCharge(), Params.ZXUnitMinCharge);
                    this.performanceValues.setValue(this.SystemCharge.GetLiquidLineCharge(), Params.LiquidLineCharge);
                    this.performanceValues.setValue(this.SystemCharge.GetSuctionLineCharge(), Params.SuctionLineCharge);
                    this.performanceValues.setValue(this.SystemCharge.GetEvaporatorCharge(), Params.EvaporatorCharge);
                    this.performanceValues.setValue(this.SystemCharge.GetTotalSystemMaximalCharge(), Params.TotalSystemChargeMax);
                    this.performanceValues.setValue(this.SystemCharge.GetTotalSystemMinimalCharge(), Params.TotalSystemChargeMin);
                }
            }
            return errCode;
        }

        /// <summary>
        /// Transform speed from Hz to Rpm and from rpm to Hz
        /// </summary>
        /// <param name="speedHz">current speed in Hz </param> 
        /// <returns></returns>
        private double resolveSpeedHzConversion(double speedHz)
        {
            // Two rpm values are compared: one from the Hz rounded to two decimals, one from the
            // exact Hz, both rounded to whole rpm.
            double hzToRpm = UnitConversions.ConvertHzToRpm(Math.Round(speedHz, 2), comp.powerSupply.frequency, comp.NominalSpeed).ToRoundedDouble(0);
            double newRpm = UnitConversions.ConvertHzToRpm(speedHz, comp.powerSupply.frequency, comp.NominalSpeed).ToRoundedDouble(0);

            // If rounding the Hz lowered the rpm, the exact rpm is converted back to Hz.
            if (hzToRpm < newRpm)
            {
                speedHz = UnitConversions.ConvertRpmToHz(newRpm, comp.powerSupply.frequency, comp.NominalSpeed);
            }
            else if (hzToRpm == newRpm && Math.Round(UnitConversions.ConvertRpmToHz(hzToRpm, comp.powerSupply.frequency, comp.NominalSpeed), 2) < Math.Round(speedHz, 2))
            {
                // When the rpm values match but that rpm maps back below the requested Hz, the
                // next whole rpm is used, so the result is not below the input at two decimals.
                speedHz = UnitConversions.ConvertRpmToHz(hzToRpm + 1, comp.powerSupply.frequency, comp.NominalSpeed);
            }
            return speedHz;
        }

        /// <summary>
        /// Find out the Min and Max Speed at Current Operating Condition (Tevap/Tcond) to apply an error to Select calculation
        /// </summary>
        /// <param name="originalCond">Operationg Condition for Min/Max calc</param>
        /// <param name="minSpeed">Min Speed (Hz/Rpm?)</param>
        /// <param name="maxSpeed">Max Speed (Hz/Rpm?)</param>
        private void calcUnitCo2AccurateMinMaxSpeed(OpConditions originalCond, out double minSpeed, out double maxSpeed)
        {
            // Stored speed
            double storedRequiredSpeed = RequiredHzSpeed;
            // Booster units test the conditions as given. Other units rebuild gas-cooler
            // conditions for each tested speed.
            bool isBcc = IsBoosterCycleCompatible;
            bool isNcmt = IsNewCoolMediumTemp;
            double co2CompLoad = 0;

            if (isNcmt)
            {
                // Load matters only for the delta-T gas cooler model. Other units pass 0.
                co2CompLoad = calcLoad(originalCond);

                // Scaling Factor Update for Compressor FixSpeed Running
                if (originalCond.IsFixSpeedRunning && this.comp is TandemCompressor)
                {
                    // In fix-speed tandem mode the flag is set on the compressor before the load
                    // is read, so the displacement reflects that state.
                    TandemCompressor mComp = (TandemCompressor)this.comp;
                    mComp.IsFixSpeedRunning = true;
                    co2CompLoad = mComp.displacement() / mComp.MaxDisplacement;
                }
            }

            OpConditions oCond = isBcc ? originalCond : GetCO2UnitOpConditions(originalCond, co2CompLoad);
            double opCond_condensingTemp = oCond.CondensingTemperature;
            double opCond_evaporatingTemp = oCond.EvaporatingTemperature;
            double opCond_condensingPressure = oCond.CondensingPressure;
            double opCond_superheat = oCond.Superheat;
            double opCond_suction_tmp = oCond.SuctionGasReturnTemperature;


            // The compressor's envelope supplies the starting range, which is then refined at the
            // current conditions.
            this.getSpeedRange(opCond_evaporatingTemp,
                                    opCond_condensingTemp,
                                    opCond_condensingPressure,
                                    opCond_suction_tmp,
                                    opCond_superheat,
                                    out minSpeed,
                                    out maxSpeed);

            // Overwrite speed is getSpeedRange found a valid solution
            if (minSpeed > 0 && maxSpeed > 0)
            {
                // Ensures min and max speeds are in the same unit as selected by the user (e.g. Hz or Rpm)
                minSpeed = comp.IsSynchronous() ? UnitConversions.ConvertRpmToHz(minSpeed, comp.powerSupply.frequency, comp.NominalSpeed) : minSpeed;
                // Refinement runs only when both speeds are positive. Otherwise the compressor's
                // range is returned untouched.
                maxSpeed = comp.IsSynchronous() ? UnitConversions.ConvertRpmToHz(maxSpeed, comp.powerSupply.frequency, comp.NominalSpeed) : maxSpeed;
                // The unit and compressor speeds are set together at each tested speed because
                // condition building and the compressor calculation read different ones.
                RequiredHzSpeed = minSpeed;
                comp.RequiredHzSpeed = minSpeed;
                co2CompLoad = isNcmt ? calcLoad(originalCond) : 0;

                // The minimum speed is first tested with a full compressor calculation. The steps
                // below use appcheck only.
                ErrorCode minSpeedErrCode = comp.calculate(isBcc ? originalCond : GetCO2UnitOpConditions(originalCond, minSpeed, co2CompLoad), ProductClass.CondUnit, false);

                // Min Search
                if (minSpeedErrCode < ErrorCode.FirstFatalError)
                {
                    // Decrease Target Speed (0.01Hz, but 0.1 Hz can be used in some conditions to go faster)
                    double currMinSpeed = minSpeed;
                    // Steps down 0.01 until appcheck reports a fatal code. Each failed check
                    // records the step above as the minimum. Example: 30.00 and 29.99 pass, 29.98
                    // fails, so the minimum is 29.99.
                    while (minSpeedErrCode < ErrorCode.FirstFatalError)
                    {
                        currMinSpeed -= 0.01;
                        RequiredHzSpeed = currMinSpeed;
                        comp.RequiredHzSpeed = currMinSpeed;
                        co2CompLoad = isNcmt ? calcLoad(originalCond) : 0;
                        OpConditions oCond2 = isBcc ? originalCond : GetCO2UnitOpConditions(originalCond, currMinSpeed, co2CompLoad);
                        double opCondAppLimit_condensingTemp = oCond2.CondensingTemperature;
                        double opCondAppLimit_evaporatingTemp = oCond2.EvaporatingTemperature;
                        double opCondAppLimit_condensingPressure = oCond2.CondensingPressure;
                        double opCondAppLimit_superheat = oCond2.Superheat;
                        double opCondAppLimit_suction_tmp = oCond2.SuctionGasReturnTemperature;

                        if (!appcheck(opCondAppLimit_evaporatingTemp, opCondAppLimit_condensingTemp, opCondAppLimit_condensingPressure, opCondAppLimit_suction_tmp, opCondAppLimit_superheat, currMinSpeed, comp.data, out minSpeedErrCode, true))
                            minSpeed = currMinSpeed + 0.01;
                    }
                    // Make sure the returned speed is synchro speed
                    minSpeed = comp.IsSynchronous() ? resolveSpeedHzConversion(minSpeed) : minSpeed;
                    // Cleared after the downward search; minSpeedErrCode is not read again after
                    // this branch.
                    minSpeedErrCode = ErrorCode.NoError;
                }
                // Increase Target Speed (0.01Hz, but 0.1 Hz can be used in some conditions to go faster)
                else
                {
                    double currMinSpeed = minSpeed;
                    // Steps up from an invalid minimum until a check passes. Reaching maxSpeed
                    // sets the minimum to 0 to mark an empty range.
                    while (minSpeedErrCode >= ErrorCode.FirstFatalError)
                    {
                        currMinSpeed += 0.01;

                        // If increased min speed has reached the max speed, then the speed range is zero or somehow invalid
                        if (currMinSpeed >= maxSpeed)
                        {
                            minSpeed = 0;
                            break;
                        }
                        RequiredHzSpeed = currMinSpeed;
                        comp.RequiredHzSpeed = currMinSpeed;
                        co2CompLoad = isNcmt ? calcLoad(originalCond) : 0;
                        try
                        {
                            OpConditions oCond2 = isBcc ? originalCond : GetCO2UnitOpConditions(originalCond, currMinSpeed, co2CompLoad);
                            double opCondAppLimit_condensingTemp = oCond2.CondensingTemperature;
                            double opCondAppLimit_evaporatingTemp = oCond2.EvaporatingTemperature;
                            double opCondAppLimit_condensingPressure = oCond2.CondensingPressure;
                            double opCondAppLimit_superheat = oCond2.Superheat;
                            double opCondAppLimit_suction_tmp = oCond2.SuctionGasReturnTemperature;

                            if (appcheck(opCondAppLimit_evaporatingTemp, opCondAppLimit_condensingTemp, opCondAppLimit_condensingPressure, opCondAppLimit_suction_tmp, opCondAppLimit_superheat, currMinSpeed, comp.data, out minSpeedErrCode, true))
                                minSpeed = currMinSpeed;
                        }
                        catch (Exception)
                        {
                            // An exception while building or checking counts as HighSuperheat for
                            // that step.
                            minSpeedErrCode = ErrorCode.HighSuperheat;
                        }
                    }
                }

                // The maximum is searched the same way: tested first with a full compressor
                // calculation, then stepped with appcheck.
                RequiredHzSpeed = maxSpeed;
                comp.RequiredHzSpeed = maxSpeed;
                co2CompLoad = isNcmt ? calcLoad(originalCond) : 0;
                ErrorCode maxSpeedErrCode = comp.calculate(isBcc ? originalCond : GetCO2UnitOpConditions(originalCond, maxSpeed, co2CompLoad), ProductClass.CondUnit, false);

                // Max Search
                if (maxSpeedErrCode < ErrorCode.FirstFatalError)
                {
                    // Increase Target Speed (0.01Hz, but 0.1 Hz can be used in some conditions to go faster)
                    double currMaxSpeed = maxSpeed;
                    // Steps up 0.01 while the checks stay non-fatal. A failed check records the
                    // previous step, rounded to two decimals. Example: 80.00 and 80.01 pass, 80.02
                    // fails, so the maximum is 80.01.
                    while (maxSpeedErrCode < ErrorCode.FirstFatalError)
                    {
                        currMaxSpeed += 0.01;
                        RequiredHzSpeed = currMaxSpeed;
                        comp.RequiredHzSpeed = currMaxSpeed;

                        if (isNcmt)
                        {
                            co2CompLoad = calcLoad(originalCond);
                            // In this loop only, the load is clamped to the range 0.5 to 1.0, e.g.
                            // 0.3 becomes 0.5 and 1.2 becomes 1.0.
                            if (co2CompLoad < 0.50)
                            {
                                // co2CompLoad is assigned to a fixed value as per requirement in ASERCOM-799
                                co2CompLoad = 0.50;
                            }
                            else if (co2CompLoad > 1.0)
                            {
                                co2CompLoad = 1.0;
                            }
                        }
                        else
                        {
                            co2CompLoad = 0;
                        }

                        try
                        {
                            OpConditions oCond2 = isBcc ? originalCond : GetCO2UnitOpConditions(originalCond, currMaxSpeed, co2CompLoad);
                            double opCondAppLimit_condensingTemp = oCond2.CondensingTemperature;
                            double opCondAppLimit_evaporatingTemp = oCond2.EvaporatingTemperature;
                            double opCondAppLimit_condensingPressure = oCond2.CondensingPressure;
                            double opCondAppLimit_superheat = oCond2.Superheat;
                            double opCondAppLimit_suction_tmp = oCond2.SuctionGasReturnTemperature;

                            if (!appcheck(opCondAppLimit_evaporatingTemp, opCondAppLimit_condensingTemp, opCondAppLimit_condensingPressure, opCondAppLimit_suction_tmp, opCondAppLimit_superheat, currMaxSpeed, comp.data, out maxSpeedErrCode, true))
                                maxSpeed = Math.Round(currMaxSpeed - 0.01, 2);
                        }
                        catch (Exception)
                        {
                            maxSpeedErrCode = ErrorCode.HighSuperheat;
                        }
                    }
                }
                // Decrease Target Speed (0.01Hz, but 0.1 Hz can be used in some conditions to go faster)
                else
                {
                    double currMaxSpeed = maxSpeed;
                    // Steps down from an invalid maximum until a check passes. Reaching minSpeed
                    // sets the maximum to 0.
                    while (maxSpeedErrCode >= ErrorCode.FirstFatalError)
                    {
                        currMaxSpeed -= 0.01;

                        // If decreased max speed has reached the min speed, then the speed range is zero or somehow invalid
                        if (currMaxSpeed <= minSpeed)
                        {
                            maxSpeed = 0;
                            break;
                        }
                        RequiredHzSpeed = currMaxSpeed;
                        comp.RequiredHzSpeed = currMaxSpeed;
                        co2CompLoad = isNcmt ? calcLoad(originalCond) : 0;
                        OpConditions oCond2 = isBcc ? originalCond : GetCO2UnitOpConditions(originalCond, currMaxSpeed, co2CompLoad);
                        double opCondAppLimit_condensingTemp = oCond2.CondensingTemperature;
                        double opCondAppLimit_evaporatingTemp = oCond2.EvaporatingTemperature;
                        double opCondAppLimit_condensingPressure = oCond2.CondensingPressure;
                        double opCondAppLimit_superheat = oCond2.Superheat;
                        double opCondAppLimit_suction_tmp = oCond2.SuctionGasReturnTemperature;

                        if (appcheck(opCondAppLimit_evaporatingTemp, opCondAppLimit_condensingTemp, opCondAppLimit_condensingPressure, opCondAppLimit_suction_tmp, opCondAppLimit_superheat, currMaxSpeed, comp.data, out maxSpeedErrCode, true))
                            maxSpeed = currMaxSpeed;
                    }
                }
            }

            // Both speeds are put back to the value from before the search. originalCond.SpeedHz
            // keeps the last tested speed.
            RequiredHzSpeed = storedRequiredSpeed;
            comp.RequiredHzSpeed = storedRequiredSpeed;
        }

        private double getRatingForControlledFan(double compDischargeMassflow, double compDischargeTemp, OpConditions opConditions, double fanAO)
        {            
            // Rates the gas cooler from the discharge flow: an isobaric average temperature
            // between discharge and gas cooler outlet gives a Reynolds number, which is combined
            // with the fan analog output.
            double cpress = opConditions.CondensingPressure;
            double tsuc = opConditions.CoolGasTemperature;
            double tdis = compDischargeTemp;
            double mfr = compDischargeMassflow;

            double avgTemp = refrigerant.getTemperatureThermodynamicIsobaric(cpress, tdis, tsuc);
            double reNumber = refrigerant.getReynoldsNumber(mfr, cpress, avgTemp);
            // rating = coefficient * Re^exponent * fanAO^exponent / 1000, all three constants
            // taken from Co2Data.
            double resultingRating = (Co2Data.AUEquReynoldsCoefficient * Math.Pow(reNumber, Co2Data.AUEquReynoldsExponent)) * (Math.Pow(fanAO, Co2Data.AUEqufanAOExponent) / 1000);

            return resultingRating;
        }
        /// <summary>
        /// Calculate SEPR and CEPR at all available ambient temperatures for this combination of compressor, fan, refrigerant and for medium and low temperature ranges if possible
        /// </summary>
        public void CalcSepr()
        {
            // Each SEPR calculation exists only if SetupSepr built it, so a unit may run none, one
            // or both.
            if (SeprLt != null)
            {
                SeprLt.CalcSEPR();
            }
            if (SeprMt != null)
            {
                SeprMt.CalcSEPR();
            }
        }

        public override bool isCert() { return asercomCert == 1; }
        /// <summary>
        /// True when the compressor data's subtype has the DIGITAL flag.
        /// </summary>
        public override bool isDigital()
        { return ((this.comp.data.comp_sub_typ).HasFlag(CompressorSubType.DIGITAL)); }

        public override bool hasCapControl() { return this.comp.hasCapControl(); }

        public bool IsSEPRWithSteps()
        {
            // Returns false in every case.
            return false;
        }
        public override bool isVariableSpeed() { return comp.isVariableSpeed(); }
        public override CapControlMethod capacityControl() { return comp.capacityControl(); }
        public override double getVSpeed() { return comp.getVSpeed(); }

        /// <summary>
        /// Writes the speed into the caller's object before building a copy, so the caller sees
        /// SpeedHz changed.
        /// </summary>
        public OpConditions GetCO2UnitOpConditions(OpConditions opConditions, double speedHz, double load)
        {
            opConditions.SpeedHz = speedHz;
            return GetCO2UnitOpConditions(opConditions, load);
        }

        /// <summary>
        /// Builds a separate set of gas-cooler conditions for a CO2 unit from the caller's: outlet
        /// temperature, discharge pressure, subcooling, superheat and input flags. The caller's
        /// object is only read, apart from the overload above.
        /// </summary>
        public OpConditions GetCO2UnitOpConditions(OpConditions opConditions, double load = 0.0)
        {
            OpConditions lOpConditions = new OpConditions(opConditions);
            lOpConditions.useAll = true;
            // Liquid input is turned off and all inputs are used on the copy.
            lOpConditions.useLiq = false;

            // Ratio to give calcs general coherence
            lOpConditions.ratio = 1;
            double condensingPressure;

            // The delta-T gas cooler model interpolates the outlet temperature from ambient and
            // load. Other CO2 units take it from Co2Data and the unit's RequiredHzSpeed.
            if (IsNewCoolMediumTemp)
            {
                // For info, Interpolation of table data
                // https://www.linuxtut.com/en/3125081be49c993e8999/

                double[] ambTempTable = new double[8] 
                { -15, // [0] 
                  -10, // [1]
                  -5,  // [2]
                  5,   // [3]
                  15,  // [4]
                  25,  // [5]
                  32,  // [6]
                  47.5 // [7]
                };
                
                // Load axis of the table, matching its columns.
                double[] loadTable = new double[4] 
                { 0.05, // [0]
                  0.37, // [1]
                  0.70, // [2]
                  1.00  // [3]
                };
                
                // Rows follow ambTempTable and columns follow loadTable; each cell is added to the
                // ambient.
                double[][] deltaTGCData = new double[8][]
                {
                    new double[4] {25, 27, 31, 27 },   // [0]    { 5% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                    new double[4] {14, 16, 20, 22 },   // [1]    { 5% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                    new double[4] { 9, 11, 15, 17 },   // [2]    { 5% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                    new double[4] { 0,  2.89924,  7.872743,  8.346167 },   // [3]    { 0% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                    new double[4] { 0,  2.345329, 6.111878,  8.430136 },   // [4]    { 0% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                    new double[4] { 0,  1.389279, 3.527982,  5.414872 },   // [5]    { 0% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                    new double[4] { 0,  0.539714, 1.323651,  2.975364 },   // [6]    { 0% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                    new double[4] { 0,  0.5     , 1.1,       2.3 },        // [7]    { 0% Load }, { 37% Load }, { 70% Load}, { 100% Load}
                };

                // Calculate gas cooler exit temperature based on fan VFD forecasted speed output and expected deltaT b/w GC and Amb
                try
                {
                    // Example at table points: ambient 25 and load 1.00 give 25 + 5.414872 =
                    // 30.41; ambient -15 and load 0.05 give -15 + 25 = 10. Results below 5 are
                    // raised to 5. Any exception from the interpolation is rethrown to the caller.
                    lOpConditions.CoolGasTemperature = opConditions.ambient + ToolBox.interpolateXY(load, opConditions.ambient, ambTempTable, loadTable, deltaTGCData);
                    if (lOpConditions.CoolGasTemperature < 5)
                    {
                        // Lowest Temp for Cooler Exit = 5degC
                        lOpConditions.CoolGasTemperature = 5;
                    }
                }
                catch (Exception) { throw; }

                // Calculate the discharge pressure based on the TGC limits for this unit
                condensingPressure = lOpConditions.DischAbsPressureForCo2Unit(
                        Co2Data.MinTranscriticalGasCoolerPressure,
                        Co2Data.MaxGasCoolerPressure,
                        comp.GetEnvelopeMinCond(opConditions.EvaporatingTemperature),
                        Co2Data.GasCoolerSubcooling,
                        this.refrigerant,
                        ((ControlledFan)this.Fan).ControllerSettings.SwitchPointTemperature,
                        (double temp) => { return Co2Data.P2EquFirstDegreeTermCoeff * temp + Co2Data.P2EquConstantTerm; }
                        );
            }
            else
            {
                // Calculate gas cooler exit temperature based on fan VFD forecasted speed output and expected deltaT b/w GC and Amb
                lOpConditions.CoolGasTemperature = opConditions.GetDeltaTForCo2Unit(Co2Data, RequiredHzSpeed);

                // Calculate the discharge pressure based on the TGC limits for this unit
                condensingPressure = lOpConditions.DischAbsPressureForCo2Unit(
                    Co2Data.MinTranscriticalGasCoolerPressure,
                    Co2Data.MaxGasCoolerPressure,
                    comp.GetEnvelopeMinCond(opConditions.EvaporatingTemperature),
                    Co2Data.GasCoolerSubcooling,
                    this.refrigerant,
                    Co2Data.SwitchPointTemperature,
                    (double temp) => { return Co2Data.P2EquThirdDegreeTermCoeff * Math.Pow(temp, 3) + Co2Data.P2EquSecondDegreeTermCoeff * Math.Pow(temp, 2) - Co2Data.P2EquFirstDegreeTermCoeff * temp + Co2Data.P2EquConstantTerm; }
                    );
            }

            // Transcritical when the discharge pressure reaches the refrigerant's critical
            // pressure.
            bool isTranscritical = condensingPressure >= refrigerant.critPress;

            // Cooling Mode - Transcritical
            if (isTranscritical)
            {
                // Subcooling is zero because this is CO2 at Transcritical point
                lOpConditions.Subcooling = 0;
            }
            else
            {
                // Gas cooler subcooling for subcritical cooling mode
                lOpConditions.Subcooling = Co2Data.GasCoolerSubcooling;
            }

            lOpConditions.CondensingPressure = condensingPressure;
            lOpConditions.pressDis = lOpConditions.CondensingPressure;
            // The condensing temperature is derived from the chosen pressure with p1_t_B.
            lOpConditions.CondensingTemperature = refrigerant.p1_t_B(lOpConditions.CondensingPressure);
            // A pressure-given evaporating condition is converted, so later code can rely on a
            // temperature.
            if (!lOpConditions.useEvapTemp)
            {
                lOpConditions.EvaporatingTemperature = refrigerant.p1_t_D(lOpConditions.EvaporatingPressure);
                lOpConditions.useEvapTemp = true;
            }
            // Without matching, the compressor takes the caller's requested speed.
            if (!opConditions.matchRequirement)
            {
                this.comp.RequiredHzSpeed = opConditions.SpeedHz;
            }
            // suction gas return temperature = suction gas temperature
            lOpConditions.useSGR = false;

            // Other CO2 units convert the suction superheat into a compressor superheat using
            // liquid receiver and discharge pressures. The delta-T model keeps the caller's
            // superheat.
            if (!IsNewCoolMediumTemp)
            {
                lOpConditions.Superheat = lOpConditions.CompressorSuperheatFromSuctionSuperheat(refrigerant, opConditions.Superheat, this.Co2Data.LiqReceiverPressure, lOpConditions.pressDis);
            }
            // Suction gas return temperature is evaporating temperature plus superheat, e.g. -10
            // and 15 give 5.
            lOpConditions.SuctionGasReturnTemperature = (lOpConditions.EvaporatingTemperature + lOpConditions.Superheat);

            // Transcritical conditions are driven by pressure. Subcritical ones by temperature,
            // with subcooling recomputed as condensing minus outlet temperature, e.g. 25 and 22
            // give 3.
            if (isTranscritical)
            {
                lOpConditions.useCondTemp = false;
            }
            else
            {
                lOpConditions.useCondTemp = true;
                lOpConditions.Subcooling = (lOpConditions.CondensingTemperature - lOpConditions.CoolGasTemperature);
            }
            lOpConditions.IsCO2UnitOpConds = true;
            lOpConditions.clearSystemView();
            return lOpConditions;
        }

        public override ErrorCode calculateSpeed(OpConditions opConditions, ProductClass mode, double requiredCap, double step)
        {
            // CO2 units search speed by bisection and ignore step. Others use the base search.
            if (this.CUType == CuType.CO2)
                return calculateCO2UnitSpeedWithBinarySearch(opConditions, mode, requiredCap, false);
            else
                return base.calculateSpeed(opConditions, mode, requiredCap, step);
        }

        /// <summary>
        /// Bisects compressor speed until the capacity is within epsilon of requiredCap, keeping
        /// every tried speed in searchList so a midpoint already calculated ends the search. The
        /// loop runs while weAreDone is true; setting it to false stops it.
        /// </summary>
        private ErrorCode calculateCO2UnitSpeedWithBinarySearch(OpConditions originalConditions, ProductClass mode, double requiredCap, bool toRound)
        {

            var epsilon = EPSILON;

            Dictionary<double, SpeedCalculationItem> searchList = new Dictionary<double, SpeedCalculationItem>();

            // The search starts at the compressor's variable speed.
            double Speed = this.getVSpeed();
            // Holds the last speed that calculated below FirstFatalError, and 0 until one does. It only
            // ever takes a value already stored in searchList, so searchList[prevHz] below is
            // always present.
            double prevHz = 0;
            // Here in case of Co2 Gas Cooler - Fan VFD speed is normalized to 0-100% hence use 0-100Hz simulated speed for compressor
            double minSpeed = Co2Data.FunctionMinSpeed;
            // Bounds come from Co2Data. The delta-T model replaces them with the envelope range at
            // the given conditions, converted from rpm to Hz.
            double maxSpeed = Co2Data.FunctionMaxSpeed;

            // Reajust min and max speed as per Envelope data if applicable (ASERCOM 657)
            if (IsNewCoolMediumTemp)
            {
                double minSpeedRange;
                double maxSpeedRange;
                getSpeedRange(originalConditions.EvaporatingTemperature,
                      originalConditions.CondensingTemperature,
                      originalConditions.pressDis,
                      originalConditions.SuctionGasReturnTemperature,
                      originalConditions.Superheat,
                      out minSpeedRange,
                      out maxSpeedRange);

                minSpeed = UnitConversions.ConvertRpmToHz(minSpeedRange, this.comp.powerSupply.frequency, comp.NominalSpeed);
                maxSpeed = UnitConversions.ConvertRpmToHz(maxSpeedRange, this.comp.powerSupply.frequency, comp.NominalSpeed);
            }

            double diff = Speed - minSpeed;
            this.RequiredHzSpeed = Speed;
            bool weAreDone = true;

            // Search Loop
            while (weAreDone)
            {
                // Each trial runs without min/max capacity probes.
                ErrorCode errC = calculate(new OpConditions(originalConditions), mode, false, true);
                double returnedValue = getPrimaryValue(mode, Params.Capacity);

                // Keep in cache since Speed Found here might not be the final value
                searchList[Speed] = new SpeedCalculationItem() { SpeedHz = Speed, Result = errC, Capacity = returnedValue };

                // Continue while the current speed is valid or a previous speed is known
                if (errC < ErrorCode.FirstFatalError || prevHz > 0)
                {
                    // A fatal speed is bracketed with the last valid one: if the valid speed is
                    // higher, the fatal one becomes the lower bound, otherwise the upper bound.
                    // Then the midpoint is tried.
                    if (errC >= ErrorCode.FirstFatalError)
                    {
                        // prevHz is not updated in the fatal branches, so it stays the last valid
                        // speed.
                        if (prevHz > Speed)
                        {
                            maxSpeed = prevHz;
                            minSpeed = Speed;
                            diff = (maxSpeed - minSpeed) / 2.0;
                            if (searchList.ContainsKey(minSpeed + diff))
                            {
                                weAreDone = false;
                            }
                            else
                            {
                                Speed = minSpeed + diff;
                                // With toRound only RequiredHzSpeed is rounded. The cache key
                                // stays the exact midpoint. calculateSpeed passes false.
                                this.RequiredHzSpeed = toRound ? Math.Ceiling(Speed) : Speed;
                            }
                        }
                        else if (prevHz < Speed)
                        {
                            // Transfer to an upper area (increase lower limit)
                            minSpeed = prevHz;
                            maxSpeed = Speed;
                            diff = (maxSpeed - minSpeed) / 2.0;
                            if (searchList.ContainsKey(minSpeed + diff))
                            {
                                weAreDone = false;
                            }
                            else
                            {
                                Speed = minSpeed + diff;
                                this.RequiredHzSpeed = toRound ? Math.Floor(Speed) : Speed;
                            }
                        }
                        else
                        {
                            weAreDone = false;
                        }
                    }
                    else
                    {
                        // When ErrorCode is ok and returnedValue is higher than required then update the upper limit
                        if (returnedValue > requiredCap + epsilon)
                        {
                            // Set upper limit as currentSpeed and go to a lower area
                            maxSpeed = Speed;
                            // Example: bounds 20 and 100, capacity 12 at 100 against 8 required
                            // gives 60; if 60 yields 7, the next try is 80.
                            diff = (maxSpeed - minSpeed) / 2.0;
                            if (searchList.ContainsKey(minSpeed + diff))
                            {
                                weAreDone = false;
                            }
                            else
                            {
                                prevHz = Speed;
                                Speed = minSpeed + diff;
                                this.RequiredHzSpeed = toRound ? Math.Floor(Speed) : Speed;
                            }
                        }
                        // When ErrorCode is ok and returnedValue is lower than required then update the bottom limit
                        else if (returnedValue < requiredCap - epsilon)
                        {
                            // Set lower limit as currentSpeed and go to an upper area

                            minSpeed = Speed;
                            diff = (maxSpeed - minSpeed) / 2.0;
                            if (searchList.ContainsKey(minSpeed + diff))
                            {
                                weAreDone = false;
                            }
                            else
                            {
                                prevHz = Speed;
                                Speed = minSpeed + diff;
                                this.RequiredHzSpeed = toRound ? Math.Ceiling(Speed) : Speed;
                            }
                        }
                        // Conditions met for ErrorCode is ok and returnedValue is within different conditions
                        else
                        {
                            // Within ±epsilon of the requirement the current speed is accepted.
                            weAreDone = false;
                        }
                    }
                }
                else
                {
                    // A fatal result before any valid speed ends the search at once.
                    weAreDone = false;
                }
            }

            // edge case
            if (searchList[Speed].Result >= ErrorCode.FirstFatalError && prevHz > 0)
            {
                // If the last speed failed, the search returns to the last valid speed when its
                // result was non-fatal.
                if (searchList[prevHz].Result < ErrorCode.FirstFatalError)
                {
                    this.RequiredHzSpeed = prevHz;
                    Speed = prevHz;
                }
                else
                {
                    // fix case for when K2T41 fails with CO2 sp_mf = 5 @ -10.4 tevap hz speed = 67,87 -> 68,"Need different tcond to work"
                    this.RequiredHzSpeed = 50;
                    // Otherwise the speed falls back to 50 and a full calculation is returned.
                    // That overload leaves excludeMinMaxCap false, so min/max capacities are
                    // included.
                    Speed = 50;
                    return calculate(new OpConditions(originalConditions), mode, false);
                }
            }

            // Check closest capacity to required one
            if (searchList.ContainsKey(Speed) && searchList[Speed].Capacity < requiredCap - epsilon)
            {
                // Sort By capacity in search list and set the speed from the lowest value greater than required capacity
                var item = searchList.Values.Where(v => v.Capacity >= requiredCap - epsilon && v.Result < ErrorCode.FirstFatalError).OrderBy(v => v.Capacity).FirstOrDefault();
                // When the chosen speed falls short, the cached valid speed with the smallest
                // capacity at or above the requirement is used instead. Example: cache {60: 7, 80:
                // 9, 90: 10} with 8 required picks 80.
                if (item != null)
                {
                    this.RequiredHzSpeed = item.SpeedHz;
                }
            }

            // The final calculation at the chosen speed fills performanceValues, again without
            // min/max probes.
            return calculate(new OpConditions(originalConditions), mode, false, true);
        }
        public override int FamilyCategoryValue()
        {
            return comp.FamilyCategoryValue();
        }
        public override bool IsSynchronous()
        {
            return comp.IsSynchronous();
        }
        public bool IsTranscritical()
        {
            // Based on the last stored discharge pressure, so it reflects the most recent
            // calculation.
            return (refrigerant.isCO2 && getValue(Params.DischAbsPressure) >= refrigerant.critPress);
        }

        public override ErrorCode getSpeedRange(double t0, double tc, double pv2, double sgr, double sht, out double minSpeed, out double maxSpeed)
        {
            return comp.getSpeedRange(t0, tc, pv2, sgr, sht, out minSpeed, out maxSpeed);
        }

        /// <summary>
        /// Pairs an error code with the value it qualifies. RatioOfCapacities returns NaN as the
        /// value when the code is fatal.
        /// </summary>
        class CalculatedResult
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
