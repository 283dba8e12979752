/*
 * Keeps the state of a resumable background download in an XML-serialized DownloadData record
 * stored at _dataFolder plus ConfigFile, and manages the temp file that record names. A subclass
 * sets _dataFolder and overrides ConfigFile, then calls ConfirmDataFolder and
 * SetupDownloadInfrastructure in that order, after which _downloadData is loaded and the other
 * helpers can use it.
 */
using SelectDesktop.DatabaseUpdateService;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace SelectDesktop.Tools
{
	public class BackgroundDownloaderBase
	{
		public Version _softwareVersion;
		protected string _dataFolder;
		protected long _downloadSize;
		protected long _downloadedSize;
		protected Guid _downloadId;

		protected virtual string ConfigFile { get { return string.Empty; } }
		protected DownloadData _downloadData;

		public bool DownloadAvailable { get; set; }
		public bool DownloadComplete { get; set; }

		public long DownloadedSize { get { return _downloadedSize; } }

		public BackgroundDownloaderBase()
		{
		}

		protected void SaveDownloadData(DownloadData data)
		{
			XmlSerializer xs = new XmlSerializer(typeof(DownloadData));

			// The path is plain concatenation, so _dataFolder must end with a separator;
			// XmlWriter.Create replaces any existing file.
			using (var writer = XmlWriter.Create(_dataFolder + ConfigFile))
			{
				xs.Serialize(writer, data);
			}
		}

		protected DownloadData GetDownloadData()
		{
			XmlSerializer xs = new XmlSerializer(typeof(DownloadData));
			DownloadData result = null;

			using (XmlReader reader = XmlReader.Create(_dataFolder + ConfigFile))
			{
				result = (DownloadData)xs.Deserialize(reader);
			}

			return result;
		}

		protected void ConfirmDataFolder()
		{
			if (!Directory.Exists(_dataFolder))
			{
				Directory.CreateDirectory(_dataFolder);
			}
		}

		protected void SetupDownloadInfrastructure()
		{
			// On a first run an empty record is written at once, so later reads find the file.
			if (File.Exists(_dataFolder + ConfigFile))
			{
				_downloadData = GetDownloadData();
			}
			else
			{
				_downloadData = new DownloadData();
				SaveDownloadData(_downloadData);
			}

			// A missing temp name gets a random "<guid>.tmp" name, saved at once so a later run
			// resumes into the same partial file.
			if (_downloadData.CurrentTempFile == null)
			{
				_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.NewGuid());
				SaveDownloadData(_downloadData);
			}
		}

		protected void ClearDownloadData()
		{
			if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				File.Delete(_dataFolder + _downloadData.CurrentTempFile);
			}

			// Resets hash and info and switches to a new temp name, so the next download starts at
			// offset zero.
			_downloadData.CurrentDownloadHash = string.Empty;
			_downloadData.CurrentDownloadInfo = string.Empty;
			_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.NewGuid());
			SaveDownloadData(_downloadData);
		}

		protected void ClearDownloadData(string newHash)
		{
			if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				File.Delete(_dataFolder + _downloadData.CurrentTempFile);
			}

			// Unlike the parameterless overload, this keeps CurrentDownloadInfo and stores the
			// given hash.
			_downloadData.CurrentDownloadHash = newHash;
			_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.NewGuid());
			SaveDownloadData(_downloadData);
		}
	}
}
