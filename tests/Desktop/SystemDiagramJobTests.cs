/*
 * Opens the R134a compressor ZB-X045 and feeds a Diagram built from its settings to the view-model
 * factory. The tests check line pressure drops, refrigerant detail values, and the effect of
 * applying system-view settings on capacity. Pressures and properties are compared against values
 * computed directly from the R134a refrigerant object. Apply changes the same DesktopSettings on
 * each call, so its second call starts from the state left by its first.
 */
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// The system diagram dialog (008 SystemDiagramViewModel.StatusUpdated, its refrigerant details
	/// panel, then MainViewModel.UpdateSystemView) on the R134a compressor ZB-X045.
	/// </summary>
	[Collection("Desktop")]
	public class SystemDiagramJobTests {
		private readonly DesktopWiring _w;
		public SystemDiagramJobTests(DesktopWiring w) { _w = w; }

		/// <summary>The diagram's inputs, as SystemDiagramViewModel.SetupViewModel copies them from the main window.</summary>
		private class Diagram : ISystemDiagramViewModel {
			public decimal DischargeLinePd { get; set; }
			public decimal SuctionLinePd { get; set; }
			public decimal UsefulSuperheat { get; set; }
			public decimal CondensingTemperature { get; set; }
			public decimal EvaporatingTemperature { get; set; }
			public decimal LiquidTemperature { get; set; }
			public decimal SuctionGasReturn { get; set; }
			public decimal EviLiquidLineTempRise { get; set; }
		}

		/// <summary>
		/// The liquid temperature is the condensing temperature minus subcooling, for example 40 -
		/// 5 = 35.
		/// </summary>
		private static Diagram From(DesktopSettings s) {
			return new Diagram {
				CondensingTemperature = s.CondensingTemperature, EvaporatingTemperature = s.EvaporatingTemperature,
				LiquidTemperature = s.CondensingTemperature - s.Subcooling, SuctionGasReturn = s.SuctionGasReturn, UsefulSuperheat = s.UsefulSuperheat
			};
		}

		/// <summary>
		/// Single throws if no item, or more than one item, has the title.
		/// </summary>
		private static double Value(System.Collections.Generic.IEnumerable<RefrigerantDetailsItemViewModel> items, string title) {
			return items.Single(i => i.Title == title).Value;
		}

		[Fact]
		public void LinePressureDropsMoveTheSuctionAndDischargePressures() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			var r134a = _w.DataManager.GetRefrigerantByDisplayName("R134a");
			var diagram = From(s);
			diagram.SuctionLinePd = 2;
			// As the expected pressures show, the drops act in temperature units. The suction
			// pressure is taken at evaporating minus 2 and the discharge pressure at condensing
			// plus 1.
			diagram.DischargeLinePd = 1;

			var settings = _w.ViewModelFactory.GetDiagramSettingsForCurrentProject(_w.UserId, diagram);

			Assert.Equal(r134a.p1_p_D((double)s.EvaporatingTemperature - 2), settings.SuctionPressure, 0.01);
			Assert.Equal(r134a.p1_p_D((double)s.CondensingTemperature + 1), settings.DischargePressure, 0.01);
		}

		[Fact]
		public void RefrigerantDetailsAreTheFluidsPropertiesAtTheDiagramsConditions() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			var r134a = _w.DataManager.GetRefrigerantByDisplayName("R134a");
			var diagram = From(s);
			double evap = (double)diagram.EvaporatingTemperature, cond = (double)diagram.CondensingTemperature, sgr = (double)diagram.SuctionGasReturn;

			var details = _w.ViewModelFactory.GetRefrigerantDetailsForCurrentProject(_w.UserId, diagram);

			Assert.Equal("R134a", details.RefrigerantName);
			Assert.Equal(r134a.p1_p_D(cond), Value(details.HighSideProperties, "CondensingPressure"), 0.01);
			Assert.Equal(r134a.p1_h_V(cond, r134a.p1_p_D(cond)), Value(details.HighSideProperties, "SatVapourEnthalpy"), 1.0);
			Assert.Equal(r134a.p1_p_D(evap), Value(details.LowSideProperties, "EvaporatingPressure"), 0.01);
			// The "with vapour at" value is the diagram's suction gas return itself.
			Assert.Equal(sgr, Value(details.LowSideProperties, "WithVapourAt"), 2);
			// The panel's specific volume is 1000 times p1_v_V at the return gas temperature and
			// evaporating pressure.
			Assert.Equal(r134a.p1_v_V(sgr, r134a.p1_p_D(evap)) * 1000, Value(details.LowSideProperties, "SpecificVolume"), 0.5);
		}

		[Fact]
		public void AppliedDiagramSwitchesOnTheSystemViewAndLowersTheCapacity() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			// Apply changes s, so the second call builds on the state the first one left.
			var without = Apply(s, 0);

			var with = Apply(s, 2);

			// Only the call with a non-zero loss switches the system view on.
			Assert.True(s.Conditions.SystemView);
			Assert.Equal(2, s.Conditions.SuctionLinePd);
			Assert.True(with < without);
		}

		/// <summary>MainViewModel.UpdateSystemView with a 10 °C return gas and the given suction line loss; the selected row's capacity.</summary>
		private static double Apply(DesktopSettings s, decimal suctionLinePd) {
			s.UseSGR = true;
			s.SuctionGasReturn = 10;
			// The liquid temperature is fixed from subcooling before UseSubcooling is switched
			// off, so the liquid condition is kept.
			s.LiquidTemperature = s.CondensingTemperature - s.Subcooling;
			s.UseSubcooling = false;
			s.SuctionLinePd = suctionLinePd;
			// The system view is switched on only for a positive loss. With a loss of 0 it stays
			// as the project left it.
			if (suctionLinePd > 0) s.SystemView = true;
			s.StatusUpdate();
			// The capacity is read from the selected row's display text, in the invariant culture.
			return double.Parse(s.SelectedBaseModel.DataItem1.DisplayValue, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
