/*
 * Holds a set of nullable operating-condition values, kept in SI, with helpers that convert them
 * out of and back into SI and round them. RoundedPreset chains these helpers: it copies the
 * preset, converts the copy to imperial, rounds it to whole numbers, then converts it back to SI.
 * The stored values stay in SI but show as whole numbers when displayed in imperial. The
 * conversion and rounding methods touch the same thirteen numeric properties, and null values stay
 * null through every step.
 */
using Omu.ValueInjecter;
using System;
using static SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    [Serializable]
    public class OpCondsPreset
    {
        public double? EvapTemp { get; set; }
        public double? EvapPressure { get; set; }
        /// <summary>
        /// None of the Use flags are read by the methods in this class; each value in a pair is
        /// converted and rounded on its own, whatever the flag says.
        /// </summary>
        public bool? UseEvapTemp { get; set; }

        public double? CondTemp { get; set; }
        public double? CondPressure { get; set; }
        public bool? UseCondTemp { get; set; }
        public bool? UseCondTempBubble { get; set; }

        public double? SuctGasReturn { get; set; }
        public double? SuctSuperheat { get; set; }
        public bool? UseSGR { get; set; }

        public double? LiqTemp { get; set; }
        public double? Subcooling { get; set; }
        public double? CoolGasTemp { get; set; }
        public bool? UseLiqTemp { get; set; }

        public double? Ambient { get; set; }

        public double? SystemPressureDrop { get; set; }

        public double? SystemCoolingCapacity { get; set; }

        /// <summary>
        /// These two capacities and the three temperatures below are not converted or rounded by
        /// any method in this class, so they keep whatever units they were set in.
        /// </summary>
        public double? EvapCapacityMT { get; set; }
        public double? EvapCapacityLT { get; set; }

        public double? FlashTankTemp { get; set; }
        public double? EvapTempMT { get; set; }
        public double? EvapTempLT { get; set; }

        public double? UsefulSuperheat { get; set; }

        public bool? UseAll { get; set; }

        /// <summary>
        /// Unlike the other flags this is a plain bool, so it defaults to false rather than null.
        /// </summary>
        public bool RequireDewPoint { get; set; }

        /// <summary>
        /// Get a copy of this Preset rounded in imperial units.
        /// </summary>
        /// <returns>The rounded preset</returns>
        public OpCondsPreset RoundedPreset(MeasurementUnits units)
        {
            // Only imperial output is rounded; any other units take the else branch unchanged.
            if (units == MeasurementUnits.Imperial)
            {
                // InjectFrom copies the matching properties onto a fresh instance, so the
                // conversion and rounding below change the copy. Without the copy, asking for a
                // rounded preset would alter the caller's own values.
                OpCondsPreset preset = (OpCondsPreset)(new OpCondsPreset()).InjectFrom(this);

                // The order matters: values must be rounded while they are in imperial units.
                // Converting back to SI then yields numbers that land on whole imperial values.
                // For example, a value that converts to 37.6 becomes 38 and is then stored as the
                // SI equivalent of 38.
                preset.ConvertToUnits(MeasurementUnits.Imperial);
                preset.Round(MeasurementUnits.Imperial);
                preset.ConvertFromUnits(MeasurementUnits.Imperial);

                return preset;
            }
            else
            {
                // Returns this same instance, not a copy, so changes made through the result also
                // change this preset.
                return this;
            }
        }

        /// <summary>
        /// Convert all fields in this Preset from SI units to the specified units.
        /// </summary>
        /// <param name="units">Units to convert the values to</param>
        public void ConvertToUnits(MeasurementUnits units)
        {
            // Converts in place, so calling it twice converts the values twice. It should be
            // undone only by ConvertFromUnits with the same units. Each null value is kept as null
            // rather than cast, which would throw.
            Ambient = Ambient == null ? null : (double?)UnitConversions.ConvertFromSI((double)Ambient, Params.Temperature, units);
            // CondPressure is converted with the same Params.EvapPressure parameter as
            // EvapPressure.
            CondPressure = CondPressure == null ? null : (double?)UnitConversions.ConvertFromSI((double)CondPressure, Params.EvapPressure, units);
            CondTemp = CondTemp == null ? null : (double?)UnitConversions.ConvertFromSI((double)CondTemp, Params.Temperature, units);
            CoolGasTemp = CoolGasTemp == null ? null : (double?)UnitConversions.ConvertFromSI((double)CoolGasTemp, Params.Temperature, units);
            EvapPressure = EvapPressure == null ? null : (double?)UnitConversions.ConvertFromSI((double)EvapPressure, Params.EvapPressure, units);
            EvapTemp = EvapTemp == null ? null : (double?)UnitConversions.ConvertFromSI((double)EvapTemp, Params.Temperature, units);
            LiqTemp = LiqTemp == null ? null : (double?)UnitConversions.ConvertFromSI((double)LiqTemp, Params.Temperature, units);
            // Subcooling and the two superheats are temperature differences, so they use
            // Params.TempDiff rather than Params.Temperature, keeping absolute temperatures and
            // differences apart.
            Subcooling = Subcooling == null ? null : (double?)UnitConversions.ConvertFromSI((double)Subcooling, Params.TempDiff, units);
            SuctGasReturn = SuctGasReturn == null ? null : (double?)UnitConversions.ConvertFromSI((double)SuctGasReturn, Params.Temperature, units);
            SuctSuperheat = SuctSuperheat == null ? null : (double?)UnitConversions.ConvertFromSI((double)SuctSuperheat, Params.TempDiff, units);
            UsefulSuperheat = UsefulSuperheat == null ? null : (double?)UnitConversions.ConvertFromSI((double)UsefulSuperheat, Params.TempDiff, units);
            SystemPressureDrop = SystemPressureDrop == null ? null : (double?)UnitConversions.ConvertFromSI((double)SystemPressureDrop, Params.PressureDiff, units);
            SystemCoolingCapacity = SystemCoolingCapacity == null ? null : (double?)UnitConversions.ConvertFromSI((double)SystemCoolingCapacity, Params.Capacity, units);
        }

        /// <summary>
        /// Convert all fields in this Preset from the specified units to SI.
        /// </summary>
        /// <param name="units">Units to convert the values from</param>
        public void ConvertFromUnits(MeasurementUnits units)
        {
            // The inverse of ConvertToUnits, property for property. Passing different units than
            // the earlier conversion would leave SI-labelled values in the wrong scale.
            Ambient = Ambient == null ? null : (double?)UnitConversions.ConvertToSI((double)Ambient, Params.Temperature, units);
            CondPressure = CondPressure == null ? null : (double?)UnitConversions.ConvertToSI((double)CondPressure, Params.EvapPressure, units);
            CondTemp = CondTemp == null ? null : (double?)UnitConversions.ConvertToSI((double)CondTemp, Params.Temperature, units);
            CoolGasTemp = CoolGasTemp == null ? null : (double?)UnitConversions.ConvertToSI((double)CoolGasTemp, Params.Temperature, units);
            EvapPressure = EvapPressure == null ? null : (double?)UnitConversions.ConvertToSI((double)EvapPressure, Params.EvapPressure, units);
            EvapTemp = EvapTemp == null ? null : (double?)UnitConversions.ConvertToSI((double)EvapTemp, Params.Temperature, units);
            LiqTemp = LiqTemp == null ? null : (double?)UnitConversions.ConvertToSI((double)LiqTemp, Params.Temperature, units);
            Subcooling = Subcooling == null ? null : (double?)UnitConversions.ConvertToSI((double)Subcooling, Params.TempDiff, units);
            SuctGasReturn = SuctGasReturn == null ? null : (double?)UnitConversions.ConvertToSI((double)SuctGasReturn, Params.Temperature, units);
            SuctSuperheat = SuctSuperheat == null ? null : (double?)UnitConversions.ConvertToSI((double)SuctSuperheat, Params.TempDiff, units);
            UsefulSuperheat = UsefulSuperheat == null ? null : (double?)UnitConversions.ConvertToSI((double)UsefulSuperheat, Params.TempDiff, units);
            SystemPressureDrop = SystemPressureDrop == null ? null : (double?)UnitConversions.ConvertToSI((double)SystemPressureDrop, Params.PressureDiff, units);
            SystemCoolingCapacity = SystemCoolingCapacity == null ? null : (double?)UnitConversions.ConvertToSI((double)SystemCoolingCapacity, Params.Capacity, units);
        }

        /// <summary>
        /// Round the values in this Preset to reasonable values based on units.
        /// </summary>
        /// <param name="units">The units used to determine reasonable values</param>
        /// <remarks>
        /// Currently only rounds imperial values.
        /// </remarks>
        public void Round(MeasurementUnits units)
        {
            // Units other than imperial leave every value as it is.
            if (units == MeasurementUnits.Imperial)
            {
                // Each value is rounded to zero decimals with MidpointRounding.AwayFromZero, so
                // 2.5 becomes 3 and -2.5 becomes -3, where the default banker's rounding would
                // give 2 and -2. Pressures, the pressure drop and the cooling capacity are rounded
                // to whole units too.
                Ambient = Ambient == null ? null : (double?)Math.Round(((double)Ambient), 0, MidpointRounding.AwayFromZero);
                CondPressure = CondPressure == null ? null : (double?)Math.Round(((double)CondPressure), 0, MidpointRounding.AwayFromZero);
                CondTemp = CondTemp == null ? null : (double?)Math.Round(((double)CondTemp), 0, MidpointRounding.AwayFromZero);
                CoolGasTemp = CoolGasTemp == null ? null : (double?)Math.Round(((double)CoolGasTemp), 0, MidpointRounding.AwayFromZero);
                EvapPressure = EvapPressure == null ? null : (double?)Math.Round(((double)EvapPressure), 0, MidpointRounding.AwayFromZero);
                EvapTemp = EvapTemp == null ? null : (double?)Math.Round(((double)EvapTemp), 0, MidpointRounding.AwayFromZero);
                LiqTemp = LiqTemp == null ? null : (double?)Math.Round(((double)LiqTemp), 0, MidpointRounding.AwayFromZero);
                Subcooling = Subcooling == null ? null : (double?)Math.Round(((double)Subcooling), 0, MidpointRounding.AwayFromZero);
                SuctGasReturn = SuctGasReturn == null ? null : (double?)Math.Round(((double)SuctGasReturn), 0, MidpointRounding.AwayFromZero);
                SuctSuperheat = SuctSuperheat == null ? null : (double?)Math.Round(((double)SuctSuperheat), 0, MidpointRounding.AwayFromZero);
                UsefulSuperheat = UsefulSuperheat == null ? null : (double?)Math.Round(((double)UsefulSuperheat), 0, MidpointRounding.AwayFromZero);
                SystemPressureDrop = SystemPressureDrop == null ? null : (double?)Math.Round(((double)SystemPressureDrop), 0, MidpointRounding.AwayFromZero);
                SystemCoolingCapacity = SystemCoolingCapacity == null ? null : (double?)Math.Round(((double)SystemCoolingCapacity), 0, MidpointRounding.AwayFromZero);
            }
        }
    }
}
