/*
 * Lets the user pick a reference model, a model to compare against and a set of output parameters,
 * then exports the resulting comparison tables to a CSV file. The constructor takes the selection
 * view model from the main view model and fills its refrigerant and power-supply lists for the
 * selected frequency. It then builds two columns of translated checkbox items. OK gathers the
 * ticked parameters from both columns, checks the selection, and asks the selection view model for
 * table view models. ExportTables hands those tables and the two models to the main view model.
 * The window closes only after a file is saved or on Cancel.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using System.Windows.Forms;
using System.Windows.Controls;
using SelectBusiness.SelectObjects;
using SelectDesktop.ViewModels;


namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for OutputCompareDialog.xaml
    /// </summary>
    public partial class OutputCompareDialog
    {
        public ILanguageProvider LanguageTranslator { get; set; }
        public OutputCompareSelectionViewModel OutputCompareViewModel { get; set; }
        private MainViewModel mainViewModel { get; set; }
        public OutputCompareDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = this;
            mainViewModel = viewModel;
            // Supplies the warnings and the file filter text in the language stored in the
            // application settings.
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            OutputCompareViewModel = viewModel.GetOutputCompareSelectionViewModel();
            OutputCompareViewModel.PopulateRefrigerantList();
            OutputCompareViewModel.PopulatePowerSuppliesForFrequency(viewModel.SelectedPowerFrequency);

            List<CheckBoxListItem> column1list = new List<CheckBoxListItem>();
            // Capacity is the only parameter checked by default. Labels come from translation keys
            // of the form "[key.<Params name>]", e.g. "[key.COP]".
            column1list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.Capacity.ToString() + "]"), Value = Params.Capacity, Checked = true });
            column1list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.Power.ToString() + "]"), Value = Params.Power });
            column1list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.COP.ToString() + "]"), Value = Params.COP });
            column1list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.Current.ToString() + "]"), Value = Params.Current });
            listParameterColumn1.ItemsSource = column1list;

            List<CheckBoxListItem> column2list = new List<CheckBoxListItem>();            
            column2list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.MassFlow.ToString() + "]"), Value = Params.MassFlow });
            column2list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.HeatingCapacity.ToString() + "]"), Value = Params.HeatingCapacity });
            column2list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.CondTemp.ToString() + "]"), Value = Params.CondTemp });
            column2list.Add(new CheckBoxListItem { Text = viewModel.TranslateText("[key." + Params.IsenEfficiency.ToString() + "]"), Value = Params.IsenEfficiency });
            listParameterColumn2.ItemsSource = column2list;
         
            
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            List<Params> listSelectedParams = new List<Params>();
            
            // Column 1 is read before column 2, so the parameter list follows the on-screen order;
            // for example, ticking Capacity and MassFlow gives Capacity then MassFlow.
            foreach (CheckBoxListItem item in listParameterColumn1.Items)
            {
                if (item.Checked)
                {
                    listSelectedParams.Add(item.Value);
                }
            } 

            foreach (CheckBoxListItem item in listParameterColumn2.Items)
            {
                if (item.Checked)
                {
                    listSelectedParams.Add(item.Value);
                }
            }
            // The window stays open after either warning so the user can correct the selection and
            // press OK again.
            if (OutputCompareViewModel.SelectedCompareToModel == null)
            {
                System.Windows.MessageBox.Show(LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Warning_ModelToCompareNotSelected"));
            }
            else
            {
                if (listSelectedParams.Count == 0)
                {
                    System.Windows.MessageBox.Show(LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Warning_NoSelectedTable"));
                }
                else
                {
                    // The reference model comes first and the compared model second in the list
                    // passed to export.
                    List<BaseModelViewModel> models = new List<BaseModelViewModel>();
                    models.Add(OutputCompareViewModel.SelectedReferencedModel);
                    models.Add(OutputCompareViewModel.SelectedCompareToModel);
                    ExportTables(OutputCompareViewModel.GetTableViewModels(listSelectedParams), models);
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }       

        /// <summary>
        /// Does nothing when either list is null. Cancelling the save dialog leaves the window open
        /// and LastSaveDirectory unchanged.
        /// </summary>
        protected void ExportTables(List<TablesViewModel> tableList, List<BaseModelViewModel> models)
        {
            if (tableList != null && models != null)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.InitialDirectory = mainViewModel.LastSaveDirectory;
                saveFileDialog.FileName = "outputcompare_tables";
                saveFileDialog.DefaultExt = ".csv";
                // The translated label followed by "(*.csv)|*.csv" forms the label|pattern pair
                // the save dialog expects.
                saveFileDialog.Filter = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CommaSeparatedValues") + " (*.csv)|*.csv";
                saveFileDialog.OverwritePrompt = true;

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    mainViewModel.ExportMultipleTables(saveFileDialog.FileName, tableList, models);
                    // The remembered directory is the chosen path up to its last backslash, so
                    // D:\Data\tables.csv gives D:\Data and the next save starts there.
                    mainViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0, saveFileDialog.FileName.LastIndexOf("\\"));
                    Close();
                }
            }
        }

        /// <summary>
        /// One row of a parameter column: the translated label shown, the parameter it stands for,
        /// and whether it is ticked.
        /// </summary>
        internal class CheckBoxListItem
        {
            public bool Checked { get; set; }
            public Params Value { get; set; }
            public string Text { get; set; }
        }
    }
}
