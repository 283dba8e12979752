/*
 * A user control that carries a MainViewModel through a dependency property, so markup can bind or
 * set it and the control's own bindings can read from it.
 */
using SelectDesktop.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for ComponentFamilies.xaml
    /// </summary>
    public partial class ComponentFamilies : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
          DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(ComponentFamilies));

        public MainViewModel ViewModel
        {
            get
            {
                // The property is registered with no default value, so this returns null until a
                // view model is assigned.
                return GetValue(ViewModelProperty) as MainViewModel;
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        public ComponentFamilies()
        {
            InitializeComponent();
        }
    }
}
