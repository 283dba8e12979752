/*
 * Builds selection view models from the shared _selectData and _customData sources.
 * GetObbemexPresets fills dew and mid-point preset lists per component category.
 * GetCondTempDewOrMeanFromBubbleTemp turns a bubble condensing temperature into the dew or mid
 * value the project's glide setting asks for. The data-frame path resolves the current project's
 * selection list into BaseModel objects, runs TableManager over the project's operating
 * conditions, and flattens each model's evaporating-by-condensing grid into rows whose performance
 * values line up with headers from GetDataFramePerformanceColumns. Each public method looks the
 * project up afresh through GetCurrentProject(userId).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Public Methods

        /// <summary>
        /// Every list comes from the same refrigerant list and units; only the CategoryType
        /// changes, with Unknown supplying the two lists without a category.
        /// </summary>
        public ObbemexPresetsViewModel GetObbemexPresets(MeasurementUnits units)
        {
            ObbemexPresetsViewModel viewModel = new ObbemexPresetsViewModel();

            //getting all the refrigerants from SelectData
            List<Refrigerant> refrigerants = _selectData.Refrigerants;

            //setting up all the dew/mid point preset lists
            viewModel.DewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.Unknown);
            viewModel.MidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.Unknown);
            // Each category below gets a matching dew and mid pair, so adding a category means
            // adding both properties and both calls.
            viewModel.ElectroExpansionDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.ObbemexElectroExpansion);
            viewModel.ElectroExpansionMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.ObbemexElectroExpansion);
            viewModel.SuctionDutyDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.SuctionDuty);
            viewModel.SuctionDutyMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.SuctionDuty);
            viewModel.LiquidHeadPressureDutyDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.LiquidHeadPressureDuty);
            viewModel.LiquidHeadPressureDutyMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.LiquidHeadPressureDuty);
            viewModel.HotGasBypassDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.HotGasBypass);
            viewModel.HotGasBypassMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.HotGasBypass);
            viewModel.HeatReclaimDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.HeatReclaim);
            viewModel.HeatReclaimMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.HeatReclaim);
            viewModel.LiquidFilterDrierDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.LiquidLineFilterDrier);
            viewModel.LiquidFilterDrierMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.LiquidLineFilterDrier);
            viewModel.SuctionFilterDrierDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.SuctionLineFilterDrier);
            viewModel.SuctionFilterDrierMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.SuctionLineFilterDrier);
            viewModel.SolenoidDewPointPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.SuctionLineSolenoid);
            viewModel.SolenoidMidPointPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.SuctionLineSolenoid);
            viewModel.SuctionAccumulatorDewPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.SuctionAccumulator);
            viewModel.SuctionAccumulatorMidPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.SuctionAccumulator);
            viewModel.OilSeparatorDewPresets = OpCondsPresetManager.AllObbemexDewTempPresets(refrigerants, units, CategoryType.OilSeparator);
            viewModel.OilSeparatorMidPresets = OpCondsPresetManager.AllObbemexMidTempPresets(refrigerants, units, CategoryType.OilSeparator);

            return viewModel;
        }

        #endregion

        #region Private Methods

        private ProductClass GetProductClass(ProductGroup group)
        {
            switch (group)
            {
                case ProductGroup.Compressors:
                    return ProductClass.Compressor;
                case ProductGroup.CondensingUnits:
                    return ProductClass.CondUnit;
                case ProductGroup.Components:
                    return ProductClass.Component;
                default:
                    // Groups not listed fall back to Compressor instead of throwing.
                    return ProductClass.Compressor;
            }
        }

        /// <summary>
        /// Converts the caller's bubble temperature to SI, gets a pressure from the refrigerant's
        /// p1_p_B, then turns that pressure back into a dew or mid temperature in the caller's
        /// units.
        /// </summary>
        public double GetCondTempDewOrMeanFromBubbleTemp(Guid userId, double bubbleTemp, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            // The prototype comes from the project's stored base model index and view; when it is
            // null no refrigerant is available for the conversion.
            BaseModel prototype = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (prototype != null)
            {
                // apply UseMidPoint setting to return value
                double pressure = prototype.refrigerant.p1_p_B(UnitConversions.ConvertToSI(bubbleTemp, Params.Temperature, units));
                double dewOrMid;
                if (project.UseMidPointForGlide)
                {
                    // The mid-point value from getMidFromPress is converted to the caller's
                    // units, as in the dew branch below.
                    prototype.refrigerant.getMidFromPress(pressure, out dewOrMid);
                    dewOrMid = UnitConversions.ConvertFromSI(dewOrMid, Params.Temperature, units);
                }
                else
                {
                    dewOrMid = UnitConversions.ConvertFromSI(prototype.refrigerant.p1_t_D(pressure), Params.Temperature, units);
                }

                return dewOrMid;
            }

            // Without a prototype the input comes back unchanged, already in the caller's units.
            return bubbleTemp;
        }

        /// <summary>
        /// The list order sets both the header order and the order values are added to each inner
        /// row, so the two stay aligned only because both come from this method.
        /// </summary>
        private List<Params> GetDataFramePerformanceColumns(ProductGroup productGroup)
        {
            if (productGroup == ProductGroup.Compressors)
            {
                // Compressors get ten columns: the seven that condensing units use, plus discharge
                // temperature, heating capacity and heating COP.
                return new List<Params>
                {
                    Params.Capacity, Params.Power, Params.COP, Params.Current, Params.MassFlow,
                    Params.IsenEfficiency, Params.VolEfficiency, Params.DischargeTemp, Params.HeatingCapacity, Params.HeatingCOP
                };
            }

            if (productGroup == ProductGroup.CondensingUnits)
            {
                return new List<Params>
                {
                    Params.Capacity, Params.Power, Params.COP, Params.Current, Params.MassFlow,
                    Params.IsenEfficiency, Params.VolEfficiency
                };
            }

            // Any other view, including Components, has no performance columns, so headers and
            // PerformanceData stay empty.
            return new List<Params>();
        }

        /// <summary>
        /// Returns the BaseModel behind each entry of the project's selection list, in list order,
        /// resolving each index against the project's view.
        /// </summary>
        public List<BaseModel> GetRawBaseModelsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            // Custom families join the selection only when a custom-data repository exists and the
            // project shows them; a null UserId becomes Guid.Empty through GetValueOrDefault.
            List<CustomFamilyModel> customFamilies = _customData != null && project.ShowCustomFamilies
                ? _customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault())
                : new List<CustomFamilyModel>();
            return _selectData.GetSelectionList(project, customFamilies, null, false).CompressorData.Select(comp => _selectData.GetBaseModelByIndex(comp.Index, project.View)).ToList();
        }

        public DataFrameTableViewModel GetDataFrameTableForCurrentProject(Guid userId, List<BaseModel> baseModels, MeasurementUnits units)
        {
            DataFrameTableViewModel viewModel = new DataFrameTableViewModel();

            ProjectModel project = GetCurrentProject(userId);

            TableManager manager = new TableManager();

            // Only the project's own operating conditions go in, so the outer loop runs once and
            // each model yields one row item.
            List<OpConditions> setups = new List<OpConditions>();
            setups.Add(project.OperatingConditions);

            // isTL is reassigned per model only in the condensing-unit branch; in the compressor
            // view it stays false and the model's own isTL() is checked instead.
            bool isTL = false;
            List<CustomFamilyModel> customFamilies = _customData != null && project.ShowCustomFamilies
                ? _customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault())
                : new List<CustomFamilyModel>();

            List<Params> perfColumns = GetDataFramePerformanceColumns(project.View);
            // Headers come from the same column list that fills every inner row, so header count
            // equals each PerformanceData count.
            viewModel.PerformanceHeaders = perfColumns.Select(p => new DataFramePerfHeader(project.View, p, units)).ToList();

            foreach (OpConditions setup in setups)
            {
                foreach (BaseModel model in baseModels)
                {
                    DataFrameTableRowViewModel columnItem = new DataFrameTableRowViewModel();
                    columnItem.Index = model.index;
                    columnItem.Name = model.modelName;
                    columnItem.RefName = model.refrigerant.name;
                    // Empty when the model has no motor codes; otherwise getVNom, the supply
                    // phases and the project frequency fill the "V / ~ Hz" pattern.
                    columnItem.PowerSupply = model.MotorCodes.Count > 0 ? string.Format("{0} V / {1}~ {2} Hz", model.getVNom(), model.powerSupply.phases, project.PowerFrequency) : string.Empty;
                    columnItem.UseMidPoint = setup.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                    // Converted as a temperature difference, then rounded with the temperature
                    // rule to two places; condensing-unit inner rows set their own value below.
                    columnItem.SubCooling = Rounding.KRound(UnitConversions.ConvertFromSI(setup.Subcooling, Params.TempDiff, units), Params.Temperature).ToRoundedDouble(2);
                    if (model.isVariableSpeed())
                    {
                        columnItem.SpeedHz = model.RequiredHzSpeed;
                    }

                    if (project.View == ProductGroup.CondensingUnits)
                    {
                        // When the view is CondensingUnits every passed model must be a
                        // CondensingUnit, or this cast throws InvalidCastException.
                        CondensingUnit cond = (CondensingUnit)model;
                        isTL = cond.comp.isTL();
                        // A refrigerant whose glide is not "N" and that does not use dew for glide
                        // gets the mid-point label; every other gets dew point.
                        columnItem.SEPR_COP_TempRef = model.refrigerant.glide.ToString() != "N" && !model.refrigerant.useDewForGlide ? "[key.MidPoint]" : "[key.DewPoint]";

                        // SEPR figures are filled only when present with Error below Error.Text;
                        // COP[0] replaces Sepr when UsesCOP is set.
                        if (cond.SeprLt != null && cond.SeprLt.Error < Error.Text)
                        {
                            columnItem.SEPR_COP_LT = cond.SeprLt.UsesCOP ? cond.SeprLt.COP[0] : cond.SeprLt.Sepr;
                        }

                        if (cond.SeprMt != null && cond.SeprMt.Error < Error.Text)
                        {
                            columnItem.SEPR_COP_MT = cond.SeprMt.UsesCOP ? cond.SeprMt.COP[0] : cond.SeprMt.Sepr;
                        }
                    }

                    // Digital models report their required loading; all others a fixed 100.
                    columnItem.Load = model.isDigital() ? model.requiredLoading : 100;

                    // The outer loop walks evaporating columns and the inner one condensing rows,
                    // so a 2-column by 3-row grid yields entries (c0,r0), (c0,r1), (c0,r2),
                    // (c1,r0), (c1,r1), (c1,r2).
                    TableObject tableData = manager.SelectTableData(model, project.View, setup, units, false);
                    for (int col = 0; col < tableData.columnHeads.Count; col++)
                    {
                        foreach (SelectTableRow row in tableData.theRows)
                        {
                            DataFrameTableRow tableRow = new DataFrameTableRow();

                            tableRow.CondTemp = row.rowHead;
                            tableRow.EvapTemp = tableData.columnHeads[col];
                            // Without SGR the suction gas return is evaporating temperature plus
                            // superheat: an evaporating head of -10 with a superheat converting to
                            // 10 gives 0.
                            if (!setup.useSGR)
                            {
                                tableRow.SuctionGasReturn = Rounding.KRound(tableRow.EvapTemp.Value + UnitConversions.ConvertFromSI(setup.Superheat, Params.TempDiff, units), Params.Temperature).ToRoundedDouble(2);
                            }
                            else
                            {
                                // take user setup into consideration
                                tableRow.SuctionGasReturn = Rounding.KRound(UnitConversions.ConvertFromSI(setup.SuctionGasReturnTemperature, Params.Temperature, units), Params.Temperature).ToRoundedDouble(2);
                            }

                            // has to be done here to maintain the CondTemp value at [col] for SpecSheets
                            if (project.View == ProductGroup.Compressors)
                            {
                                // Row heads are already in caller units, so the critical
                                // temperature is converted before comparing; at or above it a TL
                                // model reports discharge pressure and cooling-gas temperature
                                // with no condensing temperature.
                                if (model.isTL() && row.rowHead >= UnitConversions.ConvertFromSI(model.refrigerant.critTemp, Params.Temperature, units))
                                {
                                    tableRow.CondTemp = null;
                                    tableRow.DischPress = Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, Params.CondPressure), Params.CondPressure, units), Params.CondPressure).ToRoundedDouble(2);
                                    tableRow.CoolGasTemp = row.rowHead;
                                }
                            }
                            else if (project.View == ProductGroup.CondensingUnits)
                            {
                                // For condensing units the row head is ambient, so condensing
                                // temperature is read from the computed data instead, and
                                // subcooling starts at 0.
                                tableRow.CondTemp = Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, Params.CondTemp), Params.CondTemp, units), Params.CondTemp).ToRoundedDouble(2);
                                tableRow.Ambient = row.rowHead;
                                tableRow.SubCooling = 0;
                                // Discharge pressure and critPress are both still SI here, so they
                                // compare without conversion.
                                if (isTL && row.GetData(col, Params.DischAbsPressure) >= model.refrigerant.critPress)
                                {
                                    tableRow.CondTemp = null;
                                    tableRow.DischPress = Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, Params.DischAbsPressure), Params.CondPressure, units), Params.CondPressure).ToRoundedDouble(2);
                                }
                               
                                // For error-free EVI points, subcooling is p1_t_B of the
                                // condensing pressure minus the liquid temperature, both SI, e.g.
                                // 40 - 35 = 5, then converted as a difference.
                                if (model.isEVI() && row.ErrorNumber(col) < Error.Text)
                                {
                                    double liquidTemp = model.refrigerant.p1_t_B(row.GetData(col, Params.CondPressure)) - row.GetData(col, Params.LiquidTemp);
                                    tableRow.SubCooling =
                                        Rounding.KRound(UnitConversions.ConvertFromSI(liquidTemp, Params.TempDiff, units), Params.Temperature).ToRoundedDouble(2);
                                } 
                            }

                            foreach (Params perfColumn in perfColumns)
                            {
                                // Errored points get 0 rather than being skipped, so every inner
                                // row keeps one value per header.
                                if (row.ErrorNumber(col) < Error.Text || perfColumn == Params.Displacement) //SpecSheets, not errored, TL, above the critical point
                                {
                                    tableRow.PerformanceData.Add(Rounding.KRound(UnitConversions.ConvertFromSI(row.GetData(col, perfColumn), perfColumn, units), perfColumn).ToRoundedDouble(2));
                                }
                                else
                                {
                                    tableRow.PerformanceData.Add(0);
                                }
                            }

                            columnItem.InnerTable.Add(tableRow);
                        }
                    }

                    viewModel.DataFrameTableRow.Add(columnItem);
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Resolves the selection list the same way as GetRawBaseModelsForCurrentProject and hands
        /// the models to the overload above, which looks the project up again.
        /// </summary>
        public DataFrameTableViewModel GetDataFrameTableForCurrentProject(Guid userId, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies = _customData != null && project.ShowCustomFamilies
                ? _customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault())
                : new List<CustomFamilyModel>();
            List<BaseModel> baseModels = _selectData.GetSelectionList(project, customFamilies, null, false).CompressorData.Select(comp => _selectData.GetBaseModelByIndex(comp.Index, project.View)).ToList();
            return GetDataFrameTableForCurrentProject(userId, baseModels, units);
        }

        #endregion
    }
}
