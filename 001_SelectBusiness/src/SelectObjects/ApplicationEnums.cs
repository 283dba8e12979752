/*
 * Defines the enums shared across the selection code: units, product and family classification,
 * compressor types with combinable subtype flags, temperature references, operating-condition
 * presets, result parameters, error codes and valve types. Many members carry explicit or
 * order-based numbers, and several enums line up with others by value. A member's number therefore
 * matters whenever it is cast to or from an int or compared across enums.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// The explicit values 0 to 2 keep stored or cast integers stable even if the members are
    /// reordered.
    /// </summary>
    public enum MeasurementUnits
    {
        SI = 0,
        Imperial = 1,
        KCal = 2
    }

    public enum MusselEviSetupOptions
    {
        EconomizerHX, 
        FlashTank,
        SystemLess
    }
    
    /// <summary>
    /// Members run 0 to 3 from Compressor, but ProductGroup starts with NotSet. So
    /// ProductClass.Compressor (0) and ProductGroup.Compressors (1) differ, and an int cast between
    /// the two enums shifts meaning. HeatPump has no ProductGroup counterpart.
    /// </summary>
    public enum ProductClass
    {
        Compressor,
        CondUnit,
        HeatPump,
        Component
    }

    /// <summary>
    /// NotSet (0) is the default value, and Compressors 1, CondensingUnits 2 and Components 3 line
    /// up numerically with FamilyKind's members.
    /// </summary>
    public enum ProductGroup
    {
        NotSet,
        Compressors,
        CondensingUnits,
        Components
    }
   
    public enum RunningCostPeriod
    {
        Day,
        Night
    }

    public enum ModelFilterOptions
    {
        AllModels,
        LowTempModels,
        MediumTempModels,
        LowAndMediumTempModels,
        HighTempModels
    }
    
    public enum RestrictionType
    {
        None,
        AGLRestriction,
        A2LRestriction,
        A2LRestriction2022
    }
    
    /// <summary>
    /// There are only two explicit values, 1 and 1000, so an int of 0 or any other number casts to
    /// an unnamed SubCategoryType without error.
    /// </summary>
    public enum SubCategoryType
    {
        LevelWater=1,
        Unknown=1000
    }
    
    public enum SoundApplicationCode
    {
        LowTemp,
        MediumTemp,
        HighTemp,
        FreeCondition
    }
    
    public enum CuType
    {
        Normal,
        CO2
    }
    
    /// <summary>
    /// The implicit values are DewPoint 0 and MidPoint 1. GlideRefrigerantProtocol numbers the same
    /// two names the other way round (MidPoint 1, DewPoint 2), so convert between them by name, not
    /// by int cast.
    /// </summary>
    public enum TemperatureRef
    {
        DewPoint,
        MidPoint
    }
    
    /// <summary>
    /// Numbering starts at OPEN = 1, so SCROLL is 2 and TL is 10, and default(CompressorType) is 0,
    /// which matches no member.
    /// </summary>
    public enum CompressorType
    {
        OPEN = 1,
        SCROLL,
        SCREW,
        HERMETIC,
        SEMIHERMETIC,
        TWOSTAGE,
        EVI,
        VIMF,
        IDEAL,
        TL
    }

    /// <summary>
    /// Each member is a distinct power of two, so several can be combined in one value, e.g.
    /// AIR_COOLED | ECO = 1 + 4 = 5, and tested with HasFlag or a bitwise AND.
    /// </summary>
    [Flags]
    public enum CompressorSubType
    {
        AIR_COOLED = 1,
        SINGLE_PHASE = 2,
        ECO = 4,
        ECO3K = 8,
        DEMAND_COOLING = 16,
        TWO_STAGE = 32,
        DIGITAL = 64,
        BIG_STREAM_TL_VSS = 128
    }

    public enum SpeedType
    {
        SpeedTypeHz,
        SpeedTypeRpm
    }

    public enum SpeedLabel
    {
        Frequency,
        CompressorSpeed,
        DriveFrequency
    }
    
    public enum GlideRefrigerantProtocol
    {
        MidPoint = 1,
        DewPoint = 2
    }

    /// <summary>
    /// Values follow declaration order from 0 (AriLowTemp) to 36 (ObbemexComponent), so inserting a
    /// member anywhere but the end renumbers every later one.
    /// </summary>
    public enum DefaultOperatingConditions
    {
        AriLowTemp,
        AriMediumTemp,
        AriHighTemp,
        EnLowTemp,
        EnMediumTemp,
        EnHighTemp,
        CuLowTemp,
        CuMediumTemp,
        CuHighTemp,
        AriCuLowTemp,
        AriCuMediumTemp,
        AriCuHighTemp,
        R744CuLowTemp,
        R744CuMediumTemp,
        R744CuHighTemp,
        AriR744CuLowTemp,
        AriR744CuMediumTemp,
        AriR744CuHighTemp,
        R744LowTemp,
        R744MedTemp,
        R744MedTempSubcritical,
        R744HighTemp,
        R744HighTempSubcritical,
        AriR744LowTemp,
        AriR744MedTemp,
        AriR744MedTempSubcritical,
        AriR744HighTemp,
        AriR744HighTempSubcritical,
        HeatingLowTemp,
        HeatingMediumTemp,
        HeatingHighTemp,
        AsercomAirCon,
        AsercomRef,
        AsercomR744Subcritical,
        AsercomR744Transcritical,
        AsercomCU,
        ObbemexComponent
    }
    
    /// <summary>
    /// The explicit numbers cover every value from 0 to 59, but declaration order is not numeric
    /// order, so go by the assigned number, not the position.
    /// </summary>
    public enum Params
    {
        ErrorCode=0,
        Capacity = 1,
        Power = 2,
        Current = 3,
        COP = 4,
        VolEfficiency = 5,
        IsenEfficiency = 6,
        MassFlow = 7,
        HeatRejection = 8,
        CondTemp = 9,
        DischargeTemp = 10,
        HeatingCapacity = 11,
        LiquidTemp = 12,
        Pfactor = 13,
        IntermediatePressure = 14,
        PressureDiff = 15,
        SweptVol = 16,
        SystemCapacity = 17,
        LoadRatio = 18,
        SubcoolerCapacity = 19,
        RefCop = 20,
        EvapPressure = 21,
        CondPressure = 22,
        SeasEffy = 23,
        InjectionMassFlow = 24,
        TVI = 25,
        TsiBubble = 26,
        TsiDew = 27,
        /// <summary>
        /// This is the highest value, placed ahead of the block below, which assigns 28 to 58 and
        /// 42.
        /// </summary>
        ByPassMassFlow = 59,

        Temperature = 42,
        /// <summary>
        /// Shares 21 with EvapPressure, so the two are equal as values. A switch cannot have case
        /// labels for both, and ToString on 21 returns just one of the two names.
        /// </summary>
        Pressure = 21,
        TempDiff = 28,
        Volume = 29,
        TechData = 30,
        PercentLoaded = 31,
        InverterSpeed = 32,
        RpmSpeed = 33,
        HeatingCOP = 34,
        Displacement = 35,
        CoolGasTemp = 36,
        DischAbsPressure = 37,
        Subcooling = 38,
        CompressorSuperheat = 39,
        CompressorSuctionTemp = 40,
        HideColumn = 41,
        EnergyMass = 43,
        VolumeMass = 44,
        VapourOutTemp = 45,
        VolEfficiency2Stage = 46,
        FlashTankTemp = 47,
        Kt = 48,
        Kp = 49,
        Kl = 50,
        Kv = 51,
        FlashTankPressure = 52,
        Ks = 53,
        MinCoolingCapacity = 54,
        DischargeMassFlow = 55,
        FanSpeed = 56,
        FanPower = 57,
        VolEfficiencyAtInjection = 58
    }

    public enum TechType
    {
        Unknown,
        ElectricalData,
        MechanicalData,
        Accessory,
        MOPOption,
        TemperatureRange,
        MaxBulbTemp,
        Controller
    }
    
    public enum WarningIndicator
    {
        EngineeringData = 38,
        UnofficialModel = 64
    }
    
    public enum ErrorCode
    {
        NoError,
        NeedsFan,
        NeedsMaxSup,
        Engineering,
        LowSuperheatRiskZone,
        SystemLessSetup,
        MaximumIntermediatePressInUse,
        /// <summary>
        /// FirstFatalError takes 7 and HighSuperheat is set to the same 7, so members from
        /// HighSuperheat on run 7 through 38 (HighPressureDiffOverValve) while those above stay 0
        /// to 6. Adding a member above this line shifts all of them.
        /// </summary>
        FirstFatalError, 
        HighSuperheat=FirstFatalError,
        LowSuperheat,
        HighCond,
        LowCond,
        HighEvap,
        LowEvap,
        HighSubcooling,
        LowLiquidTemp,
        HighLiquidTemp,
        HighDischargeTemp,
        LowDischargePressure,
        HighPower,
        LowCondRating,
        LowPressureDiff,
        HighPressureDiff,
        HighUsefulSht,
        LowLoading,
        LowSpeed,
        HighSpeed,
        NoApplication,
        NoEnvelope,
        HighIterations,
        WetInjection,
        NoData,
        LowAmbient,
        HighAmbient,
        AreaWithHours,
        IntermediatePressValueNotAllowed,
        IntermediatePressValueNotAllowedInjMf,
        IntermediatePressSupCrit,
        LowPressureDiffOverValve,
        HighPressureDiffOverValve
    }

    /// <summary>
    /// The values equal the frequency in hertz, so (int)PowerFrequency.sixtyHz is 60 and casting 50
    /// back gives fiftyHz. Any other int casts to an unnamed value.
    /// </summary>
    public enum PowerFrequency
    {
        fiftyHz=50,
        sixtyHz=60
    }
    
    public enum UnitPlacementType
    {
        /// <summary>
        /// NotSet is 0, the default of an unassigned field.
        /// </summary>
        NotSet=0,
        Indoor=1,
        Outdoor=2
    }

    /// <summary>
    /// Each value mirrors CategoryType so casts between the two keep meaning; ObbemexMisc (900) has
    /// no CategoryType counterpart.
    /// </summary>
    public enum FamilyGroup
    {
        Refrigeration = (int)CategoryType.Refrigeration,
        AirCon = (int)CategoryType.AirCon,
        Heating = (int)CategoryType.Heating,
        Competitor = (int)CategoryType.Competitor,
        Other = (int)CategoryType.Other,
        Stream = (int)CategoryType.Stream,
        Valrerix = (int)CategoryType.Valrerix,
        ServiceCompressor = (int)CategoryType.ServiceCompressor,
        PreviousGen = (int)CategoryType.PreviousGen,
        Indoor = (int)CategoryType.Indoor,
        HLR = (int)CategoryType.HLR,        
        Outdoor = (int)CategoryType.Outdoor,
        OutdoorNetwork = (int)CategoryType.OutdoorNetwork,
        Hermetic = (int)CategoryType.Hermetic, 
        HermeticUnits = (int)CategoryType.HermeticUnits,
        FractionalUnits = (int)CategoryType.FractionalUnits,
        ScrollCDU = (int)CategoryType.ScrollCDU,
        ObbemexTXV = (int)CategoryType.ObbemexTXV,
        ObbemexTXVHermetic = (int)CategoryType.ObbemexTXVHermetic,
        ObbemexElectroExpansion = (int)CategoryType.ObbemexElectroExpansion,
        SuctionDuty = (int)CategoryType.SuctionDuty,
        LiquidHeadPressureDuty = (int)CategoryType.LiquidHeadPressureDuty,
        HotGasBypass = (int)CategoryType.HotGasBypass,
        HeatReclaim = (int)CategoryType.HeatReclaim,
        ObbemexHPV = (int)CategoryType.ObbemexHPV,
        ObbemexBPV = (int)CategoryType.ObbemexBPV,
        OilManagement = (int)CategoryType.OilManagement,
        LiquidLineFilterDrier = (int)CategoryType.LiquidLineFilterDrier,
        SuctionLineFilterDrier = (int)CategoryType.SuctionLineFilterDrier,
        LiquidLineSolenoid = (int)CategoryType.LiquidLineSolenoid,
        HotGasSolenoid = (int)CategoryType.HotGasSolenoid,
        SuctionLineSolenoid = (int)CategoryType.SuctionLineSolenoid,
        ObbemexLiquidInjection = (int)CategoryType.ObbemexLiquidInjection,
        HotGasBypassRegulator = (int)CategoryType.HotGasBypassRegulator,
        EvapBypassRegulator = (int)CategoryType.EvapBypassRegulator,
        /// <summary>
        /// The only member not taken from CategoryType: 900 is fixed here, while every other value
        /// follows CategoryType if it changes.
        /// </summary>
        ObbemexMisc = 900,                
        Unknown = (int)CategoryType.Unknown
    }

    /// <summary>
    /// Numbered 1 to 6 in order, then Other at 1000, so default(FamilySection), which is 0, matches
    /// no member.
    /// </summary>
    public enum FamilySection
    {
        ScrollCompressors = 1,
        SemiHermeticCompressors,
        ScrollCondensingUnits,
        EasyCoolCondensingUnits,
        SemiHermeticCondensingUnits,
        ObbemexControls,
        Other = 1000
    }
    
    public enum FamilyKind
    {
        Unknown,
        Compressor,
        CondensingUnit,
        Component
    }

    public enum TechnologyType
    {
        NotSet,
        Pistons,
        Scrolls,
        Others
    }
    
    /// <summary>
    /// Starts at EN12900 = 1, giving AHRI 2, Custom 3 and CustomStdEnv 4, with 0 left unnamed.
    /// </summary>
    public enum StandardCondition
    {
        EN12900 = 1,
        AHRI,
        Custom,
        CustomStdEnv 
    }
    
    public enum ErpFilterOptions
    {
        AllModels,
        ErpCompliantModels
    }

    public enum ValveType
    {
        Unknown,
        Thermal,
        Electronic,
        Solenoid
    }
}
