/*
 * Builds the view models that describe the user's current project for display: a sortable
 * selection table, polynomial and coefficient views, default export parameters, system diagram
 * settings, and saturated refrigerant property lists. Each public entry point resolves the project
 * from the user id with GetCurrentProject and, where display units matter, reads the user's units
 * from _userRepository. It then hands off to a project-level helper. Diagram and refrigerant
 * values come from a base model fetched by the project's BaseModelIndex and View. The model's
 * calculate step runs first, then its getValue results are converted from SI to the user's units
 * and rounded for display.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Application.AutoSelection;
using SelectBusiness.Application.OperationsManagement;
using SelectBusiness.Application.SystemDiagram;
using SelectBusiness.Infrastructure.ExcelExport.SubPlates;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.Tools.Calculations;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Selection List ViewModels

        /// <summary>
        /// Builds the selection table from two views of the project: the selection list supplies
        /// headers, units, flags and one row per item, and the conditions settings supply the
        /// product view and base model. The headers are then adjusted by name, sort column and
        /// product rules. Each of the ten fixed header slots is set individually, so adding a
        /// column means adding a ColumnHeaderN line to every block below.
        /// </summary>
        public SelectionListTableViewModel GetSelectionListTableForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns)
        {
            
            // A sortColumn of -1 means no column was chosen, so the list is fetched sorted by
            // column 0. For example, sortColumn -1 sorts the list by column 0, yet no header is
            // later flagged as the sort column.
            var listVM = GetSelectionListForCurrentProject(userId, sortColumn == -1 ? 0 : sortColumn, 10, useCustomColumns);
            // The conditions view model provides both the View used for the product label and the
            // BaseModel flags that drive the component visibility rules further down.
            var conditionsVM = GetConditionsSettingsForCurrentProject(userId);

            var tableVM = new SelectionListTableViewModel();

            tableVM.View = conditionsVM.View;

            tableVM.HasPercentLoadedColumn = listVM.HasLoadingColumn;
            tableVM.HasSpeedHzColumn = listVM.HasSpeedHzColumn;
            tableVM.HasSpeedRPMColumn = listVM.HasSpeedRPMColumn;
            tableVM.HasFamilyColumn = listVM.HasFamilyColumn;
            tableVM.SpeedUnitHz = listVM.SpeedUnitHz;
            tableVM.SpeedUnitRPM = listVM.SpeedUnitRPM;
            tableVM.ContainsMusselVS = listVM.ContainsMusselVS;
            // The label key depends on the view. Any non-Components view gets the compressor key.
            // In the Components view, the component key is used when any one of the four BaseModel
            // flags is true, and the valve key otherwise. A null BaseModel makes every
            // null-conditional check false, so it falls to the valve key.
            if (conditionsVM.View == ProductGroup.Components)
            {
                if (conditionsVM.BaseModel?.IsOilManagement == true ||
                    conditionsVM.BaseModel?.IsFilterDrier == true ||
                    conditionsVM.BaseModel?.IsSuctionAccumulator == true ||
                    conditionsVM.BaseModel?.IsOilSeparator == true)
                {
                    tableVM.ProductTypeName = "[key.Component]";
                }
                else
                {
                    tableVM.ProductTypeName = "[key.Valve]";
                }
            }
            else
            {
                tableVM.ProductTypeName = "[key.Compressor]";
            }

            // Set Names
            tableVM.ColumnHeader1.Name = listVM.DataColumnHeaders.Count > 0 ? listVM.DataColumnHeaders[0] : "1";
            tableVM.ColumnHeader2.Name = listVM.DataColumnHeaders.Count > 1 ? listVM.DataColumnHeaders[1] : "2";
            tableVM.ColumnHeader3.Name = listVM.DataColumnHeaders.Count > 2 ? listVM.DataColumnHeaders[2] : "3";
            tableVM.ColumnHeader4.Name = listVM.DataColumnHeaders.Count > 3 ? listVM.DataColumnHeaders[3] : "4";
            tableVM.ColumnHeader5.Name = listVM.DataColumnHeaders.Count > 4 ? listVM.DataColumnHeaders[4] : "5";
            tableVM.ColumnHeader6.Name = listVM.DataColumnHeaders.Count > 5 ? listVM.DataColumnHeaders[5] : "6";
            tableVM.ColumnHeader7.Name = listVM.DataColumnHeaders.Count > 6 ? listVM.DataColumnHeaders[6] : "7";
            tableVM.ColumnHeader8.Name = listVM.DataColumnHeaders.Count > 7 ? listVM.DataColumnHeaders[7] : "8";
            tableVM.ColumnHeader9.Name = listVM.DataColumnHeaders.Count > 8 ? listVM.DataColumnHeaders[8] : "9";
            tableVM.ColumnHeader10.Name = listVM.DataColumnHeaders.Count > 9 ? listVM.DataColumnHeaders[9] : "10";

            // Set Units
            tableVM.ColumnHeader1.Unit = listVM.DataColumnSubHeaders.Count > 0 ? listVM.DataColumnSubHeaders[0] : "";
            tableVM.ColumnHeader2.Unit = listVM.DataColumnSubHeaders.Count > 1 ? listVM.DataColumnSubHeaders[1] : "";
            tableVM.ColumnHeader3.Unit = listVM.DataColumnSubHeaders.Count > 2 ? listVM.DataColumnSubHeaders[2] : "";
            tableVM.ColumnHeader4.Unit = listVM.DataColumnSubHeaders.Count > 3 ? listVM.DataColumnSubHeaders[3] : "";
            tableVM.ColumnHeader5.Unit = listVM.DataColumnSubHeaders.Count > 4 ? listVM.DataColumnSubHeaders[4] : "";
            tableVM.ColumnHeader6.Unit = listVM.DataColumnSubHeaders.Count > 5 ? listVM.DataColumnSubHeaders[5] : "";
            tableVM.ColumnHeader7.Unit = listVM.DataColumnSubHeaders.Count > 6 ? listVM.DataColumnSubHeaders[6] : "";
            tableVM.ColumnHeader8.Unit = listVM.DataColumnSubHeaders.Count > 7 ? listVM.DataColumnSubHeaders[7] : "";
            tableVM.ColumnHeader9.Unit = listVM.DataColumnSubHeaders.Count > 8 ? listVM.DataColumnSubHeaders[8] : "";
            tableVM.ColumnHeader10.Unit = listVM.DataColumnSubHeaders.Count > 9 ? listVM.DataColumnSubHeaders[9] : "";

            // A header whose name equals the text of Params.HideColumn is hidden. This runs after
            // the name fallback, so a digit name from an absent header is never hidden here. Only
            // IsVisible = false is ever set in this block, and later rules may set it back to
            // true.
            if (tableVM.ColumnHeader1.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader1.IsVisible = false;
            if (tableVM.ColumnHeader2.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader2.IsVisible = false;
            if (tableVM.ColumnHeader3.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader3.IsVisible = false;
            if (tableVM.ColumnHeader4.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader4.IsVisible = false;
            if (tableVM.ColumnHeader5.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader5.IsVisible = false;
            if (tableVM.ColumnHeader6.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader6.IsVisible = false;
            if (tableVM.ColumnHeader7.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader7.IsVisible = false;
            if (tableVM.ColumnHeader8.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader8.IsVisible = false;
            if (tableVM.ColumnHeader9.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader9.IsVisible = false;
            if (tableVM.ColumnHeader10.Name.Equals((Params.HideColumn).ToString())) tableVM.ColumnHeader10.IsVisible = false;

            // These flags compare against the original sortColumn, not the 0 substituted on the
            // list call. Values outside 0 to 9, including -1, leave every header unflagged.
            tableVM.ColumnHeader1.IsSortColumn = (sortColumn == 0);
            tableVM.ColumnHeader2.IsSortColumn = (sortColumn == 1);
            tableVM.ColumnHeader3.IsSortColumn = (sortColumn == 2);
            tableVM.ColumnHeader4.IsSortColumn = (sortColumn == 3);
            tableVM.ColumnHeader5.IsSortColumn = (sortColumn == 4);
            tableVM.ColumnHeader6.IsSortColumn = (sortColumn == 5);
            tableVM.ColumnHeader7.IsSortColumn = (sortColumn == 6);
            tableVM.ColumnHeader8.IsSortColumn = (sortColumn == 7);
            tableVM.ColumnHeader9.IsSortColumn = (sortColumn == 8);
            tableVM.ColumnHeader10.IsSortColumn = (sortColumn == 9);

            // Every header starts ascending; nothing in this method sets a descending order.
            tableVM.ColumnHeader1.SortAscending = true;
            tableVM.ColumnHeader2.SortAscending = true;
            tableVM.ColumnHeader3.SortAscending = true;
            tableVM.ColumnHeader4.SortAscending = true;
            tableVM.ColumnHeader5.SortAscending = true;
            tableVM.ColumnHeader6.SortAscending = true;
            tableVM.ColumnHeader7.SortAscending = true;
            tableVM.ColumnHeader8.SortAscending = true;
            tableVM.ColumnHeader9.SortAscending = true;
            tableVM.ColumnHeader10.SortAscending = true;
            // This block keys on listVM.View, while the product label above keys on
            // conditionsVM.View. Its assignments run after the HideColumn pass, so they can hide
            // columns that pass left visible. For columns 5 and 6, they can also re-show a column
            // that pass hid.
            if (listVM.View == ProductGroup.Components)
            {
                // Solenoid models hide columns 3 and 4 regardless of the headers supplied.
                if (conditionsVM.BaseModel?.IsSolenoid == true)
                {
                    tableVM.ColumnHeader3.IsVisible = false;
                    tableVM.ColumnHeader4.IsVisible = false;
                }

                // Column 4 is hidden for transcritical valves, or when fewer than four headers
                // exist. In that case its name is only the fallback "4".
                if (conditionsVM.BaseModel?.IsTranscritValve == true || listVM.DataColumnHeaders.Count < 4)
                {
                    tableVM.ColumnHeader4.IsVisible = false;
                }

                // Oil management models hide columns 3 and 4, as solenoids do. The two checks are
                // independent, so either flag alone is enough.
                if (conditionsVM.BaseModel?.IsOilManagement == true)
                {
                    tableVM.ColumnHeader3.IsVisible = false;
                    tableVM.ColumnHeader4.IsVisible = false;
                }

                // Column 5 is shown for filter driers or when at least five headers exist, and
                // hidden otherwise. For example, a filter drier with 4 headers still shows column
                // 5 under the fallback name "5" and an empty unit.
                if (conditionsVM.BaseModel?.IsFilterDrier == true || listVM.DataColumnHeaders.Count >= 5)
                {
                    tableVM.ColumnHeader5.IsVisible = true;
                }
                else
                {
                    tableVM.ColumnHeader5.IsVisible = false;
                }

                // Column 6 depends only on the header count. With exactly 5 headers, column 5
                // shows and column 6 hides.
                if (listVM.DataColumnHeaders.Count >= 6)
                {
                    tableVM.ColumnHeader6.IsVisible = true;
                }
                else
                {
                    tableVM.ColumnHeader6.IsVisible = false;
                }

                // In the Components view, columns 7 to 10 are always hidden, whatever headers were
                // supplied.
                tableVM.ColumnHeader7.IsVisible = false;
                tableVM.ColumnHeader8.IsVisible = false;
                tableVM.ColumnHeader9.IsVisible = false;
                tableVM.ColumnHeader10.IsVisible = false;
            }

            // Rows follow the order of listVM.AllCompressors, which comes from the list call
            // sorted by the requested column. Each row is built from the same list and conditions
            // view models used for the headers.
            foreach (SelectionListItemViewModel comp in listVM.AllCompressors)
            {
                SelectionListRowViewModel row = CreateSelectionListRow(listVM, comp, conditionsVM);
                tableVM.Rows.Add(row);
            }

            return tableVM;
        }
        #endregion

        /// <summary>
        /// Resolves the project and the user's units, then delegates. The isAhri and isCustom flags
        /// pass through unchanged.
        /// </summary>
        public PolynomialsViewModel GetPolynomialsForCurrentProject(Guid userId, bool isAhri, bool isCustom)
        {
            ProjectModel project = GetCurrentProject(userId);
            // GetUserDetails is called with the same userId, and its Units value sets the display
            // units of the result.
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);

            return GetPolynomialsForProject(project, isAhri, user.Units, isCustom);
        }

        /// <summary>
        /// Same lookup as the polynomial view but with no flags; only the project and units reach
        /// GetCoefficientsForProject.
        /// </summary>
        public PolynomialsViewModel GetCoefficientsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);

            return GetCoefficientsForProject(project, user.Units);
        }

        #region Export ViewModels

        /// <summary>
        /// The defaults depend only on the project; no user units are involved here.
        /// </summary>
        public List<ParamViewModel> GetDefaultExportParamsForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            var exportParams = GetDefaultExportParamsForProject(project);

            return exportParams;
        }

        #endregion


        
        #region System Diagram

        /// <summary>
        /// Resolves the project and defers to the private helper below, which takes no system view
        /// model.
        /// </summary>
        public DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            return GetDiagramSettingsForProject(project);
        }

        /// <summary>
        /// Starts from an empty settings object and fills it only when a model exists, the project
        /// is in the Compressors view and user details were found. In any other case, every
        /// property keeps its default.
        /// </summary>
        private DiagramSettingsViewModel GetDiagramSettingsForProject(ProjectModel project)
        {
            var diagramSettingsVM = new DiagramSettingsViewModel();

            // The user is taken from the project's UserId; a null UserId becomes the default Guid
            // through GetValueOrDefault.
            UserDetailsViewModel user = _userRepository.GetUserDetails(project.UserId.GetValueOrDefault());
            var model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (model != null && project.View == ProductGroup.Compressors && user != null)
            {
                // calculate must run before any getValue call below, since those reads return the
                // results of this calculation for the current operating conditions.
                var opConds = project.GetCurrentOperationConditions();
                model.calculate(opConds, ProductClass.Compressor);

                // Every value follows the same path: an SI value is converted to the user's units,
                // rounded by KRound for its parameter, rounded to 2 decimals, then cast to double.
                // The outlet vapour temperature is the dew point plus the HXsh value from the
                // operating conditions.
                diagramSettingsVM.OutletVapourTemperature = (double)UnitConversions.ConvertFromSI
                    (model.getValue(Params.TsiDew) + opConds.HXsh, Params.Temperature, user.Units).KRound(Params.Temperature).ToRoundedDecimal(2);

                diagramSettingsVM.IntermediateDewPointSuctionTemp = (double)UnitConversions.ConvertFromSI
                    (model.getValue(Params.TsiDew), Params.Temperature, user.Units).KRound(Params.Temperature).ToRoundedDecimal(2);

                diagramSettingsVM.IntermediateSuctionPressure = (double)UnitConversions.ConvertFromSI
                    (model.getValue(Params.IntermediatePressure), Params.EvapPressure, user.Units).KRound(Params.EvapPressure).ToRoundedDecimal(2);

                diagramSettingsVM.HeatExchangerOutletLiquidTemp = (double)UnitConversions.ConvertFromSI
                    (model.getValue(Params.LiquidTemp), Params.Temperature, user.Units).KRound(Params.Temperature).ToRoundedDecimal(2);

                // This read passes a second argument of 0 to getValue, and converts and rounds as
                // Params.FlashTankTemp rather than Params.Temperature.
                diagramSettingsVM.DiagramFlashTankTemp = (double)UnitConversions.ConvertFromSI
                    (model.getValue(Params.FlashTankTemp, 0), Params.FlashTankTemp, user.Units).KRound(Params.FlashTankTemp).ToRoundedDecimal(2);

                // The valve inlet liquid temperature is the model's liquid temperature raised by
                // the conditions' heatgain before conversion.
                diagramSettingsVM.ValveInletLiquidTemp = (double)UnitConversions.ConvertFromSI
                    (model.getValue(Params.LiquidTemp) + opConds.heatgain, Params.Temperature, user.Units).KRound(Params.Temperature).ToRoundedDecimal(2);

                // Both pressures come straight from the operating conditions and are only rounded.
                // They skip ConvertFromSI, so they are not changed to the user's units as the
                // values above are.
                diagramSettingsVM.SuctionPressure = (double)opConds.pressSuc.KRound(Params.EvapPressure).ToRoundedDecimal(2);
                diagramSettingsVM.DischargePressure = (double)opConds.pressDis.KRound(Params.EvapPressure).ToRoundedDecimal(2);
            }

            return diagramSettingsVM;
        }
        #endregion

        #region Cycle Calculations
        /// <summary>
        /// Delegates to the GetDiagramSettingsForProject overload that also takes the system view
        /// model.
        /// </summary>
        public DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId, ISystemDiagramViewModel system)
        {
            var project = GetCurrentProject(userId);
            return GetDiagramSettingsForProject(project, system);
        }
        #endregion

        #region Refrigerant
        /// <summary>
        /// Returns refrigerant properties for the project's current conditions. An empty view model
        /// is returned when the project or its base model is missing.
        /// </summary>
        public RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);
            if (project != null)
            {
                // The operating conditions are passed to a newly constructed OpConditions, so the
                // condensing values written below go to that instance before the property list is
                // built.
                OpConditions opConds = new OpConditions(project.GetCurrentOperationConditions());
                var model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (model != null)
                {
                    // Only condensing units without the isHlr flag recalculate here. Their
                    // computed condensing temperature, condensing pressure and liquid temperature
                    // replace the project values. Every other model reports the project's
                    // conditions as they are.
                    if (model is SelectBusiness.SelectObjects.CondensingUnit && !model.isHlr)
                    {
                        ((SelectBusiness.SelectObjects.CondensingUnit)model).calculate(opConds, ProductClass.CondUnit);
                        opConds.CondensingTemperature = model.getValue(Params.CondTemp);
                        opConds.CondensingPressure = model.getValue(Params.CondPressure);
                        opConds.LiquidTemperature = model.getValue(Params.LiquidTemp);
                    }

                    // autoMode is false on this path, so CO2 above the critical pressure is
                    // labelled as a plain discharge pressure.
                    return GetRefrigerantDetailsForOpConds(model.refrigerant, opConds, project.UseMidPointForGlide, user.Units, false);
                }
            }
            return new RefrigerantDetailsViewModel();
        }

        /// <summary>
        /// Overrides the current operating conditions with the values typed into the system
        /// diagram, and recalculates the cycle before building the property list.
        /// </summary>
        public RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId, ISystemDiagramViewModel system)
        {
            var project = GetCurrentProject(userId);
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);
            if (project != null)
            {
                // Unlike the overload above, this works on the object returned by
                // GetCurrentOperationConditions itself, and all assignments below are made to it.
                OpConditions opConds = project.GetCurrentOperationConditions();
                var model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
                if (model != null)
                {
                    // Load diagramview values to opCond and calculate cycle
                    opConds.advanced = true;
                    // The diagram values arrive as numbers in the user's units; each is cast to
                    // double and converted to SI, because calculateCycle and the property
                    // functions work in SI.
                    opConds.SuctionGasReturnTemperature = UnitConversions.ConvertToSI((double)system.SuctionGasReturn, Params.Temperature, user.Units);
                    opConds.LiquidTemperature = UnitConversions.ConvertToSI((double)system.LiquidTemperature, Params.Temperature, user.Units);
                    opConds.EvaporatingTemperature = UnitConversions.ConvertToSI((double)system.EvaporatingTemperature, Params.Temperature, user.Units);
                    opConds.CondensingTemperature = UnitConversions.ConvertToSI((double)system.CondensingTemperature, Params.Temperature, user.Units);
                    // The use flags mark the suction gas return, liquid, condensing and
                    // evaporating values as given. useAll is cleared while advanced is set.
                    opConds.useSGR = true;
                    opConds.useLiq = true;
                    opConds.useCondTemp = true;
                    opConds.useEvapTemp = true;
                    opConds.UsefulSuperheat = UnitConversions.ConvertToSI((double)system.UsefulSuperheat, Params.TempDiff, user.Units);
                    opConds.useAll = false;
                    // The line pressure drops and the liquid line temperature rise are converted
                    // as temperature differences (Params.TempDiff), not as absolute temperatures.
                    opConds.slpd = UnitConversions.ConvertToSI((double)system.SuctionLinePd, Params.TempDiff, user.Units);
                    opConds.dlpd = UnitConversions.ConvertToSI((double)system.DischargeLinePd, Params.TempDiff, user.Units);
                    opConds.heatgain = UnitConversions.ConvertToSI((double)system.EviLiquidLineTempRise, Params.TempDiff, user.Units);

                    // calculateCycle must run after every assignment above, so that the pressures
                    // and temperatures read later reflect the diagram values for this refrigerant.
                    opConds.calculateCycle(model.refrigerant);

                    // autoMode is true only for a Compressor whose IsMusselType is set while the
                    // conditions have OptimizedPressureMode on. It only changes the label of the
                    // transcritical discharge pressure entry.
                    bool autoMode = false;
                    if (model is Compressor)
                    {
                        autoMode = ((Compressor)model).IsMusselType && opConds.OptimizedPressureMode;
                    }
                    return GetRefrigerantDetailsForOpConds(model.refrigerant, opConds, project.UseMidPointForGlide, user.Units, autoMode);
                }
            }
            return new RefrigerantDetailsViewModel();
        }

        /// <summary>
        /// Builds two ordered lists of labelled values, one for the high side and one for the low
        /// side. Each value is converted from SI to the given units, rounded, and paired with a
        /// unit string from GetUnitForParam. A null opConds yields empty lists. The high side has
        /// two layouts: a transcritical CO2 layout with three entries, and a normal layout with
        /// seven. The low side always has seven entries.
        /// </summary>
        private RefrigerantDetailsViewModel GetRefrigerantDetailsForOpConds(Refrigerant refrigerant, OpConditions opConds, bool useMidPointForGlide, MeasurementUnits units, bool autoMode)
        {
            var refDetails = new RefrigerantDetailsViewModel();
            if (opConds != null)
            {
                // A refrigerant counts as gliding unless its glide value prints as "N".
                bool isGlide = refrigerant.glide.ToString() != "N";

                refDetails.RefrigerantName = refrigerant.name;
                refDetails.IsGlide = isGlide;
                // The mid-point option applies only to gliding refrigerants. For a non-gliding
                // refrigerant, IsMidPoint is false even when useMidPointForGlide is true.
                refDetails.IsMidPoint = isGlide && useMidPointForGlide;

                // HIGH SIDE
                var highSideTemp = opConds.CondensingTemperature;
                // With mid-point in effect, the high-side temperature used for the dew point,
                // vapour enthalpy and volume is recomputed from the condensing pressure with
                // p1_t_D. Otherwise it stays the condensing temperature. For example, a
                // non-gliding refrigerant shows the condensing temperature as its dew point.
                if (refDetails.IsMidPoint)
                {
                    highSideTemp = refrigerant.p1_t_D(opConds.CondensingPressure);
                }
                // CO2 at or above its critical pressure has no condensing state, so the high side
                // lists the discharge pressure and gas cooler outlet values instead of saturation
                // values.
                if (refrigerant.isCO2 && opConds.CondensingPressure >= refrigerant.critPress)
                {
                    // Both branches report the same converted CondensingPressure; only the label
                    // key differs.
                    if (autoMode)
                    {
                        refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("DischargePressureForOptimizedCOP",
                            (double)UnitConversions.ConvertFromSI(opConds.CondensingPressure, Params.DischAbsPressure, units).KRound(Params.DischAbsPressure).ToRoundedDecimal(2),
                            UnitConversions.GetUnitForParam(Params.DischAbsPressure, units, "bar")));
                    }
                    else
                    {
                        refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("DischargePressure",
                            (double)UnitConversions.ConvertFromSI(opConds.CondensingPressure, Params.DischAbsPressure, units).KRound(Params.DischAbsPressure).ToRoundedDecimal(2),
                            UnitConversions.GetUnitForParam(Params.DischAbsPressure, units, "bar")));
                    }
                    // The cool gas enthalpy is evaluated at the cool gas temperature and the
                    // discharge pressure, then converted as energy per mass.
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CoolGasTemperature",
                        (double)UnitConversions.ConvertFromSI(opConds.CoolGasTemperature, Params.CoolGasTemp, units).KRound(Params.CoolGasTemp).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.CoolGasTemp, units, "&#176;C")));
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CoolGasEnthalpy",
                        (double)UnitConversions.ConvertFromSI(refrigerant.p1_h_V(opConds.CoolGasTemperature, opConds.CondensingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
                }
                else
                {
                    // The condensing temperature row always shows the value from the conditions,
                    // while the dew point row below uses highSideTemp, which can differ in
                    // mid-point mode.
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CondensingTemperature",
                        (double)UnitConversions.ConvertFromSI(opConds.CondensingTemperature, Params.CondTemp, units).KRound(Params.CondTemp).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.CondTemp, units, "&#176;C")));
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CondensingPressure",
                        (double)UnitConversions.ConvertFromSI(opConds.CondensingPressure, Params.CondPressure, units).KRound(Params.CondPressure).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.CondPressure, units, "bar")));
                    // The bubble point is always derived from the condensing pressure with p1_t_B,
                    // whichever temperature the dew point row uses.
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("DewPoint",
                        (double)UnitConversions.ConvertFromSI(highSideTemp, Params.TsiDew, units).KRound(Params.TsiDew).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.TsiDew, units, "&#176;C")));
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("BubblePoint",
                        (double)UnitConversions.ConvertFromSI(refrigerant.p1_t_B(opConds.CondensingPressure), Params.TsiBubble, units).KRound(Params.TsiBubble).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.TsiBubble, units, "&#176;C")));
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("SatVapourEnthalpy",
                        (double)UnitConversions.ConvertFromSI(refrigerant.p1_h_V(highSideTemp, opConds.CondensingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
                    // The specific volume is multiplied by 1000 before conversion, and dm³/kg is
                    // the default unit label passed for it. The low-side volume row does the same.
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("SpecificSatVapourVol",
                        (double)UnitConversions.ConvertFromSI(refrigerant.p1_v_V(highSideTemp, opConds.CondensingPressure) * 1000, Params.VolumeMass, units).KRound(Params.VolumeMass).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.VolumeMass, units, "dm³/kg")));
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("LiquidTemperature",
                        (double)UnitConversions.ConvertFromSI(opConds.LiquidTemperature, Params.LiquidTemp, units).KRound(Params.LiquidTemp).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.LiquidTemp, units, "&#176;C")));
                    refDetails.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("LiquidEnthalpy",
                        (double)UnitConversions.ConvertFromSI(refrigerant.p1_h_L(opConds.LiquidTemperature, opConds.CondensingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDecimal(2),
                        UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
                }

                // LOW SIDE
                var lowSideTemp = opConds.EvaporatingTemperature;
                // The same mid-point rule as the high side, applied with the evaporating pressure.
                if (refDetails.IsMidPoint)
                {
                    lowSideTemp = refrigerant.p1_t_D(opConds.EvaporatingPressure);
                }
                // Unlike the high-side condensing row, this is converted as Params.Temperature
                // rather than a parameter of its own.
                refDetails.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("EvaporatingTemperature",
                    (double)UnitConversions.ConvertFromSI(opConds.EvaporatingTemperature, Params.Temperature, units).KRound(Params.Temperature).ToRoundedDecimal(2),
                    UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C")));
                refDetails.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("EvaporatingPressure",
                    (double)UnitConversions.ConvertFromSI(opConds.EvaporatingPressure, Params.EvapPressure, units).KRound(Params.EvapPressure).ToRoundedDecimal(2),
                    UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar")));
                refDetails.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("DewPoint",
                    (double)UnitConversions.ConvertFromSI(lowSideTemp, Params.TsiDew, units).KRound(Params.TsiDew).ToRoundedDecimal(2),
                    UnitConversions.GetUnitForParam(Params.TsiDew, units, "&#176;C")));
                refDetails.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("BubblePoint",
                    (double)UnitConversions.ConvertFromSI(refrigerant.p1_t_B(opConds.EvaporatingPressure), Params.TsiBubble, units).KRound(Params.TsiBubble).ToRoundedDecimal(2),
                    UnitConversions.GetUnitForParam(Params.TsiBubble, units, "&#176;C")));
                // The vapour state on the low side is the suction gas return temperature. The
                // specific volume and enthalpy rows below are both evaluated at that temperature
                // and the evaporating pressure.
                refDetails.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("WithVapourAt",
                    (double)UnitConversions.ConvertFromSI(opConds.SuctionGasReturnTemperature, Params.Temperature, units).KRound(Params.Temperature).ToRoundedDecimal(2),
                    UnitConversions.GetUnitForParam(Params.Temperature, units, "&#176;C")));
                refDetails.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("SpecificVolume",
                    (double)UnitConversions.ConvertFromSI(refrigerant.p1_v_V(opConds.SuctionGasReturnTemperature, opConds.EvaporatingPressure) * 1000, Params.VolumeMass, units).KRound(Params.VolumeMass).ToRoundedDecimal(2),
                    UnitConversions.GetUnitForParam(Params.VolumeMass, units, "dm³/kg")));
                refDetails.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("Enthalpy",
                    (double)UnitConversions.ConvertFromSI(refrigerant.p1_h_V(opConds.SuctionGasReturnTemperature, opConds.EvaporatingPressure), Params.EnergyMass, units).KRound(Params.EnergyMass).ToRoundedDecimal(2),
                    UnitConversions.GetUnitForParam(Params.EnergyMass, units, "kJ/kg")));
            }
            // When opConds is null, both property lists come back empty, with no name or glide
            // flags set.
            return refDetails;
        }
        #endregion
    }
}
