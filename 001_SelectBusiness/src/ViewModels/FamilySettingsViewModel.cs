/*
 * Holds the family choices for one product view: the display structure, legacy project fields and
 * the selected families. Standard families are kept as int indexes and custom families as Guids.
 * Both lists and the structure are created in the constructor.
 */
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels.Families;
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels {
  public class FamilySettingsViewModel: ViewModelBase {
    public ProductGroup View { get; set; }
    public ProjectLegacyFields LegacyFields { get; set; }
    public FamilyDisplayViewModel Structure { get; set; }

    public bool ShowCustomFamilies { get; set; }

    public List<int> SelectedFamilyIndexes { get; set; }
    public List<Guid> SelectedCustomFamilyIndexes { get; set; }

    public FamilySettingsViewModel(): base() {
      this.SelectedFamilyIndexes = new List<int>();
      this.SelectedCustomFamilyIndexes = new List<Guid>();
      Structure = new FamilyDisplayViewModel();
    }
  }
}
