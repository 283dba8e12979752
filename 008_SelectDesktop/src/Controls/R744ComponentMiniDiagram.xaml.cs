/*
 * A WPF user control for a small component diagram that gets the shared MainViewModel through a
 * dependency property. Routed clicks inside it are re-raised as the control's own Click event, so
 * a host subscribes to one plain event rather than to the inner routed one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class R744ComponentMiniDiagram : UserControl
    {
        #region events

        public event EventHandler Click;

        #endregion

        #region Properties

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(R744ComponentMiniDiagram));


        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The null-conditional call means a click with no subscribers is simply dropped.
        /// </summary>
        private void control_Click(object sender, RoutedEventArgs e)
        {
            this.Click?.Invoke(this, EventArgs.Empty);
        }

        private void Icon_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        #endregion

        #region Constructor
        public R744ComponentMiniDiagram()
        {
            InitializeComponent();
        }

        #endregion
    }
}
