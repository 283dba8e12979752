/*
 * Item categories numbered from 0 by position, so Unknown is 0 and default(BOMCategory) is
 * Unknown.
 */
namespace SelectBusiness.SelectObjects
{
    public enum BOMCategory
    {
        Unknown,
        Valve,
        Orifice,
        Assembly,
        Flange,
        BOMSpecifications,
        BOMVariations,
        Coil,
        Adapter,
        CableAlarmRelay,
        PowerSupplyCableAssembly,
        Body,
        SuctionLineShell,
        ReplaceableCore,
        Controls
    }
}
