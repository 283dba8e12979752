/*
 * Holds the results of one system calculation together with an error code. Raw values are plain
 * settable properties prefixed Lt, Mt and others, and most have a Display counterpart. Each
 * Display counterpart turns the value into text by rounding it through FormatNumber and adding a
 * unit such as kW, kg/s, % or °C. The error code is turned into a fixed identifier string by
 * GetErrorMessage and sorted into warning or error by IsErrorCondition. Nothing is calculated
 * here. Callers fill the properties and then read the Display strings.
 */
using System;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;

namespace R744Booster
{
    public class OutputSummary
    {
        /// <summary>
        /// A new summary starts at NoError, so IsErrorCondition is false and DisplayErrorCode
        /// returns "NoError" until a caller sets another code.
        /// </summary>
        public OutputSummary()
        {
            ErrorCode = ErrorCode.NoError;
        }

        /// <summary>
        /// Computed on each read from the current ErrorCode, so it throws whenever GetErrorMessage
        /// would throw for that code.
        /// </summary>
        public string DisplayErrorCode
        {
            get { return GetErrorMessage(ErrorCode); }
        }

        /// <summary>
        /// Maps each enum member listed below to a fixed identifier-style string. It is static so
        /// callers can turn a code into text without an instance. Any ErrorCode value without a
        /// case, such as a member added to the enum later, falls to the default and throws, so
        /// every new code needs a case here before it can be displayed.
        /// </summary>
        public static string GetErrorMessage(ErrorCode errorCode)
        {
            string errorMessage;
            switch (errorCode)
            {
                case SelectBusiness.SelectObjects.ErrorCode.NoError:
                    errorMessage = "NoError";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.NeedsFan:
                    errorMessage = "AdditionalCoolingRequired";
                    break;
                // NeedsMaxSup is the one listed code whose string is "None" rather than a name
                // based on the code.
                case SelectBusiness.SelectObjects.ErrorCode.NeedsMaxSup:
                    errorMessage = "None";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowSuperheatRiskZone:
                    errorMessage = "LowSuperheatRiskZone";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighSuperheat:
                    errorMessage = "SuctionGasSuperheatIsTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowSuperheat:
                    errorMessage = "SuctionGasSuperheatIsTooLow";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighCond:
                    errorMessage = "CondensingPressureTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowCond:
                    errorMessage = "CondensingPressureTooLow";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighEvap:
                    errorMessage = "EvapPressureOutOfRange";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowEvap:
                    errorMessage = "EvapPressureOutOfRangeLow";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighSubcooling:
                    errorMessage = "LiquidSubcoolingIsTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowLiquidTemp:
                    errorMessage = "LiquidTempSubIsTooLow";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighLiquidTemp:
                    errorMessage = "LiquidTemperatureIsTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighDischargeTemp:
                    errorMessage = "DischargeTemperatureTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowDischargePressure:
                    errorMessage = "DischargePressureTooLowDataNotAvailable";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighPower:
                    errorMessage = "PowerTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowCondRating:
                    errorMessage = "CondenserRatingTooLow";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowPressureDiff:
                    errorMessage = "PressureRatioDiffOutOfRange";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighUsefulSht:
                    errorMessage = "UsefulSuperheatTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowLoading:
                    errorMessage = "LoadTooLow";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.LowSpeed:
                    errorMessage = "SpeedTooLow";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighSpeed:
                    errorMessage = "SpeedTooHigh";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.NoApplication:
                    errorMessage = "OutOfApplicationRange";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.NoEnvelope:
                    errorMessage = "NoEnvelope";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighIterations:
                    errorMessage = "TooManyIterations";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.WetInjection:
                    errorMessage = "WetInjection";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.NoData:
                    errorMessage = "CouldNotOpenDatabase";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.HighAmbient:
                    errorMessage = "HighAmbient";
                    break;
                case SelectBusiness.SelectObjects.ErrorCode.ExtraErrorCodeOversized:
                    errorMessage = "ExtraErrorCodeOversized";
                    break;
                default:
                    // Thrown for any value not matched above, including integers cast to ErrorCode
                    // that match no member.
                    throw new ArgumentOutOfRangeException();
            }
            return errorMessage;
        }

        /// <summary>
        /// Read by both DisplayErrorCode and IsErrorCondition. Setting it changes both results at
        /// once.
        /// </summary>
        public ErrorCode ErrorCode { get; set; }

        public bool IsErrorCondition
        {
            // Relies on the numeric order of the ErrorCode enum. Only codes declared after
            // HighSuperheat count as errors; NoError, NeedsFan, NeedsMaxSup,
            // LowSuperheatRiskZone and that code itself count as
            // warnings or as fine. Reordering the enum changes this result.
            get { return ErrorCode > ErrorCode.HighSuperheat; }
        }

        /// <summary>
        /// Compressor descriptions are stored as text and shown unchanged through their Display
        /// counterparts.
        /// </summary>
        public String LtVariableSpeedCompressor { get; set; }
        public String LtFixedSpeedCompressors { get; set; }
        /// <summary>
        /// Numeric results are stored unrounded. Rounding happens only when a Display property is
        /// read, so callers that need exact values should read these properties and not parse the
        /// Display strings.
        /// </summary>
        public double LtCapacity { get; set; }
        public double LtPowerInput { get; set; }
        public double LtMassFlow { get; set; }
        public double LtSubcoolerLoad { get; set; }
        public double LtAvailableCapacity { get; set; }
        public double LtPercentRequiredLoad { get; set; }

        public double MtRequiredCapacity { get; set; }
        public String MtVariableSpeedCompressor { get; set; }
        public String MtFixedSpeedCompressors { get; set; }
        public double MtCapacity { get; set; }
        public double MtPowerInput { get; set; }
        public double MassFlowMfmt { get; set; }
        public double MassFlowMfv { get; set; }
        public double MassFlowMfl { get; set; }
        public double MassFlowMfsum { get; set; }
        public double pMassFlowRatemfv { get; set; }
        public double pMassFlowRatemfpc { get; set; }
        public double pMassFlowRatemfx { get; set; }
        public double pMassFlowRatemfsum { get; set; }
        public double pMassFlowRatemfsumr { get; set; }
        public String pcVariableSpeedCompressor { get; set; }
        public String pcFixedSpeedCompressors { get; set; }
        public double MtDeSuperheatingLoad { get; set; }
        public double HeatRecoveryLoad { get; set; }
        public double MtAvailableCapacity { get; set; }
        public double MtPercentRequiredLoad { get; set; }
        public double MTevaporatorShortfall { get; set; }
        public double TotalCapacity { get; set; }
        public string LtMaxLoadDescription { get; set; }
        public string MtMaxLoadDescription { get; set; }
        public double MtCop { get; set; }
        public double LtCop { get; set; }
        public double MtCompCop { get; set; }
        public double LtCompCop { get; set; }
        public double MTDelivEvapQ { get; set; }
        public double LtTotalAvailbleMassFlow { get; set; }
        public double MtTotalAvailbleMassFlow { get; set; }

        public string DisplayMTevaporatorShortfall
        {
            // Uses two decimals and kW, so a shortfall of 1.234 displays as "1.23 kW".
            get { return string.Format("{0} kW", FormatNumber(MTevaporatorShortfall, 2)); }
        }

        public string DisplayLtVariableSpeedCompressor
        {
            // String.Format("{0}", …) turns a null description into an empty string, so an unset
            // compressor shows blank instead of throwing.
            get { return String.Format("{0}", LtVariableSpeedCompressor); }
        }

        public string DisplayLtFixedSpeedCompressors
        {
            get { return String.Format("{0}", LtFixedSpeedCompressors); }
        }

        public string DisplayLtCapacity
        {
            // Uses FormatNumber's default of two decimals, so 12.3456 displays as "12.35 kW". The
            // other kW properties work the same way.
            get { return String.Format("{0} kW", FormatNumber(LtCapacity)); }
        }

        public string DisplayLtPowerInput
        {
            get { return String.Format("{0} kW", FormatNumber(LtPowerInput)); }
        }

        public string DisplayLtMassFlow
        {
            // Mass flows use three decimals, so 0.12345 displays as "0.123 kg/s".
            get { return String.Format("{0} kg/s", FormatNumber(LtMassFlow, 3)); }
        }

        public string DisplayLtSubcoolerLoad
        {
            get { return String.Format("{0} kW", FormatNumber(LtSubcoolerLoad)); }
        }

        public string DisplayLtAvailableCapacity
        {
            get { return String.Format("{0} kW", FormatNumber(LtAvailableCapacity)); }
        }

        public string DisplayLtPercentRequiredLoad
        {
            // Percentages use one decimal, so 87.46 displays as "87.5 %".
            get { return String.Format("{0} %", FormatNumber(LtPercentRequiredLoad,1)); }
        }

        public string DisplayMtRequiredCapacity
        {
            get { return String.Format("{0} kW", FormatNumber(MtRequiredCapacity)); }
        }

        public string DisplayMtVariableSpeedCompressor
        {
            get { return String.Format("{0}", MtVariableSpeedCompressor); }
        }

        public string DisplayMtFixedSpeedCompressors
        {
            get { return String.Format("{0}", MtFixedSpeedCompressors); }
        }

        public string DisplayMtCapacity
        {
            get { return String.Format("{0} kW", FormatNumber(MtCapacity)); }
        }

        public string DisplayMtPowerInput
        {
            get { return String.Format("{0} kW", FormatNumber(MtPowerInput)); }
        }

        public string DisplayMassFlowMfmt
        {
            get { return String.Format("{0} kg/s", FormatNumber(MassFlowMfmt, 3)); }
        }

        public string DisplayMassFlowMfv
        {
            get { return String.Format("{0} kg/s", FormatNumber(MassFlowMfv, 3)); }
        }

        public string DisplayMassFlowMfl
        {
            get { return String.Format("{0} kg/s", FormatNumber(MassFlowMfl, 3)); }
        }

        public string DisplayMassFlowMfsum
        {
            get { return String.Format("{0} kg/s", FormatNumber(MassFlowMfsum, 3)); }
        }

        public string DisplayMtDeSuperheatingLoad
        {
            get { return String.Format("{0} kW", FormatNumber(MtDeSuperheatingLoad)); }
        }

        public string DisplayHeatRecoveryLoad
        {
            get { return String.Format("{0} kW", FormatNumber(HeatRecoveryLoad)); }
        }

        public string DisplayMtAvailableCapacity
        {
            get { return String.Format("{0} kW", FormatNumber(MtAvailableCapacity)); }
        }

        public string DisplayMtPercentRequiredLoad
        {
            get { return String.Format("{0} %", FormatNumber(MtPercentRequiredLoad,1)); }
        }

        public string DisplayLtMaxLoadDescription
        {
            // Like the compressor strings, a null description displays as an empty string.
            get { return String.Format("{0}", LtMaxLoadDescription); }
        }

        public string DisplayMtMaxLoadDescription
        {
            get { return String.Format("{0}", MtMaxLoadDescription); }
        }

        public double TotalPower { get; set; }

        public string DisplayTotalPower
        {
            // Unlike the other kW properties, no space is put between number and unit here, so
            // 45.2 displays as "45.20kW".
            get { return String.Format("{0}kW", FormatNumber(TotalPower)); }
        }

        public string DisplayLtCop
        {
            // COP values are ratios, so they are shown with two decimals and no unit; 3.456
            // displays as "3.46".
            get { return String.Format("{0}", FormatNumber(LtCop)); }
        }

        public string DisplayMtCop
        {
            get { return String.Format("{0}", FormatNumber(MtCop)); }
        }

        public string DisplayLtCompCop
        {
            get { return String.Format("{0}", FormatNumber(LtCompCop)); }
        }

        public string DisplayMtCompCop
        {
            get { return String.Format("{0}", FormatNumber(MtCompCop)); }
        }

        public string DisplayTotalCapacity
        {
            get
            {
                return String.Format("{0} kW", FormatNumber(TotalCapacity));
            }
        }

        public double CondensingTemp { get; set; }

        public string DisplayCondensingTemp
        {
            // Uses one decimal and °C, so -5.27 displays as "-5.3 °C".
            get { return String.Format("{0} °C", FormatNumber(CondensingTemp, 1)); }
        }

        public double GasCooler { get; set; }

        public string DisplayGasCooler
        {
            get { return String.Format("{0} kW", FormatNumber(GasCooler)); }
        }

        public double OverallSystemCop { get; set; }

        public string DisplayOverallSystemCop
        {
            get { return String.Format("{0}", FormatNumber(OverallSystemCop)); }
        }

        /// <summary>
        /// Builds a custom numeric format at run time. The string "{0:####0." is followed by dps
        /// zeros and a closing brace, so dps = 3 gives "{0:####0.000}" and 3.14159 becomes "3.142".
        /// The single 0 before the point always keeps at least one integer digit, so 0.5 becomes
        /// "0.50" and not ".50". The # placeholders add no limit, so larger numbers keep every
        /// integer digit. No format provider is passed, so the current culture's decimal separator
        /// is used. PadLeft right-aligns the text to pad characters, and the default of 0 adds no
        /// padding.
        /// </summary>
        private static string FormatNumber(double z, int dps = 2, int pad = 0)
        {
            var fmt = "{0:####0.";
            for (int i = 0; i < dps; i++)
            {
                fmt += "0";
            }
            fmt += "}";
            return String.Format(fmt, z).PadLeft(pad);
        }

        public string DisplayDeliveredEvapQ
        {
            // Formats MTDelivEvapQ, whose property name differs from this one, with two decimals
            // and kW.
            get { return String.Format("{0} kW", FormatNumber(MTDelivEvapQ)); }
        }

        public string DisplayLtTotalAvailableMassflow
        {
            // Available mass flows use the same three-decimal kg/s format as the other flows; 1.5
            // displays as "1.500 kg/s".
            get { return String.Format("{0} kg/s", FormatNumber(LtTotalAvailbleMassFlow, 3)); }
        }

        public string DisplayMtTotalAvailableMassflow
        {
            get { return String.Format("{0} kg/s", FormatNumber(MtTotalAvailbleMassFlow, 3)); }
        }
    }
}
