/*
 * Holds a user's custom tables and the ID of the selected one; the list starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class CustomTablesViewModel : ViewModelBase
	{
		public Guid SelectedTableID { get; set; }

		public List<CustomTableViewModel> CustomTables { get; set; }

		#region Constructor

		public CustomTablesViewModel()
		{
			CustomTables = new List<CustomTableViewModel>();
		}

		#endregion Constructor
	}
}
