/*
 * Named presets of default operating conditions, grouped by a standard or refrigerant prefix and a
 * temperature band. No member has an explicit value, so the values count up from 0 in declaration
 * order. Inserting or reordering any entry renumbers every entry after it.
 */
namespace SelectBusiness.SelectObjects
{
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

        /// <summary>
        /// First R744 entry, value 12; R744LowTemp is 18, AriR744LowTemp 23 and HeatingLowTemp 28.
        /// </summary>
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
}
