/*
 * Converts refrigeration values between SI and the Imperial or KCal unit systems, and supplies the
 * unit label for each converted value. ConvertFromSI and ConvertToSI switch on the same Params
 * groups and apply reciprocal factors, so a value taken out to a display system and back returns
 * to about its starting figure. GetUnitForParam uses the same grouping to pick a label from the
 * private lookup tables. Parameters named in no case pass through both converters unchanged.
 * ConvertCapacityUnit chains the two converters, and the last helpers relate supply frequency,
 * drive frequency and shaft speed; every member is static and no state is kept between calls.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace SelectBusiness
{
    public static class UnitConversions
    {
        /// <summary>
        /// Scales an SI value into conversionUnits according to the quantity dataParam names; the
        /// factors match the labels GetUnitForParam gives the same pair. Groups whose branch tests
        /// only for Imperial return dataValue unchanged for KCal, so temperatures, pressures and
        /// the other single-branch groups read the same in KCal as in SI.
        /// </summary>
        public static double ConvertFromSI(double dataValue, Params dataParam, MeasurementUnits conversionUnits)
        {
            double outputValue;
            switch (dataParam)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                case Params.MinCoolingCapacity:
                case Params.MaxCoolingCapacity:
                case Params.DeSuperheaterCapacity:
                    // Any MeasurementUnits value other than Imperial and KCal, not only SI, lands
                    // in the default branch and is returned unscaled.
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            // kW to kBtu/h: 1 kW is 3.41214 kBtu/h, so 10 kW becomes 34.1214
                            // kBtu/h.
                            outputValue = dataValue * 3.41214;
                            break;
                        case MeasurementUnits.KCal:
                            // kW to MCal/h: 10 kW becomes 8.596 MCal/h.
                            outputValue = dataValue * 0.8596;
                            break;
                        default:
                            // SI
                            outputValue = dataValue;
                            break;

                    }
                    break;
                case Params.COP:
                case Params.HeatingCOP:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // The SI ratio has no unit; multiplying by 3.41214 expresses it as Btu/h
                        // per W, matching the Imperial label, so 3 becomes 10.236.
                        outputValue = dataValue * 3.41214;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                case Params.DischargeMassFlow:
                case Params.ByPassMassFlow:
                case Params.LTCompMassFlow:
                case Params.LiquidInjectionMassFlow:
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            // g/s to lb/h: 1 g/s is 3.6 kg/h, about 7.937 lb/h, so 100 g/s becomes
                            // 793.656 lb/h.
                            outputValue = dataValue * 7.93656;
                            break;
                        case MeasurementUnits.KCal:
                            // g/s to kg/s, matching the KCal label in MassFlowUnits: 250 g/s
                            // becomes 0.25 kg/s.
                            outputValue = dataValue / 1000;
                            break;
                        default:
                            // SI
                            outputValue = dataValue;
                            break;

                    }
                    break;
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.TsiBubble:
                case Params.TsiDew:
                case Params.CoolGasTemp:
                case Params.Temperature:
                case Params.FlashTankTemp:
                case Params.DeSuperheaterOutletTemp:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Celsius to Fahrenheit by shifting to −40, where both scales agree,
                        // scaling by 1.8 and shifting back: 0 °C gives (40 × 1.8) − 40 = 32 °F,
                        // and 100 °C gives 212 °F.
                        outputValue = ((dataValue + 40) * 1.8) - 40;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.TempDiff:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // A difference carries no offset, so only the 1.8 ratio applies: 5 K
                        // becomes 9 °R.
                        outputValue = dataValue * 1.8;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                case Params.DischAbsPressure:
                case Params.IntermediatePressure:
                case Params.FlashTankPressure:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // bar to psi: 10 bar becomes about 145.04 psi. PressureDiff shares this
                        // branch because a plain ratio with no offset suits a difference as well.
                        outputValue = dataValue * 14.5037738;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.Volume:
                {
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Labelled m³/h in every unit system (GetUnitForParam), so not scaled.
                        outputValue = dataValue;
                    }
                    else
                    {
                        outputValue = dataValue;
                    } 
                    break;
                }
                case Params.SweptVol:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // cm³ to in³, one cubic inch being 16.387 cm³: 100 cm³ becomes about 6.10
                        // in³.
                        outputValue = dataValue / 16.387;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.VolumeMass:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // dm³/kg to ft³/lb: 62.428 dm³/kg becomes 1 ft³/lb.
                        outputValue = dataValue / 62.428;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.EnergyMass:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // kJ/kg to Btu/lb: 100 kJ/kg becomes about 42.99 Btu/lb.
                        outputValue = dataValue * 0.429923;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.SystemChargeInputDiameter:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // mm to inches: 12.7 mm becomes about 0.5 in.
                        outputValue = dataValue * 0.0393701;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.SystemChargeInputLength:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Metres to feet: 10 m becomes about 32.81 ft.
                        outputValue = dataValue * 3.28084;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                // Parameters outside every group, such as Power, Current, Displacement, the
                // efficiency percentages and the charge masses, carry one label in every system in
                // GetUnitForParam and are returned as given.
                default:
                    outputValue = dataValue;
                    break;

            }

            return outputValue;
        }

        /// <summary>
        /// Inverse of ConvertFromSI: takes a value expressed in conversionUnits and returns it in
        /// SI by dividing where ConvertFromSI multiplies and multiplying where it divides. It uses
        /// the same groups, the same pass-through for unlisted parameters, and handles KCal only
        /// for capacity and mass flow.
        /// </summary>
        public static double ConvertToSI(double dataValue, Params dataParam, MeasurementUnits conversionUnits)
        {
            double outputValue;
            switch (dataParam)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                case Params.MinCoolingCapacity:
                case Params.MaxCoolingCapacity:
                case Params.DeSuperheaterCapacity:
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            // 34.1214 kBtu/h becomes 10 kW.
                            outputValue = dataValue / 3.41214;
                            break;
                        case MeasurementUnits.KCal:
                            outputValue = dataValue / 0.8596;
                            break;
                        default:
                            // SI
                            outputValue = dataValue;
                            break;

                    }
                    break;
                case Params.COP:
                case Params.HeatingCOP:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        outputValue = dataValue / 3.41214;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                case Params.DischargeMassFlow:
                case Params.LTCompMassFlow:
                case Params.ByPassMassFlow:
                case Params.LiquidInjectionMassFlow:
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            outputValue = dataValue / 7.93656;
                            break;
                        case MeasurementUnits.KCal:
                            // kg/s back to g/s: 0.25 kg/s becomes 250 g/s.
                            outputValue = dataValue * 1000;
                            break;
                        default:
                            outputValue = dataValue;
                            break;

                    }
                    break;
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.TsiBubble:
                case Params.TsiDew:
                case Params.CoolGasTemp:
                case Params.Temperature:
                case Params.FlashTankTemp:
                case Params.DeSuperheaterOutletTemp:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Fahrenheit to Celsius about the same −40 pivot: 212 °F gives (252 / 1.8)
                        // − 40 = 100 °C, and 32 °F gives 0 °C.
                        outputValue = ((dataValue + 40) / 1.8) - 40;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.TempDiff:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // 9 °R of difference becomes 5 K.
                        outputValue = dataValue / 1.8;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                case Params.DischAbsPressure:
                case Params.IntermediatePressure:
                case Params.FlashTankPressure:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // About 145.04 psi becomes 10 bar.
                        outputValue = dataValue / 14.5037738;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.Volume:
                    {
                        if (conversionUnits == MeasurementUnits.Imperial)
                        {
                            // Shown in m³/h in every unit system, so not scaled back.
                            outputValue = dataValue;
                        }
                        else
                        {
                            outputValue = dataValue;
                        }
                        break;
                    }
                case Params.SweptVol:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // About 6.10 in³ becomes 100 cm³.
                        outputValue = dataValue * 16.387;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.VolumeMass:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // ft³/lb back to dm³/kg, so 1 ft³/lb becomes 62.428 dm³/kg.
                        outputValue = dataValue * 62.428;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.EnergyMass:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Btu/lb back to kJ/kg, so 42.99 Btu/lb becomes 100 kJ/kg.
                        outputValue = dataValue / 0.429923;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.SystemChargeInputDiameter:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Inches to mm with 25.4 mm per inch: 0.5 in becomes 12.7 mm.
                        outputValue = dataValue * 25.4;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                case Params.SystemChargeInputLength:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Feet to metres with 0.3048 m per foot: 32.81 ft becomes about 10 m.
                        outputValue = dataValue * 0.3048;
                    }
                    else
                    {
                        outputValue = dataValue;
                    }
                    break;
                default:
                    outputValue = dataValue;
                    break;

            }

            return outputValue;
        }

        /// <summary>
        /// Picks the display label for dataParam in conversionUnits, grouped the same way as the
        /// converters so the label names the scale they produce. Quantities the converters never
        /// scale get one label for every system, and a Params value not listed returns defaultUnit.
        /// </summary>
        public static string GetUnitForParam(Params dataParam, MeasurementUnits conversionUnits, string defaultUnit = "")
        {
            string outputValue;
            switch (dataParam)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                case Params.MinCoolingCapacity:
                case Params.MaxCoolingCapacity:
                case Params.DeSuperheaterCapacity:
                    // The lookup tables are keyed by SI, Imperial and KCal only; any other
                    // MeasurementUnits value makes the Dictionary indexer throw
                    // KeyNotFoundException.
                    outputValue = CapacityUnits[conversionUnits];
                    break;
                case Params.COP:
                case Params.HeatingCOP:
                    outputValue = CopUnits[conversionUnits];
                    break;
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                case Params.DischargeMassFlow:
                case Params.ByPassMassFlow:
                case Params.LTCompMassFlow:
                case Params.LiquidInjectionMassFlow:
                    outputValue = MassFlowUnits[conversionUnits];
                    break;
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.TsiBubble:
                case Params.TsiDew:
                case Params.CoolGasTemp:
                case Params.Temperature:
                case Params.FlashTankTemp:
                case Params.DeSuperheaterOutletTemp:
                    outputValue = TemperatureUnits[conversionUnits];
                    break;
                case Params.TempDiff:
                    outputValue = TempDiffUnits[conversionUnits];
                    break;
                case Params.IntermediatePressure:
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                case Params.DischAbsPressure:
                case Params.FlashTankPressure:
                    outputValue = PressureUnits[conversionUnits];
                    break;
                case Params.Volume:
                case Params.Displacement:
                    // Displacement is labelled here but has no case in either converter, so its
                    // value and its label are the same in every system.
                    outputValue = "m³/h";
                    break;
                case Params.SweptVol:
                    outputValue = SweptVolumeUnits[conversionUnits];
                    break;
                case Params.VolEfficiency:
                case Params.IsenEfficiency:
                case Params.LoadRatio:
                case Params.VolEfficiency2Stage:
                    // These ratios pass through both converters unchanged, so the label is applied
                    // to the value as computed.
                    outputValue = "%";
                    break;
                case Params.Power:
                    outputValue = "kW";
                    break;
                case Params.Current:
                    outputValue = "A";
                    break;
                case Params.EnergyMass:
                    outputValue = EnergyMassUnits[conversionUnits];
                    break;
                case Params.VolumeMass:
                    outputValue = VolumeMassUnits[conversionUnits];
                    break;
                case Params.FanSpeed:
                    outputValue = "1/min";
                    break;
                case Params.FanPower:
                    outputValue = "W";
                    break;
                case Params.SystemChargeInputDiameter:
                    outputValue = SysChargeDiamUnits[conversionUnits];
                    break;
                case Params.SystemChargeInputLength:
                    outputValue = SysChargeLengthUnits[conversionUnits];
                    break;
                case Params.ZXUnitMaxCharge:
                case Params.ZXUnitMinCharge:
                case Params.LiquidLineCharge:
                case Params.EvaporatorCharge:
                case Params.SuctionLineCharge:
                case Params.TotalSystemChargeMin:
                case Params.TotalSystemChargeMax:
                    // Charge masses are labelled kg in every system and are never converted.
                    outputValue = "kg";
                    break;
                default:
                    outputValue = defaultUnit;
                    break;

            }

            return outputValue;

        }

        /// <summary>
        /// Expression-bodied, so each read builds a fresh dictionary; nothing is cached, and
        /// changing a returned dictionary has no effect on later reads.
        /// </summary>
        private static Dictionary<MeasurementUnits, string> CapacityUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "kW",
            [MeasurementUnits.Imperial] = "kBtu/h",
            [MeasurementUnits.KCal] = "MCal/h"
        };

        /// <summary>
        /// The ratio has no unit in SI or KCal, so those entries hold a single space instead of a
        /// unit.
        /// </summary>
        private static Dictionary<MeasurementUnits, string> CopUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = " ",
            [MeasurementUnits.Imperial] = "Btu/h/W",
            [MeasurementUnits.KCal] = " "
        };

        private static Dictionary<MeasurementUnits, string> TemperatureUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "°C",
            [MeasurementUnits.Imperial] = "°F",
            [MeasurementUnits.KCal] = "°C"
        };

        private static Dictionary<MeasurementUnits, string> TempDiffUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "K",
            [MeasurementUnits.Imperial] = "&#176;R",
            [MeasurementUnits.KCal] = "K"
        };

        /// <summary>
        /// The SI label is g/s, so the converters treat SI mass flows as grams per second.
        /// </summary>
        private static Dictionary<MeasurementUnits, string> MassFlowUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "g/s",
            [MeasurementUnits.Imperial] = "lb/h",
            [MeasurementUnits.KCal] = "kg/s"
        };

        private static Dictionary<MeasurementUnits, string> PressureUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "bar",
            [MeasurementUnits.Imperial] = "psi",
            [MeasurementUnits.KCal] = "bar"
        };

        private static Dictionary<MeasurementUnits, string> EnergyMassUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "kJ/kg",
            [MeasurementUnits.Imperial] = "btu/lb",
            [MeasurementUnits.KCal] = "kJ/kg"
        };

        private static Dictionary<MeasurementUnits, string> VolumeMassUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "dm³/kg",
            [MeasurementUnits.Imperial] = "ft³/lb",
            [MeasurementUnits.KCal] = "dm³/kg"
        };

        private static Dictionary<MeasurementUnits, string> SweptVolumeUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "cm³",
            [MeasurementUnits.Imperial] = "in³",
            [MeasurementUnits.KCal] = "cm³"
        };

        private static Dictionary<MeasurementUnits, string> SysChargeDiamUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "mm",
            [MeasurementUnits.Imperial] = "in",
            [MeasurementUnits.KCal] = "mm"
        };

        private static Dictionary<MeasurementUnits, string> SysChargeLengthUnits => new Dictionary<MeasurementUnits, string>()
        {
            [MeasurementUnits.SI] = "m",
            [MeasurementUnits.Imperial] = "ft",
            [MeasurementUnits.KCal] = "m"
        };

        /// <summary>
        /// Converts a capacity between any two systems by way of SI: 10 kBtu/h to KCal is 10 /
        /// 3.41214 = 2.931 kW, then × 0.8596 = 2.519 MCal/h. The same source and target return the
        /// input, up to floating-point rounding.
        /// </summary>
        public static double ConvertCapacityUnit(double capacity, MeasurementUnits sourceUnits,
            MeasurementUnits targetUnits)
        {
            return ConvertFromSI(ConvertToSI(capacity, Params.Capacity, sourceUnits), Params.Capacity, targetUnits);
        }

        public static decimal PackRequiredCapacityMax(MeasurementUnits units)
        {
            return 5000M;
        }

        public static decimal PackMinimumCapacityMax(MeasurementUnits units)
        {
            return 5000M;
        }

        /// <summary>
        /// When isSync is true, hz is multiplied by the pole-pair count, so 50 Hz with 2 pole pairs
        /// shows as 100; otherwise hz is returned as given.
        /// </summary>
        public static double DisplayHzAsDriveFreq(double hz, bool isSync, int polePairs)
        {
            return isSync ? hz * polePairs : hz;
        }

        /// <summary>
        /// Scales nominalSpeed by the ratio of hz to the supply frequency, then applies
        /// ToRoundedDouble(0): 40 Hz on a 50 Hz supply with 2900 nominal gives 0.8 × 2900 = 2320.
        /// hz / powerFreq is double division, so a zero powerFreq gives infinity or NaN, not an
        /// exception.
        /// </summary>
        public static double ConvertHzToRpm(double hz, int powerFreq, double nominalSpeed)
        {
            return ((hz / powerFreq) * nominalSpeed).ToRoundedDouble(0);
        }

        /// <summary>
        /// Inverse of ConvertHzToRpm without its rounding: 2320 at 2900 nominal on a 50 Hz supply
        /// gives 40 Hz. A zero nominalSpeed gives infinity or NaN, not an exception.
        /// </summary>
        public static double ConvertRpmToHz(double rpm, int powerFreq, double nominalSpeed)
        {
            return (rpm / nominalSpeed) * powerFreq;
        }
    }
}
