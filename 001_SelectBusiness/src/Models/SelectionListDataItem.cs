/*
 * One entry of a selection-list row. It holds a numeric Params value, or, when IsTechItem is set,
 * text with a sort key.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    public class SelectionListDataItem
    {
        public Params Parameter { get; set; }

        public string Name { get; set; }

        public double Value { get; set; }

        public bool Visible { get; set; }

        public bool IsTechItem { get; set; }

        public string TechParameter { get; set; }

        public string TechValue { get; set; }

        public double TechSortValue { get; set; }
    }
}
