/*
 * Shows a system diagram editor built from the main view model. The constructor builds a
 * translated list of six system variables, each labeled with the current temperature or
 * temperature-difference unit, and passes it to a new SystemDiagramViewModel. The dialog is its
 * own DataContext, so bindings go through SystemViewModel. Reset rebuilds from the same main view
 * model. IsOkay tells the caller whether OK was pressed after changes.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectDesktop.Properties;
using SelectDesktop.Tools;
using SelectDesktop.ViewModels;
using System.Collections.ObjectModel;

namespace SelectDesktop.Windows
{
    public partial class SystemDiagramDialog : DXWindow
    {
        /// <summary>
        /// Kept so that Reset can rerun SetupViewModel against the same main view model.
        /// </summary>
        private MainViewModel _viewModel;

        #region Properties

        /// <summary>
        /// Indicates that the user clicked on the Ok button.
        /// </summary>
        public bool IsOkay { get; private set; }

        /// <summary>
        /// Gets or sets the view-model for this dialog.
        /// </summary>
        public SystemDiagramViewModel SystemViewModel { get; set; }

        protected ILanguageProvider LanguageTranslator { get; private set; }
        #endregion

        #region Constructor

        public SystemDiagramDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            // Must be set before GetVariables, which uses it to translate the titles.
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            // The main view model supplies the units for the titles and the factory for the
            // diagram view model.
            SystemViewModel = new SystemDiagramViewModel(GetVariables(_viewModel.TemperatureUnit, _viewModel.TempDiffUnit), viewModel.ViewModelFactory);
            SystemViewModel.SetupViewModel(_viewModel);

            DataContext = this;
        }

        /// <summary>
        /// Each title is a key placeholder followed by a space and the unit. Four items use the
        /// temperature-difference unit and two use the temperature unit. The whole title, key plus
        /// unit, is translated afterward.
        /// </summary>
        private ObservableCollection<SystemVariableListItem> GetVariables(string temperatureUnit, string tempDiffUnit)
         {
            ObservableCollection<SystemVariableListItem> items = new ObservableCollection<SystemVariableListItem>();
            items.Add(new SystemVariableListItem
            {
                Title = "[key.SuctionLinePd] " + tempDiffUnit,
                Variable = SystemVariables.SuctionLinePd
            });
            items.Add(new SystemVariableListItem
            {
                Title = "[key.DischargeLinePd] " + tempDiffUnit,
                Variable = SystemVariables.DischargeLinePd
            });
            items.Add(new SystemVariableListItem
            {
                Title = "[key.LiquidTemperature] " + temperatureUnit,
                Variable = SystemVariables.LiquidTemperature
            });
                      
            items.Add(new SystemVariableListItem
            {
                Title = "[key.UsefulSuperheat] " + tempDiffUnit,
                Variable = SystemVariables.UsefulSuperheat
            });

            items.Add(new SystemVariableListItem
            {
                Title = "[key.SuctionGasReturn] " + temperatureUnit,
                Variable = SystemVariables.SuctionGasReturn
            });
            items.Add(new SystemVariableListItem
            {
                Title = "[key.EviLiquidLineTempRise] " + tempDiffUnit,
                Variable = SystemVariables.EviLiquidLineTempRise
            });

            foreach (SystemVariableListItem item in items)
            {
                // Translated with the saved Language setting, not a language held by the view
                // model.
                item.Title = LanguageTranslator.GetTranslatedText(Settings.Default.Language, item.Title);
            }
            
            return items;
        }
        #endregion

        #region Events
        
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // IsOkay follows the dirty state, so pressing OK without changes reports false, just
            // like Cancel.
            IsOkay = SystemViewModel.IsDirtyState;
            Close();
        }
        #endregion

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Discards edits by rebuilding the diagram state from the main view model; the dialog
            // stays open.
            SystemViewModel.SetupViewModel(_viewModel);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
