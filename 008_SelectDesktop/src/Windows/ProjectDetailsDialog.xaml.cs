/*
 * Edits project details and a country choice in a dialog. The constructor sets translated title
 * and cancel-button text depending on whether the project is new. The caller then calls
 * SetupProjectDetails, which copies the values in and sets the data context last, before showing
 * the dialog. On OK, the selected country's two-letter code is written back into ProjectDetails
 * and IsOkay is set, so the caller reads the edited details after the dialog closes.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using System.Collections.ObjectModel;
using SelectBusiness.ViewModels;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectDesktop.Properties;
using Omu.ValueInjecter;
using Ninject;
using System.Linq;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for ProjectDetailsDialog.xaml
    /// </summary>
    public partial class ProjectDetailsDialog : DXWindow
    {
        public bool IsOkay { get; private set; }

        public ObservableCollection<CountryViewModel> Countries { get; private set; }

        public CountryViewModel SelectedCountry { get; set; }

        public ProjectDetailsViewModel ProjectDetails { get; private set; }

        [Inject]
        public ILanguageProvider LanguageTranslator { get; set; }

        public ProjectDetailsDialog(bool isNewProject, ObservableCollection<CountryViewModel> countries)
        {
            InitializeComponent();

            Countries = countries;
            // Assigned directly, so the translations below have a provider without relying on
            // property injection.
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            ProjectDetails = new ProjectDetailsViewModel();

            if (isNewProject)
            {
                this.Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "NewProject");
                this.btnCancel.Content = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Skip");
            }
            else
            {
                this.Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "ProjectDetails");
                this.btnCancel.Content = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Cancel");
            }
        }

        public void SetupProjectDetails(ProjectDetailsViewModel projectDetails)
        {
            if (this.ProjectDetails == null)
            {
                this.ProjectDetails = new ProjectDetailsViewModel();
            }

            // InjectFrom copies same-named properties from the passed model onto the dialog's own
            // instance instead of keeping the passed object.
            this.ProjectDetails.InjectFrom(projectDetails);

            if (this.ProjectDetails.Country != null)
            {
                // Matches the stored code against each country's ISOTwoLetterCode; if nothing
                // matches, SelectedCountry becomes null.
                this.SelectedCountry = this.Countries.FirstOrDefault(c => c.ISOTwoLetterCode == this.ProjectDetails.Country);
            }

            // Set last: the details and SelectedCountry raise no change, so bindings read them once.
            this.DataContext = this;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // With no selection, the existing Country value is left as it was rather than cleared.
            if (this.SelectedCountry != null)
            {
                this.ProjectDetails.Country = this.SelectedCountry.ISOTwoLetterCode;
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
