/*
 * Plain data for one downloadable item and whether it is selected.
 */
using System;

namespace SelectDesktop.Tools.Downloads
{
	public class AvailableDownloadItemViewModel
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public bool IsSelected { get; set; }
	}
}
