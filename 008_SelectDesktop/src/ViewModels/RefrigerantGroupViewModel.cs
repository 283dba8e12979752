/*
 * One classification group of refrigerant items with a select-all flag. It raises Updated whenever
 * that flag is assigned.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Refrigerants;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelectDesktop.ViewModels
{
    public class RefrigerantGroupViewModel : DevExpress.Mvvm.BindableBase, IRefrigerantGroup
    {
        public bool _selectAll;
        private bool _showSelectAll;

        public event EventHandler Updated;

        public string Classification { get; set; }

        public bool IsSelectAll
        {
            get { return this._selectAll; }
            set
            {
                // Updated is raised after the change notification on every assignment, even when
                // the value is unchanged.
                SetProperty(ref _selectAll, value, () => this.IsSelectAll);                
                Updated?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool ShowSelectAllOption
        {
            get { return this._showSelectAll; }
            set
            {
                SetProperty(ref _showSelectAll, value, () => this.ShowSelectAllOption);                
            }
        }

        public IEnumerable<IRefrigerantListItem> Refrigerants { get; set; }

        public RefrigerantGroupViewModel()
        {
            // Starts with an empty collection so Refrigerants is never null.
            // RefrigerantDisplayViewModel assigns the real items.
            Refrigerants = new ObservableCollection<IRefrigerantListItem>();
        }

    }
}
