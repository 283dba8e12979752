/*
 * Checks that booster and cascade system results agree with what each chosen compressor gives when
 * it is calculated on its own at the same side conditions. It also checks the speed range of a
 * variable scroll pack and the error codes returned when no model fits. Each system test runs the
 * same sequence: fetch a side's conditions, calculate its pack items, size them to the
 * requirement, assign the pack, calculate the side, then calculate the whole system. The LT side
 * is finished before the MT conditions are fetched. The expected values are rebuilt from `Own`,
 * which reruns a single compressor.
 */
using System.Collections.Generic;
using System.Linq;
using FileReader.Concrete;
using R744SystemCore;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests.R744SystemCore {
	public class SystemTests {
		/// <summary>
		/// Shared by every test in the class and built once. It wraps the `SelectData.Instance`
		/// singleton and supplies all compressor models and refrigerants.
		/// </summary>
		private static readonly ISelectDataManager Data = new SelectDataManager((ISelectData)SelectData.Instance);

		/// <summary>
		/// `First` throws when no model has this exact name, so a missing model fails the test
		/// instead of yielding null. The family is always Stream here; the scroll test builds its
		/// own item.
		/// </summary>
		private static PackItem Pack(string model, PackType type) {
			return new PackItem(Data.Compressors.First(c => c.modelName == model), type, CompressorFam.Stream);
		}

		// The compressor's own result at the conditions: capacity, power, mass flow (kg/s).
		/// <summary>A booster with an LT load of 10 kW at the given evaporating temperature, MT at -5 °C.</summary>
		private static BoosterSystem LTBooster(double ltEvaporating) {
			// Only the LT load is sized, and the MT load and superheats are left at their
			// defaults. Tests using this helper calculate LT pack data only.
			return new BoosterSystem(Data.GetRefrigerantByDisplayName("R744"), new BoosterSystem.InputParameters {
				LT_RequiredEvapCapacity = 10, LT_EvaporatingTemperature = ltEvaporating, LT_EvaporatorSuperHeat = 10, MT_EvaporatingTemperature = -5,
				ReceiverAbsPresssure = 40, GasCoolerOrCondensingPressure = 90, CoolGasOrLiquidTemperature = 35
			});
		}

		/// <summary>
		/// `calculate` overwrites the compressor's current state, so any speed the caller wants
		/// must be set first. The returned array holds, in order, capacity, power and mass flow.
		/// </summary>
		private static double[] Own(PackItem pack, OpConditions cond) {
			Assert.Equal(ErrorCode.NoError, pack.comp.calculate(cond, ProductClass.Compressor, false));
			return new[] { pack.comp.getValue(Params.Capacity), pack.comp.getValue(Params.Power), pack.comp.getValue(Params.MassFlow) / 1000 };
		}

		[Fact]
		public void BoosterResultsAgreeWithTheCompressors() {
			// the inputs, packs and order of calls of BoosterMain (LT 10 kW at -35 °C, MT 5 kW at -5 °C, 90 bar, 35 °C)
			var input = new BoosterSystem.InputParameters {
				LT_RequiredEvapCapacity = 10, LT_EvaporatingTemperature = -35, LT_EvaporatorSuperHeat = 10,
				MT_EvaporatingTemperature = -5, ReceiverAbsPresssure = 40, MT_RequiredEvapCapacity = 5, MT_EvaporatorSuperHeat = 10,
				GasCoolerOrCondensingPressure = 90, CoolGasOrLiquidTemperature = 35, PC_SuctionSuperHeat = 10, ParallelCompressionRatio = 100
			};
			var booster = new BoosterSystem(Data.GetRefrigerantByDisplayName("R744"), input);
			booster.ignoreSide(Side.ParallelComp, true);
			var ltFixed = Pack("ZO-X068", PackType.Fixed);
			// Slot 0 holds the variable item and slot 1 the fixed one, as every list in this file
			// shows; null leaves a slot empty.
			var lt = new List<PackItem> { null, ltFixed };
			var ltCond = booster.getLTConditions();
			Assert.Equal(ErrorCode.NoError, booster.calculatePackItemData(lt, ltCond, Side.LowTemp));
			// Sizing on capacity against the 10 kW load sets `chosenNumber`, which the LT checks
			// below depend on.
			booster.AdjustPackItemToRequirement(ltFixed, ltCond, input.LT_RequiredEvapCapacity, ComputationBasis.Capacity, Side.LowTemp);
			booster.AssignSidePack(Side.LowTemp, lt);
			booster.calculateSide(Side.LowTemp, ltCond);
			var mtVariable = Pack("MTCD-X200", PackType.Variable);
			var mt = new List<PackItem> { mtVariable, null };
			var mtCond = booster.getMTConditions();
			Assert.Equal(ErrorCode.NoError, booster.calculatePackItemData(mt, mtCond, Side.MediumTemp));
			// as on the LT side, the current discharge temperature starts at the full speed point
			Assert.Equal(mtVariable.maxDischTemp, mtVariable.dischargeTemp);
			// Unlike the LT side, the MT variable item is not sized here; its `speedload` is read
			// after the system calculation.
			booster.AssignSidePack(Side.MediumTemp, mt);
			booster.calculateSide(Side.MediumTemp, mtCond);
			booster.calculateOverAllSystem();

			// LT: whole fixed units cover the load, their power is cut to the share the load needs
			var own = Own(ltFixed, ltCond);
			// `n` must be the smallest unit count that covers the load. With 4 kW per unit, 3
			// units give 12 ≥ 10 while 2 give 8 < 10.
			int n = ltFixed.chosenNumber;
			Assert.True(n * own[0] >= 10 && (n - 1) * own[0] < 10);
			Assert.Equal(n * own[0], booster.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp), 6);
			Assert.Equal(10, booster.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.LowTemp), 6);
			// Power is scaled to the load share rather than multiplied by `n`. With 4 kW capacity
			// and 2 kW power per unit, this gives 10 × 2 / 4 = 5 kW, not 6.
			Assert.Equal(10 * own[1] / own[0], booster.Value(OutputParameters.PowerInput, Side.LowTemp), 6);
			// Mass flow, unlike power, is the full flow of all `n` units.
			Assert.Equal(n * own[2], booster.Value(OutputParameters.AvailableMassFlow, Side.LowTemp), 6);

			// MT: the variable compressor runs at the speed that meets the pack requirement
			double required = booster.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp);
			// The compressor is recalculated at the speed the system settled on, so its own result
			// can be compared with the pack.
			mtVariable.comp.RequiredHzSpeed = mtVariable.speedload;
			own = Own(mtVariable, mtCond);
			Assert.Equal(own[0], mtVariable.capacity, 6);
			// Precision 0 compares after rounding to whole kW, so the chosen speed only has to
			// meet the requirement to that degree.
			Assert.Equal(required, own[0], 0);
			Assert.Equal(own[1], booster.Value(OutputParameters.PowerInput, Side.MediumTemp), 1);
			Assert.Equal(5, booster.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.MediumTemp), 1);

			double power = booster.Value(OutputParameters.PowerInput, Side.LowTemp) + booster.Value(OutputParameters.PowerInput, Side.MediumTemp);
			// Example: 10 kW LT plus 5 kW MT over 7.5 kW total power gives a COP of 2.
			Assert.Equal((10 + booster.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.MediumTemp)) / power, booster.Value(OutputParameters.OverallCOPwoPC, Side.LowTemp), 6);
		}

		[Fact]
		public void CascadeResultsAgreeWithTheCompressors() {
			// HybridForm's defaults: LT 20 kW at -35 °C condensing at 0 °C, HX 5 K; R134a high stage 100 kW, 50 °C
			var input = new CascadeSystem.InputParameters {
				LT_RequiredEvapCapacity = 20, LT_EvaporatingTemperature = -35, LT_UsefulSuperHeat = 10, LT_CondensingTemperature = 0,
				LT_HXTempDifference = 5, MT_Refrigerant = Data.GetRefrigerantByDisplayName("R134a"), MT_RequiredEvapCapacity = 100,
				MT_UsefulSuperHeat = 10, MT_CondensingTemperature = 50, MT_SubCooling = 5
			};
			var cascade = new CascadeSystem(Data.GetRefrigerantByDisplayName("R744"), input);
			var ltFixed = Pack("ZO-X068", PackType.Fixed);
			var lt = new List<PackItem> { null, ltFixed };
			var ltCond = cascade.getLTConditions();
			Assert.Equal(ErrorCode.NoError, cascade.calculatePackItemData(lt, ltCond, Side.LowTemp));
			// This overload takes no side argument.
			cascade.AdjustPackItemToRequirement(ltFixed, ltCond, input.LT_RequiredEvapCapacity, ComputationBasis.Capacity);
			cascade.AssignSidePack(Side.LowTemp, lt);
			cascade.calculateSide(Side.LowTemp, ltCond);
			var mtFixed = Pack("ZB-X090", PackType.Fixed);
			var mt = new List<PackItem> { null, mtFixed };
			var mtCond = cascade.getMTConditions();
			Assert.Equal(ErrorCode.NoError, cascade.calculatePackItemData(mt, mtCond, Side.MediumTemp));
			// The requirement is read after the MT pack data is calculated and is then used to
			// size the MT units.
			double required = cascade.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp);
			cascade.AdjustPackItemToRequirement(mtFixed, mtCond, required, ComputationBasis.Capacity);
			cascade.AssignSidePack(Side.MediumTemp, mt);
			cascade.calculateSide(Side.MediumTemp, mtCond);
			cascade.calculateOverAllSystem();

			var own = Own(ltFixed, ltCond);
			// In the cascade, delivered LT capacity is the full capacity of all chosen units, not
			// the 20 kW load.
			Assert.Equal(ltFixed.chosenNumber * own[0], cascade.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.LowTemp), 6);
			Assert.Equal(20 * own[1] / own[0], cascade.Value(OutputParameters.PowerInput, Side.LowTemp), 6);
			// the high stage carries the MT load plus the heat of the cascade heat exchanger
			Assert.True(required > 100 + 20);
			own = Own(mtFixed, mtCond);
			Assert.Equal(mtFixed.chosenNumber * own[0], cascade.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp), 6);
			// As on the LT side, power is scaled by required / unit capacity, not by the unit
			// count.
			Assert.Equal(required * own[1] / own[0], cascade.Value(OutputParameters.PowerInput, Side.MediumTemp), 6);

			double power = cascade.Value(OutputParameters.PowerInput, Side.LowTemp) + cascade.Value(OutputParameters.PowerInput, Side.MediumTemp);
			// 120 is the 100 kW MT load plus the 20 kW LT load.
			Assert.Equal(120 / power, cascade.Value(OutputParameters.OverallCOPwoPC, Side.LowTemp), 6);
		}

		[Fact]
		public void ScrollVariableLTPackRunsDownToATenthOfItsFullLoad() {
			// BoosterMain's default LT pack: scroll, the variable model at full load and its range 10..100 %
			var booster = LTBooster(-35);
			var variable = new PackItem(Data.Compressors.First(c => c.modelName == "ZOD-X060"), PackType.Variable, CompressorFam.Scroll);
			var lt = new List<PackItem> { variable, null };

			Assert.Equal(ErrorCode.NoError, booster.calculatePackItemData(lt, booster.getLTConditions(), Side.LowTemp));
			Assert.True(variable.maxCapacity > 0);
			// For example, a 30 kW maximum gives a 3 kW minimum.
			Assert.Equal(variable.maxCapacity / 10, variable.minCapacity, 6);
		}

		[Fact]
		public void ConditionOutsideEveryModelsEnvelopeGivesItsErrorCode() {
			// the LT models run from -50 to -20 °C evaporating: at -10 °C none can take the load
			var booster = LTBooster(-10);
			var lt = new List<PackItem> { Pack("ZOD-X060", PackType.Variable), Pack("ZO-X068", PackType.Fixed) };

			// The call reports the same code that every item carries.
			Assert.Equal(ErrorCode.HighEvap, booster.calculatePackItemData(lt, booster.getLTConditions(), Side.LowTemp));
			Assert.All(lt, p => {
				Assert.Equal(ErrorCode.HighEvap, p.ErrorCode);
				Assert.True(p.ErrorCode >= PackError.PC_STEP_FOUND);
			});
			// Items that fail keep zero capacities: zero maximum on the variable item and zero
			// capacity on the fixed one.
			Assert.Equal(0, lt[0].maxCapacity);
			Assert.Equal(0, lt[1].capacity);
		}
	}
}
