/*
 * Carries operating-condition presets as string-keyed OpCondsPreset dictionaries in eleven pairs,
 * one dew and one mid dictionary for each kind: the plain pair, SuctionDuty, ElectroExpansion,
 * LiquidHeadPressureDuty, HotGasBypass, HeatReclaim, LiquidFilterDrier, SuctionFilterDrier,
 * Solenoid, SuctionAccumulator and OilSeparator. The class has no constructor, so every dictionary
 * is null until a caller assigns it.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class ObbemexPresetsViewModel
    {
        /// <summary>
        /// Each pair lists the dew dictionary first, then the mid one; the last two pairs use Dew
        /// and Mid without Point. Reading a key a dictionary lacks through its indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<string, OpCondsPreset> DewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> MidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SuctionDutyDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SuctionDutyMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> ElectroExpansionDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> ElectroExpansionMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> LiquidHeadPressureDutyDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> LiquidHeadPressureDutyMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> HotGasBypassDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> HotGasBypassMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> HeatReclaimDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> HeatReclaimMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> LiquidFilterDrierDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> LiquidFilterDrierMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SuctionFilterDrierDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SuctionFilterDrierMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SolenoidDewPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SolenoidMidPointPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SuctionAccumulatorDewPresets { get; set; }
        public Dictionary<string, OpCondsPreset> SuctionAccumulatorMidPresets { get; set; }
        public Dictionary<string, OpCondsPreset> OilSeparatorDewPresets { get; set; }
        public Dictionary<string, OpCondsPreset> OilSeparatorMidPresets { get; set; }
    }
}
