using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Annual running cost panel under the display tabs. It takes the Display's DataContext, so
    /// its bindings go through ViewModel.
    /// </summary>
    public partial class AnnualRunningCostCalculator : UserControl
    {
        public AnnualRunningCostCalculator()
        {
            InitializeComponent();
        }
    }
}
