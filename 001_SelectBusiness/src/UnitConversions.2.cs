/*
 * Translates numeric values between the SI form used internally and the Imperial or KCal display
 * systems, and supplies the unit label that matches each converted value. ConvertFromSI,
 * ConvertToSI and GetUnitForParam switch on the same groups of Params, and each ConvertToSI branch
 * undoes the matching ConvertFromSI branch, so a value and its label stay consistent only if all
 * three are changed together. Params outside these groups pass through unchanged and get fixed
 * labels or the caller's default. The class also rescales capacity between any two systems via SI,
 * and converts speed between Hz, RPM and drive frequency.
 */
using Dorrevia.Lorronex.SelectConfiguration;
using System;
using System.Collections.Generic;
using static SelectBusiness.SelectObjects;

namespace SelectBusiness
{

	public static class UnitConversions
	{

		/// <summary>
		/// Scales an SI value for display in conversionUnits; SI, and any system a branch does not
		/// list, returns the value unchanged. Params without a case also come back as given, e.g.
		/// Power stays in kW and efficiencies stay in %.
		/// </summary>
		public static double ConvertFromSI(double dataValue, SelectObjects.Params dataParam, SelectObjects.MeasurementUnits conversionUnits)
		{
			switch (dataParam)
			{
				case SelectObjects.Params.Capacity:
				case SelectObjects.Params.HeatRejection:
				case SelectObjects.Params.HeatingCapacity:
				case SelectObjects.Params.SystemCapacity:
				case SelectObjects.Params.SubcoolerCapacity:
				case SelectObjects.Params.MinCoolingCapacity:
					switch (conversionUnits)
					{
						case SelectObjects.MeasurementUnits.Imperial:
							// kW to kBtu/h: 10 kW gives 34.1214 kBtu/h.
							return dataValue * 3.41214;
						case SelectObjects.MeasurementUnits.KCal:
							// kW to MCal/h: 10 kW gives 8.596 MCal/h.
							return dataValue * 0.8596;
						default:
							return dataValue;
					}

				case SelectObjects.Params.COP:
				case SelectObjects.Params.HeatingCOP:
					// COP in kW/kW becomes Btu/h per W with the same factor as capacity; other
					// systems keep it unitless, matching the blank label in CopUnits.
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						return dataValue * 3.41214;
					}
					else
					{
						return dataValue;
					}

				case SelectObjects.Params.MassFlow:
				case SelectObjects.Params.InjectionMassFlow:
				case SelectObjects.Params.DischargeMassFlow:
				case SelectObjects.Params.ByPassMassFlow:
					switch (conversionUnits)
					{
						case SelectObjects.MeasurementUnits.Imperial:
							// g/s to lb/h: 100 g/s gives 793.656 lb/h.
							return dataValue * 7.93656;
						case SelectObjects.MeasurementUnits.KCal:
							// KCal shows mass flow in kg/s, so grams are divided by 1000: 100 g/s
							// gives 0.1 kg/s.
							return dataValue / 1000;
						default:
							return dataValue;
					}

				case SelectObjects.Params.CondTemp:
				case SelectObjects.Params.DischargeTemp:
				case SelectObjects.Params.LiquidTemp:
				case SelectObjects.Params.TsiBubble:
				case SelectObjects.Params.TsiDew:
				case SelectObjects.Params.CoolGasTemp:
				case SelectObjects.Params.Temperature:
				case SelectObjects.Params.FlashTankTemp:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// Celsius to Fahrenheit via the shift-by-40 form: 0 °C gives (0 + 40) ×
						// 1.8 − 40 = 32 °F, and −40 maps to itself.
						return (dataValue + 40) * 1.8 - 40;
					}
					else
					{
						return dataValue;
					}

				case SelectObjects.Params.TempDiff:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// A difference takes only the scale factor, no offset: 10 K gives 18 °F.
						return dataValue * 1.8;
					}
					else
					{
						return dataValue;
					}

				case SelectObjects.Params.PressureDiff:
				case SelectObjects.Params.EvapPressure:
				case SelectObjects.Params.CondPressure:
				case SelectObjects.Params.DischAbsPressure:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// bar to psi: 2 bar gives about 29.0 psi.
						return dataValue * 14.5037738;
					}
					else
					{
						return dataValue;
					}
				case SelectObjects.Params.Volume:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// Labelled m³/h in every unit system (GetUnitForParam), so not scaled.
						return dataValue;
					}
					else
					{
						return dataValue;
					}
				case SelectObjects.Params.SweptVol:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// cm³ to in³: 16.387 cm³ gives 1 in³.
						return dataValue / 16.387;
					}
					else
					{
						return dataValue;
					}
					
          case SelectObjects.Params.VolumeMass:
            if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
            {
              // dm³/kg to ft³/lb: 62.428 dm³/kg gives 1 ft³/lb.
              return dataValue / 62.428;
            }
            else
            {
              return dataValue;
            }
					
					case SelectObjects.Params.EnergyMass:
            if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
            {
              // kJ/kg to Btu/lb: 100 kJ/kg gives 42.9923 Btu/lb.
              return dataValue * 0.429923;
            }
            else
            {
              return dataValue;
            }

				// Includes Displacement, which GetUnitForParam labels m³/h like Volume, so it is
				// not scaled either.
				default:
					return dataValue;
			}
		}

		/// <summary>
		/// Inverse of ConvertFromSI: each branch divides where the other multiplies, or the
		/// reverse, so converting out and back returns the original value apart from floating-point
		/// rounding. It expects a value expressed in conversionUnits and yields the SI value.
		/// </summary>
		public static double ConvertToSI(double dataValue, SelectObjects.Params dataParam, SelectObjects.MeasurementUnits conversionUnits)
		{
			switch (dataParam)
			{
				case SelectObjects.Params.Capacity:
				case SelectObjects.Params.HeatRejection:
				case SelectObjects.Params.HeatingCapacity:
				case SelectObjects.Params.SystemCapacity:
				case SelectObjects.Params.SubcoolerCapacity:
				case SelectObjects.Params.MinCoolingCapacity:
					switch (conversionUnits)
					{
						case SelectObjects.MeasurementUnits.Imperial:
							return dataValue / 3.41214;
						case SelectObjects.MeasurementUnits.KCal:
							return dataValue / 0.8596;
						default:
							return dataValue;
					}

				case SelectObjects.Params.COP:
				case SelectObjects.Params.HeatingCOP:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						return dataValue / 3.41214;
					}
					else
					{
						return dataValue;
					}

				case SelectObjects.Params.MassFlow:
				case SelectObjects.Params.InjectionMassFlow:
				case SelectObjects.Params.DischargeMassFlow:
				case SelectObjects.Params.ByPassMassFlow:
					switch (conversionUnits)
					{
						case SelectObjects.MeasurementUnits.Imperial:
							return dataValue / 7.93656;
						case SelectObjects.MeasurementUnits.KCal:
							// kg/s back to g/s: 0.1 kg/s gives 100 g/s.
							return dataValue * 1000;
						default:
							return dataValue;
					}

				case SelectObjects.Params.CondTemp:
				case SelectObjects.Params.DischargeTemp:
				case SelectObjects.Params.LiquidTemp:
				case SelectObjects.Params.TsiBubble:
				case SelectObjects.Params.TsiDew:
				case SelectObjects.Params.CoolGasTemp:
				case SelectObjects.Params.Temperature:
				case SelectObjects.Params.FlashTankTemp:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// Fahrenheit back to Celsius: 32 °F gives (32 + 40) / 1.8 − 40 = 0 °C.
						return (dataValue + 40) / 1.8 - 40;
					}
					else
					{
						return dataValue;
					}

				case SelectObjects.Params.TempDiff:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// 18 °F of difference gives 10 K; no offset, unlike absolute temperatures.
						return dataValue / 1.8;
					}
					else
					{
						return dataValue;
					}

				case SelectObjects.Params.PressureDiff:
				case SelectObjects.Params.EvapPressure:
				case SelectObjects.Params.CondPressure:
				case SelectObjects.Params.DischAbsPressure:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						return dataValue / 14.5037738;
					}
					else
					{
						return dataValue;
					}
				case SelectObjects.Params.Volume:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						// Shown in m³/h in every unit system, so not scaled back.
						return dataValue;
					}
					else
					{
						return dataValue;
					}
				case SelectObjects.Params.SweptVol:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						return dataValue * 16.387;
					}
					else
					{
						return dataValue;
					}
				case SelectObjects.Params.VolumeMass:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						return dataValue * 62.428;
					}
					else
					{
						return dataValue;
					}
				case SelectObjects.Params.EnergyMass:
					if (conversionUnits == SelectObjects.MeasurementUnits.Imperial)
					{
						return dataValue / 0.429923;
					}
					else
					{
						return dataValue;
					}
				default:
					return dataValue;
			}
		}

		/// <summary>
		/// Returns the label for a parameter's value in conversionUnits. Grouped params look up one
		/// of the dictionaries below, other known params get a fixed label whatever the system, and
		/// anything else gets defaultUnit.
		/// </summary>
		public static string GetUnitForParam(SelectObjects.Params dataParam, SelectObjects.MeasurementUnits conversionUnits, string defaultUnit)
		{
			switch (dataParam)
			{
				case SelectObjects.Params.Capacity:
				case SelectObjects.Params.HeatRejection:
				case SelectObjects.Params.HeatingCapacity:
				case SelectObjects.Params.SystemCapacity:
				case SelectObjects.Params.SubcoolerCapacity:
				case SelectObjects.Params.MinCoolingCapacity:
					// Indexing throws KeyNotFoundException for any MeasurementUnits value other
					// than SI, Imperial or KCal, since each dictionary holds only those three
					// keys; this holds for every dictionary lookup in this switch.
					return CapacityUnits[conversionUnits];

				case SelectObjects.Params.COP:
				case SelectObjects.Params.HeatingCOP:
					return CopUnits[conversionUnits];

				case SelectObjects.Params.MassFlow:
				case SelectObjects.Params.InjectionMassFlow:
				case SelectObjects.Params.DischargeMassFlow:
				case SelectObjects.Params.ByPassMassFlow:
					return MassFlowUnits[conversionUnits];

				case SelectObjects.Params.CondTemp:
				case SelectObjects.Params.DischargeTemp:
				case SelectObjects.Params.LiquidTemp:
				case SelectObjects.Params.TsiBubble:
				case SelectObjects.Params.TsiDew:
				case SelectObjects.Params.CoolGasTemp:
				case SelectObjects.Params.Temperature:
				case SelectObjects.Params.FlashTankTemp:
					// Temperature (also CondTemp, DischTemp, LiquidTemp, TsiBubble, TsiDew, CoolGasTemp, FlashTankTemp)
					return TemperatureUnits[conversionUnits];

				case SelectObjects.Params.TempDiff:
					return TempDiffUnits[conversionUnits];

				case SelectObjects.Params.PressureDiff:
				case SelectObjects.Params.EvapPressure:
				case SelectObjects.Params.CondPressure:
				case SelectObjects.Params.DischAbsPressure:
					return PressureUnits[conversionUnits];

				case SelectObjects.Params.Volume:
				case SelectObjects.Params.Displacement:
					// Volume
					return "m³/h";

				case SelectObjects.Params.SweptVol:
					// Swept Volume
					return SweptVolumeUnits[conversionUnits];

				// Percent in every system; the convert methods leave these values unchanged
				// through their default branch.
				case SelectObjects.Params.VolEfficiency:
				case SelectObjects.Params.IsenEfficiency:
				case SelectObjects.Params.LoadRatio:
				case SelectObjects.Params.VolEfficiency2Stage:
					// Efficiency (also Volumetric, Isentropic, Load Ratio and volumetric efficiency for 2stage)
					return "%";

				case SelectObjects.Params.Power:
					// Power
					return "kW";

				case SelectObjects.Params.Current:
					// Current
					return "A";

				case SelectObjects.Params.EnergyMass:
					// Energy req'd to change mass temperature
					return EnergyMassUnits[conversionUnits];

				case SelectObjects.Params.VolumeMass:
					// Volume effect of mass temperature change
					return VolumeMassUnits[conversionUnits];

				case SelectObjects.Params.FanSpeed:
					// Rotation per minute
					return "1/min";

				case SelectObjects.Params.FanPower:
					return "W";

				default:
					// Can not identify the data parameter type
					return defaultUnit;
			}
		}

		#region Unit Dictionaries

		/// <summary>
		/// Each dictionary property builds a new instance on every access, so a change made to a
		/// returned dictionary does not carry over to later calls.
		/// </summary>
		private static Dictionary<SelectObjects.MeasurementUnits, string> CapacityUnits
		{
			get
			{
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"kW"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"kBtu/h"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"MCal/h"
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> CopUnits
		{
			get
			{
				// SI and KCal COP is a ratio of like units, so the label is a single space rather
				// than a unit.
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						" "
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"Btu/h/W"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						" "
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> TemperatureUnits
		{
			get
			{
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"°C"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"°F"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"°C"
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> TempDiffUnits
		{
			get
			{
				// The Imperial entry is written as the HTML character reference for the degree
				// sign, unlike the literal ° in TemperatureUnits, so it displays as °F only where
				// the text is HTML-decoded.
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"K"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"&#176;F"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"K"
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> MassFlowUnits
		{
			get
			{
				// KCal pairs with the divide-by-1000 step in ConvertFromSI, giving kg/s instead of
				// g/s.
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"g/s"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"lb/h"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"kg/s"
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> PressureUnits
		{
			get
			{
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"bar"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"psi"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"bar"
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> EnergyMassUnits
		{
			get
			{
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"kJ/kg"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"btu/lb"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"kJ/kg"
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> VolumeMassUnits
		{
			get
			{
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"dm³/kg"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"ft³/lb"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"dm³/kg"
					}
				};
			}
		}

		private static Dictionary<SelectObjects.MeasurementUnits, string> SweptVolumeUnits
		{
			get
			{
				return new Dictionary<SelectObjects.MeasurementUnits, string>
				{
					{
						SelectObjects.MeasurementUnits.SI,
						"cm³"
					},
					{
						SelectObjects.MeasurementUnits.Imperial,
						"in³"
					},
					{
						SelectObjects.MeasurementUnits.KCal,
						"cm³"
					}
				};
			}
		}

		#endregion Unit Dictionaries

		/// <summary>
		/// Converts the capacity to the target units, where capacity is currently expressed in the source units.
		/// </summary>
		/// <param name="capacity">The source capacity.</param>
		/// <param name="sourceUnits">The source units.</param>
		/// <param name="targetUnits">The target units.</param>
		/// <returns>The capacity value expressed in the target units.</returns>
		public static double ConvertCapacityUnit(double capacity, MeasurementUnits sourceUnits, MeasurementUnits targetUnits)
		{
			// Goes through SI so any pair of systems works with just the two one-way conversions:
			// 10 kBtu/h from Imperial to KCal is 10 / 3.41214 ≈ 2.931 kW, then × 0.8596 ≈ 2.519
			// MCal/h.
			return ConvertFromSI(ConvertToSI(capacity, SelectObjects.Params.Capacity, sourceUnits), SelectObjects.Params.Capacity, targetUnits);
		}

		public static decimal PackRequiredCapacityMax(MeasurementUnits units)
		{
			return 5000;
		}

		public static decimal PackMinimumCapacityMax(MeasurementUnits units)
		{
			return 5000;
		}

		/// <summary>
		/// Will dispaly the corresponding drive frequency for synchronous compressor simply by multiplying it by the number of pole pair.
		/// </summary>
		public static double DisplayHzAsDriveFreq(double hz, bool isSync, int polePairs)
		{
			// Non-synchronous values pass through unchanged; for synchronous ones 50 Hz with 2
			// pole pairs shows as 100.
			return isSync ? hz * polePairs : hz;
		}

		/// <summary>
		/// Convert directly from Hz to RPM for synchronous compressor by applying the following rule of three supposing that the nominal speed is expressed in RPM at the power frequency.
		/// <para>
		/// powerFreq ..... NominalSpeedRPM
		/// </para>
		/// <para>
		/// hz ....... X to find
		/// </para>
		/// </summary>
		/// <param name="hz">The value in Hz.</param>
		/// <param name="powerFreq">The power freq.</param>
		/// <param name="nominalSpeed">The nominal speed in RPM at the power frequency</param>
		/// <returns>The given frequency value expressed in RPM</returns>
		public static double ConvertHzToRpm(double hz, int powerFreq, double nominalSpeed)
		{
			// Scales nominal speed by the ratio of hz to the supply frequency: 60 Hz with a 50 Hz
			// supply and 1450 RPM nominal gives 1.2 × 1450 = 1740 RPM. powerFreq is promoted to
			// double, so a zero supply frequency yields infinity or NaN rather than an exception.
			return (hz / powerFreq) * nominalSpeed;
		}

		/// <summary>
		/// Convert directly from RPM to Hz for synchronous compressor by applying the following rule of three supposing that the nominal speed is expressed in RPM at the power frequency.
		/// <para>
		/// NominalSpeed ..... powerFreq
		/// </para>
		/// <para>
		/// RPM ..... X to find
		/// </para>
		/// </summary>
		/// <param name="rpm">The value in RPM</param>
		/// <param name="powerFreq">The power freq.</param>
		/// <param name="nominalSpeed">The nominal speed in RPM at the power frequency</param>
		/// <returns>The given speed value expressed in Hz</returns>
		public static double ConvertRpmToHz(double rpm, int powerFreq, double nominalSpeed)
		{
			// Reverse of ConvertHzToRpm: 1740 RPM at 1450 RPM nominal and a 50 Hz supply gives 60
			// Hz; a zero nominalSpeed yields infinity or NaN.
			return (rpm / nominalSpeed) * powerFreq;
		}

	}
}
