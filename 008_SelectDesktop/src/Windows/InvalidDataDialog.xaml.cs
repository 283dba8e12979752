/*
 * Walks the user through recovering from invalid data files as a wizard, where the Next button
 * acts on _step to choose the next panel. When updates are allowed and no download lock file
 * exists, a background thread builds a DataFileBackgroundDownloader to check availability.
 * Meanwhile a one-second DispatcherTimer polls the shared flags on the UI thread and switches
 * panels. Accepting the prompt starts a second background thread that runs the download, and a 100
 * ms timer turns DataDownloadSize and DataDownloadedBytes into progress. The dialog passes itself
 * to the downloader as its IDownloadDelegate. Errors from either thread are caught, logged and
 * reported only through _isError, which the running timer turns into the no-connection panel.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using FileReader;
using SelectBusiness;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.Abstract;
using SelectDesktop.Tools.Downloads;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for InvalidDataDialog.xaml
    /// </summary>
    public partial class InvalidDataDialog : IDownloadDelegate
    {
        /// <summary>
        /// Total size in bytes; the progress timer skips all progress updates while this is zero or
        /// negative.
        /// </summary>
        private long _dataDownloadSize;
        private long _dataDownloadedBytes;
        private bool _dataDownloadComplete;
        /// <summary>
        /// Set by either background thread when it catches an exception and read by whichever timer
        /// is running; each background run first resets it to false.
        /// </summary>
        private bool _isError;
        private string _errorMessage;
        /// <summary>
        /// Assigned by the availability check and reused by DownloadData, which creates one only if
        /// the check never assigned it.
        /// </summary>
        private DataFileBackgroundDownloader _downloader;
        /// <summary>
        /// The prompt timer reads _downloadAvailable only after this flag turns true, and the check
        /// sets this flag after _downloadAvailable.
        /// </summary>
        private bool _downloadAvailabilityCheckComplete;
        private bool _downloadAvailable;
        private System.Windows.Threading.DispatcherTimer _downloadDataPromptTimer;
        private System.Windows.Threading.DispatcherTimer _downloadDataProgressTimer;
        /// <summary>
        /// Starts at FileStatus, so the first Next click leaves the file-status panel.
        /// </summary>
        private InvalidDataStep _step = InvalidDataStep.FileStatus;

        /// <summary>
        /// Only FileStatus and DownloadPrompt have actions in the Next handler, so at any other
        /// step Next does nothing.
        /// </summary>
        private enum InvalidDataStep
        {
            FileStatus = 00010,
            DownloadPrompt = 00020,
            NoDownload = 00025,
            DownloadStatus = 00030,
            Complete = 00040
        }

        public long DataDownloadSize
        {
            get { return _dataDownloadSize; }
            set { _dataDownloadSize = value; }
        }

        public long DataDownloadedBytes
        {
            get { return _dataDownloadedBytes; }
            set { _dataDownloadedBytes = value; }
        }

        public bool DataDownloadComplete
        {
            get { return _dataDownloadComplete; }
            set { _dataDownloadComplete = value; }
        }

        private VersionInfoViewModel VersionInfo { get; set; }

        public VersionStatusViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as VersionStatusViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Registered as a dependency property so that bindings through DataContext = this are
        /// notified when ViewModel is replaced.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(VersionStatusViewModel), typeof(InvalidDataDialog));
        /// <summary>
        /// Keeps the version info that both background threads need to construct the downloader.
        /// </summary>
        public InvalidDataDialog(VersionInfoViewModel versionInfo)
        {
            InitializeComponent();
            VersionInfo = versionInfo;
            DataContext = this;
        }

        private void DXWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Next is disabled as each action begins, so a second click cannot start another thread or
        /// timer before the result is known.
        /// </summary>
        private void BtnNext_OnClick(object sender, RoutedEventArgs e)
        {
            switch (_step)
            {
                case InvalidDataStep.FileStatus:
                    fileStatusView.Visibility = Visibility.Collapsed;
                    btnNext.IsEnabled = false;
                    // Downloading is offered only when the AllowUpdates setting is exactly "true"
                    // and no lock file exists at the downloader's lock path; otherwise the wizard
                    // goes straight to the disabled panel and Complete.
                    if (Config.GetSetting("AllowUpdates") == "true" && !FileValidator.LockExists(DataFileBackgroundDownloader.LockFilePath))
                    {
                        _step = InvalidDataStep.DownloadPrompt;
                        waitingView.Visibility = Visibility.Visible;
                        // Tick handlers run on the UI thread, which lets them change controls that
                        // the background thread must not touch.
                        _downloadDataPromptTimer = new System.Windows.Threading.DispatcherTimer();
                        _downloadDataPromptTimer.Interval = new TimeSpan(0, 0, 0, 1);
                        _downloadDataPromptTimer.Tick += new EventHandler(downloadDataPromptTimer_Tick);
                        _downloadDataPromptTimer.Start();
                        // IsBackground lets the process exit without waiting for this check to
                        // finish.
                        new Thread(ReadyPromptToDownloadData) { IsBackground = true, Name = "Ready Data Prompt Thread" }.Start();
                    }
                    else
                    {
                        btnNext.Visibility = Visibility.Collapsed;
                        btnClose.Visibility = Visibility.Visible;
                        downloadDisabledView.Visibility = Visibility.Visible;
                        _step = InvalidDataStep.Complete;
                    }
                    break;
                case InvalidDataStep.DownloadPrompt:
                    downloadPromptView.Visibility = Visibility.Collapsed;
                    downloadProgressView.Visibility = Visibility.Visible;
                    _step = InvalidDataStep.DownloadStatus;
                    btnNext.IsEnabled = false;
                    _downloadDataProgressTimer = new System.Windows.Threading.DispatcherTimer();
                    // 100 ms gives ten progress updates a second, finer than the one-second prompt
                    // timer.
                    _downloadDataProgressTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                    _downloadDataProgressTimer.Tick += new EventHandler(downloadDataProgressTimer_Tick);
                    _downloadDataProgressTimer.Start();
                    new Thread(DownloadData) { Name = "Download Data Thread", IsBackground = true }.Start();
                    break;
            }
        }

        /// <summary>
        /// For example, 1536 of 3072 bytes sets the bar to half and shows "1.5 / 3.0 kB". Once the
        /// downloaded bytes reach or pass the size, the timer stops and the complete panel replaces
        /// the progress panel.
        /// </summary>
        void downloadDataProgressTimer_Tick(object sender, EventArgs e)
        {
            if (_dataDownloadSize > 0)
            {
                downloadProgress.Minimum = 0;
                downloadProgress.Maximum = _dataDownloadSize;
                downloadProgress.Value = _dataDownloadedBytes;
                // Decimal division keeps the fraction that integer division would drop.
                txtDownloadProgress.Text = ((decimal)_dataDownloadedBytes / 1024).ToString("N1") + " / " + ((decimal)_dataDownloadSize / 1024).ToString("N1") + " kB";
                if (_dataDownloadedBytes >= _dataDownloadSize)
                {
                    _downloadDataProgressTimer.IsEnabled = false;
                    btnNext.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Visible;
                    downloadProgressView.Visibility = Visibility.Collapsed;
                    downloadCompleteView.Visibility = Visibility.Visible;
                    _step = InvalidDataStep.Complete;
                }
            }
            // An error caught by DownloadData stops polling and ends the wizard on the
            // no-connection panel.
            if (_isError)
            {
                _downloadDataProgressTimer.IsEnabled = false;
                btnNext.Visibility = Visibility.Collapsed;
                btnClose.Visibility = Visibility.Visible;
                downloadProgressView.Visibility = Visibility.Collapsed;
                noConnectionView.Visibility = Visibility.Visible;
                _step = InvalidDataStep.Complete;
            }
        }

        /// <summary>
        /// Runs on a background thread and passes true to DoDownload. Exceptions are logged and
        /// flagged for the progress timer rather than rethrown, because an unhandled exception on
        /// this thread would terminate the process.
        /// </summary>
        private void DownloadData()
        {
            _isError = false;
            _errorMessage = null;
            try
            {
                if (_downloader == null)
                {
                    _downloader = new DataFileBackgroundDownloader(VersionInfo.DataLevel,VersionInfo.DataVersion, VersionInfo.SoftwareVersion, this);
                }
                _downloader.DoDownload(true);
            }
            catch (Exception ex)
            {
                ex.ToDebugLog();
                _errorMessage = ex.Message;
                _isError = true;
            }
        }

        /// <summary>
        /// Waits for the availability check and then shows one of three outcomes. An update already
        /// ready to install ends the wizard as complete. An available download re-enables Next and
        /// shows the ready version. Otherwise the no-download panel is shown with only Close.
        /// </summary>
        void downloadDataPromptTimer_Tick(object sender, EventArgs e)
        {
            if (_downloadAvailabilityCheckComplete)
            {
                // Disabling the timer stops further ticks, so the panels are switched only once.
                _downloadDataPromptTimer.IsEnabled = false;
                waitingView.Visibility = Visibility.Collapsed;
                if (DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall())
                {
                    downloadPromptView.Visibility = Visibility.Collapsed;
                    _step = InvalidDataStep.Complete;
                    btnNext.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Visible;
                    downloadCompleteView.Visibility = Visibility.Visible;
                }
                else if (_downloadAvailable)
                {
                    btnNext.IsEnabled = true;
                    downloadPromptView.Visibility = Visibility.Visible;
                    txtDownloadVersion.Text =  DataFileBackgroundDownloader.GetReadyDatabaseVersion();
                }
                else
                {
                    btnNext.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Visible;
                    noDownloadView.Visibility = Visibility.Visible;
                } 
            }
            if (_isError)
            {
                _downloadDataPromptTimer.IsEnabled = false;
                waitingView.Visibility = Visibility.Collapsed;
                btnNext.Visibility = Visibility.Collapsed;
                btnClose.Visibility = Visibility.Visible;
                downloadPromptView.Visibility = Visibility.Collapsed;
                noConnectionView.Visibility = Visibility.Visible;
                _step = InvalidDataStep.Complete;
            }
        }

        // Background thread
        private void ReadyPromptToDownloadData()
        {
            _isError = false;
            _errorMessage = null;
            try
            {
                _downloader = new DataFileBackgroundDownloader(VersionInfo.DataLevel, VersionInfo.DataVersion, VersionInfo.SoftwareVersion, this);
                _downloadAvailable = _downloader.DownloadAvailable && !_downloader.DownloadComplete;
                _downloadAvailabilityCheckComplete = true;
            }
            catch (Exception ex)
            {
                ex.ToDebugLog();
                _errorMessage = ex.Message;
                _isError = true;
            }
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }
}
