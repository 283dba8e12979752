using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Motor codes tab. It takes the Display's DataContext, so its bindings go through ViewModel.
    /// </summary>
    public partial class DisplayMotorCodes : UserControl
    {
        public DisplayMotorCodes()
        {
            InitializeComponent();
        }
    }
}
