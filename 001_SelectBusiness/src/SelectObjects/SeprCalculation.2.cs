/*
 * Computes the SEPR value for a condensing unit by running the unit's performance model at five
 * ambient points (32, 25, 15, 5 and 43) and folding the results into a weighted sum over 1-degree
 * bins. CalcSEPR drives the sequence. It changes one shared OpConditions object between calls to
 * unit.calculate or unit.getEndSpeed, reads each result back through unit.getValue, and stores it
 * at the matching index of the per-point arrays. setCoolingDemand must run after the 32-degree
 * point, because the later points and DoCalc read the demand it derives from that capacity. The Lt
 * and Mt subclasses choose the isLt mode.
 */
using SelectConfiguration;
using System;

namespace SelectBusiness.SelectObjects
{
    public class SeprCalculation
    {
        /// <summary>
        /// Unit under evaluation; every getValue read returns the unit's most recent calculation,
        /// so each read must follow the calculate call for its point.
        /// </summary>
        private CondensingUnit unit;

        /// <summary>
        /// One set of operating conditions shared by every point; each calculate call sees whatever
        /// ambient, required capacity and matchRequirement the previous steps left in it.
        /// </summary>
        private OpConditions opConds;

        /// <summary>
        /// Weight per 1-degree bin: entry k belongs to temperature -19 + k, so the 58 entries cover
        /// -19 to 38, and DoCalc visits each entry exactly once across its five loops.
        /// </summary>
        private static readonly double[] HJ = new double[]
        {
            0.0833514, 0.40726992, 0.64624272, 1.0535214, 1.74119016, 2.97860148, 3.79300116,
            5.68540644, 8.93701332, 11.81149344, 17.286108, 20.0184396, 28.7313546, 39.70615416,
            56.6130768, 76.36247928, 106.06553688, 153.22201848, 203.41358604, 247.9751016,
            282.00658908, 275.91311556, 300.61126104, 310.76731596, 336.47734656, 350.47721064,
            363.49446552, 368.90629716, 371.63433636, 377.32216056, 376.52806656, 386.4211638,
            389.84300376, 384.44798256, 370.4541366, 344.96386812, 328.02474372, 305.36266752,
            261.86878572, 223.89860952, 196.30562568, 163.04456268, 141.77634264, 121.92957276,
            104.46010044, 85.76880084, 71.5381896, 56.57438388, 43.3481592, 31.0240218, 20.20615764,
            11.85032652, 8.1678678, 3.829653, 2.0913624, 1.20755724, 0.52179816, 0.4013832
        };

        /// <summary>
        /// Fixed evaluation ambients; index 0 to 4 holds 32, 25, 15, 5 and 43, and CalcSEPR only
        /// reads them.
        /// </summary>
        private double[] ambi;

        /// <summary>
        /// Demand at indexes 0 to 3, derived by setCoolingDemand from the 32-degree capacity; index
        /// 4 is never written and stays 0.
        /// </summary>
        private double[] coolingDemand;

        public double EvapTemp
        {
            get;
            set;
        }

        public double Electricity
        {
            get;
            set;
        }

        public double Sepr
        {
            get;
            set;
        }

        /// <summary>
        /// Per-point results share the ambi indexes (0 = 32, 1 = 25, 2 = 15, 3 = 5, 4 = 43), as do
        /// Power, COP, Subcooling and LiquidReceiverPressure; CalcSEPR clears indexes 0 to 3 at the
        /// start of each run, but not index 4.
        /// </summary>
        public double[] Capacity
        {
            get;
            set;
        }

        public double[] Power
        {
            get;
            set;
        }

        public double[] COP
        {
            get;
            set;
        }

        /// <summary>
        /// Ambient actually used for each point; CalcSEPR writes indexes 2 and 3 when the 15 or 5
        /// degree run had to be raised before it succeeded.
        /// </summary>
        public double[] Ambient
        {
            get;
            set;
        }

        public bool IsSynchronous
        {
            get;
            set;
        }

        /// <summary>
        /// Speed the unit reports after each point: RequiredRpmSpeed when IsSynchronous, otherwise
        /// RequiredHzSpeed.
        /// </summary>
        public double[] RequiredSpeed
        {
            get;
            set;
        }

        public double[] Subcooling
        {
            get;
            set;
        }

        public double[] LiquidReceiverPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Set by DoCalc to 0.25 when any part-load point ran at a capacity ratio at or below 0.97,
        /// else to 0.
        /// </summary>
        public double DegradeCoeff
        {
            get;
            set;
        }

        /// <summary>
        /// True when the 32-degree capacity is below 2 (isLt) or below 5 (otherwise); in that case
        /// only points 0 and 1 are computed and Sepr is simply COP[0].
        /// </summary>
        public bool UsesCOP
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the last failing code seen during CalcSEPR; codes below 7 count as success, and
        /// any value of 7 or more makes CalcSEPR return -1.
        /// </summary>
        public ErrorCode Error
        {
            get;
            set;
        }

        /// <summary>
        /// True only for a fixed-speed unit whose 43-degree run succeeded; index 4 of the arrays is
        /// filled only then.
        /// </summary>
        public bool UseMaxAmbient
        {
            get;
            set;
        }

        public bool IsSEPRCapControlled
        {
            get;
            set;
        }

        /// <summary>
        /// SetupOpConds must run before the glide check, which writes into opConds; dew point
        /// replaces the default midpoint only when the unit's refrigerant sets useDewForGlide.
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
            ambi = new double[]
            {
                32.0,
                25.0,
                15.0,
                5.0,
                43.0
            };
            Ambient = new double[]
            {
                32.0,
                25.0,
                15.0,
                5.0,
                43.0
            };
            RequiredSpeed = new double[5];
            LiquidReceiverPressure = new double[5];
            IsSEPRCapControlled = condUnit.IsSEPRWithSteps();
        }

        /// <summary>
        /// Starting conditions for every point; CalcSEPR later overwrites evaporating temperature,
        /// suction mode, ambient, required capacity and matchRequirement, so the other values set
        /// here hold for all points.
        /// </summary>
        private void SetupOpConds()
        {
            opConds = new OpConditions
            {
                Subcooling = 0.0,
                SuctionGasReturnTemperature = 20.0,
                Superheat = 10.0,
                UsefulSuperheat = 20.0,
                EvaporatingTemperature = -10.0,
                useEvapTemp = true,
                useCondTemp = true,
                CondensingTemperature = 30.0,
                RequiredCapacity = 20.0,
                ambient = 32.0,
                CondensingPressure = 30.0,
                pressDis = 30.0,
                useLiq = true,
                useEVI = unit.isEVI(),
                LiquidTemperature = 0.0,
                CoolGasTemperature = 30.0,
                number = 1,
                useSGR = false,
                advanced = false,
                slpd = 0.0,
                dlpd = 0.0,
                satSuc = -10.0,
                satDis = 30.0,
                satSub = 0.0,
                heatgain = 0.0,
                nightPercent = 66.7,
                SpeedHz = 50.0,
                percentLoaded = 100,
                obbemexPD = 1.5,
                obbemexDiff = 0.15,
                totnetcap = 40.0,
                baseload = 0.0,
                useBase = false,
                capsteps = 2,
                numNetunits = 4,
                netkind = 2,
                ratio = 1.0,
                demand = 0.0,
                minamb = -18.0,
                deltaTSC = 5.0,
                deltaTHX = 5.0,
                HXsh = 5.0,
                TLO = 0.0,
                waterFlowTemp = 30.0,
                airOnTemp = -10.0,
                evikind = 0,
                useAll = true,
                RefrigerantProtocol = GlideRefrigerantProtocol.MidPoint
            };
        }

        public bool UseSGR => opConds.useSGR;

        /// <summary>
        /// Maps a bool onto the glide protocol: true selects MidPoint, false DewPoint.
        /// </summary>
        public bool UseMidPointForGlide
        {
            get { return opConds.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint; }
            set { opConds.RefrigerantProtocol = value ? GlideRefrigerantProtocol.MidPoint : GlideRefrigerantProtocol.DewPoint; }
        }

        public double SuctionValue => opConds.SuctionGasReturnTemperature;

        /// <summary>
        /// Linear load fraction x + y*(temp - tD)/z, rounded to 3 decimals away from zero, with
        /// temp held at 5 below 5 and the result fixed at 1.0 from 32 up. With the callers' tD = 5
        /// and z = 27, the line reaches x + y = 1.0 at 32, so the two pieces join; example with x
        /// 0.8 and y 0.2: 25 gives 0.8 + 0.2*20/27 = 0.948.
        /// </summary>
        protected double PartLoadFactor(double temp, double x, double y, int tD, double z)
        {
            if (temp >= 32.0)
            {
                return 1.0;
            }

            var x1 = temp;
            if (temp < 5.0)
            {
                x1 = 5.0;
            }

            return Math.Round(x + y * (x1 - tD) / z, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Derives demand at 32, 25, 15 and 5 from the full-load capacity, using the 0.8 + 0.2 line
        /// when isLt and 0.6 + 0.4 otherwise. The factors for 25, 15 and 5 come to 0.948, 0.874 and
        /// 0.8 when isLt, and to 0.896, 0.748 and 0.6 otherwise. Index 3 uses num2 directly, which
        /// equals PartLoadFactor at 5.
        /// </summary>
        private void setCoolingDemand(bool isLt, double fullLoad)
        {
            var x = 32;
            var x1 = 25;
            var x2 = 15;
            var num = 5;
            var num2 = isLt ? 0.8 : 0.6;
            var num3 = isLt ? 0.2 : 0.4;
            var num4 = x - num;
            coolingDemand = new double[5];
            coolingDemand[0] = fullLoad;
            coolingDemand[1] = fullLoad * PartLoadFactor(x1, num2, num3, num, num4);
            coolingDemand[2] = fullLoad * PartLoadFactor(x2, num2, num3, num, num4);
            coolingDemand[3] = fullLoad * num2;
        }

        /// <summary>
        /// Returns total demand divided by total electricity across all 58 HJ bins, storing the
        /// electricity in Electricity and the degradation used in DegradeCoeff. Each bin's demand
        /// is PartLoadFactor(temp) * dc[0] * HJ weight, and its electricity is that demand over a
        /// COP chosen by temperature band. It needs coolingDemand from the same run and COP filled
        /// at indexes 0 to 3.
        /// </summary>
        protected double DoCalc(bool isLt, double[] dc, double[] cop)
        {
            var array = new double[5];
            var array2 = new double[5];
            var x = 32;
            var num = 5;
            var num2 = 0.25;
            var num3 = 0.0;
            double num4 = 0;
            var num5 = 0.0;
            double num6 = 0;
            var flag = false;
            var x2 = 51;
            var x3 = 44;
            var x4 = 34;
            var x5 = 24;
            var num7 = isLt ? 0.8 : 0.6;
            var num8 = isLt ? 0.2 : 0.4;
            var num9 = x - num;
            // Capacity ratio per point, demand over the capacity the unit delivered; for example,
            // 8 demanded of 10 gives 0.8.
            for (var i = 0; i <= 3; i++)
            {
                array[i] = coolingDemand[i] / dc[i];
            }

            array2[0] = COP[0];
            for (var j = 1; j <= 3; j++)
            {
                // Points at or below 0.97 of capacity get COP*(1 - 0.25*(1 - ratio)); a ratio of
                // 0.8 gives COP*0.95. Point 0 is never reduced.
                if (array[j] <= 0.97)
                {
                    array2[j] = COP[j] * (1.0 - num2 * (1.0 - array[j]));
                    flag = true;
                }
                else
                {
                    array2[j] = COP[j];
                }
            }

            double num10;
            // Bins -19 to 5 (HJ 0 to 24) all use the 5-degree COP.
            for (var k = 0; k <= 24; k++)
            {
                num10 = -19 + k;
                num4 = PartLoadFactor(num10, num7, num8, num, num9) * dc[0] * HJ[k];
                num3 += num4;
                num6 = num4 / array2[3];
                num5 += num6;
            }

            // Bins 6 to 15 (HJ 25 to 34) interpolate linearly from the 5-degree COP to the
            // 15-degree COP over 10 steps; l = 3 (8 degrees) uses a3 - 3*(a3 - a2)/10, and l = 10
            // lands exactly on a2.
            for (var l = 1; l <= 10; l++)
            {
                num10 = -19 + l + x5;
                num4 = PartLoadFactor(num10, num7, num8, num, num9) * dc[0] * HJ[l + x5];
                num3 += num4;
                var num11 = x4 - x5;
                num6 = num4 / (array2[3] - l * (array2[3] - array2[2]) / num11);
                num5 += num6;
            }

            // Bins 16 to 25 (HJ 35 to 44) interpolate the same way from the 15-degree COP to the
            // 25-degree COP.
            for (var m = 1; m <= 10; m++)
            {
                num10 = -19 + m + x4;
                num4 = PartLoadFactor(num10, num7, num8, num, num9) * dc[0] * HJ[m + x4];
                num3 += num4;
                var num12 = x3 - x4;
                num6 = num4 / (array2[2] - m * (array2[2] - array2[1]) / num12);
                num5 += num6;
            }

            // Bins 26 to 32 (HJ 45 to 51) interpolate from the 25-degree COP to the 32-degree COP
            // over 7 steps.
            for (var n = 1; n <= 7; n++)
            {
                num10 = -19 + n + x3;
                num4 = PartLoadFactor(num10, num7, num8, num, num9) * dc[0] * HJ[n + x3];
                num3 += num4;
                var num13 = x2 - x3;
                num6 = num4 / (array2[1] - n * (array2[1] - array2[0]) / num13);
                num5 += num6;
            }

            // Bins 33 to 38 (HJ 52 to 57) use the 32-degree COP, and PartLoadFactor is 1.0
            // throughout this range.
            for (var num14 = 1; num14 <= 6; num14++)
            {
                num10 = -19 + num14 + x2;
                num4 = PartLoadFactor(num10, num7, num8, num, num9) * dc[0] * HJ[num14 + x2];
                num3 += num4;
                num6 = num4 / array2[0];
                num5 += num6;
            }

            Electricity = num5;
            DegradeCoeff = flag ? num2 : 0.0;
            return num3 / num5;
        }

        /// <summary>
        /// Runs the unit at 32, then 25, 15 and 5, each part-load point only after the one before
        /// it succeeded, and then at 43 regardless. It returns -1 if any failure was recorded,
        /// COP[0] when UsesCOP, or otherwise the DoCalc result; Sepr is set in the last two cases.
        /// </summary>
        protected double CalcSEPR(bool isLt)
        {
            double num = 0;
            ErrorCode errorCode;
            for (var i = 0; i <= 3; i++)
            {
                COP[i] = 0.0;
                Capacity[i] = 0.0;
                Power[i] = 0.0;
                Subcooling[i] = 0.0;
                LiquidReceiverPressure[i] = 0.0;
            }

            Electricity = 0.0;
            // isLt evaluates at -35 evaporating with a capacity threshold of 2; otherwise the
            // values are -10 and 5.
            EvapTemp = isLt ? -35 : -10;
            opConds.EvaporatingTemperature = EvapTemp;
            // CO2 units work from superheat; all other units switch to a fixed 20-degree suction
            // gas return.
            if (unit.CUType == CuType.CO2)
            {
                opConds.Superheat = 10.0;
                opConds.useSGR = false;
            }
            else
            {
                opConds.SuctionGasReturnTemperature = 20.0;
                opConds.useSGR = true;
            }

            Error = ErrorCode.NoError;
            double num2 = isLt ? 2 : 5;
            // The cycle is calculated once for these evaporating settings; the later steps change
            // only ambient, required capacity and matchRequirement.
            opConds.calculateCycle(unit.refrigerant);
            opConds.ambient = ambi[0];
            // Variable-speed units run the 32-degree point through getEndSpeed with
            // matchRequirement on; fixed-speed units use a plain calculate.
            if (unit.isVariableSpeed())
            {
                opConds.matchRequirement = true;
                errorCode = unit.getEndSpeed(opConds, ProductClass.CondUnit);
            }
            else
            {
                errorCode = unit.calculate(opConds, ProductClass.CondUnit);
            }

            RequiredSpeed[0] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
            // Codes below 7 count as usable results; every later part-load step depends on this
            // 32-degree capacity.
            if ((int) errorCode < 7)
            {
                Capacity[0] = unit.getValue(Params.Capacity);
                COP[0] = unit.getValue(Params.COP);
                Power[0] = unit.getValue(Params.Power);
                Subcooling[0] = computeSubcooling(unit);
                LiquidReceiverPressure[0] = unit.getValue(Params.IntermediatePressure);
                // UsesCOP and the cooling demand are both fixed from the 32-degree capacity, so
                // this must come before the part-load points.
                UsesCOP = Capacity[0] < num2;
                setCoolingDemand(isLt, Capacity[0]);
            }
            else
            {
                Error = errorCode;
            }

            if ((int) errorCode < 7)
            {
                // Variable-speed units aim at the 25-degree demand; matchRequirement and each
                // later RequiredCapacity stay in opConds until the 43-degree step turns
                // matchRequirement off.
                if (unit.isVariableSpeed())
                {
                    opConds.RequiredCapacity = coolingDemand[1];
                    opConds.matchRequirement = true;
                }

                // Low-capacity units stop after the 25-degree point, so points 2 and 3 keep the
                // zeros set at the start.
                if (UsesCOP)
                {
                    opConds.ambient = ambi[1];
                    errorCode = unit.calculate(opConds, ProductClass.CondUnit);
                    if ((int) errorCode < 7)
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
                    errorCode = unit.calculate(opConds, ProductClass.CondUnit);
                    RequiredSpeed[1] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                    if ((int) errorCode < 7)
                    {
                        Capacity[1] = unit.getValue(Params.Capacity);
                        COP[1] = unit.getValue(Params.COP);
                        Power[1] = unit.getValue(Params.Power);
                        Subcooling[1] = computeSubcooling(unit);
                        LiquidReceiverPressure[1] = unit.getValue(Params.IntermediatePressure);
                        // The 15-degree point is tried only after 25 succeeds, with its own demand
                        // as the required capacity.
                        opConds.ambient = ambi[2];
                        opConds.RequiredCapacity = coolingDemand[2];
                        errorCode = unit.calculate(opConds, ProductClass.CondUnit);
                        // If the unit cannot meet the 15 degree load, the temperature rises 1
                        // degree at a time until it succeeds. The climb stops at the 32 degree point. The
                        // result is then reused for the 5 degree point, so that point is not
                        // evaluated separately.
                        if ((int) errorCode >= 7)
                        {
                            opConds.ambient = ambi[2];
                            while ((int) errorCode >= 7 && opConds.ambient < ambi[0])
                            {
                                opConds.ambient += 1.0;
                                errorCode = unit.calculate(opConds, ProductClass.CondUnit);
                                RequiredSpeed[2] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                            }

                            if ((int) errorCode >= 7)
                            {
                                Error = errorCode;
                            }

                            // The stored values come from the last attempt, whether it succeeded
                            // or reached 32 still failing, in which case Error already holds the
                            // code; if 18 is the first ambient that works, Ambient[2] and
                            // Ambient[3] both become 18.
                            Ambient[2] = opConds.ambient;
                            Capacity[2] = unit.getValue(Params.Capacity);
                            COP[2] = unit.getValue(Params.COP);
                            Power[2] = unit.getValue(Params.Power);
                            Subcooling[2] = computeSubcooling(unit);
                            LiquidReceiverPressure[2] = unit.getValue(Params.IntermediatePressure);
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
                            // The 5-degree point uses its own demand; on failure the same 1-degree
                            // climb runs up to 32, and Ambient[3] records where it stopped.
                            opConds.ambient = ambi[3];
                            opConds.RequiredCapacity = coolingDemand[3];
                            errorCode = unit.calculate(opConds, ProductClass.CondUnit);
                            if ((int) errorCode >= 7)
                            {
                                opConds.ambient = ambi[3];
                                while ((int) errorCode >= 7 && opConds.ambient < ambi[0])
                                {
                                    opConds.ambient += 1.0;
                                    errorCode = unit.calculate(opConds, ProductClass.CondUnit);
                                }

                                if ((int) errorCode >= 7)
                                {
                                    Error = errorCode;
                                }

                                Ambient[3] = opConds.ambient;
                                Subcooling[3] = computeSubcooling(unit);
                            }

                            // Index 3 takes whatever the last 5-degree attempt produced.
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

            // At the 43-degree point matchRequirement is turned off, and the && skips the
            // calculate call for variable-speed units; this outcome never changes Error.
            opConds.ambient = ambi[4];
            opConds.matchRequirement = false;
            UseMaxAmbient = !unit.isVariableSpeed() && (int) unit.calculate(opConds, ProductClass.CondUnit) < 7;
            if (UseMaxAmbient)
            {
                Capacity[4] = unit.getValue(Params.Capacity);
                COP[4] = unit.getValue(Params.COP);
                Power[4] = unit.getValue(Params.Power);
                RequiredSpeed[4] = IsSynchronous ? unit.RequiredRpmSpeed : unit.RequiredHzSpeed;
                Subcooling[4] = computeSubcooling(unit);
                LiquidReceiverPressure[4] = unit.getValue(Params.IntermediatePressure);
            }

            // Any recorded failure, including a raised-ambient retry that still failed, voids the
            // result.
            if ((int) Error >= 7)
            {
                return -1.0;
            }

            if (UsesCOP)
            {
                Sepr = COP[0];
                return Sepr;
            }

            Sepr = DoCalc(isLt, Capacity, COP);
            return Sepr;
        }

        /// <summary>
        /// Gives subcooling only for EVI units that are not IsMusselType: the refrigerant's p1_t_B
        /// of the condensing pressure minus the liquid temperature. All other units report 0, and
        /// the reading comes from the unit's latest calculation.
        /// </summary>
        private double computeSubcooling(CondensingUnit unit)
        {
            if (unit.isEVI() && !unit.IsMusselType)
            {
                return unit.refrigerant.p1_t_B(unit.getValue(Params.CondPressure)) - unit.getValue(Params.LiquidTemp);
            }
            return 0.0;
        }
    }
}
