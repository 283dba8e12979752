/*
 * Code-behind for the oil separator mini diagram that only exposes a MainViewModel through a
 * dependency property so the markup can bind to it.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Логика взаимодействия для OilSeparatorMiniDiagram.xaml
    /// </summary>
    public partial class OilSeparatorMiniDiagram : UserControl
    {
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public OilSeparatorMiniDiagram()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the value is null until it is set or bound, and the
        /// getter's as-cast returns that null.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(OilSeparatorMiniDiagram));
    }
}
