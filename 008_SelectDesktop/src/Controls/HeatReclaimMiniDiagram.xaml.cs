/*
 * Mini diagram control that takes a MainViewModel via ViewModel and passes a routed click from its
 * markup on as a plain Click event for a parent.
 */
namespace SelectDesktop.Controls
{
	using SelectDesktop.ViewModels;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public partial class HeatReclaimMiniDiagram : UserControl
	{
		#region Events

		public event EventHandler Click;

		#endregion Events

		#region Properties

		public MainViewModel ViewModel
		{
			get { return GetValue(ViewModelProperty) as MainViewModel; }
			set { SetValue(ViewModelProperty, value); }
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(HeatReclaimMiniDiagram));

		#endregion Properties

		public HeatReclaimMiniDiagram()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The ?. call skips raising when no handler is attached, and the sender is this control
		/// rather than the inner element.
		/// </summary>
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
