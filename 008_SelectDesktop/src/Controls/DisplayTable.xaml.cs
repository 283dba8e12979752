/*
 * Both handlers look up the view model through the Display in DataContext on every event, and do
 * nothing while it is absent. Clicks are caught in the preview phase on the container and traced
 * up to the cell that holds the clicked element. Splitter drags arrive through one handler
 * attached to the container.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Tables tab: shows the table that XamlFactory builds. A click on a selectable cell takes its
    /// operating point; dragging a column splitter stores the new column width.
    /// </summary>
    public partial class DisplayTable : UserControl
    {
        private MainViewModel ViewModel
        {
            get { return (DataContext as Display)?.ViewModel; }
        }

        public DisplayTable()
        {
            InitializeComponent();
            // GridSplitter derives from Thumb, so one handler on the container receives
            // DragCompleted as it bubbles up from any splitter inside, including splitters added
            // later.
            tableContainer.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(ColumnSplitter_DragCompleted));
        }

        private void TableContainer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var cell = e.OriginalSource as DependencyObject;
            while (cell != null && !(cell is DisplayTableCell))
            {
                // Text elements such as a Run are not Visuals, so the climb switches to the
                // logical parent for them.
                cell = cell is Visual ? VisualTreeHelper.GetParent(cell) : LogicalTreeHelper.GetParent(cell);
            }

            var tableCell = cell as DisplayTableCell;
            if (tableCell != null && tableCell.IsSelectable && tableCell.CellData != null && ViewModel != null)
            {
                ViewModel.SetOperatingConditionsFromTable(tableCell.CellData.ColumnIndex, tableCell.CellData.RowIndex, tableCell.CellData.IsTranscrit);
            }
        }

        private void ColumnSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var splitter = e.OriginalSource as GridSplitter;
            // Only splitters with an int Tag are handled. The cast truncates the drag toward zero:
            // a change of 37.6 passes 37, and -12.9 passes -12.
            if (splitter?.Tag is int && ViewModel != null)
            {
                ViewModel.UpdateTableColumnWidth((int)splitter.Tag, (int)e.HorizontalChange);
            }
        }
    }
}
