/*
 * Loads every lowercase ".jpg" file in Overview\Pictures under the application base directory into
 * memory when the cache is constructed, keyed by file name without extension, so the pictures can
 * be shown later without reading the disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace SelectDesktop.Tools
{
    public class FileCache
    {
        public Dictionary<string, BitmapImage> OverviewImages { get; private set; }
        public Dictionary<string, Stream> PdfDrawings { get; private set; }

        public FileCache()
        {
            SetupOverviewImages();
        }

        private void SetupOverviewImages()
        {
            OverviewImages = new Dictionary<string, BitmapImage>();

            string folder = AppDomain.CurrentDomain.BaseDirectory + @"Overview\Pictures\";

            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder))
                {
                    if (file.EndsWith(".jpg"))
                    {
                        using (var img = (Bitmap)Bitmap.FromFile(file))
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // Each JPEG is re-encoded as BMP in memory; OnLoad makes
                                // BitmapImage decode fully at EndInit, so the stream and the
                                // source Bitmap can be disposed right after.
                                img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                                ms.Position = 0;
                                var bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.StreamSource = ms;
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.EndInit();
                                // The key drops the folder and the extension:
                                // ...\Overview\Pictures\front.jpg becomes "front"; a repeated key
                                // overwrites the earlier image.
                                OverviewImages[file.Substring(0, file.LastIndexOf(".")).Replace(folder, string.Empty)] = bitmapImage;
                            }
                        }
                    }
                }
            }
        }
    }
}
