/*
 * Opens projects through DesktopWiring and checks the main window's defaults, each product tab's
 * families and models, and the selection list's contents. Capacities are checked against values
 * calculated directly from the data set. Each test changes refrigerants, families or conditions on
 * DesktopSettings, then calls StatusUpdate or SelectFamilies before reading the list. The tab test
 * also pushes the settings into the project with ProjectManager, applies a preset, and reloads the
 * settings before comparing capacities.
 */
using System.Globalization;
using System.Linq;
using SelectBusiness;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>New project, product tabs and the selection list, as MainViewModel drives them.</summary>
	[Collection("Desktop")]
	public class SelectionTests {
		private readonly DesktopWiring _w;
		public SelectionTests(DesktopWiring w) { _w = w; }

		[Fact]
		public void NewProjectOffersTheDataSetsChoicesWithTheDefaults() {
			var s = _w.NewProject();

			Assert.Equal(ProductGroup.Compressors, s.View);
			Assert.Equal(_w.DataManager.Refrigerants.Select(r => r.name), s.RefrigerantList.Select(r => r.Name));
			// Only R744 is ticked, even though every refrigerant in the data set is listed.
			Assert.Equal(new[] { "R744" }, s.RefrigerantList.Where(r => r.IsSelected).Select(r => r.Name));
			// Every 50 Hz supply is ticked, in data-set order.
			Assert.Equal(_w.DataManager.PowerSupplies.Where(p => p.frequency == 50).Select(p => p.index), s.PowerSupplyList.Where(p => p.IsSelected).Select(p => p.PowerSupplyIndex));
			Assert.Equal(new[] { 69, 81 }, Families(s).Where(f => f.IsSelected).Select(f => f.Index));
			Assert.Equal(-35m, s.EvaporatingTemperature);
			Assert.Equal(-5m, s.CondensingTemperature);
			Assert.Equal("New Project", _w.ProjectManager.GetProjectDetails(_w.UserId).Title);
			// the family groups start closed, and a closed group lists none of its models
			Assert.Empty(s.SelectionList.Rows);
			// no model yet, so the speed is taken in Hz, and the first change goes through
			Assert.Equal(0, s.SpeedTypeIndex);
			s.SelectFamilies(69);
			Assert.Equal(3, s.SelectionList.Rows.Count);
		}

		[Fact]
		public void EachProductTabListsItsOwnFamiliesAndModels() {
			var s = _w.NewProject();
			// Each tuple gives a tab, the one family that tab must list, the models expected for
			// that family, and the tab's preset conditions.
			foreach (var (view, family, models, preset) in new[] {
				(ProductGroup.CondensingUnits, 1011, _w.DataManager.CondensingUnits.Where(u => u.family.index == 1011).Cast<BaseModel>(), DefaultOperatingConditions.CuMediumTemp),
				(ProductGroup.Components, 2001, new BaseModel[] { _w.DataManager.GetComponentByIndex(1) }, DefaultOperatingConditions.ObbemexComponent) }) {
				s.SetView(view);
				Assert.Equal(new[] { family }, Families(s).Select(f => f.Index));
				foreach (var r in s.RefrigerantList) r.IsSelected = r.Name == "R134a";
				s.SelectFamilies(family);
				Assert.Equal(models.Select(m => m.modelName).OrderBy(n => n), s.SelectionList.Rows.Select(r => r.BaseModel.Name).OrderBy(n => n));
				var model = models.First();

				// the model at its tab's preset conditions (SetToPreset)
				s.Select(model.modelName);
				_w.ProjectManager.UpdateCurrentProject(s, _w.UserId, _w.UserDetails.Units);
				_w.ProjectManager.SetOpCondsToPreset(preset, _w.UserId, _w.UserDetails.Units);
				s.SetupConditionsAndFamilies();
				// The recalculation uses the product class that matches the tab, Component or
				// CondUnit.
				model.calculate(_w.ProjectRepository.GetCurrentProject(_w.UserId).OperatingConditions, view == ProductGroup.Components ? ProductClass.Component : ProductClass.CondUnit);
				var expected = model.getValue(Params.Capacity);
				var capacity = _w.ViewModelFactory.GetPerformanceForCurrentProject(_w.UserId).PerformanceData.Single(p => p.Name.StartsWith("[key.Capacity]")).Value;
				Assert.True(expected > 0);
				// The expected value is rounded with KRound for capacity before it is compared to
				// the displayed text, parsed in the invariant culture.
				Assert.Equal(expected.KRound(Params.Capacity), double.Parse(capacity, CultureInfo.InvariantCulture), 2);
			}
			s.SetView(ProductGroup.Compressors);
			// Back on the compressor tab, every family that has a compressor is listed. The
			// comparison ignores order.
			Assert.Equal(_w.DataManager.Compressors.Select(c => c.family.index).Distinct().OrderBy(i => i), Families(s).Select(f => f.Index).OrderBy(i => i));
		}

		[Fact]
		public void SelectionListHoldsTheChosenFamiliesModelsCalculatedAtTheConditions() {
			var s = _w.NewProject();
			s.SelectFamilies(69, 81);
			s.EvaporatingTemperature = -30;
			s.CondensingTemperature = 0;
			// StatusUpdate pushes the new temperatures into the stored project, as the check on
			// the stored evaporating temperature shows.
			s.StatusUpdate();

			// Only R744 models of families 69 and 81 are expected, matching the refrigerant that a
			// new project ticks.
			var expected = _w.DataManager.Compressors.Where(c => (c.family.index == 69 || c.family.index == 81) && c.refrigerant.name == "R744");
			Assert.Equal(expected.Select(c => c.modelName).OrderBy(n => n), s.SelectionList.Rows.Select(r => r.BaseModel.Name).OrderBy(n => n));
			Assert.Equal("Capacity", s.SelectionList.ColumnHeader1.Name);
			var conditions = _w.ProjectRepository.GetCurrentProject(_w.UserId).OperatingConditions;
			Assert.Equal(-30, conditions.EvaporatingTemperature);
			foreach (var row in s.SelectionList.Rows) {
				var compressor = _w.DataManager.GetCompressorsByName(row.BaseModel.Name).Single();
				compressor.calculate(conditions, ProductClass.Compressor);
				// Each displayed capacity must equal a fresh calculation at the stored conditions,
				// after KRound, to two decimals.
				Assert.Equal(compressor.getValue(Params.Capacity).KRound(Params.Capacity), double.Parse(row.DataItem1.DisplayValue, CultureInfo.InvariantCulture), 2);
			}

			// another refrigerant and family: the R134a models, here outside their envelope
			foreach (var r in s.RefrigerantList) r.IsSelected = r.Name == "R134a";
			// The conditions set above stay at -30 and 0, which is what puts both R134a models
			// outside their envelope.
			s.SelectFamilies(10);
			Assert.Equal(new[] { "ZB-X045", "ZB-X090" }, s.SelectionList.Rows.Select(r => r.BaseModel.Name).OrderBy(n => n));
			Assert.All(s.SelectionList.Rows, r => Assert.True(r.IsErrorRow));
			// no power supply: no models
			foreach (var p in s.PowerSupplyList) p.IsSelected = false;
			s.StatusUpdate();
			Assert.Empty(s.SelectionList.Rows);
		}

		/// <summary>
		/// Flattens sections, then groups, into one sequence of families, in display order.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<SelectBusiness.Abstract.IFamilyViewModel> Families(DesktopSettings s) {
			return s.ViewSections.SelectMany(x => x.Groups).SelectMany(g => g.Families);
		}
	}
}
