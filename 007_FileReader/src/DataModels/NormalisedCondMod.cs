/*
 * Holds one IdUra's values in named fields: constant and first-degree delta-T terms at minimum and
 * maximum speed, gas cooler pressure and fan power coefficient arrays, pressure limits, Reynolds
 * and fan exponents, and gas cooler subcooling.
 */
namespace FileReader.DataModels
{
    public class NormalisedCondMod
    {
        public int IdUra { get; set; }
        
        public double DeltaTMinSpeedConstantTerm { get; set; }
        public double DeltaTMinSpeedFirstDegreeTermCoeff { get; set; }
        public double MinSpeedOfFunction { get; set; }
        
        public double DeltaTMaxSpeedConstantTerm { get; set; }
        public double DeltaTMaxSpeedFirstDegreeTermCoeff { get; set; }
        public double MaxSpeedOfFunction { get; set; }
        
        public double[] GasCoolerPressEquCoeffs { get; set; }
        
        public double MinGasCoolerTransPressAbs { get; set; }
        public double MaxGasCoolerPressAbs { get; set; }
        
        public double[] FanPowerCoeffs { get; set; }
        public double FanMaxSpeed { get; set; }
        
        public double ReynoldsCoefficient { get; set; }
        public double ReynoldsExponent { get; set; }
        public double FanAOExponent { get; set; }
        
        public double GasCoolerSubcooling { get; set; }

        /// <summary>
        /// Both coefficient arrays start as four zeros, so indexes 0 to 3 can be written straight
        /// away. Every scalar property stays 0 until it is set.
        /// </summary>
        public NormalisedCondMod(int idUra)
        {
            IdUra = idUra;
            GasCoolerPressEquCoeffs = new double[4];
            FanPowerCoeffs = new double[4];
        }
    }
}
