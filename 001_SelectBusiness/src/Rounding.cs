/*
 * Rounds performance values for display. KRound picks a step size from the parameter's group and,
 * for most groups, from the value's size. It snaps the value to a multiple of that step, then cuts
 * it to the decimal count from Precision. RoundTo applies the same two-stage rounding with a step
 * and decimal count supplied by the caller.
 */
using SelectBusiness.SelectObjects;
using System;

namespace SelectBusiness
{
    public static class Rounding
    {
        /// <summary>
        /// Temperature-type parameters report 1 decimal place and every other parameter reports 2;
        /// KRound uses this as its final decimal count.
        /// </summary>
        public static int Precision(this Params param)
        {
            return param == Params.Temperature
                || param == Params.CondTemp
                || param == Params.DischargeTemp
                || param == Params.TempDiff
                || param == Params.TsiDew
                || param == Params.LiquidTemp
                || param == Params.FlashTankTemp
                || param == Params.TsiBubble
                || param == Params.TVI
                ? 1
                : 2;
        }

        public static double KRound(this double value, Params param)
        {
            var roundTo = 0.01;
            var precision = Precision(param);
            // Parameters in this group keep the 0.01 step, except Displacement, whose step grows
            // with its size: 5.678 becomes 5.68, 56.78 becomes 56.8 and 567.8 becomes 568.
            if (param == Params.COP
                || param == Params.VolEfficiency
                || param == Params.VolEfficiency2Stage
                || param == Params.IsenEfficiency
                || param == Params.Current
                || param == Params.HeatingCOP
                || param == Params.PressureDiff
                || param == Params.CondPressure
                || param == Params.EvapPressure
                || param == Params.Pfactor
                || param == Params.Displacement
                || param == Params.InverterSpeed)
            {
                if (param == Params.InverterSpeed)
                {
                    roundTo = 0.01;
                }
                else if (param == Params.PercentLoaded)
                {
                    roundTo = 1.0;
                }
                else if (param == Params.Pfactor)
                {
                    roundTo = 0.01;
                }
                else if (param == Params.Displacement)
                {
                    if (value < 10) { roundTo = 0.01; }
                    else if (value < 100) { roundTo = 0.1; }
                    else { roundTo = 1; };
                }
            }
            else if (param == Params.Capacity
                || param == Params.Power
                || param == Params.HeatRejection
                || param == Params.SystemCapacity
                || param == Params.HeatingCapacity
                || param == Params.SubcoolerCapacity
                || param == Params.MassFlow
                || param == Params.MinCoolingCapacity)
            {
                // Capacity, power and flow values get finer steps at small sizes. For example,
                // 150.3 falls in the 200 band, so it snaps to a multiple of 0.5: 150.3 / 0.5 =
                // 300.6, rounded to 301, times 0.5 gives 150.5. Negative values land in the first
                // band.
                if (value < 0.075) { roundTo = 0.0001; }
                else if (value < 0.15) { roundTo = 0.0005; }
                else if (value <= 1) { roundTo = 0.001; }
                else if (value <= 2) { roundTo = 0.005; }
                else if (value <= 10) { roundTo = 0.01; }
                else if (value <= 20) { roundTo = 0.05; }
                else if (value <= 100) { roundTo = 0.1; }
                else if (value <= 200) { roundTo = 0.5; }
                else { roundTo = 1; }
            }
            else
            {
                // Every other parameter, temperatures included, uses a step from 0.1 up to 1000;
                // 1234 lies in the 2000 band, so with step 5 it becomes 1235.
                if (value < 75) { roundTo = 0.1; }
                else if (value < 150) { roundTo = 0.5; }
                else if (value <= 1000) { roundTo = 1; }
                else if (value <= 2000) { roundTo = 5; }
                else if (value <= 10000) { roundTo = 10; }
                else if (value <= 20000) { roundTo = 50; }
                else if (value <= 100000) { roundTo = 100; }
                else if (value <= 200000) { roundTo = 500; }
                else { roundTo = 1000; }
            }

            // The outer Math.Round trims floating error left by multiplying back by the step, such
            // as 0.30000000000000004 from 3 * 0.1; the inner Math.Round(double) rounds halves to
            // even.
            return Math.Round(Math.Round(value / roundTo) * roundTo, precision, MidpointRounding.ToEven);
        }

        public static double RoundTo(double value, double roundTo, int decimalPlaces)
        {
            return Math.Round(Math.Round(value / roundTo) * roundTo, decimalPlaces, MidpointRounding.ToEven);
        }
    }
}
