/*
 * Code-behind for a user control that holds a SystemDiagramViewModel in a dependency property and
 * sets itself as DataContext so XAML binds through ViewModel.
 */
namespace SelectDesktop.Controls
{
    using SelectDesktop.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    public partial class SystemDiagramEviPerformance : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(SystemDiagramViewModel), typeof(SystemDiagramEviPerformance));

        public SystemDiagramViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as SystemDiagramViewModel;
            }
            // Storing through SetValue instead of a field lets bindings, styles and change
            // notification in WPF act on ViewModel, including a binding from a parent view.
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        public SystemDiagramEviPerformance()
        {
            InitializeComponent();
            DataContext = this;
        }
    }
}
