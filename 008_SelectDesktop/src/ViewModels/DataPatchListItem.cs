/*
 * Plain data for one row of a data-patch list. It derives from BindableBase, but none of its
 * properties raise change notifications.
 */
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class DataPatchListItem : BindableBase
    {
        public string DisplayText { get; set; }
        public string FolderName { get; set; }
        public bool IsSelected { get; set; }
        public string FullPath { get; set; }
        public bool IsPublic { get; set; }
        public bool IsDeletable { get; set; }
        public bool IsHidden { get; set; }
    }
}
