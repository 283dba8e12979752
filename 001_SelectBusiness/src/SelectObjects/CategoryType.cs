/*
 * Categories numbered from 1 by position, so default 0 names no member, and inserting a member
 * mid-list renumbers every member after it.
 */
namespace SelectBusiness.SelectObjects
{
    public enum CategoryType
    {
        Refrigeration=1,
        AirCon,
        Heating,
        Competitor,
        Other,
        Stream,
        Valrerix,
        ServiceCompressor,
        PreviousGen,
        Indoor,
        HLR,
        Outdoor,
        OutdoorNetwork,
        Hermetic,
        HermeticUnits,
        FractionalUnits,
        ScrollCDU,
        ObbemexTXV,
        ObbemexTXVHermetic,
        ObbemexElectroExpansion,
        SuctionDuty,
        LiquidHeadPressureDuty,
        HotGasBypass,
        HeatReclaim,
        ObbemexHPV,
        ObbemexBPV,
        OilManagement,
        LiquidLineFilterDrier,
        SuctionLineFilterDrier,
        LiquidLineSolenoid,
        HotGasSolenoid,
        SuctionLineSolenoid,
        ObbemexLiquidInjection,
        SuctionAccumulator,
        OilSeparator,
        HotGasBypassRegulator,
        EvapBypassRegulator,
        CO2,
        /// <summary>
        /// Unknown is fixed at 1000, apart from the positional run ending at CO2 = 38, and Sound
        /// follows as 1001.
        /// </summary>
        Unknown = 1000,
        Sound
    }
}
