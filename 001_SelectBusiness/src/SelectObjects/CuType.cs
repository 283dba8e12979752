/*
 * CuType values: Normal is the zero default, CO2 is 1, Normal_SystemCharge is 2.
 */
namespace SelectBusiness.SelectObjects
{
    public enum CuType
    {
        Normal = 0,
        CO2 = 1,
        Normal_SystemCharge = 2
    }
}
