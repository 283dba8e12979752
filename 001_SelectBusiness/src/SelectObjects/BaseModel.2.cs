using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace SelectBusiness.SelectObjects
{
    /**
     * Represents the model in which all other specialized classes derive from to give a baseline
     * of functions and properties.
     */
    public class BaseModel
    {
        public const double MAXADDSCEVI = 5.6;
        public const int MAXADDSC = 3;
        public const double EPSILON = 0.0001;

        #region Properties

        // Fundamental data
        public int publicationStatus; // status =1 valid for publishing

        public bool useStandardEnvelopeOnly;

        public List<MotorCode> MotorCodes;

        public System.Collections.Generic.List<TechItem> MechanicalData;
        public System.Collections.Generic.List<TechItem> ElectricalData;
        public System.Collections.Generic.List<TechItem> AccessoriesIncluded;
        public System.Collections.Generic.List<TechItem> AccessoriesOptional;

        protected PerfData performanceValues; //! performance values at Std/As-Is conditions

        public BaseModel()
        {
            this.BoMItems = new List<BoMItem>();
            this.performanceValues = new PerfData();
            this.MotorCodes = new List<MotorCode>();
            this.MechanicalData = new List<TechItem>();
            this.ElectricalData = new List<TechItem>();
            this.AccessoriesIncluded = new List<TechItem>();
            this.AccessoriesOptional = new List<TechItem>();
        }

        // Identification
        public int index { get; set; }
        public string modelName { get; set; }
        public int mechInd { get; set; }
        public char compUnit { get; set; }
        public char brand { get; set; }
        public int SuggestedPackNumber { get; set; }
        public bool isHlr { get; set; }
        public double nominalVoltage { get; set; }
        public int idDraw2d { get; set; }
        public int idDraw3d { get; set; }
        public int idDrawPr { get; set; }
        public DrawingData Drawing2d { get; set; }
        public DrawingData Drawing3d { get; set; }
        public DrawingData PhotoRealismDrawing { get; set; }
        public string SparePartsKey { get; set; }
        public string DocumentationKey { get; set; }

        public string idIntroText { get; set; }

        public int appRange { get; set; }

        public int stdCond { get; set; }

        public ErrorCode errorCode { get; set; } //! base model specific error code managing

        public Family family { get; set; }
        public Refrigerant refrigerant { get; set; } //! GROUP: TECH DATA        
        public PowerSupply powerSupply { get; set; }

        public List<BoMItem> BoMItems { get; set; }

        // convenience properties
        public MotorCode NativeMotorCode
        {
            get
            {
                if (MotorCodes.Count > 0)
                {
                    return MotorCodes.First();
                }
                return null;
            }
        }

        public BaseModelType Type
        {
            get
            {
                // A null family throws here.
                switch (this.family.FamilyKind)
                {
                    case FamilyKind.Compressor: return BaseModelType.Compressor;
                    case FamilyKind.CondensingUnit: return BaseModelType.CondensingUnit;
                    case FamilyKind.Component:

                        switch (this.family.CategoryType)
                        {
                            case CategoryType.OilManagement: return BaseModelType.Component;
                            case CategoryType.Condenser:
                            case CategoryType.MiniFilter: return BaseModelType.Filter;
                            default: return BaseModelType.Valve;
                        }
                    default: return BaseModelType.Unknown;
                }
            }

        }

        public BaseUnitApplicationRange ApplicationRange
        {
            get
            {
                return (BaseUnitApplicationRange)appRange;
            }
        }

        public bool IsCustom { get; set; }

        public bool ApplicationRangeIsInFilterSet(ModelFilterOptions filterOption)
        {
            switch (filterOption)
            {
                case ModelFilterOptions.AllModels:
                    return true;

                case ModelFilterOptions.LowTempModels:
                    // These are the raw appRange codes that count as low temperature; code 3 falls
                    // in both the low and the medium sets.
                    return (this.appRange == 1 || this.appRange == 3 || this.appRange == 10);

                case ModelFilterOptions.MediumTempModels:
                    return (this.appRange == 2 || this.appRange == 3);

                case ModelFilterOptions.LowAndMediumTempModels:
                    // Codes 0 to 3 pass here, along with 10.
                    return (this.appRange <= 3 || this.appRange == 10);

                case ModelFilterOptions.HighTempModels:
                    return (this.appRange == 4 || this.appRange == 6 || this.appRange == 8);

                default:
                    throw new ArgumentOutOfRangeException("filterOption");
            }
        }
        /**
         * Gives the nominal speed of this model. For asynchronous motors it is approximated
         * as 2900 rpm per 50 Hz divided by the pole pairs. Synchronous motors run at 60 rpm per Hz.
         */
        public int NominalSpeed
        {
            get
            {
                if (!this.IsSynchronous())
                {
                    // Frequency defaults to 50 Hz when no power supply is set. For example, 60 Hz
                    // with 2 pole pairs gives (60/50)*2900/2 = 1740 rpm.
                    return (int)(((this.powerSupply?.frequency ?? 50) / 50.0) * 2900 / this.PolePairs);
                }
                else
                {
                    return (this.powerSupply?.frequency ?? 50) * 60;
                }
            }
        }

        public double RequiredHzSpeed { get; set; }

        public int RequiredRpmSpeed
        {
            get
            {
                // Scales nominal speed by the ratio of required Hz to supply Hz; 25 Hz on a 50 Hz
                // supply gives half of NominalSpeed.
                return (int)Math.Round(this.RequiredHzSpeed / (this.powerSupply?.frequency ?? 50) * this.NominalSpeed);
            }
            set
            {
                if (this.IsSynchronous())
                {
                    this.RequiredHzSpeed = Math.Round(value / 60.0, 2);
                }
                else
                {
                    // 100 / PolePairs and 60 / PolePairs are integer divisions. For example, 1
                    // pole pair with 2900 rpm gives (2900 + 100) / 60 = 50 Hz.
                    this.RequiredHzSpeed = Math.Round(((value + (100 / this.PolePairs)) / (double)(60 / this.PolePairs)), 2);
                }
            }
        }

        // engine functions
        public double getValue(Params param)
        {
            return performanceValues.getValue(param);
        }
        public double getValue(Params param, double defaultValue)
        {
            double ret = performanceValues.getValue(param);
            if (double.IsNaN(ret) || double.IsInfinity(ret))
                return defaultValue;
            return ret;
        }
        public void setValue(Params param, double value)
        {
            performanceValues.setValue(value, param);
        }
        //! provides the most appropriate value for this product
        public double getPrimaryValue(ProductClass mode, Params defaultPrimaryParameter = Params.Capacity)
        {
            if (mode == ProductClass.HeatPump)
                return performanceValues.getValue(Params.HeatingCapacity);
            else if (mode == ProductClass.Component)
                return performanceValues.getValue(Params.PressureDiff);
            else
                return performanceValues.getValue(defaultPrimaryParameter);
        }
        public int requiredLoading { get; set; }
        #endregion

        public override string ToString()
        {
            return modelName;
        }


        /**
         * extracts main part of modelName from string beginning to first character of motor code
         */
        public string baseName()
        {
            // NativeMotorCode must be set, or this throws. The name is cut before the first "-"
            // followed by the motor code name.
            int ind = modelName.IndexOf(string.Format("-{0}", NativeMotorCode.name));

            if (ind > -1)
            {

                return modelName.Substring(0, ind);

            }
            else return modelName;
        }

        public virtual double getVSpeed()
        {
            return 0;
        }
        public virtual bool isPrelim()
        {
            return false;
        }

        public virtual RestrictionType getRestriction()
        {
            return RestrictionType.None;
        }
        public virtual bool isEVI()
        {
            return false;
        }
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
        public bool isInverter()
        {
            CapControlMethod method = capacityControl();
            return method == CapControlMethod.method2 || method == CapControlMethod.method3;
        }
        public virtual bool isVariableSpeed()
        {
            return false;
        }
        public virtual bool isDigital()
        {
            return false;
        }
        public virtual double getVNom()
        {
            return this.powerSupply?.nominalVoltage ?? 0;
        }
        public virtual bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            minEvap = maxEvap = minCond = maxCond = 0;
            return false;
        }
        //get minEvap, maxEvap, minCond and maxCond limits for this unit at a particular subCooling
        public virtual bool getEnvelopeLimits(double subCooling, out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            minEvap = maxEvap = minCond = maxCond = 0;
            return false;
        }

        //for data in the argument
        protected bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond, PerformanceData data)
        {
            bool foundOne = false;
            minEvap = 0;
            maxEvap = 0;
            minCond = 0;
            maxCond = 0;
            double dMinEvap, dMaxEvap, dMinCond, dMaxCond;
            // Merges all usable envelopes into their outer bounds: the lowest minimums and the
            // highest maximums. It returns false, with all limits 0, when none report limits.
            foreach (Envelope env in data.envelopeList)
            {
                if (useStandardEnvelopeOnly && (env.isOEM || env.isForENG))
                    continue;


                if (env.getEnvelopeLimits(out dMinEvap, out dMaxEvap, out dMinCond, out dMaxCond))
                {
                    if (foundOne)
                    {
                        if (minEvap > dMinEvap)
                            minEvap = dMinEvap;
                        if (maxEvap < dMaxEvap)
                            maxEvap = dMaxEvap;
                        if (minCond > dMinCond)
                            minCond = dMinCond;
                        if (maxCond < dMaxCond)
                            maxCond = dMaxCond;
                    }
                    else
                    {
                        minEvap = dMinEvap;
                        maxEvap = dMaxEvap;
                        minCond = dMinCond;
                        maxCond = dMaxCond;
                        foundOne = true;
                    }

                }

            }
            return foundOne;
        }



        /// <summary>
        /// fills table with data depending on Unit Type and Table category
        /// </summary>
        /// <param name="table"></param>
        public virtual void setStandardTable(TableObject table, MeasurementUnits units)
        {

        }

        public virtual void setStandardTable(TableObject table, Double subcooling, MeasurementUnits units)
        {
            this.setStandardTable(table, units);
        }

        /// <summary>
        /// Supplies a table with rowheaders, eg condensing temp for a StandardTable
        /// </summary>
        /// <param name="table"></param>
        /// <param name="monCond">Lowest Condensing Temp</param>
        /// <param name="maxCond">Highest Condensing Temp</param>
        protected virtual void setTableRows(TableObject table, double monCond, double maxCond)
        {
        }

        /// <summary>
        /// Supplies a table with columnheaders, eg evaporating temp for a StandardTable
        /// </summary>
        /// <param name="table"></param>
        /// <param name="minEvap">Lowest Evaporating Temp</param>
        /// <param name="maxEvap">Highest Evaporating Temp</param>
        public virtual void setTableColumns(TableObject table, Double minEvap, Double maxEvap, MeasurementUnits units)
        {
        }

        /// <summary>
        /// Calculates the table values. Needs to be supplied with
        /// the conditions to calculate around
        /// </summary>
        /// <param name="table">Table to calculate, must contain
        /// the 'standard' columns/rows
        /// </param>
        /// <param name="conditions">Given Conditions to calculate around</param>        
        public virtual void calculateTable(TableObject table, OpConditions conditions, ProductClass mode, MeasurementUnits dispUnits)
        {
            calculateTable(table, conditions, mode, dispUnits, false);
        }

        public virtual void calculateTable(TableObject table, OpConditions conditions, ProductClass mode, MeasurementUnits dispUnits, bool isForPolynomial)
        {
            // One PerfData is added per column value, so each row lines up with
            // table.columnValues.
            foreach (SelectTableRow row in table.theRows)
            {
                double optimalPressure = 0;
                row.perfValues.Clear();
                foreach (double column in table.columnValues)
                {
                    ErrorCode status;
                    PerfData data;
                    // Each cell works on its own copy of the conditions, so changes made for one
                    // cell never reach the next.
                    OpConditions cond = new OpConditions(conditions);

                    cond.OptimizedPressureMode = false;
                    cond.EvaporatingTemperature = column;
                    cond.satSuc = column;
                    cond.useEvapTemp = true;

                    if (mode == ProductClass.CondUnit)
                    {
                        double eval = row.rowValue;
                        cond.ambient = eval;
                    }
                    else if (this.isTL())
                    {
                        if (!isForPolynomial)
                        {
                            double ctin = row.rowValue;
                            cond.CoolGasTemperature = ctin;
                            // The saturation pressure is applied only below the critical
                            // temperature. Above it, the pressure is set after the cycle
                            // calculation by GetOptimizedPressure.
                            if (ctin < this.refrigerant.critTemp)
                            {
                                optimalPressure = this.refrigerant.p1_p_B(ctin);
                                cond.CondensingTemperature = ctin;
                                cond.satDis = ctin;
                                cond.pressDis = optimalPressure;
                                cond.CondensingPressure = optimalPressure;
                            }
                            if (cond.IsTranscritMode)
                            {
                                cond.Subcooling = 0;
                            }
                        }
                        else
                        {
                            //for Polynomial Generation only
                            optimalPressure = row.rowValue;
                            double pv2 = this.refrigerant.p1_t_B(optimalPressure);
                            cond.CondensingTemperature = pv2;
                            cond.CoolGasTemperature = isEVI() ? getCondOutletTempFunctOfPV2(optimalPressure) : 35;//Fixed values for TL because it doesn't mater
                            cond.Subcooling = 0;
                            cond.pressDis = optimalPressure;
                            cond.CondensingPressure = optimalPressure;
                            cond.useLiq = false;
                        }
                    }
                    else
                    {
                        double tc = row.rowValue;
                        cond.CondensingTemperature = tc;
                        cond.satDis = tc;
                        cond.useCondTemp = true;
                    }

                    // This also resets useLiq for the branches that did not set it themselves.
                    cond.useLiq = false;

                    cond.calculateCycle(this.refrigerant);

                    //CO2 models with transcritical gas cooler temperature.
                    if (this.isTL() && !isForPolynomial && cond.CoolGasTemperature > refrigerant.critTemp && cond.EviSetup != MusselEviSetupOptions.SystemLess)
                    {
                        optimalPressure = this.GetOptimizedPressure(cond);

                        cond.pressDis = optimalPressure;
                        cond.CondensingPressure = optimalPressure;
                    }

                    status = calculate(cond, mode, this.isVariableSpeed() && cond.matchRequirement);

                    // Copies the values now, because the next calculate call overwrites
                    // performanceValues.
                    data = new PerfData(performanceValues);

                    if (mode == ProductClass.CondUnit)
                    {
                        if (status == ErrorCode.HighCond || (refrigerant.isCO2 && cond.ambient > 40 && this.isEVI() == false))
                        {
                            status = ErrorCode.HighAmbient;
                            data.errorCode = ErrorCode.HighAmbient;
                        }
                    }

                    if (isTL())
                    {
                        data.setValue(optimalPressure, Params.CondPressure);
                    }

                    //Add any error codes for table errors if this calc does not have the highest priority
                    if (data.errorCode < ErrorCode.NoLiquid && status >= ErrorCode.NoLiquid)
                    {
                        data.errorCode = status;
                    }

                    row.perfValues.Add(data);
                }
            }
        }

        /**
         * calculate the product at given conditions
         */
        public virtual ErrorCode calculate(OpConditions opConditions, ProductClass mode)
        {
            // to be overloaded in all derived classes - actually the remaining virtual functions 
            // are just dummies here
            return ErrorCode.NoData;
        }

        /**
         * calculate the product at given conditions
         */
        public virtual ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            // to be overloaded in all derived classes - actually the remaining virtual functions 
            // are just dummies here
            return ErrorCode.NoError;
        }

        /**
        * derived classes only will return something meaningful
        */
        public virtual double GetOptimizedPressure(OpConditions opConditions)
        {
            return 0;
        }
        /// <summary>
        /// Performs whatever adjustment the product requires to match a given capacity 
        /// at the operative conditions set in the opConditions parameter
        /// 
        /// </summary>
        /// <param name="opConditions">Object containing the operative conditions</param>
        /// <param name="mode">Given the product type, some products can adjust within the product type finess about what parameter
        /// it uses to adjust itself</param>
        public virtual void adjustToRequirement(OpConditions opConditions, ProductClass mode)
        {
            if (opConditions.matchRequirement)
            {
                if (this.isDigital() && this.hasCapControl())
                {
                    this.calculateLoading(opConditions, mode, opConditions.RequiredCapacity);
                }
                else if (this.isVariableSpeed())
                {
                    this.calculateSpeed(opConditions, mode, opConditions.RequiredCapacity, 1.0);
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

        /// <summary>
        /// Gets if the compressor is referenced as revolutions per minute when it is varialbe speed
        /// </summary>
        /// <returns></returns>
        public virtual bool isRPM()
        {
            return false;
        }

        /// <summary>
        /// Gets if the compressor is for heating applications, like Fcx HT models
        /// </summary>
        /// <returns></returns>
        public virtual bool isHeating()
        {
            return false;
        }
        /// <summary>
        /// Gets if the compressor Is for use with the Optimized Mussel EVI Series; HP-MV-EVI1
        /// </summary>
        /// <returns></returns>
        public virtual bool IsMusselType
        {
            get
            {
                return false;
            }
        }

        public void copyPerfFrom(BaseModel model)
        {
            // hard copy
            this.performanceValues.copyFrom(model.performanceValues);
        }
        // private utility functions


        /**
        * calculates the capacity loading required to obtain the given quantity 
        * at the given conditions
        * @param cond the operational conditions
        * @param mode the calculation mode
        * @param reqCap the required capacity to be delivered
        */
        protected virtual int calculateLoading(OpConditions opConditions, ProductClass mode, double requiredCap)
        {
            return 100;
        }


        /**
        * override if need to have separate operation for optimized pressure unit
        */
        protected virtual ErrorCode getBestPressure(OpConditions opConditions, out double p)
        {
            p = 0;
            return ErrorCode.NoError;
        }

        //! calculate speed from reference value
        /**
        * calculates the motor speed required to obtain the given load 
        * at the given conditions
        * @param cond the operational conditions
        * @param mode the calculation mode
        * @param requiredLoad the required quantity to be delivered
        * @param step the maximum variation of frequency for tuning
        */
        public virtual ErrorCode calculateSpeed(OpConditions opConditions, ProductClass mode, double requiredLoad, Double step, Params referenceParameter)
        {
            if (this.capacityControl() == CapControlMethod.method1 ||
                this.capacityControl() == CapControlMethod.method2 ||
                this.capacityControl() == CapControlMethod.method3 ||
                this.capacityControl() == CapControlMethod.method4)
            {
                bool working = true;
                // works turns false when the search runs past 16 to 150 Hz or a calculation fails;
                // the speed then falls back to the last bound that was valid.
                bool works = true;
                Double minHz = this.getVSpeed();
                Double maxHz = this.getVSpeed();

                // getVSpeed is the starting point, and the search moves by step from there.
                RequiredHzSpeed = minHz;

                ErrorCode calcResult = this.calculate(opConditions, mode, false);

                if (calcResult < ErrorCode.NoLiquid)
                {
                    // Capacity is above the requirement, so speed is lowered until capacity drops
                    // to or below the requirement. minHz keeps the last speed whose capacity was
                    // still above it.
                    if (this.getPrimaryValue(mode, referenceParameter) > requiredLoad)
                    {
                        while (working)
                        {
                            RequiredHzSpeed -= step; // reduce the variable speed frequency

                            if (this.RequiredHzSpeed < 16.0)// seems to be too low a speed
                            {
                                working = false;
                                works = false;
                            }
                            else
                            {
                                calcResult = this.calculate(opConditions, mode, false);

                                if (calcResult < ErrorCode.NoLiquid)
                                {
                                    if (this.getPrimaryValue(mode, referenceParameter) > requiredLoad)
                                    {
                                        minHz = RequiredHzSpeed; // set lower frequency limit to working speed
                                    }
                                    else
                                    {
                                        maxHz = RequiredHzSpeed;
                                        working = false;
                                    }
                                }
                                else
                                {
                                    working = false;
                                    works = false;
                                }
                            }
                        }
                        if (!works)
                        {
                            RequiredHzSpeed = minHz;
                        }
                    }
                    else // computed capacity at minimal frequency is already lower than required
                    {

                        // Capacity is short, so speed is raised until the requirement is met. The
                        // first speed that meets it becomes minHz.
                        while (working)
                        {
                            RequiredHzSpeed += step; // increase the variable speed frequency

                            if (this.RequiredHzSpeed > 150.0) // seems to be too high a speed
                            {
                                working = false;
                                works = false;
                            }
                            else
                            {
                                calcResult = this.calculate(opConditions, mode, false);

                                if (calcResult < ErrorCode.NoLiquid)
                                {
                                    if (this.getPrimaryValue(mode, referenceParameter) < requiredLoad)
                                    {
                                        maxHz = RequiredHzSpeed; // set lower frequency limit to working speed
                                    }
                                    else
                                    {
                                        minHz = RequiredHzSpeed;
                                        working = false;
                                    }
                                }
                                else
                                {
                                    working = false;
                                    works = false;
                                }
                            }
                        }
                        if (!works)
                        {
                            RequiredHzSpeed = maxHz;
                        }
                    }
                    // After the downward search this keeps the last speed with surplus capacity,
                    // not the speed that crossed below the requirement.
                    if (works)
                        RequiredHzSpeed = minHz;                // lowest frequency still meeting the requirement
                }
                else
                {
                    // If the starting point already fails, speed falls back to a fixed 50 Hz.
                    RequiredHzSpeed = 50;
                }
                // stay with old frequency in case of error
                return this.calculate(opConditions, mode, false);
            }

            // not a variable frequency compressor
            return ErrorCode.NoError;
        }

        //! calculate speed from cooling load
        /**
        * calculates the motor speed required to obtain the given cooling load 
        * at the given conditions
        * @param cond the operational conditions
        * @param mode the calculation mode
        * @param requiredCap required cooling load
        * @param step the maximum variation of frequency for tuning
        */
        public virtual ErrorCode calculateSpeed(OpConditions opConditions, ProductClass mode, double requiredCap, Double step)
        {
            Params referenceParameter = Params.Capacity;
            if (opConditions.matchRequirement)
            {
                referenceParameter = opConditions.CapRequirementType == CapacityRequirementType.Heating ? Params.HeatingCapacity : Params.Capacity;
            }
            return this.calculateSpeed(opConditions, mode, requiredCap, step, referenceParameter);
        }

        public ErrorCode getEndSpeed(OpConditions opConditions, ProductClass mode)
        {
            double s1, s2;

            s1 = s2 = 0.0;

            this.getSpeedRange(
                    opConditions.EvaporatingTemperature,
                    opConditions.CondensingTemperature,
                    opConditions.pressDis,
                    opConditions.SuctionGasReturnTemperature,
                    opConditions.Superheat,
                    out s1, out s2);
            //Set nominal speed
            if (this.IsSynchronous())
            {
                // Synchronous models take rpm, and the setter turns it into Hz.
                this.RequiredRpmSpeed = (int)s2;
            }
            else
            {
                this.RequiredHzSpeed = s2;
            }

            return this.calculate(opConditions, mode, false);
        }

        /**
        * Indicates if the product is certified or not
        */
        public virtual bool isCert()
        {
            return false;
        }

        /// <summary>
        /// Returns if the compressors operates at synchronous speed (RPM's)
        /// </summary>
        /// <returns></returns>
        public virtual bool IsSynchronous()
        {
            return NativeMotorCode != null && NativeMotorCode.isSync;
        }

        public int PolePairs
        {
            get
            {
                if (NativeMotorCode != null)
                {
                    return NativeMotorCode.polePairs;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Gets the Category value in Compressor_Family
        /// </summary>
        /// <returns></returns>
        public virtual int FamilyCategoryValue()
        {
            return family != null ? family.CategoryValue : -1;
        }

        #region Static methods

        //****************************************
        // calculate sum of powers of two
        //****************************************
        public static int[] getSumTermsOfPowerOf2(int number)
        {
            // Splits number into powers of two by finding, each time, the largest power not above
            // the remainder; 11 gives 8, 2, 1. Zero or a negative number returns a single 0,
            // because 2^0 is already too big and 2^-1 is cast to 0.
            int exp = 0;
            int currentNumber = 0;

            List<int> powers = new List<int>();

            do
            {
                if (Math.Pow(2, exp) > number - currentNumber)
                {
                    currentNumber += (int)Math.Pow(2, exp - 1);
                    powers.Add((int)Math.Pow(2, exp - 1));
                    exp = 0;
                }
                else if (Math.Pow(2, exp) == number - currentNumber)
                {
                    currentNumber += (int)Math.Pow(2, exp);
                    powers.Add((int)Math.Pow(2, exp));
                    exp = 0;
                }
                else
                {
                    exp++;
                }
            } while (currentNumber < number);

            return powers.ToArray();
        }

        public static double getCondOutletTempFunctOfPV2(double pv2)
        {
            return (pv2 + 7.79) / 2.7;
        }
        #endregion

        //Calculate vapour quality (x) for the system to be used with CO2 LHTC
        protected double getVapourQualityForCO2(OpConditions opConditions, double liqReceiverPressure)
        {
            double liqEnthalpyAtReceiver = this.refrigerant.p1_h_L(this.refrigerant.p1_t_D(liqReceiverPressure), -1);
            double vaporEnthalpyAtReceiver = this.refrigerant.p1_h_V(this.refrigerant.p1_t_D(liqReceiverPressure), liqReceiverPressure);
            double cooledEnthalpy;
            if (opConditions.CoolGasTemperature > refrigerant.critTemp)
            {
                cooledEnthalpy = this.refrigerant.p1_h_V(opConditions.CoolGasTemperature, opConditions.pressDis);
            }
            else
            {
                cooledEnthalpy = this.refrigerant.p1_h_L(opConditions.CoolGasTemperature, opConditions.pressDis);
            }
            // The vapour fraction of the cooled-gas enthalpy between saturated liquid and
            // saturated vapour at the receiver pressure; the result can fall outside 0 to 1.
            return (cooledEnthalpy - liqEnthalpyAtReceiver) / (vaporEnthalpyAtReceiver - liqEnthalpyAtReceiver);
        }

        /**
         * performs the envelope check for given data
         * @param t0 evaporating temperature
         * @param tc condensing temperature
         * @param pv2 transcritical CO2 pressure
         * @param sgr sucgasret
         * @param sht gas superheat
         * @param theData the data (envelopes) to work on
         * @param status the error code returned by the functon, reporting some finer results
         * @return true if the operational point is within application limits, false otherwise.
         */
        public bool appcheck(double t0, double tc, double pv2, double sgr, double sht, double spd, PerformanceData theData, out ErrorCode status, bool isCo2Unit)
        {
            // The superheat minimum is skipped for CO2 units, and the EPSILON margin keeps values
            // equal to the minimum accepted.
            if (sht < theData.MinimumSuperheat - 0 - EPSILON && !isCo2Unit)
            {
                status = ErrorCode.LowSuperheat;
                return false;
            }

            bool pointIsInAppLimits = false;
            // NoEnvelope is the starting status; failing envelopes can only lower it to a smaller
            // code.
            status = ErrorCode.NoEnvelope;
            bool returnValue = false;
            ErrorCode statusError = ErrorCode.NoError;
            bool needsFan = true;
            bool needsFan25 = true;
            double limitGt;
            bool pointIsBelowStandardLimitEnvelopes = false;

            foreach (Envelope env in theData.envelopeList)
            {
                if (useStandardEnvelopeOnly && (env.isOEM || env.isForENG))
                    continue;
                // Null or degenerate envelopes with fewer than two points are skipped; the isOEM
                // check above still reads env first.
                if (env != null && env.envMin.Count > 1)
                {
                    ErrorCode code = ErrorCode.NoError;

                    if (env.isVS())
                    {
                        VariableEnvelope venv = env as VariableEnvelope;
                        if (venv != null)
                        {
                            if (env.isPressure)
                            {
                                code = venv.inside(pv2, t0, 'N', spd);
                            }
                            else
                            {
                                code = venv.inside(tc, t0, refrigerant.glide, spd);
                            }
                        }
                        else
                        {
                            code = ErrorCode.NoEnvelope;
                        }
                    }
                    else
                    if (env.isPressure)
                        code = env.inside(pv2, t0, 'N');
                    else
                        code = env.inside(tc, t0, refrigerant.glide);

                    if (code == ErrorCode.NoError)
                    {
                        EnvelopeType header = env.header;
                        pointIsBelowStandardLimitEnvelopes = true;
                        if (code == ErrorCode.NoError)
                        {
                            // A 10 K gas limit without SGR is applied as 11.2 K.
                            if (Math.Abs(10 - header.gastemp) < EPSILON && !header.SGR)
                                limitGt = 11.2;
                            else
                                limitGt = header.gastemp;

                            if ((header.SGR && sgr > header.gastemp)
                                || (sht > limitGt && !header.SGR))
                            {
                                statusError = ErrorCode.HighSuperheat;
                            }
                            else
                            {
                                pointIsInAppLimits = true;
                                // One envelope whose control type needs no fan is enough to clear
                                // the fan requirement.
                                if (!EnvelopeType.FanTypes.Contains(header.control))
                                {
                                    needsFan = false;
                                }

                                if ((header.control < 3)
                                    || (header.control > 4 && header.control < 25)
                                    || (header.control > 25 && header.control < 28)
                                    || (header.control > 30 && header.control < 32)
                                    || (header.control > 33 && header.control < 43)
                                  )
                                {
                                    needsFan25 = false;
                                }
                            }
                        }
                    }
                    else if (code < status)
                    {
                        status = code;
                    }
                }
            }

            //! investigating other possibilities
            if (pointIsInAppLimits)
            {
                // Checked in priority order: fan first, then the superheat risk zone, then the
                // control-25 group flagged as Engineering.
                if (needsFan)
                {
                    status = ErrorCode.NeedsFan;
                    returnValue = false;
                }
                else if (sht < theData.MinimumSuperheatRiskZone - 0 - EPSILON)
                {
                    status = ErrorCode.LowSuperheatRiskZone;
                    returnValue = false;
                }
                else if (needsFan25)
                {
                    status = ErrorCode.Engineering;
                    returnValue = false;
                }
                else
                {
                    status = ErrorCode.NoError;
                    returnValue = true;
                }
            }
            else
            {
                returnValue = false;
                if (statusError != ErrorCode.NoError)
                {
                    status = statusError;
                }

                // The fallback envelopes are exclusive: once a maximum-superheat envelope exists,
                // the wet-injection and working-limit checks never run.
                if (theData.MaximumSuperheatEnvelope != null)
                {
                    if (theData.MaximumSuperheatEnvelope.isInTriangle(tc, t0, refrigerant.glide))
                    {
                        status = ErrorCode.NeedsMaxSup;
                    }
                }
                else if (theData.ControlledDischargeEnvelope != null
                    && theData.ControlledDischargeEnvelope.envMin.Count > 0
                    && !pointIsBelowStandardLimitEnvelopes)
                {
                    ErrorCode code = theData.ControlledDischargeEnvelope.inside(tc, t0, refrigerant.glide);
                    if (code == ErrorCode.NoEnvelope
                        && theData.ControlledDischargeEnvelope.isInTriangle(tc, t0, refrigerant.glide))
                    {
                        code = ErrorCode.NoError;
                    }
                    if (code == ErrorCode.NoError)
                    {
                        status = ErrorCode.WetInjection;
                    }
                }
                else if (theData.WorkingLimitEnvelope != null
                        && theData.WorkingLimitEnvelope.envMin.Count > 0
                        && !pointIsBelowStandardLimitEnvelopes)
                {
                    ErrorCode code = theData.WorkingLimitEnvelope.inside(tc, t0, refrigerant.glide);
                    if (code == ErrorCode.NoEnvelope
                        && theData.WorkingLimitEnvelope.isInTriangle(tc, t0, refrigerant.glide))
                    {
                        code = ErrorCode.NoError;
                    }
                    if (code == ErrorCode.NoError)
                    {
                        status = ErrorCode.AreaWithHours;
                    }
                }
            }
            return returnValue;
        }

        //! gives the speed range the compressor can operate (at a specific superheat)
        /**
        * working speed range at the given superheat and coordinates.
        * at this point it only return (-1, -1) so that it gives not VS operation
        */
        public virtual ErrorCode getSpeedRange(double t0, double tc, double pv2, double sgr, double sht,
                                 out double minSpeed, out double maxSpeed)
        {
            // -1 for both means no variable-speed range, so getEndSpeed then sets the speed to -1.
            minSpeed = -1;
            maxSpeed = -1;
            return ErrorCode.NoError;
        }

    }
}
