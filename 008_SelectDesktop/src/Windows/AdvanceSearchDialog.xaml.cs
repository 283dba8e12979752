using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SelectDesktop.ViewModels;
using System.ComponentModel;

namespace SelectDesktop.Windows
{
    public partial class AdvanceSearchDialog : DXWindow
    {
        /// <summary>
        /// Supplied by the main view model in the constructor; the exit properties and the Closing
        /// handler read it, so it must be set before the dialog can close.
        /// </summary>
        public AdvanceSearchViewModel ViewModel { get; set; }

        /// <summary>
        /// This property will be used to show to the master screen
        /// the applied advance search filters on the selection list.
        /// </summary>
        public bool ApplyToSelectionList 
        {
            get 
            { 
                return this.ViewModel.ExitAction == AdvanceSearchViewModel.FormExitAction.ReturnResult; 
            }
        }

        /// <summary>
        /// This property will be used to know if the exit action is to clear the filters
        /// on the selection list as a result of clicking the Exit button.
        /// </summary>
        public bool ApplyResetOnExit
        {
            get
            {
                return this.ViewModel.ExitAction == AdvanceSearchViewModel.FormExitAction.CloseAndReset;
            }
        }
        /// <summary>
        /// The order matters: the handler is attached before Initialize, so an indoor/outdoor error
        /// raised while initializing still shows its message box.
        /// </summary>
        public AdvanceSearchDialog(MainViewModel _viewModel)
        {
            this.InitializeComponent();
            this.ViewModel = _viewModel.GetAdvanceSearchViewModel();
            this.ViewModel.IndoorOutdoorSelectionError += FilterIndoorOutdoorErrorTrigger;
            ViewModel.View = _viewModel.View;
            this.ViewModel.Initialize();
            // Set after the view model and its lists (plain properties): bindings read them then.
            this.DataContext = this;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.StartSearch();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the Closing handler keeps the ExitAction the view model chose
            // instead of resetting it to NotSet.
            ViewModel.IsExitTriggered = true;
            this.Close();
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ResetFilters();
        }

        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearAll();
        }

        private void FilterIndoorOutdoorErrorTrigger(object sender, EventArgs e)
        {
            MessageBox.Show(this.ViewModel.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "FilterRequiredIndoorOutdoor"), this.ViewModel.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Error"));
        }

        /// <summary>
        /// Closing by any way other than the Exit button (title bar, Alt+F4) resets ExitAction to
        /// NotSet, so neither ApplyToSelectionList nor ApplyResetOnExit is true afterwards.
        /// </summary>
        private void AdvanceSearchDialog_Closing(object sender, CancelEventArgs e)
        {
            if (!ViewModel.IsExitTriggered)
                ViewModel.ExitAction = AdvanceSearchViewModel.FormExitAction.NotSet;
        }
    }
}
