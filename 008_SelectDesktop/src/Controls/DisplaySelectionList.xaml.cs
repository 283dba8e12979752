using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Selection list tab: the models that meet the conditions. It takes the Display's DataContext, so its bindings go through ViewModel.
    /// </summary>
    public partial class DisplaySelectionList : UserControl
    {
        public DisplaySelectionList()
        {
            InitializeComponent();
        }
    }
}
