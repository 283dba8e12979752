/*
 * Holds one named performance value as text, with an optional flag to leave it out of reports. The
 * parameterless constructor starts both strings empty, while the other two take whatever is
 * passed, null included. HideInReport stays false unless the three-argument constructor sets it.
 */
namespace SelectBusiness.ViewModels
{
    public class PerformanceDataViewModel : ViewModelBase
    {
        #region Properties
        public string Name { get; set; }
        public string Value { get; set; }
        public bool HideInReport { get; set; }
        #endregion

        #region Constructor
        public PerformanceDataViewModel()
        {
            Name = string.Empty;
            Value = string.Empty;
        }

        public PerformanceDataViewModel(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public PerformanceDataViewModel(string name, string value, bool hideInReport)
        {
            Name = name;
            Value = value;
            HideInReport = hideInReport;
        }
        #endregion
    }
}
