/*
 * Code-behind for a user control that loads its XAML view and accepts a MainViewModel through a
 * bindable ViewModel dependency property.
 */
namespace SelectDesktop.Controls
{
	using SelectDesktop.ViewModels;
	using System.Windows;
	using System.Windows.Controls;

	public partial class CompressorFamilies : UserControl
	{
		public MainViewModel ViewModel
		{
			// Yields null rather than throwing when nothing is set.
			get { return GetValue(ViewModelProperty) as MainViewModel; }
			set { SetValue(ViewModelProperty, value); }
		}

		public CompressorFamilies()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(CompressorFamilies));
	}
}
