namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Codes run without gaps from 0 to 41; ExtraErrorCodeOversized (50) stands apart.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
        NeedsFan = 1,
        NeedsMaxSup = 2,
        Engineering = 3,
        LowSuperheatRiskZone = 4,
        SystemLessSetup = 5,
        MaximumIntermediatePressInUse = 6,
        MaximumSpeedLimitReached = 7,
        HighSuperheat = 8,
        /// <summary>
        /// Same value as HighSuperheat, so a switch cannot have case labels for both, and ToString
        /// of 8 may give either name.
        /// </summary>
        FirstFatalError = 8,
        LowSuperheat = 9,
        HighCond = 10,
        LowCond = 11,
        HighEvap = 12,
        LowEvap = 13,
        HighSubcooling = 14,
        LowLiquidTemp = 15,
        HighLiquidTemp = 16,
        HighDischargeTemp = 17,
        LowDischargePressure = 18,
        HighPower = 19,
        LowCondRating = 20,
        LowPressureDiff = 21,
        HighPressureDiff = 22,
        HighUsefulSht = 23,
        LowLoading = 24,
        LowSpeed = 25,
        HighSpeed = 26,
        NoApplication = 27,
        NoEnvelope = 28,
        HighIterations = 29,
        WetInjection = 30,
        NoData = 31,
        LowAmbient = 32,
        HighAmbient = 33,
        AreaWithHours = 34,
        IncompatibleMultiStageCycle = 35,
        FlashTankPressureOutOfRange = 36,
        IntermediatePressValueNotAllowed = 37,
        IntermediatePressValueNotAllowedInjMf = 38,
        IntermediatePressSupCrit = 39,
        LowPressureDiffOverValve = 40,
        HighPressureDiffOverValve = 41,
        /// <summary>
        /// The R744 calculators' warning that a selection exceeds its requirement by more than the
        /// oversize limit; at 50 it lies above the codes that block their results.
        /// </summary>
        ExtraErrorCodeOversized = 50
    }
}
