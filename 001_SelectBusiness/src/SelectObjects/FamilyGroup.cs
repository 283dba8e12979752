/*
 * Product family groupings keyed by explicit integer codes. Values 1 to 33 run without gaps, then
 * jump to 36 and 37, so 34 and 35 match no member; casting either to this enum gives an unnamed
 * value. ObbemexMisc stands apart at 900.
 */
namespace SelectBusiness.SelectObjects
{
    public enum FamilyGroup
    {
        Refrigeration = 1,
        AirCon = 2,
        Heating = 3,
        Competitor = 4,
        Other = 5,
        Stream = 6,
        Valrerix = 7,
        ServiceCompressor = 8,
        PreviousGen = 9,
        Indoor = 10,
        HLR = 11,
        Outdoor = 12,
        OutdoorNetwork = 13,
        Hermetic = 14,
        HermeticUnits = 15,
        FractionalUnits = 16,
        ScrollCDU = 17,
        ObbemexTXV = 18,
        ObbemexTXVHermetic = 19,
        ObbemexElectroExpansion = 20,
        SuctionDuty = 21,
        LiquidHeadPressureDuty = 22,
        HotGasBypass = 23,
        HeatReclaim = 24,
        ObbemexHPV = 25,
        ObbemexBPV = 26,
        OilManagement = 27,
        LiquidLineFilterDrier = 28,
        SuctionLineFilterDrier = 29,
        LiquidLineSolenoid = 30,
        HotGasSolenoid = 31,
        SuctionLineSolenoid = 32,
        ObbemexLiquidInjection = 33,
        HotGasBypassRegulator = 36,
        EvapBypassRegulator = 37,
        ObbemexMisc = 900,

        /// <summary>
        /// Unknown and Sound sit at 1000 and 1001, above every regular code.
        /// </summary>
        Unknown = 1000,
        Sound = 1001
    }
}
