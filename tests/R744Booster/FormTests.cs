using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using FileReader.Concrete;
using R744Booster;
using R744SystemCore;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using Xunit;

namespace Select.Tests.R744Booster {
	// The calculators driven as a user drives them (under Xvfb): inputs typed into their fields,
	// models picked by clicking grid rows, results read from the labels.
	public class FormTests {
		private static readonly ISelectDataManager Data = new SelectDataManager((ISelectData)SelectData.Instance);

		private static T Field<T>(Form form, string name) {
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void Set(Form form, string field, decimal value) {
			Field<NumericUpDown>(form, field).Value = value;
			Application.DoEvents();
		}

		// Clicks the grid row of the model, or the last row ("none") for null.
		private static void Pick(Form form, string grid, string list, string model) {
			var items = Field<List<PackItem>>(form, list);
			int row = model == null ? items.Count : items.FindIndex(p => p.comp.modelName == model);
			Assert.True(row >= 0, model);
			var view = Field<DataGridView>(form, grid);
			view.CurrentCell = view.Rows[row].Cells[0];
			typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(view, new object[] { new DataGridViewCellEventArgs(0, row) });
			Application.DoEvents();
		}

		private static string Text(Form form, string label) {
			return Field<Control>(form, label).Text;
		}

		private static double Number(Form form, string label) {
			return double.Parse(Text(form, label).Split(' ')[0].Replace("kW", ""), CultureInfo.CurrentCulture);
		}

		private static T Open<T>(T form) where T : Form {
			// as IntroForm opens a calculator
			dynamic calculator = form;
			calculator.Setup(Data);
			calculator.SetLanguage("en");
			calculator.FormDetail("Version Version 0.0.0", "Database " + Data.VersionInfo.DataFullVersionInfo);
			form.Show();
			Application.DoEvents();
			return form;
		}

		[Fact]
		public void IntroFormShowsTheDataVersionAndOpensBothCalculators() {
			var intro = new IntroForm();
			intro.Show();
			Assert.Equal("Database 9.90 / 45974", Text(intro, "lblDataVersion"));
			var opened = new List<Type>();
			var timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms) {
					if ((f is BoosterMain || f is HybridForm) && f.Modal) {
						opened.Add(f.GetType());
						f.Close();
						break;
					}
				}
			};
			timer.Start();
			Field<Button>(intro, "btnBooster").PerformClick();
			Field<Button>(intro, "btnHybrid").PerformClick();
			timer.Stop();
			Assert.Equal(new[] { typeof(BoosterMain), typeof(HybridForm) }, opened);
			Assert.True(intro.Visible);
			intro.Hide();
		}

		[Fact]
		public void BoosterCalculatesThePickedCompressorsWithAndWithoutParallelCompression() {
			var form = Open(new BoosterMain(false));
			Set(form, "edLTduty", 10);
			Set(form, "edMTduty", 30);
			Set(form, "edReceiverPress", 35);
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(form, "boxMTvariable", "listMTvariable", "MTCD-X200");
			Pick(form, "boxMTfixed", "listMTfixed", "MTC-X200");

			Assert.True(Field<Control>(form, "outputGroup").Visible);
			Assert.Equal("10.00 kW", Text(form, "lb_LtCapacity"));
			Assert.Equal("2 x ZO-X068", Text(form, "lb_LtFixedSpeedCompressors"));
			Assert.Equal("30.00 kW", Text(form, "lb_MTEvapQ"));
			Assert.StartsWith("MTCD-X200, ", Text(form, "lb_MtVariableSpeedCompressor"));
			Assert.EndsWith(" x MTC-X200", Text(form, "lb_MtFixedSpeedCompressors"));
			double power = Number(form, "lb_LtPowerInput") + Number(form, "lb_MtPowerInput");
			Assert.Equal(40 / power, Number(form, "lb_SystemCop"), 1);

			// parallel compression: a variable compressor takes the flash gas from the receiver
			Field<CheckBox>(form, "chkIncludePC").Checked = true;
			Application.DoEvents();
			Pick(form, "boxPCVar", "listPCVariable", "MTCD-X200");
			Pick(form, "boxPCFixed", "listPCFixed", null);

			Assert.True(Field<Control>(form, "grpPCCalcData").Visible);
			Assert.StartsWith("MTCD-X200, ", Text(form, "lblPCVariableSpeedCompressor"));
			double withPC = Number(form, "lblSystemCopPC"), withoutPC = Number(form, "lb_SystemCop");
			Assert.True(withPC > withoutPC);
			Assert.InRange(Number(form, "lblImprovementVal") - (withPC / withoutPC - 1) * 100, -1, 1);
			form.Close();
		}

		[Fact]
		public void BoosterReportsHoldTheShownResults() {
			var form = Open(new BoosterMain(false));
			Set(form, "edLTduty", 10);
			Set(form, "edMTduty", 30);
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(form, "boxMTvariable", "listMTvariable", "MTCD-X200");
			Pick(form, "boxMTfixed", "listMTfixed", "MTC-X200");
			var tool = Field<object>(form, "exportTool");
			string file = Path.GetTempFileName();
			try {
				// the Excel export: the sheet holds what the form shows
				var sheet = tool.GetType().GetMethod("exportBooster2Excel").Invoke(tool, new object[] { form.Text, "" });
				sheet.GetType().GetMethod("SaveAs", new[] { typeof(string) }).Invoke(sheet, new object[] { file + ".xlsx" });
				using (var book = new ClosedXML.Excel.XLWorkbook(file + ".xlsx")) {
					var cells = book.Worksheet(1);
					Assert.Equal(10, cells.Cell(25, 2).GetDouble(), 6);
					Assert.Equal(Number(form, "lb_LtPowerInput"), cells.Cell(26, 2).GetDouble(), 2);
					Assert.Equal(30, cells.Cell(26, 6).GetDouble(), 6);
					Assert.Equal(Number(form, "lb_MtPowerInput"), cells.Cell(27, 6).GetDouble(), 2);
					Assert.Equal(Number(form, "lb_SystemCop"), cells.Cell(43, 6).GetDouble(), 2);
				}
				// the PDF report, filled into the template beside the program
				string dir = Path.GetDirectoryName(typeof(BoosterMain).Assembly.Location);
				using (var template = new FileStream(Path.Combine(dir, "Resources", "en_reporttemplate.pdf"), FileMode.Open, FileAccess.Read))
				using (var report = new FileStream(file + ".pdf", FileMode.Create)) {
					tool.GetType().GetMethod("exportBooster2PDF").Invoke(tool, new object[] {
						Field<CurrentUserDetails>(form, "cud"), Field<CurrentProjectDetails>(form, "cpd"), template, report, dir });
				}
				Assert.Equal(4, new iTextSharp.text.pdf.PdfReader(file + ".pdf").NumberOfPages);
			} finally {
				File.Delete(file);
				File.Delete(file + ".xlsx");
				File.Delete(file + ".pdf");
			}
			form.Close();
		}

		[Fact]
		public void BoosterShowsTheErrorOfAConditionNoModelMeets() {
			var form = Open(new BoosterMain(false));
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			// the LT models evaporate at -50 to -20 °C only
			Set(form, "edLTevap", -10);

			var resources = new ResourceManager("R744Booster.Properties.Resources", typeof(BoosterMain).Assembly);
			Assert.True(Field<Control>(form, "lb_error").Visible);
			Assert.Equal(string.Format(resources.GetString("EvapPressureOutOfRange"), 30), Text(form, "lb_error"));
			Assert.False(Field<Control>(form, "outputGroup").Visible);
			form.Close();
		}

		[Fact]
		public void BoosterWarnsOfAnOversizedPackAndStillShowsTheResults() {
			var form = Open(new BoosterMain(false));
			Set(form, "edLTduty", 10);
			Pick(form, "boxLTvariable", "listLTvariable", null);
			// three units of 4.7 kW are more than 30 % above the 10 kW asked for
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X050");
			Pick(form, "boxMTvariable", "listMTvariable", "MTCD-X200");
			Pick(form, "boxMTfixed", "listMTfixed", null);

			var resources = new ResourceManager("R744Booster.Properties.Resources", typeof(BoosterMain).Assembly);
			Assert.Equal("3 x ZO-X050", Text(form, "lb_LtFixedSpeedCompressors"));
			Assert.True(Field<Control>(form, "lb_error").Visible);
			Assert.Equal(string.Format(resources.GetString("ExtraErrorCodeOversized"), 30), Text(form, "lb_error"));
			Assert.True(Field<Control>(form, "outputGroup").Visible);
			form.Close();
		}

		[Fact]
		public void HybridCalculatesThePickedCompressors() {
			// defaults: LT 20 kW at -35 °C, R744 condensing at 0 °C; R134a high stage 100 kW at 50 °C
			var form = Open(new HybridForm());
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(form, "boxMTvariable", "listMTvariable", null);
			Pick(form, "boxMTfixed", "listMTfixed", "ZB-X090");

			Assert.True(Field<Control>(form, "outputGroup").Visible);
			Assert.Equal("R134a", Text(form, "lb_highStageRefrigerant"));
			Assert.Equal("4 x ZO-X068", Text(form, "lb_LtFixedSpeedCompressors"));
			Assert.Equal(Text(form, "lb_LtAvailableCapactity"), Text(form, "lb_LtCapacity"));
			Assert.EndsWith(" x ZB-X090", Text(form, "lb_MtFixedSpeedCompressors"));
			// the high stage carries the MT load and the heat of the cascade
			Assert.True(Number(form, "lb_MtRequiredCapacity") > 120);
			double power = Number(form, "lb_LtPowerInput") + Number(form, "lb_MtPowerInput");
			Assert.Equal(120 / power, Number(form, "lb_SystemCop"), 1);
			form.Close();
		}
	}
}
