/*
 * Describes one results table. It holds the product class, restriction state, string column
 * headers and rows of TableRowViewModel. It also keeps numeric row and column header values,
 * column widths, and flags such as transcritical, IsCo2UnitTable and IsEvapOnly. An
 * operating-conditions cell can be marked by row and column for comparison tables.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class TableViewModel : ViewModelBase
    {
        public ProductClass TableType { get; set; }        //Physicial, Technical ect.
        public bool HasRestriction { get; set; }
        public int RestrictionCode { get; set; }
        public List<string> ColumnHeaders { get; set; }
        public List<TableRowViewModel> RowData { get; set; }
        public string ViewParameter { get; set; }
        public string DisplayName { get; set; }

        public bool IsTranscritical { get; set; }
        public bool IsNewCoolLT { get; set; }

        public double SubCooling { get; set; }  //Only used for transcritical tables
        public string TempDiffUnit { get; set; }

        public string Unit { get; set; } //Only used for transcritical tables

        //used in Userview Outputs
        public bool ShowOpConds { get; set; } //used in User view Output Comparison tables
        /// <summary>
        /// OpCondsRow and OpCondsColumn start at -1, so no cell index matches until both are set.
        /// </summary>
        public int OpCondsRow { get; set; }
        public int OpCondsColumn { get; set; }

        public List<double> ColumnHeaderValues { get; set; }
        public List<double> RowHeaderValues { get; set; }
        public List<int> ColumnWidths { get; set; }
        public bool IsCo2UnitTable { get; set; }
        public bool IsEvapOnly { get; set; }

        /// <summary>
        /// Lists and strings start empty. SubCooling and RestrictionCode start at 0, and
        /// ShowOpConds is set false explicitly, which is also its default.
        /// </summary>
        public TableViewModel()
        {
            ColumnHeaders = new List<string>();
            RowData = new List<TableRowViewModel>();
            ViewParameter = string.Empty;
            Unit = string.Empty;
            DisplayName = string.Empty;
            TempDiffUnit = string.Empty;
            OpCondsColumn = -1;
            OpCondsRow = -1;
            ShowOpConds = false;
            ColumnHeaderValues = new List<double>();
            RowHeaderValues = new List<double>();
            ColumnWidths = new List<int>();
        }
    }
}
