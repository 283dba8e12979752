using System;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Inputs come in pairs, with flags choosing which member is entered and which is derived by
    /// calculateCycle: useEvapTemp, useCondTemp, useLiq, useSGR and useIntermTemp.
    /// </summary>
    public class OpConditions
    {
        public static bool OutputDebug = false;

        protected const double epsilon = 0.0001;

        public OpConditions()
        {
            useAll = true;
            useIntermTemp = true;
            ratio = 1;
            HXsh = 5.0;
        }

        /// <summary>
        /// Copies field by field, so a new property must be added here to survive a copy.
        /// </summary>
        public OpConditions(OpConditions opConditions)
        {
            Subcooling = opConditions.Subcooling;
            SuctionGasReturnTemperature = opConditions.SuctionGasReturnTemperature;
            Superheat = opConditions.Superheat;
            UsefulSuperheat = opConditions.UsefulSuperheat;
            EvaporatingTemperature = opConditions.EvaporatingTemperature;

            CondensingTemperature = opConditions.CondensingTemperature;
            RequiredCapacity = opConditions.RequiredCapacity;
            RequiredPressureDiff = opConditions.RequiredPressureDiff;
            CapRequirementType = opConditions.CapRequirementType;

            LiquidTemperature = opConditions.LiquidTemperature;
            CoolGasTemperature = opConditions.CoolGasTemperature;
            ambient = opConditions.ambient;
            satDis = opConditions.satDis;
            satSuc = opConditions.satSuc;
            satSub = opConditions.satSub;
            slpd = opConditions.slpd;
            dlpd = opConditions.dlpd;
            heatgain = opConditions.heatgain;
            obbemexPD = opConditions.obbemexPD;
            obbemexDiff = opConditions.obbemexDiff;
            ratio = opConditions.ratio;
            nightPercent = opConditions.nightPercent;
            CondensingPressure = opConditions.CondensingPressure;
            EvaporatingPressure = opConditions.EvaporatingPressure;

            /* Our outputs */
            pressDis = opConditions.pressDis;
            pressSuc = opConditions.pressSuc;
            demand = opConditions.demand;
            minamb = opConditions.minamb;

            SpeedHz = opConditions.SpeedHz;
            percentLoaded = opConditions.percentLoaded;

            // Intermediate temperature output
            deltaTHX = opConditions.deltaTHX;
            deltaTSC = opConditions.deltaTSC;
            TLO = opConditions.TLO;
            IntermAbsPressure = opConditions.IntermAbsPressure;
            HXsh = opConditions.HXsh;

            /* Select Rack */
            totnetcap = opConditions.totnetcap;
            baseload = opConditions.baseload;
            waterFlowTemp = opConditions.waterFlowTemp;
            airOnTemp = opConditions.airOnTemp;
            capsteps = opConditions.capsteps;
            numNetunits = opConditions.numNetunits;
            netkind = opConditions.netkind;
            number = opConditions.number;
            evikind = opConditions.evikind;
            useEvapTemp = opConditions.useEvapTemp;
            useCondTemp = opConditions.useCondTemp;
            useIntermTemp = opConditions.useIntermTemp;
            useSGR = opConditions.useSGR;
            advanced = opConditions.advanced;
            useLiq = opConditions.useLiq;
            useAll = opConditions.useAll;
            useBase = opConditions.useBase;
            matchRequirement = opConditions.matchRequirement;
            conditError = opConditions.conditError;
            RequiredCapacity = opConditions.RequiredCapacity;
            RequiredPressureDiff = opConditions.RequiredPressureDiff;

            //ARTCO2 calculation
            RefrigerantProtocol = opConditions.RefrigerantProtocol;
            SystemCoolingCapacity = opConditions.SystemCoolingCapacity;
            IsCO2UnitOpConds = opConditions.IsCO2UnitOpConds;
            useEVI = opConditions.useEVI;
            useCO2UnitPressure = opConditions.useCO2UnitPressure;
            OptimizedPressureMode = opConditions.OptimizedPressureMode;
            EviSetup = opConditions.EviSetup;
            OptimizedP2 = opConditions.OptimizedP2;
            IsTranscritMode = opConditions.IsTranscritMode;
            IsFixSpeedRunning = opConditions.IsFixSpeedRunning;
            FlashTankAbsPressure = opConditions.FlashTankAbsPressure;
            useBoosterCycle = opConditions.useBoosterCycle;
            useEconomizer = opConditions.useEconomizer;

            //ARTCO2
            liquidLineDiameter = opConditions.liquidLineDiameter;
            liquidLineLength = opConditions.liquidLineLength;
            suctionLineDiameter = opConditions.suctionLineDiameter;
            suctionLineLength = opConditions.suctionLineLength;
            evaporatorInnerVol = opConditions.evaporatorInnerVol;
            evaporatorFillingLevel = opConditions.evaporatorFillingLevel;

            EvapCapacityMT = opConditions.EvapCapacityMT;
            EvapCapacityLT = opConditions.EvapCapacityLT;
            FlashTankTemp = opConditions.FlashTankTemp;
            EvapTempMT = opConditions.EvapTempMT;
            EvapTempLT = opConditions.EvapTempLT;
        }

        /// <summary>
        /// System subcooling (K)
        /// </summary>
        public double Subcooling { get; set; }

        /// <summary>
        /// Compressor suction temperature (K).  Indluded for those times we don't want to assume superheat SGH = suction superheat
        /// </summary>
        public double SuctionGasReturnTemperature { get; set; }

        /// <summary>
        /// Superheat between Evaporating Temperature and Suction Gas Returned Temperature (K)
        /// </summary>
        public double Superheat { get; set; }

        /// <summary>
        /// Superheat available for expansion device to utilize (K)
        /// </summary>
        public double UsefulSuperheat { get; set; }

        /// <summary>
        /// USed to compute Useful Superheat (K)
        /// </summary>
        public double EvaporatingTemperature { get; set; }

        /// <summary>
        /// Condensing Temperature in Kelvin
        /// </summary>
        public double CondensingTemperature { get; set; }

        /// <summary>
        /// Capacity (BTU/hr)
        /// </summary>
        public double RequiredCapacity { get; set; }

        /// <summary>
        /// Required pressure diff (absolute)
        /// </summary>
        public double RequiredPressureDiff { get; set; }

        /// <summary>
        /// How the capacity requirement was entered.
        /// </summary>
        public CapacityRequirementType CapRequirementType { get; set; }

        /// <summary>
        /// Liquid temperature (K)
        /// </summary>
        public double LiquidTemperature { get; set; }

        /// <summary>
        /// CO2 Gas Leaving Condenser Temperature (K)
        /// </summary>
        public double CoolGasTemperature { get; set; }

        public double ambient { get; set; }

        public double satDis { get; set; }

        public double satSuc { get; set; }

        //Saturation subcooling temperature
        public double satSub { get; set; }

        public double slpd { get; set; }

        public double dlpd { get; set; }

        public double heatgain { get; set; }

        public double obbemexPD { get; set; }

        public double obbemexDiff { get; set; } // velocity dP in system piping

        /// <summary>
        /// Stays 1 unless calculateAdvanced computes it, and it is never set below 1 there.
        /// </summary>
        public double ratio { get; set; }

        public double nightPercent { get; set; }

        /// <summary>
        /// Condensing pressure (kPa)
        /// </summary>
        public double CondensingPressure { get; set; }

        /// <summary>
        /// Evaporating pressure (kPa)
        /// </summary>
        public double EvaporatingPressure { get; set; }

        public double pressSuc { get; set; }

        public double pressDis { get; set; }

        public double demand { get; set; }

        public double minamb { get; set; }

        // added to support possible VSD/VSD+ Unloader application.
        public double SpeedHz { get; set; }

        // added to support possible VSD/VSD+ Unloader application.
        public int percentLoaded { get; set; }

        /// <summary>
        /// Sub cooling delta T (K)
        /// </summary>
        public double deltaTSC { get; set; }

        /// <summary>
        /// Hx delta T (K)
        /// </summary>
        public double deltaTHX { get; set; }

        /// <summary>
        /// Temperature Leaving Orifice (K)
        /// </summary>
        public double TLO { get; set; }

        /// <summary>
        /// Gas pressure leaving orifice
        /// </summary>
        public double IntermAbsPressure { get; set; }

        /// <summary>
        /// Hx superheat (K)
        /// </summary>
        public double HXsh { get; set; }

        /// <summary>
        /// Total Net Capacity (BTU/hr)
        /// </summary>
        public double totnetcap { get; set; }

        /// <summary>
        /// Base load (BTU/hr)
        /// </summary>
        public double baseload { get; set; }

        /// <summary>
        /// Temperature of leaving watter (conds) (K)
        /// </summary>
        public double waterFlowTemp { get; set; }

        /// <summary>
        /// Temperature of leaving air (conds) (K)
        /// </summary>
        public double airOnTemp { get; set; }

        /// <summary>
        /// Capacity steps
        /// </summary>
        public int capsteps { get; set; }

        /// <summary>
        /// Number of network units
        /// </summary>
        public int numNetunits { get; set; }

        /// <summary>
        /// Type:  Water or Air (enum)
        /// </summary>
        public int netkind { get; set; }

        /// <summary>
        /// Number of something
        /// </summary>
        public int number { get; set; }

        /// <summary>
        /// Internal: {Evap, Cond} * {surge, shut}
        ///      0: evaporator: surge
        ///      1: evaporator: shutoff
        ///      2: condenser:  surge
        ///      3: condenser:  shutoff
        /// </summary>
        public int evikind { get; set; }

        public bool useCondTemp { get; set; }

        public bool useEvapTemp { get; set; }

        /// <summary>
        /// Use intermediate pressure OR temperature
        /// </summary>
        public bool useIntermTemp { get; set; }

        public bool useSGR { get; set; }

        public bool advanced { get; set; }

        public bool useLiq { get; set; }

        /// <summary>
        /// When true, calculateAdvanced skips the ratio and the useful superheat check against
        /// Superheat.
        /// </summary>
        public bool useAll { get; set; }

        public bool useBase { get; set; }

        // CO2 related features
        public bool useBoosterCycle { get; set; }

        public bool useEconomizer { get; set; }

        /// <summary>
        /// Highlights that for this calculation we want to match requriement (e.g. integrated mode)
        /// </summary>
        public bool matchRequirement { get; set; }

        public bool conditError { get; set; }

        public GlideRefrigerantProtocol RefrigerantProtocol { get; set; }

        public double EvapCapacityMT { get; set; }

        public double EvapCapacityLT { get; set; }

        public double FlashTankTemp { get; set; }

        public double EvapTempMT { get; set; }

        public double EvapTempLT { get; set; }

        public double SystemCoolingCapacity { get; set; }

        /// <summary>
        /// Actual flash tank varies at different speed. 
        /// It's decided in runtime process. and stored here for RT tab display or other use.
        /// </summary>
        public double FlashTankAbsPressure { get; set; }

        public bool OptimizedPressureMode { get; set; }

        public MusselEviSetupOptions EviSetup { get; set; }

        /// <summary>
        /// the output of gas cooler pressure calcuated by algorithm in optimized mode
        /// </summary>
        public double OptimizedP2 { get; set; }

        /// <summary>
        /// When null, calcPressures decides transcritical from the state. When set, it overrides
        /// that decision, but only at those two points in calcPressures.
        /// </summary>
        public bool? IsTranscritMode { get; set; }

        public bool IsFixSpeedRunning { get; set; }

        public bool useCO2UnitPressure { get; set; }

        public double liquidLineDiameter { get; set; } = 0;

        public double liquidLineLength { get; set; } = 0;

        public double suctionLineDiameter { get; set; } = 0;

        public double suctionLineLength { get; set; } = 0;

        public double evaporatorInnerVol { get; set; } = 0;

        public double evaporatorFillingLevel { get; set; } = 0;

        /// <summary>
        /// Rev cond and evap * mdot * delta.
        /// </summary>
        protected ErrorCode calculateAdvanced(Refrigerant refrig)
        {
            double vin, vout, tin;
            bool add;

            bool findmedium = (RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrig.glide != 'N');

            // Cleared here so the check after the enthalpy calls reflects only this calculation.
            refrig.cumerror = false;

            ErrorCode retval = ErrorCode.NoError;
            add = true;

            if (advanced)
            {
                // Applies the line pressure drops to the saturated temperatures. calculateCycle
                // always runs calcPressures first, and that resets satSuc and satDis, so the drops
                // are not stacked.
                satSuc -= slpd;
                satDis += dlpd;
                if (useSGR)
                {
                    Superheat = SuctionGasReturnTemperature - satSuc;
                }
                else
                {
                    SuctionGasReturnTemperature = satSuc + Superheat;
                }

                // Without a pressure drop, the pressures from calcPressures stand. In the
                // transcritical midpoint case nothing is recomputed either.
                if (slpd > 0 || dlpd > 0)
                {
                    if (findmedium)
                    {
                        if (!isTranscrit(refrig))
                        {
                            //calculate pressures for new medium level suction and discharge
                            double newsuc, newdis;
                            // Order matters here. The discharge pressure gives the p1_t_B
                            // temperature, that gives satSub, and satSub feeds the second
                            // conversion that sets both pressures.
                            refrig.getPressFromMid(satDis, out newdis);
                            pressDis = newdis;
                            double tsat = refrig.p1_t_B(pressDis);
                            satSub = tsat - LiquidTemperature;
                            refrig.getPressFromMid(satSuc, satDis, satSub,
                                out newsuc, out newdis);
                            pressDis = newdis;
                            pressSuc = newsuc;
                        }
                    }
                    else
                    {
                        pressSuc = refrig.p1_p_D(satSuc);
                        if (!isTranscrit(refrig))
                        {
                            pressDis = refrig.p1_p_D(satDis);
                            double tsat = refrig.p1_t_B(pressDis);
                            satSub = tsat - LiquidTemperature;
                        }
                        else
                        {
                            // Above critical there is no condensing saturation to measure from, so
                            // satSub takes the entered subcooling.
                            satSub = Subcooling;
                        }
                    }
                }

                if (add)
                {
                    if (refrig.glide == 'N')
                    {
                        tin = EvaporatingTemperature;
                    }
                    else
                    {
                        tin = refrig.p1_t_D(EvaporatingPressure);
                    }

                    // Useful superheat may not take the gas beyond the suction gas return
                    // temperature, within epsilon. When it does, the ratio is skipped and
                    // HighUsefulSht is returned.
                    if ((UsefulSuperheat + tin) >
                        (SuctionGasReturnTemperature + epsilon))
                    {
                        add = false;
                        retval = ErrorCode.HighUsefulSht;
                    }
                    if (add && !useAll)
                    {
                        if (isTranscrit(refrig))
                        {
                            vin = refrig.p1_h_L(CoolGasTemperature, pressDis);
                        }
                        else
                        {
                            vin = refrig.p1_h_L(LiquidTemperature, pressDis);
                        }
                        vout = refrig.p1_h_V(tin + UsefulSuperheat, EvaporatingPressure);
                        double vref = refrig.p1_h_V(SuctionGasReturnTemperature, pressSuc);
                        // ratio is the enthalpy rise to the suction gas return state over the rise
                        // to the useful superheat state. With inlet 250, useful 400 and return 420
                        // it is 170 / 150 ≈ 1.13. Values below 1 are raised to 1.
                        ratio = (vref - vin) / (vout - vin);
                        if (ratio < 1.0)
                            ratio = 1.0;
                        // A flagged property error turns the result into NoApplication. The
                        // superheat check below can still overwrite it with HighUsefulSht.
                        if (refrig.cumerror)
                        {
                            retval = ErrorCode.NoApplication;
                        }
                    }
                    if (((Superheat + epsilon)) < UsefulSuperheat && !useAll)
                    {
                        retval = ErrorCode.HighUsefulSht;
                    }
                }
            }
            return retval;
        }

        public bool IsCondTempCritical(Refrigerant refrig)
        {
            bool findmedium = (RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrig.glide != 'N');
            if (refrig.isCO2)
            {
                //There are cases where CondensingTemperature is still double.MinValue, just recovery it to 30C
                if (CondensingTemperature < -290) CondensingTemperature = 30;

                //condensing temperature and pressure should always match for CO2 gas cooler calculation
                if (useCondTemp && (CondensingTemperature > refrig.critTemp) &&
                    (CondensingPressure < refrig.critPress))
                {
                    CondensingPressure = refrig.critPress + 1;
                }
            }

            // isTranscrit reads satDis and pressDis from the last calculation, not the condensing
            // values just adjusted. A transcritical state always returns false.
            if (!isTranscrit(refrig))
            {
                double tcondnext = 0;
                double condpress, midlevel;
                if (useCondTemp)
                {
                    if (findmedium)
                    {
                        refrig.getPressFromMid(CondensingTemperature, out condpress);
                        refrig.getMidFromPress(condpress + 10, out tcondnext);
                    }
                    else
                    {
                        CondensingPressure = refrig.p1_p_D(CondensingTemperature);
                        tcondnext = refrig.p1_t_D(CondensingPressure + 10);
                    }
                }
                else
                {
                    if (findmedium)
                    {
                        refrig.getMidFromPress(CondensingPressure, out midlevel);
                        refrig.getMidFromPress(CondensingPressure + 10, out tcondnext);
                    }
                    else
                    {
                        CondensingTemperature = refrig.p1_t_D(CondensingPressure);
                        tcondnext = refrig.p1_t_D(CondensingPressure + 10);
                    }
                }
                // True when raising the pressure by 10 leaves the saturation temperature unchanged
                // to 5 decimals, meaning temperature no longer follows pressure at this point. The
                // non-glide branches also write the derived condensing pressure or temperature
                // back to this object.
                return Math.Round(tcondnext, 5) == Math.Round(CondensingTemperature, 5);
            }

            return false;
        }

        public bool IsSystemChargeInputFilled()
        {
            // All six inputs must be strictly positive, so the defaults of 0 count as not filled.
            return (liquidLineDiameter > 0 && liquidLineLength > 0 &&
                suctionLineDiameter > 0 && suctionLineLength > 0 &&
                evaporatorInnerVol > 0 && evaporatorFillingLevel > 0);
        }

        public bool IsHighSystemChargeFillingLevel()
        {
            // Filling level is a fraction. 0.85 gives 85 and returns true, while exactly 0.8
            // returns false.
            return (evaporatorFillingLevel * 100) > 80;
        }

        protected bool calcPressures(Refrigerant refrig)
        {
            if (refrig == null)
            {
                return false;
            }

            bool retval = true;

            double t;
            double media;
            bool findmedium = (RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrig.glide != 'N');

            if (refrig.isCO2)
            {
                //There are cases where CondensingTemperature is still double.MinValue, just recovery it to 30C
                if (CondensingTemperature < -290) CondensingTemperature = 30;

                //condensing temperature and pressure should always match for CO2 gas cooler calculation
                if (useCondTemp && (CondensingTemperature > refrig.critTemp) &&
                    (CondensingPressure < refrig.critPress))
                {
                    CondensingPressure = refrig.critPress + 1;
                }
            }

            // IsTranscritMode, when set, overrides the state test. When it is null, isTranscrit
            // reads the satDis and pressDis left from the previous calculation, because they are
            // only refreshed below.
            if (!(IsTranscritMode ?? isTranscrit(refrig)))
            {
                if (useCondTemp)
                {
                    if (findmedium)
                    {
                        double newcondp;
                        refrig.getPressFromMid(CondensingTemperature, out newcondp);
                        CondensingPressure = newcondp;
                    }
                    else
                    {
                        CondensingPressure = refrig.p1_p_D(CondensingTemperature);
                    }
                }
                else
                {
                    if (findmedium)
                    {
                        double tcond;
                        refrig.getMidFromPress(CondensingPressure, out tcond);
                        CondensingTemperature = tcond;
                    }
                    else
                    {
                        CondensingTemperature = refrig.p1_t_D(CondensingPressure);
                    }
                }
            }

            CondensingTemperature = Math.Round(CondensingTemperature, 13);

            // From here on isTranscrit sees the new discharge values. The test that follows, which
            // picks the subcooling reference, calls isTranscrit directly and ignores
            // IsTranscritMode.
            pressDis = CondensingPressure;
            satDis = CondensingTemperature;

            // t becomes the temperature subcooling is measured from. It is the condensing
            // temperature, or the flash tank saturation temperature in booster mode, or p1_t_B at
            // condensing pressure for subcritical glide refrigerants.
            if (refrig.glide == 'N' || isTranscrit(refrig))
            {
                //If it is CO2 unit or transcritcal fluid
                if (useBoosterCycle)
                {
                    //Booster mode to consider a Tsat inside the tank
                    t = refrig.p1_t_B(FlashTankAbsPressure);
                    FlashTankTemp = t;
                }
                else
                {
                    t = CondensingTemperature;

                }
            }
            else
            {
                t = refrig.p1_t_B(CondensingPressure);
            }

            if (!(IsTranscritMode ?? isTranscrit(refrig)))
            {

                if (useLiq)
                {
                    Subcooling = t - LiquidTemperature;
                }
                else
                {
                    LiquidTemperature = t - Subcooling;
                }
            }
            else
            {
                // calculate subcooling properties in supercritical state (if any)
                LiquidTemperature = CoolGasTemperature;

                // Hot fix, a error value, when user switch from transcrit mode to subcrit mode, 
                // subcooling temperature (298.15) will become a error value. The hot fix is to force it to non zone.
                if (LiquidTemperature < -275)
                {
                    LiquidTemperature = 35;
                }

            }
            satSub = Subcooling;

            // t is reused below as the temperature superheat is measured from, so both evaporating
            // branches must set it.
            if (useEvapTemp)
            {
                if (findmedium)
                {
                    double newevap;
                    double subToUse = Subcooling;
                    // The EVI substitute replaces only the subcooling passed to the midpoint
                    // conversion; Subcooling itself is unchanged. With 40 and -10 from the two
                    // pressures it gives (40 − (−10)) × 0.6 = 30. It reads CondensingPressure, so
                    // the condensing side must be derived first.
                    if (useEVI) //when using EVI, need to use interpolation to predict evap around GP
                    {
                        t = refrig.p1_t_D(EvaporatingPressure);
                        subToUse = (refrig.p1_t_D(CondensingPressure) - t) * 0.6;  //we do constant in 0.6 as a hack
                    }
                    refrig.getPressFromMid(EvaporatingTemperature, CondensingTemperature, subToUse, out newevap, out media);
                    // For glide refrigerants in midpoint mode, t comes from p1_t_D at the new
                    // pressure rather than from EvaporatingTemperature. Superheat is therefore
                    // measured from that temperature.
                    t = refrig.p1_t_D(newevap);
                    EvaporatingPressure = newevap;
                }
                else
                {
                    EvaporatingPressure = refrig.p1_p_D(EvaporatingTemperature);
                    t = EvaporatingTemperature;
                }
            }
            else
            {
                t = refrig.p1_t_D(EvaporatingPressure);
                if (findmedium)
                {
                    double newevapt;
                    double subToUse = Subcooling;
                    if (useEVI) //when using EVI, need to use interpolation to predict evap around GP
                    {
                        subToUse = (refrig.p1_t_D(CondensingPressure) - t) * 0.6; //we do constant in 0.6 as a hack
                    }
                    refrig.getMidFromPress(EvaporatingPressure, CondensingPressure, subToUse, out newevapt, out media);
                    EvaporatingTemperature = newevapt;
                }
                else
                {
                    EvaporatingTemperature = t;
                }
            }

            // By default TLO is the input and IntermAbsPressure is derived from it.
            if (useIntermTemp)
            {
                IntermAbsPressure = refrig.p1_p_D(TLO);
            }
            else
            {
                TLO = refrig.p1_t_D(IntermAbsPressure);
            }

            satSuc = EvaporatingTemperature;
            pressSuc = EvaporatingPressure;

            // Whichever of superheat and suction gas return is not the input is derived from t.
            if (useSGR)
            {
                Superheat = SuctionGasReturnTemperature - t;
            }
            else
            {
                SuctionGasReturnTemperature = t + Superheat;
            }

            // In advanced mode the entered useful superheat is kept; otherwise it always equals
            // Superheat.
            if (!advanced)
            {
                UsefulSuperheat = Superheat;
            }
            return retval;
        }

        public ErrorCode calculateCycle(Refrigerant refrig)
        {
            // calcPressures must run first, because it resets the saturated values that
            // calculateAdvanced then corrects. A null refrigerant gives NoData.
            conditError = !(calcPressures(refrig));
            if (conditError)
            {
                return ErrorCode.NoData;
            }

            if (advanced)
            {
                return calculateAdvanced(refrig);
            }

            return ErrorCode.NoError;
        }

        /// <summary>
        /// Convert this set of op-conditions to the medium pressure equivalent;
        /// </summary>
        public void ConvertDewToMid(Refrigerant refrig)
        {
            if (refrig.glide != 'N')
            {
                // The protocol is switched only for the recalculation and then restored.
                // useEvapTemp and useCondTemp decide which member of each pair is re-derived.
                // Non-glide refrigerants are left untouched, and the result of calculateCycle is
                // discarded.
                var oldrep = RefrigerantProtocol;
                RefrigerantProtocol = GlideRefrigerantProtocol.MidPoint;
                calculateCycle(refrig);
                RefrigerantProtocol = oldrep;
            }
        }

        /// <summary>
        /// Convert this set of op-conditions in to dew-point representation.
        /// </summary>
        public void ConvertMidToDew(Refrigerant refrig)
        {
            if (refrig.glide != 'N')
            {
                var oldrep = RefrigerantProtocol;
                RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
                calculateCycle(refrig);
                RefrigerantProtocol = oldrep;
            }
        }

        /// <summary>
        /// Set condition called for in ARI.
        /// </summary>
        /// <param name="ari"> values 1-7
        ///     ARI 540: 1 - 13.2C 2: - 13.8C
        ///     ARI 550: 3 - 13.2C 4: - 13.8C
        ///     ARI 680: 5 - 13.2C 6: - 13.8C
        ///     ARI 500: 7 - 3.9C
        /// </param>
        /// <remarks>
        /// This routine has been moved from option_bpsconditions.cpp
        /// it sets up the default configurations for ARI set up options
        /// </remarks>
        public void setARI(int ari)// PROCESSARI for ref1-> now references to what was the "bmp" is all gone
        {
            // dara members
            Subcooling = 0;
            satSub = 0;

            // clearSystemView runs before the switch, so its superheat derivation uses the old
            // useSGR. Each case then sets only one of superheat and suction gas return; the other
            // is derived by the next calculateCycle.
            clearSystemView();

            //set these here for standling
            useEvapTemp = true;
            useCondTemp = true;
            //clearSystemView should be called when changing
            useLiq = false;
            switch (ari)
            {
                case 1:
                    //set SGR to 20 degC
                    SuctionGasReturnTemperature = 20.0;
                    useSGR = true;
                    break;
                case 2:
                    // set SH to 10 degC
                    Superheat = 10.0;
                    useSGR = false;
                    break;
                case 3:
                    //set SGR to 18.333333 degC
                    SuctionGasReturnTemperature = 18.333333333333332;
                    useSGR = true;
                    break;
                case 4:
                    //set SH to 11.111111111111111 expand SC to 8.33333333 
                    Superheat = 11.111111111111110;
                    // satSub is set together with Subcooling because clearSystemView has already
                    // copied Subcooling into satSub.
                    Subcooling = 8.3333333333333340;
                    satSub = 8.3333333333333340;
                    useSGR = false;
                    break;
                case 5:
                    // set SH to 10 degC
                    Superheat = 10.0;
                    useSGR = false;
                    break;
                case 6:
                    // set SH to 11.111111111111111 
                    Superheat = 11.111111111111110;
                    useSGR = false;
                    break;
                case 7:
                    //medium temp package rating conditions set: subcooling is 4 SH is 5
                    Superheat = 5.0;
                    Subcooling = 4.0;
                    satSub = 4.0;
                    useSGR = false;
                    break;
                // An unknown value still leaves the resets and flags above in place.
                default:
                    return;
            }
        }

        /// <summary>
        /// Clear parameters specific to SystemView
        /// </summary>
        public void clearSystemView()
        {
            // Turning advanced off stops line pressure drops from being applied. Setting useAll
            // true skips the ratio and the useful superheat check.
            advanced = false;
            useAll = true;

            // Pressure drop terms
            slpd = 0.0;
            dlpd = 0.0;

            // heat gain terms
            heatgain = 0.0;

            // Set the saturated temps to basic conditions
            satDis = CondensingTemperature;
            satSuc = EvaporatingTemperature;
            satSub = Subcooling;

            if (useSGR)
            {
                Superheat = SuctionGasReturnTemperature - satSuc;
            }
            else
            {
                SuctionGasReturnTemperature = satSuc + Superheat;
            }

            UsefulSuperheat = Superheat;
        }

        /// <summary>
        /// Returns whether the current condition is trans-critical for the current refrigerant.
        /// </summary>
        public bool isTranscrit(Refrigerant refrig)
        {
            // Only CO2 can be transcritical. The test reads satDis and pressDis, which
            // calcPressures copies from the condensing values.
            return (refrig.isCO2 && ((satDis > refrig.critTemp) || (pressDis > refrig.critPress)));
        }

        /// <summary>
        /// Delta T control function which returns an equipment's delta T value for a given speed.
        /// </summary>
        /// <param name="unitData"></param>
        /// <param name="speed"></param>
        /// <returns></returns>
        public double GetDeltaTForCo2Unit(Co2UnitData unitData, double speed)
        {
            // Both limit values are linear in ambient.
            var deltaTForMinimumSpeed = ambient * unitData.DeltaTMinSpeedFirstDegreeTermCoeff + unitData.DeltaTMinSpeedConstantTerm;
            var deltaTForMaximumSpeed = ambient * unitData.DeltaTMaxSpeedFirstDegreeTermCoeff + unitData.DeltaTMaxSpeedConstantTerm;

            // defensive code
            if (speed <= unitData.FunctionMinSpeed - epsilon)
                return deltaTForMinimumSpeed + ambient;

            if (speed >= unitData.FunctionMaxSpeed + epsilon)
                return deltaTForMaximumSpeed + ambient;

            // Between the speed limits, delta T is interpolated on speed and ambient is added.
            // With speeds 30 to 60, limits 5 and 11, ambient 25 and speed 45, the result is 5 +
            // 0.5 × 6 + 25 = 33. Outside the range, allowing epsilon, the limit value plus ambient
            // is returned.
            var speedRange = unitData.FunctionMaxSpeed - unitData.FunctionMinSpeed;
            var deltaTRange = deltaTForMaximumSpeed - deltaTForMinimumSpeed;
            var deltaTCco2Unit = ((speed - unitData.FunctionMinSpeed) / speedRange * deltaTRange) + deltaTForMinimumSpeed + ambient;
            return deltaTCco2Unit;
        }

        /// <summary>
        /// DisPressure control function which returns an equipment's Discharge pressure value for given T2
        /// </summary>
        /// <param name="minTranscriticalGasCoolerPressure"></param>
        /// <param name="maxGasCoolerPressure"></param>
        /// <param name="envMinPressure"></param>
        /// <param name="gasCoolerSubcooling"></param>
        /// <param name="refrigerant"></param>
        /// <param name="transcriticalSwicthPointTemp"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public double DischAbsPressureForCo2Unit(double minTranscriticalGasCoolerPressure, double maxGasCoolerPressure, double envMinPressure
            , double gasCoolerSubcooling, Refrigerant refrigerant, double transcriticalSwicthPointTemp, Func<double, double> f)
        {
            // Gas cooler subcooling applies only below the switch point. At or above it, the
            // cooler outlet temperature is used as is.
            var gasCoolerSubcoolingToUse = CoolGasTemperature < transcriticalSwicthPointTemp ? gasCoolerSubcooling : 0;
            var condTempToUse = CoolGasTemperature + gasCoolerSubcoolingToUse;

            double discAbsPressure;
            if (CoolGasTemperature >= transcriticalSwicthPointTemp)
            {
                // to make it strictly going down when above transcriticalSwicthPointTemp, spec needs to be corrected
                discAbsPressure = f.Invoke(condTempToUse);

                //hot fix to make the pressure and temperature function smoother
                var switchPointTempToUse = transcriticalSwicthPointTemp;
                var hotFixMaxPressureOffset = 4;
                var hotfixSwitchEndPointTemp = 30;
                // The added offset forms a triangle: 0 at the switch point, 4 at the midpoint
                // toward 30, and 0 again at 30. With a switch point of 26 the midpoint is 28, and
                // both 27 and 29 add 2. With a switch point of 30 or above, no offset applies.
                var hotfixXMidPoint = switchPointTempToUse + (hotfixSwitchEndPointTemp - switchPointTempToUse) / 2;
                if (condTempToUse >= switchPointTempToUse && condTempToUse <= hotfixXMidPoint)
                {
                    discAbsPressure = discAbsPressure + LinY(condTempToUse, switchPointTempToUse, 0, hotfixXMidPoint, hotFixMaxPressureOffset);
                }
                if (condTempToUse > hotfixXMidPoint && condTempToUse <= hotfixSwitchEndPointTemp)
                {
                    discAbsPressure = discAbsPressure + LinY(condTempToUse, hotfixXMidPoint, hotFixMaxPressureOffset, hotfixSwitchEndPointTemp, 0);
                }

                // The transcritical minimum applies only in this branch.
                if (discAbsPressure < minTranscriticalGasCoolerPressure)
                {
                    discAbsPressure = minTranscriticalGasCoolerPressure;
                }
            }
            else
            {
                // subcritical range, remove hot fix
                discAbsPressure = refrigerant.p1_p_D(condTempToUse);
            }

            // The upper limit is applied first, so envMinPressure wins when it exceeds
            // maxGasCoolerPressure. Raising the result to envMinPressure also rewrites
            // CoolGasTemperature to match that pressure.
            if (discAbsPressure > maxGasCoolerPressure)
            {
                discAbsPressure = maxGasCoolerPressure;
            }
            if (discAbsPressure < envMinPressure)
            {
                discAbsPressure = envMinPressure;
                CoolGasTemperature = refrigerant.p1_t_D(discAbsPressure) - gasCoolerSubcoolingToUse;
            }

            return discAbsPressure;
        }

        public double CompressorSuperheatFromSuctionSuperheat(Refrigerant refrigerant, double suctionSuperheat, double receiverPressure, double p2)
        {
            // Temperatures are nudged by epsilon off the saturation line so the liquid and vapour
            // enthalpy functions are each evaluated on their own side.
            double lowestSuperheat = epsilon;
            double receiverTemp = refrigerant.p1_t_B(receiverPressure);
            double receiverDewTemp = refrigerant.p1_t_D(receiverPressure);
            //Receiver H liquid
            double ReceiverT_Hl = refrigerant.p1_h_L(receiverTemp - lowestSuperheat, receiverPressure);
            //Receiver H Vapor
            double ReceiverT_Hv = refrigerant.p1_h_V(receiverDewTemp + lowestSuperheat, receiverPressure);
            //Gascooler H out (vapor if supercritical)
            double H12_out = (p2 >= refrigerant.critPress) ? refrigerant.p1_h_V(CoolGasTemperature + lowestSuperheat, p2) : refrigerant.p1_h_L(CoolGasTemperature - lowestSuperheat, p2);
            //Suction H out
            double H_2I_out = refrigerant.p1_h_V(EvaporatingTemperature + suctionSuperheat + lowestSuperheat, EvaporatingPressure);
            // x is receiver vapour per unit of receiver liquid, from the lever rule on the gas
            // cooler outlet enthalpy. With liquid 200, vapour 430 and outlet 269, x = 69 / 161 ≈
            // 0.43.
            var x = (H12_out - ReceiverT_Hl) / (ReceiverT_Hv - H12_out);
            // One unit of suction gas mixes with x units of receiver vapour. Continuing the
            // example with suction gas at 450, the inlet is (450 + 0.43·430) / 1.43 ≈ 444. The
            // return is the temperature at that enthalpy minus EvaporatingTemperature.
            var HCOmp_inlet = (H_2I_out + (ReceiverT_Hv * x)) / (x + 1);
            return refrigerant.p1_t_vH(EvaporatingPressure, HCOmp_inlet) - EvaporatingTemperature;
        }

        #region 2 to 3 Operation Masks

        /// <summary>
        /// Is the OpConditions configured for a unit with CO2 refigerant
        /// </summary>
        public bool IsCO2UnitOpConds { get; set; }

        public bool useEVI { get; set; }

        #endregion 2 to 3 Operational Masks

        #region utilities

        /// <summary>
        /// y = ax + b, where X, Y are unknown
        /// </summary>
        protected double LinY(double x, double ax, double ay, double bx, double by)
        {
            // This is the line through (ax, ay) and (bx, by), evaluated at x; the two x values
            // must differ. For LinY(27, 26, 0, 28, 4) the slope is 2 and the result is 2.
            var k = (by - ay) / (bx - ax);
            var b = ay - (k * ax);
            var y = (x * k) + b;
            return y;
        }

        #endregion utilities

        #region 3rd party API

        public void SetToPreset(OpCondsPreset preset, MeasurementUnits units)
        {
            // A null preset field keeps the current value as its source. Only inputs are set here;
            // nothing derived is recomputed.
            useEvapTemp = preset.UseEvapTemp ?? useEvapTemp;
            EvaporatingPressure = UnitConversions.ConvertToSI(preset.EvapPressure ?? EvaporatingPressure, Params.EvapPressure, units);
            EvaporatingTemperature = UnitConversions.ConvertToSI(preset.EvapTemp ?? EvaporatingTemperature, Params.Temperature, units);
            useAll = preset.UseAll ?? useAll;
            UsefulSuperheat = UnitConversions.ConvertToSI(preset.UsefulSuperheat ?? UsefulSuperheat, Params.TempDiff, units);
            useSGR = preset.UseSGR ?? useSGR;
            SuctionGasReturnTemperature = UnitConversions.ConvertToSI(preset.SuctGasReturn ?? SuctionGasReturnTemperature, Params.Temperature, units);
            Superheat = UnitConversions.ConvertToSI(preset.SuctSuperheat ?? Superheat, Params.TempDiff, units);
            useCondTemp = preset.UseCondTemp ?? useCondTemp;
            CondensingPressure = UnitConversions.ConvertToSI(preset.CondPressure ?? CondensingPressure, Params.EvapPressure, units);
            CondensingTemperature = UnitConversions.ConvertToSI(preset.CondTemp ?? CondensingTemperature, Params.Temperature, units);
            useLiq = preset.UseLiqTemp ?? useLiq;
            Subcooling = UnitConversions.ConvertToSI(preset.Subcooling ?? Subcooling, Params.TempDiff, units);
            LiquidTemperature = UnitConversions.ConvertToSI(preset.LiqTemp ?? LiquidTemperature, Params.Temperature, units);
            CoolGasTemperature = UnitConversions.ConvertToSI(preset.CoolGasTemp ?? CoolGasTemperature, Params.Temperature, units);
            EvapCapacityMT = UnitConversions.ConvertToSI(preset.EvapCapacityMT ?? EvapCapacityMT, Params.Capacity, units);
            EvapCapacityLT = UnitConversions.ConvertToSI(preset.EvapCapacityLT ?? EvapCapacityLT, Params.Capacity, units);
            FlashTankTemp = UnitConversions.ConvertToSI(preset.FlashTankTemp ?? FlashTankTemp, Params.Temperature, units);
            EvapTempMT = UnitConversions.ConvertToSI(preset.EvapTempMT ?? EvapTempMT, Params.Temperature, units);
            EvapTempLT = UnitConversions.ConvertToSI(preset.EvapTempLT ?? EvapTempLT, Params.Temperature, units);
            ambient = UnitConversions.ConvertToSI(preset.Ambient ?? ambient, Params.Temperature, units);
            obbemexPD = UnitConversions.ConvertToSI(preset.SystemPressureDrop ?? obbemexPD, Params.PressureDiff, units);
            SystemCoolingCapacity = UnitConversions.ConvertToSI(preset.SystemCoolingCapacity ?? SystemCoolingCapacity, Params.Capacity, units);
            // useBoosterCycle and useEconomizer are read from the current state, not from the
            // preset, so they must already be set before this call.
            if (useBoosterCycle)
                FlashTankAbsPressure = UnitConversions.ConvertToSI(preset.FlashTankAbsPressure ?? FlashTankAbsPressure, Params.EvapPressure, units);
            if (useEconomizer)
            {
                FlashTankAbsPressure = UnitConversions.ConvertToSI(preset.FlashTankAbsPressure ?? FlashTankAbsPressure, Params.EvapPressure, units);
                deltaTHX = UnitConversions.ConvertToSI(preset.DeltaTHX ?? deltaTHX, Params.TempDiff, units);
                HXsh = UnitConversions.ConvertToSI(preset.HXsh ?? HXsh, Params.TempDiff, units);
            }
            // A false RequireDewPoint leaves the protocol as it was.
            if (preset.RequireDewPoint)
            {
                RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
            }
        }

        #endregion 3rd party API

        /// <summary>
        /// Recompute compressor suction superheat temperature for dash2 D20
        /// </summary>
        /// <returns>new superheat</returns>
        public double RecomputeCompressorSuperheatFromFlashTankBypass(Refrigerant refrigerant, double unitSuperheat, double injectionPressure
            , double volEfficiency, double intermediateVolEfficiency, double effDisplacement, double minSuperHeatAllowed = 2.0)
        {
            var suctionGasTemp = unitSuperheat + EvaporatingTemperature;

            //iterate until superheat temp converge on required precision
            var ittr = 0;

            //minimum allowed value of intermediate pressure for economized operation,
            //below MaxAllowedInerPress(DisP) and above MinAlowedInerPress(DisP) internediate valve should be closed.
            //please check compute mass flow method for details.
            if (injectionPressure >= MaxAllowedIntermediatePressure(pressDis))
            {
                var tevap_old = suctionGasTemp;
                // Nudged 0.003 above p1_t_D so the state is evaluated just off saturation.
                var t2 = refrigerant.p1_t_D(injectionPressure) + .003; //isentropic injection temp
                var v2 = refrigerant.p1_v_V(t2, injectionPressure);	   //isentropic injection vol
                var v1 = refrigerant.p1_v_V(tevap_old, EvaporatingPressure);   //isentropic suction vol


                //H of isentropic injection
                var Hinj = v2 >= refrigerant.critVol ? refrigerant.p1_h_V(t2, injectionPressure) : refrigerant.p1_h_L(t2, injectionPressure);
                //H of isentropic suction
                var Hiso = v1 >= refrigerant.critVol ? refrigerant.p1_h_V(tevap_old, EvaporatingPressure) : refrigerant.p1_h_L(tevap_old, EvaporatingPressure);

                //intermediate volumetric flow
                var injvolflow = (effDisplacement * intermediateVolEfficiency) / v2;
                //gas cooler temperature
                var temp_gascooler = isTranscrit(refrigerant) ? CoolGasTemperature : CondensingTemperature;

                //vapor fraction
                var x_gas_cooler = refrigerant.computeVapourQualityInFlashTank(temp_gascooler, pressDis, t2);

                //total temp of desired superheat
                double error = 1;

                // Hiso, Hinj, injvolflow and x_gas_cooler stay fixed. Each pass only refreshes the
                // main flow from the latest suction temperature. The loop ends when f1/h_der is
                // within 0.001 of 1, or after the tenth pass, whose result is then used as it
                // stands.
                while (Math.Abs(error) > .001)
                {
                    var v1_main = refrigerant.p1_v_V(suctionGasTemp, EvaporatingPressure);
                    //H of actual isentropic suction with superheat
                    var Hsuction = v1_main >= refrigerant.critVol ? refrigerant.p1_h_V(suctionGasTemp, EvaporatingPressure) : refrigerant.p1_h_L(suctionGasTemp, EvaporatingPressure);

                    //actual isentropic volflow main compressor
                    var mainFlow = (effDisplacement * volEfficiency) / v1_main;
                    //injection ratio
                    var injection_inj_ratio = mainFlow + injvolflow;

                    var bypassFlow = (x_gas_cooler * injection_inj_ratio) - injvolflow;
                    var f1 = ((mainFlow * Hsuction) - ((bypassFlow) * Hinj)) / Hiso;
                    var h_der = mainFlow - ((x_gas_cooler * injection_inj_ratio) - injvolflow);

                    //H of recalculated suction gas
                    Hsuction = (h_der * Hiso + ((bypassFlow) * Hinj)) / mainFlow;
                    suctionGasTemp = refrigerant.p1_t_pH(EvaporatingPressure, Hsuction);
                    ittr++;
                    error = (Math.Abs(((f1 / h_der)) - 1.0));
                    if (ittr > 9) // convergence fixed
                        error = 0;
                }
            }
            // Superheat is clamped from below by minSuperHeatAllowed, 2.0 by default, and suction
            // gas return is reset to match.
            Superheat = (suctionGasTemp - EvaporatingTemperature) < minSuperHeatAllowed ? minSuperHeatAllowed : (suctionGasTemp - EvaporatingTemperature);

            //Suction Gas Return and Useful ST are the same in this case
            SuctionGasReturnTemperature = EvaporatingTemperature + Superheat;

            return Superheat;
        }

        /// <summary>
        /// Returns maximum allowed pressure which does not break valve operation.
        /// Relation between intermediate and discharge pressure is given as:
        /// P_INTER_MAX(DISP) = -0.3 * DISP + 90
        /// where:
        /// P_INTER_MAX - maximum allowed pressure INTER before valve is fully open
        /// DISP - current value of compressor discharge absolute pressure in bar absolute
        /// discPressure must be in kPa absolute
        /// </summary>
        /// <param name="dischargePressure"></param>
        /// <returns></returns>
        public static double MaxAllowedIntermediatePressure(double dischargePressure)
        {
            // Discharge pressure is clamped to 100..120 before the linear rule, so the result
            // always lies between 54 and 60. For example, 110 gives -33 + 90 = 57, and 150 gives
            // the same as 120, which is 54.
            double actualRefConditionsDischargePressure;
            if (dischargePressure <= 100)
                actualRefConditionsDischargePressure = 100;
            else if (dischargePressure >= 120)
                actualRefConditionsDischargePressure = 120;
            else
                actualRefConditionsDischargePressure = dischargePressure;

            return -0.3 * actualRefConditionsDischargePressure + 90;
        }

        /// <summary>
        /// Recompute compressor suction superheat temperature for dash2 D25
        /// </summary>
        /// <returns>new superheat</returns>
        public double RecomputeCompressorSuperheatFromInjectionBypass(Refrigerant refrigerant, double suctionGasReturnTemperature
            , double intermediatePressure, double suctionMassflow, double liquidMassflow, double bypassMassflow, double minSuperHeatAllowed = 2.0)
        {
            // PM: CRITICAL-VAPOUR, fixed for D25, TC
            var h_interIn = intermediatePressure >= refrigerant.critPress ? refrigerant.p1_h_V(TLO - .003, intermediatePressure) : refrigerant.p1_h_L(TLO - .003, intermediatePressure);
            // Suction enthalpy uses the vapour function only when the specific volume at the
            // return temperature is at least critVol.
            var h_suction = refrigerant.p1_v_V(suctionGasReturnTemperature, EvaporatingPressure) >= refrigerant.critVol ? refrigerant.p1_h_V(suctionGasReturnTemperature, EvaporatingPressure) : refrigerant.p1_h_L(suctionGasReturnTemperature, EvaporatingPressure);
            var h_bypass = refrigerant.p1_h_V(TLO - .003, intermediatePressure);

            // The three flows share one denominator, and that denominator equals suctionMassflow,
            // so h_out is a mass-weighted mix. For example, suction 1.0, liquid 0.1 and bypass 0.2
            // leave 0.7 of evaporator gas, giving h_out = 0.7·h_suction + 0.1·h_interIn +
            // 0.2·h_bypass.
            var massFlow_suctionReal = suctionMassflow - bypassMassflow - liquidMassflow;
            var h_out = ((massFlow_suctionReal * h_suction) + (liquidMassflow * h_interIn) + (bypassMassflow * h_bypass)) / (massFlow_suctionReal + bypassMassflow + liquidMassflow);
            var newSuperheatTemperature = refrigerant.p1_t_pH(EvaporatingPressure, h_out);

            // Same lower clamp as the flash tank variant; suction gas return follows the clamped
            // value.
            Superheat = (newSuperheatTemperature - EvaporatingTemperature) < minSuperHeatAllowed ? minSuperHeatAllowed : (newSuperheatTemperature - EvaporatingTemperature);

            //Suction Gas Return and Useful ST are the same in this case
            SuctionGasReturnTemperature = EvaporatingTemperature + Superheat;

            return Superheat;
        }
    }
}
