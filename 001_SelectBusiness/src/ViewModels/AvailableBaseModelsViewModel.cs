/*
 * Lists the base models offered for selection, along with a flag and refrigerant id for automatic
 * refrigerant choice; Models starts as an empty list.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class AvailableBaseModelsViewModel
    {
        public List<BaseModelViewModel> Models { get; set; }
        public bool AutoSelectRefrigerant { get; set; }
        public int AutoSelectRefId { get; set; }

        public AvailableBaseModelsViewModel()
        {
            Models = new List<BaseModelViewModel>();
        }
    }
}
