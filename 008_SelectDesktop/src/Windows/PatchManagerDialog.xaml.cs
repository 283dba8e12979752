/*
 * Shows the data patch options, wrapped in a PatchManagerViewModel, in a dialog; after the window
 * closes, the caller reads IsOkay to tell OK from Cancel.
 */
using System.Windows;
using SelectConfiguration;
using SelectDesktop.ViewModels;
using DevExpress.Xpf.Core;
using System.Collections.Generic;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for PatchManagerDialog.xaml
    /// </summary>
    public partial class PatchManagerDialog : DXWindow
    {
        public PatchManagerViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Stays false unless OK was clicked, so closing by Cancel or the window frame counts as
        /// cancel.
        /// </summary>
        public bool IsOkay
        {
            get;
            set;
        }

        public PatchManagerDialog(List<DataPatchOption> patchOptions)
        {
            InitializeComponent();
            ViewModel = new PatchManagerViewModel(patchOptions);
            // The window is its own data context, so XAML reaches the options through the
            // ViewModel property.
            this.DataContext = this;
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            IsOkay = true;
            this.Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
