/*
 * Builds the table view models shown for a user's current project. Each public entry point loads
 * the project and the user's details, then either picks a list of performance parameters itself or
 * has GetTablesForProjectWithStandardParams pick one, and hands that list to GetTablesForProject
 * with the operating conditions, units and a table id. The data-sheet path first rewrites the
 * operating conditions into a standard state and calculates the base model, and both restriction
 * queries reuse it. The output comparison path builds three table sets (reference, compared,
 * difference) after aligning the two compressors' row grids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// For the Components view the rows follow the flags. With CO2, Capacity is chosen if heat
        /// reclaim, otherwise MassFlow. Without CO2, Capacity comes first, then MassFlow if
        /// IsCo2ElectroPWM, MinCoolingCapacity if suction accumulator and PressureDiff unless
        /// bypass regulator. Example: non-CO2 suction accumulator, not PWM, not bypass gives
        /// Capacity, MinCoolingCapacity, PressureDiff, LoadRatio.
        /// </summary>
        private List<Params> GetPerformanceTableRows(ProductGroup view, bool isHlr, bool isCo2, bool isSuctionAccumulator, bool isBypassRegulator, bool isHeatReclaim, bool IsCo2ElectroPWM)
        {
            if (view == ProductGroup.Components)
            {
                List<Params> viewParamsList = new List<Params>();

                if (isCo2)
                {
                    if (isHeatReclaim)
                    {
                        viewParamsList.Add(Params.Capacity);
                    }
                    else { viewParamsList.Add(Params.MassFlow); }
                }
                else
                {
                    viewParamsList.Add(Params.Capacity);
                    if (IsCo2ElectroPWM)
                    {
                        viewParamsList.Add(Params.MassFlow);
                    }
                    if (isSuctionAccumulator)
                    {
                        viewParamsList.Add(Params.MinCoolingCapacity);
                    }
                    if (!isBypassRegulator)
                    {
                        viewParamsList.Add(Params.PressureDiff);
                    }
                }

                // LoadRatio closes the list in both component branches.
                viewParamsList.Add(Params.LoadRatio);

                return viewParamsList;
            }

            // Views other than Components ignore the component flags and get the standard rows.
            return GetStandardPerformanceTableRows(view, isHlr, isCo2);
        }

        /// <summary>
        /// Six base rows come first in a fixed order, then up to two extras. Example: a condensing
        /// unit that is neither HLR nor CO2 gets seven rows ending in CondTemp. An HLR condensing
        /// unit gets the six plus IsenEfficiency instead.
        /// </summary>
        private List<Params> GetStandardPerformanceTableRows(ProductGroup view, bool isHlr, bool isCo2)
        {
            List<Params> viewParamsList = new List<Params>();

            viewParamsList.Add(Params.Capacity);
            viewParamsList.Add(Params.Power);
            viewParamsList.Add(Params.COP);
            viewParamsList.Add(Params.Current);
            viewParamsList.Add(Params.MassFlow);
            viewParamsList.Add(Params.HeatingCapacity);

            // CondTemp is added only for plain condensing units, so HLR and CO2 units never get
            // it.
            if (view == ProductGroup.CondensingUnits && !isHlr && !isCo2)
            {
                viewParamsList.Add(Params.CondTemp);
            }
            // IsenEfficiency goes to HLR models in any view and to every compressor.
            if (isHlr || view == ProductGroup.Compressors)
            {
                viewParamsList.Add(Params.IsenEfficiency);
            }

            return viewParamsList;
        }

        /// <summary>
        /// EVI rows are a fixed list of four, independent of view or model.
        /// </summary>
        private List<Params> GetEviPerformanceTableRows()
        {
            return new List<Params> { Params.SubcoolerCapacity, Params.InjectionMassFlow, Params.TsiDew, Params.LiquidTemp };
        }

        /// <summary>
        /// The default table set uses the standard parameter list for the project's product and the
        /// user's stored table choice.
        /// </summary>
        public TablesViewModel GetTablesForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            // A missing base model counts as non-HLR, so a condensing-unit project with no model
            // still takes the displacement-calculation branch.
            bool isCondUnitWithDisplacementCalc = project.View == ProductGroup.CondensingUnits && (baseModel == null || !baseModel.isHlr);
            // Components always use Guid.Empty. Other views ask the user details for the table
            // stored for their unit system and this condensing-unit case.
            Guid selectedTableId = project.View == ProductGroup.Components ? Guid.Empty : userDetails.GetSelectedTableId(userDetails.Units, isCondUnitWithDisplacementCalc);


            return GetTablesForProjectWithStandardParams(project, project.OperatingConditions, userDetails.Units, selectedTableId);
        }

        /// <summary>
        /// Data-sheet tables run on normalised conditions: advanced mode off and useAll on for
        /// every call. Non-custom conditions also force the dew-point protocol, 100 percent load,
        /// 50 Hz and no requirement matching. The base model is then calculated, and the standard
        /// condition is applied.
        /// </summary>
        public TablesViewModel GetDataSheetTablesForCurrentProject(Guid userId, StandardCondition cond)
        {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            OpConditions operatingConditions = project.OperatingConditions;
            operatingConditions.advanced = false;
            operatingConditions.useAll = true;
            if (cond != StandardCondition.Custom && cond != StandardCondition.CustomStdEnv)
            {
                operatingConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
                operatingConditions.percentLoaded = 100;
                operatingConditions.SpeedHz = 50;
                operatingConditions.matchRequirement = false;
            }
            BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            // Without a base model the conditions keep only the settings above and no calculation
            // runs.
            if (bm != null)
            {
                // calculate receives the conditions as adjusted above, before
                // SetOpCondsToStandardConditions changes them.
                bm.calculate(operatingConditions, GetProductClass(project.View));
                ProductGroup pGroup = project.View;
                // HLR models are handled as compressors. They use their own stdCond and pass false
                // for the CO2 flag.
                if (bm.isHlr)
                {
                    pGroup = ProductGroup.Compressors;
                }
                if (bm.isHlr)
                {
                    SetOpCondsToStandardConditions(ref operatingConditions, bm.stdCond, cond, false);
                }
                else if (pGroup == ProductGroup.Components)
                {
                    // Components take stdCond and the CO2 flag straight from the model.
                    SetOpCondsToStandardConditions(ref operatingConditions, bm.stdCond, cond, bm.refrigerant.isCO2);
                }
                else
                {
                    // Other products take the standard condition and CO2 flag from the compressor
                    // that BaseModelCompressor returns for the model and group.
                    Compressor comp = _selectData.BaseModelCompressor(bm, pGroup);
                    SetOpCondsToStandardConditions(ref operatingConditions, comp.stdCond, cond, comp.refrigerant.isCO2);
                }
            }
            var performanceParams = new List<Params>();
            // The first row is HeatingCapacity only when requirement matching is on, the condition
            // is Custom or CustomStdEnv and CapRequirementType is 2. Every other case uses
            // Capacity.
            if (operatingConditions.matchRequirement)
            {
                if ((cond == StandardCondition.Custom || cond == StandardCondition.CustomStdEnv) && project.CapRequirementType == 2)
                {
                    performanceParams.Add(Params.HeatingCapacity);
                }
                else
                {
                    performanceParams.Add(Params.Capacity);
                }
            }
            else
            {
                performanceParams.Add(Params.Capacity);
            }
            // Power, Current and MassFlow follow the capacity row in every case.
            performanceParams.Add(Params.Power);
            performanceParams.Add(Params.Current);
            performanceParams.Add(Params.MassFlow);
            // A speed row is added only for variable-speed models with requirement matching on.
            // Inverter models get InverterSpeed and the rest get RpmSpeed.
            if (operatingConditions.matchRequirement && bm != null && bm.isVariableSpeed())
            {
                if (bm.isInverter()) { performanceParams.Add(Params.InverterSpeed); }
                else { performanceParams.Add(Params.RpmSpeed); }
            }
            // Data sheets use no stored table (Guid.Empty). The final flag is true only for
            // CustomStdEnv.
            return GetTablesForProject(project, performanceParams, operatingConditions, userDetails.Units, Guid.Empty, cond == StandardCondition.CustomStdEnv);
        }

        /// <summary>
        /// Builds the complete data-sheet table set, including the model calculation, and reports
        /// whether any table is restricted. False when the set has no tables.
        /// </summary>
        public bool IsRestrictionFoundInTables(Guid userId, StandardCondition cond)
        {
            TablesViewModel allTables = GetDataSheetTablesForCurrentProject(userId, cond);
            return allTables.Tables.Any(t => t.HasRestriction);
        }

        /// <summary>
        /// Collects the restriction codes of restricted tables, each once, in order of first
        /// appearance. Example: tables flagged with codes 3, 5, 3 give [3, 5]. The list is empty
        /// when no table is restricted.
        /// </summary>
        public List<int> GetResrictionCodesInTables(Guid userId, StandardCondition cond)
        {
            TablesViewModel allTables = GetDataSheetTablesForCurrentProject(userId, cond);
            List<int> restrictions = new List<int>();
            foreach (TableViewModel t in allTables.Tables)
            {
                if (t.HasRestriction)
                {
                    if (!restrictions.Contains(t.RestrictionCode))
                    {
                        restrictions.Add(t.RestrictionCode);
                    }
                }
            }
            return restrictions;
        }

        /// <summary>
        /// Tables for parameters the user picked, in the given order, with duplicates kept. The
        /// project's operating conditions are used as stored and no table id is selected.
        /// </summary>
        public TablesViewModel GetTablesForCurrentProject(Guid userId, List<ParamViewModel> selectedParams)
        {
            List<Params> performanceParams = new List<Params>();
            foreach (ParamViewModel selectedParam in selectedParams)
            {
                performanceParams.Add(selectedParam.ActualParam);
            }

            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);

            return GetTablesForProject(project, performanceParams, project.OperatingConditions, userDetails.Units, Guid.Empty, false);
        }

        /// <summary>
        /// Chooses the parameter list from the model itself, not from flags. Components are handled
        /// inline and every other product goes through GetStandardTables. A missing base model
        /// yields an empty TablesViewModel.
        /// </summary>
        private TablesViewModel GetTablesForProjectWithStandardParams(ProjectModel project, OpConditions opConditions, MeasurementUnits units, Guid tableId)
        {
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (baseModel != null)
            {
                if (project.View == ProductGroup.Components)
                {
                    // The cast assumes every model returned for the Components view is a
                    // Component.
                    Component comp = (Component)baseModel;
                    List<Params> performanceParams = new List<Params>();
                    // CO2 Obbemex BPV/HPV valves show only mass flow. The null-conditional checks
                    // mean a missing family falls through to the later branches, where comp.family
                    // is read without them.
                    if (comp.refrigerant.isCO2 && (baseModel.family?.CategoryType == CategoryType.ObbemexBPV || baseModel.family?.CategoryType == CategoryType.ObbemexHPV))
                    {
                        performanceParams.Add(Params.MassFlow);
                    }
                    else if (comp.IsCo2ElectroPWM)
                    {
                        performanceParams.Add(Params.Capacity);
                        performanceParams.Add(Params.MassFlow);
                    }
                    else
                    {
                        performanceParams.Add(Params.Capacity);
                    }
                    if (comp.family.CategoryType == CategoryType.SuctionAccumulator)
                    {
                        performanceParams.Add(Params.MinCoolingCapacity);
                    }
                    // Pressure difference is added for solenoids, suction accumulators, oil
                    // separators and Obbemex liquid injection. Suction accumulators therefore get
                    // both minimum cooling capacity and pressure difference.
                    if (comp.IsSolenoid || comp.family.CategoryType == CategoryType.SuctionAccumulator || comp.family.CategoryType == CategoryType.OilSeparator || comp.family.CategoryType == CategoryType.ObbemexLiquidInjection)
                    {
                        performanceParams.Add(Params.PressureDiff);
                    }
                    // LoadRatio is the last component row in every branch.
                    performanceParams.Add(Params.LoadRatio);
                    return GetTablesForProject(project, performanceParams, opConditions, units, tableId, false);
                }
                // Every non-component product is judged by its compressor: envelope, EVI, mussel
                // type and speed type all come from it.
                Compressor compressor = _selectData.BaseModelCompressor(baseModel, project.View);
                ProductGroup nPG = project.View;
                // HLR models are treated as the Compressors group for table selection.
                if (baseModel.isHlr)
                {
                    nPG = ProductGroup.Compressors;
                }
                bool revArrangementSelected = false;                
                // The reverse arrangement applies only when getEnvelopeLimits succeeds on a CO2
                // project and its fourth limit exceeds the critical pressure. Example: a limit of
                // 80 against a critical pressure of 74 sets it. A failed lookup leaves it false.
                if (compressor.getEnvelopeLimits(out _, out _, out _, out var revMinSDT) && project.Refrigerant.isCO2)
                {
                    if (revMinSDT > project.Refrigerant.critPress)
                    {
                        revArrangementSelected = true;
                    }
                }
                // The last argument is true only for mussel-type compressors whose project has
                // EviSetupFilterIndex 1.
                List<Params> standardParams = GetStandardTables(nPG, revArrangementSelected, compressor.isEVI(), baseModel.isHlr, compressor.IsMusselType, compressor.IsMusselType && project.EviSetupFilterIndex == 1);
                // Variable-speed compressors get one speed row: RpmSpeed if synchronous, otherwise
                // InverterSpeed.
                if (compressor.isVariableSpeed())
                {
                    if (compressor.IsSynchronous()) { standardParams.Add(Params.RpmSpeed); }
                    else { standardParams.Add(Params.InverterSpeed); }
                }
                // Standard tables use the caller's table id and conditions, with the final flag
                // false.
                return GetTablesForProject(project, standardParams, opConditions, units, tableId, false);
            }

            return new TablesViewModel();
        }

        /// <summary>
        /// Loads the project and the user's units, then delegates to the comparison builder.
        /// </summary>
        public List<TablesViewModel> GetTablesViewForOutputComparison(Guid userId, BaseModelViewModel referenceModel, BaseModelViewModel compareToModel, List<Params> selectedParams)
        {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);

            return GetTablesForOutputComparison(project, referenceModel, compareToModel, selectedParams, userDetails.Units);
        }

        /// <summary>
        /// Both models are looked up in the Compressors group whatever the project view. If either
        /// lookup fails or either table comes back null, the result is an empty list. Otherwise it
        /// holds three sets in a fixed order: reference, compared, difference.
        /// </summary>
        private List<TablesViewModel> GetTablesForOutputComparison(ProjectModel project, BaseModelViewModel referenceModel, BaseModelViewModel compareToModel, List<Params> selectedParams, MeasurementUnits units)
        {
            var tableManager = new TableManager();
            var tableVMList = new List<TablesViewModel>();
            var origCompModel = _selectData.GetBaseModelByIndex(referenceModel.Index, ProductGroup.Compressors);
            var compModel = _selectData.GetBaseModelByIndex(compareToModel.Index, ProductGroup.Compressors);
            var operatingConditions = project.OperatingConditions;

            if (origCompModel != null && compModel != null)
            {
                var origCompressor = _selectData.BaseModelCompressor(origCompModel, ProductGroup.Compressors);
                var compareCompressor = _selectData.BaseModelCompressor(compModel, ProductGroup.Compressors);
                referenceModel.IsOfficialModel = origCompressor.isOfficialModel();
                compareToModel.IsOfficialModel = compareCompressor.isOfficialModel();

                TableObject origTable = tableManager.SelectTableData(origCompModel, ProductGroup.Compressors, operatingConditions, units, false);
                if (origTable != null)
                {
                    // customCompData carries the reference table's column and row headers, so the
                    // compared table is computed on the same grid and cells line up for the
                    // difference table.
                    CustomTableModel customCompData = new CustomTableModel() {
                        Units = units,
                        ColumnHeaders = origTable.columnHeads,
                    };
                    foreach (SelectTableRow r in origTable.theRows)
                    {
                        customCompData.RowHeaders.Add(r.rowHead);
                    }
                    TableObject compTable = tableManager.SelectTableData(compModel, ProductGroup.Compressors, operatingConditions, units, customCompData, false);
                    if (compTable != null)
                    {

                        // The order of these three entries is what the loop index below relies on.
                        // IsMidPoint is true when the refrigerant's glide is not "N" and the
                        // protocol is MidPoint.
                        tableVMList.Add(new TablesViewModel() { IsMidPoint = origCompressor.refrigerant.glide.ToString() != "N" && operatingConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint });
                        tableVMList.Add(new TablesViewModel() { IsMidPoint = compareCompressor.refrigerant.glide.ToString() != "N" && operatingConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint });
                        tableVMList.Add(new TablesViewModel() { IsMidPoint = origCompressor.refrigerant.glide.ToString() != "N" && operatingConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint });

                        bool isOrigModelTrans = false;
                        bool isCompModelTrans = false;
                        // Subcooling starts from the conditions. It drops to 0 when the condensing
                        // pressure is above a CO2 model's critical pressure.
                        double subcool = operatingConditions.Subcooling;
                        // A CO2 model counts as transcritical when its fourth envelope limit
                        // exceeds its refrigerant's critical pressure.
                        if (origCompressor.getEnvelopeLimits(out _, out _, out _, out var origMinCondTemp) && referenceModel.Refrigerant.IsCO2)
                        {
                            if (origMinCondTemp > referenceModel.Refrigerant.CritPress)
                            {
                                isOrigModelTrans = true;
                            }
                            if (operatingConditions.CondensingPressure > referenceModel.Refrigerant.CritPress) { subcool = 0; }
                        }
                        if (compareCompressor.getEnvelopeLimits(out _, out _, out _, out var compMinCondTemp) && compareToModel.Refrigerant.IsCO2)
                        {
                            if (compMinCondTemp > compareToModel.Refrigerant.CritPress)
                            {
                                isCompModelTrans = true;
                            }
                            if (operatingConditions.CondensingPressure > compareToModel.Refrigerant.CritPress) { subcool = 0; }
                        }
                        // Make both transcritical or both not transcritical
                        if (isOrigModelTrans && !isCompModelTrans)
                        {
                            // When only the reference is transcritical, rows at or above its
                            // critical temperature (converted to the table's units) are dropped
                            // from both tables and the shared row headers. This keeps all three
                            // grids the same size, and subcooling is restored.
                            isOrigModelTrans = false;
                            origTable.theRows.RemoveAll(a => (a.rowHead >= UnitConversions.ConvertFromSI(origCompressor.refrigerant.critTemp, Params.Temperature, origTable.units)));
                            compTable.theRows.RemoveAll(a => (a.rowHead >= UnitConversions.ConvertFromSI(origCompressor.refrigerant.critTemp, Params.Temperature, origTable.units)));
                            customCompData.RowHeaders.RemoveAll(a => (a >= UnitConversions.ConvertFromSI(origCompressor.refrigerant.critTemp, Params.Temperature, origTable.units)));
                            subcool = operatingConditions.Subcooling;
                        }
                        else if (!isOrigModelTrans && isCompModelTrans)
                        {
                            isCompModelTrans = false;
                            // When only the compared model is transcritical, its rows from the
                            // critical temperature upward are cleared through ClearCompressorRows
                            // and the reference table is left as is.
                            tableManager.ClearCompressorRows(compTable, UnitConversions.ConvertFromSI(compareCompressor.refrigerant.critTemp, Params.Temperature, compTable.units), double.MaxValue);
                            subcool = operatingConditions.Subcooling;
                        }

                        // The difference table is built from the two aligned tables and the shared
                        // headers.
                        TableObject diffTable = tableManager.CompareTableDataOutput(origTable, compTable, customCompData);

                        int i = 0;
                        foreach (var tableModel in tableVMList)
                        {
                            TableObject data;
                            BaseModel model;
                            // After alignment, at least one of the flags is false unless both
                            // models were transcritical from the start.
                            bool isBothTrans = isOrigModelTrans && isCompModelTrans;
                            tableModel.HasEngineeringPoints = false;
                            // i selects the data and model for each of the three entries. The
                            // default branch is not reached with the three entries added above.
                            switch (i)
                            {
                                case 0:
                                    data = origTable;
                                    model = origCompModel;
                                    tableModel.IsForOutputComparison = false;
                                    break;
                                case 1:
                                    data = compTable;
                                    model = compModel;
                                    tableModel.IsForOutputComparison = false;
                                    break;
                                case 2:
                                    // The difference table is labelled with the reference model
                                    // for refrigerant, restriction and display rules.
                                    data = diffTable;
                                    model = origCompModel;
                                    tableModel.IsForOutputComparison = true;
                                    tableModel.ComparedModels.Add(referenceModel.Name);
                                    tableModel.ComparedModels.Add(compareToModel.Name);
                                    break;
                                default:
                                    data = new TableObject();
                                    model = new BaseModel();
                                    break;
                            }
                            List<TableViewModel> tables = new List<TableViewModel>();
                            foreach (Params param in selectedParams)
                            {
                                double hotGasMaxSST = -1000;
                                double hotGasMinSST = 1000;
                                var table = GetTableViewModelForTable(project.View, data, param, units, false, isBothTrans, model.refrigerant.critTemp, hotGasMaxSST, hotGasMinSST);
                                table.IsCo2UnitTable = false;
                                table.IsTranscritical = isBothTrans;
                                table.SubCooling = UnitConversions.ConvertFromSI(subcool, Params.TempDiff, units);
                                table.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                                // The table type follows the project view, except that HLR models
                                // are always shown as compressors.
                                if (project.View == ProductGroup.CondensingUnits && !model.isHlr) { table.TableType = ProductClass.CondUnit; }
                                else if (project.View == ProductGroup.Compressors || model.isHlr) { table.TableType = ProductClass.Compressor; }
                                else { table.TableType = ProductClass.Component; }
                                // Restriction comes from the entry's model, so the difference
                                // table repeats the reference model's restriction.
                                table.HasRestriction = model.getRestriction() > 0;
                                table.RestrictionCode = (int)model.getRestriction();
                                table.ViewParameter = param.ToString();
                                // Display names are chosen by the first matching rule. Example:
                                // COP in imperial units shows as "EER", and Current shows as
                                // "InverterCurrentAt" for variable-speed models.
                                if (param == Params.Current)
                                {
                                    if (model.isVariableSpeed()) { table.DisplayName = "InverterCurrentAt"; }
                                    else { table.DisplayName = "CurrentAt"; }
                                }
                                else if (param == Params.COP && units == MeasurementUnits.Imperial) { table.DisplayName = "EER"; }
                                else if (param == Params.Capacity && operatingConditions.advanced && project.View != ProductGroup.Components) { table.DisplayName = "EvaporatorCapacity"; }
                                else if (param == Params.Capacity && model.family.CategoryType == CategoryType.HotGasBypass) { table.DisplayName = "BypassCoolingCapacity"; }
                                else if (param == Params.Capacity && (model.family.CategoryType == CategoryType.SuctionAccumulator || model.family.CategoryType == CategoryType.EvapBypassRegulator)) { table.DisplayName = "MaxCoolingCapacity"; }
                                else if (param == Params.Capacity && model.family.CategoryType == CategoryType.HeatReclaim) { table.DisplayName = "HeatReclaimCapacity"; }
                                else { table.DisplayName = param.ToString(); }
                                table.Unit = UnitConversions.GetUnitForParam(param, data.units, string.Empty);
                                // Current replaces the generic unit with the model's nominal
                                // voltage followed by "V, A".
                                if (param == Params.Current) { table.Unit = $"{model.getVNom()} V, A"; }
                                // Transcritical tables mark the selected cell against the critical
                                // pressure and flag the set.
                                if (isBothTrans)
                                {
                                    table = SetCompressorTranscritTableViewModelSelectedCell(table, operatingConditions, model.refrigerant.critPress, units);
                                    tableModel.HasTranscriticalTable = true;
                                }
                                else { table = SetCompressorTableViewModelSelectedCell(table, operatingConditions, units); }
                                // A single cell carrying the Engineering error code marks the
                                // whole set as having engineering points.
                                if (table.RowData.FirstOrDefault(x => x.ErrorValues.Contains(ErrorCode.Engineering.ToString())) != null) { tableModel.HasEngineeringPoints = true; }
                                tables.Add(table);
                            }
                            foreach (TableViewModel t in tables)
                            {
                                // Each column takes its width from the project by column index.
                                for (int j = 0; j < t.ColumnHeaders.Count; j++)
                                {
                                    t.ColumnWidths.Add(project.GetTableColumnWidth(j));
                                }
                            }
                            tableModel.Tables = tables;
                            // Advancing i moves the next view model on to the next data table.
                            i++;
                        }
                    }
                }
            }
            // Either empty or three entries, in the order reference, compared, difference.
            return tableVMList;
        }
    }
}
