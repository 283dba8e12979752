/*
 * Holds login form state: username, password, whether verification is running and whether the user
 * is logged in. LoginInterfaceEnabled is false while verifying. ManagerAvailable needs both the
 * constructor flag and a logged-in user. The setters of VerifyingUser and IsLoggedIn raise change
 * notices for both derived properties, since those have no setters of their own.
 */
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class UserLoginViewModel : BindableBase
    {
        private string _username;
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value, () => Username); }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value, () => Password); }
        }

        private bool _verifyingUser;
        public bool VerifyingUser
        {
            get { return _verifyingUser; }
            set
            {
                SetProperty(ref _verifyingUser, value, () => VerifyingUser);
                RaisePropertyChanged("LoginInterfaceEnabled");
                RaisePropertyChanged("ManagerAvailable");
            }
        }

        private bool _isLoggedIn;
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set
            {
                SetProperty(ref _isLoggedIn, value, () => IsLoggedIn);
                RaisePropertyChanged("LoginInterfaceEnabled");
                RaisePropertyChanged("ManagerAvailable");
            }
        }

        public bool LoginInterfaceEnabled
        {
            get { return !VerifyingUser; }
        }

        private bool _managerAvailable;
        public bool ManagerAvailable
        {
            // The availability flag is fixed at construction; after that, only IsLoggedIn can
            // change this result.
            get { return _managerAvailable && IsLoggedIn; }
        }

        public UserLoginViewModel(bool managerAvailable)
        {
            _managerAvailable = managerAvailable;
        }

        public UserLoginViewModel(string username, string password, bool isLoggedIn, bool managerAvailable)
        {
            this.Username = username;
            this.Password = password;
            // IsLoggedIn is set before _managerAvailable, so the ManagerAvailable notice raised by
            // this setter still reads false.
            this.IsLoggedIn = isLoggedIn;
            _managerAvailable = managerAvailable;
        }
    }
}
