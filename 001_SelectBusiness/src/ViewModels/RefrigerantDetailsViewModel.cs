/*
 * Groups a named refrigerant's property rows into high-side and low-side lists of
 * RefrigerantDetailsItemViewModel, together with glide and mid-point flags.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class RefrigerantDetailsViewModel : ViewModelBase
    {
        public string RefrigerantName { get; set; }
        public bool IsGlide { get; set; }
        public bool IsMidPoint { get; set; }

        public List<RefrigerantDetailsItemViewModel> HighSideProperties { get; set; }
        public List<RefrigerantDetailsItemViewModel> LowSideProperties { get; set; }

        /// <summary>
        /// Both lists start empty, never null, so callers can add rows straight away.
        /// </summary>
        public RefrigerantDetailsViewModel()
        {
            HighSideProperties = new List<RefrigerantDetailsItemViewModel>();
            LowSideProperties = new List<RefrigerantDetailsItemViewModel>();
        }
    }
}
