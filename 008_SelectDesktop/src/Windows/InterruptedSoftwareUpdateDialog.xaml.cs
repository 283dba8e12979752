/*
 * Lets the user decide what happens to an installer package downloaded before a software update
 * was interrupted, and turns the view model's two flags into an option when OK is pressed.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using SelectDesktop.Tools;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Windows
{
	/// <summary>
	/// Interaction logic for InterruptedSoftwareUpdateDialog.xaml
	/// </summary>
	public partial class InterruptedSoftwareUpdateDialog
	{
		public InterruptedSoftwareUpdateViewModel ViewModel { get; set; }
		public InterruptedUpdateOption SelectedInterruptedUpdateOption { get; set; }

		public InterruptedSoftwareUpdateDialog()
		{
			InitializeComponent();
			ViewModel = new InterruptedSoftwareUpdateViewModel();
			// Keep is preselected, so pressing OK without changing anything yields
			// KeepDownloadedMSI.
			ViewModel.KeepDownloadedMSI = true;
			// Remains NotSet if the window closes without OK, or if OK is pressed with neither
			// flag set.
			SelectedInterruptedUpdateOption = InterruptedUpdateOption.NotSet;
			DataContext = this;
		}

		private void BtnOK_OnClick(object sender, RoutedEventArgs e)
		{
			// Delete is checked first, so it wins if both flags are set.
			if (ViewModel.DeleteDownloadedMSI)
			{
				SelectedInterruptedUpdateOption = InterruptedUpdateOption.DeleteDownloadedMSI;
			}
			else if (ViewModel.KeepDownloadedMSI)
			{
				SelectedInterruptedUpdateOption = InterruptedUpdateOption.KeepDownloadedMSI;
			}

			Close();
		}
	}
}
