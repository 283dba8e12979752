/*
 * Builds operating-condition presets for selection. It offers fixed sets grouped by rating
 * standard and temperature level, plus per-refrigerant presets for component categories. Each
 * preset property creates a new OpCondsPreset on every read, with values on the SI side of
 * UnitConversions.ConvertFromSI. ObbemexComponentPreset picks values by category, then, for
 * refrigerants whose glide flag is not "N", moves CondTemp and EvapTemp onto a dew-point or
 * mid-point basis through Refrigerant methods. The dictionary builders pass every preset through
 * ConvertPresetToUnits, which converts each set value to the requested units and then hands it to
 * RoundPreset, which rounds only for Imperial.
 */
using SelectBusiness.SelectObjects;
using System.Collections.Generic;

namespace SelectBusiness {

	/// <summary>
	/// Static and stateless: nothing is cached, so callers may mutate the presets they get without
	/// affecting later reads. The flags pair with values throughout. UseSGR true comes with
	/// SuctGasReturn and false with SuctSuperheat. UseCondTemp true comes with CondTemp, and false
	/// with CondPressure plus CoolGasTemp.
	/// </summary>
	public static class OpCondsPresetManager {

		#region EN, AHRI, CU, Asercom Standard Presets

		/// <summary>
		/// The Cu presets give EvapTemp, a suction value and Ambient, but no condensing-side value.
		/// The En, Ahri, R744 and Heating presets further down are the opposite: they give CondTemp
		/// or CondPressure and no Ambient.
		/// </summary>
		public static OpCondsPreset CuLowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -35.0,
					UseSGR = true,
					SuctGasReturn = 20.0,
					Ambient = 32.0
				};
			}
		}

		public static OpCondsPreset CuMedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -10.0,
					UseSGR = true,
					SuctGasReturn = 20.0,
					Ambient = 32.0
				};
			}
		}

		/// <summary>
		/// High temp switches the suction side from SuctGasReturn to SuctSuperheat, so UseSGR is
		/// false; the med and low presets keep a return gas value of 20.0.
		/// </summary>
		public static OpCondsPreset CuHighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 5.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					Ambient = 32.0
				};
			}
		}

		/// <summary>
		/// The Ahri Cu presets mirror the Cu ones with different values, for example EvapTemp 7.22
		/// instead of 5.0 and Ambient 32.22 instead of 32.0. Each temperature level makes the same
		/// UseSGR choice as its Cu counterpart.
		/// </summary>
		public static OpCondsPreset AhriCuHighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 7.22,
					UseSGR = false,
					SuctSuperheat = 11.11,
					Ambient = 32.22
				};
			}
		}

		public static OpCondsPreset AhriCuMedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -6.67,
					UseSGR = true,
					SuctGasReturn = 18.33,
					Ambient = 32.22
				};
			}
		}

		public static OpCondsPreset AhriCuLowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -31.67,
					UseSGR = true,
					SuctGasReturn = 18.33,
					Ambient = 32.22
				};
			}
		}

		/// <summary>
		/// Unlike the Cu set, every R744 Cu preset uses SuctSuperheat 10.0, low temp included.
		/// </summary>
		public static OpCondsPreset R744CuLowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -35.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					Ambient = 32.0
				};
			}
		}

		/// <summary>
		/// Low-temp preset for booster-compatible CO2 units: the R744 low-temp conditions with the
		/// project's default flash tank pressure.
		/// </summary>
		public static OpCondsPreset R744CuNewCoolLowTempPresets {
			get {
				// The getter above builds a new preset on each read. Setting FlashTankAbsPressure
				// here therefore changes only the preset returned to this caller, not later reads
				// of R744CuLowTempPresets.
				OpCondsPreset preset = R744CuLowTempPresets;
				preset.FlashTankAbsPressure = 38.0;
				return preset;
			}
		}

		public static OpCondsPreset R744CuMedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -10.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					Ambient = 32.0
				};
			}
		}

		public static OpCondsPreset R744CuHighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 5.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					Ambient = 32.0
				};
			}
		}

		public static OpCondsPreset AhriR744CuLowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -31.67,
					UseSGR = false,
					SuctSuperheat = 11.11,
					Ambient = 32.22
				};
			}
		}

		/// <summary>
		/// AHRI counterpart of R744CuNewCoolLowTempPresets.
		/// </summary>
		public static OpCondsPreset AhriR744CuNewCoolLowTempPresets {
			get {
				OpCondsPreset preset = AhriR744CuLowTempPresets;
				preset.FlashTankAbsPressure = 38.0;
				return preset;
			}
		}

		public static OpCondsPreset AhriR744CuMedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -6.67,
					UseSGR = false,
					SuctSuperheat = 11.11,
					Ambient = 32.22
				};
			}
		}

		public static OpCondsPreset AhriR744CuHighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 7.22,
					UseSGR = false,
					SuctSuperheat = 11.11,
					Ambient = 32.22
				};
			}
		}

		#endregion

		/// <summary>
		/// The En presets fix CondTemp per level (40, 45, 50), with Subcooling 0 and UseLiqTemp
		/// false, and set no Ambient.
		/// </summary>
		public static OpCondsPreset EnLowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -35.0,
					UseSGR = true,
					SuctGasReturn = 20.0,
					UseCondTemp = true,
					CondTemp = 40.0,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		public static OpCondsPreset EnMedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -10.0,
					UseSGR = true,
					SuctGasReturn = 20.0,
					UseCondTemp = true,
					CondTemp = 45.0,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		public static OpCondsPreset EnHighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 5.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseCondTemp = true,
					CondTemp = 50.0,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		public static OpCondsPreset AhriLowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -31.67,
					UseSGR = true,
					SuctGasReturn = 18.33,
					UseCondTemp = true,
					CondTemp = 40.56,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		public static OpCondsPreset AhriMedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -6.67,
					UseSGR = true,
					SuctGasReturn = 18.33,
					UseCondTemp = true,
					CondTemp = 48.89,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		/// <summary>
		/// Of the three Ahri presets, only high temp carries a nonzero Subcooling of 8.33. The same
		/// pair, CondTemp 54.44 and Subcooling 8.33, recurs in AhriR744HighTempSubcriticalPresets.
		/// </summary>
		public static OpCondsPreset AhriHighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 7.22,
					UseSGR = false,
					SuctSuperheat = 11.11,
					UseCondTemp = true,
					CondTemp = 54.44,
					UseLiqTemp = false,
					Subcooling = 8.33
				};
			}
		}

		/// <summary>
		/// R744 low temp keeps a CondTemp of -5.0 with UseCondTemp true, while med and high use a
		/// CondPressure plus CoolGasTemp.
		/// </summary>
		public static OpCondsPreset R744LowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -35.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseCondTemp = true,
					CondTemp = -5.0,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		/// <summary>
		/// With UseCondTemp false, this preset gives CondPressure 90.0 and CoolGasTemp 35.0 and
		/// sets no CondTemp or Subcooling. R744MedTempSubcriticalPresets below has the same
		/// EvapTemp and SuctSuperheat, with a CondTemp instead.
		/// </summary>
		public static OpCondsPreset R744MedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -10.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseCondTemp = false,
					CondPressure = 90.0,
					UseLiqTemp = false,
					CoolGasTemp = 35.0
				};
			}
		}

		public static OpCondsPreset R744MedTempSubcriticalPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -10.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseCondTemp = true,
					CondTemp = 45.0,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		/// <summary>
		/// Same shape as the med preset one level up: EvapTemp 5.0, CondPressure 100.0 and
		/// CoolGasTemp 40.0.
		/// </summary>
		public static OpCondsPreset R744HighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 5.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseCondTemp = false,
					CondPressure = 100.0,
					UseLiqTemp = false,
					CoolGasTemp = 40.0
				};
			}
		}

		public static OpCondsPreset R744HighTempSubcriticalPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 5.0,
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseCondTemp = true,
					CondTemp = 50.0,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		/// <summary>
		/// The Ahri R744 presets take their EvapTemp values from the other Ahri presets but always
		/// use SuctSuperheat 11.11. Their condensing side copies the plain R744 set, except the
		/// subcritical variants, which take CondTemp and Subcooling from AhriMedTempPresets and
		/// AhriHighTempPresets.
		/// </summary>
		public static OpCondsPreset AhriR744LowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -31.67,
					UseSGR = false,
					SuctSuperheat = 11.11,
					UseCondTemp = true,
					CondTemp = -5.0,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		public static OpCondsPreset AhriR744MedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -6.67,
					UseSGR = false,
					SuctSuperheat = 11.11,
					UseCondTemp = false,
					CondPressure = 90.0,
					UseLiqTemp = false,
					CoolGasTemp = 35.0
				};
			}
		}

		public static OpCondsPreset AhriR744MedTempSubcriticalPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -6.67,
					UseSGR = false,
					SuctSuperheat = 11.11,
					UseCondTemp = true,
					CondTemp = 48.89,
					UseLiqTemp = false,
					Subcooling = 0.0
				};
			}
		}

		public static OpCondsPreset AhriR744HighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 7.22,
					UseSGR = false,
					SuctSuperheat = 11.11,
					UseCondTemp = false,
					CondPressure = 100.0,
					UseLiqTemp = false,
					CoolGasTemp = 40.0
				};
			}
		}

		public static OpCondsPreset AhriR744HighTempSubcriticalPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = 7.22,
					UseSGR = false,
					SuctSuperheat = 11.11,
					UseCondTemp = true,
					CondTemp = 54.44,
					UseLiqTemp = false,
					Subcooling = 8.33
				};
			}
		}

		/// <summary>
		/// The Heating presets use SuctSuperheat 5.0 and Subcooling 4.0 throughout. Med and high
		/// share EvapTemp -7.0 and differ only in CondTemp, 35.0 against 50.0.
		/// </summary>
		public static OpCondsPreset HeatingLowTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -15.0,
					UseSGR = false,
					SuctSuperheat = 5.0,
					UseCondTemp = true,
					CondTemp = 60.0,
					UseLiqTemp = false,
					Subcooling = 4.0
				};
			}
		}

		public static OpCondsPreset HeatingMedTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -7.0,
					UseSGR = false,
					SuctSuperheat = 5.0,
					UseCondTemp = true,
					CondTemp = 35.0,
					UseLiqTemp = false,
					Subcooling = 4.0
				};
			}
		}

		public static OpCondsPreset HeatingHighTempPresets {
			get {
				return new OpCondsPreset() {
					UseEvapTemp = true,
					EvapTemp = -7.0,
					UseSGR = false,
					SuctSuperheat = 5.0,
					UseCondTemp = true,
					CondTemp = 50.0,
					UseLiqTemp = false,
					Subcooling = 4.0
				};
			}
		}

		/// <summary>
		/// The Asercom presets set no EvapTemp, CondTemp, UseEvapTemp or UseCondTemp. They carry
		/// only suction-side and liquid-side values, plus RequireDewPoint true.
		/// </summary>
		public static OpCondsPreset AsercomAirConPresets {
			get {
				return new OpCondsPreset() {
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseLiqTemp = false,
					Subcooling = 0.0,
					RequireDewPoint = true
				};
			}
		}

		public static OpCondsPreset AsercomRefPresets {
			get {
				return new OpCondsPreset() {
					UseSGR = true,
					SuctGasReturn = 20.0,
					UseLiqTemp = false,
					Subcooling = 0.0,
					RequireDewPoint =true
				};
			}
		}

		public static OpCondsPreset AsercomR744SubcriticalPresets {
			get {
				return new OpCondsPreset() {
					UseSGR = false,
					SuctSuperheat = 10.0,
					UseLiqTemp = false,
					Subcooling = 0.0,
					RequireDewPoint = true,
				};
			}
		}

		/// <summary>
		/// The transcritical variant sets CoolGasTemp 35.0 and leaves UseLiqTemp and Subcooling
		/// unset, unlike the subcritical one above.
		/// </summary>
		public static OpCondsPreset AsercomR744TranscriticalPresets {
			get {
				return new OpCondsPreset() {
					UseSGR = false,
					SuctSuperheat = 10.0,
					CoolGasTemp = 35.0,
					RequireDewPoint = true,
				};
			}
		}

		public static OpCondsPreset AsercomCUPresets {
			get {
				return new OpCondsPreset() {
					UseSGR = true,
					SuctGasReturn = 20.0,
					RequireDewPoint = true,
				};
			}
		}

		/// <summary>
		/// Builds the preset for one refrigerant and category in three passes: a baseline shared by
		/// most categories, per-category overrides, then a glide correction of CondTemp and
		/// EvapTemp. Values stay in SI, and the callers convert them. For example, a non-CO2
		/// SuctionDuty preset reaches the glide step with CondTemp 38, EvapTemp 4, Subcooling 1,
		/// UseLiqTemp false and SystemPressureDrop 0.15.
		/// </summary>
		public static OpCondsPreset ObbemexComponentPreset(Refrigerant refrigerant, GlideRefrigerantProtocol tempRef, CategoryType categoryType) {
			OpCondsPreset result = new OpCondsPreset() {
				CondTemp = 38.0,
				UseCondTemp = true,
			};
			// The nested checks build the baseline. HotGasBypass keeps only CondTemp 38.
			// HotGasSolenoid also gets EvapTemp 4. The liquid and suction line solenoids also get
			// Subcooling 1 with UseLiqTemp false. Every other category additionally starts with
			// SystemPressureDrop 0, which later branches may override.
			if ((categoryType != CategoryType.HotGasBypass)) {
				result.EvapTemp = 4;
				result.UseEvapTemp = true;
				if ((categoryType != CategoryType.HotGasSolenoid)) {
					result.Subcooling = 1;
					result.UseLiqTemp = false;
					if (((((categoryType != CategoryType.LiquidLineSolenoid) && (categoryType != CategoryType.SuctionLineSolenoid)) && (categoryType != CategoryType.SuctionLineSolenoid))
								&& (categoryType != CategoryType.LiquidLineSolenoid))) {
						result.SystemPressureDrop = 0;
					}
				}
			}
			// Liquid line filter driers take a pressure drop of 0.07 and a LiqTemp in place of
			// Subcooling, and CO2 (isCO2) also gets CoolGasTemp. Nulling Subcooling here makes the
			// mid-point branch below skip its EvapTemp recalculation.
			if ((categoryType == CategoryType.LiquidLineFilterDrier)) {
				result.SystemPressureDrop = 0.07;
				result.Subcooling = null;
				if (refrigerant.isCO2) {
					result.EvapTemp = -40.0;
					result.LiqTemp = -10.0;
					result.CondTemp = -10.0;
					result.UseLiqTemp = true;
					result.CoolGasTemp = -10.0;
				}
				else {
					result.EvapTemp = -15.0;
					result.LiqTemp = 30.0;
					result.CondTemp = 30.0;
					result.UseLiqTemp = true;
				}
			}
			else if ((categoryType == CategoryType.SuctionLineFilterDrier)) {
				// Suction line filter driers change only EvapTemp: -40.0 for CO2, -10.0 otherwise.
				if (refrigerant.isCO2) {
					result.EvapTemp = -40.0;
				}
				else {
					result.EvapTemp = -10.0;
				}
			}
			else if ((categoryType == CategoryType.SuctionDuty)) {
				// SuctionDuty, LiquidHeadPressureDuty and HeatReclaim differ in pressure drop:
				// 0.15, 0.35 and 0.5. For CO2, HeatReclaim also sets CondTemp 10.0 and EvapTemp
				// -10.0.
				result.SystemPressureDrop = 0.15;
			}
			else if ((categoryType == CategoryType.LiquidHeadPressureDuty)) {
				result.SystemPressureDrop = 0.35;
			}
			else if ((categoryType == CategoryType.HeatReclaim)) {
				result.SystemPressureDrop = 0.5;
				if (refrigerant.isCO2) {
					result.CondTemp = 10.0;
					result.EvapTemp = -10.0;
				}
			}
			else if (((categoryType == CategoryType.LiquidLineSolenoid) 
						|| (categoryType == CategoryType.HotGasSolenoid) || (categoryType == CategoryType.SuctionLineSolenoid))) {
				// All three solenoid categories get SystemCoolingCapacity 10.0, and for CO2 the
				// same CondTemp and EvapTemp as HeatReclaim. This method never sets their pressure
				// drop, because the baseline skipped them.
				result.SystemCoolingCapacity = 10.0;
				if (refrigerant.isCO2) {
					result.CondTemp = 10.0;
					result.EvapTemp = -10.0;
				}
			}
			else if ((categoryType == CategoryType.SuctionAccumulator)) {
				// Suction accumulators and oil separators clear LiqTemp and use Subcooling 0; the
				// accumulator also drops CondTemp to 0.0.
				result.CondTemp = 0.0;
				result.LiqTemp = null;
				result.Subcooling = 0.0;
				result.UseLiqTemp = false;
			}
			else if ((categoryType == CategoryType.OilSeparator)) {
				result.LiqTemp = null;
				result.Subcooling = 0.0;
				result.UseLiqTemp = false;
			}
			else if ((categoryType == CategoryType.ObbemexElectroExpansion)) {
				// For CO2, ObbemexElectroExpansion uses CondTemp 10.0 and EvapTemp -10.0 and sets
				// Subcooling to 1.0, the baseline value. Other refrigerants keep the baseline.
				if (refrigerant.isCO2) {
					result.EvapTemp = -10.0;
					result.CondTemp = 10.0;
					result.Subcooling = 1.0;
				}
			}
			else if (categoryType == CategoryType.EvapBypassRegulator) {
				// EvapBypassRegulator only replaces the baseline Subcooling of 1 with 0.
				result.Subcooling = 0.0;
			}
			// The glide correction runs only when the refrigerant's glide flag is not "N", and it
			// works on SI values before any unit conversion. This method never sets CondTemp to
			// null, so CondTemp.Value below always has a value.
			if ((refrigerant.glide.ToString() != "N")) {
				// On the dew-point basis, CondTemp is turned into a pressure with p1_p_B and back
				// into a temperature with p1_t_D, then rounded. EvapTemp is left alone, and oil
				// separators keep all their values.
				if ((tempRef == GlideRefrigerantProtocol.DewPoint)) {
					if ((categoryType != CategoryType.OilSeparator)) {
						double satPress = refrigerant.p1_p_B(result.CondTemp.Value);
						result.CondTemp = refrigerant.p1_t_D(satPress).ToRoundedDouble();
					}
				}
				else if ((categoryType == CategoryType.OilSeparator)) {
					// Oil separators on a non-dew basis recalculate EvapTemp first, while CondTemp
					// still holds the category value, and only then replace CondTemp. EvapTemp (4)
					// and Subcooling (0) are both set here, so this step runs. This branch turns
					// CondTemp into a pressure with p1_p_D rather than p1_p_B.
					if (((result.EvapTemp != null) && (result.Subcooling != null))) {
						result.EvapTemp = refrigerant.MidTempFromDewTemp(result.EvapTemp.Value, result.CondTemp.Value, result.Subcooling.Value).ToRoundedDouble();
					}
					double satPress = refrigerant.p1_p_D(result.CondTemp.Value);
					double midPoint = 0.0;
					// getMidFromPress delivers the temperature through its out parameter, and that
					// result becomes the new CondTemp.
					refrigerant.getMidFromPress(satPress, out midPoint);
					result.CondTemp = midPoint.ToRoundedDouble();
				}
				else {//...Recalculate the Mid temp
					// Other categories on a non-dew basis compute one pressure from CondTemp via
					// p1_p_B, before CondTemp is overwritten. Both the EvapTemp recalculation,
					// which takes p1_t_D of that pressure, and the new CondTemp from
					// getMidFromPress derive from that single pressure.
					double satPress = refrigerant.p1_p_B(result.CondTemp.Value);
					// Categories whose EvapTemp or Subcooling is null at this point, such as
					// LiquidLineFilterDrier, skip this step and keep EvapTemp as set above.
					if (((result.EvapTemp != null) && (result.Subcooling != null))) {
						result.EvapTemp = refrigerant.MidTempFromDewTemp(result.EvapTemp.Value, refrigerant.p1_t_D(satPress), result.Subcooling.Value).ToRoundedDouble();
					}
					double midPoint = 0.0;
					refrigerant.getMidFromPress(satPress, out midPoint);
					result.CondTemp = midPoint.ToRoundedDouble();
				}
			}
			return result;
		}

		/// <summary>
		/// Builds the named standard presets in the requested units, with a fresh converted
		/// instance per key on every call. The collection initializer calls Add, so a repeated key
		/// would throw ArgumentException.
		/// </summary>
		public static Dictionary<string, OpCondsPreset> AllOpCondsPresets(MeasurementUnits units) {
			return new Dictionary<string, OpCondsPreset>{
				{ "CuLowTemp", ConvertPresetToUnits(CuLowTempPresets, units) },
				{ "CuMedTemp", ConvertPresetToUnits(CuMedTempPresets, units) },
				{ "CuHighTemp", ConvertPresetToUnits(CuHighTempPresets, units) },
				{ "AhriCuLowTemp", ConvertPresetToUnits(AhriCuLowTempPresets, units) },
				{ "AhriCuMedTemp", ConvertPresetToUnits(AhriCuMedTempPresets, units) },
				{ "AhriCuHighTemp", ConvertPresetToUnits(AhriCuHighTempPresets, units) },
				{ "R744CuLowTemp", ConvertPresetToUnits(R744CuLowTempPresets, units) },
				{ "R744CuMedTemp", ConvertPresetToUnits(R744CuMedTempPresets, units) },
				{ "R744CuHighTemp", ConvertPresetToUnits(R744CuHighTempPresets, units) },
				{ "AhriR744CuLowTemp", ConvertPresetToUnits(AhriR744CuLowTempPresets, units) },
				{ "AhriR744CuMedTemp", ConvertPresetToUnits(AhriR744CuMedTempPresets, units) },
				{ "AhriR744CuHighTemp", ConvertPresetToUnits(AhriR744CuHighTempPresets, units) },
				{ "EnLowTemp", ConvertPresetToUnits(EnLowTempPresets, units) },
				{ "EnMedTemp", ConvertPresetToUnits(EnMedTempPresets, units) },
				{ "EnHighTemp", ConvertPresetToUnits(EnHighTempPresets, units) },
				{ "AhriLowTemp", ConvertPresetToUnits(AhriLowTempPresets, units) },
				{ "AhriMedTemp", ConvertPresetToUnits(AhriMedTempPresets, units) },
				{ "AhriHighTemp", ConvertPresetToUnits(AhriHighTempPresets, units) },
				{ "AsercomRef", ConvertPresetToUnits(AsercomRefPresets, units) },
				{ "AsercomAirCon", ConvertPresetToUnits(AsercomAirConPresets, units) },
				{ "AsercomCU", ConvertPresetToUnits(AsercomCUPresets, units) },
				{ "R744LowTemp", ConvertPresetToUnits(R744LowTempPresets, units) },
				{ "R744MedTemp", ConvertPresetToUnits(R744MedTempPresets, units) },
				{ "R744HighTemp", ConvertPresetToUnits(R744HighTempPresets, units) },
				{ "R744MedTempSubcritical", ConvertPresetToUnits(R744MedTempSubcriticalPresets, units) },
				{ "R744HighTempSubcritical", ConvertPresetToUnits(R744HighTempSubcriticalPresets, units) },
				{ "AhriR744MedTempSubcritical", ConvertPresetToUnits(AhriR744MedTempSubcriticalPresets, units) },
				{ "AhriR744HighTempSubcritical", ConvertPresetToUnits(AhriR744HighTempSubcriticalPresets, units) },
				{ "AhriR744LowTemp", ConvertPresetToUnits(AhriR744LowTempPresets, units) },
				{ "AhriR744MedTemp", ConvertPresetToUnits(AhriR744MedTempPresets, units) },
				{ "AhriR744HighTemp", ConvertPresetToUnits(AhriR744HighTempPresets, units) }
			};
		}

		/// <summary>
		/// Maps each refrigerant's index, as a string, to its dew-point preset for the category in
		/// the requested units. An empty list yields an empty dictionary.
		/// </summary>
		public static Dictionary<string, OpCondsPreset> AllObbemexDewTempPresets(List<Refrigerant> refrigerants, MeasurementUnits units, CategoryType categoryType) {
			Dictionary<string, OpCondsPreset> presets = new Dictionary<string, OpCondsPreset>();
			foreach (Refrigerant r in refrigerants) {
				// Because this is an indexer assignment, two refrigerants with the same index do
				// not throw; the later one replaces the earlier entry.
				presets[r.index.ToString()] = ConvertPresetToUnits(ObbemexComponentPreset(r, GlideRefrigerantProtocol.DewPoint, categoryType), units);
			}
			return presets;
		}

		/// <summary>
		/// Same as AllObbemexDewTempPresets but on the mid-point basis, which for glide
		/// refrigerants may also recalculate EvapTemp.
		/// </summary>
		public static Dictionary<string, OpCondsPreset> AllObbemexMidTempPresets(List<Refrigerant> refrigerants, MeasurementUnits units, CategoryType categoryType) {
			Dictionary<string, OpCondsPreset> presets = new Dictionary<string, OpCondsPreset>();
			foreach (Refrigerant r in refrigerants) {
				presets[r.index.ToString()] = ConvertPresetToUnits(ObbemexComponentPreset(r, GlideRefrigerantProtocol.MidPoint, categoryType), units);
			}
			return presets;
		}

		/// <summary>
		/// Converts a preset from SI into the given units in place and returns it after
		/// RoundPreset. Every nullable value keeps null as null, and the ?? 0.0 fallbacks never
		/// take effect because null is checked first. Absolute temperatures use Params.Temperature,
		/// while Subcooling, SuctSuperheat and UsefulSuperheat use Params.TempDiff. The Use flags
		/// and RequireDewPoint pass through unchanged.
		/// </summary>
		static OpCondsPreset ConvertPresetToUnits(OpCondsPreset preset, MeasurementUnits units) {
			preset.Ambient = preset.Ambient == null ? null : (double?)UnitConversions.ConvertFromSI(preset.Ambient ?? 0.0, Params.Temperature, units);
			preset.CondPressure = preset.CondPressure == null ? null : (double?)UnitConversions.ConvertFromSI(preset.CondPressure ?? 0.0, Params.EvapPressure, units);
			preset.CondTemp = preset.CondTemp == null ? null : (double?)UnitConversions.ConvertFromSI(preset.CondTemp ?? 0.0, Params.Temperature, units);
			preset.CoolGasTemp = preset.CoolGasTemp == null ? null : (double?)UnitConversions.ConvertFromSI(preset.CoolGasTemp ?? 0.0, Params.Temperature, units);
			preset.EvapPressure = preset.EvapPressure == null ? null : (double?)UnitConversions.ConvertFromSI(preset.EvapPressure ?? 0.0, Params.EvapPressure, units);
			preset.EvapTemp = preset.EvapTemp == null ? null : (double?)UnitConversions.ConvertFromSI(preset.EvapTemp ?? 0.0, Params.Temperature, units);
			preset.LiqTemp = preset.LiqTemp == null ? null : (double?)UnitConversions.ConvertFromSI(preset.LiqTemp ?? 0.0, Params.Temperature, units);
			preset.Subcooling = preset.Subcooling == null ? null : (double?)UnitConversions.ConvertFromSI(preset.Subcooling ?? 0.0, Params.TempDiff, units);
			preset.SuctGasReturn = preset.SuctGasReturn == null ? null : (double?)UnitConversions.ConvertFromSI(preset.SuctGasReturn ?? 0.0, Params.Temperature, units);
			preset.SuctSuperheat = preset.SuctSuperheat == null ? null : (double?)UnitConversions.ConvertFromSI(preset.SuctSuperheat ?? 0.0, Params.TempDiff, units);
			preset.UsefulSuperheat = preset.UsefulSuperheat == null ? null : (double?)UnitConversions.ConvertFromSI(preset.UsefulSuperheat ?? 0.0, Params.TempDiff, units);
			preset.SystemPressureDrop = preset.SystemPressureDrop == null ? null : (double?)UnitConversions.ConvertFromSI(preset.SystemPressureDrop ?? 0.0, Params.PressureDiff, units);
			preset.SystemCoolingCapacity = preset.SystemCoolingCapacity == null ? null : (double?)UnitConversions.ConvertFromSI(preset.SystemCoolingCapacity ?? 0.0, Params.Capacity, units);
			return RoundPreset(preset, units);
		}

		/// <summary>
		/// For Imperial units, rounds every set numeric value to a whole number and mutates and
		/// returns the same preset; any other unit system gets the preset back untouched.
		/// MidpointRounding.AwayFromZero turns 2.5 into 3 and -2.5 into -3, where the default
		/// banker's rounding would give 2 and -2.
		/// </summary>
		public static OpCondsPreset RoundPreset(OpCondsPreset preset, MeasurementUnits units) {
			if (units == MeasurementUnits.Imperial) {
				// For example, a converted 44.6 becomes 45 and 44.4 becomes 44, while a null field
				// stays null.
				preset.Ambient = preset.Ambient == null ? null : (double?)System.Math.Round(preset.Ambient ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.CondPressure = preset.CondPressure == null ? null : (double?)System.Math.Round(preset.CondPressure ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.CondTemp = preset.CondTemp == null ? null : (double?)System.Math.Round(preset.CondTemp ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.CoolGasTemp = preset.CoolGasTemp == null ? null : (double?)System.Math.Round(preset.CoolGasTemp ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.EvapPressure = preset.EvapPressure == null ? null : (double?)System.Math.Round(preset.EvapPressure ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.EvapTemp = preset.EvapTemp == null ? null : (double?)System.Math.Round(preset.EvapTemp ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.LiqTemp = preset.LiqTemp == null ? null : (double?)System.Math.Round(preset.LiqTemp ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.Subcooling = preset.Subcooling == null ? null : (double?)System.Math.Round(preset.Subcooling ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.SuctGasReturn = preset.SuctGasReturn == null ? null : (double?)System.Math.Round(preset.SuctGasReturn ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.SuctSuperheat = preset.SuctSuperheat == null ? null : (double?)System.Math.Round(preset.SuctSuperheat ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.UsefulSuperheat = preset.UsefulSuperheat == null ? null : (double?)System.Math.Round(preset.UsefulSuperheat ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.SystemPressureDrop = preset.SystemPressureDrop == null ? null : (double?)System.Math.Round(preset.SystemPressureDrop ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
				preset.SystemCoolingCapacity = preset.SystemCoolingCapacity == null ? null : (double?)System.Math.Round(preset.SystemCoolingCapacity ?? 0.0, 0, System.MidpointRounding.AwayFromZero);
			}
			return preset;
		}

	}

}
