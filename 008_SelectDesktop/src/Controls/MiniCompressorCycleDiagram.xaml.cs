/*
 * Mini compressor cycle diagram control holding a MainViewModel in a dependency property; a routed
 * click is re-raised as its Click event, and a mouse click on the icon sets SystemView on the view
 * model.
 */
namespace SelectDesktop.Controls
{
    using SelectDesktop.ViewModels;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class MiniCompressorCycleDiagram : UserControl
    {
        public event EventHandler Click;

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(MainViewModel), typeof(MiniCompressorCycleDiagram));

        public MainViewModel ViewModel
        {
            get
            {
                var obj = this.GetValue(ViewModelProperty);
                return obj as MainViewModel;
            }
            set
            {
                this.SetValue(ViewModelProperty, value);
            }
        }

        public MiniCompressorCycleDiagram()
        {
            this.InitializeComponent();
        }
        private void control_Click(object sender, RoutedEventArgs e)
        {
            this.Click?.Invoke(this, EventArgs.Empty);
        }
        private void Icon_Click(object sender, MouseButtonEventArgs e)
        {
            // ViewModel must be set first: the getter returns null when unset, and this line would
            // then throw.
            ViewModel.SystemView = true;
        }
    }
}
