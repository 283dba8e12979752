/*
 * View model for a family section with its display name, visibility, ModifyForAsiaVersion flag and
 * a list of group view models.
 */
using SelectBusiness.Models.Families;
using SelectBusiness.SelectObjects;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels.Families
{
    public class FamilySectionViewModel
    {
        public FamilySection Section { get; set; }

        public string DisplayName { get; set; }

        public List<FamilyGroupViewModel> Groups { get; set; }

        public bool IsShown { get; set; }

        public bool ModifyForAsiaVersion { get; set; }

        /// <summary>
        /// Starts with an empty Groups list and both flags false; callers add groups afterwards.
        /// </summary>
        public FamilySectionViewModel(FamilySection section, string displayName)
        {
            Section = section;
            DisplayName = displayName;
            Groups = new List<FamilyGroupViewModel>();
        }

        /// <summary>
        /// Copies the model's flags and wraps each of its groups in order; model.Groups must not be
        /// null.
        /// </summary>
        public FamilySectionViewModel(FamilySectionModel model)
        {
            Section = model.Section;
            DisplayName = model.DisplayName;
            IsShown = model.IsShown;
            ModifyForAsiaVersion = model.ModifyForAsiaVersion;
            Groups = new List<FamilyGroupViewModel>();
            foreach (var group in model.Groups)
            {
                Groups.Add(new FamilyGroupViewModel(group));
            }
        }
    }
}
