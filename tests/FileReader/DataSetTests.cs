/*
 * Loads the data set shipped in the program's Data/CUSTOMER folder and checks it. The checks cover
 * version, refrigerants, families, joined side tables, polynomial results at fixed points,
 * selection list sorting, and a failed load when a file is missing. SelectData.Instance serves
 * both as the source for SelectDataManager and for direct calculations. The Conditions helper
 * builds each OpConditions and runs calculateCycle before returning it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileReader.Concrete;
using Select.Tests.Desktop;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests.FileReader {
	public class DataSetTests {
		/// <summary>
		/// Ends with a separator, the same form the temp folder below takes, where file names are
		/// appended by plain concatenation.
		/// </summary>
		private static readonly string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CUSTOMER") + Path.DirectorySeparatorChar;

		[Fact]
		public void ShippedSetLoadsAsTheProgramsLoadIt() {
			var manager = new SelectDataManager((ISelectData)SelectData.Instance);

			Assert.True(manager.SuccessfullyLoaded);
			Assert.Equal("9.90 / 45974", manager.VersionInfo.DataFullVersionInfo);
			// The refrigerant order is part of the check, as is data being present for each.
			Assert.Equal(new[] { "R744", "R134a" }, manager.Refrigerants.Select(r => r.name));
			Assert.All(manager.Refrigerants, r => Assert.True(r.DataAvailable));

			var r744 = manager.GetRefrigerantByDisplayName("R744");
			// R744 models of app range 1 on 50 Hz must include a fixed-speed ZO model of family 69
			// and a variable-speed ZOD model of family 81.
			var lt = manager.Compressors.Where(c => c.refrigerant == r744 && c.appRange == 1 && c.powerSupply.frequency == 50).ToList();
			Assert.Contains(lt, c => c.modelName.StartsWith("ZO") && c.family.index == 69 && !c.isVariableSpeed());
			Assert.Contains(lt, c => c.modelName.StartsWith("ZOD") && c.family.index == 81 && c.isVariableSpeed());
			var tl = manager.Compressors.Where(c => c.isTL()).ToList();
			Assert.Contains(tl, c => c.isVariableSpeed());
			Assert.Contains(tl, c => !c.isVariableSpeed());
			// Every ZB model must be R134a on a three-phase supply.
			Assert.All(manager.Compressors.Where(c => c.modelName.StartsWith("ZB")), c => {
				Assert.Equal("R134a", c.refrigerant.name);
				Assert.Equal(3, c.powerSupply.phases);
			});

			// side tables join their products
			Assert.Equal("ZB-X045", manager.CondensingUnits.Single(u => u.modelName == "UB-X045").comp.modelName);
			Assert.Equal("R134a", manager.GetComponentByIndex(1).refrigerant.name);
			var zo = manager.GetCompressorsByName("ZO-X050").Single();
			// ZO-X050 has exactly one entry in each side table and a 2D drawing.
			Assert.True(zo.MechanicalData.Count == 1 && zo.ElectricalData.Count == 1 && zo.AccessoriesIncluded.Count == 1 && zo.BoMItems.Count == 1 && zo.Drawing2d != null);
			// The Central Europe record has twelve day entries.
			Assert.Equal(12, manager.GetDayNightRecordByLocationName("Central Europe").Days.Length);
		}

		[Fact]
		public void RatedPointGivesThePolynomialValues() {
			var data = SelectData.Instance;
			var lt = data.GetCompressorsByName("ZO-X050").Single();
			// calculate must return NoError before getValue reads the results it stored. The point
			// is -35/-5 with 10 K superheat and no subcooling.
			Assert.Equal(ErrorCode.NoError, lt.calculate(Conditions(lt.refrigerant, -35, -5), ProductClass.Compressor));
			Assert.Equal(5.0, lt.getValue(Params.Capacity), 3);
			Assert.Equal(1.45, lt.getValue(Params.Power), 3);
			Assert.Equal(2.8, lt.getValue(Params.Current), 3);

			// transcritical: the polynomials take the gas cooler pressure (bar) and give mass flow
			var mt = data.GetCompressorsByName("MTC-X200").Single();
			var oc = Conditions(mt.refrigerant, -10, 35);
			// Switching off the condensing temperature makes the cycle use the gas cooler pressure
			// and gas temperature. calculateCycle runs again because Conditions already ran it
			// with 35 °C condensing.
			oc.useCondTemp = false;
			oc.CondensingPressure = 90;
			oc.CoolGasTemperature = 35;
			oc.calculateCycle(mt.refrigerant);
			Assert.Equal(ErrorCode.NoError, mt.calculate(oc, ProductClass.Compressor));
			Assert.Equal(11.5, mt.getValue(Params.Power), 3);
			Assert.Equal(138.0, mt.getValue(Params.MassFlow), 1);
			// Only a range is checked for capacity, while power and mass flow are matched exactly.
			Assert.InRange(mt.getValue(Params.Capacity), 15, 25);
		}

		[Fact]
		public void SelectionListIsSortedOnTheChosenColumn() {
			// This class is not in the Desktop collection, so it builds its own wiring for the
			// project.
			var w = new DesktopWiring();
			w.NewProject().SelectFamilies(69, 81);
			var project = w.ProjectRepository.GetCurrentProject(w.UserId);
			var capacity = new SelectionListColumn(Params.Capacity);
			// Lists the names of the selection list for the project, sorted on capacity ascending
			// or descending.
			Func<bool, string[]> names = descending => SelectData.Instance.GetSelectionList(project, new List<CustomFamilyModel>(), capacity, descending).CompressorData.Select(c => c.Name).ToArray();

			// built family by family: ZO-X034 3.4, ZO-X050 5, ZO-X068 6.8 kW, then ZOD-X060 6 kW
			Assert.Equal(new[] { "ZO-X034", "ZO-X050", "ZOD-X060", "ZO-X068" }, names(false));
			// Descending sorting gives the reverse of the ascending order.
			Assert.Equal(new[] { "ZO-X068", "ZOD-X060", "ZO-X050", "ZO-X034" }, names(true));
		}

		[Fact]
		public void SetWithAFileMissingFailsToLoad() {
			// A unique folder per run so that copies never collide.
			var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(dir);
			try {
				// Every file except crate5.DWM is copied.
				foreach (var file in Directory.GetFiles(DataPath).Where(f => Path.GetFileName(f) != "crate5.DWM")) {
					File.Copy(file, dir + Path.GetFileName(file));
				}
				// A set missing that file must report it was not loaded.
				Assert.False(new SelectData(DataPath, dir).SuccessfullyLoaded);
			} finally {
				// Recursive delete removes the copies even when the assertion fails.
				Directory.Delete(dir, true);
			}
		}

		private static OpConditions Conditions(Refrigerant refrigerant, double evap, double cond) {
			var oc = new OpConditions {
				useEvapTemp = true, useCondTemp = true, EvaporatingTemperature = evap, CondensingTemperature = cond,
				Superheat = 10, Subcooling = 0, useSGR = false, useLiq = false, percentLoaded = 100
			};
			oc.calculateCycle(refrigerant);
			return oc;
		}
	}
}
