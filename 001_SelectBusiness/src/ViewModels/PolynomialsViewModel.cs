/*
 * Carries the inputs and results of one coefficient table display: names, operating conditions,
 * model flags, unit strings and a list of coefficient rows. Only the three name strings and the
 * empty row list are given values by the constructor, and every other property keeps its default
 * until it is set. Nothing here converts or checks values. IsTablesEmpty is set separately and is
 * not worked out from CoefficientRows, so the two can disagree.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class PolynomialsViewModel : ViewModelBase
    {
        public PolynomialsViewModel()
        {
            RefrigerantName = string.Empty;
            ModelName = string.Empty;
            PowerSupplyName = string.Empty;
            CoefficientRows = new List<PolynomialsRowViewModel>();
        }

        public string RefrigerantName { get; set; }
        public string ModelName { get; set; }
        public double LiquidSubcooling { get; set; }
        public double Voltage { get; set; }
        public string PowerSupplyName { get; set; }
        public double SuctionReturnTemp { get; set; }
        public double SuctionSuperheat { get; set; }
        public double SweptVolume { get; set; }
        public bool UseSGR { get; set; }
        public double Subcooling { get; set; }
        public int EviSetup { get; set; }
        public int MusselEVIInfoTemp { get; set; }
        public double CondenserOutletTemp { get; set; }
        /// <summary>
        /// These speeds are ints here, while PackCompressorViewModel stores them as doubles.
        /// </summary>
        public int SpeedHz { get; set; }
        public int SpeedRPM { get; set; }
        public bool IsVariableSpeed { get; set; }
        public int PercentLoaded { get; set; }
        public bool IsDigital { get; set; }
        public bool IsTranscriticalModel { get; set; }
        public bool IsSynchronous { get; set; }
        public bool IsCoefficientsAreInDew { get; set; }
        public bool IsEVI { get; set; }
        public bool IsMusselEVI { get; set; }
        public bool IsBoosterCycleCompatible { get; set; }
        public double FlashTankAbsPressure { get; set; }
        /// <summary>
        /// A separate flag controls whether FlashTankAbsPressure is shown, so a zero pressure can
        /// still be displayed or a set one hidden.
        /// </summary>
        public bool ShowFlashTankAbsPressure { get; set; }
        public string X { get; set; }
        public string S { get; set; }
        public string D { get; set; }
        public string R { get; set; }
        public string TemperatureUnit { get; set; }
        public string TempDiffUnit { get; set; }
        public string PressureUnit { get; set; }
        public string VolumeUnit { get; set; }
        public string MusselEVIInfoUnit { get; set; }
        public List<PolynomialsRowViewModel> CoefficientRows { get; set; }
        public bool IsTablesEmpty { get; set; }
    }
}
