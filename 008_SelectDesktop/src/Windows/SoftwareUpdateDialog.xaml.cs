/*
 * Asks whether to install a downloaded software update and shows the version the downloader
 * reports as ready. Yes starts the updater executable from the application directory, passing the
 * main executable's path, and shuts the application down if the updater started. If it did not
 * start, or on No, only the dialog closes.
 */
using SelectDesktop.Properties;
using SelectDesktop.Tools.Downloads;
using System;
using System.Windows;
using DevExpress.Xpf.Core;


namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for SoftwareUpdateDialog.xaml
    /// </summary>
    public partial class SoftwareUpdateDialog : DXWindow
    {
        public SoftwareUpdateDialog()
        {
            InitializeComponent();

            this.txtDownloadVersion.Text = SoftwareUpdateBackgroundDownloader.GetReadySoftwareVersion();
        }

        private void BtnYes_OnClick(object sender, RoutedEventArgs e)
        {
            var installerFileName = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktopUpdater.exe";
            var exeFileName = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktop.exe";

            if (SoftwareUpdateBackgroundDownloader.StartSoftwareUpdateInstaller(installerFileName, exeFileName))
            {
                // Shutdown goes through the application dispatcher, so it runs on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Application.Current.Shutdown);
            }
            else
            {
                this.Close();
            }
        }

        private void BtnNo_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
