/*
 * User control whose XAML shows a cycle diagram for a SystemDiagramViewModel supplied through its
 * ViewModel dependency property.
 */
using SelectDesktop.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for CompressorCycleDiagram.xaml
    /// </summary>
    public partial class CompressorCycleDiagram : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null and SetValue rejects a value that is
        /// not a SystemDiagramViewModel.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SystemDiagramViewModel), typeof(CompressorCycleDiagram));
        public SystemDiagramViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public CompressorCycleDiagram()
        {
            InitializeComponent ();
            this.DataContext = this;
        }
        
	}
}
