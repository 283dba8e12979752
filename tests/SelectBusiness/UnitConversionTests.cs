/*
 * Checks UnitConversions in SI, Imperial and KCal. Temperatures are shifted and scaled to °F,
 * while differences are only scaled. Each parameter has its own factor and label, ToSI undoes
 * FromSI, and capacity unit and Hz/rpm conversions are exercised.
 */
using SelectBusiness;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests {
	public class UnitConversionTests {
		[Fact]
		public void TemperaturesShiftButDifferencesOnlyScale() {
			// °F = °C × 1.8 + 32: 0 gives 32, 100 gives 212, and -40 is where the two scales meet.
			Assert.Equal(32.0, UnitConversions.ConvertFromSI(0, Params.Temperature, MeasurementUnits.Imperial), 9);
			Assert.Equal(212.0, UnitConversions.ConvertFromSI(100, Params.CondTemp, MeasurementUnits.Imperial), 9);
			Assert.Equal(-40.0, UnitConversions.ConvertFromSI(-40, Params.TsiDew, MeasurementUnits.Imperial), 9);
			Assert.Equal(0.0, UnitConversions.ConvertToSI(32, Params.Temperature, MeasurementUnits.Imperial), 9);
			// A 5 K difference gets only the 1.8 factor, with no offset, so it becomes 9.
			Assert.Equal(9.0, UnitConversions.ConvertFromSI(5, Params.TempDiff, MeasurementUnits.Imperial), 9);
			// KCal leaves temperatures in °C, compared exactly with no precision.
			Assert.Equal(25.0, UnitConversions.ConvertFromSI(25, Params.Temperature, MeasurementUnits.KCal));
			Assert.Equal("°F", UnitConversions.GetUnitForParam(Params.Temperature, MeasurementUnits.Imperial));
			Assert.Equal("K", UnitConversions.GetUnitForParam(Params.TempDiff, MeasurementUnits.SI));
		}

		[Fact]
		public void ImperialAndKCalFactorsMatchTheUnitDefinitions() {
			// 1 bar = 14.5038 psi; 1 kW = 3412.14 Btu/h = 859.8 kcal/h; 1 lb = 0.45359237 kg; 1 in = 25.4 mm;
			// 1 ft = 0.3048 m; 1 Btu/lb = 2.326 kJ/kg; 1 ft³/lb = 62.428 dm³/kg
			Assert.Equal(14.5038, UnitConversions.ConvertFromSI(1, Params.EvapPressure, MeasurementUnits.Imperial), 4);
			// Imperial capacity comes out in thousands of Btu/h: 10 × 3412.14 = 34121.4, shown as
			// 34.1214.
			Assert.Equal(34.1214, UnitConversions.ConvertFromSI(10, Params.Capacity, MeasurementUnits.Imperial), 4);
			// KCal heat is likewise in thousands of kcal/h: 859.8 / 1000 rounds to 0.860.
			Assert.Equal(0.860, UnitConversions.ConvertFromSI(1, Params.HeatRejection, MeasurementUnits.KCal), 3);
			// COP is multiplied by 3.41214, so 3 gives 10.236.
			Assert.Equal(10.236, UnitConversions.ConvertFromSI(3, Params.COP, MeasurementUnits.Imperial), 3);
			// 1 SI unit becomes 3.6 / 0.45359237 ≈ 7.94 lb/h, which fits the KCal case below,
			// where 500 becomes 0.5 kg/s, i.e. a thousandth of a kg/s per SI unit.
			Assert.Equal(3.6 / 0.45359237, UnitConversions.ConvertFromSI(1, Params.MassFlow, MeasurementUnits.Imperial), 3);
			Assert.Equal(0.5, UnitConversions.ConvertFromSI(500, Params.MassFlow, MeasurementUnits.KCal), 9);
			// 16.387 is one cubic inch expressed in cm³ (25.4 mm cubed).
			Assert.Equal(1.0, UnitConversions.ConvertFromSI(16.387, Params.SweptVol, MeasurementUnits.Imperial), 6);
			Assert.Equal(1.0, UnitConversions.ConvertFromSI(25.4, Params.SystemChargeInputDiameter, MeasurementUnits.Imperial), 5);
			Assert.Equal(10 / 0.3048, UnitConversions.ConvertFromSI(10, Params.SystemChargeInputLength, MeasurementUnits.Imperial), 4);
			Assert.Equal(100 / 2.326, UnitConversions.ConvertFromSI(100, Params.EnergyMass, MeasurementUnits.Imperial), 3);
			Assert.Equal(1.0, UnitConversions.ConvertFromSI(62.428, Params.VolumeMass, MeasurementUnits.Imperial), 6);
			// The value passes through kW: 10 / 3.41214 ≈ 2.93 kW, times 0.8598 ≈ 2.52.
			Assert.Equal(10 / 3.41214 * 0.8598, UnitConversions.ConvertCapacityUnit(10, MeasurementUnits.Imperial, MeasurementUnits.KCal), 2);
			// Speed scales linearly from the nominal point: 60 Hz × 2900 rpm / 50 Hz = 3480 rpm.
			Assert.Equal(3480, UnitConversions.ConvertHzToRpm(60, 50, 2900));
			Assert.Equal(60, UnitConversions.ConvertRpmToHz(3480, 50, 2900), 9);
		}

		[Fact]
		public void EveryLabelledParamIsConvertedBothWays() {
			// A value shown under an Imperial label must be in that unit, and ToSI must undo FromSI.
			var pressures = new[] { Params.CondPressure, Params.PressureDiff, Params.IntermediatePressure, Params.FlashTankPressure };
			// For every listed pressure, the label, the factor and a round trip at 38 bar must
			// agree.
			foreach (var p in pressures) {
				Assert.Equal("psi", UnitConversions.GetUnitForParam(p, MeasurementUnits.Imperial));
				Assert.Equal(14.5038, UnitConversions.ConvertFromSI(1, p, MeasurementUnits.Imperial), 4);
				Assert.Equal(38.0, UnitConversions.ConvertToSI(UnitConversions.ConvertFromSI(38, p, MeasurementUnits.Imperial), p, MeasurementUnits.Imperial), 9);
			}
			var flows = new[] { Params.MassFlow, Params.DischargeMassFlow, Params.LTCompMassFlow, Params.ByPassMassFlow, Params.LiquidInjectionMassFlow };
			// Mass flows are labelled kg/s under KCal and divided by 1000, and under Imperial they
			// are labelled lb/h.
			foreach (var p in flows) {
				Assert.Equal("kg/s", UnitConversions.GetUnitForParam(p, MeasurementUnits.KCal));
				Assert.Equal(0.25, UnitConversions.ConvertFromSI(250, p, MeasurementUnits.KCal), 9);
				Assert.Equal("lb/h", UnitConversions.GetUnitForParam(p, MeasurementUnits.Imperial));
				Assert.Equal(250.0, UnitConversions.ConvertToSI(UnitConversions.ConvertFromSI(250, p, MeasurementUnits.Imperial), p, MeasurementUnits.Imperial), 9);
			}
			foreach (var p in new[] { Params.EnergyMass, Params.VolumeMass })
				Assert.Equal(38.0, UnitConversions.ConvertToSI(UnitConversions.ConvertFromSI(38, p, MeasurementUnits.Imperial), p, MeasurementUnits.Imperial), 9);
			// Volume and power are not converted in Imperial: their labels stay m³/h and kW, and
			// the values pass through unchanged.
			Assert.Equal("m³/h", UnitConversions.GetUnitForParam(Params.Volume, MeasurementUnits.Imperial));
			Assert.Equal(12.0, UnitConversions.ConvertFromSI(12, Params.Volume, MeasurementUnits.Imperial));
			Assert.Equal("kW", UnitConversions.GetUnitForParam(Params.Power, MeasurementUnits.Imperial));
			Assert.Equal(7.5, UnitConversions.ConvertFromSI(7.5, Params.Power, MeasurementUnits.Imperial));
			// For TechData, the label passed in is returned as the unit.
			Assert.Equal("x", UnitConversions.GetUnitForParam(Params.TechData, MeasurementUnits.Imperial, "x"));
		}
	}
}
