using System;

namespace SelectBusiness.SelectObjects
{
    public class OpConditions
    {
        #region Fields (11) 

        /// <summary>
        /// Tolerance used for temperature comparisons and as the small offset off the saturation
        /// line in the flash-tank calculations.
        /// </summary>
        protected const double epsilon = 0.0001;
        public static bool OutputDebug = false;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Ratio starts at 1, the lowest value calculateAdvanced allows.
        /// </summary>
        public OpConditions()
        {
            useAll = true;
            useIntermTemp = true;
            ratio = 1;
            HXsh = 5.0;
        }

        /// <summary>
        /// Copies the operating state field by field. EvapCapacityMT, EvapCapacityLT,
        /// FlashTankTemp, EvapTempMT and EvapTempLT are not copied and keep their defaults.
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
            pressDis = opConditions.pressDis;
            pressSuc = opConditions.pressSuc;
            demand = opConditions.demand;
            minamb = opConditions.minamb;
            SpeedHz = opConditions.SpeedHz;
            percentLoaded = opConditions.percentLoaded;
            deltaTHX = opConditions.deltaTHX;
            deltaTSC = opConditions.deltaTSC;
            TLO = opConditions.TLO;
            IntermAbsPressure = opConditions.IntermAbsPressure;
            HXsh = opConditions.HXsh;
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
            RefrigerantProtocol = opConditions.RefrigerantProtocol;
            SystemCoolingCapacity = opConditions.SystemCoolingCapacity;
            IsCO2UnitOpConds = opConditions.IsCO2UnitOpConds;
            useEVI = opConditions.useEVI;
            useCO2UnitPressure = opConditions.useCO2UnitPressure;
            OptimizedPressureMode = opConditions.OptimizedPressureMode;
            EviSetup = opConditions.EviSetup;
            OptimizedP2 = opConditions.OptimizedP2;
            IsTranscritMode = opConditions.IsTranscritMode;
        }

        #endregion Constructors 

        #region Public properties (60)

        /// <summary>
        /// Degree of subcooling at a given Liquid Temperature.
        /// </summary>
        public double Subcooling
        {
            get;
            set;
        }

        /// <summary>
        /// Suction Gas Return comes back from the Cold Evaporator for use in Chiller.
        /// </summary>
        public double SuctionGasReturnTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Heat added to get to Suction Gas Return at a given Evap Temperature.
        /// </summary>
        public double Superheat
        {
            get;
            set;
        }

        /// <summary>
        /// Heat gained that is useful in the cycle as a form of subcooling, but does not integrate at the temperature difference
        /// but requires an extra temperature difference in the Evaporator.
        /// All the Suctuion Gas return heat is not useful: all SGR is Superheat, some Superheat is useful.
        /// </summary>
        public double UsefulSuperheat
        {
            get;
            set;
        }

        /// <summary>
        /// A cycle's Evaporating Temperature (also referred as Suction Dew Point Temperature) is the temperature at which refrigerant 
        /// boils and evaporates inside the evaporators. Evaporator's pressure fixes the Evaporator's temperature.
        /// </summary>
        public double EvaporatingTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// A cycle's Condensing Temperature (also referrred as Discharge Dew Point Temperature) is the temperature at which refrigerant 
        /// condenses inside the condenser. The Evaporating Temperature affects cooling task effectiveness. Condenser's pressure fixes the Condenser's temperature.
        /// </summary>
        public double CondensingTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Net Cooling Capacity (not Gross/Total Cooling Capacity) that a Rack should produce to satisfy a chosen condition.
        /// </summary>
        public double RequiredCapacity
        {
            get;
            set;
        }

        /// <summary>
        /// Pressure Difference (PSPD) for the Suction Gas return pipe must be considered in calculations.
        /// </summary>
        public double RequiredPressureDiff
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates the Capacity Requirement Type: Net/Gross Capacity.
        /// </summary>
        public CapacityRequirementType CapRequirementType
        {
            get;
            set;
        }

        /// <summary>
        /// Liquid Temperature at the start of the Liquid Line.
        /// </summary>
        public double LiquidTemperature
        {
            get;
            set;
        }	//temp liquid

        /// <summary>
        /// Temperature of the CO2 fluid at the exit of CO2 Gas Cooler.
        /// </summary>
        public double CoolGasTemperature
        {
            get;
            set;
        }  // temp coldgas

        /// <summary>
        /// Ambient Temperature at which the chosen rack operates.
        /// </summary>
        public double ambient
        {
            get;
            set;
        }	//temp ambient

        /// <summary>
        /// Saturation temperature at the Compressor Discharge.
        /// </summary>
        public double satDis
        {
            get;
            set;
        }

        /// <summary>
        /// Saturation temperature at the Compressor Suction (computer or calable value).
        /// </summary>
        public double satSuc
        {
            get;
            set;
        }

        /// <summary>
        /// Subcooling fromthe Condenser's LT + Subcooling given by the user (if any) + heat from the outdoor sun loop. 
        /// </summary>
        public double satSub
        {
            get;
            set;
        }

        /// <summary>
        /// Temperature difference correspondent to the pressure drop on the Suction Gas Return pipe.
        /// </summary>
        public double slpd
        {
            get;
            set;
        }

        /// <summary>
        /// Temperature difference correspondent to the pressure drop on the Discharge pipe.
        /// </summary>
        public double dlpd
        {
            get;
            set;
        }

        /// <summary>
        /// (Not used yet) Useful extra heat of the refrigerant in cycle. dependent on the speed used by the compressor. Required for String racks.
        /// </summary>
        public double heatgain
        {
            get;
            set;
        }

        /// <summary>
        /// (Not used yet) Pressure Difference PD across the system.
        /// </summary>
        public double obbemexPD
        {
            get;
            set;
        }

        /// <summary>
        /// Temperature difference across a pipe mainly used for System Diagram View on the Suction Return Pipe.
        /// </summary>
        public double obbemexDiff
        {
            get;
            set;
        }

        /// <summary>
        /// Ratio of refrigerant mass flow rate between fully saturated suction at the compressor to saturated suction at the rack.
        /// Ratio can not be &lt; 1. 
        /// </summary>
        public double ratio
        {
            get;
            set;
        }	// is mass flow ratio between exit of the HTEvap and end of compression

        /// <summary>
        /// (Not used Yet) Capacity decrease percentage during night time.
        /// </summary>
        public double nightPercent
        {
            get;
            set;
        }

        /// <summary>
        /// Condensing Pressure computed/set at the Condenser ouput.
        /// </summary>
        public double CondensingPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Evaporating Pressure computed/set at the Evaporator output.
        /// </summary>
        public double EvaporatingPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Pressure at Compressor Suction (pressure at Evaporator output + drop on Suction Line pipe).
        /// </summary>
        public double pressSuc
        {
            get;
            set;
        }

        /// <summary>
        /// Compressor Discharge Pressure beginning at the Compressor non return valve. Set/computed with the Condensing Pressure.
        /// </summary>
        public double pressDis
        {
            get;
            set;
        }

        /// <summary>
        /// Load kind: Currently not used.
        /// </summary>
        public double demand
        {
            get;
            set;
        }

        public double minamb
        {
            get;
            set;
        }

        /// <summary>
        /// Commanded Speed in Hertz set by the user in the Speed Optimization Window.
        /// </summary>
        public double SpeedHz
        {
            get;
            set;
        }   //commanded speed from users

        /// <summary>
        /// Capacity given to the unit in % Loaded from the Speed Optimization Window.
        /// </summary>
        public int percentLoaded
        {
            get;
            set;
        }    //capacity given to unit manually

        /// <summary>
        /// LT given by H and Y20.
        /// </summary>	
        public double deltaTSC
        {
            get;
            set;
        }

        /// <summary>
        /// Form Dew Point only: Difference between Condensing Temperature and Glide Temperature chosen where Temperature is given by the Hot End.
        /// </summary>
        public double deltaTHX
        {
            get;
            set;
        }

        /// <summary>
        /// (Not used yet) Temperature of the Suction gas.
        /// </summary>
        public double TLO
        {
            get;
            set;
        } //accumulator

        /// <summary>
        /// The absolute intermediate Pressure for Mussel and Tandem Racks when using economized cycle.
        /// </summary>
        public double IntermAbsPressure
        {
            get;
            set;
        }

        /// <summary>
        /// (Not used yet) Temperature Difference at the hot end cooling loop for Booster racks.
        /// </summary>
        public double HXsh
        {
            get;
            set;
        }

        /// <summary>
        /// Required total Net Capacity by the user for certain operating conditions, required for Show System and for Larger System calculations.
        /// </summary>
        public double totnetcap
        {
            get;
            set;
        }   //total net capacity

        /// <summary>
        /// Load at all temperatures: for Larger systems.
        /// </summary>
        public double baseload
        {
            get;
            set;
        }     //load at all temperatures, for larger systems

        /// <summary>
        /// For Larger Systems Water Condenser: Water entering Temperature set by the user in the Large Systems Window.
        /// </summary>
        public double waterFlowTemp
        {
            get;
            set;
        } //water condenser value for Larger systems.

        /// <summary>
        /// For Larger Systems Air Cooled Condenser: Air outside Temperature set by the user in the Large Systems Window.
        /// </summary>
        public double airOnTemp
        {
            get;
            set;
        } //air condenser value for Larger Systems.

        /// <summary>
        /// Currently not used.
        /// </summary>
        public int capsteps
        {
            get;
            set;
        }	//number of speeds being displayed currently for Displays capacity data

        /// <summary>
        /// Total number of Racks for selection on the Large Systems.
        /// </summary>
        public int numNetunits
        {
            get;
            set;
        } //number of racks in larger system

        /// <summary>
        /// Currently Not used: will be used for multiple ID racks: shows the type of Rack.
        /// </summary>
        public int netkind
        {
            get;
            set;
        } //TWINPAC or megapak

        /// <summary>
        /// Number to indicate the nth selected rack in the current system with respect to the total number of selected racks
        /// for the currently used criteria.
        /// </summary>
        public int number
        {
            get;
            set;
        } //number of rack (eg MegaPak A)

        /// <summary>
        /// Shows the type of selected rack. Possible values: Micro, Twinpak, Booster, Flash, Mussel, Tandem, Mono, Trans, Flash Trans, EVI.
        /// </summary>
        public int evikind
        {
            get;
            set;
        }	//type of rack

        /// <summary>
        /// Check indicator for condition based on Condensing Temperature. <br/>
        /// Declares if the user has selected or entered the Condensing Temperature to be used inside certain critical procedures. <br/>
        /// Also used for applying corrections for discharge line size or pressure drop selection.
        /// </summary>
        public bool useCondTemp
        {
            get;
            set;
        }	//using condensing temperature value instead of pressure value

        /// <summary>
        /// Check indicator for condition based on Evaporating Temerature. <br/>
        /// Declares if the user has selected or entered the Evaporating Temperature to be used inside certain critical procedures. <br/>
        /// Also used for applying corrections for suction line size or pressure drop selection.
        /// </summary>
        public bool useEvapTemp
        {
            get;
            set;
        }	//using evaporating temperature value instead of pressure value

        /// <summary>
        /// Declares if the Intermediate Temperature is used or not.
        /// </summary>
        public bool useIntermTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Useful for <b>Nominal Amount of Heat added in Evaporator (NAHX)</b>, which is normally displayed by wise software.
        /// If this option is used, the inlet Evaporator enthalpy is computed for a pressure equal to Evaporating Pressure but 
        /// for a temperature equal to Evaporating Temperature + Good Use Superheat.
        /// </summary>
        public bool useSGR
        {
            get;
            set;
        }	//if superheat or SGR is being used. Many times the call is made based on this value.

        /// <summary>
        /// Indicates if for this racks wether the user is giving advanced operating conditions or not.
        /// </summary>
        public bool advanced
        {
            get;	//user has decided to not only use net cap... etc but all the various aspects of an ideal rack
            set;
        }

        /// <summary>
        /// Indicates if the condition is based on Liquid Tempertaure or not. If not, the condition is based on Subcooling.
        /// This is used to optimize the solution computation.
        /// </summary>
        public bool useLiq
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if the references are the value at the compressors for the rack.
        /// If not, these values are taken from a wall with so called critical point for the rack.
        /// Note that some capacities are reduced because of pressure drop.
        /// </summary>
        public bool useAll
        {
            get;
            set;
        }

        /// <summary>
        /// (Not used yet) Indicates if the refrigerant falls to the evaporator from the base refrigerant,
        /// for example a booster refrigerant.
        /// </summary>
        public bool useBase
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if the user requires a full net capacity for a given operating conditions. 
        /// Useful for alter parametrization or for Show System.
        /// </summary>
        public bool matchRequirement
        {
            get;
            set;
        }	//if need to match capacity requirements

        /// <summary>
        /// Indicates if there is an error in condition calculation <br/>
        /// True for Any Errort or assertions.
        /// </summary>
        public bool conditError
        {
            get;
            set;
        }	//true for errors

        public GlideRefrigerantProtocol RefrigerantProtocol { get; set; }
        /// <summary>
        /// Total Cooling capacity in (KW) at Medium-Temperature with MPGR.
        /// </summary>
        public double EvapCapacityMT { get; set; }
        /// <summary>
        /// Total Cooling Capacity in (KW) for Low-Temperature with MPGR.
        /// </summary>
        public double EvapCapacityLT { get; set; }
        public double FlashTankTemp { get; set; }
        /// <summary>
        /// Evaporating Temperature at Medium-Temperature for186/MGPR.
        /// </summary>
        public double EvapTempMT { get; set; }
        /// <summary>
        /// Evaporating Tempearature at Low-Temperature for 186/MPGR.
        /// </summary>
        public double EvapTempLT { get; set; }
        public double SystemCoolingCapacity { get; set; }
        public bool IsCO2UnitOpConds { get; set; }
        public bool useEVI { get; set; }
        public bool OptimizedPressureMode { get; set; }
        public MusselEviSetupOptions EviSetup { get; set; }
        public double OptimizedP2 { get; set; }
        public bool IsTranscritMode { get; set; }
        public bool useCO2UnitPressure { get; set; }

        #endregion Public properties 

        #region Protected methods (2)

        /// <summary>
        /// Shifts the saturation temperatures by the line drops on every call. Calling it twice
        /// without first resetting satSuc and satDis through calcPressures would apply the drops
        /// twice.
        /// </summary>
        protected ErrorCode calculateAdvanced(Refrigerant refrig)
        {
            double gtemp;
            double f;
            double c1;
            double c2;
            double ratva;
            bool glideProtocolMidPoint = (RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrig.glide != 'N');

            refrig.cumerror = false;
            ErrorCode ret = ErrorCode.NoError;
            bool correct = true;
            if (advanced)
            {
                satSuc = satSuc - slpd;
                satDis = satDis + dlpd;

                if (useSGR)
                    Superheat = SuctionGasReturnTemperature - satSuc;
                else
                    SuctionGasReturnTemperature = satSuc + Superheat;


                // Pressures and subcooling are recomputed only when a line drop is present. With
                // no drops, the values set by calcPressures stay as they are.
                if (slpd > 0 || dlpd > 0)
                {
                    if (glideProtocolMidPoint)
                    {
                        if (!isTranscrit(refrig))
                        {
                            double newPsuc, newPdis;
                            refrig.getPressFromMid(satDis, out newPdis);
                            pressDis = newPdis;
                            // Subcooling is re-measured from the bubble point at the new discharge
                            // pressure, because the discharge line drop moves that point.
                            f = refrig.p1_t_B(pressDis);	// convert pressDis via bubble point to get the new subcooling
                            satSub = f - LiquidTemperature;
                            refrig.getPressFromMid(satSuc, satDis, satSub, out newPsuc,
                                out newPdis);
                            pressDis = newPdis;
                            pressSuc = newPsuc;
                        }
                    }
                    else
                    {
                        pressSuc = refrig.p1_p_D(satSuc);
                        if (!isTranscrit(refrig))
                        {
                            pressDis = refrig.p1_p_D(satDis);
                            f = refrig.p1_t_B(pressDis);
                            satSub = f - LiquidTemperature;
                        }
                        else
                            satSub = Subcooling;
                    }
                }
                if (correct)
                {
                    // For glide refrigerants, the check uses the dew temperature at
                    // EvaporatingPressure. For pure fluids, it uses the evaporating temperature
                    // directly.
                    if (refrig.glide == 'N')
                        gtemp = EvaporatingTemperature;
                    else gtemp = refrig.p1_t_D(EvaporatingPressure);

                    // good for temperature just check if above useful sht
                    if (UsefulSuperheat + gtemp > SuctionGasReturnTemperature + epsilon)
                    {
                        correct = false;
                        ret = ErrorCode.HighUsefulSht;
                    }

                    // calculate Heat per kg
                    if (correct && (!useAll))
                    {
                        if (isTranscrit(refrig))
                            c1 = refrig.p1_h_L(CoolGasTemperature, pressDis);
                        else
                            c1 = refrig.p1_h_L(LiquidTemperature, pressDis);
                        // for mass
                        c2 = refrig.p1_h_V(gtemp + UsefulSuperheat, EvaporatingPressure);
                        ratva = refrig.p1_h_V(SuctionGasReturnTemperature, pressSuc);
                        // The mass flow ratio follows from the enthalpy rise at suction versus the
                        // rise to the useful-superheat point. For example, with c1 = 250, c2 = 400
                        // and ratva = 420, the ratio is 170 / 150 = 1.133. Values below 1 are
                        // raised to 1.
                        ratio = (ratva - c1) / (c2 - c1);
                        if (ratio < 1) ratio = 1;
                        if (refrig.cumerror)
                        {
                            ret = ErrorCode.NoApplication;
                        }
                    }

                    if ((Superheat + epsilon < UsefulSuperheat) && (!useAll))
                        ret = ErrorCode.HighUsefulSht;
                }
            }
            return ret;
        }

        /// <summary>
        /// Treats the condensing temperature as critical when the dew temperature at pressure + 10
        /// rounds (to 5 decimals) to the current temperature, meaning temperature no longer rises
        /// with pressure. This call also overwrites CondensingPressure or CondensingTemperature,
        /// depending on useCondTemp, in the same way as calcPressures.
        /// </summary>
        public bool IsCondTempCritical(Refrigerant refrig)
        {
            double tdroop;
            double temp, press;
            bool glideProtocolMidPoint = (RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrig.glide != 'N');

            if (refrig.isCO2)
            {
                if (CondensingTemperature < -290)
                    CondensingTemperature = 30;
                if (useCondTemp && CondensingTemperature > refrig.critTemp && CondensingPressure < refrig.critPress) CondensingPressure = refrig.critPress + 1;
            }

            if (!isTranscrit(refrig))
            {
                if (useCondTemp)
                {
                    if (glideProtocolMidPoint)
                    {
                        double midtemp;
                        refrig.getPressFromMid(CondensingTemperature, out temp);
                        temp = temp + 10;
                        refrig.getMidFromPress(temp, out midtemp);
                        tdroop = midtemp;
                    }
                    else
                    {
                        CondensingPressure = refrig.p1_p_D(CondensingTemperature);
                        tdroop = refrig.p1_t_D(CondensingPressure + 10);
                    }
                }
                else
                {
                    if (glideProtocolMidPoint)
                    {
                        double midtemp, dewtemp;
                        refrig.getMidFromPress(CondensingPressure, out dewtemp);
                        CondensingTemperature = dewtemp;
                        press = CondensingPressure + 10;
                        refrig.getMidFromPress(press, out midtemp);
                        tdroop = midtemp;
                    }
                    else
                    {
                        CondensingTemperature = refrig.p1_t_D(CondensingPressure);
                        tdroop = refrig.p1_t_D(CondensingPressure + 10);
                    }
                }

                if (System.Math.Round(tdroop, 5) == System.Math.Round(CondensingTemperature, 5))
                {
                    return true;
                }
                return false;
            }
            else
            {
                // In transcritical operation, this always returns false.
                return false;
            }
        }

        /// <summary>
        /// Recalculates the cycle in a fixed order. Condensing values come first because the bubble
        /// point, liquid temperature and EVI delta-T all read CondensingPressure. The evaporating
        /// side follows, then the intermediate side, then superheat. A null refrigerant returns
        /// false and changes nothing.
        /// </summary>
        protected bool calcPressures(Refrigerant refrig)
        {
            if (refrig == null)
            {
                return (false);
            }

            bool ret;
            double press;
            double basetemp, pbase;
            bool glideProtocolMidPoint = (RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrig.glide != 'N');

            ret = true;

            // For CO2, a condensing temperature below -290 is replaced with 30 before any
            // conversion.
            if (refrig.isCO2)
            {
                if (CondensingTemperature < -290)
                    CondensingTemperature = 30;
                // When a CO2 condensing temperature entered above the critical temperature is
                // paired with a subcritical pressure, the pressure is lifted just above critical
                // so the transcritical test can see the entered state.
                if (useCondTemp && CondensingTemperature > refrig.critTemp && CondensingPressure < refrig.critPress) CondensingPressure = refrig.critPress + 1;
            }
            // In transcritical operation, neither condensing value is derived from the other,
            // because no saturation relation exists there.
            if (!isTranscrit(refrig))
            {
                // The use flag decides which of the temperature/pressure pair is the input; the
                // other one is overwritten.
                if (useCondTemp)
                {
                    if (glideProtocolMidPoint)
                    {
                        refrig.getPressFromMid(CondensingTemperature, out press);
                        CondensingPressure = press;
                    }
                    else
                    {
                        CondensingPressure = refrig.p1_p_D(CondensingTemperature);
                    }
                }
                else
                {
                    if (glideProtocolMidPoint)
                    {
                        double newCondTemp;
                        refrig.getMidFromPress(CondensingPressure, out newCondTemp);
                        CondensingTemperature = newCondTemp;
                    }
                    else
                    {
                        CondensingTemperature = refrig.p1_t_D(CondensingPressure);
                    }
                }
            }
            // Rounds to 13 decimals so that values which differ only by conversion noise compare
            // as equal later, as in IsCondTempCritical.
            CondensingTemperature = System.Math.Round(CondensingTemperature, 13);
            satDis = CondensingTemperature;
            pressDis = CondensingPressure;

            // For a zeotropic blend, subcooling is measured from the bubble point. For pure fluids
            // and in transcritical operation, it is measured from the condensing temperature
            // itself.
            if (refrig.glide == 'N' || isTranscrit(refrig))
            {
                basetemp = CondensingTemperature;
            }
            else
            {
                basetemp = refrig.p1_t_B(CondensingPressure);
            }

            if (!isTranscrit(refrig))
            {
                if (useLiq)
                    Subcooling = basetemp - LiquidTemperature;
                else
                    LiquidTemperature = basetemp - Subcooling;
            }
            else
            {
                // In transcritical operation, the liquid line starts at the gas cooler exit
                // temperature. A value below -275 is replaced with 35.
                LiquidTemperature = CoolGasTemperature;
                if (LiquidTemperature < -275)
                    LiquidTemperature = 35;
            }

            satSub = Subcooling;

            if (useEvapTemp)
            {
                if (glideProtocolMidPoint)
                {
                    double newPdis;
                    double tempDeltaT = Subcooling;

                    if (useEVI)
                    {
                        pbase = refrig.p1_t_D(EvaporatingPressure);
                        // With EVI, the midpoint conversion uses 0.6 of the dew-temperature lift
                        // instead of the subcooling. For example, a condensing dew of 40 and an
                        // evaporating dew of -10 give (40 - -10) * 0.6 = 30.
                        tempDeltaT = (refrig.p1_t_D(CondensingPressure) - pbase) * 0.6; // Suction lines Delta-T
                    }

                    refrig.getPressFromMid(EvaporatingTemperature, CondensingTemperature, tempDeltaT, out press, out newPdis);
                    // pbase always ends up as the evaporating dew temperature. Superheat and
                    // suction gas return below are measured from it, not from a midpoint
                    // temperature.
                    pbase = refrig.p1_t_D(press);
                    EvaporatingPressure = press;
                }
                else
                {
                    EvaporatingPressure = refrig.p1_p_D(EvaporatingTemperature);
                    pbase = EvaporatingTemperature;
                }
            }
            else
            {
                pbase = refrig.p1_t_D(EvaporatingPressure);
                if (glideProtocolMidPoint)
                {
                    double newPdis;
                    double tempDeltaT = Subcooling;

                    if (useEVI)
                    {
                        tempDeltaT = (refrig.p1_t_D(CondensingPressure) - pbase) * 0.6;
                    }

                    refrig.getMidFromPress(EvaporatingPressure, CondensingPressure, tempDeltaT, out press, out newPdis);
                    EvaporatingTemperature = press;
                }
                else
                {
                    EvaporatingTemperature = pbase;
                }
            }

            // TLO and IntermAbsPressure form another input/derived pair; useIntermTemp selects
            // which one is kept.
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

            if (useSGR)
            {
                Superheat = SuctionGasReturnTemperature - pbase;
            }
            else
            {
                SuctionGasReturnTemperature = pbase + Superheat;
            }

            // Outside advanced mode, all superheat is counted as useful.
            if (!advanced)
            {
                UsefulSuperheat = Superheat;
            }
            return ret;
        }
        #endregion Protected methods 

        #region Public methods (8) 

        /// <summary>
        /// calcPressures must run first; the advanced step then applies line drops to the freshly
        /// set saturation values. A false result from calcPressures sets conditError and returns
        /// NoData.
        /// </summary>
        public ErrorCode calculateCycle(Refrigerant refrig)
        {
            bool	ret	=	calcPressures(refrig);
            conditError = (!ret);

            if (conditError)
            {
                return (ErrorCode.NoData);
            }
            if (advanced)
            {
                return (calculateAdvanced(refrig));
            }
            else
            {
                return (ErrorCode.NoError);
            }
        }

        /// <summary>
        /// Recalculates the cycle once under the midpoint protocol, then restores the caller's
        /// protocol. The values not selected as inputs by the use flags end up expressed on the
        /// midpoint basis. For non-glide refrigerants, this does nothing.
        /// </summary>
        public void ConvertDewToMid(Refrigerant refrig)
        {
            if (refrig.glide != 'N')
            {
                GlideRefrigerantProtocol backProtocol = RefrigerantProtocol;
                RefrigerantProtocol = GlideRefrigerantProtocol.MidPoint;
                calculateCycle(refrig);
                RefrigerantProtocol = backProtocol;
            }
        }

        /// <summary>
        /// Mirror of ConvertDewToMid under the dew-point protocol. The previous protocol is
        /// restored even though the values have been recalculated.
        /// </summary>
        public void ConvertMidToDew(Refrigerant refrig)
        {
            if (refrig.glide != 'N')
            {
                GlideRefrigerantProtocol backProtocol = RefrigerantProtocol;
                RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
                calculateCycle(refrig);
                RefrigerantProtocol = backProtocol;
            }
        }

        /// <summary>
        /// Applies a rating preset. It clears the system-view adjustments and makes temperatures
        /// and subcooling the inputs. An ari outside 1..7 applies only these shared resets.
        /// </summary>
        public void setARI(int ari)
        {
            Subcooling = 0;
            satSub = 0;

            // Runs before useSGR is set by the switch, so it derives superheat or suction gas
            // return from the flag's previous value.
            clearSystemView();

            useEvapTemp = true;
            useCondTemp = true;
            useLiq = false;
            switch (ari)
            {
                case 1:
                    {
                        SuctionGasReturnTemperature = 20.0;
                        useSGR = true;
                        break;
                    }
                case 2:
                    {
                        Superheat = 10.0;
                        useSGR = false;
                        break;
                    }
                case 3:
                    {
                        SuctionGasReturnTemperature = 18.33333333333333333;
                        useSGR = true;
                        break;
                    }
                case 4:
                    {
                        Superheat = 11.111111111111111;
                        Subcooling = 8.3333333333333333;
                        satSub = 8.3333333333333333;
                        useSGR = false;
                        break;
                    }
                case 5:
                    {
                        Superheat = 10.0;
                        useSGR = false;
                        break;
                    }
                case 6:
                    {
                        Superheat = 11.1111111111111111;
                        useSGR = false;
                        break;
                    }
                case 7:
                    {
                        Superheat = 5.0;
                        Subcooling = 4.0;
                        satSub = 4.0;
                        useSGR = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// Removes line drops and advanced settings, then re-derives the saturation values,
        /// superheat and useful superheat from the current condensing and evaporating temperatures.
        /// </summary>
        public void clearSystemView()
        {
            advanced = false;
            useAll = true;
            slpd = 0;
            dlpd = 0;
            heatgain = 0;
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
        /// Decides the mode from satDis and pressDis, not from CondensingTemperature and
        /// CondensingPressure. Calls made before calcPressures copies those values (the copy is
        /// near the end of its condensing section) therefore see the previous cycle's discharge
        /// state.
        /// </summary>
        public bool isTranscrit(Refrigerant refrig)
        {
            return refrig.isCO2 && (satDis > refrig.critTemp || pressDis > refrig.critPress);
        }

        #endregion Public methods 

        /// <summary>
        /// At speeds outside the function's range (with an epsilon tolerance), the result is
        /// clamped to the delta-T at the minimum or maximum speed. Each of those end values is a
        /// linear function of ambient.
        /// </summary>
        public double GetDeltaTForCo2Unit(Co2UnitData unitData, double speed)
        {
            double minDeltaT = ambient * unitData.DeltaTMinSpeedFirstDegreeTermCoeff + unitData.DeltaTMinSpeedConstantTerm;
            double maxDeltaT = ambient * unitData.DeltaTMaxSpeedFirstDegreeTermCoeff + unitData.DeltaTMaxSpeedConstantTerm;

            if (speed <= unitData.FunctionMinSpeed - epsilon) return minDeltaT + ambient;
            if (speed >= unitData.FunctionMaxSpeed + epsilon) return maxDeltaT + ambient;

            // Interpolates linearly between the two end values. For example, with a speed range of
            // 50..70, end values of 4 and 8, and a speed of 60, the interpolated part is 0.5 * 4 +
            // 4 = 6. Ambient is then added to that.
            double speedDiff = unitData.FunctionMaxSpeed - unitData.FunctionMinSpeed;
            double deltaTDiff = maxDeltaT - minDeltaT;
            //Linear function (y = mx + b ): 
            //m = deltaTDiff / speedDiff , b = minDeltaT,  for x = (speed - unitData.FunctionMinSpeed) and y = return value
            //noted that ambient temperature is added for DeltaTs because it is later subtracted by WISE
            //when Outdoor Environment form is set as Celcuis
            return (speed - unitData.FunctionMinSpeed) / speedDiff * deltaTDiff + minDeltaT + ambient;
        }

        /// <summary>
        /// Below the switch-point temperature, the discharge pressure is the saturation pressure 3
        /// K above the gas cooler exit. At or above it, the pressure is f(T) plus a triangular
        /// bump.
        /// </summary>
        public double DischAbsPressureForCo2Unit(Co2UnitData unitData, double envMinPressure, Refrigerant refrigerant, double transcriticalSwicthPointTemp, 
            Func<double, double> f)
        {
        
            // The 3 K shift applies only to the subcritical branch. In the transcritical branch,
            // reducedTemp equals CoolGasTemperature.
            double tempScale = (CoolGasTemperature < transcriticalSwicthPointTemp) ? 3 : 0;
            double reducedTemp = CoolGasTemperature + tempScale;
            double dischargePressure;

            if (CoolGasTemperature >= transcriticalSwicthPointTemp)
            {
                //for trancritial
                dischargePressure = f(reducedTemp);
                double minTemp = transcriticalSwicthPointTemp;
                // The bump rises from 0 at the switch point to 4 at the midpoint between the
                // switch point and 30, then falls back to 0 at 30. For example, with a switch
                // point of 20 the midpoint is 25, so T = 22.5 adds 2 and T = 27.5 also adds 2.
                // Above 30 nothing is added.
                double addedPressure = 4;
                double maxTemp = (double)30;
                //interpolation between the switch point and 30
                double middle = minTemp + (maxTemp - minTemp) / 2;
                // When the switch point is above 30, both ranges are empty and no bump is added.
                if (reducedTemp >= minTemp && reducedTemp <= middle)
                    dischargePressure += LinY(reducedTemp, minTemp, 0, middle, addedPressure);
                if (reducedTemp > middle && reducedTemp <= maxTemp)
                    dischargePressure += LinY(reducedTemp, middle, addedPressure, maxTemp, 0);
                //when the result is less than the accepted limit
                if (dischargePressure < unitData.MinTranscriticalGasCoolerPressure)
                    dischargePressure = unitData.MinTranscriticalGasCoolerPressure;
            }
            else
                dischargePressure = refrigerant.p1_p_D(reducedTemp);

            //if greater than the accepted limit
            if (dischargePressure > unitData.MaxGasCoolerPressure)
                dischargePressure = unitData.MaxGasCoolerPressure;
            //if less than the given environmental low limit
            
            if(dischargePressure< envMinPressure)
                dischargePressure = envMinPressure;

            return dischargePressure;
        }

        /// <summary>
        /// Mixes suction vapour with flash-tank vapour in the ratio set by the flash tank's liquid
        /// and vapour enthalpies, then returns the superheat of the mix above
        /// EvaporatingTemperature.
        /// </summary>
        public double CompressorSuperheatFromSuctionSuperheat(Refrigerant refrigerant, double suctionSuperheat, double receiverPressure, double p2)
        {
            // This small offset pushes each state slightly off the saturation line, so the liquid
            // and vapour property calls stay on their own side of it.
            double subscoolingTearFlash = epsilon;
            double receiverSat = refrigerant.p1_t_B(receiverPressure); //bubble temp
            double receiverDew = refrigerant.p1_t_D(receiverPressure); //dew temp
            double flashHLiq = refrigerant.p1_h_L(receiverSat - subscoolingTearFlash, receiverPressure);
            double flashHVap = refrigerant.p1_h_V(receiverDew + subscoolingTearFlash, receiverPressure);
            // At or above the critical pressure, the gas cooler exit is evaluated as vapour. Below
            // it, the exit is evaluated as subcooled liquid.
            double flashSat = p2 >= refrigerant.critPress 
                ? refrigerant.p1_h_V(CoolGasTemperature + subscoolingTearFlash, p2) //supercritical <T, p>,
                : refrigerant.p1_h_L(CoolGasTemperature - subscoolingTearFlash, p2); //subcritical  <T, p>,     
            double intHSuctSup = refrigerant.p1_h_V(EvaporatingTemperature + suctionSuperheat + subscoolingTearFlash, EvaporatingPressure);
            // This ratio is the mass of flash vapour per unit of flash-tank liquid from the energy
            // balance. It is the weight used in the next line.
            double flashVapRatio = (flashSat - flashHLiq) / (flashHVap - flashSat);
            // Weighted average enthalpy: suction vapour counts with weight 1, flash vapour with
            // flashVapRatio. The sum is divided by their total weight.
            double netMassLiquidR2 = (intHSuctSup + flashHVap * flashVapRatio) / (flashVapRatio + 1);
            return refrigerant.p1_t_vH(EvaporatingPressure, netMassLiquidR2) - EvaporatingTemperature;
        }

        /// <summary>
        /// Returns y on the straight line through (ax, ay) and (bx, by). For example, LinY(5, 0, 0,
        /// 10, 4) gives slope 0.4, intercept 0, and result 2. The call needs ax and bx to differ.
        /// </summary>
        protected double LinY(double x, double ax, double ay, double bx, double by)
        {
            // Algorithm: compute the line function 
            //Known (ax, ay), (bx, by) and x --> Find y
            //f(x) = mx + b
            double slope = (by - ay) / (bx - ax);
            double constantTerm = ay - slope * ax;
            return x * slope + constantTerm;
        }

        /// <summary>
        /// Each preset field that is null keeps the current value. Use flags are set before their
        /// values, but no recalculation happens here, so calculateCycle must follow.
        /// </summary>
        public void SetToPreset(OpCondsPreset preset, MeasurementUnits units)
        {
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
            // RequireDewPoint can only switch the protocol to dew point; a preset never sets it
            // back to midpoint.
            if (preset.RequireDewPoint) RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
        }

        /// <summary>
        /// Estimates compressor suction superheat when flash-tank gas is mixed into the suction
        /// stream. The iteration runs only when the injection pressure is at or above
        /// MaxAllowedIntermediatePressure(pressDis). Otherwise the result is unitSuperheat. Either
        /// way, the returned value is never below minSuperHeatAllowed.
        /// </summary>
        public double CompressorSuperheatFromFlashTankBypass(Refrigerant refrigerant, double unitSuperheat, double injectionPressure, 
            double volEfficiency, double intermediateVolEfficiency, double effDisplacement, double minSuperHeatAllowed = 2)
        {
            // Holds an absolute temperature, not a superheat. EvaporatingTemperature is subtracted
            // again only at the return.
            double inSuctSuperheat = unitSuperheat + EvaporatingTemperature;
            int numIterations = 0;

            // Uses pressDis, so the discharge pressure must already be set (for example by
            // calcPressures) before this call.
            if (injectionPressure >= MaxAllowedIntermediatePressure(pressDis))
            {
                double flashSatVapor = inSuctSuperheat;
                // Sits 0.003 above the dew temperature so the property call evaluates a point just
                // on the vapour side of saturation.
                double flashGasTemperature = refrigerant.p1_t_D(injectionPressure) + 0.003;
                double fVolFlashGas = refrigerant.p1_v_V(flashGasTemperature, injectionPressure);
                double fVolVapFlash = refrigerant.p1_v_V(flashSatVapor, EvaporatingPressure);
                // Picks the vapour or the liquid enthalpy function depending on whether the
                // specific volume is at or above the critical volume.
                double flashHVapor = fVolFlashGas >= refrigerant.critVol ?
                    refrigerant.p1_h_V(flashGasTemperature, injectionPressure) : refrigerant.p1_h_L(flashGasTemperature, injectionPressure);

                double flashHSatVapour = fVolVapFlash >= refrigerant.critVol ?
                    refrigerant.p1_h_V(flashSatVapor, EvaporatingPressure) : refrigerant.p1_h_L(flashSatVapor, EvaporatingPressure);
                
                // The intermediate-port term does not depend on the loop variable, so it is
                // computed once outside the loop.
                double interDS = effDisplacement * intermediateVolEfficiency / fVolFlashGas;
                double massFlowRatioOfSatVapourCom = refrigerant.computeVapourQualityInFlashTank(CoolGasTemperature, pressDis, flashGasTemperature);
                double gamma = 1;

                // Iterates until the two flash-tank mass estimates agree within 0.1 %.
                while (Math.Abs(gamma) > 0.001)
                {
                    double fSucVol = refrigerant.p1_v_V(inSuctSuperheat, EvaporatingPressure);
                    double suctionH = fSucVol >= refrigerant.critVol ?
                    refrigerant.p1_h_V(inSuctSuperheat, EvaporatingPressure) : refrigerant.p1_h_L(inSuctSuperheat, EvaporatingPressure);

                    double suctionDS = effDisplacement * volEfficiency / fSucVol;

                    double totalDS = suctionDS + interDS;
                    // Compressor mass is the vapour fraction of the total swept mass minus what
                    // enters through the intermediate port.
                    double fmassCom = massFlowRatioOfSatVapourCom * totalDS - interDS;
                    double fmassFlashTankCalc = (suctionDS * suctionH - fmassCom * flashHVapor) / flashHSatVapour;
                    double fmassFlashTank = suctionDS - (massFlowRatioOfSatVapourCom * totalDS - interDS);
                    // The mixed suction enthalpy is recomputed from the flash-tank and compressor
                    // streams and then converted back to a temperature for the next pass.
                    suctionH = (fmassFlashTank * flashHSatVapour + fmassCom * flashHVapor) / suctionDS;
                    inSuctSuperheat = refrigerant.p1_t_pH(EvaporatingPressure, suctionH);
                    numIterations++;
                    // Gamma is the relative mismatch between the enthalpy-balance estimate and the
                    // mass-balance estimate of the flash-tank flow.
                    gamma = Math.Abs((fmassFlashTankCalc / fmassFlashTank) - 1);
                    // Forces an exit after at most 10 passes. When this cap ends the loop, the
                    // last estimate is returned even if it has not converged.
                    if (numIterations > 9)
                        gamma = 0;
                }
            }
            return Math.Max(inSuctSuperheat - EvaporatingTemperature, minSuperHeatAllowed);
        }

        /// <summary>
        /// Clamps the discharge pressure to the range 100..120 before applying the line, so the
        /// result always lies between 54 and 60. For example, a discharge of 110 gives -33 + 90 =
        /// 57, anything at or below 100 gives 60, and anything at or above 120 gives 54.
        /// </summary>
        public static double MaxAllowedIntermediatePressure(double dischargePressure)
        {
            var dischargeLim = Math.Min(Math.Max(dischargePressure, 100), 120);
            return -0.3 * dischargeLim + 90;
        }
    }
}
