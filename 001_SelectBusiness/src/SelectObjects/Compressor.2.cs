/*
 * Models one compressor and turns operating conditions into performance values. calculate copies
 * the caller's OpConditions, applies mode-specific rules and hands the copy to calcComp. calcComp
 * either runs doCalc once against the full-load table in data or, for digital models below 100
 * percent, runs it against two loaded tables and interpolates between them. doCalc writes every
 * result into the shared value store through setValue, so each later doCalc overwrites the one
 * before, and a caller that needs both must snapshot with new PerfData(performanceValues) in
 * between. Iterative helpers solve intermediate pressures and liquid temperatures for injection
 * models, and further methods build envelope lists, result tables, part-load percentages and a
 * best CO2 discharge pressure.
 */
using SelectBusiness.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// The full-load table lives in data, and the capability queries below read it without a null
    /// check, so data must be set before any of them runs. The part-load tables loaded66 and
    /// loaded33 stay null unless assigned after construction. Whether they are set decides the
    /// digital interpolation scheme and, when there is no CapControlData, whether the model counts
    /// as capacity controlled at all.
    /// </summary>
    public class Compressor : BaseModel, ICloneable
    {
        #region Class Variables

        /// <summary>
        /// Lowest superheat that calculate accepts for CO2 in condensing-unit mode; 2 K applies to
        /// models that are not IsMusselType.
        /// </summary>
        public const double CO2_UNIT_MINIMUM_SUPERHEAT = 2d;
        /// <summary>
        /// Lowest CO2 condensing-unit superheat for IsMusselType models. The same 0.1 also serves
        /// as the subcooling tolerance in doCalc, the convergence threshold in
        /// computeLiquidOutWithEconomizer and the temperature step in
        /// computeLiquidOutWithDefaultSetup, so changing it changes all four.
        /// </summary>
        public const double CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT = 0.1;
        /// <summary>
        /// Small temperature offset added to vapour temperatures at the intermediate pressure and
        /// subtracted from liquid temperatures in the pressure solvers.
        /// computeLiquidOutWithFlashTank also adds it to retry a p1_v_V lookup that returned -999.
        /// </summary>
        private const double SATURATION_TWEAK = 0.003;
        private const double hIncreasePowerRatio = 1d;
        /// <summary>
        /// Tolerance for the superheat comparison in calcComp, the positive-value guard in build_in
        /// and the intermediate pressure ceiling in doCalc. The two liquid-out solvers declare a
        /// local epsilon of 0.00001 that hides this one.
        /// </summary>
        private const double epsilon = 0.0001;
        /// <summary>
        /// Offset from Celsius to Kelvin, used by the method-1 polynomial, voleff form 2 and closs
        /// forms 2 and 3.
        /// </summary>
        private const double KELVIN = 273.15;
        /// <summary>
        /// Square root of three, used by crcur to turn input power and voltage into its second
        /// current component.
        /// </summary>
        private double ROOT3 = Math.Sqrt(3d);

        public int bks_idx;                 // index to base table at load time
        public int id_66or50;               // index of 66% or 50% table
        public int id_33;                   // index of 33% table

        public int nonUniqueId;             // this is the index of the compressor in all its variations
        public int elecInd;                 // index for electrical info at BackSide

        public Boolean useFlashTank;        // Flag to consider different injection pressure (if both available)

        /// <summary>
        /// Full-load performance table. doCalc takes it as input, but it also reads its comp_typ,
        /// comp_sub_typ, valid_data, status and subcooling directly, even while a part-load table
        /// is being calculated.
        /// </summary>
        public PerformanceData data;        // Platform to download data from registry

        /// <summary>
        /// The loading tables form two schemes. loaded66 alone means a 50 percent table
        /// interpolated up to 100. loaded66 together with loaded33 means points at 33, 66 and 100
        /// percent. EnvelopeList, calcComp and calculateLoading all branch on which of these is
        /// null.
        /// </summary>
        public PerformanceData loaded66;    // Empty, but assign for 66% or 50% table
        public PerformanceData loaded33;    // Empty, but assign for 33% table

        // Correction factors coming from backside
        public double factor_cap;
        /// <summary>
        /// factor_cap, factor_pel and factor_i multiply capacity and mass flow, power, and current
        /// at the end of doCalc, after every thermodynamic step. A factor_pel above 1 together with
        /// a 60 Hz supply also raises the displacement.
        /// </summary>
        public double factor_pel;
        public double factor_i;

        public int systemDesignCode = 0;    // This is the value of component system design code

        #endregion Class Variables

        #region Constructor

        /// <summary>
        /// New Constructor with reference to performance data sheets
        /// </summary>
        public Compressor(
            String aName,
            int uniqueID,           // PrimaryKey (MOD_ID)
            int performanceIndex,   // BKS_IDX (PRF_ID)
            int load66Index,        // 66% or 50% IDX
            int load33Index,        // 33% to 50% Index
            int aNonUniqueId,
            int idRoc,              // Index for compPhotos table - mech tab
            int elecIndex,          // Index for compPhotos table - elec tab
            int idDrawing2d,        // Index for combo comdrw table
            int idDrawing3d,        // Index for combo comdrw table
            int idDrawingPr,        // Index for combo comdrw table
            string introTextId,     // Introduction text index

            double capacityFactor,  // Factor Cap
            double powerFactor,     // Factor Pel
            double currentFactor,   // Factor I

            int standardConditions, // Standard conditions associated with the compressor

            String pssKey,          // Spare parts key
            String pdoKey,          // Documentation key
            int pubStatus,           // Publication status: Internal, Official/Preliminary, Out of production

            int systemDesign //system design code
            )
        {
            modelName = aName; //e.g., ZP100 3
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
            factor_cap = capacityFactor; // ratio between real value and backside value
            factor_pel = powerFactor; // ratio between real value and backside value
            factor_i = currentFactor; // ratio between real value and backside value
            stdCond = standardConditions; //e.g. Eurovent AC

            // The part-load tables start null. Until they are assigned, a model without
            // CapControlData reports noCapControl, and EnvelopeList and calcComp use data alone.
            loaded66 = null;
            loaded33 = null;

            SparePartsKey = pssKey;
            DocumentationKey = pdoKey;
            publicationStatus = pubStatus;
            systemDesignCode = systemDesign;
        }

        #endregion Constructor

        #region Interpolated Envelope Calculations

        /// <summary>
        /// Cache of interpolated envelope lists keyed by loading percentage. Only EnvelopeList adds
        /// entries, for loadings from 33 (or 50) up to 99. Nothing here removes them except the
        /// setter, so a cached list keeps reflecting the tables that were present when it was first
        /// built.
        /// </summary>
        private Dictionary<int, List<Envelope>> _interpolatedEnvelopes;
        /// <summary>
        /// Creates the dictionary on first read so EnvelopeList can index it without a null check.
        /// </summary>
        private Dictionary<int, List<Envelope>> InterpolatedEnvelopes
        {
            get { return _interpolatedEnvelopes ?? (_interpolatedEnvelopes = new Dictionary<int, List<Envelope>>()); }
            set { _interpolatedEnvelopes = value; }
        }

        /// <summary>
        /// Picks the first envelope in the loading's list whose IsAsercomEnvelope flag is set, or
        /// null when none has it. For digital models below 100 percent the interpolated list is
        /// searched.
        /// </summary>
        public Envelope GetAsercomEnvelope(int loading)
        {
            return EnvelopeList(loading).FirstOrDefault(envelope => envelope.IsAsercomEnvelope);
        }

        /// <summary>
        /// Returns the envelope list for the given loading. For digital compressors
        /// below 100 percent the envelopes between the loaded tables are interpolated.
        /// </summary>
        /// <returns></returns>
        public List<Envelope> EnvelopeList(int loading)
        {
            if (isDigital() && loading < 100)
            {
                // Cached lists are returned first, so a loading computed once is not interpolated
                // again, even if the tables change later.
                if (InterpolatedEnvelopes.ContainsKey(loading))
                {
                    return InterpolatedEnvelopes[loading];
                }

                // loading<33         -> loaded33.enveloppeList
                // loading<66         -> interpolate loaded33 to loaded66
                // otherwise          -> interpolate loaded66 to 100
                if (loaded33 != null && loaded66 != null)
                {
                    // Below 33 the lowest table's list is returned directly and is not cached.
                    if (loading < 33)
                    {
                        return loaded33.envelopeList;
                    }
                    if (loading >= 33 && loading < 66)
                    {
                        // Passes both lists with their table loadings, 33 and 66, and the target
                        // loading, so DigitalEnvelope can place the target between them.
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded33.envelopeList, 33, loaded66.envelopeList, 66, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                    if (loading >= 66 && loading < 100)
                    {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded66.envelopeList, 66, data.envelopeList, 100, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                }

                if (loaded33 == null && loaded66 != null)
                {
                    if (loading < 50)
                    {
                        return loaded66.envelopeList;
                    }
                    if (loading >= 50 && loading < 100)
                    {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded66.envelopeList, 50, data.envelopeList, 100, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                }
            }

            return data.envelopeList;
        }
        #endregion Interpolated Envelope Calculations

        #region Performance Calculations

        /// <summary>
        /// Same as the three-argument form, with adjustment to the requirement allowed.
        /// </summary>
        public override ErrorCode calculate(OpConditions conditions, ProductClass mode)
        {
            return calculate(conditions, mode, true);
        }

        /// <summary>
        /// Works on a copy, so adjustToRequirement and the mode rules below never change the
        /// caller's conditions. rat stays 1 except in Compressor mode, where the copy's ratio is
        /// passed on, and doCalc divides capacity by it when it exceeds 1. Error codes below 7
        /// count as success throughout this class.
        /// </summary>
        public override ErrorCode calculate(OpConditions conditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            double rat = 1d;

            // missing refrigerant data - bail out
            if (!refrigerant.DataAvailable)
            {
                return ErrorCode.NoData;
            }

            OpConditions opConditions = new OpConditions(conditions);

            // only adjust to requirement this psat values is not coming from advanced conditions view
            if (opConditions.matchRequirement && shouldAdjustToRequirement)
            {
                // Runs on the copy before the mode rules, so the mode rules see any values it
                // sets.
                adjustToRequirement(opConditions, mode);
            }

            if (mode == ProductClass.CondUnit)
            {
                // Condensing units drop any user subcooling for non-CO2 refrigerants. They compute
                // with useAll set and both line pressure drops at zero, so calcComp skips the
                // useful-superheat check and doCalc skips the capacity ratio step.
                if (!(opConditions.satSub == 0.0) && !refrigerant.isCO2)
                {
                    opConditions.Subcooling = 0.0; opConditions.satSub = 0.0;
                }
                opConditions.useAll = true;
                opConditions.slpd = 0.0;
                opConditions.dlpd = 0.0;
                if (refrigerant.isCO2)
                {
                    // Example: a CO2 unit at 1.5 K superheat returns LowSuperheat for an ordinary
                    // model but passes for an IsMusselType model, whose limit is 0.1 K.
                    if (opConditions.Superheat < (IsMusselType ? CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT : CO2_UNIT_MINIMUM_SUPERHEAT))
                    {
                        return ErrorCode.LowSuperheat;
                    }
                }
            }
            else if (mode == ProductClass.HeatPump)
            {
                // clearSystemView changes only the copy.
                opConditions.clearSystemView();
            }
            else if (mode == ProductClass.Compressor)
            {
                rat = opConditions.ratio;
            }
            
            // do calc
            calcComp(opConditions, rat, mode);
                            
            // HeatPump performance, values from backside
            if (mode == ProductClass.HeatPump && (Int32)errorCode < 0x7 && getValue(Params.Power) != 0.0)
            {
                // For heat pumps that succeed with non-zero power, the order matters: the table
                // COP must be saved to RefCop before COP is overwritten with heating capacity
                // divided by power.
                setValue(Params.RefCop, getValue(Params.COP));
                setValue(Params.COP, getValue(Params.HeatingCapacity) / getValue(Params.Power));
            }

            return errorCode;
        }
        #endregion Performance Calculations

        #region Compressor Data Model

        /// <summary>
        /// ECO3K counts as ECO here. That is why doCalc zeroes subcooling for both and then
        /// restores it for ECO3K.
        /// </summary>
        public bool isECO()
        {
            return (data.comp_sub_typ == CompressorSubType.ECO3K)
                || (data.comp_sub_typ == CompressorSubType.ECO);
        }

        public bool isBigStream()
        {
            return data.comp_sub_typ == CompressorSubType.BIG_STREAM_TL_VSS;
        }

        /// <summary>
        /// Equation types 3, 4, 8 and 9 are the injection types. doCalc gives them a separate
        /// branch with intermediate pressure and subcooler outputs.
        /// </summary>
        public override bool isEVI()
        {
            return (data.valid_data == 3 || data.valid_data == 4
                 || data.valid_data == 8 || data.valid_data == 9);
        }

        public override bool isTL()
        {
            return data.comp_typ == CompressorType.TL;
        }

        public bool isDC()
        {
            return data.comp_sub_typ == CompressorSubType.DEMAND_COOLING;
        }

        /// <summary>
        /// Bit 0 of data.status marks a preliminary model. Bits 1, 2, 3 and 4 are read by isCert,
        /// IsCoeffsAreInDewPoint and getRestriction.
        /// </summary>
        public override bool isPrelim()
        {
            return ((data.status % 2) != 0);
        }

        /// <summary>
        /// Digital = Capacity Control 1 and 2.
        /// </summary>
        public override CapControlMethod capacityControl()
        {
            // CapControlData, when present, decides the method on its own. Otherwise a model
            // counts as method102 only if it has a loaded66 table, the DIGITAL sub-type flag and a
            // type other than SCROLL; every other model has no capacity control.
            if (data?.CapControlData != null)
            {
                return data.CapControlData.CapControlKind;
            }

            if (loaded66 != null && data.comp_sub_typ.HasFlag(CompressorSubType.DIGITAL) && data.comp_typ != CompressorType.SCROLL)
            {
                return CapControlMethod.method102;
            }
            return CapControlMethod.noCapControl;
        }

        public override bool hasCapControl()
        {
            return capacityControl() != CapControlMethod.noCapControl;
        }

        /// <summary>
        /// Both method101 and method102 count as digital; capacityControl is evaluated separately
        /// for each comparison.
        /// </summary>
        public override bool isDigital()
        {
            return (capacityControl() == CapControlMethod.method101 || capacityControl() == CapControlMethod.method102);
        }

        /// <summary>
        /// Relies on the numeric order of CapControlMethod: any value above zero and below method5
        /// counts as variable speed, so inserting or reordering enum members changes this result.
        /// </summary>
        public override bool isVariableSpeed()
        {
            return (capacityControl() > 0 && capacityControl() < CapControlMethod.method5);
        }

        /// <summary>
        /// Needs a power supply at 50 Hz and bit 1 of data.status; a null powerSupply gives false.
        /// </summary>
        public override bool isCert()
        {
            return (powerSupply != null && powerSupply.frequency == 50 && ((data.status & 2) != 0));
        }

        public override bool isOfficialModel()
        {
            // Only publication status 1 counts as official.
            return (publicationStatus == 1);
        }

        /// <summary>
        /// data.disp is scaled twice. With a 60 Hz supply and factor_pel above 1 it is multiplied
        /// by 1.2 (synchronous) or 1.2069. For variable-speed or inverter models it is also
        /// multiplied by RequiredHzSpeed over the supply frequency. Example: disp 0.02 on a 50 Hz
        /// supply at RequiredHzSpeed 75 gives 0.02 × 1.5 = 0.03.
        /// </summary>
        public double displacement()
        {
            double disp = data.disp; // in liters
            double freq_corr = 1.0;

            if (powerSupply.frequency == 60 && factor_pel > 1)
            {
                disp = disp * (IsSynchronous() ? 1.2 : 1.2069);
            }
            if (isVariableSpeed() || isInverter())
            {
                // A required speed of zero or less is replaced by 50 and written back to
                // RequiredHzSpeed, so calling displacement can change the speed doCalc uses later.
                if (RequiredHzSpeed <= 0)
                {
                    RequiredHzSpeed = 50;
                }
                // Example: a 60 Hz supply with 90 Hz required gives a correction of 1.5.
                freq_corr = RequiredHzSpeed / powerSupply.frequency;
            }
            return disp * freq_corr; // in liters
        }

        public double getSweptVolume()
        {
            // Worked example: a displacement of 0.03 becomes 0.03 × 60 = 1.8; dividing by 3000 rpm
            // gives 0.0006, and × 1e6 gives 600. Variable-speed models divide by RequiredRpmSpeed
            // instead of NominalSpeed.
            double vsw = displacement() * (3600d / 60d); // displacement in m3/h, for liters we need *(1000/1000)
            if (isVariableSpeed())
            {
                vsw = vsw / RequiredRpmSpeed; // rpm nominal in select - 3000
            }
            else
            {
                vsw = vsw / NominalSpeed; // rpm nominal in select - 3000
            }
            vsw = vsw * 1e6; // in cc
            return vsw;
        }

        public override double getVSpeed()
        {
            double speed = data.speed;
            // Only method1 speeds are divided by 60; all other methods return data.speed as
            // stored.
            if (capacityControl() == CapControlMethod.method1) { speed = speed / 60; }
            return speed;
        }

        public override double getVNom()
        {
            // A model nominal voltage of zero or less falls back to the power supply's nominal
            // voltage.
            if (nominalVoltage <= 0)
            {
                return powerSupply.nominalVoltage;
            }
            return nominalVoltage;
        }

        public bool IsCoeffsAreInDewPoint()
        {
            // Bit 2 (value 4) of data.status marks dew-point coefficients. doCalc reads the same
            // meaning from bit 2 of coeffStatus[0] instead.
            return ((data.status & 4) != 0);
        }

        public override RestrictionType getRestriction()
        {
            // The checks run in a fixed order. A model with bits 3 and 4 both set reports
            // A2LRestriction, and a preliminary model reports AGLRestriction only when neither
            // restriction bit is set.
            if ((data.status & 8) != 0)
            {
                return RestrictionType.A2LRestriction;
            }
            if ((data.status & 16) != 0)
            {
                return RestrictionType.A2LRestriction2022;
            }
            if (isPrelim())
            {
                return RestrictionType.AGLRestriction;
            }
            return RestrictionType.None;
        }

        public bool IsCoeffsAreEmpty(Params param)
        {
            // Returns true when every coefficient is zero, which also covers an empty array. For
            // variable-speed models the array includes the CapControlData coefficients that
            // getCoefficients appends.
            double[] coefficents = getCoefficients(param);

            foreach (var coefficent in coefficents)
            {
                if (coefficent != 0)
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsCoeffsAreImperial()
        {
            // A non-negative coeffStatus[0] is read as a bit set whose bit 0 marks imperial; when
            // it is -1, coeffStatus[3] equal to 1 decides. Example: {1, 0, 0, 0} is imperial
            // through bit 0 and {-1, 0, 0, 1} through entry 3. An array whose length is not 4 is
            // never imperial.
            if (data.coeffStatus.Length == 4)
            {
                if (data.coeffStatus[0] > -1 && (data.coeffStatus[0] & 1) == 1)     // Mixed, at least one coefficient imperial
                {
                    return true;
                }
                else if (data.coeffStatus[0] == -1 && (data.coeffStatus[3] == 1))   // Imperial, all coefficients Imperial
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only method1 and method2 models are converted; any other model gets 20 zeros.
        /// Coefficients come from getCoefficients, are converted between unit systems or reordered
        /// with shiftToEnglishOrder, and then get parameter-specific scaling. Here a set counts as
        /// imperial when coeffStatus[0] is non-negative with bit 0 set, or when coeffStatus[3]
        /// equals 1. Unlike IsCoeffsAreImperial, this test does not check the array length.
        /// </summary>
        public double[] getVS20Coefficients(Params param, MeasurementUnits units)
        {
            double[] list = new double[20];

            if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
            {
                // Check for BTU/H or W
                var isCoeffsAreImperial = (((data.coeffStatus[0] & 1) == 1) && (data.coeffStatus[0] > -1)
                                || (data.coeffStatus[3] == 1) && (data.coeffStatus[3] > -1));

                if (isCoeffsAreImperial)
                {
                    if (units == MeasurementUnits.SI)
                    {
                        list = CoefficientConversions.convertToSI(getCoefficients(param), isTL(), true);
                    }
                    else
                    {
                        list = CoefficientConversions.shiftToEnglishOrder(getCoefficients(param));
                    }
                }
                else
                {
                    if (units == MeasurementUnits.Imperial)
                    {
                        list = CoefficientConversions.convertToImperial(getCoefficients(param), isTL(), true);
                    }
                    else
                    {
                        list = CoefficientConversions.shiftToEnglishOrder(getCoefficients(param));
                    }
                }

                if (param == Params.Capacity)
                {
                    // Mussel
                    if (data.valid_data == 8)
                    {
                        // For equation type 8, doCalc turns the capacity coefficients into an
                        // intermediate temperature, so they are converted like a temperature:
                        // every term is scaled by 5/9 and the constant becomes c0 × 5/9 − 160/9,
                        // which equals (c0 − 32) × 5/9. Example: c0 = 50 becomes 27.78 − 17.78 =
                        // 10.
                        if (isCoeffsAreImperial)
                        {
                            if (units == MeasurementUnits.SI)
                            {
                                // when imperial we have to shift the war first
                                double cteTemp = list[0] * (5.0 / 9.0) - (160.0 / 9.0);
                                list = list.Select(n => n * (5.0 / 9.0)).ToArray();
                                list[0] = cteTemp;
                            }
                        }
                        else
                        {
                            if (units == MeasurementUnits.Imperial)
                            {
                                // The reverse direction: every term times 9/5 and the constant
                                // plus 32, so c0 = 10 becomes 50.
                                double cteTemp = list[0] * (9.0 / 5.0) + 32.0;
                                list = list.Select(n => n * (9.0 / 5.0)).ToArray();
                                list[0] = cteTemp;
                            }
                        }
                    }
                    // not mussel
                    else
                    {
                        // For other types, bit 1 of coeffStatus[0] marks percentage coefficients,
                        // divided by 1000 for SI and multiplied by 3.4121 for imperial. Bit 0
                        // marks imperial coefficients, scaled by 0.000293 for SI. A status of
                        // exactly 0 is scaled by 3412.14 for imperial. The first matching branch
                        // wins, so a status with both bits set takes the percentage factor.
                        if ((data.coeffStatus[0] & 2) == 2 && units == MeasurementUnits.SI) // if it's percentage
                        {
                            list = list.Select(n => n / 1000.0).ToArray();
                        }
                        else if ((data.coeffStatus[0] & 1) == 1 && units == MeasurementUnits.SI) // if it's imperial
                        {
                            list = list.Select(n => n * 0.000293).ToArray();
                        }
                        else if (data.coeffStatus[0] == 0 && units == MeasurementUnits.Imperial)
                        {
                            list = list.Select(n => n * 3412.14).ToArray();
                        }
                        else if ((data.coeffStatus[0] & 2) == 2 && units == MeasurementUnits.Imperial)
                        {
                            list = list.Select(n => n * 3.4121).ToArray();
                        }
                    }
                }
                else if (param == Params.Power)
                {
                    // The condition holds whenever either of the two low bits of coeffStatus[1] is
                    // set; such power coefficients are divided by 1000 for SI output. A status of
                    // exactly 0 is multiplied by 1000 for imperial output.
                    if ((data.coeffStatus[1] & 3) != 0 || (data.coeffStatus[1] & 1) != 0)
                    {
                        // so if one of the coefficient is complete in watts
                        // then we are going to divide it by 1000 to convert to kw
                        // if the unit is SI, if not don't
                        if (units == MeasurementUnits.SI)
                        {
                            list = list.Select(n => n / 1000).ToArray();
                        }
                    }
                    // transform SI to Imperial
                    if (data.coeffStatus[1] == 0 && units == MeasurementUnits.Imperial)
                    {
                        list = list.Select(n => n * 1000).ToArray();
                    }
                }
                // convert mass flow rates
                else if (param == Params.MassFlow)
                {
                    // doCalc turns type 3 mass-flow coefficients into the intermediate dew
                    // temperature, so they get the same temperature-style conversion as the type 8
                    // capacity coefficients above.
                    if (data.valid_data == 3)
                    {
                        if (isCoeffsAreImperial)
                        {
                            if (units == MeasurementUnits.SI)
                            {
                                // when imperial we have to shift the war first
                                double cteTemp = list[0] * (5.0 / 9.0) - (160.0 / 9.0);
                                list = list.Select(n => n * (5.0 / 9.0)).ToArray();
                                list[0] = cteTemp;
                            }
                        }
                        else
                        {
                            if (units == MeasurementUnits.Imperial)
                            {
                                double cteTemp = list[0] * (9.0 / 5.0) + 32.0;
                                list = list.Select(n => n * (9.0 / 5.0)).ToArray();
                                list[0] = cteTemp;
                            }
                        }
                    }
                    else
                    {
                        // Here coeffStatus[3] is compared as a code, not tested as bits. Code 1 is
                        // scaled by 0.126 for SI. Code 0 is scaled by 1000 for SI or by 7936.64
                        // for imperial. Code 2 is scaled by 7.9366 for imperial. Other
                        // combinations pass through unchanged.
                        if (data.coeffStatus[3] == 1 && units == MeasurementUnits.SI)
                        {
                            list = list.Select(n => n * 0.126).ToArray();
                        }
                        if (data.coeffStatus[3] == 0 && units == MeasurementUnits.SI)
                        {
                            list = list.Select(n => n * 1000).ToArray();
                        }
                        if (data.coeffStatus[3] == 0 && units == MeasurementUnits.Imperial)
                        {
                            list = list.Select(n => n * 7936.64).ToArray();
                        }
                        if (data.coeffStatus[3] == 2 && units == MeasurementUnits.Imperial)
                        {
                            list = list.Select(n => n * 7.9366).ToArray();
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the table's own array for the parameter, not a copy, so callers that modify it
        /// change data. For variable-speed models the CapControlData array is appended, or ten
        /// zeros when there is no CapControlData. A parameter other than the four listed yields ten
        /// zeros, or twenty for variable-speed models.
        /// </summary>
        public double[] getCoefficients(Params param)
        {
            double[] ret = new double[10];
            double[] retVar = new double[10];
            if (param == Params.Capacity)
            {
                ret = data.coeffCap;
                if (data.CapControlData != null)
                {
                    retVar = data.CapControlData.capacity;
                }
            }
            else if (param == Params.Current)
            {
                ret = data.coeffI;
                if (data.CapControlData != null)
                {
                    retVar = data.CapControlData.current;
                }
            }
            else if (param == Params.Power)
            {
                ret = data.coeffPel;
                if (data.CapControlData != null)
                {
                    retVar = data.CapControlData.power;
                }
            }
            else if (param == Params.MassFlow)
            {
                ret = data.coeffMf;
                if (data.CapControlData != null)
                {
                    retVar = data.CapControlData.massFlow;
                }
            }

            // if it is not VS we just return the array
            if (!isVariableSpeed())
            {
                return ret;
            }

            return ret.Concat(retVar).ToArray();
        }
        #endregion Compressor Data Model

        #region CalcComp

        /// <summary>
        /// Linear interpolation between the snapshot aPerf (the lower table) and the current values
        /// (the upper table, from the most recent doCalc). Example: a snapshot capacity of 6, a
        /// current capacity of 10 and a proportion of 0.5 give 6 + 0.5 × 4 = 8; a proportion of 0
        /// returns the snapshot value.
        /// </summary>
        private double scaledValue(Params kind, PerfData aPerf, double proportion)
        {
            double val1 = getValue(kind);
            double val2 = aPerf.getValue(kind);
            return val2 + proportion * (val1 - val2);
        }

        /// <summary>
        /// Chooses between a single doCalc run and the part-load scheme, then stores the code in
        /// errorCode and performanceValues. Any code of 7 or more zeroes Params 1 to 25, except
        /// that a condensing unit keeps its values for IntermediatePressValueNotAllowedInjMf. Swept
        /// volume and displacement are written last, after any reset, so they are present even on
        /// error.
        /// </summary>
        private ErrorCode calcComp(OpConditions opConditions, double rat, ProductClass mode = ProductClass.Compressor)
        {
            ErrorCode ret;

            // uses calculated load if it has been adjusted to a requirement, 
            // otherwise uses user defined loading
            var percentLoaded = opConditions.percentLoaded;
            // requiredLoading holds the rounded percentage last stored by calculateLoading; it
            // replaces the user's loading only when matchRequirement is set.
            if (opConditions.matchRequirement)
            {
                percentLoaded = requiredLoading;
            }

            if (isDigital())
            {
                setValue(Params.PercentLoaded, percentLoaded);
            }

            // check how close useful SH is supposed to be to true SH value
            if (opConditions.Superheat + epsilon < opConditions.UsefulSuperheat + opConditions.slpd && !opConditions.useAll)
            {
                // Useful superheat plus suction line pressure drop may not exceed the actual
                // superheat by more than epsilon unless useAll is set. Example: superheat 8,
                // useful superheat 6 and slpd 3 give 9 > 8, so the result is HighUsefulSht and no
                // calculation runs.
                ret = ErrorCode.HighUsefulSht;
            }
            else if (this.capacityControl() == CapControlMethod.method102 && percentLoaded < 100)
            {
                // Part-load interpolation for method102 below 100 percent. Each doCalc overwrites
                // the shared values, so the lower point is copied into aPerf before the upper
                // table runs, and scaledValue then blends the two.
                ret = ErrorCode.NoError;

                double proportion = 1.0;
                PerfData aPerf = null;

                // Three-table scheme, traced. At 50 percent, loaded33 runs and is snapshotted with
                // proportion 16.67; then loaded66 runs and dividing by 33.33 gives 0.5. At 80
                // percent the first step is skipped: loaded66 runs and is snapshotted, data runs,
                // and the proportion is (80 − 66.66) / 33.33 ≈ 0.40. At exactly 33, only loaded33
                // runs and the check below leaves it unscaled. Below 33 the result is LowLoading,
                // with no calculation.
                if (this.loaded33 != null)
                {
                    // 33.33 - 66.6
                    if (percentLoaded < 33)
                    {
                        ret = ErrorCode.LowLoading;
                    }
                    else if (percentLoaded < 66.6)
                    {
                        ret = doCalc(opConditions, rat, this.loaded33);
                        aPerf = new PerfData(performanceValues);
                        proportion = percentLoaded - 33.33;
                    }

                    if ((Int32)ret < 7 && (percentLoaded > 33))
                    {
                        ret = doCalc(opConditions, rat, this.loaded66);
                        if (percentLoaded >= 66.6)
                        {
                            aPerf = new PerfData(performanceValues);
                            ret = doCalc(opConditions, rat, this.data);
                            proportion = percentLoaded - 66.66;
                        }
                        proportion /= 33.33;
                    }
                }
                // 50-100
                else
                {
                    // Two-table scheme, traced: 75 percent runs loaded66, snapshots it, runs data
                    // and gives a proportion of (75 − 50) / 50 = 0.5. Below 50 the result is
                    // LowLoading.
                    if (percentLoaded < 50)
                    {
                        ret = ErrorCode.LowLoading;
                    }
                    else
                    {
                        ret = doCalc(opConditions, rat, this.loaded66);
                        if ((Int32)ret < 7)
                        {
                            aPerf = new PerfData(performanceValues);
                            ret = doCalc(opConditions, rat, this.data);
                            proportion = (percentLoaded - 50) / 50.0;
                        }
                    }
                }

                // we should have two perfData now, analyse the proportion to know on where to scale
                if ((Int32)ret < 0x7 && percentLoaded != 33)  // if not error
                {
                    // COP is not interpolated. It is recomputed from the blended capacity and
                    // power, and keeps the upper table's COP when the blended power is zero.
                    // Parameters not listed here also keep the upper table's values.
                    performanceValues.setValue(this.scaledValue(Params.Capacity, aPerf, proportion), Params.Capacity);
                    performanceValues.setValue(this.scaledValue(Params.Power, aPerf, proportion), Params.Power);
                    if (performanceValues.getValue(Params.Power) != 0.0)
                    {
                        performanceValues.setValue(
                            (performanceValues.getValue(Params.Capacity) / performanceValues.getValue(Params.Power)), Params.COP);
                    }
                    performanceValues.setValue(this.scaledValue(Params.Current, aPerf, proportion), Params.Current);
                    performanceValues.setValue(this.scaledValue(Params.VolEfficiency, aPerf, proportion), Params.VolEfficiency);
                    performanceValues.setValue(this.scaledValue(Params.IsenEfficiency, aPerf, proportion), Params.IsenEfficiency);
                    performanceValues.setValue(this.scaledValue(Params.MassFlow, aPerf, proportion), Params.MassFlow);
                    performanceValues.setValue(this.scaledValue(Params.HeatRejection, aPerf, proportion), Params.HeatRejection);
                    performanceValues.setValue(this.scaledValue(Params.HeatingCapacity, aPerf, proportion), Params.HeatingCapacity);
                    performanceValues.setValue(this.scaledValue(Params.DischargeTemp, aPerf, proportion), Params.DischargeTemp);
                    performanceValues.setValue(this.scaledValue(Params.Pfactor, aPerf, proportion), Params.Pfactor);
                }
            }
            else if (isEVI() && opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrigerant.glide != 'N')
            {
                // Zeotropic EVI models under the mid-point protocol are routed through
                // CalculateMidPointEvi.
                ret = CalculateMidPointEvi(opConditions, rat);
            }
            else
            {
                ret = doCalc(opConditions, rat, this.data);
            }

            errorCode = ret;
            performanceValues.errorCode = ret;

            // reset values in case of error
            if ((Int32)ret >= 0x7)
            {
                // don't reset intermediate pressure and discharge massflow value in case of cond units
                if (ret != ErrorCode.IntermediatePressValueNotAllowedInjMf || mode != ProductClass.CondUnit)
                {
                    // Params are cast from the integers 1 to 25, so this range follows the enum's
                    // numbering. SweptVol and Displacement are set again below either way.
                    for (var index = 1; index < 26; index++)
                    {
                        var param = (Params)index;
                        setValue(param, 0);
                    }
                }
            }

            // calculate Swept volume at the end
            setValue(Params.SweptVol, getSweptVolume());
            setValue(Params.Displacement, displacement() * 3600);

            return ret;
        }

        /// <summary>
        /// With useEvapTemp the mid-point values go to doCalc unchanged. Otherwise the protocol is
        /// switched to DewPoint and the cycle is recalculated, so doCalc takes its dew-point
        /// branch. The change lands on the OpConditions passed in, which calculate has already
        /// copied from the caller's.
        /// </summary>
        private ErrorCode CalculateMidPointEvi(OpConditions opConditions, double rat)
        {
            var ret = ErrorCode.NoError;

            if (opConditions.useEvapTemp) // If SH is keept
            {
                ret = doCalc(opConditions, rat, data);
            }
            else // If Tsi is keept
            {
                opConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

                opConditions.calculateCycle(refrigerant);

                ret = doCalc(opConditions, rat, data);
            }

            return ret;
        }
        #endregion CalcComp

        #region CalcDo

        /// <summary>
        /// Computes one operating point from one performance table and writes it to the shared
        /// values. It resolves pressures and temperatures, derives superheat and liquid
        /// temperature, runs the application check, and evaluates the table's equation type for
        /// capacity, mass flow, power and current. It then derives efficiencies, discharge
        /// temperature, heat rejection and injection outputs. Early returns leave the shared values
        /// untouched; the final return is the application check code unless a Mussel check replaces
        /// it.
        /// </summary>
        private ErrorCode doCalc(OpConditions opConditions, double rat, PerformanceData theData)
        {
            // A missing table or a zero displacement gives NoData before any state changes.
            if (theData == null || theData.disp == 0)
            {
                return ErrorCode.NoData;
            }

            double wvnom = getVNom(); // nominal voltage for current calc
            int thePhase = powerSupply.phases;
            // Open compressors compute with zero phases, which skips every power factor and
            // current conversion guarded by thePhase > 0.
            if (data.comp_typ == CompressorType.OPEN)
            {
                thePhase = 0;
            }

            double satsub;

            // isECO is also true for ECO3K, so an ECO3K model first gets zero here and then has
            // the user subcooling restored just below. It is capped at MAXADDSCEVI for EVI models
            // and at 3 K otherwise. Example: 5 K requested becomes 3 K on a non-EVI ECO3K model
            // and 0 on a plain ECO model.
            if (isECO())
            {
                satsub = 0.0;            // no useful SC for ECO (non EVI) compressors until SC defined for ECO models
            }
            else
            {
                satsub = opConditions.satSub;
            }

            // incorporate 3K ECO SC values
            if ((data.comp_sub_typ & CompressorSubType.ECO3K) != 0)
            {
                satsub = opConditions.satSub;
                if (isEVI()) // we can use 3K+ only for EVI
                {
                    if (satsub > MAXADDSCEVI)
                    {
                        satsub = MAXADDSCEVI;
                    }
                }
                else // we are using 3K and hence cannot add any additional SC
                {
                    if (satsub > 3.0)
                    {
                        satsub = 3.0; // improvise maximum operating envelope
                    }
                }
            }

            // p8 and p2 start as the saturated suction and discharge temperatures. In the
            // non-advanced view, each is replaced by p1_t_D of the evaporating or condensing
            // pressure whenever the matching useEvapTemp or useCondTemp flag is off.
            double p8 = (double) opConditions.satSuc;
            double p2 = (double) opConditions.satDis;

            if (!opConditions.advanced)
            {

                if (!opConditions.useEvapTemp)
                {
                    p8 = refrigerant.p1_t_D(opConditions.EvaporatingPressure);
                }

                if (!opConditions.useCondTemp)
                {
                    p2 = refrigerant.p1_t_D(opConditions.CondensingPressure);
                }
            }

            // Electronic expansion valve injection          
            double deltaTLO = 0;
            if (opConditions.evikind == 2)
            {
                deltaTLO = opConditions.deltaTSC;
            }
            else
            {
                deltaTLO = opConditions.TLO;
            }

            // heatgain survives only in the advanced view; the EVI branch reads it to correct
            // capacity.
            if (!opConditions.advanced)
            {
                opConditions.heatgain = 0.0;
            }

            bool transcritical = opConditions.isTranscrit(refrigerant);

            // corrections for variable speeds

            double rvol = theData.disp;

            // rvol is the displacement the equations divide by. Method101 scales it by
            // requiredLoading, and other variable-speed methods by RequiredHzSpeed over 50.
            // Example: disp 0.03 at 75 Hz gives 0.045, and a method101 model at 60 percent gives
            // 0.018. Values of zero or less leave it unscaled.
            if (capacityControl() == CapControlMethod.method101) // Digital Scrolls
            {
                if (requiredLoading > 0)
                {
                    rvol = rvol * requiredLoading / 100.0;
                }
            }
            else if (isVariableSpeed())
            {
                if (RequiredHzSpeed > 0)
                {
                    rvol = rvol * RequiredHzSpeed / 50.0;
                }
            }

            // Initialise
            double massFlow = 0;
            double volEff = 0;
            double isenEff = 0;
            double heatingCap = 0;
            double powerFactor = 0;
            double tsiDew = 0;
            double vapourOutTemp = 0;
            double tIntermDew = 0;
            double injMassFlow = 0;
            double subcoolerCap = 0;
            double capacity = 0;
            double pel = 0;
            double ai = 0;
            double dischargeTemp = 0;
            double hSuction = 0;
            double hDischarge = 0;
            double sSuction = 0;
            double sDischarge = 0;
            double heatRejection = 0;
            double tIntermBubble = 0;
            double tsiBubble = 0;
            double pIntermCalc = 0;
            double pInterm = 0;
            double tvi = 0;
            double hTemp = 0;
            double tLiquidIn = 0;
            double volEff2Stage = 0;
            double volEffInjection = 0;
            double tInjGas = 0;

            // Property calls below set these flags, and they are checked at the application check
            // and after the discharge calculation, so they must be cleared first.
            refrigerant.ref_error = false;
            refrigerant.cumerror = false;

            // Flash tank handling needs the FlashTank setup, an EVI model and equation type 8 or 9
            // on the table being calculated. System-less mode needs only its setup and EVI.
            var hasFlashTank = opConditions.EviSetup == MusselEviSetupOptions.FlashTank && isEVI()
                && (theData.valid_data == 8 || theData.valid_data == 9);

            var systemLess = (opConditions.EviSetup == MusselEviSetupOptions.SystemLess) && isEVI();

            // Only the mid-point protocol on a refrigerant with glide takes the first branch
            // below.
            var isZeotropic = (opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint) && !(refrigerant.glide == 'N');

            double tEvapMid, tCondMid;
            double tEvapDew = p8;
            double tEvapRated = p8;
            double tCondDew, tCondBubble;
            double pEvap, pCond;

            // Mid-point branch: p8 and p2 are mid-point temperatures, getPressFromMid gives the
            // pressures, and the dew and bubble temperatures follow from those pressures. EVI
            // models pass 0.6 times the dew-point span instead of satsub; example dew temperatures
            // of −10 and 45 give 0.6 × 55 = 33.
            if (isZeotropic)
            {
                tEvapMid = p8;
                tCondMid = p2;

                if (isEVI())
                {
                    // in case of EVI the glide share is taken from the dew points
                    tEvapDew = refrigerant.p1_t_D(opConditions.EvaporatingPressure);
                    tCondDew = refrigerant.p1_t_D(opConditions.CondensingPressure);
                    refrigerant.getPressFromMid(tEvapMid, tCondMid, (tCondDew - tEvapDew) * 0.6, out pEvap, out pCond);
                }
                else
                {
                    refrigerant.getPressFromMid(tEvapMid, tCondMid, satsub, out pEvap, out pCond);
                }

                tEvapDew = refrigerant.p1_t_D(pEvap);
                tCondBubble = refrigerant.p1_t_B(pCond);
                tCondDew = refrigerant.p1_t_D(pCond);
            }
            else if (refrigerant.glide != 'N')   // zeotropic but no midpoint
            {
                // Glide refrigerant under the dew-point protocol: p8 and p2 are dew temperatures,
                // and the mid-points are derived from the pressures.
                tEvapDew = p8;
                tCondDew = p2;

                pEvap = refrigerant.p1_p_D(p8);
                pCond = refrigerant.p1_p_D(p2);

                tCondBubble = refrigerant.p1_t_B(pCond);
                if (isEVI())
                {
                    refrigerant.getMidFromPress(pEvap, pCond, (tCondDew - tEvapDew) * 0.6, out tEvapMid, out tCondMid);
                }
                else
                {
                    refrigerant.getMidFromPress(pEvap, pCond, satsub, out tEvapMid, out tCondMid);
                }
            }
            else // not zeotropic therefore no need for mid point
            {
                // No glide: every temperature equals its mid-point. Transcritical points and CO2
                // unit pressures take CondensingPressure directly instead of converting p2.
                pEvap = refrigerant.p1_p_D(p8);
                tEvapMid = p8;

                if (transcritical || opConditions.useCO2UnitPressure) // already in bar
                {
                    pCond = opConditions.CondensingPressure;
                }
                else
                {
                    pCond = refrigerant.p1_p_D(p2);
                }

                tCondMid = p2;

                // set everything same
                tEvapDew = tEvapMid;
                tEvapRated = tEvapMid;
                tCondBubble = tCondMid;
                tCondDew = tCondMid;
            }

            // if zeotropic, we have to check if the subcooling is close to the rated one
            // if so, the rated evaporating temperature takes the mid point value
            double work;
            // tEvapRated is the evaporating temperature at which the coefficients are evaluated.
            // With glide, it is the mid-point when the requested subcooling lies within 0.1 K of
            // the table's rated subcooling. Otherwise it is the mid-point recalculated with the
            // rated subcooling, or with the dew-span share for EVI models.
            if (refrigerant.glide != 'N')
            {
                if (Math.Abs(data.subcooling - satsub) < CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT)
                {
                    tEvapRated = tEvapMid;
                }
                else if (isEVI())
                {
                    refrigerant.getMidFromPress(pEvap, pCond, (tCondDew - tEvapDew) * 0.6, out tEvapRated, out work);
                }
                else
                {
                    refrigerant.getMidFromPress(pEvap, pCond, data.subcooling, out tEvapRated, out work);
                }
            }

            // here's found out how we have to compute the Superheat
            double SH1, SH7;

            // SH7 is the suction gas temperature and SH1 the superheat above the evaporating dew
            // point; one is given and the other derived. Example: dew −10 with 10 K superheat
            // gives SH7 = 0, and a return gas temperature of 5 gives SH1 = 15.
            if (opConditions.useSGR)
            {
                SH7 = opConditions.SuctionGasReturnTemperature;
                SH1 = SH7 - tEvapDew;
            }
            else
            {
                SH1 = opConditions.Superheat;
                SH7 = tEvapDew + SH1;
            }

            // if it's a trancritical refrigerant - CO2 - the gas cooler outlet temperature is used
            double tsl1;
            // tsl1 is the liquid temperature: the gas cooler outlet temperature for transcritical
            // points, otherwise bubble minus subcooling, for example 40 − 5 = 35.
            if (transcritical)
            {
                tsl1 = opConditions.CoolGasTemperature;
            }
            else
            {
                tsl1 = tCondBubble - satsub;
            }

            // tLiquidFinal feeds the LiquidTemp and FlashTankTemp outputs; EVI models overwrite it
            // after the subcooler solve.
            double tLiquidFinal = tsl1;
            if (!isEVI())
            {
                tLiquidFinal = tsl1;
                // Non-EVI subcritical points fail when the liquid would be colder than the
                // evaporating mid-point.
                if (tsl1 < tEvapMid && !transcritical)
                {
                    return ErrorCode.LowLiquidTemp;
                }
            }

            // This limit applies to the suction gas temperature SH7, not to the superheat.
            if (SH7 > 76d)
            {
                return ErrorCode.HighSuperheat;
            }

            // Accumulated property errors from the conversions above end the calculation with
            // NoApplication.
            if (refrigerant.cumerror) { return ErrorCode.NoApplication; }

            ErrorCode result;
            // Only codes of 7 or more abort. A lower code left in result is kept and returned at
            // the end unless the Mussel checks replace it.
            if (!appcheck(p8, p2, pCond, SH7, SH1, RequiredHzSpeed, theData, out result, opConditions.IsCO2UnitOpConds))
            {
                if ((Int32)result >= 0x7)
                {
                    return result;
                }
            }

            // GET TEMPERATURE AVAILABLE
            double tsdis;
            // tsdis is the table's rating suction gas temperature: absolute when tempType is 0,
            // otherwise gasTemp above the evaporating dew point.
            if (theData.tempType == 0) // discharge
            {
                tsdis = theData.gasTemp;
            }
            else
            {
                tsdis = tEvapDew + theData.gasTemp;
            }

            double hLiquid;
            double dhEvap = 0;
            // For non-injection types, dhEvap uses the table's rated subcooling, not the requested
            // one, so ehf2 / dhEvap in the coefficient cases recovers the rated mass flow.
            // Injection types compute their own dhEvap inside the switch.
            if (theData.valid_data != 3 && theData.valid_data != 4 && theData.valid_data != 8 && theData.valid_data != 9)
            {
                if (transcritical)
                {
                    hLiquid = refrigerant.p1_h_V(tsl1, pCond);
                }
                else
                {
                    hLiquid = refrigerant.p1_h_L(tCondBubble - theData.subcooling, pCond);
                }
                dhEvap = refrigerant.p1_h_V(tsdis, pEvap) - hLiquid;
            }

            // The default injection heat exchanger superheat and approach are 5 K. A flash tank
            // uses 0 for both, and the EVI branch later replaces them with the user values when
            // evikind is not 0.
            double hxSuperheat = 5;
            double hxApproach = 5;
            if (hasFlashTank)
            {
                hxSuperheat = 0;
                hxApproach = 0;
            }

            double vefff = 0;
            double swept = 0;
            double vin1 = 0;
            double ehf2 = 0;
            double kVe2 = 0;
            double kIe = 0;
            double Th, Ts, tsh, tsh2, tss, tss2;
            double tLiquidInj = tsl1;
            double tLiquidCalc = tsl1;

            // SOLVE EQUATIONS DEPENDING ON EQUATION TYPE
            switch (theData.valid_data)
            {
                // Every case must produce ehf2 (rated capacity), vin1 (rated mass flow), swept and
                // vefff (volumetric efficiency against rvol), pel and ai; the common part below
                // corrects these to the actual point. Case 0 starts from the volumetric efficiency
                // and adds scroll and non-adaptiveness losses to the isentropic power.
                case 0: // measured data
                    vefff = voleff(pEvap, pCond, theData, null, null);

                    // calculate swept volume
                    swept = vefff * theData.disp;

                    vin1 = swept / refrigerant.p1_v_V(tsdis, pEvap);
                    ehf2 = vin1 * dhEvap;
                    pel = refrigerant.p1_isen(swept, pEvap, pCond, refrigerant.dnisen)
                            + closs(pEvap, pCond, tEvapDew, tCondMid, theData)              // scroll compressor losses
                            + build_in(theData.comp_typ, refrigerant.dnisen, theData.rotind, pEvap, pCond, swept);    // Non-Adaptiveness losses

                    ai = crcur(wvnom, pel, theData);
                    break;

                // Method 1 is a polynomial in Kelvin temperatures and pressures. Bit 0 of
                // coeffStatus[0] marks capacity coefficients, and bit 0 of coeffStatus[1] power
                // coefficients, whose results are multiplied by 0.001. Mass flow, swept volume and
                // volumetric efficiency are backed out from capacity through the rated dhEvap.
                case 1:
                    // COEFFICIENT DATA Method 1

                    double tCondK = tCondMid + KELVIN;
                    double tEvapK = tEvapRated + KELVIN;
                    double sqrtPEvap = Math.Sqrt(pEvap);

                    ehf2 = theData.coeffCap[0] +
                                theData.coeffCap[1] * tCondK +
                                theData.coeffCap[2] * tEvapK +
                                theData.coeffCap[3] * pCond +
                                theData.coeffCap[4] * pEvap +
                                theData.coeffCap[5] * tCondK * tEvapK +
                                theData.coeffCap[6] * pEvap * pCond +
                                theData.coeffCap[7] * pCond / sqrtPEvap +
                                theData.coeffCap[8] * sqrtPEvap;

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        ehf2 = ehf2 * 0.001; //coefficient values are in kW
                    }

                    vin1 = ehf2 / dhEvap;
                    swept = vin1 * refrigerant.p1_v_V(tsdis, pEvap);
                    vefff = swept / rvol;

                    pel = theData.coeffPel[0] +
                            theData.coeffPel[1] * tCondK +
                            theData.coeffPel[2] * tEvapK +
                            theData.coeffPel[3] * pCond +
                            theData.coeffPel[4] * pEvap +
                            theData.coeffPel[5] * tCondK * tEvapK +
                            theData.coeffPel[6] * pEvap * pCond +
                            theData.coeffPel[7] * pCond / sqrtPEvap +
                            theData.coeffPel[8] * sqrtPEvap;

                    if ((theData.coeffStatus[1] & 1) != 0)
                    {
                        pel = pel * 0.001;  // in kW
                    }

                    ai = theData.coeffI[0] +
                         theData.coeffI[1] * tCondK +
                         theData.coeffI[2] * tEvapK +
                         theData.coeffI[3] * pCond +
                         theData.coeffI[4] * pEvap +
                         theData.coeffI[5] * tCondK * tEvapK +
                         theData.coeffI[6] * pEvap * pCond +
                         theData.coeffI[7] * pCond / sqrtPEvap +
                         theData.coeffI[8] * sqrtPEvap;

                    break;

                // COEFFICIENT DATA Method 2 and 10 (polynomial in temperatures)
                case 2:
                // A ten-term cubic in Th and Ts. Bit 2 of coeffStatus[0] selects dew-point
                // temperatures over the rated mid-points, and bit 0 converts both to Fahrenheit
                // before evaluation, so 10 becomes 50. CapControlData corrects capacity, power and
                // current for speed and loading before the unit conversions.
                case 10:

                    // determine is temperatures are dew point or evaporating/condensing
                    if ((theData.coeffStatus[0] & 4) != 0)
                    {
                        Th = tEvapDew;
                        Ts = tCondDew;
                    }
                    else
                    {
                        Th = tEvapRated;
                        Ts = tCondMid;
                    }

                    // convert temperatures as necessary
                    if ((theData.coeffStatus[0] & 1) != 0) // imperial coefficients
                    {
                        Th = Th * 1.8 + 32.0;
                        Ts = Ts * 1.8 + 32.0;
                    }

                    tsh = Th * Th;
                    tsh2 = Th * tsh;
                    tss = Ts * Ts;
                    tss2 = Ts * tss;

                    ehf2 = theData.coeffCap[0] +
                        theData.coeffCap[1] * Th +
                        theData.coeffCap[2] * Ts +
                        theData.coeffCap[3] * tsh +
                        theData.coeffCap[4] * Th * Ts +
                        theData.coeffCap[5] * tss +
                        theData.coeffCap[6] * tsh2 +
                        theData.coeffCap[7] * Ts * tsh +
                        theData.coeffCap[8] * Th * tss +
                        theData.coeffCap[9] * tss2;

                    // VS Compressor capacity corrections for frequency and rpm
                    if (theData.CapControlData != null)
                    {
                        ehf2 = theData.CapControlData.getCapacity(ehf2, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if ((theData.coeffStatus[0] & 1) == 1) // imperial
                    {
                        ehf2 = ehf2 / 3412.14;
                    }

                    if ((theData.coeffStatus[0] & 2) == 2) // % coefficients
                    {
                        ehf2 = ehf2 * 0.001; //coefficient values are in kW
                    }

                    pel = theData.coeffPel[0] +
                        theData.coeffPel[1] * Th +
                        theData.coeffPel[2] * Ts +
                        theData.coeffPel[3] * tsh +
                        theData.coeffPel[4] * Th * Ts +
                        theData.coeffPel[5] * tss +
                        theData.coeffPel[6] * tsh2 +
                        theData.coeffPel[7] * Ts * tsh +
                        theData.coeffPel[8] * Th * tss +
                        theData.coeffPel[9] * tss2;

                    // VS Compressor power corrections for frequency and rpm
                    if (theData.CapControlData != null)
                    {
                        pel = theData.CapControlData.getPower(pel, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    // Methods 3 and 4 derive current from power here, before the conversion below
                    // multiplies power by 0.001, so getCurrentFromPower sees the unconverted
                    // value.
                    if (this.capacityControl() == CapControlMethod.method3 || this.capacityControl() == CapControlMethod.method4)
                    {
                        // done after capacity equation due to variation of power for speed
                        ai = theData.CapControlData.getCurrentFromPower(pel);
                    }

                    if ((theData.coeffStatus[1] & 3) != 0)
                    {
                        pel = pel * 0.001;  // in kW
                    }

                    // For type 10, the computed power is subtracted from the capacity polynomial
                    // before mass flow is derived.
                    if (theData.valid_data == 10)
                    {
                        ehf2 -= pel;
                    }

                    vin1 = ehf2 / dhEvap;
                    swept = vin1 * refrigerant.p1_v_V(tsdis, pEvap);
                    vefff = swept / rvol;

                    // Digital models below 100 percent report no current, and methods 3 and 4 keep
                    // the current derived from power. All other models evaluate the current
                    // polynomial, with speed corrections for methods 1 and 2.
                    if ((isDigital()) && (requiredLoading < 100))
                    {
                        ai = 0;
                    }
                    else if (this.capacityControl() != CapControlMethod.method3 &&
                             this.capacityControl() != CapControlMethod.method4)
                    {
                        ai = theData.coeffI[0] +
                              theData.coeffI[1] * Th +
                              theData.coeffI[2] * Ts +
                              theData.coeffI[3] * tsh +
                              theData.coeffI[4] * Th * Ts +
                              theData.coeffI[5] * tss +
                              theData.coeffI[6] * tsh2 +
                              theData.coeffI[7] * Ts * tsh +
                              theData.coeffI[8] * Th * tss +
                              theData.coeffI[9] * tss2;

                        // current correction for M1 and M2
                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            ai = theData.CapControlData.getCurrent(ai, RequiredHzSpeed, requiredLoading, Th, Ts);
                        }
                    }
                    break;

                // Type 3 handles capacity, power and current like type 2, but its mass-flow
                // coefficients give the intermediate dew temperature. The injected liquid is taken
                // 5 K above the intermediate bubble point and the injected gas 5 K above the dew
                // point. dhEvap is recomputed from that liquid before the mass flow is derived.
                case 3:
                    // COEFFICIENT DATA Method 3, intermediate temperature from the mass flow coefficients
                    if ((theData.coeffStatus[0] & 4) != 0)
                    {
                        Th = tEvapDew;
                        Ts = tCondDew;
                    }
                    else
                    {
                        Th = tEvapRated;
                        Ts = tCondMid;
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        Th = Th * 1.8 + 32.0;
                        Ts = Ts * 1.8 + 32.0;
                    }

                    tsh = Th * Th;
                    tsh2 = Th * tsh;
                    tss = Ts * Ts;
                    tss2 = Ts * tss;

                    ehf2 = theData.coeffCap[0] +
                            theData.coeffCap[1] * Th +
                            theData.coeffCap[2] * Ts +
                            theData.coeffCap[3] * tsh +
                            theData.coeffCap[4] * Th * Ts +
                            theData.coeffCap[5] * tss +
                            theData.coeffCap[6] * tsh2 +
                            theData.coeffCap[7] * Ts * tsh +
                            theData.coeffCap[8] * Th * tss +
                            theData.coeffCap[9] * tss2;

                    if (theData.CapControlData != null)
                    {
                        ehf2 = theData.CapControlData.getCapacity(ehf2, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if ((theData.coeffStatus[0] & 1) == 1) // imperial
                    {
                        ehf2 = ehf2 / 3412.14;
                    }

                    if ((theData.coeffStatus[0] & 2) == 2) // % coefficients
                    {
                        ehf2 = ehf2 * 0.001; //coefficient values are in kW
                    }

                    pel = theData.coeffPel[0] +
                            theData.coeffPel[1] * Th +
                            theData.coeffPel[2] * Ts +
                            theData.coeffPel[3] * tsh +
                            theData.coeffPel[4] * Th * Ts +
                            theData.coeffPel[5] * tss +
                            theData.coeffPel[6] * tsh2 +
                            theData.coeffPel[7] * Ts * tsh +
                            theData.coeffPel[8] * Th * tss +
                            theData.coeffPel[9] * tss2;

                    if (theData.CapControlData != null)
                    {
                        pel = theData.CapControlData.getPower(pel, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if (this.capacityControl() == CapControlMethod.method3 || this.capacityControl() == CapControlMethod.method4)
                    {
                        ai = theData.CapControlData.getCurrentFromPower(pel);
                    }

                    if ((theData.coeffStatus[1] & 3) != 0)
                    {
                        pel = pel * 0.001;  // in kW
                    }

                    if ((isDigital()) && (requiredLoading < 100))
                    {
                        ai = 0;
                    }
                    else if (this.capacityControl() != CapControlMethod.method3 &&
                             this.capacityControl() != CapControlMethod.method4)
                    {
                        ai = theData.coeffI[0] +
                              theData.coeffI[1] * Th +
                              theData.coeffI[2] * Ts +
                              theData.coeffI[3] * tsh +
                              theData.coeffI[4] * Th * Ts +
                              theData.coeffI[5] * tss +
                              theData.coeffI[6] * tsh2 +
                              theData.coeffI[7] * Ts * tsh +
                              theData.coeffI[8] * Th * tss +
                              theData.coeffI[9] * tss2;

                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            ai = theData.CapControlData.getCurrent(ai, RequiredHzSpeed, requiredLoading, Th, Ts);
                        }
                    }

                    // intermediate temperature from the mass flow coefficients
                    tIntermDew = theData.coeffMf[0] +
                            theData.coeffMf[1] * Th +
                            theData.coeffMf[2] * Ts +
                            theData.coeffMf[3] * tsh +
                            theData.coeffMf[4] * Th * Ts +
                            theData.coeffMf[5] * tss +
                            theData.coeffMf[6] * tsh2 +
                            theData.coeffMf[7] * Ts * tsh +
                            theData.coeffMf[8] * Th * tss +
                            theData.coeffMf[9] * tss2;

                    if (this.capacityControl() == CapControlMethod.method1 || this.capacityControl() == CapControlMethod.method2)
                    {
                        tIntermDew = theData.CapControlData.getMassFlow(tIntermDew, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        // Fahrenheit results are turned back into Celsius before the pressure
                        // lookup.
                        tIntermDew = (tIntermDew - 32.0) / 1.8;
                    }

                    pIntermCalc = refrigerant.p1_p_D(tIntermDew);
                    tIntermBubble = refrigerant.p1_t_B(pIntermCalc);
                    tLiquidInj = tIntermBubble + 5;
                    tInjGas = tIntermDew + 5;

                    hLiquid = refrigerant.p1_h_L(tLiquidInj, pCond);
                    dhEvap = refrigerant.p1_h_V(tsdis, pEvap) - hLiquid;
                    vin1 = ehf2 / dhEvap;
                    swept = vin1 * refrigerant.p1_v_V(tsdis, pEvap);
                    vefff = swept / rvol;

                    break;

                // Type 4 runs type 3 in reverse. The mass-flow polynomial gives vin1 directly, and
                // coeffStatus[3] values 1 and 2 scale it by 0.000126 and 0.001. Then dhEvap = ehf2
                // / vin1 fixes the liquid enthalpy and the injected liquid temperature, and the
                // intermediate pressure is taken 5 K below that liquid temperature.
                case 4:
                    // COEFFICIENT DATA Method 4, liquid temperature from the mass flow coefficients
                    if ((theData.coeffStatus[0] & 4) != 0)
                    {
                        Th = tEvapDew;
                        Ts = tCondDew;
                    }
                    else
                    {
                        Th = tEvapRated;
                        Ts = tCondMid;
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        Th = Th * 1.8 + 32.0;
                        Ts = Ts * 1.8 + 32.0;
                    }

                    tsh = Th * Th;
                    tsh2 = Th * tsh;
                    tss = Ts * Ts;
                    tss2 = Ts * tss;

                    ehf2 = theData.coeffCap[0] +
                            theData.coeffCap[1] * Th +
                            theData.coeffCap[2] * Ts +
                            theData.coeffCap[3] * tsh +
                            theData.coeffCap[4] * Th * Ts +
                            theData.coeffCap[5] * tss +
                            theData.coeffCap[6] * tsh2 +
                            theData.coeffCap[7] * Ts * tsh +
                            theData.coeffCap[8] * Th * tss +
                            theData.coeffCap[9] * tss2;

                    if (theData.CapControlData != null)
                    {
                        ehf2 = theData.CapControlData.getCapacity(ehf2, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if ((theData.coeffStatus[0] & 1) == 1) // imperial
                    {
                        ehf2 = ehf2 / 3412.14;
                    }

                    if ((theData.coeffStatus[0] & 2) == 2) // % coefficients
                    {
                        ehf2 = ehf2 * 0.001;
                    }

                    vin1 = theData.coeffMf[0] +
                            theData.coeffMf[1] * Th +
                            theData.coeffMf[2] * Ts +
                            theData.coeffMf[3] * tsh +
                            theData.coeffMf[4] * Th * Ts +
                            theData.coeffMf[5] * tss +
                            theData.coeffMf[6] * tsh2 +
                            theData.coeffMf[7] * Ts * tsh +
                            theData.coeffMf[8] * Th * tss +
                            theData.coeffMf[9] * tss2;

                    if (theData.CapControlData != null)
                    {
                        vin1 = theData.CapControlData.getMassFlow(vin1, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if (theData.coeffStatus[3] == 1)
                    {
                        vin1 *= 0.000126;
                    }

                    if (theData.coeffStatus[3] == 2)
                    {
                        vin1 *= 0.001;
                    }

                    dhEvap = ehf2 / vin1;
                    hLiquid = refrigerant.p1_h_V(tsdis, pEvap) - dhEvap;
                    tLiquidInj = refrigerant.p1_t_liqH(pCond, hLiquid);
                    tIntermBubble = tLiquidInj - 5;
                    pIntermCalc = refrigerant.p1_p_B(tIntermBubble);
                    tIntermDew = refrigerant.p1_t_D(pIntermCalc);
                    tInjGas = tIntermDew + 5;

                    pel = theData.coeffPel[0] +
                            theData.coeffPel[1] * Th +
                            theData.coeffPel[2] * Ts +
                            theData.coeffPel[3] * tsh +
                            theData.coeffPel[4] * Th * Ts +
                            theData.coeffPel[5] * tss +
                            theData.coeffPel[6] * tsh2 +
                            theData.coeffPel[7] * Ts * tsh +
                            theData.coeffPel[8] * Th * tss +
                            theData.coeffPel[9] * tss2;

                    if (theData.CapControlData != null)
                    {
                        pel = theData.CapControlData.getPower(pel, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if (this.capacityControl() == CapControlMethod.method3 || this.capacityControl() == CapControlMethod.method4)
                    {
                        ai = theData.CapControlData.getCurrentFromPower(pel);
                    }

                    if ((theData.coeffStatus[1] & 3) != 0)
                    {
                        pel = pel * 0.001;  // in kW
                    }

                    if ((isDigital()) && (requiredLoading < 100))
                    {
                        ai = 0;
                    }
                    else if (this.capacityControl() != CapControlMethod.method3 &&
                             this.capacityControl() != CapControlMethod.method4)
                    {
                        ai = theData.coeffI[0] +
                              theData.coeffI[1] * Th +
                              theData.coeffI[2] * Ts +
                              theData.coeffI[3] * tsh +
                              theData.coeffI[4] * Th * Ts +
                              theData.coeffI[5] * tss +
                              theData.coeffI[6] * tsh2 +
                              theData.coeffI[7] * Ts * tsh +
                              theData.coeffI[8] * Th * tss +
                              theData.coeffI[9] * tss2;

                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            ai = theData.CapControlData.getCurrent(ai, RequiredHzSpeed, requiredLoading, Th, Ts);
                        }
                    }
                    break;

                // Type 5 works from the pressure ratio. A ratio above maxpr or below minpdiff
                // gives LowPressureDiff, each limit applying only when positive. Volumetric
                // efficiency is linear in the ratio, and isentropic efficiency is a ninth-degree
                // polynomial; both are in percent.
                case 5:
                    // pressure ratio based data
                    double pressRatio = pCond / pEvap;
                    if (theData.maxpr > 0 && pressRatio > theData.maxpr || theData.minpdiff > 0 && pressRatio < theData.minpdiff)
                    {
                        return ErrorCode.LowPressureDiff;
                    }

                    // Volumetric efficiency
                    vefff = theData.coeffCap[0] + theData.coeffCap[1] * pressRatio;
                    vefff = vefff / 100;

                    // isentropic efficiency
                    isenEff = 0;
                    // Horner's scheme from coeffPel[9] down. Example with coefficients 80, −5 and
                    // 0.2, the rest zero, and a ratio of 3: ((0.2 × 3) − 5) × 3 + 80 = 66.8
                    // percent before the division by 100.
                    for (int i = 9; i >= 0; i--)
                    {
                        isenEff = pressRatio * isenEff + theData.coeffPel[i];
                    }
                    isenEff = isenEff / 100;

                    swept = vefff * theData.disp;
                    vin1 = swept / refrigerant.p1_v_V(tsdis, pEvap);
                    ehf2 = vin1 * dhEvap;

                    hSuction = refrigerant.p1_h_V(tsdis, pEvap);
                    work = refrigerant.p1_s_V(tsdis, pEvap);
                    work = refrigerant.p1_disotrop(tsdis, tsl1, pEvap, pCond, out work);
                    hTemp = refrigerant.p1_h_V(work, pCond); // isentropic discharge enthalpy

                    // Power is mass flow times the isentropic enthalpy rise divided by efficiency;
                    // type 5 reports no current.
                    pel = vin1 * (hTemp - hSuction) / isenEff;
                    ai = 0;
                    break;

                // Types 6 and 8 use the evaporating dew temperature and the condensing pressure,
                // not a temperature, as polynomial inputs. coeffMf gives the mass flow and,
                // reversing the roles of type 2, the capacity coefficients give the intermediate
                // dew temperature. kVe2 feeds the liquid-out solver and kIe the isentropic
                // correction in the EVI branch.
                case 6:
                case 8:
                    Th = tEvapDew;
                    tsh = Th * Th;
                    tsh2 = Th * tsh;
                    Ts = pCond;
                    tss = Ts * Ts;
                    tss2 = Ts * tss;

                    vin1 = theData.coeffMf[0] +
                            theData.coeffMf[1] * Th +
                            theData.coeffMf[2] * Ts +
                            theData.coeffMf[3] * tsh +
                            theData.coeffMf[4] * Th * Ts +
                            theData.coeffMf[5] * tss +
                            theData.coeffMf[6] * tsh2 +
                            theData.coeffMf[7] * Ts * tsh +
                            theData.coeffMf[8] * Th * tss +
                            theData.coeffMf[9] * tss2;

                    if (theData.CapControlData != null)
                    {
                        // The variable-speed corrections here use the TL-specific getters, which
                        // take no loading argument.
                        vin1 = theData.CapControlData.getTLMassFlow(vin1, RequiredHzSpeed, Th, Ts);
                    }

                    swept = vin1 * refrigerant.p1_v_V(tsdis, pEvap);
                    vefff = swept / rvol;

                    pel = theData.coeffPel[0] +
                            theData.coeffPel[1] * Th +
                            theData.coeffPel[2] * Ts +
                            theData.coeffPel[3] * tsh +
                            theData.coeffPel[4] * Th * Ts +
                            theData.coeffPel[5] * tss +
                            theData.coeffPel[6] * tsh2 +
                            theData.coeffPel[7] * Ts * tsh +
                            theData.coeffPel[8] * Th * tss +
                            theData.coeffPel[9] * tss2;

                    if (theData.CapControlData != null)
                    {
                        pel = theData.CapControlData.getTLPower(pel, RequiredHzSpeed, Th, Ts);
                    }

                    if (this.capacityControl() == CapControlMethod.method3 || this.capacityControl() == CapControlMethod.method4)
                    {
                        ai = theData.CapControlData.getCurrentFromPower(pel);
                    }

                    if ((theData.coeffStatus[1] & 3) != 0)
                    {
                        pel = pel * 0.001;  // in kW
                    }

                    if ((isDigital()) && (requiredLoading < 100))
                    {
                        ai = 0;
                    }
                    else if (this.capacityControl() != CapControlMethod.method3 &&
                             this.capacityControl() != CapControlMethod.method4)
                    {
                        ai = theData.coeffI[0] +
                              theData.coeffI[1] * Th +
                              theData.coeffI[2] * Ts +
                              theData.coeffI[3] * tsh +
                              theData.coeffI[4] * Th * Ts +
                              theData.coeffI[5] * tss +
                              theData.coeffI[6] * tsh2 +
                              theData.coeffI[7] * Ts * tsh +
                              theData.coeffI[8] * Th * tss +
                              theData.coeffI[9] * tss2;

                        if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                        {
                            ai = theData.CapControlData.getCurrent(ai, RequiredHzSpeed, requiredLoading, Th, Ts);
                        }
                    }

                    // intermediate temperature from the capacity coefficients
                    tIntermDew = theData.coeffCap[0] +
                            theData.coeffCap[1] * Th +
                            theData.coeffCap[2] * Ts +
                            theData.coeffCap[3] * tsh +
                            theData.coeffCap[4] * Th * Ts +
                            theData.coeffCap[5] * tss +
                            theData.coeffCap[6] * tsh2 +
                            theData.coeffCap[7] * Ts * tsh +
                            theData.coeffCap[8] * Th * tss +
                            theData.coeffCap[9] * tss2;

                    if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2)
                    {
                        tIntermDew = theData.CapControlData.getCapacity(tIntermDew, RequiredHzSpeed, requiredLoading, Th, Ts);
                    }

                    if ((theData.coeffStatus[0] & 1) != 0)
                    {
                        tIntermDew = (tIntermDew - 32.0) / 1.8;
                    }

                    kVe2 = theData.coeffK_VE2[0] +
                            theData.coeffK_VE2[1] * Th +
                            theData.coeffK_VE2[2] * Ts +
                            theData.coeffK_VE2[3] * tsh +
                            theData.coeffK_VE2[4] * Th * Ts +
                            theData.coeffK_VE2[5] * tss +
                            theData.coeffK_VE2[6] * tsh2 +
                            theData.coeffK_VE2[7] * Ts * tsh +
                            theData.coeffK_VE2[8] * Th * tss +
                            theData.coeffK_VE2[9] * tss2;

                    kIe = theData.coeffK_IE[0] +
                            theData.coeffK_IE[1] * Th +
                            theData.coeffK_IE[2] * Ts +
                            theData.coeffK_IE[3] * tsh +
                            theData.coeffK_IE[4] * Th * Ts +
                            theData.coeffK_IE[5] * tss +
                            theData.coeffK_IE[6] * tsh2 +
                            theData.coeffK_IE[7] * Ts * tsh +
                            theData.coeffK_IE[8] * Th * tss +
                            theData.coeffK_IE[9] * tss2;

                    pIntermCalc = refrigerant.p1_p_D(tIntermDew);
                    tIntermBubble = refrigerant.p1_t_B(pIntermCalc);
                    tLiquidInj = tIntermBubble + 5;
                    tInjGas = tIntermDew + 5;

                    hLiquid = refrigerant.p1_h_L(tLiquidInj, pCond);
                    dhEvap = refrigerant.p1_h_V(tsdis, pEvap) - hLiquid;
                    ehf2 = vin1 * dhEvap;
                    break;

                // Type 9 relates speed to 3000 rpm, so 3600 rpm gives a speedHz of 1.2. In
                // system-less mode the intermediate pressure comes from TLO; otherwise
                // computeIntermediatePressure solves it, and its failure codes abort. Power,
                // current and both volumetric efficiencies are then explicit functions of the
                // pressures and that speed.
                case 9:
                    double speedHz;
                    if (isVariableSpeed())
                    {
                        speedHz = RequiredRpmSpeed / 3000.0;
                    }
                    else
                    {
                        speedHz = NominalSpeed / 3000.0;
                    }

                    if (systemLess)
                    {
                        // System-less mode takes the intermediate pressure from TLO and the
                        // superheat from HXsh, with no approach.
                        pIntermCalc = refrigerant.p1_p_B(opConditions.TLO);
                        hxSuperheat = opConditions.HXsh;
                        hxApproach = 0;
                    }
                    else
                    {
                        result = computeIntermediatePressure(hasFlashTank, pEvap, pCond, speedHz, tsl1,
                            SH1, hxSuperheat, hxApproach, theData, opConditions.IsCO2UnitOpConds, out pIntermCalc);
                        if ((Int32)result >= 7)
                        {
                            return result;
                        }
                    }

                    // voleff form 6 and voleffInterm need the intermediate pressure, so they run
                    // only after it is known.
                    vefff = voleff(pEvap, pCond, theData, pIntermCalc, speedHz);
                    volEffInjection = voleffInterm(pEvap, pCond, theData, pIntermCalc, speedHz);

                    pel = (theData.coeffPel[0] +
                            theData.coeffPel[1] * (pCond / 120) +
                            theData.coeffPel[2] * (pCond / pEvap) +
                            theData.coeffPel[3] * (pCond / pIntermCalc) +
                            theData.coeffPel[4] * speedHz +
                            theData.coeffPel[5] * Math.Pow(pCond / 120, 2) +
                            theData.coeffPel[6] * (pEvap / 50) +
                            theData.coeffPel[7] * speedHz * (pCond / pEvap) +
                            theData.coeffPel[8] / speedHz) * speedHz;

                    if ((theData.coeffStatus[1] & 1) != 0)
                    {
                        pel = pel * 0.001;  // in kW
                    }

                    // Current is a function of power in watts and of speed in rpm (speedHz ×
                    // 3000).
                    ai = theData.coeffI[0] * Math.Pow(pel * 1000, 2) + theData.coeffI[1] * pel * 1000 + theData.coeffI[2] + theData.coeffI[3] / (speedHz * 3000) + theData.coeffI[4] * (pel * 1000) / (speedHz * 3000);

                    swept = vefff * rvol;
                    vin1 = swept / refrigerant.p1_v_V(tsdis, pEvap);

                    tIntermBubble = refrigerant.p1_t_B(pIntermCalc);
                    tIntermDew = tIntermBubble;
                    tLiquidInj = tIntermBubble + hxApproach;
                    tInjGas = tIntermDew + hxSuperheat + SATURATION_TWEAK;

                    // With a flash tank the injected liquid is evaluated at the intermediate
                    // pressure instead of the condensing pressure.
                    if (!hasFlashTank)
                    {
                        hLiquid = refrigerant.p1_h_L(tLiquidInj, pCond);
                    }
                    else
                    {
                        hLiquid = refrigerant.p1_h_L(tLiquidInj, pIntermCalc);
                    }

                    dhEvap = refrigerant.p1_h_V(tsdis, pEvap) - hLiquid;
                    ehf2 = vin1 * dhEvap;
                    break;

                default:
                    //equation type not valid, bail out
                    return ErrorCode.NoData;
            }

            // COMMON CHECKS

            // check for power <= max power constraint
            if (pel >= theData.maxpower && theData.maxpower > 0)
            {
                // The power ceiling applies only when maxpower is positive, and only to equation
                // types 0 and 8.
                if (theData.valid_data == 0 || theData.valid_data == 8)
                {
                    return ErrorCode.HighPower;
                }
            }

            // check for capacity > 0
            if (ehf2 <= 0.01)
            {
                // A capacity of 0.01 or less ends the calculation with NoApplication.
                return ErrorCode.NoApplication;
            }

            if (isEVI())
            {
                // EVI correction. The rated power factor comes first, from rated power and
                // current, so the current can later be rebuilt from the corrected power. Then the
                // rated injection flow and rated isentropic efficiency are derived and the liquid
                // temperature after the subcooler is solved. Finally mass flow, injection flow,
                // capacity and power are recomputed at the actual suction state.
                tLiquidIn = tsl1;

                if (thePhase > 0 && ai != 0)
                {
                    // Example: 5 kW at 400 V on three phases with 8 A gives 5000 / 400 / 1.732 / 8
                    // ≈ 0.90.
                    powerFactor = 1000 * pel / wvnom / Math.Sqrt(thePhase) / ai;
                }
                else
                {
                    powerFactor = 0;
                }

                swept = vin1 * refrigerant.p1_v_V(tsdis, pEvap);
                vefff = swept / rvol;

                double flowCorr;
                // Type 8 needs no flow correction. The other EVI types use flowcf2 to correct for
                // the difference between the rating and the actual suction gas temperature.
                if (theData.valid_data == 8)
                {
                    flowCorr = 1;
                }
                else
                {
                    flowCorr = refrigerant.flowcf2(vefff, theData.gFactor, tsdis, SH7);
                }

                volEff = vefff * flowCorr;

                // For CO2 above the pressure that p1_p_D returns for 29, type 8 takes the liquid
                // temperature from getCondOutletTempFunctOfPV2 and other types keep the inlet
                // liquid temperature. Below that pressure, the rated subcooling sets the liquid
                // temperature.
                if (refrigerant.isCO2 && pCond >= refrigerant.p1_p_D(29.0))
                {
                    tsl1 = (theData.valid_data == 8) ? getCondOutletTempFunctOfPV2(pCond) : tLiquidIn;
                }
                else
                {
                    tsl1 = tCondBubble - theData.subcooling;
                }

                double vapourQuality = 0;
                double vInj = refrigerant.p1_v_V(tInjGas, pIntermCalc);
                double hLiquidIn = refrigerant.p1_h_L(tsl1, pCond);
                double hInjVapour = refrigerant.p1_h_V(tInjGas, pIntermCalc);
                double hLiquidInj = refrigerant.p1_h_L(tLiquidInj, pCond);
                // Subcooler energy balance at rated conditions: injection flow = suction flow ×
                // (liquid-in enthalpy − injected-liquid enthalpy) / (injection vapour enthalpy −
                // liquid-in enthalpy). Type 9 flash tanks use the vapour quality x instead, as x /
                // (1 − x) × suction flow, so x = 0.2 gives 0.25 × flow. System-less type 9 uses
                // the intermediate volumetric efficiency.
                double injMassRated = vin1 * (hLiquidIn - hLiquidInj) / (hInjVapour - hLiquidIn);

                if (hasFlashTank && data.valid_data == 9)
                {
                    vapourQuality = refrigerant.computeVapourQualityInFlashTank(tLiquidIn, pCond, tLiquidInj);
                    injMassRated = vapourQuality / (1 - vapourQuality) * vin1;
                }
                else if (systemLess && data.valid_data == 9)
                {
                    injMassRated = volEffInjection * rvol / vInj;
                }

                // isentropic efficiency at rated conditions
                sSuction = refrigerant.p1_s_V(tsdis, pEvap);
                hSuction = refrigerant.p1_h_V(tsdis, pEvap);
                work = 0;
                work = refrigerant.p1_disotrop(tsdis, tLiquidInj, pEvap, pCond, out work);
                hTemp = refrigerant.p1_h_V(work, pCond);
                double isenWorkSuction = vin1 * (hTemp - hSuction);

                work = refrigerant.p1_disotrop(tInjGas, tLiquidInj, pIntermCalc, pCond, out work);
                double hIsenInj = refrigerant.p1_h_V(work, pCond);
                double hInj = refrigerant.p1_h_V(tInjGas, pIntermCalc);
                // The rated isentropic efficiency, in percent, counts both compression paths:
                // suction gas to condensing pressure, and injected gas from the intermediate
                // pressure.
                isenEff = (isenWorkSuction + injMassRated * (hIsenInj - hInj)) / pel * 100;

                // lambda is the total rated flow expressed as swept volume at the injection state;
                // the liquid-out solvers match against it.
                double lambda = (injMassRated + vin1) * vInj / rvol;

                if (opConditions.evikind != 0)
                {
                    hxSuperheat = opConditions.HXsh;
                    hxApproach = opConditions.deltaTHX;
                }

                // Starting guess for the default-setup search: the injected liquid temperature
                // shifted by one fifth of the difference between rated and requested subcooling,
                // e.g. 30 + (5 − 0) / 5 = 31.
                work = tLiquidInj + (theData.subcooling - satsub) / 5;

                double isenCorr, dhCapacity, tDischarge;
                if (!systemLess)
                {
                    // Liquid leaving the subcooler. Type 8 solves it iteratively (economizer or
                    // flash tank) and adds the approach. Type 9 keeps the injected liquid
                    // temperature, other types search with computeLiquidOutWithDefaultSetup, and
                    // system-less mode takes TLO directly. Solver codes of 7 or more abort.
                    if (theData.valid_data == 8)
                    {
                        ErrorCode liquidOutResult;
                        if (!hasFlashTank)
                        {
                            liquidOutResult = computeLiquidOutWithEconomizer(pIntermCalc, SH7, tLiquidIn, pEvap, pCond, volEff, lambda, hxSuperheat, hxApproach, kVe2, out tLiquidCalc);
                        }
                        else
                        {
                            liquidOutResult = computeLiquidOutWithFlashTank(pIntermCalc, SH7, tLiquidIn, pEvap, pCond, volEff, lambda, hxSuperheat, hxApproach, kVe2, out tLiquidCalc);
                            tLiquidCalc += SATURATION_TWEAK;
                            // The flash tank result is nudged off saturation before the tank's
                            // vapour quality is recomputed from it.
                            vapourQuality = refrigerant.computeVapourQualityInFlashTank(tLiquidIn, pCond, tLiquidCalc);
                        }

                        if ((Int32)liquidOutResult >= 7)
                        {
                            return liquidOutResult;
                        }

                        // The solvers return p1_t_D of the solved pressure; adding the approach
                        // gives the liquid leaving the exchanger.
                        tLiquidCalc += hxApproach;
                    }
                    else if (theData.valid_data == 9)
                    {
                        pInterm = pIntermCalc;
                        tLiquidCalc = tLiquidInj;
                    }
                    else
                    {
                        tLiquidCalc = computeLiquidOutWithDefaultSetup(work, pCond, tCondBubble, vin1, satsub, hxSuperheat, hxApproach, rvol, lambda, tLiquidInj);
                    }
                }
                else
                {
                    tLiquidCalc = opConditions.TLO;
                    hxSuperheat = opConditions.HXsh;
                    hxApproach = 0;
                }

                // The subcooled liquid is never reported warmer than the liquid entering, so tsl1
                // is capped at tLiquidIn.
                tsl1 = tLiquidCalc;
                if (tsl1 > tLiquidIn)
                {
                    tsl1 = tLiquidIn;
                }
                tLiquidFinal = tsl1;

                // From here the actual point is built: mass flow at the real suction state,
                // intermediate pressure from the solved liquid temperature less the approach, and
                // injection vapour at dew plus superheat.
                massFlow = volEff * rvol / refrigerant.p1_v_V(SH7, pEvap);
                tsiBubble = tLiquidCalc - hxApproach;
                pInterm = refrigerant.p1_p_B(tsiBubble);
                tsiDew = refrigerant.p1_t_D(pInterm);
                hLiquidIn = refrigerant.p1_h_L(tLiquidIn, pCond);
                vapourOutTemp = tsiDew + hxSuperheat;
                vapourOutTemp += SATURATION_TWEAK;

                isenCorr = 0;
                if (theData.valid_data == 8)
                {
                    // Type 8 shifts isentropic efficiency by kIe for each unit of difference
                    // between the actual and the rated intermediate pressure, expressed in
                    // percent.
                    isenCorr = kIe * (pInterm - pIntermCalc) * 100;
                }
                isenEff += isenCorr;

                hInjVapour = refrigerant.p1_h_V(vapourOutTemp, pInterm);
                if (!hasFlashTank)
                {
                    hLiquidInj = refrigerant.p1_h_L(tLiquidCalc, pCond);
                }
                else
                {
                    hLiquidInj = refrigerant.p1_h_L(tLiquidCalc, pInterm);
                }

                // Injection flow comes from the vapour quality for flash tanks, from lambda
                // corrected by kVe2 less the suction flow in system-less mode, and from the
                // subcooler energy balance otherwise.
                if (hasFlashTank)
                {
                    injMassFlow = vapourQuality / (1 - vapourQuality) * massFlow;
                }
                else if (!systemLess)
                {
                    injMassFlow = massFlow * (hLiquidIn - hLiquidInj) / (hInjVapour - hLiquidIn);
                }
                else
                {
                    lambda += kVe2 * (pInterm - pIntermCalc);
                    injMassFlow = lambda * rvol / refrigerant.p1_v_V(vapourOutTemp, pInterm) - vin1;
                }

                subcoolerCap = injMassFlow * (hInjVapour - hLiquidIn);

                sSuction = refrigerant.p1_s_V(SH7, pEvap);
                hSuction = refrigerant.p1_h_V(SH7, pEvap);
                dhCapacity = hSuction - hLiquidInj;
                capacity = massFlow * dhCapacity;

                hInj = refrigerant.p1_h_V(vapourOutTemp, pInterm);
                work = refrigerant.p1_disotrop(vapourOutTemp, tLiquidCalc, pInterm, pCond, out work);
                hIsenInj = refrigerant.p1_h_V(work, pCond);
                // Power keeps the rated suction compression work and adds the actual injection
                // work, divided by the corrected efficiency.
                pel = (isenWorkSuction + injMassFlow * (hIsenInj - hInj)) / isenEff * 100;

                if (opConditions.heatgain != 0)
                {
                    // A liquid line heat gain lowers capacity by a ratio of enthalpy differences
                    // evaluated at the return gas temperature.
                    hLiquidIn = refrigerant.p1_h_L(tLiquidCalc + opConditions.heatgain, pCond);
                    hInjVapour = refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, pEvap);
                    capacity = capacity * (hInjVapour - hLiquidIn) / (hInjVapour - hLiquidInj);
                }

                // Current is rebuilt from the corrected power using the rated power factor, so a
                // zero factor keeps the rated current.
                if (thePhase > 0 && powerFactor != 0)
                {
                    ai = 1000 * pel / wvnom / Math.Sqrt(thePhase) / powerFactor;
                }

                // The factors apply after the thermodynamics, so every later value, such as
                // discharge enthalpy and heat rejection, uses the corrected power and mass flow.
                pel *= factor_pel;
                ai *= factor_i;
                subcoolerCap *= factor_cap;
                massFlow *= factor_cap;
                capacity *= factor_cap;

                // Discharge enthalpy from the energy balance: suction enthalpy plus power per unit
                // of mass flow.
                hDischarge = pel / massFlow + hSuction;
                tDischarge = refrigerant.p1_dfentha(pCond, tsl1, hDischarge);

                if (transcritical)
                {
                    work = refrigerant.p1_h_V(tsl1, pCond);
                }
                else
                {
                    work = refrigerant.p1_h_L(tCondBubble, pCond);
                }

                hTemp = refrigerant.p1_h_V(tDischarge, pCond);
                heatRejection = massFlow * (hTemp - work);
                // Subcooler capacity is added to heat rejection except at transcritical type 8
                // points.
                if (theData.valid_data != 8 || !transcritical)
                {
                    heatRejection += subcoolerCap;
                }

                if (transcritical)
                {
                    work = refrigerant.p1_h_V(tsl1, pCond);
                }
                else
                {
                    work = refrigerant.p1_h_L(tsl1, pCond);
                }

                heatingCap = massFlow * (hTemp - work);

                // discharge temperature after mixing of suction and injection streams
                hTemp = (injMassFlow * hInj + massFlow * hSuction + pel) / (massFlow + injMassFlow);
                dischargeTemp = refrigerant.p1_dfentha(pCond, tsl1, hTemp);

                volEff *= 100;
                // volEff2Stage relates the total flow at the injection vapour state to rvol, in
                // percent.
                volEff2Stage = (injMassFlow + massFlow) * refrigerant.p1_v_V(vapourOutTemp, pInterm) / rvol;
                volEff2Stage *= 100;
            }
            else
            {
                // Non-EVI correction. When the actual suction gas temperature is within 0.01 of
                // the rating temperature the rated flow is used unchanged; otherwise flowcf2
                // corrects volumetric efficiency and mass flow for the difference.
                double hLiquidOut;
                if (transcritical)
                {
                    hLiquidOut = refrigerant.p1_h_V(tsl1, pCond);
                }
                else
                {
                    hLiquidOut = refrigerant.p1_h_L(tsl1, pCond);
                }

                double dhCapacity, hDischargeActual;
                if (ExtensionMethods.EqualsWithinTolerance(SH7, tsdis, 0.01))
                {
                    // Rating-point case: the suction gas temperature is rounded to two decimals,
                    // and volumetric efficiency, mass flow and capacity take the uncorrected rated
                    // values.
                    tsdis = Math.Round(tsdis, 2);
                    hSuction = refrigerant.p1_h_V(tsdis, pEvap);
                    sSuction = refrigerant.p1_s_V(tsdis, pEvap);
                    dhCapacity = hSuction - hLiquidOut;
                    volEff = vefff;
                    massFlow = vin1;
                    capacity = vin1 * dhCapacity;
                }
                else
                {
                    // Off-rating case: suction enthalpy and entropy are taken at the actual
                    // suction gas temperature SH7.
                    hSuction = refrigerant.p1_h_V(SH7, pEvap);
                    sSuction = refrigerant.p1_s_V(SH7, pEvap);
                    dhCapacity = hSuction - hLiquidOut;

                    double flowCorr;
                    // IDEAL compressors and type 8 get no correction. When gFactor2 is set, the
                    // inverse correction is applied first. If the resulting discharge temperature
                    // is below 135, getSGRcutoff finds a suction gas temperature, and the two
                    // factors are combined there.
                    if (theData.comp_typ == CompressorType.IDEAL || theData.valid_data == 8)
                    {
                        flowCorr = 1;
                    }
                    else if (theData.gFactor2 != 0)
                    {
                        flowCorr = 1 / refrigerant.flowcf2(vefff, theData.gFactor2, tsdis, SH7);
                        volEff = vefff * flowCorr;
                        massFlow = volEff * rvol / refrigerant.p1_v_V(SH7, pEvap);
                        hDischarge = pel / massFlow + hSuction;
                        dischargeTemp = refrigerant.p1_dfentha(pCond, tsl1, hDischarge);

                        if (dischargeTemp < 135)
                        {
                            double sgrCutoff = getSGRcutoff(volEff, pEvap, pCond, tsdis, SH7, rvol, pel, tsl1, tEvapDew, theData);
                            work = 1 / refrigerant.flowcf2(vefff, theData.gFactor2, tsdis, sgrCutoff);
                            flowCorr = work * refrigerant.flowcf2(vefff * work, theData.gFactor, sgrCutoff, SH7);
                        }
                    }
                    else
                    {
                        flowCorr = refrigerant.flowcf2(vefff, theData.gFactor, tsdis, SH7);
                    }

                    volEff = vefff * flowCorr;
                    massFlow = volEff * rvol / refrigerant.p1_v_V(SH7, pEvap);
                    capacity = massFlow * dhCapacity;
                }

                // Equation type 0 recomputes power with the corrected mass flow; other types keep
                // the power from the switch.
                if (theData.valid_data == 0)
                {
                    pel = refrigerant.isen_power(SH7, tsl1, pEvap, pCond, massFlow)
                        + closs(pEvap, pCond, tEvapDew, tCondMid, theData)
                        + build_in(theData.comp_typ, refrigerant.dnisen, theData.rotind, pEvap, pCond, swept);
                    ai = crcur(wvnom, pel, theData);
                }

                pel *= factor_pel;
                ai *= factor_i;
                massFlow *= factor_cap;
                capacity *= factor_cap;

                // Air-cooled models take the isentropic discharge temperature, using 145 when the
                // property call failed. The others use the energy balance, and demand-cooling
                // models above 145 report 135.
                if ((theData.comp_sub_typ & CompressorSubType.AIR_COOLED) != 0)
                {
                    dischargeTemp = refrigerant.p1_disotrop(SH7, tsl1, pEvap, pCond, out sDischarge);
                    if (refrigerant.ref_error)
                    {
                        dischargeTemp = 145;
                    }
                    hDischarge = refrigerant.p1_h_V(dischargeTemp, pCond);
                    if (refrigerant.ref_error || refrigerant.cumerror)
                    {
                        return ErrorCode.NoApplication;
                    }
                }
                else
                {
                    hDischarge = pel / massFlow + hSuction;
                    dischargeTemp = refrigerant.p1_dfentha(pCond, tsl1, hDischarge);
                    if (dischargeTemp > 145 && (theData.comp_sub_typ & CompressorSubType.DEMAND_COOLING) != 0)
                    {
                        dischargeTemp = 135;
                    }
                    else if (refrigerant.ref_error)
                    {
                        dischargeTemp = 145;
                        // This branch clears ref_error, so the check below then fails only on
                        // cumerror.
                        refrigerant.ref_error = false;
                    }
                    sDischarge = refrigerant.p1_s_V(dischargeTemp, pCond);
                    if (refrigerant.ref_error || refrigerant.cumerror)
                    {
                        return ErrorCode.NoApplication;
                    }
                }

                // Heat rejection is measured down to bubble-point liquid, or to the gas cooler
                // outlet when transcritical; heating capacity is measured down to the actual
                // liquid temperature.
                if (transcritical)
                {
                    work = refrigerant.p1_h_V(tsl1, pCond);
                }
                else
                {
                    work = refrigerant.p1_h_L(tCondBubble, pCond);
                }

                hTemp = refrigerant.p1_h_V(dischargeTemp, pCond);
                heatRejection = massFlow * (hTemp - work);

                if (transcritical)
                {
                    work = refrigerant.p1_h_V(tsl1, pCond);
                }
                else
                {
                    work = refrigerant.p1_h_L(tsl1, pCond);
                }

                heatingCap = massFlow * (hTemp - work);

                // isentropic efficiency
                work = sSuction;
                work = refrigerant.p1_disotrop(SH7, tsl1, pEvap, pCond, out work);
                hTemp = refrigerant.p1_h_V(work, pCond);
                hDischargeActual = pel / massFlow + hSuction;
                // Example: an isentropic rise of 40 and an actual rise of 50 give 80 percent.
                isenEff = (hTemp - hSuction) / (hDischargeActual - hSuction) * 100;
                volEff *= 100;

                if (thePhase > 0 && ai != 0)
                {
                    powerFactor = 1000 * pel / wvnom / Math.Sqrt(thePhase) / ai;
                }
                else
                {
                    powerFactor = 0;
                }
            }

            // System-less mode reports no capacities and a liquid temperature of 0, even though
            // power and flows have been computed.
            if (systemLess)
            {
                capacity = 0;
                heatingCap = 0;
                heatRejection = 0;
                subcoolerCap = 0;
                tLiquidFinal = 0;
            }

            if (IsMusselType && isEVI())
            {
                // For Mussel EVI models these checks replace the returned code, and the injection
                // flow check runs second. A point failing both reports
                // IntermediatePressValueNotAllowedInjMf, whose values calcComp keeps for
                // condensing units.
                if (pInterm > OpConditions.MaxAllowedIntermediatePressure(pCond) + epsilon)
                {
                    result = ErrorCode.IntermediatePressValueNotAllowed;
                }
                if (injMassFlow <= 0)
                {
                    result = ErrorCode.IntermediatePressValueNotAllowedInjMf;
                }
            }

            setValue(Params.HeatingCapacity, heatingCap);
            setValue(Params.Capacity, capacity);

            // Outside useAll mode, capacity is divided by rat when rat exceeds 1. Non-EVI models
            // use the caller's rat. EVI models recompute it as the enthalpy difference to the
            // return gas temperature over the difference to dew plus useful superheat. Example:
            // rat 1.05 turns 10.5 into 10.
            if (!opConditions.useAll)
            {
                if (isEVI())
                {
                    if (refrigerant.glide == 'N')
                    {
                       tEvapDew = opConditions.EvaporatingTemperature;
                    }
                    else
                    {
                        // we can't use the opConditions original values
                        tEvapDew = refrigerant.p1_t_D(pEvap);
                    }

                    double hLiquidUseful;
                    if (transcritical)
                    {
                        hLiquidUseful = refrigerant.p1_h_V(tsl1, pCond);
                    }
                    else
                    {
                        hLiquidUseful = refrigerant.p1_h_L(tsl1, pCond);
                    }

                    double hUseful = refrigerant.p1_h_V(tEvapDew + opConditions.UsefulSuperheat, pEvap);
                    rat = (refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, pEvap) - hLiquidUseful) / (hUseful - hLiquidUseful);
                }

                if (rat > 1.0)
                {
                    setValue(Params.Capacity, getValue(Params.Capacity) / rat);
                }
            }

            setValue(Params.Power, pel);

            setValue(Params.Current, ai);
            // COP is -1 when power is zero, whereas HeatingCOP below falls back to 0.
            if (pel != 0)
            {
                setValue(Params.COP, getValue(Params.Capacity) / pel);
            }
            else
            {
                setValue(Params.COP, -1);
            }

            setValue(Params.VolEfficiency, volEff);
            setValue(Params.IsenEfficiency, isenEff);
            // Mass flows are stored multiplied by 1000, and DischargeMassFlow sums the stored
            // values, so it uses the same scale.
            setValue(Params.MassFlow, massFlow * 1000);
            setValue(Params.HeatRejection, heatRejection);
            setValue(Params.DischargeTemp, dischargeTemp);
            setValue(Params.Pfactor, powerFactor);
            setValue(Params.IntermediatePressure, pInterm);

            // FlashTankTemp is set only for Mussel models with a flash tank; everything else gets
            // NaN.
            if (IsMusselType)
            {
                if (hasFlashTank)
                {
                    setValue(Params.FlashTankTemp, tLiquidFinal);
                }
                else
                {
                    setValue(Params.FlashTankTemp, double.NaN);
                }
            }
            else
            {
                setValue(Params.FlashTankTemp, double.NaN);
            }

            setValue(Params.CondPressure, pCond);
            setValue(Params.EvapPressure, pEvap);

            setValue(Params.TVI, tvi);
            setValue(Params.InverterSpeed, RequiredHzSpeed);
            setValue(Params.RpmSpeed, RequiredRpmSpeed);
            // EVI outputs clamp negative subcooler capacity and injection flow to zero; non-EVI
            // models get NaN for every injection output.
            if (this.isEVI())
            {
                setValue(Params.LiquidTemp, tLiquidFinal);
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
                setValue(Params.VolEfficiencyAtInjection, volEffInjection * 100);
                setValue(Params.DischargeMassFlow, getValue(Params.MassFlow) + getValue(Params.InjectionMassFlow));
            }
            else
            {
                setValue(Params.LiquidTemp, double.NaN);
                setValue(Params.SubcoolerCapacity, double.NaN);
                setValue(Params.InjectionMassFlow, double.NaN);
                setValue(Params.DischargeMassFlow, double.NaN);
                setValue(Params.TsiBubble, double.NaN);
                setValue(Params.TsiDew, double.NaN);
                setValue(Params.VapourOutTemp, double.NaN);
                setValue(Params.VolEfficiency2Stage, double.NaN);
                setValue(Params.VolEfficiencyAtInjection, double.NaN);
            }

            if (pel != 0)
            {
                setValue(Params.HeatingCOP, heatingCap / pel);
            }
            else
            {
                setValue(Params.HeatingCOP, 0);
            }

            return result;
        }

        /// <summary>
        /// Routes to the flash tank or economizer solver; only the flash tank version honours
        /// isCUMode.
        /// </summary>
        private ErrorCode computeIntermediatePressure(bool useFlashTank, double pv1, double pv2, double nr, double tliq, double t_sht, double hxSuper, double approach, PerformanceData theData, bool isCUMode, out double ip_rp)
        {
            if (!useFlashTank)
            {
                return computeIntermediatePressureForEco(pv1, pv2, nr, tliq, t_sht, hxSuper, approach, theData, out ip_rp);
            }
            return computeIntermediatePressureForFlashTank(pv1, pv2, nr, tliq, t_sht, hxSuper, approach, theData, isCUMode, out ip_rp);
        }

        /// <summary>
        /// Secant search for the intermediate pressure at which the weighted enthalpy residual p9_p
        /// is zero, returned as p1_t_D of that pressure. doCalc passes the rated intermediate
        /// pressure, suction gas temperature, inlet liquid temperature, both pressures, volumetric
        /// efficiency, lambda, heat exchanger superheat, approach and kVe2, in that order. The
        /// search starts at the geometric mean of the two pressures (20 and 80 give 40) and stops
        /// when |p9_p| × 1000 is 0.01 or less.
        /// </summary>
        private ErrorCode computeLiquidOutWithFlashTank(
            double p7_rp, double t1, double tgco, double pv1, double pv2, double ve,
            double ve2, double sh7, double dt, double VE2Corr_rp, out double result)
        {
            // variables reused through the method
            const double epsilon = 0.00001;                 // epsilon
            double err, v2, h2, t7_2, p9, p9_p, p9_test,  // reused pressure variables
                rho_A, h1_old, h1_SC, pdens, point, xx, // reused density variables
                p9_t;

            double errorvalue = 1.0;
            int count = 0;
            result = -999;
            var returnValue = ErrorCode.NoError;

            v2 = refrigerant.p1_v_V(t1, pv1);

            pv2 = pv2 + epsilon;

            if (tgco >= refrigerant.critTemp)
            {
                h2 = refrigerant.p1_h_V(tgco, pv2);
            }
            else
            {
                h2 = refrigerant.p1_h_L(tgco, pv2);
            }

            p9 = Math.Pow(pv1 * pv2, 0.5);

            while (errorvalue * 1000 > 0.01)
            {
                count++;

                point = p9 - p7_rp;

                t7_2 = refrigerant.p1_t_D(p9);
                rho_A = refrigerant.p1_v_V(t7_2 + sh7, p9); // vapour

                // p1_v_V signals failure with -999, so the lookup is retried slightly away from
                // saturation.
                if (rho_A == -999)
                {
                    rho_A = refrigerant.p1_v_V(t7_2 + SATURATION_TWEAK + sh7, p9);
                }

                h1_SC = refrigerant.p1_h_V(t7_2 + sh7, p9); // enthalpy of vapour
                xx = refrigerant.p1_t_B(p9) + dt;

                if (xx >= refrigerant.critTemp)
                {
                    // Liquid enthalpy is evaluated with a pressure argument of -1, whereas the
                    // economizer version passes the condensing pressure.
                    h1_old = refrigerant.p1_h_V(xx, -1);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(xx, -1);  // liquid
                }

                err = point * VE2Corr_rp;
                pdens = ve * rho_A / (ve2 + err) / v2;

                p9_p = pdens * (h2 - h1_old) + (1 - pdens) * (h2 - h1_SC);

                // The residual is evaluated again at a pressure 0.01 percent higher to form the
                // secant slope.
                p9_t = 1.0001 * p9;

                t7_2 = refrigerant.p1_t_D(p9_t);
                rho_A = refrigerant.p1_v_V(t7_2 + sh7, p9_t);

                if (rho_A == -999)
                {
                    rho_A = refrigerant.p1_v_V(t7_2 + SATURATION_TWEAK + sh7, p9_t);
                }

                h1_SC = refrigerant.p1_h_V(t7_2 + sh7, p9_t);
                xx = refrigerant.p1_t_B(p9_t) + dt;

                if (xx >= refrigerant.critTemp)
                {
                    h1_old = refrigerant.p1_h_V(xx, -1);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(xx, -1);
                }

                err = (p9_t - p7_rp) * VE2Corr_rp;
                pdens = ve * rho_A / (ve2 + err) / v2;
                p9_test = pdens * (h2 - h1_old) + (1 - pdens) * (h2 - h1_SC);

                p9 = p9 - p9_p / ((p9_p - p9_test) / (p9 - p9_t));
                errorvalue = Math.Abs(p9_p);
                result = p9;

                // Twenty iterations, a NaN or a pressure above the condensing pressure end the
                // loop with result -999 and IntermediatePressSupCrit; setting errorvalue to 0
                // forces the exit.
                if ((count == 20) || double.IsNaN(p9) || double.IsNaN(p9_t) || p9 > pv2)
                {
                    result = -999;
                    errorvalue = 0;
                    returnValue = ErrorCode.IntermediatePressSupCrit;
                }
            }

            // Only a converged pressure is turned into a temperature; -999 is returned unchanged.
            if (result > -999)
            {
                result = refrigerant.p1_t_D(result);
            }

            return returnValue;
        }

        /// <summary>
        /// The same secant search as the flash tank version, with four differences: liquid enthalpy
        /// is taken at the condensing pressure, the perturbation is 0.1 percent, the stop is looser
        /// (|p9_p| × 1000 at most 0.1), and two step guards apply.
        /// </summary>
        private ErrorCode computeLiquidOutWithEconomizer(
            double p7_rp, double t1, double tgco, double pv1, double pv2, double ve,
            double ve2, double sh7, double dt, double VE2Corr_rp, out double result)
        {
            int count = 0;
            double errorvalue = 1.0;
            result = -999;
            var returnValue = ErrorCode.NoError;

            const double epsilon = 0.00001;

            double dP, p1test;

            // to avoid extremes of getting stuck
            if (pv2 > 74)
            {
                // Above 74 the condensing pressure gets no offset; at or below 74, 0.00001 is
                // added.
                p1test = 0;
            }
            else
            {
                p1test = epsilon;
            }
            pv2 = pv2 + p1test;

            // guessing of the initial step 
            dP = Math.Pow(pv1 * pv2, 0.5);

            var v2 = refrigerant.p1_v_V(t1, pv1);
            double h2;

            if (tgco >= refrigerant.critTemp)
            {
                h2 = refrigerant.p1_h_V(tgco, pv2);
            }
            else
            {
                h2 = refrigerant.p1_h_L(tgco, pv2);
            }

            while (errorvalue * 1000 > CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT)
            {
                count++;

                var point = dP - p7_rp;

                var p5_t = refrigerant.p1_t_D(dP);

                var rho_A = refrigerant.p1_v_V(p5_t + sh7, dP);
                var h1_SC = refrigerant.p1_h_V(p5_t + sh7, dP);

                var t7_t = refrigerant.p1_t_B(dP) + dt;
                double h1_old;
                if (t7_t >= refrigerant.critTemp)
                {
                    h1_old = refrigerant.p1_h_V(t7_t, pv2);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(t7_t, pv2);
                }

                //Wet subcooling heat exchanger
                var err = point * VE2Corr_rp;
                var pdens = ve * rho_A / (ve2 + err) / v2;

                var p9_p = pdens * (h2 - h1_old) + (1 - pdens) * (h2 - h1_SC);

                var p9_t = 1.001 * dP; // lower guess

                p5_t = refrigerant.p1_t_D(p9_t);

                rho_A = refrigerant.p1_v_V(p5_t + sh7, p9_t);
                h1_SC = refrigerant.p1_h_V(p5_t + sh7, p9_t); 
                if (refrigerant.p1_t_B(p9_t) >= refrigerant.critTemp)
                {
                    h1_old = refrigerant.p1_h_V(refrigerant.p1_t_B(p9_t) + dt, pv2);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(refrigerant.p1_t_B(p9_t) + dt, pv2);
                }

                err = (p9_t - p7_rp) * VE2Corr_rp;
                pdens = ve * rho_A / (ve2 + err) / v2;

                var p9_test = pdens * (h2 - h1_old) + (1 - pdens) * (h2 - h1_SC);
                var slope = (p9_p - p9_test) / (dP - p9_t);

                var pressureResiduce = p9_p / slope;

                // low limit to avoid instability of solution at low loads
                if (pressureResiduce > dP)
                {
                    // A step larger than the current pressure would take it to zero or below, so
                    // the pressure is cut by 1 percent instead.
                    dP *= 0.99;
                }
                else
                {
                    dP = dP - pressureResiduce;
                }

                // check if it crossed pcrt
                if (dP > refrigerant.critPress)
                {
                    // A pressure above critical is pulled back to critPress minus the iteration
                    // count, e.g. 2 below on the second pass.
                    dP = refrigerant.critPress - count;
                }

                result = dP;
                errorvalue = Math.Abs(p9_p);

                if ((count == 20) || (dP > pv2) || double.IsNaN(dP))
                {
                    result = -999;
                    errorvalue = 0;

                    returnValue = ErrorCode.IntermediatePressSupCrit;
                }
            }

            if (result > -999)
            {
                result = refrigerant.p1_t_D(result);
            }

            return returnValue;
        }

        /// <summary>
        /// coeffStatus[0] selects the form of the volumetric efficiency polynomial in the pressure
        /// ratio pd / ps. Example for form 3 with a = 0.9, b = −0.02, c = 0 and a ratio of 4: 0.9 −
        /// 0.08 = 0.82. Form 6 also needs the intermediate pressure p7 and the speed nr and yields
        /// 0 without them; unknown forms yield 0.
        /// </summary>
        private double voleff(double ps, double pd, PerformanceData theData, double? p7 = null, double? nr = null)
        {
            var a = theData.coeffCap[0];
            var b = theData.coeffCap[1];
            var c = theData.coeffCap[2];
            var d = theData.coeffCap[3];
            var e = theData.coeffCap[4];
            var f = theData.coeffCap[5];
            var g = theData.coeffCap[6];

            double pcr = pd / ps;
            double work_vol = 0;
            switch (theData.coeffStatus[0])
            {
                case 1:
                    work_vol = a + b * pcr + c * pcr * pd + d * pd;
                    break;
                case 2:
                    double tc_K = refrigerant.p1_t_D(pd) + KELVIN;
                    work_vol = a + b * pcr + c * pcr * pd + d * tc_K + e * ps * ps + f * Math.Sqrt(pcr);
                    break;
                case 3:
                    work_vol = a + b * pcr + c * pd;
                    break;
                case 4:
                    work_vol = a + b * pcr + c * pcr * pd + d * pd + e * pd * pd;
                    break;
                case 5:
                    work_vol = a + b * pcr + c * pcr * pd + d * pd + e * pcr * pd * pd;
                    break;
                case 6:
                    if (p7.HasValue && nr.HasValue)
                    {
                        work_vol = a
                            + b * (pd / ps)
                            + c * (pd / p7.Value)
                            + d * (pd / 120.0)
                            + e * nr.Value
                            + f * nr.Value * nr.Value
                            + g * (p7.Value / 74.0);
                    }
                    break;
                default:
                    work_vol = 0;
                    break;
            }

            return work_vol;
        }

        /// <summary>
        /// Scroll loss term for equation type 0. Bit 0 of coeffStatus[2] swaps the third and fourth
        /// coefficients. coeffStatus[1] picks the pressure, Kelvin or mixed form, and bit 1 of
        /// coeffStatus[2] divides the result by 1000. A coeffStatus[1] outside 1 to 4 gives no
        /// loss.
        /// </summary>
        private double closs(double ps, double pd, double te, double tc, PerformanceData theData)
        {
            // CLOSS = A1 + A2 * ps + A3 * ps * pd + A4 * pd
            // CLOSS = A1 + A2 * te + A3 * te * tc + A4 * tc

            double retVal = 0;

            var a = theData.coeffPel[0];
            var b = theData.coeffPel[1];

            double c;
            double d;
            if ((theData.coeffStatus[2] & 1) == 0)
            {
                c = theData.coeffPel[2];
                d = theData.coeffPel[3];
            }
            else
            {
                c = theData.coeffPel[3];
                d = theData.coeffPel[2];
            }

            if (theData.coeffStatus[1] == 1)
            {
                retVal = a + b * ps + c * ps * pd + d * pd;
            }
            else if (theData.coeffStatus[1] == 2)
            {
                var te_K = te + KELVIN;
                var tc_K = tc + KELVIN;
                retVal = a + b * te_K + c * te_K * tc_K + d * tc_K;
            }
            else if (theData.coeffStatus[1] == 3)
            {
                var te_K = te + KELVIN;
                var tc_K = tc + KELVIN;
                retVal = a + b * ps + c * te_K * tc_K + d * tc_K;
            }
            else if (theData.coeffStatus[1] == 4)
            {
                retVal = a + b * ps + d * pd;
            }
            else
            {
                retVal = 0;
            }

            if ((theData.coeffStatus[2] & 2) != 0)
            {
                retVal /= 1000.0;
            }

            return retVal;
        }

        /// <summary>
        /// Non-adaptiveness loss, computed only for scroll types with rotind and dnisen both above
        /// epsilon; all other models add nothing.
        /// </summary>
        private double build_in(CompressorType compTyp, double dnisen, double rotti, double ps, double pd, double vflow)
        {
            double retVal = 0;
            if (compTyp == CompressorType.SCROLL && rotti > epsilon && dnisen > epsilon)
            {
                var absRotti = Math.Abs(rotti);
                var absRottiP = Math.Pow(absRotti, dnisen);
                retVal = 50 * vflow * (pd - absRottiP * ps) * ((1 / absRotti) - Math.Pow(ps / pd, 1 / dnisen));
            }

            return retVal;
        }

        /// <summary>
        /// Current as the magnitude of two components: theta, a quadratic in power from
        /// coeffI[0..2], and xi = 1000 × power / (voltage × √3). coeffI[3] serves as the voltage
        /// unless it is below 10, in which case vnom is used. Example: 5 kW at 400 V gives xi =
        /// 5000 / 692.8 ≈ 7.22.
        /// </summary>
        private double crcur(double vnom, double inpower, PerformanceData theData)
        {
            double retVal;
            if (theData.coeffI[0] + theData.coeffI[1] + theData.coeffI[2] == 0)
            {
                // CURRENT SET TO ZERO WHEN NO COEFFICIENTS PROVIDED IN DATABASE
                retVal = 0;
            }
            else
            {
                var deltae = theData.coeffI[3];
                if (deltae < 10)
                {
                    deltae = vnom;
                }
                var theta = (theData.coeffI[0] + theData.coeffI[1] * inpower) + theData.coeffI[2] * inpower * inpower;
                var xi = (1000 * inpower) / (deltae * ROOT3);
                retVal = Math.Sqrt(theta * theta + xi * xi);
            }

            return retVal;
        }

        // Calculation of lowest possible liquid temperature of the system
        private double computeLiquidOutWithDefaultSetup(double guessTLO, double pv2, double tcBub,
            double mf, double tu, double hxsuper, double approach, double disp, double lambda, double test)
        {
            // Steps the liquid temperature by 0.1 K until lambdaTest, computed like lambda from
            // the flow this temperature implies, is within 0.01 of lambda. The loop also stops as
            // soon as lambdaTest crosses lambda relative to the first pass, or after 101 passes,
            // and returns the last temperature.
            int count = 0;
            bool flagLoop = true;
            var tLO = guessTLO;
            bool flag2 = false;

            while (flagLoop)
            {
                count++;
                var suctemp = tLO - approach;
                var sucpress = refrigerant.p1_p_B(suctemp);
                var tstcd = refrigerant.p1_t_D(sucpress);
                var h4 = refrigerant.p1_h_L((tcBub - tu), pv2);
                var h3 = tstcd + 5d;
                var vapour = refrigerant.p1_v_V(h3, sucpress);
                var h5 = refrigerant.p1_h_V(h3, sucpress);
                var dHL = refrigerant.p1_h_L(tLO, pv2);
                var lambdaTest = (mf * (h4 - dHL) / (h5 - h4) + mf) * vapour / disp;

                if (Math.Abs(lambdaTest - lambda) > 0.01)
                {
                    // A lambdaTest below lambda lowers the temperature, and one above lambda
                    // raises it.
                    if (lambdaTest < lambda)
                    {
                        tLO = tLO - CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT;
                    }
                    else
                    {
                        tLO = tLO + CO2_UNIT_NEWCOOL_MINIMUM_SUPERHEAT;
                    }
                }
                else
                {
                    flagLoop = false;
                }

                if (count == 1)
                {
                    if (lambdaTest > lambda)
                    {
                        flag2 = true;
                    }
                }
                else
                {
                    if ((lambdaTest > lambda) != flag2)
                    {
                        flagLoop = false;
                    }
                }

                if (count > 100)
                {
                    flagLoop = false;
                }
            }

            return tLO;
        }

        // Calculation of value of superheat at which the cap will give a positive value.
        private double getSGRcutoff(double lambda_rp, double pv1, double pv2, double sgr, double sgr_rp, double disp, double pel, double tliq, double evap, PerformanceData theData)
        {
            // Starts from the rating suction gas temperature and lowers it by 1 K per pass. It
            // stops once the discharge temperature from the flow correction is 135 or less, or
            // once the temperature reaches the evaporating temperature. Example: starting at 20
            // with evaporating −10, it runs at most 30 passes and returns −10 at the latest.
            bool keepLooping = true;
            var count = 0;

            while (keepLooping)
            {
                sgr--;
                count++;
                var ve2 = 1 / refrigerant.flowcf2(lambda_rp, theData.gFactor2, sgr_rp, sgr);
                var vapor = lambda_rp * ve2 * disp / refrigerant.p1_v_V(sgr, pv1);
                var h2 = refrigerant.p1_h_V(sgr, pv1);
                var h1 = pel * 1 / vapor + h2;
                var dfentha = refrigerant.p1_dfentha(pv2, tliq, h1);

                if (dfentha <= 135)
                {
                    keepLooping = false;
                }

                if (evap >= sgr)
                {
                    keepLooping = false;
                }
            }

            return sgr;
        }
        #endregion CalcDo

        #region Capacity Control

        /// <summary>
        /// Finds the loading at which capacity meets the requirement by calculating the full-load
        /// and part-load tables and interpolating linearly. Every doCalc overwrites the shared
        /// values, and doCalc still sees whatever requiredLoading held before this call. The
        /// rounded percentage is stored in requiredLoading, which calcComp uses when
        /// matchRequirement is set. Non-digital models and failed calculations give 100.
        /// </summary>
        protected override int calculateLoading(OpConditions opConditions, ProductClass mode, double requiredCap)
        {
            double percentage = 100;

            if (isDigital())
            {
                if (loaded66 != null)
                {
                    double currentCap = 0;
                    double loadedCap = 0;

                    if ((Int32)doCalc(opConditions, 1, data) < 0x7)
                    {
                        currentCap = getPrimaryValue(mode, Params.Capacity);
                        if (currentCap > opConditions.RequiredCapacity)
                        {
                            if ((Int32)doCalc(opConditions, 1, loaded66) < 0x7)
                            {
                                loadedCap = getPrimaryValue(mode, Params.Capacity);

                                // 50-to-100 percent tables. Example: full load 10, half load 6 and
                                // required 8 give 100 − 50 × 2 / 4 = 75; a requirement below 6
                                // gives 50.
                                if (loaded33 == null)   // 50% to 100%
                                {
                                    if (opConditions.RequiredCapacity < loadedCap)
                                    {
                                        percentage = 50;
                                    }
                                    else if (currentCap != loadedCap)
                                    {
                                        percentage = 100 - 50 *
                                            (currentCap - opConditions.RequiredCapacity) / (currentCap - loadedCap);
                                    }
                                }
                                else // 33.33-66.66% and 66.66%-100.00%
                                {
                                    // 33/66/100 tables. Example: full load 10, 66 percent table 7
                                    // and required 8.5 give 100 − 33.333 × 1.5 / 3 ≈ 83.3, stored
                                    // as 83. A requirement below 7 moves to the lower pair: with
                                    // the 33 percent table at 4 and required 5.5, the result is
                                    // 66.667 − 33.333 × 1.5 / 3 = 50.
                                    if (opConditions.RequiredCapacity == loadedCap)
                                    {
                                        percentage = 66.6667;
                                    }
                                    else if (opConditions.RequiredCapacity < loadedCap) // 33.33-66.66%
                                    {
                                        currentCap = loadedCap;
                                        if ((Int32)doCalc(opConditions, 1, loaded33) < 0x7)
                                        {
                                            loadedCap = getPrimaryValue(mode, Params.Capacity);
                                            if (opConditions.RequiredCapacity > loadedCap)
                                            {
                                                if (currentCap == loadedCap)
                                                {
                                                    percentage = 66.667;
                                                }
                                                else
                                                {
                                                    percentage = 66.667 - 33.333 *
                                                        (currentCap - opConditions.RequiredCapacity) / (currentCap - loadedCap);
                                                }
                                            }
                                            else
                                            {
                                                percentage = 33.333;
                                            }
                                        }
                                        else
                                        {
                                            // 33 percent load isn't allowed
                                            percentage = 66.667;
                                        }
                                    }

                                    // 66.66-100%
                                    else if (currentCap != loadedCap)
                                    {
                                        percentage = 100 - 33.333 *
                                            (currentCap - opConditions.RequiredCapacity) / (currentCap - loadedCap);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Digital models without loaded66 scale linearly, with a 10 percent floor.
                    // Example: full load 20 and required 5 give 25; required 1 would give 5 and is
                    // raised to 10.
                    if ((Int32)doCalc(opConditions, 1, data) < 0x7)
                    {
                        double currentcap1 = getPrimaryValue(mode, Params.Capacity);
                        // Full load when it cannot exceed the required cap
                        if (currentcap1 <= requiredCap)
                        {
                            percentage = 100;
                        }
                        else
                        {
                            percentage = (requiredCap / currentcap1) * 100;
                            if (percentage < 10)
                            {
                                percentage = 10;
                            }
                        }
                    }
                }
            }

            requiredLoading = (Int32)Math.Round(percentage);
            return requiredLoading;
        }
        #endregion Capacity Control

        #region Get Envelope Limits

        /// <summary>
        /// Collects the widest condensing range over all envelopes at one evaporating temperature;
        /// variable-speed envelopes are first reduced to the envelope for RequiredHzSpeed. The
        /// sentinels 999 and −999 mean no value was found, and the method returns true only when
        /// both limits have moved past ±900. Otherwise the sentinels themselves are returned.
        /// </summary>
        public bool getVSenvelopeRange(double evap, out double condMin, out double condMax)
        {
            var minMin = 999.0; var minMax = -999.0; var isDataAvailable = false;

            if (data != null)
            {
                foreach (var theEnvelope in data.envelopeList)
                {

                    Envelope localEnvelope = null;
                    if (theEnvelope.isVS())
                    {
                        var variableEnv = theEnvelope as VariableEnvelope;
                        if (variableEnv != null)
                        {
                            localEnvelope = variableEnv.getSpeedEnvelope(RequiredHzSpeed);
                        }
                    }
                    else
                    {
                        localEnvelope = theEnvelope;
                    }

                    if (localEnvelope != null)
                    {
                        double localCond;

                        if (localEnvelope.getMinCond(evap, refrigerant.glide, out localCond))
                        {
                            if (localCond < minMin)
                            {
                                minMin = localCond;
                            }
                        }

                        if (localEnvelope.getMaxCond(evap, refrigerant.glide, out localCond))
                        {
                            if (localCond > minMax)
                            {
                                minMax = localCond;
                            }
                        }

                    }
                }
            }

            if (minMax > -900 && minMin < 900)
            {
                isDataAvailable = true;
            }

            condMin = minMin;
            condMax = minMax;

            return isDataAvailable;
        }

        public override bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            return getEnvelopeLimits(out minEvap, out maxEvap, out minCond, out maxCond, data);
        }
        #endregion Get Envelope Limits

        #region Table
        public override void setStandardTable(TableObject table, MeasurementUnits units)
        {
            setStandardTable(table, units, false);
        }

        /// <summary>
        /// Clears the table first, then fills rows and columns only when envelope limits exist, so
        /// a model without limits gets an empty table.
        /// </summary>
        public void setStandardTable(TableObject table, MeasurementUnits units, bool isForPolynomial)
        {
            table.clear();
            table.units = units;
            double minEvap;
            double maxEvap;
            double minCond;
            double maxCond;
            if (getEnvelopeLimits(out minEvap, out maxEvap, out minCond, out maxCond))
            {
                setTableRows(table, minCond, maxCond, isForPolynomial);
                setTableColumns(table, minEvap, maxEvap, units);
            }
        }

        /// <summary>
        /// Imperial columns run every 10 °F from the rounded minimum, truncated toward zero to a
        /// multiple of 10, so −23 starts at −20. SI columns start at a multiple of 5 and mostly
        /// step by 5. A column that rounds to 7 steps 3, and columns from 10 to 14 step 2.5, so −25
        /// to 15 gives −25, −20, …, 5, 10, 12.5, 15. Math.Round rounds halves to even, so 12.5
        /// counts as 12.
        /// </summary>
        public override void setTableColumns(TableObject table, double minEvap, double maxEvap, MeasurementUnits units)
        {
            if (units == MeasurementUnits.Imperial)
            {
                double minCol = UnitConversions.ConvertFromSI(minEvap, Params.Temperature, units);
                double maxCol = UnitConversions.ConvertFromSI(maxEvap, Params.Temperature, units);
                for (double col = 10.0 * ((int)Math.Round(minCol) / 10); col <= (maxCol + 0.0001); col += 10)
                {
                    table.columnHeads.Add(col);
                    var colV = UnitConversions.ConvertToSI(col, Params.Temperature, MeasurementUnits.Imperial);
                    table.columnValues.Add(colV);

                }
            }
            else
            {
                var maxColumn = Math.Round(maxEvap * 100.0) / 100.0;
                var minColumn = Math.Round(minEvap * 100.0) / 100.0;
                for (var col = 5.0 * ((int)Math.Round(minColumn) / 5); col <= (maxColumn + 0.0001);)
                {
                    table.columnHeads.Add(col);
                    table.columnValues.Add(col);
                    if (Math.Round(col) == 7)
                    {
                        col = col + 3;
                    }
                    else if (Math.Round(col) == 5)
                    {
                        col = col + 5;
                    }
                    else if (Math.Round(col) > 9 && Math.Round(col) < 15)
                    {
                        col = col + 2.5;
                    }
                    else
                    {
                        col = col + 5;
                    }
                }
            }
        }

        protected override void setTableRows(TableObject table, double minCond, double maxCond)
        {
            setTableRows(table, minCond, maxCond, false);
        }

        /// <summary>
        /// TL models outside polynomial tables get fixed rows: 30 to 100 °F in steps of 10, or 5 to
        /// 40 °C in steps of 5. Otherwise, imperial rows start at the minimum rounded to a multiple
        /// of 10, raised by 10 if that falls below the minimum (71.6 starts at 80), and step by 10
        /// up to the maximum.
        /// </summary>
        private void setTableRows(TableObject table, double minCond, double maxCond, bool isForPolynomial)
        {
            if (table.units == MeasurementUnits.Imperial)
            {
                // create a range from 20 to 90 use from/step/to
                if (isTL() && !isForPolynomial)
                {
                    for (Int32 i = 1; i <= 8; i++)
                    {
                        table.theRows.Add(new SelectTableRow(20 + i * 10,
                            UnitConversions.ConvertToSI(20 + i * 10, Params.Temperature, MeasurementUnits.Imperial)));
                    }
                }
                else
                {
                    var minRow = UnitConversions.ConvertFromSI(minCond, Params.Temperature, table.units);
                    var maxRow1 = Math.Round(minRow / 10.0) * 10.0;
                    if (maxRow1 < minRow)
                    {
                        minRow = maxRow1 + 10;
                    }
                    else
                    {
                        minRow = maxRow1;
                    }

                    var maxRow = UnitConversions.ConvertFromSI(maxCond, Params.Temperature, table.units);
                    for (; minRow <= maxRow; minRow += 10)
                    {
                        table.theRows.Add(new SelectTableRow(minRow, UnitConversions.ConvertToSI(minRow, Params.Temperature, table.units)));
                    }
                }
            }
            else
            {
                // create rows
                if (isTL() && !isForPolynomial)
                {
                    for (var i = 1; i <= 8; i++)
                    {
                        table.theRows.Add(new SelectTableRow(i * 5, i * 5));
                    }

                }
                else
                {
                    // SI rows start at a multiple of 5 at or below the minimum. A row not above
                    // minCond is labelled with the rounded minimum and keeps the exact value.
                    // Example 22 to 58: rows 22, 25, …, 55, and since 58 + 3.1 exceeds the next
                    // step of 60, a last row at 58 is added.
                    var minRow = 5.0 * ((int)Math.Round(minCond) / 5);

                    var maxRow = Math.Round(maxCond * 100.0) / 100.0;
                    while (minRow <= (maxRow + 0.0001))
                    {
                        if (minRow > minCond)
                        {
                            table.theRows.Add(new SelectTableRow(minRow, minRow));
                        }
                        else
                        {
                            table.theRows.Add(new SelectTableRow(Math.Round(minCond), minCond));
                        }


                        minRow += 5;
                    }

                    if (maxRow + 3.1 > minRow)
                    {
                        minRow = Math.Round(maxRow, 1);
                        table.theRows.Add(new SelectTableRow(minRow, minRow));
                    }
                }
            }
        }
        #endregion Table

        #region Condensing Optimizer

        /// <summary>
        /// For CO2 whose gas cooler outlet is above the critical temperature, this searches the
        /// condensing range at the suction temperature for the discharge pressure with the highest
        /// COP. The search starts midway between the envelope maximum and one above the floored
        /// critical pressure (or the envelope minimum), halving the step while it exceeds 0.2. Each
        /// trial overwrites the shared values, so they end at the last trial. Subcritical CO2 uses
        /// p1_p_B of the liquid temperature, and other refrigerants return the condensing pressure
        /// unchanged.
        /// </summary>
        protected override ErrorCode getBestPressure(OpConditions opConditions, out double p)
        {
            p = opConditions.CondensingPressure;
            var comp_status = ErrorCode.NoError;
            if (refrigerant.isCO2)
            {
                if (opConditions.CoolGasTemperature > refrigerant.critTemp)
                {
                    ErrorCode temp1, temp2;
                    double low, high;
                    var flag = getVSenvelopeRange(opConditions.satSuc, out low, out high);
                    if (flag)
                    {
                        bool flagBcp1 = true, flagBcp2 = true;

                        // The lower end sits one unit above the floored critical pressure, but
                        // never below the envelope minimum.
                        double critp = Math.Floor(refrigerant.critPress) + 1.0;
                        if (critp < low)
                        {
                            critp = low;
                        }

                        var high2 = high;

                        // Example: critp 75 and a maximum of 115 give a first point at 95 with a
                        // step of 20; the later rounds step by 10, 5, 2.5, 1.25, 0.625 and 0.3125.
                        var tol = (high2 - critp) / 2.0; // tol

                        var theP2 = (high2 + critp) / 2.0;
                        double val11 = 0.0, val33 = 0.0;

                        opConditions.CondensingPressure = theP2;
                        opConditions.pressDis = theP2;
                        comp_status = calculate(opConditions, ProductClass.Compressor);

                        var cop = getValue(Params.COP);
                        while (tol > 0.2)
                        {
                            var theP2L = theP2 - tol;
                            var theP2H = theP2 + tol;
                            opConditions.CondensingPressure = theP2L;
                            opConditions.pressDis = theP2L;
                            temp1 = calculate(opConditions, ProductClass.Compressor);

                            val11 = getValue(Params.COP);
                            opConditions.CondensingPressure = theP2H;
                            opConditions.pressDis = theP2H;
                            temp2 = calculate(opConditions, ProductClass.Compressor);

                            val33 = getValue(Params.COP);

                            if (val11 > cop)
                            {
                                theP2 = theP2L;
                                cop = val11;
                                flagBcp1 = false;
                                comp_status = temp1;
                            }
                            else if (val33 > cop)
                            {
                                theP2 = theP2H;
                                cop = val33;
                                flagBcp2 = false;
                                comp_status = temp2;
                            }
                            else
                            {
                                flagBcp1 = false;
                                flagBcp2 = false;
                            }

                            tol /= 2.0;
                        }

                        // When every round moved downward, the lower end critp is tried once more;
                        // when every round moved upward, the upper end is tried instead.
                        if (flagBcp2)
                        {
                            opConditions.CondensingPressure = critp;
                            opConditions.pressDis = critp;
                            temp1 = calculate(opConditions, ProductClass.Compressor);

                            val11 = getValue(Params.COP);
                            if (val11 > cop)
                            {
                                theP2 = critp;
                                comp_status = temp1;
                            }
                        }
                        else if (flagBcp1)
                        {
                            opConditions.CondensingPressure = high2;
                            opConditions.pressDis = high2;
                            temp2 = calculate(opConditions, ProductClass.Compressor);

                            val33 = getValue(Params.COP);
                            if (val33 > cop)
                            {
                                theP2 = high2;
                                comp_status = temp2;
                            }
                        }


                        // The chosen pressure is returned only with a success code; otherwise p
                        // keeps the incoming condensing pressure.
                        if ((Int32)comp_status < 0x7)
                        {
                            p = theP2;
                        }

                        return comp_status;
                    }

                    // If there is no envelope range at the suction temperature, the result is
                    // NoEnvelope.
                    comp_status = ErrorCode.NoEnvelope;
                }
                else
                {
                    p = refrigerant.p1_p_B((opConditions.LiquidTemperature));
                }
            }

            return comp_status;
        }
        #endregion Condensing Optimizer

        #region Misc
        public override bool isOpen()
        {
            return (data.comp_typ == CompressorType.OPEN);
        }

        public override bool IsMusselType
        {
            // Equation type 8, or either model-name prefix, makes a model Mussel type. That
            // changes the CO2 superheat limit, the intermediate pressure checks and the flash tank
            // output.
            get { return data.valid_data == 8 || modelName.StartsWith("ZT") || modelName.StartsWith("ZL"); }
        }

        public override bool isHeating()
        {
            return family.CategoryType == CategoryType.Heating;
        }

        // return the optimal pressure (2d part of the system)
        // WARNING: this will re-calc the compressor with the given
        // conditions, only use it after having calced a valid point
        public override double GetOptimizedPressure(OpConditions opConditions)
        {
            // getBestPressure gets a copy, so the caller's pressures are left alone, but the
            // shared performance values are overwritten.
            double p;
            getBestPressure(new OpConditions(opConditions), out p);
            return p;
        }

        public override bool IsSynchronous()
        {
            // Only variable-speed models can be synchronous; displacement uses this to choose 1.2
            // over 1.2069.
            return isVariableSpeed() && base.IsSynchronous();
        }

        private double P2OptimizedFromVB(OpConditions opConditions)
        {
            // Newton search on the COP slope. Subcritical gas temperatures start at p1_p_B of that
            // temperature and return it at once when the slope is below 0.01; above critical, the
            // start is a cubic in the gas temperature. Each step is the slope divided by a
            // finite-difference second derivative, divided by 5 when above 5 and by 10 when below
            // −5 (12 becomes 2.4). A pressure outside 0 to 150 restarts at the first guess plus
            // the pass count. |slope| ≤ 0.001 ends the search, and 40 passes return −999.
            double epsilon = 0.2, p2 = opConditions.CondensingPressure;
            double cop, copPlus;

            // To get a value close to the Critical point
            if (opConditions.CoolGasTemperature < refrigerant.critTemp)
            {
                p2 = refrigerant.p1_p_B(opConditions.CoolGasTemperature);
                if (GetCOPGradient(opConditions, 0.001, p2, out cop, out copPlus) < 0.01) // not enough gradient
                {
                    return p2;
                }
            }
            else
            {
                p2 = (0.000869 * Math.Pow(opConditions.CoolGasTemperature, 3) - 0.102
                   * Math.Pow(opConditions.CoolGasTemperature, 2) + 5.93
                   * opConditions.CoolGasTemperature - 37.2);
            }

            var p2_old = p2;
            int count = 0;
            while (epsilon > 0.001)
            {
                count++;
                var slope = GetCOPGradient(opConditions, 0.001, p2, out cop, out copPlus);

                // average second order derivative
                var slope2 = ((GetCOPForP2(opConditions, p2 + 0.002) - copPlus) / (0.001) - slope) / (0.001);
                var val = slope / slope2;

                if (val > 5)
                {
                    val /= 5; // less speed up extreme moves
                }
                else if (val < -5)
                {
                    val /= 10; // do slower down
                }
                p2 -= val;
                if (p2 > 150 || p2 < 0) // extreme jump?
                {
                    p2 = p2_old + count; // try a little bit outside transition zone
                }

                slope = GetCOPGradient(opConditions, 0.001, p2, out cop, out copPlus);
                epsilon = Math.Abs(slope);
                if (count == 40) // avoid local extrema - too slow, but safer
                {
                    p2 = -999; epsilon = 0;
                }
            }

            return p2;
        }

        // get derivation of COP for p2
        private double GetCOPGradient(OpConditions opConditions, double dp, double p2, out double COP, out double COPp)
        {
            // Forward difference: two full calcComp runs, at p2 and at p2 + dp.
            COP = GetCOPForP2(opConditions, p2);
            COPp = GetCOPForP2(opConditions, p2 + dp);
            return (COPp - COP) / dp;
        }

        // helper, given a p2 get's the relative COP value
        private double GetCOPForP2(OpConditions opConditions, double p2)
        {
            // Runs calcComp on a copy with both condensing and discharge pressure set to p2, in
            // Compressor mode with the copy's ratio, and reads COP from the shared values.
            OpConditions opConditions1 = new OpConditions(opConditions);
            opConditions1.CondensingPressure = p2; opConditions1.pressDis = opConditions1.CondensingPressure;
            opConditions.useCondTemp = false;
            calcComp(opConditions1, opConditions1.ratio);
            return getValue(Params.COP);
        }

        public object Clone()
        {
            // MemberwiseClone copies fields shallowly, so only data is duplicated. loaded66,
            // loaded33, the interpolated-envelope cache and the other reference fields stay shared
            // with the original.
            var c = (Compressor)this.MemberwiseClone();
            c.data = (PerformanceData)this.data.Clone();
            return c;
        }

        /// <summary>
        /// Intermediate volumetric efficiency from coeffMf: two terms linear in the ratio pv7 / ps
        /// and in the speed, one weighted by pv7 / 74, plus a pd / 120 term and a squared-ratio
        /// term. The same 74 and 120 normalizers appear in voleff form 6 and in the type 9 power
        /// formula.
        /// </summary>
        private double voleffInterm(double ps, double pd, PerformanceData theData, double pv7, double nr)
        {
            var a = theData.coeffMf[0];
            var b = theData.coeffMf[1];
            var c = theData.coeffMf[2];
            var d = theData.coeffMf[3];
            var e = theData.coeffMf[4];
            var f = theData.coeffMf[5];
            var g = theData.coeffMf[6];
            var h = theData.coeffMf[7];

            var work_vol1 = a + b * (pv7 / ps) + c * nr;
            var work_vol2 = d + e * (pv7 / ps) + f * nr;

            return (work_vol1 * (pv7 / 74) + work_vol2) + g * (pd / 120) + h * Math.Pow((pv7 / ps), 2);
        }

        // Calculation of interim pressure of the system.
        private ErrorCode computeIntermediatePressureEcoAndFlashTank(bool useFlashTank, double p1, double p2,
            double speed, double tc2, double sh1, double sh7, double dt, PerformanceData theData, out double result)
        {
            // A secant search like the two below, starting at the geometric mean of the pressures
            // and taking 0.6 of each step. The residual h1_ blends two enthalpy differences by
            // pdens, the suction share of the total flow. useFlashTank evaluates the liquid at the
            // intermediate pressure instead of the discharge pressure. The search stops when |h1_|
            // × 1000 is 5 or less and fails with -999 after 30 passes.
            var returnValue = ErrorCode.NoError;

            double err, v2, h2, t1, v, rho_A, p7_p5_avg, h1_old, h1_SC,
                pdens, point, xx,
                p7_rp;
            double r;
            double error = 1.0;
            int count = 0;
            result = -999;

            p7_p5_avg = Math.Sqrt(p1 * p2);
            if (tc2 >= refrigerant.critTemp)
            {
                h2 = refrigerant.p1_h_V(tc2 - SATURATION_TWEAK, p2);
            }
            else
            {
                h2 = refrigerant.p1_h_L(tc2 - SATURATION_TWEAK, p2);
            }

            t1 = refrigerant.p1_t_D(p1);
            double h1_ = 0;

            while (error * 1000 > 5)
            {
                count++;

                double vevi = voleff(p1, p2, theData, p7_p5_avg, speed);
                double vevic = voleffInterm(p1, p2, theData, p7_p5_avg, speed);

                v = refrigerant.p1_v_V(t1 + sh1, p1);
                rho_A = refrigerant.p1_t_D(p7_p5_avg);
                v2 = refrigerant.p1_v_V(rho_A + sh7 + SATURATION_TWEAK, p7_p5_avg); // vapour
                h1_SC = refrigerant.p1_h_V(rho_A + sh7 + SATURATION_TWEAK, p7_p5_avg); // enthalpy of vapour
                xx = refrigerant.p1_t_B(p7_p5_avg);
                if (refrigerant.p1_v_V(xx + dt - SATURATION_TWEAK, useFlashTank ? p7_p5_avg : p2) >= refrigerant.critVol)
                {
                    h1_old = refrigerant.p1_h_V(xx + dt - SATURATION_TWEAK, useFlashTank ? p7_p5_avg : p2);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(xx + dt - SATURATION_TWEAK, useFlashTank ? p7_p5_avg : p2);  // liquid
                }


                err = vevi / v;
                point = vevic / v2 + err;
                pdens = err / point;

                h1_ = pdens * (h2 - h1_old) + ((1 - pdens) * (h2 - h1_SC));

                p7_rp = 1.0001 * p7_p5_avg;
                rho_A = refrigerant.p1_t_D(p7_rp);
                v2 = refrigerant.p1_v_V(rho_A + sh7 + SATURATION_TWEAK, p7_rp);
                rho_A = refrigerant.p1_t_D(p7_rp);
                h1_SC = refrigerant.p1_h_V(rho_A + sh7 + SATURATION_TWEAK, p7_rp);
                xx = refrigerant.p1_t_B(p7_rp);
                if (refrigerant.p1_v_V(xx + dt - SATURATION_TWEAK, useFlashTank ? p7_rp : p2) >= refrigerant.critVol)
                {
                    h1_old = refrigerant.p1_h_V(xx + dt - SATURATION_TWEAK, useFlashTank ? p7_rp : p2);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(xx + dt - SATURATION_TWEAK, useFlashTank ? p7_rp : p2);  // liquid
                }


                point = vevic / v2 + err;
                pdens = err / point;

                r = pdens * (h2 - h1_old) + ((1 - pdens) * (h2 - h1_SC));
                p7_p5_avg = p7_p5_avg - h1_ / ((h1_ - r) / (p7_p5_avg - p7_rp)) * 0.6;
                result = p7_p5_avg;
                error = Math.Abs(h1_);

                if (count == 30)
                {
                    result = -999;
                    error = 0;
                    returnValue = ErrorCode.IntermediatePressSupCrit;
                }
            }

            return returnValue;
        }

        private ErrorCode computeIntermediatePressureForEco(
            double p1, double p2, double speed, double tc2, double sh1, double sh7,
            double dt, PerformanceData theData, out double result)
        {
            // Economizer intermediate pressure. The start is the arithmetic mean of the pressures
            // when the discharge pressure is below 90, and the logarithmic mean otherwise: 20 and
            // 60 give 40, while 30 and 100 give 70 / ln 3.33 ≈ 58.1. Each secant step is scaled by
            // delpress = start / 70 × 1.1, fixed for the whole search (0.629 for a start of 40).
            var returnValue = ErrorCode.NoError;

            double err, v2, h2, t1, v, rho_A, h1_old,
                pdens, point, xx,
                p7_rp;
            double r;
            double error = 1.0;
            int count = 0;
            result = -999;

            double avgcs;
            if (p2 < 90)
            {
                avgcs = (p1 + p2) / 2;
            }
            else
            {
                avgcs = (p2 - p1) / (Math.Log(p2 / p1));
            }

            var delpress = (avgcs) / 70 * 1.1; // This was too slow hence the funnies here

            double vevi, vevic;

            if (tc2 >= refrigerant.critTemp)
            {
                h2 = refrigerant.p1_h_V(tc2 - SATURATION_TWEAK, p2);
            }
            else
            {
                h2 = refrigerant.p1_h_L(tc2 - SATURATION_TWEAK, p2);
            }

            t1 = refrigerant.p1_t_D(p1);

            // Converges when |h1| × 1000 is 10 or less; 30 passes, a NaN or a pressure above p2
            // give -999 with IntermediatePressSupCrit.
            while (error * 1000 > 10)
            {
                count++;

                vevi = voleff(p1, p2, theData, avgcs, speed);
                vevic = voleffInterm(p1, p2, theData, avgcs, speed);

                v = refrigerant.p1_v_V(t1 + sh1, p1);

                rho_A = refrigerant.p1_t_D(avgcs);
                v2 = refrigerant.p1_v_V(rho_A + sh7 + SATURATION_TWEAK, avgcs);
                double h1_SC = refrigerant.p1_h_V(rho_A + sh7 + SATURATION_TWEAK, avgcs); // enthalpy of vapour

                xx = refrigerant.p1_t_B(avgcs);
                if (refrigerant.p1_v_V(xx + dt - SATURATION_TWEAK, p2) >= refrigerant.critVol)
                {
                    h1_old = refrigerant.p1_h_V(xx + dt - SATURATION_TWEAK, p2);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(xx + dt - SATURATION_TWEAK, p2);  // liquid
                }

                double h1;
                // pdens is the suction share of the total flow: volumetric efficiency over
                // specific volume for the suction, divided by the same sum including injection.
                err = vevi / v;
                point = vevic / v2 + err;
                pdens = err / point;

                h1 = pdens * (h2 - h1_old) + ((1 - pdens) * (h2 - h1_SC));

                p7_rp = 1.0001 * avgcs;
                rho_A = refrigerant.p1_t_D(p7_rp);

                v2 = refrigerant.p1_v_V(rho_A + sh7 + SATURATION_TWEAK, p7_rp);
                rho_A = refrigerant.p1_t_D(p7_rp);

                h1_SC = refrigerant.p1_h_V(rho_A + sh7 + SATURATION_TWEAK, p7_rp);
                xx = refrigerant.p1_t_B(p7_rp);
                if (refrigerant.p1_v_V(xx + dt - SATURATION_TWEAK, p2) >= refrigerant.critVol)
                {
                    h1_old = refrigerant.p1_h_V(xx + dt - SATURATION_TWEAK, p2);
                }
                else
                {
                    h1_old = refrigerant.p1_h_L(xx + dt - SATURATION_TWEAK, p2);  // liquid
                }

                point = vevic / v2 + err;
                pdens = err / point;

                r = pdens * (h2 - h1_old) + ((1 - pdens) * (h2 - h1_SC));
                avgcs = avgcs - (h1 / ((h1 - r) / (avgcs - p7_rp))) * delpress;
                result = avgcs;
                error = Math.Abs(h1);

                if ((count == 30) || double.IsNaN(avgcs) || double.IsNaN(p7_rp) || avgcs > p2)
                {
                    result = -999;
                    error = 0;
                    returnValue = ErrorCode.IntermediatePressSupCrit;
                }
            }

            return returnValue;
        }

        private ErrorCode computeIntermediatePressureForFlashTank(
            double p1, double p2, double speed, double tc2, double sh1, double sh7, double dt,
            PerformanceData theData, bool isCUMode, out double result)
        {
            // Flash tank intermediate pressure. The residual is the injected share of the total
            // flow minus the tank's vapour quality, solved with the same start and step scaling as
            // the economizer version and a tolerance of 0.0001.
            var returnValue = ErrorCode.NoError;

            double error = 10;
            double err, v2, v, t7_2,
                point, p7_rp;
            var count = 0;
            result = -999;

            double avgcs;
            if (p2 < 90)
            {
                avgcs = (p1 + p2) / 2;
            }
            else
            {
                avgcs = (p2 - p1) / (Math.Log(p2 / p1));
            }

            var delpress = (avgcs) / 70 * 1.1; // This was too slow hence the funnies here

            double vevi;

            double t1 = refrigerant.p1_t_D(p1);

            while (error > 0.0001)
            {
                count++;

                vevi = voleff(p1, p2, theData, avgcs, speed);
                double vevic = voleffInterm(p1, p2, theData, avgcs, speed);

                v = refrigerant.p1_v_V(t1 + sh1, p1);
                t7_2 = refrigerant.p1_t_D(avgcs);
                v2 = refrigerant.p1_v_V(t7_2 + sh7 + SATURATION_TWEAK, avgcs); // vapour
                var vapourQuality = refrigerant.computeVapourQualityInFlashTank(tc2, p2, t7_2);

                err = vevi / v;

                var injFlow = vevic / v2;
                point = injFlow + err;

                // difference between injected share and vapour quality in the tank
                var residual = injFlow / point - vapourQuality;

                p7_rp = 1.0001 * avgcs;
                t7_2 = refrigerant.p1_t_D(p7_rp);
                v2 = refrigerant.p1_v_V(t7_2 + sh7 + SATURATION_TWEAK, p7_rp);
                var vapourQuality2 = refrigerant.computeVapourQualityInFlashTank(tc2, p2, t7_2);

                var injFlow2 = vevic / v2;
                point = injFlow2 + err;

                var residual2 = injFlow2 / point - vapourQuality2;

                avgcs = avgcs - residual / ((residual - residual2) / (avgcs - p7_rp)) * delpress;

                result = avgcs;

                // Limit solution to supercritical values if the model is a cond unit.
                if (isCUMode && avgcs > refrigerant.critPress)
                {
                    // In condensing-unit mode a supercritical solution is replaced by the highest
                    // allowed intermediate pressure, and the zeroed residual ends the loop with
                    // MaximumIntermediatePressInUse.
                    result = OpConditions.MaxAllowedIntermediatePressure(p2);
                    residual = 0;
                    returnValue = ErrorCode.MaximumIntermediatePressInUse;
                }

                error = Math.Abs(residual);

                if ((count == 30) || double.IsNaN(avgcs) || double.IsNaN(p7_rp))
                {
                    result = -999;
                    error = 0;

                    returnValue = ErrorCode.IntermediatePressSupCrit;
                }
            }

            return returnValue;
        }
        #endregion Misc

        #region For Chiller
        /// <summary>
        /// Scans variable-speed envelopes with more than one envMin entry and keeps the lowest
        /// minimum and highest maximum speed they allow; a stored value of zero counts as unset. An
        /// envelope whose gas temperature limit is exceeded sets HighSuperheat. The returned code
        /// comes from the last matching envelope, or is NoEnvelope when none matches.
        /// </summary>
        public override ErrorCode getSpeedRange(double t0, double tc, double pv2, double sgr, double sht, out double minSpeed, out double maxSpeed)
        {
            minSpeed = 0;
            maxSpeed = 0;

            double currentSat;
            double currentSpeedMin = 0.0;
            double currentSpeedMax = 0.0;
            ErrorCode retValue = ErrorCode.NoEnvelope;
            // Loop around all envelopes
            foreach (var currentEnvelope in data.envelopeList)
            {
                if (currentEnvelope != null && currentEnvelope.envMin.Count > 1 && currentEnvelope.isVS())
                {
                    var varEnvelope = currentEnvelope as VariableEnvelope;
                    if (varEnvelope != null)
                    {
                        EnvelopeType enInfo = currentEnvelope.header;

                        // Example: a non-SGR envelope with gastemp 10 accepts superheat up to
                        // 11.2, while an SGR envelope compares the suction gas return temperature
                        // with gastemp itself.
                        if (Math.Abs(10 - enInfo.gastemp) < 0.0001 && enInfo.SGR == false)
                        {
                            currentSat = 11.20;  // Old problem in told data, gas temp appear to 10°C instead 11.2°C
                        }
                        else
                        {
                            currentSat = enInfo.gastemp;
                        }

                        // found an envelope that matches, calculate speed range
                        if (enInfo.SGR && sgr > enInfo.gastemp || (sht > currentSat && enInfo.SGR == false))
                        {
                            retValue = ErrorCode.HighSuperheat;
                        }
                        else
                        {
                            // Each envelope's range overwrites minSpeed and maxSpeed; the widest
                            // values are kept separately and written back after the loop.
                            retValue = varEnvelope.getSpeedRange(tc, pv2, t0, this.refrigerant.glide, out minSpeed, out maxSpeed);
                            if (minSpeed < currentSpeedMin || currentSpeedMin == 0)
                            {
                                currentSpeedMin = minSpeed;
                            }
                            if (maxSpeed > currentSpeedMax || currentSpeedMax == 0)
                            {
                                currentSpeedMax = maxSpeed;
                            }
                        }
                    }
                }
            }

            minSpeed = currentSpeedMin;
            maxSpeed = currentSpeedMax;

            return retValue;
        }
        #endregion --- For Chiller
    }
}
