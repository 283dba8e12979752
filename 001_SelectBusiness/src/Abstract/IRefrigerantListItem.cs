/*
 * A named refrigerant list entry with its index and a selection flag.
 */
namespace SelectBusiness.Abstract
{
    public interface IRefrigerantListItem
    {
        string Name { get; set; }

        int RefrigerantIndex { get; set; }

        bool IsSelected { get; set; }
    }
}
