/*
 * A WPF user control for a suction duty diagram that takes the shared MainViewModel and adds one
 * derived liquid line value.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class R744SuctionDutyMiniDiagram : UserControl
    {
        #region Constructor

        public R744SuctionDutyMiniDiagram()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(R744SuctionDutyMiniDiagram));
         
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Condensing temperature minus subcooling, so 30 and 5 give 25. It is recomputed from
        /// ViewModel on every read and is not a dependency property, so nothing signals a change.
        /// </summary>
        public decimal LiquidLine => ViewModel.CondensingTemperature - ViewModel.Subcooling;

        #endregion
    }
}
