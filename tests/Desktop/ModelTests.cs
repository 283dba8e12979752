/*
 * Checks the panels of a selected model against the data model's own results. Each test starts a
 * new project, ticks families, selects a model and changes conditions through DesktopSettings. It
 * then asks ViewModelFactory for a panel and compares the shown values with a compressor fetched
 * from DataManager and calculated directly at the project's stored operating conditions. Shown
 * numbers are parsed with the invariant culture and compared after KRound to two decimal places.
 * The envelope test renders images and counts coloured pixels rather than comparing whole bitmaps.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using SelectBusiness;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>The panels of the selected model, each fetched as MainViewModel.SetupConditions fetches it.</summary>
	[Collection("Desktop")]
	public class ModelTests {
		private readonly DesktopWiring _w;
		public ModelTests(DesktopWiring w) { _w = w; }

		/// <summary>
		/// Each step goes through StatusUpdate, so the returned settings already hold the project's
		/// view of the selection.
		/// </summary>
		private DesktopSettings Selected(string model, params int[] families) {
			var s = _w.NewProject();
			s.SelectFamilies(families);
			s.Select(model);
			return s;
		}

		/// <summary>
		/// Calculates the model outside the view models, giving the reference value that the shown
		/// panels are compared with.
		/// </summary>
		private Compressor Calculated(string model, OpConditions conditions) {
			var compressor = _w.DataManager.GetCompressorsByName(model).Single();
			compressor.calculate(conditions, ProductClass.Compressor);
			return compressor;
		}

		/// <summary>
		/// Parsing with the invariant culture keeps the result independent of the machine's culture
		/// settings.
		/// </summary>
		private static double Number(string text) { return double.Parse(text, CultureInfo.InvariantCulture); }

		[Fact]
		public void TemperaturePresetPutsThePresetConditionsIntoTheProject() {
			var s = Selected("ZO-X050", 69);
			// -30 is set first so the project is known not to match the low temperature preset
			// before the preset is applied.
			s.EvaporatingTemperature = -30;
			s.StatusUpdate();
			Assert.False(s.IsLowTempPreset);

			// SetToLowTempPreset for an R744 compressor outside AHRI: SetToPreset(R744LowTemp)
			_w.ProjectManager.UpdateCurrentProject(s, _w.UserId, _w.UserDetails.Units);
			_w.ProjectManager.SetOpCondsToPreset(DefaultOperatingConditions.R744LowTemp, _w.UserId, _w.UserDetails.Units);
			// Reloads the properties so they show the preset values the project now holds.
			s.SetupConditionsAndFamilies();

			var preset = OpCondsPresetManager.R744LowTempPresets;
			Assert.Equal((decimal)preset.EvapTemp, s.EvaporatingTemperature);
			Assert.Equal((decimal)preset.CondTemp, s.CondensingTemperature);
			Assert.Equal((decimal)preset.SuctSuperheat, s.SuctionSuperheat);
			Assert.True(s.IsLowTempPreset);
			// The shown capacity must equal a fresh calculation at the project's stored conditions
			// after the preset was applied.
			Assert.Equal(Calculated("ZO-X050", _w.ProjectRepository.GetCurrentProject(_w.UserId).OperatingConditions).getValue(Params.Capacity).KRound(Params.Capacity), Number(s.SelectedBaseModel.DataItem1.DisplayValue), 2);
		}

		[Fact]
		public void PerformanceIsTheSelectedModelsCalculation() {
			var s = Selected("ZO-X068", 69);
			s.EvaporatingTemperature = -40;
			s.CondensingTemperature = 5;
			s.StatusUpdate();

			var performance = _w.ViewModelFactory.GetPerformanceForCurrentProject(_w.UserId).PerformanceData;
			var compressor = Calculated("ZO-X068", _w.ProjectRepository.GetCurrentProject(_w.UserId).OperatingConditions);
			Assert.Equal("ZO-X068", performance.Single(p => p.Name == "[key.Compressor]").Value);
			foreach (var (key, param) in new[] { ("[key.Capacity]", Params.Capacity), ("[key.Power]", Params.Power), ("[key.CurrentAt]", Params.Current), ("[key.SuctionMassFlow]", Params.MassFlow) }) {
				var value = performance.Single(p => p.Name.StartsWith(key)).Value;
				// Values are converted from SI into the user's units and rounded for the parameter
				// before comparison, as the panel shows them.
				Assert.Equal(UnitConversions.ConvertFromSI(compressor.getValue(param), param, _w.UserDetails.Units).KRound(param), Number(value), 2);
			}
		}

		[Fact]
		public void TablesHoldTheModelAtEachTablePoint() {
			var s = Selected("ZO-X050", 69);
			var tables = _w.ViewModelFactory.GetTablesForCurrentProject(_w.UserId);
			var capacity = tables.Tables.Single(t => t.DisplayName == "Capacity");

			var conditions = new OpConditions(_w.ProjectRepository.GetCurrentProject(_w.UserId).OperatingConditions);
			// the envelope's evaporating range in 5 K steps, one row per condensing temperature
			Assert.Equal(new[] { -50.0, -45, -40, -35, -30, -25, -20 }, capacity.ColumnHeaderValues);
			// Every third row and every second column are sampled; the columns checked are 0, 2, 4
			// and 6, that is -50, -40, -30 and -20.
			for (int row = 0; row < capacity.RowHeaderValues.Count; row += 3) {
				for (int column = 0; column < capacity.ColumnHeaderValues.Count; column += 2) {
					conditions.EvaporatingTemperature = capacity.ColumnHeaderValues[column];
					conditions.CondensingTemperature = capacity.RowHeaderValues[row];
					// The cycle is recalculated for R744 after both temperatures change, before
					// the model is calculated at that point.
					conditions.calculateCycle(_w.DataManager.GetRefrigerantByDisplayName("R744"));
					Assert.Equal(Calculated("ZO-X050", conditions).getValue(Params.Capacity).KRound(Params.Capacity), Number(capacity.RowData[row].RowValues[column]), 2);
				}
			}

			// SetOperatingConditionsFromTable: a click on a cell makes it the operating point
			_w.ProjectManager.SetEvapTempAndCondTemp(_w.UserId, capacity.ColumnHeaderValues[1], capacity.RowHeaderValues[2], _w.UserDetails.Units);
			s.SetupConditionsAndFamilies();
			Assert.Equal((decimal)capacity.ColumnHeaderValues[1], s.EvaporatingTemperature);
			Assert.Equal((decimal)capacity.RowHeaderValues[2], s.CondensingTemperature);
			Assert.Equal(capacity.RowData[2].RowValues[1], s.SelectedBaseModel.DataItem1.DisplayValue);
			var clicked = _w.ViewModelFactory.GetTablesWithNewlySelectedCellForCurrentProject(_w.UserId, tables).Tables.Single(t => t.DisplayName == "Capacity");
			// The clicked cell is reported as (row, column), hence (2, 1) for row 2 and column 1.
			Assert.Equal((2, 1), (clicked.OpCondsRow, clicked.OpCondsColumn));
		}

		[Fact]
		public void EnvelopeKeyAndImageShowTheModelsEnvelopes() {
			var s = Selected("ZO-X050", 69);
			var compressor = _w.DataManager.GetCompressorsByName("ZO-X050").Single();
			var key = _w.ViewModelFactory.GetEnvelopeKeyForCurrentProject(_w.UserId);
			Assert.Equal(compressor.EnvelopeList(99).Select(e => e.EnvelopeName), key.EnvelopeKeys.Select(k => k.KeyName));
			Assert.True(key.ConditionsInsideEnvelope);
			// GenerateEnvelopeImage: the key's visibility switches decide which envelopes are drawn
			var index = key.EnvelopeKeys.Single().EnvelopeIndex;
			// Drawing the envelope visibly must colour more than 100 sampled pixels more than
			// drawing it hidden.
			Assert.True(ColouredPixels(EnvelopeImage(index, true)) > ColouredPixels(EnvelopeImage(index, false)) + 100);

			// -55 lies below the envelope's lowest evaporating temperature of -50, so the point
			// falls outside it.
			s.EvaporatingTemperature = -55;
			s.StatusUpdate();
			Assert.False(_w.ViewModelFactory.GetEnvelopeKeyForCurrentProject(_w.UserId).ConditionsInsideEnvelope);

			// a transcritical model: its envelope is in gas cooler pressure
			s = Selected("MTC-X200", 70);
			_w.ProjectManager.UpdateCurrentProject(s, _w.UserId, _w.UserDetails.Units);
			_w.ProjectManager.SetOpCondsToPreset(DefaultOperatingConditions.R744MedTemp, _w.UserId, _w.UserDetails.Units);
			key = _w.ViewModelFactory.GetEnvelopeKeyForCurrentProject(_w.UserId);
			Assert.True(key.IsTranscrit && key.ConditionsInsideEnvelope);
			// For a transcritical model the key's Cond carries the condensing pressure rather than
			// a temperature.
			Assert.Equal(_w.ProjectRepository.GetCurrentProject(_w.UserId).OperatingConditions.CondensingPressure, key.Cond);
		}

		private Bitmap EnvelopeImage(int envelopeIndex, bool visible) {
			// The dictionary sets the visibility of the one envelope by index; the image is 640 by
			// 480 on white.
			var image = _w.EnvelopeBitmapGenerator.GetEnvelopeImageForCurrentProject(_w.UserId, 640, 480, Color.White, new Font("Arial", 12, GraphicsUnit.Pixel), null, true, new Dictionary<int, bool> { { envelopeIndex, visible } });
			Assert.Equal(new Size(640, 480), image.Size);
			return image;
		}

		/// <summary>
		/// Samples every second pixel in both directions, 320 by 240 points for a 640 by 480 image,
		/// and counts those whose red, green and blue differ. White, black and greys are not
		/// counted.
		/// </summary>
		private static int ColouredPixels(Bitmap image) {
			int count = 0;
			for (int x = 0; x < image.Width; x += 2)
				for (int y = 0; y < image.Height; y += 2) {
					var c = image.GetPixel(x, y);
					if (c.R != c.G || c.G != c.B) count++;
				}
			// The bitmap is disposed here, so a caller must not use it after counting.
			image.Dispose();
			return count;
		}

		[Fact]
		public void TechnicalDataAccessoriesMotorCodesAndDrawingComeFromTheModelsRecords() {
			Selected("ZO-X050", 69);
			var compressor = _w.DataManager.GetCompressorsByName("ZO-X050").Single();
			var vmf = _w.ViewModelFactory;

			var tech = vmf.GetTechnicalDataForCurrentProject(_w.UserId);
			Assert.Equal(compressor.MechanicalData.Select(d => d.Header.Index.ToString()), tech.MechanicalData.Select(d => d.Name));
			Assert.Equal(compressor.MechanicalData.Select(d => d.SortValue), tech.MechanicalData.Select(d => Number(d.Value)));
			Assert.Equal(compressor.ElectricalData.Select(d => d.SortValue), tech.ElectricalData.Select(d => Number(d.Value)));

			var accessories = vmf.GetAccessoriesForCurrentProject(_w.UserId);
			Assert.Equal(compressor.AccessoriesIncluded.Select(a => a.TransKey.ToString()), accessories.AccessoriesIncluded.Select(a => a.Value));

			var motorCodes = vmf.GetMotorCodesForCurrentProject(_w.UserId);
			// Single expects the model to have exactly one motor code.
			Assert.Equal(compressor.MotorCodes.Select(m => m.name), motorCodes.Select(m => m.MotorCode));
			Assert.Equal(compressor.powerSupply.name, motorCodes.Single().PowerSupply);

			var drawing = vmf.GetDrawingForCurrentProject(_w.UserId);
			Assert.Equal(compressor.Drawing2d.Name, drawing.DisplayName);
			Assert.Equal(compressor.Drawing2d.FileName, drawing.FileName);
		}

		[Fact]
		public void BillOfMaterialListsTheComponentsParts() {
			var s = _w.NewProject();
			// The view is switched first so the refrigerant list and family sections are the ones
			// for components.
			s.SetView(ProductGroup.Components);
			// Only R134a stays ticked; the ticks take effect with the StatusUpdate inside
			// SelectFamilies.
			foreach (var r in s.RefrigerantList) r.IsSelected = r.Name == "R134a";
			s.SelectFamilies(2001);
			s.Select("TX-X1");

			var bom = _w.ViewModelFactory.GetBillOfMaterial(_w.UserId);
			// Component 1 is expected to carry exactly one bill of material item.
			var part = _w.DataManager.GetComponentByIndex(1).BoMItems.Single();
			Assert.True(bom.IsAvailable);
			Assert.Equal(new[] { part.ItemNumber }, bom.Tables.Single(t => t.Category == part.Category).Items.Select(i => i.PCN));
			// Every category other than the part's must come out empty.
			Assert.All(bom.Tables.Where(t => t.Category != part.Category), t => Assert.Empty(t.Items));
		}
	}
}
