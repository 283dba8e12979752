/*
 * Lists the given image download counts and asks whether to download them. The caller reads
 * DownloadAccepted after the window closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using SelectDesktop.ViewModels;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Windows
{
	/// <summary>
	/// Interaction logic for ImageDownloadPrompt.xaml
	/// </summary>
	public partial class ImageDownloadPrompt : DXWindow
	{
		/// <summary>
		/// Only BtnYes_OnClick sets this, so it stays false when the window is closed with No or
		/// any other way.
		/// </summary>
		public bool DownloadAccepted { get; private set; }

		public ObservableCollection<ImageDownloadCount> DownloadCounts { get; }

		public ImageDownloadPrompt(List<ImageDownloadCount> downloadCounts)
		{
			InitializeComponent();

			// The passed list is copied into an observable collection, so later changes to that
			// list do not reach the window.
			DownloadCounts = new ObservableCollection<ImageDownloadCount>();
			downloadCounts.ForEach(d =>
			{
				DownloadCounts.Add(d);
			});

			DataContext = this;
		}

		private void BtnYes_OnClick(object sender, RoutedEventArgs e)
		{
			DownloadAccepted = true;
			Close();
		}

		private void BtnNo_OnClick(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
