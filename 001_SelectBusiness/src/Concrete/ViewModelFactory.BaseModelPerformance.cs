/*
 * Builds the performance view model shown for a selected product. It produces a header, a text for
 * the specified operating point, and lists of labelled values for performance, vapour injection,
 * seasonal performance and system charge. The code branches on the project view (condensing units,
 * compressors or components), on the model's category and on its refrigerant. A
 * SelectionListCompressor built from the model and the operating conditions supplies most raw SI
 * values. Each value is converted to the chosen units, rounded with Rounding.KRound and formatted
 * with DecimalSeparator. Later steps find earlier rows by name and insert new rows next to them,
 * so the order in which rows are added matters.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Private methods

        /// <summary>
        /// Returns a PerformanceViewModel object for the given base model with values rounded based on the measurement unit used
        /// </summary>
        /// <param name="baseModel">The selected model</param>
        /// <param name="project">The current project</param>
        /// <param name="units">The measurement units used for display</param>
        /// <returns>A PerformanceViewModel</returns>
        private PerformanceViewModel GetPerformanceForBaseModel(BaseModel baseModel, ProjectModel project, MeasurementUnits units)
        {
            // The operating conditions feed both the specified-point text and the
            // SelectionListCompressor built further down, so every value on the page refers to
            // this one operating point.
            OpConditions op = project.OperatingConditions;

            PerformanceViewModel performanceViewModel = new PerformanceViewModel();

            // The compressor matched to the base model for the current view. Its model name fills
            // the header rows, and its refrigerant, EVI and NewCool flags decide several vapour
            // injection rows further down.
            Compressor lineCompressor = _selectData.BaseModelCompressor(baseModel, project.View);

            // True only when the EVI setup filter index is exactly 1. It swaps the generic EVI row
            // list for a fixed set of rows, while index 0 together with a NewCool model selects a
            // second fixed set.
            bool isBaseEvi = project.EviSetupFilterIndex == 1;
            //header section
            if (project.View == ProductGroup.CondensingUnits)
            {
                // Condensing units put the compressor name into the separate CuHeader list. It is
                // labelled RefUnit for HLR models and Compressor otherwise, and the value always
                // comes from the line compressor, not from the unit itself.
                if (baseModel.isHlr)
                {
                    performanceViewModel.CuHeader.Add(new PerformanceDataViewModel("[key.RefUnit]", lineCompressor.modelName, true));
                }
                else
                {
                    performanceViewModel.CuHeader.Add(new PerformanceDataViewModel("[key.Compressor]", lineCompressor.modelName, true));
                }
            }

            // The specified point and every value row below are built for all views except
            // Components, where only valves and filters get them. Other components get just the
            // name row from the Components block. The same condition gates the value section
            // further down, so the two must be kept in step.
            if (project.View != ProductGroup.Components || baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
            {
                // Assembles an "evaporating / condensing side" text. For example, evaporating -10
                // and condensing 45 in a plain case give "-10.0 / 45.0" followed by the
                // temperature unit. Each number goes through ToRoundedString(1, DecimalSeparator).
                StringBuilder sb = new StringBuilder();

                // Hot gas bypass models leave out the evaporating part, including its separator,
                // so their text starts directly with the condensing-side value.
                if (baseModel.family.CategoryType != CategoryType.HotGasBypass)
                {
                    sb.Append(UnitConversions.ConvertFromSI(op.EvaporatingTemperature, Params.Temperature, units).ToRoundedString(1, DecimalSeparator));
                    // The && parts bind before the ||. The evaporating value gets its own unit in
                    // two cases. One is a CO2 compressor above the critical pressure, where the
                    // second value is a pressure with a different unit. The other is solenoid and
                    // accumulator models, where the evaporating value is the whole text.
                    if(project.View == ProductGroup.Compressors && op.CondensingPressure > project.Refrigerant.critPress && project.Refrigerant.isCO2 || 
                        (baseModel.family.CategoryType == CategoryType.HotGasSolenoid || baseModel.family.CategoryType == CategoryType.SuctionAccumulator))
                    {
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C"));
                    }

                    // The separator is written only when a condensing-side value will follow. That
                    // is exactly the case excluded for HotGasSolenoid and SuctionAccumulator in
                    // the next block.
                    if (baseModel.family.CategoryType != CategoryType.HotGasSolenoid && baseModel.family.CategoryType != CategoryType.SuctionAccumulator)
                    {
                        sb.Append(" / ");
                    }
                }

                if (baseModel.family.CategoryType != CategoryType.HotGasSolenoid && baseModel.family.CategoryType != CategoryType.SuctionAccumulator)
                {
                    // Non-HLR condensing units show the ambient temperature as the second value.
                    // Booster-cycle compatible units are the exception and show the condensing
                    // temperature instead, both with a temperature unit.
                    if (project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                    {
                        if (baseModel.IsBoosterCycleCompatible)
                        {
                            sb.Append(UnitConversions.ConvertFromSI(op.CondensingTemperature, Params.Temperature, units).ToRoundedString(1, DecimalSeparator));
                        }
                        else
                        {
                            sb.Append(UnitConversions.ConvertFromSI(op.ambient, Params.Temperature, units).ToRoundedString(1, DecimalSeparator));
                        }
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C"));
                    }
                    else if (op.CondensingPressure > project.Refrigerant.critPress && project.Refrigerant.isCO2)
                    {
                        sb.Append(UnitConversions.ConvertFromSI(op.CondensingPressure, Params.EvapPressure, units).ToRoundedString(1, DecimalSeparator));
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar"));
                    }
                    else
                    {
                        sb.Append(UnitConversions.ConvertFromSI(op.CondensingTemperature, Params.Temperature, units).ToRoundedString(1, DecimalSeparator));
                        sb.Append(" ");
                        sb.Append(UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C"));
                    }
                }

                // Stored before any value rows are built, so it is set whether or not the later
                // calculation reports a fatal error.
                performanceViewModel.SpecifiedPoint = sb.ToString();
                // In the Compressors view the name row opens PerformanceData, so it always
                // precedes the parameter rows. The fatal-error branch for variable-speed
                // compressors relies on this when it inserts at position 1.
                if (project.View == ProductGroup.Compressors)
                {
                    if (baseModel.isHlr)
                    {
                        performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.RefUnit]", lineCompressor.modelName, true));
                    }
                    else
                    {
                        performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Compressor]", lineCompressor.modelName, true));
                    }
                }
            }

            // Components get a name row with a label chosen by type and category. These rows come
            // before any value rows, because the value section runs after this block.
            if (project.View == ProductGroup.Components)
            {
                if (baseModel.Type == BaseModelType.Valve)
                {
                    // Valve-type accumulators and oil separators are labelled Component rather
                    // than Valve, but they still pass the valve gate for value rows.
                    if (baseModel?.family?.CategoryType == CategoryType.SuctionAccumulator || baseModel?.family?.CategoryType == CategoryType.OilSeparator)
                    {
                        performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Component]", baseModel.modelName, true));
                    }
                    else
                    {
                        performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Valve]", baseModel.modelName, true));
                    }

                    // Expansion, liquid injection and bypass regulator valves also show their
                    // orifice. The explicit cast to SelectObjects.Component throws
                    // InvalidCastException if the model is not that type.
                    if (baseModel?.family?.CategoryType == CategoryType.ObbemexTXV || baseModel?.family?.CategoryType == CategoryType.ObbemexTXVHermetic ||
                        baseModel?.family?.CategoryType == CategoryType.ObbemexElectroExpansion || baseModel?.family?.CategoryType == CategoryType.ObbemexLiquidInjection ||
                        baseModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator)
                    {
                        performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Orifice]", ((SelectObjects.Component)baseModel).Orifice, false));
                    }
                }
                else
                {
                    // Reached by every non-valve component, filters included. Filters also pass
                    // the value-section gate, so they get both this name row and value rows.
                    performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Component]", baseModel.modelName, true));
                    if (baseModel?.family?.CategoryType == CategoryType.OilManagement)
                    {
                        // Takes the first ObbemexTechData item whose header index is 12567 and
                        // shows its Desc under the matching key. If there is no such item, there
                        // is no row.
                        TechItem tech = ((SelectObjects.Component)baseModel).ObbemexTechData.FirstOrDefault(t => t.Header.Index == 12567);
                        if (tech != null)
                        {
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.TechData12567]", tech.Desc));
                        }
                    }
                }
            }

            // The same gate as for the specified point: every non-Components view, and valves and
            // filters within Components.
            if (project.View != ProductGroup.Components || baseModel.Type == BaseModelType.Valve || baseModel.Type == BaseModelType.Filter)
            {
                // IsMidPoint needs a line compressor, a refrigerant whose glide does not print as
                // "N", and the project's midpoint option. A null lineCompressor short-circuits to
                // false before the refrigerant is read.
                performanceViewModel.IsMidPoint = lineCompressor != null && (lineCompressor.refrigerant.glide.ToString() != "N" && project.UseMidPointForGlide);

                // Evaluates the base model at the operating conditions. Every value read through
                // GetRawValue below comes from this object, and IsFatalError chooses between the
                // value rows and the error rows.
                SelectionListCompressor mid = new SelectionListCompressor(baseModel, op, false);
                // Assigned in the fatal branch, the seasonal error branch and the final warning.
                // Each assignment happens right before its use, so there is no stale value between
                // sections.
                string errorcode;

                if (!mid.IsFatalError)
                {
                    // With midpoint glide handling, both pressures are listed first, ahead of the
                    // table parameters.
                    if (performanceViewModel.IsMidPoint)
                    {
                        string unit = UnitConversions.GetUnitForParam(Params.EvapPressure, units);
                        // Both pressure labels use the evaporating-pressure unit. A missing raw
                        // value becomes 0.0 before conversion, so these rows show 0 instead of
                        // being left out.
                        performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.EvaporatingPressure], " + unit, Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.EvapPressure) ?? 0.0d, Params.EvapPressure, units), Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));
                        performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.CondensingPressure], " + unit, Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.CondPressure) ?? 0.0d, Params.CondPressure, units), Params.CondPressure).ToRoundedString(2, DecimalSeparator)));
                    }

                    // Any non-Components view with a CO2 refrigerant counts as a CO2 model. In the
                    // Components view only the ObbemexHPV, ObbemexBPV and HeatReclaim categories
                    // count.
                    bool isCo2Model = (project.View != ProductGroup.Components ||
                         baseModel?.family?.CategoryType == CategoryType.ObbemexHPV ||
                         baseModel?.family?.CategoryType == CategoryType.ObbemexBPV ||
                         baseModel?.family?.CategoryType == CategoryType.HeatReclaim) &&
                    baseModel.refrigerant.isCO2;

                    // The row list depends on view, HLR, CO2 and the category flags read from mid.
                    // A CO2 expansion PWM and a CO2 injection PWM are treated alike here.
                    foreach (Params parameter in GetPerformanceTableRows(project.View, baseModel.isHlr, isCo2Model,
                                                                            mid.Is(CategoryType.SuctionAccumulator),
                                                                            mid.Is(CategoryType.HotGasBypassRegulator) || mid.Is(CategoryType.EvapBypassRegulator),
                                                                            mid.Is(CategoryType.HeatReclaim),
                                                                            mid.IsCo2ExpansionPWM || mid.IsCo2InjectionPWM,
                                                                            mid.IsBoosterCycleCompatible))
                    {
                        // The key starts as the enum name, and the checks below override it in
                        // sequence, so the last matching one wins. For example, Capacity on a
                        // solenoid with advanced conditions first becomes EvaporatorCapacity and
                        // then SystemMinCapacity.
                        string key = parameter.ToString();

                        // In imperial units the COP row is labelled EER. The value is still the
                        // converted COP parameter.
                        if (units == MeasurementUnits.Imperial && parameter == Params.COP)
                        {
                            key = "EER";
                        }

                        // Advanced operating conditions relabel capacity as evaporator capacity,
                        // but never in the Components view.
                        if (parameter == Params.Capacity && op.advanced && project.View != ProductGroup.Components)
                        {
                            key = "EvaporatorCapacity";
                        }

                        if (parameter == Params.Capacity && baseModel.family.CategoryType == CategoryType.HotGasBypass)
                        {
                            key = "BypassCoolingCapacity";
                        }

                        // Liquid injection valves count as max-capacity rows only when they are
                        // not CO2 injection PWM models. The PWM variants keep an earlier or
                        // default label.
                        if (parameter == Params.Capacity && 
                            (baseModel.family.CategoryType == CategoryType.SuctionAccumulator || 
                            (baseModel.family.CategoryType == CategoryType.ObbemexLiquidInjection && !mid.IsCo2InjectionPWM) || 
                            baseModel?.family?.CategoryType == CategoryType.HotGasBypassRegulator || 
                            baseModel?.family?.CategoryType == CategoryType.EvapBypassRegulator))
                        {
                            key = "MaxCoolingCapacity";
                        }

                        if (parameter == Params.Capacity && baseModel.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            key = "HeatReclaimCapacity";
                        }

                        if (parameter == Params.Capacity && mid.IsSolenoid)
                        {
                            key = "SystemMinCapacity";
                        }

                        // Fetched per parameter and used in the label. Current overrides it with a
                        // voltage text.
                        string unit = UnitConversions.GetUnitForParam(parameter, units);
                        // The current label depends on variable speed and unit type, and its unit
                        // text embeds the nominal voltage. For example, getVNom() returning 400
                        // gives the unit "400 V, A".
                        if (parameter == Params.Current)
                        {
                            if (baseModel.isVariableSpeed())
                            {
                                if (project.View == ProductGroup.CondensingUnits && (baseModel.IsNewCoolMediumTemp || baseModel.IsBoosterCycleCompatible))
                                {
                                    key = "CompInverterCurrentAt";
                                }
                                else
                                {
                                    key = "InverterCurrentAt";
                                }
                            }
                            else
                            {
                                key = "CurrentAt";
                            }
                            unit = $"{baseModel.getVNom()} V, A";
                        }

                        if (parameter == Params.CondTemp)
                        {
                            key = "CondensingTemperature";
                        }

                        // Non-HLR condensing units report their power as total power input.
                        if (parameter == Params.Power && project.View == ProductGroup.CondensingUnits && !baseModel.isHlr)
                        {
                            key = "TotalPowerInput";
                        }

                        // For non-HLR CO2 condensing units, booster-compatible models drop this
                        // row through continue, because the CO2 section later adds their own
                        // mass-flow rows. Other such units label it EvapMassFlow, and the NewCool
                        // branch later searches for that name.
                        if (parameter == Params.MassFlow && project.View == ProductGroup.CondensingUnits && !baseModel.isHlr && baseModel.refrigerant.isCO2)
                        {
                            if (baseModel.IsBoosterCycleCompatible)
                            {
                                continue;
                            }
                            
                            key = "EvapMassFlow";
                        }
                        else if (parameter == Params.MassFlow && project.View == ProductGroup.Compressors)
                        {
                            key = "SuctionMassFlow";
                        }

                        if (parameter == Params.LoadRatio && mid.IsSolenoid)
                        {
                            key = "SystemMinLoadRatio";
                        }

                        // A null raw value becomes NaN and the row is skipped, unlike the fixed
                        // rows elsewhere, which show 0. The comma is written only for a non-blank
                        // unit and not for Current. For example, Capacity with a unit such as kW
                        // gives "[key.Capacity], kW", and Current gives "[key.CurrentAt] 400 V,
                        // A".
                        if (!double.IsNaN(mid.GetRawValue(parameter) ?? Double.NaN))
                        {
                            //patch the unit display for accessories
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel($"[key.{key}]{(!String.IsNullOrEmpty(unit.Trim()) && parameter != Params.Current ? "," : "")} {unit}",
                                Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(parameter) ?? 0.0d, parameter, units), parameter).ToRoundedString(2, DecimalSeparator)));
                        }
                    }

                    // EVI compressors in the Compressors view get a vapour injection section.
                    // Which rows it contains depends on isBaseEvi and EviSetupFilterIndex.
                    if (project.View == ProductGroup.Compressors && baseModel.isEVI())
                    {
                        // With isBaseEvi the generic EVI rows are replaced by an empty list, so
                        // only the fixed rows below are produced.
                        foreach (Params parameter in isBaseEvi ? new List<Params>() : GetEviPerformanceTableRows())
                        {
                            string unit = UnitConversions.GetUnitForParam(parameter, units);

                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key." + parameter.ToString() + "], " + unit,
                                Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(parameter) ?? 0.0d, parameter, units), parameter).ToRoundedString(2, DecimalSeparator)));
                        }

                        // Base EVI splits its figures across two lists. Injection mass flow and
                        // flash tank temperature go to the vapour injection list, while bypass and
                        // liquid injection mass flows go to the main list.
                        if (isBaseEvi)
                        {
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.InjectionMassFlow], " + UnitConversions.GetUnitForParam(Params.InjectionMassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.InjectionMassFlow) ?? 0.0d, Params.InjectionMassFlow, units), Params.InjectionMassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.FlashTankTemp], " + UnitConversions.GetUnitForParam(Params.FlashTankTemp, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.FlashTankTemp) ?? 0.0d, Params.FlashTankTemp, units), Params.FlashTankTemp).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.ByPassMassFlow], " + UnitConversions.GetUnitForParam(Params.ByPassMassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.ByPassMassFlow) ?? 0.0d, Params.ByPassMassFlow, units), Params.ByPassMassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.LiquidInjectionMassFlow], " + UnitConversions.GetUnitForParam(Params.LiquidInjectionMassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.LiquidInjectionMassFlow) ?? 0.0d, Params.LiquidInjectionMassFlow, units), Params.LiquidInjectionMassFlow).ToRoundedString(2, DecimalSeparator)));
                        }
                        else if (baseModel.IsNewCoolMediumTemp && project.EviSetupFilterIndex == 0)
                        {
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.FlashTankTemp], " + UnitConversions.GetUnitForParam(Params.FlashTankTemp, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.FlashTankTemp) ?? 0.0d, Params.FlashTankTemp, units), Params.FlashTankTemp).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.FlashTankPressure], " + UnitConversions.GetUnitForParam(Params.FlashTankPressure, units), Rounding.KRound(UnitConversions.ConvertFromSI(op.FlashTankAbsPressure, Params.FlashTankPressure, units), Params.FlashTankPressure).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.ByPassMassFlow], " + UnitConversions.GetUnitForParam(Params.ByPassMassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.ByPassMassFlow) ?? 0.0d, Params.ByPassMassFlow, units), Params.ByPassMassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.LiquidInjectionMassFlow], " + UnitConversions.GetUnitForParam(Params.LiquidInjectionMassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.LiquidInjectionMassFlow) ?? 0.0d, Params.LiquidInjectionMassFlow, units), Params.LiquidInjectionMassFlow).ToRoundedString(2, DecimalSeparator)));
                        }

                        // The intermediate pressure comes from the TsiDew raw value through the
                        // project refrigerant's p1_p_D and is shown with the evaporating-pressure
                        // unit. A missing TsiDew becomes 0.0 before that call.
                        performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_intermediatepressure], " + UnitConversions.GetUnitForParam(Params.EvapPressure, units), Rounding.KRound(UnitConversions.ConvertFromSI(project.Refrigerant.p1_p_D(mid.GetRawValue(Params.TsiDew) ?? 0.0d), Params.EvapPressure, units), Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));
                        // Only NewCool line compressors show discharge mass flow. It is converted
                        // and rounded as MassFlow.
                        if (lineCompressor.IsNewCoolMediumTemp)
                        {
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.DischargeMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.DischargeMassFlow) ?? 0.0d, Params.MassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                        }

                        // Base EVI leaves out the vapour outlet temperature. The value is
                        // converted as a temperature but rounded with the LiquidTemp rule.
                        if (!isBaseEvi)
                        {
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_VOtemp], " + UnitConversions.GetUnitForParam(Params.Temperature, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.VapourOutTemp) ?? 0.0d, Params.Temperature, units), Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));
                        }

                        // When the line compressor's refrigerant is transcritical at these
                        // conditions, the liquid inlet row shows the cool gas temperature.
                        // Otherwise it shows the liquid temperature. Both values come from the
                        // operating conditions, not the calculation.
                        if (op.isTranscrit(lineCompressor.refrigerant))
                        {
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_LI], " + UnitConversions.GetUnitForParam(Params.Temperature, units), Rounding.KRound(UnitConversions.ConvertFromSI(op.CoolGasTemperature, Params.Temperature, units), Params.Temperature).ToRoundedString(2, DecimalSeparator)));
                        }
                        else
                        {
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_LI], " + UnitConversions.GetUnitForParam(Params.Temperature, units), Rounding.KRound(UnitConversions.ConvertFromSI(op.LiquidTemperature, Params.Temperature, units), Params.Temperature).ToRoundedString(2, DecimalSeparator)));
                        }

                        if (!isBaseEvi)
                        {
                            // op.heatgain is added to the calculated liquid temperature before
                            // conversion. For example, a raw 300 with a heatgain of 2 is converted
                            // as 302. This row is also left out for base EVI.
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.evi_LX], " + UnitConversions.GetUnitForParam(Params.Temperature, units), Rounding.KRound(UnitConversions.ConvertFromSI((mid.GetRawValue(Params.LiquidTemp) ?? 0.0d) + op.heatgain, Params.Temperature, units), Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));
                        }
                    }

                    // The EVI flag is read from the line compressor, not from the unit. The CO2
                    // branch casts the base model to CondensingUnit, which holds in this view.
                    if (project.View == ProductGroup.CondensingUnits && lineCompressor.isEVI())
                    {
                        // The same liquid temperature value is shown under either label. CO2
                        // NewCool units relabel it SaturatedFlashTankTemp and add three rows ahead
                        // of it.
                        string param1 = "[key." + Params.LiquidTemp.ToString() + "]";

                        if (baseModel.refrigerant.isCO2 && ((CondensingUnit)baseModel).IsNewCoolMediumTemp)
                        {
                            param1 = "[key.SaturatedFlashTankTemp]";

                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.LiquidReceiverAbsPressure], " + UnitConversions.GetUnitForParam(Params.EvapPressure, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.IntermediatePressure) ?? 0.0d, Params.EvapPressure, units), Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.InjectionMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.InjectionMassFlow) ?? 0.0d, Params.InjectionMassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.DischargeMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.DischargeMassFlow) ?? 0.0d, Params.MassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                        }

                        string unit = UnitConversions.GetUnitForParam(Params.LiquidTemp, units);
                        performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel(param1 + ", " + unit, Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.LiquidTemp) ?? 0.0d, Params.LiquidTemp, units), Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));

                        unit = UnitConversions.GetUnitForParam(Params.TempDiff, units);

                        // Subcooling is shown only when a discharge pressure exists and does not
                        // exceed the critical pressure. It is the saturation temperature at the
                        // condensing pressure minus the liquid temperature, for example 45 − 40 =
                        // 5, converted as a temperature difference.
                        if (mid.GetRawValue(Params.DischAbsPressure) <= lineCompressor.refrigerant.critPress && mid.GetRawValue(Params.DischAbsPressure).HasValue)
                        {
                            double Subcooling = mid.Refrigerant.p1_t_B(mid.GetRawValue(Params.CondPressure) ?? 0.0d) - (mid.GetRawValue(Params.LiquidTemp) ?? 0.0d);
                            performanceViewModel.VapourInjectionData.Add(new PerformanceDataViewModel("[key.SubcoolingAtUnitOutlet], " + unit, Rounding.KRound(UnitConversions.ConvertFromSI(Subcooling, Params.TempDiff, units), Params.TempDiff).ToRoundedString(2, DecimalSeparator)));
                        }
                    }

                    // The speed values come from the base model, not from mid. Synchronous
                    // machines show rpm and others show Hz, both formatted with
                    // ToRoundedString(0).
                    if (mid.IsVariableSpeed)
                    {
                        if (mid.IsSynchronous)
                        {
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel(string.Format("[key.CompressorSpeed], 1/min"), Rounding.KRound(baseModel.RequiredRpmSpeed, Params.InverterSpeed).ToRoundedString(0)));
                        }
                        else
                        {
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel(string.Format("[key.DriveFrequency], Hz"), Rounding.KRound(baseModel.RequiredHzSpeed, Params.InverterSpeed).ToRoundedString(0)));
                        }
                    }
                }
                else
                {
                    // On a fatal error, CO2 condensing units still show their valid speed or
                    // frequency range. An error row then follows.
                    if (baseModel is CondensingUnit)
                    {
                        CondensingUnit cd = (CondensingUnit)baseModel;
                        if (cd.CUType == CuType.CO2)
                        {
                            if (cd.IsNewCoolMediumTemp || cd.IsBoosterCycleCompatible)
                            {
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.ValidCompressorSpeedRange], 1/min", mid.ValidCompressorSpeedRange ?? ""));
                            }
                            else
                            {
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.ValidDriveFrequencyRange], Hz", mid.ValidDriveFrequencyRange ?? ""));
                            }
                        }
                    }

                    // The error is shown as a lookup key built from the error code's name, in the
                    // form "[key.Error_<name>_popup]".
                    errorcode = mid.ErrorCode.ToString();

                    if (mid.ErrorCode == ErrorCode.HighSuperheat)
                    {
                        errorcode = SelectObjects.ErrorCode.HighSuperheat.ToString();
                    }

                    performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Error]", "[key.Error_" + errorcode + "_popup]"));
                }
                // Shared by the FindIndex searches below. Each search reassigns it before use.
                int index = 0;
                // The CO2, seasonal and system charge parts all sit inside this check. The
                // seasonal and charge parts run even after a fatal error, while the CO2 rows need
                // a non-fatal, non-HLR result.
                if (baseModel is CondensingUnit)
                {
                    CondensingUnit cond = (CondensingUnit)baseModel;
                    if (!baseModel.isHlr && !mid.IsFatalError)
                    {
                        // Non-EVI, non-booster units get a subcooling row fixed at a converted
                        // 0.0. EVI units compute their subcooling in the vapour injection block
                        // instead.
                        if (!lineCompressor.isEVI() && !cond.IsBoosterCycleCompatible)
                        {
                            string unit = UnitConversions.GetUnitForParam(Params.TempDiff, units);
                            performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.SubcoolingAtUnitOutlet], " + unit, Rounding.KRound(UnitConversions.ConvertFromSI(0.0d, Params.TempDiff, units), Params.Subcooling).ToRoundedString(2, DecimalSeparator)));
                        }

                        // CO2 condensing units get extra pressure, temperature, capacity and speed
                        // rows, mostly read through cond.getValue rather than mid.
                        if (cond.CUType == CuType.CO2)
                        {
                            //Print co2 condensers special data
                            double LiqReceiverPressure = cond.Co2Data.LiqReceiverPressure;

                            // Booster-compatible units list suction, LT module and liquid
                            // injection mass flows and the LT module outlet temperature. These
                            // stand in for the mass-flow row dropped in the parameter loop.
                            if (cond.IsBoosterCycleCompatible)
                            {
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.SuctionMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.LTCompMassFlow), Params.MassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.LTModuleMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.MassFlow), Params.MassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.LiquidInjectionMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.InjectionMassFlow), Params.MassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.LTModuleOutletTemp], " + UnitConversions.GetUnitForParam(Params.Temperature, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.LiquidTemp), Params.Temperature, units), Params.Temperature).ToRoundedString(2, DecimalSeparator)));
                            }
                            else
                            {
                                //display receiver pressure at unit outlet for new cool platform compatible transcrit compressors (the liquid line will be click-off)
                                if (cond.IsNewCoolMediumTemp)
                                {
                                    // NewCool units replace the receiver pressure from Co2Data
                                    // with the calculated intermediate pressure. A missing value
                                    // becomes 0.0.
                                    LiqReceiverPressure = mid.GetRawValue(Params.IntermediatePressure) ?? 0.0d;

                                    // Bypass and liquid injection mass flows go directly after the
                                    // EvapMassFlow row. That row exists only if the parameter loop
                                    // produced it, and when it is absent both rows are left out.
                                    index = performanceViewModel.PerformanceData.FindIndex(i => i.Name.Contains("EvapMassFlow"));
                                    if (index > -1)
                                    {
                                        performanceViewModel.PerformanceData.Insert(index + 1, new PerformanceDataViewModel("[key.ByPassMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.ByPassMassFlow), Params.MassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                                        performanceViewModel.PerformanceData.Insert(index + 2, new PerformanceDataViewModel("[key.LiquidInjectionMassFlow], " + UnitConversions.GetUnitForParam(Params.MassFlow, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.LiquidInjectionMassFlow), Params.MassFlow, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                                    }
                                }

                                // Uses LiqReceiverPressure as chosen above, so NewCool units show
                                // the calculated intermediate pressure here.
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.LiquidReceiverAbsPressure], " + UnitConversions.GetUnitForParam(Params.EvapPressure, units), Rounding.KRound(UnitConversions.ConvertFromSI(LiqReceiverPressure, Params.EvapPressure, units), Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));

                                // The liquid line temperature is the refrigerant's saturation
                                // temperature at the receiver pressure, obtained through p1_t_B.
                                double SubEvpTemp = cond.refrigerant.p1_t_B(LiqReceiverPressure);
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.LiquidLineTempAtUnitOutlet], " + UnitConversions.GetUnitForParam(Params.Temperature, units), Rounding.KRound(UnitConversions.ConvertFromSI(SubEvpTemp, Params.Temperature, units), Params.Temperature).ToRoundedString(2, DecimalSeparator)));
                            }

                            //show min/max capacity and then add some additional messages
                            index = performanceViewModel.PerformanceData.FindIndex(i => i.Name.Contains("COP"));
                            // The rows are inserted after the first row whose name contains "COP".
                            // With no such row, index becomes Count−1 so the rows are appended.
                            // For example, COP at index 4 puts min at 5, max at 6 and the speed
                            // range at 7, and an empty list gives index −1, so the inserts start
                            // at 0.
                            if (index < 0)
                            {
                                index = performanceViewModel.PerformanceData.Count() - 1;
                            }
                            performanceViewModel.PerformanceData.Insert(index + 1, new PerformanceDataViewModel("[key.MinCoolingCapacity], " + UnitConversions.GetUnitForParam(Params.Capacity, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.MinCoolingCapacity), Params.Capacity, units), Params.Capacity).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.PerformanceData.Insert(index + 2, new PerformanceDataViewModel("[key.MaxCoolingCapacity], " + UnitConversions.GetUnitForParam(Params.Capacity, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.MaxCoolingCapacity), Params.Capacity, units), Params.Capacity).ToRoundedString(2, DecimalSeparator)));

                            // The speed range is placed third after COP. NewCool and booster units
                            // show it in rpm, and others as a frequency range in Hz.
                            if (cond.IsNewCoolMediumTemp || cond.IsBoosterCycleCompatible)
                            {
                                performanceViewModel.PerformanceData.Insert(index + 3, new PerformanceDataViewModel("[key.ValidCompressorSpeedRange], 1/min", mid.ValidCompressorSpeedRange ?? ""));
                            }
                            else
                            {
                                performanceViewModel.PerformanceData.Insert(index + 3, new PerformanceDataViewModel("[key.ValidDriveFrequencyRange], Hz", mid.ValidDriveFrequencyRange ?? ""));
                            }

                            // Transcritical units show the cool gas temperature, labelled as
                            // condenser outlet temperature for NewCool, and the discharge
                            // pressure. Both are appended at the end of the list.
                            if (cond.IsTranscritical())
                            {
                                string param = cond.IsNewCoolMediumTemp ? "[key.CondenserOutletTemperature]" : "[key.CoolGasTemperature]";

                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel(param + ", " + UnitConversions.GetUnitForParam(Params.CondTemp, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.CoolGasTemp), Params.CondTemp, units), Params.CondTemp).ToRoundedString(2, DecimalSeparator)));
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.DischargePressureComp], " + UnitConversions.GetUnitForParam(Params.CondPressure, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.DischAbsPressure), Params.CondPressure, units), Params.CondPressure).ToRoundedString(2, DecimalSeparator)));
                            }
                            else
                            {
                                // Subcritical units show the calculated condensing temperature,
                                // except booster units. NewCool units also show the condenser
                                // outlet temperature, read from the CoolGasTemp value.
                                if (!cond.IsBoosterCycleCompatible)
                                {
                                    string unit = UnitConversions.GetUnitForParam(Params.CondTemp, units);
                                    performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.CondensingTemperature], " + unit, Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.CondTemp) ?? 0.0d, Params.CondTemp, units), Params.CondTemp).ToRoundedString(2, DecimalSeparator)));
                                }

                                //Display condenser outlet temp for new cool medium temperature units
                                if (cond.IsNewCoolMediumTemp)
                                {
                                    performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.CondenserOutletTemperature], " + UnitConversions.GetUnitForParam(Params.CondTemp, units), Rounding.KRound(UnitConversions.ConvertFromSI(cond.getValue(Params.CoolGasTemp), Params.CondTemp, units), Params.CondTemp).ToRoundedString(2, DecimalSeparator)));
                                }
                            }

                            // Fan rows need a NewCool unit with a ControlledFan. The int cast
                            // truncates the fan speed, so 1234.9 shows as 1234, and the fan power
                            // is rounded with the Power rule to no decimals.
                            if (cond.IsNewCoolMediumTemp && ((cond.Fan != null) && cond.Fan is ControlledFan))
                            {
                                ControlledFan fan = (ControlledFan)cond.Fan;
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.FanSpeed], 1/min", ((int)cond.getValue(Params.FanSpeed)).ToString()));
                                performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.FanPower], " + UnitConversions.GetUnitForParam(Params.FanPower, units), Rounding.KRound(cond.getValue(Params.FanPower), Params.Power).ToRoundedString(0)));
                            }
                        }
                    }

                    //seasonal performance
                    if (cond.SeprStatus > 0)
                    {
                        // CalcSepr must run before SeprLt and SeprMt are read. Either result may
                        // be null, and each null result leaves out its own list.
                        cond.CalcSepr();
                        if (cond.SeprLt != null)
                        {
                            if (cond.SeprLt.Error == ErrorCode.NoError)
                            {
                                // When COP is used, only the first COP entry is shown at the fixed
                                // -35/32 °C point. Otherwise the SEPR and the annual electricity,
                                // formatted as a whole number, are shown.
                                if (cond.SeprLt.UsesCOP)
                                {
                                    performanceViewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.COPat] -35/32°C", cond.SeprLt.COP[0].ToRoundedString(2, DecimalSeparator)));
                                }
                                else
                                {
                                    performanceViewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.LtSepr]", cond.SeprLt.Sepr.ToRoundedString(2, DecimalSeparator)));
                                    performanceViewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.AnnualElectricityConsumption], kWh/a", cond.SeprLt.Electricity.ToString("0")));
                                }
                            }
                            else
                            {
                                // A failed LT seasonal result adds a single error row to the LT
                                // list, keyed the same way as the main error row.
                                errorcode = cond.SeprLt.Error.ToString();

                                if (cond.SeprLt.Error == ErrorCode.HighSuperheat)
                                {
                                    errorcode = SelectObjects.ErrorCode.HighSuperheat.ToString();
                                }
                                performanceViewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.Error]", "[key.Error_" + errorcode + "_popup]"));
                            }
                        }

                        if (cond.SeprMt != null)
                        {
                            if (cond.SeprMt.Error == ErrorCode.NoError)
                            {
                                // The MT result follows the same pattern as LT, at the fixed
                                // -10/32 °C point.
                                if (cond.SeprMt.UsesCOP)
                                {
                                    performanceViewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.COPat] -10/32&#176;C", cond.SeprMt.COP[0].ToRoundedString(2, DecimalSeparator)));
                                }
                                else
                                {
                                    performanceViewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.MtSepr]", cond.SeprMt.Sepr.ToRoundedString(2, DecimalSeparator)));
                                    performanceViewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.AnnualElectricityConsumption], kWh/a", cond.SeprMt.Electricity.ToString("0")));
                                }
                            }
                            else
                            {
                                performanceViewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.Error]", "[key.Error_" + cond.SeprMt.Error.ToString() + "_popup]"));
                            }
                        }
                    }

                    //Report system charge
                    if (cond.SystemCharge != null && (int)mid.ErrorCode < 8)
                    {
                        if (op.IsSystemChargeInputFilled())
                        {
                            // All charge values are rounded with the MassFlow rule. Missing raw
                            // values show as 0.
                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.ZXUnitMinCharge], " + UnitConversions.GetUnitForParam(Params.ZXUnitMinCharge, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.ZXUnitMinCharge) ?? 0.0d, Params.ZXUnitMinCharge, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.ZXUnitMaxCharge], " + UnitConversions.GetUnitForParam(Params.ZXUnitMaxCharge, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.ZXUnitMaxCharge) ?? 0.0d, Params.ZXUnitMaxCharge, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));

                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.LiquidLineCharge], " + UnitConversions.GetUnitForParam(Params.LiquidLineCharge, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.LiquidLineCharge) ?? 0.0d, Params.ZXUnitMinCharge, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.EvaporatorCharge], " + UnitConversions.GetUnitForParam(Params.EvaporatorCharge, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.EvaporatorCharge) ?? 0.0d, Params.ZXUnitMinCharge, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.SuctionLineCharge], " + UnitConversions.GetUnitForParam(Params.SuctionLineCharge, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.SuctionLineCharge) ?? 0.0d, Params.ZXUnitMinCharge, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));

                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.TotalSystemChargeMin], " + UnitConversions.GetUnitForParam(Params.TotalSystemChargeMin, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.TotalSystemChargeMin) ?? 0.0d, Params.ZXUnitMinCharge, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.TotalSystemChargeMax], " + UnitConversions.GetUnitForParam(Params.TotalSystemChargeMax, units), Rounding.KRound(UnitConversions.ConvertFromSI(mid.GetRawValue(Params.TotalSystemChargeMax) ?? 0.0d, Params.ZXUnitMinCharge, units), Params.MassFlow).ToRoundedString(2, DecimalSeparator)));

                            // The filling-level warning is appended after the charge figures, so
                            // it is the last row of the list.
                            if (op.IsHighSystemChargeFillingLevel())
                            {
                                performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.Warning]", "[key.Warning_SystemChargeFillingLevelHigh]"));
                            }
                        }
                        else
                        {
                            performanceViewModel.SystemChargeData.Add(new PerformanceDataViewModel("[key.Error]", "[key.Error_SystemChargeInputDataMissing]"));
                        }
                    }
                }

                //show min/max capacity for variable speed compressors as well
                if (baseModel is Compressor && baseModel.isVariableSpeed())
                {
                    Compressor comp = (Compressor)baseModel;
                    if (!mid.IsFatalError)
                    {
                        if (comp.IsNewCoolMediumTemp || comp.IsBoosterCycleCompatible)
                        {
                            index = performanceViewModel.PerformanceData.FindIndex(i => i.Name.Contains("COP"));
                            if (index < 0)
                            {
                                index = performanceViewModel.PerformanceData.Count() - 1;
                            }

                            performanceViewModel.PerformanceData.Insert(index + 1, new PerformanceDataViewModel("[key.MinCoolingCapacity], " + UnitConversions.GetUnitForParam(Params.Capacity, units), Rounding.KRound(UnitConversions.ConvertFromSI(comp.getValue(Params.MinCoolingCapacity), Params.Capacity, units), Params.Capacity).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.PerformanceData.Insert(index + 2, new PerformanceDataViewModel("[key.MaxCoolingCapacity], " + UnitConversions.GetUnitForParam(Params.Capacity, units), Rounding.KRound(UnitConversions.ConvertFromSI(comp.getValue(Params.MaxCoolingCapacity), Params.Capacity, units), Params.Capacity).ToRoundedString(2, DecimalSeparator)));
                            performanceViewModel.PerformanceData.Insert(index + 3, new PerformanceDataViewModel("[key.ValidCompressorSpeedRange], 1/min", mid.ValidCompressorSpeedRange ?? ""));
                        }
                    }
                    else
                    {
                        if (comp.IsNewCoolMediumTemp || comp.IsBoosterCycleCompatible)
                        {
                            performanceViewModel.PerformanceData.Insert(1, new PerformanceDataViewModel("[key.ValidCompressorSpeedRange], 1/min", mid.ValidCompressorSpeedRange ?? ""));
                        }
                    }
                }
                // Error codes from 1 to 7 add a warning row at the very end of PerformanceData. It
                // reuses the error popup key.
                if ((int)mid.ErrorCode > 0 && (int)mid.ErrorCode < 8)
                {
                    errorcode = mid.ErrorCode.ToString();
                    performanceViewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Warning]", "[key.Error_" + errorcode + "_popup]"));
                }
            }
            // Set in every case, whether or not value rows were built. The CondensingUnits case
            // casts the model to CondensingUnit to read its compressor name, and any other view
            // only sets the product class or nothing.
            switch (project.View)
            {
                case ProductGroup.CondensingUnits:
                    performanceViewModel.CondensingUnitName = baseModel.modelName;
                    performanceViewModel.CompressorName = ((CondensingUnit)baseModel).comp.modelName;
                    performanceViewModel.ProductClass = ProductClass.CondUnit;
                    break;
                case ProductGroup.Compressors:
                    performanceViewModel.ProductClass = ProductClass.Compressor;
                    break;
                case ProductGroup.Components:
                    performanceViewModel.ProductClass = ProductClass.Component;
                    break;
                default:
                    break;
            }
            performanceViewModel.IsHlr = baseModel.isHlr;

            // An empty DrawingViewModel is always assigned, so PhotoRealismDrawing is never null
            // even when the model has no drawing.
            DrawingViewModel drawingViewModel = new DrawingViewModel();
            if (baseModel.PhotoRealismDrawing != null)
            {
                drawingViewModel.DisplayName = baseModel.PhotoRealismDrawing.Name;
                drawingViewModel.FileName = baseModel.PhotoRealismDrawing.FileName;
            }
            performanceViewModel.PhotoRealismDrawing = drawingViewModel;

            performanceViewModel.OverviewTextKey = baseModel.idIntroText;
            performanceViewModel.SparePartsKey = baseModel.SparePartsKey;
            // Text keys and the documentation link are copied last. None of them depend on the
            // calculation result.
            performanceViewModel.DocumentationUrl = GetDocumentationURL(baseModel);

            return performanceViewModel;
        }

        #endregion
    }
}
