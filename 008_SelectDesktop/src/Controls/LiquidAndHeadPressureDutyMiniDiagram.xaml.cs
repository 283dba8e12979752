/*
 * Mini diagram control that stores a MainViewModel in a dependency property and turns a routed
 * click into its own Click event.
 */
namespace SelectDesktop.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using SelectDesktop.ViewModels;

    public partial class LiquidAndHeadPressureDutyMiniDiagram : UserControl
    {
        public event EventHandler Click;

        /// <summary>
        /// Registered without metadata, so the value is null until a binding or caller sets it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(MainViewModel), typeof(LiquidAndHeadPressureDutyMiniDiagram));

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

        private void control_Click(object sender, RoutedEventArgs e)
        {
            // Re-raises with this control as sender and EventArgs.Empty, and is skipped when
            // nobody is subscribed.
            this.Click?.Invoke(this, EventArgs.Empty);
        }
        private void Icon_Click(object sender, MouseButtonEventArgs e)
        {
        }

        public LiquidAndHeadPressureDutyMiniDiagram()
        {
            this.InitializeComponent();
        }
    }
}
