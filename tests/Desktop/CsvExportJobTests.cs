/*
 * Tests the CSV and tab-separated exports of SpreadsheetGenerator on a project with one compressor
 * selected, comparing exported cells with the selection list's display strings. The wiring comes
 * from the "Desktop" collection, so every test shares one DesktopWiring and its current project.
 * The constructor selects the model again through R134aProject.Compressor and keeps its displayed
 * capacity. The helpers turn the output into lines and unquoted cells, so each comparison is
 * string against string. Two tests also check exported coefficients by evaluating their polynomial
 * at the project's conditions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// The CSV exports of MainViewModel (ExportSelectionList, ExportDefaultTables, ExportPolynomials,
	/// ExportDataFrame) on the R134a compressors at the EN 12900 medium temperature preset; each
	/// export must carry the values the selection list shows for ZB-X045.
	/// </summary>
	[Collection("Desktop")]
	public class CsvExportJobTests {
		private readonly DesktopWiring _w;
		private readonly DesktopSettings _s;
		private readonly string _capacity;
		public CsvExportJobTests(DesktopWiring w) {
			_w = w;
			_s = R134aProject.Compressor(w, "ZB-X045");
			// The capacity exactly as the selection list shows it; the exports are expected to
			// carry this same string, not just an equal number.
			_capacity = _s.SelectedBaseModel.DataItem1.DisplayValue;
		}

		/// <summary>
		/// Removing carriage returns makes CRLF and LF output split alike; a trailing newline
		/// leaves an empty last element.
		/// </summary>
		private static string[] Lines(string csv) { return csv.Replace("\r", "").Split('\n'); }
		/// <summary>
		/// Splits on every comma, then strips surrounding quotes so quoted and unquoted cells
		/// compare the same.
		/// </summary>
		private static string[] Cells(string line) { return line.Split(',').Select(c => c.Trim('"')).ToArray(); }
		/// <summary>
		/// One decimal in invariant culture, the form of the table headers; -10 becomes "-10.0".
		/// </summary>
		private static string Number(double value) { return value.ToString("0.0", CultureInfo.InvariantCulture); }

		[Fact]
		public void SelectionListExportListsTheModelsWithTheirValues() {
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			var list = _w.ViewModelFactory.GetSelectionListForCurrentProject(_w.UserId, 0, false);

			var csv = _w.SpreadsheetGenerator(conditions.CSVFormat).GenerateSelectionListReportCsv(list, conditions, _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");

			// Model rows are found by their name prefix, which drops the header and footer lines.
			var rows = Lines(csv).Where(l => l.StartsWith("ZB-")).Select(Cells).ToList();
			// Sequence equality, so the export must also keep the selection list's order.
			Assert.Equal(_s.SelectionList.Rows.Select(r => r.BaseModel.Name), rows.Select(r => r[0]));
			Assert.Equal(_capacity, rows.Single(r => r[0] == "ZB-X045")[2]);
		}

		[Fact]
		public void TablesExportHoldsTheCapacityAtTheConditionsCell() {
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			var tables = _w.ViewModelFactory.GetTablesForCurrentProject(_w.UserId, _w.ViewModelFactory.GetDefaultExportParamsForCurrentProject(_w.UserId));
			var model = _w.ViewModelFactory.GetBaseModel(conditions.BaseModelIndex.GetValueOrDefault(), conditions.View);

			var csv = _w.SpreadsheetGenerator(conditions.CSVFormat).GenerateTablesReportCsv(tables, conditions, model, _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");

			// blocks: a header ",,evap..." then rows "label,cond,values..." up to an empty line
			var lines = Lines(csv);
			// The first line starting with two empty cells is the first block's evaporating
			// temperature header; only that block is checked.
			int start = Array.FindIndex(lines, l => l.StartsWith(",,"));
			var header = Cells(lines[start]);
			// The block ends at the first empty line.
			var block = lines.Skip(start + 1).TakeWhile(l => l.Length > 0).Select(Cells).ToList();
			Assert.Contains(block, r => r[0].StartsWith("[key.Capacity]"));
			// The row is found by its condensing temperature in the second cell, and the column by
			// the header text of the evaporating temperature; an evaporating temperature of -10
			// would be looked for as "-10.0".
			var row = block.Single(r => r[1] == Number((double)_s.CondensingTemperature));
			Assert.Equal(_capacity, row[Array.IndexOf(header, Number((double)_s.EvaporatingTemperature))]);
		}

		[Fact]
		public void PolynomialExportReproducesTheRatedCapacity() {
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			var polynomials = _w.ViewModelFactory.GetPolynomialsForCurrentProject(_w.UserId, false, false);
			Assert.False(polynomials.IsTablesEmpty);

			var csv = _w.SpreadsheetGenerator(conditions.CSVFormat).GeneratePolynomialsCsv(polynomials, false, "", _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");

			// The capacity line starts with a quoted key; the first two cells are skipped and the
			// rest parsed as the ten coefficients.
			var c = Cells(Lines(csv).Single(l => l.StartsWith("\"[key.Capacity]"))).Skip(2).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			double s = (double)_s.EvaporatingTemperature, d = (double)_s.CondensingTemperature;
			// A cubic in evaporating s and condensing d with ten terms; each coefficient index
			// follows the export's column order, with c[7] on d·s² and c[8] on s·d².
			double x = c[0] + c[1] * s + c[2] * d + c[3] * s * s + c[4] * s * d + c[5] * d * d + c[6] * s * s * s + c[7] * d * s * s + c[8] * s * d * d + c[9] * d * d * d;
			// the export is at the model's standard rating
			Assert.Equal(R134aProject.RatedCapacity(_w, "ZB-X045", s, d), x, 0.05);
		}

		[Fact]
		public void DataFrameExportRunsEveryModelOverTheGrid() {
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			var models = _w.ViewModelFactory.GetRawBaseModelsForCurrentProject(_w.UserId);
			var table = _w.ViewModelFactory.GetDataFrameTableForCurrentProject(_w.UserId, models, _w.UserDetails.Units);
			// The report call takes this counter by reference, starting from 1.
			int line = 1;

			var csv = string.Join("\n", _w.SpreadsheetGenerator(conditions.CSVFormat).GenerateDataFrameTableReport(table, conditions, _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0", true, ref line));

			// Data rows are the lines that start with a digit; headers and labels do not.
			var rows = Lines(csv).Where(l => l.Length > 0 && char.IsDigit(l[0])).Select(Cells).ToList();

			// Column 2 holds the model name; Distinct keeps first appearance, so the models must
			// also appear in selection list order.
			Assert.Equal(_s.SelectionList.Rows.Select(r => r.BaseModel.Name), rows.Select(r => r[2]).Distinct());
			// Columns 10 and 11 hold evaporating and condensing temperatures at two decimals (-10
			// gives "-10.00"), and column 14 the capacity.
			var point = rows.Single(r => r[2] == "ZB-X045" && r[10] == ((double)_s.EvaporatingTemperature).ToString("0.00", CultureInfo.InvariantCulture)
				&& r[11] == ((double)_s.CondensingTemperature).ToString("0.00", CultureInfo.InvariantCulture));
			Assert.Equal(_capacity, point[14]);
		}

		[Fact]
		public void DataFrameInImperialUnitsAddsTheSuperheatInFahrenheitSteps() {
			_s.UseSGR = false;
			_s.SuctionSuperheat = 10;
			// Turning SGR off and setting a 10 K superheat only reaches the factory after this
			// status update.
			_s.StatusUpdate();
			var models = _w.ViewModelFactory.GetRawBaseModelsForCurrentProject(_w.UserId);
			var table = _w.ViewModelFactory.GetDataFrameTableForCurrentProject(_w.UserId, models, MeasurementUnits.Imperial);

			// without SGR the suction gas return is each grid point's evaporating temperature plus 10 K (18 °F)
			var points = table.DataFrameTableRow.SelectMany(r => r.InnerTable).ToList();
			Assert.NotEmpty(points);
			// A kelvin step is 1.8 °F, so 10 K adds 18 °F at each grid point, within 0.1.
			Assert.All(points, p => Assert.Equal(p.EvapTemp.Value + 18, p.SuctionGasReturn.Value, 0.1));
		}

		[Fact]
		public void ClipboardCopyIsTheSelectionListTabSeparated() {
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			var list = _w.ViewModelFactory.GetSelectionListForCurrentProject(_w.UserId, 0, true);

			var tsv = _w.SpreadsheetGenerator(conditions.CSVFormat).GenerateSelectionListTsvForClipboard(list, conditions, -1, _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");

			var rows = Lines(tsv).Where(l => l.StartsWith("ZB-")).Select(l => l.Split('\t').Select(c => c.Trim('"')).ToArray()).ToList();
			Assert.Equal(_s.SelectionList.Rows.Select(r => r.BaseModel.Name), rows.Select(r => r[0]));
			// Contains only needs the capacity string somewhere in the row, not in a fixed column.
			Assert.Contains(_capacity, rows.Single(r => r[0] == "ZB-X045"));
		}

		[Fact]
		public void CoefficientExportOfAVariableSpeedModelGivesItsCapacityAtEachSpeed() {
			// the R744 low temperature project of a new project, variable speed ZOD-X060
			var s = _w.NewProject();
			s.SelectFamilies(69, 81);
			s.Select("ZOD-X060");
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);
			var coefficients = _w.ViewModelFactory.GetCoefficientsForCurrentProject(_w.UserId);

			var csv = _w.SpreadsheetGenerator(conditions.CSVFormat).GenerateCoefficientCsv(coefficients, false, TemperatureRef.DewPoint, "", _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");

			// Twenty coefficients this time, for a cubic in evaporating S, condensing D and speed
			// R.
			var c = Cells(Lines(csv).Single(l => l.StartsWith("\"[key.Capacity]"))).Skip(2).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			double S = (double)s.EvaporatingTemperature, D = (double)s.CondensingTemperature;
			Func<double, double> capacity = R => c[0] + c[1] * S + c[2] * D + c[3] * R + c[4] * S * D + c[5] * S * R + c[6] * D * R + c[7] * S * S + c[8] * D * D + c[9] * R * R
				+ c[10] * S * D * R + c[11] * S * S * D + c[12] * S * S * R + c[13] * S * S * S + c[14] * S * D * D + c[15] * D * D * R + c[16] * D * D * D + c[17] * S * R * R + c[18] * D * R * R + c[19] * R * R * R;
			// The displayed capacity is taken as the model's value at speed 50.
			double at50 = double.Parse(s.SelectedBaseModel.DataItem1.DisplayValue, CultureInfo.InvariantCulture);
			Assert.Equal(at50, capacity(50), 0.01);
			// the data's speed terms scale the model in proportion to its speed
			Assert.Equal(at50 * 70 / 50, capacity(70), 0.01);
		}

		[Fact]
		public void PackExportListsThePacksModelsAndTotal() {
			// MainViewModel.CalculatePack: 15 kW from at most 3 compressors of one model
			var pack = _w.ViewModelFactory.GetPackForCurrentProject(_w.UserId, 15, 0, 3, 1);
			var conditions = _w.ViewModelFactory.GetConditionsSettingsForCurrentProject(_w.UserId);

			var csv = _w.SpreadsheetGenerator(conditions.CSVFormat).GeneratePackSelectionResult(pack, conditions, _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");

			var rows = Lines(csv).Where(l => l.StartsWith("ZB-")).Select(Cells).ToList();
			// One row per pack model, in the pack's order.
			Assert.Equal(pack.ModelsInPack.Select(m => m.Name), rows.Select(r => r[0]));
			foreach (var row in rows) {
				var capacity = _s.SelectionList.Rows.Single(r => r.BaseModel.Name == row[0]).DataItem1.DisplayValue;
				Assert.Equal(capacity, row[2]);
				// Count times unit capacity must give the row total, as 2 × 7.50 = 15.00, within
				// 0.01.
				Assert.Equal(int.Parse(row[1]) * double.Parse(capacity, CultureInfo.InvariantCulture), double.Parse(row[3], CultureInfo.InvariantCulture), 0.01);
			}
			// The total line ends with a comma and the sum of the row totals at two decimals.
			Assert.EndsWith("," + rows.Sum(r => double.Parse(r[3], CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture), Lines(csv).Single(l => l.Contains("[key.TotalPackageCapacity]")));

			// a model's restriction is marked with the asterisks of its footnote's place, whatever its code
			var restricted = pack.ModelsInPack[0];
			// Only the in-memory pack model is changed, and the report is generated again from it.
			restricted.RestrictionCode = 4;
			csv = _w.SpreadsheetGenerator(conditions.CSVFormat).GeneratePackSelectionResult(pack, conditions, _w.VersionManager.GetDatabaseRevisionVersion(), "1.0.0.0");
			// With one restricted model its footnote is the first, so the name gets one asterisk,
			// and the footnote line quotes the key built from code 4.
			Assert.Equal(restricted.Name + "*", Cells(Lines(csv).Single(l => l.StartsWith(restricted.Name)))[0]);
			Assert.Contains("\"*[key.Restriction4_popup]\"", Lines(csv));
		}
	}
}
