/*
 * A WPF user control that loads its markup and holds the shared MainViewModel in a dependency
 * property, with no events or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class R744ElectroExpansionMiniDiagram : UserControl
    {
        #region Constructor

        public R744ElectroExpansionMiniDiagram()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs when the
        /// value is set.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(R744ElectroExpansionMiniDiagram));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        #endregion
    }
}
