/*
 * Mini diagram control that loads its XAML view, holds a MainViewModel in the ViewModel dependency
 * property and re-raises a routed click as its own Click event.
 */
namespace SelectDesktop.Controls
{
	using SelectDesktop.ViewModels;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class HotGasBypassMiniDiagram : UserControl
	{
		/// <summary>
		/// Subscribers get this control as sender and EventArgs.Empty, with no data about which
		/// element was clicked.
		/// </summary>
		public event EventHandler Click;

		public MainViewModel ViewModel
		{
			get { return GetValue(ViewModelProperty) as MainViewModel; }
			set { SetValue(ViewModelProperty, value); }
		}

		public HotGasBypassMiniDiagram()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(HotGasBypassMiniDiagram));

		private void control_Click(object sender, RoutedEventArgs e)
		{
			//raise an event to indicate we were clicked
			this.Click?.Invoke(this, EventArgs.Empty);
		}

		private void Icon_Click(object sender, MouseButtonEventArgs e)
		{
		}
	}
}
