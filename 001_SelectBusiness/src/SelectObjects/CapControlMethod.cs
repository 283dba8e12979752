/*
 * Methods valued 0 to 7 by position, so method101 is 5; default is noCapControl.
 */
namespace SelectBusiness.SelectObjects
{
    public enum CapControlMethod
    {
        noCapControl,
        method1,
        method2,
        method3,
        method4,
        method101,
        method102,
        OilFree,
    }
}
