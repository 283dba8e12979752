/*
 * Builds the per-parameter performance tables shown for a project's selected base model.
 * GetTablesForProject loads and optionally recalculates the model and asks TableManager for one
 * TableObject, using either the standard layout or a user's custom table. It then turns that
 * object into one TableViewModel per requested parameter through GetTableViewModelForTable, sets
 * labels, units and flags, and marks the cell nearest the operating point with the
 * Set...SelectedCell variant that matches the product group. GetStandardTables supplies a default
 * parameter list for that loop. The methods share the partial class's _selectData, _customData and
 * DecimalSeparator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region data routines

        /// <summary>
        /// Always returns a TablesViewModel, never null; if the base model or the results table
        /// cannot be obtained, Tables is an empty list and every flag keeps its default. The
        /// parameter order in tableParams becomes the table order, and column widths are filled in
        /// only after every table is built.
        /// </summary>
        private TablesViewModel GetTablesForProject(ProjectModel project, List<Params> tableParams, OpConditions opCons, SelectBusiness.SelectObjects.MeasurementUnits units, Guid tableId, Boolean useStandardEnvelopesOnly)
        {
            var tablesViewModel = new TablesViewModel();
            List<TableViewModel> results = new List<TableViewModel>();

            // A null result skips all table building, so the caller gets an empty table set rather
            // than an exception.
            BaseModel core = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (core != null)
            {
                // Finalize operating condition and it can calculate the safety and engineering point
                // Attention : when the user changes the  Temperature, please re-calculate.
                if (opCons.matchRequirement)
                {
                    // calculate changes core in place, so it must run before SelectTableData reads
                    // the model; otherwise the tables reflect the previous operating conditions.
                    core.calculate(opCons, ProductClass.Compressor);
                }

                Compressor cmpr;
                // cmpr may be null for views without a compressor. In that case the envelope flag
                // is not set, IsMidPoint and isNewCoolLT stay false and transcritical detection is
                // skipped.
                cmpr = _selectData.BaseModelCompressor(core, project.View);
                if (cmpr != null)
                {
                    cmpr.useStandardEnvelopeOnly = useStandardEnvelopesOnly;
                }

                TableManager tm = new TableManager();
                // HLR models are always tabled and selected as compressors, whatever project.View
                // says. Later checks that read project.View directly (TableType, display names)
                // test core.isHlr separately for that reason.
                ProductGroup view =
                    core.isHlr ? ProductGroup.Compressors :
                    project.View;
                SelectBusiness.SelectObjects.TableObject resultsTable = null;
                // An empty tableId means the standard layout. A non-empty id is looked up for the
                // project's user, with GetValueOrDefault passing the default value when UserId has
                // none. A missing custom table or a null _customData falls back to the standard
                // layout.
                if (tableId == Guid.Empty)
                {
                    resultsTable = tm.SelectTableData(core, view, opCons, units);
                }
                else if (_customData != null)
                {
                    var customTable = _customData.GetCustomTable(project.UserId.GetValueOrDefault(), tableId);
                    if (customTable != null)
                    {
                        resultsTable = tm.SelectTableData(core, view, opCons, units, customTable);
                    }
                    else
                    {
                        resultsTable = tm.SelectTableData(core, view, opCons, units);
                    }
                }
                else
                {
                    resultsTable = tm.SelectTableData(core, view, opCons, units);
                }

                if (resultsTable != null)
                {
                    if (cmpr != null)
                    {
                        // Mid-point display needs both a gliding refrigerant (glide text other
                        // than "N") and the MidPoint protocol; either one alone leaves it false.
                        tablesViewModel.IsMidPoint = cmpr.refrigerant.glide.ToString() != "N" && opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                    }
                    else
                    {
                        tablesViewModel.IsMidPoint = false;
                    }

                    Boolean isTranscrit = false;
                    Boolean isNewCoolLT = false;

                    // Booster-cycle compatibility of the compressor drives both the NewCool LT
                    // flag on every table and the choice of cell-selection method for condensing
                    // units further down.
                    isNewCoolLT = cmpr != null ? cmpr.IsBoosterCycleCompatible : false;

                    // The subcooling shown on each table starts as the requested value and is
                    // zeroed only for CO2 in the compressor view when the condensing pressure is
                    // above the critical pressure. For example, 2 K requested with a supercritical
                    // condensing pressure is displayed as 0.
                    double sctOfset = opCons.Subcooling;
                    if (view == ProductGroup.Compressors)
                    {
                        double lwlEvap;
                        double upEvap;
                        double lwlCond;
                        double upCond = 0;

                        // Of the four envelope limits only the upper condensing one is used.
                        // Transcritical tables are enabled when that limit exceeds the
                        // refrigerant's critical pressure, and this applies only when
                        // getEnvelopeLimits reports success.
                        if (cmpr != null && cmpr.getEnvelopeLimits(out lwlEvap, out upEvap, out lwlCond, out upCond))
                        {
                            if (project.Refrigerant.isCO2)
                            {
                                if (upCond > project.Refrigerant.critPress)
                                {
                                    isTranscrit = true;
                                }

                                if (opCons.CondensingPressure > project.Refrigerant.critPress)
                                {
                                    sctOfset = 0;
                                }
                            }
                        }
                    }


                    // These values stay false and zero outside the Components view. A hot gas
                    // bypass component collapses the column headers to a single entry in
                    // GetTableViewModelForTable.
                    var hotGasSelectedComponent = false;
                    double maxLoadRatio = 0, minLoadRatio = 0, midLoadRatio = 0;
                    if (view == ProductGroup.Components)
                    {
                        hotGasSelectedComponent = core.family.CategoryType == CategoryType.HotGasBypass;
                        //Max and Min load ratio limits
                        if (core.Type == SelectBusiness.SelectObjects.BaseModelType.Valve || core.Type == SelectBusiness.SelectObjects.BaseModelType.Filter)
                        {
                            var comp = (Component)core;
                            maxLoadRatio = comp.LoadRatioMaxPoint; minLoadRatio = comp.LoadRatioMinPoint; midLoadRatio = comp.LoadRatioOrangePoint;
                        }
                    }

                    #region generating the tables

                    foreach (Params param in tableParams)
                    {
                        // With bounds of ±1000 every column is selectable unless its header lies
                        // beyond ±1000.0001. The call that follows passes the CO2 flag as its
                        // isTranscrit argument and the critical temperature as critValue, so a
                        // transcritical header row is marked in every CO2 table.
                        Double minEvap = -1000D;
                        Double maxEvap = 1000D;

                        //new method to create ViewModel
                        TableViewModel viewModel = GetTableViewModelForTable(project.View,  resultsTable, param, units, hotGasSelectedComponent, project.Refrigerant.isCO2, project.Refrigerant.critTemp, minEvap, maxEvap, maxLoadRatio, minLoadRatio, midLoadRatio);

                        // The CO2 unit flag depends on project.View alone, while IsEvapOnly uses
                        // null-conditional access and is false when the family is missing.
                        viewModel.IsCo2UnitTable = project.Refrigerant.isCO2 && project.View == ProductGroup.CondensingUnits;
                        viewModel.IsTranscritical = isTranscrit;
                        viewModel.IsNewCoolLT = isNewCoolLT;
                        viewModel.IsEvapOnly = core?.family?.CategoryType == CategoryType.HotGasSolenoid;

                        // Subcooling is converted as a temperature difference, not an absolute
                        // temperature. "K" is the fallback unit label.
                        viewModel.SubCooling = UnitConversions.ConvertFromSI(sctOfset, Params.TempDiff, units);
                        viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");

                        // TableType picks the first matching case: condensing units that are not
                        // HLR, then compressors or any HLR model, and otherwise component.
                        if (project.View == ProductGroup.CondensingUnits && !core.isHlr)
                        {
                            viewModel.TableType = ProductClass.CondUnit;
                        }
                        else if (project.View == ProductGroup.Compressors || core.isHlr)
                        {
                            viewModel.TableType = ProductClass.Compressor;
                        }
                        else
                        {
                            viewModel.TableType = ProductClass.Component;
                        }

                        // getRestriction is read twice. Any positive value sets HasRestriction,
                        // and the raw value, cast to int, becomes RestrictionCode.
                        viewModel.HasRestriction = core.getRestriction() > 0;
                        viewModel.RestrictionCode = (int)core.getRestriction();
                        viewModel.ViewParameter = param.ToString();

                        #region name

                        // The chain is ordered and the first matching case sets DisplayName. For
                        // example, an advanced Capacity table outside the Components view is named
                        // EvaporatorCapacity before any category-specific capacity name is tested.
                        // Current is named by whether the model is variable speed.
                        if (param == Params.Current)
                        {
                            if (core.isVariableSpeed())
                            {
                                viewModel.DisplayName = "InverterCurrentAt";
                            }
                            else
                            {
                                viewModel.DisplayName = "CurrentAt";
                            }
                        }
                        else if (param == Params.CondTemp)
                        {
                            viewModel.DisplayName = "CondensingTemp";
                        }
                        else if (core is Component && ((Component)core).IsSolenoid && (param == Params.Capacity))
                        {
                            viewModel.DisplayName = "SystemMinCapacity";
                        }
                        else if (core is Component && ((Component)core).IsSolenoid && (param == Params.LoadRatio))
                        {
                            viewModel.DisplayName = "SystemMinLoadRatio";
                        }
                        else if (param == Params.COP && units == SelectBusiness.SelectObjects.MeasurementUnits.Imperial)
                        {
                            viewModel.DisplayName = "EER";
                        }
                        else if (param == Params.Capacity && opCons.advanced && project.View != ProductGroup.Components)
                        {
                            viewModel.DisplayName = "EvaporatorCapacity";
                        }
                        else if (param == Params.Capacity && core.family.CategoryType == CategoryType.HotGasBypass)
                        {
                            viewModel.DisplayName = "BypassCoolingCapacity";
                        }
                        else if ((param == Params.Capacity && (core.family.CategoryType == CategoryType.SuctionAccumulator ||
                            (core.family.CategoryType == CategoryType.ObbemexLiquidInjection && !((Component)core).IsCo2InjectionPWM) ||
                            core.family.CategoryType == CategoryType.HotGasBypassRegulator ||
                            core.family.CategoryType == CategoryType.EvapBypassRegulator)))
                        {
                            viewModel.DisplayName = "MaxCoolingCapacity";
                        }
                        else if (param == Params.Capacity && core.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            viewModel.DisplayName = "HeatReclaimCapacity";
                        }
                        else if (param == Params.Power && project.View == ProductGroup.CondensingUnits && !core.isHlr)
                        {
                            viewModel.DisplayName = "TotalPowerInput";
                        }
                        else if (param == Params.MassFlow && project.View == ProductGroup.CondensingUnits && core.refrigerant.isCO2)
                        {
                            viewModel.DisplayName = "EvapMassFlow";
                        }
                        else if (param == Params.MassFlow && project.View == ProductGroup.Compressors)
                        {
                            viewModel.DisplayName = "SuctionMassFlow";
                        }
                        else if (param == Params.CoolGasTemp && project.View == ProductGroup.CondensingUnits && ((CondensingUnit)core).IsNewCoolMediumTemp)
                        {
                            viewModel.DisplayName = "CondenserOutletTemperature";
                        }
                        else if (param == Params.IntermediatePressure && project.View == ProductGroup.Compressors && core.IsNewCoolMediumTemp)
                        {
                            viewModel.DisplayName = "evi_intermediatepressure";
                        }
                        else if (param == Params.DischargeTemp && project.View == ProductGroup.CondensingUnits)
                        {
                            viewModel.DisplayName = "CompDischargeLineTemp";
                        }
                        else
                        {
                            viewModel.DisplayName = param.ToString();
                        };
                        #endregion

                        // The unit label follows the unit system of the returned table, not the
                        // units argument. An empty string is the fallback.
                        viewModel.Unit = UnitConversions.GetUnitForParam(param, resultsTable.units, string.Empty);
                        if (param == Params.Current)
                        {
                            // For example, a nominal voltage of 400 produces the label "400 V, A".
                            viewModel.Unit = string.Format("{0} V, A", core.getVNom()); // Unit should show the voltage data here as well as the Ampères
                        }
                        #region unit
                        // These checks run after the name chain and can overwrite its choice; when
                        // several match, the last one wins. For instance, MassFlow for a
                        // booster-compatible CO2 condensing unit first becomes EvapMassFlow, then
                        // LTModuleMassFlow.
                        if (param == Params.Power && project.View == ProductGroup.CondensingUnits && !core.isHlr)
                        {
                            viewModel.DisplayName = "TotalPowerInput";
                        }
                        if (param == Params.MassFlow && project.View == ProductGroup.CondensingUnits && !core.isHlr && core.refrigerant.isCO2)
                        {
                            viewModel.DisplayName = "EvapMassFlow";
                        }
                        // Booster-cycle naming here reads core.IsBoosterCycleCompatible, not cmpr,
                        // so it applies even when no compressor was found.
                        if (param == Params.MassFlow && project.View == ProductGroup.CondensingUnits && core.IsBoosterCycleCompatible)
                        {
                            viewModel.DisplayName = "LTModuleMassFlow";
                        }
                        if (param == Params.LTCompMassFlow)
                        {
                            viewModel.DisplayName = "SuctionMassFlow";
                        }
                        if (param == Params.LiquidTemp && project.View == ProductGroup.CondensingUnits && core.IsBoosterCycleCompatible)
                        {
                            viewModel.DisplayName = "LTModuleOutletTemp";
                        }
                        if (param == Params.InjectionMassFlow && project.View == ProductGroup.CondensingUnits && core.IsBoosterCycleCompatible)
                        {
                            viewModel.DisplayName = "LiquidInjectionMassFlow";
                        }
                        if (param == Params.FlashTankPressure && project.View == ProductGroup.CondensingUnits && core.IsBoosterCycleCompatible)
                        {
                            viewModel.DisplayName = "FlashTankPressure";
                        }
                        if (param == Params.DischargeTemp && project.View == ProductGroup.CondensingUnits && core.IsBoosterCycleCompatible)
                        {
                            viewModel.DisplayName = "CompDischargeLineTemp";
                        }
                        // Speed tables replace both the name and the unit label with fixed values,
                        // overriding the unit chosen above.
                        if (param == Params.RpmSpeed)
                        {
                            viewModel.DisplayName = SpeedLabel.CompressorSpeed.ToString();
                            viewModel.Unit = "1/min";
                        }
                        if (param == Params.InverterSpeed)
                        {
                            viewModel.DisplayName = SpeedLabel.DriveFrequency.ToString();
                            viewModel.Unit = "Hz";
                        }
                        #endregion

                        // A table is flagged when any row's error list holds an exact match for
                        // the Engineering error name. One such table is enough to set the flag for
                        // the whole set.
                        if (viewModel.RowData.FirstOrDefault(x => x.ErrorValues.Contains(ErrorCode.Engineering.ToString())) != null)
                        {
                            tablesViewModel.HasEngineeringPoints = true;
                        }


                        // The switch uses the HLR-adjusted view. Views without a case get no
                        // selected cell, so ShowOpConds stays at its default.
                        switch (view)
                        {
                            // NewCool LT condensing units are matched against evaporating and
                            // condensing temperature like compressors, using the requested units.
                            // Other condensing units are matched against ambient temperature,
                            // using the table's own unit system.
                            case ProductGroup.CondensingUnits:
                                if (viewModel.IsNewCoolLT)
                                {
                                    viewModel = SetCompressorTableViewModelSelectedCell(viewModel, opCons, units);
                                }
                                else
                                {
                                    viewModel = SetCondensingUnitTableViewModelSelectedCell(viewModel, opCons, resultsTable.units);
                                }
                                break;
                            // Transcritical compressor tables use the split-row search, and any
                            // one of them sets HasTranscriticalTable for the whole set.
                            case ProductGroup.Compressors:
                                if (isTranscrit)
                                {
                                    viewModel = SetCompressorTranscritTableViewModelSelectedCell(viewModel, opCons, project.Refrigerant.critPress, units);
                                    tablesViewModel.HasTranscriticalTable = true;
                                }
                                else
                                {
                                    viewModel = SetCompressorTableViewModelSelectedCell(viewModel, opCons, units);
                                }
                                break;
                            // Components are matched on evaporating and condensing temperature,
                            // including the single-column hot gas bypass layout whose only column
                            // header is 0.
                            case ProductGroup.Components:
                                viewModel = SetComponentTableViewModelSelectedCell(viewModel, opCons, units);
                                break;

                        }

                        results.Add(viewModel);

                        // Once true, the flag is never reset by later parameters.
                        if (!tablesViewModel.HasSystemChargeTable)
                        {
                            tablesViewModel.HasSystemChargeTable = IsSystemChargeColumn(param);
                        };
                    }
                    #endregion
                }
            }
            // Each table gets one width per column header, taken by index from the project. The
            // hot gas bypass layout therefore gets a single width.
            foreach (var result in results)
            {
                for (var index = 0; index < result.ColumnHeaders.Count; index++)
                {
                    result.ColumnWidths.Add(project.GetTableColumnWidth(index));
                }
            }

            tablesViewModel.Tables = results;
            return tablesViewModel;
        }

        /// <summary>
        /// Rows before the first transcritical header row are matched on condensing temperature.
        /// Rows from that header on are matched on cool-gas temperature, and only when the
        /// condensing pressure exceeds critPress. Rows and RowHeaderValues are indexed together,
        /// which relies on GetTableViewModelForTable adding one of each per source row. When
        /// several cells qualify, the last one visited wins.
        /// </summary>
        private TableViewModel SetCompressorTranscritTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, double critPress, SelectBusiness.SelectObjects.MeasurementUnits units)
        {
            var evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);
            var cond = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.Temperature, units);
            var gas = (double)UnitConversions.ConvertFromSI(opCons.CoolGasTemperature, Params.Temperature, units);

            // int.MaxValue means no header row was found, so every row takes the subcritical
            // branch.
            int transcriticalHeaderIndex = int.MaxValue;

            for (int i = 0; i < viewModel.RowData.Count; i++)
            {
                if (viewModel.RowData[i].IsTranscritHeader)
                {
                    transcriticalHeaderIndex = i;
                    break;
                }
            }

            // Each axis uses a half-open bracket [header i, header i+1). The last header also
            // accepts values up to 10 above it. For example, columns -10, -5, 0 and evap -7 give
            // column 0; evap 4 gives column 2; evap 12 or -12 gives no cell.
            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    // The upper bracket for the last subcritical row compares cond with the first
                    // transcritical row's header value, because both lists share one index.
                    if (j >= transcriticalHeaderIndex)
                    {
                        if (opCons.CondensingPressure > critPress
                            && evap >= viewModel.ColumnHeaderValues[i]
                            && gas >= viewModel.RowHeaderValues[j]
                            && evap < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10D
                            && gas < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10D
                            && (i == viewModel.ColumnHeaderValues.Count - 1 || evap < viewModel.ColumnHeaderValues[i + 1])
                            && (j == viewModel.RowHeaderValues.Count - 1 || gas < viewModel.RowHeaderValues[j + 1]))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = i;
                            viewModel.OpCondsRow = j;
                        }
                    }
                    else
                    {
                        // When nothing matches, ShowOpConds, OpCondsColumn and OpCondsRow are left
                        // untouched, never reset.
                        if (evap >= viewModel.ColumnHeaderValues[i] && cond >= viewModel.RowHeaderValues[j] && evap < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10D && cond < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10D)
                        {
                            if (i == viewModel.ColumnHeaderValues.Count - 1 || evap < viewModel.ColumnHeaderValues[i + 1])
                            {
                                if (j == viewModel.RowHeaderValues.Count - 1 || cond < viewModel.RowHeaderValues[j + 1])
                                {
                                    viewModel.ShowOpConds = true;
                                    viewModel.OpCondsColumn = i;
                                    viewModel.OpCondsRow = j;
                                }

                            }

                        }
                    }
                }
            }
            return viewModel;
        }

        /// <summary>
        /// The operating point is converted to the given units and must be in the same unit system
        /// as the raw header values for the bracket comparison to make sense. Columns are
        /// evaporating temperature and rows are condensing temperature.
        /// </summary>
        private TableViewModel SetCompressorTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, SelectBusiness.SelectObjects.MeasurementUnits units)
        {
            var evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);
            var cond = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.Temperature, units);

            // Both loops run over all cells without breaking early. With ascending headers at most
            // one cell passes, otherwise the last qualifying cell wins.
            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    if ((evap >= viewModel.ColumnHeaderValues[i])
                        && (cond >= viewModel.RowHeaderValues[j])
                        && (evap < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10D)
                        && (cond < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10D))
                    {
                        // The outer test admits any cell at or below the point. These checks
                        // narrow it to the cell whose next header on each axis is above the point,
                        // or that is the last one.
                        if (i == viewModel.ColumnHeaderValues.Count - 1 || evap < viewModel.ColumnHeaderValues[i + 1])
                        {
                            if (j == viewModel.RowHeaderValues.Count - 1 || cond < viewModel.RowHeaderValues[j + 1])
                            {
                                viewModel.ShowOpConds = true;
                                viewModel.OpCondsColumn = i;
                                viewModel.OpCondsRow = j;
                            }
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Same bracket search as the compressor variant. For the hot gas bypass layout, whose only
        /// column header is 0, a cell is selected only for 0 ≤ evap &lt; 10 in the displayed unit.
        /// </summary>
        private TableViewModel SetComponentTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, SelectBusiness.SelectObjects.MeasurementUnits units)
        {
            var evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);
            var cond = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.Temperature, units);

            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    if ((evap >= viewModel.ColumnHeaderValues[i])
                        && (cond >= viewModel.RowHeaderValues[j])
                        && (evap < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10D)
                        && (cond < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10D))
                    {
                        if (i == viewModel.ColumnHeaderValues.Count - 1 || evap < viewModel.ColumnHeaderValues[i + 1])
                        {
                            if (j == viewModel.RowHeaderValues.Count - 1 || cond < viewModel.RowHeaderValues[j + 1])
                            {
                                viewModel.ShowOpConds = true;
                                viewModel.OpCondsColumn = i;
                                viewModel.OpCondsRow = j;
                            }
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Same bracket search, but rows are ambient temperature instead of condensing temperature.
        /// The caller passes the table's unit system here.
        /// </summary>
        private TableViewModel SetCondensingUnitTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, SelectBusiness.SelectObjects.MeasurementUnits units)
        {
            var evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);

            // Only evaporating and ambient temperatures matter, so the condensing temperature is
            // ignored for these tables.
            var amb = (double)UnitConversions.ConvertFromSI(opCons.ambient, Params.Temperature, units);

            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    if ((evap >= viewModel.ColumnHeaderValues[i])
                        && (amb >= viewModel.RowHeaderValues[j])
                        && (evap < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10D)
                        && (amb < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10D))
                    {
                        if (i == viewModel.ColumnHeaderValues.Count - 1 || evap < viewModel.ColumnHeaderValues[i + 1])
                        {
                            if (j == viewModel.RowHeaderValues.Count - 1 || amb < viewModel.RowHeaderValues[j + 1])
                            {
                                viewModel.ShowOpConds = true;
                                viewModel.OpCondsColumn = i;
                                viewModel.OpCondsRow = j;
                            }
                        }
                    }

                }
            }

            return viewModel;
        }

        /// <summary>
        /// Copies one parameter's values out of the shared TableObject into display form. Header
        /// values are kept unconverted next to their formatted text, and every row gets parallel
        /// per-cell lists of values, selectability, pressures, error tags and visibility. minEvap
        /// and maxEvap bound which columns are selectable.
        /// </summary>
        private TableViewModel GetTableViewModelForTable(ProductGroup view, TableObject sourceTable, Params viewParam, SelectBusiness.SelectObjects.MeasurementUnits units, Boolean isHotGasByPass, Boolean isTranscrit, Double critValue, Double minEvap, Double maxEvap, double maxLoadRatio, double minLoadRatio, double midLoadRatio)
        {

            TableViewModel result = new TableViewModel();
            Boolean transcriticalFoundColHeader = false;

            // The hot gas bypass layout has one header holding the unit label and the value 0, yet
            // each row below still gets one cell for every source column.
            if (isHotGasByPass)
            {
                result.ColumnHeaders.Add(UnitConversions.GetUnitForParam(viewParam, units, string.Empty));
                result.ColumnHeaderValues.Add(0);
            }
            else
            {
                // Header text is rounded to one decimal with the factory's separator, while
                // ColumnHeaderValues keeps the exact numbers used by the cell-selection methods.
                for (Int32 c = 0; c < sourceTable.columnHeads.Count; c++)
                {
                    result.ColumnHeaders.Add(sourceTable.columnHeads[c].ToRoundedString(1, this.DecimalSeparator));
                    result.ColumnHeaderValues.Add(sourceTable.columnHeads[c]);
                }
            }

            // Row headers are stored unconverted, so the critical temperature is converted into
            // the table's units before the comparison below.
            foreach (SelectTableRow row in sourceTable.theRows)
            {
                result.RowHeaderValues.Add(row.rowHead);
                TableRowViewModel r = new TableRowViewModel() { Header = row.rowHead.ToRoundedString(1, this.DecimalSeparator) };

                // Only the first row at or above the critical temperature is flagged. For example,
                // rows 20, 25, 30, 35 with a critical value of 31 flag only row 35.
                if (isTranscrit && (!transcriticalFoundColHeader) && row.rowHead >= UnitConversions.ConvertFromSI(critValue, Params.Temperature, sourceTable.units))
                {
                    r.IsTranscritHeader = true;
                    transcriticalFoundColHeader = true;
                }

                for (Int32 c = 0; c < sourceTable.columnHeads.Count; c++)
                {
                    // Codes below 8 show a number in the cell. Codes of 8 or above show the error
                    // code's name as the cell text.
                    if ((Int32)row.ErrorNumber(c) < 8) // check if a valid error value exists
                    {
                        if (viewParam == Params.RpmSpeed)
                        {
                            // Speed values are cast to int, which truncates toward zero, so 2899.7
                            // shows as "2899".
                            r.RowValues.Add(((int)row.GetData(c, viewParam)).ToString());
                        }
                        else
                        {
                            // Other values are converted from SI, rounded with KRound for the
                            // parameter, then formatted with the parameter's precision and the
                            // factory's decimal separator.
                            r.RowValues.Add(
                                UnitConversions.ConvertFromSI(row.GetData(c, viewParam), viewParam, sourceTable.units)
                                    .KRound(viewParam).ToRoundedString(viewParam.Precision(), this.DecimalSeparator));
                        }
                    }
                    else
                    {
                        r.RowValues.Add(row.ErrorNumber(c).ToString());
                    }

                    // The 0.0001 tolerance keeps a header equal to a bound from being excluded by
                    // floating-point noise.
                    if (sourceTable.columnHeads[c] < (minEvap - 0.0001D) || sourceTable.columnHeads[c] > (maxEvap + 0.0001D))
                    {
                        r.Selectable.Add(false);
                    }
                    else
                    {
                        r.Selectable.Add(true);
                    }

                    // The condensing-pressure value is stored for every cell whatever its error
                    // code, converted with the evaporating-pressure conversion.
                    r.CalculatedOptimumPressure.Add(UnitConversions.ConvertFromSI(row.GetData(c, Params.CondPressure), Params.EvapPressure, sourceTable.units));

                    // For components, an error-free cell is tagged with a load-ratio band instead
                    // of an error code. Other views always store the error code's name.
                    if (view == ProductGroup.Components)
                    {
                        ErrorCode err = row.ErrorNumber(c);
                        if (err == 0)
                        {
                            // For example, with limits 0.2/0.8/1.0: a ratio of 0.5 gives
                            // "LoadRatio0.2to0.8", 0.9 gives "LoadRatio0.8to1" and 1.05 gives
                            // LoadRatioOutOfRange. A ratio equal to the mid point falls in the
                            // lower band, and string.Format uses the current culture's decimal
                            // mark.
                            var ld = row.LoadRatio(c).KRound(Params.LoadRatio);
                            if (ld < minLoadRatio || ld > maxLoadRatio)
                            {
                                r.ErrorValues.Add("LoadRatioOutOfRange");
                            }
                            else if (ld > midLoadRatio)
                            {
                                r.ErrorValues.Add(string.Format("LoadRatio{0}to{1}", midLoadRatio, maxLoadRatio));
                            }
                            else
                            {
                                r.ErrorValues.Add(string.Format("LoadRatio{0}to{1}", minLoadRatio, midLoadRatio));
                            }
                        }
                        else
                        {
                            r.ErrorValues.Add(err.ToString());
                        }
                    }
                    else
                    {
                        r.ErrorValues.Add(row.ErrorNumber(c).ToString());
                    }

                    // Visibility reads perfValues[c].errorCode directly, with the same threshold
                    // of 8 as the value text.
                    r.CellContentCanBeShown.Add((Int32)row.perfValues[c].errorCode < 8);


                }
                result.RowData.Add(r);
            }
            return result;
        }

        /// <summary>
        /// Builds the default parameter list in display order. The list is not de-duplicated. For
        /// example, an EVI condensing unit with NewCool MT and no flash tank gets ByPassMassFlow
        /// twice, and so would get two tables for it.
        /// </summary>
        private List<Params> GetStandardTables(ProductGroup productGroup, Boolean isTranscrit, Boolean isEvi, Boolean isHlr, Boolean isNewCoolLT, Boolean isNewCoolMT, Boolean isFlashTank)
        {
            List<Params> tableParams = new List<Params>();

            // These five parameters are included for every combination of flags.
            tableParams.Add(Params.Capacity);
            tableParams.Add(Params.Power);
            tableParams.Add(Params.COP);
            tableParams.Add(Params.Current);
            tableParams.Add(Params.MassFlow);
            // The non-short-circuit & gives the same result as && here because both operands are
            // plain booleans.
            if (productGroup == ProductGroup.CondensingUnits & isNewCoolLT)
            {
                tableParams.Add(Params.LTCompMassFlow);
                tableParams.Add(Params.InjectionMassFlow);
                tableParams.Add(Params.FlashTankPressure);
                tableParams.Add(Params.LiquidTemp);
            }

            // Heating tables are skipped for condensing units and for NewCool LT. For example, a
            // plain compressor, with no other flag set, gets Capacity, Power, COP, Current,
            // MassFlow, HeatingCapacity, HeatingCOP and IsenEfficiency.
            if (productGroup != ProductGroup.CondensingUnits && !isNewCoolLT)
            {
                tableParams.Add(Params.HeatingCapacity);
                tableParams.Add(Params.HeatingCOP);
            }

            // Transcritical models get a condensing-pressure table, except NewCool MT condensing
            // units.
            if (isTranscrit && !(productGroup == ProductGroup.CondensingUnits & isNewCoolMT))
            {
                tableParams.Add(Params.CondPressure);
            }
            // NOte if using newCoolMT (at CU level) - then we DO NOT need to add these.
            if (productGroup == ProductGroup.CondensingUnits && !isHlr && !isTranscrit && !isNewCoolLT)
            {
                tableParams.Add(Params.CondTemp);
            }

            // HLR models get isentropic efficiency even outside the Compressors group.
            if (productGroup == ProductGroup.Compressors | isHlr)
            {
                tableParams.Add(Params.IsenEfficiency);
            }

            // EVI additions depend on NewCool MT and on whether a flash tank is used. Injection
            // and bypass mass flow are added in both branches.
            if (isEvi)
            {
                if (isNewCoolMT)
                {
                    tableParams.Add(Params.LiquidInjectionMassFlow);
                    tableParams.Add(Params.DischargeMassFlow);
                    if (productGroup != ProductGroup.CondensingUnits)
                    {
                        tableParams.Add(Params.IntermediatePressure);
                    }

                }

                // The flash tank branch adds FlashTankTemp instead of the subcooler, saturation
                // and liquid temperature tables.
                if (isFlashTank)
                {
                    tableParams.Add(Params.FlashTankTemp);
                    tableParams.Add(Params.InjectionMassFlow);
                    tableParams.Add(Params.ByPassMassFlow);
                }
                else
                {
                    // NewCool MT condensing units skip the subcooler capacity table.
                    if (!(productGroup == ProductGroup.CondensingUnits & isNewCoolMT))
                    {
                        tableParams.Add(Params.SubcoolerCapacity);
                    }

                    tableParams.Add(Params.InjectionMassFlow);
                    tableParams.Add(Params.ByPassMassFlow);
                    tableParams.Add(Params.TsiDew);
                    tableParams.Add(Params.LiquidTemp);
                }
            }

            // This block runs whether or not the model is EVI, so its ByPassMassFlow can repeat
            // the one added in the EVI branch.
            if (productGroup == ProductGroup.CondensingUnits & isNewCoolMT)
            {
                tableParams.Add(Params.ByPassMassFlow);
                tableParams.Add(Params.CoolGasTemp);
                tableParams.Add(Params.FanSpeed);
            }
            // The caller receives the list in insertion order, and GetTablesForProject builds its
            // tables in that order.
            return tableParams;
        }

        #endregion
    }
}
