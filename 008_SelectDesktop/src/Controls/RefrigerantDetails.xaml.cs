/*
 * Code-behind for a user control that receives a SystemDiagramViewModel through a dependency
 * property and binds its markup to itself to reach it.
 */
namespace SelectDesktop.Controls
{
    using SelectDesktop.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    public partial class RefrigerantDetails : UserControl
    {
        /// <summary>
        /// The property is registered without metadata, so its default is null and the getter's as
        /// cast returns null until a SystemDiagramViewModel is assigned.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(SystemDiagramViewModel), typeof(RefrigerantDetails));

        public SystemDiagramViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as SystemDiagramViewModel;
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        public RefrigerantDetails()
        {
            InitializeComponent();
            DataContext = this;
        }
    }
}
