/*
 * Holds one cached bitmap with its lookup key, its last-viewed time and a flag marking a default
 * image.
 */
using System;
using System.Windows.Media.Imaging;

namespace SelectDesktop.ViewModels
{
    public class CachedImageViewModel
    {
        public string Key { get; set; }
        public BitmapImage Image { get; set; }
        public DateTime LastViewed { get; set; }
        public bool IsDefault { get; set; }
    }
}
