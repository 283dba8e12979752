/*
 * Pairs an underlying Params value with a display name and unit; the constructor starts both
 * strings empty and leaves ActualParam unset.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class ParamViewModel : ViewModelBase
    {
        #region Properties
        public string DisplayName { get; set; }
        public string Unit { get; set; }
        public Params ActualParam { get; set; }
        #endregion

        #region Constructor
        public ParamViewModel()
        {
            DisplayName = string.Empty;
            Unit = string.Empty;
        }
        #endregion
    }
}
