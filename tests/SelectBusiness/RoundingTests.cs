/*
 * Pins the rounding rules: KRound snaps a value to a step chosen by its parameter and its size,
 * and ToRoundedDouble rounds to a given digit count.
 */
using SelectBusiness;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests {
	public class RoundingTests {
		[Fact]
		public void KRoundSnapsToAStepThatGrowsWithTheValue() {
			Assert.Equal(1, Params.Temperature.Precision());
			Assert.Equal(2, Params.Capacity.Precision());
			// temperatures: tenths, whatever the sign
			Assert.Equal(12.3, 12.34.KRound(Params.Temperature));
			Assert.Equal(-10.0, (-10.04).KRound(Params.Temperature));
			// capacities: 0.05 steps in (10, 20], 0.5 in (100, 200], whole numbers above
			Assert.Equal(15.25, 15.23.KRound(Params.Capacity));
			Assert.Equal(150.5, 150.3.KRound(Params.Capacity));
			Assert.Equal(1234.0, 1234.4.KRound(Params.Capacity));
			// ratios and pressures: hundredths
			Assert.Equal(3.14, 3.14159.KRound(Params.COP));
			Assert.Equal(45.68, 45.678.KRound(Params.CondPressure));
			// displacement: 0.1 below 100, whole above
			Assert.Equal(45.7, 45.67.KRound(Params.Displacement));
			Assert.Equal(123.0, 123.4.KRound(Params.Displacement));
			// anything else: 5 steps in (1000, 2000]
			Assert.Equal(1235.0, 1234.0.KRound(Params.FanSpeed));
		}

		[Fact]
		public void ToRoundedDoubleRoundsHalvesAwayFromZeroAndZeroesNaN() {
			Assert.Equal(2.35, 2.3456.ToRoundedDouble());
			// Halves go away from zero, not to the even neighbour that Math.Round picks by
			// default.
			Assert.Equal(3.0, 2.5.ToRoundedDouble(0));
			Assert.Equal(-3.0, (-2.5).ToRoundedDouble(0));
			// NaN and infinities give 0 instead of passing through.
			Assert.Equal(0.0, double.NaN.ToRoundedDouble());
			Assert.Equal(0.0, double.PositiveInfinity.ToRoundedDouble(1));
		}
	}
}
