/*
 * A WPF window that binds to itself and raises a flag once it starts closing, which the continue
 * button triggers.
 */
using SelectDesktop.ViewModels;
using System.ComponentModel;
using System.Windows;

namespace SelectDesktop
{
    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : Window
    {
        public bool IsClosed { get; set; }

        public InfoViewModel ViewModel { get; set; }

        public InfoWindow()
        {
            InitializeComponent();
            // Bindings resolve against the window, so XAML paths go through ViewModel rather than
            // to the view model directly.
            this.DataContext = this;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A closed WPF window cannot be shown again, so callers can check this flag first.
            IsClosed = true;
        }

        private void BtnContinue_OnClick(object sender, RoutedEventArgs e)
        {
            // Close raises Closing, so this path also sets IsClosed.
            Close();
        }
    }
}
