/*
 * Builds the selection-screen view models for a user's current project: the header with Asercom
 * preset flags and previous/next navigation, the ten-column selection table, diagram values and
 * refrigerant details. Each public method resolves the project with GetCurrentProject(userId),
 * often reads the user's unit system from _userRepository, and then hands off to a project-level
 * builder. _selectData supplies selection lists and base models. Either the base model's calculate
 * or the operation conditions' calculateCycle runs before results are read from them. SI results
 * are converted to the user's units before they reach a view model.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;


namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Converts Data into ViewModels. Not implemented as extension methods because of data-access related dependency injection
    /// </summary>
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Custom families are loaded only when the project has ShowCustomFamilies set. Otherwise
        /// an empty list is passed, so the selection list is built without them.
        /// </summary>
        public SelectionHeaderViewModel GetSelectionHeaderForCurrentProject(Guid userId, int selectionListSortColumn)
        {
            ProjectModel project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies = project.ShowCustomFamilies ? GetCustomFamilyModelsForUser(userId) : new List<CustomFamilyModel>();
            return GetSelectionHeaderForProject(project, customFamilies, selectionListSortColumn);
        }

        /// <summary>
        /// The view picks the column set: compressors and condensing units use their own columns,
        /// and any other view falls back to the compressor columns. selectionListSortColumn indexes
        /// that array, so it must be within its bounds or the lookup throws.
        /// </summary>
        private SelectionHeaderViewModel GetSelectionHeaderForProject(ProjectModel project,
            List<CustomFamilyModel> customFamilies, int selectionListSortColumn)
        {
            SelectionListColumn[] selectionListDataColumns;

            switch (project.View)
            {
                case ProductGroup.Compressors:
                    selectionListDataColumns = project.CompressorSelectionListDataColumns;
                    break;
                case ProductGroup.CondensingUnits:
                    selectionListDataColumns = project.CondensingUnitSelectionListDataColumns;
                    break;
                default:
                    selectionListDataColumns = project.CompressorSelectionListDataColumns;
                    break;
            }
            // The column found at the sort index becomes the sort key of the requested selection
            // list.
            SelectionList selectionList = _selectData.GetSelectionList(project, customFamilies,
                selectionListDataColumns[selectionListSortColumn], false);

            var result = new SelectionHeaderViewModel();
            result.View = project.View;

            var opConditions = project.GetCurrentOperationConditions();
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (baseModel != null)
            {
                // calculateCycle needs the base model's refrigerant, so it runs only when a base
                // model exists. Otherwise the stored conditions are used as they are.
                opConditions.calculateCycle(baseModel.refrigerant);
            }

            // If no compressor is found for the base model, the preset is marked invalid in the
            // else branch and the envelope check is skipped.
            var baseModelCompressor = _selectData.BaseModelCompressor(baseModel, project.View);
            if (baseModelCompressor != null)
            {
                // The Asercom preset is valid only if the project allows it and the base model's
                // compressor is certified.
                result.ValidForAsercomPreset = project.ValidForAsercomPreset && baseModelCompressor.isCert();
                // The envelope is looked up at the current part-load percentage. It therefore
                // depends on the cycle calculated above.
                var envelope = baseModelCompressor.GetAsercomEnvelope(opConditions.percentLoaded);
                // The cast assumes that the base model is a CondensingUnit whenever the view is
                // CondensingUnits. In any other view, the condensing temperature comes from the
                // operation conditions.
                var baseModelCondensingTemperature = project.View == ProductGroup.CondensingUnits
                    ? ((CondensingUnit)baseModel).getValue(Params.CondTemp)
                    : opConditions.CondensingTemperature;
                // Records whether the current operation conditions lie inside the compressor's
                // Asercom envelope at this load.
                result.OpCondsInAsercomEnvelope = OpCondsInAsercomEnvelope(envelope, baseModel, opConditions);
            }
            else
            {
                result.ValidForAsercomPreset = false;
            }

            if (baseModel != null)
            {
                // Availability needs a compressor and one of two checks. A condensing unit must be
                // certified and have an envelope at the current load. Any other base model needs
                // both itself and its compressor certified. Refrigerant glide must also be "N", or
                // mid-point must be off. For example, glide "Y" with UseMidPointForGlide true
                // gives false.
                result.AsercomPresetAvailable = baseModelCompressor != null &&
                    (baseModel is CondensingUnit
                        ? (baseModel.isCert() &&
                           baseModelCompressor.GetAsercomEnvelope(opConditions.percentLoaded) != null)
                        : (baseModel.isCert() && baseModelCompressor.isCert())) &&
                    (baseModelCompressor.refrigerant.glide.ToString() == "N" ||
                     baseModelCompressor.refrigerant.glide.ToString() != "N" && !project.UseMidPointForGlide);

                result.RefrigerantName = baseModel?.refrigerant?.name;
                // Components get no voltage text. Other views format the nominal voltage and phase
                // count, so 400 and 3 give "400 V / 3~".
                if (project.View != ProductGroup.Components)
                {
                    result.VoltageAndPhase = String.Format("{0} V / {1}~", baseModel.getVNom(),
                        baseModel.powerSupply.phases);
                }
                result.BaseModelIndex = baseModel.index;
                result.BaseModelName = baseModel.modelName;

                // Error compressors are appended after the valid ones, so previous/next navigation
                // steps through both groups in that order.
                List<SelectionListCompressor> validCompressors = selectionList.ValidCompressors;
                validCompressors.AddRange(selectionList.ErrorCompressors);
                // If the base model is not in the list, the position stays 0 and navigation starts
                // from the first entry.
                int index = 0;
                for (int i = 0; i < validCompressors.Count; i++)
                {
                    if (validCompressors[i].Index == baseModel.index)
                    {
                        index = i;
                        break;
                    }
                }
                // Navigation wraps around. With entries A, B, C and the base model at A, previous
                // is C and next is B. At C, next wraps to A.
                if (validCompressors.Count > 1)
                {
                    result.PreviousIndex =
                        index == 0 ? validCompressors[validCompressors.Count - 1].Index : validCompressors[index - 1].Index;
                    result.NextIndex = index == validCompressors.Count - 1
                        ? validCompressors[0].Index
                        : validCompressors[index + 1].Index;
                }
                else
                {
                    // With zero or one entry, previous and next are both set to the loop position,
                    // which is 0 here.
                    result.PreviousIndex = index;
                    result.NextIndex = index;
                }

                result.DisplayTabId = project.DisplayTabId;
            }

            return result;
        }

        /// <summary>
        /// A sortColumn of -1 is mapped to 0 when fetching the list, which asks for 10 data
        /// columns. The IsSortColumn flags below compare against the raw value, so -1 marks no
        /// header as sorted.
        /// </summary>
        public SelectionListTableViewModel GetSelectionListTableForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns)
        {
            SelectionListViewModel selectionList = GetSelectionListForCurrentProject(userId,
                sortColumn == -1 ? 0 : sortColumn, 10, useCustomColumns);
            ConditionsSettingsViewModel conditionsSettings = GetConditionsSettingsForCurrentProject(userId);
            var result = new SelectionListTableViewModel();
            result.View = conditionsSettings.View;
            result.HasPercentLoadedColumn = selectionList.HasLoadingColumn;
            result.HasSpeedHzColumn = selectionList.HasSpeedHzColumn;
            result.HasSpeedRPMColumn = selectionList.HasSpeedRPMColumn;
            result.HasFamilyColumn = selectionList.HasFamilyColumn;
            result.HasFixSpeedColumn = selectionList.HasFixSpeedColumn;
            result.SpeedUnitHz = selectionList.SpeedUnitHz;
            result.SpeedUnitRPM = selectionList.SpeedUnitRPM;
            result.ContainsMusselVS = selectionList.ContainsMusselVS;
            result.ContainsTandem = selectionList.ContainsTandem;

            // For components, the type name is the component key if the base model is oil
            // management, a filter drier, a suction accumulator or an oil separator. Otherwise,
            // including when no base model is set, it is the valve key. Every other view uses the
            // compressor key.
            if (conditionsSettings.View == ProductGroup.Components)
            {
                result.ProductTypeName = conditionsSettings?.BaseModel?.IsOilManagement == true ||
                                         conditionsSettings?.BaseModel?.IsFilterDrier == true ||
                                         conditionsSettings?.BaseModel?.IsSuctionAccumulator == true ||
                                         conditionsSettings?.BaseModel?.IsOilSeparator == true ? "[key.Component]" : "[key.Valve]";
            }
            else
            {
                result.ProductTypeName = "[key.Compressor]";
            }

            // Headers beyond those returned fall back to their 1-based number. With 7 headers,
            // columns 8 to 10 are named "8", "9" and "10". Missing units below default to an empty
            // string.
            result.ColumnHeader1.Name = selectionList.DataColumnHeaders.Count > 0 ? selectionList.DataColumnHeaders[0] : "1";
            result.ColumnHeader2.Name = selectionList.DataColumnHeaders.Count > 1 ? selectionList.DataColumnHeaders[1] : "2";
            result.ColumnHeader3.Name = selectionList.DataColumnHeaders.Count > 2 ? selectionList.DataColumnHeaders[2] : "3";
            result.ColumnHeader4.Name = selectionList.DataColumnHeaders.Count > 3 ? selectionList.DataColumnHeaders[3] : "4";
            result.ColumnHeader5.Name = selectionList.DataColumnHeaders.Count > 4 ? selectionList.DataColumnHeaders[4] : "5";
            result.ColumnHeader6.Name = selectionList.DataColumnHeaders.Count > 5 ? selectionList.DataColumnHeaders[5] : "6";
            result.ColumnHeader7.Name = selectionList.DataColumnHeaders.Count > 6 ? selectionList.DataColumnHeaders[6] : "7";
            result.ColumnHeader8.Name = selectionList.DataColumnHeaders.Count > 7 ? selectionList.DataColumnHeaders[7] : "8";
            result.ColumnHeader9.Name = selectionList.DataColumnHeaders.Count > 8 ? selectionList.DataColumnHeaders[8] : "9";
            result.ColumnHeader10.Name = selectionList.DataColumnHeaders.Count > 9 ? selectionList.DataColumnHeaders[9] : "10";

            result.ColumnHeader1.Unit = selectionList.DataColumnSubHeaders.Count > 0 ? selectionList.DataColumnSubHeaders[0] : "";
            result.ColumnHeader2.Unit = selectionList.DataColumnSubHeaders.Count > 1 ? selectionList.DataColumnSubHeaders[1] : "";
            result.ColumnHeader3.Unit = selectionList.DataColumnSubHeaders.Count > 2 ? selectionList.DataColumnSubHeaders[2] : "";
            result.ColumnHeader4.Unit = selectionList.DataColumnSubHeaders.Count > 3 ? selectionList.DataColumnSubHeaders[3] : "";
            result.ColumnHeader5.Unit = selectionList.DataColumnSubHeaders.Count > 4 ? selectionList.DataColumnSubHeaders[4] : "";
            result.ColumnHeader6.Unit = selectionList.DataColumnSubHeaders.Count > 5 ? selectionList.DataColumnSubHeaders[5] : "";
            result.ColumnHeader7.Unit = selectionList.DataColumnSubHeaders.Count > 6 ? selectionList.DataColumnSubHeaders[6] : "";
            result.ColumnHeader8.Unit = selectionList.DataColumnSubHeaders.Count > 7 ? selectionList.DataColumnSubHeaders[7] : "";
            result.ColumnHeader9.Unit = selectionList.DataColumnSubHeaders.Count > 8 ? selectionList.DataColumnSubHeaders[8] : "";
            result.ColumnHeader10.Unit = selectionList.DataColumnSubHeaders.Count > 9 ? selectionList.DataColumnSubHeaders[9] : "";

            // A column is hidden when its header name equals the string form of Params.HideColumn.
            // All other columns keep their default visibility.
            if (result.ColumnHeader1.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader1.IsVisible = false;
            if (result.ColumnHeader2.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader2.IsVisible = false;
            if (result.ColumnHeader3.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader3.IsVisible = false;
            if (result.ColumnHeader4.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader4.IsVisible = false;
            if (result.ColumnHeader5.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader5.IsVisible = false;
            if (result.ColumnHeader6.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader6.IsVisible = false;
            if (result.ColumnHeader7.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader7.IsVisible = false;
            if (result.ColumnHeader8.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader8.IsVisible = false;
            if (result.ColumnHeader9.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader9.IsVisible = false;
            if (result.ColumnHeader10.Name.Equals(Params.HideColumn.ToString())) result.ColumnHeader10.IsVisible = false;

            // Sort indices are 0-based, so sortColumn 2 marks only the third header.
            result.ColumnHeader1.IsSortColumn = sortColumn == 0;
            result.ColumnHeader2.IsSortColumn = sortColumn == 1;
            result.ColumnHeader3.IsSortColumn = sortColumn == 2;
            result.ColumnHeader4.IsSortColumn = sortColumn == 3;
            result.ColumnHeader5.IsSortColumn = sortColumn == 4;
            result.ColumnHeader6.IsSortColumn = sortColumn == 5;
            result.ColumnHeader7.IsSortColumn = sortColumn == 6;
            result.ColumnHeader8.IsSortColumn = sortColumn == 7;
            result.ColumnHeader9.IsSortColumn = sortColumn == 8;
            result.ColumnHeader10.IsSortColumn = sortColumn == 9;


            // Every header is set to ascending order. No descending state is produced here.
            result.ColumnHeader1.SortAscending = true;
            result.ColumnHeader2.SortAscending = true;
            result.ColumnHeader3.SortAscending = true;
            result.ColumnHeader4.SortAscending = true;
            result.ColumnHeader5.SortAscending = true;
            result.ColumnHeader6.SortAscending = true;
            result.ColumnHeader7.SortAscending = true;
            result.ColumnHeader8.SortAscending = true;
            result.ColumnHeader9.SortAscending = true;
            result.ColumnHeader10.SortAscending = true;

            // Each item in AllCompressors becomes one row, in list order. The conditions settings
            // are passed along for the row builder's use.
            foreach (SelectionListItemViewModel col in selectionList.AllCompressors)
            {
                SelectionListRowViewModel row = CreateSelectionListRow(selectionList, col, conditionsSettings);

                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Uses the unit system from the user's details, so the polynomials are expressed in that
        /// user's units.
        /// </summary>
        public PolynomialsViewModel GetPolynomialsForCurrentProject(Guid userId, bool isAhri, bool isCustom)
        {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            return GetPolynomialsForProject(project, isAhri, userDetails.Units, isCustom);
        }

        /// <summary>
        /// Works the same way as the polynomials call, but builds the coefficients for the project
        /// in the user's units.
        /// </summary>
        public PolynomialsViewModel GetCoefficientsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel userDetails = _userRepository.GetUserDetails(userId);
            return GetCoefficientsForProject(project, userDetails.Units);
        }

        /// <summary>
        /// Resolves the current project and returns its default export parameters.
        /// </summary>
        public List<ParamViewModel> GetDefaultExportParamsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return GetDefaultExportParamsForProject(project);
        }

        /// <summary>
        /// Resolves the current project and returns its diagram values in the user's units.
        /// </summary>
        public DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return GetDiagramSettingsForProject(project);
        }

        /// <summary>
        /// Only the compressors view with a base model and user details gets values. Anything else
        /// returns a default view model. A project without a UserId looks up the details of
        /// Guid.Empty.
        /// </summary>
        private DiagramSettingsViewModel GetDiagramSettingsForProject(ProjectModel project)
        {
            var diagramSettingsViewModel = new DiagramSettingsViewModel();
            var userDetails = _userRepository.GetUserDetails(project.UserId.GetValueOrDefault());
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            // Every value below is converted from SI to the user's units with ConvertFromSI.
            // KRound is applied for its parameter, then the value is rounded to 2 decimals and
            // cast to double.
            if (baseModel != null && project.View == ProductGroup.Compressors && userDetails != null)
            {
                // The outlet vapour temperature is TsiDew plus HXsh, and the valve inlet
                // temperature is LiquidTemp plus heatgain. Flash-tank pressure is the
                // refrigerant's pressure at TsiDew. Suction and discharge pressures both use the
                // evaporating-pressure unit.
                var operationConditions = project.GetCurrentOperationConditions();
                // calculate must run before any getValue call, because the intermediate, liquid
                // and flash-tank values read below come from this calculation.
                baseModel.calculate(operationConditions, ProductClass.Compressor);

                // outlet vapor temperature
                diagramSettingsViewModel.OutletVapourTemperature =
                    (double)(UnitConversions
                        .ConvertFromSI(baseModel.getValue(Params.TsiDew) + operationConditions.HXsh,
                            Params.Temperature, userDetails.Units).KRound(Params.Temperature).ToRoundedDecimal(2));
                //intermediate dew point suction temperature
                diagramSettingsViewModel.IntermediateDewPointSuctionTemp =
                    (double)(UnitConversions.ConvertFromSI(baseModel.getValue(Params.TsiDew), Params.Temperature, userDetails.Units)
                        .KRound(Params.Temperature).ToRoundedDecimal(2));

                //intermediate suction pressure
                diagramSettingsViewModel.IntermediateSuctionPressure =
                    (double)(UnitConversions.ConvertFromSI(baseModel.getValue(Params.IntermediatePressure),
                        Params.EvapPressure, userDetails.Units).KRound(Params.EvapPressure).ToRoundedDecimal(2));

                //HeatExchanger_Outlet_Liquid_Temp
                diagramSettingsViewModel.HeatExchangerOutletLiquidTemp =
                    (double)(UnitConversions.ConvertFromSI(baseModel.getValue(Params.LiquidTemp), Params.Temperature, userDetails.Units)
                        .KRound(Params.Temperature).ToRoundedDecimal(2));

                //DiagramFlashTankTemp
                diagramSettingsViewModel.DiagramFlashTankTemp =
                    (double)(UnitConversions
                        .ConvertFromSI(
                            baseModel.getValue(Params.FlashTankTemp), Params.FlashTankTemp,
                            userDetails.Units).KRound(Params.FlashTankTemp).ToRoundedDecimal(2));

                //DiagramFlashTankPressure
                diagramSettingsViewModel.DiagramFlashTankPressure =
                    (double)(UnitConversions
                        .ConvertFromSI(project.Refrigerant.p1_p_D(baseModel.getValue(Params.TsiDew)),
                            Params.EvapPressure,
                            userDetails.Units).KRound(Params.EvapPressure).ToRoundedDecimal(2));




                //valve_inlet_liquid_temp( Liquid line temperature)
                diagramSettingsViewModel.ValveInletLiquidTemp = (double)(UnitConversions
                                                               .ConvertFromSI(
                                                                   baseModel.getValue(Params.LiquidTemp) +
                                                                   operationConditions.heatgain, Params.Temperature,
                                                                   userDetails.Units).KRound(Params.Temperature)
                                                               .ToRoundedDecimal(2));
                // suction pressure
                diagramSettingsViewModel.SuctionPressure =
                    (double)(UnitConversions.ConvertFromSI(operationConditions.pressSuc, Params.EvapPressure,
                        userDetails.Units).KRound(Params.EvapPressure).ToRoundedDecimal(2));

                //Discharge pressure
                diagramSettingsViewModel.DischargePressure =
                    (double)(UnitConversions.ConvertFromSI(operationConditions.pressDis, Params.EvapPressure,
                        userDetails.Units).KRound(Params.EvapPressure).ToRoundedDecimal(2));


            }

            // Returned without values when the guard above fails, so callers get zeros or defaults
            // rather than null.
            return diagramSettingsViewModel;
        }

        /// <summary>
        /// Overload that lets the supplied system diagram feed the project-level diagram builder.
        /// </summary>
        public DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId,  ISystemDiagramViewModel system)
        {
            ProjectModel project = GetCurrentProject(userId);
            return GetDiagramSettingsForProject(project, system);
        }
        /// <summary>
        /// A missing project or base model yields an empty view model. The user's units are read
        /// only when both are present.
        /// </summary>
        public RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            var userDetails = _userRepository.GetUserDetails(userId);

            if (project != null)
            {
                // The stored conditions are wrapped in a new OpConditions, and condensing-unit
                // results are written into that object.
                OpConditions opConditions = new OpConditions(project.GetCurrentOperationConditions());
                BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

                if (baseModel != null)
                {
                    // A condensing unit that is not an HLR is calculated at the required speed.
                    // Its condensing temperature, condensing pressure and liquid temperature then
                    // replace those in the conditions.
                    if (baseModel is CondensingUnit && !baseModel.isHlr)
                    {
                        CondensingUnit modelCondUnit = (CondensingUnit)baseModel;
                        modelCondUnit.RequiredHzSpeed = opConditions.SpeedHz;
                        modelCondUnit.calculate(opConditions, ProductClass.CondUnit);
                        opConditions.CondensingTemperature = modelCondUnit.getValue(Params.CondTemp);
                        opConditions.CondensingPressure = modelCondUnit.getValue(Params.CondPressure);
                        opConditions.LiquidTemperature = modelCondUnit.getValue(Params.LiquidTemp);
                        // Cool-gas temperature is taken over only for new cool-medium-temperature
                        // or transcritical units.
                        if (modelCondUnit.IsNewCoolMediumTemp || modelCondUnit.IsTranscritical())
                        {
                            opConditions.CoolGasTemperature = modelCondUnit.getValue(Params.CoolGasTemp);
                        }
                    }

                    // This call always passes false for the optimized-pressure flag, unlike the
                    // system-diagram overload.
                    return GetRefrigerantDetailsForOpConds(baseModel.refrigerant, opConditions,
                        project.UseMidPointForGlide, userDetails.Units,
                        false, baseModel.isEVI(), baseModel.IsBoosterCycleCompatible);
                }
            }

            return new RefrigerantDetailsViewModel();
        }

        /// <summary>
        /// Overrides the project's conditions with values the user entered on the system diagram,
        /// converted from the user's units to SI.
        /// </summary>
        public RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId, ISystemDiagramViewModel system)
        {
            var project = GetCurrentProject(userId);
            var userDetails = _userRepository.GetUserDetails(userId);

            if (project != null)
            {
                // Here the conditions returned by the project are modified directly.
                OpConditions opConditions = project.GetCurrentOperationConditions();
                BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

                if (baseModel != null)
                {
                    // The switch has only a default branch, so every base model type takes the
                    // same path.
                    switch (baseModel)
                    {


                        default :
                            // The advanced mode and the use flags make the calculation take the
                            // entered return gas, liquid, condensing and evaporating temperatures.
                            // useAll is turned off.
                            opConditions.advanced = true;
                            opConditions.SuctionGasReturnTemperature = UnitConversions.ConvertToSI(
                                (double)system.SuctionGasReturn, Params.Temperature,
                                userDetails.Units);
                            opConditions.LiquidTemperature = UnitConversions.ConvertToSI(
                                (double)system.LiquidTemperature, Params.Temperature,
                                userDetails.Units);
                            opConditions.EvaporatingTemperature = UnitConversions.ConvertToSI(
                                (double)system.EvaporatingTemperature, Params.Temperature,
                                userDetails.Units);
                            opConditions.CondensingTemperature = UnitConversions.ConvertToSI(
                                (double)system.CondensingTemperature, Params.Temperature,
                                userDetails.Units);
                            opConditions.useSGR = true;
                            opConditions.useLiq = true;
                            opConditions.useCondTemp = true;
                            opConditions.useEvapTemp = true;
                            opConditions.UsefulSuperheat = UnitConversions.ConvertToSI(
                                (double)system.UsefulSuperheat, Params.TempDiff, userDetails.Units);
                            opConditions.useAll = false;
                            // Suction and discharge line pressure drops and the liquid-line heat
                            // gain are converted as temperature differences (TempDiff), not as
                            // pressures.
                            opConditions.slpd = UnitConversions.ConvertToSI(
                                (double)system.SuctionLinePd, Params.TempDiff,
                                userDetails.Units);
                            opConditions.dlpd = UnitConversions.ConvertToSI(
                                (double)system.DischargeLinePd, Params.TempDiff,
                                userDetails.Units);
                            opConditions.heatgain = UnitConversions.ConvertToSI(
                                (double)system.EviLiquidLineTempRise, Params.TempDiff,
                                userDetails.Units);

                            // calculateCycle runs only after every input has been set. Moving it
                            // earlier would compute the cycle from the stored values.
                            opConditions.calculateCycle(baseModel.refrigerant);
                            var isNewCoolMediumTempAndOptimized = false;
                            // Only a Compressor can set the optimized flag. It needs both a new
                            // cool-medium-temperature model and OptimizedPressureMode on.
                            if (baseModel is Compressor)
                            {
                                isNewCoolMediumTempAndOptimized = ((Compressor)baseModel).IsNewCoolMediumTemp && opConditions.OptimizedPressureMode;
                            }
                            return GetRefrigerantDetailsForOpConds(baseModel.refrigerant, opConditions,
                                project.UseMidPointForGlide, userDetails.Units,
                                isNewCoolMediumTempAndOptimized, baseModel.isEVI(), baseModel.IsBoosterCycleCompatible);
                    }
                }
            }

            return new RefrigerantDetailsViewModel();
        }


    }
}
