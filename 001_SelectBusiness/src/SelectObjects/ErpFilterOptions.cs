/*
 * Model filter: AllModels is 0, the default, and ErpCompliantModels is 1.
 */
namespace SelectBusiness.SelectObjects
{
    public enum ErpFilterOptions
    {
        AllModels = 0,
        ErpCompliantModels = 1,
    }
}
