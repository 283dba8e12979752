/*
 * Builds R134a projects through R134aProject and checks the HTML that ReportHtmlGenerator produces
 * for the project report, the pack report, the EN 12900 data sheet and the SEPR report. Expected
 * values are read back from the same DesktopSettings or recomputed from the data set. Most tests
 * flatten the HTML with Text so that a label and its value can be found as one run of plain text.
 * The data-sheet test instead picks one cell out of the capacity table's markup, and one test
 * renders a PDF and reads its text back.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// The HTML behind the PDF exports (MainViewModel.ExportReport, ExportDataSheet,
	/// ExportSeprReport); Reporting turns it into PDF.
	/// </summary>
	[Collection("Desktop")]
	public class ReportJobTests {
		private readonly DesktopWiring _w;
		public ReportJobTests(DesktopWiring w) { _w = w; }

		/// <summary>The report's text: markup dropped, white space folded.</summary>
		private static string Text(string html) {
			// Style blocks go first because their CSS is not inside a tag and would otherwise stay
			// in the text. Singleline lets the lazy match run across line breaks.
			html = Regex.Replace(html, "<style.*?</style>", "", RegexOptions.Singleline);
			// Each tag becomes a space rather than nothing, so neighbouring cells stay apart:
			// "<td>Capacity</td><td>12.3</td>" becomes " Capacity  12.3 ", and folding white space
			// gives " Capacity 12.3 ".
			return Regex.Replace(Regex.Replace(html, "<[^>]+>", " "), @"\s+", " ");
		}

		[Fact]
		public void ReportShowsTheSelectedModelsPerformanceAndRefrigerant() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			var r134a = _w.DataManager.GetRefrigerantByDisplayName("R134a");
			var report = _w.ReportHtmlGenerator();

			// The expected strings keep their [key.…] placeholders, so the report is checked
			// before any translation.
			var text = Text(report.GenerateReportHtml(_w.UserId, true));

			Assert.Contains("[key.CompressorSelected] ZB-X045", text);
			Assert.Contains("[key.Capacity], kW " + s.SelectedBaseModel.DataItem1.DisplayValue, text);
			// The expected pressure comes from r134a.p1_p_D at the project's condensing
			// temperature. It is formatted with two decimals in the invariant culture to match the
			// report's text.
			Assert.Contains("[key.CondensingPressure], bar " + r134a.p1_p_D((double)s.CondensingTemperature).ToString("0.00", CultureInfo.InvariantCulture), text);
			Assert.Contains("ReportPageHeader", report.GenerateReportPageHeader(s.SelectedBaseModel.BaseModel.Brand));
		}

		[Fact]
		public void PackReportShowsTheModelsOfThePack() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			// The arguments 15, 0, 3, 1 are the request that SearchAndPackTests calls 15 kW from
			// at most three compressors of one model. Single requires the pack to hold exactly one
			// model.
			var pack = _w.ViewModelFactory.GetPackForCurrentProject(_w.UserId, 15, 0, 3, 1);
			var model = pack.ModelsInPack.Single();

			var text = Text(_w.ReportHtmlGenerator().GeneratePackReportHtml(_w.UserId, pack, 15, true));

			Assert.Contains(model.NumberInPack + " x " + model.Name, text);
			// The per-model capacity in the pack report must equal that model's row in the
			// project's selection list.
			Assert.Contains("[key.Capacity], kW " + s.SelectionList.Rows.Single(r => r.BaseModel.Name == model.Name).DataItem1.DisplayValue, text);
			Assert.Contains("[key.RefrigerationCapacity] " + pack.TotalPackageCapacity.ToString("0.00", CultureInfo.InvariantCulture), text);
		}

		[Fact]
		public void DataSheetIsAtTheModelsStandardRatingWhateverTheProjectsConditions() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			// A 10 degree suction gas return moves the project away from the rating's 10 K
			// superheat. The NotEqual below proves the two capacities really differ, so a data
			// sheet that copied the project's value would fail the test.
			s.SuctionGasReturn = 10;
			s.StatusUpdate();
			var rated = R134aProject.RatedCapacity(_w, "ZB-X045", (double)s.EvaporatingTemperature, (double)s.CondensingTemperature).ToString("0.00", CultureInfo.InvariantCulture);
			Assert.NotEqual(rated, s.SelectedBaseModel.DataItem1.DisplayValue);
			var report = _w.ReportHtmlGenerator();

			var html = report.ReplaceKeysFromLanguageFile(_w.UserId, report.GenerateDataSheetHtml(_w.UserId, StandardCondition.EN12900), StandardCondition.EN12900);

			// the capacity table's cell at the project's evaporating and condensing temperatures
			var table = html.Substring(html.IndexOf("[key.Capacity], kW"));
			// Column headers are searched for only before the table's first "<tr", and each match
			// keeps the text inside the header's span.
			var columns = Regex.Matches(table.Substring(0, table.IndexOf("<tr")), "ColumnHeader\"><span>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
			// The row is found by its header, which is the condensing temperature formatted like
			// "40.0", and the lazy match stops at the row's own "</tr>".
			var row = Regex.Match(table, "RowHeader\">" + s.CondensingTemperature.ToString("0.0", CultureInfo.InvariantCulture) + "<.*?</tr>", RegexOptions.Singleline).Value;
			var cells = Regex.Matches(row, "TableCell[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
			// The cell is picked by the position of the evaporating temperature among the column
			// headers. For example, with headers "-20.0", "-10.0", "0.0" and an evaporating
			// temperature of -10, cells[1] is compared.
			Assert.Equal(rated, cells[columns.IndexOf(s.EvaporatingTemperature.ToString("0.0", CultureInfo.InvariantCulture))]);
			Assert.Contains("ZB-X045", report.GenerateDataSheetPageHeader(_w.UserId, StandardCondition.EN12900, s.SelectedBaseModel.BaseModel.Brand));
		}

		[Fact]
		public void DataSheetPdfShowsTheModelInItsHeader() {
			var s = R134aProject.Compressor(_w, "ZB-X045");
			var report = _w.ReportHtmlGenerator();
			string header = report.GenerateDataSheetPageHeader(_w.UserId, StandardCondition.EN12900, s.SelectedBaseModel.BaseModel.Brand);
			string contents = report.ReplaceKeysFromLanguageFile(_w.UserId, report.GenerateDataSheetHtml(_w.UserId, StandardCondition.EN12900), StandardCondition.EN12900);
			// GetTempFileName creates the file. The finally block deletes it even when the
			// assertion fails.
			string file = Path.GetTempFileName();
			try {
				// The PDF is built from the translated body, header and footer and written to disk
				// so that PdfText can read its text back.
				File.WriteAllBytes(file, new SelectDesktop.Tools.Reporting().PdfReport(contents, 80, header, 80, report.GenerateDataSheetPageFooter(""), null, null));
				Assert.Contains("ZB-X045", string.Join("\n", R744Booster.FormTests.PdfText(file)));
			} finally {
				File.Delete(file);
			}
		}

		[Fact]
		public void SeprReportRatesTheUnitAtTheStandardsAmbientPoints() {
			var s = R134aProject.Unit(_w, "UB-X090");
			var rated = s.SelectedBaseModel.DataItem1.DisplayValue;
			var report = _w.ReportHtmlGenerator();

			var text = Text(report.GenerateSeprReportHtml(_w.UserId, false, ""));
			var sepr = _w.ViewModelFactory.GetSeprResultsForCurrentProject(_w.UserId);

			// The SEPR results must have a medium-temperature column that is not based on COP.
			Assert.True(sepr.HasMt && !sepr.UsesCopMt);
			Assert.Contains("[key.Model]: UB-X090", text);
			// The rated capacity QA must be the unit's selection-list capacity, compared as the
			// same display string.
			Assert.Equal(rated, sepr.Items.Single(i => i.Symbol == "Q<sub>A</sub>").MtValue);
			// Text turns "Q<sub>A</sub>" into "Q A ", hence the spaced symbol in the expected
			// string.
			Assert.Contains("[key.RatedCoolingCapacity] Q A " + rated, text);
			// points B and C at 25 and 15 °C; D moves up from 5 °C to the first ambient at which
			// the unit condenses inside its envelope (20 °C minimum)
			var ambients = sepr.Items.Where(i => i.IsSectionHeader && i.Item.Contains("Point")).Select(i => int.Parse(i.MtValue)).ToList();
			Assert.Equal(new[] { 32, 25, 15 }, ambients.Take(3));
			Assert.True(ambients[3] > 5);
			// The SEPR value is parsed in the invariant culture and must be positive.
			Assert.True(double.Parse(sepr.Items.Single(i => i.Symbol == "SEPR").MtValue, CultureInfo.InvariantCulture) > 0);
		}
	}
}
