/*
 * Exercises the advanced-search filter over base models: a name pattern and include switches for
 * application range and model type decide which models survive, and outside advanced mode the
 * input list comes back unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Concrete;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests {
	public class SearchFilterTests {
		static BaseModel Model(string name, BaseUnitApplicationRange range) =>
			new BaseModel() { modelName = name, appRange = (int)range, family = new Family("scroll", 1, 'C', 1, 'C') };

		[Fact]
		public void AdvancedSearchKeepsNameMatchesOfIncludedRanges() {
			var models = new List<BaseModel> {
				Model("ZO22K", BaseUnitApplicationRange.LowTemperature),
				Model("ZB45", BaseUnitApplicationRange.MeduimTemperature),
				Model("ZS30", BaseUnitApplicationRange.BothLowAndMediumTemperature),
				Model("ZX10", BaseUnitApplicationRange.Unknown),
				Model("XY45", BaseUnitApplicationRange.MeduimTemperature) };
			var project = new ProjectModel(null) {
				IsAdvanceSearchMode = true, ModelNameFilter = "^z", View = ProductGroup.Compressors,
				IncludeACFilter = true, IncludeRefMTFilter = true, IncludeRefLTFilter = false, IncludeRefLTBoosterFilter = true,
				IncludeHeatingFilter = true, IncludePistonsFilter = true, IncludeScrollsFilter = true, IncludeOtherTechFilter = true,
				IncludeIndoorFilter = true, IncludeOutdoorFilter = true, IncludeStandardModelFilter = true,
				IncludeDigitalFilter = true, IncludeVariableSpeedFilter = true, IncludeVapourInjectionFilter = true };
			// With low temperature off, ZO22K drops, ZX10 of unknown range drops, and XY45 fails
			// '^z'; ZS30 stays through its medium range.
			Assert.Equal(new[] { "ZB45", "ZS30" }, SearchFilterManager.FilterBaseModels(models, project).Select(m => m.modelName));
			// a dual-range model goes only when both its ranges are off
			project.IncludeRefMTFilter = false;
			project.ModelNameFilter = "*";
			// '*' admits every name, yet with both low and medium off every model here is excluded
			// by range.
			Assert.Empty(SearchFilterManager.FilterBaseModels(models, project));
			project.IncludeRefMTFilter = true;
			Assert.Equal(new[] { "ZB45", "ZS30", "XY45" }, SearchFilterManager.FilterBaseModels(models, project).Select(m => m.modelName));
			// models with no variable-speed, digital, EVI or inverter feature are standard ones
			project.IncludeStandardModelFilter = false;
			// None of the test models has such a feature, so turning standard models off empties
			// the result.
			Assert.Empty(SearchFilterManager.FilterBaseModels(models, project));
			project.IsAdvanceSearchMode = false;
			// The same list instance is returned, not a filtered copy.
			Assert.Same(models, SearchFilterManager.FilterBaseModels(models, project));
		}
	}
}
