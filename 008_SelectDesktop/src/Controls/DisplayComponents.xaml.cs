/*
 * Code-behind for a control whose button launches a configured tool link and shows any launch
 * failure in a message box.
 */
namespace SelectDesktop.Controls
{
	using SelectBusiness;
	using SelectConfiguration;
	using SelectDesktop.Properties;
	using System;
	using System.Diagnostics;
	using System.Windows;
	using System.Windows.Controls;

	public partial class DisplayComponents : UserControl
	{
		public string ObbemexToolLink
		{
			// Rebuilt on each read: every {LANG} in the configured setting becomes the current
			// Language setting.
			get { return Config.GetSetting("ObbemexToolLink").Replace("{LANG}", Settings.Default.Language); }
		}

		public DisplayComponents()
		{
			InitializeComponent();
		}

		private void btnObbemexTool_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Process.Start(this.ObbemexToolLink);
			}
			catch (Exception ex)
			{
				ex.ToDebugLog();
				MessageBox.Show(ex.Message);
			}
		}
	}
}
