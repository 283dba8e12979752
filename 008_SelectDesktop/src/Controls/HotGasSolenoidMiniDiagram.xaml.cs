/*
 * Mini diagram control that loads its XAML view and takes a MainViewModel through the ViewModel
 * dependency property.
 */
namespace SelectDesktop.Controls
{
	using SelectDesktop.ViewModels;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class HotGasSolenoidMiniDiagram : UserControl
	{
		public MainViewModel ViewModel
		{
			get { return GetValue(ViewModelProperty) as MainViewModel; }
			// SetValue goes through the dependency property system, so bindings and change
			// notification see the new value.
			set { SetValue(ViewModelProperty, value); }
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(HotGasSolenoidMiniDiagram));

		private void Icon_Click(object sender, MouseButtonEventArgs e)
		{
		}

		public HotGasSolenoidMiniDiagram()
		{
			InitializeComponent();
		}
	}
}
