/*
 * Drives the output comparison from the desktop view models down to the multi-table CSV export.
 * The first test builds two BaseModelViewModel values, one from the current project's model and
 * one from the selection list. It then asks the factory for comparison tables and checks that the
 * third table holds the percentage difference of the first two at the project's operating point.
 * The other tests pass hand-built Capacity tables from CapacityTable through MultiTablesCsv, so
 * they check the CSV layout (engineering markers, padding, transcritical marker rows) without
 * relying on database values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// The output compare dialog (008 OutputCompareSelectionViewModel, then
	/// MainViewModel.ExportMultipleTables) comparing ZB-X045 with ZB-X090.
	/// </summary>
	[Collection("Desktop")]
	public class OutputCompareJobTests {
		/// <summary>
		/// Injected by xUnit for the Desktop collection; gives the tests the view model factory,
		/// user id, CSV generator and version manager.
		/// </summary>
		private readonly DesktopWiring _w;
		public OutputCompareJobTests(DesktopWiring w) { _w = w; }

		/// <summary>
		/// Finds the row by its condensing header and the column by its evaporating header, both
		/// written with one decimal in the invariant culture: -10 and 45 become "-10.0" and "45.0".
		/// Single throws unless there is exactly one table and one matching row. A missing column
		/// makes IndexOf return -1, so the lookup fails instead of reading a wrong cell.
		/// </summary>
		private static double Cell(TablesViewModel tables, double evaporating, double condensing) {
			var table = tables.Tables.Single();
			var row = table.RowData.Single(r => r.Header == condensing.ToString("0.0", CultureInfo.InvariantCulture));
			return double.Parse(row.RowValues[table.ColumnHeaders.IndexOf(evaporating.ToString("0.0", CultureInfo.InvariantCulture))], CultureInfo.InvariantCulture);
		}

		[Fact]
		public void ComparisonTableIsThePercentageDifferenceOfTheTwoModels() {
			// Sets up the current project with ZB-X045 selected; s supplies the selection list,
			// conditions and temperatures used below.
			var s = R134aProject.Compressor(_w, "ZB-X045");
			var vmf = _w.ViewModelFactory;
			// the reference side: the project's model; the compare side: the list for the chosen
			// refrigerant and power supply
			var selected = vmf.GetSelectedBaseModelForCurrentProject(_w.UserId);
			// The supply is looked up by the selected model's index so that both sides carry the
			// same supply index and name.
			var supply = vmf.GetAvailablePowerSupplies().Find(p => p.Index == selected.PowerSupplyIndex);
			var list = vmf.GetSelectionListForCustomCondition(_w.UserId, 0, false, selected.Refrigerant, supply);
			// Guards that the custom-condition list holds the same models the project shows, in
			// name order, so the compare model is taken from that list.
			Assert.Equal(s.SelectionList.Rows.Select(r => r.BaseModel.Name), list.AllCompressors.OrderBy(c => c.BaseModelName).Select(c => c.BaseModelName));
			// Both sides share refrigerant and supply, so they differ only in index and name.
			var reference = new BaseModelViewModel { Index = selected.Index, Name = selected.Name, Refrigerant = selected.Refrigerant, PowerSupplyIndex = supply.Index, PowerSupplyName = supply.Name };
			var other = list.AllCompressors.Single(c => c.BaseModelName == "ZB-X090");
			var compareTo = new BaseModelViewModel { Index = other.BaseModelIndex, Name = other.BaseModelName, Refrigerant = selected.Refrigerant, PowerSupplyIndex = supply.Index, PowerSupplyName = supply.Name };

			// Asking for Capacity alone yields three TablesViewModel entries: the reference model,
			// the compared model and their difference. Each holds the single table that Cell
			// requires.
			var tables = vmf.GetTablesViewForOutputComparison(_w.UserId, reference, compareTo, new List<Params> { Params.Capacity });

			// The decimals are cast so that Cell can format them into the same header strings the
			// tables use.
			double evaporating = (double)s.EvaporatingTemperature, condensing = (double)s.CondensingTemperature;
			double first = Cell(tables[0], evaporating, condensing), second = Cell(tables[1], evaporating, condensing);
			// The first two tables must equal each model's displayed selection list value, parsed
			// back from its display string, at the same operating point.
			Assert.Equal(double.Parse(s.SelectionList.Rows.Single(r => r.BaseModel.Name == "ZB-X045").DataItem1.DisplayValue, CultureInfo.InvariantCulture), first);
			Assert.Equal(double.Parse(s.SelectionList.Rows.Single(r => r.BaseModel.Name == "ZB-X090").DataItem1.DisplayValue, CultureInfo.InvariantCulture), second);
			// The third table is (first - second) / first * 100 within half a unit. For example,
			// 10 kW against 8 kW gives 20.
			Assert.Equal((first - second) / first * 100, Cell(tables[2], evaporating, condensing), 0.5);

			// The models are passed in the same order as the tables. Only the presence of both
			// names in the output is checked.
			var csv = _w.SpreadsheetGenerator(s.Conditions.CSVFormat).GenerateMultiTablesReportCsv(tables, vmf.GetConditionsSettingsForCurrentProject(_w.UserId), new List<BaseModelViewModel> { reference, compareTo },
				_w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");
			Assert.Contains("ZB-X045", csv);
			Assert.Contains("ZB-X090", csv);
		}

		/// <summary>A model's Capacity table of the given rows at -10 °C; the first cell an engineering-limit point when asked.</summary>
		private static TablesViewModel CapacityTable(int rows, bool engineering) {
			// One column "-10.0" and rows from 30.0 in 5 K steps, with the value falling 0.5 per
			// row: 30.0/4.00, 35.0/3.50, 40.0/3.00.
			var table = new TableViewModel { TableType = ProductClass.Compressor, ViewParameter = "Capacity", DisplayName = "Capacity", Unit = "kW", ColumnHeaders = { "-10.0" } };
			for (int i = 0; i < rows; i++)
				table.RowData.Add(new TableRowViewModel { Header = (30 + 5 * i).ToString("0.0", CultureInfo.InvariantCulture), RowValues = { (4 - 0.5 * i).ToString("0.00", CultureInfo.InvariantCulture) },
					ErrorValues = { (engineering && i == 0 ? ErrorCode.Engineering : ErrorCode.NoError).ToString() }, CellContentCanBeShown = { true } });
			// The table-level engineering flag is set together with the first row's error code, so
			// both agree.
			return new TablesViewModel { HasEngineeringPoints = engineering, Tables = { table } };
		}

		/// <summary>
		/// Selecting ZB-X045 first gives a current project whose conditions supply the CSV format
		/// and settings. The two models are built by hand, so only their names, refrigerant and
		/// supply reach the export.
		/// </summary>
		private string MultiTablesCsv(params TablesViewModel[] tables) {
			R134aProject.Compressor(_w, "ZB-X045");
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			var models = new[] { "ZB-X045", "ZB-X090" }.Select(m => new BaseModelViewModel { Name = m, IsOfficialModel = true, Refrigerant = new RefrigerantViewModel { Name = "R134a" }, PowerSupplyName = "380-420V/3/50Hz" }).ToList();
			return _w.SpreadsheetGenerator(conditions.CSVFormat).GenerateMultiTablesReportCsv(tables.ToList(), conditions, models, _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");
		}

		[Fact]
		public void EngineeringPointsOfTheFirstModelAreMarkedWhenTheSecondHasNone() {
			// Only the first table has an engineering point: its 30.0 row with value 4.00.
			var csv = MultiTablesCsv(CapacityTable(2, true), CapacityTable(2, false));

			// The marked cell keeps its value with an asterisk appended. The warning key line
			// appears once any table reports engineering points.
			Assert.Contains("\"4.00*\"", csv);
			Assert.DoesNotContain("&", csv);
			Assert.Contains("[key.Warning_OpPointOutsideReleasedLimitEng]", csv);
		}

		[Fact]
		public void AShorterTableIsPaddedWithBlankRows() {
			// The left table has three rows and the right two, so the 40.0 row exists only on the
			// left.
			var csv = MultiTablesCsv(CapacityTable(3, false), CapacityTable(2, false));

			// Each side takes a header cell, a value cell and an empty separator. The missing
			// right row is written as two empty quoted cells so that the columns stay aligned.
			Assert.Contains("\"40.0\",\"3.00\",,\"\",\"\",,", csv);
		}

		[Fact]
		public void TheTranscriticalMarkerRowLeavesTheTablesRowsAsTheyWere() {
			// the two transcritical models: their tables carry a "Tgc" marker row before 35 °C
			var s = _w.NewProject();
			// A fresh project with family 70 and MTC-X150 selected; the compare side is MTC-X200
			// from the same list.
			s.SelectFamilies(70);
			s.Select("MTC-X150");
			var vmf = _w.ViewModelFactory;
			var selected = vmf.GetSelectedBaseModelForCurrentProject(_w.UserId);
			var supply = vmf.GetAvailablePowerSupplies().Find(p => p.Index == selected.PowerSupplyIndex);
			var other = vmf.GetSelectionListForCustomCondition(_w.UserId, 0, false, selected.Refrigerant, supply).AllCompressors.Single(c => c.BaseModelName == "MTC-X200");
			var models = new List<BaseModelViewModel> {
				new BaseModelViewModel { Index = selected.Index, Name = selected.Name, Refrigerant = selected.Refrigerant, PowerSupplyIndex = supply.Index, PowerSupplyName = supply.Name },
				new BaseModelViewModel { Index = other.BaseModelIndex, Name = other.BaseModelName, Refrigerant = selected.Refrigerant, PowerSupplyIndex = supply.Index, PowerSupplyName = supply.Name } };
			var tables = vmf.GetTablesViewForOutputComparison(_w.UserId, models[0], models[1], new List<Params> { Params.Capacity });
			// The first row is captured before export so the test can show that writing the marker
			// does not alter the view model's header or values.
			var firstRow = tables[0].Tables[0].RowData[0];
			string header = firstRow.Header, values = string.Join("|", firstRow.RowValues);

			var csv = _w.SpreadsheetGenerator(s.Conditions.CSVFormat).GenerateMultiTablesReportCsv(tables, vmf.GetConditionsSettingsForCurrentProject(_w.UserId), models, "", "");

			Assert.Contains("\"Tgc\"", csv);
			Assert.Equal(header, firstRow.Header);
			Assert.Equal(values, string.Join("|", firstRow.RowValues));

			// a marker on the first row: that row is still written after the marker
			var first = CapacityTable(2, false);
			var second = CapacityTable(2, false);
			// Flagging row 0 of both tables places the marker line before it.
			first.Tables[0].RowData[0].IsTranscritHeader = second.Tables[0].RowData[0].IsTranscritHeader = true;
			// The expected text is the marker with an empty value cell on each side, then the
			// unchanged 30.0 row. Carriage returns are stripped so the match holds whatever line
			// ending the generator writes.
			Assert.Contains("\"Tgc\",\"\",,\"Tgc\",\"\",,\n\"30.0\",\"4.00\",,\"30.0\",\"4.00\",,", MultiTablesCsv(first, second).Replace("\r", ""));
		}
	}
}
