/*
 * Describes the columns a selection list can show. It holds the available columns keyed by name,
 * the names chosen, and groups that pair two column names under a group type.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class SelectionListColumnsViewModel : ViewModelBase
	{
		public Dictionary<string, object> AvailableColumns { get; set; }
		public List<string> SelectedColumns { get; set; }
		public List<SLColumnGroup> ColumnGroups { get; set; }


		/// <summary>
		/// ColumnGroups is not created here and stays null until assigned.
		/// </summary>
		public SelectionListColumnsViewModel()
		{
			AvailableColumns = new Dictionary<string, object>();
			SelectedColumns = new List<string>();
		}

	}

	public class SLColumnValue
	{
		public string Name { get; set; }
		public string CategoryName { get; set; }
		public int CategoryIndex { get; set; }

	}

	public class SLColumnGroup
	{
		public string ColumnName1 { get; set; }

		public string ColumnName2 { get; set; }

		public ColumnGroupType GroupType { get; set; }

		/// <summary>
		/// NotSet is the first member, so it is the value a new SLColumnGroup's GroupType starts
		/// with.
		/// </summary>
		public enum ColumnGroupType
		{
			NotSet,
			SoundData,
			EcoDesigner
		}
	}
}
