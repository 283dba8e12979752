/*
 * Code-behind for a user control whose XAML binds to a MainViewModel passed in through the
 * ViewModel dependency property.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for CustomLoadsEditor.xaml
    /// </summary>
    public partial class CustomLoadsEditor : UserControl
    {

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ViewModels.MainViewModel), typeof(CustomLoadsEditor));
        public ViewModels.MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as ViewModels.MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public CustomLoadsEditor()
        {
            InitializeComponent ();
            // The control is its own DataContext, so XAML bindings must go through ViewModel, and
            // any DataContext inherited from a parent is replaced here.
            this.DataContext = this;
        }
        
	}
}
