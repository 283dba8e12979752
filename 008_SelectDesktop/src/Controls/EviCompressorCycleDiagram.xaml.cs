/*
 * Code-behind for a user control whose XAML binds to a SystemDiagramViewModel given through the
 * ViewModel dependency property; the constructor sets the control as its own DataContext.
 */
using SelectDesktop.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for EviCompressorCycleDiagram.xaml
    /// </summary>
    public partial class EviCompressorCycleDiagram : UserControl
    {
        /// <summary>
        /// With no default given at registration, ViewModel reads as null until it is assigned.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SystemDiagramViewModel), typeof(EviCompressorCycleDiagram));
        public SystemDiagramViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public EviCompressorCycleDiagram()
        {
            InitializeComponent ();
            this.DataContext = this;
        }
        
	}
}
