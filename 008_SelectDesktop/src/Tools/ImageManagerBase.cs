/*
 * Defines the local image store under the shared Common Documents folder plus the ImagePath
 * setting, with 2D, 3D and PR folders and a Download folder holding the same three. The
 * constructor creates any missing folders, so derived classes can use the paths without checking.
 * GetPath and GetDownloadPath map a kind string to a folder, and SHA1CheckSum hashes a file with
 * the same retry loop the derived loaders use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Security.Cryptography;
using SelectConfiguration;

namespace SelectDesktop.Tools
{
    public abstract class ImageManagerBase
    {
        protected const int LoadTimeout = 2500;

        protected const int MinLoadAttempts = 10;

        /// <summary>
        /// A SHA-1 hash is 20 bytes, which SHA1CheckSum writes as 40 hex digits.
        /// </summary>
        protected const int ChecksumLength = 40;

        protected static string CommonDataPath
        {
            // Plain string joins: the subfolder names are appended directly, so path separators
            // must come from the ImagePath setting's value.
            get { return  Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + Config.GetSetting("ImagePath"); }
        }

        protected static string Drawings2DPath
        {
            get { return CommonDataPath + "2D\\"; }
        }

        protected static string Drawings3DPath
        {
            get {  return CommonDataPath + "3D\\"; }
        }

        protected static string PhotoRealismPath
        {
            get {  return CommonDataPath + "PR\\"; }
        }

        protected static string Drawings2DDownloadPath
        {
            get { return CommonDataPath + "Download\\2D\\"; }
        }

        protected static string Drawings3DDownloadPath
        {
            get { return CommonDataPath + "Download\\3D\\"; }
        }

        protected static string PhotoRealismDownloadPath
        {
            get {  return CommonDataPath + "Download\\PR\\"; }
        }

        protected ImageManagerBase()
        {
            VerifyFolders();
        }

        /// <summary>
        /// Each folder is created only if missing, so repeated calls, such as the base and derived
        /// constructors both running this, change nothing once the tree exists.
        /// </summary>
        protected void VerifyFolders()
        {
            if (!Directory.Exists(CommonDataPath))
                Directory.CreateDirectory(CommonDataPath);

            if (!Directory.Exists(Drawings2DPath))
                Directory.CreateDirectory(Drawings2DPath);

            if (!Directory.Exists(Drawings3DPath))
                Directory.CreateDirectory(Drawings3DPath);

            if (!Directory.Exists(PhotoRealismPath))
                Directory.CreateDirectory(PhotoRealismPath);

            if (!Directory.Exists(Drawings2DDownloadPath))
                Directory.CreateDirectory(Drawings2DDownloadPath);

            if (!Directory.Exists(Drawings3DDownloadPath))
                Directory.CreateDirectory(Drawings3DDownloadPath);

            if (!Directory.Exists(PhotoRealismDownloadPath))
                Directory.CreateDirectory(PhotoRealismDownloadPath);
        }

        /// <summary>
        /// Any other kind, including null, falls back to the root data folder.
        /// </summary>
        public string GetPath(string subKind)
        {
            switch (subKind)
            {
                case "PR":
                    return PhotoRealismPath;

                case "2D":
                    return Drawings2DPath;

                case "3D":
                    return Drawings3DPath;
            }

            return CommonDataPath;
        }

        public string GetDownloadPath(string subKind)
        {
            switch (subKind)
            {
                case "PR":
                    return PhotoRealismDownloadPath;

                case "2D":
                    return Drawings2DDownloadPath;

                case "3D":
                    return Drawings3DDownloadPath;
            }

            // Unknown kinds get the root data folder, not a Download subfolder.
            return CommonDataPath;
        }

        protected string SHA1CheckSum(string filePath)
        {
            var loadAttempt = 0;
            var sw = new Stopwatch();
            sw.Start();

            // Runs while fewer than 10 attempts have been made or less than 2500 ms has passed, so
            // it tries at least 10 times and keeps retrying until 2.5 s is up, with no pause
            // between tries.
            while (loadAttempt < MinLoadAttempts || sw.ElapsedMilliseconds < LoadTimeout)
            {
                try
                {
                    using (var sha1 = SHA1.Create())
                    {
                        using (Stream stream = File.OpenRead(filePath))
                        {
                            // SoapHexBinary prints uppercase hex; lowering it gives a 40-character
                            // lowercase string.
                            return new SoapHexBinary(sha1.ComputeHash(stream)).ToString().ToLower();
                        }
                    }
                }
                catch { }
                loadAttempt++;
            }

            sw.Stop();
            // An empty string means every attempt failed, for example because the file stayed
            // locked or missing.
            return string.Empty;
        }
    }
}
