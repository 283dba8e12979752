/*
 * Shows a technical-data view model in eight data grids and keeps their text-wrapping columns laid
 * out correctly when column widths change. In XAML, columns are marked with one of eight attached
 * boolean flags, one per grid. The constructor runs after InitializeComponent has built the grids
 * and subscribes each flagged column's ActualWidth changes to that grid's handler. Each handler
 * shrinks its grid by one unit, then on the next layout pass sets the width back to automatic,
 * which makes the grid measure again. Mouse-downs inside cells of the mechanical and electrical
 * grids are marked handled, so those grids do not act on clicks in their cells.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for DisplayTechnicalData.xaml
    /// </summary>
    public partial class DisplayTechnicalData : UserControl
    {
        /// <summary>
        /// Backed by ViewModelProperty so XAML can bind it. The as-cast in the getter returns null
        /// until a view model has been set.
        /// </summary>
        public SelectBusiness.ViewModels.TechnicalDataViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SelectBusiness.ViewModels.TechnicalDataViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Registered with no metadata, so the default is null and a change runs no callback.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SelectBusiness.ViewModels.TechnicalDataViewModel), typeof(DisplayTechnicalData));

        /// <summary>
        /// Attached flag that a column sets in XAML so dgElectrical watches its width. It is
        /// registered as bool, so unflagged columns read false and are skipped. The field is
        /// private, so XAML reaches it only through the public static Set and Get pair below, which
        /// WPF finds by name.
        /// </summary>
        private static readonly DependencyProperty ElectricalWrapColumnProperty =
            DependencyProperty.RegisterAttached("ElectricalWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        /// <summary>
        /// Called by the XAML loader for each column that carries the attribute. This happens
        /// inside InitializeComponent, before the constructor reads the flag back.
        /// </summary>
        public static void SetElectricalWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(ElectricalWrapColumnProperty, value);
        }
        public static bool GetElectricalWrapColumn(DependencyObject element)
        {
            // Unboxes the stored value; a column that was never flagged returns the registered
            // default, false.
            return (bool)element.GetValue(ElectricalWrapColumnProperty);
        }

        /// <summary>
        /// Same pattern as the electrical flag, read only for columns of dgMechanical.
        /// </summary>
        private static readonly DependencyProperty MechanicalWrapColumnProperty =
            DependencyProperty.RegisterAttached("MechanicalWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        public static void SetMechanicalWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(MechanicalWrapColumnProperty, value);
        }
        public static bool GetMechanicalWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(MechanicalWrapColumnProperty);
        }

        /// <summary>
        /// Same pattern, read only for columns of dgTubeDiameter.
        /// </summary>
        private static readonly DependencyProperty TubeDiameterWrapColumnProperty =
            DependencyProperty.RegisterAttached("TubeDiameterWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        public static void SetTubeDiameterWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(TubeDiameterWrapColumnProperty, value);
        }
        public static bool GetTubeDiameterWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(TubeDiameterWrapColumnProperty);
        }

        /// <summary>
        /// Same pattern, read only for columns of dgDesignPressure.
        /// </summary>
        private static readonly DependencyProperty DesignPressureWrapColumnProperty =
            DependencyProperty.RegisterAttached("DesignPressureWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        public static void SetDesignPressureWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(DesignPressureWrapColumnProperty, value);
        }
        public static bool GetDesignPressureWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(DesignPressureWrapColumnProperty);
        }

        /// <summary>
        /// Same pattern, read only for columns of dgMinReqSystem.
        /// </summary>
        private static readonly DependencyProperty MinReqSystemWrapColumnProperty =
            DependencyProperty.RegisterAttached("MinReqSystemWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        public static void SetMinReqSystemWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(MinReqSystemWrapColumnProperty, value);
        }
        public static bool GetMinReqSystemWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(MinReqSystemWrapColumnProperty);
        }

        /// <summary>
        /// Same pattern, read only for columns of dgMOPOptions.
        /// </summary>
        private static readonly DependencyProperty MOPOptionsWrapColumnProperty =
            DependencyProperty.RegisterAttached("MOPOptionsWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        public static void SetMOPOptionsWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(MOPOptionsWrapColumnProperty, value);
        }
        public static bool GetMOPOptionsWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(MOPOptionsWrapColumnProperty);
        }

        /// <summary>
        /// Same pattern, read only for columns of dgTempRange.
        /// </summary>
        private static readonly DependencyProperty TempRangeWrapColumnProperty =
            DependencyProperty.RegisterAttached("TempRangeWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        public static void SetTempRangeWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(TempRangeWrapColumnProperty, value);
        }
        public static bool GetTempRangeWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(TempRangeWrapColumnProperty);
        }

        /// <summary>
        /// Same pattern, read only for columns of dgMaxBulbTemp.
        /// </summary>
        private static readonly DependencyProperty MaxBulbTempWrapColumnProperty =
            DependencyProperty.RegisterAttached("MaxBulbTempWrapColumn", typeof(bool), typeof(DisplayTechnicalData));
        public static void SetMaxBulbTempWrapColumn(DependencyObject element, bool value)
        {
            element.SetValue(MaxBulbTempWrapColumnProperty, value);
        }
        public static bool GetMaxBulbTempWrapColumn(DependencyObject element)
        {
            return (bool)element.GetValue(MaxBulbTempWrapColumnProperty);
        }

        public DisplayTechnicalData()
        {
            InitializeComponent();
            // Makes the control itself the binding source, so XAML paths such as ViewModel resolve
            // against this instance rather than an inherited DataContext.
            DataContext = this;

            // One descriptor for DataGridColumn.ActualWidth serves every column, and
            // AddValueChanged gives a notification for a property that has no change event of its
            // own. Only columns that exist when the constructor runs are subscribed, so columns
            // added later are never watched. The null check skips the subscriptions if no
            // descriptor is returned.
            var descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgElectrical.Columns)
                {
                    // Only flagged columns are watched; a grid with no flagged columns gets no
                    // subscriptions at all.
                    if (GetElectricalWrapColumn(column))
                        descriptor.AddValueChanged(column, dgElectrical_ActualWidthChanged);
                }
            }

            // The same lookup is repeated for each of the remaining seven grids, each paired with
            // its own flag and its own handler.
            descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgMechanical.Columns)
                {
                    if (GetMechanicalWrapColumn(column))
                        descriptor.AddValueChanged(column, dgMechanical_ActualWidthChanged);
                }
            }

            descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgTubeDiameter.Columns)
                {
                    if (GetTubeDiameterWrapColumn(column))
                        descriptor.AddValueChanged(column, dgTubeDiameter_ActualWidthChanged);
                }
            }

            descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgDesignPressure.Columns)
                {
                    if (GetDesignPressureWrapColumn(column))
                        descriptor.AddValueChanged(column, dgDesignPressure_ActualWidthChanged);
                }
            }

            descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgMinReqSystem.Columns)
                {
                    if (GetMinReqSystemWrapColumn(column))
                        descriptor.AddValueChanged(column, dgMinReqSystem_ActualWidthChanged);
                }
            }

            descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgMOPOptions.Columns)
                {
                    if (GetMOPOptionsWrapColumn(column))
                        descriptor.AddValueChanged(column, dgMOPOptions_ActualWidthChanged);
                }
            }

            descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgTempRange.Columns)
                {
                    if (GetTempRangeWrapColumn(column))
                        descriptor.AddValueChanged(column, dgTempRange_ActualWidthChanged);
                }
            }

            descriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));
            if (descriptor != null)
            {
                foreach (var column in dgMaxBulbTemp.Columns)
                {
                    if (GetMaxBulbTempWrapColumn(column))
                        descriptor.AddValueChanged(column, dgMaxBulbTemp_ActualWidthChanged);
                }
            }

            // Left and right presses go to the same handler. Only these two grids are hooked, so
            // clicks in the cells of the other six grids behave as usual.
            dgMechanical.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseDown;
            dgMechanical.PreviewMouseRightButtonDown += DataGrid_PreviewMouseDown;
            dgElectrical.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseDown;
            dgElectrical.PreviewMouseRightButtonDown += DataGrid_PreviewMouseDown;
        }

        /// <summary>
        /// Makes dgElectrical lay out again after a watched column changes width. Example: at
        /// ActualWidth 400 the grid is fixed to Width 399, which changes its size and queues a new
        /// measure. On the next LayoutUpdated the width goes back to NaN, meaning automatic, so the
        /// grid again sizes to its container.
        /// </summary>
        private void dgElectrical_ActualWidthChanged(object sender, EventArgs e)
        {
            // Skips grids that have not been measured yet; at zero width the subtraction would
            // give a negative Width, which WPF rejects.
            if (dgElectrical.ActualWidth > 0)
            {
                dgElectrical.Width = dgElectrical.ActualWidth - 1;

                // Declared and then assigned in a separate step so the lambda can refer to itself
                // when it unsubscribes.
                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgElectrical.Width = double.NaN;
                    // Unsubscribing makes the reset run once per width change; if it stayed
                    // attached, it would reset Width after every later layout pass.
                    dgElectrical.LayoutUpdated -= updateWidth;
                };

                // LayoutUpdated fires when the pending layout pass finishes, so the width returns
                // to automatic only after the grid has been measured at the smaller size.
                dgElectrical.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Same shrink-then-restore sequence as dgElectrical_ActualWidthChanged, applied to
        /// dgMechanical.
        /// </summary>
        private void dgMechanical_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgMechanical.ActualWidth > 0)
            {
                dgMechanical.Width = dgMechanical.ActualWidth - 1;

                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgMechanical.Width = double.NaN;
                    dgMechanical.LayoutUpdated -= updateWidth;
                };

                dgMechanical.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Same shrink-then-restore sequence, applied to dgTubeDiameter.
        /// </summary>
        private void dgTubeDiameter_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgTubeDiameter.ActualWidth > 0)
            {
                dgTubeDiameter.Width = dgTubeDiameter.ActualWidth - 1;

                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgTubeDiameter.Width = double.NaN;
                    dgTubeDiameter.LayoutUpdated -= updateWidth;
                };

                dgTubeDiameter.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Same shrink-then-restore sequence, applied to dgDesignPressure.
        /// </summary>
        private void dgDesignPressure_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgDesignPressure.ActualWidth > 0)
            {
                dgDesignPressure.Width = dgDesignPressure.ActualWidth - 1;

                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgDesignPressure.Width = double.NaN;
                    dgDesignPressure.LayoutUpdated -= updateWidth;
                };

                dgDesignPressure.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Same shrink-then-restore sequence, applied to dgMinReqSystem.
        /// </summary>
        private void dgMinReqSystem_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgMinReqSystem.ActualWidth > 0)
            {
                dgMinReqSystem.Width = dgMinReqSystem.ActualWidth - 1;

                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgMinReqSystem.Width = double.NaN;
                    dgMinReqSystem.LayoutUpdated -= updateWidth;
                };

                dgMinReqSystem.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Same shrink-then-restore sequence, applied to dgMOPOptions.
        /// </summary>
        private void dgMOPOptions_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgMOPOptions.ActualWidth > 0)
            {
                dgMOPOptions.Width = dgMOPOptions.ActualWidth - 1;

                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgMOPOptions.Width = double.NaN;
                    dgMOPOptions.LayoutUpdated -= updateWidth;
                };

                dgMOPOptions.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Same shrink-then-restore sequence, applied to dgTempRange.
        /// </summary>
        private void dgTempRange_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgTempRange.ActualWidth > 0)
            {
                dgTempRange.Width = dgTempRange.ActualWidth - 1;

                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgTempRange.Width = double.NaN;
                    dgTempRange.LayoutUpdated -= updateWidth;
                };

                dgTempRange.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Same shrink-then-restore sequence, applied to dgMaxBulbTemp.
        /// </summary>
        private void dgMaxBulbTemp_ActualWidthChanged(object sender, EventArgs e)
        {
            if (dgMaxBulbTemp.ActualWidth > 0)
            {
                dgMaxBulbTemp.Width = dgMaxBulbTemp.ActualWidth - 1;

                EventHandler updateWidth = null;

                updateWidth = (a, b) =>
                {
                    dgMaxBulbTemp.Width = double.NaN;
                    dgMaxBulbTemp.LayoutUpdated -= updateWidth;
                };

                dgMaxBulbTemp.LayoutUpdated += updateWidth;
            }
        }

        /// <summary>
        /// Marks a mouse-down handled when it starts inside a cell, so the grid's own handling of
        /// that press does not run. Presses on headers or on empty grid area find no cell and pass
        /// through unchanged.
        /// </summary>
        private void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the innermost element that was hit, such as text inside a cell. A
            // source that is not a DependencyObject becomes null, and FindVisualParent then
            // returns null.
            var dependencyObject = e.OriginalSource as DependencyObject;
            var foundParent = FindVisualParent<DataGridCell>(dependencyObject);

            if (foundParent != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up the visual tree from obj, testing obj itself first, and returns the first
        /// element of type T. It returns null once it passes the root.
        /// </summary>
        private static T FindVisualParent<T>(DependencyObject obj)
            where T : DependencyObject
        {
            while (obj != null)
            {
                if (obj is T) return obj as T;
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }

            return null;
        }
    }
}
