/*
 * A WPF user control for a small heat reclaim diagram that holds the shared MainViewModel in a
 * dependency property. A routed click inside it becomes the control's own Click event with empty
 * arguments, so a host can treat the whole diagram as one clickable element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class R744HeatReclaimMiniDiagram : UserControl
    {
        #region events

        public event EventHandler Click;

        #endregion

        #region Properties

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(R744HeatReclaimMiniDiagram));


        /// <summary>
        /// The as-cast in the getter returns null while nothing has been assigned.
        /// </summary>
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        #endregion

        #region Methods

        private void control_Click(object sender, RoutedEventArgs e)
        {
            this.Click?.Invoke(this, EventArgs.Empty);
        }

        private void Icon_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
        #endregion

        #region Constructor
        public R744HeatReclaimMiniDiagram()
        {
            InitializeComponent();
        }

        #endregion
    }
}
