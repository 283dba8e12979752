/*
 * Holds the full list of family view models, created empty so callers can add to it at once.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class FamilyOptionsViewModel : ViewModelBase
    {
        public List<FamilyViewModel> AllFamilies { get; set; }

        public FamilyOptionsViewModel()
        {
            AllFamilies = new List<FamilyViewModel>();
        }
    }
}
