/*
 * Describes a selection table for one product group. It holds flags for which optional columns
 * exist, the speed unit labels, flags for Mussel variable-speed and tandem content, ten column
 * headers and the rows. ContainsMusselVS and ContainsTandem are plain settable flags here, unlike
 * the computed ones in SelectionListViewModel. Whoever builds Rows must set them, because nothing
 * derives them from the rows.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionListTableViewModel : ViewModelBase
    {
        public ProductGroup View { get; set; }
        public bool HasSpeedHzColumn { get; set; }
        public bool HasSpeedRPMColumn { get; set; }
        public bool HasPercentLoadedColumn { get; set; }
        public bool HasFamilyColumn { get; set; }
        public bool HasFixSpeedColumn { get; set; }
        public string SpeedUnitHz { get; set; }
        public string SpeedUnitRPM { get; set; }
        public bool ContainsMusselVS { get; set; }
        public bool ContainsTandem { get; set; }
        public string ProductTypeName { get; set; }
        /// <summary>
        /// Ten fixed header slots, the same count as the DataItem cells of
        /// SelectionListRowViewModel, so a table carries at most ten data columns.
        /// </summary>
        public SelectionListHeaderCellViewModel ColumnHeader1 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader2 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader3 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader4 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader5 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader6 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader7 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader8 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader9 { get; set; }
        public SelectionListHeaderCellViewModel ColumnHeader10 { get; set; }

        public List<SelectionListRowViewModel> Rows { get; set; }

        /// <summary>
        /// Every header is created visible with an empty name and unit, so unused slots show blank
        /// text unless IsVisible is set false. Rows starts empty, while the speed unit strings and
        /// ProductTypeName stay null.
        /// </summary>
        public SelectionListTableViewModel()
        {
            this.ColumnHeader1 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader2 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader3 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader4 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader5 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader6 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader7 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader8 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader9 = new SelectionListHeaderCellViewModel();
            this.ColumnHeader10 = new SelectionListHeaderCellViewModel();

            this.Rows = new List<SelectionListRowViewModel>();
        }
    }
}
