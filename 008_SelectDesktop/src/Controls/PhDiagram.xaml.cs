/*
 * Hosts a diagram with three buttons. Each button passes one SystemVariables value to SetVariable
 * on the bound SystemDiagramViewModel. The control is its own DataContext, so XAML binds through
 * its ViewModel property.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for PhDiagram.xaml
    /// </summary>
    public partial class PhDiagram : UserControl
    {
        public SelectDesktop.ViewModels.SystemDiagramViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SelectDesktop.ViewModels.SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SelectDesktop.ViewModels.SystemDiagramViewModel), typeof(PhDiagram));

        public PhDiagram()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// ViewModel is used without a null check, so it must be bound before any of these buttons
        /// is clicked.
        /// </summary>
        private void btnLiquidTemp_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SelectDesktop.Tools.SystemVariables.LiquidTemperature);
        }

        private void btnSuctionGasReturn_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SelectDesktop.Tools.SystemVariables.SuctionGasReturn);
        }

        private void btnUsefulSuperheat_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SelectDesktop.Tools.SystemVariables.UsefulSuperheat);
        }
    }
}
