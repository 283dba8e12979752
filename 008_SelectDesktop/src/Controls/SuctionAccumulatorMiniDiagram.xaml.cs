/*
 * A WPF user control for a suction accumulator diagram that loads its markup and keeps the shared
 * MainViewModel in a dependency property.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class SuctionAccumulatorMiniDiagram : UserControl
    {
        #region Constructor

        public SuctionAccumulatorMiniDiagram()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(SuctionAccumulatorMiniDiagram));

        /// <summary>
        /// Bindings set this value through the property system, not through this setter, so logic
        /// added to the setter would not run for bound values.
        /// </summary>
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        #endregion
    }
}
