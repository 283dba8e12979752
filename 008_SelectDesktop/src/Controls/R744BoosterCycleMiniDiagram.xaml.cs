/*
 * A WPF user control for a small booster-cycle diagram that gets the shared MainViewModel through
 * a dependency property and exposes a plain Click event. A routed click inside it is forwarded as
 * Click, and a mouse click on the icon switches the view model into its system view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class R744BoosterCycleMiniDiagram : UserControl
    {
        #region Constructor

        public event EventHandler Click;
        
        public R744BoosterCycleMiniDiagram()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(R744BoosterCycleMiniDiagram));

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

        /// <summary>
        /// Reads ViewModel directly, so it must already be assigned when the icon is clicked.
        /// </summary>
        private void Icon_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel.SystemView = true;
        }

        #endregion
    }
}
