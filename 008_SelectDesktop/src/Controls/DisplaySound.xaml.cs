/*
 * User control that asks its MainViewModel to rebuild a sound image sized to a container element.
 * The load and resize handlers both call UpdateGraph, which passes the container's current size
 * and does nothing while no view model is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for DisplaySound.xaml
    /// </summary>
    public partial class DisplaySound : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ViewModels.MainViewModel), typeof(DisplaySound));
        public ViewModels.MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as ViewModels.MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplaySound()
        {
            InitializeComponent ();
            this.DataContext = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateGraph();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateGraph();
        }

        protected void UpdateGraph()
        {
            if (ViewModel != null)
            {
                // ActualWidth and ActualHeight are doubles truncated to int, so a 320.8 by 240.4
                // container gives 320 by 240, and before layout both are 0.
                ViewModel.UpdateSoundImage((int)dpGraphContainer.ActualWidth, (int)dpGraphContainer.ActualHeight);
            } // end if
        } // UpdateGraph()
    } // end class DisplaySound
}
