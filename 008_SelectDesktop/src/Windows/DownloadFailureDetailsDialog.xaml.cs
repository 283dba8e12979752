/*
 * Shows a failure details text in a window bound to itself, lets the user copy that text to the
 * clipboard, and closes on OK.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Windows
{
	/// <summary>
	/// Interaction logic for DownloadFailureDetailsDialog.xaml
	/// </summary>
	public partial class DownloadFailureDetailsDialog : DXWindow
	{
		public string Details { get; }

		public DownloadFailureDetailsDialog(string details)
		{
			InitializeComponent();
			Details = details;

			// Set after Details is assigned, so the bindings read the final text.
			DataContext = this;
		}

		private void BtnOK_OnClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void btnCopy_Click(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(Details);
		}
	}
}
