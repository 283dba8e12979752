/*
 * Turns selection results and catalogue data held in _selectData into view models for display.
 * CreateSelectionListRow builds one result-grid row: it copies the item's flags, looks up its base
 * model, fills the name cells and up to ten data cells, then branches once on IsFatalError to set
 * the speed and loading cells, tooltip key and colour keys, where later assignments override
 * earlier ones. The refrigerant and power-supply methods project catalogue lists into simple view
 * models. The selected supplies are read from comma-separated index strings on the current
 * project. The base-model method gathers custom families only when the project enables them, then
 * passes them on.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectEquations;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Builds one row from a selection item. The item's RowSortData and the list's
        /// DataColumnHeaders must have an entry at every index that RowData fills, up to ten. For
        /// fatal-error items, RowDataIsPermanent must hold at least two entries. The row's tooltip
        /// and colours are resource key strings, not display text.
        /// </summary>
        protected SelectionListRowViewModel CreateSelectionListRow(SelectionListViewModel selectionList, SelectionListItemViewModel item, ConditionsSettingsViewModel project)
        {
            SelectionListRowViewModel selectionListRow = new SelectionListRowViewModel();
            selectionListRow.IsErrorRow = item.IsFatalError;
            selectionListRow.IsWarningRow = item.IsWarning;
            selectionListRow.IsOfficialModel = item.IsOfficialModel;
            // Any RestrictionType whose integer value is above zero counts as a restriction; a
            // value of 0 leaves HasRestriction false.
            selectionListRow.HasRestriction = (int)item.RestrictionType > 0 ? true : false;
            selectionListRow.RestrictionType = item.RestrictionType;
            selectionListRow.IsValve = item.IsValve;
            selectionListRow.IsElectroValve = item.IsElectroValve;

            // The base model is resolved by index within the project's current view. It is reused
            // below for the condensing-unit name and for the valve load-ratio thresholds.
            BaseModel tBaseModel = _selectData.GetBaseModelByIndex(item.BaseModelIndex, project.View);
            SelectBusiness.SelectObjects.CondensingUnit tCondensingUnit = null;

            selectionListRow.BaseModel = GetViewModelForBaseModel(tBaseModel);
            selectionListRow.BaseModelFamilyType = item.BaseModelFamilyType;

            // Starts false so that rows whose base model is not a condensing unit never report
            // unit envelopes.
            selectionListRow.IsUsingUnitEnvelopes = false;
            if (tBaseModel is SelectBusiness.SelectObjects.CondensingUnit)
            {
                tCondensingUnit = (SelectBusiness.SelectObjects.CondensingUnit)tBaseModel;

                if (tCondensingUnit.IsCustom)
                {
                    // Custom units show their name followed by the rate (3 digits) and fan power
                    // (1 digit) in brackets, formatted with the factory's DecimalSeparator, so two
                    // custom variants of one model can be told apart, e.g. "Name [rate;power]".
                    String tName = tCondensingUnit.modelName + " [" + tCondensingUnit.rate.ToRoundedString(3, this.DecimalSeparator) + ";" + tCondensingUnit.Fan.Power().ToRoundedString(1, this.DecimalSeparator) + "]";
                    selectionListRow.CondensingUnitName = new SelectionListCellViewModel(tName, tName);
                }
                else
                {
                    // The display text may be null here, while the second argument falls back to
                    // an empty string.
                    selectionListRow.CondensingUnitName = new SelectionListCellViewModel(tCondensingUnit.modelName, tCondensingUnit.modelName ?? String.Empty);
                }
                selectionListRow.IsUsingUnitEnvelopes = tCondensingUnit.hasUnitPerf;
            }
            else
            {
                // Non-condensing-unit rows still get a cell object, so the column always has a
                // non-null cell to bind to.
                selectionListRow.CondensingUnitName = new SelectionListCellViewModel(String.Empty, String.Empty);
            }

            // In the CondensingUnits view the compressor column shows the item's compressor; in
            // every other view it shows the base model's own name.
            switch (project.View)
            {
                case ProductGroup.CondensingUnits: //CondensingUnits
                    selectionListRow.CompressorName = new SelectionListCellViewModel(item.CompressorName, item.CompressorName ?? String.Empty);
                    break;
                default:
                    selectionListRow.CompressorName = new SelectionListCellViewModel(item.BaseModelName, item.BaseModelName ?? String.Empty);
                    break;
            }

            // When the list has no family column the cell is blanked rather than left null.
            if (selectionList.HasFamilyColumn)
            {
                selectionListRow.FamilyName = new SelectionListCellViewModel(item.FamilyNameKey, item.FamilyNameKey ?? String.Empty);
            }
            else
            {
                selectionListRow.FamilyName = new SelectionListCellViewModel(String.Empty, String.Empty);
            }

            
            // Data cell i is filled only when RowData has more than i entries; otherwise it gets
            // empty text and sort value -1. For example, with three RowData entries, DataItem1 to
            // DataItem3 take values, sort keys and headers, and DataItem4 to DataItem10 become
            // placeholders.
            selectionListRow.DataItem1 = item.RowData.Count > 0 ? new SelectionListCellViewModel(item.RowData[0], item.RowSortData[0], selectionList.DataColumnHeaders[0]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem2 = item.RowData.Count > 1 ? new SelectionListCellViewModel(item.RowData[1], item.RowSortData[1], selectionList.DataColumnHeaders[1]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem3 = item.RowData.Count > 2 ? new SelectionListCellViewModel(item.RowData[2], item.RowSortData[2], selectionList.DataColumnHeaders[2]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem4 = item.RowData.Count > 3 ? new SelectionListCellViewModel(item.RowData[3], item.RowSortData[3], selectionList.DataColumnHeaders[3]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem5 = item.RowData.Count > 4 ? new SelectionListCellViewModel(item.RowData[4], item.RowSortData[4], selectionList.DataColumnHeaders[4]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem6 = item.RowData.Count > 5 ? new SelectionListCellViewModel(item.RowData[5], item.RowSortData[5], selectionList.DataColumnHeaders[5]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem7 = item.RowData.Count > 6 ? new SelectionListCellViewModel(item.RowData[6], item.RowSortData[6], selectionList.DataColumnHeaders[6]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem8 = item.RowData.Count > 7 ? new SelectionListCellViewModel(item.RowData[7], item.RowSortData[7], selectionList.DataColumnHeaders[7]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem9 = item.RowData.Count > 8 ? new SelectionListCellViewModel(item.RowData[8], item.RowSortData[8], selectionList.DataColumnHeaders[8]) : new SelectionListCellViewModel(String.Empty, (double)-1);
            selectionListRow.DataItem10 = item.RowData.Count > 9 ? new SelectionListCellViewModel(item.RowData[9], item.RowSortData[9], selectionList.DataColumnHeaders[9]) : new SelectionListCellViewModel(String.Empty, (double)-1);


            // For non-fatal rows, the tooltip is assigned in a fixed order: restriction, custom,
            // unofficial, warning, then valve load ratio. The last one that applies wins, so a
            // restricted custom item with a warning shows the warning tooltip unless it is a
            // valve.
            if (item.IsFatalError == false)
            {
                // Loading 
                if (item.IsDigital == true)
                {
                    // Loading is shown only for digital items, and its sort value is the loading
                    // cut to an int.
                    selectionListRow.PercentLoaded = new SelectionListCellViewModel(item.Loading.ToString(), (int)item.Loading);
                }
                else
                {
                    selectionListRow.PercentLoaded = new SelectionListCellViewModel(String.Empty, (int)0);
                }

                // Drive freq
                if (item.IsVariableSpeed == true)
                {
                    // Variable-speed items fill drive frequency, speed in Hz and RPM, each sorted
                    // on the value cut to an int.
                    selectionListRow.DriveFreq = new SelectionListCellViewModel(item.DriveFreq.ToString(), (int)item.DriveFreq); 
                    selectionListRow.SpeedHz = new SelectionListCellViewModel(item.SpeedHz.ToString(), (int)item.SpeedHz);
                    selectionListRow.SpeedRPM = new SelectionListCellViewModel(item.SpeedRPM.ToString(), (int)item.SpeedRPM); 
                }
                else
                {
                    selectionListRow.SpeedHz = new SelectionListCellViewModel(String.Empty, (int)0);
                    selectionListRow.DriveFreq = new SelectionListCellViewModel(String.Empty, (int)0);
                }

                if (selectionListRow.HasRestriction) 
                {
                    // The key carries the restriction's integer value, e.g. restriction type 2
                    // gives "Restriction2_popup".
                    selectionListRow.ToolTip = string.Format("Restriction{0}_popup", (int)selectionListRow.RestrictionType);
                }

                // Every non-fatal row starts with this background key; only the valve branch below
                // replaces it.
                selectionListRow.BackgroundColour = "UnofficialModel";

                if (item.IsCustom)
                {
                    selectionListRow.ToolTip = "CustomModel_popup";
                }
            
                // Unofficial models
                if (!selectionListRow.IsOfficialModel)
                {
                    selectionListRow.BackgroundColour = "UnofficialModel";
                    selectionListRow.ToolTip = "PrelimAndUnofficialData_popup";
                }
                
                if (item.IsWarning == true)
                {
                    // The tooltip key embeds the item's ErrorCode text, e.g. code "X" gives
                    // "Error_X_popup".
                    selectionListRow.ToolTip = "Error_" + item.ErrorCode + "_popup";
                    
                }

                if (selectionListRow.IsValve == true)
                {
                            double tLoadRatioMaxPoint = 0;
                            double tLoadRatioMinPoint = 0; 
                            double tLoadRatioOrangePoint = 0;

                            // IsValve rows must have a base model that is a Component, or this
                            // cast throws InvalidCastException.
                            SelectBusiness.SelectObjects.Component tBaseModel_Component = (SelectBusiness.SelectObjects.Component)tBaseModel;

                            // The three thresholds split the load ratio into bands. A ratio below
                            // min or above max is out of range. A ratio above orange, up to max,
                            // is the upper band. Anything else, up to and including orange, is the
                            // lower band.
                            tLoadRatioMaxPoint = tBaseModel_Component.LoadRatioMaxPoint;
                            tLoadRatioMinPoint = tBaseModel_Component.LoadRatioMinPoint;
                            tLoadRatioOrangePoint = tBaseModel_Component.LoadRatioOrangePoint;

                            // Colour if load ratio is out of min/max range.
                            if ((item.LoadRatio) < tLoadRatioMinPoint || (item.LoadRatio) > tLoadRatioMaxPoint)
                            {
                                // Out-of-range rows get a fixed background key with white text,
                                // overriding any earlier tooltip.
                                selectionListRow.BackgroundColour = "LoadRatioOutOfRange";
                                selectionListRow.ForegroundColour = "White";
                                selectionListRow.ToolTip = "Error_LoadRatioOutOfRange_popup";
                            }
                            else if ((item.LoadRatio) > tLoadRatioOrangePoint)
                            {
                                selectionListRow.ForegroundColour = "Default";
                                // The band keys are built from the threshold values, formatted
                                // with the current culture. For example, with min 0.5, orange 1.0
                                // and max 1.2, a ratio of 1.1 gives background "LoadRatio1to1.2".
                                // A ratio of exactly 1.0 is not above orange, so it falls into the
                                // lower band "LoadRatio0.5to1". Matching resource keys must exist
                                // for each threshold pair.
                                selectionListRow.BackgroundColour = string.Format("LoadRatio{0}to{1}", tLoadRatioOrangePoint, tLoadRatioMaxPoint);
                                selectionListRow.ToolTip = string.Format("Error_LoadRatio{0}to{1}_popup", tLoadRatioOrangePoint, tLoadRatioMaxPoint);
                            }
                            else
                            {
                                selectionListRow.ForegroundColour = "Default";
                                selectionListRow.BackgroundColour = string.Format("LoadRatio{0}to{1}", tLoadRatioMinPoint, tLoadRatioOrangePoint);
                                selectionListRow.ToolTip = string.Format("Error_LoadRatio{0}to{1}_popup", tLoadRatioMinPoint, tLoadRatioOrangePoint);
                            }
                }
                
            }
            else
            {
                // Fatal errors 
                selectionListRow.DriveFreq = new SelectionListCellViewModel(String.Empty, (double)-1);
                // Fatal rows blank the speed and loading cells with sort value -1, so they sort
                // apart from real values.
                selectionListRow.SpeedHz = new SelectionListCellViewModel(String.Empty, (double)-1);
                selectionListRow.SpeedRPM = new SelectionListCellViewModel(String.Empty, (double)-1);
                selectionListRow.PercentLoaded = new SelectionListCellViewModel(String.Empty, (double)-1);
                // A data cell survives a fatal error only if its column is flagged permanent.
                // Indexes 0 and 1 are read unconditionally. Later indexes are checked one level
                // deeper each, so a flag list of length n is read only up to n. For example, flags
                // [true,false,true] keep DataItem1 and DataItem3, blank DataItem2, and leave
                // DataItem4 to DataItem10 as set above.
                selectionListRow.DataItem1 = item.RowDataIsPermanent[0] ? selectionListRow.DataItem1 : new SelectionListCellViewModel(String.Empty, (double)-1);
                selectionListRow.DataItem2 = item.RowDataIsPermanent[1] ? selectionListRow.DataItem2 : new SelectionListCellViewModel(String.Empty, (double)-1);
                if (item.RowDataIsPermanent.Count > 2)
                {
                    selectionListRow.DataItem3 = item.RowDataIsPermanent[2] ? selectionListRow.DataItem3 : new SelectionListCellViewModel(String.Empty, (double)-1);
                    if (item.RowDataIsPermanent.Count > 3)
                    {
                        selectionListRow.DataItem4 = item.RowDataIsPermanent[3] ? selectionListRow.DataItem4 : new SelectionListCellViewModel(String.Empty, (double)-1);
                        if (item.RowDataIsPermanent.Count > 4)
                        {
                            selectionListRow.DataItem5 = item.RowDataIsPermanent[4] ? selectionListRow.DataItem5 : new SelectionListCellViewModel(String.Empty, (double)-1);
                            if (item.RowDataIsPermanent.Count > 5)
                            {
                                selectionListRow.DataItem6 = item.RowDataIsPermanent[5] ? selectionListRow.DataItem6 : new SelectionListCellViewModel(String.Empty, (double)-1);
                                if (item.RowDataIsPermanent.Count > 6)
                                {
                                    selectionListRow.DataItem7 = item.RowDataIsPermanent[6] ? selectionListRow.DataItem7 : new SelectionListCellViewModel(String.Empty, (double)-1);
                                    if (item.RowDataIsPermanent.Count > 7)
                                    {
                                        selectionListRow.DataItem8 = item.RowDataIsPermanent[7] ? selectionListRow.DataItem8 : new SelectionListCellViewModel(String.Empty, (double)-1);
                                        if (item.RowDataIsPermanent.Count > 8)
                                        {
                                            selectionListRow.DataItem9 = item.RowDataIsPermanent[8] ? selectionListRow.DataItem9 : new SelectionListCellViewModel(String.Empty, (double)-1);
                                            if (item.RowDataIsPermanent.Count > 9)
                                            {
                                                selectionListRow.DataItem10 = item.RowDataIsPermanent[9] ? selectionListRow.DataItem10 : new SelectionListCellViewModel(String.Empty, (double)-1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Fatal rows always use the error tooltip, and the error code itself serves as the
                // background colour key.
                selectionListRow.ToolTip = "Error_" + item.ErrorCode + "_popup";
                selectionListRow.BackgroundColour = item.ErrorCode;
            }

            return selectionListRow;
        }

        public List<RefrigerantViewModel> GetAvailableRefrigerants()
        {
            List<RefrigerantViewModel> tReturnList = new List<RefrigerantViewModel>();
            // The view models keep the same order as _selectData.Refrigerants.
            foreach (Refrigerant tObj in _selectData.Refrigerants)
            {
                tReturnList.Add(GetViewModelForRefrigerant(tObj));
            }
            return tReturnList;
        }

        private RefrigerantViewModel GetViewModelForRefrigerant(Refrigerant refrigerant)
        {
            // IsGlide is true unless the glide value's string form is exactly "N".
            return new RefrigerantViewModel()
            {
                IsCO2 = refrigerant.isCO2,
                Name = refrigerant.name,
                Index = refrigerant.index,
                IsGlide = refrigerant.glide.ToString() != "N",
                CritPress = refrigerant.critPress,
                CritTemp = refrigerant.critTemp,
                UseDewForGlide = refrigerant.useDewForGlide,
                Classification = refrigerant.classification,
                GWP = refrigerant.GWP,
                SortOrder = refrigerant.SortOrder
            };
        }


        public List<PowerSupplyViewModel> GetAvailablePowerSuppliesForFrequency(PowerFrequency frequency)
        {
            List<PowerSupplyViewModel> tReturnList = new List<PowerSupplyViewModel>();
            // The display name comes from the PowerSupply's own ToString, and the index is kept so
            // a selection can be mapped back.
            foreach(PowerSupply tObj in _selectData.GetPowerSupplies(frequency))
            {
                PowerSupplyViewModel tPSVM = new PowerSupplyViewModel();
                tPSVM.Name = tObj.ToString();
                tPSVM.Index = tObj.index;

                tReturnList.Add(tPSVM);
            }
            return tReturnList;
        }

        public List<PowerSupplyViewModel> GetAvailablePowerSupplies()
        {
            List<PowerSupplyViewModel> tReturnList = new List<PowerSupplyViewModel>();
            // All 50 Hz supplies come first, then 60 Hz ones. No deduplication is done across the
            // two lists.
            tReturnList.AddRange(GetAvailablePowerSuppliesForFrequency(PowerFrequency.fiftyHz));
            tReturnList.AddRange(GetAvailablePowerSuppliesForFrequency(PowerFrequency.sixtyHz));
            return tReturnList;
        }

        public List<PowerSupplyViewModel> GetSelectedPowerSuppliesForFrequency(Guid userId, PowerFrequency frequency)
        {
            List<PowerSupplyViewModel> tReturnList = new List<PowerSupplyViewModel>();
            ProjectModel tProjectModel = GetCurrentProject(userId);
            string[] tPSList;
            if(frequency == PowerFrequency.fiftyHz)
            {
                // The project stores selected supply indexes as a comma-separated string per
                // frequency; a null string yields no entries. Any frequency other than fiftyHz
                // reads the 60 Hz string.
                tPSList = tProjectModel.SelectedPowerSupply50Indexes?.Split(',') ?? new string[0];
            }
                else
            {
                tPSList = tProjectModel.SelectedPowerSupply60Indexes?.Split(',') ?? new string[0];
            }
            foreach(string tStr in tPSList)
            {
                int tIndex;
                // Entries that do not parse, or whose index matches no known supply, are skipped
                // silently. For example, "3,x,7" with 7 unknown returns only supply 3. Order and
                // duplicates are kept as stored.
                if (Int32.TryParse(tStr, out tIndex))
                {
                    PowerSupply tPowerSupply = _selectData.GetPowerSupplyByIndex(tIndex);
                    if(tPowerSupply != null)
                    {
                        tReturnList.Add(new PowerSupplyViewModel(tPowerSupply.ToString(), tPowerSupply.index));
                    }
                }
            }
            return tReturnList;
        }

        public List<BaseModelViewModel> GetAvailableBaseModelsForCurrentProject(Guid userId)
        {
            ProjectModel tCurrentProject = GetCurrentProject(userId);
            List<CustomFamilyModel> tCustomFamilies;
            if (tCurrentProject.ShowCustomFamilies)
            {
                // Custom families are loaded only when the project shows them. Otherwise an empty
                // list is passed, so the callee always receives a non-null list.
                tCustomFamilies = GetCustomFamilyModelsForUser(userId);
            }
            else
            {
                tCustomFamilies = new List<CustomFamilyModel>();
            }

            return GetAvailableBaseModelsForProject(tCurrentProject, tCustomFamilies);
        }
    }
}
