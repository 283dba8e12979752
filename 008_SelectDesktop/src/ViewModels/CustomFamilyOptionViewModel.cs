/*
 * Represents one custom family that a view can select. ID and Name are plain data. Every
 * assignment to IsSelected notifies bindings and then raises FamilyOptionUpdated, so a listener
 * can react to the toggle.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using System;

namespace SelectDesktop.ViewModels
{
    public class CustomFamilyOptionViewModel : BindableBase, ICustomFamilyViewModel
    {
        #region Properties

        public Guid ID { get; set; }
        public string Name { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                SetProperty(ref _isSelected, value, nameof(IsSelected));
                FamilyOptionUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
        #region Events

        public event EventHandler FamilyOptionUpdated;

        #endregion
    }
}
