/*
 * Groups operating-condition presets by string key, with one dictionary per component kind in a
 * dew-point and a mid-point variant: the general pair, then SuctionDuty, ElectroExpansion,
 * LiquidHeadPressureDuty, HotGasBypass, HeatReclaim, LiquidFilterDrier, SuctionFilterDrier,
 * Solenoid, SuctionAccumulator and OilSeparator. There is no constructor, so every dictionary is
 * null until a caller assigns it.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	/// <summary>
	/// View Model for presets.
	/// </summary>
	public class ObbemexPresetsViewModel
	{
		/// <summary>
		/// The general pair; the pairs below repeat the same dew-point and mid-point split per
		/// component.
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

		/// <summary>
		/// These two pairs shorten the suffix to Dew and Mid but follow the same split.
		/// </summary>
		public Dictionary<string, OpCondsPreset> SuctionAccumulatorDewPresets { get; set; }

		public Dictionary<string, OpCondsPreset> SuctionAccumulatorMidPresets { get; set; }

		public Dictionary<string, OpCondsPreset> OilSeparatorDewPresets { get; set; }
		public Dictionary<string, OpCondsPreset> OilSeparatorMidPresets { get; set; }
	}
}
