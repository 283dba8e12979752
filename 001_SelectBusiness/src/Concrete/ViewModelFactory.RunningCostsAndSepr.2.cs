/*
 * Builds the view models for the running-cost and related screens: per-month custom load
 * intervals, annual running-cost tables for a project's own base model or for a comparison model,
 * the data-file and key status summary, and SEPR results. Both running-cost builders walk the
 * twelve entries of a location's day/night record and skip entries with no day or night hours.
 * Each remaining entry is paired with the next supplied load interval and turned into one column
 * by a condensing-unit or compressor calculation. The column's figures are added into a shared
 * total passed by ref. The project's OperatingConditions object is handed to every column and
 * changed in place, so settings carry from one month to the next. Public entry points look up the
 * current project by user id and delegate to the private builders.
 */
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region private methods
        /// <summary>
        /// Makes one interval for each record entry that has any day or night hours. Saved custom
        /// loads are used where they exist, and the defaults fill any gap. If the location has no
        /// day/night record, the view model is returned with no ID, user, location or intervals
        /// set.
        /// </summary>
        private CustomLoadsViewModel GetCustomLoadsForProject(Models.ProjectModel project, double defaultDayLoad, double defaultNightLoad)
        {
            CustomLoadsViewModel ret = new CustomLoadsViewModel();
            // A null project UserId becomes Guid.Empty through GetValueOrDefault, both in this
            // lookup and when a new load set is built.
            Models.CustomLoadsModel custom = _customData.GetCustomLoadsForLocation(project.UserId.GetValueOrDefault(), project.Location);
            DayNightRecord day = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (day != null)
            {
                if (custom != null)
                {
                    ret.ID = custom.ID;
                    ret.UserId = custom.UserId;
                    ret.Location = custom.Location;
                    // j counts only the entries kept, so the saved lists are indexed by position
                    // among kept entries, not by i. With Days [0,5,3] and Nights [0,2,0], entries
                    // 1 and 2 read DayLoads[0] and DayLoads[1].
                    int j = 0;
                    for (int i = 0; i < day.Temperatures.Length; i++)
                    {
                        if (day.Nights[i] > 0 || day.Days[i] > 0)
                        {
                            // If a saved list is shorter than the number of kept entries, later
                            // intervals take defaultDayLoad or defaultNightLoad. For example, with
                            // two saved day loads and four kept entries, the last two use the
                            // default.
                            CustomLoadIntervalViewModel l = new CustomLoadIntervalViewModel
                            {
                                Ambient = day.Temperatures[i],
                                DayHours = day.Days[i],
                                NightHours = day.Nights[i],
                                DayLoad = (decimal)(custom.DayLoads.Count > j ? custom.DayLoads[j] : defaultDayLoad),
                                NightLoadPercentage = (decimal)(custom.NightLoadPercentages.Count > j ? custom.NightLoadPercentages[j] : defaultNightLoad)
                            };
                            ret.Intervals.Add(l);
                            j += 1;
                        }
                    }
                }
                else
                {
                    // No saved set exists, so a fresh Guid identifies this default set and every
                    // kept interval gets the default day load and night percentage.
                    ret.ID = System.Guid.NewGuid();
                    ret.UserId = project.UserId.GetValueOrDefault();
                    ret.Location = project.Location;
                    for (int i = 0; i < day.Temperatures.Length; i++)
                    {
                        if (day.Days[i] > 0 || day.Nights[i] > 0)
                        {
                            CustomLoadIntervalViewModel l = new CustomLoadIntervalViewModel
                            {
                                Ambient = day.Temperatures[i],
                                DayHours = day.Days[i],
                                NightHours = day.Nights[i],
                                DayLoad = (decimal)defaultDayLoad,
                                NightLoadPercentage = (decimal)defaultNightLoad
                            };
                            ret.Intervals.Add(l);
                        }
                    }
                }
            }

            return ret;
        }

        #region Annual Running Cost

        /// <summary>
        /// Calculates against the project's own base model, taken from project.BaseModelIndex
        /// inside the builder.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(System.Guid userId, double condAboveAmbient, double minCond, Abstract.ICustomLoadInterval[] loads)
        {
            Models.ProjectModel project = this.GetCurrentProject(userId);
            return this.GetAnnualRunningCostDetailsForProject(project, condAboveAmbient, minCond, loads);
        }

        /// <summary>
        /// The caller supplies the comparison model directly. Model quantity is fixed at 1.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(System.Guid userId, double condAboveAmbient, double minCond, Abstract.ICustomLoadInterval[] loads, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            Models.ProjectModel project = this.GetCurrentProject(userId);
            return this.GetAnnualRunningCostComparisonForProject(project, 1, condAboveAmbient, minCond, loads, evapTemp, subcooling, comparisonModel);
        }

        /// <summary>
        /// double.MinValue for evapTemp or subcooling, and int.MinValue for the index, mean "not
        /// supplied" and are replaced by the project's own values. A null BaseModelIndex falls back
        /// to model 0.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(System.Guid userId, double condAboveAmbient, double minCond, Abstract.ICustomLoadInterval[] loads, double evapTemp, double subcooling, int comparisonModelIndex)
        {
            Models.ProjectModel project = this.GetCurrentProject(userId);
            OpConditions opcon = project.OperatingConditions;
            // This writes to the project's OperatingConditions object itself, which is later
            // passed on to every column calculation.
            opcon.matchRequirement = true;
            // The double sentinels are matched within a tolerance of 0.00001 rather than by exact
            // equality.
            if (System.Math.Abs(evapTemp - double.MinValue) < 0.00001) evapTemp = opcon.EvaporatingTemperature;
            if (System.Math.Abs(subcooling - double.MinValue) < 0.00001) subcooling = opcon.Subcooling;
            if (comparisonModelIndex == int.MinValue) comparisonModelIndex = project.BaseModelIndex ?? 0;
            BaseModelViewModel bmvm = this.GetBaseModel(comparisonModelIndex, project.View);
            return this.GetAnnualRunningCostComparisonForProject(project, 1, condAboveAmbient, minCond, loads, evapTemp, subcooling, bmvm);
        }

        /// <summary>
        /// Columns use the project's saved evaporating temperature and refrigerant. Load and
        /// NightLoad stay 0 here because the per-month loads go into the columns instead. If no
        /// day/night record or base model is found, the result has no details and no error flag
        /// set.
        /// </summary>
        private AnnualRunningCostViewModel GetAnnualRunningCostDetailsForProject(Models.ProjectModel project, double condAboveAmbient, double minCond, Abstract.ICustomLoadInterval[] loads)
        {
            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel total = new AnnualRunningCostDetailViewModel();

            vm.CurrencySymbol = GetCurrencySymbolForProject(project);
            vm.Load = 0;
            vm.NightLoad = 0;
            vm.MinCondensing = minCond;
            vm.EvapTemp = project.EvaporatingTemp.GetValueOrDefault();
            vm.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            vm.RefrigerantName = project.Refrigerant.name;

            DayNightRecord day = _selectData.GetDayNightRecordByLocationName(project.Location);
            // An unknown location falls back to the first loaded record when any exist, so figures
            // can come from another location's climate data.
            if (day == null && _selectData.DayNightRecords.Count > 0)
            {
                day = _selectData.DayNightRecords[0];
            }
            BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (day != null && bm != null)
            {
                int j = 0;
                // The loop always reads indexes 0 to 11, so the record's Days, Nights and
                // Temperatures arrays must each hold at least twelve values.
                for (int i = 0; i < 12; i++)
                {
                    if (day.Nights[i] > 0 || day.Days[i] > 0)
                    {
                        // When fewer loads are supplied than there are months with hours, the
                        // later months get no column.
                        if (loads.Length > j)
                        {
                            // The night load is a percentage of the day load: DayLoad 10 with
                            // NightLoadPercentage 60 gives 10 × 0.6 = 6.
                            double nightLoad = (double)loads[j].DayLoad * ((double)loads[j].NightLoadPercentage / 100.0);
                            AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostDefaultColumn(bm, 1, project.OperatingConditions, day.Temperatures[i], day.Days[i], day.Nights[i], condAboveAmbient, minCond, (double)loads[j].DayLoad, nightLoad, ref total);
                            // The header is the 1-based position in the record, so skipped months
                            // leave gaps such as "1", "3", "4".
                            column.Header = (i + 1).ToString();
                            vm.Details.Add(column);
                            j++;
                        }
                    }
                }
                // The total's error fields come from the last column that reported an error,
                // because each error overwrites the earlier one.
                vm.TotalColumn = total;
                vm.IsError = total.IsError;
                vm.Error = total.Error;
                vm.ErrorToolTip = total.ErrorToolTip;
                vm.IsVariableSpeed = bm.isVariableSpeed();
                // Synchronous models show speed in "1/s", all others in "Hz".
                vm.SpeedUnity = bm.IsSynchronous() ? "1/s" : "Hz";
            }
            return vm;
        }

        /// <summary>
        /// Returns one month's column and adds its hours and kWh into totalColumn. A CondensingUnit
        /// not marked isHlr solves its own condensing point from the ambient and minCond. Any other
        /// model uses its matching compressor, with the condensing temperature set to ambient plus
        /// condAboveAmbient and raised to minCond. For example, ambient 10 and offset 15 give 25,
        /// and minCond 30 lifts it to 30.
        /// </summary>
        private AnnualRunningCostDetailViewModel GetAnnualRunningCostDefaultColumn(BaseModel baseModel, int modelQuantity, OpConditions opConditions, double ambient, int dayHours, int nightHours, double condAboveAmbient, double minCond, double dayLoad, double nightLoad, ref AnnualRunningCostDetailViewModel totalColumn)
        {
            AnnualRunningCostDetailViewModel column = null;
            // The flags and temperatures set on opConditions here stay on the shared object after
            // this call returns.
            opConditions.matchRequirement = true;
            if ((baseModel is CondensingUnit) && !baseModel.isHlr)
            {
                CondensingUnit condUnit = (CondensingUnit)baseModel;
                opConditions.ambient = ambient;
                opConditions.calculateCycle(condUnit.refrigerant);
                condUnit.calculateWithMinCond(opConditions, minCond);
                column = this.GetCondUnitAnnualRunningCostColumn(condUnit, ambient, dayHours, nightHours, minCond, dayLoad, nightLoad);
            }
            else
            {
                // Units marked isHlr look up their compressor in the HermeticCondensers group, and
                // all others in Compressors.
                Compressor comp = _selectData.BaseModelCompressor(baseModel, baseModel.isHlr ? ProductGroup.HermeticCondensers : ProductGroup.Compressors);
                if (comp != null)
                {
                    opConditions.useCondTemp = true;
                    opConditions.CondensingTemperature = ambient + condAboveAmbient;
                    if (opConditions.CondensingTemperature < minCond) opConditions.CondensingTemperature = minCond;
                    opConditions.calculateCycle(comp.refrigerant);
                    column = this.GetCompressorAnnualRunningCostColumn(comp, modelQuantity, opConditions, ambient, dayHours, nightHours, condAboveAmbient, minCond, dayLoad, nightLoad);
                }
            }
            // A missing compressor or a null result from the helper becomes a generic "Error"
            // column, so every month still gets a column.
            if (column == null)
            {
                column = new AnnualRunningCostDetailViewModel();
                column.IsError = true;
                column.Error = "Error";
                column.ErrorToolTip = "Error";
            }
            // Totals are added before the capacity check, so columns with errors still count their
            // hours and energy.
            totalColumn.DayHours += column.DayHours;
            totalColumn.DayCapacityHours += column.DayCapacityHours;
            totalColumn.DayInputKWH += column.DayInputKWH;
            totalColumn.DayHeatRejectionKWH += column.DayHeatRejectionKWH;
            totalColumn.NightHours += column.NightHours;
            totalColumn.NightCapacityHours += column.NightCapacityHours;
            totalColumn.NightInputKWH += column.NightInputKWH;
            totalColumn.NightHeatRejectionKWH += column.NightHeatRejectionKWH;
            // Capacity has to cover both the day load and the night load. If it falls short, the
            // column is marked "LowCapacity" unless it already carries an earlier error, whose
            // message is kept.
            if (column.Capacity < dayLoad || column.Capacity < nightLoad)
            {
                if (!column.IsError)
                {
                    column.IsError = true;
                    column.Error = "LowCapacity";
                    column.ErrorToolTip = "LowCapacity";
                }
            }
            if (column.IsError)
            {
                totalColumn.IsError = true;
                totalColumn.ErrorToolTip = column.ErrorToolTip;
                totalColumn.Error = column.Error;
            }
            return column;
        }

        /// <summary>
        /// Same month loop as the details builder, but the base model, refrigerant name and
        /// evaporating temperature come from the comparison model and the caller's values.
        /// </summary>
        private AnnualRunningCostViewModel GetAnnualRunningCostComparisonForProject(Models.ProjectModel project, int modelQuantity, double condAboveAmbient, double minCond, Abstract.ICustomLoadInterval[] loads, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel total = new AnnualRunningCostDetailViewModel();
            vm.CurrencySymbol = GetCurrencySymbolForProject(project);
            vm.Load = 0;
            vm.NightLoad = 0;
            vm.MinCondensing = minCond;
            vm.EvapTemp = evapTemp;
            vm.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            vm.RefrigerantName = comparisonModel.Refrigerant.Name;
            DayNightRecord day = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (day == null && _selectData.DayNightRecords.Count > 0)
            {
                day = _selectData.DayNightRecords[0];
            }
            // The comparison model is looked up again by its Index under the project's View, and
            // the calculation uses that lookup result.
            BaseModel bm = _selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);
            if (day != null && bm != null)
            {
                int j = 0;
                for (int i = 0; i < 12; i++)
                {
                    if (day.Nights[i] > 0 || day.Days[i] > 0)
                    {
                        if (loads.Length > j)
                        {
                            double nightLoad = (double)loads[j].DayLoad * ((double)loads[j].NightLoadPercentage / 100.0);
                            AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostComparisonColumn(bm, modelQuantity, project.OperatingConditions, day.Temperatures[i], day.Days[i], day.Nights[i], condAboveAmbient, minCond,
                                                                                                               (double)loads[j].DayLoad, nightLoad, evapTemp, subcooling, ref total);
                            column.Header = (i + 1).ToString();
                            vm.Details.Add(column);
                            j++;
                        }
                    }
                }
                vm.TotalColumn = total;
                vm.IsError = total.IsError;
                vm.Error = total.Error;
                vm.ErrorToolTip = total.ErrorToolTip;
                vm.IsVariableSpeed = bm.isVariableSpeed();
                vm.SpeedUnity = bm.IsSynchronous() ? "1/s" : "Hz";
            }
            return vm;
        }

        /// <summary>
        /// Forces the evaporating temperature and subcooling to the given values and turns liquid
        /// temperature mode off before the calculation. The later steps, the "Error" fallback and
        /// the total accumulation match the default column, and the settings stay on the shared
        /// opConditions afterwards.
        /// </summary>
        protected AnnualRunningCostDetailViewModel GetAnnualRunningCostComparisonColumn(BaseModel baseModel, int modelQuantity, OpConditions opConditions, double ambient, int dayHours, int nightHours, double condAboveAmbient, double minCond, double dayLoad, double nightLoad, double evapTemp, double subcooling, ref AnnualRunningCostDetailViewModel totalColumn)
        {
            AnnualRunningCostDetailViewModel column = null;
            opConditions.useEvapTemp = true;
            opConditions.EvaporatingTemperature = evapTemp;
            opConditions.useLiq = false;
            opConditions.Subcooling = subcooling;
            opConditions.matchRequirement = true;
            // As in the default column, units marked isHlr go down the compressor path with the
            // HermeticCondensers group.
            if ((baseModel is CondensingUnit) && !baseModel.isHlr)
            {
                CondensingUnit condUnit = (CondensingUnit)baseModel;
                opConditions.ambient = ambient;
                opConditions.calculateCycle(condUnit.refrigerant);
                condUnit.calculateWithMinCond(opConditions, minCond);
                column = this.GetCondUnitAnnualRunningCostColumn(condUnit, ambient, dayHours, nightHours, minCond, dayLoad, nightLoad);
            }
            else
            {
                Compressor comp = _selectData.BaseModelCompressor(baseModel, baseModel.isHlr ? ProductGroup.HermeticCondensers : ProductGroup.Compressors);
                if (comp != null)
                {
                    opConditions.useCondTemp = true;
                    opConditions.CondensingTemperature = ambient + condAboveAmbient;
                    if (opConditions.CondensingTemperature < minCond) opConditions.CondensingTemperature = minCond;
                    opConditions.calculateCycle(comp.refrigerant);
                    column = this.GetCompressorAnnualRunningCostColumn(comp, modelQuantity, opConditions, ambient, dayHours, nightHours, condAboveAmbient, minCond, dayLoad, nightLoad);
                }
            }
            if (column == null)
            {
                column = new AnnualRunningCostDetailViewModel();
                column.IsError = true;
                column.Error = "Error";
                column.ErrorToolTip = "Error";
            }
            totalColumn.DayHours += column.DayHours;
            totalColumn.DayCapacityHours += column.DayCapacityHours;
            totalColumn.DayInputKWH += column.DayInputKWH;
            totalColumn.DayHeatRejectionKWH += column.DayHeatRejectionKWH;
            totalColumn.NightHours += column.NightHours;
            totalColumn.NightCapacityHours += column.NightCapacityHours;
            totalColumn.NightInputKWH += column.NightInputKWH;
            totalColumn.NightHeatRejectionKWH += column.NightHeatRejectionKWH;
            if (column.Capacity < dayLoad || column.Capacity < nightLoad)
            {
                if (!column.IsError)
                {
                    column.IsError = true;
                    column.Error = "LowCapacity";
                    column.ErrorToolTip = "LowCapacity";
                }
            }
            if (column.IsError)
            {
                totalColumn.IsError = true;
                totalColumn.ErrorToolTip = column.ErrorToolTip;
                totalColumn.Error = column.Error;
            }
            return column;
        }

        /// <summary>
        /// Returns the symbol of the first available currency whose three-letter ISO code equals
        /// the project's currency, or an empty string if none matches.
        /// </summary>
        private string GetCurrencySymbolForProject(Models.ProjectModel project)
        {
            foreach (CurrencyViewModel currencyVM in this.GetAvailableCurrencies())
            {
                if (currencyVM.ThreeLetterISO.Equals(project.Currency)) return currencyVM.Symbol;
            }
            return string.Empty;
        }

        #endregion

        #region Invalid file & key版本检查

        /// <summary>
        /// Combines the key-status and version-status maps into one list of file entries, so a file
        /// in both maps appears twice. Entries that are not "OK" come first, sorted by file name.
        /// "OK" entries follow, also sorted, and are left out completely when the data structure is
        /// marked invalid.
        /// </summary>
        public VersionStatusViewModel GetInvalidDataFileStatuses()
        {
            VersionStatusViewModel vm = new VersionStatusViewModel();
            // A key counts as required if either the data files or the software need one.
            vm.KeyRequired = _selectData.VersionInfo.DataFilesRequireKey || _selectData.VersionInfo.SoftwareRequiresKey;
            vm.IsInvalidKey = _selectData.VersionInfo.IsInvalidKey;
            vm.KeyExpiryDate = _selectData.VersionInfo.KeyExpiryDate;
            vm.KeyFileExists = _selectData.VersionInfo.KeyFileExists;
            vm.IsInvalidVersion = _selectData.VersionInfo.IsInvalidVersion;
            List<FileStatusViewModel> fileStatuses = new List<FileStatusViewModel>();
            foreach (KeyValuePair<string, string> kvp in _selectData.VersionInfo.DataFileKeyStatus)
            {
                FileStatusViewModel fileVm = new FileStatusViewModel { DataFile = kvp.Key, Status = kvp.Value };
                fileStatuses.Add(fileVm);
            }
            foreach (KeyValuePair<string, string> kvp in _selectData.VersionInfo.DataFileVersionStatus)
            {
                FileStatusViewModel fileVm = new FileStatusViewModel { DataFile = kvp.Key, Status = kvp.Value };
                fileStatuses.Add(fileVm);
            }
            // Status must equal "OK" exactly, so any other value, including an empty or
            // differently cased one, is treated as a problem and listed first.
            vm.FileStatuses.AddRange(fileStatuses.Where(s => s.Status != "OK").OrderBy(s => s.DataFile));
            if (!_selectData.VersionInfo.IsInvalidDataStructure) vm.FileStatuses.AddRange(fileStatuses.Where(s => s.Status == "OK").OrderBy(s => s.DataFile));
            return vm;
        }
        #endregion

        #region SEPR

        /// <summary>
        /// Without an isCustom argument the standard, non-custom SEPR calculation is used.
        /// </summary>
        public SeprCalculationViewModel GetSeprResultsForCurrentProject(System.Guid userId)
        {
            Models.ProjectModel project = this.GetCurrentProject(userId);
            return this.GetSeprResultsForProject(project, false);
        }

        /// <summary>
        /// Passes isCustom through to the shared SEPR builder for the current project.
        /// </summary>
        public SeprCalculationViewModel GetSeprResultsForCurrentProject(System.Guid userId, bool isCustom)
        {
            Models.ProjectModel project = this.GetCurrentProject(userId);
            return this.GetSeprResultsForProject(project, isCustom);
        }

        #endregion

        #endregion

    }
}
