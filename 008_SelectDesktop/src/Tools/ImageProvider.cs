/*
 * Keeps an in-memory cache of photo-realism images as WPF BitmapImages, moves verified downloads
 * into their final folders, and reads 2D drawing files into memory. A cache miss loads the file
 * from the PR folder, then evicts the least recently viewed entries until at most 50 non-default
 * images remain; the flagged default images are never evicted. Downloads are named by their SHA-1
 * hash, copied only when the content matches, and deleted only once the copy exists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Media.Imaging;
using SelectBusiness;
using SelectConfiguration;
using SelectDesktop.ViewModels;
using Image = System.Drawing.Image;
using SelectBusiness.ViewModels;
using System.Windows;

namespace SelectDesktop.Tools
{
    public class ImageProvider : ImageManagerBase
    {
        #region member variables
        /// <summary>
        /// Counts only non-default entries, so the cache can hold this many plus the defaults.
        /// </summary>
        public const int MAX_CACHE_SIZE = 50;

        protected static string DefaultOverviewImagePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "\\DrawingData\\Default\\"; }
        }

        public static string Drawing2DExportSourcePath
        {
            get { return Drawings2DPath; }
        }

        public const string DefaultImageUnit = "prod_img_u_default.jpg";
        public const string DefaultImageOther = "prod_img_c_default.jpg";

        private readonly List<CachedImageViewModel> _cachedImages;
        #endregion

        #region constructor
        public ImageProvider()
        {
            _cachedImages = new List<CachedImageViewModel>();

            VerifyFolders();
        }
        #endregion

        #region public methods
        public void CleanUpImageDownloads()
        {
            CleanUpImageDownloads("2D");
            CleanUpImageDownloads("3D");
            CleanUpImageDownloads("PR");
        }
        /// <summary>
        /// Both defaults are flagged so eviction skips them; an exception on the first skips the
        /// second and is only written to the console.
        /// </summary>
        public void LoadDefaultImages()
        {
            try
            {
                LoadImageIntoCache(DefaultOverviewImagePath + DefaultImageUnit, DefaultImageUnit, true);
                LoadImageIntoCache(DefaultOverviewImagePath + DefaultImageOther, DefaultImageOther, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        #endregion

        #region private methods 

        /// <summary>
        /// For a download such as Download\PR\ab12.jpg, the name ab12.jpg gives the expected hash
        /// ab12, the text before the last dot. If the file's SHA-1 matches case-insensitively, it
        /// is copied into the PR folder. Up to 10 tries are made while the target is missing, each
        /// waiting 100 ms after an exception.
        /// </summary>
        private void CleanUpImageDownloads(string subKind)
        {
            var downloadPath = GetDownloadPath(subKind);
            var files = Directory.GetFiles(downloadPath);
            var path = GetPath(subKind);
            
            foreach (var file in files)
            {
                var attempt = 0;
                var filename = file.Replace(downloadPath, string.Empty);
                while (attempt < MinLoadAttempts && !File.Exists(path + filename))
                {
                    try
                    {
                        // A name without a dot makes LastIndexOf return -1, so Substring throws;
                        // that is caught and retried like a locked file.
                        var expectedChecksum = filename.Substring(0, filename.LastIndexOf(".", StringComparison.Ordinal));

                        if (String.Equals(SHA1CheckSum(file), expectedChecksum, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Copy does not overwrite; if the target appears meanwhile, the
                            // exception is caught.
                            File.Copy(file, path + filename);
                        }

                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        Thread.Sleep(100);
                    }
                    attempt++;
                }
                attempt = 0;
                // Deletes the download only once the final copy exists, so a file whose hash never
                // matched stays in the download folder.
                while (attempt < MinLoadAttempts && File.Exists(path + filename))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        Thread.Sleep(100);
                    }
                    attempt++;
                }
            
            }
        }

        /// <summary>
        /// Reads the whole file into a MemoryStream so no file handle stays open; returns null if
        /// the file is missing or every attempt in the retry window fails.
        /// </summary>
        public static Stream LoadDrawing(DrawingViewModel drawing)
        {
            var filePath = Drawings2DPath + drawing.FileName;

            if (File.Exists(filePath))
            {
                var loadAttempt = 0;
                var sw = new Stopwatch();
                sw.Start();

                while (loadAttempt < MinLoadAttempts || sw.ElapsedMilliseconds < LoadTimeout)
                {
                    try
                    {
                        return new MemoryStream(File.ReadAllBytes(filePath));
                    }
                    catch { }
                    loadAttempt++;
                }

                sw.Stop();
            }

            return null;
        }

        public BitmapImage GetPhotoRealismImage(string key)
        {
            if (key != null)
            {
                // Linear search by key; a hit refreshes LastViewed, moving it to the back of the
                // eviction order.
                var image = _cachedImages.FirstOrDefault(i => i.Key == key);

                if (image != null)
                {
                    image.LastViewed = DateTime.UtcNow;
                    return image.Image;
                }

                if (LoadImageIntoCache(key))
                {
                    var purgedFromCache = 0;
                    // The new entry was just stamped with the current time, so with 51 non-default
                    // entries the one viewed longest ago is removed.
                    while (_cachedImages.Count(i => !i.IsDefault) > MAX_CACHE_SIZE)
                    {
                        var imageToRemove = _cachedImages.OrderBy(i => i.LastViewed).FirstOrDefault(i => !i.IsDefault);

                        _cachedImages.Remove(imageToRemove);
                        purgedFromCache++;
                    }

                    if (purgedFromCache > 0)
                    {
                        // Forces a collection so memory held by the removed bitmaps is reclaimed
                        // now.
                        GC.Collect();
                    }

                    image = _cachedImages.FirstOrDefault(i => i.Key == key);

                    if (image != null)
                    {
                        image.LastViewed = DateTime.UtcNow;
                        return image.Image;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A missing file returns false at once without retrying; otherwise it stops at the first
        /// successful load and swallows every failure.
        /// </summary>
        private bool LoadImageIntoCache(string key)
        {
            var filename = PhotoRealismPath + key;

            if (File.Exists(filename))
            {
                var loadAttempt = 0;
                var sw = new Stopwatch();
                sw.Start();
                var cached = false;

                while (!cached && (loadAttempt < MinLoadAttempts || sw.ElapsedMilliseconds < LoadTimeout))
                {
                    try
                    {
                        LoadImageIntoCache(filename, key);
                        cached = true;
                    }
                    catch { }
                    loadAttempt++;
                }

                sw.Stop();

                return cached;
            }

            return false;
        }

        private void LoadImageIntoCache(string filename, string key, bool isDefaultImage = false)
        {
            // Image.FromFile keeps the file open until the bitmap is disposed, which happens after
            // it has been copied into the BitmapImage.
            var bmp = (System.Drawing.Bitmap)Image.FromFile(filename);
            BitmapImage image;
            using (var memory = new MemoryStream())
            {
                bmp.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                memory.Position = 0;
                image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = memory;
                // OnLoad reads all pixels during EndInit, so the image stays usable after the
                // memory stream is disposed.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
            }

            // Adds without checking for an existing key; lookups take the first match.
            _cachedImages.Add(new CachedImageViewModel
            {
                Key = key,
                Image = image,
                LastViewed = DateTime.UtcNow,
                IsDefault = isDefaultImage
            });
            bmp.Dispose();
        }
        #endregion
    }
}
