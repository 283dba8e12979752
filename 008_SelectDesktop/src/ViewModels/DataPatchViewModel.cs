/*
 * Plain data for one data patch, keeping a second availability value beside IsAvailable. No
 * property raises change notifications.
 */
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class DataPatchViewModel : BindableBase
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string FolderName { get; set; }
        public bool IsDeletable { get; set; }

        public bool IsAvailable { get; set; }
        public bool IsAvailableOriginalValue { get; set; }
    }
}
