/*
 * Holds a single classification string for a refrigerant group.
 */
namespace SelectBusiness.Models
{
    public class RefrigerantGroupModel
    {
        public string Classification { get; set; }
    }
}
