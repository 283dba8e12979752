/*
 * Represents one column slot in a column selector. It holds a column number, a view of the
 * available columns and the chosen column. Every assignment of SelectedColumn reports back to the
 * parent ColumnSelectorViewModel through ColumnSelectionChanged.
 */
using DevExpress.Mvvm.Native;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Data;
using SelectBusiness.Abstract;

namespace SelectDesktop.ViewModels
{
    public class SLColumnSelectionViewModel : DevExpress.Mvvm.BindableBase
    {
        /// <summary>
        /// The owning selector. It is set once in the constructor and called on every selection
        /// change, so it must not be null.
        /// </summary>
        private readonly ColumnSelectorViewModel _parent;

        private int _columnNumber;
        private SelectionListColumnViewModel _selectedColumn;

        #region Properties
        public int ColumnNumber
        {
            get
            {
                return _columnNumber;
            }
            set
            {
                SetProperty(ref _columnNumber, value, () => this.ColumnNumber);
            }
        }
        
        public System.Windows.Data.ListCollectionView AvailableColumns
        {
            get;
            set;
        }

        public SelectionListColumnViewModel SelectedColumn
        {
            get
            {
                return _selectedColumn;
            }
            set
            {                
                SetProperty(ref _selectedColumn, value, () => this.SelectedColumn);

                // Called after SetProperty, so the parent sees the new SelectedColumn. It is
                // called even when the value did not change.
                _parent.ColumnSelectionChanged(this);
                
            }
        }
        #endregion

        public SLColumnSelectionViewModel(ColumnSelectorViewModel parent)
        {
            // Starts as an empty view over a list of strings; callers assign the real view through
            // the setter.
            this.AvailableColumns = new ListCollectionView(new List<string>());
            _parent = parent;
        }

        /// <summary>
        /// True when the chosen column's name is the numeric text of the hidden column code. This
        /// throws if no column is selected.
        /// </summary>
        public bool IsUnassigned
        {
            get { return SelectedColumn.Name.Equals(((int)ColumnValues.HideThisColumn).ToString()); }
        }
    }
}
