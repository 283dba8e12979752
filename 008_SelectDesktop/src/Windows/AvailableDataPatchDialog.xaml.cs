/*
 * Shows a list of data patch options with one preselected and hands the user's pick back to the
 * caller through SelectedOption after the window closes. The constructor chooses the default and
 * builds one bindable list item per option, each with translated display text, then binds the
 * window to itself. SelectedOption maps the selected list item back to its option by folder name.
 */
using DevExpress.Xpf.Core;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectConfiguration;
using SelectDesktop.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for AvailableDataPatchDialog.xaml
    /// </summary>
    public partial class AvailableDataPatchDialog : DXWindow
    {
        private ILanguageProvider LanguageTranslator { get; set; }
        public ObservableCollection<DataPatchListItem> DataPatchList { get; set; }

        private List<DataPatchOption> _dataPatchOptions;

        public AvailableDataPatchDialog(List<DataPatchOption> dataPatchOptions, string defaultOption)
        {
            InitializeComponent();
            DataPatchList = new ObservableCollection<DataPatchListItem>();

            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            _dataPatchOptions = dataPatchOptions;

            // When defaultOption matches no folder name, the first option is used instead: with
            // options A and B and default "C", A ends up selected. With an empty option list the
            // build configuration name is passed instead, and nothing gets selected.
            var defaultInOptions = _dataPatchOptions.FirstOrDefault(p => p.FolderName == defaultOption) ?? _dataPatchOptions.FirstOrDefault();
            SetupRadioBoxes(defaultInOptions?.FolderName ?? Config.BuildConfiguration.ToString());

            DataContext = this;
        }

        private void SetupRadioBoxes(string defaultPatch)
        {
            foreach (var option in _dataPatchOptions)
            {
                // Selection uses exact, case-sensitive string equality, so if two options share a
                // folder name, both items start selected.
                DataPatchList.Add(new DataPatchListItem
                {
                    DisplayText = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, option.Key),
                    FolderName = option.FolderName,
                    IsSelected = defaultPatch.Equals(option.FolderName),
                    FullPath = option.OriginPath,
                    IsPublic = option.IsPublic,
                    IsDeletable = option.IsDeletable,
                    IsHidden = option.IsHidden
                });
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public DataPatchOption SelectedOption
        {
            get
            {
                // With no item selected this returns the first option, and with an empty option
                // list it returns null.
                var selected = DataPatchList.FirstOrDefault(p => p.IsSelected);
                if (selected == null)
                    return _dataPatchOptions.FirstOrDefault();

                return _dataPatchOptions.FirstOrDefault(p => p.FolderName == selected.FolderName) ?? _dataPatchOptions.FirstOrDefault();
            }
        }
    }
}
