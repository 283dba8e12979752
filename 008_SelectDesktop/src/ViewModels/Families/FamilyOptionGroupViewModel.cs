/*
 * Option-side copy of one family group that takes the group, display name and shown flag from a
 * FamilyGroupViewModel. It starts with an empty family collection. Setting IsShown raises Updated,
 * which the owning section passes upward. Setting IsSelectAll raises its own SelectAll_Updated.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels.Families;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelectDesktop.ViewModels.Families
{
    public class FamilyOptionGroupViewModel : BindableBase, IFamilyGroup
    {
        public FamilyGroup FamilyGroup { get; set; }
        public string DisplayName { get; set; }
        public IEnumerable<IFamilyViewModel> Families { get; set; }

        bool _isShown;
        public bool IsShown
        {
            get { return _isShown; }
            set
            {
                // Updated is raised even when the value did not change, because the SetProperty
                // result is not checked.
                SetProperty(ref _isShown, value, () => IsShown);
                if (Updated != null)
                {
                    Updated.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool _isSelectAll;
        public bool IsSelectAll
        {
            get { return _isSelectAll; }
            set
            {
                // SelectAll_Updated likewise fires on every set, changed or not.
                SetProperty(ref _isSelectAll, value, () => IsSelectAll);
                if (SelectAll_Updated != null)
                {
                    SelectAll_Updated.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool DisplaySelectAllOption { get; set; }

        public FamilyOptionGroupViewModel(FamilyGroupViewModel group)
        {
            FamilyGroup = group.Group;
            DisplayName = group.DisplayName;
            // This goes through the IsShown setter, but no handler can be attached yet, so no
            // Updated event fires during construction.
            IsShown = group.IsShown;

            // Families are not copied from the source group; this starts as an empty collection.
            Families = new ObservableCollection<IFamilyViewModel>();
        }

        public event EventHandler Updated;
        public event EventHandler SelectAll_Updated;
    }
}
