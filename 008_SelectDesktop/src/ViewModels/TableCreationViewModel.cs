/*
 * Edits the row and column headers of a table in one of two modes. In standard mode headers are
 * generated from a start, increment and end. In custom mode the user sets a header count and each
 * value. Each setter rebuilds the affected headers and raises StatusUpdated unless
 * _loadingInProgress is set; Clear and UpdateViewModel set that flag while copying values in.
 * PopulateCustomTable writes the edited state back to a CustomTableViewModel. Each header is a
 * TableHeaderCreationViewModel, and editing its value also leads to StatusUpdated.
 */
using DevExpress.Mvvm;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace SelectDesktop.ViewModels
{
    public class TableCreationViewModel : BindableBase
    {
        /// <summary>
        /// While true, setters skip rebuilding headers and RaiseStatusUpdated stays silent. The
        /// header helpers set it themselves, so their own writes to the count properties do not
        /// start another rebuild, and they set it back to false when done.
        /// </summary>
        private bool _loadingInProgress;

        public ObservableCollection<TableHeaderCreationViewModel> ColumnHeaders { get; set; }
        public ObservableCollection<TableHeaderCreationViewModel> RowHeaders { get; set; }

        /// <summary>
        /// Null means no mode is chosen. IsRegular is then null too, and both CustomEnabled and
        /// RegularEnabled are false.
        /// </summary>
        private bool? _isCustom;
        public bool? IsCustom
        {
            get { return _isCustom; }
            set
            {
                SetProperty(ref _isCustom, value, () => IsCustom);

                if (!_loadingInProgress)
                {
                    // Switching to custom keeps the current headers and only sets the custom
                    // counts to match them. False or null instead rebuilds both axes from start,
                    // increment and end.
                    if (_isCustom.GetValueOrDefault())
                    {
                        UpdateCustomColumnHeadersFromStandard();
                        UpdateCustomRowHeadersFromStandard();
                    }
                    else
                    {
                        UpdateStandardColumnHeadersFromStart();
                        UpdateStandardRowHeadersFromStart();
                    }
                }

                // IsRegular and the two enabled flags are computed from IsCustom, so their change
                // notices are raised here and not in their own setters.
                RaiseStatusUpdated();
                RaisePropertyChanged("IsRegular");
                RaisePropertyChanged("CustomEnabled");
                RaisePropertyChanged("RegularEnabled");
            }
        }
        public bool? IsRegular
        {
            get { return IsCustom == null ? null : (bool?)!IsCustom; }
            set
            {
                // Setting IsRegular to false or null selects custom; only true selects standard.
                if (value.GetValueOrDefault())
                {
                    IsCustom = false;
                }
                else
                {
                    IsCustom = true;
                }
            }
        }
        public bool CustomEnabled { get { return IsCustom.GetValueOrDefault(); } }
        public bool RegularEnabled { get { return IsRegular.GetValueOrDefault(); } }

        private decimal _customColumnCount;
        public decimal CustomColumnCount
        {
            get { return _customColumnCount; }
            set
            {
                SetProperty(ref _customColumnCount, value, () => CustomColumnCount);

                if (!_loadingInProgress)
                {
                    // The count is a decimal but the header list is trimmed or padded by whole
                    // items and the actual count is written back. A value of 2.5 on an empty list
                    // therefore adds three headers and ends as 3.
                    UpdateCustomColumnHeaders();                    
                }

                RaiseStatusUpdated();
            }
        }
        
        private decimal _customRowCount;
        public decimal CustomRowCount
        {
            get { return _customRowCount; }
            set
            {
                SetProperty(ref _customRowCount, value, () => CustomRowCount);

                if (!_loadingInProgress)
                {
                    UpdateCustomRowHeaders();
                }

                RaiseStatusUpdated();
            }
        }

        private decimal _columnStart;
        public decimal ColumnStart
        {
            get { return _columnStart; }
            set
            {
                SetProperty(ref _columnStart, value, () => ColumnStart);

                if (!_loadingInProgress)
                {
                    // Any of start, increment or end rebuilds the whole column list, so values
                    // typed into individual headers are lost.
                    UpdateStandardColumnHeadersFromStart();
                }

                RaiseStatusUpdated();
            }
        }

        private decimal _columnIncrement;
        public decimal ColumnIncrement
        {
            get { return _columnIncrement; }
            set
            {
                SetProperty(ref _columnIncrement, value, () => ColumnIncrement);

                if (!_loadingInProgress)
                {
                    UpdateStandardColumnHeadersFromStart();
                }

                RaiseStatusUpdated();
            }
        }

        private decimal _columnEnd;
        public decimal ColumnEnd
        {
            get { return _columnEnd; }
            set
            {
                SetProperty(ref _columnEnd, value, () => ColumnEnd);

                if (!_loadingInProgress)
                {
                    UpdateStandardColumnHeadersFromStart();
                }

                RaiseStatusUpdated();
            }
        }

        private decimal _rowStart;
        public decimal RowStart
        {
            get { return _rowStart; }
            set
            {
                SetProperty(ref _rowStart, value, () => RowStart);

                if (!_loadingInProgress)
                {
                    // As for columns, this rebuild discards any edited row header values.
                    UpdateStandardRowHeadersFromStart();
                }

                RaiseStatusUpdated();
            }
        }

        private decimal _rowIncrement;
        public decimal RowIncrement
        {
            get { return _rowIncrement; }
            set
            {
                SetProperty(ref _rowIncrement, value, () => RowIncrement);

                if (!_loadingInProgress)
                {
                    UpdateStandardRowHeadersFromStart();
                }

                RaiseStatusUpdated();
            }
        }

        private decimal _rowEnd;
        public decimal RowEnd
        {
            get { return _rowEnd; }
            set
            {
                SetProperty(ref _rowEnd, value, () => RowEnd);

                if (!_loadingInProgress)
                {
                    UpdateStandardRowHeadersFromStart();
                }

                RaiseStatusUpdated();
            }
        }

        public TableCreationViewModel()
        {
            ColumnHeaders = new ObservableCollection<TableHeaderCreationViewModel>();
            RowHeaders = new ObservableCollection<TableHeaderCreationViewModel>();
        }

        /// <summary>
        /// Zeroes every setting under the loading flag, so no headers are rebuilt and no
        /// StatusUpdated fires during the reset.
        /// </summary>
        public void Clear()
        {
            _loadingInProgress = true;

            IsCustom = false;
            CustomRowCount = 0;
            CustomColumnCount = 0;
            ColumnStart = 0;
            ColumnIncrement = 0;
            ColumnEnd = 0;
            RowStart = 0;
            RowIncrement = 0;
            RowEnd = 0;
            // The collections are replaced, not cleared, and change notification is raised for
            // ColumnHeaders and RowHeaders, so bindings pick up the new instances.
            ColumnHeaders = new ObservableCollection<TableHeaderCreationViewModel>();
            RowHeaders = new ObservableCollection<TableHeaderCreationViewModel>();
            RaisePropertyChanged("ColumnHeaders");
            RaisePropertyChanged("RowHeaders");
            CustomColumnCount = 0;
            CustomRowCount = 0;

            _loadingInProgress = false;
        }

        /// <summary>
        /// Copies a stored table into the editor. The settings are assigned under the loading flag,
        /// so no setter rebuilds headers. For a new table not in custom mode, headers are first
        /// generated from start, increment and end. SetHeaders then clears both lists and refills
        /// them from the stored header values.
        /// </summary>
        public void UpdateViewModel(CustomTableViewModel customTable, bool isNewTable)
        {
            _loadingInProgress = true;

            IsCustom = customTable.IsCustom;
            CustomRowCount = customTable.CustomRowCount;
            CustomColumnCount = customTable.CustomColumnCount;
            // The stored values are doubles. The cast to decimal throws OverflowException for NaN,
            // infinity or magnitudes beyond the decimal range.
            ColumnStart = (decimal)customTable.ColumnStart;
            ColumnEnd = (decimal)customTable.ColumnEnd;
            ColumnIncrement = (decimal)customTable.ColumnIncrement;
            RowStart = (decimal)customTable.RowStart;
            RowEnd = (decimal)customTable.RowEnd;
            RowIncrement = (decimal)customTable.RowIncrement;

            if (isNewTable)
            {
                if (!IsCustom.GetValueOrDefault())
                {
                    UpdateStandardColumnHeadersFromStart();
                    UpdateStandardRowHeadersFromStart();
                }
            }

            SetHeaders(customTable.ColumnHeaders, customTable.RowHeaders);

            _loadingInProgress = false;
        }

        /// <summary>
        /// Headers are named by their 1-based position. Each one gets its axis's handler, so a
        /// later edit raises StatusUpdated.
        /// </summary>
        private void SetHeaders(List<double> columnHeaders, List<double> rowHeaders)
        {
            ColumnHeaders.Clear();
            for (int i = 0; i < columnHeaders.Count; i++)
            {
                TableHeaderCreationViewModel header = new TableHeaderCreationViewModel() { Name = (i + 1).ToString(), Value = (decimal)columnHeaders[i] };
                header.ValueUpdated += columnHeader_ValueUpdated;
                ColumnHeaders.Add(header);
            }

            RowHeaders.Clear();
            for (int i = 0; i < rowHeaders.Count; i++)
            {
                TableHeaderCreationViewModel header = new TableHeaderCreationViewModel() { Name = (i + 1).ToString(), Value = (decimal)rowHeaders[i] };
                header.ValueUpdated += rowHeader_ValueUpdated;
                RowHeaders.Add(header);
            }
        }

        private void rowHeader_ValueUpdated(object sender, EventArgs e)
        {
            RaiseStatusUpdated();
        }

        private void columnHeader_ValueUpdated(object sender, EventArgs e)
        {
            RaiseStatusUpdated();
        }

        public event EventHandler StatusUpdated;

        private void RaiseStatusUpdated()
        {
            // Stays silent while loading, so bulk changes from the helpers or UpdateViewModel do
            // not each notify listeners.
            if (StatusUpdated != null && !_loadingInProgress)
            {
                StatusUpdated.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs under the flag, so assigning the count does not trim or pad the list it was just
        /// read from.
        /// </summary>
        private void UpdateCustomColumnHeadersFromStandard()
        {
            _loadingInProgress = true;

            CustomColumnCount = ColumnHeaders.Count;

            _loadingInProgress = false;
        }
        /// <summary>
        /// Trims from the end, or appends zero-valued headers, until the list length reaches the
        /// custom count. Names continue the 1-based numbering, so going from 3 headers to 5 adds
        /// headers named 4 and 5 with value 0.
        /// </summary>
        private void UpdateCustomColumnHeaders()
        {
            _loadingInProgress = true;
            
            while (_customColumnCount < ColumnHeaders.Count)
            {
                ColumnHeaders.RemoveAt(ColumnHeaders.Count - 1);
            }

            while (_customColumnCount > ColumnHeaders.Count)
            {
                TableHeaderCreationViewModel vm = new TableHeaderCreationViewModel() { Name = (ColumnHeaders.Count + 1).ToString(), Value = 0 };
                vm.ValueUpdated += columnHeader_ValueUpdated;
                ColumnHeaders.Add(vm);
            }

            CustomColumnCount = ColumnHeaders.Count;

            _loadingInProgress = false;
        }
        private void UpdateCustomRowHeadersFromStandard()
        {
            _loadingInProgress = true;

            CustomRowCount = RowHeaders.Count;

            _loadingInProgress = false;
        }

        private void UpdateCustomRowHeaders()
        {
            _loadingInProgress = true;
            
            while (_customRowCount < RowHeaders.Count)
            {
                RowHeaders.RemoveAt(RowHeaders.Count - 1);
            }

            while (_customRowCount > RowHeaders.Count)
            {
                TableHeaderCreationViewModel vm = new TableHeaderCreationViewModel() { Name = (RowHeaders.Count + 1).ToString(), Value = 0 };
                vm.ValueUpdated += columnHeader_ValueUpdated;
                RowHeaders.Add(vm);
            }

            CustomRowCount = RowHeaders.Count;

            _loadingInProgress = false;
        }

        /// <summary>
        /// Builds at most 22 headers from ColumnStart by ColumnIncrement while the value has not
        /// passed ColumnEnd. Example: start 10, increment 5, end 30 gives 10, 15, 20, 25, 30.
        /// </summary>
        private void UpdateStandardColumnHeadersFromStart()
        {
            _loadingInProgress = true;

            // Clearing first means headers the user edited are replaced, not merged.
            ColumnHeaders.Clear();

            // Check for an "invalid" settup with increment signs
            if ((ColumnStart < ColumnEnd && ColumnIncrement > 0) || (ColumnStart > ColumnEnd && ColumnIncrement < 0))
            {
                // The index names each header from 1 and also caps the list at 22 entries. For
                // example, start 0, increment 1 and end 100 stop at the value 21.
                int index = 1;
                // When start is greater than end with a negative increment, the series descends
                // and stops once the value falls below ColumnEnd.
                for (decimal i = ColumnStart; index <= 22 && (ColumnIncrement > 0 ? i <= ColumnEnd : i >= ColumnEnd); i += ColumnIncrement, index++)
                {
                    TableHeaderCreationViewModel vm = new TableHeaderCreationViewModel() { Name = index.ToString(), Value = i };
                    vm.ValueUpdated += columnHeader_ValueUpdated;
                    ColumnHeaders.Add(vm);
                }
            }

            // When the sign check fails, or start equals end, one header named 1 holding the start
            // value is added. For example, start 10, end 5 and increment 2 give just 10.
            if(ColumnHeaders.Count == 0)
            {
                TableHeaderCreationViewModel vm = new TableHeaderCreationViewModel() { Name = "1", Value = ColumnStart };
                vm.ValueUpdated += columnHeader_ValueUpdated;
                ColumnHeaders.Add(vm);
            }

            _loadingInProgress = false;
        }

        private void UpdateStandardRowHeadersFromStart()
        {
            _loadingInProgress = true;

            RowHeaders.Clear();
            // Check for an "invalid" settup with increment signs
            if ((RowStart < RowEnd && RowIncrement > 0) || (RowStart > RowEnd && RowIncrement < 0))
            {
                int index = 1;
                // Same rules as the column version: the sign check, at most 22 headers, and a
                // single start-valued header as the fallback.
                for (decimal i = RowStart; index <= 22 && (RowIncrement > 0 ? i <= RowEnd : i >= RowEnd); i += RowIncrement, index++)
                {
                    TableHeaderCreationViewModel vm = new TableHeaderCreationViewModel() { Name = index.ToString(), Value = i };
                    vm.ValueUpdated += rowHeader_ValueUpdated;
                    RowHeaders.Add(vm);
                }
            }

            if (RowHeaders.Count == 0)
            {
                TableHeaderCreationViewModel vm = new TableHeaderCreationViewModel() { Name = "1", Value = RowStart };
                vm.ValueUpdated += rowHeader_ValueUpdated;
                RowHeaders.Add(vm);
            }

            _loadingInProgress = false;
        }

        /// <summary>
        /// Writes the editor state into the given table. Both header lists are cleared and refilled
        /// in display order, and a null IsCustom is stored as false. Only members of customTable
        /// change; the reference itself is not reassigned.
        /// </summary>
        public void PopulateCustomTable(ref CustomTableViewModel customTable)
        {
            customTable.IsCustom = IsCustom.GetValueOrDefault();

            customTable.ColumnHeaders.Clear();
            foreach(TableHeaderCreationViewModel vm in ColumnHeaders)
            {
                customTable.ColumnHeaders.Add((double)vm.Value);
            }

            customTable.RowHeaders.Clear();
            foreach (TableHeaderCreationViewModel vm in RowHeaders)
            {
                customTable.RowHeaders.Add((double)vm.Value);
            }

            customTable.ColumnStart = (double)ColumnStart;
            customTable.ColumnIncrement = (double)ColumnIncrement;
            customTable.ColumnEnd = (double)ColumnEnd;
            customTable.RowStart = (double)RowStart;
            customTable.RowIncrement = (double)RowIncrement;
            customTable.RowEnd = (double)RowEnd;
            // Casting a decimal to int truncates toward zero, so 2.7 would be stored as 2.
            customTable.CustomColumnCount = (int)CustomColumnCount;
            customTable.CustomRowCount = (int)CustomRowCount;
        }
    }

    /// <summary>
    /// One named header value. Each edit of Value raises ValueUpdated, which TableCreationViewModel
    /// turns into StatusUpdated.
    /// </summary>
    public class TableHeaderCreationViewModel : BindableBase
    {
        public event EventHandler ValueUpdated;

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }

        private decimal _value;
        public decimal Value
        {
            get { return _value; }
            set 
            { 
                // ValueUpdated fires on every set, even when the value is unchanged.
                SetProperty(ref _value, value, () => Value);

                if(ValueUpdated != null)
                {
                    ValueUpdated.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
