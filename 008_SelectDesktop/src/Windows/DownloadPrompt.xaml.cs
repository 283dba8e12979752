/*
 * Asks the user whether to accept a download whose type and version are shown together, and
 * exposes the answer once the window has closed.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for DownloadPrompt.xaml
    /// </summary>
    public partial class DownloadPrompt
    {
        /// <summary>
        /// Stays false unless Yes is clicked, so No or closing the window counts as declining.
        /// </summary>
        public bool DownloadAccepted { get; private set; }

        public DownloadPrompt(string downloadType, string version)
        {
            InitializeComponent();
            txtDownloadVersion.Text = downloadType + " " + version;
        }

        private void BtnYes_OnClick(object sender, RoutedEventArgs e)
        {
            DownloadAccepted = true;
            Close();
        }

        private void BtnNo_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
