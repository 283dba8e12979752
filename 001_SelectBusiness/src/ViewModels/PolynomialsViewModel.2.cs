/*
 * Carries the heading details and coefficient rows for a polynomial table. The heading properties
 * describe the model and its operating setup, the unit strings label temperatures, temperature
 * differences and volumes, and CoefficientRows holds one PolynomialsRowViewModel per row. The
 * constructor sets the refrigerant, model and power-supply names to empty strings and creates an
 * empty row list; every other string, the unit strings included, starts null.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class PolynomialsViewModel : ViewModelBase
    {
        #region Properties
        #region Heading Details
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
        #endregion

        public string X { get; set; }
        public string S { get; set; }
        public string D { get; set; }
        public string R { get; set; }

        public string TemperatureUnit { get; set; }
        public string TempDiffUnit { get; set; }
        public string VolumeUnit { get; set; }
        public string MusselEVIInfoUnit { get; set; }

        public List<PolynomialsRowViewModel> CoefficientRows { get; set; }

        /// <summary>
        /// Set by the caller; it is not worked out from CoefficientRows, so the two can disagree if
        /// only one is updated.
        /// </summary>
        public bool IsTablesEmpty { get; set; }
        #endregion

        #region Constructor
        public PolynomialsViewModel()
        {
            RefrigerantName = string.Empty;
            ModelName = string.Empty;
            PowerSupplyName = string.Empty;

            CoefficientRows = new List<PolynomialsRowViewModel>();
        }
        #endregion
    }
}
