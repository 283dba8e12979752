/*
 * Shows two data grids, dgOptional and dgIncluded, and forces their text-wrapping columns to
 * re-wrap when column widths change. Columns opt in through the attached flags OptionalWrapColumn
 * and IncludedWrapColumn. The constructor reads these flags once, right after InitializeComponent,
 * and hooks an ActualWidth listener on each flagged column. Each listener briefly pins its grid to
 * a fixed width and releases it on the next layout pass. A button opens the view model's
 * spare-parts URL.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using SelectBusiness.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for DisplayAccessories.xaml
    /// </summary>
    public partial class DisplayAccessories
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(AccessoriesViewModel), typeof(DisplayAccessories));
        public AccessoriesViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as AccessoriesViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Attached flag marking a dgOptional column for re-wrapping; columns without it read as
        /// false, the default of bool.
        /// </summary>
        private static readonly DependencyProperty OptionalWrapColumnProperty = DependencyProperty.RegisterAttached("OptionalWrapColumn", typeof(bool), typeof(DisplayAccessories));
        public static void SetOptionalWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(OptionalWrapColumnProperty, value);
        }
        public static bool GetOptionalWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(OptionalWrapColumnProperty);
        }

        /// <summary>
        /// Same kind of flag for dgIncluded columns; each flag is checked only against the columns
        /// of its own grid.
        /// </summary>
        private static readonly DependencyProperty IncludedWrapColumnProperty = DependencyProperty.RegisterAttached("IncludedWrapColumn", typeof(bool), typeof(DisplayAccessories));
        public static void SetIncludedWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(IncludedWrapColumnProperty, value);
        }
        public static bool GetIncludedWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(IncludedWrapColumnProperty);
        }

        public DisplayAccessories()
        {
            InitializeComponent();

            DataContext = this; // for Binding Properties

            // DependencyPropertyDescriptor lets a plain handler be attached to changes of
            // DataGridColumn.ActualWidth, which has no change event of its own. Flags set on
            // columns after this loop are not seen.
            var actualWidthOptionalColumnDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (actualWidthOptionalColumnDescriptor != null)
            {
                foreach (DataGridColumn column in dgOptional.Columns)
                {
                    if (GetOptionalWrapColumn(column))
                    {
                        actualWidthOptionalColumnDescriptor.AddValueChanged(column, dgOptional_ActualWidthChanged);
                    }
                }
            }

            var actualWidthIncludedColumnDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (actualWidthIncludedColumnDescriptor != null)
            {
                foreach (DataGridColumn column in dgIncluded.Columns)
                {
                    if (GetIncludedWrapColumn(column))
                    {
                        actualWidthIncludedColumnDescriptor.AddValueChanged(column, dgIncluded_ActualWidthChanged);
                    }
                }
            }
        }

        private void dgOptional_ActualWidthChanged(object sender, EventArgs e)
        {
            // Skipped while the grid has no width yet, which keeps Width from being set to -1.
            if (dgOptional.ActualWidth > 0)
            {
                // This is a slightly hacky way of telling the Datagrid to re-wrap but we need to first tell it to ignore its
                // star width and set some fixed value and then un-ignore it again
                dgOptional.Width = dgOptional.ActualWidth - 1;
                // Example: at ActualWidth 600 the grid is pinned to 599; on the next LayoutUpdated
                // the handler sets Width back to NaN (automatic) and removes itself, so it runs
                // once per width change. The variable is declared before the lambda so the lambda
                // can unsubscribe itself.
                EventHandler updateHandler = null;
                updateHandler = (a, b) =>
                                {
                                    dgOptional.Width = double.NaN;
                                    dgOptional.LayoutUpdated -= updateHandler;
                                };
                dgOptional.LayoutUpdated += updateHandler;
            }

        }

        private void dgIncluded_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgIncluded.ActualWidth > 0)
            {
                // This is a slightly hacky way of telling the Datagrid to re-wrap but we need to first tell it to ignore its
                // star width and set some fixed value and then un-ignore it again
                dgIncluded.Width = dgIncluded.ActualWidth - 1;
                // Same pin-and-release sequence as for dgOptional, applied to dgIncluded.
                EventHandler updateHandler = null;
                updateHandler = (a, b) =>
                {
                    dgIncluded.Width = double.NaN;
                    dgIncluded.LayoutUpdated -= updateHandler;
                };
                dgIncluded.LayoutUpdated += updateHandler;
            }
        }

        private void BtnSpareParts_OnClick(object sender, RoutedEventArgs e)
        {
            // Process.Start with a URL hands it to the shell's default handler; nothing happens
            // when the view model reports no URL available.
            if (ViewModel.SparePartsUrlAvailable)
            {
                Process.Start(ViewModel.SparePartsUrl);
            }
        }
    }
}
