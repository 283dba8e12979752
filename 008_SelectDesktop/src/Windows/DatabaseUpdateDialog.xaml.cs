/*
 * Asks whether to install a database update that was already downloaded in the background, showing
 * its version, and reports the answer through UpdateInstalled once the window closes.
 */
using DevExpress.Xpf.Core;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectDesktop.Properties;
using SelectDesktop.Tools.Downloads;
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for DatabaseUpdateDialog.xaml
    /// </summary>
    public partial class DatabaseUpdateDialog : DXWindow
    {
        #region Properties

        public bool UpdateInstalled { get; private set; }

        #endregion

        #region Constructors

        public DatabaseUpdateDialog()
        {
            InitializeComponent();
            txtDownloadVersion.Text = DataFileBackgroundDownloader.GetReadyDatabaseVersion();
            UpdateInstalled = false;
        }

        #endregion

        #region Event Handlers

        private void BtnYes_OnClick(object sender, RoutedEventArgs e)
        {
            DataFileBackgroundDownloader.InstallDatabaseUpdate();
            var languageTranslator = (ILanguageProvider)LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            languageTranslator.ReloadLanguageData();
            // Set only after the install and the language reload, so the caller sees true on this
            // path alone; closing any other way leaves it false.
            UpdateInstalled = true;
            Close();
        }

        private void BtnNo_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

    }
}
