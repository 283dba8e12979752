/*
 * Tests run the desktop repositories end to end against real files in a throwaway config folder.
 * The constructor makes a temporary folder with a Select8 subfolder and points XDG_CONFIG_HOME at
 * it, and Dispose restores the old value and deletes the folder. xUnit builds a new class instance
 * for each test, so each test starts on its own empty folder. Each test writes through one
 * DesktopWiring, then reads back through a second wiring or a new CustomDataFileRepository, so the
 * assertions only pass for what reached disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataManager.Concrete;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using Select.Tests.Desktop;
using Xunit;

namespace Select.Tests.DataManager {
	/// <summary>
	/// The desktop repositories wired as 008's MainViewModel wires them. Their files lie under
	/// ApplicationData (Mono: $XDG_CONFIG_HOME) + the UserDetailsPath / CustomDataPath settings.
	/// </summary>
	public class DesktopRepositoryTests : IDisposable {
		/// <summary>
		/// A fresh folder per test instance; the "N" format gives 32 hex digits without dashes, so
		/// the name is safe as a path segment.
		/// </summary>
		private readonly string _appData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Captured before the constructor overwrites the variable, so Dispose can put back
		/// whatever the test run had, including null when it was unset.
		/// </summary>
		private readonly string _previousAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
		/// <summary>
		/// A random user for tests that drive the managers directly; other tests use the wiring's
		/// own UserId.
		/// </summary>
		private readonly Guid _userId = Guid.NewGuid();

		public DesktopRepositoryTests() {
			// The subfolder exists before any wiring is built, so the first repository that
			// resolves ApplicationData finds it in place.
			Directory.CreateDirectory(Path.Combine(_appData, "Select8"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _appData);
		}

		public void Dispose() {
			// The variable is restored before the folder goes, so nothing later resolves the
			// deleted path.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previousAppData);
			Directory.Delete(_appData, true);
		}

		[Fact]
		public void ProjectSavedToAFileLoadsBackWithItsConditionsAndSelection() {
			// The project is built in one wiring, saved to an .sd8 file, and loaded into a second
			// wiring with its own new project, so the checks only pass if the values came from the
			// file.
			var desktop = new DesktopWiring();
			var file = Path.Combine(_appData, "cold store.sd8");
			var settings = desktop.NewProject();
			settings.SelectFamilies(69);
			settings.Select("ZO-X050");
			var compressor = desktop.DataManager.GetCompressorsByName("ZO-X050").Single();
			desktop.ProjectManager.SetEvapTempAndCondTemp(desktop.UserId, -32, -8, MeasurementUnits.SI);
			desktop.ProjectManager.SaveProjectDetails(new ProjectDetailsViewModel { Title = "Cold store", Country = "DE" }, desktop.UserId);
			desktop.ProjectFileStoreManager.SaveProject(desktop.UserId, file);

			var other = new DesktopWiring();
			// Gives the second wiring a current project for LoadProject to replace.
			other.NewProject();
			other.ProjectFileStoreManager.LoadProject(other.UserId, file);

			var project = other.ProjectRepository.GetCurrentProject(other.UserId);
			// The temperatures were set in SI above, so they must come back as the same SI numbers
			// to six decimals.
			Assert.Equal(-32, project.EvaporatingTemp.Value, 6);
			Assert.Equal(-8, project.CondensingTemp.Value, 6);
			Assert.Equal(ProductGroup.Compressors, project.View);
			// The index of the model found by name in the first wiring must equal the base model
			// stored in the loaded project, which shows the selection survived the file.
			Assert.Equal(compressor.index, other.ProjectManager.BaseModelIndexForCurrentProject(other.UserId));
			Assert.Equal("Cold store", other.ProjectManager.GetProjectDetails(other.UserId).Title);
		}

		[Fact]
		public void AFileThatIsNoProjectIsRefusedAndTheCurrentProjectStays() {
			var desktop = new DesktopWiring();
			var file = Path.Combine(_appData, "notes.sd8");
			// Plain text with the project extension, so only the content can make the load fail.
			File.WriteAllText(file, "not a project");
			desktop.ProjectFileStoreManager.NewProject(_userId);
			desktop.ProjectManager.SaveProjectDetails(new ProjectDetailsViewModel { Title = "Kept", Country = "DE" }, _userId);

			// ThrowsAny accepts any exception type; the test only needs the load to fail and the
			// current project's title to stay "Kept".
			Assert.ThrowsAny<Exception>(() => desktop.ProjectFileStoreManager.LoadProject(_userId, file));
			Assert.Equal("Kept", desktop.ProjectManager.GetProjectDetails(_userId).Title);

			// a file holding another type: the type is refused before anything of it is made
			using (var stream = File.Create(file)) {
				new BinaryFormatter().Serialize(stream, new NotAProject());
			}
			// Reset after serializing and just before the load, so the counter counts only objects
			// the load itself builds; it is static, so earlier tests could also have raised it.
			NotAProject.Made = 0;
			Assert.ThrowsAny<Exception>(() => desktop.ProjectFileStoreManager.LoadProject(_userId, file));
			// Zero shows the load refused the file's type before any instance was deserialized.
			Assert.Equal(0, NotAProject.Made);
			Assert.Equal("Kept", desktop.ProjectManager.GetProjectDetails(_userId).Title);
		}

		[Serializable]
		private class NotAProject {
			/// <summary>
			/// Raised by the OnDeserialized callback, which the BinaryFormatter runs once for each
			/// object it finishes building.
			/// </summary>
			public static int Made;

			[OnDeserialized]
			private void Deserialized(StreamingContext context) { Made++; }
		}

		[Fact]
		public void CustomFamilyTableAndLoadsAreKeptInTheCustomDataFiles() {
			var desktop = new DesktopWiring();
			var zo = desktop.DataManager.GetCompressorsByName("ZO-X050").Single();
			// The available base models for the compressor's refrigerant and power supply; the
			// test later uses models[0] and models[1], so this list needs at least two entries.
			var models = desktop.ViewModelFactory.GetAvailableBaseModels(zo.refrigerant.index, zo.powerSupply.index, ProductGroup.Compressors);
			var family = new CustomFamilyViewModel { ID = Guid.NewGuid(), Name = "Freezers" };
			family.AddModel(models[0]);
			desktop.CustomDataManager.CreateCustomFamilyForUser(_userId, family);
			var table = new CustomTableViewModel(_userId, MeasurementUnits.SI, false, "Low temp");
			desktop.CustomDataManager.CreateCustomTableForUser(_userId, table);
			var loads = new CustomLoadsViewModel { UserId = _userId, Location = "Central Europe" };
			loads.Intervals.Add(new CustomLoadIntervalViewModel { DayLoad = 4.5m, NightLoadPercentage = 0.5m });
			loads.Intervals.Add(new CustomLoadIntervalViewModel { DayLoad = 6m, NightLoadPercentage = 0.25m });
			desktop.CustomDataManager.UpdateCustomLoads(loads);
			// Only the loads get an explicit save here; the family and the table are read back
			// below right after their Create calls.
			desktop.CustomDataManager.SaveCustomLoadsData();

			// A new repository reads the files fresh, with no state shared with the wiring that
			// wrote them.
			var reread = new CustomDataFileRepository();
			var storedFamily = reread.GetCustomFamiliesForUser(_userId).Single();
			Assert.Equal("Freezers", storedFamily.Name);
			Assert.Equal(new[] { models[0].Index }, storedFamily.BaseModelIndexes);
			var storedTable = reread.GetCustomTablesForUser(_userId, MeasurementUnits.SI, false).Single();
			Assert.Equal(table.ID, storedTable.ID);
			Assert.Equal("Low temp", storedTable.Name);
			// The table was made without columns, and the test expects a new SI table to be stored
			// with a column start of -25.
			Assert.Equal(-25, storedTable.ColumnStart);
			var storedLoads = reread.GetCustomLoadsForLocation(_userId, "Central Europe");
			// The intervals were given as decimals (4.5m, 6m) and come back as doubles from the
			// file.
			Assert.Equal(new[] { 4.5, 6 }, storedLoads.DayLoads);
			Assert.Equal(new[] { 0.5, 0.25 }, storedLoads.NightLoadPercentages);

			// rename the family and the table as 008's editors do, add a model, drop the loads
			var editor = new DesktopWiring();
			// A new wiring loads the stored family back as a view model, as an editor would start
			// from disk.
			var familyVm = editor.ViewModelFactory.GetCustomFamiliesForUser(_userId).Single();
			familyVm.Name = "Cabinets";
			familyVm.AddModel(models[1]);
			editor.CustomDataManager.UpdateCustomFamily(familyVm);
			editor.CustomDataManager.SaveCustomFamilyData();
			var tableVm = editor.ViewModelFactory.GetCustomTablesForUser(_userId, MeasurementUnits.SI, false).CustomTables.Single();
			tableVm.Name = "Cabinet table";
			editor.CustomDataManager.UpdateCustomTable(tableVm);
			editor.CustomDataManager.DeleteCustomLoadsForLocation(_userId, "Central Europe");
			editor.CustomDataManager.SaveCustomLoadsData();

			reread = new CustomDataFileRepository();
			storedFamily = reread.GetCustomFamiliesForUser(_userId).Single();
			Assert.Equal("Cabinets", storedFamily.Name);
			Assert.Equal(new[] { models[0].Index, models[1].Index }, storedFamily.BaseModelIndexes);
			// This overload takes only the user, so it finds the table whatever its units; Single
			// also proves the rename did not add a second table.
			Assert.Equal("Cabinet table", reread.GetCustomTablesForUser(_userId).Single().Name);
			// A deleted location returns null, not an empty set of loads.
			Assert.Null(reread.GetCustomLoadsForLocation(_userId, "Central Europe"));

			// Deletes get no save call, yet the fresh repository below must find no family and no
			// table.
			editor.CustomDataManager.DeleteCustomFamily(_userId, familyVm.ID);
			editor.CustomDataManager.DeleteCustomTable(_userId, tableVm.ID);
			reread = new CustomDataFileRepository();
			Assert.Empty(reread.GetCustomFamiliesForUser(_userId));
			Assert.Empty(reread.GetCustomTablesForUser(_userId));
		}

		[Fact]
		public void UserDetailsAreSavedAndLoadedBack() {
			// Three separate wirings fetch, save and load the details, so only the file carries
			// data between them.
			var details = new DesktopWiring().UserManager.GetUserDetails(_userId);
			details.FirstName = "Ada";
			details.Company = "Cold Stores Ltd";
			details.Country = "GB";
			details.Units = MeasurementUnits.Imperial;
			new DesktopWiring().UserManager.SaveUserDetails(details, details.UserId);

			var loaded = new DesktopWiring().UserManager.GetUserDetails(details.UserId);
			// The id handed out by GetUserDetails must survive the round trip along with the other
			// fields.
			Assert.Equal(details.UserId, loaded.UserId);
			Assert.Equal("Ada", loaded.FirstName);
			Assert.Equal("Cold Stores Ltd", loaded.Company);
			Assert.Equal("GB", loaded.Country);
			Assert.Equal(MeasurementUnits.Imperial, loaded.Units);
		}
	}
}
