using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Overview tab: picture, overview text and performance data of the selected model. It takes the Display's DataContext, so its bindings go through ViewModel.
    /// </summary>
    public partial class DisplayPerformance : UserControl
    {
        public DisplayPerformance()
        {
            InitializeComponent();
        }
    }
}
