/*
 * Requirement kinds Cooling (1) and Heating (2); default 0 matches neither.
 */
namespace SelectBusiness.SelectObjects
{
    public enum CapacityRequirementType
    {
        Cooling=1,
        Heating=2
    }
}
