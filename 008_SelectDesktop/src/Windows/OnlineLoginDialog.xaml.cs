/*
 * Collects a username and password and checks them against the patch service on a background
 * thread. A DispatcherTimer on the UI thread polls every 100 ms for the outcome and reports it in
 * a message box. The worker and the timer share three fields: a completion flag, a result flag and
 * a message, which btnOK_Click resets before each attempt. On success IsOkay is set and the window
 * closes, and callers check IsOkay afterwards. Logging out clears the stored user and raises
 * LoggedOut, asking for confirmation first when a download is running. The manage button hides
 * this window while a patch manager dialog edits patch visibility.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectDesktop.PatchDownloadService;
using SelectDesktop.Tools.Downloads;
using SelectDesktop.ViewModels;
using SelectDesktop.Tools;
using System.Linq;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace SelectDesktop.Windows
{
    public partial class OnlineLoginDialog : DXWindow
    {
	    /// <summary>
	    /// A new timer is created on each verification attempt, and CancelAndClose stops it if one
	    /// exists.
	    /// </summary>
	    private DispatcherTimer _loginWaiter = null;
	    /// <summary>
	    /// VerifyUser sets this at its end, and loginWaiter_Tick acts only once it is true.
	    /// </summary>
	    private bool _userVerificationComplete = false;
	    private bool _userVerificationResult = false;
	    private string _userVerificationMessage = null;
	    /// <summary>
	    /// This only decides whether logging out needs confirmation; the first constructor sets it
	    /// to false.
	    /// </summary>
	    private bool _downloadInProgress;

		public UserLoginViewModel ViewModel { get; set; }
        public bool IsOkay { get; private set; }
        private ILanguageProvider Translator { get; set; }

		public event EventHandler LoggedOut;

		public OnlineLoginDialog(bool managerAvailable)
		{
            this.InitializeComponent();
			ViewModel = new UserLoginViewModel(managerAvailable);
			_downloadInProgress = false;
			Translator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
			DataContext = this;
		}

        /// <summary>
        /// Used when the credentials are already known; it passes them and true to the view model.
        /// </summary>
        public OnlineLoginDialog(string username, string password, bool downloadInProgress, bool managerAvailable)
        {
            this.InitializeComponent();
            ViewModel = new UserLoginViewModel(username,password, true, managerAvailable);
            _downloadInProgress = downloadInProgress;
            Translator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            DataContext = this;
            
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// The username is checked before the password, so at most one missing-field message
			// shows per click.
			if (string.IsNullOrWhiteSpace(ViewModel.Username))
			{
				MessageBox.Show(Translator.GetTranslatedWord(Translator.CurrentLanguage, "UsernameRequired"));
			}
			else if (String.IsNullOrWhiteSpace(ViewModel.Password))
			{
				MessageBox.Show(Translator.GetTranslatedWord(Translator.CurrentLanguage, "PasswordRequired"));
			}
			else
			{
                ViewModel.VerifyingUser = true; // show label 'Verifying user..'
				// Verifiy the user through a background thread.
				Cursor = Cursors.Wait;
				// Cleared before the thread starts, so a completion flag left from an earlier
				// attempt cannot end the new wait on the first tick.
				_userVerificationComplete = false;
				_userVerificationResult = false;
				_userVerificationMessage = null;
				Thread userVerificationThread = new Thread(VerifyUser)
				{
					Name = "Verify User Thread",
					IsBackground = true
				};
				userVerificationThread.Start();

				// Create a timer loop to wait for results from the VerifyUser background thread
				_loginWaiter = new DispatcherTimer()
				{
					Interval = new TimeSpan(0, 0, 0, 0, 100)
				};
				// Ticks run on the UI thread, so the handler can change the cursor, show messages
				// and close the window.
				_loginWaiter.Tick += loginWaiter_Tick;
				_loginWaiter.Start();
			}
        }

		private void loginWaiter_Tick(object sender, EventArgs e)
		{
			// Until the worker sets the flag, each tick does nothing and the timer keeps running.
			if (_userVerificationComplete)
			{
                Cursor = Cursors.Arrow;
				_loginWaiter.Stop();
				MessageBox.Show(_userVerificationMessage);
				// On failure the window stays open and the busy label is cleared, so the user can
				// try again.
				if (_userVerificationResult)
				{
					IsOkay = true;
					Close();
				}
                ViewModel.VerifyingUser = false;
			}
		}

		private void VerifyUser()
        {
			try
			{
				var client = new PatchServiceSoapClient();
				// This is a blocking service call, which is why it runs on the background thread.
				var result = client.VerifyUser(ViewModel.Username, ViewModel.Password);
				if (result)
				{
					_userVerificationMessage = Translator.GetTranslatedWord(Translator.CurrentLanguage, "UserAccountVerified");
					_userVerificationResult = true;
				}
				else
				{
					_userVerificationMessage = Translator.GetTranslatedWord(Translator.CurrentLanguage, "InvalidUsernameOrPassword");
					_userVerificationResult = false;
				}
			}
			catch (Exception ex)
			{
				// The result keeps the false value set before the attempt, so the exception text
				// is shown and the window stays open.
				_userVerificationMessage = ex.Message;
			}
			// Set after both the normal path and the exception path, so the waiting timer always
			// gets its signal.
			_userVerificationComplete = true;
		}

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CancelAndClose();
        }

		private void btnLoggedInOK_Click(object sender, RoutedEventArgs e)
		{
			CancelAndClose();
		}

		/// <summary>
		/// Shared by Cancel and the logged-in OK button. IsOkay is left untouched, so it stays
		/// false unless a verification has succeeded.
		/// </summary>
		private void CancelAndClose()
		{
            if (_loginWaiter != null) _loginWaiter.Stop();
			Cursor = Cursors.Arrow;
			Close();
		}

		private void btnLogOut_Click(object sender, RoutedEventArgs e)
		{
			// With no download running, logging out goes ahead without asking; otherwise the user
			// must answer Yes.
			var logOut = !_downloadInProgress;
			if (!logOut)
			{
				logOut = MessageBox.Show(Translator.GetTranslatedWord(Translator.CurrentLanguage, "ConfirmLogOutText"), Translator.GetTranslatedWord(Translator.CurrentLanguage, "ConfirmLogOutCaption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes;
			}
			if (logOut)
			{
				// Log out
				var handler = new UserLoginHandler();
				// The stored user is cleared before the form fields, and LoggedOut is raised last
				// so the caller sees the cleared state.
				handler.ClearUser();

				// Clear the fields of the form
				ViewModel.Username = null;
				ViewModel.Password = null;
				ViewModel.IsLoggedIn = false;

				// Notify caller
				LoggedOut?.Invoke(this, EventArgs.Empty);
			}
		}

        private void btnManage_Click(object sender, RoutedEventArgs e)
        {
            // Without a manager available, the button does nothing.
            if (ViewModel.ManagerAvailable)
            {
                DisplayPatchManager();
            }
        }

        /// <summary>
        /// Displays the Patch Manager to disable patches from
        /// the user local data storage
        /// </summary>
        private void DisplayPatchManager()
        {
            // User-path patches are read first. Their folder names are then passed to the
            // common-path read, and both results end up in one list.
            var patches = PatchManager.GetPatches(PatchFileBackgroundDownloader.UserDataPath, string.Empty, string.Empty, new string[0]);
            patches.AddRange(PatchManager.GetPatches(PatchFileBackgroundDownloader.CommonDataPath, string.Empty, string.Empty,
                patches.Select(p => p.FolderName).ToArray()));

            var managerDialog = new PatchManagerDialog(patches);
            managerDialog.Owner = this;
            // This window is hidden rather than closed while the manager dialog is modal, and it
            // is shown again whatever the outcome.
            Hide();
            managerDialog.ShowDialog();
            Show();
            // Visibility is written back only when the manager reports IsOkay; otherwise its edits
            // are dropped.
            if (managerDialog.IsOkay)
            {
                // Update the user's patch disabled settings.
                PatchManager.UpdatePatchVisibility(managerDialog.ViewModel.Items, PatchFileBackgroundDownloader.UserDataPath, PatchFileBackgroundDownloader.CommonDataPath);
            }
        }

        
	}
}
