/*
 * Builds the grid view models for a project's selected base model, and the selection list for a
 * custom operating condition. GetTablesForProject loads the base model and, when asked,
 * recalculates it at the operating conditions. It then has a TableManager produce one TableObject,
 * from a stored custom layout when one is found. For each requested parameter it turns that object
 * into a TableViewModel, sets labels, units and flags, and marks the cell holding the operating
 * point with the selected-cell routine that matches the product view.
 * GetSelectionListForCustomCondition copies the current project, swaps in the chosen refrigerant
 * and power supply, picks the list columns and passes the work to GetSelectionListForProject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Returns one TableViewModel per entry in tableParams, in the same order, inside a shared
        /// TablesViewModel. If the base model or the generated table is null, Tables is set to an
        /// empty list rather than left null. The table-level flags IsMidPoint, HasEngineeringPoints
        /// and HasTranscriticalTable are only filled when a table exists.
        /// </summary>
        private TablesViewModel GetTablesForProject(ProjectModel project, List<Params> tableParams, OpConditions opCons, MeasurementUnits units, Guid tableId, bool useStandardEnvelopesOnly)
        {

            TablesViewModel tables = new TablesViewModel();
            List<TableViewModel> tableModels = new List<TableViewModel>();

            // Looked up by index within the project's view. A null result skips all table
            // building, so the caller receives an empty Tables list.
            BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (bm != null)
            {
                // The base model is recalculated at the requested conditions only when
                // matchRequirement is set; otherwise it keeps whatever state it already holds.
                if (opCons.matchRequirement)
                {
                    bm.calculate(opCons, ProductClass.Compressor);
                }

                // Can be null, for example when the base model has no compressor in this view.
                // Every later use of comp checks for null first.
                Compressor comp = _selectData.BaseModelCompressor(bm, project.View);
                if (comp != null)
                {
                    // The standard-envelope preference is placed on the compressor before the
                    // table data is selected below.
                    comp.useStandardEnvelopeOnly = useStandardEnvelopesOnly;
                }

                TableManager tm = new TableManager();

                // HLR base models are always tabulated as compressors. viewToUse drives table
                // selection, the transcritical check and the selected-cell switch, while
                // project.View still decides the table type, the CO2 unit flag and most display
                // names.
                ProductGroup viewToUse = bm.isHlr ? ProductGroup.Compressors : project.View;

                TableObject table = null;
                // An empty Guid asks for the standard table. Any other id is looked up as a custom
                // table for the project's user (a null UserId becomes Guid.Empty). If custom data
                // is unavailable or no custom table matches, the standard table is used instead.
                if (tableId ==  Guid.Empty)
                {
                    table = tm.SelectTableData(
                        baseModel: bm, view: viewToUse, 
                        opConds: opCons, viewUnits: units);
                }
                else
                {
                    if (_customData != null)
                    {
                        var customTable = _customData.GetCustomTable(project.UserId.GetValueOrDefault(), tableId);
                        if (customTable != null)
                        {
                            table = tm.SelectTableData(
                                baseModel: bm, view: viewToUse,
                                opConds: opCons, viewUnits: units, customTable: customTable);
                        }
                        else
                        {
                            table = tm.SelectTableData(
                                baseModel: bm, view: viewToUse,
                                opConds: opCons, viewUnits: units);
                        }
                    }
                    else
                    {
                        table = tm.SelectTableData(
                            baseModel: bm, view: viewToUse,
                            opConds: opCons, viewUnits: units);
                    }
                }

                    
                
                // A null table leaves tableModels empty, so no view models are produced.
                if (table != null)
                {
                    if (comp != null)
                    {
                        // Midpoint display is used only when the compressor's refrigerant glide
                        // does not print as "N" and the conditions use the MidPoint protocol.
                        // Without a compressor it is always false.
                        tables.IsMidPoint = (comp.refrigerant.glide.ToString() != "N") &&
                            (opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint);
                    }
                    else
                    {
                        tables.IsMidPoint = false;
                    }
                    bool isTransCrit = false;
                    double subcooling = opCons.Subcooling;

                    // Transcritical detection only applies in the compressor view. All three must
                    // hold: a compressor exists, getEnvelopeLimits returns true, and the project
                    // refrigerant is CO2. Only then are the envelope's limit saturation pressure
                    // and the condensing pressure compared with the critical pressure.
                    if (viewToUse == ProductGroup.Compressors)
                    {
                        double lowerLimit, upperLimit, limitSuctionTemp;
                        double limitSatPress = 0.0;

                        if (comp != null &&
                            comp.getEnvelopeLimits(out lowerLimit, out upperLimit, 
                                out limitSuctionTemp, out limitSatPress) &&
                            project.Refrigerant.isCO2)
                        {
                            // The grid counts as transcritical when the envelope reaches above the
                            // critical pressure. For example, a limit of 90 against a critical
                            // value of 70 sets the flag. That flag later picks the transcritical
                            // selected-cell routine and marks HasTranscriticalTable.
                            if (limitSatPress > project.Refrigerant.critPress)
                            {
                                isTransCrit = true;
                            }

                            if (opCons.CondensingPressure > project.Refrigerant.critPress)
                            {
                                // When the operating point itself is above the critical pressure,
                                // the subcooling reported on every table is 0 instead of
                                // opCons.Subcooling.
                                subcooling = 0;
                            }
                        }
                    }

                    bool isHGBC = false;
                    double maxLoadRatio = 0.0;
                    double minLoadRatio = 0.0;
                    double midLoadRatio = 0.0;

                    // Load-ratio bands only apply to component grids. Only Valve and Filter types
                    // read their three load-ratio points. Other component types keep all three at
                    // 0.0, so every cell without an error then becomes LoadRatioOutOfRange, or
                    // LoadRatio0to0 when its rounded ratio is exactly 0.
                    if (viewToUse == ProductGroup.Components)
                    {
                        isHGBC = (bm.family.CategoryType == CategoryType.HotGasBypass);

                        if (bm.Type == BaseModelType.Valve || bm.Type == BaseModelType.Filter)
                        {
                            maxLoadRatio = (bm as Component).LoadRatioMaxPoint;
                            minLoadRatio = (bm as Component).LoadRatioMinPoint;
                            midLoadRatio = (bm as Component).LoadRatioOrangePoint;
                        }
                    }

                    // The same TableObject is rendered once per parameter. The ±1000 evaporating
                    // bounds make every cell Selectable in GetTableViewModelForTable.
                    foreach (Params param in tableParams)
                    {
                        double minEvap = -1000;         // Values far enough away we'll never be restricted from selecting any OpCons on the grid
                        double maxEvap = 1000;

                        // get a view model
                        TableViewModel tableModel = GetTableViewModelForTable(
                            project.View, 
                            table, 
                            param, 
                            units, 
                            isHGBC,
                            project.Refrigerant.isCO2,
                            project.Refrigerant.critTemp,
                            minEvap,
                            maxEvap,
                            maxLoadRatio,
                            minLoadRatio,
                            midLoadRatio
                        );

                        // Uses project.View rather than viewToUse, so an HLR model in a
                        // condensing-unit project still counts as a CO2 unit table.
                        tableModel.IsCo2UnitTable = project.Refrigerant.isCO2 && project.View == ProductGroup.CondensingUnits;

                        tableModel.IsTranscritical = isTransCrit;
                        // Hot gas solenoid families are shown as evaporating-only tables.
                        tableModel.IsEvapOnly = ((bm != null && bm.family != null) &&
                                                 (bm.family.CategoryType == CategoryType.HotGasSolenoid));
                        // Subcooling is converted as a temperature difference, not an absolute
                        // temperature. The unit falls back to "K" when GetUnitForParam has no unit
                        // for these measurement units.
                        tableModel.SubCooling = UnitConversions.ConvertFromSI(subcooling, Params.TempDiff, units);
                        tableModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");

                        // Non-HLR condensing units get the CondUnit type. The compressor view or
                        // any HLR model gets Compressor, and everything else gets Component.
                        if (project.View == ProductGroup.CondensingUnits && 
                            !bm.isHlr)
                        {
                            tableModel.TableType = ProductClass.CondUnit;
                        }
                        else if (project.View == ProductGroup.Compressors || 
                           bm.isHlr) 
                        {
                            tableModel.TableType = ProductClass.Compressor;
                        }
                        else
                        {
                            tableModel.TableType = ProductClass.Component;
                        }

                        // A restriction value above zero marks the table as restricted. The raw
                        // value is also kept as an integer code.
                        tableModel.HasRestriction = (int) bm.getRestriction() > 0;
                        tableModel.RestrictionCode = (int)bm.getRestriction();

                        tableModel.ViewParameter = param.ToString();

                        // The first matching branch wins, so order matters. Current is always
                        // labelled by drive type. A solenoid component's Capacity is labelled
                        // SystemMinCapacity even when opCons.advanced would otherwise give
                        // EvaporatorCapacity.
                        if (param == Params.Current)
                        {
                            if (bm.isVariableSpeed())
                            {
                                tableModel.DisplayName = "InverterCurrentAt";
                            }
                            else
                            {
                                tableModel.DisplayName = "CurrentAt";
                            }
                        }
                        else if (param == Params.CondTemp)
                        {
                            tableModel.DisplayName = "CondensingTemp";
                        }
                        else if (bm is Component && (bm as Component).IsSolenoid && param == Params.Capacity)
                        {
                            tableModel.DisplayName = "SystemMinCapacity";
                        }
                        else if (bm is Component && (bm as Component).IsSolenoid && param == Params.LoadRatio)
                        {
                            tableModel.DisplayName = "SystemMinLoadRatio";
                        }
                        else if (param == Params.COP && units == MeasurementUnits.Imperial)
                        {
                            // Under imperial units the COP table is labelled EER. Its values still
                            // come from the COP data.
                            tableModel.DisplayName = "EER";
                        }
                        else if (param == Params.Capacity && opCons.advanced && project.View != ProductGroup.Components)
                        {
                            // Advanced conditions relabel capacity as evaporator capacity only
                            // outside the component view. This branch is tested before the
                            // family-specific capacity labels below.
                            tableModel.DisplayName = "EvaporatorCapacity";
                        }
                        else if (param == Params.Capacity && (bm.family.CategoryType == CategoryType.HotGasBypass))
                        {
                            tableModel.DisplayName = "BypassCoolingCapacity";
                        }
                        else if (param == Params.Capacity && 
                                (bm.family.CategoryType == CategoryType.SuctionAccumulator ||
                                 bm.family.CategoryType == CategoryType.ObbemexLiquidInjection ||
                                 bm.family.CategoryType == CategoryType.HotGasBypassRegulator ||
                                 bm.family.CategoryType == CategoryType.EvapBypassRegulator))
                        {
                            tableModel.DisplayName = "MaxCoolingCapacity";
                        }
                        else if (param == Params.Capacity && bm.family.CategoryType == CategoryType.HeatReclaim)
                        {
                            tableModel.DisplayName = "HeatReclaimCapacity";
                        }
                        else if (param == Params.Power && project.View == ProductGroup.CondensingUnits && 
                            !bm.isHlr)
                        {
                            tableModel.DisplayName = "TotalPowerInput";
                        }
                        else if (param == Params.MassFlow && project.View == ProductGroup.CondensingUnits &&
                            bm.refrigerant.isCO2)
                        {
                            tableModel.DisplayName = "EvapMassFlow";
                        }
                        else if (param == Params.MassFlow && project.View == ProductGroup.Compressors)
                        {
                            tableModel.DisplayName = "SuctionMassFlow";
                        }
                        else if (param == Params.CoolGasTemp && project.View == ProductGroup.CondensingUnits && ((CondensingUnit)bm).IsMusselType)
                        {
                            tableModel.DisplayName = "CondenserOutletTemperature";
                        }
                        else
                        {
                            // Parameters with no special label fall back to the enum name.
                            tableModel.DisplayName = param.ToString();
                        }

                        // The unit comes from the table's own units (table.units), not the units
                        // argument, with an empty string when none is defined.
                        tableModel.Unit = UnitConversions.GetUnitForParam(param, table.units, String.Empty);

                        if (param == Params.Current)
                        {
                            // The current unit is replaced with the nominal voltage. For example,
                            // getVNom returning 400 gives "400 V, A".
                            tableModel.Unit = String.Format("{0} V, A", bm.getVNom());
                        }

                        // These checks run after the label chain. Any label they set is final for
                        // Power and MassFlow in non-HLR condensing units.
                        if (param == Params.Power && project.View == ProductGroup.CondensingUnits && !bm.isHlr)
                        {
                            tableModel.DisplayName = "TotalPowerInput";
                        }

                        // Mass flow for a non-HLR CO2 condensing unit is labelled EvapMassFlow
                        // here, whichever branch above matched.
                        if (param == Params.MassFlow && project.View == ProductGroup.CondensingUnits && !bm.isHlr && bm.refrigerant.isCO2)
                        {
                            tableModel.DisplayName = "EvapMassFlow";
                        }

                        if (param == Params.RpmSpeed)
                        {
                            // Speed parameters override both the label and the unit set earlier.
                            tableModel.DisplayName = SpeedLabel.CompressorSpeed.ToString();
                            tableModel.Unit = "1/min";
                        }

                        if (param == Params.InverterSpeed)
                        {
                            tableModel.DisplayName = SpeedLabel.DriveFrequency.ToString();
                            tableModel.Unit = "Hz";
                        }
                        // set flag to indicate this table contains engineering points
                        if (tableModel.RowData.FirstOrDefault(x => x.ErrorValues.Contains(ErrorCode.Engineering.ToString())) != null)
                        {
                            // Once any row of any table has an Engineering error entry, this flag
                            // is set and is never cleared for the rest of the loop.
                            tables.HasEngineeringPoints = true;
                        } 

                        // The operating-point cell is marked according to viewToUse. Views not
                        // listed here leave ShowOpConds and the selected cell untouched.
                        switch (viewToUse)
                        {
                            case ProductGroup.CondensingUnits:
                                tableModel = SetCondensingUnitTableViewModelSelectedCell(tableModel, opCons, table.units);
                                break;
                            case ProductGroup.Compressors:
                                if (isTransCrit)
                                {
                                    tableModel = SetCompressorTranscritTableViewModelSelectedCell(tableModel, opCons,
                                                                                                  project.Refrigerant.critPress, units);
                                    // Set as soon as any parameter's table uses the transcritical
                                    // routine.
                                    tables.HasTranscriticalTable = true;
                                }
                                else
                                {
                                    tableModel = SetCompressorTableViewModelSelectedCell(tableModel, opCons, units);
                                }
                                break;
                            case ProductGroup.Components:
                                tableModel = SetComponentTableViewModelSelectedCell(tableModel, opCons, units);
                                break;
                        }

                        tableModels.Add(tableModel);
                    }
                }
            }

            // Set the column widths for each table based on user preferences
            foreach (var model in tableModels)
            {
                // Widths are appended by column index from the project's preferences, one per
                // column header. A hot gas bypass table has a single header, so it gets one width.
                for (int i = 0; i < model.ColumnHeaders.Count; i++)
                {
                    model.ColumnWidths.Add(project.GetTableColumnWidth(i));
                }
            }

            tables.Tables = tableModels;

            return tables;
        }

        /// <summary>
        /// Marks the cell matching the operating point in a grid split by the first row flagged
        /// IsTranscritHeader. Rows above that row are matched on condensing temperature. Rows from
        /// it onward are matched on cool gas temperature, and only when the condensing pressure is
        /// above critPress. If no row is flagged, the index stays int.MaxValue and every row uses
        /// the subcritical rule.
        /// </summary>
        private TableViewModel SetCompressorTranscritTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, 
            double critPress, MeasurementUnits units)
        {
            // Operating values are converted from SI to the view's units so they can be compared
            // with the header values.
            double evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);
            double cond = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.Temperature, units);
            double coolGas = (double)UnitConversions.ConvertFromSI(opCons.CoolGasTemperature, Params.Temperature, units);
            int firstTrnCritRowIndex = int.MaxValue;

            for(int i=0; i<viewModel.RowData.Count; i++)
            {
                if (viewModel.RowData[i].IsTranscritHeader == true)
                {
                    firstTrnCritRowIndex = i;
                    break;
                }
            }

            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    // Each row and column is a half-open band from its own header up to the next
                    // one. The last band ends 10 units beyond the last header. For example, with
                    // column headers -10, 0 and 10, an evaporating temperature of -5 falls in
                    // column 0, 15 falls in the last column, and 20 falls in no column.
                    if (j >= firstTrnCritRowIndex)
                    {
                        if ((opCons.CondensingPressure > critPress) &&
                            (evap >= viewModel.ColumnHeaderValues[i] &&
                            coolGas >= viewModel.RowHeaderValues[j] &&
                             evap < (viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10.0) &&
                             coolGas < (viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10.0)) &&
                             ((i == viewModel.ColumnHeaderValues.Count - 1) ||
                              (evap < viewModel.ColumnHeaderValues[i + 1])) &&
                              ((j == viewModel.RowHeaderValues.Count - 1) ||
                              (coolGas < viewModel.RowHeaderValues[j + 1])))
                        {
                            // A match sets all three fields together. With ascending headers at
                            // most one cell matches, and a value outside the grid leaves
                            // ShowOpConds as it was.
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = i;
                            viewModel.OpCondsRow = j;
                        }
                    }
                    else
                    {
                        if (evap >= viewModel.ColumnHeaderValues[i] &&
                            cond >= viewModel.RowHeaderValues[j] &&
                             evap < (viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10.0) &&
                             cond < (viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10.0))
                        {
                            if (
                              ((i == viewModel.ColumnHeaderValues.Count - 1) ||
                              (evap < viewModel.ColumnHeaderValues[i + 1])) &&
                              ((j == viewModel.RowHeaderValues.Count - 1) ||
                              (cond < viewModel.RowHeaderValues[j + 1])))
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
        /// Applies the same band rule as the transcritical routine to the whole grid: evaporating
        /// temperature against the column headers and condensing temperature against the row
        /// headers.
        /// </summary>
        private TableViewModel SetCompressorTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, MeasurementUnits units)
        {
            double evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);
            double cond = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.Temperature, units);

            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    // The lower bounds and the 10-unit overrun past the last header are checked
                    // first. The next test then confines the value to this band only.
                    if (evap >= viewModel.ColumnHeaderValues[i] &&
                        cond >= viewModel.RowHeaderValues[j] &&
                         evap < (viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10.0) &&
                         cond < (viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10.0))
                    {
                        if (
                          ((i == viewModel.ColumnHeaderValues.Count - 1) ||
                          (evap < viewModel.ColumnHeaderValues[i + 1])) &&
                          ((j == viewModel.RowHeaderValues.Count - 1) ||
                          (cond < viewModel.RowHeaderValues[j + 1])))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = i;
                            viewModel.OpCondsRow = j;
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Uses the same evaporating-by-condensing band matching as the compressor grid. The
        /// converted operating values are compared with the component table's headers.
        /// </summary>
        private TableViewModel SetComponentTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, MeasurementUnits units)
        {
            double evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);
            double cond = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.Temperature, units);

            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    if (evap >= viewModel.ColumnHeaderValues[i] &&
                        cond >= viewModel.RowHeaderValues[j] &&
                         evap < (viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10.0) &&
                         cond < (viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10.0))
                    {
                        if (((i == viewModel.ColumnHeaderValues.Count - 1) ||
                             (evap < viewModel.ColumnHeaderValues[i + 1])) &&
                            ((j == viewModel.RowHeaderValues.Count - 1) ||
                             (cond < viewModel.RowHeaderValues[j + 1])))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = i;
                            viewModel.OpCondsRow = j;
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Condensing-unit grids have ambient temperature on the rows, so the ambient value takes
        /// the place of condensing temperature in the band rule.
        /// </summary>
        private TableViewModel SetCondensingUnitTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons, MeasurementUnits units)
        {
            double evap = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.Temperature, units);
            // Ambient temperature is converted with the same temperature conversion as the
            // evaporating value, so both match the header units.
            double amb = (double)UnitConversions.ConvertFromSI(opCons.ambient, Params.Temperature, units);

            for (int i = 0; i < viewModel.ColumnHeaderValues.Count; i++)
            {
                for (int j = 0; j < viewModel.RowHeaderValues.Count; j++)
                {
                    if (evap >= viewModel.ColumnHeaderValues[i] &&
                        amb >= viewModel.RowHeaderValues[j] &&
                         evap < (viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10.0) &&
                         amb < (viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10.0))
                    {
                        if (((i == viewModel.ColumnHeaderValues.Count - 1) ||
                             (evap < viewModel.ColumnHeaderValues[i + 1])) &&
                            ((j == viewModel.RowHeaderValues.Count - 1) ||
                             (amb < viewModel.RowHeaderValues[j + 1])))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = i;
                            viewModel.OpCondsRow = j;
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Converts a TableObject into display rows for one parameter. For each column it fills
        /// parallel per-cell lists: value text, Selectable, CalculatedOptimumPressure, ErrorValues
        /// and CellContentCanBeShown. Cells per row always follow sourceTable.columnHeads, even
        /// when hot gas bypass reduces the header to a single entry. isTranscrit receives the
        /// caller's CO2 flag.
        /// </summary>
        private TableViewModel GetTableViewModelForTable(
            ProductGroup view,
            TableObject sourceTable, 
            Params viewParam, 
            MeasurementUnits units, 
            bool isHotGasByPass,
            bool isTranscrit,
            double critValue,
            double minEvap,
            double maxEvap,
            double maxLoadRatio,
            double minLoadRatio,
            double midLoadRatio 
            )
        {
            var viewModel = new TableViewModel();
            bool transCritTableSet = false;

            if (isHotGasByPass)
            {
                // Hot gas bypass tables show one header holding the parameter's unit, with a
                // header value of 0.
                viewModel.ColumnHeaders.Add(UnitConversions.GetUnitForParam(viewParam, units, String.Empty));
                viewModel.ColumnHeaderValues.Add(0);
            }
            else
            {
                for( int i=0; i < sourceTable.columnHeads.Count; i++)
                { 
                    // Header text is rounded to one decimal using DecimalSeparator. The unrounded
                    // value is kept separately for operating-point matching.
                    viewModel.ColumnHeaders.Add(sourceTable.columnHeads[i].ToRoundedString(1, DecimalSeparator));
                    viewModel.ColumnHeaderValues.Add(sourceTable.columnHeads[i]);
                }
            }

            foreach (SelectTableRow rowItem in sourceTable.theRows)
            {
                viewModel.RowHeaderValues.Add(rowItem.rowHead);

                var rowViewModel = new TableRowViewModel
                {
                    Header = rowItem.rowHead.ToRoundedString(1, DecimalSeparator)
                };

                // Only the first row whose head is at or above the critical temperature, converted
                // to the table's units, is flagged. For example, with rows 20, 30 and 40 and a
                // converted critical value of 31, only the row at 40 is flagged.
                if (isTranscrit && !transCritTableSet &&
                    rowItem.rowHead >= UnitConversions.ConvertFromSI(critValue,
                        Params.Temperature, sourceTable.units))
                {
                    rowViewModel.IsTranscritHeader = true;
                    transCritTableSet = true;
                }

                for( int i = 0; i< sourceTable.columnHeads.Count; i++)
                {  
                    // Error numbers below 7 show the computed value. Cells at 7 or above show the
                    // error code's name instead.
                    if ((int)rowItem.ErrorNumber(i) < 7)
                    {
                        if (viewParam == Params.RpmSpeed)
                        {
                            // Don't perform rounding on RPM speed because we want the rounding to be done in 
                            // in the model when calculating the recommended inverter or variable speed
                            // limits. If rounding is done early it causes the recommended inverter limits
                            // to be too high or too low.
                            rowViewModel.RowValues.Add(((int)rowItem.GetData(i, viewParam)).ToString());
                        }
                        else
                        {
                            // Other values are converted from SI to the table's units, rounded
                            // with KRound, and formatted with that parameter's precision.
                            rowViewModel.RowValues.Add(
                                                       Rounding.KRound(
                                                         UnitConversions.ConvertFromSI(rowItem.GetData(i, viewParam), viewParam, sourceTable.units),
                                                         viewParam).ToRoundedString(Rounding.Precision(viewParam), DecimalSeparator));
                        }
                    }
                    else
                    {
                        rowViewModel.RowValues.Add(rowItem.ErrorNumber(i).ToString());
                    }

                    // The 0.0001 margin keeps a header sitting exactly on minEvap or maxEvap
                    // selectable.
                    if (sourceTable.columnHeads[i] < minEvap-.0001 || sourceTable.columnHeads[i] > maxEvap+.0001)
                    {
                        rowViewModel.Selectable.Add(false);
                    }
                    else
                    {
                        rowViewModel.Selectable.Add(true);
                    }

                    // Stores the condensing pressure data of each cell, converted with the
                    // EvapPressure conversion into the table's units.
                    rowViewModel.CalculatedOptimumPressure.Add(UnitConversions.ConvertFromSI(rowItem.GetData(i, Params.CondPressure),
                                                                                             Params.EvapPressure, sourceTable.units));

                    // Every branch below adds exactly one entry per cell, so ErrorValues stays
                    // aligned with the columns.
                    if (view == ProductGroup.Components)
                    {
                        ErrorCode errCode = rowItem.ErrorNumber(i);
                        if (errCode != ErrorCode.None)
                        {
                            rowViewModel.ErrorValues.Add(errCode.ToString());
                        }
                        else
                        {
                            // The load ratio is rounded before the band checks. For example, with
                            // min 0.2, mid 0.8 and max 1.0, a value of 0.9 gives "LoadRatio0.8to1"
                            // and 1.1 gives LoadRatioOutOfRange. A value equal to mid falls in the
                            // lower band. The numbers in the text are formatted with the current
                            // culture.
                            double lr = Rounding.KRound(rowItem.LoadRatio(i), Params.LoadRatio);

                            if (lr < minLoadRatio || lr > maxLoadRatio)
                            {
                                rowViewModel.ErrorValues.Add("LoadRatioOutOfRange");
                            }
                            else if (lr > midLoadRatio)
                            {
                                rowViewModel.ErrorValues.Add(String.Format("LoadRatio{0}to{1}", midLoadRatio, maxLoadRatio));
                            } else
                            {
                                rowViewModel.ErrorValues.Add(String.Format("LoadRatio{0}to{1}", minLoadRatio, midLoadRatio));
                            }
                        }
                    }
                    else
                    {
                        // Outside the component view, every cell records its error code name,
                        // including None.
                        rowViewModel.ErrorValues.Add(rowItem.ErrorNumber(i).ToString());
                    }

                    // indicate if any cell content is not able to be shown, if so suppress any label.
                    rowViewModel.CellContentCanBeShown.Add((int)rowItem.perfValues[i].errorCode < 7);
                }

                // The header value is added to RowHeaderValues at the same index as this row,
                // which the selected-cell routines rely on.
                viewModel.RowData.Add(rowViewModel);
            }

            return viewModel;
        }

        // Note: This must return a Params type list
        private List<Params> GetStandardTables(ProductGroup productGroup, bool isTranscrit, bool isEvi, bool isHlr, 
            bool isMussel, bool isFlashTank)
        {
            // The first seven parameters are always included, and the flags only add tables after
            // them. For example, a transcritical, EVI, non-flash-tank, non-Mussel compressor gets
            // 13 parameters: the seven base ones, CondPressure, IsenEfficiency, SubcoolerCapacity,
            // InjectionMassFlow, TsiDew and LiquidTemp.
            List<Params> tableTypes = new List<Params>();

            tableTypes.Add(Params.Capacity);
            tableTypes.Add(Params.Power);
            tableTypes.Add(Params.COP);
            tableTypes.Add(Params.Current);
            tableTypes.Add(Params.MassFlow);

            tableTypes.Add(Params.HeatingCapacity);
            tableTypes.Add(Params.HeatingCOP);

            // Transcritical selections get a condensing pressure table, except Mussel condensing
            // units.
            if (isTranscrit && !(productGroup == ProductGroup.CondensingUnits && isMussel))
            {
                tableTypes.Add(Params.CondPressure);
            }

            // A condensing temperature table is only added for subcritical, non-HLR condensing
            // units.
            if (productGroup == ProductGroup.CondensingUnits && (!isHlr) && (!isTranscrit))
            {
                tableTypes.Add(Params.CondTemp);
            }

            if (productGroup == ProductGroup.Compressors || isHlr)
            {
                tableTypes.Add(Params.IsenEfficiency);
            }

            // EVI models with a flash tank get flash tank temperature and injection flow tables.
            // Other EVI models get the subcooler tables, and Mussel condensing units skip
            // SubcoolerCapacity.
            if (isEvi)
            {
                if (isMussel) tableTypes.Add(Params.DischargeMassFlow);

                if (isFlashTank)
                {
                    tableTypes.Add(Params.FlashTankTemp);
                    tableTypes.Add(Params.InjectionMassFlow);
                }
                else
                {
                    if (!(productGroup == ProductGroup.CondensingUnits && isMussel)) 
                        tableTypes.Add(Params.SubcoolerCapacity);
                    tableTypes.Add(Params.InjectionMassFlow);
                    tableTypes.Add(Params.TsiDew);
                    tableTypes.Add(Params.LiquidTemp);
                }
            }

            // Mussel condensing units always get bypass mass flow and cool gas temperature tables,
            // whether or not EVI is set.
            if (productGroup == ProductGroup.CondensingUnits && isMussel)
            {
                tableTypes.Add(Params.ByPassMassFlow);
                tableTypes.Add(Params.CoolGasTemp);
            }

            return tableTypes;
        }


        public SelectionListViewModel GetSelectionListForCustomCondition(Guid userId,
                                                                         int sortColumn,
                                                                      bool useCustomColumns,
                                                                            RefrigerantViewModel refModel,
                                                                                PowerSupplyViewModel powerSupplyModel)
        {
            // The overrides below are applied to the value returned by Clone, not to the project
            // GetCurrentProject returns.
            ProjectModel project = (ProjectModel)GetCurrentProject(userId).Clone();

            // Choosing a refrigerant narrows the project to that single refrigerant. The selected
            // list holds one entry, and the index string holds just its index.
            if (refModel != null)
            {
                var refrigerant = _selectData.GetRefrigerantByIndex(refModel.Index);
                project.Refrigerant = refrigerant;
                project.RefrigerantIndex = refrigerant.index;
                project.SelectedRefrigerants = new List<Refrigerant> { refrigerant };
                project.SelectedRefrigerantIndexes = refrigerant.index.ToString();
            }

            // Choosing a power supply narrows the project in the same way, to one power supply.
            if (powerSupplyModel != null)
            {
                var powerSupply = _selectData.GetPowerSupplyByIndex(powerSupplyModel.Index);
                project.PowerSupply = powerSupply;
                project.PowerSupplyIndex = powerSupply.index;
                project.SelectedPowerSupplies = new List<PowerSupply> {powerSupply};
                project.SelectedPowerSupplyIndexes = powerSupply.index.ToString();
            }

            BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            List<SelectionListColumn> cols = new List<SelectionListColumn>();
            ProductGroup view = project.View;

            // HLR models use the compressor column set. A null base model keeps the project's
            // view.
            if ((bm == null) ? false : bm.isHlr)
            {
                view = ProductGroup.Compressors;
            }

            // Custom columns keep the first ten that are not hidden, for the compressor or
            // condensing-unit view only. Any other view starts with none.
            if (useCustomColumns)
            {
                switch (view)
                {
                    case ProductGroup.Compressors:

                        cols.AddRange(project.CompressorSelectionListDataColumns
                                                .Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;

                    case ProductGroup.CondensingUnits:
                        cols.AddRange(project.CondensingUnitSelectionListDataColumns
                                                .Where(s => s.Parameter != Params.HideColumn).Take(10).ToArray());
                        break;
                }

                // Pads to six columns from the available list at index Count + 1. For example,
                // four custom columns add the available entries at 5 and then 6.
                while (cols.Count < 6)
                {
                    cols.Add(GetAvailableSelectionListColumns(view)[cols.Count + 1]);
                }
            }
            else
            {
                // Without custom columns, the first six default columns are used.
                cols.AddRange(GetDefaultSelectionListColumns().Take(6));
            }
            
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);

            // Custom families are loaded only when the project shows them. Otherwise an empty list
            // is passed.
            var customFamily = project.ShowCustomFamilies ? GetCustomFamilyModelsForUser(userId) : new List<CustomFamilyModel>();

            // The selection list is built with the user's measurement units from their stored
            // details.
            return GetSelectionListForProject(project, customFamily, sortColumn, cols.ToArray(), user.Units);
        }
    }
}
