/*
 * Tests that custom families, tables, loads and condensing units created through CustomDataManager
 * show up in what ViewModelFactory returns and in the DesktopSettings selection list. All tests
 * share the "Desktop" collection's wiring and user, so each test that stores data deletes it in a
 * finally block, keeping it out of later tests even after a failed assertion. The table editor
 * test instead checks TableCreationViewModel on its own.
 */
using System;
using System.Globalization;
using System.Linq;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// What the custom family, custom table and custom condensing unit dialogs make of the
	/// selection list and tables (008 CustomFamilySelectionViewModel, CustomTableSelectionViewModel
	/// with TableCreationViewModel, CustomCUsViewModel); each test removes what it made.
	/// </summary>
	[Collection("Desktop")]
	public class CustomDataJobTests {
		private readonly DesktopWiring _w;
		public CustomDataJobTests(DesktopWiring w) { _w = w; }

		private static double Capacity(SelectionListRowViewModel row) {
			// Parsed from the display string in invariant culture, so capacities compare as
			// rounded display values.
			return double.Parse(row.DataItem1.DisplayValue, CultureInfo.InvariantCulture);
		}

		[Fact]
		public void CustomFamilyListsItsModels() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			var model = s.SelectionList.Rows.Single(r => r.BaseModel.Name == "ZB-X090").BaseModel;
			// AddNewCustomFamily, then AddModelsToCustomFamily with the model picked from
			// GetAvailableBaseModels for its refrigerant and power supply
			var family = new CustomFamilyViewModel { ID = Guid.NewGuid(), Name = "Large R134a" };
			_w.CustomDataManager.CreateCustomFamilyForUser(_w.UserId, family);
			try {
				// The family is read back from the factory after creation, so the model is added
				// to the view model the store produced.
				family = _w.ViewModelFactory.GetCustomFamiliesForUser(_w.UserId).Single(f => f.ID == family.ID);
				family.AddModel(_w.ViewModelFactory.GetAvailableBaseModels(model.Refrigerant.Index, model.PowerSupplyIndex, ProductGroup.Compressors).Single(m => m.Index == model.Index));
				_w.CustomDataManager.UpdateCustomFamily(family);
				_w.CustomDataManager.SaveCustomFamilyData();

				// back on the main window: the custom family instead of the standard ones
				s.SetupConditionsAndFamilies();
				// Every standard family in every section is cleared, leaving the custom family as
				// the only source of models.
				foreach (var option in s.ViewSections.SelectMany(x => x.Groups).SelectMany(g => g.Families)) option.IsSelected = false;
				s.CustomFamilies.Single(f => f.ID == family.ID).IsSelected = true;
				s.StatusUpdate();

				// Exactly one row: the single model put into the family.
				Assert.Equal(new[] { "ZB-X090" }, s.SelectionList.Rows.Select(r => r.BaseModel.Name));
			} finally {
				_w.CustomDataManager.DeleteCustomFamily(_w.UserId, family.ID);
			}
		}

		[Fact]
		public void DefaultCustomTableSetsTheTablesConditions() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			// The standard table is taken before the custom one becomes default, as the reference
			// for the cell values.
			var standard = _w.ViewModelFactory.GetTablesForCurrentProject(_w.UserId).Tables.First();
			// AddNewCustomTable, the creation dialog's own columns and rows, then
			// SetCurrentSelectedTableAsDefault
			var created = new CustomTableViewModel(_w.UserId, MeasurementUnits.SI, false, "Two by two");
			_w.CustomDataManager.CreateCustomTableForUser(_w.UserId, created);
			try {
				var table = _w.ViewModelFactory.GetCustomTablesForUser(_w.UserId, MeasurementUnits.SI, false).CustomTables.Single(t => t.ID == created.ID);
				table.IsCustom = true;
				// These headers must also appear in the standard table, because each custom column
				// is looked up there by header; IndexOf would give -1 otherwise.
				table.ColumnHeaders = new System.Collections.Generic.List<double> { -10, 0 };
				table.RowHeaders = new System.Collections.Generic.List<double> { 30, 45 };
				table.CustomColumnCount = 2;
				table.CustomRowCount = 2;
				_w.CustomDataManager.UpdateCustomTable(table);
				_w.CustomDataManager.SaveCustomTableData();
				// Choosing the table and saving the user details is what makes the factory return
				// it first below.
				_w.UserDetails.SetSelectedTableId(MeasurementUnits.SI, false, table.ID);
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);

				var custom = _w.ViewModelFactory.GetTablesForCurrentProject(_w.UserId).Tables.First();

				// Headers come back formatted with one decimal.
				Assert.Equal(new[] { "-10.0", "0.0" }, custom.ColumnHeaders);
				Assert.Equal(new[] { "30.0", "45.0" }, custom.RowData.Select(r => r.Header));
				foreach (var row in custom.RowData)
					for (int column = 0; column < 2; column++)
						Assert.Equal(standard.RowData.Single(r => r.Header == row.Header).RowValues[standard.ColumnHeaders.IndexOf(custom.ColumnHeaders[column])], row.RowValues[column]);
			} finally {
				// Undoes the default choice and deletes the table even when an assertion failed.
				_w.UserDetails.SetSelectedTableId(MeasurementUnits.SI, false, Guid.Empty);
				_w.UserManager.SaveUserDetails(_w.UserDetails, _w.UserId);
				_w.CustomDataManager.DeleteCustomTable(_w.UserId, created.ID);
			}
		}

		[Fact]
		public void TableEditorMakesDescendingHeaders() {
			// the custom tables dialog's editor: start 60, end 30, increment -10
			var editor = new SelectDesktop.ViewModels.TableCreationViewModel();
			editor.RowStart = 60;
			editor.RowEnd = 30;
			editor.RowIncrement = -10;
			// Both ends are included: 60, 50, 40, 30 is four headers.
			Assert.Equal(new decimal[] { 60, 50, 40, 30 }, editor.RowHeaders.Select(h => h.Value));
		}

		[Fact]
		public void CreatedCustomLoadsAreFoundAtTheirLocation() {
			var s = R134aProject.Unit(_w, "UB-X045");
			// the project's default loads with July changed, stored through CreateCustomLoadsForUser
			var loads = _w.ViewModelFactory.GetCustomLoadsForCurrentProject(_w.UserId, 5, 60);
			// Intervals[6], the seventh interval, is changed before the loads are stored.
			loads.Intervals[6].DayLoad = 3;
			_w.CustomDataManager.CreateCustomLoadsForUser(_w.UserId, loads);
			try {
				// Read back as a new view model from the factory, so the 3 must come from the
				// store.
				Assert.Equal(3m, _w.ViewModelFactory.GetCustomLoadsForCurrentProject(_w.UserId, 5, 60).Intervals[6].DayLoad);
			} finally {
				// Loads are deleted by the project's location, the key they are stored under.
				_w.CustomDataManager.DeleteCustomLoadsForLocation(_w.UserId, s.Location);
			}
		}

		[Fact]
		public void CustomUnitIsSelectedLikeTheUnitItCopies() {
			var s = R134aProject.Unit(_w, "UB-X045");
			var unit = _w.DataManager.CondensingUnits.Single(u => u.modelName == "UB-X045");
			// CustomCUsViewModel.CreateCustomCondensingUnit: the unit's compressor, family, condenser
			// rating, fan and SEPR (ErP) status
			var model = new CustomCondensingUnitModel {
				Name = "My UB", CompressorId = unit.comp.index, FamilyId = unit.family.index, Rating = unit.rate, FanPower = unit.Fan.Power(),
				RatingPoint = TemperatureRef.DewPoint, Type = CuType.Normal, SeprStatus = unit.SeprStatus, UserId = _w.UserId
			};
			// The returned id is also the copy's base model index in the selection list.
			model.Id = _w.CustomDataManager.CreateCustomCondensingUnit(model);
			try {
				Assert.Equal("ZB-X045", _w.ViewModelFactory.GetCustomCondensingUnitsForUser(_w.UserId).Single(u => u.Id == model.Id).CompressorName);
				s.StatusUpdate();
				var copy = s.SelectionList.Rows.Single(r => r.BaseModel.Index == model.Id);
				// The list shows the given name followed by a bracketed suffix.
				Assert.StartsWith("My UB [", copy.BaseModel.Name);
				// A copy with the same compressor, family, rating and fan must match the unit it
				// copies.
				Assert.Equal(Capacity(s.SelectionList.Rows.Single(r => r.BaseModel.Name == "UB-X045")), Capacity(copy));

				// the editor's change of the rating: a larger condenser condenses lower
				model.Rating = 2 * unit.rate;
				_w.CustomDataManager.UpdateCustomCondensingUnit(model);
				s.StatusUpdate();
				// Strictly larger, so the doubled rating must raise the capacity.
				Assert.True(Capacity(s.SelectionList.Rows.Single(r => r.BaseModel.Index == model.Id)) > Capacity(copy));
			} finally {
				_w.CustomDataManager.DeleteCustomCondensingUnit(_w.UserId, model.Id);
			}
		}
	}
}
