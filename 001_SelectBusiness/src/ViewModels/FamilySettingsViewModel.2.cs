/*
 * Family selection state for one product group view: the display structure, legacy project fields,
 * chosen standard family indexes and chosen custom family ids. The two lists and the structure are
 * created in the constructor, while LegacyFields starts null.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels.Families;

namespace SelectBusiness.ViewModels
{
    public class FamilySettingsViewModel : ViewModelBase
    {
        public ProductGroup View { get; set; }
        public ProjectLegacyFields LegacyFields { get; set; }
        public FamilyDisplayViewModel Structure { get; set; }

        public bool ShowCustomFamilies { get; set; }
        public List<int> SelectedFamilyIndexes { get; set; }
        public List<Guid> SelectedCustomFamilyIndexes { get; set; }


        public FamilySettingsViewModel()
        {
            SelectedFamilyIndexes = new List<int>();
            SelectedCustomFamilyIndexes = new List<Guid>();
            Structure = new FamilyDisplayViewModel();
        }
    }
}
