/*
 * Holds one selection-list header cell: name, unit, and sort and visibility flags. Both
 * constructors make the cell visible. IsSortColumn and SortAscending stay false until set.
 */
namespace SelectBusiness.ViewModels
{
    public class SelectionListHeaderCellViewModel : ViewModelBase
    {
        #region Properties
        public string Name { get; set; }
        public string Unit { get; set; }

        public bool IsSortColumn { get; set; }
        public bool SortAscending { get; set; }

        public bool IsVisible { get; set; }
        #endregion

        #region Constructor
        public SelectionListHeaderCellViewModel()
        {
            Name = string.Empty;
            Unit = string.Empty;
            IsVisible = true;
        }

        public SelectionListHeaderCellViewModel(string name, string unit)
        {
            Name = name;
            Unit = unit;
            IsVisible = true;
        } 
        #endregion
    }
}
