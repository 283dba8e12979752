/*
 * Computes the performance of one catalogued refrigeration component at given operating
 * conditions, and builds and fills its standard performance table. `calculate` derives the bubble
 * and liquid temperatures from the saturated suction and discharge temperatures. It then picks one
 * private calculation from `CorrectionTable.Category` or `family.CategoryType`. That calculation
 * writes capacity, pressure difference and related values into the inherited `performanceValues`
 * and returns an `ErrorCode`, which `calculate` then uses to zero the outputs or to add the load
 * ratio. `setStandardTable` lays out condensing rows and evaporating columns from the correction
 * table's envelope. `calculateTable` then runs the refrigerant cycle and `calculate` for every
 * cell and stores a `PerfData` per cell. `refrigerant`, `family` and, for most categories,
 * `CorrectionTable` must be set before any calculation.
 */
using SelectConfiguration;
using System;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Most calculations divide `NominalCapacity` by a correction factor read from
    /// `CorrectionTable`; some scale the protected `kv` value instead.
    /// </summary>
    public class Component : BaseModel
    {
        public string Orifice { get; set; }
        /// <summary>
        /// Baseline capacity that the calculations divide by temperature correction factors;
        /// several paths treat a value of zero or less as a failure.
        /// </summary>
        public double NominalCapacity { get; set; }
        /// <summary>
        /// Read by `GetKP`, and used directly as the pressure difference of suction line filters
        /// when positive.
        /// </summary>
        public double KpFactor { get; set; }

        /// <summary>
        /// These lists start empty from the constructor and are filled by callers; no calculation
        /// here reads them.
        /// </summary>
        public List<TechItem> ObbemexTechData { get; set; }
        public List<TechItem> MOPOptions { get; set; }
        public List<TechItem> TempRanges { get; set; }
        public List<TechItem> MaxBulbTemps { get; set; }
        public List<TechItem> Controllers { get; set; }
        public int ConnectionType { get; set; }
        public int ConnectionSoU { get; set; }
        public int MOPType { get; set; }
        public int EqualizerType { get; set; }
        public int ValveType { get; set; }
        public bool HasAdditionalParameters { get; set; }
        /// <summary>
        /// Scales capacity in the heat reclaim, transcritical valve, high stepper, suction duty and
        /// liquid/head duty paths, and seeds the two-pass mass flow calculations.
        /// </summary>
        protected double kv;
        public const int MAX_OBBEMEX = 30;
        /// <summary>
        /// Caps the number of columns in both unit systems and the number of rows in the metric
        /// layout of `setStandardTable`.
        /// </summary>
        public const int MAXTABLECOLS = 22;
        /// <summary>
        /// Supplies the category letter that drives the dispatch in `calculate`, plus the envelope
        /// and the correction factors `GetKT`, `GetKS` and `GetKTError`.
        /// </summary>
        public ObbemexCorrectionTable CorrectionTable { get; set; }

        /// <summary>
        /// Threshold below which a correction factor counts as zero; `delta * 10` (0.001) is the
        /// matching threshold for KP and the subcooling factor.
        /// </summary>
        private const double delta = 0.0001;

        /// <summary>
        /// Id shared by the component's records in alcotech, access5 and the other side tables.
        /// </summary>
        public int NonUniqueId { get; set; }

        /// <summary>
        /// Same as the shorter constructor, with `NonUniqueId` set after the chained constructor
        /// has run.
        /// </summary>
        public Component(int id, int nonUniqueId, string name, string orifice,
                    double nominalCapacity, double kpFactor,
                    int idDrawing2D, int idDrawing3D, int idDrawingPr, string introText,
                    string sparePartsKey, string docsKey,
                    int connectionType, int connectionSoU, int mopType,
                    int equalizerType, int valveType, double aKv, int pubStatus)
            : this(id, name, orifice, nominalCapacity, kpFactor, idDrawing2D, idDrawing3D, idDrawingPr, introText,
                  sparePartsKey, docsKey, connectionType, connectionSoU, mopType, equalizerType, valveType, aKv, pubStatus)
        {
            NonUniqueId = nonUniqueId;
        }

        /// <summary>
        /// Copies identity, drawing and document keys into the inherited `BaseModel` fields, stores
        /// the valve figures and creates every list empty, so callers can add items without null
        /// checks.
        /// </summary>
        public Component(int id, string name, string orifice,
                    double nominalCapacity, double kpFactor,
                    int idDrawing2D, int idDrawing3D, int idDrawingPr, string introText,
                    string sparePartsKey, string docsKey,
                    int connectionType, int connectionSoU, int mopType,
                    int equalizerType, int valveType, double aKv, int pubStatus)
        {
            index = id; modelName = name; Orifice = orifice;
            NominalCapacity = nominalCapacity; KpFactor = kpFactor;
            idDraw2d = idDrawing2D; idDraw3d = idDrawing3D; idDrawPr = idDrawingPr; idIntroText = introText;
            publicationStatus = pubStatus;
            SparePartsKey = sparePartsKey;
            DocumentationKey = docsKey;

            ConnectionType = connectionType; ConnectionSoU = connectionSoU;
            MOPType = mopType; EqualizerType = equalizerType; ValveType = valveType;
            // `kv` is kept protected rather than exposed as a property; it is read only by the
            // calculations listed at its declaration.
            kv = aKv;
            AccessoriesIncluded = new List<TechItem>();
            AccessoriesOptional = new List<TechItem>();
            ObbemexTechData = new List<TechItem>();
            MOPOptions = new List<TechItem>();
            TempRanges = new List<TechItem>();
            MaxBulbTemps = new List<TechItem>();
            Controllers = new List<TechItem>();
        }

        /// <summary>
        /// Returns the square root of `KpFactor` over the pressure drop, so a larger drop gives a
        /// smaller factor. With `KpFactor` 0.1 and pd 0.4 the result is √0.25 = 0.5, which then
        /// divides capacity in `CalcHeadControl` and `CalcExpansionValve`.
        /// </summary>
        public double GetKP(double pd)
        {
            // Zero or a negative pressure drop returns 0, and callers treat that as a failed
            // factor instead of dividing by it.
            if (pd > 0)
                return Math.Sqrt(KpFactor / pd);
            else
                return 0;
        }

        /// <summary>
        /// Scales capacity linearly with the pressure drop: 1.0× nominal at 0.070 and about 1.4× at
        /// 0.1401. For pd 0.105: 0.105/0.070 − 1 = 0.5, times 0.4 gives 0.2, so the result is 1.2 ×
        /// `NominalCapacity`.
        /// </summary>
        public double GetNominalCapacityAt(double pd)
        {
            // Outside the 0.070–0.1401 band the result is 0; `CalcFilterDrier` rejects such drops
            // before it calls this method.
            if ((pd >= 0.070) && (pd <= 0.1401))
                return NominalCapacity + NominalCapacity * 0.4 * (pd / 0.070 - 1);
            else
                return 0;
        }

        /// <summary>
        /// Derives the evaporating and condensing span of the correction table, assuming a 5-degree
        /// step between both columns and rows. For example, `MinEvap` −40 with 10 columns gives
        /// maxEvap −40 + 9×5 = 5. `FirstLiq` 20 plus subcooling 5 with 9 rows gives minCond 25 and
        /// maxCond 65.
        /// </summary>
        public override bool getEnvelopeLimits(double subCooling, out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            // Without a table all four limits are 0 and false is returned, so `setStandardTable`
            // leaves the table empty.
            if (CorrectionTable == null)
            {
                minEvap = 0;
                maxEvap = 0;
                minCond = 0;
                maxCond = 0;
                return false;
            }
            // Category 'U' is read with the one-dimensional `GetKS` in `CalcSuctionFilter`, so it
            // has no two-dimensional envelope; a table with no rows has none either.
            if (CorrectionTable.Category == 'U' || CorrectionTable.Rows.Count == 0)
            {
                minEvap = maxEvap = minCond = maxCond = 0;
                return false;
            }
            minEvap = CorrectionTable.MinEvap;
            maxEvap = minEvap + (CorrectionTable.ColumnCount - 1) * 5;
            // Row temperatures are stored as liquid temperatures, so adding the subcooling turns
            // the first row into a condensing temperature.
            minCond = CorrectionTable.FirstLiq + subCooling;
            maxCond = minCond + (CorrectionTable.Rows.Count - 1) * 5;
            return true;
        }

        /// <summary>
        /// Solves for the pressure drop that the required capacity causes across the valve. It
        /// rejects drops outside [`MinDiffP`, 0.75], then reports the available capacity at a 0.05
        /// drop and the load ratio. `usageCode` is the correction table category letter passed in
        /// by `calculate`.
        /// </summary>
        private ErrorCode CalcSolenoid(double liqTemp, double evap, double subcooling, double reqCap, char usageCode)
        {
            // Reference pressure drop: 0.15 by default and for 'N' and 'L', and 1.0 for 'M'.
            double deltaP45 = 0.15;
            // The temperature used on the table's condensing axis: `liqTemp` for 'S' and any other
            // letter, 0 for 'M' and 'N', and `liqTemp` plus subcooling for 'L`.
            double condAdj = liqTemp;
            if (usageCode == 'M') //gas discharge
            {
                deltaP45 = 1.0;
                condAdj = 0.0;
            }
            else if (usageCode == 'N') //liquid injection
            {
                condAdj = 0.0;
            }
            else if (usageCode == 'L')
            {
                // `calculate` builds `liqTemp` as the bubble temperature minus subcooling, so
                // adding the subcooling back gives the bubble temperature.
                condAdj = liqTemp + subcooling;
            }

            double kc = CorrectionTable.GetKT(condAdj, evap);
            if (kc > delta)
            {
                // The drop grows with the square of the load. With deltaP45 0.15, reqCap 10, kc 1
                // and `NominalCapacity` 10 the drop is 0.15; doubling reqCap to 20 gives 0.6.
                double pdrop = deltaP45 * (Math.Pow(reqCap * kc, 2) / Math.Pow(NominalCapacity, 2));
                performanceValues.setValue(pdrop, Params.PressureDiff);
                double actLoadRatio = 0;
                // `MinDiffP` is either 0.05 or 0, and a squared result is never negative, so with
                // 0 this branch never fires.
                if (pdrop < MinDiffP)
                {
                    return ErrorCode.LowPressureDiffOverValve;
                }
                else if (pdrop > 0.75)
                {
                    return ErrorCode.HighPressureDiffOverValve;
                }
                // Capacity at a 0.05 drop. With deltaP45 0.15, √(0.05/0.15) ≈ 0.577, so a nominal
                // 10 at kc 1 gives about 5.77.
                double availCap = Math.Sqrt(0.05 / deltaP45) * NominalCapacity / kc;

                // The zeroed load ratio matches `LoadRatioMinPoint`, which returns 0 for solenoids
                // when `MinDiffP` is 0. Otherwise the ratio is √(0.05/pdrop): a 0.2 drop gives
                // 0.5, stored as 50.
                if (MinDiffP == 0)//technically this means MinDiffP is not used, it is just too close to 0
                {
                    actLoadRatio = 0;
                    availCap = 0;
                }
                else if (pdrop < 0.05)
                    actLoadRatio = 1;
                else
                    actLoadRatio = Math.Sqrt(0.05 / pdrop);

                performanceValues.setValue(availCap, Params.Capacity);
                // The ratio is stored in percent here, and `calculate` does not overwrite it for
                // categories S, M, N and L.
                performanceValues.setValue(actLoadRatio * 100, Params.LoadRatio);
            }
            else
            {
                // A correction factor at or below `delta` is reported as `HighEvap`.
                return ErrorCode.HighEvap;
            }
            return ErrorCode.NoError;
        }

        /// <summary>
        /// Hot gas bypass capacity is `NominalCapacity` divided by the correction factor, with no
        /// pressure difference. `calculate` passes the liquid temperature for 'D' and the bubble
        /// temperature for 'R'.
        /// </summary>
        private ErrorCode CalcHotBypass(double condTemp, double evapTemp)
        {
            double kc = CorrectionTable.GetKT(condTemp, evapTemp);
            if (kc > delta && NominalCapacity > 0)
            {
                performanceValues.setValue(0, Params.PressureDiff);
                performanceValues.setValue(NominalCapacity / kc, Params.Capacity);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Head pressure control divides `NominalCapacity` by both the temperature factor and the
        /// pressure factor. With nominal 20, kc 1.25 and kp 0.8 the capacity is 20/1.25/0.8 = 20.
        /// </summary>
        private ErrorCode CalcHeadControl(double liqTemp, double evap, double pdrop)
        {
            double kc = CorrectionTable.GetKT(liqTemp, evap);
            double kp = GetKP(pdrop);
            // `GetKP` returns 0 for a non-positive drop, so this guard also stops a zero or
            // negative `obbemexPD`.
            if (kc > delta && NominalCapacity > 0 && kp > 0)
            {
                performanceValues.setValue(pdrop, Params.PressureDiff);
                performanceValues.setValue(NominalCapacity / kc / kp, Params.Capacity);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Looks up the table range error first. It maps liquid temperature errors to condensing
        /// temperature errors, because this category's first axis is the bubble temperature.
        /// </summary>
        private ErrorCode CalcEvapRegulator(double cond, double evap)
        {
            // `NominalCapacity` of zero or less gives `NoData` without reading the table range; a
            // null table also yields `NoData` here.
            ErrorCode retVal = NominalCapacity > 0 ? CorrectionTable?.GetKTError(cond, evap) ?? ErrorCode.NoData : ErrorCode.NoData;
            double kc = CorrectionTable.GetKT(cond, evap);
            if (retVal == ErrorCode.HighLiquidTemp) retVal = ErrorCode.HighCond;
            else if (retVal == ErrorCode.LowLiquidTemp) retVal = ErrorCode.LowCond;
            // A usable factor overrides any range error with `NoError`, so the range error is
            // returned only when the factor check fails.
            if (kc > delta && NominalCapacity > 0)
            {
                // The reported pressure difference is the rise in saturation pressure across one
                // kelvin at the evaporating temperature.
                double pdrop = refrigerant.p1_p_D(evap + 1) - refrigerant.p1_p_D(evap);
                performanceValues.setValue(pdrop, Params.PressureDiff);
                performanceValues.setValue(NominalCapacity / kc, Params.Capacity);
                retVal = ErrorCode.NoError;
            }
            return retVal;
        }

        /// <summary>
        /// Like the evaporator regulator, but the one-kelvin pressure step is taken at the
        /// condensing temperature and there is no range error lookup.
        /// </summary>
        private ErrorCode calcOilSeparator(double cond, double evap)
        {
            double kc = CorrectionTable.GetKT(cond, evap);
            if (kc > delta && NominalCapacity > 0)
            {
                double pdrop = refrigerant.p1_p_D(cond + 1) - refrigerant.p1_p_D(cond);
                performanceValues.setValue(pdrop, Params.PressureDiff);
                performanceValues.setValue(NominalCapacity / kc, Params.Capacity);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Only echoes the requested pressure drop. The capacity of 0 makes `GetLoadRatio` return 0
        /// in `calculate`, and this path always succeeds.
        /// </summary>
        private ErrorCode CalcCrankRegulator(double pdrop)
        {
            performanceValues.setValue(pdrop, Params.PressureDiff);
            performanceValues.setValue(0, Params.Capacity);
            return ErrorCode.NoError;
        }

        /// <summary>
        /// The filter drier is rated within a pressure drop band of 0.070 to 0.1401. With pd 0.105,
        /// nominal 10 and kc 1.2 the capacity is 1.2×10/1.2 = 10.
        /// </summary>
        private ErrorCode CalcFilterDrier(double liqTemp, double evap, double pd)
        {
            double kc = CorrectionTable.GetKT(liqTemp, evap);

            if (kc > delta && NominalCapacity > 0)
            {
                // The band check runs only after the correction factor has passed, so a bad factor
                // is reported as `HighEvap` even when pd is out of band.
                if (pd < 0.070)
                {
                    return ErrorCode.LowPressureDiff;
                }
                else if (pd > 0.1401)
                {
                    return ErrorCode.HighPressureDiff;
                }
                else
                {
                    double cap = GetNominalCapacityAt(pd);
                    cap /= kc;
                    performanceValues.setValue(pd, Params.PressureDiff);
                    performanceValues.setValue(cap, Params.Capacity);
                    return ErrorCode.NoError;
                }
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Estimates heat reclaim capacity. It resolves the evaporating and condensing pressures,
        /// builds a target enthalpy from isentropic power to find the downstream state, and runs
        /// the two-pass Kv procedure. Mass flow from `kv`, a compressible Kv and a blend by `alpha`
        /// give the final mass flow, and the capacity is that flow times an enthalpy difference.
        /// </summary>
        private ErrorCode CalcHeatReclaim(double cond, double evap, double pdrop, bool isUsingMidPoint)
        {
            double evaporatingT = evap;
            double condensingT = cond;
            double evaporatingP = refrigerant.p1_p_D(evap);
            double condensingP = refrigerant.p1_p_D(cond);
            // Refrigerants whose glide flag is not 'N' need separate dew and bubble values. With
            // the midpoint protocol, pressures come from the midpoint temperatures with a fixed
            // subcooling of 1.0. Otherwise only the condensing temperature is moved to the bubble
            // point of the dew pressure.
            if (refrigerant.glide != 'N')
                if (isUsingMidPoint)
                {
                    refrigerant.getPressFromMid(evap, cond, 1.0, out evaporatingP, out condensingP);
                    condensingT = refrigerant.p1_t_B(condensingP);
                    double localEvapT = refrigerant.p1_t_D(evaporatingP);
                }
                else
                    condensingT = refrigerant.p1_t_B(condensingP);
            //Now we need to find the downstream pressure:
            double powerReq = refrigerant.isen_power(evaporatingT, (condensingT - 1.0), evaporatingP, condensingP, 1.0);
            // The power is scaled by 1000 and divided by 0.8 before it is added to the vapour
            // enthalpy at the evaporating state.
            double isenPow = powerReq * 1000.0 / 0.8;
            double hE = refrigerant.p1_h_V(evaporatingT, evaporatingP);
            double powerReqKwPerSec = isenPow * 1.0 / 1.0;
            double targetEnthalpy = powerReqKwPerSec + hE;
            double downStreamP = refrigerant.p1_t_pH(condensingP, targetEnthalpy);
            // `inletTemperature` holds the condensing pressure and is passed on as such to the
            // mass flow and Kv helpers below.
            double inletTemperature = condensingP;
            //this should account for supperheat at the condenser exit.
            double alpha = 1.0 - pdrop / 100;//assume this is the opening ratio - maybe not true. Reduction ratio 

            // The first pass takes the valve mass flow from `kv` with a correction of 0.8. That
            // flow is converted to a compressible Kv and blended with `kv` by `alpha` = 1 −
            // pdrop/100. For pdrop 20, `alpha` is 0.8, so the blend is 80% `kv` and 20%
            // compressible Kv. The last pass divides the resulting flow by 3600.
            double mfKv = GetValveMassFlow(kv, downStreamP, inletTemperature, pdrop, 0.8);
            double kvComprHeatReclaim = calcKvCompressible(mfKv, downStreamP, inletTemperature, pdrop);
            //now mix
            double kvResultingtHeatReclaim = calcKvMix(inletTemperature, pdrop, kvComprHeatReclaim, kv, alpha);
            //finally calculate the mass flow
            mfKv = GetValveMassFlow(kvResultingtHeatReclaim, downStreamP, inletTemperature, pdrop, 0.8) / 3600.0;
            // Enthalpy difference between the vapour and liquid states; it multiplies the
            // per-second mass flow to give capacity.
            double dh = refrigerant.p1_h_V(downStreamP, inletTemperature) - refrigerant.p1_h_L(condensingT - 1.0, inletTemperature);
            double availCap = mfKv * dh;

            // A non-positive capacity, including one from a negative enthalpy difference, is
            // reported as `HighEvap`.
            if (availCap > 0.0)
            {
                performanceValues.setValue(availCap, Params.Capacity);
                // The pressure difference is the condensing minus evaporating pressure, less the
                // requested drop.
                performanceValues.setValue(condensingP - evaporatingP - pdrop, Params.PressureDiff);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;//not making sense
        }

        /// <summary>
        /// The suction filter uses the one-dimensional `GetKS` factor on evaporating temperature,
        /// and that factor must be at least 1, not just above `delta`. With nominal 12 and kc 1.5
        /// the capacity is 8.
        /// </summary>
        private ErrorCode CalcSuctionFilter(double evap)
        {
            double kc = CorrectionTable.GetKS(evap);
            if (kc >= 1)
            {
                performanceValues.setValue(NominalCapacity / kc, Params.Capacity);
                double dp;
                // A positive `KpFactor` is used directly as the pressure difference; otherwise it
                // is the saturation pressure rise over one kelvin at the evaporating temperature.
                if (KpFactor > 0.0)
                    dp = KpFactor;
                else
                    dp = refrigerant.p1_p_D(evap + 1) - refrigerant.p1_p_D(evap);
                performanceValues.setValue(dp, Params.PressureDiff);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Sizes the high pressure valve (HPV) or bypass valve (BPV) of a transcritical CO2 system.
        /// It computes system mass flows from the LT and MT evaporator loads and gets the valve's
        /// mass flow through the two-pass Kv procedure. The load ratio compares the flow the system
        /// needs with the flow the valve passes.
        /// </summary>
        private ErrorCode CalcTranscritValves(double evapQMT, double evapQLT, double tGasCoolerDew,
                                              double tFlashTankDew, double evapTempDewMT, double evapTempDewLT,
                                              CategoryType categoryType)
        {
            // Any other category returns `NoApplication` before any refrigerant property is
            // evaluated.
            if (categoryType != CategoryType.ObbemexHPV && categoryType != CategoryType.ObbemexBPV)
                return ErrorCode.NoApplication;
            double mfmt = 0.0; // Mass flow medium temperature (55 barg)
            double mflt = 0.0; // Mass flow low temperature (22 barg)
            double mfl = 0.0; // Mass flow of liquid at expansion devices
            double mfv = 0.0; // Mass flow of vapour at expansion devices
            double m2 = 0.0; // Mass flow of high stage compressor
            double inletTemperature;
            double downStreamP;
            double downStreamT;
            double pEvapLT = refrigerant.p1_p_D(evapTempDewLT);
            double pEvapMT = refrigerant.p1_p_D(evapTempDewMT);
            // Linear fit of HPV pressure on gas cooler temperature. For 35 it gives 2.603×35 −
            // 1.728 = 89.377.
            double pressHPV = 2.603 * tGasCoolerDew - 1.728; // Heat Reclaim temp is set to 55 C no support for other value atm
            double pFlashTank = refrigerant.p1_p_D(tFlashTankDew);
            // Both evaporator inlet temperatures are taken 8 K above their dew temperatures.
            computeSystemMassflows(evapQLT, evapTempDewLT + 8.0, pEvapLT, evapQMT, evapTempDewMT + 8.0, pEvapMT,
                                   tGasCoolerDew, pressHPV, pFlashTank, out mfmt, out mflt, out mfl, out mfv, out m2);
            double pdrop; // Pressure drop = Pressure difference between inlet and discharge connection
            double alpha; //Opening ratio
            if (categoryType == CategoryType.ObbemexHPV)
            {
                // For the HPV, `downStreamT` carries the HPV pressure and `downStreamP` the high
                // stage mass flow `m2`; the names are used as they stand.
                pdrop = pressHPV - pFlashTank;
                inletTemperature = tGasCoolerDew;
                downStreamT = pressHPV;
                downStreamP = m2;
                // At or below 73.77 the valve is treated as fully incompressible (`alpha` 1).
                // Above it the blend shifts by pdrop/200: 89.377 − 35 = 54.377 gives `alpha` ≈
                // 0.728.
                if (downStreamT <= 73.77) // CO2 Critical point/ boarder between region 3 subcritical and 4 supercritical
                {
                    alpha = 1;
                }
                else
                {
                    alpha = 1 - pdrop / 200;
                }
            }
            else
            {
                // For the BPV the drop is the flash tank pressure minus the MT evaporating
                // pressure, and the required flow is the vapour mass flow `mfv`; `alpha` uses
                // pdrop/100.
                pdrop = pFlashTank - pEvapMT;
                inletTemperature = tFlashTankDew;
                downStreamT = pFlashTank;
                downStreamP = mfv;
                alpha = 1 - pdrop / 100;
            }
            // The first pass uses a correction of 1 and the final pass 0.8, so the final flow is
            // 0.8 times that of the blended Kv.
            double mfKv = GetValveMassFlow(kv, inletTemperature, downStreamT, pdrop, 1);
            double kvComp = calcKvCompressible(mfKv, inletTemperature, downStreamT, pdrop);
            double kvCalc = calcKvMix(downStreamT, pdrop, kvComp, kv, alpha);
            mfKv = GetValveMassFlow(kvCalc, inletTemperature, downStreamT, pdrop, 0.8);
            // Required flow as a percentage of the valve's flow. For example, 300 kg/h needed
            // through a valve passing 600 kg/h gives 50.
            double ratio = downStreamP / mfKv * 100.0;

            // Divided by 3600 and multiplied by 1000 before storing; `calculate` keeps the
            // `LoadRatio` set here for CO2 refrigerant only.
            performanceValues.setValue(mfKv / 3600.0 * 1000, Params.MassFlow);
            performanceValues.setValue(ratio, Params.LoadRatio);
            performanceValues.setValue(pressHPV, Params.DischAbsPressure);
            performanceValues.setValue(pFlashTank, Params.FlashTankPressure);
            return ErrorCode.NoError;
        }

        /// <summary>
        /// Density is the inverse of `p1_v_V` at `tInlet` + 0.003 and `pInlet`. The result
        /// simplifies to kv × corrFactor × √(pdrop × 1000 × density), the inverse of
        /// `calcKvIncompressible` when corrFactor is 1. A zero pdrop drives the square root term to
        /// infinity and the flow to 0.
        /// </summary>
        private double GetValveMassFlow(double kv, double tInlet, double pInlet, double pdrop, double corrFactor)
        {
            // Inlet/Dew Temperature - Inlet/Dew Pressure - Pressure Drop
            double invDens = 1.0 / refrigerant.p1_v_V(tInlet + 3e-3, pInlet);// Enough values in table
            return kv / Math.Sqrt(1.0 / pdrop * invDens / 1e3) * corrFactor * invDens;
        }

        /// <summary>
        /// Gets the LT and MT mass flows from evaporator load over enthalpy rise, using flash tank
        /// saturated liquid as the common inlet. It then grosses their sum up by the vapour quality
        /// after expansion to get the high stage flow `m2`. The difference between `m2` and the
        /// liquid flow is the vapour flow `mfv`.
        /// </summary>
        private void computeSystemMassflows(double evapQLT, double tInletLT, double pEvapLT,
                                            double evapQMT, double tInletMT, double pEvapMT,
                                            double tGasCoolerDew, double pDischarge, double pFlashTank,
                                            out double mfmt, out double mflt, out double mfl, out double mfv, out double m2)
        {
            // Liquid enthalpy at the bubble temperature of the flash tank pressure, shared by both
            // evaporator mass flows.
            double hf = refrigerant.p1_h_L(refrigerant.p1_t_B(pFlashTank), pFlashTank);
            double hg = refrigerant.p1_h_V(tInletLT, pEvapLT);
            mflt = evapQLT / (hg - hf);// kWh to kg/s
            mflt = mflt * 3600;// kg/s to kg/h
            hg = refrigerant.p1_h_V(tInletMT, pEvapMT);// recalculate using new inlet values
            mfmt = evapQMT / (hg - hf); //kWh to kg/s
            mfmt = mfmt * 3600; // kg/s to kg/h
            mfl = mfmt + mflt;
            // For a total liquid flow of 1000 and vapour quality 0.3, `m2` = 1000/0.7 ≈ 1428.6 and
            // `mfv` ≈ 428.6.
            m2 = mfl / (1.0 - getVapourQualityForCO2(new OpConditions { CoolGasTemperature = tGasCoolerDew, pressDis = pDischarge }, pFlashTank));
            mfv = m2 - mfl;
        }

        /// <summary>
        /// The suction accumulator uses the one-dimensional `GetKS` factor, which must be at least
        /// 1. With nominal 30 and kc 1.5 the capacity is 20, and the minimum cooling capacity is
        /// 15% of that, or 3.
        /// </summary>
        private ErrorCode CalcSuctAccumulator(double evap)
        {
            double kc = CorrectionTable.GetKS(evap);
            if (kc >= 1)
            {
                double cap = NominalCapacity / kc;
                double PressDrop = refrigerant.p1_p_D(evap + 1) - refrigerant.p1_p_D(evap);
                double KP = GetKP(PressDrop);
                performanceValues.setValue(cap, Params.Capacity);
                // The 15% matches the `LoadRatioMinPoint` of 15 returned for suction accumulators.
                performanceValues.setValue(cap * 0.15, Params.MinCoolingCapacity);
                performanceValues.setValue(PressDrop, Params.PressureDiff);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Expansion valve capacity: `NominalCapacity` divided by the temperature factor, the
        /// pressure factor and, for 'T' tables, a subcooling factor. Errors from the table lookup
        /// are passed on, with liquid temperature errors mapped to condensing ones. Any other
        /// failure becomes `HighEvap`.
        /// </summary>
        private ErrorCode CalcExpansionValve(double cond, double evap, double subcool, double pdrop, bool isUsingMidPoint)
        {
            double evaporatingT = evap;
            double condensingT = cond;
            double evaporatingP = refrigerant.p1_p_D(evap);
            double condensingP = refrigerant.p1_p_D(cond);
            // With glide and the midpoint protocol, both temperatures are moved to dew and bubble
            // values derived from the midpoint pressures. Without the midpoint protocol only the
            // condensing temperature moves to the bubble point.
            if (refrigerant.glide != 'N')
                if (isUsingMidPoint)
                {
                    refrigerant.getPressFromMid(evap, cond, subcool, out evaporatingP, out condensingP);
                    condensingT = refrigerant.p1_t_B(condensingP);
                    evaporatingT = refrigerant.p1_t_D(evaporatingP);
                }
                else
                    condensingT = refrigerant.p1_t_B(condensingP);

            double LiqTemp = condensingT - subcool;
            performanceValues.setValue(LiqTemp, Params.LiquidTemp);
            double availCap = NominalCapacity;
            // The pressure available across the valve is the condensing minus evaporating
            // pressure, less the line drop in `pdrop`.
            double PressDrop = condensingP - evaporatingP - pdrop;
            double KP = GetKP(PressDrop);

            // A null table gives `NoData` and a factor of 0, which fails the guard below and
            // returns `HighEvap`.
            var retVal = CorrectionTable?.GetKTError(LiqTemp, evaporatingT) ?? ErrorCode.NoData;
            double kc = CorrectionTable?.GetKT(LiqTemp, evaporatingT) ?? 0;
            double subCoolCorrFactor;
            // For 'T' tables with at least 15 K of subcooling, capacity is raised by dividing by
            // (100 − subcool)/100. At 20 K the factor is 0.8, so capacity rises by 25%.
            if (CorrectionTable?.Category == 'T' && subcool >= 15)
            {
                subCoolCorrFactor = (100 - subcool) / 100.0;
            }
            else
            {
                subCoolCorrFactor = 1.0;
            }
            if (retVal == ErrorCode.HighLiquidTemp) retVal = ErrorCode.HighCond;
            else if (retVal == ErrorCode.LowLiquidTemp) retVal = ErrorCode.LowCond;
            // With nominal 10, kc 1, KP 0.5 and a subcooling factor of 0.8 the capacity is
            // 10/1/0.5/0.8 = 25.
            if (retVal == ErrorCode.NoError && kc > delta && KP > delta * 10 && subCoolCorrFactor > delta * 10 && availCap > 0)
            {
                double capacity = availCap / kc / KP / subCoolCorrFactor;
                // Only the CO2 PWM family reports mass flow; every other valve stores NaN so that
                // no mass flow figure is shown.
                if (IsCo2ElectroPWM)
                {
                    double hg = refrigerant.p1_h_V(evaporatingT - 0, evaporatingP); //enthalpy of dry vapour at evaporator exit
                    double hl = refrigerant.p1_h_L(condensingT - 0, condensingP);
                    double availMassFlow = capacity / (hg - hl) * 1000.0; //actual kW/kg/s = kg/ks * 1000 = grams/s
                    performanceValues.setValue(availMassFlow, Params.MassFlow); //gram per second
                }
                else
                    performanceValues.setValue(double.NaN, Params.MassFlow);
                performanceValues.setValue(capacity, Params.Capacity);
                performanceValues.setValue(PressDrop, Params.PressureDiff);
                return ErrorCode.NoError;
            }
            else if (retVal == ErrorCode.NoError || retVal == ErrorCode.NoData)//need a more detailed analysis of what happened
                return ErrorCode.HighEvap;
            else
                return retVal;
        }

        /// <summary>
        /// Reads the correction factor at the condensing bubble temperature with the evaporating
        /// axis fixed at 0. It stores that factor as the pressure difference and `kv` times the
        /// factor as capacity; a failed factor is reported as `LowPressureDiff`.
        /// </summary>
        private ErrorCode CalcHotBypassHighStepper(double cond, bool isUsingMidPoint)
        {
            double condensingP = refrigerant.p1_p_D(cond);
            double condensingT = cond;
            if (refrigerant.glide != 'N')
                if (isUsingMidPoint)
                {
                    // Uses the single-temperature overload of `getPressFromMid`, because only the
                    // condensing side matters here.
                    refrigerant.getPressFromMid(cond, out condensingP);
                    condensingT = refrigerant.p1_t_B(condensingP);
                }
                else
                    condensingT = refrigerant.p1_t_B(condensingP);

            double kc = CorrectionTable.GetKT(condensingT, 0);
            if (kc > delta)
            {
                performanceValues.setValue(kc, Params.PressureDiff);
                performanceValues.setValue(kv * kc, Params.Capacity);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.LowPressureDiff;
        }

        /// <summary>
        /// Suction duty capacity is `kv` × temperature factor × √pdrop, not the `GetKP` form. With
        /// `kv` 2, kc 1.1 and pdrop 0.25 it is 2×1.1×0.5 = 1.1. A pdrop of zero or below fails the
        /// KP guard, because √0 is 0 and the square root of a negative number is NaN.
        /// </summary>
        private ErrorCode CalcSuctionDuty(double cond, double evap, double subcool, double pdrop, bool isUsingMidPoint)
        {
            double evaporatingT = evap;
            double condensingT = cond;
            double evaporatingP = refrigerant.p1_p_D(evap);
            double condensingP = refrigerant.p1_p_D(cond);
            if (refrigerant.glide != 'N')
                if (isUsingMidPoint)
                {
                    refrigerant.getPressFromMid(evap, cond, subcool, out evaporatingP, out condensingP);
                    condensingT = refrigerant.p1_t_B(condensingP);
                    evaporatingT = refrigerant.p1_t_D(evaporatingP);
                }
                else
                    condensingT = refrigerant.p1_t_B(condensingP);

            // The liquid temperature is also written into `performanceValues`, as it is in the
            // expansion valve path.
            double LiqTemp = condensingT - subcool;
            performanceValues.setValue(LiqTemp, Params.LiquidTemp);
            double availCap = NominalCapacity;
            double PressDrop = condensingP - evaporatingP - pdrop;
            double KP = Math.Sqrt(pdrop);
            double kc = CorrectionTable?.GetKT(LiqTemp, evaporatingT) ?? 0;
            double subCoolCorrFactor;
            if (CorrectionTable?.Category == 'T' && subcool >= 15)
            {
                subCoolCorrFactor = (100 - subcool) / 100.0;
            }
            else
            {
                subCoolCorrFactor = 1.0;
            }
            if (kc > delta && KP > delta * 10 && subCoolCorrFactor > delta * 10 && availCap > 0)
            {
                performanceValues.setValue(kv * kc * KP, Params.Capacity);
                performanceValues.setValue(PressDrop, Params.PressureDiff);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Applies the same computation as `CalcSuctionDuty` to category 'C': `kv` × temperature
        /// factor × √pdrop, with the same glide handling and guards.
        /// </summary>
        private ErrorCode CalcLiquidAndHeadPressureDuty(double cond, double evap, double subcool, double pdrop, bool isUsingMidPoint)
        {
            double evaporatingT = evap;
            double condensingT = cond;
            double evaporatingP = refrigerant.p1_p_D(evap);
            double condensingP = refrigerant.p1_p_D(cond);
            if (refrigerant.glide != 'N')
                if (isUsingMidPoint)
                {
                    refrigerant.getPressFromMid(evap, cond, subcool, out evaporatingP, out condensingP);
                    condensingT = refrigerant.p1_t_B(condensingP);
                    evaporatingT = refrigerant.p1_t_D(evaporatingP);
                }
                else
                    condensingT = refrigerant.p1_t_B(condensingP);

            double LiqTemp = condensingT - subcool;
            performanceValues.setValue(LiqTemp, Params.LiquidTemp);
            double availCap = NominalCapacity;
            double PressDrop = condensingP - evaporatingP - pdrop;
            double KP = Math.Sqrt(pdrop);
            double kc = CorrectionTable?.GetKT(LiqTemp, evaporatingT) ?? 0;
            double subCoolCorrFactor;
            if (CorrectionTable?.Category == 'T' && subcool >= 15)
            {
                subCoolCorrFactor = (100 - subcool) / 100.0;
            }
            else
            {
                subCoolCorrFactor = 1.0;
            }
            if (kc > delta && KP > delta * 10 && subCoolCorrFactor > delta * 10 && availCap > 0)
            {
                performanceValues.setValue(kv * kc * KP, Params.Capacity);
                performanceValues.setValue(PressDrop, Params.PressureDiff);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;
        }

        /// <summary>
        /// Same as the three-argument overload with `shouldAdjustToRequirement` false.
        /// </summary>
        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode)
        {
            return calculate(opConditions, mode, false);
        }

        /// <summary>
        /// The order of the branches matters. Solenoid letters S, M, N and L win over the family
        /// type, and the heat reclaim and HPV/BPV families win over any other letter. Any unmatched
        /// letter, and a null `CorrectionTable`, ends in the expansion valve calculation.
        /// </summary>
        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            double evaporatingT = opConditions.satSuc;
            double condensingT = opConditions.satDis;
            // The condensing pressure is taken as a dew pressure, so for glide refrigerants the
            // bubble temperature at that pressure lies below `satDis`.
            double condensingP = refrigerant.p1_p_D(condensingT);
            double bubbleTemp;
            if (refrigerant.glide != 'N')
                bubbleTemp = refrigerant.p1_t_B(condensingP) + 1e-3;
            else
                bubbleTemp = condensingT;
            double liqTemp = bubbleTemp - opConditions.Subcooling;
            ErrorCode retVal = ErrorCode.NoError;
            if (CorrectionTable?.Category == 'S' || CorrectionTable?.Category == 'M' ||
                CorrectionTable?.Category == 'N' || CorrectionTable?.Category == 'L')
            {
                retVal = CalcSolenoid(liqTemp, evaporatingT, opConditions.Subcooling, opConditions.SystemCoolingCapacity,
                                      CorrectionTable?.Category ?? '?');
            }
            else if (family.CategoryType == CategoryType.HeatReclaim)
            {
                if (refrigerant.isCO2)
                {
                    // CO2 heat reclaim uses the gas cooler temperature and condensing pressure in
                    // place of the saturated temperatures.
                    retVal = CalcHeatReclaimTranscrit(opConditions.CoolGasTemperature, opConditions.CondensingPressure, opConditions.obbemexPD);
                }
                else
                {
                    retVal = CalcHeatReclaim(condensingT, evaporatingT, opConditions.obbemexPD, opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint);
                }
            }
            else if (family.CategoryType == CategoryType.ObbemexHPV || family.CategoryType == CategoryType.ObbemexBPV)
            {
                retVal = CalcTranscritValves(opConditions.EvapCapacityMT, opConditions.EvapCapacityLT,
                                opConditions.CoolGasTemperature, opConditions.FlashTankTemp,
                                opConditions.EvapTempMT, opConditions.EvapTempLT, family.CategoryType);
            }
            else if (CorrectionTable?.Category == 'R' || CorrectionTable?.Category == 'D')
            {
                // Bypass 'D' reads the table at the subcooled liquid temperature and 'R' at the
                // bubble temperature.
                retVal = CalcHotBypass(CorrectionTable?.Category == 'D' ? liqTemp : bubbleTemp, evaporatingT);
            }
            else if (CorrectionTable?.Category == 'H')
            {
                retVal = CalcHotBypassHighStepper(condensingT, opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint);
            }
            else if (CorrectionTable?.Category == 'Q')
            {
                retVal = CalcHeadControl(liqTemp, evaporatingT, opConditions.obbemexPD);
            }
            else if (CorrectionTable?.Category == 'W')
            {
                retVal = CalcEvapRegulator(bubbleTemp, evaporatingT);
            }
            else if (CorrectionTable?.Category == 'Y')
            {
                retVal = calcOilSeparator(condensingT, evaporatingT);
            }
            else if (CorrectionTable?.Category == 'X')
            {
                retVal = CalcCrankRegulator(opConditions.obbemexPD);
            }
            else if (CorrectionTable?.Category == 'P')
            {
                retVal = CalcFilterDrier(liqTemp, evaporatingT, opConditions.obbemexPD);
            }
            else if (CorrectionTable?.Category == 'U')//Suction line filter
            {
                retVal = CalcSuctionFilter(evaporatingT);
            }
            else if (CorrectionTable?.Category == 'Z')
            {
                retVal = CalcSuctAccumulator(evaporatingT);
            }
            else if (CorrectionTable?.Category == 'A')
            {
                retVal = CalcSuctionDuty(opConditions.satDis, opConditions.satSuc, opConditions.Subcooling, opConditions.obbemexPD,
                                            opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint);
            }
            else if (CorrectionTable?.Category == 'C')
            {
                retVal = CalcLiquidAndHeadPressureDuty(opConditions.satDis, opConditions.satSuc, opConditions.Subcooling, opConditions.obbemexPD,
                                           opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint);
            }
            else //Expansion valves
            {
                retVal = CalcExpansionValve(opConditions.satDis, opConditions.satSuc, opConditions.Subcooling, opConditions.obbemexPD,
                                            opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint);
            }

            performanceValues.errorCode = retVal;

            // Error codes ordered at or above `HighEvap` count as failures. The four main outputs
            // are zeroed so that no partial result from the chosen calculation is shown.
            if (retVal >= ErrorCode.HighEvap)
            {
                performanceValues.setValue(0, Params.Capacity);
                performanceValues.setValue(0, Params.PressureDiff);
                performanceValues.setValue(0, Params.LoadRatio);
                performanceValues.setValue(0, Params.MassFlow);
            }
            else if (!refrigerant.isCO2 || (family.CategoryType != CategoryType.ObbemexHPV && family.CategoryType != CategoryType.ObbemexBPV))
            {
                performanceValues.setValue(liqTemp, Params.LiquidTemp);
                if (CorrectionTable?.Category != 'S' && CorrectionTable?.Category != 'M' && CorrectionTable?.Category != 'N' && CorrectionTable?.Category != 'L')
                    performanceValues.setValue(GetLoadRatio(opConditions.RequiredCapacity), Params.LoadRatio);
            }
            return retVal;
        }

        /// <summary>
        /// CO2 heat reclaim follows the HPV blending rule: `alpha` is 1 at or below 73.77 and 1 −
        /// pdrop/200 above it. The two-pass Kv procedure gives a per-second mass flow, and with
        /// `dh` fixed at 1 the capacity equals that flow.
        /// </summary>
        private ErrorCode CalcHeatReclaimTranscrit(double coolGasTemperature, double pv2, double pdrop)
        {
            double powerReqKwPerSec = 1.0;
            double hE = 1.0;
            // With both inputs at 1.0, `targetEnthalpy` is 2.0.
            double targetEnthalpy = powerReqKwPerSec * 1.0 / 1.0 + hE;
            refrigerant.p1_dfentha(pv2, coolGasTemperature, targetEnthalpy);
            double inletTemperature = coolGasTemperature;
            double downStreamP = pv2;
            double alpha;//assume this is the opening ratio - maybe not true. Reduction ratio 
            if (downStreamP <= 73.77) // CO2 Critical point/ boarder between region 3 subcritical and 4 supercritical
                alpha = 1;
            else //Following the assumption for the other PVs
                alpha = 1 - pdrop / 200;

            double mfKv = GetValveMassFlow(kv, inletTemperature, downStreamP, pdrop, 0.8);
            double kvComprHeatReclaim = calcKvCompressible(mfKv, inletTemperature, downStreamP, pdrop);
            
            // The blend weights the compressible Kv by 1 − `alpha` and `kv` by `alpha`, as in
            // `CalcTranscritValves`.
            double kvResultingtHeatReclaim = calcKvMix(downStreamP, pdrop, kvComprHeatReclaim, kv, alpha);
            
            mfKv = GetValveMassFlow(kvResultingtHeatReclaim, inletTemperature, downStreamP, pdrop, 0.8) / 3600.0;
            double dh = 1;
            double availCap = mfKv * dh;

            if (availCap > 0.0)
            {
                performanceValues.setValue(availCap, Params.Capacity);
                // The pressure difference is `pv2` less the requested drop, with no evaporating
                // pressure subtracted.
                performanceValues.setValue(pv2 - pdrop, Params.PressureDiff);
                return ErrorCode.NoError;
            }
            else
                return ErrorCode.HighEvap;//not making sense
        }

        /// <summary>
        /// Upper green limit of the load ratio in percent, chosen by the first matching rule.
        /// Electronic valves and the listed regulator types get 100, filter driers 130, solenoids
        /// 100 and everything else 120.
        /// </summary>
        public double LoadRatioMaxPoint
        {
            get
            {
                if (IsElectro || family.CategoryType == CategoryType.SuctionAccumulator || family.CategoryType == CategoryType.OilSeparator ||
                    family.CategoryType == CategoryType.ObbemexLiquidInjection || family.CategoryType == CategoryType.HotGasBypassRegulator ||
                    family.CategoryType == CategoryType.EvapBypassRegulator || family.CategoryType == CategoryType.ObbemexHPV)
                    return 100;
                if (family.CategoryType == CategoryType.LiquidLineFilterDrier || family.CategoryType == CategoryType.SuctionLineFilterDrier)
                    return 130;
                if (IsSolenoid)
                    return 100;
                return 120;
            }
        }

        /// <summary>
        /// Lower limit of the load ratio in percent, again chosen by the first matching rule. An
        /// oil separator gets 0 here, because its filter drier check comes before the list that
        /// would give 10.
        /// </summary>
        public double LoadRatioMinPoint
        {
            get
            {
                if (family.CategoryType == CategoryType.LiquidLineFilterDrier || family.CategoryType == CategoryType.SuctionLineFilterDrier ||
                    family.CategoryType == CategoryType.OilSeparator)
                    return 0;

                if (IsElectro || family.CategoryType == CategoryType.ObbemexLiquidInjection ||
                    family.CategoryType == CategoryType.HotGasBypassRegulator || family.CategoryType == CategoryType.EvapBypassRegulator ||
                    family.CategoryType == CategoryType.ObbemexHPV) return 10;

                if (family.CategoryType == CategoryType.SuctionAccumulator)
                    return 15;

                // 20 only when the solenoid enforces a minimum pressure drop; with `MinDiffP` 0
                // the limit is 0, matching the zeroed ratio in `CalcSolenoid`.
                if (IsSolenoid)
                    return MinDiffP > 0 ? 20 : 0;//technically no limit here, but cannot divide by 0 fo 123 and that is not the point of this functionality, so we return 0

                return 30;
            }
        }

        /// <summary>
        /// Fixed at 100 for every component.
        /// </summary>
        public double LoadRatioOrangePoint
        {
            get
            {
                return 100;
            }
        }

        public bool IsElectro
        {
            get
            {
                // `IsElectro` is true for families whose index minus 2000 is 5, 6, 7, 28, 29, 30
                // or 31, i.e. family indices 2005–2007 and 2028–2031.
                int family_seq = family.index - 2000;
                if (family_seq == 5 || family_seq == 6 || family_seq == 7 || family_seq == 28 || family_seq == 29 || family_seq == 30 || family_seq == 31)
                    return true;

                return false;
            }
        }

        public bool IsCo2ElectroPWM
        {
            get
            {
                // True only for family index 205 on a CO2 refrigerant; `CalcExpansionValve`
                // reports mass flow in that case.
                return family.index == 205 && refrigerant.isCO2;
            }
        }

        /// <summary>
        /// The CO2 PWM valve split by use: liquid injection, or expansion for any other category.
        /// </summary>
        public bool IsCo2ExpansionPWM
        {
            get
            {
                // True for the CO2 PWM family in any category other than liquid injection.
                return IsCo2ElectroPWM && family.CategoryType != CategoryType.ObbemexLiquidInjection;
            }
        }

        /// <summary>
        /// The complement of `IsCo2ExpansionPWM` within the CO2 PWM family.
        /// </summary>
        public bool IsCo2InjectionPWM
        {
            get
            {
                return IsCo2ElectroPWM && family.CategoryType == CategoryType.ObbemexLiquidInjection;
            }
        }

        public bool IsCo2SuctionDuty
        {
            get
            {
                return family.CategoryType == CategoryType.SuctionDuty && refrigerant.isCO2;
            }
        }

        /// <summary>
        /// Drives `LoadRatioMaxPoint`, `LoadRatioMinPoint` and the `useLiq` override in
        /// `calculateTable`.
        /// </summary>
        public bool IsSolenoid
        {
            get
            {
                return family.CategoryType == CategoryType.SuctionLineSolenoid ||
                       family.CategoryType == CategoryType.LiquidLineSolenoid ||
                       family.CategoryType == CategoryType.HotGasSolenoid;
            }
        }

        /// <summary>
        /// The required capacity as a percentage of the capacity stored by the last calculation; a
        /// required 8 against a capacity of 10 gives 80. A capacity at or below `delta`, as for the
        /// crank regulator, gives 0 instead of dividing.
        /// </summary>
        private double GetLoadRatio(double reqCap)
        {
            double usedCap = performanceValues.getValue(Params.Capacity);
            if (usedCap > delta)
                return reqCap / usedCap * 100;
            else
                return 0;
        }

        public override bool isOfficialModel()
        {
            // Only a publication status of exactly 1 counts as official.
            return publicationStatus == 1;
        }

        /// <summary>
        /// Builds the row and column axes of the standard table from the envelope limits without
        /// calculating any cell. Rows are condensing temperatures, columns evaporating
        /// temperatures, and each axis entry keeps a display value and an SI value. If the envelope
        /// is unavailable the table is left cleared.
        /// </summary>
        public override void setStandardTable(TableObject table, double subcooling, MeasurementUnits units)
        {
            //preparing table data
            table.clear();//make sure it is empty
            table.units = units;
            double minEvap, minCond, maxEvap, maxCond;
            if (getEnvelopeLimits(subcooling, out minEvap, out maxEvap, out minCond, out maxCond))
            {
                // Heat reclaim axes are clamped to evaporating −45…15 and condensing 30…60, in SI
                // units before conversion.
                if (family.CategoryType == CategoryType.HeatReclaim)
                {
                    if (minEvap < -45)
                        minEvap = -45;

                    if (maxEvap > 15)
                        maxEvap = 15;

                    if (minCond < 30)
                        minCond = 30;

                    if (maxCond > 60)
                        maxCond = 60;
                }

                if (units == MeasurementUnits.Imperial)
                {
                    // The first condensing row is rounded up to the next multiple of 10 in display
                    // units. 77 rounds to 80 and is kept; 74 rounds down to 70, which is below 74,
                    // so 80 is used.
                    double startLiq = UnitConversions.ConvertFromSI(minCond, Params.Temperature, units);

                    //condensing temp. is displayed dividable by 10. 
                    double roundTemp = Math.Round(startLiq / 10.0) * 10.0;
                    if (roundTemp < startLiq)
                    {
                        startLiq = roundTemp + 10;
                    }
                    else
                    {
                        startLiq = roundTemp;
                    }

                    double maxLiq = UnitConversions.ConvertFromSI(maxCond, Params.Temperature, units);
                    int colCount = 1;
                    // Rows advance by 10 display degrees, and each stores its SI equivalent for
                    // the calculation. `colCount` is incremented here but does not bound this
                    // loop.
                    while (startLiq <= maxLiq)
                    {
                        table.theRows.Add(new SelectTableRow(startLiq, UnitConversions.ConvertToSI(startLiq, Params.Temperature, units)));
                        startLiq += 10;
                        colCount++;
                    }

                    double startObbemex = UnitConversions.ConvertFromSI(minEvap, Params.Temperature, units);
                    double maxObbemex = UnitConversions.ConvertFromSI(maxEvap, Params.Temperature, units);
                    double step = 10;
                    // The column step doubles to 20 when a 10-degree step would give more than 22
                    // columns.
                    if ((maxObbemex - startObbemex) / step > 22)
                    {
                        step = 20;
                    }

                    // The start is rounded to the nearest 10 in either direction, so the first
                    // column can lie below the converted minimum.
                    startObbemex = 10 * Math.Round(startObbemex / 10.0);
                    colCount = 1;
                    // The 0.0001 tolerance keeps a final column exactly at the maximum despite
                    // floating point drift; `MAXTABLECOLS` caps the count.
                    while (startObbemex <= maxObbemex + 0.0001 && colCount <= Component.MAXTABLECOLS)
                    {
                        table.columnHeads.Add(startObbemex);
                        table.columnValues.Add(UnitConversions.ConvertToSI(startObbemex, Params.Temperature, MeasurementUnits.Imperial));
                        startObbemex += step;
                        colCount++;
                    }
                }
                else
                {
                    // Metric limits are rounded to two decimals before being used as loop bounds.
                    double endLiq = Math.Round(maxCond * 100.0) / 100.0;
                    double maxObbemex = Math.Round(maxEvap * 100.0) / 100.0;
                    double startObbemex = Math.Round(minEvap * 100.0) / 100.0;
                    // A span of more than 110 K (22 steps of 5) switches the column step to 10.
                    double step = 5;
                    if ((maxEvap - minEvap) / step > 22)
                    {
                        step = 10;
                    }
                    //evaporating temperature
                    startObbemex = step * (int)(Math.Round(startObbemex) / step);
                    // The start column was snapped by rounding, dividing by the step and
                    // truncating toward zero. For negative temperatures this moves up: −43.2
                    // rounds to −43, −43/5 = −8.6 truncates to −8, and −8×5 gives a first column
                    // of −40.
                    int col = 1;
                    while ((startObbemex <= maxObbemex + 0.0001) && (col <= Component.MAXTABLECOLS))
                    {
                        table.columnHeads.Add(startObbemex);
                        table.columnValues.Add(startObbemex);
                        startObbemex += step;
                        col++;
                    }

                    // The first row is snapped down to a multiple of 5 in the same way. For
                    // minCond 27.3 the snap gives 25, which is below 27.3.
                    double startLiq = 5 * (int)(Math.Round(minCond) / 5.0);
                    col = 1;
                    // The snap fell below the true minimum, so the first row instead shows the
                    // rounded minimum (27) but calculates at the exact 27.3; the 5-degree grid
                    // then resumes at 30.
                    if (startLiq <= endLiq + 0.0001 && startLiq < minCond)
                    {
                        table.theRows.Add(new SelectTableRow(Math.Round(minCond), minCond));
                        startLiq += 5;
                        col++;
                    }
                    // `col` now counts rows, so `MAXTABLECOLS` caps rows as well.
                    while ((startLiq <= (endLiq + 0.0001)) && (col <= Component.MAXTABLECOLS))
                    {
                        table.theRows.Add(new SelectTableRow(startLiq, startLiq));
                        startLiq += 5;
                        col++;
                    }
                    // Adds a closing row at the maximum when the grid stopped more than 1.9 K
                    // short of it. For endLiq 62 the loop ends after 60 with startLiq 65, and 65.1
                    // > 65 adds a 62.0 row; for 61.5, 64.6 < 65 adds none.
                    if (endLiq + 3.1 > startLiq && col <= Component.MAXTABLECOLS)
                    {
                        startLiq = Math.Round(endLiq * 10.0) / 10.0;
                        table.theRows.Add(new SelectTableRow(startLiq, startLiq));
                    }
                }
             }
        }

        /// <summary>
        /// Same as the five-argument overload with `isForPolynomial` false.
        /// </summary>
        public override void calculateTable(TableObject table, OpConditions conditions, ProductClass mode, MeasurementUnits dispUnits)
        {
            calculateTable(table, conditions, mode, dispUnits, false);
        }

        public override void calculateTable(TableObject table, OpConditions conditions, ProductClass mode, MeasurementUnits dispUnits, bool isForPolynomial)
        {
            // Solenoids and categories 'Q' and 'P' never apply `useLiq`, even when the conditions
            // request it; every other component keeps the caller's setting.
            bool useLiq;
            //Solenoids - do not apply the subcooling for coolong capability, as the app has this hardcoded, and the number is the one on the datasheet
            if (conditions.useLiq && (IsSolenoid || CorrectionTable?.Category == 'Q' || CorrectionTable?.Category == 'P'))
            {
                useLiq = false;
            }
            else
            {
                useLiq = conditions.useLiq;
            }

            // Each row's results are cleared first so that repeated calls do not append. Each row
            // then gets one `PerfData` per column, in `columnValues` order.
            foreach (SelectTableRow row in table.theRows)
            {
                row.perfValues.Clear();
                for (int i = 0; i < table.columnValues.Count; i++)
                {
                    // Each cell works on its own copy of the conditions, with the row value as the
                    // saturated discharge and condensing temperature and the column value as the
                    // saturated suction and evaporating temperature.
                    OpConditions cond = new OpConditions(conditions);
                    cond.OptimizedPressureMode = false;
                    cond.satDis = row.rowValue;
                    cond.CondensingTemperature = cond.satDis;
                    cond.satSuc = table.columnValues[i];
                    cond.EvaporatingTemperature = table.columnValues[i];
                    cond.useSGR = false;
                    cond.useCondTemp = true;
                    cond.useLiq = useLiq; //for these engine will return an error after calcualtions

                    // The cycle is solved first; a failing cycle code stores a zero-capacity entry
                    // with that code and skips the component calculation.
                    ErrorCode retVal = cond.calculateCycle(refrigerant);
                    if (retVal >= ErrorCode.HighEvap)//do not show failed cycle values
                    {
                        PerfData perfData = new PerfData();
                        perfData.setValue(0.0, Params.Capacity);
                        perfData.errorCode = retVal;
                        row.perfValues.Add(perfData);
                    }
                    else
                    {
                        retVal = calculate(cond, mode, false);//joined error codes in one funtion
                        // Each cell stores a new `PerfData` built from `performanceValues`, which
                        // the next `calculate` call overwrites.
                        PerfData perfData = new PerfData(performanceValues);
                        // If the stored result still looks successful but `calculate` failed, the
                        // failing code is written into the entry.
                        if (perfData.errorCode < ErrorCode.HighEvap && retVal >= ErrorCode.HighEvap)
                            perfData.errorCode = retVal;
                        row.perfValues.Add(perfData);
                    }
                }
            }
        }

        /// <summary>
        /// Minimum pressure drop for solenoids. It is 0 for family 209, and for families 208 and
        /// 243 when the model name starts with "110"; every other component gets 0.05.
        /// </summary>
        private double MinDiffP
        {
            get
            {
                if (family.index == 209 || (family.index == 208 && modelName.StartsWith("110")) ||
                    (family.index == 243 && modelName.StartsWith("110")))
                    return 0;
                return 0.05;
            }
        }

        /// <summary>
        /// Kv from mass flow: massflow / √(pdrop × density × 1000), with density taken as in
        /// `GetValveMassFlow`. For density 1000 and pdrop 1 the divisor is 1000, so a flow of 2000
        /// gives 2.
        /// </summary>
        private double calcKvIncompressible(double massflow, double tInlet, double pInlet, double pdrop)
        {
            double invDens = 1.0 / refrigerant.p1_v_V(tInlet + 3e-3, pInlet);
            return massflow / Math.Sqrt(pdrop * invDens * 1000);
        }

        /// <summary>
        /// Compressible Kv: the mass flow scaled by √`N_1`, divided by √(`N_8` × `pInlet` × density
        /// × ratio^0.6447 − ratio^0.5632). Here the ratio is `pdrop` over `pInlet`, so `pInlet`
        /// must be nonzero, and the result is NaN when the term under the root is negative.
        /// </summary>
        private double calcKvCompressible(double massflow, double tInlet, double pInlet, double pdrop)
        {
            double invDens = 1.0 / refrigerant.p1_v_V(tInlet + 3e-3, pInlet);
            double sgv = massflow * Math.Sqrt(N_1);
            double c = Math.Pow(pdrop / pInlet, 0.6446865);
            double b = Math.Pow(pdrop / pInlet, 0.5631991816099867);
            double a = N_8 * pInlet * invDens;
            double div = Math.Sqrt(a * c - b);
            return sgv / div;
        }
        /// <summary>
        /// Fixed coefficients read only by `calcKvCompressible`.
        /// </summary>
        const double N_1 = 0.0020040080160320641282565130260521;
        const double N_8 = 8.9114948526642089930655197363934;
        /// <summary>
        /// Linear blend of the two Kv values: `alpha` 1 gives `kvIncomp` alone and 0 gives `kvComp`
        /// alone. With `alpha` 0.75, `kvComp` 4 and `kvIncomp` 8 the result is 1 + 6 = 7. `pInlet`
        /// and `pdrop` do not enter the result.
        /// </summary>
        private double calcKvMix(double pInlet, double pdrop, double kvComp, double kvIncomp, double alpha)
        {
            //this is according to ANSI/ISA 75.01.01 (60534-2-1 Mod)(running a "mixed" regime)
            return (1 - alpha) * kvComp + alpha * kvIncomp;
        }
    }
}
