/*
 * Rates a condensing unit by running its performance calculation at 32, 25, 15, 5 and 43 °C
 * ambient and folding the results into a single Sepr value. CalcSEPR, reached through
 * SeprCalculationLt or SeprCalculationMt, moves one shared OpConditions object through those
 * points in a fixed order. At each point it stores capacity, COP, power, speed, subcooling and
 * intermediate pressure in parallel five-slot arrays. The 32 °C capacity sets the cooling demand
 * used by the later points and by DoCalc, which weights interpolated part-load COPs with the HJ
 * bin table. Units with a small 32 °C capacity skip the binning and report the 32 °C COP directly.
 */
using System;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// All five-slot arrays share one index order: 0 is 32 °C, 1 is 25 °C, 2 is 15 °C, 3 is 5 °C
    /// and 4 is 43 °C.
    /// </summary>
    public class SeprCalculation
    {
        /// <summary>
        /// Every stored result is read through getValue right after a calculate or getEndSpeed call
        /// on this unit, so each read reflects only the last call made.
        /// </summary>
        private CondensingUnit unit;
        /// <summary>
        /// One instance is reused for every rating point, and each step changes only some of its
        /// settings, so values set for an earlier point carry into the later ones.
        /// </summary>
        private OpConditions opConds;
        /// <summary>
        /// Fixed target ambients in slot order; unlike Ambient it is never changed, so the fallback
        /// loops can use ambi[0] as their 32 °C ceiling.
        /// </summary>
        private double[] ambi;

        //in this unit SI units are used

        private static readonly double[] HJ =
                {
                    0.0833514, 0.40726992, 0.64624272, 1.0535214, 1.74119016, 2.97860148,
                    3.79300116, 5.68540644, 8.93701332, 11.81149344, 17.286108, 20.0184396, 28.7313546, 39.70615416,
                    56.6130768, 76.36247928, 106.06553688, 153.22201848, 203.41358604, 247.9751016, 282.00658908,
                    275.91311556, 300.61126104, 310.76731596, 336.47734656, 350.47721064, 363.49446552, 368.90629716,
                    371.63433636, 377.32216056, 376.52806656, 386.4211638, 389.84300376, 384.44798256, 370.4541366,
                    344.96386812, 328.02474372, 305.36266752, 261.86878572, 223.89860952, 196.30562568, 163.04456268,
                    141.77634264, 121.92957276, 104.46010044, 85.76880084, 71.5381896, 56.57438388, 43.3481592,
                    31.0240218, 20.20615764, 11.85032652, 8.1678678, 3.829653, 2.0913624, 1.20755724, 0.52179816, 0.4013832
                };

        /// <summary>
        /// Demand per rating point, filled by setCoolingDemand only after the 32 °C point succeeds;
        /// the 25, 15 and 5 °C steps and DoCalc read it, and slot 4 stays 0.
        /// </summary>
        private double[] coolingDemand;

        /// <summary>
        /// Set by CalcSEPR to -35 for low temperature or -10 for medium temperature.
        /// </summary>
        public double EvapTemp { get; set; }
        /// <summary>
        /// Sum of bin demand divided by bin COP from the last DoCalc; CalcSEPR resets it to 0, and
        /// it stays 0 on the UsesCOP path or after a fatal error.
        /// </summary>
        public double Electricity { get; set; }

        /// <summary>
        /// Holds the last successful result; it is not updated when CalcSEPR returns -1.
        /// </summary>
        public double Sepr { get; set; }

        public double[] Capacity { get; set; }
        public double[] Power { get; set; }

        /// <summary>
        /// COP values for 32, 25, 15, 5 and 43 degrees ambient conditions
        /// </summary>
        public double[] COP { get; set; }
        /// <summary>
        /// Ambient actually used per slot; slots 2 and 3 end above 15 or 5 °C when the fallback
        /// loops had to raise the ambient.
        /// </summary>
        public double[] Ambient { get; set; }
        /// <summary>
        /// Fixed in the constructor; it chooses whether RequiredSpeed holds the unit's rpm speed or
        /// its Hz speed.
        /// </summary>
        public bool IsSynchronous { get; set; }

        /// <summary>
        /// The unit's rpm speed when IsSynchronous is true, otherwise its Hz speed, as reported
        /// after each point's calculation.
        /// </summary>
        public double[] RequiredSpeed { get; set; }

        /// <summary>
        /// Nonzero only for EVI units that are not flagged IsNewCoolMediumTemp; see
        /// computeSubcooling.
        /// </summary>
        public double[] Subcooling { get; set; }

        /// <summary>
        /// Read from Params.IntermediatePressure at each point.
        /// </summary>
        public double[] LiquidReceiverPressure { get; set; }

        /// <summary>
        /// Set by DoCalc: 0.25 when any of the 25, 15 or 5 °C points ran at a load ratio of 0.97 or
        /// less, otherwise 0.
        /// </summary>
        public double DegradeCoeff { get; set; }
        /// <summary>
        /// True when the 32 °C capacity is below 2 for low temperature or below 5 for medium
        /// temperature; only the 32 and 25 °C points are then calculated, and Sepr is COP[0].
        /// </summary>
        public bool UsesCOP { get; set; }
        public ErrorCode Error { get; set; }
        /// <summary>
        /// True only for non-variable-speed units whose 43 °C calculation succeeds; slot 4 values
        /// are current only in that case.
        /// </summary>
        public bool UseMaxAmbient { get; set; }

        /// <summary>
        /// Taken from IsSEPRWithSteps at construction.
        /// </summary>
        public bool IsSEPRCapControlled { get; set; }

        /// <summary>
        /// unit must be assigned before SetupOpConds runs, because SetupOpConds calls unit.isEVI().
        /// The dew-point switch must follow SetupOpConds, which starts every instance on MidPoint.
        /// </summary>
        public SeprCalculation(CondensingUnit condUnit)
        {
            unit = condUnit;
            IsSynchronous = condUnit.IsSynchronous();
            SetupOpConds();
            if (condUnit.comp.refrigerant.useDewForGlide)
            {
                opConds.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
            }
            Capacity = new double[5];
            Power = new double[5];
            COP = new double[5];
            Subcooling = new double[5];
            // ambi and Ambient start equal but are separate arrays, so CalcSEPR can overwrite
            // Ambient without moving the loop targets.
            ambi = new double[5] { 32, 25, 15, 5, 43 };
            Ambient = new double[5] { 32, 25, 15, 5, 43 };
            RequiredSpeed = new double[5];
            LiquidReceiverPressure = new double[5];
            this.IsSEPRCapControlled = condUnit.IsSEPRWithSteps();
        }

        /// <summary>
        /// Builds the starting conditions: -10 °C evaporating, 30 °C condensing, 32 °C ambient, 50
        /// Hz, fixed-speed running and midpoint glide. CalcSEPR later overrides the evaporating
        /// temperature, superheat or suction gas return, ambient, required capacity and the
        /// matching and fixed-speed flags.
        /// </summary>
        void SetupOpConds()
        {
            opConds = new OpConditions()
            {
                Subcooling = 0,
                SuctionGasReturnTemperature = 20,
                Superheat = 10,
                UsefulSuperheat = 20,
                EvaporatingTemperature = -10,
                useEvapTemp = true,
                useCondTemp = true,
                CondensingTemperature = 30,
                RequiredCapacity = 20,
                ambient = 32,
                CondensingPressure = 30,
                pressDis = 30,
                useLiq = true,
                useEVI = unit.isEVI(),
                LiquidTemperature = 0,
                CoolGasTemperature = 30,
                number = 1,
                useSGR = false,
                advanced = false,
                slpd = 0,
                dlpd = 0,
                satSuc = -10,
                satDis = 30,
                satSub = 0,
                heatgain = 0,
                nightPercent = 66.7,
                SpeedHz = 50,
                percentLoaded = 100,
                obbemexPD = 1.5,
                obbemexDiff = 0.15,
                totnetcap = 40,
                baseload = 0,
                useBase = false,
                capsteps = 2,
                numNetunits = 4,
                netkind = 2,
                ratio = 1,
                demand = 0,
                minamb = -18,
                deltaTSC = 5,
                deltaTHX = 5,
                HXsh = 5,
                TLO = 0,
                waterFlowTemp = 30,
                airOnTemp = -10,
                evikind = 0,
                useAll = true,
                RefrigerantProtocol = GlideRefrigerantProtocol.MidPoint,
                IsFixSpeedRunning = true
            };
        }

        public bool UseSGR => opConds.useSGR;

        /// <summary>
        /// Setting false selects DewPoint; any protocol other than MidPoint reads back as false.
        /// </summary>
        public bool UseMidPointForGlide
        {
            get
            {
                return this.opConds.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
            }

            set
            {
                this.opConds.RefrigerantProtocol = value ? GlideRefrigerantProtocol.MidPoint : GlideRefrigerantProtocol.DewPoint;
            }
        }

        public double SuctionValue => opConds.SuctionGasReturnTemperature;

        /// <summary>
        /// Linear load factor that returns 1 at 32 °C and above, and otherwise x + y·(t − tD)/z
        /// with t raised to at least 5, rounded to three decimals. With the medium values x 0.6, y
        /// 0.4, tD 5 and z 27, 25 °C gives 0.6 + 0.4·20/27 = 0.896 and 15 °C gives 0.748. At 0 °C
        /// the temperature is treated as 5 and the factor is 0.6.
        /// </summary>
        protected double PartLoadFactor(double temp, double x, double y, int tD, double z)
        {
            if (temp >= 32)
                return 1;
            double t = (temp < 5) ? 5 : temp;
            var pl_factor = Math.Round(x + y * (t - tD) / z, 3, MidpointRounding.AwayFromZero);
            return pl_factor;
        }

        /// <summary>
        /// Scales the 32 °C full-load capacity down to the demand at each lower point. Low
        /// temperature example with full load 10: the slots become 10, 9.48, 8.74 and 8.
        /// </summary>
        private void setCoolingDemand(bool isLt, double fullLoad)
        {
            int ta_1 = 32;
            int ta_2 = 25;
            int ta_4 = 15;
            int ta_5 = 5;

            // Low temperature units keep 80% of full load at 5 °C and gain 20% up to 32 °C; medium
            // units start at 60% and gain 40%.
            double factorMaxDelta = isLt ? 0.8 : 0.6;
            double factorDelta = isLt ? 0.2 : 0.4;

            double maxDelta = ta_1 - ta_5;
            coolingDemand = new double[5];
            coolingDemand[0] = fullLoad;
            this.coolingDemand[1] = fullLoad * PartLoadFactor(ta_2, factorMaxDelta, factorDelta, ta_5, maxDelta);
            this.coolingDemand[2] = fullLoad * PartLoadFactor(ta_4, factorMaxDelta, factorDelta, ta_5, maxDelta);
            // The 5 °C slot uses factorMaxDelta directly, which equals what PartLoadFactor returns
            // at 5 °C.
            this.coolingDemand[3] = fullLoad * factorMaxDelta;

        }

        /// <summary>
        /// Returns total bin demand divided by total electrical input, which is a demand-weighted
        /// harmonic mean of COP. Bin i covers the 1 °C step at ambient −19 + i with weight HJ[i],
        /// running from −19 to 38 °C, and its demand is PartLoadFactor(ambient)·dc[0]·HJ[i]. Bin
        /// COP is copPL[3] up to 5 °C and copPL[0] above 32 °C, and is linear between neighbouring
        /// rating points in between. It needs coolingDemand and the COP property filled by
        /// CalcSEPR, and it sets Electricity and DegradeCoeff as side effects.
        /// </summary>
        protected double DoCalc(bool isLt, double[] dc, double[] cop)
        {
            double[] partLoad = new double[5];               // 32, 25, 15, 5 deg C ambient part load
            double[] copPL = new double[5];                  // COPs at part-load

            int ta_1 = 32;
            int ta_5 = 5;
            double sdCoeff = 0.25;                                // Degradation coefficient for the compressor
            double sumCapPLFcopPL = 0;                          // Sum of the cap. x part-load fact. calcs.
            double bAmount = 0;                                 // Energy demand for one bin ambient group                      
            double sumECAC = 0;                                 // Sum of the E.AC calcs.
            bool copInPLrange = false;

            //Ambient reading indices
            int ind_32 = 51;
            // HJ indices where −19 + index equals a rating point: 51 is 32 °C, 44 is 25 °C, 34 is
            // 15 °C and 24 is 5 °C.
            int ind_25 = 44;
            int ind_15 = 34;
            int ind_5 = 24;

            double factorMaxDelta = isLt ? 0.8 : 0.6;
            double factorDelta = isLt ? 0.2 : 0.4;

            double maxDelta = ta_1 - ta_5;


            for (int i = 0; i <= 3; i++)
            {
                // Load ratio per point is the demand over the capacity the unit delivered there;
                // above 0.97 the COP is used unchanged.
                partLoad[i] = coolingDemand[i] / dc[i];
            }

            // The 32 °C point keeps its full COP because its demand was set equal to Capacity[0],
            // so its load ratio is 1.
            copPL[0] = COP[0];

            for (int i = 1; i <= 3; i++)
            {
                //Check if part-load calculation is needed
                if (partLoad[i] <= 0.97)
                {
                    // At a load ratio of 0.8 the COP is multiplied by 1 − 0.25·0.2 = 0.95.
                    copPL[i] = COP[i] * (1 - sdCoeff * (1 - partLoad[i]));
                    copInPLrange = true;
                }
                else
                    copPL[i] = COP[i];
            }


            //Calculate bins up to 5ºC ambient

            for (int i = 0; i <= 24; i++)
            {
                // i from 0 to 24 covers −19 to 5 °C; PartLoadFactor raises all of these to its 5
                // °C value, and every bin here uses the 5 °C COP.
                double ta_r = -19 + i;
                bAmount = (PartLoadFactor(ta_r, factorMaxDelta, factorDelta, ta_5, maxDelta) * dc[0]) * HJ[i];
                sumCapPLFcopPL = sumCapPLFcopPL + bAmount;
                double div = bAmount / copPL[3];
                sumECAC += div;
            }

            //Calculate bins from 5 to 15ºC
            for (int i = 1; i <= 10; i++)
            {
                double ta_r = -19 + i + ind_5;
                //factors
                bAmount = (PartLoadFactor(ta_r, factorMaxDelta, factorDelta, ta_5, maxDelta) * dc[0]) * HJ[i + ind_5];
                sumCapPLFcopPL += bAmount;
                // Steps from copPL[3] toward copPL[2] over 10 bins and equals copPL[2] exactly at
                // i = 10 (15 °C), so the next loop starts at i = 1 and 15 °C is not counted twice.
                double copPartial = copPL[3] - i * (copPL[3] - copPL[2]) / (ind_15 - ind_5);
                double bin = bAmount / copPartial;
                sumECAC += bin;
            }
            //Calculate bins from 15 to 25ºC
            for (int i = 1; i <= 10; i++)
            {
                double ta_r = -19 + i + ind_15;
                bAmount = PartLoadFactor(ta_r, factorMaxDelta, factorDelta, ta_5, maxDelta) * dc[0] * HJ[i + ind_15];
                sumCapPLFcopPL += bAmount;
                double copPartial = copPL[2] - i * (copPL[2] - copPL[1]) / (ind_25 - ind_15);
                double bin = bAmount / copPartial;
                sumECAC += bin;
            }
            //Calculate bins from 25 to 32ºC
            for (int i = 1; i <= 7; i++)
            {
                double ta_r = -19 + i + ind_25;
                bAmount = PartLoadFactor(ta_r, factorMaxDelta, factorDelta, ta_5, maxDelta) * dc[0] * HJ[i + ind_25];
                sumCapPLFcopPL += bAmount;
                // Seven bins from 26 to 32 °C, reaching copPL[0] at 32 °C.
                double copPartial = copPL[1] - i * (copPL[1] - copPL[0]) / (ind_32 - ind_25);
                double bin = bAmount / copPartial;
                sumECAC += bin;
            }
            //Calculate bins above 32ºC
            for (int i = 1; i <= 6; i++)
            {
                // Bins from 33 to 38 °C use the full-load 32 °C COP, and PartLoadFactor returns 1
                // for them.
                double ta_r = -19 + i + ind_32;
                bAmount = PartLoadFactor(ta_r, factorMaxDelta, factorDelta, ta_5, maxDelta) * dc[0] * HJ[i + ind_32];
                sumCapPLFcopPL += bAmount;
                double div = bAmount / copPL[0];
                sumECAC += div;
            }
            Electricity = sumECAC;
            // The coefficient is reported only when degradation was actually applied.
            DegradeCoeff = copInPLrange ? sdCoeff : 0;
            return sumCapPLFcopPL / sumECAC;
        }

        /// <summary>
        /// Runs the rating points on the shared opConds in a fixed order. It starts with 32 °C,
        /// because that capacity sets coolingDemand for every later point, then runs 25, 15 and 5
        /// °C (only 25 °C when UsesCOP), then 43 °C. It returns -1 when Error ends up fatal, COP[0]
        /// when UsesCOP is true and DoCalc's result otherwise, and stores the result in Sepr.
        /// </summary>
        protected double CalcSEPR(bool isLt)
        {
            ErrorCode errorCode;
            // Only slots 0 to 3 are cleared here; slot 4 is overwritten only when the 43 °C point
            // succeeds.
            for (int i = 0; i <= 3; i++)
            {
                COP[i] = 0;
                Capacity[i] = 0;
                Power[i] = 0;
                Subcooling[i] = 0;
                LiquidReceiverPressure[i] = 0;
            }
            Electricity = 0;
            EvapTemp = isLt ? -35 : -10;

            this.opConds.EvaporatingTemperature = isLt ? -35 : -10;
            // CO2 units are rated with 10 K superheat and without a suction gas return
            // temperature; all others use a 20 °C suction gas return.
            if (unit.CUType == CuType.CO2)
            {
                opConds.Superheat = 10;
                opConds.useSGR = false;
            }
            else
            {
                opConds.SuctionGasReturnTemperature = 20;
                opConds.useSGR = true;
            }

            Error = ErrorCode.NoError;
            // Capacity threshold below which the result falls back to COP[0]: 2 for low
            // temperature and 5 for medium temperature.
            var adjustLT = isLt ? 2.0 : 5.0; // SI
                                             //Calculate at 32 ºC ambient
            this.opConds.calculateCycle(this.unit.refrigerant);
            opConds.ambient = ambi[0];
            opConds.IsFixSpeedRunning = true;
            // Variable-speed units match the requirement through getEndSpeed at 32 °C; fixed-speed
            // units use a plain calculate.
            if (unit.isVariableSpeed())
            {
                opConds.matchRequirement = true;
                errorCode = unit.getEndSpeed(opConds, ProductClass.CondUnit);
            }
            else
            {
                errorCode = unit.calculate(opConds, ProductClass.CondUnit, true, true);
            }
            // Read even when the calculation failed, in which case it holds whatever speed the
            // unit reports.
            RequiredSpeed[0] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
            // Codes ordered below FirstFatalError count as success throughout.
            if (errorCode < ErrorCode.FirstFatalError)
            {
                Capacity[0] = unit.getValue(Params.Capacity);
                COP[0] = unit.getValue(Params.COP);
                Power[0] = unit.getValue(Params.Power);
                Subcooling[0] = computeSubcooling(unit);
                LiquidReceiverPressure[0] = unit.getValue(Params.IntermediatePressure);
                // Decided only when the 32 °C point succeeded; otherwise it keeps its previous
                // value, which matters less because the run then returns -1.
                UsesCOP = Capacity[0] < adjustLT;
                // Must run before any lower point, because those points read coolingDemand.
                setCoolingDemand(isLt, Capacity[0]);

            }
            else
            {
                Error = errorCode;
               
            }

            // The lower points run only after a successful 32 °C point, since coolingDemand is not
            // set otherwise.
            if (errorCode < ErrorCode.FirstFatalError)
            {
                if (unit.isVariableSpeed())
                {
                    // Only variable-speed units receive the 25 °C demand and matchRequirement
                    // here; both settings carry over into the later calculations until they are
                    // reassigned.
                    opConds.RequiredCapacity = coolingDemand[1];
                    opConds.matchRequirement = true;
                }
                // Only the 25 °C point is needed on this path, and RequiredSpeed[1] is not
                // recorded here.
                if (UsesCOP)
                {
                    opConds.ambient = ambi[1];
                    errorCode = unit.calculate(opConds, ProductClass.CondUnit, true, true);
                    if (errorCode < ErrorCode.FirstFatalError)
                    {
                        Capacity[1] = unit.getValue(Params.Capacity);
                        COP[1] = unit.getValue(Params.COP);
                        Power[1] = unit.getValue(Params.Power);
                        Subcooling[1] = computeSubcooling(unit);
                        LiquidReceiverPressure[1] = unit.getValue(Params.IntermediatePressure);
                    }
                    else
                    {
                        Error = errorCode;
                    }
                }
                else
                {
                    opConds.ambient = ambi[1];
                    errorCode = unit.calculate(opConds, ProductClass.CondUnit, true, true);
                    RequiredSpeed[1] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                    if (errorCode < ErrorCode.FirstFatalError)
                    {
                        Capacity[1] = unit.getValue(Params.Capacity);
                        COP[1] = unit.getValue(Params.COP);
                        Power[1] = unit.getValue(Params.Power);
                        Subcooling[1] = computeSubcooling(unit);
                        LiquidReceiverPressure[1] = unit.getValue(Params.IntermediatePressure);

                        // The 15 °C point gets its own demand, while matchRequirement keeps the
                        // value it had at 25 °C.
                        opConds.ambient = ambi[2];
                        opConds.RequiredCapacity = coolingDemand[2];
                        errorCode = unit.calculate(opConds, ProductClass.CondUnit, true, true);

                        if (errorCode >= ErrorCode.FirstFatalError)
                        {
                            // Cal for 15 not possoble, start to go up tempature, find the highest possible tempature

                            opConds.ambient = ambi[2];
                            // Raises ambient 1 °C at a time until calculate succeeds, at most to
                            // the 32 °C point. The result is reused as the 5 °C point.
                            while (errorCode >= ErrorCode.FirstFatalError && opConds.ambient < ambi[0])
                            {
                                opConds.ambient++;
                                errorCode = unit.calculate(opConds, ProductClass.CondUnit, true, true);
                                RequiredSpeed[2] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                            }
                            // If the loop reached 32 °C and still failed, the fatal code goes into
                            // Error so that CalcSEPR returns -1; the slot values below are
                            // overwritten either way.
                            if (errorCode >= ErrorCode.FirstFatalError)
                                Error = errorCode;
                            Ambient[2] = opConds.ambient;
                            Capacity[2] = unit.getValue(Params.Capacity);
                            COP[2] = unit.getValue(Params.COP);
                            Power[2] = unit.getValue(Params.Power);
                            Subcooling[2] = computeSubcooling(unit);
                            LiquidReceiverPressure[2] = unit.getValue(Params.IntermediatePressure);
                            // With no 15 °C result the 5 °C point is never calculated; it takes
                            // the same ambient and results, so slots 2 and 3 hold equal COP and
                            // capacity.
                            Ambient[3] = Ambient[2];
                            Capacity[3] = Capacity[2];
                            COP[3] = COP[2];
                            Power[3] = Power[2];
                            Subcooling[3] = Subcooling[2];
                            LiquidReceiverPressure[3] = LiquidReceiverPressure[2];
                        }
                        else
                        {
                            RequiredSpeed[2] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                            Capacity[2] = unit.getValue(Params.Capacity);
                            COP[2] = unit.getValue(Params.COP);
                            Power[2] = unit.getValue(Params.Power);
                            Subcooling[2] = computeSubcooling(unit);
                            LiquidReceiverPressure[2] = unit.getValue(Params.IntermediatePressure);

                            opConds.ambient = ambi[3];
                            opConds.RequiredCapacity = coolingDemand[3];
                            // The 5 °C point and the later 43 °C point run with IsFixSpeedRunning
                            // false, unlike the 32, 25 and 15 °C points.
                            opConds.IsFixSpeedRunning = false;
                            errorCode = unit.calculate(opConds, ProductClass.CondUnit, true, true);

                            if (errorCode >= ErrorCode.FirstFatalError)
                            {
                                // Cal for 5 not possoble, start to go up tempature, find the highest possible tempature

                                opConds.ambient = ambi[3];
                                // Same upward search as for 15 °C, but RequiredSpeed[3] is taken
                                // once, after the loop.
                                while (errorCode >= ErrorCode.FirstFatalError && opConds.ambient < ambi[0])
                                {
                                    opConds.ambient++;
                                    errorCode = unit.calculate(opConds, ProductClass.CondUnit, true, true);
                                }
                                if (errorCode >= ErrorCode.FirstFatalError)
                                    Error = errorCode;
                                Ambient[3] = opConds.ambient;
                                Subcooling[3] = computeSubcooling(unit);
                            }
                            // Reached whether 5 °C succeeded directly or through the loop, so slot
                            // 3 reflects the last calculation made.
                            RequiredSpeed[3] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                            Capacity[3] = unit.getValue(Params.Capacity);
                            COP[3] = unit.getValue(Params.COP);
                            Power[3] = unit.getValue(Params.Power);
                            Subcooling[3] = computeSubcooling(unit);
                            LiquidReceiverPressure[3] = unit.getValue(Params.IntermediatePressure);
                        }
                    }
                    else
                    {
                        Error = errorCode;
                    }
                }
            }

            // The 43 °C point runs without matching and without the fixed-speed flag; it is not
            // retried, and a failure only leaves UseMaxAmbient false without setting Error.
            opConds.ambient = ambi[4];
            opConds.matchRequirement = false;
            opConds.IsFixSpeedRunning = false;
            // The && short-circuits, so variable-speed units never run the 43 °C calculation.
            UseMaxAmbient = !unit.isVariableSpeed() && unit.calculate(opConds, ProductClass.CondUnit, true, true) < ErrorCode.FirstFatalError;
            if (UseMaxAmbient)
            {
                Capacity[4] = unit.getValue(Params.Capacity);
                COP[4] = unit.getValue(Params.COP);
                Power[4] = unit.getValue(Params.Power);
                RequiredSpeed[4] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                Subcooling[4] = computeSubcooling(unit);
                LiquidReceiverPressure[4] = unit.getValue(Params.IntermediatePressure);
            }

            // Failures at 15 and 5 °C are handled by raising ambient; they set Error only when
            // they still fail at 32 °C.
            if (Error >= ErrorCode.FirstFatalError)
            {
                return -1;
            }

            if (UsesCOP)
            {
                Sepr = COP[0];
                return Sepr;
            }
            else
            {
                Sepr = DoCalc(isLt, Capacity, COP);
                return Sepr;
            }
        }

        /// <summary>
        /// Subtracts the unit's liquid temperature from refrigerant.p1_t_B of the unit's condensing
        /// pressure, both taken from the unit's last calculation. It returns 0 for non-EVI units
        /// and for EVI units flagged IsNewCoolMediumTemp.
        /// </summary>
        private double computeSubcooling(CondensingUnit unit)
        {
            if (unit.isEVI() && !unit.IsNewCoolMediumTemp)
            {
                return unit.refrigerant.p1_t_B(unit.getValue(Params.CondPressure)) - unit.getValue(Params.LiquidTemp);
            }
            else
            {
                return 0;
            }
        }

    }

    /// <summary>
    /// Runs CalcSEPR with isLt true: −35 °C evaporating, the low-temperature load line and a
    /// capacity threshold of 2.
    /// </summary>
    public class SeprCalculationLt : SeprCalculation
    {
        public SeprCalculationLt(CondensingUnit condUnit)
            : base(condUnit)
        {

        }

        public double CalcSEPR()
        {
            return CalcSEPR(true);
        }
    }

    /// <summary>
    /// Runs CalcSEPR with isLt false: −10 °C evaporating, the medium-temperature load line and a
    /// capacity threshold of 5.
    /// </summary>
    public class SeprCalculationMt : SeprCalculation
    {
        public SeprCalculationMt(CondensingUnit condUnit)
            : base(condUnit)
        {

        }

        public double CalcSEPR()
        {
            return CalcSEPR(false);
        }
    }
}
