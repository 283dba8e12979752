/*
 * Condensing unit kinds: Normal is the zero default; CO2 is 1.
 */
namespace SelectBusiness.SelectObjects
{
    public enum CondUnitType
    {
        Normal = 0,
        CO2 = 1
    }
}
