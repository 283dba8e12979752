using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using SelectBusiness;

namespace FileReader
{
    /// <summary>
    /// Folder locks and file copies for the data and language folders shared by several program
    /// instances. A lock is a marker file inside the folder; while it exists, another instance is
    /// writing there.
    /// </summary>
    public static class FileValidator
    {
        private const string LOCK_FILE = "folder.lock";

        private static string LockFile(string folderPath)
        {
            return Path.Combine(folderPath, LOCK_FILE);
        }

        public static bool LockExists(string folderPath)
        {
            return !string.IsNullOrEmpty(folderPath) && File.Exists(LockFile(folderPath));
        }

        /// <summary>
        /// Creates the folder if needed and writes the lock. False when it cannot be written.
        /// </summary>
        public static bool CreateLock(string folderPath)
        {
            try
            {
                Directory.CreateDirectory(folderPath);
                File.WriteAllText(LockFile(folderPath), DateTime.Now.ToString("o"));
                return true;
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }
        }

        /// <summary>
        /// True when no lock remains on the folder, also when there was none.
        /// </summary>
        public static bool ClearLock(string folderPath)
        {
            try
            {
                if (LockExists(folderPath))
                {
                    File.Delete(LockFile(folderPath));
                }
                return true;
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
                return false;
            }
        }

        public static bool ClearLocks(string[] folderPaths)
        {
            // Every lock is tried, even after one fails.
            return folderPaths.Select(ClearLock).ToList().All(cleared => cleared);
        }

        /// <summary>
        /// True when a file of the source folder is absent from the destination folder. A missing
        /// source folder has nothing to miss.
        /// </summary>
        public static bool FilesMissing(string sourcePath, string destPath)
        {
            return SourceFiles(sourcePath).Any(file => !File.Exists(Path.Combine(destPath, Path.GetFileName(file))));
        }

        /// <summary>
        /// Copies the source files missing from the destination, under a lock on the destination.
        /// With verify, files that are present but differ from the source are copied again too.
        /// </summary>
        public static void EnsureDataFilesExist(string sourcePath, string destPath, bool verify)
        {
            if (!CreateLock(destPath))
            {
                return;
            }
            try
            {
                foreach (var file in SourceFiles(sourcePath))
                {
                    var target = Path.Combine(destPath, Path.GetFileName(file));
                    if (!File.Exists(target) || (verify && GetSHA1Hash(file) != GetSHA1Hash(target)))
                    {
                        File.Copy(file, target, true);
                    }
                }
            }
            catch (Exception exception)
            {
                exception.ToDebugLog();
            }
            finally
            {
                ClearLock(destPath);
            }
        }

        /// <summary>
        /// Lower-case hex SHA-1 of the file's content.
        /// </summary>
        public static string GetSHA1Hash(string filePath)
        {
            using (var sha1 = SHA1.Create())
            using (var stream = File.OpenRead(filePath))
            {
                return string.Concat(sha1.ComputeHash(stream).Select(b => b.ToString("x2")));
            }
        }

        private static string[] SourceFiles(string sourcePath)
        {
            if (string.IsNullOrEmpty(sourcePath) || !Directory.Exists(sourcePath))
            {
                return new string[0];
            }
            return Directory.GetFiles(sourcePath).Where(file => Path.GetFileName(file) != LOCK_FILE).ToArray();
        }
    }
}
