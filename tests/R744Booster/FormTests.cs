/*
 * Drives the R744 booster and hybrid calculator forms through their private fields and handlers by
 * reflection. It checks what their labels, saved project files, Excel and PDF exports and language
 * menus show. Open prepares and shows a form. Set and Pick type a value or click a grid row, then
 * pump the message loop so the forms' handlers recalculate before anything is read. Dismiss closes
 * modal dialogs from a timer while an action runs, so save, open and the intro buttons run
 * unattended. All forms share one SelectDataManager over SelectData.Instance.
 */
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
		/// <summary>
		/// One manager is built once and handed to every form opened here.
		/// </summary>
		private static readonly ISelectDataManager Data = new SelectDataManager((ISelectData)SelectData.Instance);

		private static T Field<T>(Form form, string name) {
			// A wrong field name makes GetField return null and the call throw
			// NullReferenceException. A wrong T throws InvalidCastException.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void Set(Form form, string field, decimal value) {
			// A value outside the control's Minimum and Maximum throws
			// ArgumentOutOfRangeException. DoEvents lets the change handlers run before the next
			// step.
			Field<NumericUpDown>(form, field).Value = value;
			Application.DoEvents();
		}

		// Clicks the grid row of the model, or the last row ("none") for null.
		private static void Pick(Form form, string grid, string list, string model) {
			var items = Field<List<PackItem>>(form, list);
			// Rows are assumed to follow the list field's order, so null maps to items.Count, the
			// row after the last model. With three models, the none row is row 3.
			int row = model == null ? items.Count : items.FindIndex(p => p.comp.modelName == model);
			// FindIndex gives -1 for an unknown model; the name serves as the failure message.
			Assert.True(row >= 0, model);
			var view = Field<DataGridView>(form, grid);
			// The cell is made current first, then the protected OnCellClick is raised by
			// reflection so the form's click handler runs as for a real click.
			view.CurrentCell = view.Rows[row].Cells[0];
			typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(view, new object[] { new DataGridViewCellEventArgs(0, row) });
			Application.DoEvents();
		}

		private static string Text(Form form, string label) {
			return Field<Control>(form, label).Text;
		}

		private static double Number(Form form, string label) {
			// Takes the first space-separated token and drops "kW": "10.00 kW" gives 10.00.
			// Parsing uses the current culture.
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

		private static object Call(Form form, string method, params object[] args) {
			// Public and non-public instance methods are searched. Handlers get their arguments in
			// args, and parameterless methods get none.
			return form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(form, args);
		}

		// Runs the action, closing each message box (or other dialog) it opens; returns their titles.
		private static List<string> Dismiss(Action action) {
			var shown = new List<string>();
			// A Windows Forms timer ticks on the UI thread, so it runs inside a dialog's modal
			// loop and can close it.
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms) {
					if (f.Modal) {
						shown.Add(f.Text);
						f.Close();
						// One dialog per tick; breaking also stops the loop from enumerating
						// OpenForms after Close changes it.
						break;
					}
				}
			};
			timer.Start();
			try {
				action();
			} finally {
				// Stopped even if the action throws, so the timer never closes a later test's
				// dialogs.
				timer.Stop();
			}
			return shown;
		}

		// The texts of every control under the parent, by name (the results a form shows).
		private static string ControlTexts(Control parent) {
			var texts = new List<string>();
			foreach (Control c in parent.Controls) {
				// Name and text of each control, then its children recursively. Comparing two
				// trees' strings compares every input and result label at once.
				texts.Add(c.Name + "=" + c.Text);
				texts.Add(ControlTexts(c));
			}
			return string.Join("\n", texts);
		}

		// Saves the form's project through the Save dialog's handler and opens it into a new form.
		private static T SaveAndReopen<T>(T form, T copy, string file) where T : Form {
			// Setting a name that the copy must read back shows the file carries project details.
			Field<CurrentProjectDetails>(form, "cpd").currentProjectName = "Store 12";
			Field<SaveFileDialog>(form, "saveFileDialog1").FileName = file;
			// Calling the FileOk handler directly writes the file without the dialog; any message
			// it raises is closed.
			Dismiss(() => Call(form, "saveFileDialog1_FileOk", null, new System.ComponentModel.CancelEventArgs()));
			Open(copy);
			Field<OpenFileDialog>(copy, "openFileDialog1").FileName = file;
			// Opening must show no dialog at all, so an error box fails the test.
			Assert.Empty(Dismiss(() => Call(copy, "openAndLoadProjectFile")));
			Application.DoEvents();
			Assert.Equal("Store 12", Field<CurrentProjectDetails>(copy, "cpd").currentProjectName);
			return copy;
		}

		[Fact]
		public void BoosterProjectFileReopensWithTheSameInputsSelectionsAndResults() {
			var form = Open(new BoosterMain(false));
			Set(form, "edLTduty", 5);
			Set(form, "edMTduty", 30);
			Set(form, "edMTgain", 3);
			Pick(form, "boxLTvariable", "listLTvariable", "ZOD-X060");
			Pick(form, "boxLTfixed", "listLTfixed", null);
			Pick(form, "boxMTvariable", "listMTvariable", "MTCD-X200");
			Pick(form, "boxMTfixed", "listMTfixed", "MTC-X200");
			// The box is ticked and the loop pumped before the parallel compression inputs and
			// grids are set.
			Field<CheckBox>(form, "chkIncludePC").Checked = true;
			Application.DoEvents();
			Set(form, "edPCSuperheat", 8);
			Pick(form, "boxPCVar", "listPCVariable", "MTCD-X200");
			Pick(form, "boxPCFixed", "listPCFixed", null);
			// GetTempFileName creates the file, so the finally block removes it after the save
			// overwrites it.
			string file = Path.GetTempFileName();
			try {
				var copy = SaveAndReopen(form, new BoosterMain(false), file);
				Assert.True(Field<CheckBox>(copy, "chkIncludePC").Checked);
				// The reopened form must show the same inputs, picks and results in every control.
				Assert.Equal(ControlTexts(form), ControlTexts(copy));
				copy.Close();
			} finally {
				File.Delete(file);
			}
			form.Close();
		}

		[Fact]
		public void HybridProjectFileReopensWithTheSameInputsSelectionsAndResults() {
			var form = Open(new HybridForm());
			Set(form, "edLTduty", 15);
			Set(form, "edHXtd", 6);
			Set(form, "edMTsubcool", 4);
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(form, "boxMTvariable", "listMTvariable", null);
			Pick(form, "boxMTfixed", "listMTfixed", "ZB-X090");
			string file = Path.GetTempFileName();
			try {
				var copy = SaveAndReopen(form, new HybridForm(), file);
				Assert.Equal(ControlTexts(form), ControlTexts(copy));
				copy.Close();
			} finally {
				File.Delete(file);
			}
			form.Close();
		}

		// The strings the PDF's pages show (the operands of their text operators), a line per operator.
		internal static List<string> PdfText(string file) {
			// Pages are numbered from 1 here.
			var pdf = new iTextSharp.text.pdf.PdfReader(file);
			var text = new List<string>();
			for (int page = 1; page <= pdf.NumberOfPages; page++) {
				var parser = new iTextSharp.text.pdf.PdfContentParser(new iTextSharp.text.pdf.PrTokeniser(pdf.GetPageContent(page)));
				var operands = new List<iTextSharp.text.pdf.PdfObject>();
				// Each Parse fills operands with a command's operands followed by its operator,
				// and returns an empty list at the end of the page.
				while (parser.Parse(operands).Count > 0) {
					string op = operands[operands.Count - 1].ToString();
					// Tj and ' take one string. TJ takes an array of strings and spacing numbers,
					// and OfType keeps only the strings so text split by spacing joins into one
					// line.
					if (op == "Tj" || op == "'")
						text.Add(((iTextSharp.text.pdf.PdfString)operands[0]).ToUnicodeString());
					else if (op == "TJ")
						text.Add(string.Concat(System.Linq.Enumerable.Select(System.Linq.Enumerable.OfType<iTextSharp.text.pdf.PdfString>(((iTextSharp.text.pdf.PdfArray)operands[0]).ArrayList), t => t.ToUnicodeString())));
				}
			}
			return text;
		}

		[Fact]
		public void HybridReportsHoldTheInputsAndResults() {
			var form = Open(new HybridForm());
			Set(form, "edLTduty", 15);
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(form, "boxMTvariable", "listMTvariable", null);
			Pick(form, "boxMTfixed", "listMTfixed", "ZB-X090");
			Field<CurrentProjectDetails>(form, "cpd").currentProjectName = "Store 12";
			// The export tool is reached only as object, so its methods are found and invoked by
			// name.
			var tool = Field<object>(form, "exportTool");
			string file = Path.GetTempFileName();
			try {
				// The returned sheet object is saved through its SaveAs(string) overload, then
				// read back with ClosedXML.
				var sheet = tool.GetType().GetMethod("exportCascade2Excel").Invoke(tool, new object[] { form.Text, "" });
				sheet.GetType().GetMethod("SaveAs", new[] { typeof(string) }).Invoke(sheet, new object[] { file + ".xlsx" });
				using (var book = new ClosedXML.Excel.XLWorkbook(file + ".xlsx")) {
					var cells = book.Worksheet(1);
					// The checks read fixed cell positions: row, then column.
					Assert.Equal(15, cells.Cell(9, 2).GetDouble(), 6);
					Assert.Equal("R134a", cells.Cell(16, 6).GetString());
					Assert.Equal(Text(form, "lb_LtFixedSpeedCompressors"), cells.Cell(22, 1).GetString());
					Assert.Equal(Text(form, "lb_MtFixedSpeedCompressors"), cells.Cell(22, 5).GetString());
					Assert.Equal(Number(form, "lb_MtCapacity"), cells.Cell(25, 6).GetDouble(), 2);
					Assert.Equal(Number(form, "lb_SystemCop"), cells.Cell(39, 7).GetDouble(), 2);
				}
				// The template is taken from the Resources folder beside the program's assembly.
				string dir = Path.GetDirectoryName(typeof(HybridForm).Assembly.Location);
				using (var template = new FileStream(Path.Combine(dir, "Resources", "en_reporttemplate.pdf"), FileMode.Open, FileAccess.Read))
				using (var report = new FileStream(file + ".pdf", FileMode.Create)) {
					tool.GetType().GetMethod("exportCascade2PDF").Invoke(tool, new object[] {
						Field<CurrentUserDetails>(form, "cud"), Field<CurrentProjectDetails>(form, "cpd"), template, report, dir });
				}
				// page 1 the project, page 2 the inputs, page 3 the results
				var text = PdfText(file + ".pdf");
				Assert.Contains("Store 12", text);
				// Each value is written as the text operation after its label, so the next entry
				// in the list holds it.
				Assert.Equal("15.00", text[text.IndexOf("LT required evaporator capacity") + 1]);
				Assert.Contains(Text(form, "lb_MtFixedSpeedCompressors"), text);
				Assert.Equal(Text(form, "lb_SystemCop"), text[text.IndexOf("System COP:") + 1]);
			} finally {
				File.Delete(file);
				File.Delete(file + ".xlsx");
				File.Delete(file + ".pdf");
			}
			form.Close();
		}

		[Fact]
		public void LanguageMenusTranslateTheFormsAndTheTextsSetAtRunTime() {
			var booster = Open(new BoosterMain(false));
			Pick(booster, "boxLTvariable", "listLTvariable", null);
			Pick(booster, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(booster, "boxMTvariable", "listMTvariable", "MTCD-X200");
			Pick(booster, "boxMTfixed", "listMTfixed", "MTC-X200");
			Field<CheckBox>(booster, "chkIncludePC").Checked = true;
			Application.DoEvents();
			Pick(booster, "boxPCVar", "listPCVariable", "MTCD-X200");
			Pick(booster, "boxPCFixed", "listPCFixed", null);
			var hybrid = Open(new HybridForm());
			Pick(hybrid, "boxLTvariable", "listLTvariable", null);
			Pick(hybrid, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(hybrid, "boxMTvariable", "listMTvariable", null);
			Pick(hybrid, "boxMTfixed", "listMTfixed", "ZB-X090");
			var strings = new ResourceManager("R744Booster.Properties.Resources", typeof(BoosterMain).Assembly);
			// The booster is switched to German and the hybrid to French, each then back to
			// English.
			foreach (var (form, menu, culture) in new[] { ((Form)booster, "germanToolStripMenuItem", "de-DE"), (hybrid, "frenchToolStripMenuItem", "fr-FR") }) {
				string english = ControlTexts(form);
				Field<ToolStripMenuItem>(form, menu).PerformClick();
				var language = new CultureInfo(culture);
				// The title must match the designer's resource for that culture, and the labels
				// must match the strings set at run time.
				Assert.Equal(new System.ComponentModel.ComponentResourceManager(form.GetType()).GetString("$this.Text", language), form.Text);
				Assert.Equal(strings.GetString("NoCapCtrl", language), Text(form, "lb_LtVariableSpeedCompressor"));
				// The booster's button carries the suffix "PC"; the hybrid's does not.
				Assert.Equal(strings.GetString("HideTemperatureLbl", language), Text(form, "btnShowTemp" + (form == booster ? "PC" : "")));
				Field<ToolStripMenuItem>(form, "englishToolStripMenuItem").PerformClick();
				// Switching back must restore every control's text exactly as it was in English.
				Assert.Equal(english, ControlTexts(form));
				form.Close();
			}
		}

		[Fact]
		public void IntroFormShowsTheDataVersionAndOpensBothCalculators() {
			var intro = new IntroForm();
			intro.Show();
			Assert.Equal("Database 9.90 / 45974", Text(intro, "lblDataVersion"));
			var opened = new List<Type>();
			// Each button is expected to show its calculator modally; the timer closes it so that
			// PerformClick returns.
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
			// The intro form must stay visible after both calculators close.
			Assert.True(intro.Visible);
			intro.Hide();
		}

		[Fact]
		public void BoosterCalculatesThePickedCompressorsWithAndWithoutParallelCompression() {
			var form = Open(new BoosterMain(false));
			Set(form, "edLTduty", 10);
			Set(form, "edMTduty", 30);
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
			// COP is the 10 + 30 kW duty over the total power. For example, 40 / 16 = 2.5, checked
			// within 0.01.
			Assert.Equal(40 / power, Number(form, "lb_SystemCop"), 0.01);

			// parallel compression: a variable compressor takes the flash gas from the receiver
			Field<CheckBox>(form, "chkIncludePC").Checked = true;
			Application.DoEvents();
			Pick(form, "boxPCVar", "listPCVariable", "MTCD-X200");
			Pick(form, "boxPCFixed", "listPCFixed", null);

			Assert.True(Field<Control>(form, "grpPCCalcData").Visible);
			Assert.StartsWith("MTCD-X200, ", Text(form, "lblPCVariableSpeedCompressor"));
			double withPC = Number(form, "lblSystemCopPC"), withoutPC = Number(form, "lb_SystemCop");
			Assert.True(withPC > withoutPC);
			// The improvement label is the percentage gain, within one point. For example, 3.0
			// against 2.5 gives 20.
			Assert.InRange(Number(form, "lblImprovementVal") - (withPC / withoutPC - 1) * 100, -1, 1);

			// other MT models picked while parallel compression stays on: the COP without it, and the
			// improvement, are those of the new MT pack (as unticking parallel compression shows)
			Pick(form, "boxMTvariable", "listMTvariable", null);
			Pick(form, "boxMTfixed", "listMTfixed", "MTC-X150");
			withPC = Number(form, "lblSystemCopPC");
			withoutPC = Number(form, "lb_SystemCop");
			double improvement = Number(form, "lblImprovementVal");
			Field<CheckBox>(form, "chkIncludePC").Checked = false;
			Application.DoEvents();
			Assert.EndsWith(" x MTC-X150", Text(form, "lb_MtFixedSpeedCompressors"));
			// The COP shown once unticked must equal the value shown beside the parallel
			// compression result.
			Assert.Equal(Number(form, "lb_SystemCop"), withoutPC, 0.01);
			Assert.InRange(improvement - (withPC / Number(form, "lb_SystemCop") - 1) * 100, -1, 1);

			// fixLayout moves every other top-level control into the scrolling panel below the menu
			form.fixLayout();
			Assert.Equal(2, form.Controls.Count);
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
					// The Excel checks read fixed cells, holding the duties as typed and the
					// powers and COP as the labels show them.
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
				// The report has four pages.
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
			// The message is the resource text formatted with 30 as its argument.
			Assert.Equal(string.Format(resources.GetString("EvapPressureOutOfRange"), 30), Text(form, "lb_error"));
			// When no model meets the condition, the results are hidden.
			Assert.False(Field<Control>(form, "outputGroup").Visible);
			form.Close();
		}

		[Fact]
		public void HybridShowsTheErrorOfAConditionNoModelMeets() {
			var form = Open(new HybridForm());
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			// below the -50 °C the LT models evaporate at
			Set(form, "edLTevap", -60);

			var resources = new ResourceManager("R744Booster.Properties.Resources", typeof(BoosterMain).Assembly);
			Assert.True(Field<Control>(form, "lb_error").Visible);
			Assert.Equal(resources.GetString("EvapPressureOutOfRangeLow"), Text(form, "lb_error"));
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
			// The warning is shown while the results stay visible.
			Assert.Equal(string.Format(resources.GetString("ExtraErrorCodeOversized"), 30), Text(form, "lb_error"));
			Assert.True(Field<Control>(form, "outputGroup").Visible);
			form.Close();
		}

		[Fact]
		public void HybridCalculatesThePickedCompressors() {
			// defaults: LT 20 kW at -35 °C, R744 condensing at 0 °C; R134a high stage 100 kW at 50 °C
			var form = HybridCalculated();
			Assert.Equal("R134a", Text(form, "lb_highStageRefrigerant"));
			Assert.Equal("4 x ZO-X068", Text(form, "lb_LtFixedSpeedCompressors"));
			Assert.Equal(Text(form, "lb_LtAvailableCapactity"), Text(form, "lb_LtCapacity"));
			Assert.EndsWith(" x ZB-X090", Text(form, "lb_MtFixedSpeedCompressors"));
			// the high stage carries the MT load and the heat of the cascade
			Assert.True(Number(form, "lb_MtRequiredCapacity") > 120);
			double power = Number(form, "lb_LtPowerInput") + Number(form, "lb_MtPowerInput");
			// The precision argument rounds both values to one decimal before comparing. 120 is
			// the 20 kW low-stage duty plus the 100 kW high stage.
			Assert.Equal(120 / power, Number(form, "lb_SystemCop"), 1);
			form.Close();
		}

		/// <summary>
		/// Shared setup: picks the low and high stage models and asserts results are shown before a
		/// test changes anything.
		/// </summary>
		private static HybridForm HybridCalculated() {
			var form = Open(new HybridForm());
			Pick(form, "boxLTvariable", "listLTvariable", null);
			Pick(form, "boxLTfixed", "listLTfixed", "ZO-X068");
			Pick(form, "boxMTvariable", "listMTvariable", null);
			Pick(form, "boxMTfixed", "listMTfixed", "ZB-X090");
			Assert.True(Field<Control>(form, "outputGroup").Visible);
			return form;
		}

		[Fact]
		public void HybridSavesAfterACompressorTypeChangeEmptiedThePickedFixedList() {
			var form = HybridCalculated();
			// the data set has no stream (4M/6M) high-stage models: both MT lists empty
			Field<RadioButton>(form, "radStreamMT").Checked = true;
			Application.DoEvents();
			string file = Path.GetTempFileName();
			try {
				// Saving must succeed with empty MT lists, and the reopened form must keep the
				// stream choice.
				var copy = SaveAndReopen(form, new HybridForm(), file);
				Assert.True(Field<RadioButton>(copy, "radStreamMT").Checked);
				copy.Close();
			} finally {
				File.Delete(file);
			}
			form.Close();
		}

		[Fact]
		public void HybridHidesTheResultsWhenTheLowStageCompressorTypeChanges() {
			var form = HybridCalculated();
			// Changing the low-stage compressor type clears the calculation, so the results must
			// be hidden.
			Field<RadioButton>(form, "radStreamLT").Checked = true;
			Application.DoEvents();
			Assert.False(Field<Control>(form, "outputGroup").Visible);
			form.Close();
		}
	}
}
