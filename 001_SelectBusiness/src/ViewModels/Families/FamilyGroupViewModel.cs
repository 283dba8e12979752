/*
 * View-model wrapper for a family group and its display name. The first constructor leaves IsShown
 * false, while the model-based one copies IsShown from the model.
 */
using SelectBusiness.Models.Families;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels.Families
{
    public class FamilyGroupViewModel
    {
        public FamilyGroup Group { get; set; }

        public string DisplayName { get; set; }

        public bool IsShown { get; set; }

        public FamilyGroupViewModel(FamilyGroup familyGroup, string displayName)
        {
            Group = familyGroup;
            DisplayName = displayName;
        }

        public FamilyGroupViewModel(FamilyGroupModel model)
        {
            Group = model.Group;
            DisplayName = model.DisplayName;
            IsShown = model.IsShown;
        }
    }
}
