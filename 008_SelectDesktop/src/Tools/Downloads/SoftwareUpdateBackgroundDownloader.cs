/*
 * Downloads a software update from the SOAP update service in chunks, then stages it as an
 * installer for a separate update app to run. The constructor asks the service for a download id
 * matching the build configuration, version and platform, and InitialiseDownload checks any
 * partial temp file against the server's size and SHA1 hash. DoDownload takes a folder lock,
 * repeats that setup until it succeeds, and appends chunks until the stored size is reached.
 * CheckDownloadComplete then verifies the hash, copies the file to Installer\installer.msi and
 * releases the lock. The static members work on the same download folder and its XML data file
 * without needing an instance.
 */
using System;
using System.Linq;
using SelectDesktop.Tools;
using System.IO;
using System.Xml.Serialization;
using SelectConfiguration;
using System.ServiceModel;
using System.Diagnostics;
using SelectBusiness;


namespace SelectDesktop.Tools.Downloads
{
    /// <summary>
    /// Uses the software update service to downoad software updates
    /// when a new compatible version becomes available.
    /// </summary>
    public class SoftwareUpdateBackgroundDownloader : BackgroundDownloaderBase
    {
        /// <summary>
        /// Name of the XML file holding the serialized DownloadData; the static helpers below read
        /// it directly from DownloadPath.
        /// </summary>
        protected const string CONFIG_FILE = "software-download-data.xml";
        protected override string ConfigFile { get { return CONFIG_FILE; } }

        /// <summary>
        /// The lock is taken on the download folder itself, so every process using the same build
        /// configuration shares one lock.
        /// </summary>
        public static string LockFilePath
        {
            get { return DownloadPath; }
        }

        /// <summary>
        /// The AppDataPath setting is appended as raw text to the common documents folder and then
        /// normalised by GetFullPath, so any separator between them has to come from the setting
        /// itself.
        /// </summary>
        private static string CommonDataPath
        {
            get { return Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + Config.GetSetting("AppDataPath")); }
        }

        /// <summary>
        /// One subfolder per build configuration keeps downloads for different configurations
        /// apart.
        /// </summary>
        public static string DownloadPath
        {
            get
            {
                return Path.Combine(CommonDataPath, "SoftwareDownload", Config.BuildConfiguration.ToString());
            }
        }

        /// <summary>
        /// The constructor only checks for an update and resumes existing data; it fetches no file
        /// bytes. Service errors are not caught here and propagate to the caller.
        /// </summary>
        public SoftwareUpdateBackgroundDownloader(Version softwareVersion)
        {
            _softwareVersion = softwareVersion;
            _dataFolder = DownloadPath;

            SoftwareUpdateService.SoftwareUpdateServiceSoapClient client = new SoftwareUpdateService.SoftwareUpdateServiceSoapClient();

            ConfirmDataFolder();

            SetupDownloadInfrastructure();

            if (!Directory.Exists(LockFilePath))
                Directory.CreateDirectory(LockFilePath);

            string platform = GetPlatform();

            // An empty Guid from the service means no download exists for this version and
            // platform, so DownloadAvailable stays false and stored download data is cleared.
            _downloadId = client.GetAvailableDownloadIdForPlatform(Config.BuildConfiguration.ToString(), softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build, platform);

            DownloadAvailable = (_downloadId != default(Guid));
            if (DownloadAvailable)
            {
                InitialiseDownload(client);
            }
            else
            {
                ClearDownloadData();
            }
        }

        /// <summary>
        /// Brings the stored download data in line with the server by recording the size, info text
        /// and hash. If a temp file already holds at least the full size, its SHA1 is compared with
        /// the server hash. A match marks the download complete and stages the installer, while a
        /// mismatch discards it so that DoDownload starts from zero.
        /// </summary>
        protected void InitialiseDownload(SoftwareUpdateService.SoftwareUpdateServiceSoapClient client)
        {
            _downloadSize = client.GetDownloadSize(_downloadId);

            // setup download data
            string productData = client.GetDownloadInfo(_downloadId);
            _downloadData.CurrentDownloadInfo = productData;

            string hash = client.GetDownloadHash(_downloadId);

            // On the first run for this data the server hash is adopted, so the comparison below
            // passes.
            if (_downloadData.CurrentDownloadHash == null)
            {
                _downloadData.CurrentDownloadHash = hash;
                _downloadedSize = 0;
            }

            SaveDownloadData(_downloadData);

            // A different stored hash means the server now offers another file, so the partial
            // data is dropped and progress reset.
            if (_downloadData.CurrentDownloadHash != hash)
            {
                ClearDownloadData(hash);
                _downloadedSize = 0;
            }

            // Progress resumes from the temp file length; for example, 3,000,000 bytes on disk
            // against a size of 10,000,000 leaves 7,000,000 to fetch.
            if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                FileInfo file = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                _downloadedSize = file.Length;

                if (_downloadedSize >= _downloadSize)
                {
                    if (FileReader.FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile) == hash)
                    {
                        DownloadComplete = true;
                        SaveDownloadData(_downloadData);

                        CreateReadyUpdate();
                    }
                    else
                    {
                        ClearDownloadData(hash);
                        _downloadedSize = 0;
                        DownloadComplete = false;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the Installer folder if needed and deletes every file in it, including any
        /// earlier installer.msi.
        /// </summary>
        protected void ClearDownloadedFiles()
        {
            // empty the installer folder
            string path = _dataFolder + @"Installer\";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            foreach (string file in Directory.GetFiles(path))
                File.Delete(file);
        }

        /// <summary>
        /// Replaces whatever is in Installer with a copy of the finished temp file named
        /// installer.msi, the name that SoftwareUpdateReadyToInstall and
        /// StartSoftwareUpdateInstaller look for.
        /// </summary>
        protected void CreateReadyUpdate()
        {
            // ready to install the new update, remove the old
            ClearDownloadedFiles();
            string downloadInstallPath = _dataFolder + @"Installer\";

            if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
            {
                File.Copy(_dataFolder + _downloadData.CurrentTempFile, downloadInstallPath + "installer.msi", true);
            }
        }

        /// <summary>
        /// Blocks until the whole file is downloaded. It returns early with DownloadAvailable false
        /// if another process holds the lock or the lock cannot be created.
        /// </summary>
        public void DoDownload()
        {
            // check it is not downloaded by some other process already
            if (FileReader.FileValidator.LockExists(LockFilePath))
            {
                DownloadAvailable = false;
                return;
            }

            if (!FileReader.FileValidator.CreateLock(LockFilePath))
            {
                DownloadAvailable = false;
                return;
            }

            IsActivelyDownloading = true;

            _dataFolder = DownloadPath;

            // The setup loop only ends once setup succeeds, sleeping DownloadChunkInterval between
            // attempts and logging each error with tag (1).
            _downloadedSize = 0;
            bool success = false;
            while (!success)
            {
                try
                {
                    SoftwareUpdateService.SoftwareUpdateServiceSoapClient client = new SoftwareUpdateService.SoftwareUpdateServiceSoapClient();

                    ConfirmDataFolder();

                    SetupDownloadInfrastructure();

                    string platform = GetPlatform();

                    _downloadId = client.GetAvailableDownloadIdForPlatform(Config.BuildConfiguration.ToString(), _softwareVersion.Major, _softwareVersion.Minor, _softwareVersion.Build, platform);

                    DownloadAvailable = (_downloadId != default(Guid));
                    if (DownloadAvailable)
                    {
                        InitialiseDownload(client);
                    }
                    else
                    {
                        ClearDownloadData();
                    }

                    success = true;
                }
                catch (Exception ex)
                {
                    ex.ToDebugLog();
                    File.AppendAllText(_dataFolder + "software-download-error-log.txt", "\n" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": (1) " + ex.Message);
                    System.Threading.Thread.Sleep(Config.DownloadChunkInterval);
                }
            }

            // keep downloading until the download is complete
            while (_downloadedSize < _downloadSize)
            {
                try
                {
                    // A fresh client is made for every chunk. A failed chunk is logged with tag
                    // (2) and retried on the next pass at the same offset, since _downloadedSize
                    // only grows after a successful write.
                    SoftwareUpdateService.SoftwareUpdateServiceSoapClient client = new SoftwareUpdateService.SoftwareUpdateServiceSoapClient();

                    string hash = client.GetDownloadHash(_downloadId);

                    if (hash != _downloadData.CurrentDownloadHash)
                    {
                        // the hash has changed, we need to start over
                        File.Delete(_dataFolder + _downloadData.CurrentTempFile);
                        ClearDownloadData(hash);
                        _downloadedSize = 0;

                        // The new file may have a different length, so the target size is fetched
                        // again before reading.
                        _downloadSize = client.GetDownloadSize(_downloadId);
                        SaveDownloadData(_downloadData);
                    }

                    // The last chunk is trimmed to the remainder; for example, a chunk size of
                    // 65,536 with 10,000 bytes left requests only 10,000.
                    int bytesToRead = Config.DownloadChunkSize;
                    if (_downloadedSize + bytesToRead > _downloadSize)
                        bytesToRead = (int)(_downloadSize - _downloadedSize);

                    byte[] data = client.GetDownloadBytes(_downloadId, _downloadedSize, bytesToRead);

                    // A null reply writes nothing and leaves the offset unchanged, so the same
                    // range is requested again after the sleep.
                    if (data != null)
                    {
                        using (FileStream newStream = new FileStream(_dataFolder + _downloadData.CurrentTempFile, FileMode.Append))
                        {
                            newStream.Write(data, 0, data.Length);
                        }
                        _downloadedSize += data.Length;
                    }
                }
                catch (Exception ex)
                {
                    ex.ToDebugLog();
                    File.AppendAllText(_dataFolder + "software-download-error-log.txt", "\n" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": (2) " + ex.Message);
                }

                // The pause applies after every pass, successful or not, which limits how fast
                // chunks are requested.
                System.Threading.Thread.Sleep(Config.DownloadChunkInterval);
            }

            CheckDownloadComplete();
        }

        /// <summary>
        /// Re-reads the temp file length and, once it reaches the expected size, compares its SHA1
        /// with the server's current hash before staging the installer. Errors are logged with tag
        /// (3). The finally block releases the lock in every case, but IsActivelyDownloading is
        /// reset only when ClearLock reports success.
        /// </summary>
        private void CheckDownloadComplete()
        {
            try
            {
                SoftwareUpdateService.SoftwareUpdateServiceSoapClient client = new SoftwareUpdateService.SoftwareUpdateServiceSoapClient();

                string hash2 = client.GetDownloadHash(_downloadId);

                if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
                {
                    FileInfo file = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
                    _downloadedSize = file.Length;

                    if (_downloadedSize >= _downloadSize)
                    {
                        if (FileReader.FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile) == hash2)
                        {
                            DownloadComplete = true;
                            SaveDownloadData(_downloadData);

                            CreateReadyUpdate();
                        }
                        else
                        {
                            ClearDownloadData(hash2);
                            _downloadedSize = 0;
                            DownloadComplete = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToDebugLog();
                File.AppendAllText(_dataFolder + "software-download-error-log.txt", "\n" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": (3) " + ex.Message);
            }
            finally
            {
                if (FileReader.FileValidator.ClearLock(LockFilePath))
                    IsActivelyDownloading = false;
            }
        }

        /// <summary>
        /// Gets the version of software which is matched in the ready-installer.msi installer file.
        /// </summary>
        /// <returns>Software version as string</returns>
        public static string GetReadySoftwareVersion()
        {
            // effectively a full path to the xml file
            string configFile = DownloadPath + CONFIG_FILE;

            // if the xml config file exists
            if (File.Exists(configFile))
            {
                XmlSerializer reader = new XmlSerializer(typeof(DownloadData));
                DownloadData dlData = null;

                using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(configFile))
                {
                    dlData = (DownloadData)reader.Deserialize(xr);
                }

                // Returns the stored CurrentDownloadInfo text; the fixed question-mark string is
                // returned when the data file is missing or deserializes to null.
                if (dlData != null)
                    return dlData.CurrentDownloadInfo;
                else
                    return "??? / ?????";
            }
            else
            {
                return "??? / ?????";
            }
        }

        /// <summary>
        /// True once CreateReadyUpdate has staged installer.msi, which is the file
        /// StartSoftwareUpdateInstaller passes to the update app.
        /// </summary>
        public static bool SoftwareUpdateReadyToInstall()
        {
            return File.Exists(DownloadPath + @"Installer\installer.msi");
        }

        public static bool SoftwareUpdateInterrupted()
        {
            // FixInterruptedSoftwareUpdate turns this file back into installer.msi.
            return File.Exists(DownloadPath + @"Installer\interrupted-installer.msi");
        }

        /// <summary>
        /// Deletes ready-installer.msi, or interrupted-installer.msi when the first is absent. Only
        /// if one of them existed does it also remove the temp file named in the data file and the
        /// data file itself.
        /// </summary>
        public static void DeleteUsedInstaller()
        {
            string targetFile = DownloadPath + @"Installer\ready-installer.msi";
            if (!File.Exists(targetFile))
                targetFile = DownloadPath + @"Installer\interrupted-installer.msi";

            if (File.Exists(targetFile))
            {
                File.Delete(targetFile);

                // effectively a full path to the xml file
                string configFile = DownloadPath + CONFIG_FILE;

                // if the xml config file exists
                if (File.Exists(configFile))
                {
                    XmlSerializer reader = new XmlSerializer(typeof(DownloadData));
                    DownloadData dlData = null;

                    using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(configFile))
                    {
                        dlData = (DownloadData)reader.Deserialize(xr);
                    }

                    if (dlData != null)
                    {
                        string tempFile = DownloadPath + dlData.CurrentTempFile;
                        if (File.Exists(tempFile))
                            File.Delete(tempFile);

                        File.Delete(configFile);
                    }
                }
            }
        }

        public static void FixInterruptedSoftwareUpdate()
        {
            string targetFile = DownloadPath + @"Installer\interrupted-installer.msi";

            if (File.Exists(targetFile))
            {
                string newFile = targetFile.Replace("interrupted-installer.msi", "installer.msi");

                // The copy overwrites, so an existing installer.msi is replaced by the interrupted
                // one before the source is deleted.
                File.Copy(targetFile, newFile, true);
                File.Delete(targetFile);
            }
        }

        /// <summary>
        /// Clears the installer and download data from a previous version (no longer compatible).
        /// </summary>
        public static void ClearDataFromPreviousVersion()
        {
            // Unlike DeleteUsedInstaller, this targets installer.msi, and the temp file and data
            // file are removed only when that installer existed.
            string targetFile = DownloadPath + @"Installer\installer.msi";

            if (File.Exists(targetFile))
            {
                File.Delete(targetFile);

                // effectively a full path to the xml file
                string configFile = DownloadPath + CONFIG_FILE;

                // if the xml config file exists
                if (File.Exists(configFile))
                {
                    XmlSerializer reader = new XmlSerializer(typeof(DownloadData));
                    DownloadData dlData = null;

                    using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(configFile))
                    {
                        dlData = (DownloadData)reader.Deserialize(xr);
                    }

                    if (dlData != null)
                    {
                        string tempFile = DownloadPath + dlData.CurrentTempFile;
                        if (File.Exists(tempFile))
                            File.Delete(tempFile);

                        File.Delete(configFile);
                    }
                }
            }
        }

        /// <summary>
        /// Starts running the latest available install builder to install the downloaded software update.
        /// </summary>
        /// <returns>True if install builder was successfully launched, otherwise false.</returns>
        public static bool StartSoftwareUpdateInstaller(string updateAppPath, string desktopSoftwarePath)
        {
            // if the install update software exists
            if (File.Exists(updateAppPath))
            {
                // This process's Id is passed to the update app as its third argument.
                Process thisApp = Process.GetCurrentProcess();

                // store the update app in the location that doesn't depend on whether it's 32 or 64bit OS
                string commonDataPath = DownloadPath;

                // if the path doesn't exist
                if (!Directory.Exists(commonDataPath))
                    // make it
                    Directory.CreateDirectory(commonDataPath);

                // smart copy the data to the new location
                File.Copy(updateAppPath, commonDataPath + Path.GetFileName(updateAppPath), true);

                string installerPath = DownloadPath + @"Installer\installer.msi";
                Process process = new Process();
                process.StartInfo.FileName = commonDataPath + Path.GetFileName(updateAppPath);
                // Each argument is quoted so that paths with spaces stay whole: desktop software
                // path, installer path, then process Id. The method returns true as soon as the
                // process starts, without waiting for it.
                process.StartInfo.Arguments = String.Format(@"""{0}"" ""{1}"" ""{2}""", desktopSoftwarePath, installerPath, thisApp.Id);
                process.Start();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads progress from disk rather than from an instance, so it works while another
        /// instance downloads. It returns 0 when the data file, its contents or the temp file are
        /// missing.
        /// </summary>
        public static long DownloadedBytes
        {
            get
            {
                // effectively a full path to the xml file
                string configFile = DownloadPath + CONFIG_FILE;

                // if the xml config file exists
                if (File.Exists(configFile))
                {
                    XmlSerializer reader = new XmlSerializer(typeof(DownloadData));
                    DownloadData dlData = null;

                    using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(configFile))
                    {
                        dlData = (DownloadData)reader.Deserialize(xr);
                    }

                    if (dlData != null)
                    {
                        string filename = DownloadPath + dlData.CurrentTempFile;

                        if (File.Exists(filename))
                        {
                            FileInfo info = new FileInfo(filename);
                            return info.Length;
                        }
                        else
                            return 0;
                    }
                    else
                        return 0;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
