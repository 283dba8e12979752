/*
 * Bundles the filter that was used with the matching models and families and the refrigerant and
 * power-supply choices, the latter split into 50 Hz and 60 Hz lists. The constructor creates every
 * list empty; Filter stays null until it is set.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class SearchResultViewModel
    {
        #region Properties
        public SearchFilterViewModel Filter { get; set; }

        public List<BaseModelViewModel> Models { get; set; }
        public List<FamilyViewModel> Families { get; set; }

        public List<RefrigerantViewModel> Refrigerants { get; set; }
        public List<PowerSupplyViewModel> PowerSupplies_50hz { get; set; }
        public List<PowerSupplyViewModel> PowerSupplies_60hz { get; set; }
        #endregion

        #region Constructor
        public SearchResultViewModel()
        {
            Models = new List<BaseModelViewModel>();
            Families = new List<FamilyViewModel>();

            Refrigerants = new List<RefrigerantViewModel>();
            PowerSupplies_50hz = new List<PowerSupplyViewModel>();
            PowerSupplies_60hz = new List<PowerSupplyViewModel>();
        }
        #endregion
    }
}
