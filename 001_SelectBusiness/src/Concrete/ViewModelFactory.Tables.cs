/*
 * Builds the table view models for a project's performance output by first choosing which
 * performance parameters become table rows and then handing them, with operating conditions and
 * units, to the shared table builder `GetTablesForProject`. The parameter set depends on the
 * project's product group and on flags read from the selected base model or its underlying
 * compressor, such as CO2 refrigerant, HLR, variable speed, booster-cycle compatibility and
 * component category. The datasheet path first rewrites operating conditions to match the chosen
 * standard condition, while the restriction-code path reuses the datasheet tables. Output
 * comparison loads two compressors, builds the second table on the first table's row and column
 * grid, trims temperature rows when only one model reaches transcritical pressure, and returns
 * three table sets: reference, compared model and their comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Omu.ValueInjecter;
using SelectBusiness.SelectObjects;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Get performance table rows for project View
        /// </summary>
        private List<Params> GetPerformanceTableRows(ProductGroup view, bool isHlr, bool isCo2, bool isSuctionAccumulator, bool isBypassRegulator, bool isHeatReclaim, bool IsCo2ElectroPWM, bool IsNewCoolLT)
        {
            // Component views get a short, flag-driven row list; every other product group uses
            // the standard list below.
            if (view == ProductGroup.Components) //Components
            {
                List<Params> paramList = new List<Params>();
                //CO2 component
                if (isCo2)
                {
                    // For a CO2 component, heat reclaim reports capacity and anything else reports
                    // mass flow, so the CO2 branch always yields exactly one row before LoadRatio.
                    if (isHeatReclaim)
                    {
                        paramList.Add(Params.Capacity);
                    }
                    else
                    {
                        paramList.Add(Params.MassFlow);
                    }
                }
                else
                {
                    // Non-CO2 components always start with Capacity; each flag below appends one
                    // more row in this fixed order, so the displayed row order follows the order
                    // of these checks.
                    paramList.Add(Params.Capacity);
                    if (IsCo2ElectroPWM)
                        paramList.Add(Params.MassFlow);
                    if (isSuctionAccumulator)
                        paramList.Add(Params.MinCoolingCapacity);
                    // PressureDiff is left out only for bypass regulators.
                    if(!isBypassRegulator)
                        paramList.Add(Params.PressureDiff);
                }
                // LoadRatio is appended last for every component, CO2 or not. Example: non-CO2,
                // suction accumulator, not a bypass regulator gives Capacity, MinCoolingCapacity,
                // PressureDiff, LoadRatio.
                paramList.Add(Params.LoadRatio);
                return paramList;
            }
            else
            {
                return GetStandardPerformanceTableRows(view, isHlr, isCo2, IsNewCoolLT);
            }
        }

        /// <summary>
        /// Get Standard Performance Parameter List
        /// </summary>
        private List<Params> GetStandardPerformanceTableRows(ProductGroup view, bool isHlr, bool isCo2, bool isNewCoolLT)
        {
            // Non-component rows always begin with the same five parameters in this order; the
            // optional rows below are appended after them.
            List<Params> paramList = new List<Params>();

            paramList.Add(Params.Capacity);
            paramList.Add(Params.Power);
            paramList.Add(Params.COP);
            paramList.Add(Params.Current);
            paramList.Add(Params.MassFlow);

            //Conditional
            if (view != ProductGroup.CondensingUnits && !isNewCoolLT)
            {
                // Together with the next branch, HeatingCapacity is dropped only for a
                // non-condensing-unit view when the NewCool LT flag is set; condensing units get
                // it regardless of that flag.
                paramList.Add(Params.HeatingCapacity);
            }
            else if (view==ProductGroup.CondensingUnits)
            {
                paramList.Add(Params.HeatingCapacity);
            }

            // Condensing temperature is a row only for plain condensing units: not HLR, not CO2
            // and not NewCool LT.
            if (view == ProductGroup.CondensingUnits && !isHlr && !isCo2 && !isNewCoolLT)
            {
                paramList.Add(Params.CondTemp);
            }
            // Isentropic efficiency is shown for compressors and for HLR models in any view.
            // Example: Compressors view with isNewCoolLT false yields Capacity, Power, COP,
            // Current, MassFlow, HeatingCapacity, IsenEfficiency, seven rows.
            if (isHlr == true || view == ProductGroup.Compressors)
            {
                paramList.Add(Params.IsenEfficiency);
            }
            return paramList;
        }

        /// <summary>
        /// Fixed four-row list for EVI (economiser injection) output: subcooler capacity, injection
        /// mass flow, the TsiDew parameter and liquid temperature.
        /// </summary>
        private List<Params> GetEviPerformanceTableRows()
        {
            return new List<Params>() {Params.SubcoolerCapacity, Params.InjectionMassFlow, Params.TsiDew,
            Params.LiquidTemp };
        }

        public TablesViewModel GetTablesForCurrentProject(Guid userId)
        {
            // The base model is resolved from the project's stored index and view, and may be
            // null.
            ProjectModel project = GetCurrentProject(userId);
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            //get the selected table id
            var user = _userRepository.GetUserDetails(userId);
            
            // Restricted when the view is condensing units and the model is either missing or not
            // HLR; the `?? true` makes a null base model count as restricted.
            bool iscallRestricted = project.View == ProductGroup.CondensingUnits && (!baseModel?.isHlr??true);
            // Component views use no stored table selection (Guid.Empty); other views take the
            // user's saved table for their unit system and restriction state.
            var selectedTableId = project.View == ProductGroup.Components ? Guid.Empty : user.GetSelectedTableId(user.Units,iscallRestricted);

            return GetTablesForProjectWithStandardParams(project, project.OperatingConditions, user.Units, selectedTableId);
        }
        /// <summary>
        /// Builds datasheet tables for a given standard condition, overriding parts of the
        /// project's operating conditions before calculating and choosing a shorter fixed parameter
        /// list than the standard tables.
        /// </summary>
        public TablesViewModel GetDataSheetTablesForCurrentProject(Guid userId, StandardCondition cond)
        {
            ProjectModel project = GetCurrentProject(userId);

            var user = _userRepository.GetUserDetails(userId);

            // opCond is reassigned in place below and passed by ref to
            // SetOpCondsToStandardConditions, so later steps all see the adjusted conditions.
            var opCond = project.OperatingConditions;
            opCond.advanced = false;
            //covering All bases for calls with Selection Standard
            opCond.useAll = true;
            bool isMultipressure = false;
            // For any named selection standard (not Custom or CustomStdEnv) the conditions are
            // pinned to dew-point glide handling, full load and 50 Hz, and requirement matching is
            // switched off; custom conditions keep the project's own values for these.
            if (cond != StandardCondition.Custom && cond != StandardCondition.CustomStdEnv)
            {
                //setting the Operating conditions are per selection standard
                opCond.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
                opCond.percentLoaded = 100;
                opCond.SpeedHz = 50;
                opCond.matchRequirement = false;
            }
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null)
            {
                // The model is calculated with the adjusted conditions before its standard
                // condition is read below.
                baseModel.calculate(opCond, GetProductClass(project.View));
                ProductGroup view = project.View;
                
                // HLR models are handled as compressors here; their standard conditions are
                // applied with the CO2 flag always false.
                if (baseModel.isHlr)
                    view = ProductGroup.Compressors;
                //get the standard condition of the Base Model/ Compressor based on Project View
                if (baseModel.isHlr)
                    SetOpCondsToStandardConditions(ref opCond, baseModel.stdCond, cond, false);
                else if(view == ProductGroup.Components)
                    SetOpCondsToStandardConditions(ref opCond, baseModel.stdCond, cond, baseModel.refrigerant.isCO2);
                else
                {
                    // For condensing units and other non-component views the standard condition
                    // comes from the model's underlying compressor, not from the unit itself.
                    var comp = _selectData.BaseModelCompressor(baseModel,view);
                    SetOpCondsToStandardConditions(ref opCond, comp.stdCond, cond, comp.refrigerant.isCO2);
                }
                
                // Booster-cycle-compatible condensing units get an extra FlashTankPressure row at
                // the end of the list.
                if (baseModel is CondensingUnit && ((CondensingUnit)baseModel).IsBoosterCycleCompatible)
                {
                    isMultipressure = true;
                }
            }
            var paramList = new List<Params>();
            // Because matchRequirement was set to false above for named standards, this is true
            // only for the custom conditions when the project still asks to match a requirement.
            bool iscapReq = opCond.matchRequirement&&(cond == StandardCondition.Custom || cond == StandardCondition.CustomStdEnv);
            // Requirement type 2 replaces the Capacity row with HeatingCapacity; any other type,
            // or no requirement match, keeps Capacity.
            if (iscapReq && project.CapRequirementType == 2)
                paramList.Add(Params.HeatingCapacity);
            else
                paramList.Add(Params.Capacity);

            paramList.Add(Params.Power);
            paramList.Add(Params.Current);
            paramList.Add(Params.MassFlow);
            // A speed row is added only when matching a requirement on a variable-speed model:
            // inverter models report inverter speed, other variable-speed models report RPM.
            if (opCond.matchRequirement && baseModel!=null&& baseModel.isVariableSpeed())
            {
                if (baseModel.isInverter())
                    paramList.Add(Params.InverterSpeed);
                else
                    paramList.Add(Params.RpmSpeed);
            }
            if (isMultipressure)
            {
                paramList.Add(Params.FlashTankPressure);
            }
            // No saved table id is used for datasheets; the last argument is true only for the
            // CustomStdEnv condition.
            return GetTablesForProject(project, paramList, opCond, user.Units, Guid.Empty, cond== StandardCondition.CustomStdEnv);
        }
       
        /// <summary>
        /// Collects the distinct restriction codes of the datasheet tables for the given condition,
        /// in the order they first appear.
        /// </summary>
        public List<int> GetResrictionCodesInTables(Guid userId, StandardCondition cond)
        {
            // This rebuilds the full datasheet tables, including the operating-condition changes
            // made there, just to read their restriction flags.
            var tablesDatasheet = GetDataSheetTablesForCurrentProject(userId,cond);
            var restrictionOut = new List<int>(); 
            foreach (TableViewModel table in tablesDatasheet.Tables)
            {
                // Only tables flagged with a restriction contribute, and each code is added once.
                // Example: codes 3, 3, 5 give [3, 5].
                if (table.HasRestriction &&(!restrictionOut.Contains(table.RestrictionCode)))
                    restrictionOut.Add(table.RestrictionCode);
            }
            return restrictionOut;
        }
        /// <summary>
        /// Get tables for current project
        /// </summary>
        public TablesViewModel GetTablesForCurrentProject(Guid userId, List<ParamViewModel> selectedParams)
        {
            // Converts the user's chosen parameter view models to their underlying parameters,
            // keeping the chosen order as the table order.
            List<Params> selectedActualParams = new List<Params>();
            foreach (ParamViewModel vm in selectedParams)
            {
                selectedActualParams.Add(vm.ActualParam);
            }
            ProjectModel project = GetCurrentProject(userId);
            var user = _userRepository.GetUserDetails(userId);
            // User-chosen parameters are used as given with the project's own conditions and no
            // saved table id.
            return GetTablesForProject(project, selectedActualParams, project.OperatingConditions, user.Units, Guid.Empty, false);
        }

        /// <summary>
        /// Get tables for current project using standard params
        /// </summary>
        /// <param name="project">current project</param>
        /// <param name="opConditions">op conditions</param>
        /// <param name="units">units</param>        
        private TablesViewModel GetTablesForProjectWithStandardParams(ProjectModel project, OpConditions opConditions, MeasurementUnits units, Guid tableId)
        {
            // Returns an empty TablesViewModel when no base model is found for the project's index
            // and view.
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null)
            {
                if (project.View == ProductGroup.Components)
                {
                    // In the component view the base model is expected to be a Component; the cast
                    // throws if it is not.
                    var comp = (Component)baseModel;
                    var component_paramList = new List<Params>();
                    // A model of type BaseModelType.Component gets no rows at all, so an empty
                    // parameter list is passed on.
                    if (comp.Type != BaseModelType.Component)
                    {
                        // CO2 Obbemex BPV and HPV valves show mass flow only, with no capacity
                        // row.
                        if (comp.refrigerant.isCO2 && (baseModel?.family?.CategoryType == CategoryType.ObbemexBPV|| baseModel?.family?.CategoryType == CategoryType.ObbemexHPV))
                            component_paramList.Add(Params.MassFlow);
                        else
                        {
                            // CO2 PWM expansion or injection valves show both capacity and mass
                            // flow; other components show capacity only.
                            if (comp.IsCo2ExpansionPWM||comp.IsCo2InjectionPWM)
                            {
                                component_paramList.Add(Params.Capacity);
                                component_paramList.Add(Params.MassFlow);
                            }
                            else
                                component_paramList.Add(Params.Capacity);
                        }
                        // Suction accumulators add a minimum cooling capacity row after the
                        // capacity row.
                        if (comp.family.CategoryType == CategoryType.SuctionAccumulator)
                            component_paramList.Add(Params.MinCoolingCapacity);
                        // PressureDiff applies to solenoid valves and to suction accumulator, oil
                        // separator and liquid injection categories.
                        if (comp.IsSolenoid || comp.family.CategoryType == CategoryType.SuctionAccumulator ||
                            comp.family.CategoryType == CategoryType.OilSeparator||
                            comp.family.CategoryType == CategoryType.ObbemexLiquidInjection)
                            component_paramList.Add(Params.PressureDiff);
                        // LoadRatio always closes the component row list, matching the component
                        // branch of GetPerformanceTableRows.
                        component_paramList.Add(Params.LoadRatio);
                    }
                    return GetTablesForProject(project, component_paramList, opConditions, units, tableId, false);
                }
                else
                {
                    // Non-component views work from the compressor inside the base model; HLR
                    // models are shown with the compressor row set.
                    Compressor comp = _selectData.BaseModelCompressor(baseModel, project.View);
                    ProductGroup view = baseModel.isHlr ? ProductGroup.Compressors : project.View;
                    double maxpress, minevap, maxcond, minsuct;
                    bool callHighPCo2 = false;
                    // The high-pressure CO2 flag is raised only when envelope limits are
                    // available, the project refrigerant is CO2 and the envelope's maximum
                    // pressure exceeds the refrigerant's critical pressure.
                    if (comp.getEnvelopeLimits(out minsuct, out minevap, out maxcond, out maxpress))
                    {
                        if (project.Refrigerant.isCO2 && maxpress >project.Refrigerant.critPress)
                        {
                            callHighPCo2 = true;
                        }
                    }
                    // The last flag is true only for NewCool medium-temperature compressors whose
                    // project EVI setup filter index is 1.
                    List<Params> paramList = GetStandardTables(view, callHighPCo2, comp.isEVI(), baseModel.isHlr, comp.IsBoosterCycleCompatible,
                        comp.IsNewCoolMediumTemp, comp.IsNewCoolMediumTemp && project.EviSetupFilterIndex == 1);
                    // Variable-speed compressors add one speed row: synchronous motors report RPM,
                    // the others report inverter speed.
                    if (comp.isVariableSpeed()) //Rpm speed instead of frequency for sem and tan
                    {
                        if (comp.IsSynchronous())
                        {
                            paramList.Add(Params.RpmSpeed);
                        }
                        else
                        {
                            paramList.Add(Params.InverterSpeed);
                        }
                    }
                    // The view is CondensingUnits here only for non-HLR models, so the base model
                    // is expected to be a CondensingUnit and the cast throws otherwise.
                    if (view == ProductGroup.CondensingUnits)
                    {
                        var cu = (CondensingUnit)baseModel;
                        // The seven charge rows appear only when the unit has system charge data
                        // and the user has filled in the system charge inputs.
                        if (cu.SystemCharge != null && opConditions.IsSystemChargeInputFilled())
                        {
                            paramList.Add(Params.ZXUnitMaxCharge);
                            paramList.Add(Params.ZXUnitMinCharge);
                            paramList.Add(Params.SuctionLineCharge);
                            paramList.Add(Params.LiquidLineCharge);
                            paramList.Add(Params.EvaporatorCharge);
                            paramList.Add(Params.TotalSystemChargeMin);
                            paramList.Add(Params.TotalSystemChargeMax);
                        }
                    }
                    return GetTablesForProject(project, paramList, opConditions, units, tableId, false);
                }
            }
            return new TablesViewModel() { };
        }

        /// <summary>
        /// builds all tables for current session model object
        /// </summary>
        public List<TablesViewModel> GetTablesViewForOutputComparison(Guid userId, BaseModelViewModel referenceModel, BaseModelViewModel compareToModel, List<Params> selectedParams)
        {
            // Resolves the project and the user's units, then delegates the comparison build.
            var project = GetCurrentProject(userId);
            var user = _userRepository.GetUserDetails(userId);
            return GetTablesForOutputComparison(project, referenceModel, compareToModel, selectedParams, user.Units);
        }

        /// <summary>
        /// Get tables for output comparison
        /// </summary>
        private List<TablesViewModel> GetTablesForOutputComparison(ProjectModel project, BaseModelViewModel referenceModel, BaseModelViewModel compareToModel, List<Params> selectedParams,
            MeasurementUnits units)
        {
            // Returns an empty list unless both models load and both tables are produced;
            // otherwise the list always holds exactly three entries: reference, compared model,
            // comparison.
            TableManager tm = new TableManager();
            List<TablesViewModel> tableCollection = new List<TablesViewModel>();

            BaseModel referenceModelBase, compareToModelBase;
            TableObject referenceTableObj, compareToTableObj;
            Compressor referenceModelComp, compareToModelComp;
            // Both models are looked up in the compressor product group, whatever the project
            // view.
            referenceModelBase = _selectData.GetBaseModelByIndex(referenceModel.Index, ProductGroup.Compressors);
            compareToModelBase = _selectData.GetBaseModelByIndex(compareToModel.Index, ProductGroup.Compressors);
            SelectBusiness.SelectObjects.OpConditions opCond = project.OperatingConditions;
            if (referenceModelBase != null && compareToModelBase != null)
            {
                referenceModelComp = _selectData.BaseModelCompressor(referenceModelBase, ProductGroup.Compressors);
                compareToModelComp = _selectData.BaseModelCompressor(compareToModelBase, ProductGroup.Compressors);

                // The official-model flag is written back onto the passed view models, so callers
                // see it after this returns.
                referenceModel.IsOfficialModel = referenceModelComp.isOfficialModel();
                compareToModel.IsOfficialModel = compareToModelComp.isOfficialModel();

                // The reference table is built first with the project's current operating
                // conditions.
                referenceTableObj = tm.SelectTableData(referenceModelBase, ProductGroup.Compressors, opCond, units, false);

                if (referenceTableObj != null)
                {
                    // The reference table's column and row headers seed a custom table model so
                    // the second model is evaluated on exactly the same grid.
                    CustomTableModel customTableModel = new CustomTableModel { Units = units, ColumnHeaders = referenceTableObj.columnHeads };

                    foreach (var row in referenceTableObj.theRows)
                    {
                        customTableModel.RowHeaders.Add(row.rowHead);
                    }

                    // The compared model's table is built on the reference grid, which lets
                    // CompareTableDataOutput line up cells one to one.
                    compareToTableObj = tm.SelectTableData(compareToModelBase, ProductGroup.Compressors, opCond, units, customTableModel, false);

                    if (compareToTableObj != null)
                    {
                        var refTableVM = new TablesViewModel();
                        var compareToTableVM = new TablesViewModel();
                        var outputComparisonVM = new TablesViewModel();

                        // Midpoint display applies only to glide refrigerants (glide not "N")
                        // under the midpoint protocol; the comparison table follows the reference
                        // model's refrigerant.
                        refTableVM.IsMidPoint = referenceModelComp.refrigerant.glide.ToString() != "N"&&
                            opCond.RefrigerantProtocol==GlideRefrigerantProtocol.MidPoint;
                        compareToTableVM.IsMidPoint = compareToModelComp.refrigerant.glide.ToString() != "N" &&
                            opCond.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                        outputComparisonVM.IsMidPoint = referenceModelComp.refrigerant.glide.ToString() != "N" &&
                            opCond.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;

                        tableCollection.Add(refTableVM);
                        tableCollection.Add(compareToTableVM);
                        tableCollection.Add(outputComparisonVM);

                        //clear rows of incompatibility
                        var refCo2 = false;
                        var compCo2 = false;
                        // Subcooling shown with the tables; it is forced to 0 when the condensing
                        // pressure is above a CO2 model's critical pressure, since subcooling does
                        // not apply above the critical point.
                        double sc = opCond.Subcooling;
                        double minsuc, minevap, maxcond, maxpress;
                        // A model counts as transcritical-capable when its envelope limits are
                        // available, its refrigerant is CO2 and its envelope maximum pressure is
                        // above the critical pressure.
                        if (referenceModelComp.getEnvelopeLimits(out minsuc, out minevap, out maxcond, out maxpress) && referenceModel.Refrigerant.IsCO2)
                        {
                            if (maxpress > referenceModel.Refrigerant.CritPress)
                            {
                                refCo2 = true;
                            }
                            if (opCond.CondensingPressure > referenceModel.Refrigerant.CritPress)
                                sc = 0.0;
                        }
                        // The same out variables are reused for the second model; only its own
                        // results matter from here on.
                        if (compareToModelComp.getEnvelopeLimits(out minsuc, out minevap, out maxcond, out maxpress) && compareToModel.Refrigerant.IsCO2)
                        {
                            if (maxpress > compareToModel.Refrigerant.CritPress)
                            {
                                compCo2 = true;
                            }
                            if (opCond.CondensingPressure > compareToModel.Refrigerant.CritPress)
                                sc = 0.0;
                        }
                        // If only the reference model reaches transcritical pressure, rows at or
                        // above its critical temperature (converted to the table's units) are
                        // removed from both tables and from the grid, so both are compared on
                        // subcritical rows only.
                        if (refCo2 && !compCo2)
                        {
                            refCo2 = false;
                            referenceTableObj.theRows.RemoveAll(a => a.rowHead >= UnitConversions.ConvertFromSI(referenceModelComp.refrigerant.critTemp, Params.Temperature, referenceTableObj.units));
                            compareToTableObj.theRows.RemoveAll(a => a.rowHead >= UnitConversions.ConvertFromSI(referenceModelComp.refrigerant.critTemp, Params.Temperature, referenceTableObj.units));
                            customTableModel.RowHeaders.RemoveAll(a => a >= UnitConversions.ConvertFromSI(referenceModelComp.refrigerant.critTemp, Params.Temperature, referenceTableObj.units));
                            // Once the transcritical rows are gone, the project's subcooling is
                            // restored and the flag cleared, so both tables are shown as
                            // subcritical.
                            sc = opCond.Subcooling;
                        }
                        else if (!refCo2 & compCo2)
                        {
                            compCo2 = false;
                            tm.ClearCompressorRows(compareToTableObj, UnitConversions.ConvertFromSI(compareToModelComp.refrigerant.critTemp,
                                Params.Temperature, compareToTableObj.units), double.MaxValue);
                            sc = opCond.Subcooling;
                        }
                        // The comparison table is computed after any trimming, from the two
                        // aligned tables on the shared grid.
                        var outputComparisonDataOutput = tm.CompareTableDataOutput(referenceTableObj, compareToTableObj, customTableModel);
                        int tableIndex = 0;
                        foreach (var tableForTC in tableCollection)
                        {
                            // Transcritical layout is used only when both models are
                            // transcritical-capable; the single-model cases above have already
                            // cleared their flag.
                            bool isTranscritial = refCo2 & compCo2;
                            tableForTC.HasEngineeringPoints = false;
                            TableObject tableDataOutput;
                            BaseModel modelBase;
                            // Index 0 and 1 show each model's own table; index 2 shows the
                            // comparison data but takes restriction, refrigerant and voltage
                            // details from the reference model.
                            switch (tableIndex)
                            {
                                case 0:
                                    tableDataOutput = referenceTableObj;
                                    modelBase = referenceModelBase;
                                    tableForTC.IsForOutputComparison = false;
                                    break;
                                case 1:
                                    tableDataOutput = compareToTableObj;
                                    modelBase = compareToModelBase;
                                    tableForTC.IsForOutputComparison = false;
                                    break;
                                case 2:
                                    tableDataOutput = outputComparisonDataOutput;
                                    modelBase = referenceModelBase;
                                    tableForTC.IsForOutputComparison = true;
                                    tableForTC.ComparedModels.Add(referenceModel.Name);
                                    tableForTC.ComparedModels.Add(compareToModel.Name);
                                    break;
                                default:
                                    tableDataOutput = new TableObject();
                                    modelBase = new BaseModel();
                                    break;
                            }
                            List<TableViewModel> tVMList = new List<TableViewModel>();
                            foreach (Params param in selectedParams)
                            {
                                // The -1000 to 1000 range is passed as the min and max limits for
                                // every comparison table.
                                double minc = -1000, maxc = 1000;
                                TableViewModel tVM = GetTableViewModelForTable(project.View, tableDataOutput, param, units, false, isTranscritial, modelBase.refrigerant.critTemp, minc, maxc, 0, 0, 0);
                                tVM.IsCo2UnitTable = false;
                                tVM.IsTranscritical = isTranscritial;
                                //the table does not account for subcooling - display it manually
                                tVM.SubCooling = UnitConversions.ConvertFromSI(sc, Params.TempDiff, units);
                                tVM.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");

                                // Table type: non-HLR models in a condensing-unit view are
                                // condensing-unit tables, compressors and HLR models are
                                // compressor tables, anything else is a component table.
                                if (project.View == ProductGroup.CondensingUnits && !modelBase.isHlr)
                                    tVM.TableType = ProductClass.CondUnit;
                                else if (project.View == ProductGroup.Compressors || modelBase.isHlr )
                                    tVM.TableType = ProductClass.Compressor;
                                else
                                    tVM.TableType = ProductClass.Component;

                                // Restriction flag and code come from the model's restriction
                                // value; any value above 0 marks the table restricted.
                                tVM.HasRestriction = modelBase.getRestriction() > 0;
                                tVM.RestrictionCode = (int)modelBase.getRestriction();

                                tVM.ViewParameter = param.ToString();
                                // Display-name keys: current is labelled by speed type, COP
                                // becomes EER in imperial units, and capacity is relabelled for
                                // advanced conditions or by component category; the first matching
                                // branch wins.
                                if (param == Params.Current)
                                {
                                    if (modelBase.isVariableSpeed())
                                        tVM.DisplayName = "InverterCurrentAt";
                                    else
                                        tVM.DisplayName = "CurrentAt";
                                }
                                else if (param == Params.COP && units == MeasurementUnits.Imperial)
                                {
                                    tVM.DisplayName = "EER";
                                }
                                else if (param == Params.Capacity && opCond.advanced && project.View != ProductGroup.Components)
                                {
                                    tVM.DisplayName = "EvaporatorCapacity";
                                }
                                else if (param == Params.Capacity && modelBase.family.CategoryType == CategoryType.HotGasBypass)
                                {
                                    tVM.DisplayName = "BypassCoolingCapacity";
                                }
                                else if (param == Params.Capacity && 
                                    (modelBase.family.CategoryType == CategoryType.SuctionAccumulator||
                                    modelBase.family.CategoryType == CategoryType.EvapBypassRegulator))
                                {
                                    tVM.DisplayName = "MaxCoolingCapacity";
                                }
                                else if (param == Params.Capacity && modelBase.family.CategoryType == CategoryType.HeatReclaim)
                                {
                                    tVM.DisplayName = "HeatReclaimCapacity";
                                }
                                else
                                {
                                    tVM.DisplayName = param.ToString();
                                }
                                // The unit follows the table's own unit system; for current it is
                                // replaced by the model's nominal voltage, giving e.g. "400 V, A"
                                // when that voltage is 400.
                                tVM.Unit = UnitConversions.GetUnitForParam(param, tableDataOutput.units, string.Empty);
                                if (param == Params.Current)
                                {
                                    tVM.Unit = modelBase.getVNom() + " V, A";
                                }
                                // The transcritical cell selector also needs the critical
                                // pressure; it marks the whole table set as containing a
                                // transcritical table.
                                if (isTranscritial)
                                {
                                    tVM = SetCompressorTranscritTableViewModelSelectedCell(tVM, opCond, modelBase.refrigerant.critPress, units);
                                    tableForTC.HasTranscriticalTable = true;
                                }
                                else
                                {
                                    tVM = SetCompressorTableViewModelSelectedCell(tVM, opCond, units);                                    
                                }
                                // Any row containing an Engineering error value marks the whole
                                // table set as having engineering points.
                                if (tVM.RowData.FirstOrDefault(x=>x.ErrorValues.Contains(ErrorCode.Engineering.ToString()))!=null)
                                     tableForTC.HasEngineeringPoints = true;

                                tVMList.Add(tVM);
                            }

                            foreach (TableViewModel table in tVMList)
                            {
                                // Column widths come from the project, one per column index, so
                                // all tables share the same widths by position.
                                for (int j = 0; j < table.ColumnHeaders.Count; j++)
                                {
                                    table.ColumnWidths.Add(project.GetTableColumnWidth(j));
                                }
                            }

                            tableForTC.Tables = tVMList;

                            // Advances to the next of the three table sets; the switch depends on
                            // this staying in step with the order they were added.
                            tableIndex++;                            
                        }
                    }
                }
            }
            return tableCollection;
        }

    }
}
