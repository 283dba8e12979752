/*
 * Lets the user pick how software and data updates are handled. The dialog is its own DataContext,
 * so bindings go through ViewModel. OK saves through the view model before closing. Cancel or
 * closing the window leaves the saved preferences unchanged.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using SelectDesktop.ViewModels;
using SelectDesktop.Tools;

namespace SelectDesktop.Windows
{
    public partial class UpdatePreferencesDialog : DXWindow
    {
        #region Properties

        public UpdatePreferencesViewModel ViewModel { get; set; }

        #endregion

        #region Constructor

        public UpdatePreferencesDialog()
        {
            InitializeComponent();

            ViewModel = new UpdatePreferencesViewModel();

            DataContext = this;
        }
        #endregion

        #region Events
        
        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            // Preferences are saved only here, so CheckUpdates reads the new option only after OK.
            ViewModel.SavePreferences();

            Close();
        }
        #endregion
    }
}
