using SelectBusiness.SelectObjects;
using System;

namespace SelectBusiness.Models
{
	/// <summary>
	/// Describes one result-list column, either a standard parameter or a tech item identified by
	/// name.
	/// </summary>
	public class SelectionListColumn
	{
		#region Constructors

		public SelectionListColumn(Params columnParam, ColumnCategory category)
		{
			this.Parameter = columnParam;
			this.IsTechItem = false;
			this.Category = category;
		}

		/// <summary>
		/// Columns built from a parameter alone default to the performance category.
		/// </summary>
		public SelectionListColumn(Params columnParam)
		{
			this.Parameter = columnParam;
			this.IsTechItem = false;
			this.Category = ColumnCategory.Performance;
		}

		/// <summary>
		/// Initialize column for use with a tech item
		/// </summary>
		public SelectionListColumn(string columnName)
		{
			this.SetTechColumn(columnName);
			this.Category = ColumnCategory.Performance;
		}

		/// <summary>
		/// Initialize column for use with a tech item
		/// </summary>
		public SelectionListColumn(string columnName, ColumnCategory category)
		{
			this.SetTechColumn(columnName);
			this.Category = category;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the value of the column based on its name.
		/// </summary>
		private void SetTechColumn(string columnName)
		{
			// A tech item will have a column that is the technical parameter prepended with the word "TECH"
			this.IsTechItem = columnName.StartsWith("TECH");

			// Tech items can still use the standard enumeration.
			if (this.IsTechItem)
			{
				// Every occurrence of "TECH" is removed, not just the prefix, so "TECHTECH5"
				// becomes "5".
				this.TechParameter = columnName.Replace("TECH", string.Empty);
			}
			else
			{
				// Try to parse this column as a standard parameter
				Params colParam;
				// Matching is case-insensitive, and any unknown name falls back to capacity
				// instead of throwing.
				if (!Enum.TryParse(columnName, true, out colParam))
				{
					// If the column can't be converted into a parameter then just use capacity
					colParam = Params.Capacity;
				}
				// The heat rejection name is compared with exact case, so "heatrejection" keeps
				// the heat rejection parameter and only the exact name maps to heating capacity.
				if (columnName.Equals(Params.HeatRejection.ToString()))
				{
					colParam = Params.HeatingCapacity;
				}
				this.Parameter = colParam;
			}
		}

		#endregion

		#region Properties

		public Params Parameter { get; set; }
		public bool IsTechItem { get; set; }
		public string TechParameter { get; set; }

		public ColumnCategory Category { get; set; }

		#endregion

		#region Overrides of Object

		/// <summary>
		/// Round-trips with the string constructors: a tech column yields "TECH" plus its
		/// parameter, so it parses back as a tech item.
		/// </summary>
		public override string ToString()
		{
			return this.IsTechItem ? "TECH" + this.TechParameter : this.Parameter.ToString();
		}

		#endregion

		#region Nested types

		public enum ColumnCategory
		{
			Performance = 1,

			MechanicalData = 2,

			ElectricalData = 3
		}

		#endregion
	}
}
