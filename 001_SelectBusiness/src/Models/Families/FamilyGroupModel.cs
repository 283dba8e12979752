/*
 * One group within a family section: its enum id, display text and IsShown flag. The first
 * constructor leaves IsShown false; the second copies all three values from an IFamilyGroup.
 */
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models.Families
{
    public class FamilyGroupModel
    {
        public FamilyGroup Group { get; set; }
        public string DisplayName { get; set; }
        public bool IsShown { get; set; }

        public FamilyGroupModel(FamilyGroup familyGroup, string displayName)
        {
            Group = familyGroup;
            DisplayName = displayName;
        }

        public FamilyGroupModel(IFamilyGroup template)
        {
            this.Group = template.FamilyGroup;
            this.DisplayName = template.DisplayName;
            this.IsShown = template.IsShown;
        }
    }
}
