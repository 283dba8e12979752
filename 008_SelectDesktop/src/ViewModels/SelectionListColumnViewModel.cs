/*
 * Describes one selection-list column by name, display name and category. Name and CategoryIndex
 * start at -1 and the text fields start empty.
 */
using DevExpress.Mvvm.Native;
using SelectBusiness.ViewModels;

namespace SelectDesktop.ViewModels
{
    public class SelectionListColumnViewModel:DevExpress.Mvvm.BindableBase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string CategoryName { get; set; }
        public int CategoryIndex { get; set; }

        public SelectionListColumnViewModel()
        {
            // SLColumnSelectionViewModel.IsUnassigned compares Name against the hidden-column
            // code's text.
            Name = "-1";
            DisplayName = string.Empty;
            CategoryName = string.Empty;
            CategoryIndex = -1;
        }
    }
}
