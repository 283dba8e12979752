/*
 * One value in a SelectionListCompressor row: either a Params entry holding Value, or a tech item
 * holding TechValue and TechSortValue.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
	public class SelectionListDataItem
	{
		public Params Parameter { get; set; }
		public bool IsTechItem { get; set; }
		public string TechParameter { get; set; }
		public bool Visible { get; set; }

		public string Name { get; set; }
		public double Value { get; set; }
		public string TechValue { get; set; }
		public double TechSortValue { get; set; }
	}
}
