/*
 * Legend data for an envelope chart: the compressor name, product class, flags for the envelope
 * kind, the operating point and whether it lies inside, and optional max power and max pressure
 * entries. The key list starts empty, so items can be added straight away.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class EnvelopeKeyViewModel : ViewModelBase
    {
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

        public EnvelopeKeyViewModel()
        {
            EnvelopeKeys = new List<EnvelopeKeyItemViewModel>();
        }
    }
}
