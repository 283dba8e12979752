/*
 * Round-trips a list of recent files through the string form kept in settings, checking that
 * entries whose files no longer exist are dropped on reading and that name, full path and access
 * time survive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelectDesktop.Tools;
using Xunit;

namespace Tests.SelectDesktop
{
    public class RecentFilesTests
    {
        [Fact]
        public void RecentFilesSurviveTheSettingStringAndDropMissingFiles()
        {
            // The program's paths are Windows paths; MONO_IOMAP maps the backslashes here.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var existing = (folder + "/project.sd8").Replace('/', '\\');
            // Only the first path gets a file on disk; this one stays absent so reading must
            // filter it out.
            var missing = (folder + "/gone.sd8").Replace('/', '\\');
            File.WriteAllText(existing, string.Empty);
            try
            {
                var accessed = new DateTime(2020, 5, 1, 12, 0, 0);
                var stored = RecentFilesHandler.StringifyRecentFiles(new List<RecentFile>
                {
                    new RecentFile(existing, accessed),
                    new RecentFile(missing, accessed)
                });

                var read = RecentFilesHandler.DeStringifyRecentFiles(stored);

                Assert.Single(read);
                // FileName holds only the name part of the full path.
                Assert.Equal("project.sd8", read[0].FileName);
                Assert.Equal(existing, read[0].FullFileName);
                Assert.Equal(accessed, read[0].LastAccessed);
            }
            finally
            {
                // The recursive delete also removes the file created inside the temporary folder.
                Directory.Delete(folder, true);
            }
        }
    }
}
