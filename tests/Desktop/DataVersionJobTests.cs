/*
 * Checks the data version texts and file statuses against the shipped files in the output folder's
 * Data\CUSTOMER directory. The first two tests use the shared DesktopWiring, so they see the data
 * set it loaded. The third copies every shipped file into a new temporary folder and lowers the
 * version stored in one copy. It then builds its own SelectDataManager and ViewModelFactory over
 * that folder, which leaves the shared wiring's data untouched, and expects that file to be listed
 * first and reported as not OK.
 */
using System;
using System.IO;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using Xunit;

namespace Select.Tests.Desktop {
	/// <summary>
	/// The version information (MainViewModel.GetVersionInfo, the data version texts) and the
	/// data file statuses that the invalid-data dialog lists (MainViewModel's VersionStatus).
	/// </summary>
	[Collection("Desktop")]
	public class DataVersionJobTests {
		/// <summary>
		/// Ends with a separator because file names are appended to it by plain concatenation, as
		/// in DataPath + "header5.DWM".
		/// </summary>
		private static readonly string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CUSTOMER") + Path.DirectorySeparatorChar;
		private readonly DesktopWiring _w;
		public DataVersionJobTests(DesktopWiring w) { _w = w; }

		[Fact]
		public void VersionInfoIsTheLevelAndVersionOfTheDataFiles() {
			// header5.DWM row 0: data level (int16) at byte 0, data version (float) at byte 39
			var header = File.ReadAllBytes(DataPath + "header5.DWM");
			int level = BitConverter.ToInt16(header, 0), version = (int)BitConverter.ToSingle(header, 39);

			var info = _w.VersionManager.GetFullVersionInfo();

			Assert.Equal(level, info.DataLevel);
			Assert.Equal(version, info.DataVersion);
			Assert.Equal(version.ToString(), _w.VersionManager.GetDatabaseRevisionVersion());
			// The level is shown divided by 100 with two decimals and an invariant decimal point,
			// so a level of 250 with version 7 gives "2.50 / 7".
			Assert.Equal((level / 100.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " / " + version, _w.VersionManager.GetDataVersion());
		}

		[Fact]
		public void ShippedFilesAreAllValid() {
			var status = _w.ViewModelFactory.GetInvalidDataFileStatuses();

			Assert.False(status.IsInvalidVersion || status.KeyRequired);
			Assert.NotEmpty(status.FileStatuses);
			var files = Directory.GetFiles(DataPath).Select(Path.GetFileName).ToList();
			Assert.All(status.FileStatuses, f => {
				Assert.Equal("OK", f.Status);
				Assert.Contains(files, name => string.Equals(name, f.DataFile, StringComparison.OrdinalIgnoreCase));
			});
		}

		[Fact]
		public void FileOfAnotherVersionIsListedFirstAndMarksTheDataInvalid() {
			// A new GUID-named folder per run keeps runs from sharing copies; the finally block
			// deletes it even when an assertion fails.
			var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(dir);
			try {
				foreach (var file in Directory.GetFiles(DataPath)) File.Copy(file, dir + Path.GetFileName(file));
				// comp5.DWM row 0 carries its version at byte 67: an older one
				var comp5 = File.ReadAllBytes(dir + "comp5.DWM");
				// Lowering the stored float by 1 is enough to make this copy's version differ from
				// the other files.
				BitConverter.GetBytes(BitConverter.ToSingle(comp5, 67) - 1).CopyTo(comp5, 67);
				File.WriteAllBytes(dir + "comp5.DWM", comp5);
				var data = new SelectDataManager((ISelectData)new global::FileReader.Concrete.SelectData(DataPath, dir));
				// The factory gets the shared repositories and ProjectManager but this test's own
				// data manager, so only the status lookup sees the altered copy.
				var factory = new ViewModelFactory(_w.ProjectRepository, data, _w.UserRepository, _w.ProjectManager, _w.CustomDataRepository, ".");

				var status = factory.GetInvalidDataFileStatuses();

				Assert.True(status.IsInvalidVersion);
				Assert.Equal("comp5.DWM", status.FileStatuses[0].DataFile);
				Assert.NotEqual("OK", status.FileStatuses[0].Status);
				Assert.All(status.FileStatuses.Skip(1), f => Assert.Equal("OK", f.Status));
			} finally {
				Directory.Delete(dir, true);
			}
		}
	}
}
