/*
 * Immutable pair of a download type and its count, both kept as strings.
 */
namespace SelectDesktop.ViewModels
{
    public class ImageDownloadCount
    {
        public string DownloadType { get; }
        public string Count { get; }
        public ImageDownloadCount(string downloadType, string count)
        {
            DownloadType = downloadType;
            Count = count;
        }
    }
}
