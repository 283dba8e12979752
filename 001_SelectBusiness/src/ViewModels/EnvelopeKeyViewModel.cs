/*
 * Holds the legend for an envelope chart. It carries the compressor name, flags for the maximal
 * key, transcritical and unit envelopes and variable-speed envelopes, the optional power and
 * pressure limit lines, and whether the current conditions fall inside.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels {
  public class EnvelopeKeyViewModel: ViewModelBase {
    public string CompressorName { get; set; }
    public bool HasMaximalKey { get; set; }
    public bool MaximalKeyIsDashed { get; set; }
    public ProductClass ProductClass { get; set; }
    public bool IsTranscrit { get; set; }
    public bool IsUnitEnv { get; set; }

    public bool IsEnvForVS { get; set; }

    public double Evap { get; set; }
    public double Cond { get; set; }

    public List<EnvelopeKeyItemViewModel> EnvelopeKeys { get; set; }
    public bool HasMaxPowerLine { get; set; }
    public string MaxPowerLineKey { get; set; }

    public bool HasMaxPressureLine { get; set; }

    public bool ConditionsInsideEnvelope { get; set; }

    public EnvelopeKeyViewModel(): base(){
      // EnvelopeKeys starts as an empty list, so entries can be added without a null check.
      this.EnvelopeKeys = new List<EnvelopeKeyItemViewModel>();
    }
  }
}
