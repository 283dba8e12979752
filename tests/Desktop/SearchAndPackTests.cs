/*
 * Repeats, step by step, what the desktop window does for advanced search and pack selection
 * through the view-model factory. The results are checked against the data set and against
 * capacities recalculated straight from the compressor data. The search test copies the result's
 * families, refrigerants and power supplies onto the project and expects the selection list to
 * show exactly the found models. The pack tests go from an empty pack to a calculated one, then to
 * a hand-built mix that AdjustPackForCurrentProject turns down. The imperial test restores SI in
 * finally so that later tests see SI again.
 */
using System.Linq;
using SelectBusiness;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>Advanced search and pack selection, as MainViewModel drives them.</summary>
	[Collection("Desktop")]
	public class SearchAndPackTests {
		private readonly DesktopWiring _w;
		public SearchAndPackTests(DesktopWiring w) { _w = w; }

		[Fact]
		public void AdvancedSearchResultBecomesTheSelectionList() {
			var s = _w.NewProject();
			s.SelectFamilies();
			var vmf = _w.ViewModelFactory;
			// AdvanceSearchViewModel.StartSearch
			var filter = new SearchFilterViewModel(vmf.GetAvailableRefrigerants(), vmf.GetAvailablePowerSupplies()) { SearchKey = "ZOD" };
			var result = vmf.GetSearchResultViewModel(ProductGroup.Compressors, filter);
			result.Filter = filter;
			// The expected result is every compressor whose model name starts with "ZOD", in
			// data-set order. Assert.Equal on sequences is order-sensitive, so the search must
			// keep that order.
			var found = _w.DataManager.Compressors.Where(c => c.modelName.StartsWith("ZOD")).ToList();
			Assert.Equal(found.Select(c => c.modelName), result.Models.Select(m => m.Name));
			// Distinct keeps the order in which families first appear among the found models.
			Assert.Equal(found.Select(c => c.family.index).Distinct(), result.Families.Select(f => f.Index));

			// MainViewModel.ApplySearchResultToSelectionList
			foreach (var family in s.ViewSections.SelectMany(x => x.Groups).SelectMany(g => g.Families)) family.UpdateIsSelected(result.Families.Any(f => f.Index == family.Index));
			foreach (var r in s.RefrigerantList) r.IsSelected = result.Refrigerants.Any(x => x.Index == r.RefrigerantIndex);
			foreach (var p in s.PowerSupplyList) p.IsSelected = result.PowerSupplies_50hz.Any(x => x.Index == p.PowerSupplyIndex);
			// The 50 Hz supplies are set through the project's list, while the 60 Hz ones go
			// through ProjectManager.
			_w.ProjectManager.SetSelectedPowerSupplies(_w.UserId, PowerFrequency.sixtyHz, result.PowerSupplies_60hz.Select(x => x.Index).ToList());
			s.SearchFilter = result.Filter;
			s.SearchFilter.IsAdvanceSearchMode = true;
			// Advanced-search mode and filter selection 0 must be set before StatusUpdate, which
			// rebuilds the selection list from them.
			s.ModelsFilterSelection = 0;
			s.StatusUpdate();
			Assert.Equal(found.Select(c => c.modelName), s.SelectionList.Rows.Select(r => r.BaseModel.Name));
		}

		[Fact]
		public void AdvancedSearchReopensWithTheSavedOutdoorOnlyFilter() {
			var vmf = _w.ViewModelFactory;
			// MainViewModel.GetAdvanceSearchViewModel opens the dialog on the current filter
			var filter = new SearchFilterViewModel(vmf.GetAvailableRefrigerants(), vmf.GetAvailablePowerSupplies()) { IncludeIndoor = false, IncludeOutdoor = true };
			// The dialog takes its include flags from the filter it is given, not from any
			// defaults.
			var search = new SelectDesktop.ViewModels.AdvanceSearchViewModel(vmf, filter, _w.UserId);
			Assert.False(search.IncludeIndoor);
			Assert.True(search.IncludeOutdoor);
		}

		[Fact]
		public void PackSelectionSuggestsAndAdjustsPacksOfTheListedModels() {
			var s = _w.NewProject();
			s.SelectFamilies(69, 81);
			var vmf = _w.ViewModelFactory;
			// TogglePackSelection, then ClearPackResults: every listed model, none in the pack
			var pack = vmf.GetPackForCurrentProject(_w.UserId, 0, 0, 0, 0);
			Assert.Equal(s.SelectionList.Rows.Select(r => r.BaseModel.Name).OrderBy(n => n), pack.Models.Select(m => m.Name).OrderBy(n => n));
			Assert.Empty(pack.ModelsInPack);

			// CalculatePack: 15 kW from at most three compressors of one model
			pack = vmf.GetPackForCurrentProject(_w.UserId, 15, 0, 3, 1);
			var model = pack.ModelsInPack.Single();
			Assert.InRange(model.NumberInPack, 1, 3);
			Assert.True(pack.TotalPackageCapacity >= 15);
			var conditions = _w.ProjectRepository.GetCurrentProject(_w.UserId).OperatingConditions;
			var compressor = _w.DataManager.GetCompressorsByName(model.Name).Single();
			// The compressor is recalculated at the conditions stored for the current project. Its
			// capacity must match the pack's value to two decimals.
			compressor.calculate(conditions, ProductClass.Compressor);
			Assert.Equal(compressor.getValue(Params.Capacity), model.Capacity, 2);

			// PackSelection's "+" buttons: CanAddToSelection, then AddPackCompressor; on a list with
			// variable and fixed speed AdjustCustomPack turns the variable speed model down to what
			// the fixed ones leave of the requirement
			pack = vmf.GetPackForCurrentProject(_w.UserId, 0, 0, 0, 0);
			var fixedSpeed = pack.Models.Single(m => m.Name == "ZO-X050");
			var variableSpeed = pack.Models.Single(m => m.Name == "ZOD-X060");
			var fullSpeedCapacity = variableSpeed.Capacity;
			int error;
			Assert.False(pack.CanAddToSelection(variableSpeed, out error));
			// The out value is an int and is cast to the enum. A variable speed model cannot be
			// added while no fixed speed model is in the pack.
			Assert.Equal(PackViewModel.SelectionErrorMessage.StandardModelUnavailable, (PackViewModel.SelectionErrorMessage)error);
			// Two fixed speed models go in before the variable speed one, so each
			// CanAddToSelection check passes before its count goes up.
			foreach (var add in new[] { fixedSpeed, fixedSpeed, variableSpeed }) {
				Assert.True(pack.CanAddToSelection(add, out error));
				add.NumberInPack++;
			}
			pack.IsCustomPack = true;
			Assert.True(pack.SelectionListContainsVarSpeedAndFixedSpeed);
			pack = vmf.AdjustPackForCurrentProject(_w.UserId, pack, 14);
			var adjusted = pack.ModelsInPack.Single(m => m.IsVariableSpeed);
			Assert.Equal(14, pack.TotalPackageCapacity, 1);
			Assert.True(adjusted.SpeedHz < 50);
			// The turned-down capacity scales linearly with speed against 50 Hz. For example, a 10
			// kW model at 30 Hz would give 6 kW.
			Assert.Equal(fullSpeedCapacity * adjusted.SpeedHz / 50, adjusted.Capacity, 1);
		}

		[Fact]
		public void AdjustedPackMeetsTheRequirementInImperialUnits() {
			var s = _w.NewProject();
			s.SelectFamilies(69, 81);
			var vmf = _w.ViewModelFactory;
			try {
				_w.UserDetails.Units = MeasurementUnits.Imperial;
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);
				// AdjustCustomPack with two ZO-X050 and one ZOD-X060 for 14 kW, given in kBtu/h
				var pack = vmf.GetPackForCurrentProject(_w.UserId, 0, 0, 0, 0);
				pack.Models.Single(m => m.Name == "ZO-X050").NumberInPack = 2;
				pack.Models.Single(m => m.Name == "ZOD-X060").NumberInPack = 1;
				pack.IsCustomPack = true;
				// 14 kW times 3.41214 is about 47.77 kBtu/h. Precision 0 compares both values
				// rounded to whole numbers, so both must come to 48.
				pack = vmf.AdjustPackForCurrentProject(_w.UserId, pack, 14 * 3.41214);
				Assert.Equal(14 * 3.41214, pack.TotalPackageCapacity, 0);
			} finally {
				_w.UserDetails.Units = MeasurementUnits.SI;
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);
			}
		}
	}
}
