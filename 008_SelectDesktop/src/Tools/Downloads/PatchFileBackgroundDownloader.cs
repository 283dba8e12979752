/*
 * Downloads patch archives from a SOAP patch service in chunks, keeps progress in an XML state
 * file so a later run can resume, and unpacks each finished archive into a folder named by its
 * download id. The constructor gets a service token, asks which downloads are available and either
 * primes the first one or clears saved state. DoDownload then takes a folder lock, reconciles the
 * queue, appends chunks to a temp file, checks each finished file's SHA1 against the server hash
 * and moves on to the next queued id. The static InstallPatches later copies the unpacked folders
 * into the shared data folder, using the two-line patch-info.dat that CreateReadyUpdate writes.
 */
using SelectDesktop.PatchDownloadService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using FileReader;
using SelectDesktop.Tools;
using SelectConfiguration;
using SelectBusiness;

namespace SelectDesktop.Tools.Downloads
{
    public class PatchFileBackgroundDownloader
    {
        /// <summary>
        /// Set by Abort and checked by both loops in DoDownload. DoDownload resets it to false at
        /// its end so a later call can run again.
        /// </summary>
        protected bool _aborting = false;
        
        #region FILE DOWNLOAD DATA

        /// <summary>
        /// This file name is appended directly to the data folder string, both here and in the
        /// static DownloadedBytes.
        /// </summary>
        protected const string CONFIG_FILE = "patch-download-data.xml";

		protected string ConfigFile
		{
			get { return CONFIG_FILE; }
		}

		protected PatchDownloadData _downloadData;
		protected string _dataFolder;

		/// <summary>
		/// These versions are sent with each availability query. A null _softwareVersion fails
		/// inside the constructor's try block, and that leaves AvailableDownloads empty.
		/// </summary>
		public int _dataVersion = 0;
		public int _dataRevision = 0;
		public Version _softwareVersion = null;

        #endregion

        #region LAUNCHER FIELDS

        public bool DownloadAvailable { get; set; }
        public bool DownloadComplete { get; set; }

        /// <summary>
        /// The lock handed to FileValidator is keyed to the same folder that holds the download
        /// state.
        /// </summary>
        public static string LockFilePath
		{
			get
			{
				return DownloadPath;
			}
		}

		public Guid? Token
		{
			get
			{
				return _accessToken;
			}
		}

		public static string CommonDataPath
		{
			get
			{
                // The AppDataPath setting is concatenated as-is after the special folder, so any
                // separator has to come from the setting. GetFullPath then normalises the result.
                return System.IO.Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + Config.GetSetting("AppDataPath"));
			}
		}

		public static string UserDataPath
		{
			get
			{
                return System.IO.Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Config.GetSetting("AppDataPath"));
            }
		}

		public static string DownloadPath
		{
			get
			{
				// For example: CommonDataPath\PatchDownload\<build configuration>. Each build
				// configuration therefore keeps its own state, temp files and patch folders.
				return System.IO.Path.Combine(CommonDataPath, "PatchDownload", Config.BuildConfiguration.ToString());
			}
		}

		/// <summary>
		/// Every branch of the constructor sets this to an array, possibly empty, and never to
		/// null.
		/// </summary>
		public AvailableDownloadItemViewModel[] AvailableDownloads { get; set; }

		public bool IsActivelyDownloading { get; set; }

		/// <summary>
		/// Holds the size of the current item plus the queue total reported by the service.
		/// </summary>
		public long TotalDownloadSize { get; set; }

		public long TotalDownloadedSize { get; set; }

		public bool Initialising { get; set; }

		private UserLoginHandler _loginHandler = null;
		private Guid? _accessToken = null;
        /// <summary>
        /// _downloadSize is the server-reported size of the current item. _downloadedSize is the
        /// length of its temp file, which is also the offset of the next chunk request.
        /// </summary>
        protected long _downloadSize = 0;
        protected long _downloadedSize = 0;

        #endregion

        #region FILE DOWNLOAD FUNCTIONS

        public PatchFileBackgroundDownloader(int dataVersion, int dataRevision, Version softwareVersion)
        {
            CommonConstructor(dataVersion, dataRevision, softwareVersion);
        }

        /// <summary>
        /// Order matters here: the token is obtained before the service is queried, and the data
        /// folder exists before the state file is read or created. Initialising is reset to false
        /// only when nothing is available. When a download is available it stays true here, and
        /// DoDownload clears it after its start loop.
        /// </summary>
        protected void CommonConstructor(int dataVersion, int dataRevision, Version softwareVersion)
        {
            // Stop premature WPF window closing
            this.Initialising = true;

            _loginHandler = new UserLoginHandler();
            _dataVersion = dataVersion;
            _dataRevision = dataRevision;
            _softwareVersion = softwareVersion;

            _dataFolder = DownloadPath;
            if(_loginHandler.IsLoggedIn)
            {
                this.EnsureValidToken();
            }

            ConfirmDataFolder();
            SetupDownloadInfrastructure();

            if(!Directory.Exists(PatchFileBackgroundDownloader.LockFilePath))
            {
                Directory.CreateDirectory(PatchFileBackgroundDownloader.LockFilePath);
            }

            // The client is created even without a token because InitialiseDownload receives it.
            var client = new SelectDesktop.PatchDownloadService.PatchServiceSoapClient();

			if(_accessToken != null)
			{
				try
				{
					// The names of patch folders already on disk go to the service together with
					// the data and software versions. If either data folder is missing, the
					// directory scan throws, and the catch below leaves no downloads.
					var downloadedPatches = new ArrayOfString();
					downloadedPatches.AddRange(this.GetDownloadedPatches());

					var availableDownloadsResult = client.GetAvailableDownloadsForToken(
						_accessToken.Value,
						Config.BuildConfiguration.ToString(),
						downloadedPatches,
						_dataVersion,
						_dataRevision,
						_softwareVersion.Major,
						_softwareVersion.Minor,
						_softwareVersion.Build
						);

					if(availableDownloadsResult != null)
					{
						var addedDownloadList = new List<AvailableDownloadItemViewModel>();
						// The response is "id|name" pairs joined by "||". For example,
						// "A|First||B|Second" gives two items. A pair that does not split into
						// exactly two parts, or whose id is not a Guid, is skipped silently.
						var values = availableDownloadsResult.Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
						foreach(var value in values)
						{
							var valueParsed = value.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
							if(valueParsed.Length == 2)
							{
								if(Guid.TryParse(valueParsed[0], out Guid id))
								{
									addedDownloadList.Add(new AvailableDownloadItemViewModel
									{
										Id = id,
										Name = valueParsed[1],
									});
								}
							}
						}
						this.AvailableDownloads = addedDownloadList.ToArray();
					}
					else
					{
						this.AvailableDownloads = new AvailableDownloadItemViewModel[] { };
					}
				}
				catch(Exception e)
				{
					// Any failure, whether network, parsing or a null version, is treated as
					// "nothing available".
					Console.WriteLine(e.Message);
					this.AvailableDownloads = new AvailableDownloadItemViewModel[] { };
				}
			}
			else
			{
				this.AvailableDownloads = new AvailableDownloadItemViewModel[] { };
			}

			this.DownloadAvailable = this.AvailableDownloads.Length != 0;

			if(this.DownloadAvailable)
			{
				this.InitialiseDownload(client);
			}
			else
			{
				this.ClearDownloadData();
				this.Initialising = false;
			}
		}

		/// <summary>
		/// Collects subfolders whose names contain an underscore under both the common and the
		/// per-user data paths. The base path string is removed from each one and the rest is
		/// upper-cased, so Distinct merges entries that differ only in case or appear under both
		/// roots. Folders installed by InstallPatches carry underscores, so they show up here.
		/// </summary>
		protected string[] GetDownloadedPatches()
		{
			var results = new List<string>();

			results.AddRange(System.IO.Directory.GetDirectories(CommonDataPath, "*_*").Select(p =>
			{
				return p.Replace(CommonDataPath, string.Empty).ToUpper();
			}));

			results.AddRange(System.IO.Directory.GetDirectories(UserDataPath, "*_*").Select(p =>
			{
				return p.Replace(UserDataPath, string.Empty).ToUpper();
			}));

			return results.Distinct().ToArray();
		}

		/// <summary>
		/// XmlWriter.Create replaces any existing file. Each change to _downloadData is saved at
		/// once so that an interrupted run can resume from the file.
		/// </summary>
		protected void SaveDownloadData(PatchDownloadData data)
		{
			var serializer = new XmlSerializer(typeof(PatchDownloadData));

			using(var writer = XmlWriter.Create(this._dataFolder + this.ConfigFile))
			{
				serializer.Serialize(writer, data);
			}
		}

		/// <summary>
		/// Throws if the file is missing or malformed. The callers that use it check that the file
		/// exists first.
		/// </summary>
		protected PatchDownloadData GetDownloadData()
		{
			var serializer = new XmlSerializer(typeof(PatchDownloadData));
			PatchDownloadData _result = null;

			using(var reader = XmlReader.Create(this._dataFolder + this.ConfigFile))
			{
				_result = (PatchDownloadData)serializer.Deserialize(reader);
			}

			return _result;
		}

		protected void ConfirmDataFolder()
		{
			if(!System.IO.Directory.Exists(_dataFolder))
			{
				System.IO.Directory.CreateDirectory(_dataFolder);
			}
		}

		/// <summary>
		/// Loads saved state or creates it. It always leaves CurrentTempFile set, using a
		/// Guid.Empty-named placeholder when no download is current.
		/// </summary>
		protected void SetupDownloadInfrastructure()
		{
			if(System.IO.File.Exists(_dataFolder + ConfigFile))
			{
				_downloadData = GetDownloadData();
			}
			else
			{
				_downloadData = new PatchDownloadData();
				_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.Empty);
				SaveDownloadData(_downloadData);
			}

			if(_downloadData.CurrentTempFile == null)
			{
				_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.Empty);
				SaveDownloadData(_downloadData);
			}
		}

		/// <summary>
		/// Reconciles saved state with a fresh item list. Example: current X with queue [Y,Z] and
		/// items [Y,W]. X is gone, so its temp file and hash are dropped. The queue is filtered to
		/// [Y] and W is appended, giving [Y,W]. Y is then promoted, leaving the queue [W] and the
		/// temp file "Y.tmp". If the current id is still listed, its temp file and hash are kept
		/// and the download resumes.
		/// </summary>
		protected void SetupDownloadInfrastructure(AvailableDownloadItemViewModel[] items)
		{
			if(System.IO.File.Exists(_dataFolder + ConfigFile))
			{
				_downloadData = GetDownloadData();
			}
			else
			{
				_downloadData = new PatchDownloadData();
			}

			if(items.Length != 0)
			{
				// This is all the current ids
				var newIds = items.Select(i => i.Id).Distinct().ToArray();

				if(!newIds.Contains(_downloadData.CurrentDownloadId))
				{
					_downloadData.CurrentDownloadId = Guid.Empty;
					if(System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
					{
						System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
					}
					_downloadData.CurrentDownloadHash = null;
					_downloadData.CurrentTempFile = null;
				}

				_downloadData.Queue = _downloadData.Queue.Where(i => newIds.Contains(i)).ToList();
				_downloadData.Queue.AddRange(
					items.Where(
						i => !_downloadData.Queue.Contains(i.Id) && i.Id != _downloadData.CurrentDownloadId
					)
					.Select(i => i.Id)
				);

				if(_downloadData.CurrentDownloadId == Guid.Empty && _downloadData.Queue.Count > 0)
				{
					_downloadData.CurrentDownloadId = _downloadData.Queue[0];
					_downloadData.CurrentTempFile = string.Format("{0}.tmp", _downloadData.CurrentDownloadId);
					_downloadData.Queue.RemoveAt(0);
				}

				SaveDownloadData(_downloadData);
			}
			else
			{
				// An empty item list wipes the queue, the current download and its temp file.
				ClearDownloadData();
			}

			// Fallback naming. The name may be based on Guid.Empty when nothing was promoted.
			if(_downloadData.CurrentTempFile == null)
			{
				_downloadData.CurrentTempFile = string.Format("{0}.tmp", _downloadData.CurrentDownloadId);
				SaveDownloadData(_downloadData);
			}
		}

		/// <summary>
		/// Resets to "no current download" and deletes the temp file, creating the state object
		/// first if none was loaded. CurrentDownloadInfo is left as it was.
		/// </summary>
		protected void ClearDownloadData()
		{
			// Clear out the downloaded and temp file data
			if(_downloadData == null)
			{
				_downloadData = new PatchDownloadData();
			}

			if(_downloadData.CurrentTempFile != null && System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
			}

			_downloadData.Queue.Clear();
			_downloadData.CurrentDownloadId = Guid.Empty;
			_downloadData.CurrentDownloadHash = null;
			_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.Empty);
			
			SaveDownloadData(_downloadData);
		}

		/// <summary>
		/// Discards the partial file and records the new server hash. Callers zero _downloadedSize
		/// so the next chunk starts at offset 0.
		/// </summary>
		private void ResetCurrentDownload(string hash)
		{
			if(System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
			}

			_downloadData.CurrentDownloadHash = hash;
			SaveDownloadData(_downloadData);
		}

		/// <summary>
		/// Prepares the current item for DoDownload. It promotes the queue head if nothing is
		/// current, fetches sizes, info and hash, and then uses the temp file length as progress.
		/// Example: size 1000 with a 400-byte temp file gives _downloadedSize 400, so downloading
		/// resumes at offset 400. If the file is already full size and its SHA1 matches, it is
		/// unpacked immediately.
		/// </summary>
		protected void InitialiseDownload(SelectDesktop.PatchDownloadService.PatchServiceSoapClient client)
		{
			if(_downloadData == null || _downloadData.CurrentDownloadId == Guid.Empty)
			{
				if(_downloadData?.Queue?.Count > 0)
				{
					_downloadData.CurrentDownloadId = _downloadData.Queue[0];
					_downloadData.CurrentTempFile = string.Format("{0}.tmp", _downloadData.CurrentDownloadId);
					_downloadData.CurrentDownloadHash = null;
					_downloadData.Queue.RemoveAt(0);

					SaveDownloadData(_downloadData);
				}
				else
				{
					// With nothing current and nothing queued, a zero size keeps DoDownload's
					// chunk loop from running for this item.
					_downloadSize = 0;
					return;
				}
			}
			// Without a token, Guid.Empty is sent in its place.
			_downloadSize = client.GetDownloadSize(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);
			this.TotalDownloadSize = _downloadSize;

			var queueGuids = new ArrayOfGuid();
			queueGuids.AddRange(_downloadData.Queue);
			var queueSize = client.GetDownloadQueueSize(_accessToken.GetValueOrDefault(), queueGuids);
			// A zero or negative queue size adds nothing to the total.
			if(queueSize > 0)
			{
				this.TotalDownloadSize += queueSize;
			}

			var downloadInfo = client.GetDownloadInfo(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);
			_downloadData.CurrentDownloadInfo = downloadInfo;

			string hash = client.GetDownloadHash(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);

			// A null saved hash marks a download that has not started, so the server hash is
			// adopted and progress starts at zero.
			if(_downloadData.CurrentDownloadHash == null)
			{
				_downloadData.CurrentDownloadHash = hash;
				_downloadedSize = 0;
				this.TotalDownloadedSize = 0;
			}

			SaveDownloadData(_downloadData);

			// The saved hash no longer matches the server's, so the partial file is discarded.
			if(_downloadData.CurrentDownloadHash != hash)
			{
				ResetCurrentDownload(hash);
				_downloadedSize = 0;
				this.TotalDownloadedSize = 0;
			}

			if(System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				var current_temp_file = new System.IO.FileInfo(_dataFolder + _downloadData.CurrentTempFile);
				_downloadedSize = current_temp_file.Length;
				this.TotalDownloadedSize = _downloadedSize;

				if(_downloadedSize >= _downloadSize)
				{
					if(FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile) == hash)
					{
						// Reports complete only when no further ids are queued.
						this.DownloadComplete = _downloadData.Queue.Count == 0;
						SaveDownloadData(_downloadData);
						CreateReadyUpdate();
						return;
					}
					else
					{
						ResetCurrentDownload(hash);
						_downloadedSize = 0;
						this.TotalDownloadedSize = 0;
						this.DownloadComplete = false;
					}
				}
			}
		}

		/// <summary>
		/// Makes sure the patch folder exists and deletes the files directly inside it. Subfolders
		/// are left alone.
		/// </summary>
		protected void ClearDownloadedFiles(string patch)
		{
			string patch_folder = Path.Combine(_dataFolder, patch) + "\\";
			if(!System.IO.Directory.Exists(patch_folder))
			{
				System.IO.Directory.CreateDirectory(patch_folder);
			}

			var files = System.IO.Directory.GetFiles(patch_folder);
			foreach(var file in files)
			{
				System.IO.File.Delete(file);
			}
		}

		/// <summary>
		/// Unpacks the finished temp archive into a folder named by the current id and writes
		/// patch-info.dat, which holds the id and a folder name for InstallPatches. On success the
		/// current download is reset so the next queued id can be promoted. On failure everything
		/// is cleared, including the queue.
		/// </summary>
		protected void CreateReadyUpdate()
		{
			// Make sure the folder is empty first
			ClearDownloadedFiles(_downloadData.CurrentDownloadId.ToString());

			string patch_folder = Path.Combine(_dataFolder, _downloadData.CurrentDownloadId.ToString()) + "\\";

			if(!Directory.Exists(patch_folder))
			{
				Directory.CreateDirectory(patch_folder);
			}

			if(!System.IO.File.Exists(patch_folder + "patch-info.dat"))
			{
				var sb = new StringBuilder();
				sb.AppendLine(_downloadData.CurrentDownloadId.ToString());
				// Splitting on space, slash and hyphen must give exactly four tokens. For example,
				// "a-b c d" gives the second line "C_a_b_d". Any other token count writes no
				// patch-info.dat, and InstallPatches then just deletes the folder.
				var parsedDownloadInfo = _downloadData.CurrentDownloadInfo.Split(new[] { " ", "/", "-" }, StringSplitOptions.RemoveEmptyEntries);
				if(parsedDownloadInfo.Length == 4)
				{
					sb.Append(parsedDownloadInfo[2].ToUpper());
					sb.Append("_");
					sb.Append(parsedDownloadInfo[0]);
					sb.Append("_");
					sb.Append(parsedDownloadInfo[1]);
					sb.Append("_");
					sb.Append(parsedDownloadInfo[3]);
					sb.AppendLine();
					System.IO.File.WriteAllText(patch_folder + "patch-info.dat", sb.ToString());
				}
			}

			if(System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				try
				{
					using(var zip = Ionic.Zip.ZipFile.Read(_dataFolder + _downloadData.CurrentTempFile))
					{
						foreach(var file in zip)
						{
							file.Extract(patch_folder, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
						}
					}

					if(System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
					{
						System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
					}

					// The temp file name becomes null until the next item is promoted.
					_downloadData.CurrentDownloadId = Guid.Empty;
					_downloadData.CurrentTempFile = null;
					_downloadData.CurrentDownloadHash = null;
					_downloadData.CurrentDownloadInfo = null;
					SaveDownloadData(_downloadData);
				}
				catch(Exception e)
				{
					e.ToDebugLog();

					// Something went wrong with the extraction
					System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
					this.DownloadComplete = false;
					// This has to run before ClearDownloadData, because it uses CurrentDownloadId,
					// which ClearDownloadData resets to Guid.Empty.
					ClearDownloadedFiles(_downloadData.CurrentDownloadId.ToString());
					ClearDownloadData();
					_downloadSize = 0;
				}
			}
		}

		/// <summary>
		/// A held token is checked with the service and dropped if it is rejected or the check
		/// fails. A missing token is then requested with the logged-in user's credentials. If that
		/// fails, the token stays null and later calls send Guid.Empty.
		/// </summary>
		protected void EnsureValidToken()
		{
			// Get patch service token
			if(this._accessToken != null)
			{
				// Check for token validity, request new as needed
				try
				{
					var client = new SelectDesktop.PatchDownloadService.PatchServiceSoapClient();
					if(client.ValidatePatchServiceToken(this._accessToken.Value) == true)
					{
						return;
					}
					else
					{
						this._accessToken = null;
					}
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
					this._accessToken = null;
				}
			}

			if(this._accessToken == null)
			{
				// Log in here, if possible
				try
				{
					var client = new SelectDesktop.PatchDownloadService.PatchServiceSoapClient();
					this._accessToken = client.GetPatchServiceToken(_loginHandler.Username, _loginHandler.Password);
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}
		}

		#endregion

		#region STATIC FUNCTIONS

		/// <summary>
		/// Returns true as soon as any subfolder of DownloadPath holds at least one file. It does
		/// not check for patch-info.dat.
		/// </summary>
		public static bool PatchReadyToInstall()
		{
			var downloadPath = PatchFileBackgroundDownloader.DownloadPath;
			if(Directory.Exists(downloadPath))
			{
				var downloadDirs = Directory.GetDirectories(downloadPath);
				foreach(var dir in downloadDirs)
				{
					var patchFiles = Directory.GetFiles(dir);
					if(patchFiles.Length > 0)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// For each downloaded patch folder with a valid two-line patch-info.dat (a Guid, then a
		/// plain folder name), the files are moved into CommonDataPath plus that name. If that
		/// target folder already exists, nothing is copied and the source folder is deleted.
		/// </summary>
		public static void InstallPatches()
		{
			string commonDataPath = PatchFileBackgroundDownloader.CommonDataPath;

			if(Directory.Exists(PatchFileBackgroundDownloader.DownloadPath))
			{
				var downloadDirs = Directory.GetDirectories(PatchFileBackgroundDownloader.DownloadPath);
				foreach(var dir in downloadDirs)
				{
					if(System.IO.File.Exists(dir + "\\patch-info.dat"))
					{
						var fileContents = System.IO.File.ReadAllLines(dir + "\\patch-info.dat");
						if(fileContents.Length == 2)
						{
							if(!string.IsNullOrWhiteSpace(fileContents[0]) &&
								!string.IsNullOrWhiteSpace(fileContents[1]) &&
								Guid.TryParse(fileContents[0], out var dummy) &&
								IsPlainFolderName(fileContents[1]))
							{
								var targetName = fileContents[1];
								var target = commonDataPath + targetName + "\\";
								if(!Directory.Exists(target))
								{
									Directory.CreateDirectory(target);

									// The match is made on the full path text, so any file whose
									// path contains "patch-info.dat" is left out.
									var files = Directory.GetFiles(dir).Where(f => !f.Contains("patch-info.dat")).ToArray();
									try
									{
										foreach(var file in files.Where(f => !string.IsNullOrWhiteSpace(f)))
										{
											string fileName = Path.GetFileName(file);
											string newFileName = target + fileName;
											// Each file is copied and then its source is deleted.
											// The rollback below depends on this: a file whose
											// source is already gone must have reached the target.
											System.IO.File.Copy(file, newFileName, true);

											System.IO.File.Delete(file);
										}
										// The marker file records when the patch was installed.
										System.IO.File.WriteAllText(target + "patch-info.txt", "Installed: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "\r\nDownloaded");
									}
									catch(Exception e)
									{
										Console.WriteLine(e);
										foreach(var file in files.Where(f => !string.IsNullOrWhiteSpace(f) && !System.IO.File.Exists(f)))
										{
											// Moves already-installed files back into the download
											// folder before the partial target is removed.
											System.IO.File.Move(target + Path.GetFileName(file), file);
										}
										Directory.Delete(target, true);
										continue;
									}
								}
							}
						}
					}

					// Out with the old (installed or skipped; a failed install is rolled back and kept for a retry)
					System.IO.Directory.Delete(dir, true);
				}
			}
		}

		/// <summary>
		/// Rejects blank names, "." and ".." and any invalid file-name character, which includes
		/// path separators. The target therefore stays a single folder directly under
		/// CommonDataPath.
		/// </summary>
		private static bool IsPlainFolderName(string name)
		{
			var trimmed = name.Trim();
			return trimmed.Length > 0 &&
				trimmed != "." &&
				trimmed != ".." &&
				name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}

		#endregion

		#region LAUNCHER FUNCTIONS

		/// <summary>
		/// A static reading of the saved state that needs no instance. It returns the temp file's
		/// length, or 0 when either the state file or the temp file is missing.
		/// </summary>
		public static long DownloadedBytes
		{
			get
			{
                string configFilePath = PatchFileBackgroundDownloader.DownloadPath + CONFIG_FILE;
                if (System.IO.File.Exists(configFilePath))
				{
					var serializer = new XmlSerializer(typeof(PatchDownloadData));
					PatchDownloadData result = null;
                    using (var reader = XmlReader.Create(configFilePath))
					{
						result = (PatchDownloadData)serializer.Deserialize(reader);
					}

					if(result != null)
					{
						string filePath = PatchFileBackgroundDownloader.DownloadPath + result.CurrentTempFile;
						if(System.IO.File.Exists(filePath))
						{
							var info = new System.IO.FileInfo(filePath);
							return info.Length;
						}
					}
				}

				return 0;
			}
		}

		/// <summary>
		/// Blocks until every queued item has been downloaded and unpacked, or until Abort is
		/// called. With abortOnException, the first error clears the lock and is rethrown. Without
		/// it, errors are logged and retried. Passing null items continues with the saved queue.
		/// </summary>
		public void DoDownload(AvailableDownloadItemViewModel[] items, bool abortOnException)
		{
			// Stop premature WPF window closing
			this.Initialising = true;

			if(_loginHandler.IsLoggedIn)
			{
				this.EnsureValidToken();
			}
			else
			{
				this.DownloadAvailable = false;
				this.Initialising = false;
				return;
			}

			// Without items, the call goes ahead only if a partial file exists or the queue loaded
			// by the constructor is non-empty.
			if(items == null && PatchFileBackgroundDownloader.DownloadedBytes == 0)
			{
				// Items are null, which means we want to keep going with download if the queue isn't empty
				if((_downloadData?.Queue?.Count ?? 0) == 0)
				{
					this.DownloadAvailable = false;
					this.Initialising = false;
					return;
				}
			}
			if(items != null && items.Length == 0)
			{
				this.DownloadAvailable = false;
				this.Initialising = false;
				return;
			}

			// If the Lock File exists, we're already downloading and should no longer continue into the download loop.
			if(FileValidator.LockExists(PatchFileBackgroundDownloader.LockFilePath))
			{
				this.DownloadAvailable = false;
				this.Initialising = false;
				return;
			}

			// Create the lock file
			if(!FileValidator.CreateLock(PatchFileBackgroundDownloader.LockFilePath))
			{
				this.DownloadAvailable = false;
				this.Initialising = false;
				return;
			}

			this.IsActivelyDownloading = true;
			var client = new SelectDesktop.PatchDownloadService.PatchServiceSoapClient();

			_dataFolder = DownloadPath;

			_downloadedSize = 0;
			this.TotalDownloadedSize = 0;

			bool started = false;
			// Setup is retried once a second until it succeeds or Abort is called.
			while(!started && !_aborting)
			{
				try
				{
					ConfirmDataFolder();

					// Item can be null - which means we're just keeping going with existing download (which could be a queue or empty)
					if(items != null)
					{
						SetupDownloadInfrastructure(items);
					}

					if(_downloadData.CurrentDownloadId == Guid.Empty && _downloadData.Queue.Count > 0)
					{
						_downloadData.CurrentDownloadId = _downloadData.Queue[0];
						_downloadData.CurrentTempFile = string.Format("{0}.tmp", _downloadData.CurrentDownloadId);
						_downloadData.CurrentDownloadHash = null;
						_downloadData.CurrentDownloadInfo = client.GetDownloadInfo(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);
						_downloadData.Queue.RemoveAt(0);
						SaveDownloadData(_downloadData);
					}

					// If the service no longer offers the current id, saved state is cleared and
					// nothing is downloaded for it.
					if(client.DownloadIsAvailableForToken(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId))
					{
						this.DownloadAvailable = true;
					}
					else
					{
						this.ClearDownloadData();
						this.DownloadAvailable = false;
					}

					if(this.DownloadAvailable)
					{
						InitialiseDownload(client);
					}
					else
					{
						this.ClearDownloadData();
					}

					started = true;
				}
				catch(Exception e)
				{
					e.ToDebugLog();
					if(abortOnException)
					{
						FileValidator.ClearLock(PatchFileBackgroundDownloader.LockFilePath);
						throw;
					}
					System.IO.File.AppendAllText(_dataFolder + "patch-download-error-log.txt", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": (1) " + e.Message + "\n");
					Thread.Sleep(1000);
				}
			}

			this.Initialising = false;

			// Keeps going while the current item is incomplete or more ids are queued.
			while((_downloadedSize < _downloadSize || _downloadData.Queue.Count > 0) && !_aborting)
			{
				try
				{
					// Current item finished: verify and unpack it, then promote the next id.
					if(_downloadedSize >= _downloadSize)
					{
						CheckDownloadComplete(abortOnException);
						if(_downloadData.Queue.Count > 0)
						{
							_downloadData.CurrentDownloadId = _downloadData.Queue[0];
							_downloadData.CurrentTempFile = string.Format("{0}.tmp", _downloadData.CurrentDownloadId);
							_downloadData.CurrentDownloadHash = null;
							_downloadData.CurrentDownloadInfo = client.GetDownloadInfo(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);
							_downloadData.Queue.RemoveAt(0);
							SaveDownloadData(_downloadData);
						}
					}

					// A newly promoted item has a null saved hash, so this branch always runs for
					// it. That is where its size gets fetched. File.Delete does not throw when the
					// file is missing.
					string hash = client.GetDownloadHash(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);

					// If the current download hash doesn't match the hash from the server, then we should delete the file and re-download
					if(hash != _downloadData.CurrentDownloadHash)
					{
						System.IO.File.Delete(_dataFolder + _downloadData.CurrentTempFile);
						ResetCurrentDownload(hash);

						_downloadedSize = 0;
						_downloadSize = client.GetDownloadSize(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);

						SaveDownloadData(_downloadData);
					}

					// The last chunk is clamped. For example, size 2500, downloaded 2000 and chunk
					// setting 1000 give a request of 500.
					int chunkSize = Config.DownloadChunkSize;
					if(_downloadedSize + chunkSize > _downloadSize)
					{
						chunkSize = (int)(_downloadSize - _downloadedSize);
					}

					var data = client.GetDownloadBytes(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId, _downloadedSize, chunkSize);
					// A null response leaves progress unchanged, and the same offset is requested
					// on the next pass.
					if(data != null)
					{
						using(var fs = new System.IO.FileStream(_dataFolder + _downloadData.CurrentTempFile, FileMode.Append))
						{
							fs.Write(data, 0, data.Length);
						}

						_downloadedSize += data.Length;
						this.TotalDownloadedSize += data.Length;
					}
				}
				catch(Exception e)
				{
					e.ToDebugLog();
					if(abortOnException)
					{
						FileValidator.ClearLock(PatchFileBackgroundDownloader.LockFilePath);
						throw;
					}
					System.IO.File.AppendAllText(_dataFolder + "data-download-error-log.txt", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": (2) " + e.Message + "\n");
				}

				// Every pass waits this interval, including passes that failed.
				Thread.Sleep(Config.DownloadChunkInterval);
			}

			// Verifies and unpacks the last item, which the loop exits without processing.
			this.CheckDownloadComplete(abortOnException);

			ClearDownloadData();

			// After an abort, progress is zeroed and DownloadComplete is set to true.
			if(_aborting)
			{
				this.TotalDownloadedSize = 0;
				this.TotalDownloadSize = 0;
				this.IsActivelyDownloading = false;
				this.DownloadComplete = true;
			}
			FileValidator.ClearLock(PatchFileBackgroundDownloader.LockFilePath);
			_aborting = false;
		}

		/// <summary>
		/// Uses the temp file's actual length as progress. A full-size file whose SHA1 matches the
		/// server hash is unpacked. When the queue is then empty and the lock clears, the download
		/// is marked complete. A mismatch discards the file so it downloads again. A missing temp
		/// file changes nothing.
		/// </summary>
		private void CheckDownloadComplete(bool abortOnException)
		{
			try
			{
				var client = new SelectDesktop.PatchDownloadService.PatchServiceSoapClient();

				string hash = client.GetDownloadHash(_accessToken.GetValueOrDefault(), _downloadData.CurrentDownloadId);

				if(System.IO.File.Exists(_dataFolder + _downloadData.CurrentTempFile))
				{
					var current_temp_file = new System.IO.FileInfo(_dataFolder + _downloadData.CurrentTempFile);
					_downloadedSize = current_temp_file.Length;

					if(_downloadedSize >= _downloadSize)
					{
						if(FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile) == hash)
						{
							SaveDownloadData(_downloadData);
							CreateReadyUpdate();

							if(_downloadData.Queue.Count == 0 && FileValidator.ClearLock(PatchFileBackgroundDownloader.LockFilePath))
							{
								this.IsActivelyDownloading = false;
								this.DownloadComplete = true;
							}
						}
						else
						{
							ResetCurrentDownload(hash);
							_downloadedSize = 0;
							this.DownloadComplete = false;
						}
					}
				}
			}
			catch(Exception e)
			{
				e.ToDebugLog();
				if(abortOnException)
				{
					FileValidator.ClearLock(PatchFileBackgroundDownloader.LockFilePath);
					throw;
				}
				System.IO.File.AppendAllText(_dataFolder + "data-download-error-log.txt", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": (3) " + e.Message + "\n");
			}
		}
		
		/// <summary>
		/// Only sets the flag. DoDownload sees it at its next loop check, after the current chunk
		/// and sleep.
		/// </summary>
		public void Abort()
		{
			_aborting = true;
		}
		#endregion
	}
}
