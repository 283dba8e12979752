using System;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Version info in full info view
    /// </summary>
    public class VersionInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Values are stored as given; nothing here compares them with the minimums.
        /// </summary>
        public int MinDataLevel { get; set; }
        public int MinDataVersion { get; set; }
        public int DataLevel { get; set; }
        public int DataVersion { get; set; }
        public Version SoftwareVersion { get; set; }
    }
}
