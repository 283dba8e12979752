/*
 * Builds ten column dropdowns over one translated list of available columns and preselects each
 * one from the saved column names. Each dropdown has its own sorted and grouped view of the same
 * items. When the user picks a column that opens a column group, ColumnSelectionChanged tries to
 * put that group's partner column into another dropdown. If it cannot, it sets an error message.
 * SelectedColumns joins the choices into a comma-separated string, and HasValidSelection checks
 * the hidden-column limit and the group pairs before the selection is accepted. The
 * selectionChangedFromUI flag is cleared while code sets selections, so those changes do not
 * trigger the pairing logic.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using DevExpress.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Data;
using System.ComponentModel;
using SelectDesktop.Properties;

namespace SelectDesktop.ViewModels
{
    public class ColumnSelectorViewModel : BindableBase
    {

        public ILanguageProvider LanguageTranslator { get; set; }
        public ObservableCollection<SLColumnSelectionViewModel> ColumnSelectors { get; set; }


        /// <summary>
        /// Pairs of column names: picking ColumnName1 calls for ColumnName2 to be shown too.
        /// GroupType picks which error text is used when that rule fails.
        /// </summary>
        public List<SLColumnGroup> ColumnGroups { get; set; }

        /// <summary>
        /// Chooses the hidden-column limit in HasValidSelection: condensing units use a different
        /// maximum from other product groups.
        /// </summary>
        ProductGroup View { get; set; }


        /// <summary>
        /// True only while a change comes from the user; ColumnSelectionChanged does nothing while
        /// it is false.
        /// </summary>
        bool selectionChangedFromUI = true;


        public ColumnSelectorViewModel(SelectionListColumnsViewModel columns, LanguageProvider languageProvider, ProductGroup view)
        {
            this.LanguageTranslator = languageProvider;
            this.ColumnGroups = columns.ColumnGroups;
            this.View = view;

            SetupComboBoxes(columns);
        }

        private void SetupComboBoxes(SelectionListColumnsViewModel columns)
        {
            this.ColumnSelectors = new ObservableCollection<SLColumnSelectionViewModel>();
            // Only columns whose translated display name is not blank are kept, so a column with
            // no translation never appears in any dropdown and cannot be restored from the saved
            // list.
            List<SelectionListColumnViewModel> selectedColums = new List<SelectionListColumnViewModel>();

            foreach (KeyValuePair<string, object> val in columns.AvailableColumns)
            {
                SLColumnValue value = (SLColumnValue)val.Value;
                SelectionListColumnViewModel slColumnVm = new SelectionListColumnViewModel()
                {
                    Name = val.Key,
                    DisplayName = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, value.Name),
                    CategoryName = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, value.CategoryName),
                    CategoryIndex = value.CategoryIndex
                };
                if (!string.IsNullOrWhiteSpace(slColumnVm.DisplayName))
                {
                    selectedColums.Add(slColumnVm);
                }
            }

            selectionChangedFromUI = false;
            // Exactly ten selectors are created, numbered 1 to 10 through ColumnNumber.
            for (int i = 0; i < 10; i++)
            {
                // Each selector gets its own ListCollectionView over the same list, so sorting,
                // grouping and the current item are separate per dropdown while the item objects
                // are shared. Items are ordered by CategoryIndex, then DisplayName, and grouped
                // under CategoryName headers.
                ListCollectionView col = new ListCollectionView(selectedColums);
                col.SortDescriptions.Add(new SortDescription("CategoryIndex", ListSortDirection.Ascending));
                col.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
                col.GroupDescriptions?.Add(new PropertyGroupDescription("CategoryName"));
                SLColumnSelectionViewModel viewModel = new SLColumnSelectionViewModel(this);
                viewModel.ColumnNumber = i + 1;
                viewModel.AvailableColumns = col;
                // The i-th saved name restores the i-th dropdown by matching Name. For example,
                // with three saved names, dropdowns 1 to 3 are restored and dropdowns 4 to 10 fall
                // through to the default below.
                if (i < columns.SelectedColumns.Count)
                {
                    foreach (SelectionListColumnViewModel item in viewModel.AvailableColumns)
                    {
                        if (item.Name == columns.SelectedColumns[i])
                        {
                            viewModel.SelectedColumn = item;
                            break;
                        }
                    }
                }

                // If nothing matched, the dropdown takes the first item in sorted order, meaning
                // the lowest CategoryIndex and then the alphabetically first name. It stays null
                // only when no columns are available.
                if (viewModel.SelectedColumn == null && viewModel.AvailableColumns.Count > 0)
                {
                    viewModel.SelectedColumn = (SelectionListColumnViewModel)viewModel.AvailableColumns.GetItemAt(0);

                }
                if (viewModel.SelectedColumn?.Name.Equals(((int)ColumnValues.HideThisColumn).ToString()) ?? false)
                {
                    viewModel.SelectedColumn.DisplayName = viewModel.SelectedColumn.DisplayName;
                }
                ColumnSelectors.Add(viewModel);
            }
            selectionChangedFromUI = true;
        }

        /// <summary>
        /// Reacts to a user choice in one dropdown and handles only the forward direction of a
        /// group. Choosing a group's ColumnName1 can inject ColumnName2, but choosing ColumnName2
        /// does nothing. Any earlier error text is cleared first.
        /// </summary>
        public void ColumnSelectionChanged(SLColumnSelectionViewModel changedColumn)
        {
            if (selectionChangedFromUI)
            {
                this.ErrorMessageText = string.Empty;
                //Ex. If Sound Power chosen inject Sound Pressure (Soft or Hard coded)
                string columnToAutoSelect = getColumnToAutoSelect(changedColumn.SelectedColumn.Name);
                if (!string.IsNullOrWhiteSpace(columnToAutoSelect))
                {
                    // No injection is needed when the partner is already chosen in any dropdown.
                    if (!ColumnSelectors.Any(x => x.SelectedColumn.Name.Equals(columnToAutoSelect)))
                    {
                        // The first unassigned dropdown is preferred. Otherwise the last other
                        // dropdown is used, and its current choice is overwritten.
                        SLColumnSelectionViewModel columnSelector = ColumnSelectors.FirstOrDefault(x => x.IsUnassigned && x != changedColumn);
                        if (columnSelector == null)
                        {
                            columnSelector = ColumnSelectors.LastOrDefault(x => x != changedColumn);
                        }

                        if (columnSelector != null)
                        {
                            // If the target dropdown's list does not contain the partner column,
                            // the loop finds nothing and no error is shown.
                            foreach (SelectionListColumnViewModel item in columnSelector.AvailableColumns)
                            {
                                if (item.Name.Equals(columnToAutoSelect))
                                {
                                    // The flag is cleared around this assignment so that, if
                                    // setting SelectedColumn leads back into this method, the
                                    // injected column does not start its own injection.
                                    selectionChangedFromUI = false;
                                    columnSelector.SelectedColumn = item;
                                    selectionChangedFromUI = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            SLColumnGroup.ColumnGroupType groupType = getGroupColumnType(changedColumn.SelectedColumn.Name);
                            if (groupType == SLColumnGroup.ColumnGroupType.SoundData)
                            {
                                this.ErrorMessageText = this.LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.UnableToInjectSoundCondition]");
                            }
                            else if (groupType == SLColumnGroup.ColumnGroupType.EcoDesigner)
                            {
                                this.ErrorMessageText = this.LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.UnableToInjectSeprCOPTempRef]");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Comma-separated column names in dropdown order, with no trailing comma. A dropdown with
        /// no choice contributes the numeric value of ColumnValues.ModelName. For example, choices
        /// A, none, B give "A,&lt;ModelName value&gt;,B".
        /// </summary>
        public string SelectedColumns
        {
            get
            {
                StringBuilder selected = new StringBuilder();
                foreach (SLColumnSelectionViewModel columnSelector in ColumnSelectors)
                {
                    if (selected.Length > 0)
                    {
                        selected.Append(",");
                    }
                    if (columnSelector.SelectedColumn != null)
                    {
                        selected.Append(columnSelector.SelectedColumn.Name);

                    }
                    else
                    {
                        selected.Append((int)ColumnValues.ModelName);
                    }
                }

                return selected.ToString();
            }
        }

        private string _errorMessageText;
        public string ErrorMessageText
        {
            get { return _errorMessageText; }
            set { SetProperty(ref _errorMessageText, value); }
        }


        /// <summary>
        /// Returns ColumnName2 of the first group whose ColumnName1 equals the name. Returns null
        /// when there are no groups or no match.
        /// </summary>
        private string getColumnToAutoSelect(string columnName)
        {
            if (ColumnGroups != null && ColumnGroups.Count > 0)
            {
                SLColumnGroup soundGroup = ColumnGroups.Find(x => x.ColumnName1.Equals(columnName));
                if (soundGroup != null)
                {
                    return soundGroup.ColumnName2;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same lookup as getColumnToAutoSelect but returns the group's type, or NotSet
        /// when the column starts no group.
        /// </summary>
        private SLColumnGroup.ColumnGroupType getGroupColumnType(string columnName)
        {
            if (ColumnGroups != null && ColumnGroups.Count > 0)
            {
                SLColumnGroup slColGroup = ColumnGroups.Find(x => x.ColumnName1.Equals(columnName));
                if (slColGroup != null)
                {
                    return slColGroup.GroupType;
                }
            }
            return SLColumnGroup.ColumnGroupType.NotSet;
        }

        /// <summary>
        /// Runs two checks and stops at the first failure. First, the number of dropdowns set to
        /// HideThisColumn must not exceed the limit for the current product group. Second, every
        /// chosen ColumnName1 must have its partner chosen somewhere. ErrorMessageText is cleared
        /// first and is set only for hide-limit, sound and EcoDesigner failures. Any other group
        /// type returns false with an empty message.
        /// </summary>
        public bool HasValidSelection()
        {
            this.ErrorMessageText = string.Empty;
            if (ColumnSelectors.ToList().Where(x => x.SelectedColumn.Name.Equals(((int)ColumnValues.HideThisColumn).ToString())).ToList().Count
                > (View == ProductGroup.CondensingUnits ? (int)SLColumnsColumnsViewerSelector.UnassignedColumnsCondUnit : (int)SLColumnsColumnsViewerSelector.UnassignedColumns))
            {
                this.ErrorMessageText = this.LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HideColumnMessage]");
                return false;
            }
            SLColumnSelectionViewModel viewModel = ColumnWithInvalidGrouping();
            if (viewModel != null)
            {
                SLColumnGroup.ColumnGroupType groupType = getGroupColumnType(viewModel.SelectedColumn.Name);
                if (groupType == SLColumnGroup.ColumnGroupType.SoundData)
                {
                    this.ErrorMessageText = this.LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.SoundConditionNotSelected]");
                }
                else if (groupType == SLColumnGroup.ColumnGroupType.EcoDesigner)
                {
                    this.ErrorMessageText = this.LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.SeprCOPTempRefNotSelected]");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the first dropdown, in order, whose choice opens a column group while that group's
        /// ColumnName2 is not chosen in any dropdown. Returns null when every pair is complete.
        /// </summary>
        public SLColumnSelectionViewModel ColumnWithInvalidGrouping()
        {
            SLColumnSelectionViewModel columnSelectorWithoutAutoSelect = ColumnSelectors.Where(
                columnSelector => columnSelector.SelectedColumn != null
                    && ColumnGroups != null
                    && ColumnGroups.Exists(x => x.ColumnName1.Equals(columnSelector.SelectedColumn.Name)))
                    .FirstOrDefault(columnSelector => !IsSelected(getColumnToAutoSelect(columnSelector.SelectedColumn.Name)));
            return columnSelectorWithoutAutoSelect;
        }

        /// <summary>
        /// True when any dropdown has this column chosen. A null name never matches, because
        /// Equals(null) is false.
        /// </summary>
        private bool IsSelected(string columnName)
        {
            List<SLColumnSelectionViewModel> columnSelectors = ColumnSelectors.ToList();
            return columnSelectors.Exists(x => x.SelectedColumn.Name.Equals(columnName));
        }
    }
}
