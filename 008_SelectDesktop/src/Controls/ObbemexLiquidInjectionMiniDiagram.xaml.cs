/*
 * A user control that exposes a MainViewModel through a dependency property and turns an internal
 * routed click into a plain Click event for its host.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for ObbemexLiquidInjectionMiniDiagram.xaml
    /// </summary>
    public partial class ObbemexLiquidInjectionMiniDiagram : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
          DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(ObbemexLiquidInjectionMiniDiagram));

        public MainViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as MainViewModel;
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        /// <summary>
        /// A plain CLR event rather than a routed event, so hosts subscribe directly on this
        /// control instead of catching a bubbling event.
        /// </summary>
        public event System.EventHandler Click;

        public ObbemexLiquidInjectionMiniDiagram()
        {
            InitializeComponent();
        }

        private void control_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers nothing happens; the sender passed on is this control, not the
            // inner element that was clicked.
            Click?.Invoke(this, System.EventArgs.Empty);
        }

        private void Icon_Click(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
