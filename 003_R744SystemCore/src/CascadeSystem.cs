/*
 * Models a two-stage cascade system in which a low-temperature (LT) loop rejects heat into a heat
 * exchanger that a medium-temperature (MT) loop, possibly using a second refrigerant, evaporates
 * against. getLTConditions runs computeTemperatures to derive the LT state points, and
 * calculateSide then sizes the fixed and variable LT packs to the LT requirement. getMTConditions
 * runs computeMassFlow, which uses the balanced LT packs' discharge state to get the
 * heat-exchanger load, the MT mass flows and mtReqPackCapacity, the figure the MT packs are then
 * balanced against. calculateOverAllSystem combines pack outputs and those mass flows into loads,
 * powers and COPs, and Value reads them back by output parameter and side. Each step reads fields
 * written by the one before, so that order matters, and the results persist in shared fields until
 * the next run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;
using SelectBusiness;

namespace R744SystemCore
{
    /// <summary>
    /// Cascade System
    /// </summary>
    public class CascadeSystem : AbstractSystem
    {

        /// <summary>
        /// Set through ignoreSide; when true, calculateSide skips balancing that side, so its packs
        /// keep their previous results.
        /// </summary>
        private bool ignoreLTside;
        private bool ignoreMTside;

        #region result
        /// <summary>
        /// State-point temperatures and enthalpies: t1 to t6 and t17d belong to the MT refrigerant,
        /// t7 is the LT heat-exchanger level that also serves as the MT evaporating temperature,
        /// and t9 to t16 belong to the LT loop.
        /// </summary>
        public double t1;
        public double t2;
        public double t3;
        public double t4;
        public double t5;
        public double t6;
        public double t7;
        public double t8;
        public double t9;
        public double t10;
        public double t11;
        public double t12;
        public double t13;
        public double t14;
        public double t15;
        public double t16;
        public double t17;
        public double t17d;
        public double t18;
        public double t19;
        public double h1;
        public double h2;
        public double h3;
        public double h4;
        public double h5;
        public double h6;
        public double h7;
        public double h8;
        public double h9;
        public double h10;
        public double h11;
        public double h12;
        public double h13;
        public double h14;
        public double h15;
        public double h16;
        public double h17;
        public double h18;
        public double h19;
        /// <summary>
        /// lowPress and highPress are the LT refrigerant's saturation pressures at the LT
        /// evaporating and condensing temperatures, set in computeTemperatures and used for the LT
        /// enthalpy lookups in computeMassFlow.
        /// </summary>
        private double lowPress;
        private double medPress;
        private double highPress;
        #endregion

        private Refrigerant refrigerant;

        /// <summary>
        /// Read on every calculation rather than copied into fields, so changes made through
        /// ProgramInput take effect on the next computeTemperatures or computeMassFlow call.
        /// </summary>
        private InputParameters programInput;

        /// <summary>
        /// getLTConditions and getMTConditions refill and return these same instances, and
        /// balancing can write RequiredCapacity into whichever instance it is given.
        /// </summary>
        private OpConditions ltConditions;
        private OpConditions mtConditions;
        /// <summary>
        /// Set by AssignSidePack; the getters use only the first fixed and the first variable pack
        /// in each list.
        /// </summary>
        private List<PackItem> listLTSide;
        private List<PackItem> listMTSide;
        /// <summary>
        /// Capacity, power, COP and percentage results, written by calculateOverAllSystem.
        /// </summary>
        private double ltCapacity;
        private double ltPower;
        private double ltCOP;
        private double ltAvailableCapacity;
        private double ltPercentRequired;
        private double mtCapacity;
        private double mtPower;
        private double mtCOP;
        private double mtAvailableCapacity;
        private double mtPercentRequired;
        private double mtRecoveryLoad;
        private double mtGascooler;
        /// <summary>
        /// hxLoad through mtReqPackCapacity are written by computeMassFlow; the LT mass flow and
        /// the loads are products of mflt and LT enthalpy differences.
        /// </summary>
        private double hxLoad;
        private double medLoad;
        private double scLoad;
        private double desuperLoad;
        private double overallCOP;
        private double mflt;
        private double mfmt;
        private double mfSum;
        private double mfhx;
        /// <summary>
        /// Compressor capacity the MT packs must supply, covering both the MT evaporators and the
        /// cascade heat exchanger; it is zero or stale until computeMassFlow has run.
        /// </summary>
        private double mtReqPackCapacity;

        /// <summary>
        /// Wrapper Class for the Input Parameters of the System
        /// </summary>
        public class InputParameters
        {
            public double LT_RequiredEvapCapacity { get; set; }
            public double LT_EvaporatingTemperature { get; set; }
            public double LT_UsefulSuperHeat { get; set; }
            public double LT_SuctionSuperHeat { get; set; }
            public double LT_HXSubCooling { get; set; }
            public CompressorType LTCompressorType { get; set; }
            /// <summary>
            /// Together with LT_HXTempDifference this fixes t9, which equals this value, and t7,
            /// which is this minus the difference and serves as the MT evaporating temperature.
            /// </summary>
            public double LT_CondensingTemperature { get; set; }
            public double LT_HXTempDifference { get; set; }
            public double DeSuperHeating { get; set; }
            /// <summary>
            /// When null, every MT refrigerant property lookup is skipped, so the MT state points
            /// keep their previous values.
            /// </summary>
            public Refrigerant MT_Refrigerant { get; set; }
            public double MT_RequiredEvapCapacity { get; set; }
            public double MT_UsefulSuperHeat { get; set; }
            public double MT_SuctionSuperHeat { get; set; }
            public double MT_CondensingTemperature { get; set; }
            public double MT_SubCooling { get; set; }
            /// <summary>
            /// Temperature drop applied to the MT discharge gas before the gas cooler; zero or
            /// negative disables heat recovery.
            /// </summary>
            public double HeatRecovery { get; set; }
        }

        /// <summary>
        /// Constructor to create the object
        /// </summary>
        /// <param name="refrig">the refrigerant used in the system</param>
        /// <param name="param">input parameters</param>
        public CascadeSystem(Refrigerant refrig, InputParameters param):base()
        {
            // Only stores the references and loads default conditions; nothing is calculated until
            // the condition and calculate methods are called.
            refrigerant = refrig;
            programInput = param;

            listLTSide = new List<PackItem>();
            listMTSide = new List<PackItem>();

            loadDefaultConditions();
        }

        public InputParameters ProgramInput
        {
            get
            {
                return programInput;
            }

            set
            {
                programInput = value;
            }
        }

        #region compressor and pack items
        /// <summary>
        /// Get the one LT Pack that is fixed
        /// </summary>
        /// <returns>PackItem</returns>
        public PackItem getLTFixedPack()
        {
            // Returns the first non-null fixed pack, or null when the list has none.
            PackItem fixedPack = null;

            foreach (PackItem i in listLTSide)
            {
                if (i != null && i.packType == PackType.Fixed)
                {
                    fixedPack = i;
                    break;
                }
            }
            return fixedPack;
        }

        /// <summary>
        /// Get the one LT Pack that is variable
        /// </summary>
        /// <returns>PackItem</returns>
        public PackItem getLTVariablePack()
        {
            PackItem varPack = null;

            foreach (PackItem i in listLTSide)
            {
                if (i != null && i.packType == PackType.Variable)
                {
                    varPack = i;
                    break;
                }
            }
            return varPack;
        }

        /// <summary>
        /// Get the MT Pack that is fixed
        /// </summary>
        /// <returns>PackItem</returns>
        public PackItem getMTFixedPack()
        {
            // Same first-match scan as the LT getters, over listMTSide.
            PackItem fixedPack = null;

            foreach (PackItem i in listMTSide)
            {
                if (i != null && i.packType == PackType.Fixed)
                {
                    fixedPack = i;
                    break;
                }
            }
            return fixedPack;
        }

        /// <summary>
        /// Get the MT Pack that is variable
        /// </summary>
        /// <returns>PackItem</returns>
        public PackItem getMTVariablePack()
        {
            PackItem varPack = null;

            foreach (PackItem i in listMTSide)
            {
                if (i != null && i.packType == PackType.Variable)
                {
                    varPack = i;
                    break;
                }
            }
            return varPack;
        }
        #endregion

        /// <summary>
        /// Calculate all elements and temperatures of the system
        /// and fills also all "results" 
        /// </summary>
        public override void calculateOverAllSystem()
        {
            // Relies on computeMassFlow having filled mfSum, mfmt, mfhx and mtReqPackCapacity, and
            // on both sides having been balanced so that pack capacity, power and mass flow are
            // current.
            PackItem varPackLT = getLTVariablePack();
            PackItem fixPackLT = getLTFixedPack();
            PackItem varPackMT = getMTVariablePack();
            PackItem fixPackMT = getMTFixedPack();

            double coolingCharge = 0;
            double cyclingLT = 0;
            double cyclingMT = 0;
            // This local shadows the field of the same name: here it is the MT refrigerant
            // pressure at the MT condensing temperature, not the LT condensing pressure.
            double highPress = 0;
            double dtHX = 0;
            double hValue;
            double power;

            if (programInput.MT_Refrigerant != null)
            {
                highPress = programInput.MT_Refrigerant.p1_p_D(programInput.MT_CondensingTemperature);
                // dtHX is the MT bubble-point temperature at that pressure; the liquid temperature
                // t4 below is this minus the MT subcooling.
                dtHX = programInput.MT_Refrigerant.p1_t_B(highPress);

                //Compute the discharge temperature and enthalpy after combing gas from all MT Pack
                if (fixPackMT != null && varPackMT != null)
                {

                    double tempFixed = programInput.MT_Refrigerant.p1_h_V(fixPackMT.dischargeTemp, highPress); 
                    double tempVar = programInput.MT_Refrigerant.p1_h_V(varPackMT.dischargeTemp, highPress); 
                    // The fixed pack is taken to carry the rest of mfSum, so this is a
                    // mass-weighted mix. Example: mfSum 2, variable flow 0.5, hVar 500 and hFixed
                    // 480 give (250 + 1.5 × 480) / 2 = 485.
                    h2 = (varPackMT.massFlow * tempVar + (mfSum - varPackMT.massFlow) * tempFixed) / mfSum;
                    t2 = programInput.MT_Refrigerant.p1_t_vH(highPress, h2);

                }
                else if (fixPackMT != null)
                {
                    double temperature = programInput.MT_Refrigerant.p1_h_V(fixPackMT.dischargeTemp, highPress); 
                    // With only a fixed MT pack, its discharge temperature is used directly as the
                    // discharge state.
                    t2 = fixPackMT.dischargeTemp;
                    h2 = temperature;
                }

                // Without heat recovery, the gas-cooler inlet state 3 equals the discharge state
                // 2.
                t3 = t2;
                h3 = h2;

                mtRecoveryLoad = 0;
                if (programInput.HeatRecovery > 0)
                {
                    t3 = t2 - programInput.HeatRecovery;
                    h3 = programInput.MT_Refrigerant.p1_h_V(t3, highPress); 
                    // mtRecoveryLoad is reset above, so it stays zero when recovery is off.
                    mtRecoveryLoad = (h2 - h3) * mfSum;
                }

                t4 = dtHX - programInput.MT_SubCooling;
                h4 = programInput.MT_Refrigerant.p1_h_L(t4, highPress); 

                // Heat rejected from the post-recovery state h3 down to the subcooled liquid h4,
                // for the whole MT flow.
                mtGascooler = (h3 - h4) * mfSum;
            }

            //Compute the capacity and power of each pack

            ltCapacity = 0;
            ltAvailableCapacity = 0;
            ltPower = 0;
            if (fixPackLT != null)
            {
                // For a fixed pack, delivered and available capacity are the same value:
                // per-compressor capacity times chosenNumber.
                ltCapacity = fixPackLT.getCapacityByQuantity();
                ltAvailableCapacity = fixPackLT.getCapacityByQuantity();
                ltPower = fixPackLT.getPowerByQuantity();
            }
            if (varPackLT != null)
            {
                // These accumulate with +=, so when there is no fixed pack the variable pack adds
                // onto the zero values set above.
                ltCapacity += varPackLT.capacity;
                // A variable pack counts its current capacity as delivered but its maxCapacity as
                // available.
                ltAvailableCapacity += varPackLT.maxCapacity;
                ltPower += varPackLT.power;
            }

            mtCapacity = 0;
            mtAvailableCapacity = 0;
            mtPower = 0;
            if (fixPackMT != null)
            {
                mtCapacity = fixPackMT.getCapacityByQuantity();
                mtAvailableCapacity = fixPackMT.getCapacityByQuantity();
                mtPower = fixPackMT.getPowerByQuantity();
            }
            if (varPackMT != null)
            {
                mtCapacity += varPackMT.capacity;
                mtAvailableCapacity += varPackMT.maxCapacity;
                mtPower += varPackMT.power;
            }

            // The factor scales pack power down to the share of delivered capacity actually
            // required. Example: required 20 and delivered 25 give 0.8; a requirement above
            // delivery is capped to 1.
            cyclingMT = computeCyclingFactor(mtReqPackCapacity, mtCapacity);

            // Unlike the MT side this is guarded, so with no LT requirement or no LT capacity
            // cyclingLT stays 0 and ltPower becomes 0 below.
            if (programInput.LT_RequiredEvapCapacity > 0 && ltCapacity > 0)
            {
                cyclingLT = computeCyclingFactor(programInput.LT_RequiredEvapCapacity, ltCapacity); 
            }

            // Because mfSum is mfmt plus mfhx, coolingCharge and hValue split the MT flow into the
            // share serving the MT evaporators and the share condensing the LT side, and they add
            // up to 1.
            coolingCharge = mfmt / mfSum;
            hValue = mfhx / mfSum;
            mtPower *= cyclingMT;
            ltPower *= cyclingLT;
            // The LT side is charged with its own power plus the share of MT power spent on the
            // cascade heat exchanger.
            power = ltPower + mtPower * hValue;

            if (mtPower > 0 && programInput.MT_RequiredEvapCapacity > 0 && coolingCharge > 0)
            {
                // Example: mfmt 3 and mfhx 1 give coolingCharge 0.75 and hValue 0.25; with mtPower
                // 8 and ltPower 4, power is 4 + 2 = 6, mtCOP is 30 / 6 = 5 and ltCOP is 20 / 6 ≈
                // 3.33.
                mtCOP = programInput.MT_RequiredEvapCapacity / (mtPower * coolingCharge);
            }
            if (ltPower > 0)
            {
                ltCOP = programInput.LT_RequiredEvapCapacity / power;
            }

            if (ltCapacity > 0)
            {
                // Available capacity as a percentage of the requirement; for example, 24 available
                // against 20 required gives 120.
                ltPercentRequired = ltAvailableCapacity / programInput.LT_RequiredEvapCapacity * 100;
            }

            if (mtReqPackCapacity > 0)
            {
                mtPercentRequired = mtAvailableCapacity / mtReqPackCapacity * 100;
            }

            if ((power + (mtPower * coolingCharge)) > 0)
            {
                // The two flow shares sum to 1, so the denominator equals ltPower + mtPower; with
                // the numbers above, 50 / 12 ≈ 4.17.
                overallCOP = (programInput.LT_RequiredEvapCapacity + programInput.MT_RequiredEvapCapacity) / (power + (mtPower * coolingCharge));
            }
        }


        /// <summary>
        /// Computer for the cycling factor
        /// </summary>
        /// <param name="p1">Required value</param>
        /// <param name="p2">Actual value</param>
        /// <returns>the cycling factor capped to 1 maximum</returns>
        private double computeCyclingFactor(double p1, double p2)
        {
            // No lower bound is applied; a zero actual value with a positive requirement divides
            // to positive infinity, which the cap turns into 1.
            double cyclingFactor = p1 / p2;

            if (cyclingFactor > 1)
            {
                cyclingFactor = 1;
            }

            return cyclingFactor;
        }

        /// <summary>
        /// Calculates the packs for a system
        /// </summary>
        /// <param name="side">side of the system</param>
        /// <param name="conditions">operating conditions</param>
        public override void calculateSide(Side side, OpConditions conditions)
        {
            // The MT case balances against mtReqPackCapacity, which computeMassFlow derives from
            // the LT packs, so the LT side must be balanced and getMTConditions run before this is
            // called for MediumTemp.
            switch (side)
            {
                case Side.LowTemp:
                    if (!isSideIgnored(side))
                    {
                        balanceLTPackItems(getLTVariablePack(), getLTFixedPack(), conditions, programInput.LT_RequiredEvapCapacity);
                    }
                    break;

                case Side.MediumTemp:
                    if (!isSideIgnored(side))
                    {
                        balanceMTPackItems(getMTVariablePack(), getMTFixedPack(), conditions, mtReqPackCapacity);
                    }
                    break;
            }
        }

        /// <summary>
        /// Search the packs to balance based on the requirements of the LT side
        /// </summary>
        /// <param name="variablePack">variable compressors pack</param>
        /// <param name="fixedPack">fixed compressors pack</param>
        /// <param name="cond">operating conditions</param>
        /// <param name="requirement">requirements</param>
        public void balanceLTPackItems(PackItem variablePack, PackItem fixedPack, OpConditions cond, double requirement)
        {
            double req;

            if (variablePack != null && fixedPack != null)
            {

                // The variable pack is first adjusted to the full requirement, and its returned
                // remainder is what the fixed pack must cover; the variable pack is then
                // re-adjusted to whatever the fixed compressors leave. Example: requirement 20,
                // variable max 8, fixed 5 per compressor: remainder 12, ceil(12 × 0.97 / 5) = 3
                // compressors giving 15, and the variable pack is re-set to 5.
                req = requirement;
                req = AdjustToRequirement(variablePack, cond, req, ComputationBasis.Capacity);

                AdjustPackItemToRequirement(fixedPack, cond, req, ComputationBasis.Capacity);

                req = requirement - fixedPack.chosenNumber * fixedPack.capacity;
                AdjustPackItemToRequirement(variablePack, cond, req, ComputationBasis.Capacity);

            }
            else if (variablePack != null)
            {
                // A lone pack is sized against the whole requirement.
                AdjustPackItemToRequirement(variablePack, cond, requirement, ComputationBasis.Capacity);
            }
            else if (fixedPack != null)
            {
                AdjustPackItemToRequirement(fixedPack, cond, requirement, ComputationBasis.Capacity);
            }
        }

        /// <summary>
        /// Searches the packs to balance using the requirements from the MT system and its online packs
        /// </summary>
        /// <param name="variablePack">variable compressors pack</param>
        /// <param name="fixedPack">fixed compressors pack</param>
        /// <param name="cond">operating conditions</param>
        /// <param name="requirement">requirements</param>
        public void balanceMTPackItems(PackItem variablePack, PackItem fixedPack, OpConditions cond, double requirement)
        {
            double req;

            if (variablePack != null && fixedPack != null)
            {
                // The fixed pack covers what a fully loaded variable pack cannot, and the variable
                // pack takes the remainder. Example: requirement 50, variable max 12, fixed 10 per
                // compressor: req 38, ceil(38 × 0.97 / 10) = 4 compressors giving 40, which leaves
                // 10 for the variable pack.
                req = requirement - variablePack.maxCapacity;

                AdjustPackItemToRequirement(fixedPack, cond, req, ComputationBasis.Capacity);

                //Set's variable Digital Compressor up to 10% minimum
                req = requirement - fixedPack.chosenNumber * fixedPack.capacity;
                // If the fixed compressors already meet or exceed the requirement, req is zero or
                // negative and AdjustToRequirement switches the variable pack off; a req at or
                // above maxCapacity runs it at full load.
                if (variablePack.maxCapacity > 0 && req > 0 && req < variablePack.maxCapacity)
                {
                    // The remainder is passed in through cond.RequiredCapacity, so the shared conditions
                    // object keeps this value after the call.
                    cond.RequiredCapacity = req;

                    if (variablePack.comp.capacityControl() == CapControlMethod.method101)
                    {
                        // For a digital MT variable pack, a small remainder is raised to 10% of
                        // the pack's own max capacity.
                        if (variablePack.maxCapacity * 0.1 > req)
                        {
                            // Example: a max of 12 with a remainder of 0.5 raises req to 1.2.
                            req = variablePack.maxCapacity*0.1;
                        }
                    }
                }

                // The MediumTemp branch is passed explicitly here; the single-pack cases below go
                // through AdjustPackItemToRequirement and so use the default LowTemp branch.
                AdjustToRequirement(variablePack, cond, req, ComputationBasis.Capacity, Side.MediumTemp);

            }
            else if (variablePack != null)
            {
                AdjustPackItemToRequirement(variablePack, cond, requirement, ComputationBasis.Capacity);
            }
            else if (fixedPack != null)
            {
                AdjustPackItemToRequirement(fixedPack, cond, requirement, ComputationBasis.Capacity);
            }
        }

        /// <summary>
        /// Is the side ignored
        /// </summary>
        /// <param name="side">side of the system</param>
        /// <param name="value">true or false</param>
        public override void ignoreSide(Side side, bool value)
        {
            // Other Side values are accepted and have no effect.
            switch (side)
            {
                case Side.LowTemp:
                    ignoreLTside = value;
                    break;

                case Side.MediumTemp:
                    ignoreMTside = value;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the ignore side 
        /// </summary>
        /// <param name="side">side of the system</param>
        /// <returns>true or false</returns>
        public override bool isSideIgnored(Side side)
        {
            // Any side other than LowTemp and MediumTemp reports false.
            bool result = false;

            switch (side)
            {
                case Side.LowTemp:
                    result = ignoreLTside;
                    break;

                case Side.MediumTemp:
                    result = ignoreMTside;
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        ///Assign the compressor packs 
        /// </summary>
        /// <param name="side">side of the system</param>
        /// <param name="pack"> compressor pack of the side</param>
        public override void AssignSidePack(Side side, List<PackItem> pack)
        {
            // Stores the caller's list reference, so later changes to that list are seen by the
            // pack getters; other side values are ignored.
            switch (side)
            {
                case Side.LowTemp:
                    listLTSide = pack;
                    break;

                case Side.MediumTemp:
                    listMTSide = pack;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the value based on the output parameter 
        /// </summary>
        /// <param name="param">output parameter</param>
        /// <returns>value for the parameter</returns>
        public double Value(OutputParameters param)
        {
            // Defaults to the LT side, so side-specific outputs return LT values and MT-only
            // outputs return 0.
            return Value(param, Side.LowTemp);
        }

        /// <summary>
        ///Gets the value based on the output parameter 
        /// </summary>
        /// <param name="param">output parameter</param>
        /// <param name="side">side of the system</param>
        /// <returns>value for the parameter</returns>
        public override double Value(OutputParameters param, Side side)
        {
            // Only returns stored fields and computes nothing; outputs that don't apply to the
            // requested side, and parameters not listed, give 0.
            double val = 0;

            switch (param)
            {
                case OutputParameters.DeliveredEvaporatorCapacity:
                    if (side == Side.LowTemp)
                    {
                        val = ltCapacity;
                    }
                    else if (side == Side.MediumTemp)
                    {
                        val = mtCapacity;
                    }
                    break;

                case OutputParameters.PowerInput:
                    if (side == Side.LowTemp)
                    {
                        val = ltPower;
                    }
                    else if (side == Side.MediumTemp)
                    {
                        val = mtPower;
                    }
                    break;

                case OutputParameters.MassFlow:
                    if (side == Side.LowTemp)
                    {
                        val = mflt;
                    }
                    else if (side == Side.MediumTemp)
                    {
                        val = mfmt;
                    }
                    break;

                case OutputParameters.SubcoolerLoad:
                    val = scLoad;
                    break;

                case OutputParameters.DesuperheatingLoad:
                    val = desuperLoad;
                    break;

                case OutputParameters.SystemCOP:
                    if (side == Side.LowTemp)
                    {
                        val = ltCOP;
                    }
                    else if (side == Side.MediumTemp)
                    {
                        val = mtCOP;
                    }
                    break;

                case OutputParameters.AvailableEvaporatorCapacity:
                    if (side == Side.LowTemp)
                    {
                        val = ltAvailableCapacity;
                    }

                    break;

                case OutputParameters.AvailablePackCapacity:
                    if (side == Side.MediumTemp)
                    {
                        val = mtAvailableCapacity;
                    }
                    break;

                case OutputParameters.DeliveredPackCapacity:
                    if (side == Side.MediumTemp)
                    {
                        val = mtCapacity;
                    }
                    break;

                case OutputParameters.Relative2Required:

                    if (side == Side.LowTemp)
                    {
                        val = ltPercentRequired;
                    }
                    else if (side == Side.MediumTemp)
                    {
                        val = mtPercentRequired;
                    }
                    break;

                case OutputParameters.RequiredPackCapacity:
                    if (side == Side.MediumTemp)
                    {
                        val = mtReqPackCapacity;
                    }
                    break;

                case OutputParameters.OverallCOPwoPC:
                    val = overallCOP;
                    break;

                case OutputParameters.HeatRecoveryLoad:
                    val = mtRecoveryLoad;
                    break;

                case OutputParameters.GasCoolerOrCondensorCapacity:
                    val = mtGascooler;
                    break;

                case OutputParameters.MFSUM:
                    val = mfSum;
                    break;
                case OutputParameters.MFHX:
                    val = mfhx;
                    break;
                case OutputParameters.CondensingTemperature:
                    // t17d is the MT condensing temperature, copied from the inputs in
                    // computeMassFlow.
                    val = t17d;
                    break;
                default:
                    break;
            }

            return val;
        }

        /// <summary>
        /// Adjust the packs to requirments for LT side
        /// </summary>
        /// <param name="pack"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="basis"></param>
        public override void AdjustPackItemToRequirement(PackItem pack, OpConditions condition, double value, ComputationBasis basis)
        {
            // Uses the default LowTemp side of AdjustToRequirement and discards its returned
            // remainder.
            AdjustToRequirement(pack, condition, value, basis);
        }

        /// <summary>
        /// Adjust the packs to Requirements of the system
        /// </summary>
        /// <param name="pack"></param>
        /// <param name="cond"></param>
        /// <param name="requirements"></param>
        /// <param name="basis"></param>
        /// <param name="side"></param>
        /// <returns>the remaining requirements of the system to be filled</returns>
        private double AdjustToRequirement(PackItem pack, OpConditions cond, double requirements, ComputationBasis basis, Side side = Side.LowTemp)
        {
            // Returns the requirement minus what the pack now delivers, so a negative result means
            // over-supply; any basis other than Capacity leaves the pack untouched and returns the
            // input.
            if (basis == ComputationBasis.Capacity)
            {
                if (pack.packType == PackType.Fixed)
                {
                    //Round the compressor numberum Upwards usig Ceiling since you cannot have a partial compressor
                    //Multipply the requirements by 97% capacity to take offset onto account
                    if (requirements <= 0)
                    {
                        pack.chosenNumber = 0;
                    }
                    else
                    {
                        // Example with 5 per compressor: 10.3 × 0.97 / 5 = 1.998 rounds to 2,
                        // while 10.4 gives 2.018 and rounds to 3, so a shortfall of about 3% is
                        // accepted before another compressor is added.
                        pack.chosenNumber = (int)Math.Ceiling(requirements * 0.97 / pack.capacity);
                    }

                    // The whole fixed output is subtracted, which can overshoot and give a
                    // negative remainder.
                    requirements -= pack.capacity * pack.chosenNumber;
                }
                else if (pack.packType == PackType.Variable)
                {
                    if (requirements > 0 && pack.maxCapacity > 0)
                    {
                        if (side == Side.LowTemp)
                        {
                            if (requirements <= pack.maxCapacity)
                            {
                                if (pack.comp.isVariableSpeed())
                                {
                                    // RequiredCapacity is written into the shared conditions
                                    // object, the compressor model is solved for it, and its
                                    // results are copied back onto the pack.
                                    cond.RequiredCapacity = requirements;
                                    pack.comp.adjustToRequirement(cond, ProductClass.Compressor);

                                    pack.capacity = pack.comp.getValue(Params.Capacity);
                                    pack.speedload = pack.comp.RequiredHzSpeed;
                                    pack.dischargeTemp = pack.comp.getValue(Params.DischargeTemp);
                                    pack.heatRejection = pack.comp.getValue(Params.HeatRejection);
                                    // Mass flow from the compressor model is divided by 1000 here
                                    // and in the MT branch, so the pack stores it in that scaled
                                    // form.
                                    pack.massFlow = pack.comp.getValue(Params.MassFlow) / 1000;
                                    pack.power = pack.comp.getValue(Params.Power);
                                }
                                else
                                {
                                    //if the requirements is less than the minimum capacity
                                    //of the pack set it to the minimum of the pack
                                    double newCapacity = pack.maxCapacity * 0.1;

                                    if (newCapacity < requirements)
                                    {
                                        newCapacity = requirements;
                                    }

                                    // Other compressors scale linearly from their maximums.
                                    // Example: max 10 with a requirement of 0.5 is raised to 1, a
                                    // factor of 0.1; a requirement of 6 gives factor 0.6, power
                                    // 0.6 × maxPower and speedload 60. Discharge temperature and
                                    // heat rejection are not updated here.
                                    double cyclingFactor = newCapacity / pack.maxCapacity;
                                    pack.capacity = newCapacity;
                                    pack.massFlow = pack.maxMassflow * cyclingFactor;
                                    pack.power = pack.maxPower * cyclingFactor;
                                    pack.speedload = 100 * cyclingFactor;
                                }
                            }
                            else
                            {
                                // Over the max, the LT path sets capacity, power, mass flow,
                                // discharge temperature and heat rejection to their maximums.
                                pack.capacity = pack.maxCapacity;
                                pack.power = pack.maxPower;
                                pack.massFlow = pack.maxMassflow;
                                pack.dischargeTemp = pack.maxDischTemp;
                                pack.heatRejection = pack.maxHeatRejection;
                                pack.speedload = pack.comp.isVariableSpeed() ? pack.maxSpeed : 100.0;
                            }
                        }
                        else if (side == Side.MediumTemp)
                        {
                            // Strictly below the maximum, so a requirement equal to maxCapacity
                            // takes the full-load branch. Method101 compressors scale linearly
                            // with no 10% floor here; that floor only comes from
                            // balanceMTPackItems.
                            if (requirements < pack.maxCapacity)
                            {
                                if (pack.comp.capacityControl() == CapControlMethod.method101)
                                {
                                    double cyclingFactor = requirements / pack.maxCapacity;
                                    pack.capacity = requirements;
                                    pack.massFlow = pack.maxMassflow * cyclingFactor;
                                    pack.power = pack.maxPower * cyclingFactor;
                                    pack.speedload = 100 * cyclingFactor;
                                }
                                else
                                {
                                    cond.RequiredCapacity = requirements;
                                    pack.comp.adjustToRequirement(cond, ProductClass.Compressor);

                                    if (pack.comp.isVariableSpeed())
                                    {
                                        pack.speedload = pack.comp.RequiredHzSpeed;
                                    }
                                    else if (pack.comp.isDigital())
                                    {
                                        // The loading is read before calculate runs again with the
                                        // adjusted conditions; capacity and the other values below
                                        // are read after that call.
                                        pack.speedload = pack.comp.requiredLoading;
                                        pack.comp.calculate(cond, ProductClass.Compressor, false);
                                    }

                                    pack.capacity = pack.comp.getValue(Params.Capacity);
                                    pack.dischargeTemp = pack.comp.getValue(Params.DischargeTemp);
                                    pack.massFlow = pack.comp.getValue(Params.MassFlow) / 1000;
                                    pack.power = pack.comp.getValue(Params.Power);
                                }
                            }
                            else
                            {
                                // At full load the MT branch sets speedload to maxSpeed whatever
                                // the compressor kind, whereas the LT branch uses 100 for
                                // compressors that are not variable-speed.
                                pack.capacity = pack.maxCapacity;
                                pack.speedload = pack.maxSpeed;
                                pack.dischargeTemp = pack.maxDischTemp;
                                pack.massFlow = pack.maxMassflow;
                                pack.power = pack.maxPower;
                                pack.heatRejection = pack.maxHeatRejection;
                            }
                        }
                    }
                    else
                    {
                        //if the system is not started both capacity, massflow, power, and speed load
                        //should be zero to avoid incorrect calculation and display
                        pack.capacity = 0;
                        pack.speedload = 0;
                        pack.massFlow = 0;
                        pack.power = 0;
                    }

                    // The delivered capacity is subtracted, which is zero when the pack was
                    // switched off.
                    requirements -= pack.capacity;
                }
            }

            return requirements;
        }


        /// <summary>
        /// Computes for all temperatures and pressures needed.
        /// based on the program input
        /// </summary>
        private void computeTemperatures()
        {
            // t9 works out to LT_CondensingTemperature, and t7 is that minus LT_HXTempDifference:
            // for example, −5 and 5 give t9 = −5 and t7 = −10.
            t7 = programInput.LT_CondensingTemperature - programInput.LT_HXTempDifference;
            t9 = t7 + programInput.LT_HXTempDifference;
            t10 = t9 - programInput.LT_HXSubCooling;
            t11 = programInput.LT_EvaporatingTemperature;
            t12 = t11 + programInput.LT_UsefulSuperHeat;
            t13 = t12 + programInput.LT_SuctionSuperHeat;

            // Saturation pressures at the LT evaporating and condensing temperatures, stored in
            // fields for reuse in computeMassFlow.
            lowPress = refrigerant.p1_p_D(t11);
            highPress = refrigerant.p1_p_D(t9);

            //Compute enthalpies
            h9 = refrigerant.p1_h_L(t9, highPress);
            h10 = refrigerant.p1_h_L(t10, highPress);
            h12 = refrigerant.p1_h_V(t12, lowPress);
            h13 = refrigerant.p1_h_V(t13, lowPress);
            // The suction gas gains the enthalpy the liquid loses in subcooling, so h14 is h13
            // plus h9 − h10, and t14 is the resulting suction return temperature.
            h14 = h13 + (h9 - h10);

            //Compute temperature t14
            t14 = refrigerant.p1_t_vH(lowPress, h14);
        }


        /// <summary>
        /// Computes the massflow for both LT and MT Side
        /// </summary>
        private void computeMassFlow()
        {
            PackItem varPack = getLTVariablePack();
            PackItem fixPack = getLTFixedPack();

            double p2 = 0;
            double p3 = 0;

            // Recomputes the LT state points first, then uses the LT packs' current discharge
            // temperature and mass flow, so the LT side should be balanced before this runs.
            computeTemperatures();
            t17d = programInput.MT_CondensingTemperature;

            if (programInput.MT_Refrigerant != null)
            {

                // p2 is the MT evaporating pressure at t7, and p3 is the MT condensing pressure at
                // t17d.
                p2 = programInput.MT_Refrigerant.p1_p_D(t7);
                p3 = programInput.MT_Refrigerant.p1_p_D(t17d);

                t4 = programInput.MT_Refrigerant.p1_t_B(p3) - programInput.MT_SubCooling;
                h4 = programInput.MT_Refrigerant.p1_h_L(t4, p3); 

                t5 = t7 + programInput.MT_UsefulSuperHeat;
                h5 = programInput.MT_Refrigerant.p1_h_V(t5, p2);
                t6 = t5 + programInput.MT_SuctionSuperHeat;
                h6 = programInput.MT_Refrigerant.p1_h_V(t6, p2);

            }

            t8 = t5;

            // The LT mass flow is the required capacity divided by the evaporator enthalpy rise; a
            // zero LT requirement gives zero flow, and the h15 blend below is then skipped.
            mflt = programInput.LT_RequiredEvapCapacity / (h12 - h10);

            double hFixedDischarge = fixPack != null ? refrigerant.p1_h_V(fixPack.dischargeTemp, highPress) : 0;
            if (varPack != null && fixPack != null && mflt > 0)
            {

                double hVariableDischarge = refrigerant.p1_h_V(varPack.dischargeTemp, highPress);
                // Mass-weighted mix of the variable and fixed discharge enthalpies, divided by
                // mflt rather than by the packs' own total flow. Example: variable 0.2 at 450 and
                // two fixed compressors at 0.15 each at 440, with mflt 0.5, give (90 + 132) / 0.5
                // = 444.
                h15 = (varPack.massFlow * hVariableDischarge + fixPack.chosenNumber * fixPack.massFlow * hFixedDischarge) / mflt;
                t15 = refrigerant.p1_t_vH(highPress, h15);
            }
            else if (fixPack != null)
            {
                // With only a fixed pack, or with mflt at 0, the fixed pack's discharge state is
                // used directly.
                t15 = fixPack.dischargeTemp;
                h15 = hFixedDischarge;
            }

            // The desuperheater lowers the LT discharge gas by DeSuperHeating; the rest, down to
            // h9, goes into the cascade heat exchanger.
            t16 = t15 - programInput.DeSuperHeating;
            h16 = refrigerant.p1_h_V(t16, highPress);

            // desuperLoad, hxLoad and scLoad split the LT heat rejection from h15 down to h10 into
            // desuperheater, heat-exchanger and subcooler parts, summing to (h15 − h10) × mflt.
            desuperLoad = (h15 - h16) * mflt;
            hxLoad = (h16 - h9) * mflt;
            scLoad = (h9 - h10) * mflt;
            // Both MT flows use the enthalpy rise h5 − h4, with h5 taken at the useful superheat
            // only. Example: hxLoad 30 with h5 − h4 = 150 needs an mfhx of 0.2.
            mfhx = hxLoad / (h5 - h4);

            medLoad = programInput.MT_RequiredEvapCapacity;
            mfmt = medLoad / (h5 - h4);

            mfSum = mfmt + mfhx;

            // MT suction state after the heat-exchanger stream at h5 mixes with the evaporator
            // stream at h6. Example: mfhx 1, mfmt 3, h5 400 and h6 410 give h1 = 1630 / 4 = 407.5.
            h1 = (mfhx * h5 + mfmt * h6) / mfSum;
            if (programInput.MT_Refrigerant != null)
            {
                t1 = programInput.MT_Refrigerant.p1_t_vH(p2, h1);
            }

            // Example: mfSum 4 with h1 − h4 = 200 gives a required MT pack capacity of 800.
            mtReqPackCapacity = mfSum * (h1 - h4);
        }

        /// <summary>
        /// Load the default values of LT and MT conditions
        /// </summary>
        private void loadDefaultConditions()
        {
            // Starting values for both condition objects; getLTConditions and getMTConditions
            // overwrite most of them before use.
            ltConditions = new OpConditions();
            ltConditions.useEvapTemp = true;
            ltConditions.useCondTemp = true;
            ltConditions.Subcooling = 0;
            ltConditions.EvaporatingTemperature = -35;
            ltConditions.CondensingTemperature = 45;
            ltConditions.Superheat = 5;
            ltConditions.useSGR = true;
            ltConditions.useAll = true;
            ltConditions.useLiq = false;
            ltConditions.advanced = false;
            ltConditions.ambient = 32;
            ltConditions.matchRequirement = true;
            ltConditions.percentLoaded = 100;
            ltConditions.SpeedHz = 50;
            ltConditions.RequiredCapacity = 10;

            // mtConditions starts from the LT defaults through the OpConditions constructor that
            // takes another instance.
            mtConditions = new OpConditions(ltConditions);
        }

        /// <summary>
        /// Get all the LT conditions
        /// </summary>
        /// <returns></returns>
        public OpConditions getLTConditions()
        {
            // Recomputes the LT state points and writes them into ltConditions, switching to
            // advanced mode with explicit suction return and liquid temperatures before
            // calculateCycle runs with the LT refrigerant.
            computeTemperatures();
            ltConditions.SuctionGasReturnTemperature = t14;
            ltConditions.EvaporatingTemperature = t11;
            ltConditions.CondensingTemperature = t9;
            ltConditions.useLiq = false;
            ltConditions.LiquidTemperature = t10;
            ltConditions.Subcooling = programInput.LT_HXSubCooling;
            ltConditions.UsefulSuperheat = programInput.LT_UsefulSuperHeat;
            ltConditions.useAll = false;
            ltConditions.advanced = true;
            ltConditions.percentLoaded = 100;
            ltConditions.SpeedHz = 50;
            ltConditions.calculateCycle(refrigerant);

            return ltConditions;
        }

        /// <summary>
        /// Get all the MT conditions
        /// </summary>
        /// <returns></returns>
        public OpConditions getMTConditions()
        {
            // Runs the full mass-flow calculation, which also sets mtReqPackCapacity for
            // calculateSide; with no MT refrigerant, mtConditions is returned unchanged.
            computeMassFlow();

            if (programInput.MT_Refrigerant != null)
            {
                mtConditions.CondensingTemperature = t17d;
                mtConditions.EvaporatingTemperature = t7;
                mtConditions.useLiq = false;
                mtConditions.Subcooling = programInput.MT_SubCooling;
                mtConditions.useSGR = true;
                // The MT suction return temperature is the mixed state t1.
                mtConditions.SuctionGasReturnTemperature = t1;
                mtConditions.useAll = true;

                mtConditions.calculateCycle(programInput.MT_Refrigerant);
            }

            return mtConditions;
        }

        /// <summary>
        /// Get the conditions for a specific side
        /// </summary>
        /// <param name="side">Side of the system</param>
        /// <returns>the conditions of the side</returns>
        public OpConditions getOpCondition(Side side)
        {
            // Returns the stored objects without recomputing, so they reflect the last
            // getLTConditions or getMTConditions call and any RequiredCapacity written during
            // balancing; other sides give null.
            if (side == Side.LowTemp)
            {
                return ltConditions;
            }
            else if (side == Side.MediumTemp)
            {
                return mtConditions;
            }

            return null;
        }
    }
}
