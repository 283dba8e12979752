/*
 * Edits the current user's custom tables, with a table list and a table editor kept in step
 * through two events. When the selection view model reports a new selected table, the editor loads
 * it. When the editor reports a status change, its contents are written back into the selected
 * table and the selection view model is refreshed. Tables are added, deleted and marked as default
 * through the selection view model, and the tables are saved whenever the window closes.
 */
using System;
using System.ComponentModel;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for CustomTablesDialog.xaml
    /// </summary>
    public partial class CustomTablesDialog : DXWindow
    {
        public MainViewModel ViewModel { get; set; }
        public CustomTableSelectionViewModel SelectionViewModel { get; set; }
        public TableCreationViewModel TableEditor { get; set; }

        private ILanguageProvider _languageTranslator;

        /// <summary>
        /// Only builds the XAML content; the view models, the translator and DataContext are set by
        /// the other constructor alone.
        /// </summary>
        public CustomTablesDialog()
        {
            InitializeComponent();
        }

        public CustomTablesDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            _languageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            ViewModel = viewModel;
            SelectionViewModel = ViewModel.GetCustomTableSelectionViewModel();
            // Links the list to the editor: each change of selected table loads that table into
            // the editor, with isNewTable passed as true.
            SelectionViewModel.SelectedTableUpdated += SelectionViewModel_SelectedTableUpdated;

            TableEditor = new TableCreationViewModel();
            // The reverse link: changes made in the editor are copied back into the selected
            // table.
            TableEditor.StatusUpdated += TableEditor_StatusUpdated;

            SetCustomTablesWidth();
            // Set last: the view model properties raise no change, so bindings read them once.
            DataContext = this;
        }

        private void SelectionViewModel_SelectedTableUpdated(object sender, EventArgs e)
        {
            if (SelectionViewModel.SelectedTable != null && SelectionViewModel.SelectedTable.CustomTable != null)
            {
                TableEditor.UpdateViewModel(SelectionViewModel.SelectedTable.CustomTable, true);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtNewTableName.Text))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomTableNoName"));
            }
            else if (SelectionViewModel.CustomTableNameExists(txtNewTableName.Text.Trim()))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomTableNameExists"));
            }
            else
            {
                SelectionViewModel.AddNewCustomTable(ViewModel.UserDetails.UserId, txtNewTableName.Text.Trim());
                // Brings the list's last entry into view once AddNewCustomTable has returned.
                lstTables.ScrollIntoView(lstTables.Items[lstTables.Items.Count -1]);
                txtNewTableName.Text = string.Empty;
            }
        }

        private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var button = (ExtendedButton)sender;
            if (button.Tag != null)
            {
                if (MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "ConfirmDeleteCustomTable"),
                    _languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DeleteCustomTable"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The delete button's Tag holds the row's option view model, and the table to
                    // delete is its CustomTable.
                    var textTable = (CustomTableOptionViewModel)button.Tag;
                    SelectionViewModel.DeleteCustomTable(ViewModel.UserDetails.UserId, textTable.CustomTable);
                }
            }
        }

        private void lstTables_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetCustomTablesWidth();
        }

        protected void SetCustomTablesWidth()
        {
            // Uses the same rule as the family dialog: the list width minus 40, never below 10. An
            // ActualWidth of 250 gives 210, and the 0 seen before layout gives 10.
            var width = lstTables.ActualWidth - 40;
            if (width < 10)
                width = 10;

            SelectionViewModel.CustomTablesWidth = width;
        }

        private void btnSetDefault_Click(object sender, RoutedEventArgs e)
        {
            if (SelectionViewModel.SelectedTable != null)
            {
                SelectionViewModel.SetCurrentSelectedTableAsDefault();   
            }
        }

        /// <summary>
        /// Loads the selected table into the editor with the given new-table flag, or clears the
        /// editor when there is no selected table or it has no CustomTable.
        /// </summary>
        protected void UpdateTableEditor(bool isNewTable)
        {
            if (SelectionViewModel.SelectedTable != null && SelectionViewModel.SelectedTable.CustomTable != null)
            {
                TableEditor.UpdateViewModel(SelectionViewModel.SelectedTable.CustomTable, isNewTable);
            }
            else
            {
                TableEditor.Clear();
            }
        }

        private void TableEditor_StatusUpdated(object sender, EventArgs e)
        {
            if (SelectionViewModel.SelectedTable != null && SelectionViewModel.SelectedTable.CustomTable != null)
            {
                var viewModel = SelectionViewModel.SelectedTable.CustomTable;
                // PopulateCustomTable takes the table by ref, so it may replace the instance; the
                // result is stored back on the selected table before UpdateSelectedTable runs.
                TableEditor.PopulateCustomTable(ref viewModel);

                SelectionViewModel.SelectedTable.CustomTable = viewModel;
                SelectionViewModel.UpdateSelectedTable();
            }
        }

        /// <summary>
        /// Runs for the OK button and for every other way the window closes, so SaveCustomTables
        /// runs however the dialog ends.
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            SelectionViewModel.SaveCustomTables();
        }
    }
}
