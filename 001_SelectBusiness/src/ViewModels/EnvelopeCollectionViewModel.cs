/*
 * Holds the data for drawing an operating-envelope chart. That includes the current evaporating
 * and condensing point, axis tick values, optional limit lines and three lists of envelopes drawn
 * as plain, dashed or hatched. The constructor creates those lists but not the axis arrays.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels {
  public class EnvelopeCollectionViewModel: ViewModelBase {
    public double Evap { get; set; }
    public double Cond { get; set; }
    public double EvapMax { get; set; }
    public double EvapMin { get; set; }
    public double CondMax { get; set; }
    public double CondMin { get; set; }
    public bool CondIsBar { get; set; }

    public bool CondIsAmb { get; set;  }
    public bool ShowSecondaryAxis {
      get {
        // The secondary axis shows only when its array is set and holds at least one value.
        return this.SecondaryYAxis != null && this.SecondaryYAxis.Length > 0;
      }
    }

    public int[] XAxis { get; set; }
    public int[] YAxis { get; set; }
    public double[] SecondaryYAxis { get; set; }
    /// <summary>
    /// XAxis must be set before these getters are read, because the constructor leaves it null. For
    /// an axis of -40, -30 … 10, XStart is -40 and XEnd is 10, and an empty array gives 0 for both.
    /// </summary>
    public int XStart {
      get {
        if (this.XAxis.Length == 0) {
          return 0;
        }
        return this.XAxis[0];
      }
    }
    public int XEnd {
      get {
        if (this.XAxis.Length == 0) {
          return 0;
        }
        return this.XAxis[this.XAxis.Length - 1];
      }
    }
    /// <summary>
    /// The same rules apply to YAxis, which also has to be assigned before use.
    /// </summary>
    public int YStart {
      get {
        if (this.YAxis.Length == 0) {
          return 0;
        }
        return this.YAxis[0];
      }
    }
    public int YEnd {
      get {
        if (this.YAxis.Length == 0) {
          return 0;
        }

        return this.YAxis[this.YAxis.Length - 1];
      }

    }

    public bool HasMaxPressureLine { get; set; }
    public double MaxPressureLineValue { get; set; }
    public bool HasMaxPowerLine { get; set; }
    public double MaxPowerLineValue { get; set; }

    public List<EnvelopeViewModel> HatchedEnvelopes { get; set; }
    public List<EnvelopeViewModel> DashedEnvelopes { get; set; }
    public List<EnvelopeViewModel> Envelopes { get; set; }
    public bool ConditionsInsideEnvelope { get; set; }

    public string DecimalSeparator { get; set; }

    public EnvelopeCollectionViewModel(): base(){
      this.DashedEnvelopes = new List<EnvelopeViewModel>();
      this.Envelopes = new List<EnvelopeViewModel>();
      this.HatchedEnvelopes = new List<EnvelopeViewModel>();
    }

  }
}
