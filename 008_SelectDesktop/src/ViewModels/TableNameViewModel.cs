/*
 * Pairs a table's display name with its internal name, turning the HTML degree entity in the
 * display name into a degree sign.
 */
using DevExpress.Mvvm;
using System;

namespace SelectDesktop.ViewModels
{
    public class TableNameViewModel : BindableBase
    {
        public string DisplayName { get; set; }
        public string InternalName { get; set; }

        public TableNameViewModel()
        {
            DisplayName = string.Empty;
            InternalName = string.Empty;
        }

        public TableNameViewModel(string displayName, string internalName)
        {
            // A null displayName throws here, since Replace is called on it.
            DisplayName = displayName.Replace("&#176;", "°");
            InternalName = internalName;
        }
    }
}
