/*
 * Checks a SOAP update service for a data download that matches the build configuration, data
 * version and revision and software version. It downloads the data in chunks into a temp file
 * under the common documents folder, checks the temp file's SHA-1 against the service hash, and
 * extracts the zip into a Files folder. The constructor queries the service and resumes from any
 * existing temp file. DoDownload takes a lock, queries again, appends chunks until the service
 * size is reached, then hands off to CheckDownloadComplete. Progress is kept in the base-class
 * fields _downloadData, _downloadSize and _downloadedSize. Static members let other code read
 * progress and the ready version from the saved XML, and install the extracted files.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using System.Threading;

using SelectDesktop.DatabaseUpdateService;
using FileReader;
using SelectDesktop.Abstract;
using Ionic.Zip;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness;
using SelectConfiguration;

namespace SelectDesktop.Tools.Downloads
{
    /// <summary>
    /// A background downloader for checking and downloading a new data file.
    /// </summary>
    public class DataFileBackgroundDownloader : BackgroundDownloaderBase
    {
        /// <summary>
        /// GetReadyDatabaseVersion and DownloadedBytes deserialize this XML file from the download
        /// folder as DownloadData, and InstallDatabaseUpdate deletes it once the files are
        /// installed.
        /// </summary>
        protected const string CONFIG_FILE = "db-download-data.xml";
        /// <summary>
        /// The version and revision are kept because DoDownload sends them to
        /// GetAvailableDownloadId a second time, after the constructor has already done so.
        /// </summary>
        private int _dataVersion;
        private int _dataRevision;

        /// <summary>
        /// This stays null when the three-argument constructor is used, so every progress update in
        /// DoDownload checks for null first.
        /// </summary>
        protected IDownloadDelegate DownloadDelegate { get; set; }

        /// <summary>
        /// Gets the config file stored alongside the download.
        /// </summary>
        protected override string ConfigFile
        {
            get { return CONFIG_FILE; }
        }

        /// <summary>
        /// Gets the location of the download lock file
        /// </summary>
        public static string LockFilePath
        {
            // The lock is taken on the download folder itself, and CommonConstructor creates that
            // directory before DoDownload passes the path to FileValidator.
            get { return DownloadPath; }
        }

        private static string CommonDataPath
        {
            // The AppDataPath setting is joined by plain string concatenation rather than
            // Path.Combine, so the setting must begin with a separator to give a well-formed path.
            get { return Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + Config.GetSetting("AppDataPath")); }
        }

        public static string DownloadPath
        {
            // For example, this gives <CommonDataPath>\DataDownload\<build configuration> with no
            // trailing separator. File names elsewhere in this class are appended to it directly.
            get { return Path.Combine(CommonDataPath, "DataDownload", Config.BuildConfiguration.ToString()); }
        }

        /// <summary>
        /// Initializes a new instance of the DataFileBackgroundDownloader class.
        /// </summary>
        public DataFileBackgroundDownloader( int dataVersion, int dataRevision, Version softwareVersion, IDownloadDelegate downloadDelegate )
        {
            DownloadDelegate = downloadDelegate;
            CommonConstructor( dataVersion, dataRevision, softwareVersion );
        }

        /// <summary>
        /// This constructor leaves DownloadDelegate null, so no progress is reported.
        /// </summary>
        public DataFileBackgroundDownloader( int dataVersion, int dataRevision, Version softwareVersion )
        {
            CommonConstructor( dataVersion, dataRevision, softwareVersion );
        }

        /// <summary>
        /// The service is called synchronously with no catch here, so a service or network failure
        /// makes the constructor throw. _dataFolder is set before the base-class setup calls that
        /// follow.
        /// </summary>
        protected void CommonConstructor( int dataVersion, int dataRevision, Version softwareVersion )
        {
            _dataVersion = dataVersion;
            _dataRevision = dataRevision;
            _softwareVersion = softwareVersion;
            _dataFolder = DownloadPath;

            var client = new DatabaseUpdateServiceSoapClient();

            ConfirmDataFolder();
            SetupDownloadInfrastructure();

            if ( !Directory.Exists( LockFilePath ) )
            {
                Directory.CreateDirectory( LockFilePath );
            }

            // The service returns Guid.Empty when no download matches; DownloadAvailable is
            // derived from that result.
            _downloadId = client.GetAvailableDownloadId( Config.BuildConfiguration.ToString(), dataVersion, dataRevision, softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build );

            DownloadAvailable = ( _downloadId != Guid.Empty );

            if ( DownloadAvailable )
            {
                InitialiseDownload( client );
            }
            else 
            {
                ClearDownloadData();
            }
        }

        /// <summary>
        /// The download size, info and hash all come from the service. The result is either a fresh
        /// start, a resume point equal to the temp file's length, or, when the temp file is already
        /// full and its hash matches, a completed and extracted update.
        /// </summary>
        protected void InitialiseDownload( DatabaseUpdateServiceSoapClient client )
        {
            _downloadSize = client.GetDownloadSize( _downloadId );

            string currentDownloadInfo = client.GetDownloadInfo( _downloadId );
            _downloadData.CurrentDownloadInfo = currentDownloadInfo;

            string currentDownloadHash = client.GetDownloadHash( _downloadId );

            // On the first run no hash is stored yet, so the service hash is adopted and counting
            // starts from zero.
            if ( _downloadData.CurrentDownloadHash == null )
            {
                _downloadData.CurrentDownloadHash = currentDownloadHash;
                _downloadedSize = 0;
            }
            // The data is saved before the hash comparison, so the new info string is persisted
            // even when the download is restarted below.
            SaveDownloadData( _downloadData );

            // For example, if a partial download was stored under hash A and the service now
            // reports B, the data is cleared under B and progress is reset, so new bytes are never
            // appended to the old content.
            if ( _downloadData.CurrentDownloadHash != currentDownloadHash )
            {
                ClearDownloadData( currentDownloadHash );
                _downloadedSize = 0;
            }

            // The resume point is the temp file's length, not a saved counter. For example, a
            // 3,000,000-byte temp file of a 5,000,000-byte download resumes at offset 3,000,000.
            if ( File.Exists( _dataFolder + _downloadData.CurrentTempFile ) )
            {
                var tempFileInfo = new FileInfo( _dataFolder + _downloadData.CurrentTempFile );
                _downloadedSize = tempFileInfo.Length;

                // The test is >= so that an oversized file is still hash-checked; a mismatch
                // resets it to zero.
                if ( _downloadedSize >= _downloadSize )
                {
                    if ( FileValidator.GetSHA1Hash( _dataFolder + _downloadData.CurrentTempFile ) == currentDownloadHash )
                    {
                        DownloadComplete = true;
                        SaveDownloadData( _downloadData );
                        CreateReadyUpdate();
                    }
                    else
                    {
                        ClearDownloadData( currentDownloadHash );
                        _downloadedSize = 0;
                        DownloadComplete = false;
                    }
                }
            }
        }

        /// <summary>
        /// The Files folder is created when it is missing. Only files directly inside it are
        /// deleted; subfolders are left as they are.
        /// </summary>
        protected void ClearDownloadedFiles()
        {
            string downloadFolder = _dataFolder + "Files\\";

            if ( !Directory.Exists( downloadFolder ) )
            {
                Directory.CreateDirectory( downloadFolder );
            }

            foreach ( string filePath in Directory.GetFiles( downloadFolder ) )
            {
                File.Delete( filePath );
            }
        }

        /// <summary>
        /// The Files folder is emptied first, so it never mixes two updates. Every entry that
        /// resolves inside the folder is extracted, and then the temp zip is deleted. On any
        /// exception, the zip, stored data, extracted files, size and id are all reset, so the next
        /// query starts over.
        /// </summary>
        protected void CreateReadyUpdate()
        {
            ClearDownloadedFiles();
            string downloadFolder = _dataFolder + "Files\\";

            if ( File.Exists( _dataFolder + _downloadData.CurrentTempFile ) )
            {
                try
                {
                    using ( ZipFile zipFile = ZipFile.Read( _dataFolder + _downloadData.CurrentTempFile ) )
                    {
                        foreach ( ZipEntry e in zipFile )
                        {
                            // An entry whose path resolves outside the Files folder, such as
                            // ..\x.dat, is skipped without error.
                            if ( !IsInsideFolder( downloadFolder, e.FileName ) )
                            {
                                continue;
                            }
                            e.Extract( downloadFolder,ExtractExistingFileAction.OverwriteSilently );
                        }
                    }
                    // The temp zip is deleted only after every entry has been extracted without
                    // error.
                    if(File.Exists(_dataFolder + _downloadData.CurrentTempFile))
                    {
                        File.Delete(_dataFolder + _downloadData.CurrentTempFile);
                    }
                }
                catch (Exception ex)
                {
                    ex.ToDebugLog();
                    File.Delete( _dataFolder + _downloadData.CurrentTempFile );
                    DownloadComplete = false;
                    ClearDownloadData();
                    ClearDownloadedFiles();
                    _downloadSize = 0;
                    // Guid.Empty is the same no-download value that the constructor tests for.
                    _downloadId = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// The base path is given a trailing separator before the prefix test, so a sibling such as
        /// C:\d\FilesX is not taken as inside C:\d\Files. For example, entry a.csv gives
        /// C:\d\Files\a.csv, which is inside (true), while ..\a.csv gives C:\d\a.csv, which is
        /// outside (false). The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder( string folder, string entryName )
        {
            string basePath = Path.GetFullPath( folder );
            if ( !basePath.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string targetPath = Path.GetFullPath( Path.Combine( basePath, entryName ) );
            return targetPath.StartsWith( basePath, StringComparison.OrdinalIgnoreCase );
        }

        /// <summary>
        /// This blocks the calling thread until the temp file reaches the service size and has been
        /// verified. When abortOnException is false, it retries service errors indefinitely,
        /// sleeping between tries.
        /// </summary>
        public void DoDownload( bool abortOnException )
        {
            if ( FileValidator.LockExists( DataFileBackgroundDownloader.LockFilePath ) )
            {
                // ditch this instance and get out, because another version of the
                // app is already downloading the latest data file
                DownloadAvailable = false;
                return;
            }
            else
            {
                if( !FileValidator.CreateLock( DataFileBackgroundDownloader.LockFilePath ) )
                {
                    // ditch this instance, because we can't write to the data folder
                    DownloadAvailable = false;
                    return;
                }
            }

            // The flag is set only after this instance has created the lock; the finally block
            // uses it to decide whether to release the lock.
            IsActivelyDownloading = true;

            try
            {

            _dataFolder = DownloadPath;

            // The counter is reset here, and InitialiseDownload then sets it again from the temp
            // file's length.
            _downloadedSize = 0;

            bool downloadDetailsInitialised = false;

            // Repeats until the service answers. Errors are only logged when not aborting, and the
            // next try waits DownloadChunkInterval, as the download loop below does.
            while ( !downloadDetailsInitialised )
            {
                try
                {
                    var client = new DatabaseUpdateServiceSoapClient();

                    ConfirmDataFolder();
                    SetupDownloadInfrastructure();

                    _downloadId = client.GetAvailableDownloadId( Config.BuildConfiguration.ToString(), _dataVersion, _dataRevision, _softwareVersion.Major, _softwareVersion.Minor, _softwareVersion.Build );

                    DownloadAvailable = ( _downloadId != Guid.Empty );

                    if ( DownloadAvailable )
                    {
                        InitialiseDownload( client );
                    }
                    else
                    {
                        ClearDownloadData();
                    }

                    downloadDetailsInitialised = true;
                }
                catch (Exception ex)
                {
                    ex.ToDebugLog();
                    if ( abortOnException )
                    {
                        throw;
                    }
                    else
                    {
                        // The log lines are tagged (1), (2) or (3) to show whether the failure
                        // came from setup, chunk transfer or verification.
                        File.AppendAllText( _dataFolder + "data-download-error-log.txt", DateTime.Now.ToString( "dd/MM/yyyy HH:mm:ss" ) + ": (1) " + ex.Message + "\n" );
                        Thread.Sleep( Config.DownloadChunkInterval );
                    }
                }
            }

            // The first progress report is made before any chunk is fetched, so a resumed download
            // shows its existing bytes straight away.
            if ( DownloadDelegate != null )
            {
                DownloadDelegate.DataDownloadSize = _downloadSize;
                DownloadDelegate.DataDownloadedBytes = _downloadedSize;
                DownloadDelegate.DataDownloadComplete = ( _downloadedSize >= _downloadSize );
            }

            while ( _downloadedSize < _downloadSize )
            {
                try
                {
                    var client = new DatabaseUpdateServiceSoapClient();

                    // The hash is checked again before every chunk. If it changes mid-download,
                    // the temp file is deleted and the download restarts from zero with the new
                    // size.
                    string currentDownloadHash = client.GetDownloadHash( _downloadId );

                    if ( currentDownloadHash != _downloadData.CurrentDownloadHash )
                    {
                        File.Delete( _dataFolder + _downloadData.CurrentTempFile );
                        ClearDownloadData( currentDownloadHash );
                        _downloadedSize = 0;
                        _downloadSize = client.GetDownloadSize( _downloadId );

                        SaveDownloadData( _downloadData );
                    }

                    int downloadChunkSize = Config.DownloadChunkSize;

                    // For example, with a size of 10,500, 10,000 bytes done and a chunk size of
                    // 1,000, only 500 bytes are requested. The cast to int is exact because the
                    // remainder is smaller than the int chunk size.
                    if ( _downloadedSize + downloadChunkSize > _downloadSize )
                    {
                        downloadChunkSize = (int)( _downloadSize - _downloadedSize );
                    }

                    byte[] nextDownloadChunk;

                    nextDownloadChunk = client.GetDownloadBytes( _downloadId, _downloadedSize, downloadChunkSize );

                    // A null chunk leaves the counter unchanged, so the same offset is requested
                    // again after the sleep.
                    if ( nextDownloadChunk != null )
                    {
                        // Append mode relies on the file length equalling _downloadedSize, which
                        // is also the offset sent to GetDownloadBytes.
                        using ( var fs = new FileStream( _dataFolder + _downloadData.CurrentTempFile, FileMode.Append ) ) 
                        {
                            fs.Write( nextDownloadChunk, 0, nextDownloadChunk.Length );
                        }

                        _downloadedSize += nextDownloadChunk.Length;
                    }
                    if ( DownloadDelegate != null )
                    {
                        DownloadDelegate.DataDownloadSize = _downloadSize;
                        DownloadDelegate.DataDownloadedBytes = _downloadedSize;
                        DownloadDelegate.DataDownloadComplete = ( _downloadedSize >= _downloadSize );
                    }
                }
                catch (Exception ex)
                {
                    ex.ToDebugLog();
                    if ( abortOnException )
                    {
                        throw;
                    }
                    else
                    {
                        // Without abort, a failed chunk is only logged and the loop retries the
                        // same offset after the sleep, with no limit on retries.
                        File.AppendAllText( _dataFolder + "data-download-error-log.txt", DateTime.Now.ToString( "dd/MM/yyyy HH:mm:ss" ) + ": (2) " + ex.Message + "\n" );
                    }
                }
                // The sleep runs after every pass, including successful ones, which throttles
                // chunk requests to one per DownloadChunkInterval.
                Thread.Sleep( Config.DownloadChunkInterval );
            }

            CheckDownloadComplete( abortOnException );
            }
            finally
            {
                // The lock is released only while this instance still holds it. If
                // CheckDownloadComplete has already released it, the flag is false and nothing
                // more happens. If ClearLock fails, the flag stays true.
                if ( IsActivelyDownloading && FileValidator.ClearLock( DataFileBackgroundDownloader.LockFilePath ) )
                {
                    IsActivelyDownloading = false;
                }
            }
        }

        /// <summary>
        /// Checks the finished temp file against the service hash. The lock is released here on a
        /// match; on a mismatch the temp file and data are cleared and DoDownload releases the lock.
        /// </summary>
        private void CheckDownloadComplete( bool abortOnException )
        {
            // The downloaded size is read again from the temp file's length. When the temp file is
            // missing or still short, nothing changes.
            try
            {
                var client = new DatabaseUpdateServiceSoapClient();

                string currentDownloadHash = client.GetDownloadHash( _downloadId );

                if ( File.Exists( _dataFolder + _downloadData.CurrentTempFile ) )
                {
                    var tempFileInfo = new FileInfo( _dataFolder + _downloadData.CurrentTempFile );
                    _downloadedSize = tempFileInfo.Length;

                    if ( _downloadedSize >= _downloadSize )
                    {
                        if ( FileValidator.GetSHA1Hash( _dataFolder + _downloadData.CurrentTempFile ) == currentDownloadHash )
                        {
                            DownloadComplete = true;
                            SaveDownloadData( _downloadData );
                            CreateReadyUpdate();
                            //If we have got to this point then we are ready to clear the lock file 
                            if ( FileValidator.ClearLock( DataFileBackgroundDownloader.LockFilePath ) )
                            {
                                IsActivelyDownloading = false;
                            }

                        }
                        else
                        {
                            ClearDownloadData( currentDownloadHash );
                            _downloadedSize = 0;
                            DownloadComplete = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToDebugLog();
                if ( abortOnException )
                {
                    throw;
                }
                else
                {
                    File.AppendAllText( _dataFolder + "data-download-error-log.txt", DateTime.Now.ToString( "dd/MM/yyyy HH:mm:ss" ) + ": (3) " + ex.Message + "\n" );
                }
            }
        }

        /// <summary>
        /// Each extracted file is moved into the language folder or the data folder, overwriting
        /// any file already there. The source file is deleted, then the emptied Files folder is
        /// removed. Finally the config file is deleted, after which GetReadyDatabaseVersion returns
        /// its placeholder and DownloadedBytes returns 0.
        /// </summary>
        public static void InstallDatabaseUpdate()
        {
            string downloadFolder = DownloadPath;
            string downloadZipFolder = DownloadPath + "Files\\";
            // The data folder is built by concatenating the build configuration and a separator
            // onto CommonDataPath.
            string dataFolder = DataFileBackgroundDownloader.CommonDataPath + Config.BuildConfiguration.ToString() + "\\";
            string languageFolder = Environment.GetFolderPath( Environment.SpecialFolder.CommonDocuments ) + Config.GetSetting( "LanguagePath" ) + Config.BuildConfiguration.ToString() + "\\";

            if ( Directory.Exists( downloadZipFolder ) )
            {
                foreach ( string filePath in Directory.GetFiles( downloadZipFolder ) )
                {
                    string destFilePath = ( IsLanguageFile( filePath ) ? languageFolder : dataFolder ) + Path.GetFileName( filePath );
                    // put data file into place, and delete source file
                    File.Copy( filePath,destFilePath,true );
                    File.Delete( filePath );
                }
                // perform clean-up operations
                Directory.Delete( downloadZipFolder );
            }

            if ( File.Exists( downloadFolder + CONFIG_FILE ) )
            {
                File.Delete( downloadFolder + CONFIG_FILE );
            }
        }

        /// <summary>
        /// For example, fr.csv is six characters, ends in .csv and starts with a two-letter ISO
        /// language name of a known culture, so it is a language file. data.csv is eight
        /// characters, so it goes to the data folder.
        /// </summary>
        private static bool IsLanguageFile( string filePath )
        {
            string fileName = Path.GetFileName( filePath ) ?? string.Empty;

            return ( fileName.Length == 6 && fileName.EndsWith( ".csv" )
                && System.Globalization.CultureInfo.GetCultures( System.Globalization.CultureTypes.AllCultures )
                .FirstOrDefault( c => c.TwoLetterISOLanguageName == fileName.Substring( 0,2 ) ) != null );
        }

        /// <summary>
        /// This returns the saved CurrentDownloadInfo, or the placeholder when the config file is
        /// missing or deserializes to null. Deserialization errors are not caught and reach the
        /// caller.
        /// </summary>
        public static string GetReadyDatabaseVersion()
        {
            string configPath = DownloadPath + CONFIG_FILE;

            if ( File.Exists( configPath ) )
            {
                var serializer = new XmlSerializer( typeof( DownloadData ) );
                DownloadData db = null;

                using ( var reader = XmlReader.Create( configPath ) )
                {
                    db = (DownloadData)serializer.Deserialize( reader );
                }
                if ( db != null )
                { 
                    return db.CurrentDownloadInfo;
                }
                return "??? / ?????";
            }

            return "??? / ?????";
        }

        /// <summary>
        /// An update counts as ready when the Files folder holds at least one file.
        /// CreateReadyUpdate fills that folder and InstallDatabaseUpdate empties it.
        /// </summary>
        public static bool DatabaseUpdateReadyToInstall()
        {

            string downloadZipFolder = DownloadPath + "Files\\";
            return Directory.Exists(downloadZipFolder) && Directory.GetFiles(downloadZipFolder).Any();
        }

        /// <summary>
        /// The value is read from disk on every get, so no downloader instance is needed. It
        /// returns 0 when there is no config file, the data is null, or the temp file is missing.
        /// </summary>
        public static long DownloadedBytes
        {
            get 
            {
                string configPath = DownloadPath + CONFIG_FILE;

                if (File.Exists(configPath))
                {
                    var serializer = new XmlSerializer(typeof(DownloadData));
                    DownloadData db = null;

                    using (var reader = XmlReader.Create(configPath))
                    {
                        db = (DownloadData)serializer.Deserialize(reader);
                    }
                    if (db != null)
                    {
                        string downloadFile = DownloadPath + db.CurrentTempFile;

                        if (File.Exists(downloadFile))
                        {
                            var tempFileInfo = new FileInfo(downloadFile);
                            return tempFileInfo.Length;
                        }
                        return 0;
                    }
                    return 0;
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// Defines a DataDownload.
    /// </summary>
    [Serializable()]
    public class DownloadData
    {
        /// <summary>
        /// This is the temp file name, appended directly to the download folder path.
        /// </summary>
        public string CurrentTempFile { get; set; }
        /// <summary>
        /// This hash is compared with the service hash, and a difference restarts the download.
        /// </summary>
        public string CurrentDownloadHash { get; set; }
        /// <summary>
        /// This is the service's info string, which GetReadyDatabaseVersion returns.
        /// </summary>
        public string CurrentDownloadInfo { get; set; }
    }
}
