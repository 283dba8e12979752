/*
 * Computes a compressor's performance at given operating conditions from the coefficient sets in
 * its PerformanceData, and writes every result with setValue into the shared performance values.
 * calculate edits a copy of the conditions for the product class and calls calcComp. calcComp
 * either interpolates digital models between 33/66/100 % runs, takes the mid-point or bypass EVI
 * route, or runs doCalc once. doCalc branches on the data format and, for injection models, solves
 * the intermediate pressure iteratively. Envelope, speed-range, table, loading and CO2 pressure
 * helpers share RequiredHzSpeed, requiredLoading and the stored results, which each calculation
 * overwrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable CompareOfFloatsByEqualityOperator

namespace SelectBusiness.SelectObjects
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class Compressor : BaseModel, ICloneable
    {
        /// <summary>
        /// Lowest superheat accepted for a CO2 model in condensing-unit mode. calculate and
        /// getSpeedRange return LowSuperheat below it, except for ZT models (IsNewCoolMediumTemp),
        /// which use the 0.1 limit instead.
        /// </summary>
        public const double CO2_UNIT_MINIMUM_SUPERHEAT = 2.0;
        /// <summary>
        /// Besides being the ZT superheat floor, this 0.1 is reused as a plain numeric constant in
        /// three places: the subcooling tolerance in doCalc, the convergence threshold of
        /// computeLiquidOutWithEconomizer and the step of computeLiquidOutWithDefaultSetup.
        /// Changing it changes all of them.
        /// </summary>
        public const double CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT = 0.1;
        /// <summary>
        /// Floor that computeIntermediatePressureForFlashTank applies to its result. Math.Max runs
        /// after the loop, so a failed search's -999 also comes back as 30, while the returned
        /// status still carries IntermediatePressSupCrit.
        /// </summary>
        public const double FLASH_TANK_MIN_PRESSURE_ALLOWED_BAR = 30d;

        /// <summary>
        /// Tolerance for the superheat comparison in calcComp, for the loop bounds of the table
        /// builders and for the near-zero power test before COP in CalcCompWithBypass.
        /// </summary>
        private double EPSILON = 0.0001;
        /// <summary>
        /// Square root of three, used by crcur to turn power into a three-phase line current.
        /// </summary>
        private double ROOT3 = Math.Sqrt(3.0);
        /// <summary>
        /// Celsius-to-Kelvin offset, used by the datapool polynomial (valid_data 1), by voleff's
        /// unit code 2 and by closs.
        /// </summary>
        private const double KELVIN = 273.15;
        private const double SATURATION_TWEAK = 0.003d; // a small value (in celcius) subtracted to Intermediate Pressure to go round saturation edge
        /// <summary>
        /// Also the share of electrical power that ends up as heat in the gas. Discharge enthalpy
        /// is suction enthalpy plus 0.95 × power / mass flow, and the bypass path's heating
        /// capacity adds 0.95 × power to the cooling capacity.
        /// </summary>
        private const double hIncreasePowerRatio = 0.95; // a ratio used to modify the Heating Capacity
        public int bks_idx;

        /// <summary>
        /// Index stored for the second partial-load data set. The loaded66 set serves as the 66 %
        /// point when loaded33 exists and as the 50 % point when it does not; EnvelopeList,
        /// calcComp and calculateLoading all treat it this way.
        /// </summary>
        public int id_66or50;
        public int id_33;
        public int nonUniqueId;
        public int elecInd;

        public bool useFlashTank = false;
        /// <summary>
        /// Full-load (100 %) performance data. Nearly every predicate and calculation dereferences
        /// it, and the constructor does not set it, so it must be assigned before use.
        /// </summary>
        public PerformanceData data = null;
        /// <summary>
        /// Partial-load data sets for digital models; both stay null from the constructor until
        /// assigned. When no cap-control data exists, a non-null loaded66 together with the DIGITAL
        /// sub-type flag makes capacityControl report method102.
        /// </summary>
        public PerformanceData loaded66 = null;
        public PerformanceData loaded33 = null;

        /// <summary>
        /// Multipliers applied after the physical calculation: factor_cap to mass flow, cooling and
        /// subcooler capacity, factor_pel to power and factor_i to current. When factor_cap and
        /// factor_pel are both above 1, isCalculatedFrom50Hz treats the model as derived from 50 Hz
        /// data. factor_pel above 1 on a 60 Hz supply also enlarges displacement().
        /// </summary>
        public double factor_cap;
        public double factor_pel;
        public double factor_i;
        /// <summary>
        /// Cache of envelopes interpolated for digital part loads, keyed by percent loading.
        /// EnvelopeList adds entries; nothing here removes them.
        /// </summary>
        private Dictionary<int, List<Envelope>> _interpolatedEnvelopes;

        /// <summary>
        /// Creates the dictionary on first read, so EnvelopeList can index it without a null check.
        /// </summary>
        private Dictionary<int, List<Envelope>> InterpolatedEnvelopes
        {
            get { return _interpolatedEnvelopes ?? (_interpolatedEnvelopes = new Dictionary<int, List<Envelope>>()); }
            set { _interpolatedEnvelopes = value; }
        }

        /// <summary>
        /// Returns the first envelope for the given loading whose IsAsercomEnvelope flag is set, or
        /// null when none is.
        /// </summary>
        public Envelope GetAsercomEnvelope(int loading)
        {
            return EnvelopeList(loading).FirstOrDefault(envelope => envelope.IsAsercomEnvelope);
        }

        /// <summary>
        /// Chooses the envelopes for a loading. Only digital models below 100 % take the
        /// partial-load path; everything else, including a digital model without loaded66, falls
        /// through to data.envelopeList. With both partial sets, loadings below 33 return the 33 %
        /// list directly, 33–65 interpolate between 33 and 66, and 66–99 between 66 and 100. For
        /// example, loading 80 with both sets interpolates between 66 and 100 and caches the result
        /// under key 80.
        /// </summary>
        public List<Envelope> EnvelopeList(int loading)
        {
            if (isDigital() && loading < 100)
            {
                // Cached interpolations are returned first, so a later change to the data sets
                // does not reach loadings already computed.
                if (InterpolatedEnvelopes.ContainsKey(loading))
                    return InterpolatedEnvelopes[loading];

                if (loaded33 != null && loaded66 != null)
                {
                    if (loading < 33)
                        return loaded33.envelopeList;
                    if (loading >= 33 && loading < 66)
                    {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded33.envelopeList, 33, loaded66.envelopeList, 66, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                    if (loading >= 66 && loading < 100)
                    {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded66.envelopeList, 66, data.envelopeList, 100, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                }

                // Without a 33 % set, the 66 % data stands for 50 % load: below 50 it is returned
                // as is, and 50–99 interpolates from 50 to 100.
                if (loaded33 == null && loaded66 != null)
                {
                    if (loading < 50)
                        return loaded66.envelopeList;
                    if (loading >= 50 && loading < 100)
                    {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded66.envelopeList, 50, data.envelopeList, 100, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                }
            }

            return data.envelopeList;
        }

        /// <summary>
        /// Only copies identifiers, drawing and documentation keys and the three correction factors
        /// into fields. data, refrigerant and powerSupply are not assigned here, so a new instance
        /// must receive them before any calculation or predicate that reads them.
        /// </summary>
        public Compressor(string aName, int uniqueID, int performanceIndex,
            int load66Index, int load33Index, int aNonUniqueId, int idRoc, int elecIndex,
            int idDrawing2d, int idDrawing3d, int idDrawingPr, string introTextId,
            double capacityFactor, double powerFactor, double currentFactor,
            int standardConditions, string pssKey, string pdoKey, int pubStatus, int systemDesign)
        {
            modelName = aName;
            index = uniqueID;
            bks_idx = performanceIndex;

            id_66or50 = load66Index;
            id_33 = load33Index;
            nonUniqueId = aNonUniqueId;
            elecInd = elecIndex;
            mechInd = idRoc;
            idDraw3d = idDrawing3d;
            idDraw2d = idDrawing2d;
            idDrawPr = idDrawingPr;
            idIntroText = introTextId;
            factor_cap = capacityFactor;
            factor_pel = powerFactor;
            factor_i = currentFactor;
            stdCond = standardConditions;
            // Partial-load sets start empty; capacityControl reports a digital method only once
            // loaded66 is assigned.
            loaded66 = null;
            loaded33 = null;
            SparePartsKey = pssKey;
            DocumentationKey = pdoKey;
            publicationStatus = pubStatus;
            systemDesignCode = systemDesign;
        }

        //Treats all calculate methods in order of priority
        public override ErrorCode calculate(OpConditions conditions, ProductClass mode)
        {
            // Defaults to adjusting to the requirement and to skipping the min/max capacity range.
            return (calculate(conditions, mode, true));
        }

        public override ErrorCode calculate(OpConditions conditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            // excludeMinMaxCap defaults to true here, so the speed-range capacity sweep runs only
            // when a caller passes false to the four-argument overload.
            return calculate(conditions, mode, shouldAdjustToRequirement, true);
        }

        //Treats calculate method
        //conditions - the set of conditions to calculate for, which if matchRequirement is set, will calc to match Qreq or PelReq
        //mode - if the calculation is being performed for a cooling unit, a compressor, or a heat pump product object
        public override ErrorCode calculate(OpConditions conditions, ProductClass mode, bool shouldAdjustToRequirement, bool excludeMinMaxCap)
        {
            // Returns before any value is written when the refrigerant has no property data, so
            // earlier results stay in place.
            if (!refrigerant.DataAvailable) return ErrorCode.NoData;
            // All edits below go to this new conditions object. The caller's object is read again
            // only to seed each step of the min/max speed sweep.
            var oc = new OpConditions(conditions);

            //match to requirement if needed - For the NewCool compressor, this option appears to never be used, as all modifications are made in SelectModel, after Calculate is completed
            if (oc.matchRequirement && shouldAdjustToRequirement)
            {
                // Runs before the product-class edits, so adjustToRequirement sees the conditions
                // as the caller gave them.
                adjustToRequirement(oc, mode);
            }

            // Ratio that doCalc later uses to divide cooling capacity when it is above 1 and
            // useful capacity is requested. Only compressor mode takes it from the conditions;
            // other classes keep 1.
            double tempratio = 1.0;

            if (mode == ProductClass.CondUnit)
            {
                // In condensing-unit mode, saturated subcooling is cleared for non-CO2
                // refrigerants, useAll skips the useful-superheat check and the useful-capacity
                // scaling, and slpd and dlpd are zeroed.
                if (!oc.satSub.Equals(0) && !refrigerant.isCO2)
                {
                    oc.Subcooling = 0;
                    oc.satSub = 0;
                }
                oc.useAll = true;
                oc.slpd = 0;
                oc.dlpd = 0;
                // CO2 units below the minimum superheat return LowSuperheat here without running
                // calcComp, so values from the previous calculation are left untouched.
                if (refrigerant.isCO2 && oc.Superheat < (IsNewCoolMediumTemp ? CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT : CO2_UNIT_MINIMUM_SUPERHEAT))
                {
                    return ErrorCode.LowSuperheat;
                }
            }
            else if (mode == ProductClass.HeatPump)
            {
                // No SLPD/DLPD, null sat. subcooling - done by cooling unit
                oc.clearSystemView();
            }
            else if (mode == ProductClass.Compressor)
            {
                // Only the plain compressor product uses the conditions' own ratio.
                tempratio = oc.ratio;
            }

            // calcComp stores its code in this.errorCode, which the checks below and the final
            // return read.
            calcComp(oc, tempratio, mode);

            // update comp COP so it is according heating capacity and power.
            if (mode == ProductClass.HeatPump && errorCode < ErrorCode.FirstFatalError && getValue(Params.Power) != 0d)
            {
                // For heat pumps, the compressor's own COP is kept as RefCop, and COP becomes
                // heating capacity over power; for example 12 kW heating at 3 kW gives 4. This is
                // skipped on fatal errors or zero power.
                setValue(Params.RefCop, getValue(Params.COP));
                setValue(Params.COP, getValue(Params.HeatingCapacity) / getValue(Params.Power));
            }
            if (!excludeMinMaxCap)
            {
                // The speed-range sweep is limited to ZT and booster-cycle models, and runs only
                // when the caller asked not to exclude min/max capacity.
                if (IsNewCoolMediumTemp || IsBoosterCycleCompatible)
                {
                    // Each sweep step starts from a fresh copy of the caller's conditions, because
                    // calcComp and doCalc modify the conditions they receive.
                    OpConditions ocRange = new OpConditions(conditions);
                    double minSpeed = 0.0;
                    double maxSpeed = 0.0;
                    double minCapacity = 0.0;
                    double maxCapacity = 0.0;
                    double currentSpeed = RequiredHzSpeed;
                    getSpeedRange(ocRange.EvaporatingTemperature, ocRange.CondensingTemperature, ocRange.CondensingPressure, ocRange.SuctionGasReturnTemperature, ocRange.Superheat, out minSpeed, out maxSpeed);
                    // The sweep reruns only when the envelope speed range differs, to two
                    // decimals, from the range stored last time. Otherwise the previously stored
                    // min/max capacities are reused.
                    if (Math.Round(getValue(Params.MinSpeedRange), 2) != Math.Round(minSpeed, 2) || Math.Round(getValue(Params.MaxSpeedRange), 2) != Math.Round(maxSpeed, 2))
                    {
                        // Synchronous models express envelope speeds in rpm. These are converted
                        // to Hz with the supply frequency and nominal speed before being used as
                        // RequiredHzSpeed.
                        minSpeed = IsSynchronous() ? UnitConversions.ConvertRpmToHz(minSpeed, powerSupply.frequency, NominalSpeed) : minSpeed;
                        maxSpeed = IsSynchronous() ? UnitConversions.ConvertRpmToHz(maxSpeed, powerSupply.frequency, NominalSpeed) : maxSpeed;
                        RequiredHzSpeed = minSpeed;
                        calcComp(ocRange, tempratio, mode);
                        minCapacity = getValue(Params.Capacity);
                        // Max speed is evaluated only when the min-speed capacity is positive;
                        // otherwise max capacity stays 0.
                        if (minCapacity > 0)
                        {
                            ocRange = new OpConditions(conditions);
                            RequiredHzSpeed = maxSpeed;
                            calcComp(ocRange, tempratio, mode);
                            maxCapacity = getValue(Params.Capacity);
                        }
                        // The last calcComp, at the original speed, must come after the min and
                        // max runs. Each run overwrites all performance values and errorCode, so
                        // this restores both to the requested speed.
                        ocRange = new OpConditions(conditions);
                        RequiredHzSpeed = currentSpeed;
                        calcComp(ocRange, tempratio, mode);
                    }
                    else
                    {
                        minCapacity = getValue(Params.MinCoolingCapacity);
                        maxCapacity = getValue(Params.MaxCoolingCapacity);
                    }
                    // The stored range is written every time, including when the sweep was skipped
                    // and the stored values were reused.
                    setValue(Params.MinSpeedRange, minSpeed);
                    setValue(Params.MaxSpeedRange, maxSpeed);
                    setValue(Params.MinCoolingCapacity, minCapacity);
                    setValue(Params.MaxCoolingCapacity, maxCapacity);
                }
            }
            // Returns this.errorCode from the last calcComp; after a sweep that is the run at the
            // requested speed.
            return errorCode;
        }

        //is the compressor ECO or ECO+
        public bool isECO()
        {
            // Tests the sub-type by exact equality, whereas doCalc tests ECO3K as a bit flag.
            return ((data.comp_sub_typ == CompressorSubType.ECO3K) || (data.comp_sub_typ == CompressorSubType.ECO));
        }

        //is the compressor BIG STREAM
        public bool isBigStream()
        {
            return ((data.comp_sub_typ == CompressorSubType.BIG_STREAM_TL_VSS));
        }

        // is the compressor an EVI/DLI model
        public override bool isEVI()
        {
            // valid_data 3, 4, 8 and 9 are the injection formats handled by the EVI branch of
            // doCalc; every other format counts as non-EVI.
            return ((data.valid_data == 3) || (data.valid_data == 4) || (data.valid_data == 8) || (data.valid_data == 9));
        }

        //is the compressor a TL model
        public override bool isTL()
        {
            return ((data.comp_typ == CompressorType.TL));
        }

        //is the model a demand cooling model
        public bool isDC()
        {
            return ((data.comp_sub_typ == CompressorSubType.DEMAND_COOLING));
        }

        public override bool isPrelim()
        {
            // Bit 0 of status marks a preliminary model. getRestriction falls back to this after
            // checking the A2L and non-reverse bits.
            return ((data.status % 2) != 0);
        }

        /// <summary>
        /// Decides the capacity-control method in priority order: the kind stored in cap-control
        /// data if present; otherwise method102 when loaded66 exists, the sub-type has the DIGITAL
        /// flag and the compressor is not a scroll; otherwise noCapControl. isDigital,
        /// isVariableSpeed and hasCapControl all derive from this.
        /// </summary>
        public override CapControlMethod capacityControl()
        {
            //defined by cap data if there is some
            if ((data?.CapControlData) != null)
            {
                return data.CapControlData.CapControlKind;
            }
            //if no cap control but digital, digital method 102
            if (loaded66 != null && data.comp_sub_typ.HasFlag(CompressorSubType.DIGITAL))
            {
				if (data.comp_typ != CompressorType.SCROLL) // no digital for scroll
				{
					return CapControlMethod.method102;
				}
            }
			//no cap control -> constant speed
            return CapControlMethod.noCapControl;
        }

        public override bool hasCapControl()
        {
            return (capacityControl() != CapControlMethod.noCapControl);
        }

        //is the compressor digital
        public override bool isDigital()
        {
            // Digital means method101 or method102. Only method102 takes calcComp's interpolation
            // path; method101 instead scales displacement by loading in doCalc.
            return (capacityControl() == CapControlMethod.method101 || capacityControl() == CapControlMethod.method102);
        }

        //is the compressor variable speed
        public override bool isVariableSpeed()
        {
            // Relies on the enum's order: every method after noCapControl, up to and including
            // method4, counts as variable speed.
            return (capacityControl() > CapControlMethod.noCapControl && capacityControl() <= CapControlMethod.method4);
        }

        // is the model a cert. model
        public override bool isCert()
        {
            // Certified requires a 50 Hz supply and bit 1 (value 2) of status; a missing power
            // supply gives false.
            return powerSupply != null && powerSupply.frequency == 50 && ((data.status & 2) != 0);
        }

        public override bool isOfficialModel()
        {
            return publicationStatus == 1; // HVACCompressorPublicationStatus = 1
        }

        //get the displacement in m3/hr
        public virtual double displacement()
        {
            // Scales the rated displacement in two steps. On a 60 Hz supply with factor_pel above
            // 1 it multiplies by 1.2 for synchronous models or 1.2069 otherwise. For
            // variable-speed or inverter models it then multiplies by RequiredHzSpeed over supply
            // frequency; for example 10 on 50 Hz at 75 Hz gives 15. An unset or non-positive
            // RequiredHzSpeed is overwritten with 50 here, a side effect every caller triggers.
            double retval = data.disp;
            double ratio = 1;

            if (powerSupply.frequency == 60 && factor_pel > 1.0)
            {
                retval *= IsSynchronous() ? 1.2 : 1.2069;
            }

            if (isVariableSpeed() || isInverter())
            {
                if (RequiredHzSpeed <= 0)
                    RequiredHzSpeed = 50;
                ratio = RequiredHzSpeed / powerSupply.frequency;
            }

            return retval * ratio;
        }

        public double getSweptVolume()
        {
            // Converts displacement to a per-revolution volume: ×3600/60, divided by rpm (required
            // rpm for variable speed, nominal otherwise), then ×1 000 000. For example 0.01 × 60 =
            // 0.6, / 3000 = 0.0002, × 1e6 = 200.
            var sweptVolume = displacement() * 3600.0 / 60d;

            if (isVariableSpeed())
                sweptVolume /= RequiredRpmSpeed;
            else
                sweptVolume /= NominalSpeed;

            sweptVolume *= 1000000.0;
            return sweptVolume;
        }

        public override double getVSpeed()
        {
            double speed = data.speed;

            // For method1 data, the stored speed is divided by 60 before being returned; other
            // methods return it unchanged.
            if (capacityControl() == CapControlMethod.method1)
            {
                speed /= 60.0;
            }

            return speed;
        }

        /// <summary>
        /// Highest maximum speed, in Hz, across the variable envelopes for the loading; rpm
        /// envelopes are converted first. With no variable envelopes the -1 sentinel remains and is
        /// replaced by 117. Non-variable models always get 70.
        /// </summary>
        public override decimal getVSMaxSpeed(int loading)
        {
            if (isVariableSpeed())
            {
                decimal maxSpeed = -1;

                var enumerable = EnvelopeList(loading).OfType<VariableEnvelope>().ToList();
                foreach (VariableEnvelope ve in enumerable)
                {
                    var tempSpeed = (decimal)ve.maxSpeed;

                    if (ve.useRPM) 
                        tempSpeed = (decimal)UnitConversions.ConvertRpmToHz((double)tempSpeed, powerSupply.frequency, NominalSpeed);
                    if (tempSpeed > maxSpeed)
                        maxSpeed = tempSpeed;
                }
                if (maxSpeed == -1)
                    maxSpeed = 117;
                return maxSpeed;
            }
            return 70;
        }

        /// <summary>
        /// Lowest minimum speed, in Hz, across the variable envelopes. The 10000 sentinel left by
        /// an empty list becomes 0, and any non-variable model also gets 0.
        /// </summary>
        public override decimal getVSMinSpeed(int loading)
        {
            if (isVariableSpeed())
            {
                decimal minSpeed = 10000;
                var enumerable = EnvelopeList(loading).OfType<VariableEnvelope>().ToList();
                foreach (VariableEnvelope ve in enumerable)
                {
                    var tempSpeed = (decimal)ve.minSpeed;

                    if (ve.useRPM)
                        tempSpeed = (decimal)UnitConversions.ConvertRpmToHz((double)tempSpeed, powerSupply.frequency, NominalSpeed);

                    if (tempSpeed < minSpeed)
                        minSpeed = tempSpeed;
                }
                if (minSpeed == new decimal(10000))
                    minSpeed = new decimal(0);
                return minSpeed;
            }
            return (0);
        }

        public override double getVNom()
        {
            // A non-positive model voltage falls back to the supply's nominal voltage.
            if (nominalVoltage <= 0.0)
            {
                return powerSupply.nominalVoltage;
            }

            return nominalVoltage;
        }

        public bool IsCoeffsAreInDewPoint()
        {
            // Bit 2 (value 4) of status marks coefficients written against dew-point temperatures.
            return (data.status & 4) != 0;
        }

        /// <summary>
        /// Status bits 8, 16 and 32 are tested in that order and the first set one wins. Only when
        /// none is set does the preliminary flag give AGLRestriction.
        /// </summary>
        public override RestrictionType getRestriction()
        {
            if ((data.status & 8) != 0)
                return RestrictionType.A2LRestriction;
            if ((data.status & 16) != 0)
                return RestrictionType.A2LRestriction2022;
            if ((data.status & 32) != 0)
                return RestrictionType.NonReverseRestriction;
            if (isPrelim())
                return RestrictionType.AGLRestriction;
            return RestrictionType.None;
        }

        /// <summary>
        /// True when every coefficient is exactly zero. This includes an empty array and any
        /// parameter getCoefficients does not handle, since those yield zeros.
        /// </summary>
        public bool IsCoeffsAreEmpty(Params param)
        {
            foreach (double coef in getCoefficients(param))
            {
                if (coef != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Needs exactly four status entries. Coefficients are imperial when entry 0 is
        /// non-negative with bit 0 set, or when entry 0 is -1 and entry 3 equals 1. So {3,…} and
        /// {-1,0,0,1} are imperial, while {2,…} is not.
        /// </summary>
        public bool IsCoeffsAreImperial()
        {
            return ((data.coeffStatus.Length == 4 && 
                    ((data.coeffStatus[0] > -1 && (data.coeffStatus[0] & 1) == 1) || (data.coeffStatus[0] == -1 && data.coeffStatus[3] == 1))));
        }

        /*
         This method is parsing an array of coefficient for the Params,
         base on the MeasurementUnits
         */

        public double[] getVS20Coefficients(Params param, MeasurementUnits units)
        {
            //temp values
            var temp = new double[20]; //temp values

            // Returns 20 coefficients converted to the requested units, for control methods 1, 2
            // and 4 only; any other method gets 20 zeros. It first reorders or converts the joined
            // base and cap-control coefficients with CoefficientConversions, then applies a
            // per-parameter unit factor chosen from coeffStatus.
            if ((capacityControl() == CapControlMethod.method1) //Constant Power Inverter (based on power) - method 1
                || (capacityControl() == CapControlMethod.method2) //Constant Current Inverter (based on current) - method 2
                || (capacityControl() == CapControlMethod.method4)) //Digital or Variable - Same as Method-3 but coeffs are Qv,Pel and amps - method 4
            {
                // Imperial detection here accepts entry 0 with bit 0 set, or entry 3 equal to 1,
                // without the length check of IsCoeffsAreImperial.
                var isImperialCoeffs = ((data.coeffStatus[0] & 1) == 1 && data.coeffStatus[0] > -1) || (data.coeffStatus[3] == 1 && data.coeffStatus[3] > -1);
                if (isImperialCoeffs)
                {
                    if (units == MeasurementUnits.SI)
                    {
                        temp = CoefficientConversions.convertToSI(getCoefficients(param), isTL(), true);
                    }
                    else
                    {
                        temp = CoefficientConversions.shiftToEnglishOrder(getCoefficients(param));
                    }
                }
                else
                {
                    if (units == MeasurementUnits.Imperial)
                    {
                        temp = CoefficientConversions.convertToImperial(getCoefficients(param),isTL(), true);
                    }
                    else
                    {
                        temp = CoefficientConversions.shiftToEnglishOrder(getCoefficients(param));
                    }
                }
                if (param == Params.Capacity)
                {
                    // For valid_data 8, doCalc reads the capacity coefficients as an intermediate
                    // temperature, so they are converted between Fahrenheit and Celsius. Every
                    // term scales by 5/9 or 1.8, and the constant also gets the offset; for
                    // example a constant of 50 becomes 10.
                    if (data.valid_data == 8)
                    {
                        if (isImperialCoeffs)
                        {
                            if (units == MeasurementUnits.SI)
                            {
                                //temp values
                                double tempC;

                                // The converted constant is computed from the original first
                                // coefficient before the array is rescaled, then written back over
                                // the scaled value.
                                tempC = (temp[0] * 0.5555555555555556) - 17.7777777777778;
                                //conversion to si unit
                                temp = temp.Select(n => n * 0.5555555555555556).ToArray();
                                temp[0] = tempC;
                            }
                        }
                        else
                        {
                            if (units == MeasurementUnits.Imperial)
                            {
                                //temp values
                                double tempC;

                                tempC = (temp[0] * 1.8) + 32.0;
                                //conversion to IP
                                temp = temp.Select(n => n * 1.8).ToArray();
                                temp[0] = tempC;
                            }
                        }
                    }
                    else
                    {
                        // Other formats take the first matching branch: bit 1 with SI scales by
                        // 0.001, bit 0 with SI by 0.000293, status 0 with imperial by 3412.14, and
                        // bit 1 with imperial by 3.4121. Anything else is left as converted.
                        if ((((data.coeffStatus[0] & 2) == 2) && units == MeasurementUnits.SI))
                        {
                            temp = temp.Select(n => n * 0.001).ToArray();
                        }
                        else if ((((data.coeffStatus[0] & 1) == 1) && units == MeasurementUnits.SI))
                        {
                            //conversion to kW
                            temp = temp.Select(n => n * 0.000293).ToArray();
                        }
                        //if coefficients are in kW and requested units is kW nothing needs to be done
                        else if ((data.coeffStatus[0] == 0) && (units == MeasurementUnits.Imperial))
                        {
                            temp = temp.Select(n => n * 3412.14).ToArray();
                        }
                        else if ((((data.coeffStatus[0] & 2) == 2) && units == MeasurementUnits.Imperial))
                        {
                            temp = temp.Select(n => n * 3.4121).ToArray();

                        }
                    }

                }
                else if (param == Params.Power)
                {
                    //conversion to kW
                    if (((data.coeffStatus[1] & 3) != 0) || ((data.coeffStatus[1] & 1) != 0))
                    {
                        // Power coefficients with either unit bit set are scaled by 0.001 for SI.
                        // Unflagged ones are scaled by 1000 for imperial. Other combinations stay
                        // as converted.
                        if (units == MeasurementUnits.SI)
                        {
                            temp = temp.Select(n => n * 0.001).ToArray();
                        }
                    }
                    else if ((data.coeffStatus[1] == 0) && (units == MeasurementUnits.Imperial))
                    {
                        temp = temp.Select(n => n * 1000).ToArray();
                    }
                }
                //Converstion of Mass-Flow coefficients
                else if (param == Params.MassFlow)
                {
                    // For valid_data 3, doCalc reads the mass-flow coefficients as an intermediate
                    // temperature, so the same Fahrenheit/Celsius conversion as for capacity
                    // applies.
                    if (data.valid_data == 3)
                    {
                        if (isImperialCoeffs)
                        {
                            if (units == MeasurementUnits.SI)
                            {
                                var tempC = (temp[0] * 0.5555555555555556) - 17.7777777777778;
                                temp = temp.Select(n => n * 0.5555555555555556).ToArray();
                                temp[0] = tempC;
                            }
                        }
                        else
                        {
                            if (units == MeasurementUnits.Imperial)
                            {
                                var tempF = (temp[0] * 1.8) + 32.0;
                                temp = temp.Select(n => n * 1.8).ToArray();
                                temp[0] = tempF;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the factor depends on entry 3 and the target units. The four
                        // conditions exclude each other, so at most one applies.
                        if ((data.coeffStatus[3] == 1) && (units == MeasurementUnits.SI))
                        {
                            temp = temp.Select(n => n * 0.126).ToArray();
                        }
                        if ((data.coeffStatus[3] == 0) && (units == MeasurementUnits.SI))
                        {
                            temp = temp.Select(n => n * 1000.000).ToArray();
                        }
                        if ((data.coeffStatus[3] == 0) && (units == MeasurementUnits.Imperial))
                        {
                            temp = temp.Select(n => n * 7936.64).ToArray();
                        }
                        if ((data.coeffStatus[3] == 2) && (units == MeasurementUnits.Imperial))
                        {
                            temp = temp.Select(n => n * 7.9366).ToArray();
                        }
                    }
                }
            }

            return temp;
        }

        /*
         This method is parsing an array of coefficient for the Params
         */
        public double[] getCoefficients(Params param)
        {
            // Picks the base coefficient array for the parameter and, when cap-control data
            // exists, the matching cap-control array. Variable-speed models return both joined
            // (ten plus ten gives the 20 that getVS20Coefficients expects); other models return
            // the base array alone. Parameters other than capacity, current, power and mass flow
            // yield zeros.
            double[] temp = new double[10];
            double[] tempctrl = new double[10];
            if (param == Params.Capacity)
            {
                temp = data.coeffCap;
                if (data.CapControlData != null)
                    tempctrl = data.CapControlData.capacity;
            }
            else if (param == Params.Current)
            {
                temp = data.coeffI;
                if (data.CapControlData != null)
                    tempctrl = data.CapControlData.current;
            }
            else if (param == Params.Power)
            {
                temp = data.coeffPel;
                if (data.CapControlData != null)
                    tempctrl = data.CapControlData.power;
            }

            else if (param == Params.MassFlow)
            {
                temp = data.coeffMf;
                if (data.CapControlData != null)
                    tempctrl = data.CapControlData.massFlow;
            }
            if (!isVariableSpeed())
                return temp;

            return temp.Concat(tempctrl).ToArray();
        }

        private double scaledValue(Params kind, PerfData aPerf, double proportion)
        {
            // Linear interpolation between the lower-loading snapshot (aPerf) and the current
            // performance values; for example lower 6 kW, current 10 kW and proportion 0.5 give 8
            // kW.
            var hiValue = getValue(kind);
            var loValue = aPerf.getValue(kind);
            return loValue + proportion * (hiValue - loValue);
        }

        //Performs calculation of all envelope points at given operating conditions
        //opConditions - The operating conditions to calculate for
        //ratio - The ratio used to denormalize calculated values
        //mode - if the calculation is being performed for a cooling unit, a compressor, or a heat pump product object
        private ErrorCode calcComp(OpConditions opConditions, double ratio, ProductClass mode = ProductClass.Compressor)
        {
            // Runs one full calculation and stores its error code on the model and on
            // performanceValues. After the useful-superheat check it routes the case: method102
            // digital loads below 100 % interpolate between doCalc runs, and EVI models with a
            // gliding refrigerant in mid-point protocol go through CalculateMidPointEvi. ZT EVI
            // models with a flash tank or economizer (valid_data 8 or 9) use CalcCompWithBypass,
            // and everything else runs doCalc once on the full-load set.
            ErrorCode errorCode;
            int loading = opConditions.percentLoaded;
            // When matching a requirement, the loading comes from requiredLoading (set by
            // calculateLoading) instead of the conditions.
            if (opConditions.matchRequirement) loading = requiredLoading;
            if (isDigital())
            {
                setValue(Params.PercentLoaded, loading);
            }

            //Condition to exit without calculation - Utilities.cs has already validated the conditions in the simple select too
            if ((opConditions.Superheat + EPSILON) < (opConditions.UsefulSuperheat + opConditions.slpd) && !opConditions.useAll)
            {
                // Superheat must cover useful superheat plus slpd, within EPSILON. Condensing-unit
                // mode sets useAll and bypasses this check.
                errorCode = ErrorCode.HighUsefulSht;
            }
            //Digital calculation
            else if ((capacityControl() == CapControlMethod.method102) && (loading < 100))
            {
                //Resets the error variables
                errorCode = ErrorCode.NoError;
                // Each doCalc overwrites performanceValues, so the lower-loading result is copied
                // into hiLoading before the next doCalc. The final values are lower + position ×
                // (upper − lower).
                double scalePosition = 1.0;
                PerfData hiLoading = null;

                //33% data available, interpolate between 33%, 66% and 100%
                if (loaded33 != null)
                {
                    //Loading is lower than 33%
                    if (loading < 33)
                    {
                        errorCode = ErrorCode.LowLoading;
                    }
                    //Interpolates from 33% to 66%
                    else if (loading < 66.6)
                    {
                        // loading is an int, so this branch covers 33 through 66. The 33 % set is
                        // evaluated and copied, and the position is measured from 33.33.
                        errorCode = doCalc(opConditions, ratio, loaded33);
                        hiLoading = new PerfData(performanceValues);
                        scalePosition = loading - 33.33;
                    }
                    //Interpolates between any of the two measurements
                    if ((errorCode < ErrorCode.FirstFatalError) && loading > 33)
                    {
                        // Loading exactly 33 skips this block, so only the 33 % result stands; the
                        // final scaling is skipped for it too.
                        errorCode = doCalc(opConditions, ratio, loaded66);

                        //Hit an in-between load
                        if (loading >= 66.6)
                        {
                            // From 67 up, the 66 % result becomes the lower snapshot and the
                            // full-load set is evaluated. For example, loading 80 gives (80 −
                            // 66.66)/33.33 ≈ 0.40, and loading 50 in the branch above gives (50 −
                            // 33.33)/33.33 ≈ 0.50 between the 33 and 66 results.
                            hiLoading = new PerfData(performanceValues);
                            errorCode = doCalc(opConditions, ratio, data);
                            scalePosition = loading - 66.66;
                        }

                        //Scale position must be percentage of entire segment
                        scalePosition = scalePosition / 33.33;
                    }

                }
                else
                {
                    //Loading is below 50%
                    if (loading < 50.0)
                    {
                        // Without a 33 % set, loaded66 is the 50 % point. Loadings below 50 are
                        // rejected, and for example 75 gives position (75 − 50)/50 = 0.5 between
                        // the loaded66 and full-load results.
                        errorCode = ErrorCode.LowLoading;
                    }
                    //Otherwise we interpoate from 50% to 100%
                    else
                    {
                        errorCode = doCalc(opConditions, ratio, loaded66);
                        if (errorCode < ErrorCode.FirstFatalError)
                        {
                            hiLoading = new PerfData(performanceValues);
                            errorCode = doCalc(opConditions, ratio, data);
                            scalePosition = (loading - 50.0) / 50.0;
                        }
                    }
                }

                //Scales properly after calculation is complete
                if (errorCode < ErrorCode.FirstFatalError && loading != 33)
                {
                    // Only the listed parameters are interpolated, and COP is rebuilt from the
                    // interpolated capacity and power. Every other value keeps the upper doCalc
                    // result.
                    performanceValues.setValue(scaledValue(Params.Capacity, hiLoading, scalePosition), Params.Capacity);
                    performanceValues.setValue(scaledValue(Params.Power, hiLoading, scalePosition), Params.Power);
                    if (performanceValues.getValue(Params.Power) != 0.0)
                    {
                        performanceValues.setValue(performanceValues.getValue(Params.Capacity) / performanceValues.getValue(Params.Power), Params.COP);
                    }
                    performanceValues.setValue(scaledValue(Params.Current, hiLoading, scalePosition), Params.Current);
                    performanceValues.setValue(scaledValue(Params.VolEfficiency, hiLoading, scalePosition), Params.VolEfficiency);
                    performanceValues.setValue(scaledValue(Params.IsenEfficiency, hiLoading, scalePosition), Params.IsenEfficiency);
                    performanceValues.setValue(scaledValue(Params.MassFlow, hiLoading, scalePosition), Params.MassFlow);
                    performanceValues.setValue(scaledValue(Params.HeatRejection, hiLoading, scalePosition), Params.HeatRejection);
                    performanceValues.setValue(scaledValue(Params.HeatingCapacity, hiLoading, scalePosition), Params.HeatingCapacity);
                    performanceValues.setValue(scaledValue(Params.DischargeTemp, hiLoading, scalePosition), Params.DischargeTemp);
                    performanceValues.setValue(scaledValue(Params.Pfactor, hiLoading, scalePosition), Params.Pfactor);
                }
            }
            else if (isEVI() && opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrigerant.glide != 'N')
            {
                // Mid-point protocol only matters for gliding refrigerants; CalculateMidPointEvi
                // converts such EVI cases to dew conditions.
                errorCode = CalculateMidPointEvi(opConditions, ratio);
            }
            else
            {
                //Calculates NewCool EVI products with bypass
                if (IsNewCoolMediumTemp && isEVI() && opConditions.EviSetup != MusselEviSetupOptions.SystemLess
                    && (data.valid_data == 8 || data.valid_data == 9))
                {
                    // The bypass route needs a ZT EVI model with a flash tank or economizer and
                    // one of the formats 8 or 9. It marks the conditions as CO2 unit conditions,
                    // which doCalc passes on to appcheck and to the intermediate-pressure solvers.
                    opConditions.IsCO2UnitOpConds = true;
                    errorCode = CalcCompWithBypass(opConditions, ratio, data, mode);
                }
                else
                {
                    //Otherwise standard calculation is performed
                    errorCode = doCalc(opConditions, ratio, data);
                }
            }

            this.errorCode = errorCode;
            performanceValues.errorCode = errorCode;

            //resets all performance values to 0 in case of errors
            if (errorCode >= ErrorCode.FirstFatalError)
            {
                // Fatal errors zero every parameter from Capacity to DeSuperheaterCapacity in enum
                // order. The one exception is the injection-flow intermediate-pressure code in
                // condensing-unit mode, which keeps its values.
                if ((errorCode == ErrorCode.IntermediatePressValueNotAllowedInjMf) && (mode == ProductClass.CondUnit)) // shortcut: keep this error code for CU mode
                {
                    // do nothing
                }
                else
                {
                    for (Params param = Params.Capacity; param <= Params.DeSuperheaterCapacity; param++)
                    {
                        setValue(param, 0.0);
                    }
                }
            }

            //Set Non Standard Calculation Values
            setValue(Params.SweptVol, getSweptVolume());
            // Written even after errors; displacement is stored multiplied by 3600.
            setValue(Params.Displacement, displacement() * 3600);

            return errorCode;
        }

        // EVI/DLI lines
        private ErrorCode CalcCompWithBypass(OpConditions opConditions, double ratio, PerformanceData theData, ProductClass mode = ProductClass.Compressor)
        {
            // Runs doCalc for a ZT EVI model, then reworks the result for a flash-tank or
            // economizer circuit. It falls back to system-less mode when the intermediate pressure
            // is refused, and subtracts the vapour bypass and any liquid injection needed to hold
            // discharge at 135. Capacity, heating capacity and COP are then recomputed from the
            // corrected mass flow. Superheat and suction temperature are saved first because the
            // recompute helpers change them on the conditions.
            double ByPassMassflow = 0.0;
            double LiquidInjectionMassflow = 0.0;

            var saveSuperHeat = opConditions.Superheat;
            var saveSuctionTemp = opConditions.SuctionGasReturnTemperature;

            try
            {
                // Below the transcritical region the cycle is driven by condensing temperature
                // rather than pressure.
                if (!opConditions.isTranscrit(refrigerant))
                {
                    opConditions.useCondTemp = true;
                    opConditions.IsTranscritMode = false;
                }

                //Note that the SuperHeat could already have been updated as part of the condensing unit performance as we need for the CW HR cap.
                if (opConditions.Superheat < CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT)
                {
                    return ErrorCode.LowSuperheat;
                }

                // A gas-cooler or condenser outlet above 47 is rejected before any calculation.
                if (opConditions.CoolGasTemperature > 47.0)
                {
                    return ErrorCode.HighLiquidTemp;
                }

                var errorCode = doCalc(opConditions, ratio, theData);

                // Flash-tank circuit.
                if (opConditions.EviSetup == MusselEviSetupOptions.FlashTank)
                {
                    // In condensing-unit mode, a HighEvap result gets one retry. The envelope's
                    // lowest condensing value for this evaporating temperature is taken as a
                    // pressure and turned into its bubble temperature; the cycle is then
                    // recalculated and doCalc rerun. No envelope gives LowEvap.
                    if (errorCode == ErrorCode.HighEvap && mode == ProductClass.CondUnit)
                    {
                        double tMin, tMax;
                        if (getVSenvelopeRange(opConditions.EvaporatingTemperature, out tMin, out tMax))
                        {
                            opConditions.CondensingTemperature = refrigerant.p1_t_B(tMin);
                            opConditions.calculateCycle(refrigerant);
                            errorCode = doCalc(opConditions, ratio, theData);
                        }
                        else
                            errorCode = ErrorCode.LowEvap;
                    }

                    // When the solved intermediate pressure is not allowed, the circuit is
                    // recalculated system-less, with the flash tank at the maximum allowed
                    // intermediate pressure and no approach or heat-exchanger superheat. doCalc
                    // runs twice: first to obtain the intermediate pressure and volumetric
                    // efficiencies, then again after the compressor superheat has been recomputed
                    // from the bypass.
                    if (errorCode == ErrorCode.IntermediatePressValueNotAllowed || errorCode == ErrorCode.MaximumIntermediatePressInUse)
                    {
                        // Switch to system less mode
                        opConditions.EviSetup = MusselEviSetupOptions.SystemLess;
                        opConditions.deltaTHX = 0;
                        // ReSharper disable once PossibleInvalidOperationException
                        opConditions.TLO = refrigerant.p1_t_B(OpConditions.MaxAllowedIntermediatePressure(opConditions.CondensingPressure)) + opConditions.deltaTHX;
                        opConditions.HXsh = 0;
                        errorCode = doCalc(opConditions, ratio, theData);
                        opConditions.RecomputeCompressorSuperheatFromFlashTankBypass(refrigerant, saveSuperHeat,
                            // ReSharper disable once PossibleInvalidOperationException
                            getValue(Params.IntermediatePressure),
                            getValue(Params.VolEfficiency),
                            getValue(Params.VolEfficiencyAtInjection),
                            displacement(),
                            CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT
                        );
                        errorCode = doCalc(opConditions, ratio, theData);

                        // The flash-tank quality q sets the vapour the tank releases; what
                        // injection does not take is bypassed: bypass = q × (main + inj) − inj.
                        // For example main 100, inj 20 and q 0.3 give 36 − 20 = 16 bypassed and 84
                        // left as main flow.
                        var main_mf = getValue(Params.MassFlow);
                        var inj_mf = getValue(Params.InjectionMassFlow);
                        var total_mf = main_mf + inj_mf;
                        var v1 = opConditions.isTranscrit(refrigerant) ? opConditions.CoolGasTemperature : opConditions.CondensingTemperature;
                        var quality = refrigerant.computeVapourQualityInFlashTank(v1, opConditions.CondensingPressure, opConditions.TLO);
                        var corr_main_mf = main_mf - (quality * total_mf - inj_mf);
                        ByPassMassflow = main_mf - corr_main_mf;

                        double h1;
                        // Suction enthalpy at the saved suction temperature uses the vapour or
                        // liquid form, depending on whether the specific volume reaches the
                        // critical volume.
                        if (refrigerant.p1_v_V(saveSuctionTemp, opConditions.EvaporatingPressure) >= refrigerant.critVol)
                        {
                            h1 = refrigerant.p1_h_V(saveSuctionTemp, opConditions.EvaporatingPressure);
                        }
                        else
                        {
                            h1 = refrigerant.p1_h_L(saveSuctionTemp, opConditions.EvaporatingPressure);
                        }
                        double h2;
                        // ReSharper disable once PossibleInvalidOperationException
                        if (getValue(Params.IntermediatePressure) >= refrigerant.critPress)
                        {
                            h2 = refrigerant.p1_h_V(opConditions.TLO - SATURATION_TWEAK, getValue(Params.IntermediatePressure));
                        }
                        else
                        {
                            h2 = refrigerant.p1_h_L(opConditions.TLO - SATURATION_TWEAK, getValue(Params.IntermediatePressure));
                        }

                        // Capacity is rebuilt from the corrected main flow and the enthalpy rise
                        // from flash-tank liquid to suction, divided by 1000.
                        setValue(Params.Capacity, (corr_main_mf * (h1 - h2)) / 1000.0);
                    }
                    else
                    {
                        // ReSharper disable once PossibleInvalidOperationException
                        opConditions.TLO = refrigerant.p1_t_B(getValue(Params.IntermediatePressure));
                    }

                    // check if Tdis is not above the limits and compressor can cope with intermediate mode - sizes the flash tank
                    if (getValue(Params.DischargeTemp) > 135.0)
                    {
                        // Discharge above 135 is brought down by liquid injection. The excess
                        // enthalpy (h at Tdis − h at 135) × mass flow sets how much flash-tank
                        // liquid must be injected, and capacity loses that excess / 1000.
                        // Superheat is then recomputed and discharge capped at 135. For example an
                        // excess of 20 at flow 50 gives 1000, and with h135 − h3 = 260 about 3.85
                        // is injected.
                        var mf = getValue(Params.MassFlow);
                        double hdis, hisdis;
                        // At or above the critical pressure, the vapour-form property call is used
                        // for both discharge enthalpies.
                        if (opConditions.pressDis >= refrigerant.critPress)
                        {
                            hdis = refrigerant.p1_h_V(getValue(Params.DischargeTemp), opConditions.pressDis);
                            hisdis = refrigerant.p1_h_V(135.0, opConditions.pressDis);
                        }
                        else
                        {
                            hdis = refrigerant.p1_h_L(getValue(Params.DischargeTemp), opConditions.pressDis);
                            hisdis = refrigerant.p1_h_L(135.0, opConditions.pressDis);
                        }
                        double h3;
                        // ReSharper disable once PossibleInvalidOperationException
                        if (getValue(Params.IntermediatePressure) >= refrigerant.critPress)
                        {
                            h3 = refrigerant.p1_h_V(opConditions.TLO - SATURATION_TWEAK, getValue(Params.IntermediatePressure));
                        }
                        else
                        {
                            h3 = refrigerant.p1_h_L(opConditions.TLO - SATURATION_TWEAK, getValue(Params.IntermediatePressure));
                        }

                        var hdiff = (hdis - hisdis) * mf;

                        LiquidInjectionMassflow = hdiff / (hisdis - h3);
                        setValue(Params.Capacity, getValue(Params.Capacity) - hdiff / 1000);

                        opConditions.RecomputeCompressorSuperheatFromInjectionBypass(refrigerant, opConditions.SuctionGasReturnTemperature,
                            // ReSharper disable once PossibleInvalidOperationException
                            getValue(Params.IntermediatePressure), getValue(Params.MassFlow), LiquidInjectionMassflow, ByPassMassflow, CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT);
                        setValue(Params.DischargeTemp, 135.0);
                    }

                    setValue(Params.FlashTankTemp, opConditions.TLO);
                    setValue(Params.LiquidTemp, opConditions.TLO);
                }
                else
                {
                    // Economizer circuit. An intermediate-pressure refusal also switches to
                    // system-less, but here the approach is kept in the flash-tank liquid
                    // temperature and doCalc runs only once.
                    if (errorCode == ErrorCode.IntermediatePressValueNotAllowed || errorCode == ErrorCode.MaximumIntermediatePressInUse)
                    {
                        // Switch to system less mode
                        opConditions.EviSetup = MusselEviSetupOptions.SystemLess;
                        // ReSharper disable once PossibleInvalidOperationException
                        opConditions.TLO = refrigerant.p1_t_B(OpConditions.MaxAllowedIntermediatePressure(opConditions.CondensingPressure)) + opConditions.deltaTHX;
                        errorCode = doCalc(opConditions, ratio, theData);
                    }

                    var main_mf = getValue(Params.MassFlow);
                    // ReSharper disable once PossibleInvalidOperationException
                    var h1 = refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, opConditions.EvaporatingPressure);
                    // ReSharper disable once PossibleInvalidOperationException
                    var h2 = refrigerant.p1_h_L(refrigerant.p1_t_B(opConditions.FlashTankAbsPressure), -1);

                    // ReSharper disable once PossibleInvalidOperationException
                    if (opConditions.FlashTankAbsPressure < opConditions.pressDis)
                    {
                        // Bypass flow is computed only when the flash tank is below discharge
                        // pressure, and is clamped at zero.
                        var h4 = refrigerant.p1_h_L(getValue(Params.LiquidTemp), opConditions.pressDis);
                        var h5 = refrigerant.p1_h_V(getValue(Params.FlashTankTemp), opConditions.FlashTankAbsPressure);
                        ByPassMassflow = Math.Max((h4 * main_mf - h2 * main_mf) / (h5 - h4), 0);
                    }

                    // ReSharper disable once PossibleInvalidOperationException
                    if (getValue(Params.DischargeTemp) > 135.0)
                    {
                        double h3, h6;

                        if (opConditions.pressDis >= refrigerant.critPress)
                        {
                            h3 = refrigerant.p1_h_V(getValue(Params.DischargeTemp), opConditions.pressDis);
                            h6 = refrigerant.p1_h_V(135.0, opConditions.pressDis);
                        }
                        else
                        {
                            h3 = refrigerant.p1_h_L(getValue(Params.DischargeTemp), opConditions.pressDis);
                            h6 = refrigerant.p1_h_L(135.0, opConditions.pressDis);
                        }
                        // Liquid injection flow needed to bring discharge to 135: the excess
                        // enthalpy divided by the enthalpy the injected liquid can absorb.
                        LiquidInjectionMassflow = (h3 - h6) * main_mf / (h6 - h2);
                        setValue(Params.DischargeTemp, 135.0);
                    }

                    // Capacity is the main flow less bypass and injection, times the refrigeration
                    // effect, divided by 1000.
                    var new_main_mf = main_mf - ByPassMassflow - LiquidInjectionMassflow;
                    setValue(Params.Capacity, new_main_mf / 1000.0 * (h1 - h2)); // Compressor capacity are in kW
                }

                // The injection-flow intermediate-pressure code is cleared on this path, so
                // calcComp does not zero the results for it.
                if (errorCode == ErrorCode.IntermediatePressValueNotAllowedInjMf)
                {
                    errorCode = ErrorCode.NoError;
                }

                setValue(Params.HeatingCapacity, getValue(Params.Capacity) + getValue(Params.Power) * hIncreasePowerRatio);
                // in KW: comp power = 0.95 Pel

                //update COP value
                if (getValue(Params.Power) < -EPSILON || getValue(Params.Power) > EPSILON)
                {
                    // COP is set to -1 when power is within EPSILON of zero.
                    setValue(Params.COP, getValue(Params.Capacity) / getValue(Params.Power));
                }
                else
                {
                    setValue(Params.COP, -1);
                }

                setValue(Params.ByPassMassFlow, ByPassMassflow);

                setValue(Params.LiquidInjectionMassFlow, LiquidInjectionMassflow);

                // These values are read from the conditions after the superheat, suction
                // temperature and mode changes above, so they describe the reworked circuit.
                setValue(Params.CompressorSuperheat, opConditions.Superheat);

                setValue(Params.CompressorSuctionTemp, opConditions.SuctionGasReturnTemperature);

                setValue(Params.CoolGasTemp, opConditions.CoolGasTemperature);

                setValue(Params.DischAbsPressure, opConditions.pressDis);

                setValue(Params.Subcooling, opConditions.Subcooling);

                // Condensing temperature is written only below critical pressure, and as 0
                // otherwise.
                if (opConditions.pressDis < refrigerant.critPress)
                {
                    setValue(Params.CondTemp, opConditions.CondensingTemperature);
                }
                else
                {
                    setValue(Params.CondTemp, 0);
                }

                return errorCode;
            }
            catch (Exception)
            {
                // Any exception from the property calls ends the calculation as NoApplication;
                // values already written are left in place.
                return ErrorCode.NoApplication;
            }
        }

        /// <summary>
        /// Conditions driven by evaporating temperature are calculated as given. Otherwise the
        /// conditions switch to dew-point protocol and the cycle is recalculated before doCalc, so
        /// doCalc's mid-point branch is not taken. The switch stays on the conditions object.
        /// </summary>
        private ErrorCode CalculateMidPointEvi(OpConditions opConditions, double ratio)
        {
            ErrorCode errorCode = ErrorCode.NoError;
            if (opConditions.useEvapTemp)
            {
                errorCode = doCalc(opConditions, ratio, data);
                //the operating condition are independent
            }
            else
            {
                opConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint; //make sure we use dew and bubble temp for calculating the glide
                opConditions.calculateCycle(refrigerant); //update the operating condition for dew
                errorCode = doCalc(opConditions, ratio, data);
            }
            return errorCode;
        }

        //Performs calculation of all envelope points at given operating conditions
        //opConditions - The operating conditions to calculate for
        //ratio - The ratio used to denormalize calculated values
        private ErrorCode doCalc(OpConditions opConditions, double ratio, PerformanceData theData)
        {
            // Evaluates one PerformanceData set at the conditions and writes all results with
            // setValue. It derives pressures and dew, bubble and mid temperatures, runs the
            // envelope checks, and computes rated values with the formula chosen by valid_data. An
            // EVI or non-EVI block then corrects them to the actual suction state, applies the
            // correction factors and stores everything. Early returns leave earlier values in
            // place, and a successful return may still carry a non-fatal status.
            if ((theData == null) || (theData.disp == 0)) return ErrorCode.NoData;

            double vnom = getVNom();

            // Open compressors get phase 0, which later skips power-factor and current derivation.
            int phase = powerSupply.phases;
            if (data.comp_typ == CompressorType.OPEN)
                phase = 0;
            // Non-ECO models use the saturated subcooling from the conditions, and plain ECO
            // models use none. The ECO3K flag test that follows overrides both and caps the value
            // at MAXADDSCEVI for EVI models or at 3 otherwise; for example an ECO+ non-EVI model
            // with 5 K gets 3.
            double sub = 0;
            if (!isECO())
            {
                sub = opConditions.satSub;
            }
            else
            {
                sub = 0;
            }
            if (((data.comp_sub_typ & CompressorSubType.ECO3K) != 0)) //ECO+
            {
                sub = opConditions.satSub;
                if (isEVI())
                {
                    if (sub > MAXADDSCEVI)
                        sub = MAXADDSCEVI;
                }
                else
                {
                    if (sub > 3)
                        sub = 3;
                }
            }
            var suc = opConditions.satSuc;

            var dis = opConditions.satDis;

            // Simple (non-advanced) conditions take the saturation temperatures from the dew
            // points of the given pressures, unless useEvapTemp or useCondTemp is set. They never
            // carry a heat gain.
            if (!opConditions.advanced)
            {
                if (!opConditions.useEvapTemp)
                {
                    suc = refrigerant.p1_t_D(opConditions.EvaporatingPressure);
                }
                if (!opConditions.useCondTemp)
                {
                    dis = refrigerant.p1_t_D(opConditions.CondensingPressure);
                }
            }
            if (!opConditions.advanced)
            {
                opConditions.heatgain = 0;
            }

            var isTranscritMode = opConditions.isTranscrit(refrigerant);

            double disp = displacement();
            // Digital and 50 Hz-derived models use the data set's own displacement, without
            // frequency or speed scaling. method101 further scales it by loading; for example 20
            // at 60 % gives 12. displacement() is still called first, with its RequiredHzSpeed
            // side effect.
            if (isDigital() || isCalculatedFrom50Hz())
            {
                disp = theData.disp;
                if ((capacityControl() == CapControlMethod.method101) && requiredLoading > 0)
                {
                    disp *= (requiredLoading / 100.0);
                }
            }

            // Outputs that a branch does not compute stay 0 and are written as 0; tvi always does,
            // and the injection values do for non-EVI formats.
            double massFlow = 0;
            double volEff = 0;
            double isenEff = 0;
            double heatingCap = 0;
            double powerFactor = 0;
            double tsiDew = 0;
            double vapourOutTemp = 0;
            double interSatTemp = 0;
            double injMassFlow = 0;
            double subcoolerCap = 0;
            double coolCap = 0;
            double power = 0;
            double current = 0;
            double dischargeTemp = 0;
            double hSuction = 0;
            double hDischarge = 0;
            double sSuction = 0;
            double sDischarge = 0;
            double heatRejection = 0;
            double interBubbleTemp = 0;
            double tsiBubble = 0;
            double ratedInterPress = 0;
            double interPress = 0;
            double tvi = 0;
            double hWork = 0;
            double condLiquidTemp = 0;
            double volEff2Stage = 0;
            double volEffInj = 0;
            double interVapourTemp = 0;

            // Clears the refrigerant's error flags so the later checks see only errors raised
            // during this calculation.
            refrigerant.ref_error = false;
            refrigerant.cumerror = false;

            // Flash-tank and economizer setups apply only to EVI models with valid_data 8 or 9;
            // system-less applies to any EVI model.
            var useFlashTank = (opConditions.EviSetup == MusselEviSetupOptions.FlashTank) && isEVI() && (theData.valid_data == 8 || theData.valid_data == 9);
            var systemLess = (opConditions.EviSetup == MusselEviSetupOptions.SystemLess) && isEVI();
            var useEconomizer = (opConditions.EviSetup == MusselEviSetupOptions.EconomizerHX) && isEVI() && (theData.valid_data == 8 || theData.valid_data == 9);

            // Mid-point handling applies only to refrigerants whose glide marker is not 'N'.
            var useMiddleCondition = (opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint) && (refrigerant.glide != 'N');

            double evapMidTemp, condMidTemp;
            double evapDewTemp = suc;
            double evapTemp = suc;
            double condDewTemp, condBubbleTemp;
            double checkEvapTemp = suc;
            double checkCondTemp = dis;
            double evapPress, condPress;
            // Mid-point protocol: suc and dis are mid temperatures, and pressures come from
            // getPressFromMid. EVI models pass 0.6 × (condensing dew − evaporating dew) as the
            // subcooling argument, e.g. (40 − (−10)) × 0.6 = 30; other models pass the actual
            // subcooling. Dew and bubble temperatures are then read back from those pressures.
            if (useMiddleCondition)
            {
                //suction and discharge are given as middle conditions
                evapMidTemp = suc;
                condMidTemp = dis;
                if (isEVI())
                {
                    evapDewTemp = refrigerant.p1_t_D(opConditions.EvaporatingPressure);
                    condDewTemp = refrigerant.p1_t_D(opConditions.CondensingPressure);
                    refrigerant.getPressFromMid(evapMidTemp, condMidTemp, (condDewTemp - evapDewTemp) * 0.6, out evapPress, out condPress);
                }
                else
                {
                    refrigerant.getPressFromMid(evapMidTemp, condMidTemp, sub, out evapPress, out condPress);
                }
                evapDewTemp = refrigerant.p1_t_D(evapPress);
                condBubbleTemp = refrigerant.p1_t_B(condPress);
                condDewTemp = refrigerant.p1_t_D(condPress);
            }
            else if (refrigerant.glide != 'N')
            {
                //dew conditions, middle conditions are derived
                evapDewTemp = suc;
                // Gliding refrigerant in dew protocol: suc and dis are dew temperatures, pressures
                // follow from them, and mid temperatures are derived with the same subcooling
                // rule.
                condDewTemp = dis;
                evapPress = refrigerant.p1_p_D(suc);
                condPress = refrigerant.p1_p_D(dis);
                condBubbleTemp = refrigerant.p1_t_B(condPress);
                if (isEVI())
                    refrigerant.getMidFromPress(evapPress, condPress, (condDewTemp - evapDewTemp) * 0.6, out evapMidTemp, out condMidTemp);
                else
                    refrigerant.getMidFromPress(evapPress, condPress, sub, out evapMidTemp, out condMidTemp);
            }
            else
            {
                // Without glide, one temperature serves as dew, bubble and mid.
                evapPress = refrigerant.p1_p_D(suc);
                evapMidTemp = suc;
                // Transcritical and CO2-unit conditions keep the given discharge pressure, because
                // a saturation lookup cannot reproduce it.
                if (isTranscritMode || opConditions.useCO2UnitPressure)
                {
                    // keep the CO2 unit intended pressure instead of recomputing it, it doesn't match with this equation otherwise
                    condPress = opConditions.CondensingPressure;
                }
                else
                {
                    condPress = refrigerant.p1_p_D(dis);
                }
                condMidTemp = dis;
                evapDewTemp = evapMidTemp;
                evapTemp = evapMidTemp;
                checkEvapTemp = evapMidTemp;
                checkCondTemp = condMidTemp;
                condBubbleTemp = condMidTemp;
                condDewTemp = condMidTemp;
            }

            double work;
            // For gliding refrigerants, the evaporating temperature used by the polynomials is the
            // mid temperature at the data's rated subcooling. When the actual subcooling is within
            // 0.1 of the rated one, the mid value already derived is reused. The condensing output
            // is discarded.
            if (refrigerant.glide != 'N')
            {
                if (Math.Abs(data.subcooling - sub) < CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT)
                {
                    evapTemp = evapMidTemp;
                }
                else if (isEVI())
                {
                    refrigerant.getMidFromPress(evapPress, condPress, (condDewTemp - evapDewTemp) * 0.6, out evapTemp, out work);
                }
                else
                {
                    refrigerant.getMidFromPress(evapPress, condPress, data.subcooling, out evapTemp, out work);
                }
            }

            // Suction gas temperature and superheat are derived from each other against the
            // evaporating dew temperature; for example dew −10 with superheat 10 gives 0.
            double sgr, sht;
            if (opConditions.useSGR)
            {
                sgr = opConditions.SuctionGasReturnTemperature;
                sht = sgr - evapDewTemp;
            }
            else
            {
                sht = opConditions.Superheat;
                sgr = evapDewTemp + sht;
            }

            // Liquid temperature is the gas-cooler outlet when transcritical, and the bubble point
            // minus subcooling otherwise, e.g. 40 − 5 = 35.
            double tliq;
            if (isTranscritMode)
            {
                tliq = opConditions.CoolGasTemperature;
            }
            else
            {
                tliq = condBubbleTemp - sub;
            }

            var flashTankAbsPressure = opConditions.FlashTankAbsPressure;

            double liquidTemp = tliq;
            // A non-EVI liquid colder than the evaporating mid temperature is rejected, except in
            // transcritical operation.
            if (!isEVI())
            {
                liquidTemp = tliq;
                if (tliq < evapMidTemp && !isTranscritMode)
                {
                    return ErrorCode.LowLiquidTemp;
                }
            }

            //suction off-envelope condition
            if (sgr > 76)
            {
                // Suction gas above 76 is off-envelope. A refrigerant error raised by the property
                // calls so far also ends the calculation.
                return ErrorCode.HighSuperheat;
            }
            if (refrigerant.cumerror)
            {
                return ErrorCode.NoApplication;
            }
            ErrorCode status;
            // Envelope check at the given temperatures. Only a false result with a fatal status
            // stops here; a non-fatal status is kept and returned at the end.
            if (!appcheck(checkEvapTemp, checkCondTemp, condPress, sgr, sht, RequiredHzSpeed, theData, out status, opConditions.IsCO2UnitOpConds) && status >= ErrorCode.FirstFatalError)
            {
                return status;
            }

            // rated suction gas temperature
            double gasTemp;
            // Rated gas temperature is absolute when tempType is 0, and otherwise a superheat over
            // the evaporating dew, e.g. −10 + 20 = 10.
            if (theData.tempType == 0)
            {
                gasTemp = theData.gasTemp;
            }
            else
            {
                gasTemp = evapDewTemp + theData.gasTemp;
            }

            double hLiquid;
            double qEvap = 0;

            // Non-injection formats use the rated refrigeration effect from liquid at the data's
            // rated subcooling (vapour form at the gas-cooler outlet when transcritical). The
            // injection formats compute qEvap inside their own case.
            if (theData.valid_data != 3 && theData.valid_data != 4 && theData.valid_data != 8 && theData.valid_data != 9)
            {
                if (isTranscritMode)
                {
                    hLiquid = refrigerant.p1_h_V(tliq, condPress);
                }
                else
                {
                    hLiquid = refrigerant.p1_h_L(condBubbleTemp - theData.subcooling, condPress);
                }
                qEvap = refrigerant.p1_h_V(gasTemp, evapPress) - hLiquid; // evaporation entalphy
            }
            double hxSuper;
            double approach;
            // Heat-exchanger superheat and approach are zero for a flash tank, taken from the
            // conditions for an economizer, and 5 K each otherwise. System-less models replace
            // them later.
            if (useFlashTank)
            {
                hxSuper = 0;
                approach = 0;
            }
            else if (useEconomizer)
            {
                hxSuper = opConditions.HXsh;
                approach = opConditions.deltaTHX;
            }
            else
            {
                hxSuper = 5;
                approach = 5;
            }

            double ratedVolEff = 0;
            double volFlow = 0;
            double ratedMassFlow = 0;
            double ratedCap = 0;
            double ve2Corr = 0;
            double ieCorr = 0;
            // t0 and tk are the polynomial variables. Their units depend on the format: Celsius or
            // Fahrenheit temperatures, except in formats 6 and 8, where tk is the condensing
            // pressure.
            double t0, tk, t0Sq, t0Cu, tkSq, tkCu;
            double hxLiquidTemp = tliq;
            double liquidOutTemp = tliq;

            // Rated values by data format. Each case ends with rated capacity, rated mass flow,
            // rated volumetric efficiency, power and usually current.
            switch (theData.valid_data)
            {
                // Physical model. Volumetric efficiency × displacement gives volume flow, and the
                // specific volume at rated gas temperature turns it into mass flow. Power is
                // isentropic power plus clutch loss plus built-in loss.
                case 0: //normal compressor calculation
                    ratedVolEff = voleff(evapPress, condPress, theData);
                    volFlow = ratedVolEff * theData.disp;
                    ratedMassFlow = volFlow / refrigerant.p1_v_V(gasTemp, evapPress);
                    ratedCap = ratedMassFlow * qEvap;
                    power = refrigerant.p1_isen(volFlow, evapPress, condPress, refrigerant.dnisen) + closs(evapPress, condPress, evapDewTemp, condMidTemp, theData) + build_in(theData.comp_typ, refrigerant.dnisen, theData.rotind, evapPress, condPress, volFlow);
                    current = crcur(vnom, power, theData);
                    break;
                // Nine-term datapool form in Kelvin and pressure; for example 40 °C condensing
                // enters as 313.15. Capacity and power are scaled by 0.001 when their status bit 0
                // is set, and mass flow and volumetric efficiency are derived back from capacity.
                case 1: //datapool format
                    double condK = condMidTemp + KELVIN;
                    double evapK = evapTemp + KELVIN;
                    double evapPressRoot = Math.Sqrt(evapPress);

                    ratedCap = theData.coeffCap[0] +
                        theData.coeffCap[1] * condK +
                        theData.coeffCap[2] * evapK +
                        theData.coeffCap[3] * condPress +
                        theData.coeffCap[4] * evapPress +
                        theData.coeffCap[5] * condK * evapK +
                        theData.coeffCap[6] * evapPress * condPress +
                        theData.coeffCap[7] * condPress / evapPressRoot +
                        theData.coeffCap[8] * evapPressRoot;

                    if ((theData.coeffStatus[0] & 1) != 0)
                        ratedCap *= 0.001;

                    ratedMassFlow = ratedCap / qEvap;
                    volFlow = ratedMassFlow * refrigerant.p1_v_V(gasTemp, evapPress);
                    ratedVolEff = volFlow / disp;

                    power = theData.coeffPel[0] +
                        theData.coeffPel[1] * condK +
                        theData.coeffPel[2] * evapK +
                        theData.coeffPel[3] * condPress +
                        theData.coeffPel[4] * evapPress +
                        theData.coeffPel[5] * condK * evapK +
                        theData.coeffPel[6] * evapPress * condPress +
                        theData.coeffPel[7] * condPress / evapPressRoot +
                        theData.coeffPel[8] * evapPressRoot;
                    if ((theData.coeffStatus[1] & 1) != 0)
                        power *= 0.001;

                    current = theData.coeffI[0] +
                        theData.coeffI[1] * condK +
                        theData.coeffI[2] * evapK +
                        theData.coeffI[3] * condPress +
                        theData.coeffI[4] * evapPress +
                        theData.coeffI[5] * condK * evapK +
                        theData.coeffI[6] * evapPress * condPress +
                        theData.coeffI[7] * condPress / evapPressRoot +
                        theData.coeffI[8] * evapPressRoot;
                    break;
                case 2:
                case 10:
                    // Ten-term cubic in evaporating (t0) and condensing (tk) temperature. Status
                    // bit 2 selects dew temperatures, otherwise mid temperatures are used. Bit 0
                    // means the coefficients expect Fahrenheit, so −10 becomes 14.
                    if ((theData.coeffStatus[0] & 4) != 0)
                    {
                        t0 = evapDewTemp;
                        tk = condDewTemp;
                    }
                    else
                    {
                        t0 = evapTemp;
                        tk = condMidTemp;
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        t0 = t0 * 1.8 + 32.0;
                        tk = tk * 1.8 + 32.0;
                    }

                    t0Sq = t0 * t0;
                    t0Cu = t0 * t0Sq;
                    tkSq = tk * tk;
                    tkCu = tk * tkSq;
                    ratedCap = theData.coeffCap[0] + theData.coeffCap[1] * t0 + theData.coeffCap[2] * tk + theData.coeffCap[3] * t0Sq +
                        theData.coeffCap[4] * t0 * tk + theData.coeffCap[5] * tkSq + theData.coeffCap[6] * t0Cu +
                        theData.coeffCap[7] * tk * t0Sq + theData.coeffCap[8] * t0 * tkSq + theData.coeffCap[9] * tkCu;
                    // Cap-control data adjusts each polynomial for speed and loading before unit
                    // scaling. Capacity with bit 0 set is divided by 3412.14, and bit 1 scales it
                    // by 0.001.
                    if (theData.CapControlData != null)
                        ratedCap = theData.CapControlData.getCapacity(ratedCap, RequiredHzSpeed, requiredLoading, t0, tk);
                    if ((theData.coeffStatus[0] & 1) == 1)
                        ratedCap = ratedCap / 3412.14;
                    if ((theData.coeffStatus[0] & 2) == 2)
                        ratedCap = ratedCap * .001;

                    power = theData.coeffPel[0] + theData.coeffPel[1] * t0 + theData.coeffPel[2] * tk + theData.coeffPel[3] * t0Sq +
                        theData.coeffPel[4] * t0 * tk + theData.coeffPel[5] * tkSq + theData.coeffPel[6] * t0Cu +
                        theData.coeffPel[7] * tk * t0Sq + theData.coeffPel[8] * t0 * tkSq + theData.coeffPel[9] * tkCu;
                    if (theData.CapControlData != null)
                        power = theData.CapControlData.getPower(power, RequiredHzSpeed, requiredLoading, t0, tk);
                    // Methods 3 and 4 derive current from power before power is scaled by 0.001,
                    // so they see the raw polynomial value.
                    if (capacityControl() == CapControlMethod.method3 || capacityControl() == CapControlMethod.method4)
                        current = theData.CapControlData.getCurrentFromPower(power);
                    if ((theData.coeffStatus[1] & 3) != 0)
                        power = power * .001;

                    // valid_data 10 subtracts power from the polynomial capacity before mass flow
                    // is derived.
                    if (theData.valid_data == 10)
                        ratedCap -= power;

                    ratedMassFlow = ratedCap / qEvap;
                    volFlow = ratedMassFlow * refrigerant.p1_v_V(gasTemp, evapPress);
                    ratedVolEff = volFlow / disp;

                    // Digital models below full load report no current, and methods 3 and 4 keep
                    // the power-derived current. The rest evaluate the current polynomial,
                    // adjusted by cap-control for methods 1 and 2.
                    if (isDigital() && requiredLoading < 100)
                        current = 0;
                    else if (capacityControl() != CapControlMethod.method3 && capacityControl() != CapControlMethod.method4)
                    {
                        current = theData.coeffI[0] + theData.coeffI[1] * t0 + theData.coeffI[2] * tk + theData.coeffI[3] * t0Sq +
                            theData.coeffI[4] * t0 * tk + theData.coeffI[5] * tkSq + theData.coeffI[6] * t0Cu +
                            theData.coeffI[7] * tk * t0Sq + theData.coeffI[8] * t0 * tkSq + theData.coeffI[9] * tkCu;
                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, t0, tk);
                        }
                    }
                    break;
                // Same capacity, power and current evaluation as format 2. In addition, the
                // mass-flow coefficients give the intermediate saturation temperature.
                case 3:
                    if ((theData.coeffStatus[0] & 4) != 0)
                    {
                        t0 = evapDewTemp;
                        tk = condDewTemp;
                    }
                    else
                    {
                        t0 = evapTemp;
                        tk = condMidTemp;
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        t0 = t0 * 1.8 + 32.0;
                        tk = tk * 1.8 + 32.0;
                    }

                    t0Sq = t0 * t0;
                    t0Cu = t0 * t0Sq;
                    tkSq = tk * tk;
                    tkCu = tk * tkSq;
                    ratedCap = theData.coeffCap[0] + theData.coeffCap[1] * t0 + theData.coeffCap[2] * tk + theData.coeffCap[3] * t0Sq +
                        theData.coeffCap[4] * t0 * tk + theData.coeffCap[5] * tkSq + theData.coeffCap[6] * t0Cu +
                        theData.coeffCap[7] * tk * t0Sq + theData.coeffCap[8] * t0 * tkSq + theData.coeffCap[9] * tkCu;
                    if (theData.CapControlData != null)
                        ratedCap = theData.CapControlData.getCapacity(ratedCap, RequiredHzSpeed, requiredLoading, t0, tk);
                    if ((theData.coeffStatus[0] & 1) == 1)
                        ratedCap = ratedCap / 3412.14;
                    if ((theData.coeffStatus[0] & 2) == 2)
                        ratedCap = ratedCap * .001;

                    power = theData.coeffPel[0] + theData.coeffPel[1] * t0 + theData.coeffPel[2] * tk + theData.coeffPel[3] * t0Sq +
                        theData.coeffPel[4] * t0 * tk + theData.coeffPel[5] * tkSq + theData.coeffPel[6] * t0Cu +
                        theData.coeffPel[7] * tk * t0Sq + theData.coeffPel[8] * t0 * tkSq + theData.coeffPel[9] * tkCu;
                    if (theData.CapControlData != null)
                        power = theData.CapControlData.getPower(power, RequiredHzSpeed, requiredLoading, t0, tk);
                    if (capacityControl() == CapControlMethod.method3 || capacityControl() == CapControlMethod.method4)
                        current = theData.CapControlData.getCurrentFromPower(power);
                    if ((theData.coeffStatus[1] & 3) != 0)
                        power = power * .001;

                    if (isDigital() && requiredLoading < 100)
                        current = 0;
                    else if (capacityControl() != CapControlMethod.method3 && capacityControl() != CapControlMethod.method4)
                    {
                        current = theData.coeffI[0] + theData.coeffI[1] * t0 + theData.coeffI[2] * tk + theData.coeffI[3] * t0Sq +
                            theData.coeffI[4] * t0 * tk + theData.coeffI[5] * tkSq + theData.coeffI[6] * t0Cu +
                            theData.coeffI[7] * tk * t0Sq + theData.coeffI[8] * t0 * tkSq + theData.coeffI[9] * tkCu;
                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, t0, tk);
                        }
                    }

                    // intermediate saturation temperature
                    interSatTemp = theData.coeffMf[0] + theData.coeffMf[1] * t0 + theData.coeffMf[2] * tk + theData.coeffMf[3] * t0Sq +
                        theData.coeffMf[4] * t0 * tk + theData.coeffMf[5] * tkSq + theData.coeffMf[6] * t0Cu +
                        theData.coeffMf[7] * tk * t0Sq + theData.coeffMf[8] * t0 * tkSq + theData.coeffMf[9] * tkCu;
                    // The mass-flow polynomial just evaluated is the intermediate saturation
                    // temperature. It is adjusted by cap-control for methods 1 and 2, and
                    // converted back to Celsius when the coefficients are in Fahrenheit.
                    if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                    {
                        interSatTemp = theData.CapControlData.getMassFlow(interSatTemp, RequiredHzSpeed, requiredLoading, t0, tk);
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                        interSatTemp = (interSatTemp - 32.0) / 1.8;

                    // Rated intermediate pressure comes from that dew temperature. The economizer
                    // liquid is taken 5 K above its bubble point and the injected vapour 5 K above
                    // saturation; mass flow follows from capacity over the refrigeration effect of
                    // that liquid.
                    ratedInterPress = refrigerant.p1_p_D(interSatTemp);
                    interBubbleTemp = refrigerant.p1_t_B(ratedInterPress);
                    hxLiquidTemp = interBubbleTemp + 5;
                    interVapourTemp = interSatTemp + 5;
                    hLiquid = refrigerant.p1_h_L(hxLiquidTemp, condPress);
                    qEvap = refrigerant.p1_h_V(gasTemp, evapPress) - hLiquid;
                    ratedMassFlow = ratedCap / qEvap;
                    volFlow = ratedMassFlow * refrigerant.p1_v_V(gasTemp, evapPress);
                    ratedVolEff = volFlow / disp;
                    break;
                // Capacity and mass flow both come from polynomials, so the refrigeration effect
                // is their quotient. From it the liquid enthalpy and temperature are solved, and
                // the intermediate pressure is placed at the bubble point 5 K below that liquid.
                case 4:
                    if ((theData.coeffStatus[0] & 4) != 0)
                    {
                        t0 = evapDewTemp;
                        tk = condDewTemp;
                    }
                    else
                    {
                        t0 = evapTemp;
                        tk = condMidTemp;
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        t0 = t0 * 1.8 + 32.0;
                        tk = tk * 1.8 + 32.0;
                    }

                    t0Sq = t0 * t0;
                    t0Cu = t0 * t0Sq;
                    tkSq = tk * tk;
                    tkCu = tk * tkSq;
                    ratedCap = theData.coeffCap[0] + theData.coeffCap[1] * t0 + theData.coeffCap[2] * tk + theData.coeffCap[3] * t0Sq +
                        theData.coeffCap[4] * t0 * tk + theData.coeffCap[5] * tkSq + theData.coeffCap[6] * t0Cu +
                        theData.coeffCap[7] * tk * t0Sq + theData.coeffCap[8] * t0 * tkSq + theData.coeffCap[9] * tkCu;
                    if (theData.CapControlData != null)
                        ratedCap = theData.CapControlData.getCapacity(ratedCap, RequiredHzSpeed, requiredLoading, t0, tk);

                    if ((theData.coeffStatus[0] & 1) == 1)
                        ratedCap = ratedCap / 3412.14;
                    if ((theData.coeffStatus[0] & 2) == 2) // kW
                        ratedCap = ratedCap * .001;

                    ratedMassFlow = theData.coeffMf[0] + theData.coeffMf[1] * t0 + theData.coeffMf[2] * tk + theData.coeffMf[3] * t0Sq +
                        theData.coeffMf[4] * t0 * tk + theData.coeffMf[5] * tkSq + theData.coeffMf[6] * t0Cu +
                        theData.coeffMf[7] * tk * t0Sq + theData.coeffMf[8] * t0 * tkSq + theData.coeffMf[9] * tkCu;
                    if (theData.CapControlData != null)
                        ratedMassFlow = theData.CapControlData.getMassFlow(ratedMassFlow, RequiredHzSpeed, requiredLoading, t0, tk);
                    // Mass-flow unit code 1 scales by 0.000126 and code 2 by 0.001; other codes
                    // leave the value as computed.
                    if (theData.coeffStatus[3] == 1) // lb/s
                        ratedMassFlow = ratedMassFlow * .000126;
                    if (theData.coeffStatus[3] == 2) // kg/s
                        ratedMassFlow = ratedMassFlow * .001;

                    qEvap = ratedCap / ratedMassFlow;
                    hLiquid = refrigerant.p1_h_V(gasTemp, evapPress) - qEvap;
                    hxLiquidTemp = refrigerant.p1_t_liqH(condPress, hLiquid);

                    interBubbleTemp = hxLiquidTemp - 5;
                    ratedInterPress = refrigerant.p1_p_B(interBubbleTemp);
                    interSatTemp = refrigerant.p1_t_D(ratedInterPress);
                    interVapourTemp = interSatTemp + 5;

                    power = theData.coeffPel[0] + theData.coeffPel[1] * t0 + theData.coeffPel[2] * tk + theData.coeffPel[3] * t0Sq +
                        theData.coeffPel[4] * t0 * tk + theData.coeffPel[5] * tkSq + theData.coeffPel[6] * t0Cu +
                        theData.coeffPel[7] * tk * t0Sq + theData.coeffPel[8] * t0 * tkSq + theData.coeffPel[9] * tkCu;
                    if (theData.CapControlData != null)
                        power = theData.CapControlData.getPower(power, RequiredHzSpeed, requiredLoading, t0, tk);
                    if (capacityControl() == CapControlMethod.method3 || capacityControl() == CapControlMethod.method4)
                        current = theData.CapControlData.getCurrentFromPower(power);
                    if ((theData.coeffStatus[1] & 3) != 0)
                        power = power * .001;

                    if (isDigital() && requiredLoading < 100)
                        current = 0;
                    else if (capacityControl() != CapControlMethod.method3 && capacityControl() != CapControlMethod.method4)
                    {
                        current = theData.coeffI[0] + theData.coeffI[1] * t0 + theData.coeffI[2] * tk + theData.coeffI[3] * t0Sq +
                            theData.coeffI[4] * t0 * tk + theData.coeffI[5] * tkSq + theData.coeffI[6] * t0Cu +
                            theData.coeffI[7] * tk * t0Sq + theData.coeffI[8] * t0 * tkSq + theData.coeffI[9] * tkCu;
                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, t0, tk);
                        }
                    }
                    break;
                // Pressure-ratio format: a ratio above maxpr or below minpdiff is off-envelope.
                // Volumetric efficiency is linear in the ratio, and isentropic efficiency is a
                // polynomial evaluated by Horner's rule; both are in percent.
                case 5: //HGWPs : default datapool format
                    double prat = condPress / evapPress;

                    if ((theData.maxpr > 0.0 && prat > theData.maxpr) || (theData.minpdiff > 0.0 && prat < theData.minpdiff))
                    {
                        return ErrorCode.LowPressureDiff; // press ratio or press diff off-envelope
                    }

                    ratedVolEff = theData.coeffCap[0] + theData.coeffCap[1] * prat;
                    ratedVolEff = ratedVolEff / 100.0;
                    isenEff = 0.0;
                    // Horner evaluation starts from the highest coefficient; for example ratio 3
                    // with coefficients 80 and 2 gives 80 + 2 × 3 = 86, i.e. 0.86 after division.
                    for (int j = 9; j >= 0; j--)
                    {
                        isenEff = prat * isenEff + theData.coeffPel[j];
                    }

                    isenEff = isenEff / 100.0;
                    volFlow = ratedVolEff * theData.disp;
                    ratedMassFlow = volFlow / refrigerant.p1_v_V(gasTemp, evapPress);
                    ratedCap = ratedMassFlow * qEvap;
                    hSuction = refrigerant.p1_h_V(gasTemp, evapPress);
                    work = refrigerant.p1_s_V(gasTemp, evapPress);
                    work = refrigerant.p1_disotrop(gasTemp, tliq, evapPress, condPress, out work);
                    hWork = refrigerant.p1_h_V(work, condPress);
                    // Power is mass flow times the isentropic enthalpy rise, divided by isentropic
                    // efficiency. Current is not modelled for this format.
                    power = ratedMassFlow * (hWork - hSuction) / isenEff;
                    current = 0;
                    break;
                // Formats 6 and 8 use evaporating dew temperature and condensing pressure, not
                // temperature, as the two variables, and mass flow comes from its own polynomial.
                case 6: // open compressor 4-parameters
                case 8: // new digital drives format: split EVI and non EVI
                    t0 = evapDewTemp;
                    t0Sq = t0 * t0;
                    t0Cu = t0 * t0Sq;
                    tk = condPress;
                    tkSq = tk * tk;
                    tkCu = tk * tkSq;
                    ratedMassFlow = theData.coeffMf[0] + theData.coeffMf[1] * t0 + theData.coeffMf[2] * tk + theData.coeffMf[3] * t0Sq +
                        theData.coeffMf[4] * t0 * tk + theData.coeffMf[5] * tkSq + theData.coeffMf[6] * t0Cu +
                        theData.coeffMf[7] * tk * t0Sq + theData.coeffMf[8] * t0 * tkSq + theData.coeffMf[9] * tkCu;

                    if (theData.CapControlData != null)
                        ratedMassFlow = theData.CapControlData.getTLMassFlow(ratedMassFlow, RequiredHzSpeed, t0, tk);

                    volFlow = ratedMassFlow * refrigerant.p1_v_V(gasTemp, evapPress);
                    ratedVolEff = volFlow / disp;

                    power = theData.coeffPel[0] + theData.coeffPel[1] * t0 + theData.coeffPel[2] * tk + theData.coeffPel[3] * t0Sq +
                        theData.coeffPel[4] * t0 * tk + theData.coeffPel[5] * tkSq + theData.coeffPel[6] * t0Cu +
                        theData.coeffPel[7] * tk * t0Sq + theData.coeffPel[8] * t0 * tkSq + theData.coeffPel[9] * tkCu;
                    if (theData.CapControlData != null)
                        power = theData.CapControlData.getTLPower(power, RequiredHzSpeed, t0, tk);
                    if (capacityControl() == CapControlMethod.method3 || capacityControl() == CapControlMethod.method4)
                        current = theData.CapControlData.getCurrentFromPower(power);
                    if ((theData.coeffStatus[1] & 3) != 0)
                        power = power * .001;

                    if (isDigital() && requiredLoading < 100)
                        current = 0;
                    else if (capacityControl() != CapControlMethod.method3 && capacityControl() != CapControlMethod.method4)
                    {
                        current = theData.coeffI[0] + theData.coeffI[1] * t0 + theData.coeffI[2] * tk + theData.coeffI[3] * t0Sq +
                            theData.coeffI[4] * t0 * tk + theData.coeffI[5] * tkSq + theData.coeffI[6] * t0Cu +
                            theData.coeffI[7] * tk * t0Sq + theData.coeffI[8] * t0 * tkSq + theData.coeffI[9] * tkCu;
                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, t0, tk);
                        }
                    }

                    // intermediate saturation temperature
                    interSatTemp = theData.coeffCap[0] + theData.coeffCap[1] * t0 + theData.coeffCap[2] * tk + theData.coeffCap[3] * t0Sq +
                        theData.coeffCap[4] * t0 * tk + theData.coeffCap[5] * tkSq + theData.coeffCap[6] * t0Cu +
                        theData.coeffCap[7] * tk * t0Sq + theData.coeffCap[8] * t0 * tkSq + theData.coeffCap[9] * tkCu;
                    // The capacity coefficients here give the intermediate saturation temperature,
                    // with cap-control adjustment for methods 1 and 2.
                    if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                    {
                        interSatTemp = theData.CapControlData.getCapacity(interSatTemp, RequiredHzSpeed, requiredLoading, t0, tk);
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                        interSatTemp = (interSatTemp - 32.0) / 1.8;

                    // Correction polynomials for second-stage volumetric efficiency and isentropic
                    // efficiency; the EVI block uses them only for valid_data 8.
                    ve2Corr = theData.coeffK_VE2[0] + theData.coeffK_VE2[1] * t0 + theData.coeffK_VE2[2] * tk + theData.coeffK_VE2[3] * t0Sq +
                        theData.coeffK_VE2[4] * t0 * tk + theData.coeffK_VE2[5] * tkSq + theData.coeffK_VE2[6] * t0Cu +
                        theData.coeffK_VE2[7] * tk * t0Sq + theData.coeffK_VE2[8] * t0 * tkSq + theData.coeffK_VE2[9] * tkCu;
                    ieCorr = theData.coeffK_IE[0] + theData.coeffK_IE[1] * t0 + theData.coeffK_IE[2] * tk + theData.coeffK_IE[3] * t0Sq +
                        theData.coeffK_IE[4] * t0 * tk + theData.coeffK_IE[5] * tkSq + theData.coeffK_IE[6] * t0Cu +
                        theData.coeffK_IE[7] * tk * t0Sq + theData.coeffK_IE[8] * t0 * tkSq + theData.coeffK_IE[9] * tkCu;

                    ratedInterPress = refrigerant.p1_p_D(interSatTemp);
                    interBubbleTemp = refrigerant.p1_t_B(ratedInterPress);
                    hxLiquidTemp = interBubbleTemp + 5;
                    interVapourTemp = interSatTemp + 5;

                    hLiquid = refrigerant.p1_h_L(hxLiquidTemp, condPress);
                    qEvap = refrigerant.p1_h_V(gasTemp, evapPress) - hLiquid;
                    ratedCap = ratedMassFlow * qEvap;
                    break;
                // Format 9: the intermediate pressure is either fixed by the system-less
                // liquid-out temperature or solved from a flow and energy balance. Volumetric
                // efficiencies, power and current then use closed-form equations in pressures and
                // speed ratio.
                case 9:  // ip_rp = 1/sqrt(Pd_rp) with Pd_rp = P_ip / P_ev
                {
                    double speedRatio = calcSpeedRatio();

                    // System-less models take the intermediate pressure as the bubble pressure at
                    // TLO minus approach.
                    if (systemLess)
                    {
                        hxSuper = opConditions.HXsh;
                        approach = opConditions.deltaTHX;
                        ratedInterPress = refrigerant.p1_p_B(opConditions.TLO - approach);
                    }
                    else
                    {
                        // compute intermediate pressure
                        status = computeIntermediatePressure(useFlashTank, evapPress, condPress, speedRatio, tliq, sht, hxSuper, approach, theData, opConditions.IsCO2UnitOpConds, out ratedInterPress);
                        if (status >= ErrorCode.FirstFatalError)
                        {
                            return status;
                        }
                    }
                    // voleff uses the intermediate pressure and speed ratio only in its unit code
                    // 6 form.
                    ratedVolEff = voleff(evapPress, condPress, theData, ratedInterPress, speedRatio); // evap vol eff
                    volEffInj = voleffInterm(evapPress, condPress, theData, ratedInterPress, speedRatio); // interm. vol eff
                    power = computePowerForValidDataNine(evapPress, condPress, ratedInterPress);

                    // Unit != SI
                    if ((theData.coeffStatus[1] & 1) != 0)
                        power *= 0.001;

                    // Power was scaled by 0.001 just above when bit 0 of the power unit code is
                    // set. The current equation computes its own unscaled power instead.
                    current = computeCurrentIntensityForValidDataNine(evapPress, condPress, ratedInterPress);

                    volFlow = ratedVolEff * disp;
                    ratedMassFlow = volFlow / refrigerant.p1_v_V(gasTemp, evapPress);

                    interBubbleTemp = refrigerant.p1_t_B(ratedInterPress);
                    interSatTemp = interBubbleTemp;
                    hxLiquidTemp = interBubbleTemp + approach;
                    // Vapour entering the injection port is taken at saturation plus
                    // heat-exchanger superheat plus SATURATION_TWEAK.
                    interVapourTemp = interSatTemp + hxSuper + SATURATION_TWEAK;

                    // With a flash tank the liquid is at the intermediate pressure; with an
                    // economizer it stays at condensing pressure.
                    if (!useFlashTank)
                        hLiquid = refrigerant.p1_h_L(hxLiquidTemp, condPress);
                    else
                        hLiquid = refrigerant.p1_h_L(hxLiquidTemp, ratedInterPress);

                    qEvap = refrigerant.p1_h_V(gasTemp, evapPress) - hLiquid; // useful refrigeration effect in kJ/kg
                    ratedCap = ratedMassFlow * qEvap;
                    break;
                }
                default:
                    return ErrorCode.NoData;
            }

            // max power check
            if (power >= theData.maxpower && theData.maxpower > 0.0)
            {
                // The maximum-power limit applies only to formats 0 and 8, and only when a limit
                // is set.
                if (theData.valid_data == 0 || theData.valid_data == 8)
                {
                    return ErrorCode.HighPower;
                }
            }
            // Negative or near-zero rated capacity ends as NoApplication.
            if (ratedCap <= 0.01)
            {
                return ErrorCode.NoApplication;
            }

            // EVI correction from rated to actual conditions. Rated power factor, flow ratio,
            // rated injection flow and rated isentropic efficiency come first. Then the liquid-out
            // temperature and intermediate pressure are solved for the actual circuit, and
            // capacity, power, current, heat rejection and the mixed discharge temperature follow.
            if (isEVI())
            {
                condLiquidTemp = tliq;

                if (phase > 0 && current != 0)
                {
                    // Power factor = 1000 × P / (V × √phases × I); for example 10 kW at 400 V, 3
                    // phases and 16 A gives about 0.90.
                    powerFactor = 1000.0 * power / vnom / Math.Sqrt(phase) / current;
                }
                else
                {
                    powerFactor = 0;
                }

                volFlow = ratedMassFlow * refrigerant.p1_v_V(gasTemp, evapPress);
                ratedVolEff = volFlow / disp;

                double flowRatio;
                // Format 8 applies no suction-temperature flow correction. The other injection
                // formats correct from rated gas temperature to the actual suction gas
                // temperature.
                if (theData.valid_data == 8)
                    flowRatio = 1;
                else
                    flowRatio = refrigerant.flowcf2(ratedVolEff, theData.gFactor, gasTemp, sgr);
                volEff = ratedVolEff * flowRatio;

                // For CO2 at or above the dew pressure of 29, the condenser outlet is the
                // gas-cooler outlet, with format 8 using a pressure-based function. Otherwise it
                // is the bubble point minus rated subcooling.
                if (refrigerant.isCO2 && condPress >= refrigerant.p1_p_D(29.0))
                {
                    tliq = theData.valid_data == 8 ? getCondOutletTempFunctOfPV2(condPress) : condLiquidTemp;
                }
                else
                {
                    tliq = condBubbleTemp - theData.subcooling;
                }

                // rated injection flow
                double vapourQuality = 0;
                double vInter = refrigerant.p1_v_V(interVapourTemp, ratedInterPress);
                double hCondLiquid = refrigerant.p1_h_L(tliq, condPress);
                double hInterVapour = refrigerant.p1_h_V(interVapourTemp, ratedInterPress);
                double hHxLiquid = refrigerant.p1_h_L(hxLiquidTemp, condPress);
                // Rated injection flow from the subcooler heat balance: main × (h condenser liquid
                // − h economizer liquid) / (h injected vapour − h condenser liquid).
                double ratedInjMassFlow = ratedMassFlow * (hCondLiquid - hHxLiquid) / (hInterVapour - hCondLiquid);

                // Flash-tank format 9 uses the vapour quality instead: injection = q/(1 − q) ×
                // main, so q 0.25 gives a third of main flow. System-less format 9 uses the
                // intermediate volumetric efficiency.
                if (useFlashTank && data.valid_data == 9)
                {
                    vapourQuality = refrigerant.computeVapourQualityInFlashTank(condLiquidTemp, condPress, hxLiquidTemp);
                    ratedInjMassFlow = vapourQuality / (1 - vapourQuality) * ratedMassFlow;
                }
                else if (systemLess && data.valid_data == 9)
                {
                    ratedInjMassFlow = volEffInj * disp / vInter;
                }

                // rated isentropic efficiency
                sSuction = refrigerant.p1_s_V(gasTemp, evapPress);
                // Rated isentropic efficiency (percent) is the isentropic power of two flows,
                // divided by rated power. The flows are main flow from suction and injection flow
                // from the intermediate port, both compressed to condensing pressure.
                hSuction = refrigerant.p1_h_V(gasTemp, evapPress);
                work = 0;
                work = refrigerant.p1_disotrop(gasTemp, hxLiquidTemp, evapPress, condPress, out work);
                hWork = refrigerant.p1_h_V(work, condPress);
                double isenPowerMain = ratedMassFlow * (hWork - hSuction);
                work = refrigerant.p1_disotrop(interVapourTemp, hxLiquidTemp, ratedInterPress, condPress, out work);
                double hInterIsen = refrigerant.p1_h_V(work, condPress);
                double hInterIn = refrigerant.p1_h_V(interVapourTemp, ratedInterPress);
                isenEff = (isenPowerMain + ratedInjMassFlow * (hInterIsen - hInterIn)) / power * 100;
                double ratedVolEff2 = (ratedInjMassFlow + ratedMassFlow) * vInter / disp;

                // A non-zero evikind takes heat-exchanger superheat and approach from the
                // conditions for the actual circuit.
                if (opConditions.evikind != 0)
                {
                    hxSuper = opConditions.HXsh;
                    approach = opConditions.deltaTHX;
                }

                // liquid out of the subcooler / flash tank
                work = hxLiquidTemp + (theData.subcooling - sub) / 5;
                // work, just set, is the starting guess for the default liquid-out search. It is
                // shifted by a fifth of the subcooling difference; for example rated 5 and actual
                // 0 adds 1.
                double ieCorrection, refEffect, dischTempNoInj;
                if (!systemLess)
                {
                    // Format 8 solves the intermediate pressure iteratively and gets back its dew
                    // temperature. The flash-tank variant then adds the tweak and computes the
                    // flash-tank quality. A failed search returns here, and approach is added
                    // afterwards.
                    if (theData.valid_data == 8)
                    {
                        ErrorCode liquidOutStatus;
                        if (!useFlashTank)
                        {
                            liquidOutStatus = computeLiquidOutWithEconomizer(ratedInterPress, sgr, condLiquidTemp, evapPress, condPress, volEff, ratedVolEff2, hxSuper, approach, ve2Corr, out liquidOutTemp);
                        }
                        else
                        {
                            liquidOutStatus = computeLiquidOutWithFlashTank(ratedInterPress, sgr, condLiquidTemp, evapPress, condPress, volEff, ratedVolEff2, hxSuper, approach, ve2Corr, out liquidOutTemp);
                            liquidOutTemp += SATURATION_TWEAK;
                            vapourQuality = refrigerant.computeVapourQualityInFlashTank(condLiquidTemp, condPress, liquidOutTemp);
                        }
                        if (liquidOutStatus >= ErrorCode.FirstFatalError)
                        {
                            return liquidOutStatus;
                        }
                        liquidOutTemp += approach;
                    }
                    else if (theData.valid_data == 9)
                    {
                        // Format 9 already solved the intermediate pressure, so the economizer
                        // liquid temperature is used directly.
                        interPress = ratedInterPress;
                        liquidOutTemp = hxLiquidTemp;
                    }
                    else
                    {
                        liquidOutTemp = computeLiquidOutWithDefaultSetup(work, condPress, condBubbleTemp, ratedMassFlow, sub, hxSuper, approach, disp, ratedVolEff2, hxLiquidTemp);
                    }
                }
                else
                {
                    liquidOutTemp = opConditions.TLO;
                    hxSuper = opConditions.HXsh;
                    approach = opConditions.deltaTHX;
                }
                // From here on, the liquid temperature never exceeds the condenser outlet.
                tliq = liquidOutTemp;
                if (tliq > condLiquidTemp)
                {
                    tliq = condLiquidTemp;
                }
                liquidTemp = tliq;

                // actual flows and intermediate conditions
                massFlow = volEff * disp / refrigerant.p1_v_V(sgr, evapPress);
                // Actual main flow is taken at the real suction gas temperature. The actual
                // intermediate pressure is the bubble pressure at liquid-out minus approach.
                tsiBubble = liquidOutTemp - approach;
                interPress = refrigerant.p1_p_B(tsiBubble);
                tsiDew = refrigerant.p1_t_D(interPress);
                hCondLiquid = refrigerant.p1_h_L(condLiquidTemp, condPress);
                vapourOutTemp = tsiDew + hxSuper;
                vapourOutTemp += SATURATION_TWEAK;
                ieCorrection = 0;
                // Format 8 corrects isentropic efficiency by the correction polynomial times the
                // shift of intermediate pressure from its rated value, times 100.
                if (theData.valid_data == 8)
                {
                    ieCorrection = ieCorr * (interPress - ratedInterPress) * 100;
                }
                isenEff += ieCorrection;
                hInterVapour = refrigerant.p1_h_V(vapourOutTemp, interPress);
                if (!useFlashTank)
                    hHxLiquid = refrigerant.p1_h_L(liquidOutTemp, condPress);
                else
                    hHxLiquid = refrigerant.p1_h_L(liquidOutTemp, interPress);

                // Actual injection flow comes from one of three rules: flash-tank quality, the
                // subcooler heat balance, or for system-less the corrected second-stage volume
                // flow minus rated main flow.
                if (useFlashTank)
                {
                    injMassFlow = vapourQuality / (1 - vapourQuality) * massFlow;
                }
                else if (!systemLess)
                {
                    injMassFlow = massFlow * (hCondLiquid - hHxLiquid) / (hInterVapour - hCondLiquid);
                }
                else
                {
                    ratedVolEff2 += ve2Corr * (interPress - ratedInterPress);
                    injMassFlow = ratedVolEff2 * disp / refrigerant.p1_v_V(vapourOutTemp, interPress) - ratedMassFlow;
                }
                subcoolerCap = injMassFlow * (hInterVapour - hCondLiquid);
                sSuction = refrigerant.p1_s_V(sgr, evapPress);
                hSuction = refrigerant.p1_h_V(sgr, evapPress);
                refEffect = hSuction - hHxLiquid;
                coolCap = massFlow * refEffect;

                // actual power
                hInterIn = refrigerant.p1_h_V(vapourOutTemp, interPress);
                work = refrigerant.p1_disotrop(vapourOutTemp, liquidOutTemp, interPress, condPress, out work);
                hInterIsen = refrigerant.p1_h_V(work, condPress);
                // Actual power divides the isentropic powers by the rated isentropic efficiency;
                // the main-flow term is still the rated one.
                power = (isenPowerMain + injMassFlow * (hInterIsen - hInterIn)) / isenEff * 100;

                // A heat gain on the liquid line scales cooling capacity by the ratio of
                // refrigeration effects with and without it.
                if (opConditions.heatgain != 0)
                {
                    hCondLiquid = refrigerant.p1_h_L(liquidOutTemp + opConditions.heatgain, condPress);
                    hInterVapour = refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, evapPress);
                    coolCap = coolCap * (hInterVapour - hCondLiquid) / (hInterVapour - hHxLiquid);
                }
                // Current is rebuilt from the actual power with the rated power factor.
                if (phase > 0 && powerFactor != 0)
                {
                    current = 1000.0 * power / vnom / Math.Sqrt(phase) / powerFactor;
                }

                // adjust the energy flows with flow coef factor
                power *= factor_pel;
                current *= factor_i;
                subcoolerCap *= factor_cap;
                massFlow *= factor_cap;
                coolCap *= factor_cap;

                // heat of rejection
                hDischarge = power * hIncreasePowerRatio / massFlow + hSuction;
                // Discharge before mixing comes from 0.95 × power per unit mass flow added to
                // suction enthalpy. Heat rejection runs from it down to saturated liquid, or the
                // vapour form at the liquid temperature when transcritical. It includes subcooler
                // capacity except for transcritical format 8.
                dischTempNoInj = refrigerant.p1_dfentha(condPress, tliq, hDischarge);
                if (isTranscritMode)
                    work = refrigerant.p1_h_V(tliq, condPress);
                else
                    work = refrigerant.p1_h_L(condBubbleTemp, condPress);
                hWork = refrigerant.p1_h_V(dischTempNoInj, condPress);
                heatRejection = massFlow * (hWork - work);
                if (theData.valid_data != 8 || !isTranscritMode)
                {
                    heatRejection += subcoolerCap;
                }
                if (isTranscritMode)
                    work = refrigerant.p1_h_V(tliq, condPress);
                else
                    work = refrigerant.p1_h_L(tliq, condPress);
                // Heating capacity runs down to the actual liquid temperature instead of the
                // bubble point.
                heatingCap = massFlow * (hWork - work);

                // discharge temperature after mixing with the injected flow
                hWork = (injMassFlow * hInterIn + massFlow * hSuction + power * hIncreasePowerRatio) / (massFlow + injMassFlow);
                // Mixed discharge enthalpy comes from the energy balance of injected vapour, main
                // suction gas and 0.95 × power. For example 0.02 at 420, 0.1 at 400 and 9.5 give
                // (8.4 + 40 + 9.5)/0.12 ≈ 482.5.
                dischargeTemp = refrigerant.p1_dfentha(condPress, tliq, hWork);
                volEff *= 100;
                volEff2Stage = (injMassFlow + massFlow) * refrigerant.p1_v_V(vapourOutTemp, interPress) / disp;
                volEff2Stage *= 100;
            }
            else
            {
                // Non-EVI correction from rated to actual suction gas temperature.
                double hLiq;
                if (isTranscritMode)
                    hLiq = refrigerant.p1_h_V(tliq, condPress);
                else
                    hLiq = refrigerant.p1_h_L(tliq, condPress);

                double refEffect, hRealDischarge;
                // Within 0.01 of the rated gas temperature, the rated flow is used unchanged.
                if (sgr.EqualsWithinTolerance(gasTemp, 0.01))
                {
                    // rated suction conditions
                    gasTemp = Math.Round(gasTemp, 2);
                    hSuction = refrigerant.p1_h_V(gasTemp, evapPress);
                    sSuction = refrigerant.p1_s_V(gasTemp, evapPress);
                    refEffect = hSuction - hLiq;
                    volEff = ratedVolEff;
                    massFlow = ratedMassFlow;
                    coolCap = ratedMassFlow * refEffect;
                }
                else
                {
                    hSuction = refrigerant.p1_h_V(sgr, evapPress);
                    sSuction = refrigerant.p1_s_V(sgr, evapPress);
                    refEffect = hSuction - hLiq;
                    double flowRatio;
                    // Ideal compressors and format 8 take flow ratio 1.
                    if (theData.comp_typ == CompressorType.IDEAL || theData.valid_data == 8)
                    {
                        flowRatio = 1.00d;
                    }
                    else if (theData.gFactor2 != 0)
                    {
                        // With a second gas factor, a reverse correction gives a provisional mass
                        // flow and discharge temperature. Below 135, a cut-off suction temperature
                        // is found, and the ratio becomes the reverse correction to the cut-off
                        // times the forward correction from it using the first factor.
                        flowRatio = 1 / refrigerant.flowcf2(ratedVolEff, theData.gFactor2, gasTemp, sgr);
                        volEff = ratedVolEff * flowRatio;
                        massFlow = volEff * disp / refrigerant.p1_v_V(sgr, evapPress);
                        hDischarge = power * hIncreasePowerRatio / massFlow + hSuction;
                        dischargeTemp = refrigerant.p1_dfentha(condPress, tliq, hDischarge);
                        // more conservative method
                        if (dischargeTemp < 135)
                        {
                            double sgrCutoff = getSGRcutoff(volEff, evapPress, condPress, gasTemp, sgr, disp, power, tliq, evapDewTemp, theData);
                            work = 1 / refrigerant.flowcf2(ratedVolEff, theData.gFactor2, gasTemp, sgrCutoff);
                            flowRatio = work * refrigerant.flowcf2(ratedVolEff * work, theData.gFactor, sgrCutoff, sgr);
                        }
                    }
                    else
                    {
                        flowRatio = refrigerant.flowcf2(ratedVolEff, theData.gFactor, gasTemp, sgr);
                    }
                    volEff = ratedVolEff * flowRatio;
                    massFlow = volEff * disp / refrigerant.p1_v_V(sgr, evapPress);
                    coolCap = massFlow * refEffect;
                }

                // Physical-model power is recomputed from the actual mass flow, while the built-in
                // loss still uses the rated volume flow.
                if (theData.valid_data == 0)
                {
                    power = refrigerant.isen_power(sgr, tliq, evapPress, condPress, massFlow) + closs(evapPress, condPress, evapDewTemp, condMidTemp, theData) + build_in(theData.comp_typ, refrigerant.dnisen, theData.rotind, evapPress, condPress, volFlow);
                    current = crcur(vnom, power, theData);
                }

                // Booster cycle: liquid comes from the flash tank at its bubble point minus
                // subcooling, and cooling capacity uses that liquid's enthalpy.
                if (IsBoosterCycleCompatible && opConditions.useBoosterCycle)
                {
                    // liquid is taken from the flash tank
                    tliq = refrigerant.p1_t_B(flashTankAbsPressure) - sub;
                    liquidTemp = tliq;
                    double hBoosterLiquid = refrigerant.p1_h_L(tliq, flashTankAbsPressure);
                    coolCap = massFlow * (hSuction - hBoosterLiquid);
                }

                power *= factor_pel;
                current *= factor_i;
                massFlow *= factor_cap;
                coolCap *= factor_cap;

                // For 50 Hz-derived models, volumetric efficiency is recomputed against the
                // frequency-scaled displacement, because doCalc worked with the unscaled one.
                if (isCalculatedFrom50Hz())
                {
                    volEff = massFlow * refrigerant.p1_v_V(sgr, evapPress) / displacement();
                }

                // discharge temperature
                if ((theData.comp_sub_typ & CompressorSubType.AIR_COOLED) != 0)
                {
                    // Air-cooled models take the isentropic discharge temperature, with 145
                    // substituted when the refrigerant flags an error. Any remaining error ends as
                    // NoApplication.
                    dischargeTemp = refrigerant.p1_disotrop(sgr, tliq, evapPress, condPress, out sDischarge);
                    if (refrigerant.ref_error)
                    {
                        dischargeTemp = 145.0d;
                    }
                    hDischarge = refrigerant.p1_h_V(dischargeTemp, condPress);
                    if (refrigerant.ref_error || refrigerant.cumerror)
                    {
                        return ErrorCode.NoApplication;
                    }
                }
                else
                {
                    // Otherwise discharge comes from the energy balance. Demand-cooling models
                    // above 145 are reported at 135, and a refrigerant error gives 145 and is
                    // cleared before the entropy call.
                    hDischarge = power * hIncreasePowerRatio / massFlow + hSuction;
                    dischargeTemp = refrigerant.p1_dfentha(condPress, tliq, hDischarge);
                    if (dischargeTemp > 145 && (theData.comp_sub_typ & CompressorSubType.DEMAND_COOLING) != 0)
                    {
                        dischargeTemp = 135;
                    }
                    else if (refrigerant.ref_error)
                    {
                        dischargeTemp = 145;
                        refrigerant.ref_error = false;
                    }
                    sDischarge = refrigerant.p1_s_V(dischargeTemp, condPress);
                    if (refrigerant.ref_error || refrigerant.cumerror)
                    {
                        return ErrorCode.NoApplication;
                    }
                }

                // heat of rejection and heating capacity
                if (isTranscritMode)
                    work = refrigerant.p1_h_V(tliq, condPress);
                else
                    work = refrigerant.p1_h_L(condBubbleTemp, condPress);
                hWork = refrigerant.p1_h_V(dischargeTemp, condPress);
                heatRejection = massFlow * (hWork - work);
                if (isTranscritMode)
                    work = refrigerant.p1_h_V(tliq, condPress);
                else
                    work = refrigerant.p1_h_L(tliq, condPress);
                heatingCap = massFlow * (hWork - work);

                // isentropic efficiency
                work = sSuction;
                work = refrigerant.p1_disotrop(sgr, tliq, evapPress, condPress, out work);
                hWork = refrigerant.p1_h_V(work, condPress);
                hRealDischarge = power / massFlow + hSuction;
                // Isentropic efficiency in percent is the isentropic enthalpy rise over the actual
                // rise, e.g. 40 over 50 gives 80.
                isenEff = (hWork - hSuction) / (hRealDischarge - hSuction) * 100;
                volEff *= 100;

                if (phase > 0 && current != 0)
                {
                    powerFactor = 1000.0 * power / vnom / Math.Sqrt(phase) / current;
                }
                else
                {
                    powerFactor = 0;
                }
            }

            // System-less results report no capacities. Only non-ZT models also clear subcooler
            // capacity and liquid temperature.
            if (systemLess)
            {
                coolCap = 0;
                heatingCap = 0;
                heatRejection = 0;
                if (!IsNewCoolMediumTemp)
                {
                    subcoolerCap = 0;
                    liquidTemp = 0;
                }
            }

            // ZT EVI models flag an intermediate pressure above the allowed maximum and a
            // non-positive injection flow; the second check runs last and wins. These codes
            // replace the appcheck status, and CalcCompWithBypass reacts to them.
            if (IsNewCoolMediumTemp && isEVI())
            {
                if (interPress > OpConditions.MaxAllowedIntermediatePressure(condPress) + 0.0001)
                {
                    status = ErrorCode.IntermediatePressValueNotAllowed;
                }
                if (injMassFlow <= 0)
                {
                    status = ErrorCode.IntermediatePressValueNotAllowedInjMf;
                }
            }

            setValue(Params.HeatingCapacity, heatingCap);
            setValue(Params.Capacity, coolCap);

            // useful capacity
            if (!opConditions.useAll)
            {
                // Useful capacity. EVI models compute the ratio of the refrigeration effect at the
                // actual suction gas temperature to that at dew plus useful superheat; other
                // models use the ratio passed from calculate. Only ratios above 1 apply, e.g. 1.05
                // turns 10 kW into about 9.52.
                if (isEVI())
                {
                    if (refrigerant.glide == 'N')
                        evapDewTemp = opConditions.EvaporatingTemperature;
                    else
                        evapDewTemp = refrigerant.p1_t_D(evapPress);

                    double hLiquidUseful;
                    if (isTranscritMode)
                        hLiquidUseful = refrigerant.p1_h_V(tliq, condPress);
                    else
                        hLiquidUseful = refrigerant.p1_h_L(tliq, condPress);
                    double hUseful = refrigerant.p1_h_V(evapDewTemp + opConditions.UsefulSuperheat, evapPress);
                    ratio = (refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, evapPress) - hLiquidUseful) / (hUseful - hLiquidUseful);
                }
                if (ratio > 1)
                {
                    setValue(Params.Capacity, getValue(Params.Capacity) / ratio);
                }
            }

            setValue(Params.Power, power);
            setValue(Params.Current, current);
            // COP is -1 when power is zero.
            if (power != 0)
            {
                setValue(Params.COP, getValue(Params.Capacity) / power);
            }
            else
            {
                setValue(Params.COP, -1);
            }
            setValue(Params.VolEfficiency, volEff);
            setValue(Params.IsenEfficiency, isenEff);
            // Mass flow is stored × 1000; the bypass path reads it back and divides its capacity
            // products by 1000.
            setValue(Params.MassFlow, massFlow * 1000);
            setValue(Params.HeatRejection, heatRejection);
            setValue(Params.DischargeTemp, dischargeTemp);
            setValue(Params.Pfactor, powerFactor);
            setValue(Params.IntermediatePressure, interPress);
            // Flash-tank temperature is computed only for ZT models: the liquid temperature with a
            // flash tank, otherwise the bubble point at the given flash-tank pressure. Other
            // models get NaN.
            if (IsNewCoolMediumTemp)
            {
                if (useFlashTank)
                {
                    setValue(Params.FlashTankTemp, liquidTemp);
                }
                else
                {
                    setValue(Params.FlashTankTemp, refrigerant.p1_t_B(opConditions.FlashTankAbsPressure));
                    setValue(Params.FlashTankPressure, opConditions.FlashTankAbsPressure);
                }
            }
            else
            {
                setValue(Params.FlashTankTemp, double.NaN);
            }
            setValue(Params.CondPressure, condPress);
            setValue(Params.EvapPressure, evapPress);
            setValue(Params.TVI, tvi);
            setValue(Params.InverterSpeed, RequiredHzSpeed);
            setValue(Params.RpmSpeed, RequiredRpmSpeed);
            if (isEVI())
            {
                setValue(Params.LiquidTemp, liquidTemp);
                // Negative subcooler capacity and injection flow are clamped to 0 before storing.
                // Discharge mass flow is the sum of the stored main and injection flows.
                if (subcoolerCap < 0)
                {
                    subcoolerCap = 0;
                }
                setValue(Params.SubcoolerCapacity, subcoolerCap);
                if (injMassFlow < 0)
                {
                    injMassFlow = 0;
                }
                setValue(Params.InjectionMassFlow, injMassFlow * 1000);
                setValue(Params.TsiBubble, tsiBubble);
                setValue(Params.TsiDew, tsiDew);
                setValue(Params.VapourOutTemp, vapourOutTemp);
                setValue(Params.VolEfficiency2Stage, volEff2Stage);
                setValue(Params.VolEfficiencyAtInjection, volEffInj * 100);
                setValue(Params.DischargeMassFlow, getValue(Params.MassFlow) + getValue(Params.InjectionMassFlow));
            }
            else
            {
                // Non-EVI models store NaN for all injection values; liquid temperature is kept
                // only for booster-cycle operation.
                if (IsBoosterCycleCompatible && opConditions.useBoosterCycle)
                {
                    setValue(Params.LiquidTemp, liquidTemp);
                }
                else
                {
                    setValue(Params.LiquidTemp, double.NaN);
                }
                setValue(Params.SubcoolerCapacity, double.NaN);
                setValue(Params.InjectionMassFlow, double.NaN);
                setValue(Params.DischargeMassFlow, double.NaN);
                setValue(Params.TsiBubble, double.NaN);
                setValue(Params.TsiDew, double.NaN);
                setValue(Params.VapourOutTemp, double.NaN);
                setValue(Params.VolEfficiency2Stage, double.NaN);
                setValue(Params.VolEfficiencyAtInjection, double.NaN);
            }
            setValue(Params.DeSuperheaterOutletTemp, double.NaN);
            setValue(Params.DeSuperheaterCapacity, double.NaN);
            if (power != 0)
            {
                setValue(Params.HeatingCOP, heatingCap / power);
            }
            else
            {
                setValue(Params.HeatingCOP, 0);
            }
            // Returns status, so a successful run can still report a non-fatal appcheck warning or
            // one of the ZT intermediate-pressure codes.
            return status;
        }

        private bool isCalculatedFrom50Hz()
        {
            // Both the capacity and power factors above 1 mark a model derived from 50 Hz data.
            return factor_cap > 1.0 && factor_pel > 1.0;
        }

        //Computes the current speed ratio of the NC compressor, with nominalSpeed at 50Hz
        private double calcSpeedRatio()
        {
            // Speed ratio against 3000 rpm, using required rpm for variable speed and nominal
            // speed otherwise; for example 4500 rpm gives 1.5.
            double nr;
            if (isVariableSpeed())
            {
                //we divide the RPM speed by the 50Hz nominal rpm speed
                nr = RequiredRpmSpeed / 3000.0;
            }
            else
            {
                //no variable speed, so we divide the compressor fullspeed by the 50Hz nominal rpm speed
                nr = NominalSpeed / 3000.0;
            }
            return nr;
        }

        //Computes the power of the NC compressor
        //pv1 - current evaporating pressure
        //pv2 - current discharge pressure
        //ip_rp - RP template ip_rp = 1/sqrt(Pd_rp), where Pd_rp = Pip/Pev
        protected virtual double computePowerForValidDataNine(double pv1, double pv2, double ip_rp)
        {
            // Always uses the full-load set's power coefficients and the current speed ratio.
            return powerEquationForValidDataNine(data.coeffPel, pv1, pv2, ip_rp, calcSpeedRatio());
        }

        //Computes the power using the standard power equation of valid_data=9
        protected double powerEquationForValidDataNine(double[] coefficients, double pv1, double pv2, double ip_rp, double nr)
        {
            // Nine-term power equation. Pressures are normalised by 120 and 50, the discharge
            // pressure is divided by ip_rp, and the whole sum is multiplied by the speed ratio, so
            // the last term contributes coefficient 8 regardless of speed.
            return (coefficients[0] +
                       coefficients[1] * (pv2 / 120.0) +
                       coefficients[2] * (pv2 / pv1) +
                       coefficients[3] * (pv2 / ip_rp) +
                       coefficients[4] * (nr) +
                       coefficients[5] * Math.Pow(pv2 / 120.0, 2) +
                       coefficients[6] * (pv1 / 50.0) +
                       coefficients[7] * (nr) * (pv2 / pv1) +
                       coefficients[8] / nr) * nr;
        }

        //Computes the current draw of the NC compressor
        //pv1 - current evaporating pressure
        //pv2 - current discharge pressure
        //ip_rp - RP template ip_rp = 1/sqrt(Pd_rp), where Pd_rp = Pip/Pev
        protected virtual double computeCurrentIntensityForValidDataNine(double pv1, double pv2, double ip_rp)
        {
            // Power is passed divided by 1000, and the current equation multiplies it by 1000
            // again, so its terms see the raw power-equation value.
            double powerKw = powerEquationForValidDataNine(data.coeffPel, pv1, pv2, ip_rp, calcSpeedRatio());
            return currentEquationForValidDataNine(data.coeffI, powerKw / 1000.0, calcSpeedRatio());
        }

        //returnes the current  of the NC compressor using valid_data=9 power coefficients
        protected double currentEquationForValidDataNine(double[] coefficients, double pel, double nr)
        {
            // Quadratic in power, plus terms divided by speed in rpm (speed ratio × 3000); for
            // example ratio 1.5 divides by 4500.
            return coefficients[0] * Math.Pow(pel * 1000.0, 2) +
                    coefficients[1] * pel * 1000.0 +
                    coefficients[2] +
                    coefficients[3] / (nr * 3000.0) +
                    coefficients[4] * (pel * 1000.0) / (nr * 3000.0);
        }

        private ErrorCode computeIntermediatePressure(bool useFlashTank, double pv1, double pv2, double nr, double tliq, double t_sht, double hxSuper, double approach, PerformanceData theData, bool isCUMode, out double ip_rp)
        {
            // Get intermediate pressure
            if (!useFlashTank)
            {
                // Economizer and flash-tank circuits balance differently: the economizer uses an
                // energy balance on the subcooler, the flash tank sets the injected-vapour share
                // equal to the flash-tank quality.
                return computeIntermediatePressureForEco(pv1, pv2, nr, tliq, t_sht, hxSuper, approach, theData, out ip_rp);
            }
            return computeIntermediatePressureForFlashTank(pv1, pv2, nr, tliq, t_sht, hxSuper, approach, theData, isCUMode, out ip_rp);
        }

        //Computes the liquid temperature out of the flash tank
        private ErrorCode computeLiquidOutWithFlashTank(double p7_rp, double t1, double tgco, double pv1, double pv2, double ve, double ve2, double sh7, double dt, double VE2Corr_rp, out double result)
        {
            // Iterates on the intermediate pressure pInter; at the end the result becomes its
            // dew temperature. −999 with IntermediatePressSupCrit marks failure.
            double epsilon = 0.00001;
            double enthalpy1, enthalpy2, enthalpy3, enthalpy4, specVol2, tsatInter, tLiquid, perturbedInterPress, pInter;
            double balanceError = 1.0;
            int iteration = 0;
            result = -999;
            ErrorCode status = ErrorCode.NoError;
            // specVol is the suction specific volume. enthalpy1 is the condenser or gas-cooler
            // outlet, in vapour form at or above critical temperature, at a discharge pressure
            // raised by epsilon.
            double specVol = refrigerant.p1_v_V(t1, pv1);

            // condensing overlap
            pv2 += epsilon;

            if (tgco >= refrigerant.critTemp)
            {
                enthalpy1 = refrigerant.p1_h_V(tgco, pv2);
            }
            else
            {
                enthalpy1 = refrigerant.p1_h_L(tgco, pv2);
            }

            // The first guess is the geometric mean of suction and discharge pressure, e.g. 10 and
            // 90 give 30.
            pInter = Math.Pow(pv1 * pv2, 0.5);

            while (balanceError * 1000.0 > 0.01)
            {
                iteration++;
                double pressDiff = pInter - p7_rp;

                // intermediate pressure true specific volume
                tsatInter = refrigerant.p1_t_D(pInter); // sat.vapour temp at
                specVol2 = refrigerant.p1_v_V(tsatInter + sh7, pInter); // intermediate pressure temp. + SH 
                // A -999 specific volume from the property call is retried SATURATION_TWEAK
                // higher.
                if (specVol2 == -999)
                {
                    specVol2 = refrigerant.p1_v_V(tsatInter + SATURATION_TWEAK + sh7, pInter);
                }

                enthalpy2 = refrigerant.p1_h_V(tsatInter + sh7, pInter); // h at ip temp +SGR
                tLiquid = refrigerant.p1_t_B(pInter) + dt;

                if (tLiquid >= refrigerant.critTemp)
                {
                    enthalpy4 = refrigerant.p1_h_V(tLiquid, -1);
                }
                else
                {
                    enthalpy4 = refrigerant.p1_h_L(tLiquid, -1);
                }

                // injection mass flow
                double correction = pressDiff * VE2Corr_rp;

                // linear
                double massRatio = (ve * specVol2) / (ve2 + correction) / specVol;

                // The main-flow share comes from the volumetric efficiencies, corrected for the
                // pressure offset from rated, and the two specific volumes. The energy balance
                // weighs the liquid and vapour enthalpy drops by it.
                enthalpy2 = (massRatio * (enthalpy1 - enthalpy4)) + ((1.0 - massRatio) * (enthalpy1 - enthalpy2));

                // variation
                perturbedInterPress = 1.0001 * pInter;

                // Same balance at a pressure 0.01 % higher, for the secant slope.
                double T2_liq_diff = refrigerant.p1_t_D(perturbedInterPress);
                specVol2 = refrigerant.p1_v_V(T2_liq_diff + sh7, perturbedInterPress);
                if (specVol2 == -999)
                {
                    specVol2 = refrigerant.p1_v_V(T2_liq_diff + SATURATION_TWEAK + sh7, perturbedInterPress);
                }

                enthalpy3 = refrigerant.p1_h_V(T2_liq_diff + sh7, perturbedInterPress);

                tLiquid = refrigerant.p1_t_B(perturbedInterPress) + dt;
                if (tLiquid >= refrigerant.critTemp)
                {
                    enthalpy4 = refrigerant.p1_h_V(tLiquid, -1);
                }
                else
                {
                    enthalpy4 = refrigerant.p1_h_L(tLiquid, -1);
                }

                correction = (perturbedInterPress - p7_rp) * VE2Corr_rp;

                massRatio = (ve * specVol2) / (ve2 + correction) / specVol;

                enthalpy3 = (massRatio * (enthalpy1 - enthalpy4)) + ((1.0 - massRatio) * (enthalpy1 - enthalpy3));

                // Secant step: the pressure minus the residual over its slope between the two
                // evaluations.
                pInter -= (enthalpy2 / ((enthalpy2 - enthalpy3) / (pInter - perturbedInterPress)));

                balanceError = Math.Abs(enthalpy2);
                result = pInter;

                // condition incorrect
                if ((iteration == 20) || double.IsNaN(pInter) || double.IsNaN(perturbedInterPress) || (pInter > pv2))
                {
                    // The 20th iteration, a NaN, or a pressure above discharge marks failure;
                    // zeroing the error ends the loop.
                    result = -999;
                    balanceError = 0;
                    status = ErrorCode.IntermediatePressSupCrit;
                }
            }

            // celcius
            if (result > -999)
            {
                // On success, the pressure is turned into its dew temperature for the caller.
                result = refrigerant.p1_t_D(result);
            }

            return status;

        }

        /// <summary>
        /// Same balance as the flash-tank search, with three differences: liquid enthalpy at
        /// discharge pressure, a 0.1 % perturbation and a looser tolerance of 0.1 on |balance| ×
        /// 1000. A step larger than the pressure itself shrinks the pressure by 1 % instead. A
        /// pressure above critical is pulled back to critical minus the iteration count.
        /// </summary>
        private ErrorCode computeLiquidOutWithEconomizer(double p7_rp, double t1, double tgco, double pv1, double pv2, double ve, double ve2, double sh7, double dt, double VE2Corr_rp, out double result)
        {
            int iteration = 0;
            double balanceError = 1.0;
            double epsilon = 0;
            result = -999;
            double pInter;
            ErrorCode status = ErrorCode.NoError;

            // Above 74, the discharge pressure is not offset.
            if (pv2 > 74)
            {
                epsilon = 0;
            }
            else
            {
                epsilon = 0.00001;
            }

            pv2 = pv2 + epsilon;
            pInter = Math.Pow(pv1 * pv2, 0.5);
            double specVol = refrigerant.p1_v_V(t1, pv1);
            double enthalpy1;

            if (tgco >= refrigerant.critTemp)
            {
                enthalpy1 = refrigerant.p1_h_V(tgco, pv2);
            }
            else
            {
                enthalpy1 = refrigerant.p1_h_L(tgco, pv2);
            }

            while (Math.Abs(balanceError * 1000.0) > CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT)
            {
                double J_B;

                iteration++;

                double pressDiff = pInter - p7_rp;

                //intermediate tempertatue and volume
                double T2_liq = refrigerant.p1_t_D(pInter);

                double specVol2 = refrigerant.p1_v_V(T2_liq + sh7, pInter);
                double Enthalpy2 = refrigerant.p1_h_V(T2_liq + sh7, pInter);
                double tLiquid = refrigerant.p1_t_B(pInter) + dt;
                double Enthalpy4;

                if (tLiquid >= refrigerant.critTemp)
                {
                    Enthalpy4 = refrigerant.p1_h_V(tLiquid, pv2);
                }
                else
                {
                    Enthalpy4 = refrigerant.p1_h_L(tLiquid, pv2);
                }

                double correction = pressDiff * VE2Corr_rp;

                //Sm1=full massflow
                double massRatio = (ve * specVol2) / (ve2 + correction) / specVol;

                J_B = massRatio * (enthalpy1 - Enthalpy4) + (1.0 - massRatio) * (enthalpy1 - Enthalpy2);

                //S variation/temperatrue variation
                double perturbedInterPress = 1.001 * pInter;

                double T2_liq_diff = refrigerant.p1_t_D(perturbedInterPress);
                specVol2 = refrigerant.p1_v_V(T2_liq_diff + sh7, perturbedInterPress);

                Enthalpy2 = refrigerant.p1_h_V(T2_liq_diff + sh7, perturbedInterPress);

                double temp = refrigerant.p1_t_B(perturbedInterPress);
                if (temp >= refrigerant.critTemp)
                {
                    Enthalpy4 = refrigerant.p1_h_V(refrigerant.p1_t_B(perturbedInterPress) + dt, pv2);
                }
                else
                {
                    Enthalpy4 = refrigerant.p1_h_L(refrigerant.p1_t_B(perturbedInterPress) + dt, pv2);
                }

                correction = (perturbedInterPress - p7_rp) * VE2Corr_rp;

                //massflow slop
                double m2 = (ve * specVol2) / (ve2 + correction) / specVol;

                double m21 = enthalpy1 - Enthalpy4;
                double m22 = enthalpy1 - Enthalpy2;

                // Slope between the balance at pInter and at the perturbed pressure.
                double dot_j = (J_B - ((m2 * m21) + ((1.0 - m2) * m22))) / (pInter - perturbedInterPress);
                double tmp = (J_B / dot_j);
                if (tmp > pInter)
                {
                    pInter *= 0.99;
                }
                else
                {
                    pInter -= tmp;
                }

                if (pInter > refrigerant.critPress)
                {
                    pInter = refrigerant.critPress - iteration;
                }

                result = pInter;

                balanceError = Math.Abs(J_B);

                if (iteration == 20 || pInter > pv2 || double.IsNaN(pInter))
                {
                    result = -999;
                    balanceError = 0;
                    status = ErrorCode.IntermediatePressSupCrit;
                }
            } // while loop

            // celcius
            if (result > -999)
            {
                result = refrigerant.p1_t_D(result);
            }

            return status;

        }

        //Computes the volmuetric efficiency of a given set of points
        //Can be used to calculate intermediate pressure, or regular pressure, within any of the generic calculation methods
        private double voleff(double ps, double pd, PerformanceData theData, double? p7 = null, double? nr = null)
        {
            // return full search (PFS) volumetric efficiency
            var A = theData.coeffCap[0];
            // Volumetric efficiency from the capacity coefficients, with the equation selected by
            // unit code coeffStatus[0]; codes outside 1–6 give 0. For example code 3 with A 0.9, B
            // −0.02 and C 0 at ratio 4 gives 0.82.
            var B = theData.coeffCap[1];
            var C = theData.coeffCap[2];
            var D = theData.coeffCap[3];
            var E = theData.coeffCap[4];
            var F = theData.coeffCap[5];
            var G = theData.coeffCap[6];

            var rat = pd / ps;
            double vol_eff = 0;

            // The data unit in which the coefficients are encoded.
            var unit_code = theData.coeffStatus[0];
            switch (unit_code)
            {
                case 1: // length == 4
                    vol_eff = A + B * rat + C * rat * pd + D * pd;
                    break;
                case 2: // length == 4
                    // Code 2 uses the dew temperature at discharge pressure, in Kelvin, as a
                    // variable.
                    var T0k = refrigerant.p1_t_D(pd) + KELVIN;
                    vol_eff = A + B * rat + C * rat * pd + D * T0k + E * ps * ps + F * Math.Sqrt(rat);
                    break;
                case 3: // length == 3
                    vol_eff = A + B * rat + C * pd;
                    break;
                case 4: // length >= 5
                    vol_eff = A + B * rat + C * rat * pd + D * pd + E * pd * pd;
                    break;
                case 5: // length >= 5
                    vol_eff = A + B * rat + C * rat * pd + D * pd + E * rat * pd * pd;
                    break;
                case 6: // multi-model
                    // Code 6 needs both intermediate pressure and speed ratio; without them it
                    // returns 0.
                    if (p7 != null && nr != null)
                        vol_eff = A + B * (pd / ps) + C * (pd / (double)p7) + D * (pd / 120d) + E * (double)nr + F * (double)nr * (double)nr + G * ((double)p7 / 74d); // new multi-model equation, considering IP pressure
                    break;
                default:
                    vol_eff = 0;
                    break;
            }
            return (vol_eff);
        }

        // return open compressor clutch loss
        private double closs(double ps, double pd, double te, double tc, PerformanceData theData)
        {
            // Clutch loss of an open compressor from the power coefficients. Bit 0 of
            // coeffStatus[2] swaps which of entries 2 and 3 acts as the condensing and which as
            // the evaporating coefficient. coeffStatus[1] selects the equation, with unknown codes
            // giving 0, and bit 1 of coeffStatus[2] divides the result by 1000.
            double tc0, te0, TE, TC;
            double new_closs = 0;

            var A = theData.coeffPel[0];
            var B = theData.coeffPel[1];
            if ((theData.coeffStatus[2] & 1) == 0)
            {
                tc0 = theData.coeffPel[2];
                te0 = theData.coeffPel[3];
            }
            else
            {
                tc0 = theData.coeffPel[3];
                te0 = theData.coeffPel[2];
            }

            // The data unit in which the coefficients are encoded.
            switch (theData.coeffStatus[1])
            {
                case 1:
                    new_closs = A + B * ps + tc0 * ps * pd + te0 * pd;
                    break;
                case 2:
                    TE = te + KELVIN;
                    TC = tc + KELVIN;
                    new_closs = A + B * TE + tc0 * TE * TC + te0 * TC;
                    break;
                case 3:
                    TE = te + KELVIN;
                    TC = tc + KELVIN;
                    new_closs = A + B * ps + tc0 * TE * TC + te0 * TC;
                    break;
                case 4:
                    new_closs = A + B * ps + te0 * pd;
                    break;
                default:
                    new_closs = 0;
                    break;
            }

            if ((theData.coeffStatus[2] & 2) != 0) new_closs /= 1000.0;

            return (new_closs);
        }

        // building loss
        private double build_in(CompressorType compTyp, double dnisen, double rotti, double ps, double pd, double vflow)
        {
            // Built-in loss applies only to scroll compressors with positive rotti and dnisen; all
            // others add 0.
            double block = 0;
            if ((compTyp == CompressorType.SCROLL) && (rotti > 0.0001) && (dnisen > 0.0001))
            {
                var temps0 = Math.Abs(rotti);
                var tmps1 = Math.Pow(temps0, dnisen);
                block = 50 * vflow * (pd - tmps1 * ps) * (1 / temps0 - Math.Pow(ps / pd, (1 / dnisen)));
            }
            return (block);
        }

        // return current
        private double crcur(double vnom, double inpower, PerformanceData theData)
        {
            // Current from power; zero when the first three current coefficients sum to zero.
            // Voltage is coeffI[3] unless below 10, in which case vnom is used. The active part
            // 1000 × P / (V√3) is combined with a quadratic reactive part as a vector sum. For
            // example 10 kW at 400 V gives 14.43 A, and a reactive part of 5 makes about 15.27 A.
            double currc;
            if ((theData.coeffI[0] + theData.coeffI[1] + theData.coeffI[2]) == 0.0)
            {
                currc = 0.0;
            }
            else
            {
                var temp0 = theData.coeffI[3];
                if (temp0 < 10.0) temp0 = vnom;
                var temp1 = theData.coeffI[0] + theData.coeffI[1] * inpower + theData.coeffI[2] * inpower * inpower;
                var temps0 = 1000.0 * inpower / (temp0 * ROOT3);
                currc = Math.Sqrt(temp1 * temp1 + temps0 * temps0);
            }
            return (currc);
        }

        /// <summary>
        /// Step search on the liquid-out temperature in 0.1 K steps. The total volume ratio d
        /// implied by the subcooler balance is compared with lambda, and the temperature moves down
        /// when d is too small and up when it is too large. The search stops within 0.01, when d
        /// crosses lambda relative to the first iteration, or after 101 iterations, so at most
        /// about 10 K from the guess.
        /// </summary>
        private double computeLiquidOutWithDefaultSetup(double guessTLO, double pv2, double tcBub, double mf, double tu, double hxsuper, double approach, double disp, double lambda, double test)
        {
            int iteration = 0;
            bool status = true;
            double tliq_func = guessTLO;
            bool InconsistentStatus = false;
            while (status)
            {
                iteration++;
                var timeTlo = tliq_func - approach;
                var pr_ip = refrigerant.p1_p_B(timeTlo);
                var timeTloSat = refrigerant.p1_t_D(pr_ip);
                var h3_d = refrigerant.p1_h_L(tcBub - tu, pv2);

                // Vapour at the intermediate port is fixed 5 K above dew here, independent of
                // hxsuper.
                var h1 = timeTloSat + 5;

                var specVolValue = refrigerant.p1_v_V(h1, pr_ip);
                var h4_d = refrigerant.p1_h_V(h1, pr_ip);
                var Test06 = refrigerant.p1_h_L(tliq_func, pv2);
                var d = (mf * (h3_d - Test06) / (h4_d - h3_d) + mf) * specVolValue / disp;

                if (Math.Abs(d - lambda) > .01)
                {
                    if (d < lambda) tliq_func -= CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT;
                    else tliq_func += CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT;
                }
                else status = false;

                if (iteration == 1)
                {
                    if (d > lambda) InconsistentStatus = true;
                }
                else if ((d > lambda) != InconsistentStatus) status = false;

                if (iteration > 100) status = false;
            }

            return tliq_func;
        }

        /// <summary>
        /// Walks the candidate suction gas temperature down in 1 K steps from the value passed as
        /// sgr, recomputing mass flow with the reverse gas-factor correction. It stops when the
        /// resulting discharge temperature is at most 135 or the candidate reaches the evaporating
        /// temperature. doCalc passes the rated gas temperature as sgr and the actual suction
        /// temperature as sgr_rp, so a start of 20 tries 19, 18 and so on.
        /// </summary>
        private double getSGRcutoff(double lambda_rp, double pv1, double pv2, double sgr, double sgr_rp, double disp, double pel, double tliq, double evap, PerformanceData theData)
        {
            bool cond = true;
            int iteration = 0;
            while (cond)
            {
                sgr--;
                iteration++;

                var flowrat = 1 / refrigerant.flowcf2(lambda_rp, theData.gFactor2, sgr_rp, sgr);
                var specVol = lambda_rp * flowrat * disp / refrigerant.p1_v_V(sgr, pv1);
                var h4_d = refrigerant.p1_h_V(sgr, pv1);
                var h3_d = pel * hIncreasePowerRatio / specVol + h4_d;

                if (refrigerant.p1_dfentha(pv2, tliq, h3_d) <= 135d)
                {
                    cond = false;
                }
                if (evap >= sgr)
                {
                    cond = false;
                }
            }
            return sgr;
        }

        /// <summary>
        /// Estimates digital part load from the required capacity by running doCalc on each data
        /// set and interpolating linearly between their values. Non-digital models, failed runs and
        /// insufficient capacity all stay at 100. The result is rounded into requiredLoading, and
        /// the doCalc runs overwrite the stored performance values.
        /// </summary>
        protected override int calculateLoading(OpConditions opConditions, ProductClass mode, double requiredCap)
        {
            double loading = 100;
            if (isDigital())
            {
                //needs digital node for min capacity establishment
                Params paramIndex = Params.Capacity;
                if (opConditions.matchRequirement)
                {
                    // The compared value is heating capacity when the requirement is for heating.
                    paramIndex = opConditions.CapRequirementType == CapacityRequirementType.Heating 
                                    ? Params.HeatingCapacity 
                                    : Params.Capacity;
                }
                if (loaded66 != null)
                {
                    double mincap = 0;
                    double maxcap = 0;
                    // mincap holds the full-load value and maxcap the partial one. Interpolation
                    // starts only when full load exceeds the requirement and the partial run
                    // succeeds.
                    if ((doCalc(opConditions, 1, data) < ErrorCode.FirstFatalError))
                    {
                        mincap = getPrimaryValue(mode, paramIndex);
                        if ((mincap > opConditions.RequiredCapacity) && doCalc(opConditions, 1, loaded66) < ErrorCode.FirstFatalError)
                        {
                            maxcap = getPrimaryValue(mode, paramIndex);
                            if (loaded33 == null)
                            {
                                // Two-point model: a requirement below the 50 % value gives 50;
                                // otherwise loading is 100 − 50 × (full − required)/(full −
                                // partial), e.g. 10, 5 and 8 give 80.
                                if (opConditions.RequiredCapacity < maxcap)
                                {
                                    loading = 50;
                                }
                                else if (mincap != maxcap)
                                {
                                    loading = 100 - (50 * (mincap - opConditions.RequiredCapacity) / (mincap - maxcap));
                                }
                            }else if (opConditions.RequiredCapacity == maxcap)
                                {
                                    loading = 66.6667;
                                }
                                else if (opConditions.RequiredCapacity < maxcap)
                                {
                                    // Between 33 and 66, the 66 value becomes the upper point and
                                    // the 33 value the lower. A requirement at or below the 33
                                    // value gives 33.333, and a failed 33 run gives 66.667.
                                    mincap = maxcap;
                                    if (doCalc(opConditions, 1, loaded33) < ErrorCode.FirstFatalError)
                                    {
                                        maxcap = getPrimaryValue(mode, paramIndex);
                                        if (opConditions.RequiredCapacity > maxcap)
                                        {
                                            if (mincap != maxcap)
                                            {
                                                loading = 66.667 - 33.333 * (mincap - opConditions.RequiredCapacity) / (mincap - maxcap);
                                            }
                                            else
                                            {
                                                loading = 66.667;
                                            }
                                        }
                                        else
                                        {
                                            loading = 33.333;
                                        }
                                    }
                                    else
                                    {
                                        loading = 66.667;
                                    }
                                }
                                else if (mincap != maxcap)
                                {
                                    // Above the 66 value, loading is 100 − 33.333 × (full −
                                    // required)/(full − v66); for example 12, 8 and 10 give about
                                    // 83.
                                    loading = 100d - (33.333 * (mincap - opConditions.RequiredCapacity) / (mincap - maxcap));
                                }
                        }
                    }
                }
                else if ((doCalc(opConditions, 1, data) < ErrorCode.FirstFatalError))
                {
                    // Without loaded66, the loading is the required share of the full-load value,
                    // with a 10 % floor; for example 3 of 10 gives 30 and 0.5 of 10 gives 10.
                    var minPower = getPrimaryValue(mode, paramIndex);
                    if (minPower <= requiredCap)
                    {
                        loading = 100;
                    }
                    else
                    {
                        loading = requiredCap / minPower * 100;
                        if (loading < 10)
                            loading = 10;
                    }
                }
            }
            requiredLoading = (int)Math.Round(loading);
            return requiredLoading;
        }

        /// <summary>
        /// Widest condensing range over the full-load envelopes at the evaporating temperature. A
        /// variable envelope contributes its sub-envelope for the current RequiredHzSpeed and is
        /// skipped when none matches. found is true only when both sentinels 999/-999 were
        /// replaced. Callers use the results as pressures.
        /// </summary>
        public bool getVSenvelopeRange(double evap, out double condMin, out double condMax)
        {
            double absoluteMinCond = 999;
            double absoluteMaxCond = -999;

            bool found = false;

            if (data != null)
            {
                foreach (Envelope loopEnv in data.envelopeList)
                {
                    Envelope findSpeedEnvelope = null;
                    if (loopEnv.isVS())
                    {
                        VariableEnvelope env = loopEnv as VariableEnvelope;
                        if (env != null) findSpeedEnvelope = env.getSpeedEnvelope(RequiredHzSpeed);
                    }
                    else
                        findSpeedEnvelope = loopEnv;

                    if (findSpeedEnvelope == null)
                        continue;

                    double tmpCondMin;
                    double tmpCondMax;
                    if (findSpeedEnvelope.getMinCond(evap, refrigerant.glide, out tmpCondMin) && (tmpCondMin < absoluteMinCond))
                        absoluteMinCond = tmpCondMin;

                    if (findSpeedEnvelope.getMaxCond(evap, refrigerant.glide, out tmpCondMax) && (tmpCondMax > absoluteMaxCond))
                        absoluteMaxCond = tmpCondMax;
                }
            }
            if ((absoluteMaxCond > -900) && (absoluteMinCond < 900))
                found = true;

            condMin = absoluteMinCond;
            condMax = absoluteMaxCond;
            return found;
        }

        public override bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            return (getEnvelopeLimits(out minEvap, out maxEvap, out minCond, out maxCond, data));
        }

        public override void setStandardTable(TableObject table, MeasurementUnits units)
        {
            setStandardTable(table, units, false);
        }

        public void setStandardTable(TableObject table, MeasurementUnits units, bool isForPolynomial)
        {
            // The table is cleared first, so it is returned empty when no envelope limits exist.
            table.clear();
            table.units = units;

            double minEvap, maxEvap, minCond, maxCond;

            if (getEnvelopeLimits(out minEvap, out maxEvap, out minCond, out maxCond))
            {
                // Rows span the condensing range and columns the evaporating range.
                setTableRows(table, minCond, maxCond, isForPolynomial);
                setTableColumns(table, minEvap, maxEvap, units);
            }
        }

        public override void setTableColumns(TableObject table, double minEvap, double maxEvap, MeasurementUnits units)
        {
            // Imperial columns step 10 °F from the rounded minimum truncated toward zero to a
            // multiple of 10, so −22.3 gives −20. Each head is the Fahrenheit value and each
            // column value its Celsius equivalent.
            if (units == MeasurementUnits.Imperial)
            {
                var min = UnitConversions.ConvertFromSI(minEvap, Params.Temperature, units);
                var max = UnitConversions.ConvertFromSI(maxEvap, Params.Temperature, units);
                for (double i = 10 * ((int)Math.Round(min) / 10); i <= max + EPSILON; i += 10)
                {
                    table.columnHeads.Add(i);
                    table.columnValues.Add(UnitConversions.ConvertToSI(i, Params.Temperature, MeasurementUnits.Imperial));
                }
            }
            else
            {
                double max = Math.Round(maxEvap * 100) / 100;
                double min = Math.Round(minEvap * 100) / 100;
                // SI columns start at the rounded minimum truncated to a multiple of 5, so −12.4
                // gives −10. Steps are irregular: 5 goes to 7, 7 to 10, values from 10 to 14 step
                // by 2.5, others by 5. From −10 the heads are −10, −5, 0, 5, 7, 10, 12.5, 15, 20.
                double i = 5 * ((int)Math.Round(min) / 5);

                while (i <= max + EPSILON)
                {
                    table.columnHeads.Add(i);
                    table.columnValues.Add(i);
                    if (Math.Round(i) == 7)
                    {
                        i += 3;
                    }
                    else if (Math.Round(i) == 5)
                    {
                        i += 2;
                    }
                    else if (Math.Round(i) > 9 && Math.Round(i) < 15)
                    {
                        i += 2.5;
                    }
                    else
                    {
                        i += 5;
                    }
                }
            }
        }

        protected override void setTableRows(TableObject table, double minCond, double maxCond)
        {
            setTableRows(table, minCond, maxCond, false);
        }

        private void setTableRows(TableObject table, double minCond, double maxCond, bool isForPolynomial)
        {
            double tvalue, max;
            int tj;
            if (table.units == MeasurementUnits.Imperial)
            {
                // TL models outside polynomial tables get fixed rows, 30–100 °F or 5–40 °C,
                // regardless of the envelope.
                if (isTL() && !isForPolynomial)
                {
                    for (tj = 1; tj <= 8; tj++)
                    {
                        table.theRows.Add(new SelectTableRow(20 + tj * 10, UnitConversions.ConvertToSI(20 + tj * 10, Params.Temperature, MeasurementUnits.Imperial)));
                    }
                }
                else
                {
                    tvalue = UnitConversions.ConvertFromSI(minCond, Params.Temperature, table.units);
                    // The first imperial row is the minimum rounded up to a multiple of 10; both
                    // 43 and 47 give 50.
                    var mod = Math.Round(tvalue / 10) * 10;
                    if (mod < tvalue)
                    {
                        tvalue = mod + 10;
                    }
                    else
                    {
                        tvalue = mod;
                    }
                    max = UnitConversions.ConvertFromSI(maxCond, Params.Temperature, table.units);
                    while (tvalue <= max)
                    {
                        table.theRows.Add(new SelectTableRow(tvalue, UnitConversions.ConvertToSI(tvalue, Params.Temperature, table.units)));
                        tvalue += 10;
                    }
                }
            }
            else
            {
                double i;
                // case TL 
                if (isTL() && !isForPolynomial)
                {
                    for (tj = 1; tj <= 8; tj++)
                    {
                        table.theRows.Add(new SelectTableRow(tj * 5, tj * 5));
                    }
                }
                else
                {
                    max = Math.Round(maxCond * 100) / 100;
                    // The first SI row is the rounded minimum truncated to a multiple of 5. If
                    // that lies below the true minimum, an extra row at the rounded minimum,
                    // valued at the exact minimum, is added first; for example 23 gives a row at
                    // 23, then 25.
                    i = 5 * ((int)(Math.Round(minCond) / 5));
                    if (i <= max + EPSILON)
                    {
                        if (i < minCond)
                        {
                            table.theRows.Add(new SelectTableRow(Math.Round(minCond), minCond));
                            i += 5;
                        }
                    }

                    while (i <= max + EPSILON)
                    {
                        table.theRows.Add(new SelectTableRow(i, i));
                        i += 5;
                    }
                    // A last row at the maximum, rounded to one decimal, is added when the next
                    // 5-step overshoots it by less than 3.1. So max 63.2 adds 63.2 after 60, while
                    // max 60 adds nothing.
                    if (max + 3.1 > i)
                    {
                        i = Math.Round(max, 1);
                        table.theRows.Add(new SelectTableRow(i, i));
                    }
                }
            }
        }

        /// <summary>
        /// Finds the discharge pressure with the best COP for transcritical CO2 by a shrinking
        /// pattern search. The interval runs from a mid pressure (just above critical, at least the
        /// envelope minimum) to the envelope maximum. Subcritical CO2 uses the bubble pressure at
        /// the liquid temperature, and other refrigerants keep the condensing pressure. The search
        /// changes the pressures on the given conditions, and each calculate overwrites the stored
        /// values, which end at the last pressure evaluated.
        /// </summary>
        protected override ErrorCode getBestPressure(OpConditions opConditions, out double p)
        {
            p = opConditions.CondensingPressure;
            var result = ErrorCode.NoError;
            if (refrigerant.isCO2)
            {
                if (opConditions.CoolGasTemperature > refrigerant.critTemp)
                {
                    double maxPress;
                    double minPress;
                    if (getVSenvelopeRange(opConditions.satSuc, out minPress, out maxPress))
                    {
                        bool up = true;
                        bool down = true;
                        // For example, a critical pressure of 73.77 gives 74; with a maximum of
                        // 120 the search starts at 97 with half-width 23.
                        double midPress = Math.Floor(refrigerant.critPress) + 1.0d;
                        if (midPress < minPress)
                            midPress = minPress;
                        ErrorCode localError;
                        double copT1 = 0;
                        double copT2 = 0;
                        double valA = maxPress;
                        double valC = (valA - midPress) / 2.0d;
                        double valB = (valA + midPress) / 2.0d;
                        opConditions.CondensingPressure = valB;
                        opConditions.pressDis = valB;
                        result = calculate(opConditions, ProductClass.Compressor);
                        double copTmp1 = getValue(Params.COP);

                        // Each pass tries the centre ± half-width, moves to the first point that
                        // beats the best COP, then halves the width, stopping at 0.2 or less. up
                        // stays true only while every move went upward, and down only while every
                        // move went downward; a pass without improvement clears both.
                        while (valC > 0.2)
                        {
                            double valA1 = valB - valC;
                            double valC1 = valB + valC;
                            opConditions.CondensingPressure = valA1;
                            opConditions.pressDis = valA1;
                            localError = calculate(opConditions, ProductClass.Compressor);
                            copT1 = getValue(Params.COP);
                            opConditions.CondensingPressure = valC1;
                            opConditions.pressDis = valC1;
                            ErrorCode localError2 = calculate(opConditions, ProductClass.Compressor);
                            copT2 = getValue(Params.COP);
                            if (copT1 > copTmp1)
                            {
                                valB = valA1;
                                copTmp1 = copT1;
                                up = false;
                                result = localError;
                            }
                            else if (copT2 > copTmp1)
                            {
                                valB = valC1;
                                copTmp1 = copT2;
                                down = false;
                                result = localError2;
                            }
                            else
                            {
                                up = false;
                                down = false;
                            }

                            valC /= 2.0d;
                        }
                        // When all moves went one way, the interval end in that direction is also
                        // tried, since the search never reaches it. If the loop never ran, both
                        // flags are true and only the mid end is tried.
                        if (down)
                        {
                            opConditions.CondensingPressure = midPress;
                            opConditions.pressDis = midPress;
                            localError = calculate(opConditions, ProductClass.Compressor);
                            copT1 = getValue(Params.COP);
                            if (copT1 > copTmp1)
                            {
                                valB = midPress;
                                result = localError;
                            }
                        }
                        else if (up)
                        {
                            opConditions.CondensingPressure = valA;
                            opConditions.pressDis = valA;
                            localError = calculate(opConditions, ProductClass.Compressor);
                            copT2 = getValue(Params.COP);
                            if (copT2 > copTmp1)
                            {
                                valB = valA;
                                result = localError;
                            }
                        }
                        // The pressure is returned only without a fatal error; otherwise p stays
                        // the condensing pressure.
                        if (result < ErrorCode.FirstFatalError)
                        {
                            p = valB;
                        }

                        return result;
                    }
                    result = ErrorCode.NoEnvelope;
                }
                else
                {
                    p = refrigerant.p1_p_B(opConditions.LiquidTemperature);
                }
            }
            return result;
        }

        public override bool isOpen()
        {
            return (data.comp_typ == CompressorType.OPEN);
        }

        public override bool IsNewCoolMediumTemp
        {
            // True for any model whose name starts with ZT. This enables the bypass route, the
            // min/max speed sweep and the ZT flash-tank outputs.
            get { return modelName.StartsWith("ZT"); }
        }

        public bool IsTandem
        {
            get { return (data.comp_sub_typ & CompressorSubType.TANDEM) != 0; }
        }

        public override bool IsBoosterCycleCompatible
        {
            // The booster flag enables booster-cycle liquid in doCalc and the min/max speed sweep
            // in calculate.
            get { return (data.comp_sub_typ & CompressorSubType.BOOSTER_CYCLE) != 0; }
        }

        public virtual double MaxDisplacement
        {
            // Full-load displacement scaled by maximum over nominal speed, e.g. 10 × 7000/3000 ≈
            // 23.3.
            get { return data.disp * ((double)maxSpeed() / (double)NominalSpeed); }
        }

        private int maxSpeed()
        {
            // Variable-speed models take the maximum speed of the first envelope returned for
            // loading 0, which is cast to VariableEnvelope.
            if (!isVariableSpeed()) return NominalSpeed;
            return ((VariableEnvelope)EnvelopeList(0)[0]).maxSpeed;
        }

        public override bool isHeating()
        {
            return family.CategoryType == CategoryType.Heating;
        }

        /// <summary>
        /// ZT models use the envelope pressure range, or 37–103 when none is found, and
        /// DischAbsPressureForCo2Unit with a linear temperature function. Other models run
        /// getBestPressure on a copy so the caller's conditions are not changed, and its error code
        /// is ignored.
        /// </summary>
        public override double GetOptimizedPressure(OpConditions opConditions)
        {
            double maxPress;
            if (IsNewCoolMediumTemp)
            {
                double minPress;
                if (!getVSenvelopeRange(opConditions.EvaporatingTemperature, out minPress, out maxPress))
                {
                    minPress = 37;
                    maxPress = 103;
                }
                maxPress = opConditions.DischAbsPressureForCo2Unit(minPress, maxPress, minPress, 4, refrigerant, 28, (temp) => 2.9167 * temp - 9.0833);

            }
            else
            {
                ErrorCode cop_result = getBestPressure(new OpConditions(opConditions), out maxPress);
            }
            return maxPress;
        }

        public double GetEnvelopeMinCond(double tevap)
        {
            double minPress;
            double maxPress;
            if (getVSenvelopeRange(tevap, out minPress, out maxPress))
            {
                return minPress;
            }
            // Returns 0 when no envelope covers the evaporating temperature.
            return 0;
        }

        public override bool IsSynchronous()
        {
            // Only variable-speed models can be synchronous, whatever the base class reports.
            return isVariableSpeed() && base.IsSynchronous();
        }

        /// <summary>
        /// Newton search on discharge pressure for a zero COP gradient, using forward differences
        /// with step 0.001. A subcritical case starts at the bubble pressure and returns at once if
        /// the gradient is already below 0.01. A supercritical case starts from a cubic in
        /// gas-cooler temperature; for example 35 gives about 82.7.
        /// </summary>
        private double P2OptimizedFromVB(OpConditions opConditions)
        {
            const double FIRST_STEP_VALUE = 0.2;
            const double INTERVAL = 0.001;
            double y;
            double yp;
            double p2 = opConditions.CondensingPressure;
            if (opConditions.CoolGasTemperature < refrigerant.critTemp)
            {
                p2 = refrigerant.p1_p_B(opConditions.CoolGasTemperature);
                double dyds = GetCOPGradient(opConditions, INTERVAL, p2, out y, out yp);
                if (dyds < 0.01)
                {
                    return p2;
                }
            }
            else
            {
                p2 = 0.000869 * Math.Pow(opConditions.CoolGasTemperature, 3) -
                        0.102 * Math.Pow(opConditions.CoolGasTemperature, 2) +
                        5.93 * opConditions.CoolGasTemperature -
                        37.2;
            }
            double lastp2 = p2;
            int count = 0;
            var perturbation = FIRST_STEP_VALUE;
            while (perturbation > INTERVAL)
            {
                count += 1;
                var d1 = GetCOPGradient(opConditions, INTERVAL, p2, out y, out yp);
                var d1p = (GetCOPForP2(opConditions, p2 + 0.002) - yp) / INTERVAL;
                var d2 = ((d1p - d1) / INTERVAL);
                // Steps above 5 are divided by 5 and steps below −5 by 10. A pressure outside
                // 0–150 restarts from the previous start plus the iteration count. The search ends
                // when |gradient| ≤ 0.001, and returns −999 after 40 iterations.
                var dp = d1 / d2;
                if (dp > 5)
                {
                    dp = dp / 5;
                }
                else if (dp < -5)
                {
                    dp = dp / 10;
                }
                p2 = p2 - dp;
                if ((p2 > 150) || (p2 < 0))
                {
                    p2 = lastp2 + count;
                }
                d1 = GetCOPGradient(opConditions, INTERVAL, p2, out y, out yp);
                perturbation = Math.Abs(d1);
                if (count == 40)
                {
                    p2 = -999;
                    perturbation = 0;
                }
            }
            return p2;
        }

        private double GetCOPGradient(OpConditions opConditions, double dp, double p2, out double COP, out double COPp)
        {
            // Forward difference of COP over dp. COP and COPp return both evaluations so callers
            // can reuse them.
            COP = GetCOPForP2(opConditions, p2);
            COPp = GetCOPForP2(opConditions, p2 + dp);
            return (COPp - COP) / dp;
        }

        private double GetCOPForP2(OpConditions opConditions, double p2)
        {
            // Evaluates COP on a copy of the conditions with condensing and discharge pressure set
            // to p2; each call overwrites the stored performance values.
            var tempOpConditions = new OpConditions(opConditions);
            tempOpConditions.CondensingPressure = (p2);
            tempOpConditions.pressDis = tempOpConditions.CondensingPressure;
            opConditions.useCondTemp = false;
            calcComp(tempOpConditions, tempOpConditions.ratio);
            return getValue(Params.COP);
        }

        public object Clone()
        {
            // MemberwiseClone is shallow: the full-load data is cloned, while the partial-load
            // sets and the envelope cache dictionary stay shared with the original.
            var retVal = (Compressor)MemberwiseClone();
            retVal.data = (PerformanceData)data.Clone();
            return retVal;
        }

        //Used for DLI - Digital Liquid Injection
        private double voleffInterm(double ps, double pd, PerformanceData theData, double pv7, double nr)
        {
            // Intermediate-port volumetric efficiency from the first eight mass-flow coefficients.
            // It is expressed in the intermediate-to-suction pressure ratio, the speed ratio, and
            // pressures normalised by 74 and 120.
            var m1 = theData.coeffMf[0];
            var m2 = theData.coeffMf[1];
            var m3 = theData.coeffMf[2];
            var m4 = theData.coeffMf[3];
            var m5 = theData.coeffMf[4];
            var m6 = theData.coeffMf[5];
            var m7 = theData.coeffMf[6];
            var m8 = theData.coeffMf[7];

            var M = m1 + m2 * (pv7 / ps) + m3 * nr;
            var n = m4 + m5 * (pv7 / ps) + m6 * nr;

            return M * (pv7 / 74) + n + m7 * (pd / 120) + m8 * Math.Pow((pv7 / ps), 2);
        }

        /// <summary>
        /// Secant search on the intermediate pressure, starting from the geometric mean. The
        /// residual is the subcooler energy balance weighted by main-flow share, with liquid at
        /// intermediate pressure for a flash tank. Steps are damped by 0.6, convergence is
        /// |residual| × 1000 ≤ 5, and the 30th iteration marks failure with −999.
        /// </summary>
        private ErrorCode computeIntermediatePressureEcoAndFlashTank(bool useFlashTank, double p1, double p2, double speed, double tc2, double sh1, double sh7, double dt, PerformanceData theData, out double result)
        {
            ErrorCode status = ErrorCode.NoError;
            int iteration = 0;
            double epsilon = 1.0;
            result = -999;
            double pInter = Math.Sqrt(p1 * p2);
            double hCondLiquid;

            if (tc2 >= refrigerant.critTemp)
            {
                hCondLiquid = refrigerant.p1_h_V(tc2 - SATURATION_TWEAK, p2);
            }
            else
            {
                hCondLiquid = refrigerant.p1_h_L(tc2 - SATURATION_TWEAK, p2);
            }
            double tsat_pv1 = refrigerant.p1_t_D(p1);

            while (epsilon * 1000 > 5.0)
            {
                iteration++;
                var flowRate = voleff(p1, p2, theData, pInter, speed);

                // masslfow for DLI or LI
                var ve2Corr_rp = voleffInterm(p1, p2, theData, pInter, speed);

                var specVol1 = refrigerant.p1_v_V(tsat_pv1 + sh1, p1);

                //volumes and enthalpies at IP pressure
                var tsatInter = refrigerant.p1_t_D(pInter);
                var specVol2 = refrigerant.p1_v_V(tsatInter + sh7 + SATURATION_TWEAK, pInter);
                var hInterVapour = refrigerant.p1_h_V(tsatInter + sh7 + SATURATION_TWEAK, pInter);
                var tbubInter = refrigerant.p1_t_B(pInter);
                // Flash-tank liquid is at the intermediate pressure; economizer liquid is at
                // discharge pressure.
                var liquidPress = useFlashTank ? pInter : p2;
                double hInterLiquid;
                if (refrigerant.p1_v_V(tbubInter + dt - SATURATION_TWEAK, liquidPress) >= refrigerant.critVol)
                {
                    hInterLiquid = refrigerant.p1_h_V(tbubInter + dt - SATURATION_TWEAK, liquidPress);
                }
                else
                {
                    hInterLiquid = refrigerant.p1_h_L(tbubInter + dt - SATURATION_TWEAK, liquidPress);
                }

                var mainFlow = flowRate / specVol1;
                var totalFlow = ve2Corr_rp / specVol2 + mainFlow;
                var mainShare = mainFlow / totalFlow;
                var balance1 = mainShare * (hCondLiquid - hInterLiquid) + (1.0 - mainShare) * (hCondLiquid - hInterVapour);

                var perturbedInterPress = 1.0001 * pInter; // variation

                tsatInter = refrigerant.p1_t_D(perturbedInterPress);
                specVol2 = refrigerant.p1_v_V(tsatInter + sh7 + SATURATION_TWEAK, perturbedInterPress);
                hInterVapour = refrigerant.p1_h_V(tsatInter + sh7 + SATURATION_TWEAK, perturbedInterPress);
                tbubInter = refrigerant.p1_t_B(perturbedInterPress);
                liquidPress = useFlashTank ? perturbedInterPress : p2;
                if (refrigerant.p1_v_V(tbubInter + dt - SATURATION_TWEAK, liquidPress) >= refrigerant.critVol)
                {
                    hInterLiquid = refrigerant.p1_h_V(tbubInter + dt - SATURATION_TWEAK, liquidPress);
                }
                else
                {
                    hInterLiquid = refrigerant.p1_h_L(tbubInter + dt - SATURATION_TWEAK, liquidPress);
                }

                totalFlow = ve2Corr_rp / specVol2 + mainFlow;
                mainShare = mainFlow / totalFlow;
                var balance2 = mainShare * (hCondLiquid - hInterLiquid) + (1.0 - mainShare) * (hCondLiquid - hInterVapour);

                pInter -= balance1 / ((balance1 - balance2) / (pInter - perturbedInterPress)) * 0.6;

                result = pInter;
                epsilon = Math.Abs(balance1);

                if (iteration == 30)
                {
                    result = -999;
                    epsilon = 0;
                    status = ErrorCode.IntermediatePressSupCrit;
                }
            }

            return status;
        }

        /// <summary>
        /// Secant search for the economizer intermediate pressure. It starts at the arithmetic mean
        /// below 90 and the logarithmic mean above, e.g. 10 and 100 give 90/ln 10 ≈ 39.1. Every
        /// step is scaled by a factor fixed from that start, about 0.61 in this example, and the
        /// search converges when |balance| × 1000 ≤ 10.
        /// </summary>
        private ErrorCode computeIntermediatePressureForEco(double p1, double p2, double speed, double tc2, double sh1, double sh7, double dt, PerformanceData theData, out double result)
        {
            ErrorCode status = ErrorCode.NoError;
            int iteration = 0;
            double epsilon = 1.0;
            result = -999;
            double pInter;

            if (p2 < 90)
            {
                pInter = (p1 + p2) / 2;
            }
            else
            {
                pInter = (p2 - p1) / (Math.Log(p2 / p1));
            }

            double stepDamping = pInter / 70.0 * 1.1; // simplex

            // condensing liquid enthalpy
            double hCondLiquid;
            if (tc2 >= refrigerant.critTemp)
            {
                hCondLiquid = refrigerant.p1_h_V(tc2 - SATURATION_TWEAK, p2);
            }
            else
            {
                hCondLiquid = refrigerant.p1_h_L(tc2 - SATURATION_TWEAK, p2);
            }

            // suction temperature in C
            double tsat_pv1 = refrigerant.p1_t_D(p1);

            while ((epsilon * 1000.0) > 10)
            {
                iteration++;
                var flowRate = voleff(p1, p2, theData, pInter, speed);

                // masslfow for DLI or LI
                var ve2Corr_rp = voleffInterm(p1, p2, theData, pInter, speed);

                var specVol1 = refrigerant.p1_v_V(tsat_pv1 + sh1, p1); // suction temperature + SGR

                //volumes at IP pressure
                var tsatInter = refrigerant.p1_t_D(pInter);
                var specVol2 = refrigerant.p1_v_V(tsatInter + sh7 + SATURATION_TWEAK, pInter);
                var hInterVapour = refrigerant.p1_h_V(tsatInter + sh7 + SATURATION_TWEAK, pInter); // intermediate sgr 
                var tbubInter = refrigerant.p1_t_B(pInter);
                double hInterLiquid;
                if (refrigerant.p1_v_V(tbubInter + dt - SATURATION_TWEAK, p2) >= refrigerant.critVol)
                {
                    hInterLiquid = refrigerant.p1_h_V(tbubInter + dt - SATURATION_TWEAK, p2);
                }
                else
                {
                    hInterLiquid = refrigerant.p1_h_L(tbubInter + dt - SATURATION_TWEAK, p2);
                }

                var mainFlow = flowRate / specVol1;
                var totalFlow = ve2Corr_rp / specVol2 + mainFlow;
                var mainShare = mainFlow / totalFlow;
                // Energy balance of the subcooler: main share × liquid enthalpy drop plus
                // injection share × vapour-side enthalpy difference. It is zero at the solution.
                var balance1 = mainShare * (hCondLiquid - hInterLiquid) + (1.0 - mainShare) * (hCondLiquid - hInterVapour);

                var perturbedInterPress = 1.0001 * pInter; // variation
                tsatInter = refrigerant.p1_t_D(perturbedInterPress);
                specVol2 = refrigerant.p1_v_V(tsatInter + sh7 + SATURATION_TWEAK, perturbedInterPress);
                hInterVapour = refrigerant.p1_h_V(tsatInter + sh7 + SATURATION_TWEAK, perturbedInterPress);
                tbubInter = refrigerant.p1_t_B(perturbedInterPress);
                if (refrigerant.p1_v_V(tbubInter + dt - SATURATION_TWEAK, p2) >= refrigerant.critVol)
                {
                    hInterLiquid = refrigerant.p1_h_V(tbubInter + dt - SATURATION_TWEAK, p2);
                }
                else
                {
                    hInterLiquid = refrigerant.p1_h_L(tbubInter + dt - SATURATION_TWEAK, p2);
                }

                totalFlow = ve2Corr_rp / specVol2 + mainFlow;
                mainShare = mainFlow / totalFlow;
                var balance2 = mainShare * (hCondLiquid - hInterLiquid) + (1.0 - mainShare) * (hCondLiquid - hInterVapour);

                pInter -= balance1 / ((balance1 - balance2) / (pInter - perturbedInterPress)) * stepDamping;

                result = pInter;

                // Passing the critical pressure ends the search at the maximum allowed
                // intermediate pressure with MaximumIntermediatePressInUse, unless the failure
                // test below then overrides it.
                if (pInter > refrigerant.critPress)
                {
                    result = OpConditions.MaxAllowedIntermediatePressure(p2);
                    balance1 = 0;
                    status = ErrorCode.MaximumIntermediatePressInUse;
                }

                epsilon = Math.Abs(balance1);

                // The 30th iteration, a NaN, or a pressure above discharge marks failure with
                // −999.
                if (iteration == 30 || double.IsNaN(pInter) || double.IsNaN(perturbedInterPress) || pInter > p2)
                {
                    result = -999;
                    epsilon = 0;
                    status = ErrorCode.IntermediatePressSupCrit;
                }
            }

            return status;
        }

        /// <summary>
        /// Secant search for the flash-tank intermediate pressure at which the injected-vapour
        /// share of total flow equals the flash-tank vapour quality; it converges when the residual
        /// is below 0.0001. It starts at the geometric mean, e.g. 20 and 90 give about 42.4 with a
        /// step scale of about 0.64. Only condensing-unit mode caps the pressure at the maximum
        /// allowed, and the result is floored at 30 bar.
        /// </summary>
        private ErrorCode computeIntermediatePressureForFlashTank(double p1, double p2, double speed, double tc2, double sh1, double sh7, double dt, PerformanceData theData, bool isCUMode, out double result)
        {
            ErrorCode status = ErrorCode.NoError;
            var iteration = 0;
            double epsilon = 10.0;
            result = -999;
            double pInter = Math.Pow((p1 * p2), 0.5); // first guess - geometric for linear traces
            double stepDamping = pInter / 70 * 1.05; // simplex
            double tsat_pv1 = refrigerant.p1_t_D(p1);

            while (epsilon > 1.0e-4)
            {
                iteration++;
                var flowRate = voleff(p1, p2, theData, pInter, speed);

                var ve2Corr_rp = voleffInterm(p1, p2, theData, pInter, speed);

                var specVol1 = refrigerant.p1_v_V(tsat_pv1 + sh1, p1);

                var r = refrigerant.p1_t_D(pInter);
                var f = refrigerant.p1_v_V(r + sh7 + SATURATION_TWEAK, pInter);

                // vapour quality in the flash tank
                var refdryness1 = refrigerant.computeVapourQualityInFlashTank(tc2, p2, r);

                var mainFlow = flowRate / specVol1;
                var injFlow = ve2Corr_rp / f;
                var totalFlow = injFlow + mainFlow;

                // Residual: injected share minus flash-tank quality at this pressure.
                var balance1 = injFlow / totalFlow - refdryness1;

                var perturbedInterPress = 1.0001 * pInter; // variation

                r = refrigerant.p1_t_D(perturbedInterPress);
                f = refrigerant.p1_v_V(r + sh7 + SATURATION_TWEAK, perturbedInterPress);

                double refdryness2 = refrigerant.computeVapourQualityInFlashTank(tc2, p2, r);

                injFlow = ve2Corr_rp / f;
                totalFlow = injFlow + mainFlow;

                var balance2 = injFlow / totalFlow - refdryness2;

                pInter -= balance1 / ((balance1 - balance2) / (pInter - perturbedInterPress)) * stepDamping;

                result = pInter;
                if (isCUMode && pInter > refrigerant.critPress)
                {
                    result = OpConditions.MaxAllowedIntermediatePressure(p2);
                    balance1 = 0;
                    status = ErrorCode.MaximumIntermediatePressInUse;
                }

                epsilon = Math.Abs(balance1);

                if (iteration == 30 || double.IsNaN(pInter) || double.IsNaN(perturbedInterPress))
                {
                    result = -999;
                    epsilon = 0;
                    status = ErrorCode.IntermediatePressSupCrit;
                }
            }

            result = Math.Max(result, FLASH_TANK_MIN_PRESSURE_ALLOWED_BAR);

            return status;
        }

        /// <summary>
        /// Speed range over the full-load variable envelopes with more than one minimum point,
        /// widened across envelopes with 0 treated as unset. Superheat is checked first: SGR
        /// headers compare suction gas temperature with gastemp, others compare superheat with
        /// gastemp, or with 11.2 when gastemp is 10. CO2 below the minimum superheat is skipped.
        /// The returned code is the last one assigned, and 0/0 comes back when no envelope
        /// qualifies.
        /// </summary>
        public override ErrorCode getSpeedRange(double t0, double tc, double pv2, double sgr, double sht, out double minSpeed, out double maxSpeed)
        {
            minSpeed = 0;
            maxSpeed = 0;
            double checkedShAgainst;
            double minv = 0;
            double maxv = 0;
            ErrorCode overallError = ErrorCode.NoEnvelope;
            foreach (Envelope env in data.envelopeList)
            {
                if (env == null || env.envMin.Count <= 1 || !env.isVS()) continue;
                var envVS = env as VariableEnvelope;
                if (envVS != null)
                {
                    var header = env.header;
                    if (Math.Abs(10.0 - header.gastemp) < .0001 &&
                       !header.SGR)
                        checkedShAgainst = 11.2;
                    else
                        checkedShAgainst = header.gastemp;

                    if ((header.SGR && sgr > header.gastemp) || sht > checkedShAgainst && !header.SGR)
                    {
                        overallError = ErrorCode.HighSuperheat;
                    }
                    else
                    {
                        if (refrigerant.isCO2)
                        {
                            if (sht < (IsNewCoolMediumTemp ? CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT : CO2_UNIT_MINIMUM_SUPERHEAT))
                            {
                                overallError = ErrorCode.LowSuperheat;
                                continue;
                            }
                        }
                        overallError = envVS.getSpeedRange(tc, pv2, t0, refrigerant.glide, out minSpeed, out maxSpeed);
                        if (overallError < ErrorCode.FirstFatalError)
                        {
                            if ((minSpeed < minv) || (minv == 0.0))
                                minv = minSpeed;
                            if ((maxSpeed > maxv) || (maxv == 0.0))
                                maxv = maxSpeed;
                        }
                    }
                }
            }
            minSpeed = minv;
            maxSpeed = maxv;
            return overallError;
        }
    }
}
