/*
 * Turns selection results and reference data into view models for the selection screens.
 * CreateSelectionListRow maps one result item to a grid row: it looks up the item's base model for
 * the project's view, fills the name and data cells, then sets the row's colours and tooltip from
 * the item's status flags. The remaining methods read refrigerants and power supplies from
 * _selectData, or load the user's current project, and wrap each entry in a small view model. The
 * project's stored power-supply selections are parsed back into view models.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectBusiness.Models;

namespace SelectBusiness.Concrete {
    public partial class ViewModelFactory : IViewModelFactory {

        /// <summary>
        /// Builds the display row for one item. The data cells are filled first, and the
        /// fatal-error branch then decides which of them survive. In the normal branch, each later
        /// assignment to ToolTip overwrites the earlier ones, so the order sets precedence. For
        /// example, an item with a restriction and a warning with ErrorCode "E5" ends with the
        /// tooltip "Error_E5_popup".
        /// </summary>
        protected SelectionListRowViewModel CreateSelectionListRow(SelectionListViewModel selectionList, SelectionListItemViewModel item, ConditionsSettingsViewModel project) {
            SelectionListRowViewModel row = new SelectionListRowViewModel();

            row.IsErrorRow = item.IsFatalError;
            row.IsWarningRow = item.IsWarning;

            row.IsOfficialModel = item.IsOfficialModel;
            // Any positive RestrictionType counts as a restriction. Zero or below means the row
            // has none.
            row.HasRestriction = item.RestrictionType > 0;

            row.RestrictionType = item.RestrictionType;

            row.IsValve = item.IsValve;
            row.IsElectroValve = item.IsElectroValve;



            // The same index is resolved against the project's current view, so the base model
            // returned depends on project.View. The valve branch later casts this object to
            // Component.
            SelectBusiness.SelectObjects.BaseModel baseModel = _selectData.GetBaseModelByIndex(item.BaseModelIndex, project.View);

            row.BaseModel = GetViewModelForBaseModel(baseModel);
            row.BaseModelFamilyType = item.BaseModelFamilyType;

            // Starts as false so that rows whose base model is not a condensing unit never report
            // unit envelopes.
            row.IsUsingUnitEnvelopes = false;
            if (baseModel is SelectBusiness.SelectObjects.CondensingUnit) {
                var cond = (SelectBusiness.SelectObjects.CondensingUnit)baseModel;
                if (cond.IsCustom) {
                    // Custom units show the model name with the rate (3 digits) and fan power (1
                    // digit) in brackets, separated by a semicolon and formatted with the
                    // factory's DecimalSeparator. The same text serves as both display and sort
                    // value.
                    string condName = cond.modelName + " [" + cond.rate.ToRoundedString(3, DecimalSeparator) + ";" + cond.Fan.Power().ToRoundedString(1, DecimalSeparator) + "]";
                    row.CondensingUnitName = new SelectionListCellViewModel(condName, condName);
                } else {
                    row.CondensingUnitName = new SelectionListCellViewModel(cond.modelName, cond.modelName ?? string.Empty);
                }
                row.IsUsingUnitEnvelopes = cond.hasUnitPerf;
                // Only condensing units can set this flag. For every other base model it keeps the
                // row's default value.
                row.DisplayCondUnitName = cond.CUType == CuType.CO2 || cond.modelName.StartsWith("ZX");
            } else {
                row.CondensingUnitName = new SelectionListCellViewModel(string.Empty, string.Empty);
            }

            // The condensing-units view shows the item's compressor name in this column. Every
            // other view shows the base model name. In both cases a null name becomes an empty
            // sort key, while the display text is passed unchanged.
            switch (project.View) {
                case ProductGroup.CondensingUnits:
                    row.CompressorName = new SelectionListCellViewModel(item.CompressorName, item.CompressorName ?? string.Empty);
                    break;
                default:
                    row.CompressorName = new SelectionListCellViewModel(item.BaseModelName, item.BaseModelName ?? string.Empty);
                    break;
            }

            // When the list has no family column, the row gets blank family text so the cell is
            // never left unset.
            if (selectionList.HasFamilyColumn) {
                row.FamilyName = new SelectionListCellViewModel(item.FamilyNameKey, item.FamilyNameKey ?? string.Empty);
            } else {
                row.FamilyName = new SelectionListCellViewModel(string.Empty, string.Empty);
            }

            // Each of the ten data cells takes its display text, sort value and header from the
            // same position in RowData, RowSortData and DataColumnHeaders. A position beyond
            // RowData's count gives a blank cell with sort value -1. For example, an item with
            // three RowData entries fills DataItem1 to DataItem3 and leaves DataItem4 to
            // DataItem10 blank.
            row.DataItem1  = item.RowData.Count > 0 ? new SelectionListCellViewModel(item.RowData[0], item.RowSortData[0], selectionList.DataColumnHeaders[0]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem2  = item.RowData.Count > 1 ? new SelectionListCellViewModel(item.RowData[1], item.RowSortData[1], selectionList.DataColumnHeaders[1]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem3  = item.RowData.Count > 2 ? new SelectionListCellViewModel(item.RowData[2], item.RowSortData[2], selectionList.DataColumnHeaders[2]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem4  = item.RowData.Count > 3 ? new SelectionListCellViewModel(item.RowData[3], item.RowSortData[3], selectionList.DataColumnHeaders[3]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem5  = item.RowData.Count > 4 ? new SelectionListCellViewModel(item.RowData[4], item.RowSortData[4], selectionList.DataColumnHeaders[4]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem6  = item.RowData.Count > 5 ? new SelectionListCellViewModel(item.RowData[5], item.RowSortData[5], selectionList.DataColumnHeaders[5]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem7  = item.RowData.Count > 6 ? new SelectionListCellViewModel(item.RowData[6], item.RowSortData[6], selectionList.DataColumnHeaders[6]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem8  = item.RowData.Count > 7 ? new SelectionListCellViewModel(item.RowData[7], item.RowSortData[7], selectionList.DataColumnHeaders[7]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem9  = item.RowData.Count > 8 ? new SelectionListCellViewModel(item.RowData[8], item.RowSortData[8], selectionList.DataColumnHeaders[8]) : new SelectionListCellViewModel(string.Empty, -1d);
            row.DataItem10 = item.RowData.Count > 9 ? new SelectionListCellViewModel(item.RowData[9], item.RowSortData[9], selectionList.DataColumnHeaders[9]) : new SelectionListCellViewModel(string.Empty, -1d);

            if (!item.IsFatalError) {
                if (item.IsDigital) {
                    // Loading is shown only for digital items. Its sort value is the loading cast
                    // to int, so the fraction is truncated.
                    row.PercentLoaded = new SelectionListCellViewModel(item.Loading.ToString(), (int)item.Loading);
                } else {
                    row.PercentLoaded = new SelectionListCellViewModel(string.Empty, 0);
                }

                // Variable-speed items get drive frequency, speed in Hz and RPM. Each sort value
                // is the reading truncated to int.
                if (item.IsVariableSpeed) {
                    row.DriveFreq = new SelectionListCellViewModel(item.DriveFreq.ToString(), (int)item.DriveFreq);
                    row.SpeedHz = new SelectionListCellViewModel(item.SpeedHz.ToString(), (int)item.SpeedHz);
                    row.SpeedRPM = new SelectionListCellViewModel(item.SpeedRPM.ToString(), (int)item.SpeedRPM);
                } else {
                    row.SpeedHz = new SelectionListCellViewModel(string.Empty, 0);
                    row.DriveFreq = new SelectionListCellViewModel(string.Empty, 0);
                }

                if (row.HasRestriction) {
                    row.ToolTip = string.Format("Restriction{0}_popup", (int)row.RestrictionType);
                }

                row.BackgroundColour = "UnofficialModel";

                if (item.IsCustom) {
                    row.ToolTip = "CustomModel_popup";
                }

                if (!row.IsOfficialModel) {
                    row.BackgroundColour = "UnofficialModel";
                    row.ToolTip = "PrelimAndUnofficialData_popup";
                }

                if (item.IsWarning) {
                    row.ToolTip = "Error_" + item.ErrorCode + "_popup";
                }

                // The valve's own min, orange and max load ratios place item.LoadRatio into one of
                // three bands. The band sets both colours and the tooltip, overriding any tooltip
                // set above. Values equal to min or max count as in range, and a value equal to
                // the orange point falls in the lower band.
                if (row.IsValve) {
                    double maxLoadRatio = 0, minLoadRatio = 0, orangeLoadRatio = 0;
                    Component valve = (Component)baseModel;
                    maxLoadRatio = valve.LoadRatioMaxPoint;
                    minLoadRatio = valve.LoadRatioMinPoint;
                    orangeLoadRatio = valve.LoadRatioOrangePoint;
                    if (item.LoadRatio < minLoadRatio || item.LoadRatio > maxLoadRatio) {
                        row.BackgroundColour = string.Format("LoadRatioOutOfRange");
                        row.ForegroundColour = string.Format("White");
                        row.ToolTip = string.Format("Error_LoadRatioOutOfRange_popup");
                    } else if (item.LoadRatio > orangeLoadRatio) {
                        row.ForegroundColour = string.Format("Default");
                        row.BackgroundColour = string.Format("LoadRatio{0}to{1}", orangeLoadRatio, maxLoadRatio);
                        row.ToolTip = string.Format("Error_LoadRatio{0}to{1}_popup", orangeLoadRatio, maxLoadRatio);
                    } else {
                        row.ForegroundColour = string.Format("Default");
                        row.BackgroundColour = string.Format("LoadRatio{0}to{1}", minLoadRatio, orangeLoadRatio);
                        row.ToolTip = string.Format("Error_LoadRatio{0}to{1}_popup", minLoadRatio, orangeLoadRatio);
                    }
                }

            } else {
                // Rows with a fatal error show no performance readings. Each of these cells is
                // blanked with sort value -1.
                row.DriveFreq = new SelectionListCellViewModel(string.Empty, -1d);
                row.SpeedHz = new SelectionListCellViewModel(string.Empty, -1d);
                row.SpeedRPM = new SelectionListCellViewModel(string.Empty, -1d);
                row.PercentLoaded = new SelectionListCellViewModel(string.Empty, -1d);

                // Data cells marked permanent keep the values filled above, and the others are
                // cleared. The first two flags are read without a count check. From the third flag
                // on, each position is checked only when the list is long enough, so cells past
                // its count keep their earlier content.
                row.DataItem1 = item.RowDataIsPermanent[0] ? row.DataItem1 : new SelectionListCellViewModel(string.Empty, -1d);
                row.DataItem2 = item.RowDataIsPermanent[1] ? row.DataItem2 : new SelectionListCellViewModel(string.Empty, -1d);
                if (item.RowDataIsPermanent.Count > 2) {
                    row.DataItem3 = item.RowDataIsPermanent[2] ? row.DataItem3 : new SelectionListCellViewModel(string.Empty, -1d);
                    if (item.RowDataIsPermanent.Count > 3) {
                        row.DataItem4 = item.RowDataIsPermanent[3] ? row.DataItem4 : new SelectionListCellViewModel(string.Empty, -1d);
                        if (item.RowDataIsPermanent.Count > 4) {
                            row.DataItem5 = item.RowDataIsPermanent[4] ? row.DataItem5 : new SelectionListCellViewModel(string.Empty, -1d);
                            if (item.RowDataIsPermanent.Count > 5) {
                                row.DataItem6 = item.RowDataIsPermanent[5] ? row.DataItem6 : new SelectionListCellViewModel(string.Empty, -1d);
                                if (item.RowDataIsPermanent.Count > 6) {
                                    row.DataItem7 = item.RowDataIsPermanent[6] ? row.DataItem7 : new SelectionListCellViewModel(string.Empty, -1d);
                                    if (item.RowDataIsPermanent.Count > 7) {
                                        row.DataItem8 = item.RowDataIsPermanent[7] ? row.DataItem8 : new SelectionListCellViewModel(string.Empty, -1d);
                                        if (item.RowDataIsPermanent.Count > 8) {
                                            row.DataItem9 = item.RowDataIsPermanent[8] ? row.DataItem9 : new SelectionListCellViewModel(string.Empty, -1d);
                                            if (item.RowDataIsPermanent.Count > 9) {
                                                row.DataItem10 = item.RowDataIsPermanent[9] ? row.DataItem10 : new SelectionListCellViewModel(string.Empty, -1d);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // For fatal errors the error code alone drives both the tooltip and the background
                // key, replacing any status styling.
                row.ToolTip = "Error_" + item.ErrorCode + "_popup";
                row.BackgroundColour = item.ErrorCode;
            }

            return row;
        }

        /// <summary>
        /// Returns one view model per refrigerant, in the order _selectData enumerates them.
        /// </summary>
        public List<RefrigerantViewModel> GetAvailableRefrigerants() {
            var result = new List<RefrigerantViewModel>();
            foreach (var refr in _selectData.Refrigerants) {
                result.Add(GetViewModelForRefrigerant(refr));
            }
            return result;
        }

        private RefrigerantViewModel GetViewModelForRefrigerant(Refrigerant refrigerant) {
            // IsGlide is true for any glide value whose string form is not "N". The other fields
            // are copied across one to one.
            return new RefrigerantViewModel { IsCO2 = refrigerant.isCO2, Name = refrigerant.name, Index = refrigerant.index, IsGlide = refrigerant.glide.ToString() != "N", CritPress = refrigerant.critPress, CritTemp = refrigerant.critTemp, UseDewForGlide = refrigerant.useDewForGlide, Classification = refrigerant.classification, GWP = refrigerant.GWP, SortOrder = refrigerant.SortOrder };
        }

        /// <summary>
        /// The display name is the power supply's ToString text, and the index is kept so a
        /// selection can be mapped back to the supply later.
        /// </summary>
        public List<PowerSupplyViewModel> GetAvailablePowerSuppliesForFrequency(PowerFrequency frequency) {
            List<PowerSupplyViewModel> result = new List<PowerSupplyViewModel>();
            foreach (var ps in _selectData.GetPowerSupplies(frequency)) {
                PowerSupplyViewModel model = new PowerSupplyViewModel();
                model.Name = ps.ToString();
                model.Index = ps.index;
                result.Add(model);
            }

            return result;
        }


        /// <summary>
        /// Lists the 50 Hz supplies first, then the 60 Hz ones, as a single combined list.
        /// </summary>
        public List<PowerSupplyViewModel> GetAvailablePowerSupplies() {
            List<PowerSupplyViewModel> result = new List<PowerSupplyViewModel>();
            result.AddRange(GetAvailablePowerSuppliesForFrequency(PowerFrequency.fiftyHz));
            result.AddRange(GetAvailablePowerSuppliesForFrequency(PowerFrequency.sixtyHz));
            return result;
        }

        public List<PowerSupplyViewModel> GetSelectedPowerSuppliesForFrequency(Guid userId, PowerFrequency frequency) {
            List<PowerSupplyViewModel> result = new List<PowerSupplyViewModel>();

            ProjectModel project = GetCurrentProject(userId);
            // The project stores each frequency's selection as a comma-separated index string. A
            // null string gives an empty array, so the method then returns an empty list.
            var selectedIndexes = (frequency == PowerFrequency.fiftyHz ? project.SelectedPowerSupply50Indexes : project.SelectedPowerSupply60Indexes)?.Split(',') ?? new string[0];

            // Entries that are not integers, and indexes that _selectData does not resolve, are
            // skipped. The output keeps the string's order and repeats an index each time it
            // appears. For example, "3,x,7" yields supplies 3 and 7 when both exist.
            foreach (var selectedPowerIndex in selectedIndexes) {
                int index;
                if (int.TryParse(selectedPowerIndex, out index)) {
                    SelectBusiness.SelectObjects.PowerSupply powerSupply = _selectData.GetPowerSupplyByIndex(index);
                    if (powerSupply != null) {
                        result.Add(new PowerSupplyViewModel(powerSupply.ToString(), powerSupply.index));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the user's custom families only when the current project has ShowCustomFamilies
        /// set. Otherwise an empty list is passed, so the shared lookup always receives a non-null
        /// collection.
        /// </summary>
        public List<BaseModelViewModel> GetAvailableBaseModelsForCurrentProject(Guid userId) {
            var project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies;
            if (project.ShowCustomFamilies) {
                customFamilies = GetCustomFamilyModelsForUser(userId);
            } else {
                customFamilies = new List<CustomFamilyModel>();
            }
            return GetAvailableBaseModelsForProject(project, customFamilies);
        }

    }
}
