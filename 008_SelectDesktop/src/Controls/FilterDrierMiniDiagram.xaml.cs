/*
 * Mini diagram control that loads its XAML view and takes a MainViewModel via ViewModel.
 */
namespace SelectDesktop.Controls
{
	using SelectDesktop.ViewModels;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class FilterDrierMiniDiagram : UserControl
	{
		public MainViewModel ViewModel
		{
			get { return GetValue(ViewModelProperty) as MainViewModel; }
			set { SetValue(ViewModelProperty, value); }
		}

		public FilterDrierMiniDiagram()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Registered with no default value, so ViewModel stays null until a parent sets or binds
		/// it.
		/// </summary>
		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(FilterDrierMiniDiagram));

		private void Icon_Click(object sender, MouseButtonEventArgs e)
		{
		}
	}
}
