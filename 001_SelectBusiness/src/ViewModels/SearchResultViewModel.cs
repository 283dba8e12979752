/*
 * Gathers the output of a search: the filter used, the matching models and families, and the
 * refrigerants and power supplies on offer. Power supplies are split into 50 Hz and 60 Hz lists.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class SearchResultViewModel
    {
        public SearchFilterViewModel Filter { get; set; }
        public List<BaseModelViewModel> Models { get; set; }
        public List<FamilyViewModel> Families { get; set; }
        public List<RefrigerantViewModel> Refrigerants { get; set; }
        public List<PowerSupplyViewModel> PowerSupplies_50hz { get; set; }
        public List<PowerSupplyViewModel> PowerSupplies_60hz { get; set; }

        /// <summary>
        /// Every list starts empty so callers can add without null checks. Filter alone stays null
        /// until assigned.
        /// </summary>
        public SearchResultViewModel()
        {
            Models = new List<BaseModelViewModel>();
            Families = new List<FamilyViewModel>();
            this.Refrigerants = new List<RefrigerantViewModel>();
            PowerSupplies_50hz = new List<PowerSupplyViewModel>();
            PowerSupplies_60hz = new List<PowerSupplyViewModel>();
        }
    }
}
