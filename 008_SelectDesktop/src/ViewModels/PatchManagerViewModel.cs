/*
 * Builds the list of data-patch options shown to the user. Each option gets its properties copied
 * over, a display name translated from its Key, and availability set as the inverse of IsHidden.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Editors;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectConfiguration;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelectDesktop.ViewModels
{
    public class PatchManagerViewModel : BindableBase
    {
        #region Properties
        private ILanguageProvider LanguageTranslator { get; set; }

        public ObservableCollection<DataPatchViewModel> Items { get; set; }
        #endregion

        public PatchManagerViewModel(List<DataPatchOption> options)
        {
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            this.Items = new ObservableCollection<DataPatchViewModel>();

            // Items keep the order of the options list, one view model per option.
            options.Select(option => MakeViewModel(option))
                   .ForEach(m =>
                   {
                       Items.Add(m);
                   });
            
        }

        private DataPatchViewModel MakeViewModel(DataPatchOption option)
        {
            var dataPatchModel = new DataPatchViewModel();
            // InjectFrom copies the option's matching properties, including Key, before Name and
            // IsAvailable are overwritten below.
            dataPatchModel.InjectFrom(option);
            // The name comes from looking up Key in the translator's current language.
            dataPatchModel.Name = LanguageTranslator.GetTranslatedText(LanguageTranslator.CurrentLanguage, dataPatchModel.Key);
            dataPatchModel.IsAvailable = !option.IsHidden;
            // Records the starting availability next to the editable IsAvailable, so the two can
            // be compared after the user edits.
            dataPatchModel.IsAvailableOriginalValue = dataPatchModel.IsAvailable;
            
            return dataPatchModel;
        }
    }
}
