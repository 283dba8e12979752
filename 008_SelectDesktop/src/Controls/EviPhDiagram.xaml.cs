/*
 * User control whose buttons each tell a SystemDiagramViewModel, set through the ViewModel
 * dependency property, which system variable was picked. Each click handler passes one
 * SystemVariables value to SetVariable, and the view model decides what follows.
 */
using SelectDesktop.Tools;
using SelectDesktop.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for EviPhDiagram.xaml
    /// </summary>
    public partial class EviPhDiagram : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SystemDiagramViewModel), typeof(EviPhDiagram));
        public SystemDiagramViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public EviPhDiagram()
        {
            InitializeComponent();
            // Setting DataContext to the control itself means XAML bindings reach the view model
            // through the ViewModel property.
            this.DataContext = this;
        }

        /// <summary>
        /// The click handlers read ViewModel without a null check, so a view model must be assigned
        /// before any click, or the handler throws a NullReferenceException.
        /// </summary>
        private void btnLiquidTemp_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SystemVariables.LiquidTemperature);
        }

        private void btnUsefulSuperheat_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SystemVariables.UsefulSuperheat);
        }

        private void btnEviLiquidLine_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SystemVariables.EviLiquidLineTempRise);
        }

        private void btnSuctionGasReturn_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SystemVariables.SuctionGasReturn);
        }
    }
}
