/*
 * Builds the data-frame table view model from a user's current project. The full-project overload
 * gets the selection list, resolves each entry to a base model, and passes the models to the
 * list-based overload. That overload runs each model through a TableManager at the project's
 * operating conditions. It adds one summary row per model and an inner row per grid point, each
 * converted from SI to the requested units and rounded to two places. The project's View chooses
 * the performance columns and the special handling for condensing units and isTL compressors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectBusiness.Models;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary> 
        /// Generates a view model representations of the given models for viewing as a data table.
        /// </summary>
        public DataFrameTableViewModel GetDataFrameTableForCurrentProject(Guid userId, List<BaseModel> baseModels, MeasurementUnits units)
        {

            var viewModel = new DataFrameTableViewModel();

            var project = this.GetCurrentProject(userId);

            var tableManager = new TableManager();


            // Only the project's operating conditions are added, so the outer loop runs once per
            // call.
            var condCollection = new List<OpConditions>();
            condCollection.Add(project.OperatingConditions);
           
            // Set for each condensing-unit model from its compressor's isTL result and read in
            // that model's grid loop. In the compressor view it stays false and is not read.
            var comp = false;

         
            var customFamilies = _customData != null && project.ShowCustomFamilies ? _customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault()) : new List<CustomFamilyModel>();

            // The same parameter list builds both the headers and each point's PerformanceData, so
            // their positions match one for one.
            var perfHeader = this.GetDataFramePerformanceColumns(project.View);
            viewModel.PerformanceHeaders = perfHeader.Select(p => new DataFramePerfHeader(project.View, p, units)).ToList();

            foreach (OpConditions cond in condCollection)
            {
                foreach (BaseModel model in baseModels)
                {
                    DataFrameTableRowViewModel dataFrameTableRow = new DataFrameTableRowViewModel();
                    dataFrameTableRow.Index = model.index;
                    dataFrameTableRow.Name = model.modelName;
                    dataFrameTableRow.RefName = model.refrigerant.name;
                    // Filled only when the model has motor codes, e.g. "400 V / 3~ 50 Hz";
                    // otherwise it is an empty string.
                    dataFrameTableRow.PowerSupply = model.MotorCodes.Count > 0 ?  $"{model.getVNom()} V / {model.powerSupply.phases}~ {project.PowerFrequency} Hz" : string.Empty;
                    dataFrameTableRow.UseMidPoint = cond.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                    // Subcooling is converted as a temperature difference, so no offset applies,
                    // then rounded with the temperature rule to two places.
                    dataFrameTableRow.SubCooling = Rounding.KRound(UnitConversions.ConvertFromSI(cond.Subcooling, Params.TempDiff, units), Params.Temperature).ToRoundedDouble(2);
                    if(model.isVariableSpeed())
                    {
                        // Left unset for models that are not variable speed.
                        dataFrameTableRow.SpeedHz = model.RequiredHzSpeed;
                    }

                    TableObject table;
                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        var condModel = (CondensingUnit)model;
                        comp = condModel.comp.isTL();
                        // Uses the mid-point key when the glide field is anything but "N" and the
                        // refrigerant does not use dew for glide; otherwise it uses the dew-point
                        // key.
                        dataFrameTableRow.SEPR_COP_TempRef = model.refrigerant.glide.ToString() != "N" && !model.refrigerant.useDewForGlide
                                                                ? "[key.MidPoint]"
                                                                : "[key.DewPoint]";
                        // Each SEPR value is filled only when present and below the first fatal
                        // error. A COP-based result reports its first COP entry instead of the
                        // SEPR figure.
                        if (condModel.SeprLt != null && condModel.SeprLt.Error < ErrorCode.FirstFatalError)
                        {
                            dataFrameTableRow.SEPR_COP_LT = condModel.SeprLt.UsesCOP ? condModel.SeprLt.COP[0] : condModel.SeprLt.Sepr;
                        }

                        if (condModel.SeprMt != null && condModel.SeprMt.Error < ErrorCode.FirstFatalError)
                        {
                            dataFrameTableRow.SEPR_COP_MT = condModel.SeprMt.UsesCOP ? condModel.SeprMt.COP[0] : condModel.SeprMt.Sepr;
                        }
                    }

                    // Digital models report their required loading; all others report 100.
                    dataFrameTableRow.Load = model.isDigital() ? model.requiredLoading : 100;

                    table = tableManager.SelectTableData(model, project.View, cond, units);
                    // Columns form the outer loop, so the inner table is column-major. With 2
                    // evaporating columns and 3 row heads, entries 0–2 belong to column 0 and
                    // entries 3–5 to column 1.
                    for (int col = 0; col < table.columnHeads.Count; col++)
                    {
                        foreach (SelectTableRow row in table.theRows)
                        {
                            DataFrameTableRow DataFrameTableDataRow = new DataFrameTableRow();
                            // By default the row head is the condensing temperature and the column
                            // head the evaporating temperature. The view branches below override
                            // this.
                            DataFrameTableDataRow.CondTemp = row.rowHead;
                            DataFrameTableDataRow.EvapTemp = table.columnHeads[col];

                            // Without SGR, suction gas return is the column head plus superheat,
                            // e.g. −10 + 10 = 0, with superheat converted as a difference.
                            if (!cond.useSGR)
                            {
                                DataFrameTableDataRow.SuctionGasReturn = Rounding.KRound(DataFrameTableDataRow.EvapTemp.Value + UnitConversions.ConvertFromSI(cond.Superheat, Params.TempDiff, units), Params.Temperature).ToRoundedDouble(2);
                            }
                            else
                            {
                                // With SGR, the same suction gas return temperature from the
                                // conditions is used for every point.
                                DataFrameTableDataRow.SuctionGasReturn = Rounding.KRound(UnitConversions.ConvertFromSI(cond.SuctionGasReturnTemperature, Params.Temperature, units), Params.Temperature).ToRoundedDouble(2);
                            }

                            // For isTL compressors, a row whose head reaches the critical
                            // temperature gets no condensing temperature. The critical temperature
                            // is converted to display units before the comparison. That row
                            // reports the table's discharge pressure, and the row head becomes the
                            // cool gas temperature.
                            if (project.View == ProductGroup.Compressors && model.isTL()
                                && row.rowHead >= UnitConversions.ConvertFromSI(model.refrigerant.critTemp, Params.Temperature, units))
                            {
                                DataFrameTableDataRow.CondTemp = null;
                                DataFrameTableDataRow.DischPress = Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, Params.CondPressure), Params.CondPressure, units), Params.CondPressure).ToRoundedDouble(2);
                                DataFrameTableDataRow.CoolGasTemp = row.rowHead;
                            }

                            // For condensing units the row head is the ambient, so the condensing
                            // temperature comes from the table data and the point's subcooling
                            // starts at 0.
                            if (project.View == ProductGroup.CondensingUnits)
                            {
                                DataFrameTableDataRow.CondTemp = Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, Params.CondTemp), Params.CondTemp, units), Params.CondTemp).ToRoundedDouble(2); ;
                                DataFrameTableDataRow.Ambient = row.rowHead;
                                DataFrameTableDataRow.SubCooling = 0;
                                // Compares absolute discharge pressure with critical pressure,
                                // both unconverted. At or above it, the condensing temperature is
                                // dropped and that pressure is shown instead.
                                if (comp && row.GetData(col, Params.DischAbsPressure) >= model.refrigerant.critPress)
                                {
                                    DataFrameTableDataRow.CondTemp = null;
                                    DataFrameTableDataRow.DischPress = Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, Params.DischAbsPressure), Params.CondPressure, units), Params.CondPressure).ToRoundedDouble(2);
                                }

                                // EVI points without a fatal error get subcooling as p1_t_B at the
                                // condensing pressure minus the liquid temperature, e.g. 40 − 35 =
                                // 5 before conversion.
                                if (model.isEVI() && row.ErrorNumber(col) < ErrorCode.FirstFatalError)
                                {
                                    double subCool = model.refrigerant.p1_t_B(row.GetData(col, Params.CondPressure)) - row.GetData(col, Params.LiquidTemp);
                                    DataFrameTableDataRow.SubCooling = Rounding.KRound(UnitConversions.ConvertFromSI(subCool, Params.TempDiff, units), Params.Temperature).ToRoundedDouble(2);
                                }
                            }

                            foreach(var perfParam in perfHeader)
                            {
                                // Points with a fatal error report 0 for every parameter except
                                // Displacement, which is always read from the row.
                                if (row.ErrorNumber(col) < ErrorCode.FirstFatalError || perfParam == Params.Displacement)
                                {
                                    DataFrameTableDataRow.PerformanceData.Add(Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, perfParam), perfParam, units), perfParam).ToRoundedDouble(2));
                                }
                                else
                                {
                                    DataFrameTableDataRow.PerformanceData.Add(0);
                                }
                            }

                            dataFrameTableRow.InnerTable.Add(DataFrameTableDataRow);
                        }
                    }

                    viewModel.DataFrameTableRow.Add(dataFrameTableRow);
                }
            }

            return viewModel;
        }
        #region full project based 

        public DataFrameTableViewModel GetDataFrameTableForCurrentProject(Guid userId, MeasurementUnits units)
        {
            var project = GetCurrentProject(userId);
            // Custom families are passed on only when custom data exists and the project shows
            // them; otherwise an empty list is used.
            var customFamilies = _customData != null && project.ShowCustomFamilies ? _customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault()) : new List<CustomFamilyModel>();           
            // Each selection entry's Index is resolved to a full base model for the project's view
            // before the list-based overload is called.
            var baseModels = _selectData.GetSelectionList(project, customFamilies, null, false).CompressorData.Select(comp => _selectData.GetBaseModelByIndex(comp.Index, project.View)).ToList();

            return GetDataFrameTableForCurrentProject(userId, baseModels, units);
        }
        #endregion
    }
}
