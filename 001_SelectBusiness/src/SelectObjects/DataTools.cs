/*
 * Converts values between SI and the Imperial or KCal unit systems for each Params kind, and
 * formats numbers to a fixed count of decimals. convertToSI divides by the same factor that
 * convertFromSI multiplies by, so a round trip returns the input for kinds both methods handle.
 * Units other than Imperial or KCal, and any kind without a case, leave the value unchanged.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class DataTools
    {
        public static double convertToSI(double value, Params param, MeasurementUnits units)
        {
            double z = value;
            switch (param)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                    // In convertToSI only this capacity group reacts to KCal; every other kind
                    // converts for Imperial alone.
                    if (units == MeasurementUnits.Imperial)
                        z = z / 3.41214;
                    else if (units == MeasurementUnits.KCal)
                        z = z / 0.8596;
                    break;
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                // IntermediatePressure and TsiBubble share the temperature formula, here and in
                // convertFromSI, rather than the pressure factor.
                case Params.IntermediatePressure:
                case Params.TsiBubble:
                    // Shifting by 40 before scaling and back after keeps -40 fixed while scaling
                    // differences by 1.8, as TempDiff does. For example, 32 gives 72 / 1.8 - 40 =
                    // 0.
                    if (units == MeasurementUnits.Imperial)
                        z = (z + 40.0) / 1.8 - 40.0;
                    break;
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                    if (units == MeasurementUnits.Imperial)
                        z = z / 14.5037738;
                    break;
                case Params.TempDiff:
                    if (units == MeasurementUnits.Imperial)
                        z = z / 1.8;
                    break;
                case Params.Volume:
                    if (units == MeasurementUnits.Imperial)
                        z = z / 11.5;
                    break;
                /* No Conversion */
                case Params.TechData:
                    // TechData has an explicit case but, like any unlisted kind, is returned as
                    // given.
                    break;
            }
            return z;
        }
        public static double convertFromSI(double value, Params param, MeasurementUnits units)
        {
            double z = value;
            switch (param)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                    if (units == MeasurementUnits.Imperial)
                        z = z * 3.41214;
                    if (units == MeasurementUnits.KCal)
                        z = z * 0.8596;
                    break;
                // COP and the mass-flow kinds exist only in convertFromSI, so convertToSI returns
                // them unconverted.
                case Params.COP:
                    if (units == MeasurementUnits.Imperial)
                        z = z * 3.41214;
                    break;
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                    // Mass flow also converts for KCal, dividing by 1000 rather than applying a
                    // capacity factor.
                    if (units == MeasurementUnits.Imperial)
                        z = z * 7.93656;
                    else if (units == MeasurementUnits.KCal)
                        z = z / 1000.0;
                    break;
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.IntermediatePressure:
                case Params.TsiBubble:
                    if (units == MeasurementUnits.Imperial)
                        z = (z + 40.0) * 1.8 - 40.0;
                    break;
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                    if (units == MeasurementUnits.Imperial)
                        z = z * 14.5037738;
                    break;
                case Params.TempDiff:
                    if (units == MeasurementUnits.Imperial)
                        z = z * 1.8;
                    break;
                case Params.Volume:
                    if (units == MeasurementUnits.Imperial)
                        z = z * 11.5;
                    break;
            }
            return z;
        }

        public static string formatNumber(double z, int dps)
        {
            // A negative decimal count is clamped to zero, which gives the format string F0.
            if (dps < 0)
                dps = 0;

            // String.Format follows the current culture, so its decimal separator can differ from
            // the '.' that the fallback below writes. For example, 3.14159 with 2 gives 3.14.
            string result = String.Format("{0:F" + dps.ToString() + "}", z).Trim();

            // The fallback builds zero with dps zeros after the point, for example "0.000" for 3.
            if (result.Length == 0)
            {
                if (dps == 0)
                    result = "0";
                else
                {
                    result = "0.";
                    for (int i = 0; i < dps; i++)
                        result += "0";
                }
            }
            return result;
        }
    }
}
