/*
 * Fetches a data update from the database update SOAP service in chunks of up to 102400 bytes,
 * appending them to a temp file in the per-user Download folder and resuming from that file's
 * length on later runs. Construction asks the service for a matching download and reconciles the
 * stored hash with the server's; DoDownload repeats that check, pulls the remaining bytes, then
 * verifies the SHA1 hash and unzips the file into Download\Files. The static members read the same
 * folders without an instance: they report the stored info and byte count, test for extracted
 * files, and move those files into the shared CommonApplicationData folders.
 */
using FileReader;
using SelectConfiguration;
using SelectDesktop.Abstract;
using SelectDesktop.DatabaseUpdateService;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace SelectDesktop.Tools
{
	public class DataFileBackgroundDownloader : BackgroundDownloaderBase
	{
		protected const string CONFIG_FILE = "db-download-data.xml";
		protected override string ConfigFile { get { return CONFIG_FILE; } }
		protected IDownloadDelegate DownloadDelegate { get; set; }

		public int _dataVersion;
		public int _dataRevision;

		public DataFileBackgroundDownloader(int dataVersion, int dataRevision, Version softwareVersion, IDownloadDelegate downloadDelegate)
		{
			DownloadDelegate = downloadDelegate;
			CommonConstructor(dataVersion, dataRevision, softwareVersion);
		}

		/// <summary>
		/// Without a delegate, DoDownload reports no progress.
		/// </summary>
		public DataFileBackgroundDownloader(int dataVersion, int dataRevision, Version softwareVersion)
		{
			CommonConstructor(dataVersion, dataRevision, softwareVersion);
		}

		protected void CommonConstructor(int dataVersion, int dataRevision, Version softwareVersion)
		{
			_dataVersion = dataVersion;
			_dataRevision = dataRevision;
			_softwareVersion = softwareVersion;
			// Built from ApplicationData, the AppDataPath setting and the build configuration by
			// concatenation, ending in \Download\; DoDownload and the static members rebuild the
			// same path.
			_dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\";

			var client = new DatabaseUpdateServiceSoapClient();
			// The folder must exist before SetupDownloadInfrastructure writes the record file into
			// it.
			ConfirmDataFolder();
			SetupDownloadInfrastructure();

			// Guid.Empty from the service means no download matches this build configuration, data
			// version and revision, and software major.minor.build.
			_downloadId = client.GetAvailableDownloadId(Config.BuildConfiguration.ToString(), dataVersion, dataRevision, softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build);

			DownloadAvailable = (_downloadId != Guid.Empty);

			if (DownloadAvailable)
			{
				InitialiseDownload(client);
			}
			else
			{
				// With nothing available, any partial temp file is deleted and the record reset.
				ClearDownloadData();
			}
		}

		protected void InitialiseDownload(DatabaseUpdateServiceSoapClient client)
		{
			_downloadSize = client.GetDownloadSize(_downloadId);
			string info = client.GetDownloadInfo(_downloadId);
			_downloadData.CurrentDownloadInfo = info;

			string hash = client.GetDownloadHash(_downloadId);

			// A null hash means a fresh record, so the server hash is adopted; a hash emptied by
			// ClearDownloadData() is not null and falls to the mismatch branch below.
			if (_downloadData.CurrentDownloadHash == null)
			{
				_downloadData.CurrentDownloadHash = hash;
				_downloadedSize = 0;
			}
			SaveDownloadData(_downloadData);

			// A different server hash means the partial temp file belongs to another file, so it
			// is deleted and the download restarts at zero.
			if (_downloadData.CurrentDownloadHash != hash)
			{
				ClearDownloadData(hash);
				_downloadedSize = 0;
			}

			// Check for existing download temp file
			if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				// The resume offset is the temp file's length; if it already covers the full size,
				// the file is checked against the server hash.
				FileInfo tempFileInfo = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
				_downloadedSize = tempFileInfo.Length;

				if (_downloadedSize >= _downloadSize)
				{
					string fileHash = FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);

					if (fileHash == hash)
					{
						DownloadComplete = true;
						SaveDownloadData(_downloadData);
						CreateReadyUpdate();
					}
					else
					{
						// A full-length file with the wrong hash is discarded and the download
						// restarts.
						ClearDownloadData(hash);
						_downloadedSize = 0;
						DownloadComplete = false;
					}
				}
			}
		}

		protected void ClearDownloadedFiles()
		{
			// The Files folder is created if missing and emptied, so extraction never mixes in
			// files from an earlier update.
			string downloadFolder = _dataFolder + @"Files\";
			if (!Directory.Exists(downloadFolder))
			{
				Directory.CreateDirectory(downloadFolder);
			}
			foreach (var file in Directory.GetFiles(downloadFolder))
			{
				File.Delete(file);
			}
		}

		protected void CreateReadyUpdate()
		{
			ClearDownloadedFiles();

			string downloadFolder = _dataFolder + @"Files\";

			if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				try
				{
					using (Ionic.Zip.ZipFile zipFile = Ionic.Zip.ZipFile.Read(_dataFolder + _downloadData.CurrentTempFile))
					{
						string extractRoot = Path.GetFullPath(downloadFolder);
						foreach (Ionic.Zip.ZipEntry e in zipFile)
						{
							// Each entry's resolved full path must start with the extraction root;
							// an entry name that resolves outside it throws, and the catch below
							// resets everything.
							string entryTarget = Path.GetFullPath(Path.Combine(extractRoot, e.FileName));
							if (!entryTarget.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
							{
								throw new InvalidDataException(string.Format("Archive entry '{0}' lies outside the extraction folder.", e.FileName));
							}
							e.Extract(downloadFolder, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
						}
					}

					// Once extracted, the zip is removed; DatabaseUpdateReadyToInstall then sees
					// the files in Files.
					if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
					{
						File.Delete(_dataFolder + _downloadData.CurrentTempFile);
					}
				}
				catch
				{
					// Any failure while reading, checking or extracting deletes the zip and the
					// extracted files, resets the record and clears _downloadId, so the next
					// DoDownload starts from scratch.
					File.Delete(_dataFolder + _downloadData.CurrentTempFile);
					DownloadComplete = false;
					ClearDownloadData();
					ClearDownloadedFiles();
					_downloadSize = 0;
					_downloadId = Guid.Empty;
				}
			}
		}

		/// <summary>
		/// Blocks until every byte is fetched. When abortOnException is false, each failure is
		/// logged and retried after DownloadChunkInterval, with no limit.
		/// </summary>
		public void DoDownload(bool abortOnException)
		{
			// _downloadedSize is reset because InitialiseDownload recomputes it from the temp
			// file's length.
			_dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\";
			_downloadedSize = 0;

			bool ok = false;
			while (!ok)
			{
				try
				{
					var client = new DatabaseUpdateServiceSoapClient();
					ConfirmDataFolder();
					SetupDownloadInfrastructure();

					_downloadId = client.GetAvailableDownloadId(Config.BuildConfiguration.ToString(), _dataVersion, _dataRevision, _softwareVersion.Major, _softwareVersion.Minor, _softwareVersion.Build);

					DownloadAvailable = (_downloadId != Guid.Empty);

					if (DownloadAvailable)
					{
						InitialiseDownload(client);
					}
					else
					{
						ClearDownloadData();
					}

					ok = true;
				}
				catch (Exception ex)
				{
					if (abortOnException)
					{
						throw;
					}
					else
					{
						File.AppendAllText(_dataFolder + @"data-download-error-log.txt", string.Format("{0}: (1) {1}\n", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
						System.Threading.Thread.Sleep(Config.DownloadChunkInterval);
					}
				}
			}

			// First progress report; if a complete file was found on resume, the complete flag is
			// already true here.
			if (DownloadDelegate != null)
			{
				DownloadDelegate.DataDownloadSize = _downloadSize;
				DownloadDelegate.DataDownloadedBytes = _downloadedSize;
				DownloadDelegate.DataDownloadComplete = (_downloadedSize >= _downloadSize);
			}

			while (_downloadedSize < _downloadSize)
			{
				try
				{
					var client = new DatabaseUpdateServiceSoapClient();

					string hash = client.GetDownloadHash(_downloadId);

					// If the server file changed mid-download, the partial file is dropped and the
					// download restarts at offset zero with the new hash and size.
					if (hash != _downloadData.CurrentDownloadHash)
					{
						File.Delete(_dataFolder + _downloadData.CurrentTempFile);

						ClearDownloadData(hash);

						_downloadedSize = 0;

						_downloadSize = client.GetDownloadSize(_downloadId);

						SaveDownloadData(_downloadData);
					}

					// The last chunk is trimmed to what remains: with a size of 250000 and 204800
					// already downloaded, 45200 bytes are requested.
					int downloadBytes = 102400;

					if (_downloadedSize + downloadBytes > _downloadSize)
					{
						downloadBytes = (int)(_downloadSize - _downloadedSize);
					}

					// The offset is _downloadedSize, so chunks are appended in order; a null reply
					// writes nothing and the same offset is requested on the next pass.
					byte[] bytes = client.GetDownloadBytes(_downloadId, _downloadedSize, downloadBytes);

					if (bytes != null)
					{
						// FileMode.Append creates the temp file if it is missing.
						using (FileStream fs = new FileStream(_dataFolder + _downloadData.CurrentTempFile, FileMode.Append))
						{
							fs.Write(bytes, 0, bytes.Length);
						}
						_downloadedSize += bytes.Length;
					}

					if (DownloadDelegate != null)
					{
						DownloadDelegate.DataDownloadSize = _downloadSize;
						DownloadDelegate.DataDownloadedBytes = _downloadedSize;
						DownloadDelegate.DataDownloadComplete = (_downloadedSize >= _downloadSize);
					}
				}
				catch (Exception ex)
				{
					if (abortOnException)
					{
						throw;
					}
					else
					{
						File.AppendAllText(_dataFolder + @"data-download-error-log.txt", string.Format("{0}: (2) {1}\n", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
						System.Threading.Thread.Sleep(Config.DownloadChunkInterval);
					}
				}
			}

			// After the loop the finished file is verified and extracted.
			CheckDownloadComplete(abortOnException);
		}

		private void CheckDownloadComplete(bool abortOnException)
		{
			try
			{
				var client = new DatabaseUpdateServiceSoapClient();

				string hash = client.GetDownloadHash(_downloadId);

				// Check for existing download temp file
				if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
				{
					FileInfo tempFileInfo = new FileInfo(_dataFolder + _downloadData.CurrentTempFile);
					// The size is taken again from the file on disk rather than from the running
					// counter.
					_downloadedSize = tempFileInfo.Length;

					if (_downloadedSize >= _downloadSize)
					{
						string fileHash = FileValidator.GetSHA1Hash(_dataFolder + _downloadData.CurrentTempFile);

						if (fileHash == hash)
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
			catch (Exception ex)
			{
				if (abortOnException)
				{
					throw;
				}
				else
				{
					// In non-abort mode a failure here is logged only and not retried.
					File.AppendAllText(_dataFolder + @"data-download-error-log.txt", string.Format("{0}: (3) {1}\n", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ex.Message));
				}
			}
		}

		public static void InstallDatabaseUpdate()
		{
			// Extracted files move from the per-user Files folder to CommonApplicationData;
			// language CSVs go under the LanguagePath setting and everything else under
			// AppDataPath.
			string applicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\";
			string commonDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\Files\";
			string commonSaveFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\";
			string commonLanguageSaveFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Config.GetSetting("LanguagePath") + Config.BuildConfiguration + @"\";

			if (Directory.Exists(commonDataFolder))
			{
				foreach (var file in Directory.GetFiles(commonDataFolder))
				{
					string targetSaveFolder = IsLanguageFile(file)
						? commonLanguageSaveFolder
						: commonSaveFolder;

					var destinationFileName = string.Format("{0}{1}", targetSaveFolder, Path.GetFileName(file));

					// Overwrite is true, so installed files of the same name are replaced.
					File.Copy(file, destinationFileName, true);

					File.Delete(file);
				}

				// This non-recursive delete works because the loop has already removed the
				// folder's files.
				Directory.Delete(commonDataFolder);
			}

			if (File.Exists(applicationDataFolder + CONFIG_FILE))
			{
				// Deleting the record makes the next downloader start with a fresh record and a
				// new temp name.
				File.Delete(applicationDataFolder + CONFIG_FILE);
			}
		}

		private static bool IsLanguageFile(string filePath)
		{
			var fileName = Path.GetFileName(filePath) ?? string.Empty;

			// A language file is exactly six characters ending in ".csv", e.g. "de.csv", whose
			// first two letters exactly equal some culture's TwoLetterISOLanguageName.
			var isInCorrectFormat = fileName.Length == 6 && fileName.EndsWith(".csv");

			if (!isInCorrectFormat) return false;

			var cultureInfo = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures).FirstOrDefault(c => c.TwoLetterISOLanguageName == fileName.Substring(0, 2));
			var doesCultureExist = cultureInfo != null;
			
			return doesCultureExist;
		}

		public static string GetReadyDatabaseVersion()
		{
			// Same record file as CONFIG_FILE; returns the info that InitialiseDownload stored, or
			// a fixed placeholder when the file is missing or deserializes to null.
			string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\db-download-data.xml";
			if (File.Exists(dataFolder))
			{
				XmlSerializer xs = new XmlSerializer(typeof(DownloadData));
				DownloadData result = null;

				using (XmlReader reader = XmlReader.Create(dataFolder))
				{
					result = (DownloadData)xs.Deserialize(reader);
				}

				if (result != null)
				{
					return result.CurrentDownloadInfo;
				}
				return "??? / ?????";
			}
			return "??? / ?????";
		}

		public static bool DatabaseUpdateReadyToInstall()
		{
			string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\Files\";
			// An update counts as ready once Files holds at least one file.
			if (Directory.Exists(dataFolder) && Directory.GetFiles(dataFolder).Length > 0)
			{
				return true;
			}
			return false;
		}

		public static long DownloadedBytes
		{
			get
			{
				// Progress read from disk: the length of the temp file named in the record, or 0
				// if the record or the file is missing.
				string dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\db-download-data.xml";
				if (File.Exists(dataFolder))
				{
					XmlSerializer xs = new XmlSerializer(typeof(DownloadData));
					DownloadData result = null;

					using (XmlReader reader = XmlReader.Create(dataFolder))
					{
						result = (DownloadData)xs.Deserialize(reader);
					}

					if (result != null)
					{
						string tempFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Config.GetSetting("AppDataPath") + Config.BuildConfiguration + @"\Download\" + result.CurrentTempFile;
						if (File.Exists(tempFilePath))
						{
							FileInfo tempFileInfo = new FileInfo(tempFilePath);
							return tempFileInfo.Length;
						}
					}
				}
				return 0;
			}
		}
	}

	/// <summary>
	/// The hash shows whether the partial temp file still matches the server's file; the info is
	/// what GetReadyDatabaseVersion returns.
	/// </summary>
	[Serializable]
	public class DownloadData
	{
		public string CurrentTempFile { get; set; }
		public string CurrentDownloadHash { get; set; }
		public string CurrentDownloadInfo { get; set; }
	}

}
