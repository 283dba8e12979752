/*
 * Keeps a download's progress state in a DownloadData object saved as XML at _dataFolder +
 * ConfigFile, with subclasses supplying ConfigFile and the folder. Paths are joined by plain
 * concatenation, so _dataFolder needs a trailing separator. SetupDownloadInfrastructure loads or
 * creates the state and makes sure a temp file name exists. The ClearDownloadData overloads read
 * _downloadData, so they need setup to have run first.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SelectDesktop.Tools.Downloads
{
	public class BackgroundDownloaderBase
	{
		protected string _dataFolder;
		protected long _downloadSize;
		protected long _downloadedSize;
		protected Guid _downloadId;
		protected DownloadData _downloadData = null;

		public Version _softwareVersion;

		protected virtual string ConfigFile
		{
			get
			{
				return string.Empty;
			}
		}

		public bool DownloadAvailable { get; set; }
		public bool DownloadComplete { get; set; }
		public long DownloadedSize
		{
			get { return _downloadedSize; }
		}
		public long DownloadSize
		{
			get { return _downloadSize; }
		}
		public bool IsActivelyDownloading { get; set; }

		public BackgroundDownloaderBase()
		{
		}

		protected virtual void SaveDownloadData(DownloadData data)
		{
			XmlSerializer x = new XmlSerializer(typeof(DownloadData));
			using (XmlWriter w = XmlWriter.Create(_dataFolder + ConfigFile))
			{
				x.Serialize(w, data);
			}
		}

		protected virtual DownloadData GetDownloadData()
		{
			XmlSerializer x = new XmlSerializer(typeof(DownloadData));
			DownloadData d = null;
			using (XmlReader r = XmlReader.Create(_dataFolder + ConfigFile))
			{
				d = (DownloadData)x.Deserialize(r);
			}

			return d;
		}

		/// <summary>
		/// Creates the folder only when it is missing, so repeated calls do nothing more.
		/// </summary>
		protected virtual void ConfirmDataFolder()
		{
			if (!Directory.Exists(_dataFolder))
			{
				Directory.CreateDirectory(_dataFolder);
			}
		}

		/// <summary>
		/// Reuses saved state when the config file exists, otherwise writes a fresh one. Either way
		/// a missing temp name is then filled with "&lt;guid&gt;.tmp" and saved.
		/// </summary>
		protected virtual void SetupDownloadInfrastructure()
		{
			if (File.Exists(_dataFolder + ConfigFile))
			{
				_downloadData = GetDownloadData();
			}
			else
			{
				_downloadData = new DownloadData();
				SaveDownloadData(_downloadData);
			}

			if (_downloadData.CurrentTempFile == null)
			{
				_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.NewGuid());
				SaveDownloadData(_downloadData);
			}
		}

		/// <summary>
		/// Deletes the partial temp file, blanks both hash and info, and switches to a new temp
		/// name so no later write lands on the old file.
		/// </summary>
		protected virtual void ClearDownloadData()
		{
			if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				File.Delete(_dataFolder + _downloadData.CurrentTempFile);
			}
			_downloadData.CurrentDownloadHash = string.Empty;
			_downloadData.CurrentDownloadInfo = string.Empty;
			_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.NewGuid());
			SaveDownloadData(_downloadData);
		}

		/// <summary>
		/// Does the same cleanup but records newHash and leaves CurrentDownloadInfo as it was.
		/// </summary>
		protected virtual void ClearDownloadData(string newHash)
		{
			if (File.Exists(_dataFolder + _downloadData.CurrentTempFile))
			{
				File.Delete(_dataFolder + _downloadData.CurrentTempFile);
			}
			_downloadData.CurrentDownloadHash = newHash;
			_downloadData.CurrentTempFile = string.Format("{0}.tmp", Guid.NewGuid());
			SaveDownloadData(_downloadData);
		}

		/// <summary>
		/// Reports the bitness of the running process, not of the OS, so a 32-bit process on 64-bit
		/// Windows gets "x86".
		/// </summary>
		protected string GetPlatform()
		{
			if (Environment.Is64BitProcess)
			{
				return "x64";
			}
			else
			{
				return "x86";
			}
		}
	}
}
