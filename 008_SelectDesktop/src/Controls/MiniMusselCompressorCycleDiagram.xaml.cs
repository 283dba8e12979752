/*
 * Holds a MainViewModel in a dependency property so it can be bound, re-raises a routed click from
 * the markup as a plain Click event, and turns on the view model's SystemView when the icon is
 * clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Логика взаимодействия для MiniMusselCompressorCycleDiagram.xaml
    /// </summary>
    public partial class MiniMusselCompressorCycleDiagram : UserControl
    {
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public MiniMusselCompressorCycleDiagram()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the value stays null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(MiniMusselCompressorCycleDiagram));

        public event EventHandler Click;
        private void control_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers get this control as sender and empty event args, not the inner element's
            // routed source.
            Click?.Invoke(this, EventArgs.Empty);
        }

        private void Icon_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // ViewModel must already be set here, because this line does not check it for null.
            ViewModel.SystemView = true;
        }
    }
}
