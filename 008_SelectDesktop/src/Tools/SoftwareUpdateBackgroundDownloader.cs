/*
 * Fetches a software update installer from the update SOAP service into a per-build folder under
 * roaming application data. It resumes from a partly written temp file and checks the result
 * against the server's SHA-1 hash before copying it to Installer\installer.msi. The constructor
 * and DoDownload both look up a download id for the build configuration and the major, minor and
 * build numbers, and InitialiseDownload reconciles the saved record with the server. DoDownload
 * then pulls chunks until the count reaches the size and finishes in CheckDownloadComplete. The
 * static members rebuild the folder path and read the saved XML record without an instance.
 */
using SelectConfiguration;
using SelectDesktop.SoftwareUpdateService;
using System;
using System.IO;

namespace SelectDesktop.Tools
{
    public class SoftwareUpdateBackgroundDownloader : BackgroundDownloaderBase
    {
        /// <summary>
        /// The static helpers below hard-code this same file name, so the two must change together.
        /// </summary>
        protected const string CONFIG_FILE = "software-download-data.xml";

        protected override string ConfigFile
        {
            get { return CONFIG_FILE; }
        }

        /// <summary>
        /// Constructing the object makes several service calls with no try/catch, so unlike
        /// DoDownload it throws if the service is unreachable.
        /// </summary>
        public SoftwareUpdateBackgroundDownloader(Version softwareVersion)
        {
            _softwareVersion = softwareVersion;
            // The AppDataPath setting is concatenated directly between the application data path
            // and the build configuration, so it must carry its own separators.
            _dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";

            SoftwareUpdateServiceSoapClient client = new SoftwareUpdateServiceSoapClient();

            // The inherited setup runs before the id lookup and before either branch below touches
            // the download record.
            ConfirmDataFolder();
            SetupDownloadInfrastructure();

            _downloadId = client.GetAvailableDownloadId(Config.BuildConfiguration.ToString(), softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build);

            // An empty Guid from the service means no update exists for this version.
            DownloadAvailable = _downloadId != Guid.Empty;

            if (DownloadAvailable)
                InitialiseDownload(client);
            else
                ClearDownloadData();
        }

        /// <summary>
        /// Fetches the size, description and hash, adopts the hash if none is stored, and resets
        /// progress when the stored hash differs. An existing temp file sets the resume point to
        /// its length. If that length has reached the size, the file is hashed: a match marks
        /// completion and copies the installer, while a mismatch clears the record and restarts
        /// from zero.
        /// </summary>
        protected void InitialiseDownload(SoftwareUpdateServiceSoapClient client)
        {
            _downloadSize = client.GetDownloadSize(_downloadId);
            string downloadInfo = client.GetDownloadInfo(_downloadId);
            // GetReadySoftwareVersion returns this same CurrentDownloadInfo field when it
            // deserialises the state file.
            _downloadData.CurrentDownloadInfo = downloadInfo;
            string downloadHash = client.GetDownloadHash(_downloadId);

            // A null stored hash means nothing has been recorded yet, so the server hash is
            // adopted and the comparison below cannot differ.
            if (_downloadData.CurrentDownloadHash == null)
            {
                _downloadData.CurrentDownloadHash = downloadHash;
                _downloadedSize = 0;
            }
            SaveDownloadData(_downloadData);

            // A different hash means the server now offers another file, so earlier progress no
            // longer applies.
            if (_downloadData.CurrentDownloadHash != downloadHash)
            {
                ClearDownloadData(downloadHash);
                _downloadedSize = 0;
            }

            // The resume point comes from the temp file's real length. For example, a 300 KB file
            // resumes at byte 307200.
            if (System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                System.IO.FileInfo fInfo = new System.IO.FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                _downloadedSize = fInfo.Length;

                // Only a file at least as long as the server size is hashed, and shorter files are
                // left for DoDownload to append to.
                if (_downloadedSize >= _downloadSize)
                {
                    string locHash = FileReader.FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);

                    if (locHash == downloadHash)
                    {
                        DownloadComplete = true;
                        SaveDownloadData(_downloadData);

                        CreateReadyUpdate();

                        return;
                    }

                    // The record is cleared with the current hash and the count zeroed, so
                    // DoDownload's loop runs from byte zero.
                    ClearDownloadData(downloadHash);
                    _downloadedSize = 0;
                    DownloadComplete = false;
                }
            }
        }

        /// <summary>
        /// removes all files from the installer folder
        /// </summary>
        protected void ClearDownloadedFiles()
        {
            // The folder is created if missing so that GetFiles does not throw on first use. Only
            // files directly inside it are deleted.
            string finalFilePath = _dataFolder + "Installer\\";

            if (!Directory.Exists(finalFilePath))
            {
                Directory.CreateDirectory(finalFilePath);
            }

            string[] fileList = Directory.GetFiles(finalFilePath);

            foreach (string file in fileList)
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Copies the temporary downloaded file to the installer folder as
        /// the intended update.
        /// </summary>
        protected void CreateReadyUpdate()
        {
            // Existing files are removed first, so a copied installer.msi ends up as the only
            // top-level file in the Installer folder.
            ClearDownloadedFiles();

            string finalFilePath = _dataFolder + "Installer\\";

            if (System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                System.IO.File.Copy(_dataFolder + _downloadData.CurrentTempFile, finalFilePath + "installer.msi", true);
            }
        }

        /// <summary>
        /// does the download for the software update client from the supplied data
        /// </summary>
        public void DoDownload()
        {
            // The path is rebuilt here because the catch blocks below write their log into it,
            // even when setup fails.
            _dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";

            _downloadedSize = 0;
            bool downloadStarted = false;

            // Setup is retried every 30 seconds until one pass completes without an exception, so
            // this method blocks while the service is unreachable.
            while (!downloadStarted)
            {
                try
                {
                    SoftwareUpdateServiceSoapClient client = new SoftwareUpdateServiceSoapClient();

                    ConfirmDataFolder();
                    SetupDownloadInfrastructure();

                    _downloadId = client.GetAvailableDownloadId(
                        Config.BuildConfiguration.ToString(),
                        _softwareVersion.Major,
                        _softwareVersion.Minor,
                        _softwareVersion.Build);

                    DownloadAvailable = _downloadId != Guid.Empty;

                    if (DownloadAvailable)
                    { 
                        InitialiseDownload(client);
                    }
                    else
                    {
                        ClearDownloadData();
                    }
                    
                    downloadStarted = true;
                }
                catch (Exception ex)
                {
                    // Each failure appends a timestamped line to an error log in the download
                    // folder, marked with the loop it came from.
                    System.IO.File.AppendAllText(_dataFolder + "software-download-error-log.txt", string.Format("\n{0}: (1) {1}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(30));
                }
            }

            // Each pass rechecks the server hash, requests one chunk at the current offset and
            // appends it. Failures are logged and retried after 30 seconds, so the loop ends only
            // once the count reaches the size.
            while (_downloadedSize < _downloadSize)
            {
                try
                {
                    SoftwareUpdateServiceSoapClient client = new SoftwareUpdateServiceSoapClient();

                    string downloadHash = client.GetDownloadHash(_downloadId);

                    // If the server file changed mid-download, the temp file is deleted, the
                    // record is reset to the new hash and the size is refetched, so the next chunk
                    // starts at offset zero.
                    if (downloadHash != _downloadData.CurrentDownloadHash)
                    {
                        System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);

                        ClearDownloadData(downloadHash);

                        _downloadedSize = 0;
                        _downloadSize = client.GetDownloadSize(_downloadId);

                        SaveDownloadData(_downloadData);
                    }

                    // Chunks are 102400 bytes, and the last one is trimmed to what remains. For
                    // example, a size of 250000 with 204800 bytes done gives a request of 45200.
                    int downloadSize = 1024 * 100;

                    if ((_downloadedSize + downloadSize) > _downloadSize)
                    {
                        downloadSize = (int)(_downloadSize - _downloadedSize);
                    }

                    byte[] theBytes = client.GetDownloadBytes(_downloadId, _downloadedSize, downloadSize);

                    // A null reply appends nothing and leaves the count unchanged, so the same
                    // offset is requested on the next pass.
                    if (theBytes != null)
                    {
                        // Append mode writes at the file's end, which matches the requested offset
                        // only while the file length equals _downloadedSize.
                        using (FileStream fs = new FileStream(_dataFolder + _downloadData.CurrentTempFile, FileMode.Append))
                        {
                            fs.Write(theBytes, 0, theBytes.Length);
                        }
                        _downloadedSize += theBytes.Length;
                    }
                }
                catch (Exception ex)
                {
                    System.IO.File.AppendAllText(_dataFolder + "software-download-error-log.txt", string.Format("\n{0}: (2) {1}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(30));
                }
            }
            CheckDownloadComplete();
        }

        /// <summary>
        /// Hashes the finished temp file against the server's current hash. A match saves
        /// completion and copies the installer, and a mismatch clears the record and zeroes the
        /// count. Exceptions are only logged, so the caller gets no failure signal.
        /// </summary>
        private void CheckDownloadComplete()
        {
            try
            {
                SoftwareUpdateServiceSoapClient client = new SoftwareUpdateServiceSoapClient();

                string downloadHash = client.GetDownloadHash(_downloadId);

                if (System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
                {
                    System.IO.FileInfo fInfo = new System.IO.FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                    _downloadedSize = fInfo.Length;

                    if (_downloadedSize >= _downloadSize)
                    {
                        string locHash = FileReader.FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);

                        if (locHash == downloadHash)
                        {
                            DownloadComplete = true;
                            SaveDownloadData(_downloadData);

                            CreateReadyUpdate();
                        }
                        else
                        {
                            ClearDownloadData(downloadHash);

                            _downloadedSize = 0;
                            DownloadComplete = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(_dataFolder + "software-download-error-log.txt", string.Format("\n{0}: (3) {1}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
            }
        }

        /// <summary>
        /// Returns the stored CurrentDownloadInfo text from the state file, or a fixed placeholder
        /// when the file is missing or deserialises to null. A malformed file makes Deserialize
        /// throw to the caller.
        /// </summary>
        public static string GetReadySoftwareVersion()
        {
            string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            string parent = dataFolder + "software-download-data.xml";

            if (System.IO.File.Exists(parent))
            {
                System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(DownloadData));
                DownloadData downloadData = null;

                using (var reader = System.Xml.XmlReader.Create(parent))
                {
                    downloadData = (DownloadData)xmlSer.Deserialize(reader);
                }

                if (downloadData != null)
                {
                    return downloadData.CurrentDownloadInfo;
                }

                return "??? / ?????";
            }

            return "??? / ?????";
        }

        /// <summary>
        /// Readiness is only the existence of installer.msi, which CreateReadyUpdate writes only
        /// after a hash match.
        /// </summary>
        public static bool SoftwareUpdateReadyToInstall()
        {
            string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            string installerFile = dataFolder + "Installer\\installer.msi";

            return System.IO.File.Exists(installerFile);
        }

        /// <summary>
        /// Only when Installer\ready-installer.msi exists does this also remove the recorded temp
        /// file and the state file.
        /// </summary>
        public static void DeleteUsedInstaller()
        {
            string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            string installerFile = dataFolder + "Installer\\ready-installer.msi";

            if (System.IO.File.Exists(installerFile))
            {
                System.IO.File.Delete(installerFile);

                string parent = dataFolder + "software-download-data.xml";

                if (System.IO.File.Exists(parent))
                {
                    System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(DownloadData));
                    DownloadData downloadData = null;

                    using (var reader = System.Xml.XmlReader.Create(parent))
                    {
                        downloadData = (DownloadData)xmlSer.Deserialize(reader);
                    }

                    if (downloadData != null)
                    {
                        string tempFile = dataFolder + downloadData.CurrentTempFile;

                        if (System.IO.File.Exists(tempFile))
                        {
                            System.IO.File.Delete(tempFile);
                        }

                        System.IO.File.Delete(parent);
                    }
                }
            }
        }

        /// <summary>
        /// When installer.msi exists, it is deleted along with the recorded temp file and the state
        /// file. A state file that deserialises to null is left in place.
        /// </summary>
        public static void ClearDataFromPreviousVersion()
        {
            string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
            string installerFile = dataFolder + "Installer\\installer.msi";

            if (System.IO.File.Exists(installerFile))
            {
                System.IO.File.Delete(installerFile);

                string parent = dataFolder + "software-download-data.xml";

                if (System.IO.File.Exists(parent))
                {
                    System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(DownloadData));
                    DownloadData downloadData = null;

                    using (var reader = System.Xml.XmlReader.Create(parent))
                    {
                        downloadData = (DownloadData)xmlSer.Deserialize(reader);
                    }

                    if (downloadData != null)
                    {
                        string tempFile = dataFolder + downloadData.CurrentTempFile;

                        if (System.IO.File.Exists(tempFile))
                        {
                            System.IO.File.Delete(tempFile);
                        }

                        System.IO.File.Delete(parent);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the updater into the download folder, overwriting any earlier copy, and launches
        /// that copy with the desktop software path and the installer.msi path as two quoted
        /// arguments. Returns false with no action when the updater is missing. The existence of
        /// installer.msi is not checked.
        /// </summary>
        public static bool StartSoftwareUpdateInstaller(string updateAppPath, string desktopSoftwarePath)
        {
            if (System.IO.File.Exists(updateAppPath))
            {
                string newAppPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";

                if (!Directory.Exists(newAppPath))
                {
                    Directory.CreateDirectory(newAppPath);
                }

                System.IO.File.Copy(updateAppPath, newAppPath + System.IO.Path.GetFileName(updateAppPath), true);

                string installerPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\Installer\\installer.msi";

                System.Diagnostics.Process newProcess = new System.Diagnostics.Process();
                newProcess.StartInfo.FileName = newAppPath + System.IO.Path.GetFileName(updateAppPath);
                newProcess.StartInfo.Arguments = string.Format("\"{0}\" \"{1}\"", desktopSoftwarePath, installerPath);
                newProcess.Start();

                return true;
            }

            return false;
        }

        /// <summary>
        /// gets the downloaded bytes for the software update
        /// </summary>
        public static long DownloadedBytes
        {
            // Progress is read from the temp file's length on disk, found through the state file,
            // so no instance is needed. Returns 0 when the state file, the record or the temp file
            // is missing.
            get
            {
                string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + "\\Download\\";
                string parent = dataFolder + "software-download-data.xml";

                if (System.IO.File.Exists(parent))
                {
                    System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(DownloadData));
                    DownloadData downloadData = null;

                    using (var reader = System.Xml.XmlReader.Create(parent))
                    {
                        downloadData = (DownloadData)xmlSer.Deserialize(reader);
                    }

                    if (downloadData != null)
                    {
                        string tempFile = dataFolder + downloadData.CurrentTempFile;

                        if (System.IO.File.Exists(tempFile))
                        {
                            System.IO.FileInfo fInfo = new System.IO.FileInfo(tempFile);
                            return fInfo.Length;
                        }

                        return 0;
                    }

                    return 0;
                }

                return 0;
            }
        }
    }
}
