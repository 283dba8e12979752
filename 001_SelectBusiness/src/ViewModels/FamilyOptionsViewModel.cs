/*
 * Holds the list of every family, which starts empty.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels {
  public class FamilyOptionsViewModel : ViewModelBase {
    public List<FamilyViewModel> AllFamilies { get; set; }

    public FamilyOptionsViewModel() : base() {
      this.AllFamilies = new List<FamilyViewModel>();
    }

  }
}
