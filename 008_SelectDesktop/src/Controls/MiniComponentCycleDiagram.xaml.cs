/*
 * Mini component cycle diagram control that keeps a MainViewModel in a dependency property and
 * forwards a routed click to subscribers of its own Click event.
 */
using SelectDesktop.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace SelectDesktop.Controls
{
    public partial class MiniComponentCycleDiagram : UserControl
    {
        public event EventHandler Click;

        /// <summary>
        /// The owner type is this control, so this property is separate from the like-named ones on
        /// the other diagram controls.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(MainViewModel), typeof(MiniComponentCycleDiagram));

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

        public MiniComponentCycleDiagram()
        {
            this.InitializeComponent();
        }

        private void control_Click(object sender, RoutedEventArgs e)
        {
            // Sends EventArgs.Empty, so handlers learn only which control was clicked.
            this.Click?.Invoke(this, EventArgs.Empty);
        }
        private void Icon_Click(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
