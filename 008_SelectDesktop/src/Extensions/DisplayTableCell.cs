using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Extensions
{
    /// <summary>
    /// A cell of a performance table (XamlFactory); CellData tells which operating point it shows.
    /// </summary>
    public class DisplayTableCell : Border
    {
        public bool IsSelectable { get; set; }

        public TableCellDataViewModel CellData { get; set; }
    }
}
