/*
 * Checks that rounding a preset for imperial units returns a new, rounded object and leaves the
 * original alone, while SI returns the same instance.
 */
using SelectBusiness;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests {
	public class PresetTests {
		[Fact]
		public void ImperialPresetIsRoundedOnACopy() {
			var preset = new OpCondsPreset() { EvapTemp = 4.4, Ambient = 32.0 };
			var rounded = preset.RoundedPreset(MeasurementUnits.Imperial);
			Assert.NotSame(preset, rounded);
			// 4.4 °C is 39.92 °F, and the rounded copy holds exactly 40 °F once converted back.
			Assert.Equal(40.0, UnitConversions.ConvertFromSI(rounded.EvapTemp.Value, Params.Temperature, MeasurementUnits.Imperial), 6);
			Assert.Equal(4.4, preset.EvapTemp);
			Assert.Same(preset, preset.RoundedPreset(MeasurementUnits.SI));
		}
	}
}
