/*
 * Holds downloadable items in an ObservableCollection for binding; the second constructor adds
 * each given item in enumeration order, and both constructors start from an empty collection.
 */
using DevExpress.Mvvm.Native;

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelectDesktop.Tools.Downloads
{
	public class AvailableDownloadsViewModel
	{
		public ObservableCollection<AvailableDownloadItemViewModel> Items { get; set; }

		public AvailableDownloadsViewModel()
		{
			Items = new ObservableCollection<AvailableDownloadItemViewModel>();
		}

		public AvailableDownloadsViewModel(IEnumerable<AvailableDownloadItemViewModel> items)
		{
			Items = new ObservableCollection<AvailableDownloadItemViewModel>();

			items.ForEach(c => Items.Add(c));
		}
	}
}
