/*
 * Holds a name and value pair for display, with a flag for hiding it in reports. The parameterless
 * constructor uses empty strings. The other constructors store their arguments as given, and
 * HideInReport stays false unless the three-argument form sets it.
 */
namespace SelectBusiness.ViewModels
{
    public class PerformanceDataViewModel : ViewModelBase
    {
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

        public string Name { get; set; }
        public string Value { get; set; }
        public bool HideInReport { get; set; }
    }
}
