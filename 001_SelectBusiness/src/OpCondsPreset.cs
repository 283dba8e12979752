/*
 * Holds a set of refrigeration operating conditions as nullable values, where null means the value
 * was not given. ConvertToUnits and ConvertFromUnits move fourteen of the numbers between SI and a
 * chosen unit system, and Round trims those same fourteen to whole numbers when the system is
 * Imperial. RoundedPreset chains the three calls on a copy, so it returns SI values that equal
 * whole imperial numbers and leaves the instance it was called on unchanged. The Use flags,
 * RequireDewPoint, the MT and LT values, FlashTankTemp, DeltaTHX and HXsh are never converted or
 * rounded.
 */
using System;
using Omu.ValueInjecter;

namespace SelectBusiness
{
    /// <summary>
    /// Marked serializable so instances can be written out by .NET serializers that check for this
    /// attribute.
    /// </summary>
    [Serializable]
    public class OpCondsPreset
    {
        public double? EvapTemp { get; set; }
        public double? EvapPressure { get; set; }
        /// <summary>
        /// These nullable flags are only stored here, and none of the three methods reads or
        /// changes them.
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
        public double? EvapCapacityMT { get; set; }
        public double? EvapCapacityLT { get; set; }
        public double? FlashTankTemp { get; set; }
        public double? EvapTempMT { get; set; }
        public double? EvapTempLT { get; set; }
        public double? FlashTankAbsPressure { get; set; }
        public double? DeltaTHX { get; set; }
        public double? HXsh { get; set; }

        public double? UsefulSuperheat { get; set; }

        public bool? UseAll { get; set; } 

        /// <summary>
        /// Unlike the other members this is a plain bool, so it is false unless set, and no
        /// conversion or rounding touches it.
        /// </summary>
        public bool RequireDewPoint { get; set; }

        /// <summary>
        /// Returns the preset as its rounded imperial values expressed back in SI, so a caller
        /// still works in SI after rounding.
        /// </summary>
        public OpCondsPreset RoundedPreset(SelectObjects.MeasurementUnits units)
        {
            // For any unit system other than Imperial, no rounding is done.
            if (units == SelectObjects.MeasurementUnits.Imperial)
            {
                // ValueInjecter copies the matching properties onto a fresh instance, so the
                // convert and round steps below change only the copy.
                var tempOpConds = (OpCondsPreset)new OpCondsPreset().InjectFrom(this);
                // The stored values are treated as SI, so this step turns them into imperial
                // numbers before they are rounded.
                tempOpConds.ConvertToUnits(SelectObjects.MeasurementUnits.Imperial);
                // For example, a temperature that converts to 37.5 becomes 38 here.
                tempOpConds.Round(SelectObjects.MeasurementUnits.Imperial);
                // Converting back gives the SI equivalent of the whole imperial number, which need
                // not be a whole number in SI.
                tempOpConds.ConvertFromUnits(SelectObjects.MeasurementUnits.Imperial);
                return tempOpConds;
            }
            else
            {
                // Returns this same instance, not a copy, so any change a caller makes to the
                // result also changes this preset.
                return this;
            }
        }

        /// <summary>
        /// Despite its name, this reads each value as SI and rewrites it in the given units by
        /// calling ConvertFromSI. It changes the object in place, so calling it twice converts
        /// twice.
        /// </summary>
        public void ConvertToUnits(SelectObjects.MeasurementUnits units)
        {
            // Null stays null, and any other value is converted as an absolute temperature.
            Ambient = Ambient == null ? null : (double?)UnitConversions.ConvertFromSI(Ambient.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            // Both absolute pressures, and the flash tank pressure below, are converted with the
            // EvapPressure parameter kind.
            CondPressure = CondPressure == null ? null : (double?)UnitConversions.ConvertFromSI(CondPressure.GetValueOrDefault(), SelectObjects.Params.EvapPressure, units);
            CondTemp = CondTemp == null ? null : (double?)UnitConversions.ConvertFromSI(CondTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            CoolGasTemp = CoolGasTemp == null ? null : (double?)UnitConversions.ConvertFromSI(CoolGasTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            EvapPressure = EvapPressure == null ? null : (double?)UnitConversions.ConvertFromSI(EvapPressure.GetValueOrDefault(), SelectObjects.Params.EvapPressure, units);
            EvapTemp = EvapTemp == null ? null : (double?)UnitConversions.ConvertFromSI(EvapTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            LiqTemp = LiqTemp == null ? null : (double?)UnitConversions.ConvertFromSI(LiqTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            // Subcooling, the two superheats and the pressure drop are differences, so they use
            // the TempDiff or PressureDiff kind and get no zero-point offset.
            Subcooling = Subcooling == null ? null : (double?)UnitConversions.ConvertFromSI(Subcooling.GetValueOrDefault(), SelectObjects.Params.TempDiff, units);
            SuctGasReturn = SuctGasReturn == null ? null : (double?)UnitConversions.ConvertFromSI(SuctGasReturn.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            SuctSuperheat = SuctSuperheat == null ? null : (double?)UnitConversions.ConvertFromSI(SuctSuperheat.GetValueOrDefault(), SelectObjects.Params.TempDiff, units);
            UsefulSuperheat = UsefulSuperheat == null ? null : (double?)UnitConversions.ConvertFromSI(UsefulSuperheat.GetValueOrDefault(), SelectObjects.Params.TempDiff, units);
            SystemPressureDrop = SystemPressureDrop == null ? null : (double?)UnitConversions.ConvertFromSI(SystemPressureDrop.GetValueOrDefault(), SelectObjects.Params.PressureDiff, units);
            // A property missing from this list keeps its value as it is, so the list must match
            // ConvertFromUnits and Round for a round trip to treat every value alike.
            SystemCoolingCapacity = SystemCoolingCapacity == null ? null : (double?)UnitConversions.ConvertFromSI(SystemCoolingCapacity.GetValueOrDefault(), SelectObjects.Params.Capacity, units);
            FlashTankAbsPressure = FlashTankAbsPressure == null ? null : (double?)UnitConversions.ConvertFromSI(FlashTankAbsPressure.GetValueOrDefault(), SelectObjects.Params.EvapPressure, units);
        }

        /// <summary>
        /// Does the reverse of ConvertToUnits through ConvertToSI, reading each value in the given
        /// units and writing it back as SI, with the same parameter kinds and null handling.
        /// </summary>
        public void ConvertFromUnits(SelectObjects.MeasurementUnits units)
        {
            Ambient = Ambient == null ? null : (double?)UnitConversions.ConvertToSI(Ambient.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            CondPressure = CondPressure == null ? null : (double?)UnitConversions.ConvertToSI(CondPressure.GetValueOrDefault(), SelectObjects.Params.EvapPressure, units);
            CondTemp = CondTemp == null ? null : (double?)UnitConversions.ConvertToSI(CondTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            CoolGasTemp = CoolGasTemp == null ? null : (double?)UnitConversions.ConvertToSI(CoolGasTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            EvapPressure = EvapPressure == null ? null : (double?)UnitConversions.ConvertToSI(EvapPressure.GetValueOrDefault(), SelectObjects.Params.EvapPressure, units);
            EvapTemp = EvapTemp == null ? null : (double?)UnitConversions.ConvertToSI(EvapTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            LiqTemp = LiqTemp == null ? null : (double?)UnitConversions.ConvertToSI(LiqTemp.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            Subcooling = Subcooling == null ? null : (double?)UnitConversions.ConvertToSI(Subcooling.GetValueOrDefault(), SelectObjects.Params.TempDiff, units);
            SuctGasReturn = SuctGasReturn == null ? null : (double?)UnitConversions.ConvertToSI(SuctGasReturn.GetValueOrDefault(), SelectObjects.Params.Temperature, units);
            SuctSuperheat = SuctSuperheat == null ? null : (double?)UnitConversions.ConvertToSI(SuctSuperheat.GetValueOrDefault(), SelectObjects.Params.TempDiff, units);
            UsefulSuperheat = UsefulSuperheat == null ? null : (double?)UnitConversions.ConvertToSI(UsefulSuperheat.GetValueOrDefault(), SelectObjects.Params.TempDiff, units);
            SystemPressureDrop = SystemPressureDrop == null ? null : (double?)UnitConversions.ConvertToSI(SystemPressureDrop.GetValueOrDefault(), SelectObjects.Params.PressureDiff, units);
            SystemCoolingCapacity = SystemCoolingCapacity == null ? null : (double?)UnitConversions.ConvertToSI(SystemCoolingCapacity.GetValueOrDefault(), SelectObjects.Params.Capacity, units);
            FlashTankAbsPressure = FlashTankAbsPressure == null ? null : (double?)UnitConversions.ConvertToSI(FlashTankAbsPressure.GetValueOrDefault(), SelectObjects.Params.EvapPressure, units);

        }

        /// <summary>
        /// Rounds the same fourteen values to zero decimals in place. It expects them to be in
        /// imperial units already, as RoundedPreset arranges.
        /// </summary>
        public void Round(SelectObjects.MeasurementUnits units)
        {
            // Calls made with any other unit system leave every value unchanged.
            if (units == SelectObjects.MeasurementUnits.Imperial)
            {
                // AwayFromZero sends halves outward, so 2.5 becomes 3 and -2.5 becomes -3, where
                // the default banker's rounding would give 2 and -2.
                Ambient = Ambient == null ? null : (double?)Math.Round(Ambient.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                CondPressure = CondPressure == null ? null : (double?)Math.Round(CondPressure.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                CondTemp = CondTemp == null ? null : (double?)Math.Round(CondTemp.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                CoolGasTemp = CoolGasTemp == null ? null : (double?)Math.Round(CoolGasTemp.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                EvapPressure = EvapPressure == null ? null : (double?)Math.Round(EvapPressure.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                EvapTemp = EvapTemp == null ? null : (double?)Math.Round(EvapTemp.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                LiqTemp = LiqTemp == null ? null : (double?)Math.Round(LiqTemp.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                Subcooling = Subcooling == null ? null : (double?)Math.Round(Subcooling.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                SuctGasReturn = SuctGasReturn == null ? null : (double?)Math.Round(SuctGasReturn.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                SuctSuperheat = SuctSuperheat == null ? null : (double?)Math.Round(SuctSuperheat.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                UsefulSuperheat = UsefulSuperheat == null ? null : (double?)Math.Round(UsefulSuperheat.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                SystemPressureDrop = SystemPressureDrop == null ? null : (double?)Math.Round(SystemPressureDrop.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                SystemCoolingCapacity = SystemCoolingCapacity == null ? null : (double?)Math.Round(SystemCoolingCapacity.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
                // This value is rounded as an imperial pressure, like the other two absolute
                // pressures.
                FlashTankAbsPressure = FlashTankAbsPressure == null ? null : (double?)Math.Round(FlashTankAbsPressure.GetValueOrDefault(), 0, MidpointRounding.AwayFromZero);
            }
        }
    }
}
