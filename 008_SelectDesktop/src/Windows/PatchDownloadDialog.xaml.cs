/*
 * Lists available downloads for the user to pick from, and reports after the window closes whether
 * at least one was selected.
 */
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using SelectDesktop.Tools.Downloads;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for PatchDownloadDialog.xaml
    /// </summary>
    public partial class PatchDownloadDialog
    {
        public AvailableDownloadsViewModel ViewModel { get; set; }
        public bool DownloadSelected { get; private set; }

        public PatchDownloadDialog(AvailableDownloadItemViewModel[] items)
        {
            InitializeComponent();
            ViewModel = new AvailableDownloadsViewModel(items);
            DataContext = this;
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            // The selection is read when OK is pressed. Cancel or closing the window leaves
            // DownloadSelected false, and so does OK with nothing ticked.
            DownloadSelected = ViewModel.Items.Any(i => i.IsSelected);
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
