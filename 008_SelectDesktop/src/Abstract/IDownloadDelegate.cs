/*
 * Contract for a shared download size, byte count and completion flag.
 */
namespace SelectDesktop.Abstract
{
    public interface IDownloadDelegate
    {
        long DataDownloadSize { get; set; }
        long DataDownloadedBytes { get; set; }
        bool DataDownloadComplete { get; set; }
    }
}
