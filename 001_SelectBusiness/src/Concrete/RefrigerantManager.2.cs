/*
 * Converts between temperature and pressure for a refrigerant looked up by index, and between
 * related quantities: condensing dew and bubble points, suction gas return and superheat, and
 * liquid temperature and subcooling. Each public method that looks up a refrigerant follows the
 * same path. It fetches the refrigerant from the injected select data manager, converts its inputs
 * to SI with UnitConversions.ConvertToSI, evaluates the refrigerant's property calls in SI, and
 * converts the result back to the caller's units with ConvertFromSI. When the lookup returns null,
 * each of these methods returns its first numeric input unchanged, still in the caller's units.
 * The only shared state is the data manager reference assigned in the constructor.
 */
using SelectBusiness.SelectObjects;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;

namespace SelectBusiness.Concrete
{
    public class RefrigerantManager : IRefrigerantManager
    {
        /// <summary>
        /// Assigned only in the constructor and read by every refrigerant lookup; no refrigerant is
        /// cached, so each call performs a fresh lookup by index.
        /// </summary>
        private ISelectDataManager _selectData;

        /// <summary>
        /// Setting up Select data manager through dependency injection
        /// </summary>
        /// <param name="selectDataManager"></param>
        public RefrigerantManager(ISelectDataManager selectDataManager)
        {
            _selectData = selectDataManager;
        }

        /// <summary>
        /// Converts temperature to pressure for the selected refrigerant
        /// </summary>
        /// <param name="refrigerantIndex">Refrigerant index</param>
        /// <param name="temp">Temperature to convert</param>
        /// <param name="units">English or SI</param>
        /// <returns>Pressure value</returns>
        public double TempToPressureForRefrigerant(int refrigerantIndex, double temp, MeasurementUnits units, bool isTempDew)
        {            
            // The temperature is converted to SI before either property call, and every call below
            // works in SI.
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                double value;
                // Picks between the dew-line call p1_p_D and the bubble-line call p1_p_B; this is
                // the only pressure conversion here that lets the caller choose the bubble line.
                if (isTempDew)
                {
                    // use dew line
                    value = refrigerant.p1_p_D(UnitConversions.ConvertToSI(temp, Params.Temperature, units));
                }
                else
                {
                    // use bubble line
                    value = refrigerant.p1_p_B(UnitConversions.ConvertToSI(temp, Params.Temperature, units));
                }

                // Pressures are converted back with the Params.EvapPressure kind; the other
                // methods here do the same for condensing pressures.
                return UnitConversions.ConvertFromSI(value, Params.EvapPressure, units);
            }
            else
            {
                // With no refrigerant the input temperature is returned as given, so the caller
                // receives a temperature rather than a pressure.
                return temp;
            }
            
        }

        /// <summary>
        /// Converts pressure to temperature for the selected refrigerant
        /// </summary>
        /// <param name="refrigerantIndex">Refrigerant index</param>
        /// <param name="pressure">Pressure to convert</param>
        /// <param name="units">English or SI</param>
        /// <returns>Temperature value</returns>
        public double PressureToTempForRefrigerant(int refrigerantIndex, double pressure, MeasurementUnits units, bool isTempDew)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                double value;
                // Mirrors the dew and bubble choice in TempToPressureForRefrigerant, using p1_t_D
                // or p1_t_B on the SI pressure.
                if (isTempDew) 
                {
                    // use dew line
                    value = refrigerant.p1_t_D(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units));
                }
                else 
                {
                    // use bubble line
                    value = refrigerant.p1_t_B(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units));
                }

                return UnitConversions.ConvertFromSI(value, Params.Temperature, units);
            }
            else
            {
                return pressure;
            }            
        }

        /// <summary>
        /// Without isMidPoint this always uses the dew line. With isMidPoint the SI temperature
        /// goes to the single-argument getPressFromMid overload, which reports its result through
        /// an out parameter.
        /// </summary>
        public double CondTempToPressureForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                double value;
                if (isMidPoint)
                {
                    // Only the out value is used; any return value of getPressFromMid is ignored.
                    refrigerant.getPressFromMid(UnitConversions.ConvertToSI(temp, Params.Temperature, units), out value);
                    return UnitConversions.ConvertFromSI(value, Params.EvapPressure, units);
                }

                return UnitConversions.ConvertFromSI(refrigerant.p1_p_D(UnitConversions.ConvertToSI(temp, Params.Temperature, units)), Params.EvapPressure, units);
            }
            return temp;
        }

        /// <summary>
        /// Inverse of CondTempToPressureForRefrigerant: the mid-point path uses getMidFromPress,
        /// and the other path uses the dew-line temperature p1_t_D.
        /// </summary>
        public double CondPressureToTempForRefrigerant(int refrigerantIndex, double pressure, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                double value;
                if (isMidPoint)
                {
                    refrigerant.getMidFromPress(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units), out value);
                    return UnitConversions.ConvertFromSI(value, Params.Temperature, units);
                }

                return UnitConversions.ConvertFromSI(refrigerant.p1_t_D(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units)), Params.Temperature, units);
            }
            return pressure;
        }

        /// <param name="refrigerantIndex">Refrigerant index</param>
        /// <param name="temp">Condensing dew point temperature</param>
        /// <param name="units">English or SI</param>
        /// <returns>Condensing bubble point Temperature</returns>
        public double CondDewToBubbleForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units)
        {
            // The refrigerant is fetched here for the null check and the bubble call.
            // CondTempToPressureForRefrigerant fetches it again, so each call performs two
            // lookups.
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                // The pressure comes back in the caller's units, which is why the next line
                // converts it to SI again before reading the bubble-line temperature. Trace: temp
                // in caller units, then pressure in caller units, then SI pressure, then SI bubble
                // temperature, then caller units.
                double pressure = CondTempToPressureForRefrigerant(refrigerantIndex, temp, isMidPoint, units);
                return UnitConversions.ConvertFromSI(refrigerant.p1_t_B(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units)), Params.Temperature, units);
            }
            else
            {
                return temp;
            }
        }

        /// <summary>
        /// Works the other way from CondDewToBubbleForRefrigerant without a unit round trip: the
        /// bubble-line pressure stays in SI and is fed straight to getMidFromPress or p1_t_D.
        /// </summary>
        public double CondBubbleToDewForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                double basePressure = refrigerant.p1_p_B(UnitConversions.ConvertToSI(temp, Params.Temperature, units));

                if (isMidPoint)
                {
                    double value;

                    refrigerant.getMidFromPress(basePressure, out value);

                    return UnitConversions.ConvertFromSI(value, Params.Temperature, units);
                }

                return UnitConversions.ConvertFromSI(refrigerant.p1_t_D(basePressure), Params.Temperature, units);
            }

            return temp;
        }

        /// <summary>
        /// condTemp and subcooling are used only on the mid-point path; without isMidPoint the
        /// result is simply the dew-line pressure of evapTemp.
        /// </summary>
        public double EvapTempToPressureForRefrigerant(int refrigerantIndex, double evapTemp, double condTemp, double subcooling, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                // ignore receives the second output of the three-argument getPressFromMid, which
                // this method discards.
                double value, ignore;
                if (isMidPoint)
                {
                    refrigerant.getPressFromMid(UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units),
                        UnitConversions.ConvertToSI(condTemp, Params.Temperature, units),
                        UnitConversions.ConvertToSI(subcooling, Params.TempDiff, units),
                        out value, out ignore);
                    return UnitConversions.ConvertFromSI(value, Params.EvapPressure, units);
                }

                return UnitConversions.ConvertFromSI(refrigerant.p1_p_D(UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units)), Params.EvapPressure, units);
            }
            return evapTemp;
        }

        /// <summary>
        /// As in EvapTempToPressureForRefrigerant, condPressure and subcooling matter only when
        /// isMidPoint is true. condPressure is converted with the same Params.EvapPressure kind as
        /// evapPressure.
        /// </summary>
        public double EvapPressureToTempForRefrigerant(int refrigerantIndex, double evapPressure, double condPressure, double subcooling, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                if (isMidPoint)
                {
                    double retTemp, ignore;
                    refrigerant.getMidFromPress(UnitConversions.ConvertToSI(evapPressure, Params.EvapPressure, units),
                        UnitConversions.ConvertToSI(condPressure, Params.EvapPressure, units),
                        UnitConversions.ConvertToSI(subcooling, Params.TempDiff, units),
                        out retTemp, out ignore);
                    return UnitConversions.ConvertFromSI(retTemp, Params.Temperature, units);
                }

                return UnitConversions.ConvertFromSI(refrigerant.p1_t_D(UnitConversions.ConvertToSI(evapPressure, Params.EvapPressure, units)), Params.Temperature, units);
            }
            return evapPressure;
        }

        /// <param name="refrigerantIndex">Refrigerant index</param>
        /// <param name="sgr">Suction gas return temperature</param>
        /// <param name="evap">Evaporating temperature</param>
        /// <param name="evapIsTemp">Parameter to determine whether evap parameter is the evaporating temperature or the evaporating pressure</param>
        /// <param name="units">English or SI</param>
        /// <returns>Suction gas return temperature converted to Superheat for the selected refrigerant</returns>
        public double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units)
        {
            // Forwards with slpd set to 0, so the evaporating temperature is used without
            // adjustment.
            return SgrToSuperheatForRefrigerant(refrigerantIndex, sgr, evap, evapIsTemp, units, 0);
        }

        /// <summary>
        /// Superheat is computed as sgr minus (evap minus slpd), all in SI, and returned as a
        /// temperature difference. Example: sgr 10 °C, evap -5 °C and slpd 0 give 15; with slpd 2
        /// the bracket becomes -7, giving 17.
        /// </summary>
        public double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units, double slpd)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                // After this branch evap always holds an SI temperature. A pressure input is
                // turned into its dew-line temperature, so the ConvertToSI call inside p1_t_D uses
                // the pressure kind.
                if (evapIsTemp == false)
                    evap = refrigerant.p1_t_D(UnitConversions.ConvertToSI(evap, Params.EvapPressure, units));
                else
                    evap = UnitConversions.ConvertToSI(evap, Params.Temperature, units);

                sgr = UnitConversions.ConvertToSI(sgr, Params.Temperature, units);
                return UnitConversions.ConvertFromSI(sgr - (evap - slpd), Params.TempDiff, units);
            }
            return sgr;
        }

        /// <summary>
        /// The second argument, named sgr here, is forwarded as the superheat of the six-argument
        /// overload, with slpd set to 0.
        /// </summary>
        public double SuperheatToSgrForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units)
        {
            return SuperheatToSgrForRefrigerant(refrigerantIndex, sgr, evap, evapIsTemp, units, 0);
        }

        /// <summary>
        /// Inverse of SgrToSuperheatForRefrigerant: sgr is computed as superheat plus (evap minus
        /// slpd) and returned as an absolute temperature. Example: superheat 15, evap -5 °C and
        /// slpd 0 give 10 °C, matching the forward example.
        /// </summary>
        public double SuperheatToSgrForRefrigerant(int refrigerantIndex, double superheat, double evap, bool evapIsTemp, MeasurementUnits units, double slpd)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                if (evapIsTemp == false)
                    evap = refrigerant.p1_t_D(UnitConversions.ConvertToSI(evap, Params.EvapPressure, units));
                else
                    evap = UnitConversions.ConvertToSI(evap, Params.Temperature, units);

                superheat = UnitConversions.ConvertToSI(superheat, Params.TempDiff, units);
                return UnitConversions.ConvertFromSI(superheat + (evap - slpd), Params.Temperature, units);
            }
            return superheat;
        }

        /// <summary>
        /// cond may be a temperature or a pressure. Whichever one is missing is derived from the
        /// dew line, so both values are available for the transcritical test.
        /// </summary>
        public double LiqTempToSubcoolingForRefrigerant(int refrigerantIndex, double liqTemp, double cond, bool condIsTemp, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                liqTemp = UnitConversions.ConvertToSI(liqTemp, Params.Temperature, units);

                double temp;
                double press;

                if (condIsTemp)
                {
                    temp = UnitConversions.ConvertToSI(cond, Params.Temperature, units);
                    press = refrigerant.p1_p_D(temp);
                }
                else
                {
                    press = UnitConversions.ConvertToSI(cond, Params.EvapPressure, units);
                    temp = refrigerant.p1_t_D(press);
                }

                double condTemp = 0;
                // The reference condensing temperature is the dew temperature when glide is 'N' or
                // the state is transcritical. Otherwise it is the bubble-line temperature at the
                // same pressure, so subcooling is measured from the bubble point.
                if (refrigerant.glide == 'N' || IsTranscrit(refrigerant, temp, press))
                {
                    condTemp = temp;
                }
                else
                {
                    condTemp = refrigerant.p1_t_B(press);
                }

                // A transcritical state yields 0, returned without unit conversion. Otherwise, for
                // example, a reference of 40 °C and a liquid temperature of 35 °C give a
                // subcooling of 5.
                if (!IsTranscrit(refrigerant, temp, press))
                {
                    return UnitConversions.ConvertFromSI(condTemp - liqTemp, Params.TempDiff, units);
                }
                return 0;
            }
            // The original liqTemp is returned, since the SI conversion above happens only after a
            // refrigerant is found.
            return liqTemp;
        }

        /// <summary>
        /// Inverse of LiqTempToSubcoolingForRefrigerant: the condensing state and the reference
        /// temperature are chosen the same way, and the liquid temperature is the reference minus
        /// the subcooling.
        /// </summary>
        public double SubcoolingToLiqTempForRefrigerant(int refrigerantIndex, double subcooling, double cond, bool condIsTemp, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if (refrigerant != null)
            {
                subcooling = UnitConversions.ConvertToSI(subcooling, Params.TempDiff, units);

                double temp;
                double press;

                if (condIsTemp)
                {
                    temp = UnitConversions.ConvertToSI(cond, Params.Temperature, units);
                    press = refrigerant.p1_p_D(temp);
                }
                else
                {
                    press = UnitConversions.ConvertToSI(cond, Params.EvapPressure, units);
                    temp = refrigerant.p1_t_D(press);
                }

                double condTemp = 0;
                if (refrigerant.glide == 'N' || IsTranscrit(refrigerant, temp, press))
                {
                    condTemp = temp;
                }
                else
                {
                    condTemp = refrigerant.p1_t_B(press);
                }

                // In the transcritical case the liquid temperature is not derived from subcooling;
                // a fixed 35 in SI is returned, converted to the requested units.
                if (!IsTranscrit(refrigerant, temp, press))
		        {
                    // Example: a bubble-point reference of 40 °C with a subcooling of 5 gives a
                    // liquid temperature of 35 °C.
                    return UnitConversions.ConvertFromSI(condTemp - subcooling, Params.Temperature, units);
                }
                return UnitConversions.ConvertFromSI(35, Params.Temperature, units);
            }
            return subcooling;
        }

        /// <summary>
        /// Returns true only for a refrigerant with isCO2 set whose temperature exceeds critTemp or
        /// whose pressure exceeds critPress. Both comparisons are strict, so values exactly at the
        /// critical point count as subcritical. Every caller passes SI values.
        /// </summary>
        private bool IsTranscrit(Refrigerant refrig, double condTemp, double condPressure)
        {
            return refrig.isCO2 && (condTemp > refrig.critTemp || condPressure > refrig.critPress);
        }
    }
}
