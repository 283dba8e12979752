/*
 * Groups a refrigerant's high-side and low-side property rows under its name and glide flags. The
 * constructor creates both lists empty, so rows can be added at once. RefrigerantName starts null
 * until it is assigned.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class RefrigerantDetailsViewModel : ViewModelBase
    {
        #region Properties
        public string RefrigerantName { get; set; }
        public bool IsGlide { get; set; }
        public bool IsMidPoint { get; set; }

        public List<RefrigerantDetailsItemViewModel> HighSideProperties { get; set; }
        public List<RefrigerantDetailsItemViewModel> LowSideProperties { get; set; }
        #endregion

        #region Constructor
        public RefrigerantDetailsViewModel()
        {
            HighSideProperties = new List<RefrigerantDetailsItemViewModel>();
            LowSideProperties = new List<RefrigerantDetailsItemViewModel>();
        } 
        #endregion
    }
}
