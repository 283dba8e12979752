/*
 * Carries what an envelope chart needs: the operating point and its limits, axis tick arrays,
 * optional max pressure and max power lines, and three envelope lists. The lists hold hatched,
 * dashed and plain outlines, and the constructor creates them empty.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class EnvelopeCollectionViewModel : ViewModelBase
    {
        public double Evap { get; set; }
        public double Cond { get; set; }
        public double EvapMax { get; set; }
        public double EvapMin { get; set; }
        public double CondMax { get; set; }
        public double CondMin { get; set; }
        public bool CondIsBar { get; set; }
        public bool CondIsAmb { get; set; }
        /// <summary>
        /// Shows only for a non-null, non-empty secondary axis. A null array compares as false
        /// here.
        /// </summary>
        public bool ShowSecondaryAxis => SecondaryYAxis?.Length > 0;

        public int[] XAxis { get; set; }
        public int[] YAxis { get; set; }
        public double[] SecondaryYAxis { get; set; }

        /// <summary>
        /// Start and end read the first and last tick, and an empty array gives 0. The axis arrays
        /// are not created in the constructor, so reading these while null throws. Example: XAxis
        /// {-40, -30, 20} gives XStart -40 and XEnd 20.
        /// </summary>
        public int XStart => XAxis.Length == 0 ? 0 : XAxis[0];

        public int XEnd => XAxis.Length == 0 ? 0 : XAxis[XAxis.Length - 1];
        
        public int YStart => YAxis.Length == 0 ? 0 : YAxis[0];

        public int YEnd => YAxis.Length == 0 ? 0 : YAxis[YAxis.Length - 1];

        public bool HasMaxPressureLine { get; set; }
        public double MaxPressureLineValue { get; set; }
        public bool HasMaxPowerLine { get; set; }
        public double MaxPowerLineValue { get; set; }

        public List<EnvelopeViewModel> HatchedEnvelopes { get; set; }
        public List<EnvelopeViewModel> DashedEnvelopes { get; set; }
        public List<EnvelopeViewModel> Envelopes { get; set; }

        public bool ConditionsInsideEnvelope { get; set; }

        public string DecimalSeparator { get; set; }

        public EnvelopeCollectionViewModel()
        {
            DashedEnvelopes = new List<EnvelopeViewModel>();
            Envelopes = new List<EnvelopeViewModel>();
            HatchedEnvelopes = new List<EnvelopeViewModel>();
        }
    }
}
