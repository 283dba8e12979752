/*
 * A selectable power supply entry for a list. It copies the name and index from a
 * PowerSupplyViewModel and raises SelectedChanged whenever IsSelected is assigned.
 */
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System;

namespace SelectDesktop.ViewModels
{
    public class PowerSupplyListItem : DevExpress.Mvvm.BindableBase, IPowerSupplyListItem
    {
        private bool _isSelected;

        public event EventHandler SelectedChanged;

        public string Name { get; set; }
        public int PowerSupplyIndex { get; set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            // SelectedChanged is raised after the property-change notification on every
            // assignment, whether or not the value changed.
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
                if (SelectedChanged != null)
                {
                    SelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        public PowerSupplyListItem(PowerSupplyViewModel powerSupply, bool isSelected)
        {
            Name = powerSupply.Name;
            PowerSupplyIndex = powerSupply.Index;
            _isSelected = isSelected;
        }

        /// <summary>
        /// Clear writes the field directly, so neither PropertyChanged nor SelectedChanged is
        /// raised and bound views are not told.
        /// </summary>
        public void Clear()
        {
            _isSelected = false;
        }
    }
}
