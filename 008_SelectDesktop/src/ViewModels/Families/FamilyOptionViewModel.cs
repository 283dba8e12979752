/*
 * A selectable family option with descriptive properties. Setting IsSelected notifies bindings and
 * raises FamilyOptionUpdated, while UpdateIsSelected changes the flag without any notice.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;
using System;

namespace SelectDesktop.ViewModels.Families
{
    public class FamilyOptionViewModel : BindableBase, IFamilyViewModel
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string BaseName { get; set; }
        public CategoryType CategoryType { get; set; }
        public FamilyKind FamilyKind { get; set; }
        public FamilySection FamilySection { get; set; }
        public int SetIndex { get; set; }
        public bool IsUniqueSelection { get; set; }
        public bool AllowSelectionWithinGroup { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // FamilyOptionUpdated is raised on every set, even when the value is unchanged.
                SetProperty(ref _isSelected, value, () => IsSelected);
                if (FamilyOptionUpdated != null)
                {
                    FamilyOptionUpdated.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Writes the backing field directly, so neither PropertyChanged nor FamilyOptionUpdated
        /// fires. Bound views keep the old value until a change notice for IsSelected is raised.
        /// </summary>
        public void UpdateIsSelected(bool isSelected)
        {
            _isSelected = isSelected;
        }

        public event EventHandler FamilyOptionUpdated;
    }
}
