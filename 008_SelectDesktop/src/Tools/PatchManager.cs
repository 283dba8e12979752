/*
 * Discovers data patch folders and records their visibility. GetPatches scans one folder for
 * subfolders named after the build configuration and required data level, turns each into a
 * DataPatchOption and reads the optional patch-info.txt inside it; PatchCount runs it over the
 * user folder and then the public one. UpdatePatchVisibility writes the other way, adding or
 * removing a Hidden marker in that same file for patches whose availability was toggled, so the
 * next scan reports them hidden or visible.
 */
using FileReader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using SelectConfiguration;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Tools
{
    public static class PatchManager
    {
        public static int PatchCount(string userDataFolder, string publicDataFolder)
        {
            List<DataPatchOption> allPatches = new List<DataPatchOption>();
            // The user folder is read first and its folder names become exclusions for the public
            // scan, so a patch present in both places counts once.
            allPatches.AddRange(GetPatches(userDataFolder, string.Empty, string.Empty, new string[] { }));
            allPatches.AddRange(GetPatches(publicDataFolder, string.Empty, string.Empty,
                    allPatches.Select(p => p.FolderName).ToArray()));
            return allPatches.Count;
        }

        public static List<DataPatchOption> GetPatches(
            string sourceFolder, string prependToName, string appendToName,
            string[] exclusions)
        {
            List<DataPatchOption> patches = new List<DataPatchOption>();
            // The pattern is configuration_level_*, e.g. Cfg_5_* when the configuration reads Cfg
            // and the level is 5.
            var externalFolders = Directory.GetDirectories(sourceFolder, string.Format("{0}_{1}_*",
                            Config.BuildConfiguration.ToString(), SelectReader.GetRequiredDataLevel()));
            if (externalFolders.Length > 0)
            {
                foreach (string fullname in externalFolders)
                {
                    // Keeps only the last path segment, the folder's own name, which is also what
                    // exclusions are compared against.
                    string folder = fullname.Remove(0, fullname.LastIndexOf('\\') + 1);
                    if (!exclusions.Contains(folder))
                    {
                        var folderParts = folder.Split('_');
                        // Names with more or fewer than four underscore-separated parts are
                        // skipped. For Cfg_5_Main_B the key becomes the prefix, then 5 / Main - B,
                        // then the suffix.
                        if (folderParts.Length == 4)
                        {
                            DataPatchOption p = new DataPatchOption()
                            {
                                Key = prependToName + folderParts[1] + " / " + folderParts[2] + " - " + folderParts[3] + appendToName,
                                FolderName = folder,
                                OriginPath = fullname,
                                IsPublic = false,
                                IsDefault = false,
                            };
                            // A patch-info.txt marks the patch deletable; it is hidden when any
                            // trimmed line is exactly Hidden.
                            if (File.Exists(fullname + "\\patch-info.txt"))
                            {
                                p.IsDeletable = true;
                                var lines = File.ReadAllLines(fullname + "\\patch-info.txt");
                                p.IsHidden = lines.Any(i => i.Trim() == "Hidden");
                            }
                            else
                            {
                                p.IsDeletable = false;
                                p.IsHidden = false;
                            }
                            patches.Add(p);
                        }
                    }

                }
            }
            return patches;
        }

        public static void UpdatePatchVisibility(IList<DataPatchViewModel> patches, string userDataFolder, string publicDataFolder)
        {
            // Only patches whose availability differs from the value they were loaded with are
            // written, each in both folders; the helper skips a folder that lacks the patch.
            foreach (var patch in patches.Where(p => p.IsAvailable != p.IsAvailableOriginalValue))
            {
                UpdatePatchVisibility(patch, userDataFolder);
                UpdatePatchVisibility(patch, publicDataFolder);
            }
        }

        private static void UpdatePatchVisibility(DataPatchViewModel patch, string folderPath)
        {
            var folder = Path.Combine(folderPath, patch.FolderName);
            if (Directory.Exists(folder))
            {
                var infoFile = folder + "\\patch-info.txt";
                if (File.Exists(infoFile))
                {
                    // Contains matches Hidden anywhere in the text, while GetPatches looks for a
                    // whole line; Replace removes every occurrence and the remainder is written
                    // back trimmed.
                    string info = File.ReadAllText(infoFile).Trim();
                    if (info.Contains("Hidden") && patch.IsAvailable)
                    {
                        info = info.Replace("Hidden", string.Empty);
                        File.WriteAllText(infoFile, info.Trim());
                    }
                    else if (!info.Contains("Hidden") && !patch.IsAvailable)
                    {
                        // Appended on a new line so GetPatches sees it as a line of its own.
                        File.AppendAllText(infoFile, "\r\nHidden");
                    }
                }
                else if (!patch.IsAvailable)
                {
                    // Creating the file to hide a patch also makes GetPatches report that patch as
                    // deletable.
                    File.WriteAllText(infoFile, "Hidden");
                }
            }
        }
    }
}
