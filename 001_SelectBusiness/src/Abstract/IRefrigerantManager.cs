/*
 * Declares refrigerant property conversions; each picks the refrigerant by integer index and takes
 * a MeasurementUnits value. Methods come in opposite pairs: temperature and pressure, condensing
 * dew and bubble, superheat and sgr, and subcooling and liquid temperature.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    public interface IRefrigerantManager
    {
        double TempToPressureForRefrigerant(int refrigerantIndex, double temp, MeasurementUnits units, bool isDew);

        double PressureToTempForRefrigerant(int refrigerantIndex, double pressure, MeasurementUnits units, bool isDew);

        /// <summary>
        /// Condensing conversions take an isMidPoint flag, while the plain temperature and pressure
        /// pair above takes isDew instead.
        /// </summary>
        double CondTempToPressureForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units);

        double CondPressureToTempForRefrigerant(int refrigerantIndex, double pressure, bool isMidPoint, MeasurementUnits units);

        double CondDewToBubbleForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units);

        double CondBubbleToDewForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units);

        /// <summary>
        /// Evaporating conversions also need a condensing value and a subcooling, so callers must
        /// supply both alongside the evaporating input.
        /// </summary>
        double EvapTempToPressureForRefrigerant(int refrigerantIndex, double evapTemp, double condTemp, double subcooling, bool isMidPoint, MeasurementUnits units);

        double EvapPressureToTempForRefrigerant(int refrigerantIndex, double evapPressure, double condPressure, double subcooling, bool isMidPoint, MeasurementUnits units);

        /// <summary>
        /// evapIsTemp states whether evap holds a temperature or a pressure; the overloads with
        /// slpd take one more double input.
        /// </summary>
        double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units);

        double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units, double slpd);

        double SuperheatToSgrForRefrigerant(int refrigerantIndex, double superheat, double evap, bool evapIsTemp, MeasurementUnits units);

        double SuperheatToSgrForRefrigerant(int refrigerantIndex, double superheat, double evap, bool evapIsTemp, MeasurementUnits units, double slpd);

        /// <summary>
        /// condIsTemp plays the same role for the cond argument in the subcooling and liquid
        /// temperature pair.
        /// </summary>
        double LiqTempToSubcoolingForRefrigerant(int refrigerantIndex, double liqTemp, double cond, bool condIsTemp, MeasurementUnits units);

        double SubcoolingToLiqTempForRefrigerant(int refrigerantIndex, double subcooling, double cond, bool condIsTemp, MeasurementUnits units);
    }
}
