/*
 * Queues every non-3D drawing image whose file is missing, using one item per checksum, and
 * downloads them from ImageDownloadBaseUrl. DoDownload first finds each item's size, either from a
 * checksum|size cache file or from an HTTP HEAD request. It then downloads each item to a temp
 * path, checks its SHA-1 against the lowercased checksum, copies it into place and deletes the
 * temp file, updating the public counters as it goes. The constructor builds the queue and
 * DoDownload empties it. CheckForImagesInInstalledData separately copies images shipped with the
 * application.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace SelectDesktop.Tools.Downloads
{
	public class ImageDownloader : ImageManagerBase
	{

		/// <summary>
		/// Each line of this file has the form checksum|size, and GetCachedSizes accepts only lines
		/// whose checksum is 40 characters long.
		/// </summary>
		protected static string ImageSizeCachePath
		{
			get { return CommonDataPath + "Download\\size-data.dat"; }
		}

		private readonly ISelectDataManager _selectData;
		private Queue<ImageDownloadItem> _itemsToDownload;
		private int _downloadedItems;

		/// <summary>
		/// DoDownload lowers DownloadCount for images that are already on disk, so this value can
		/// change during a run.
		/// </summary>
		public bool DownloadAvailable
		{
			get { return DownloadCount > 0; }
		}

		public int DownloadCount { get; private set; }

		/// <summary>
		/// This counts the sizes resolved so far, which lets callers follow progress while
		/// GettingDownloadSizes is true.
		/// </summary>
		public int DownloadSizeCount { get; private set; }

		public int Download2DCount { get; private set; }
		public int DownloadPRCount { get; private set; }

		public bool DownloadComplete { get; private set; }

		public int FailedCount { get; private set; }
		public string FailedDownloadsLog { get; private set; }

		public long DownloadSize { get; private set; }

		public long DownloadedSize { get; private set; }

		public bool GettingDownloadSizes { get; private set; }

		public ImageDownloader(ISelectDataManager selectData)
		{
			FailedDownloadsLog = null;
			VerifyFolders();
			_selectData = selectData;
			SetListOfImagesToDownload();
		}

		private void SetListOfImagesToDownload()
		{
			_itemsToDownload = new Queue<ImageDownloadItem>();

			foreach (var image in _selectData.DrawingData.Where(d => d.SubKind != "3D"))
			{
				// An image whose checksum matches one already queued is skipped, so an image
				// shared by several drawings is queued once.
				if (!_itemsToDownload.All(i => i.Checksum != image.Checksum)) continue;

				if (!File.Exists(GetPath(image.SubKind) + image.FileName))
				{
					_itemsToDownload.Enqueue(new ImageDownloadItem
					{
						SubKind = image.SubKind,
						Extension = image.Extension,
						Checksum = image.Checksum.ToLower(),
						DownloadUrl = Config.GetSetting("ImageDownloadBaseUrl") + "/" + image.SubKind + "/" + image.FileName,
						FileName = image.FileName
					});
				}
			}
			DownloadCount = _itemsToDownload.Count;

			// Only the 2D and PR kinds are counted here; any other non-3D kind appears only in
			// DownloadCount.
			Download2DCount = _itemsToDownload.Count(i => i.SubKind == "2D");
			DownloadPRCount = _itemsToDownload.Count(i => i.SubKind == "PR");
		}

		private long GetSize(string url)
		{
			try
			{
				using (var client = new HttpClient())
				{
					// Any status other than OK, a missing Content-Length, or a failed request gives a
					// size of 0, which DoDownload later reports as "Image unavailable".
					HttpResponseMessage head = client.SendAsync(new HttpRequestMessage(HttpMethod.Head, url)).Result;
					if (head.StatusCode == HttpStatusCode.OK)
					{
						return head.Content.Headers.ContentLength ?? 0;
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			return 0;
		}

		/// <summary>
		/// This copies the provided image for each drawing, 3D included, when the target file is
		/// missing and a provided copy exists. Each copy is tried up to 10 times, 100 ms apart, and
		/// gives up without error after that.
		/// </summary>
		public void CheckForImagesInInstalledData()
		{
			foreach (var image in _selectData.DrawingData)
			{
				var imagePath = GetPath(image.SubKind) + image.FileName;
				var providedPath = AppDomain.CurrentDomain.BaseDirectory + @"\DrawingData\Provided\" + image.FileName;
				if (File.Exists(imagePath) || !File.Exists(providedPath)) continue;
				var attempts = 10;
				bool success = false;
				while (attempts > 0 && !success)
				{
					try
					{
						File.Copy(providedPath, imagePath, true);
						success = true;
					}
					catch (Exception e)
					{
						Console.WriteLine(e);
						Thread.Sleep(100);
					}
					attempts--;
				}
			}
		}

		public void DoDownload(bool abortOnException)
		{
			DownloadComplete = false;
			var failedDownloadsLog = new StringBuilder();
			_downloadedItems = 0;
			DownloadCount = _itemsToDownload.Count;
			DownloadedSize = 0;

			// get the sizes of the images we need to download...

			GettingDownloadSizes = true;
			DownloadSizeCount = 0;

			var cachedSizes = GetCachedSizes();

			var unwrittenCache = new StringBuilder();

			foreach (var item in _itemsToDownload)
			{
				// Cache keys come from the cache file as written, and items use lowercased
				// checksums, so a hit needs the cached key in lowercase.
				item.Size = cachedSizes.ContainsKey(item.Checksum)
					? cachedSizes[item.Checksum] : GetSize(Config.GetSetting("ImageDownloadBaseUrl") +
					"/" + item.SubKind + "/" + item.FileName);
				if (item.Size > 0)
				{
					// SaveCachedSizes overwrites the whole file, so the cache then holds only this
					// run's items with a positive size.
					unwrittenCache.AppendLine(string.Format("{0}|{1}", item.Checksum, item.Size));
				}

				DownloadSizeCount++;
			}

			SaveCachedSizes(unwrittenCache.ToString());

			DownloadSize = _itemsToDownload.Sum(i => i.Size);

			GettingDownloadSizes = false;

			FailedCount = 0;
			while (_itemsToDownload.Count > 0)
			{
				var item = _itemsToDownload.Dequeue();
				if (item.Size > 0)
				{

					string imagePath = GetPath(item.SubKind) + item.FileName;

					// check for existence
					if (!File.Exists(imagePath))
					{ 
						string downloadPath = GetDownloadPath(item.SubKind) + item.FileName;

						string failureReason;
						if (DownloadImage(item, imagePath, downloadPath, abortOnException, out failureReason))
						{
							_downloadedItems += 1;
							DownloadedSize += item.Size;
						}
						else
						{
							FailedCount++;
							// A failed item's size is removed from the total so that the two
							// totals can still meet. For example, items of 100, 200 and 300 give
							// 600; if the 200 fails the total becomes 400, which equals
							// DownloadedSize once the rest succeed.
							DownloadSize -= item.Size;
							if (failureReason == string.Empty) failureReason = "Unable to download image";
							failedDownloadsLog.AppendLine(item.FileName + ": " + failureReason);
						}

						// This pause follows each download attempt but not the skip of an image
						// that is already present.
						Thread.Sleep(Config.DownloadImageInterval);
					}
					else
					{
						DownloadSize -= item.Size;
						DownloadCount--;
					}
				}
				else
				{
					// A size of 0 means GetSize or the cache found nothing, so the item is
					// reported as unavailable and not attempted.
					FailedCount++;
					failedDownloadsLog.AppendLine(item.FileName + ": Image unavailable");
				}
			}
			FailedDownloadsLog = failedDownloadsLog.ToString().Trim();
			DownloadComplete = true;
		}

		/// <summary>
		/// The download and the copy are each tried up to 10 times, and the temp file is deleted
		/// afterwards in every case. Success is judged only by whether imagePath exists at the end.
		/// failureReason holds the last error message seen.
		/// </summary>
		private bool DownloadImage(ImageDownloadItem item, string imagePath, string downloadPath, bool abortOnException, out string failureReason)
		{
			failureReason = string.Empty;
			try
			{
				int attempts = 0;

				if (!File.Exists(downloadPath))
				{
					for (attempts = 0; attempts < 10 && !File.Exists(downloadPath); attempts++)
					{
						try
						{
							using (var webClient = new WebClient())
							{
								webClient.DownloadFile(item.DownloadUrl, downloadPath);
							}
						} 
						catch (Exception e)
						{
							Console.WriteLine(e);
							failureReason = e.Message;
							Thread.Sleep( 100 );
						}
					}
				}
				
				if (File.Exists(downloadPath))
				{
					var checksum = SHA1CheckSum(downloadPath);

					// On a checksum mismatch nothing is copied, and the temp file is deleted
					// below, so the image counts as failed.
					if ((checksum == item.Checksum) && (!File.Exists(imagePath)))
					{
						for (attempts = 0; attempts < 10 && !File.Exists(imagePath); attempts++)
						{
							try
							{
								File.Copy(downloadPath, imagePath);
							}
							catch (Exception e)
							{
								Console.WriteLine(e);
								failureReason = e.Message;
								Thread.Sleep(100);
							}
						}
					}
				}

				for (attempts = 0; File.Exists(downloadPath) && attempts < 10; attempts++)
				{
					try
					{
						File.Delete(downloadPath);
					}
					catch (Exception e)
					{
						Console.WriteLine(e);
						failureReason = e.Message;
						Thread.Sleep(100);
					}
				}
			}
			catch (Exception ex)
			{
				ex.ToDebugLog();
				failureReason = ex.Message;
				if (abortOnException)
				{
					throw;
				}
			}

			var success = File.Exists(imagePath);
			if (!success && failureReason == string.Empty)
			{
				failureReason = "Unable to download image.";
			}
			return success;
		}

		/// <summary>
		/// Malformed lines, keys that are not 40 characters and sizes that do not parse are
		/// skipped, and for a repeated key the last line wins. Read errors are retried up to 10
		/// times before the sizes gathered so far are returned.
		/// </summary>
		private Dictionary<string, long> GetCachedSizes()
		{
			var sizes = new Dictionary<string, long>();
			if (File.Exists(ImageSizeCachePath))
			{
				var attempts = 0;
				bool success = false;
				while (attempts < 10 && !success)
				{
					try
					{
						foreach (var sizeData in File.ReadAllLines(ImageSizeCachePath).Where(s => !string.IsNullOrWhiteSpace(s)))
						{
							string[] sizeDatum = sizeData.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
							if (sizeDatum.Length == 2)
							{
								if (sizeDatum[0].Length == 40)
								{
									long size;
									if (long.TryParse(sizeDatum[1], out size))
									{
										sizes[sizeDatum[0]] = size;
									}
								}
							}
						}

						success = true;
					}
					catch (Exception e)
					{
						Console.WriteLine(e);
						Thread.Sleep(100);
					}
					attempts++;
				}
			}
			return sizes;
		}

		private void SaveCachedSizes(string sizeData)
		{
			// The write is tried up to 10 times, 100 ms apart, stopping at the first success. If
			// every attempt fails, the cache is simply not updated.
			for (int attempts = 10; attempts > 0; attempts--)
			{
				try
				{
					File.WriteAllText(ImageSizeCachePath, sizeData);
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
					Thread.Sleep(100);
					continue;
				}
				break;
			}
		}
	}

	public class ImageDownloadItem
	{
		/// <summary>
		/// Size is set during DoDownload, and a value of 0 marks the image as unavailable.
		/// </summary>
		public long Size;

		public string SubKind { get; set; }

		public string Checksum { get; set; }

		public string Extension { get; set; }

		public string FileName { get; set; }

		public string DownloadUrl { get; set; }
	}
}
