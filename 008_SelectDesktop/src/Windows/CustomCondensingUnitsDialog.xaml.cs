/*
 * Lets the user review, delete and create custom condensing units built from a compressor taken
 * from the main window's current selection rows. The constructor gets the custom-unit view model
 * from the main view model and fills its unit list. It enables creation, and loads compressors,
 * only when the main view shows condensing units and has at least one selection row. The delete
 * and add handlers check their input and confirm or report through translated message boxes. They
 * then pass the current user's id, or a creation model, to the custom-unit view model.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using SelectDesktop.Extensions;
using SelectDesktop.Tools;
using SelectDesktop.ViewModels;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for CustomCondensingUnitsDialog.xaml
    /// </summary>
    public partial class CustomCondensingUnitsDialog : DXWindow
    {
        public MainViewModel ViewModel { get; set; }
        public CustomCUsViewModel CustomUnitsViewModel { get; set; }

        private ILanguageProvider _languageTranslator;

        public CustomCondensingUnitsDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            _languageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            ViewModel = viewModel;
            CustomUnitsViewModel = ViewModel.GetCustomCUsViewModel();
            CustomUnitsViewModel.PopulateCustomCondensingUnits();
            // Both conditions must hold: in any other product view, or with an empty selection
            // list, creation stays off and no compressors are loaded.
            CustomUnitsViewModel.CreationAvailable = ViewModel.View == SelectBusiness.SelectObjects.ProductGroup.CondensingUnits &&
                                                     ViewModel.SelectionListRows.Count > 0;
            if (CustomUnitsViewModel.CreationAvailable)
            {
                CustomUnitsViewModel.PopulateAvailableCompressors(ViewModel.SelectionListRows);
            }
            // Set last: the view model properties raise no change, so bindings read them once.
            DataContext = this;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // Each row's delete button carries that row's unit view model in Tag; a null Tag or a
            // No answer leaves the list unchanged.
            var button = (ExtendedButton)sender;
            if (button.Tag != null)
            {
                if (MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "ConfirmDeleteCustomCondensingUnit"),
                    _languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DeleteCustomCondensingUnit"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    var customCU = (CustomCondensingUnitViewModel)button.Tag; 
                    CustomUnitsViewModel.DeleteCustomCondensingUnit(ViewModel.UserDetails.UserId, customCU);
                }
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The selection rows are checked again at click time; when there are none, a
            // translated message says creation is not possible and nothing else happens.
            if (ViewModel.SelectionListRows.Count > 0)
            {
                if (string.IsNullOrWhiteSpace(txtNewCustomCU.Text))
                {
                    MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomCUNameRequired"));
                }
                else if (CustomUnitsViewModel.CustomCondensingUnitExistsWithName(txtNewCustomCU.Text))
                {
                    MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomUnitNameExists"));
                }
                else
                {
                    // The unit is built from the trimmed name and the compressor currently chosen
                    // in the view model. The text box is cleared only after a successful create,
                    // so rejected input stays in place for editing.
                    var creationModel = new CustomCUCreationModel(ViewModel.UnitFamilies)
                    {
                        ModelName = txtNewCustomCU.Text.Trim(),
                        SelectedCompressor = CustomUnitsViewModel.SelectedCompressor
                    };

                    CustomUnitsViewModel.CreateCustomCondensingUnit(creationModel);
                    txtNewCustomCU.Text = string.Empty;
                }
            }
            else
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "UnableToCreateCustomCU"));
            }
        }
    }
}
