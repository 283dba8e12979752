/*
 * Lets the user edit a copy of a user's details and pick their country from a supplied list. The
 * caller constructs the dialog, calls SetupUserDetails to copy values in and bind, shows it, then
 * reads IsOkay and UserDetails. Edits land on the dialog's own UserDetails instance, not on the
 * object passed in.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SelectBusiness.ViewModels;
using Omu.ValueInjecter;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for UserDetailsDialog.xaml
    /// </summary>
    public partial class UserDetailsDialog : DXWindow
    {
        /// <summary>
        /// Stays false unless OK is clicked, so closing by Cancel or the window frame reports no
        /// confirmed change.
        /// </summary>
        public bool IsOkay { get; private set; }

        public ObservableCollection<CountryViewModel> Countries { get; private set; }

        public CountryViewModel SelectedCountry { get; set; }

        public UserDetailsViewModel UserDetails { get; private set; }

        public UserDetailsDialog(ObservableCollection<CountryViewModel> countries)
        {
            InitializeComponent();

            this.Countries = countries;

            this.UserDetails = new UserDetailsViewModel();
        }

        public void SetupUserDetails(UserDetailsViewModel userDetails)
        {
            if (userDetails == null)
            {
                userDetails = new UserDetailsViewModel();
            }

            // A null argument is replaced by an empty model, so the fields take that empty model's
            // values.
            this.UserDetails.InjectFrom(userDetails);

            if (this.UserDetails.Country != null)
            {
                // If no country's code matches, SelectedCountry stays null and no country shows as
                // selected.
                this.SelectedCountry = this.Countries.FirstOrDefault(c => c.ISOTwoLetterCode == this.UserDetails.Country);
            }

            // Set last: the details and SelectedCountry raise no change, so bindings read them once.
            this.DataContext = this;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // With no selection, the country code copied in during setup is kept as it was.
            if (this.SelectedCountry != null)
            {
                this.UserDetails.Country = this.SelectedCountry.ISOTwoLetterCode;
            }

            this.IsOkay = true;

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
