/*
 * Code-behind for a user control that receives a MainViewModel through a dependency property, so
 * its markup reaches that view model through ViewModel.
 */
namespace SelectDesktop.Controls
{
    using SelectDesktop.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    public partial class Families : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(MainViewModel), typeof(Families));

        public MainViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as MainViewModel;
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        public Families()
        {
            InitializeComponent();
            // Using the control itself as DataContext makes XAML bindings resolve against this
            // control's properties, such as ViewModel, rather than an inherited context.
            DataContext = this;
        }
    }
}
