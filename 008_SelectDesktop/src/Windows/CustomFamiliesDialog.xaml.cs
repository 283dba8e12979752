/*
 * Manages the current user's custom families: it creates and deletes families and moves models
 * between the available list and the selected family. The constructor loads refrigerants, power
 * supplies, the user's families, available models and family models through the selection view
 * model. It then sizes the family column and binds the window to itself. The button handlers check
 * their input, then pass the user id together with names or model lists to the view model. The
 * window itself only keeps the family column width in step with the list's size.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for CustomFamiliesDialog.xaml
    /// </summary>
    public partial class CustomFamiliesDialog : DXWindow
    {
        public MainViewModel ViewModel { get; set; }
        public CustomFamilySelectionViewModel SelectionViewModel { get; set; }

        private ILanguageProvider _languageTranslator;

        public CustomFamiliesDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            _languageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            ViewModel = viewModel;
            SelectionViewModel = ViewModel.GetCustomFamilySelectionViewModel();
            SelectionViewModel.PopulateAvailableRefrigerants();
            SelectionViewModel.PopulateAvailablePowerSupplies();
            SelectionViewModel.PopulateCustomFamilies(viewModel.UserDetails.UserId);
            SelectionViewModel.PopulateAvailableModels();
            SelectionViewModel.PopulateFamilyModels();

            SetCustomFamiliesWidth();
            // Set last: the view model properties raise no change, so bindings read them once.
            DataContext = this;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtNewFamilyName.Text))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomFamilyNoName"));
            }
            else if (SelectionViewModel.CustomFamilyNameExists(txtNewFamilyName.Text.Trim()))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CustomFamilyNameExists"));
            }
            else
            {
                SelectionViewModel.AddNewCustomFamily(ViewModel.UserDetails.UserId, txtNewFamilyName.Text.Trim());
                txtNewFamilyName.Text = string.Empty;
            }
        }

        private void btnAddModels_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless at least one model is highlighted and there is a selected family
            // to receive it.
            if (lstAvailableModels.SelectedItems.Count > 0 && SelectionViewModel.SelectedFamily != null)
            {
                var modelList = new List<BaseModelViewModel>();
                // The selection is copied into its own list before it is cleared, because Clear
                // empties the same live collection this loop reads.
                foreach (BaseModelViewModel model in lstAvailableModels.SelectedItems)
                {
                    modelList.Add(model);
                }

                lstAvailableModels.SelectedItems.Clear();
                SelectionViewModel.AddModelsToCustomFamily(ViewModel.UserDetails.UserId, modelList);
            }
        }

        private void btnRemoveModels_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the add handler: it copies the highlighted family models, clears the
            // highlight and asks the view model to remove those models from the selected family.
            if (lstFamilyModels.SelectedItems.Count > 0 && SelectionViewModel.SelectedFamily != null)
            {
                var modelList = new List<BaseModelViewModel>();
                foreach (BaseModelViewModel model in lstFamilyModels.SelectedItems)
                {
                    modelList.Add(model);
                }

                lstFamilyModels.SelectedItems.Clear();
                SelectionViewModel.RemoveModelsFromCustomFamily(ViewModel.UserDetails.UserId, modelList);
            }
        }

        private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var button = (ExtendedButton)sender;
            if (button.Tag != null)
            {
                if (MessageBox.Show(_languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "ConfirmDeleteCustomFamily"),
                    _languageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DeleteCustomFamily"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    var family = (CustomFamilyViewModel)button.Tag;
                    SelectionViewModel.DeleteCustomFamily(ViewModel.UserDetails.UserId, family);
                }
            }
        }

        private void lstFamilies_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetCustomFamiliesWidth();
        }

        protected void SetCustomFamiliesWidth()
        {
            // Subtracts 40 from the list's width and never goes below 10: an ActualWidth of 300
            // gives 260, and 30 gives 10. Before the first layout pass ActualWidth is 0, so the
            // constructor's call sets 10 until SizeChanged fires.
            var width = lstFamilies.ActualWidth - 40;
            if (width < 10)
                width = 10;

            SelectionViewModel.CustomFamiliesWidth = width;
        }
    }
}
