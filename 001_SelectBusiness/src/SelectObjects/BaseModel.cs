using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Represents a Base Unit that can be selected.
    /// Holds its performances and characteristics and information about it.
    /// </summary>
    public class BaseModel
    {
        public const double MAXADDSCEVI = 5.6;
        public const int MAXADDSC = 3;
        /// <summary>
        /// Tolerance used by appcheck when comparing superheat with the data's minimums and a
        /// header's gastemp with 10, so values that differ only by floating-point noise count as
        /// equal.
        /// </summary>
        public const double EPSILON = 0.0001;

        /* Public Fields */
        /// <summary>
        /// Index of this model in the inner Database.
        /// 
        /// Corresponds to the field ModelIndex in the table Temp_ModelesBase.
        /// </summary>
        public int index { get; set; }
        /// <summary>
        /// ToString returns this name, and baseName cuts a "-" followed by the native motor code
        /// name from it.
        /// </summary>
        public String modelName { get; set; }
        public int systemDesignCode;
        /// <summary>
        /// Order matters: the first entry is treated as the native motor code, and that decides
        /// IsSynchronous, PolePairs and baseName.
        /// </summary>
        public List<MotorCode> MotorCodes;
        public int mechInd { get; set; }
        /// <summary>
        /// Compressor unit type.
        /// </summary>
        public char compUnit { get; set; }
        /// <summary>
        /// Base Unit brand.
        /// </summary>
        public char brand { get; set; }
        public int SuggestedPackNumber { get; set; }
        public double nominalVoltage { get; set; }
        public DrawingData Drawing2d { get; set; }
        public DrawingData Drawing3d { get; set; }
        public DrawingData PhotoRealismDrawing { get; set; }
        public string SparePartsKey { get; set; }
        public string DocumentationKey { get; set; }
        /// <summary>
        /// Each entry is a BoMItem whose product type and category were decoded from raw codes in
        /// its constructor.
        /// </summary>
        public List<BoMItem> BoMItems { get; set; }
        /// <summary>
        /// The first motor code is the native one. With no motor codes this is null, which
        /// IsSynchronous, PolePairs and baseName handle.
        /// </summary>
        public MotorCode NativeMotorCode { 
            get {
                // MotorCodes must not be null here. The constructor sets it to an empty list, and
                // an empty list gives null instead of an exception.
                if (MotorCodes.Count > 0)
                {
                    return MotorCodes.First();
                }
                else
                {
                    return null;
                }
            }
        }
        // Technical Data

        /// <summary>
        /// Main data. ElectricalData, PressureData, MechanicalData
        /// </summary>
        public List<TechItem> MechanicalData;
        public List<TechItem> ElectricalData;
        public List<TechItem> TubeDiameterData;
        public List<TechItem> DesignPressureData;
        public List<TechItem> MinRequiredSystemData;
        public List<TechItem> AccessoriesIncluded;
        public List<TechItem> AccessoriesOptional;

        public int publicationStatus;
        /// <summary>
        /// When true, envelopes flagged isOEM or isForENG are skipped by getEnvelopeLimits and
        /// appcheck. An OEM controlled-discharge envelope is then also ignored in appcheck's
        /// fallback.
        /// </summary>
        public bool useStandardEnvelopeOnly;

        /// <summary>
        /// Every list and the PerfData store start out empty, so getValue, setValue and list
        /// appends work at once. family, refrigerant and powerSupply stay null until assigned; the
        /// members that read powerSupply fall back to 50 Hz or 0 V.
        /// </summary>
        public BaseModel()
        {
            BoMItems = new List<BoMItem>();
            performanceValues = new PerfData();
            MotorCodes = new List<MotorCode>();
            MechanicalData = new List<TechItem>();
            ElectricalData = new List<TechItem>();
            TubeDiameterData = new List<TechItem>();
            DesignPressureData = new List<TechItem>();
            MinRequiredSystemData = new List<TechItem>();
            AccessoriesIncluded = new List<TechItem>();
            AccessoriesOptional = new List<TechItem>();
        }

        /// <summary>
        /// family must be set, or reading this property throws. Among components, OilManagement
        /// maps to Component, both filter-drier categories map to Filter, and any other category
        /// maps to Valve. A FamilyKind not listed gives Unknown.
        /// </summary>
        public BaseModelType Type
        {
            get
            {
                switch (family.FamilyKind)
                {
                    case FamilyKind.Compressor:
                        return BaseModelType.Compressor;
                    case FamilyKind.CondensingUnit:
                        return BaseModelType.CondensingUnit;
                    case FamilyKind.Component:
                        switch (family.CategoryType)
                        {
                            case CategoryType.OilManagement:
                                return BaseModelType.Component;
                            case CategoryType.SuctionLineFilterDrier:
                            case CategoryType.LiquidLineFilterDrier:
                                return BaseModelType.Filter;
                            default:
                                return BaseModelType.Valve;
                        }
                }
                return BaseModelType.Unknown;
            }
        }
        public BaseUnitApplicationRange ApplicationRange
        {
            get
            {
                // The cast does not validate appRange, so a stored number with no matching enum
                // member passes through as that number.
                return (BaseUnitApplicationRange)appRange;
            }
        }
        public bool IsCustom { get; set; }

        /// <summary>
        /// Tests the raw appRange value against the ranges each filter accepts. For example, a
        /// model stored as BothLowAndMediumTemperature is accepted by the low, medium, and
        /// low-and-medium filters, but not by the high-temperature filter.
        /// </summary>
        public bool ApplicationRangeIsInFilterSet(ModelFilterOptions filterOption)
        {
            switch (filterOption)
            {
                case ModelFilterOptions.AllModels:
                    return true;
                case ModelFilterOptions.LowTempModels:
                    return appRange == (int)BaseUnitApplicationRange.LowTemperature
                        || appRange == (int)BaseUnitApplicationRange.BothLowAndMediumTemperature
                        || appRange == (int)BaseUnitApplicationRange.LowTempBooster;
                case ModelFilterOptions.MediumTempModels:
                    return appRange == (int)BaseUnitApplicationRange.MeduimTemperature
                        || appRange == (int)BaseUnitApplicationRange.BothLowAndMediumTemperature;
                case ModelFilterOptions.LowAndMediumTempModels:
                    // This relies on the numeric order of BaseUnitApplicationRange: every range
                    // numbered at or below BothLowAndMediumTemperature is accepted.
                    return (int)BaseUnitApplicationRange.BothLowAndMediumTemperature >= appRange
                        || appRange == (int)BaseUnitApplicationRange.LowTempBooster;
                // High-temperature covers air conditioning, air conditioning combined with medium
                // temperature, and heat pump, and no low-temperature range.
                case ModelFilterOptions.HighTempModels:
                    return appRange == (int)BaseUnitApplicationRange.AirConditioning
                        || appRange == (int)BaseUnitApplicationRange.BothAirConAndMediumTemperature
                        || appRange == (int)BaseUnitApplicationRange.HeatPump;
                default:
                    // An unrecognised filter option is treated as a caller error rather than as a
                    // non-match.
                    throw new ArgumentOutOfRangeException("filterOption");
            }
              
        }

        public bool isHlr { get; set; }
        public int idDraw2d { get; set; }
        public int idDraw3d { get; set; }
        public int idDrawPr { get; set; }
        public String idIntroText { get; set; }

        /// <summary>
        /// Stored as a plain integer and compared numerically with BaseUnitApplicationRange
        /// members, so the numeric order of that enum affects ApplicationRangeIsInFilterSet.
        /// </summary>
        public int appRange { get; set; }
        public int stdCond { get; set; }
        public ErrorCode errorCode { get; set; }

        // Reference
        public Family family { get; set; }

        public Refrigerant refrigerant { get; set; }

        public PowerSupply powerSupply { get; set; }

        /// <summary>
        /// Working speed in Hz. calculateSpeed and getEndSpeed set it before each calculate call,
        /// and RequiredRpmSpeed converts to and from it using NominalSpeed.
        /// </summary>
        public virtual double RequiredHzSpeed { get; set; }

        public int NominalSpeed
        {
            get
            {
                // Si es sincrónico, es la frecuencia * 60.
                if (!IsSynchronous())
                    return (int)(((powerSupply?.frequency) ?? 50) / 50d * 2900d / PolePairs);
                else
                    return ((powerSupply?.frequency) ?? 50) * 60;
            }
        }

        public int RequiredRpmSpeed
        {
            get
            {
                // Scales NominalSpeed by the ratio of the Hz speed to the supply frequency.
                // Example: a 50 Hz non-synchronous single-pole-pair unit has NominalSpeed 2900, so
                // RequiredHzSpeed 40 reads as round(40/50*2900) = 2320 rpm.
                return (int) Math.Round(this.RequiredHzSpeed / (double)(powerSupply?.frequency ?? 50) * (double) this.NominalSpeed);
            }
            set
            {
                // Converts rpm back to Hz, rounded to two decimals. Synchronous: 3000 rpm gives
                // 50. Non-synchronous: 100/PolePairs and 60/PolePairs are integer divisions, so 1
                // pole pair turns 2900 into (2900+100)/60 = 50 and 2 pole pairs turn 1450 into
                // (1450+50)/30 = 50. Zero pole pairs would throw DivideByZeroException.
                if (this.IsSynchronous())
                {
                    this.RequiredHzSpeed = Math.Round((double)value / 60, 2);
                }
                else
                {
                    this.RequiredHzSpeed = Math.Round((double)(value + 100 / PolePairs) / (double)(60 / PolePairs), 2);
                }
            }
        }
        public int requiredLoading { get; set; }

        /// <summary>
        /// Backing store for getValue and setValue. calculateTable builds each cell's PerfData from
        /// it after calculate runs, and copyPerfFrom overwrites it from another model.
        /// </summary>
        protected PerfData performanceValues;

        public double getValue(Params param)
        {
            return performanceValues.getValue(param);
        }

        /// <summary>
        /// Returns defaultValue when the stored value is NaN or infinite, so a missing or failed
        /// result reads as the caller's fallback instead of propagating.
        /// </summary>
        public double getValue(Params param, double defaultValue)
        {
            var value = performanceValues.getValue(param);
            if (Double.IsNaN(value) || Double.IsInfinity(value))
                return defaultValue;
            return value;
        }

        public void setValue(Params param, double value) {
            this.performanceValues.setValue(value, param);
        }

        /// <summary>
        /// The product class overrides the parameter: HeatPump always reads HeatingCapacity and
        /// Component always reads PressureDiff. defaultPrimaryParameter is used only for other
        /// classes, so calculateSpeed's reference parameter matters only there.
        /// </summary>
        public double getPrimaryValue(ProductClass mode, Params defaultPrimaryParameter = Params.Capacity)
        {
            return (mode == ProductClass.HeatPump) ? getValue(Params.HeatingCapacity) : ((mode == ProductClass.Component) ? getValue(Params.PressureDiff) : getValue(defaultPrimaryParameter));
        }
        public override string ToString()
        {
            return this.modelName;
        }

        /// <summary>
        /// Cuts the model name at the first occurrence of "-" plus the native motor code name. For
        /// name "M100-K7" with native code "K7" it returns "M100". Without a native code, or when
        /// that suffix is absent, the full name is returned.
        /// </summary>
        public string baseName()
        {
            if (this.NativeMotorCode == null)
                return this.modelName;
            var index = this.modelName.IndexOf(string.Format("-{0}", this.NativeMotorCode.name));
            if (index > -1)
            {
                return this.modelName.Substring(0, this.modelName.IndexOf(string.Format("-{0}", this.NativeMotorCode.name)));
            }
            else
            {
                return this.modelName;
            }
        }
        
        #region model info properties
        /// <summary>
        /// Gets the nominal variable inverter Speed
        /// </summary>
        /// <returns>The nominal speed of this unit. if not a variable speed unit returns 0</returns>
        public virtual double getVSpeed() { return 0; }
        /// <summary>
        /// Speed limits and status flags below return neutral values in this class: zero speeds,
        /// not preliminary, no restriction.
        /// </summary>
        public virtual decimal getVSMaxSpeed(int loading) { return decimal.Zero; }
        public virtual decimal getVSMinSpeed(int loading) { return decimal.Zero; }
        public virtual bool isPrelim() { return false; }
        public virtual RestrictionType getRestriction() { return RestrictionType.None; }

        /// <summary>
        /// In calculateTable this flag chooses the gas-cooler outlet temperature for polynomial TL
        /// rows, and it exempts a model from the CO2 high-ambient rule for condensing units.
        /// </summary>
        public virtual bool isEVI()
        {
            return false;
        }

        /// <summary>
        /// Selects the TL branch of calculateTable, where rows are gas-cooler outlet temperatures
        /// or discharge pressures instead of condensing temperatures. It also makes each cell
        /// record the pressure used.
        /// </summary>
        public virtual bool isTL()
        {
            return false;
        }

        public virtual bool isOfficialModel()
        {
            return true;
        }

        public virtual CapControlMethod capacityControl()
        {
            return CapControlMethod.noCapControl;
        }

        public virtual bool hasCapControl()
        {
            return false;
        }

        /// <summary>
        /// True for method2 or method3 only. With the base capacityControl returning noCapControl,
        /// this is false unless capacityControl is overridden.
        /// </summary>
        public bool isInverter()
        {
            return (capacityControl() == CapControlMethod.method2 || capacityControl() == CapControlMethod.method3);
        }

        /// <summary>
        /// Gates the calculateSpeed path of adjustToRequirement and the maximum-speed check in
        /// calculateTable.
        /// </summary>
        public virtual bool isVariableSpeed()
        {
            return false;
        }

        /// <summary>
        /// Together with hasCapControl, this sends adjustToRequirement to calculateLoading, and
        /// that takes precedence over the variable-speed path.
        /// </summary>
        public virtual bool isDigital()
        {
            return false;
        }

        public virtual double getVNom()
        {
            // Without a power supply the nominal voltage reads as 0.
            return (powerSupply?.nominalVoltage) ?? 0;
        }
        #endregion

        #region limits
        /// <summary>
        /// Gets the evaporating and condensing temperature limits of this model's envelope
        /// </summary>
        /// <returns>True if the limits could be determined.</returns>
        public virtual bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            // The public overloads report no limits here: all four outputs are 0 and the result is
            // false, so callers must check the return value before using them.
            minEvap = maxEvap = minCond = maxCond = 0.0;
            return false;
        }

        /// <summary>
        /// Gets the evaporating and condensing temperature limits of this model's envelope for a specified subCooling value
        /// </summary>
        /// <returns>True if the limits could be determined.</returns>
        /// <param name="subCooling">Sub cooling.</param>
        public virtual bool getEnvelopeLimits(double subCooling, out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            minEvap = maxEvap = minCond = maxCond = 0.0;
            return false;
        }

        /// <summary>
        /// Merges every usable envelope into one bounding box: lowest minimums and highest
        /// maximums. Example: envelopes with evaporating -40..5 / condensing 20..55 and -30..10 /
        /// 25..60 give -40..10 and 20..60. Returns false, with all four values 0, when no envelope
        /// yields limits.
        /// </summary>
        protected bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond, PerformanceData data)
        {
            bool any = false;
            minEvap = 0.0;
            maxEvap = 0.0;
            minCond = 0.0;
            maxCond = 0.0;
            foreach (var env in data.envelopeList)
            {
                if (useStandardEnvelopeOnly && (env.isOEM || env.isForENG))
                    continue;
                double mEvap;
                double MEvap;
                double mCond;
                double MCond;
                // An envelope counts only if its own getEnvelopeLimits succeeds; envelopes without
                // limits are passed over silently.
                if (env.getEnvelopeLimits(out mEvap, out MEvap, out mCond, out MCond))
                {
                    // The first valid envelope seeds the four values instead of comparing against
                    // the initial zeros. Otherwise an all-negative evaporating range such as
                    // -40..-10 would report 0 as its maximum.
                    if (any)
                    {
                        if (minEvap > mEvap)
                            // Min. evaporating temperature
                            minEvap = mEvap;
                        if (maxEvap < MEvap)
                            // Max. evaporating temperature
                            maxEvap = MEvap;

                        if (minCond > mCond)
                            // Min. condensing temperature
                            minCond = mCond;
                        if (maxCond < MCond)
                            // Max. condensing temperature
                            maxCond = MCond;
                    }
                    else
                    {
                        minEvap = mEvap;
                        maxEvap = MEvap;
                        minCond = mCond;
                        maxCond = MCond;
                        any = true;
                    }
                }
            }
            return any;
        }
        #endregion // limits

        #region computation

        /// <summary>
        /// No-op here. The subcooling overload below ignores subcooling and forwards to this one,
        /// so an override of this overload also serves it.
        /// </summary>
        public virtual void setStandardTable(TableObject table, MeasurementUnits units)
        {
        }

        public virtual void setStandardTable(TableObject table, double subcooling, MeasurementUnits units)
        {
            this.setStandardTable(table, units);
        }

        protected virtual void setTableRows(TableObject table, double monCond, double maxCond)
        {
        }

        public virtual void setTableColumns(TableObject table, double minEvap, double maxEvap, MeasurementUnits units)
        {
        }

        public virtual void calculateTable(TableObject table, OpConditions conditions, ProductClass mode, MeasurementUnits dispUnits)
        {
            this.calculateTable(table, conditions, mode, dispUnits, false);
        }

        /// <summary>
        /// Rows supply the second axis of the table and columns the evaporating temperature. By
        /// case, rows are ambient (non-booster condensing units), gas-cooler outlet temperature or
        /// discharge pressure (TL models), or condensing temperature (everything else). Each cell
        /// runs one calculate call and appends one PerfData, so a row ends with one entry per
        /// column.
        /// </summary>
        public virtual void calculateTable(TableObject table, OpConditions conditions, ProductClass mode, MeasurementUnits dispUnits, bool isForPolynomial)
        {
            foreach (var row in table.theRows)
            {
                // Declared once per row, not per column, so a column that does not assign it keeps
                // the value from the previous column of the same row.
                double optimizedPressure = 0.0;

                // Clearing first makes a recalculation replace the row's cells instead of
                // appending to them.
                row.perfValues.Clear();
                for (int i = 0; i < table.columnValues.Count; i++)
                {
                    // Each cell gets a new OpConditions built from the caller's conditions, so
                    // settings made for one cell do not carry into the next.
                    OpConditions opCondiLocal = new OpConditions(conditions);
                    opCondiLocal.OptimizedPressureMode = false;
                    opCondiLocal.EvaporatingTemperature = table.columnValues[i];
                    opCondiLocal.satSuc = table.columnValues[i];
                    opCondiLocal.useEvapTemp = true;

                    if (mode == ProductClass.CondUnit && !this.IsBoosterCycleCompatible)
                    {
                        // For non-booster condensing units the row value is the ambient
                        // temperature, and the condensing temperature is left for the cycle
                        // calculation to derive.
                        double ambientTemp = row.rowValue;
                        opCondiLocal.ambient = ambientTemp;

                        System.Diagnostics.Debug.WriteLine(System.String.Format("Setting ambient temp to {0}", ambientTemp));
                    }
                    else if (this.isTL())
                    {
                        if (!isForPolynomial)
                        {
                            // Non-polynomial TL rows are gas-cooler outlet temperatures. Below the
                            // refrigerant's critical temperature the point is subcritical, so
                            // condensing temperature equals that outlet temperature and the
                            // pressure is the saturation pressure for it.
                            double coolGasLocal = row.rowValue;
                            opCondiLocal.CoolGasTemperature = coolGasLocal;

                            if (coolGasLocal < refrigerant.critTemp)
                            {
                                optimizedPressure = refrigerant.p1_p_B(coolGasLocal);
                                opCondiLocal.CondensingTemperature = coolGasLocal;
                                opCondiLocal.satDis = coolGasLocal;
                                opCondiLocal.pressDis = optimizedPressure;
                                opCondiLocal.CondensingPressure = optimizedPressure;
                            }

                            // In transcritical mode there is no condensation plateau, so
                            // subcooling is forced to 0.
                            if (opCondiLocal.IsTranscritMode == true)
                            {
                                opCondiLocal.Subcooling = 0;
                            }
                        }
                        else
                        {
                            // For polynomial TL tables the row value is the discharge pressure,
                            // and the condensing temperature is derived from it. EVI models take
                            // the gas-cooler outlet from getCondOutletTempFunctOfPV2; for a row of
                            // 90 that is (90+7.79)/2.7 ≈ 36.2. Other models use a fixed 35.
                            optimizedPressure = row.rowValue;
                            double pv2Temp = refrigerant.p1_t_B(optimizedPressure);
                            opCondiLocal.CondensingTemperature = pv2Temp;
                            opCondiLocal.CoolGasTemperature = isEVI() ? getCondOutletTempFunctOfPV2(optimizedPressure) : 35;
                            opCondiLocal.Subcooling = 0;
                            opCondiLocal.pressDis = optimizedPressure;
                            opCondiLocal.CondensingPressure = optimizedPressure;
                            opCondiLocal.useLiq = false;
                        }
                    }
                    else
                    {
                        // Default case: the row is the condensing temperature. Booster-compatible
                        // condensing units also get a flash-tank pressure from that temperature
                        // and the ambient inherited from the caller's conditions.
                        double cndTemp = row.rowValue;
                        opCondiLocal.CondensingTemperature = cndTemp;
                        opCondiLocal.satDis = cndTemp;
                        opCondiLocal.useCondTemp = true;
                        if (mode == ProductClass.CondUnit && this.IsBoosterCycleCompatible == true)
                        {
                            opCondiLocal.FlashTankAbsPressure =  this.refrigerant.getFlashTankPressure(cndTemp, opCondiLocal.ambient);
                        }
                    }

                    // Applied after every branch, so liquid-line input is never used for table
                    // cells whatever the caller's conditions set.
                    opCondiLocal.useLiq = false;

                    // The cycle is computed before GetOptimizedPressure, which therefore receives
                    // conditions with the cycle already evaluated.
                    opCondiLocal.calculateCycle(this.refrigerant);
                    // Only supercritical, non-polynomial TL cells outside the SystemLess setup
                    // replace the pressure with GetOptimizedPressure, which returns 0 in this
                    // class.
                    if (this.isTL() && !isForPolynomial && opCondiLocal.CoolGasTemperature > refrigerant.critTemp && opCondiLocal.EviSetup != MusselEviSetupOptions.SystemLess)
                    {
                        optimizedPressure = GetOptimizedPressure(opCondiLocal);

                        opCondiLocal.pressDis = optimizedPressure;
                        opCondiLocal.CondensingPressure = optimizedPressure;
                    }
                    // The speed is adjusted to the requirement only for variable-speed models that
                    // ask to match it. The final true argument selects the overload with
                    // excludeMinMaxCap.
                    var status = this.calculate(opCondiLocal, mode, this.isVariableSpeed() && opCondiLocal.matchRequirement, true);

                    // The cell's PerfData is built from the model's current performance values,
                    // and the error codes below are set on it rather than on the model.
                    var data = new PerfData(performanceValues);

                    // After calculate, a capacity still below the requirement (cooling or heating,
                    // by requirement type) means the maximum speed was not enough, and the cell is
                    // flagged.
                    if (this.isVariableSpeed() && opCondiLocal.matchRequirement)
                    {
                        // Verifica si a la frecuencia máxima es capaz de llegar a la carda requerida.
                        if (
                            (
                                opCondiLocal.CapRequirementType == CapacityRequirementType.Cooling ?
                                this.getValue(Params.Capacity) :
                                this.getValue(Params.HeatingCapacity)
                            ) < opCondiLocal.RequiredCapacity)
                        {
                            data.errorCode = ErrorCode.MaximumSpeedLimitReached;
                        }
                    }

                    if (mode == ProductClass.CondUnit)
                    {
                        // A high-condensing result on a non-booster condensing unit is reported as
                        // high ambient. So is any CO2 non-EVI cell whose ambient exceeds 44,
                        // whatever calculate returned.
                        if (
                            (status == ErrorCode.HighCond && !this.IsBoosterCycleCompatible) 
                            || (this.refrigerant.isCO2 && (opCondiLocal.ambient > 44) && !this.isEVI())
                        )
                        {
                                status = ErrorCode.HighAmbient;
                                data.errorCode = ErrorCode.HighAmbient;
                        }
                    }
                    if (this.isTL())
                    {
                        // TL cells record the pressure actually used as CondPressure: the
                        // saturation pressure, the row pressure, or the optimised pressure.
                        data.setValue(optimizedPressure, Params.CondPressure);
                    }
                    // Error codes are compared by numeric value. A cell that already holds a code
                    // at or above MaximumSpeedLimitReached keeps it; otherwise it takes status
                    // when status is at or above that threshold. Lower statuses are left off the
                    // cell.
                    if ((int)data.errorCode < (int)ErrorCode.MaximumSpeedLimitReached && (int)status >= (int)ErrorCode.MaximumSpeedLimitReached)
                        data.errorCode = status;

                    row.perfValues.Add(data);
                }
            }
        }

        /// <summary>
        /// The three calculate overloads are separate virtuals and none forwards to another here,
        /// so overriding one does not change what the others return.
        /// </summary>
        public virtual ErrorCode calculate(OpConditions opConditions, ProductClass mode)
        {
            return ErrorCode.NoData;
        }

        public virtual ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            return ErrorCode.NoError;
        }


        public virtual ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjustToRequirement, bool excludeMinMaxCap)
        {
            return ErrorCode.NoError;
        }

        public virtual double GetOptimizedPressure(OpConditions opConditions)
        {
            return 0;
        }

        /// <summary>
        /// Sets the frequency speed or loading percentage required to achieve the required.
        /// </summary>
        /// <param name="opConditions">The operating condition to achieve.</param>
        /// <param name="mode">Selection mode.</param>
        public virtual void adjustToRequirement(OpConditions opConditions, ProductClass mode)
        {
            // Does nothing unless the conditions ask to match a requirement. Digital units with
            // capacity control get a loading calculation; variable-speed units get a speed search
            // with a coarse step of 1.
            if (opConditions.matchRequirement)
            {
                if (this.isDigital() && this.hasCapControl())
                {
                    this.calculateLoading(opConditions, mode, opConditions.RequiredCapacity);
                }
                else if (this.isVariableSpeed())
                {
                    this.calculateSpeed(opConditions, mode, opConditions.RequiredCapacity, 1);
                }
            }
        }

        public virtual int getARI_ISO(ProductClass mode, int dispunit, int refcode)
        {
            return 0;
        }

        public virtual bool isOpen()
        {
            return false;
        }

        public virtual bool isRPM()
        {
            return false;
        }

        public virtual bool isHeating()
        {
            return false;
        }

        public virtual bool IsNewCoolMediumTemp
        {
            get
            {
                return false;
            }
        }
        
        public virtual bool IsBoosterCycleCompatible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites this model's performance values from the other model's store; the other model
        /// must not be null.
        /// </summary>
        public void copyPerfFrom(BaseModel model)
        {
            this.performanceValues.copyFrom(model.performanceValues);
        }
        #endregion // computation

        protected virtual int calculateLoading(OpConditions opConditions, ProductClass mode, double requiredCap)
        {
            return 100;
        }

        protected virtual ErrorCode getBestPressure(OpConditions opConditions, out double p)
        {
            p = 0.0;

            return ErrorCode.NoError;
        }

        /// <summary>
        /// Searches RequiredHzSpeed so the primary value just meets requiredLoad. First, coarse
        /// steps of 5% of the maximum speed go upward, or 25% downward when starting above. Then a
        /// fine walk by step looks for the lowest speed whose value reaches the requirement. Each
        /// probe calls calculate, and the final calculate leaves the model's values at the chosen
        /// speed.
        /// </summary>
        public virtual ErrorCode calculateSpeed(OpConditions opConditions, ProductClass mode, double requiredLoad, double step, Params referenceParameter)
        {
            // Units without one of the four capacity-control methods are left untouched, and
            // NoError is returned without any calculation.
            if (capacityControl() != CapControlMethod.method1
            && capacityControl() != CapControlMethod.method2
            && capacityControl() != CapControlMethod.method3
            && capacityControl() != CapControlMethod.method4) {
                return ErrorCode.NoError;
            }

            #region settings
            var cont = true; // Control de bucle
            var found = true;
            // Both bounds start at the nominal speed; the fine phase narrows them to the speeds
            // just above and below the requirement.
            var fmin = this.getVSpeed(); // frecuencia encontrada
            var fmax = this.getVSpeed(); // frecuencia máxima en caso de fuera de limites.
            #endregion // settings

            this.RequiredHzSpeed = fmin;

            // Verifica que esté dentro del envolvente. Si está fuera de los limites, devuelve los limites en cuestion y marca con el errorCode el error.
            ErrorCode status = this.calculate(opConditions, mode, false);

            // The search runs only when the nominal-speed result is below
            // MaximumSpeedLimitReached. Otherwise the speed is simply reset to 50 Hz.
            if ((int)status < (int)ErrorCode.MaximumSpeedLimitReached)
            {
                double fMinFinal;
                double fMaxFinal;
                
                this.getSpeedRange(
                    opConditions.EvaporatingTemperature,
                    opConditions.CondensingTemperature,
                    opConditions.CondensingPressure,
                    opConditions.SuctionGasReturnTemperature,
                    opConditions.Superheat,
                    out fMinFinal,
                    out fMaxFinal);

                // Synchronous units report their speed range in rpm, so both ends are converted to
                // Hz before being compared with RequiredHzSpeed.
                fMinFinal = this.IsSynchronous() ? UnitConversions.ConvertRpmToHz(fMinFinal, powerSupply.frequency, this.NominalSpeed) : fMinFinal;
                fMaxFinal = this.IsSynchronous() ? UnitConversions.ConvertRpmToHz(fMaxFinal, powerSupply.frequency, this.NominalSpeed) : fMaxFinal;

                double loadCalc = this.getPrimaryValue(mode, referenceParameter);
                var hasToIterateMore = false;

                // Por defecto
                double stepMultiplier = 0.25;

                while (!hasToIterateMore)
                {
                    // En caso de que esté por debajo del límite requerido.
                    // Hay que aumentar la velocidad hasta alcanzada.
                    if (loadCalc < requiredLoad) {
                        stepMultiplier = 0.05;

                        var speedBefore = this.RequiredHzSpeed;
                        var loadBefore = loadCalc;
                        while (!hasToIterateMore) {
                            // Aumento la velocidad.
                            if (this.RequiredHzSpeed + fMaxFinal * stepMultiplier >= fMaxFinal)
                            {
                                this.RequiredHzSpeed = fMaxFinal;
                                hasToIterateMore = true;
                            }
                            else
                            {
                                this.RequiredHzSpeed += fMaxFinal * stepMultiplier;
                            }

                            this.calculate(opConditions, mode, false);

                            loadCalc = this.getPrimaryValue(mode, referenceParameter);
                            
                            // Una vez superado el valor, no hay que aumentar más (sino aumenta el speed cada vez más y dá error interno de máxima velocidad)

                            if (loadCalc > requiredLoad) {
                                // Esto define cuán cerca está del valor.
                                var error = loadCalc - requiredLoad;

                                // The fine step shrinks with the overshoot: under 1 gives 0.01,
                                // strictly between 1 and 3 gives 0.10, and otherwise the caller's
                                // step is kept (an overshoot of exactly 1 or 3 keeps it too).
                                if (error < 1) {
                                    step = 0.01;
                                }
                                else if (error > 1 && error < 3)
                                {
                                    step = 0.10;
                                }

                                hasToIterateMore = true;                       
                                fmin = this.RequiredHzSpeed;

                                // Restoring the last speed below the requirement lets the fine
                                // phase walk upward from just under the target.
                                this.RequiredHzSpeed = speedBefore;
                                loadCalc = loadBefore;

                                break;
                            }

                            loadBefore = loadCalc;
                            speedBefore = this.RequiredHzSpeed;
                        }
                    }

                    // Algoritmo falló encontrando el mejor pico sin pasarse.
                    // Hay que bajar la velocidad a los valores mínimos y empezar
                    // a subir de nuevo.
                    if (!hasToIterateMore) {
                        // Retrocedemos un paso.
                        this.RequiredHzSpeed -= fMaxFinal * stepMultiplier;

                        // Si estamos en speed de menor magniutd a nuestro minimo configurado, ahí nos detenemos y hacemos el último intento.
                        if (this.RequiredHzSpeed <= fMinFinal)
                        {
                            // Last step, pruebo nuevamente en Speed mínimum.
                            this.RequiredHzSpeed = fMinFinal;
                            // At the minimum speed a value still above the requirement cannot be
                            // lowered further, so the coarse search stops. Otherwise the loop
                            // repeats, and its next pass searches upward from here.
                            this.calculate(opConditions, mode, false);

                            loadCalc = this.getPrimaryValue(mode, referenceParameter);

                            // Finish algorith, cannot converge, return the closest peak.
                            if (loadCalc > requiredLoad)
                            {
                                break;
                            }
                        } 
                        // Seguimos bajando sin chequear cond/evap.
                        else 
                        {
                            this.calculate(opConditions, mode, false);
                            loadCalc = this.getPrimaryValue(mode, referenceParameter);
                        }
                    }
                }
                // En caso de lograr superar el valor, descendemos de forma gradual la velocidad hasta encontrar el min. ajustado
                if (loadCalc > requiredLoad) {
                    while (cont)
                    {
                        // Walking down: fmin tracks the last speed still above the requirement.
                        // The first speed at or below it becomes fmax and stops the walk. Going
                        // under 16 Hz, or an out-of-limit calculate, marks the target as not
                        // found.
                        this.RequiredHzSpeed -= step;

                        // Si no puedo alcanzar por debajo del mínimo, error.
                        if (this.RequiredHzSpeed < 16)
                        {
                            cont = false;
                            found = false;
                        }
                        // De la otra forma, básicamente, me aseguro de volver otra vez a entrar todo en límites.
                        else if ((int)this.calculate(opConditions, mode, false) < (int)ErrorCode.MaximumSpeedLimitReached)
                        {
                            // si se encuentra entre el maximo y el minimo (el minimo va a terminar siendo el mas preciso)
                            loadCalc = this.getPrimaryValue(mode, referenceParameter);

                            if (loadCalc > requiredLoad)
                            {
                                fmin = this.RequiredHzSpeed;
                            }
                            else
                            {
                                fmax = this.RequiredHzSpeed;
                                cont = false;
                            }
                        }
                        else
                        {
                            cont = false;
                            found = false;

                        }
                    }

                    // When not found, the speed falls back to fmin capped at the range minimum, so
                    // it never ends above fMinFinal.
                    if (!found)
                    {
                        // Aseguro que no supere el minimo.
                        if (fmin > fMinFinal)
                        {
                            fmin = fMinFinal;
                        }

                        this.RequiredHzSpeed = fmin;
                    }
                }

                // En caso de quedar por debajo, aumentamos de forma gradual la velocidad.
                else
                {
                    while (cont)
                    {
                        // Walking up: fmax tracks speeds still below the requirement, and the
                        // first speed reaching it becomes fmin. A speed whose value rounds with
                        // KRound to exactly the requirement is also accepted. The walk gives up
                        // above 150 Hz or when calculate leaves the limits.
                        this.RequiredHzSpeed += step;

                        if (this.RequiredHzSpeed > 150)
                        {
                            cont = false;
                            found = false;
                        }
                        else if ((int)this.calculate(opConditions, mode, false) < (int)ErrorCode.MaximumSpeedLimitReached)
                        {
                            loadCalc = this.getPrimaryValue(mode, referenceParameter);

                            if (loadCalc < requiredLoad)
                            {
                                fmax = this.RequiredHzSpeed;

                                if (Rounding.KRound(loadCalc, referenceParameter) == requiredLoad)
                                {
                                    fmin = this.RequiredHzSpeed;
                                    cont = false;
                                    found = true;
                                }
                            }
                            else
                            {
                                fmin = this.RequiredHzSpeed;
                                cont = false;
                            }
                        }
                        else
                        {
                            cont = false;
                            found = false;
                        }
                    }

                    // When not found, the speed is at least the range maximum, so the unit runs as
                    // fast as the range allows.
                    if (!found)
                    {
                        // Aseguro que no baje del maximo.
                        if (fmax < fMaxFinal)
                        {
                            fmax = fMaxFinal;
                        }

                        this.RequiredHzSpeed = fmax;
                    }
                }

                // Chequeo envelopage.
                if (found)
                {
                    // On success the chosen speed is fmin, the lowest tried speed that met the
                    // requirement.
                    this.RequiredHzSpeed = fmin;
                }
            }
            else
            {
                this.RequiredHzSpeed = 50;
            }
            return this.calculate(opConditions, mode, false);
        }

        /// <summary>
        /// The reference parameter is heating capacity only when matching a heating requirement,
        /// and capacity otherwise. getPrimaryValue still overrides it for heat-pump and component
        /// modes.
        /// </summary>
        public virtual ErrorCode calculateSpeed(OpConditions opConditions, ProductClass mode, double requiredCap, double step)
        {
            // EER o COP
            Params referenceParameter = Params.Capacity;
            if (opConditions.matchRequirement)
            {
                referenceParameter = opConditions.CapRequirementType == CapacityRequirementType.Heating ? Params.HeatingCapacity : Params.Capacity;
            }

            return this.calculateSpeed(opConditions, mode, requiredCap, step, referenceParameter);
        }

        public ErrorCode getEndSpeed(OpConditions opConditions, ProductClass mode)
        {
            // Máximo speed posible.
            double fMinFinal;
            double fMaxFinal;

            // Unlike calculateSpeed, which passes CondensingPressure, this reads the discharge
            // pressure pressDis for the speed range.
            this.getSpeedRange(
                opConditions.EvaporatingTemperature,
                opConditions.CondensingTemperature,
                opConditions.pressDis,
                opConditions.SuctionGasReturnTemperature,
                opConditions.Superheat,
                out fMinFinal,
                out fMaxFinal);

                // Synchronous ranges are in rpm, so the maximum is truncated to an int and set
                // through RequiredRpmSpeed, whose setter converts it to Hz.
                if (this.IsSynchronous()) {
                    this.RequiredRpmSpeed = (int) fMaxFinal;
                } else {
                    this.RequiredHzSpeed = fMaxFinal;
                }
                
                // excludeMinMaxCap is true, the same flag calculateTable uses, and no adjustment
                // to a requirement is made.
                return this.calculate(opConditions, mode, false, true);
        }

        /// <summary>
        /// Calculates at one end of the speed range: a negative direction takes the minimum speed,
        /// any other the maximum.
        /// </summary>
        public ErrorCode getEndSpeed(OpConditions opConditions, ProductClass mode, int direction)
        {
            // Zero and positive directions take the maximum speed, so only a negative direction
            // selects the minimum.
            if (direction >= 0)
                return getEndSpeed(opConditions, mode);

            double fMinFinal;
            double fMaxFinal;
            this.getSpeedRange(opConditions.EvaporatingTemperature, opConditions.CondensingTemperature, opConditions.pressDis,
                opConditions.SuctionGasReturnTemperature, opConditions.Superheat, out fMinFinal, out fMaxFinal);
            if (this.IsSynchronous()) {
                this.RequiredRpmSpeed = (int) fMinFinal;
            } else {
                this.RequiredHzSpeed = fMinFinal;
            }
            return this.calculate(opConditions, mode, false, true);
        }

        public virtual bool isCert()
        {
            return false;
        }

        /// <summary>
        /// A model without motor codes is never synchronous, so its speeds are treated as Hz.
        /// </summary>
        public virtual Boolean IsSynchronous() {
            return NativeMotorCode != null && NativeMotorCode.isSync;
        }

        /// <summary>
        /// Falls back to 1 pole pair without a native motor code; NominalSpeed and the
        /// RequiredRpmSpeed setter divide by this value.
        /// </summary>
        public int PolePairs {
            get {
                if (NativeMotorCode != null) {
                    return NativeMotorCode.polePairs;
                }

                return 1;
            }
        }
        /// <summary>
        /// Returns -1 when no family is set, so that case stays distinct from real category values.
        /// </summary>
        public virtual int FamilyCategoryValue()
        {
            if(family != null)
                return family.CategoryValue;

            return -1;
        }

        /// <summary>
        /// Splits a number into powers of two, largest first, by raising a power until it
        /// overshoots the remainder and then taking the one before it. For 13: 16 &gt; 13 takes 8,
        /// 8 &gt; 5 takes 4, and 1 equals 1 takes 1, giving [8, 4, 1]. Zero or a negative number
        /// gives [0], because the loop body runs once and adds (int)2^-1 = 0.
        /// </summary>
        public static int[] getSumTermsOfPowerOf2(int number)
        {
            int acumPower = 0;
            int acumNumber = 0;
            List<int> powerOf2 = new List<int>();

            do
            {
                if (Math.Pow(2, acumPower) > number - acumNumber)
                {
                    acumNumber = acumNumber + (int)Math.Pow(2, (acumPower - 1));
                    powerOf2.Add((int)Math.Pow(2, (acumPower - 1)));
                    acumPower = 0;
                }
                else if (Math.Pow(2, acumPower) == number - acumNumber)
                {
                    acumNumber = acumNumber + (int)Math.Pow(2, acumPower);
                    powerOf2.Add((int)Math.Pow(2, acumPower));
                    acumPower = 0;
                }
                else
                    acumPower++;

            } while (acumNumber < number);

            return powerOf2.ToArray();
        }

        // Recibe PV2 y calcula la temperatura de salida óptima
        public static double getCondOutletTempFunctOfPV2(double pv2)
        {
            // Linear in pv2: 100 gives (100+7.79)/2.7 ≈ 39.92. It is used for EVI models'
            // gas-cooler outlet temperature in polynomial TL tables.
            return (pv2 + 7.79) / 2.7;

        }
        /// <summary>
        /// Vapour quality after expansion to the receiver pressure: (hL - hx) / (hg - hx). hx and
        /// hg are the liquid and vapour enthalpies at the saturation temperature for that pressure,
        /// and hL is the gas-cooler outlet enthalpy. Example: hx 200, hg 430, hL 280 gives 80/230 ≈
        /// 0.35; hL equal to hx gives 0 and hL equal to hg gives 1.
        /// </summary>
        protected double getVapourQualityForCO2(OpConditions opConditions, double liqReceiverPressure)
        {
            double hx = refrigerant.p1_h_L(refrigerant.p1_t_D(liqReceiverPressure), -1);
            double hg = refrigerant.p1_h_V(refrigerant.p1_t_D(liqReceiverPressure), liqReceiverPressure);
            double hL;
            // Above the critical temperature the outlet enthalpy comes from the vapour function,
            // and below it from the liquid function, both at the discharge pressure.
            if (opConditions.CoolGasTemperature > refrigerant.critTemp) //Supercritical
            {
                hL = refrigerant.p1_h_V(opConditions.CoolGasTemperature, opConditions.pressDis);
            }
            else                                                 //Subcritical
                hL = refrigerant.p1_h_L(opConditions.CoolGasTemperature, opConditions.pressDis);

            double Qual = (hL - hx) / (hg - hx);
            return Qual;

        }


        #region app check envelopes

        /// <summary>
        /// Returns true only when the point lies inside an accepted envelope and no fan, risk-zone
        /// or engineering condition applies. The out parameter status explains every other outcome.
        /// Failures inside envelopes take the lowest numeric error code; points outside all
        /// envelopes can be reclassified by the fallback envelopes.
        /// </summary>
        public bool appcheck(double t0, double tc, double pv2, double sgr, double sht, double spd, PerformanceData theData, out ErrorCode status, bool isCo2Unit)
        {
            // Superheat below the data's minimum is rejected before any envelope is examined,
            // except for CO2 units, which skip this check.
            if ((sht < (theData.MinimumSuperheat - BaseModel.EPSILON)) && !isCo2Unit)
            {
                status = ErrorCode.LowSuperheat;     // the superheat is too loow
                return (false);     // not ok
            }
            
            bool any = false;
            // Starts at NoEnvelope and is lowered to the smallest numeric code returned by any
            // envelope that rejects the point.
            status = ErrorCode.NoEnvelope;

            bool ok = false;
            double sh_control;
            ErrorCode retStatus = ErrorCode.NoError;

            bool askForFan = true, askForEngineering = true;
            bool foundSHBorder = false; // denotes whether an operation point lies inside a superheat limit border

            foreach (var env in theData.envelopeList)
            {
                if (useStandardEnvelopeOnly && (env.isOEM || env.isForENG))
                    continue;
                // Envelopes with fewer than two minimum points are skipped, as they cannot bound a
                // point.
                if (env == null || env.envMin.Count <= 1)
                    continue;

                ErrorCode es = ErrorCode.NoError;
                // Variable-speed envelopes are checked at the speed passed in. An envelope flagged
                // variable speed that is not a VariableEnvelope counts as not containing the
                // point.
                if (env.isVS())
                {
                    VariableEnvelope ve = env as VariableEnvelope;
                    if (ve != null)
                    {
                        // Pressure envelopes use the discharge pressure and 'N' in place of the
                        // refrigerant glide; temperature envelopes use the condensing temperature
                        // and the glide.
                        if (env.isPressure)
                            es = ve.inside(pv2, t0, 'N', spd);
                        else
                            es = ve.inside(tc, t0, refrigerant.glide, spd);

                    }
                    else
                    {
                        es = ErrorCode.NoEnvelope;
                    }
                }
                else
                {
                    if (env.isPressure)
                        es = env.inside(pv2, t0, 'N');
                    else
                        es = env.inside(tc, t0, refrigerant.glide);
                }

                if (es == ErrorCode.NoError)
                {
                    EnvelopeType header = env.header;
                    // Set for any envelope that contains the point, even if superheat then rejects
                    // it. The fallback envelopes below are consulted only when this stays false.
                    foundSHBorder = true; // at least one envelope ok criteria
                    if (es == ErrorCode.NoError)
                    {
                        
                        // Check for superheat
                        if ((Math.Abs(10 - header.gastemp) < BaseModel.EPSILON) && !(header.SGR == true))
                        {
                            sh_control = 11.2;
                        }
                        else
                        {
                            sh_control = header.gastemp;
                        }

                        // SGR headers limit the suction gas return temperature; others limit
                        // superheat. Exceeding the limit records HighSuperheat, which is reported
                        // only if no envelope accepts the point.
                        if ((header.SGR == true && (sgr > header.gastemp)) || (sht > sh_control && (header.SGR == false)))
                        {
                            retStatus = ErrorCode.HighSuperheat;
                        }
                        else
                        {
                            any = true;
                            // askForFan stays true only if every accepted envelope's control is a
                            // fan type, so one non-fan envelope removes the fan requirement.
                            if (!EnvelopeType.FanTypes.Contains(header.control))
                            {
                                askForFan = false;
                            }
                            // Controls 0-2, 5-24, 26-27, 31 and 34-42 clear the engineering
                            // request; controls 3, 4, 25, 28-30, 32, 33 and from 43 up keep it.
                            // One accepted envelope in the first group is enough.
                            if (header.control < 3 || (header.control > 4 && header.control < 25) || (header.control > 25 && header.control < 28) || (header.control > 30 && header.control < 32) || (header.control > 33 && header.control < 43))
                            {
                                // Si el envolvente es de tipo Service, oem o IG, no pregunta por Engineering, el resto sí.
                                askForEngineering = false;
                            }
                        }
                    }
                }
                else
                {
                    // Among rejecting envelopes, the lowest numeric code wins.
                    if ((int)es < (int)status) {
                        status = es;
                    }
                }
            }

            if (any)
            {
                // When the point is accepted, the checks apply in this order: fan needed, then
                // superheat in the risk zone, then engineering, and NoError only if none applies.
                if (askForFan)
                {
                    status = ErrorCode.NeedsFan;
                    ok = false;
                }
                else
                {
                    if (sht < (theData.MinimumSuperheatRiskZone - BaseModel.EPSILON))
                    {
                        status = ErrorCode.LowSuperheatRiskZone; // the superheat is too low but risk zone.
                        ok = false;
                    }
                    else
                    {
                        if (askForEngineering)
                        {
                            status = ErrorCode.Engineering;
                            ok = false;
                        }
                        else
                        {
                            status = ErrorCode.NoError;
                            ok = true;
                        }
                    }
                }
            }
            else
            {
                ok = false;

                // A superheat rejection outranks the envelope codes collected above, because the
                // point was geometrically inside some envelope.
                if (retStatus != ErrorCode.NoError)
                {
                    status = retStatus;
                }

                // At most one fallback applies, in this order. A maximum-superheat envelope, if
                // present, is the only one checked. Otherwise a controlled-discharge envelope with
                // points, and then a working-limit envelope, is used, each only when no regular
                // envelope contained the point.
                if (theData.MaximumSuperheatEnvelope != null)
                {
                    if (theData.MaximumSuperheatEnvelope.isInTriangle(tc, t0, refrigerant.glide))
                    {
                        status = ErrorCode.NeedsMaxSup;
                    }
                }
                else if (theData.ControlledDischargeEnvelope != null && theData.ControlledDischargeEnvelope.envMin.Count > 0 && !foundSHBorder)
                {
                    // An OEM controlled-discharge envelope is skipped when standard envelopes only
                    // are used. A variable-speed one must have a speed envelope for the current
                    // RequiredHzSpeed.
                    if ((!theData.ControlledDischargeEnvelope.isOEM || useStandardEnvelopeOnly == false)
                    && (!theData.ControlledDischargeEnvelope.isVS() 
                         || theData.ControlledDischargeEnvelope.getSpeedEnvelope(RequiredHzSpeed) != null)
                    )
                    {
                        var es = theData.ControlledDischargeEnvelope.inside(tc, t0, refrigerant.glide);

                        // A NoEnvelope answer for a point inside the envelope's triangle still
                        // counts as inside.
                        if (es == ErrorCode.NoEnvelope && theData.ControlledDischargeEnvelope.isInTriangle(tc, t0, refrigerant.glide))
                            es = ErrorCode.NoError;

                        if (es == ErrorCode.NoError)
                        {
                            status = ErrorCode.WetInjection;
                        }
                    }
                }
                else if (theData.WorkingLimitEnvelope != null && theData.WorkingLimitEnvelope.envMin.Count > 0 && !foundSHBorder)
                {
                    var es = theData.WorkingLimitEnvelope.inside(tc, t0, refrigerant.glide);
                    if (es == ErrorCode.NoEnvelope && theData.WorkingLimitEnvelope.isInTriangle(tc, t0, refrigerant.glide))
                        es = ErrorCode.NoError;
                    if (es == ErrorCode.NoError)
                    {
                        status = ErrorCode.AreaWithHours;
                    }
                }
            }
            return (ok);
        }


        /// <summary>
        /// Without an override both limits are -1, and calculateSpeed would then search against
        /// that range.
        /// </summary>
        public virtual ErrorCode getSpeedRange(double t0, double tc, double pv2, double sgr, double sht, out double minSpeed, out double maxSpeed)
        {
            minSpeed = -1;
            maxSpeed = -1;
            return ErrorCode.NoError;
        }
  
        #endregion
    }

    public class BoMItem
    {
        public int Index { get; set; }
        public int ProductWebId { get; set; } 
        public ProductClass ProductType { get; set; }
        public BOMCategory Category { get; set; }
        public String ItemNumber { get; set; }
        public String ItemName { get; set; } // hack para agregar información como el setting de IPRcontrol
        public int ItemNameTransKey { get; set; }
        public int ItemDescriptionTransKey { get; set; }

        /// <summary>
        /// Product letters are case-insensitive: C is compressor, U is condensing unit, V is
        /// component. Any other letter leaves ProductType at the enum's default value.
        /// </summary>
        public BoMItem(int index, int webId, Char productType, int category, string itemNumber, string itemName, int nameTransKey, int descTransKey)
        {
            this.Index = index;
            this.ProductWebId = webId;
            switch (productType)
            {
                case 'C':
                case 'c':
                    ProductType = ProductClass.Compressor;
                    break;
                case 'U':
                case 'u':
                    ProductType = ProductClass.CondUnit;
                    break;
                case 'V':
                case 'v':
                    ProductType = ProductClass.Component;
                    break;
            }
         
            // The category number is cast without validation, so unknown numbers are kept as they
            // are.
            this.Category = (BOMCategory) category;
            this.ItemNumber = itemNumber;
            this.ItemName = itemName;

            
            // Hack para mostrar información de controles de receicers LR
            if (category == (int)BOMCategory.Controls)
            {
                // For Controls items the name is replaced by the name translation key as text, so
                // the itemName argument is discarded for that category.
                this.ItemName = nameTransKey.ToString();
            }
            
            this.ItemNameTransKey = nameTransKey;
            this.ItemDescriptionTransKey = descTransKey;

        }
    }
}
