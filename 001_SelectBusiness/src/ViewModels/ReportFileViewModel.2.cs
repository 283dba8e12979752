/*
 * Holds a generated report as raw bytes together with its file name and MIME type. All three start
 * null until assigned.
 */
namespace SelectBusiness.ViewModels
{
    public class ReportFileViewModel : ViewModelBase
    {
        #region Properties
        public byte[] RawData { get; set; }
        public string Filename { get; set; }
        public string MimeType { get; set; }
        #endregion

        #region Constructor
        public ReportFileViewModel()
        {
        }
        #endregion
    }
}
