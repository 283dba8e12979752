/*
 * Bundles a report file's raw bytes with its file name and MIME type.
 */
namespace SelectBusiness.ViewModels
{
    public class ReportFileViewModel : ViewModelBase
    {
        public byte[] RawData { get; set; }

        public string Filename { get; set; }

        public string MimeType { get; set; }
    }
}
