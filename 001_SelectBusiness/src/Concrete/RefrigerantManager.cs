/*
 * Converts refrigerant state values in the caller's measurement units: temperature to pressure and
 * back, suction gas temperature to superheat and back, and liquid temperature to subcooling and
 * back. Each public method looks up a Refrigerant by index through the injected data manager,
 * converts its inputs to SI with UnitConversions, calls the refrigerant's property routines, and
 * converts the SI result back to the caller's units. When the lookup returns null, every method
 * returns its main input unchanged and unconverted. Several conversions switch between a midpoint
 * path and a p1_t_D/p1_p_D path, and the liquid-side conversions treat CO2 above its critical
 * point separately through IsTranscrit.
 */
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Concrete {
    public class RefrigerantManager : IRefrigerantManager {
        /// <summary>
        /// Source of the Refrigerant for every conversion; each call looks the refrigerant up again
        /// by index, and the class keeps no other state between calls.
        /// </summary>
        ISelectDataManager _selectData;

        public RefrigerantManager(ISelectDataManager selectDataManager) {
            _selectData = selectDataManager;
        }

        #region Refrigerant Conversions

        /// <summary>
        /// isTempDew selects p1_p_D, otherwise p1_p_B; either one receives the temperature already
        /// converted to SI, and the SI pressure is converted back under Params.EvapPressure.
        /// </summary>
        public double TempToPressureForRefrigerant(int refrigerantIndex, double temp, MeasurementUnits units, bool isTempDew) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                double pressure;

                if(isTempDew) {
                    pressure = refrigerant.p1_p_D(UnitConversions.ConvertToSI(temp, Params.Temperature, units));
                }
                else {
                    pressure = refrigerant.p1_p_B(UnitConversions.ConvertToSI(temp, Params.Temperature, units));
                }

                return UnitConversions.ConvertFromSI(pressure, Params.EvapPressure, units);
            }

            // An unknown index gives back the input temperature as it came in, with no conversion
            // to pressure or units.
            return temp;
        }

        //Pressure comes in, a temperature is returned
        public double PressureToTempForRefrigerant(int refrigerantIndex, double pressure, MeasurementUnits units, bool isTempDew) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                double temp;

                if(isTempDew) {
                    temp = refrigerant.p1_t_D(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units));
                }
                else {
                    temp = refrigerant.p1_t_B(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units));

                }
                return UnitConversions.ConvertFromSI(temp, Params.Temperature, units);
            }
            return pressure;
        }

        //Temperature comes in, a pressure is returned
        public double CondTempToPressureForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                if(isMidPoint) {
                    double pressure;
                    refrigerant.getPressFromMid(UnitConversions.ConvertToSI(temp, Params.Temperature, units), out pressure);

                    return UnitConversions.ConvertFromSI(pressure, Params.EvapPressure, units);
                }
                else {
                    return UnitConversions.ConvertFromSI(refrigerant.p1_p_D(UnitConversions.ConvertToSI(temp, Params.Temperature, units)), Params.EvapPressure, units);
                }
            }

            return temp;
        }

        //Pressure comes in, a temperature is returned
        public double CondPressureToTempForRefrigerant(int refrigerantIndex, double pressure, bool isMidPoint, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                if(isMidPoint) {
                    double temp;
                    refrigerant.getMidFromPress(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units), out temp);

                    return UnitConversions.ConvertFromSI(temp, Params.Temperature, units);
                }
                else {
                    return UnitConversions.ConvertFromSI(refrigerant.p1_t_D(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units)), Params.Temperature, units);

                }
            }

            return pressure;
        }

        //Will return the bubble temperature given a dew temp on the condenser
        //Input a temperature, output a temperature
        public double CondDewToBubbleForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                // This call returns the pressure already in the caller's units and looks the
                // refrigerant up a second time, so the next line has to convert it back to SI
                // before p1_t_B; passing it straight through would feed a non-SI pressure to the
                // property routine.
                double pressure = CondTempToPressureForRefrigerant(refrigerantIndex, temp, isMidPoint, units);
                return UnitConversions.ConvertFromSI(refrigerant.p1_t_B(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units)), Params.Temperature, units);
            }

            return temp;
        }

        //Input a temperature, output a temperature
        public double CondBubbleToDewForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                // The pressure from p1_p_B is already in SI, so it goes straight into
                // getMidFromPress or p1_t_D with no further conversion.
                double pressure = refrigerant.p1_p_B(UnitConversions.ConvertToSI(temp, Params.Temperature, units));

                if(isMidPoint) {
                    double newTemp;
                    refrigerant.getMidFromPress(pressure, out newTemp);

                    return UnitConversions.ConvertFromSI(newTemp, Params.Temperature, units);
                }
                else {
                    return UnitConversions.ConvertFromSI(refrigerant.p1_t_D(pressure), Params.Temperature, units);
                }
            }

            return temp;
        }

        //Evaporator temp in, evaporator pressure out
        public double EvapTempToPressureForRefrigerant(int refrigerantIndex, double evapTemp, double condTemp, double subcooling, bool isMidPoint, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if(refrigerant != null) {
                if(isMidPoint) {
                    double pressure, min;
                    // The min output is received but not used.
                    refrigerant.getPressFromMid(UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units), UnitConversions.ConvertToSI(condTemp, Params.Temperature, units), UnitConversions.ConvertToSI(subcooling, Params.TempDiff, units), out pressure, out min);

                    return UnitConversions.ConvertFromSI(pressure, Params.EvapPressure, units);
                }
                else {
                    return UnitConversions.ConvertFromSI(refrigerant.p1_p_D(UnitConversions.ConvertToSI(evapTemp, Params.Temperature, units)), Params.EvapPressure, units);
                }
            }

            return evapTemp;
        }

        /// <summary>
        /// Same shape as EvapTempToPressureForRefrigerant in reverse: condPressure and subcooling
        /// only reach the midpoint getMidFromPress call, and its min output is discarded.
        /// </summary>
        public double EvapPressureToTempForRefrigerant(int refrigerantIndex, double evapPressure, double condPressure, double subcooling, bool isMidPoint, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            if(refrigerant != null) {
                if(isMidPoint) {
                    double temp, min;
                    refrigerant.getMidFromPress(UnitConversions.ConvertToSI(evapPressure, Params.EvapPressure, units), UnitConversions.ConvertToSI(condPressure, Params.EvapPressure, units), UnitConversions.ConvertToSI(subcooling, Params.TempDiff, units), out temp, out min);

                    return UnitConversions.ConvertFromSI(temp, Params.Temperature, units);
                }
                else {
                    return UnitConversions.ConvertFromSI(refrigerant.p1_t_D(UnitConversions.ConvertToSI(evapPressure, Params.EvapPressure, units)), Params.Temperature, units);
                }
            }

            return (evapPressure);
        }


        #endregion

        #region Superheat to SGR Conversions
        /// <summary>
        /// Forwards to the six-argument overload with slpd 0.
        /// </summary>
        public double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units) {
            //call the other overload, used for a transcritical compressor (to reduce number of overloads)
            return SgrToSuperheatForRefrigerant(refrigerantIndex, sgr, evap, evapIsTemp, units, 0);
        }

        /// <summary>
        /// Computes superheat as sgr minus (evap minus slpd), everything in SI. When evapIsTemp is
        /// false, evap is a pressure and p1_t_D turns it into a temperature. Example with slpd 0:
        /// sgr 10 °C and evap −10 °C give 10 − (−10) = 20 K; with slpd 2 the same inputs give 10 −
        /// (−12) = 22 K.
        /// </summary>
        public double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units, double slpd) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                //convert what's needed to SI
                if(!evapIsTemp) {
                    //if evap is pressure, get temperature from it
                    evap = refrigerant.p1_t_D(UnitConversions.ConvertToSI(evap, Params.EvapPressure, units));
                }
                else {
                    //otherwise convert the temperature into SI
                    evap = UnitConversions.ConvertToSI(evap, Params.Temperature, units);
                }

                // sgr is an absolute temperature, so it is converted under Params.Temperature,
                // while the difference below is returned under Params.TempDiff.
                sgr = UnitConversions.ConvertToSI(sgr, Params.Temperature, units);

                return UnitConversions.ConvertFromSI(sgr - (evap - slpd), Params.TempDiff, units);
            }

            return sgr;
        }


        /// <summary>
        /// Forwards to the six-argument overload with slpd 0; the value passed as sgr here is
        /// received there as superheat.
        /// </summary>
        public double SuperheatToSgrForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units) {
            //call the other overload, used for a transcritical compressor (to reduce number of overloads)
            return SuperheatToSgrForRefrigerant(refrigerantIndex, sgr, evap, evapIsTemp, units, 0);
        }

        /// <summary>
        /// Inverse of SgrToSuperheatForRefrigerant: sgr = superheat + (evap − slpd). Example with
        /// slpd 0: superheat 20 K and evap −10 °C give 10 °C. Superheat is converted as a
        /// temperature difference and the result as an absolute temperature.
        /// </summary>
        public double SuperheatToSgrForRefrigerant(int refrigerantIndex, double superheat, double evap, bool evapIsTemp, MeasurementUnits units, double slpd) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                //convert what's needed to SI
                if(!evapIsTemp) {
                    //if evap is pressure, get temperature from it
                    evap = refrigerant.p1_t_D(UnitConversions.ConvertToSI(evap, Params.EvapPressure, units));
                }
                else {
                    //otherwise convert the temperature into SI
                    evap = UnitConversions.ConvertToSI(evap, Params.Temperature, units);
                }

                superheat = UnitConversions.ConvertToSI(superheat, Params.TempDiff, units);

                return UnitConversions.ConvertFromSI(superheat + (evap - slpd), Params.Temperature, units);
            }

            return superheat;
        }

        #endregion

        #region Subcooling to Liquid Temperature
        /// <summary>
        /// Subcooling is the reference condensing temperature minus the liquid temperature.
        /// Example: a refrigerant with glide 'N', condensing at 40 °C, liquid at 35 °C gives 5 K.
        /// </summary>
        public double LiqTempToSubcoolingForRefrigerant(int refrigerantIndex, double liqTemp, double cond, bool condIsTemp, bool computeForTL, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                //convert the liquid temp to SI first
                liqTemp = UnitConversions.ConvertToSI(liqTemp, Params.Temperature, units);

                double condensingTempInSi, condensingPressureInSi;
                if(condIsTemp) {
                    condensingTempInSi = UnitConversions.ConvertToSI(cond, Params.Temperature, units);
                    condensingPressureInSi = refrigerant.p1_p_D(condensingTempInSi);
                }
                else {
                    condensingPressureInSi = UnitConversions.ConvertToSI(cond, Params.EvapPressure, units);
                    condensingTempInSi = refrigerant.p1_t_D(condensingPressureInSi);
                }

                double condensingTempToCompare = 0;

                // The reference is the condensing temperature itself when glide is 'N' or when
                // computeForTL is set and the state is transcritical; otherwise it is p1_t_B of
                // the condensing pressure. With computeForTL false the transcritical test is
                // skipped, so a refrigerant whose glide is not 'N' always uses p1_t_B.
                if(refrigerant.glide == 'N' || (computeForTL && IsTranscrit(refrigerant, condensingTempInSi, condensingPressureInSi))) {
                    condensingTempToCompare = condensingTempInSi;
                }
                else {
                    condensingTempToCompare = refrigerant.p1_t_B(condensingPressureInSi);
                }

                if(computeForTL) {
                    if(!IsTranscrit(refrigerant, condensingTempInSi, condensingPressureInSi)) {
                        return UnitConversions.ConvertFromSI(condensingTempToCompare - liqTemp, Params.TempDiff, units);
                    }
                    else {
                        // Transcritical state with computeForTL set reports zero subcooling,
                        // whatever the liquid temperature.
                        return 0;
                    }
                }
                else {
                    return UnitConversions.ConvertFromSI(condensingTempToCompare - liqTemp, Params.TempDiff, units);
                }
            }

            return liqTemp;
        }

        /// <summary>
        /// Defaults computeForTL to true.
        /// </summary>
        public double LiqTempToSubcoolingForRefrigerant(int refrigerantIndex, double liqTemp, double cond, bool condIsTemp, MeasurementUnits units) {
            return LiqTempToSubcoolingForRefrigerant(refrigerantIndex, liqTemp, cond, condIsTemp, true, units);
        }

        /// <summary>
        /// Inverse of LiqTempToSubcoolingForRefrigerant: liquid temperature = reference condensing
        /// temperature minus subcooling, with the reference chosen by the same glide and
        /// transcritical rule. Example: reference 40 °C and subcooling 5 K give 35 °C.
        /// </summary>
        public double SubcoolingToLiqTempForRefrigerant(int refrigerantIndex, double subcooling, double cond, bool condIsTemp, bool computeForTL, MeasurementUnits units) {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if(refrigerant != null) {
                subcooling = UnitConversions.ConvertToSI(subcooling, Params.TempDiff, units);

                double condensingTempInSi, condensingPressureInSi;
                if(condIsTemp) {
                    condensingTempInSi = UnitConversions.ConvertToSI(cond, Params.Temperature, units);
                    condensingPressureInSi = refrigerant.p1_p_D(condensingTempInSi);
                }
                else {
                    condensingPressureInSi = UnitConversions.ConvertToSI(cond, Params.EvapPressure, units);
                    condensingTempInSi = refrigerant.p1_t_D(condensingPressureInSi);
                }

                double condensingTempToCompare = 0;

                //init value
                if(refrigerant.glide == 'N' || (computeForTL && IsTranscrit(refrigerant, condensingTempInSi, condensingPressureInSi))) {
                    condensingTempToCompare = condensingTempInSi;
                }
                else {
                    condensingTempToCompare = refrigerant.p1_t_B(condensingPressureInSi);
                }

                if(computeForTL) {
                    if(!IsTranscrit(refrigerant, condensingTempInSi, condensingPressureInSi)) {
                        return UnitConversions.ConvertFromSI(condensingTempToCompare - subcooling, Params.Temperature, units);
                    }
                    else {
                        // For transcritical CO2 a fixed liquid temperature is returned,
                        // converted to the caller's units.
                        return UnitConversions.ConvertFromSI(35, Params.Temperature, units);
                    }
                }
                else {
                    return UnitConversions.ConvertFromSI(condensingTempToCompare - subcooling, Params.Temperature, units);
                }
            }

            return subcooling;
        }

        /// <summary>
        /// Defaults computeForTL to true.
        /// </summary>
        public double SubcoolingToLiqTempForRefrigerant(int refrigerantIndex, double subcooling, double cond, bool condIsTemp, MeasurementUnits units) {
            return SubcoolingToLiqTempForRefrigerant(refrigerantIndex, subcooling, cond, condIsTemp, true, units);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// True only for a CO2 refrigerant whose condensing temperature or pressure is strictly
        /// above the critical value; either one is enough, and a value exactly at the critical
        /// point does not count.
        /// </summary>
        private bool IsTranscrit(Refrigerant refrig, double condTemp, double condPressure) {
            return (refrig.isCO2) && (condTemp > refrig.critTemp || condPressure > refrig.critPress);
        }
        #endregion
    }
}
