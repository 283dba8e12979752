namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// This class contains instantiated solveData parameters for the Co2values
    /// </summary>
    public class Co2UnitData
    {

        /// <summary>
        /// Settings for a CO2 transcritical condensing unit; this class only stores them.
        /// </summary>
        public double LiqReceiverPressure { get; set; }
        public double SwitchPointTemperature { get; set; }
        public double DeltaTMinSpeedConstantTerm { get; set; }
        public double DeltaTMinSpeedFirstDegreeTermCoeff { get; set; }
        /// <summary>
        /// The Function values are integers, kept apart from the double coefficients beside them.
        /// </summary>
        public int FunctionMinSpeed { get; set; }
        public double DeltaTMaxSpeedConstantTerm { get; set; }
        public double DeltaTMaxSpeedFirstDegreeTermCoeff { get; set; }
        public int FunctionMaxSpeed { get; set; }
        /// <summary>
        /// Constant through third-degree coefficients of a cubic, in the same term order as the
        /// names.
        /// </summary>
        public double P2EquConstantTerm { get; set; }
        public double P2EquFirstDegreeTermCoeff { get; set; }
        public double P2EquSecondDegreeTermCoeff { get; set; }
        public double P2EquThirdDegreeTermCoeff { get; set; }
        /// <summary>
        /// Together with MinTranscriticalGasCoolerPressure this bounds gas cooler pressure in
        /// transcritical operation.
        /// </summary>
        public double MaxGasCoolerPressure { get; set; }
        public double MinTranscriticalGasCoolerPressure { get; set; }
        public double FanPowEqufanAOConstantTerm { get; set; }
        public double FanPowEqufanAO1DegreeTermCoeff { get; set; }
        public double FanPowEqufanAO2DegreeTermCoeff { get; set; }
        public double FanPowEqufanAO3DegreeTermCoeff { get; set; }
        /// <summary>
        /// Reynolds exponent and coefficient of the AU equation; fanAO gets a separate exponent.
        /// </summary>
        public double AUEquReynoldsCoefficient { get; set; }
        public double AUEquReynoldsExponent { get; set; }
        public double AUEqufanAOExponent { get; set; }
        /// <summary>
        /// An int, unlike the double fan power coefficients.
        /// </summary>
        public int FanMaxSpeed { get; set; }
        /// <summary>
        /// Subcooling at the gas cooler outlet in K, and auxiliary power in kW added to the unit
        /// power; both are read with the unit's data.
        /// </summary>
        public double GasCoolerSubcooling { get; set; }
        public double AuxiliaryPowerLoss { get; set; }
 

    }
}
