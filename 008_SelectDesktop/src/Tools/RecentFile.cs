/*
 * Stores recently opened files as one string of bracketed records, each holding name, directory
 * and last-access ticks separated by pipes, and reads them back, dropping entries whose file no
 * longer exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace SelectDesktop.Tools
{
    public class RecentFile {

        public string FileName { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Path keeps its trailing backslash, so plain concatenation rebuilds the full name.
        /// </summary>
        public string FullFileName { get { return Path + FileName; } }
        public DateTime LastAccessed { get; set; }

        public RecentFile(string fullFileName, DateTime accessed) {
            // With no backslash the index is -1, giving an empty Path and the whole string as
            // FileName.
            int lastIndexOfPathBreak = fullFileName.LastIndexOf("\\");
            Path = fullFileName.Substring(0, lastIndexOfPathBreak + 1);
            FileName = fullFileName.Substring(lastIndexOfPathBreak + 1);
            LastAccessed = accessed;
        }

        public RecentFile(string fileData) {
            var parts = fileData.Replace("[", string.Empty).Replace("]", string.Empty).Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            // Any other part count leaves the properties unset; an unparsable tick value becomes
            // 0, which is DateTime.MinValue.
            if (parts.Length == 3) {
                FileName = parts[0];
                Path = parts[1];
                long ticks = 0;
                long.TryParse(parts[2], out ticks);
                LastAccessed = new DateTime(ticks);
            }
        }

        public string Stringify() {
            return "[" + FileName + "|" + Path + "|" + LastAccessed.Ticks.ToString() + "]";
        }
    }

    public static class RecentFilesHandler {

        public static List<RecentFile> DeStringifyRecentFiles(string recentFiles) {
            Regex regex = new Regex("\\[[^\\]]*\\]");
            List<RecentFile> _recentFiles = new List<RecentFile>();
            foreach (var m in regex.Matches(recentFiles)) {
                RecentFile file = new RecentFile(m.ToString());
                // Records that failed to parse have a null name and path, so their full name is
                // empty and they are dropped here as well.
                if (File.Exists(file.FullFileName))
                    _recentFiles.Add(file);
            }
            return _recentFiles;
        }

        public static string StringifyRecentFiles(List<RecentFile> files) {
            StringBuilder sb = new StringBuilder();
            foreach (var rf in files) {
                sb.Append(rf.Stringify());
            }
            return sb.ToString();
        }
    }
}
