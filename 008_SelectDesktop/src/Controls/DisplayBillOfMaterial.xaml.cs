/*
 * Code-behind for a user control that exposes a MainViewModel as the ViewModel dependency property
 * for its XAML to bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for DisplayBillOfMaterial.xaml
    /// </summary>
    public partial class DisplayBillOfMaterial : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ViewModels.MainViewModel), typeof(DisplayBillOfMaterial));
        public ViewModels.MainViewModel ViewModel
        {
            // Returns null until a view model is assigned, so bindings through it show nothing
            // before then.
            get { return GetValue(ViewModelProperty) as ViewModels.MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayBillOfMaterial ()
        {
            InitializeComponent ();
            this.DataContext = this;
        }
        
	}
}
