/*
 * Turns one selected base model and its project's operating conditions into a PerformanceViewModel
 * of rows labelled with localisation keys, for display. The single method branches on the
 * project's ProductGroup view (compressors, condensing units or components) and on the model's
 * family category. It first builds identity rows and a specified-point text, then, except for
 * components that are neither valves nor filters, runs a SelectionListCompressor calculation and
 * turns its raw SI values into converted, rounded strings. Vapour-injection, condensing-unit, CO2
 * and variable-speed rows are added only for matching models, and calculation error codes become
 * error or warning rows. It relies on the factory's _selectData, DecimalSeparator,
 * GetPerformanceTableRows, GetEviPerformanceTableRows and GetDocumentationURL members.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Internal;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.Translation;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Builds the view model in a fixed order: header, specified point, identity rows,
        /// calculated rows, extra vapour-injection and condensing-unit rows, warnings, then product
        /// class, drawing and text keys. Rows are appended in that order, and the bypass mass flow
        /// insertion further down depends on an earlier row being present, so reordering blocks
        /// changes both the table layout and which rows appear.
        /// </summary>
        private PerformanceViewModel GetPerformanceForBaseModel(BaseModel baseModel, ProjectModel project, MeasurementUnits units)
        {
            // The operating conditions are read throughout: for the specified point, the
            // liquid-injection temperature, heat gain and the advanced flag that renames the
            // capacity row.
            var opconds = project.OperatingConditions;
            var result = new PerformanceViewModel();

            // The compressor found for this base model supplies the model name shown in the header
            // rows, the refrigerant glide for the midpoint check, and the EVI and mussel-type
            // checks used later.
            var compressor = _selectData.BaseModelCompressor(baseModel, project.View);

            // A filter index of 1 selects fixed injection: the EVI block then skips the
            // configurable row list and the VOtemp and LX rows, and adds injection mass flow and
            // flash tank temperature rows instead.
            bool isEVIFixedInjection = project.EviSetupFilterIndex == 1;

            // For condensing units the header names the compressor. HLR models are labelled as
            // refrigerating units and others as compressors, but both show compressor.modelName.
            if (project.View == ProductGroup.CondensingUnits) {
                if (baseModel.isHlr)
                {
                    result.CuHeader.Add(new PerformanceDataViewModel("[key.RefUnit]", compressor.modelName, true));
                }
                else
                {
                    result.CuHeader.Add(new PerformanceDataViewModel("[key.Compressor]", compressor.modelName, true));
                }
            }

            // Same test as the calculation block further down. In the Components view, only valves
            // and filters get a specified point and calculated rows; every other component gets
            // only the name rows from the Components block.
            if (project.View != ProductGroup.Components || baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter) {
                var sb = new StringBuilder();

                //standard condition for normal products and fixed evap temp for 
                if (baseModel.family.CategoryType != CategoryType.HotGasBypass) {
                    // The evaporating temperature opens the text unless the family is a hot gas
                    // bypass, which shows only the condensing part. For example, with -10 °C
                    // evaporating and 45 °C condensing on a subcritical compressor, the text
                    // becomes "-10.0 / 45.0" followed by the temperature unit.
                    sb.Append(UnitConversions.ConvertFromSI(opconds.EvaporatingTemperature, Params.Temperature, units)
                        .ToRoundedString(1, DecimalSeparator));

                    //specified point is fixed evap temp. Controller line
                    //for HGSC and SA is the fixed evap temp
                    if ((project.View == ProductGroup.Compressors && opconds.CondensingPressure > project.Refrigerant.critPress && project.Refrigerant.isCO2) ||
                        baseModel.family.CategoryType == CategoryType.HotGasSolenoid ||
                        baseModel.family.CategoryType == CategoryType.SuctionAccumulator) {

                        // The evaporating value gets its own unit only when the second part is a
                        // pressure (transcritical CO2 compressors) or when there is no second part
                        // (hot gas solenoid and suction accumulator families).
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C"));
                    }

                    // "/" if there is no controllined temperature indication
                    if (baseModel.family.CategoryType != CategoryType.HotGasSolenoid && baseModel.family.CategoryType != CategoryType.SuctionAccumulator) {
                        // The separator is left out for exactly the two families that add no
                        // second value, so their text ends with the evaporating temperature and
                        // its unit.
                        sb.Append(" / ");
                    }
                }

                //HGSC and SA don´t have any controlled temperature indication
                if (baseModel.family.CategoryType != CategoryType.HotGasSolenoid && baseModel.family.CategoryType != CategoryType.SuctionAccumulator) {
                    // for CO2 products: specified point condensing pressure up to critical point
                    if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr) {
                        // Non-HLR condensing units show ambient temperature as the second value.
                        // This branch is tested first, so it wins even when a CO2 unit runs above
                        // the critical pressure.
                        sb.Append(UnitConversions.ConvertFromSI(opconds.ambient, Params.Temperature, units).ToRoundedString(1, DecimalSeparator));
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C"));
                    }
                    else if (opconds.CondensingPressure > project.Refrigerant.critPress && project.Refrigerant.isCO2) {
                        // This test does not look at the view, so a valve selected for CO2 above
                        // the critical pressure also shows condensing pressure. In the Components
                        // view no unit follows the evaporating value, giving text such as "-10.0 /
                        // 90.0" plus the pressure unit.
                        sb.Append(UnitConversions.ConvertFromSI(opconds.CondensingPressure, Params.EvapPressure, units).ToRoundedString(1, DecimalSeparator));
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar"));
                    }
                    else {
                        sb.Append(UnitConversions.ConvertFromSI(opconds.CondensingTemperature, Params.Temperature, units).ToRoundedString(1, DecimalSeparator));
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C"));
                    }
                }
                // The text is stored even when it is empty, for instance for a hot gas solenoid
                // whose families skip both parts. That cannot happen here, because those families
                // always print the evaporating temperature.
                result.SpecifiedPoint = sb.ToString();

                //product in base code
                if (project.View == ProductGroup.Compressors) {
                    // In the Compressors view the first performance row names the compressor, with
                    // the same HLR or compressor label choice as the condensing-unit header.
                    if (baseModel.isHlr) {
                        result.PerformanceData.Add(new PerformanceDataViewModel("[key.RefUnit]", compressor.modelName, true));
                    }
                    else {
                        result.PerformanceData.Add(new PerformanceDataViewModel("[key.Compressor]", compressor.modelName, true));
                    }
                }
            }

            if (project.View == ProductGroup.Components) {
                // Valves are labelled as valves, except suction accumulators and oil separators,
                // which are labelled as components even though their type is Valve.
                if (baseModel.Type == BaseModelType.Valve) {
                    if (baseModel?.family?.CategoryType == CategoryType.SuctionAccumulator || baseModel?.family?.CategoryType == CategoryType.OilSeparator) {
                        result.PerformanceData.Add(new PerformanceDataViewModel("[key.Component]", baseModel.modelName, true));
                    }
                    else {
                        result.PerformanceData.Add(new PerformanceDataViewModel("[key.Valve]", baseModel.modelName, true));
                    }

                    // Only expansion, liquid-injection and hot gas bypass regulator families carry
                    // an orifice row. The model is cast to Component to read it, so such families
                    // must be Component instances.
                    if (baseModel?.family?.CategoryType == CategoryType.ObbemexTXV || baseModel?.family?.CategoryType == CategoryType.ObbemexTXVHermetic || 
                        baseModel?.family?.CategoryType == CategoryType.ObbemexElectroExpansion || baseModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection ||
                        baseModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator) {
                        if (project.View == ProductGroup.Components) {
                            result.PerformanceData.Add(new PerformanceDataViewModel("[key.Orifice]", ((Component)baseModel).Orifice, false));
                        }
                    }
                }
                else {
                    // Non-valve components show only their name, plus one optional tech-data row
                    // for oil management.
                    result.PerformanceData.Add(new PerformanceDataViewModel("[key.Component]", baseModel.modelName, true));
                    if (baseModel?.family?.CategoryType == CategoryType.OilManagement) {
                        // Add Open drain valve (only for Oil Management)
                        TechItem tech = ((Component)baseModel).ObbemexTechData.FirstOrDefault<TechItem>(t => { return t.Header.Index == 12567; });
                        // The row appears only when the component's tech data contains an item
                        // whose header index is 12567; otherwise nothing is added and no error is
                        // raised.
                        if (tech != null) {
                            result.PerformanceData.Add(new PerformanceDataViewModel("[key.TechData12567]", tech.Desc));
                        }
                    }
                }
            }


            if (project.View != ProductGroup.Components || baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter) {
                // Midpoint display needs a compressor, a refrigerant whose glide does not print as
                // "N", and the project's UseMidPointForGlide flag. When all three hold,
                // evaporating and condensing pressure rows lead the calculated rows.
                result.IsMidPoint = compressor != null
                && compressor.refrigerant.glide.ToString() != "N" && project.UseMidPointForGlide;
                // All calculated values below are read from this object through GetRawValue. It
                // returns nullable SI values, and each missing value is converted as 0 via
                // GetValueOrDefault.
                var listData = new SelectionListCompressor(baseModel, opconds, false);

                // A fatal error skips every calculated row and adds a single error row instead.
                // The condensing-unit block later on is also skipped.
                if (!listData.IsFatalError) {
                    // if midpoint calculation for zeotropes: show evap and cond pressures
                    if (result.IsMidPoint) {
                        // Both pressure rows share one unit string, computed once from the
                        // evaporating-pressure parameter.
                        string pUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, String.Empty);

                        result.PerformanceData.Add(new PerformanceDataViewModel($"[key.EvaporatingPressure], {pUnit}",
                            UnitConversions.ConvertFromSI(listData.GetRawValue(Params.EvapPressure).GetValueOrDefault(), Params.EvapPressure,
                            units).KRound(Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));
                        result.PerformanceData.Add(new PerformanceDataViewModel($"[key.CondensingPressure], {pUnit}",
                            UnitConversions.ConvertFromSI(listData.GetRawValue(Params.CondPressure).GetValueOrDefault(), Params.CondPressure,
                            units).KRound(Params.CondPressure).ToRoundedString(2, DecimalSeparator)));
                    }

                    //CondTemp for selector result table for condesing units w/o coolgas . An Param is not available when coolgas is switched off
                    bool showcondtemp = (project.View == ProductGroup.Components && !(baseModel?.family?.CategoryType == CategoryType.ObbemexHPV || baseModel?.family?.CategoryType == CategoryType.ObbemexBPV || 
                                        baseModel?.family.CategoryType == CategoryType.HeatReclaim)) ? false : baseModel.refrigerant.isCO2;

                    // showcondtemp is false in the Components view unless the family is
                    // ObbemexHPV, ObbemexBPV or HeatReclaim; otherwise it equals the model
                    // refrigerant's CO2 flag. For example, a CO2 ObbemexHPV valve gives true, and
                    // a CO2 TXV gives false. The remaining flags pass the calculation's category
                    // checks and a CO2 test on family index 205 to choose the rows.
                    foreach (var p in GetPerformanceTableRows(project.View, baseModel.isHlr, showcondtemp, listData.Is(CategoryType.SuctionAccumulator), listData.Is(CategoryType.HotGasBypassRegulator) || listData.Is(CategoryType.EvapBypassRegulator), listData.Is(CategoryType.HeatReclaim), (listData.FamilyIndex == 205 && baseModel.refrigerant.isCO2))) {
                        // The label key starts as the parameter's enum name. Each later matching
                        // test overwrites it, so for capacity the last match wins: a solenoid that
                        // is also a hot gas bypass ends up as SystemMinCapacity.
                        var nameKey = p.ToString();
                        // In imperial units the COP row is labelled EER instead.
                        if (units == MeasurementUnits.Imperial && p == Params.COP)
                            nameKey = "EER";
                        // EvaporatorCapacity applies only with advanced operating conditions
                        // outside the Components view. The category-specific capacity names below
                        // replace it when their family also matches.
                        if (p == Params.Capacity && opconds.advanced && project.View != ProductGroup.Components)
                            nameKey = "EvaporatorCapacity";
                        if (p == Params.Capacity && baseModel.family.CategoryType == CategoryType.HotGasBypass)
                            nameKey = "BypassCoolingCapacity";
                        if (p == Params.Capacity && (baseModel.family.CategoryType == CategoryType.SuctionAccumulator || baseModel.family.CategoryType == CategoryType.ObbemexLiquidInjection || baseModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator || baseModel?.family?.CategoryType == CategoryType.EvapBypassRegulator))
                            nameKey = "MaxCoolingCapacity";
                        if (p == Params.Capacity && baseModel.family.CategoryType == CategoryType.HeatReclaim)
                            nameKey = "HeatReclaimCapacity";
                        // This is the final capacity override, so solenoid calculations always
                        // show the system minimum capacity label.
                        if (p == Params.Capacity && listData.IsSolenoid)
                            nameKey = "SystemMinCapacity";
                        // An empty or blank unit later drops the comma from the label, leaving
                        // "[key.X] " with a trailing space.
                        string unit = UnitConversions.GetUnitForParam(p, units, String.Empty);
                        // Current rows are named by drive type: mussel-type inverter condensing
                        // units, other variable-speed models, or fixed speed.
                        if (p == Params.Current) {
                            if (baseModel.isVariableSpeed()) {
                                if (baseModel is CondensingUnit && ((CondensingUnit)baseModel).IsMusselType)
                                    nameKey = "CompInverterCurrentAt";
                                else
                                    nameKey = "InverterCurrentAt";
                            }
                            else
                                nameKey = "CurrentAt";

                            // The unit text is replaced by the nominal voltage. For example, if
                            // getVNom returned 400, the label would read "[key.CurrentAt] 400 V,
                            // A", with no comma after the key because Current is excluded from the
                            // comma rule.
                            unit = $"{baseModel.getVNom()} V, A";
                        }
                        if (p == Params.CondTemp)
                            nameKey = "CondensingTemperature";
                        // Only non-HLR condensing units label power as total input. Compressors
                        // and HLR models keep the plain Power key.
                        if (p == Params.Power && project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                            nameKey = "TotalPowerInput";
                        // For CO2 condensing units this key matters later: the bypass mass flow
                        // row is inserted directly after the row whose name contains EvapMassFlow.
                        if (p == Params.MassFlow && project.View == ProductGroup.CondensingUnits && !baseModel.isHlr && baseModel.refrigerant.isCO2)
                            nameKey = "EvapMassFlow";
                        // In the Compressors view every mass flow row is labelled as suction mass
                        // flow.
                        if (p == Params.MassFlow && project.View == ProductGroup.Compressors)
                            nameKey = "SuctionMassFlow";
                        if (p == Params.LoadRatio && listData.IsSolenoid)
                            nameKey = "SystemMinLoadRatio";


                        // Every value follows the same pipeline: convert from SI to the chosen
                        // unit system, apply KRound for the parameter, then format with two places
                        // and the factory's decimal separator.
                        result.PerformanceData.Add(new PerformanceDataViewModel($"[key.{nameKey}]{(!String.IsNullOrEmpty(unit.Trim()) && p != Params.Current ? "," : "")} {unit}",
                            UnitConversions.ConvertFromSI(listData.GetRawValue(p).GetValueOrDefault(),
                            p, units).KRound(p).ToRoundedString(2, DecimalSeparator)));
                    }

                    //evi
                    if (project.View == ProductGroup.Compressors && baseModel.isEVI()) {
                        // Fixed injection uses an empty list here, so only the explicit rows below
                        // are added for it.
                        var _listData = isEVIFixedInjection ? new List<Params>() : GetEviPerformanceTableRows();
                        // Configurable EVI rows go to VapourInjectionData rather than
                        // PerformanceData, each labelled with its parameter name and unit.
                        foreach (var p in _listData) {

                            string unit = UnitConversions.GetUnitForParam(p, units, String.Empty);

                            result.VapourInjectionData.Add(new PerformanceDataViewModel(("[key." + p.ToString() + "], " + unit),
                            UnitConversions.ConvertFromSI(listData.GetRawValue(p).GetValueOrDefault(),
                            p, units).KRound(p).ToRoundedString(2, DecimalSeparator)));
                        }

                        // These two rows replace the configurable list for fixed injection. The
                        // label unit comes from the same parameter that drives the conversion.
                        if (isEVIFixedInjection) {
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key." + Params.InjectionMassFlow.ToString() + "], " + UnitConversions.GetUnitForParam(Params.InjectionMassFlow, units, String.Empty),
                            UnitConversions.ConvertFromSI(listData.GetRawValue(Params.InjectionMassFlow).GetValueOrDefault(),
                            Params.InjectionMassFlow, units).KRound(Params.InjectionMassFlow).ToRoundedString(2, DecimalSeparator)));

                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key." + Params.FlashTankTemp.ToString() + "], " + UnitConversions.GetUnitForParam(Params.FlashTankTemp, units, String.Empty),
                            UnitConversions.ConvertFromSI(listData.GetRawValue(Params.FlashTankTemp).GetValueOrDefault(),
                            Params.FlashTankTemp, units).KRound(Params.FlashTankTemp).ToRoundedString(2, DecimalSeparator)));
                        }

                        // Intermediate pressure is not read directly. It is derived from the
                        // TsiDew raw value through the project refrigerant's p1_p_D, then
                        // converted and rounded as an evaporating pressure.
                        result.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_intermediatepressure], " + UnitConversions.GetUnitForParam(Params.EvapPressure, units, String.Empty),
                            UnitConversions.ConvertFromSI(project.Refrigerant.p1_p_D(listData.GetRawValue(Params.TsiDew).GetValueOrDefault()), Params.EvapPressure, units)
                            .KRound(Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));

                        // Discharge mass flow is shown only for mussel-type compressors and is
                        // converted with MassFlow units.
                        if (compressor.IsMusselType) {
                            //Discharge Mass Flow (only for CO2 EVAP Mussel Type)
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key." + Params.DischargeMassFlow.ToString() + "], " + UnitConversions.GetUnitForParam(Params.MassFlow, units, String.Empty),
                                UnitConversions.ConvertFromSI(listData.GetRawValue(Params.DischargeMassFlow).GetValueOrDefault(),
                                Params.MassFlow, units).KRound(Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                        }

                        // The vapour-out temperature row is shown only for configurable, non-fixed
                        // injection.
                        if (!isEVIFixedInjection)
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_VOtemp], " + UnitConversions.GetUnitForParam(Params.Temperature, units, String.Empty),
                            UnitConversions.ConvertFromSI(listData.GetRawValue(Params.VapourOutTemp).GetValueOrDefault(), Params.Temperature, units)
                            .KRound(Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));

                        // Transcritical conditions take the liquid-injection value from the cool
                        // gas temperature; otherwise it comes from the liquid temperature of the
                        // operating conditions.
                        if (opconds.isTranscrit(compressor.refrigerant)) {
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_LI], " + UnitConversions.GetUnitForParam(Params.Temperature, units, String.Empty),
                            UnitConversions.ConvertFromSI(opconds.CoolGasTemperature, Params.Temperature, units)
                            .KRound(Params.Temperature).ToRoundedString(2, DecimalSeparator)));
                        }
                        else {
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_LI], " + UnitConversions.GetUnitForParam(Params.Temperature, units, String.Empty),
                           UnitConversions.ConvertFromSI(opconds.LiquidTemperature, Params.Temperature, units)
                           .KRound(Params.Temperature).ToRoundedString(2, DecimalSeparator)));
                        }

                        // The LX value adds the heat gain from the operating conditions to the raw
                        // liquid temperature before conversion. For example, a raw value of 30
                        // with a heat gain of 2 converts 32.
                        if (!isEVIFixedInjection)
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_LX], " + UnitConversions.GetUnitForParam(Params.Temperature, units, String.Empty),
                            UnitConversions.ConvertFromSI(listData.GetRawValue(Params.LiquidTemp).GetValueOrDefault() + opconds.heatgain, Params.Temperature, units)
                            .KRound(Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));
                    }

                    // Condensing units with an EVI compressor get their own vapour-injection rows.
                    // The first two apply only to CO2 mussel types, where the model is cast to
                    // CondensingUnit.
                    if (project.View == ProductGroup.CondensingUnits && compressor.isEVI()) {
                        if (baseModel.refrigerant.isCO2 && ((CondensingUnit)baseModel).IsMusselType) {
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key.LiquidReceiverAbsPressure], " + UnitConversions.GetUnitForParam(Params.EvapPressure, units, String.Empty),
                            UnitConversions.ConvertFromSI(listData.GetRawValue(Params.IntermediatePressure).GetValueOrDefault(), Params.EvapPressure, units)
                            .KRound(Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));

                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key." + Params.InjectionMassFlow.ToString() + "], " + UnitConversions.GetUnitForParam(Params.MassFlow, units, String.Empty),
                                UnitConversions.ConvertFromSI(listData.GetRawValue(Params.InjectionMassFlow).GetValueOrDefault(),
                                    Params.MassFlow, units).KRound(Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                        }

                        // The liquid temperature row is added for every EVI condensing unit, CO2
                        // or not.
                        string unit = UnitConversions.GetUnitForParam(Params.LiquidTemp, units, String.Empty);
                        result.VapourInjectionData.Add(new PerformanceDataViewModel("[key." + Params.LiquidTemp.ToString() + "], " + unit,
                        UnitConversions.ConvertFromSI(listData.GetRawValue(Params.LiquidTemp).GetValueOrDefault(),
                        Params.LiquidTemp, units).KRound(Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));

                        unit = UnitConversions.GetUnitForParam(Params.TempDiff, units, String.Empty);
                        // The discharge pressure value is nullable, so a missing value makes this
                        // comparison false and the subcooling row is left out. The row is also
                        // left out above the critical pressure.
                        if (listData.GetRawValue(Params.DischAbsPressure) <= compressor.refrigerant.critPress) {
                            // Subcooling is the temperature p1_t_B returns for the condensing
                            // pressure minus the liquid temperature. For example, 40 minus 35
                            // gives 5, which is then converted as a temperature difference.
                            var value = listData.Refrigerant.p1_t_B(listData.GetRawValue(Params.CondPressure).GetValueOrDefault()) - listData.GetRawValue(Params.LiquidTemp).GetValueOrDefault();
                            result.VapourInjectionData.Add(new PerformanceDataViewModel("[key.SubcoolingAtUnitOutlet], " + unit,
                            UnitConversions.ConvertFromSI(value, Params.TempDiff, units).KRound(Params.TempDiff).ToRoundedString(2, DecimalSeparator)));
                        }
                    }

                    // Variable-speed models report their drive setting, without decimals.
                    // Synchronous drives show RequiredRpmSpeed in 1/min, and others show
                    // RequiredHzSpeed in Hz.
                    if (listData.IsVariableSpeed) {
                        if (listData.IsSynchronous)
                            result.PerformanceData.Add(new PerformanceDataViewModel($"[key.CompressorSpeed], 1/min", baseModel.RequiredRpmSpeed.KRound(Params.InverterSpeed)
                            .ToRoundedString(0)));
                        else {
                            result.PerformanceData.Add(new PerformanceDataViewModel($"[key.DriveFrequency], Hz", baseModel.RequiredHzSpeed.KRound(Params.InverterSpeed)
                            .ToRoundedString(0)));
                        }
                    }
                }
                else {
                    // The error row's value is a popup key built from the error code's enum name,
                    // such as "[key.Error_HighSuperheat_popup]".
                    string key = listData.ErrorCode.ToString();
                    if (listData.ErrorCode == ErrorCode.HighSuperheat)
                        key = ErrorCode.HighSuperheat.ToString();
                    result.PerformanceData.Add(new PerformanceDataViewModel("[key.Error]", "[key.Error_" + key + "_popup]"));
                }

                // Additional Output for Condensing Units & MusselTypes
                if (baseModel is CondensingUnit) {
                    // This cast is guarded by the type test above. The block adds condensing-unit
                    // outputs only for non-HLR units whose calculation did not fail fatally.
                    CondensingUnit cu = (CondensingUnit)baseModel;
                    if (!baseModel.isHlr && !listData.IsFatalError) {
                        // Without EVI there is no calculated subcooling, so the row shows a
                        // converted zero.
                        if (!compressor.isEVI()) {
                            string unit = UnitConversions.GetUnitForParam(Params.TempDiff, units, String.Empty);
                            result.PerformanceData.Add(new PerformanceDataViewModel("[key.SubcoolingAtUnitOutlet], " + unit,
                            UnitConversions.ConvertFromSI(0d, Params.TempDiff, units).KRound(Params.Subcooling).ToRoundedString(2, DecimalSeparator)));
                        }

                        if (cu.CUType == CuType.CO2) {
                            // Non-mussel CO2 units use the configured receiver pressure. Mussel
                            // types replace it with the calculated intermediate pressure, and that
                            // pressure then drives the liquid line temperature below.
                            double p1 = cu.Co2Data.LiqReceiverPressure;

                            if (cu.IsMusselType) {
                                p1 = listData.GetRawValue(Params.IntermediatePressure).GetValueOrDefault();
                                // Insertion happens only when an EvapMassFlow row exists, which
                                // the loop creates only for non-HLR CO2 condensing units;
                                // otherwise no bypass row is shown.
                                int index = result.PerformanceData.FindIndex(i => i.Name.Contains("EvapMassFlow"));
                                if (index > -1)
                                    result.PerformanceData.Insert(index + 1, new PerformanceDataViewModel("[key.ByPassMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units, String.Empty),
                                    UnitConversions.ConvertFromSI(cu.getValue(Params.ByPassMassFlow),
                                        Params.MassFlow, units).KRound(Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                            }
                            else {
                                // Only non-mussel units get the receiver pressure here. For mussel
                                // types with EVI, the same label was already added to
                                // VapourInjectionData.
                                result.PerformanceData.Add(new PerformanceDataViewModel("[key.LiquidReceiverAbsPressure], " + UnitConversions.GetUnitForParam(Params.EvapPressure, units, String.Empty),
                                                            UnitConversions.ConvertFromSI(p1, Params.EvapPressure, units)
                                                            .KRound(Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));
                            }

                            // for non-transcrit add liquid temp
                            double t1 = cu.refrigerant.p1_t_B(p1);
                            // The liquid line temperature is the unit refrigerant's p1_t_B of the
                            // chosen pressure p1, so it follows whichever pressure was selected
                            // above.
                            result.PerformanceData.Add(new PerformanceDataViewModel("[key.LiquidLineTempAtUnitOutlet], " + UnitConversions.GetUnitForParam(Params.Temperature, units, String.Empty),
                               UnitConversions.ConvertFromSI(t1, Params.Temperature, units)
                               .KRound(Params.Temperature).ToRoundedString(2, DecimalSeparator)));

                            // Transcritical units show the gas cooler outlet temperature and
                            // compressor discharge pressure, taken from the condensing unit's own
                            // values. Mussel types label the temperature as condenser outlet.
                            if (cu.IsTranscritical()) {
                                string coolGasTempText = cu.IsMusselType ? "[key.CondenserOutletTemperature]" : "[key.CoolGasTemperature]";
                                result.PerformanceData.Add(new PerformanceDataViewModel(coolGasTempText + ", " + UnitConversions.GetUnitForParam(Params.CondTemp, units, String.Empty),
                               UnitConversions.ConvertFromSI(cu.getValue(Params.CoolGasTemp), Params.CondTemp, units)
                               .KRound(Params.CondTemp).ToRoundedString(2, DecimalSeparator)));

                                result.PerformanceData.Add(new PerformanceDataViewModel("[key.DischargePressureComp], " + UnitConversions.GetUnitForParam(Params.CondPressure, units, String.Empty),
                                UnitConversions.ConvertFromSI(cu.getValue(Params.DischAbsPressure), Params.CondPressure, units).KRound(Params.CondPressure).ToRoundedString(2, DecimalSeparator)));
                            }
                            else {
                                // Subcritical units show the calculated condensing temperature
                                // instead, and mussel types additionally show the condenser outlet
                                // temperature.
                                string unit = UnitConversions.GetUnitForParam(Params.CondTemp, units, String.Empty);
                                result.PerformanceData.Add(new PerformanceDataViewModel("[key.CondensingTemperature], " + unit,
                                UnitConversions.ConvertFromSI(listData.GetRawValue(Params.CondTemp).GetValueOrDefault(), Params.CondTemp, units).KRound(Params.CondTemp).ToRoundedString(2, DecimalSeparator)));

                                if (cu.IsMusselType) {
                                    result.PerformanceData.Add(new PerformanceDataViewModel("[key.CondenserOutletTemperature], " + UnitConversions.GetUnitForParam(Params.CondTemp, units, String.Empty),
                               UnitConversions.ConvertFromSI(cu.getValue(Params.CoolGasTemp), Params.CondTemp, units)
                               .KRound(Params.CondTemp).ToRoundedString(2, DecimalSeparator)));
                                }
                            }
                            
                            //Add Fan speed and Power for CO2 condensing units
                            if (cu.IsMusselType && cu.Fan is ControlledFan) {
                                // Fan rows need a mussel type with a ControlledFan. The speed is
                                // cast to int, so it is truncated (1234.9 shows as 1234), and the
                                // power is rounded but not passed through ConvertFromSI.
                                result.PerformanceData.Add(new PerformanceDataViewModel("[key.FanSpeed], " + $"1/min", ((int)cu.getValue(Params.FanSpeed)).ToString()));
                                result.PerformanceData.Add(new PerformanceDataViewModel("[key.FanPower], " + UnitConversions.GetUnitForParam(Params.FanPower, units, String.Empty),
                                    cu.getValue(Params.FanPower).KRound(Params.Power).ToRoundedString(0)));
                            }

                        }
                    }
                }
                // Codes 1 to 6 add a warning row. This test is independent of IsFatalError, so a
                // fatal error with such a code yields both an error row and a warning row.
                if (listData.ErrorCode > 0 && (int)listData.ErrorCode < 7) {
                    var key = listData.ErrorCode.ToString();
                    result.PerformanceData.Add(new PerformanceDataViewModel("[key.Warning]", "[key.Error_" + key + "_popup]"));
                }
            }

            // Any view outside these three cases leaves ProductClass at its default.
            switch (project.View) {
                case ProductGroup.CondensingUnits:
                    result.CondensingUnitName = baseModel.modelName;
                    // The condensing-unit view casts the model to CondensingUnit to read its
                    // compressor's name. The other views leave both name fields unset.
                    result.CompressorName = ((CondensingUnit)baseModel).comp.modelName;
                    result.ProductClass = ProductClass.CondUnit;
                    break;
                case ProductGroup.Compressors:
                    result.ProductClass = ProductClass.Compressor;
                    break;
                case ProductGroup.Components:
                    result.ProductClass = ProductClass.Component;
                    break;
            }

            // The HLR flag is copied for every view, including components.
            result.IsHlr = baseModel.isHlr;

            // A drawing view model is always assigned; it stays empty when the base model has no
            // photo-realism drawing.
            var prd = new DrawingViewModel();
            if (baseModel.PhotoRealismDrawing != null) {
                prd.DisplayName = baseModel.PhotoRealismDrawing.Name;
                prd.FileName = baseModel.PhotoRealismDrawing.FileName;
            }
            result.PhotoRealismDrawing = prd;

            //OverviewModel decription
            result.OverviewTextKey = baseModel.idIntroText;

            result.SparePartsKey = baseModel.SparePartsKey;

            // The documentation link comes from the factory's GetDocumentationURL, using the same
            // base model.
            result.DocumentationUrl = GetDocumentationURL(baseModel);

            // The result is returned whether or not the calculation succeeded; failures appear as
            // error rows rather than exceptions from this method.
            return result;

        }
    }
}
