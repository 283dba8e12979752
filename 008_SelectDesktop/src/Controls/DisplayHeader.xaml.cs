using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Heading of the display: selected model, refrigerant and power supply. It takes the Display's DataContext, so its bindings go through ViewModel.
    /// </summary>
    public partial class DisplayHeader : UserControl
    {
        public DisplayHeader()
        {
            InitializeComponent();
        }
    }
}
