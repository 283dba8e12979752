/*
 * A named power supply list entry with its index and a selection flag.
 */
namespace SelectBusiness.Abstract
{
    public interface IPowerSupplyListItem
    {
        string Name { get; set; }

        int PowerSupplyIndex { get; set; }

        bool IsSelected { get; set; }
    }
}
