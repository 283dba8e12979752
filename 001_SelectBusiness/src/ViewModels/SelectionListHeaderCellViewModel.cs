/*
 * Holds a column header's name, unit, visibility and sort state.
 */
namespace SelectBusiness.ViewModels
{
    public class SelectionListHeaderCellViewModel : ViewModelBase
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        public bool IsSortColumn { get; set; }
        public bool SortAscending { get; set; }
        public bool IsVisible { get; set; }

        /// <summary>
        /// Both constructors make the header visible. IsSortColumn and SortAscending keep their
        /// default of false, so a new header is not sorted.
        /// </summary>
        public SelectionListHeaderCellViewModel()
        {
            this.Name = string.Empty;
            this.Unit = string.Empty;
            this.IsVisible = true;
        }

        public SelectionListHeaderCellViewModel(string name, string unit)
        {
            this.Name = name;
            this.Unit = unit;
            this.IsVisible = true;
        }
    }
}
