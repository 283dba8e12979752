/*
 * Describes a product family entry for a view: its index, name, category, kind, section and set
 * index. It also holds selection state and whether selection is unique or allowed within a group.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    public interface IFamilyViewModel
    {
        int Index { get; set; }

        string Name { get; set; }

        CategoryType CategoryType { get; set; }

        FamilyKind FamilyKind { get; set; }

        FamilySection FamilySection { get; set; }

        int SetIndex { get; set; }

        bool IsSelected { get; set; }

        bool IsUniqueSelection { get; set; }

        bool AllowSelectionWithinGroup { get; set; }

        void UpdateIsSelected(bool isSelected);
    }
}
