/*
 * Declares a selectable product family with index, name, category, kind, section and set index.
 * Selection is exposed both as a settable IsSelected and through UpdateIsSelected.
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
