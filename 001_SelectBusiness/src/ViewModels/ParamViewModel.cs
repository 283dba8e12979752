/*
 * Holds a display name and a unit string, both starting empty, together with a Params value that
 * is left at its default.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class ParamViewModel : ViewModelBase
    {
        public ParamViewModel()
        {
            DisplayName = string.Empty;
            Unit = string.Empty;
        }

        public string DisplayName { get; set; }
        public string Unit { get; set; }
        public Params ActualParam { get; set; }
    }
}
