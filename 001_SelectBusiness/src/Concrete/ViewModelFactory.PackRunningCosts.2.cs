/*
 * Builds the data behind the running-cost screens: temperature intervals for the current user's
 * project, and annual day/night energy tables for single models, packs and comparison models. Each
 * public method resolves the project with GetCurrentProject and passes it to a private overload
 * that does the work. Every private overload looks up the climate record for the project's
 * location, and falls back to the first stored record when the name is not found. The annual-cost
 * overloads then pick a base model and loop over twelve slots, adding one column for each slot
 * that has day or night hours. Each column comes from a helper that receives one shared total
 * column by ref; after the loop, the error fields of that total and the base model's speed traits
 * are copied onto the result. Loads come either as one fixed day load plus a night percentage, or
 * as a custom array that is used up one entry per used slot.
 */
using System;
using System.Linq;

namespace SelectBusiness.Concrete
{
    using SelectBusiness.Abstract;
    using SelectBusiness.Models;
    using SelectBusiness.SelectObjects;
    using SelectBusiness.ViewModels;

    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Running Cost - Part 1

        /// <summary>
        /// Chooses how each interval's condensing temperature is found. It uses the condensing-unit
        /// model when the project view is CondensingUnits and the selected base is missing or not
        /// HLR. In every other case it adds a fixed offset to the ambient temperature through the
        /// compressor path.
        /// </summary>
        public DayNightViewModel GetTemperatureDataForCurrentProject(Guid userId, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing)
        {
            ProjectModel project = this.GetCurrentProject(userId);

            BaseModel selectedBase = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            // Examples: CondensingUnits view with no base selected goes to the condensing-unit
            // path. CondensingUnits view with an HLR base goes to the compressor path. Any other
            // view also goes to the compressor path, whatever the base is.
            if (project.View == ProductGroup.CondensingUnits && (selectedBase == null || !selectedBase.isHlr))
            {
                return this.GetTemperatureDataForCondensingUnit(project, timePeriod, minCondensing, comparisonMinCondensing);
            }
            else
            {
                return this.GetTemperatureDataForCompressor(project.Location, timePeriod, condOverAmbient, minCondensing, comparisonMinCondensing);
            }
        }

        /// <summary>
        /// The condensing temperature is ambient plus condOverAmbient, raised to a floor. The same
        /// raw sum is floored separately by minCondensing for CondTemp and by
        /// comparisonMinCondensing for ComparisonCondTemp.
        /// </summary>
        private DayNightViewModel GetTemperatureDataForCompressor(string location, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing)
        {
            DayNightViewModel dayNightViewModel = new DayNightViewModel();
            // If no record matches the location name, the first stored record is used instead. If
            // the store is empty the record stays null.
            DayNightRecord dayNightRecord = this._selectData.GetDayNightRecordByLocationName(location);
            if (dayNightRecord == null && this._selectData.DayNightRecords.Count > 0)
            {
                dayNightRecord = this._selectData.DayNightRecords[0];
            }
            // With no climate record at all, the result is an empty view model with no location
            // name and no intervals.
            if (dayNightRecord != null)
            {
                dayNightViewModel.LocationName = dayNightRecord.Name;
                // IsBins is true only when the record's Tag is exactly 0.
                dayNightViewModel.IsBins = dayNightRecord.Tag == 0;
                // Twelve slots are read, so Days, Nights and Temperatures must each have at least
                // twelve entries.
                for (int index = 0; index < 12; index++)
                {
                    // Only slots with hours in the requested period become rows. Zero-hour slots
                    // are left out, so the list can be shorter than twelve.
                    if ((timePeriod == RunningCostPeriod.Day && dayNightRecord.Days[index] > 0) ||
                         (timePeriod == RunningCostPeriod.Night && dayNightRecord.Nights[index] > 0))
                    {
                        TemperatureIntervalViewModel tempIntervalViewModel = new TemperatureIntervalViewModel();
                        tempIntervalViewModel.TemperatureInterval = dayNightRecord.Temperatures[index];
                        // Hours come from the same period array that passed the filter above, so
                        // NumberOfHours here is always greater than zero.
                        tempIntervalViewModel.NumberOfHours = timePeriod == RunningCostPeriod.Day ? dayNightRecord.Days[index] : dayNightRecord.Nights[index];
                        // Worked example: ambient 20 plus offset 15 gives 35, which stays if
                        // minCondensing is 25. Ambient 5 plus 15 gives 20, which the check below
                        // raises to 25.
                        tempIntervalViewModel.CondTemp = tempIntervalViewModel.TemperatureInterval + condOverAmbient;

                        if (tempIntervalViewModel.CondTemp < minCondensing)
                        {
                            tempIntervalViewModel.CondTemp = minCondensing;
                        }

                        // This starts again from the raw sum rather than the floored CondTemp. The
                        // two floors are therefore applied independently: with a raw 20, a main
                        // floor of 25 and a comparison floor of 18, the values are 25 and 20.
                        tempIntervalViewModel.ComparisonCondTemp = tempIntervalViewModel.TemperatureInterval + condOverAmbient;

                        if (tempIntervalViewModel.ComparisonCondTemp < comparisonMinCondensing)
                        {
                            tempIntervalViewModel.ComparisonCondTemp = comparisonMinCondensing;
                        }

                        dayNightViewModel.TemperatureIntervals.Add(tempIntervalViewModel);
                    }
                }
            }

            return dayNightViewModel;
        }

        /// <summary>
        /// Recalculates the project's condensing unit once per used slot, at that slot's ambient,
        /// and reads the resulting condensing temperature. No fixed offset is involved. It returns
        /// an empty view model when the unit or the climate record cannot be found.
        /// </summary>
        private DayNightViewModel GetTemperatureDataForCondensingUnit(ProjectModel project, RunningCostPeriod timePeriod, double minCondensing, double comparisonMinCondensing)
        {
            DayNightViewModel dayNightViewModel = new DayNightViewModel();

            // A null CondensingUnitIndex is read as index 0.
            CondensingUnit condUnit = (CondensingUnit)this._selectData.GetCondensingUnitByIndex(project.CondensingUnitIndex ?? 0);
            if (condUnit != null)
            {
                DayNightRecord dayNightRecord = this._selectData.GetDayNightRecordByLocationName(project.Location);
                // Same location fallback as the compressor path: no match means the first stored
                // record, and an empty store leaves the record null.
                if (dayNightRecord == null && this._selectData.DayNightRecords.Count > 0)
                {
                    dayNightRecord = this._selectData.DayNightRecords[0];
                }
                if (dayNightRecord != null)
                {
                    dayNightViewModel.LocationName = dayNightRecord.Name;
                    dayNightViewModel.IsBins = dayNightRecord.Tag == 0;
                    for (int index = 0; index < 12; index++)
                    {
                        if ((timePeriod == RunningCostPeriod.Day && dayNightRecord.Days[index] > 0) ||
                            (timePeriod == RunningCostPeriod.Night && dayNightRecord.Nights[index] > 0))
                        {
                            // Recalculate condensing unit
                            OpConditions operatingConditions = project.OperatingConditions;
                            // The order matters: ambient is set, then the cycle is recomputed for
                            // the unit's refrigerant, then the unit is calculated. This way the
                            // CondTemp read below belongs to this slot's ambient.
                            operatingConditions.ambient = dayNightRecord.Temperatures[index];
                            operatingConditions.calculateCycle(condUnit.refrigerant);
                            condUnit.calculate(operatingConditions, ProductClass.CondUnit, false);

                            TemperatureIntervalViewModel tempIntervalViewModel = new TemperatureIntervalViewModel();
                            tempIntervalViewModel.TemperatureInterval = dayNightRecord.Temperatures[index];
                            tempIntervalViewModel.NumberOfHours = timePeriod == RunningCostPeriod.Day ? dayNightRecord.Days[index] : dayNightRecord.Nights[index];
                            // Both CondTemp and ComparisonCondTemp read the same calculated value
                            // and differ only in the floor applied to each.
                            tempIntervalViewModel.CondTemp = condUnit.getValue(Params.CondTemp);

                            if (tempIntervalViewModel.CondTemp < minCondensing)
                            {
                                tempIntervalViewModel.CondTemp = minCondensing;
                            }

                            tempIntervalViewModel.ComparisonCondTemp = condUnit.getValue(Params.CondTemp);

                            if (tempIntervalViewModel.ComparisonCondTemp < comparisonMinCondensing)
                            {
                                tempIntervalViewModel.ComparisonCondTemp = comparisonMinCondensing;
                            }

                            dayNightViewModel.TemperatureIntervals.Add(tempIntervalViewModel);
                        }
                    }
                }
            }

            return dayNightViewModel;
        }

        #endregion

        #region Running Cost - Part 2

        /// <summary>
        /// Resolves the current project and builds its per-slot running-cost table with a fixed
        /// load.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            return this.GetAnnualRunningCostDetailsForProject(this.GetCurrentProject(userId), condAboveAmbient, minCond, load, nightLoadPercentage);
        }

        /// <summary>
        /// Same as the index overload below, but the caller supplies the comparison model itself,
        /// so no sentinel values are replaced.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(
            Guid userId,
            double condAboveAmbient,
            double minCond,
            double load,
            double nightLoadPercentage,
            double evapTemp,
            double subcooling,
            BaseModelViewModel comparisonModel)
        {
            return this.GetAnnualRunningCostComparisonForProject(this.GetCurrentProject(userId), condAboveAmbient, minCond, load, nightLoadPercentage, evapTemp, subcooling, comparisonModel);
        }

        /// <summary>
        /// int.MinValue for the index and double.MinValue for evapTemp or subcooling act as "not
        /// given". Each such value is replaced by the project's own setting before the comparison
        /// is built.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(
            Guid userId,
            double condAboveAmbient,
            double minCond,
            double load,
            double nightLoadPercentage,
            double evapTemp,
            double subcooling,
            int comparisonModelIndex)
        {
            ProjectModel project = this.GetCurrentProject(userId);

            OpConditions opConditions = project.OperatingConditions;
            // This flag is set on the project's operating conditions before the comparison runs,
            // and nothing in this file clears it afterwards.
            opConditions.matchRequirement = true;

            if (evapTemp == double.MinValue)
            {
                evapTemp = opConditions.EvaporatingTemperature;
            }

            if (subcooling == double.MinValue)
            {
                subcooling = opConditions.Subcooling;
            }

            if (comparisonModelIndex == int.MinValue)
            {
                // When the project has no base model index either, index 0 is used.
                comparisonModelIndex = project.BaseModelIndex ?? 0;
            }

            // The comparison model is looked up in the project's current product view.
            BaseModelViewModel comparisonModel = this.GetBaseModel(comparisonModelIndex, project.View);
            return this.GetAnnualRunningCostComparisonForProject(
                project,
                condAboveAmbient,
                minCond,
                load,
                nightLoadPercentage,
                evapTemp,
                subcooling,
                comparisonModel);
        }

        /// <summary>
        /// Builds the annual table for the project's selected base model at quantity 1, using the
        /// same day load and derived night load in every slot. Electricity costs, load,
        /// temperatures and refrigerant go into the header fields.
        /// </summary>
        private AnnualRunningCostViewModel GetAnnualRunningCostDetailsForProject(ProjectModel project, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            // nightLoadPercentage is a percentage of the day load. For example, load 10 with 50
            // gives a night load of 5.
            double nightLoad = load * (nightLoadPercentage / 100);

            // A missing day or night electricity cost is treated as 0.
            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();
            vm.CurrencySymbol = this.GetCurrencySymbolForProject(project);
            vm.Load = load;
            vm.NightLoad = nightLoad;
            vm.MinCondensing = minCond;
            vm.EvapTemp = project.EvaporatingTemp ?? 0;
            vm.SuctionSuperheat = project.Superheat ?? 0;
            vm.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;

            // The required capacity is shown rounded to 2 places, using the factory's
            // DecimalSeparator.
            vm.Requirement = project.OperatingConditions.RequiredCapacity.ToRoundedString(2, DecimalSeparator);

            DayNightRecord tempData = this._selectData.GetDayNightRecordByLocationName(project.Location);
            if (tempData == null && this._selectData.DayNightRecords.Count > 0)
            {
                tempData = this._selectData.DayNightRecords[0];
            }

            BaseModel selectedBase = this._selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            // Columns are built only when both the climate record and the base model exist.
            // Otherwise the header fields are returned with no details, and TotalColumn, error and
            // speed fields are left unset.
            if (tempData != null && selectedBase != null)
            {
                // Calculate each column
                for (int i = 0; i < 12; i++)
                {
                    // A slot is used if it has day hours or night hours. A night-only slot still
                    // gets a column, with its day hours passed as 0.
                    if (tempData.Nights[i] > 0 || tempData.Days[i] > 0)
                    {
                        // totalColumn is passed by ref, so each slot's call works on the same
                        // total object that is copied onto the result after the loop.
                        AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostDefaultColumn(selectedBase, 1, project.OperatingConditions, tempData.Temperatures[i], tempData.Days[i], tempData.Nights[i], condAboveAmbient, minCond, load, nightLoad, ref totalColumn);
                        // Headers are 1-based slot numbers: index 0 becomes "1" and index 11
                        // becomes "12".
                        column.Header = (i + 1).ToString();
                        vm.Details.Add(column);
                    }
                }

                vm.TotalColumn = totalColumn;
                // The overall error state is taken from the total column, not from the individual
                // columns.
                vm.IsError = totalColumn.IsError;
                vm.Error = totalColumn.Error;
                vm.ErrorToolTip = totalColumn.ErrorToolTip;
                vm.IsVariableSpeed = selectedBase.isVariableSpeed();
                // The speed unit label is "1/s" for synchronous bases and "Hz" for all others.
                vm.SpeedUnity = selectedBase.IsSynchronous() ? "1/s" : "Hz";
            }

            return vm;
        }

        /// <summary>
        /// Resolves the current project and builds the pack table with one fixed load for all
        /// slots.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(Guid userId, PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            return GetPackAnnualRunningCostDetailsForCurrentProject(GetCurrentProject(userId), pack, condAboveAmbient, minCond, load, nightLoadPercentage);
        }

        /// <summary>
        /// Resolves the current project and builds the pack table from per-slot custom loads.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(Guid userId, PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads)
        {
            return GetPackAnnualRunningCostDetailsForCurrentProject(GetCurrentProject(userId), pack, condAboveAmbient, minCond, loads);
        }

        /// <summary>
        /// Pack comparison with one fixed load. evapTemp and subcooling are used exactly as passed,
        /// with no sentinel replacement.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForCurrentProject(
            Guid userId,
            PackViewModel pack,
            double condAboveAmbient,
            double minCond,
            double load,
            double nightLoadPercentage,
            double evapTemp,
            double subcooling,
            BaseModelViewModel comparisonModel)
        {
            return GetPackAnnualRunningCostComparisonForProject(GetCurrentProject(userId), pack, condAboveAmbient, minCond, load, nightLoadPercentage, evapTemp, subcooling, comparisonModel);
        }

        /// <summary>
        /// Pack comparison with custom loads. The comparison model is given directly by the caller.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForCurrentProject(
            Guid userId,
            PackViewModel pack,
            double condAboveAmbient,
            double minCond,
            ICustomLoadInterval[] loads,
            double evapTemp,
            double subcooling,
            BaseModelViewModel comparisonModel)
        {
            return GetPackAnnualRunningCostComparisonForProject(GetCurrentProject(userId), pack, condAboveAmbient, minCond, loads, evapTemp, subcooling, comparisonModel);
        }

        /// <summary>
        /// Works like the single-model details table, but the base model and quantity come from the
        /// first model in the pack. A quantity of 3, for example, is passed to each slot's column
        /// calculation.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(ProjectModel project, PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            double nightLoad = load * (nightLoadPercentage / 100);

            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();
            vm.CurrencySymbol = this.GetCurrencySymbolForProject(project);
            vm.Load = load;
            vm.NightLoad = nightLoad;
            vm.MinCondensing = minCond;
            vm.EvapTemp = project.EvaporatingTemp ?? 0;
            vm.SuctionSuperheat = project.Superheat ?? 0;
            vm.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;

            DayNightRecord tempData = this._selectData.GetDayNightRecordByLocationName(project.Location);
            if (tempData == null && this._selectData.DayNightRecords.Count > 0)
            {
                tempData = this._selectData.DayNightRecords[0];
            }

            // Only the first entry of ModelsInPack is read, both for the base index here and for
            // NumberInPack below.
            BaseModel selectedBase = this._selectData.GetBaseModelByIndex(pack.ModelsInPack.FirstOrDefault().Index, project.View);
            if (tempData != null && selectedBase != null)
            {
                // Calculate each column
                for (int i = 0; i < 12; i++)
                {
                    if (tempData.Nights[i] > 0 || tempData.Days[i] > 0)
                    {
                        AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostDefaultColumn(selectedBase, pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions, tempData.Temperatures[i], tempData.Days[i], tempData.Nights[i], condAboveAmbient, minCond, load, nightLoad, ref totalColumn);
                        column.Header = (i + 1).ToString();
                        vm.Details.Add(column);
                    }
                }

                vm.TotalColumn = totalColumn;

                vm.IsError = totalColumn.IsError;
                vm.Error = totalColumn.Error;
                vm.ErrorToolTip = totalColumn.ErrorToolTip;
                vm.IsVariableSpeed = selectedBase.isVariableSpeed();
                vm.SpeedUnity = selectedBase.IsSynchronous() ? "1/s" : "Hz";
            }

            return vm;
        }

        /// <summary>
        /// Builds the pack table with one load entry per used slot instead of a fixed load. The
        /// header Load and NightLoad are set to 0 because they vary from slot to slot.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(ProjectModel project, PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads)
        {
            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();
            vm.CurrencySymbol = this.GetCurrencySymbolForProject(project);
            vm.Load = 0;
            vm.NightLoad = 0;
            vm.MinCondensing = minCond;
            vm.EvapTemp = project.EvaporatingTemp ?? 0;
            vm.SuctionSuperheat = project.Superheat ?? 0;
            // This line reads Refrigerant with a null check, like the fixed load overload.
            vm.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;

            DayNightRecord tempData = this._selectData.GetDayNightRecordByLocationName(project.Location);
            if (tempData == null && this._selectData.DayNightRecords.Count > 0)
            {
                tempData = this._selectData.DayNightRecords[0];
            }

            BaseModel selectedBase = this._selectData.GetBaseModelByIndex(pack.ModelsInPack.FirstOrDefault().Index, project.View);
            if (tempData != null && selectedBase != null)
            {
                // loadIndex counts used slots, not slot numbers. loads[k] therefore belongs to the
                // k-th slot that has hours.
                int loadIndex = 0;

                // Calculate each column
                for (int i = 0; i < 12; i++)
                {
                    if (tempData.Nights[i] > 0 || tempData.Days[i] > 0)
                    {
                        // Used slots beyond the end of loads get no column. Example: three loads,
                        // with hours in indexes 0, 2, 5 and 7, produce headers "1", "3" and "6",
                        // and index 7 is skipped.
                        if (loads.Length > loadIndex)
                        {
                            // Night load is this entry's day load times its percentage. For
                            // example, 8 with 25 gives 2.
                            double condNightLoad = (double)loads[loadIndex].DayLoad * ((double)loads[loadIndex].NightLoadPercentage / 100);
                            AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostDefaultColumn(selectedBase, pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions, tempData.Temperatures[i], tempData.Days[i], tempData.Nights[i], condAboveAmbient, minCond, (double)loads[loadIndex].DayLoad, condNightLoad, ref totalColumn);
                            column.Header = (i + 1).ToString();
                            vm.Details.Add(column);
                            loadIndex++;
                        }
                    }
                }

                vm.TotalColumn = totalColumn;
                vm.IsError = totalColumn.IsError;
                vm.Error = totalColumn.Error;
                vm.ErrorToolTip = totalColumn.ErrorToolTip;
                vm.IsVariableSpeed = selectedBase.isVariableSpeed();
                vm.SpeedUnity = selectedBase.IsSynchronous() ? "1/s" : "Hz";
            }

            return vm;
        }

        /// <summary>
        /// Pack comparison with a fixed load. The base model comes from comparisonModel.Index, but
        /// the quantity still comes from the pack's first model. Evap temperature and subcooling go
        /// to the comparison column helper.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForProject(
            ProjectModel project,
            PackViewModel pack,
            double condAboveAmbient,
            double minCond,
            double load,
            double nightLoadPercentage,
            double evapTemp,
            double subcooling,
            BaseModelViewModel comparisonModel)
        {
            double nightLoad = load * (nightLoadPercentage / 100);

            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();
            vm.CurrencySymbol = this.GetCurrencySymbolForProject(project);
            vm.Load = load;
            vm.NightLoad = nightLoad;
            vm.MinCondensing = minCond;
            vm.EvapTemp = evapTemp;
            vm.SuctionSuperheat = project.Superheat ?? 0;
            // In comparison tables the refrigerant name is taken from the comparison model, not
            // from the project.
            vm.RefrigerantName = comparisonModel.Refrigerant.Name;

            DayNightRecord tempData = this._selectData.GetDayNightRecordByLocationName(project.Location);
            if (tempData == null && this._selectData.DayNightRecords.Count > 0)
            {
                tempData = this._selectData.DayNightRecords[0];
            }

            // The comparison model's index is looked up within the project's current view.
            BaseModel selectedBase = this._selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);
            if (tempData != null && selectedBase != null)
            {
                // Calculate each column
                for (int i = 0; i < 12; i++)
                {
                    if (tempData.Nights[i] > 0 || tempData.Days[i] > 0)
                    {
                        AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostComparisonColumn(selectedBase, pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions, tempData.Temperatures[i], tempData.Days[i], tempData.Nights[i], condAboveAmbient, minCond, load, nightLoad, evapTemp, subcooling, ref totalColumn);
                        column.Header = (i + 1).ToString();
                        vm.Details.Add(column);
                    }
                }

                vm.TotalColumn = totalColumn;
                vm.IsError = totalColumn.IsError;
                vm.Error = totalColumn.Error;
                vm.ErrorToolTip = totalColumn.ErrorToolTip;
                vm.IsVariableSpeed = selectedBase.isVariableSpeed();
                vm.SpeedUnity = selectedBase.IsSynchronous() ? "1/s" : "Hz";
            }

            return vm;
        }
        /// <summary>
        /// Pack comparison with custom loads. Loads are paired with used slots in order, as in the
        /// custom-load details overload, and any used slots left over after the loads run out get
        /// no column.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForProject(
            ProjectModel project,
            PackViewModel pack,
            double condAboveAmbient,
            double minCond,
            ICustomLoadInterval[] loads,
            double evapTemp,
            double subcooling,
            BaseModelViewModel comparisonModel)
        {
            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();
            vm.CurrencySymbol = this.GetCurrencySymbolForProject(project);
            vm.Load = 0;
            vm.NightLoad = 0;
            vm.MinCondensing = minCond;
            vm.EvapTemp = evapTemp;
            vm.SuctionSuperheat = project.Superheat ?? 0;
            vm.RefrigerantName = comparisonModel.Refrigerant.Name;

            DayNightRecord tempData = this._selectData.GetDayNightRecordByLocationName(project.Location);
            if (tempData == null && this._selectData.DayNightRecords.Count > 0)
            {
                tempData = this._selectData.DayNightRecords[0];
            }

            BaseModel selectedBase = this._selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);
            if (tempData != null && selectedBase != null)
            {
                // Advances only when a column is added, so the load array is used up in the order
                // of the used slots.
                int loadIndex = 0;

                // Calculate each column
                for (int i = 0; i < 12; i++)
                {
                    if (tempData.Nights[i] > 0 || tempData.Days[i] > 0)
                    {
                        if (loads.Length > loadIndex)
                        {
                            // Each entry's night load is derived from its own day load and
                            // percentage. No shared night load applies here.
                            double condNightLoad = (double)loads[loadIndex].DayLoad * ((double)loads[loadIndex].NightLoadPercentage / 100);

                            AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostComparisonColumn(selectedBase, pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions, tempData.Temperatures[i], tempData.Days[i], tempData.Nights[i], condAboveAmbient, minCond, (double)loads[loadIndex].DayLoad, condNightLoad, evapTemp, subcooling, ref totalColumn);
                            column.Header = (i + 1).ToString();
                            vm.Details.Add(column);
                            loadIndex++;
                        }
                    }
                }

                vm.TotalColumn = totalColumn;
                vm.IsError = totalColumn.IsError;
                vm.Error = totalColumn.Error;
                vm.ErrorToolTip = totalColumn.ErrorToolTip;
                vm.IsVariableSpeed = selectedBase.isVariableSpeed();
                vm.SpeedUnity = selectedBase.IsSynchronous() ? "1/s" : "Hz";
            }

            return vm;
        }

        /// <summary>
        /// Computes one slot's column for a compressor. It evaluates a selection at the given
        /// operating conditions, scales capacity, power and heat rejection by modelQuantity, and
        /// converts the day and night loads into run-time percentages and energy totals.
        /// </summary>
        private AnnualRunningCostDetailViewModel GetCompressorAnnualRunningCostColumn(
            Compressor compressor,
            int modelQuantity,
            OpConditions opConditions,
            double ambient,
            int dayHours,
            int nightHours,
            double condAboveAmbient,
            double minCond,
            double load,
            double nightLoad)
        {
            AnnualRunningCostDetailViewModel vm = new AnnualRunningCostDetailViewModel();

            // The selection is built from the compressor and opConditions as passed. The ambient
            // argument is only copied into the column below.
            SelectionListCompressor compressorSelection = new SelectionListCompressor(compressor, opConditions, false);

            vm.AmbientTemperature = ambient;

            // The condensing temperature shown is the one already held in opConditions.
            vm.CondensingTemperature = opConditions.CondensingTemperature;

            double capacity = 0;
            double power = 0;
            double heatingCapacity = 0;
            // Raw values that are null count as 0. Each value is multiplied by the quantity: for
            // example, 5 per model × 3 models gives a capacity of 15.
            if (!compressorSelection.IsFatalError)
            {
                capacity = (compressorSelection.GetRawValue(Params.Capacity) ?? 0) * modelQuantity;
                power = (compressorSelection.GetRawValue(Params.Power) ?? 0) * modelQuantity;
                heatingCapacity = (compressorSelection.GetRawValue(Params.HeatingCapacity) ?? 0) * modelQuantity;
            }
            else
            {
                // On a fatal selection error, capacity, power and heat rejection stay 0, so every
                // run time and kWh figure below also comes out 0.
                vm.IsError = true;

                string errorMessage = compressorSelection.ErrorCode.ToString();
                if (compressorSelection.ErrorCode == ErrorCode.HighSuperheat)
                {
                    errorMessage = ErrorCode.HighSuperheat.ToString();
                }

                vm.Error = errorMessage.ToString();
                // The tooltip key wraps the error code's name, for example
                // "Error_HighSuperheat_popup".
                vm.ErrorToolTip = "Error_" + errorMessage + "_popup";
            }

            // Only the displayed values are rounded. The run-time and kWh arithmetic below uses
            // the unrounded locals.
            vm.Capacity = Rounding.KRound(capacity, Params.Capacity);
            vm.Power = Rounding.KRound(power, Params.Power);
            vm.HeatRejection = Rounding.KRound(heatingCapacity, Params.HeatingCapacity);

            vm.IsVariableSpeed = compressorSelection.IsVariableSpeed;
            vm.SpeedHz = compressorSelection.SpeedHz;

            // Day Calculations
            vm.DayHours = dayHours;
            vm.DayLoad = load;
            // Run time is load as a percentage of capacity, and it is not capped. Load 6 on
            // capacity 8 gives 75, and load 12 on capacity 8 gives 150. Zero hours or zero
            // capacity give 0, which also avoids dividing by zero.
            vm.DayRunTimePercentage = dayHours > 0 && capacity > 0 ? 100 * load / capacity : 0;
            vm.DayCapacityHours = dayHours * load;
            // Worked example: 100 day hours × 4 kW power × 0.75 run time gives 300 kWh. Heat
            // rejection follows the same pattern.
            vm.DayInputKWH = dayHours * (power * (vm.DayRunTimePercentage / 100));
            vm.DayHeatRejectionKWH = dayHours * (heatingCapacity * (vm.DayRunTimePercentage / 100));

            // Night Calculations
            vm.NightHours = nightHours;
            vm.NightLoad = nightLoad;
            // Night figures use nightLoad and nightHours with the same formula as the day figures.
            vm.NightRunTimePercentage = nightHours > 0 && capacity > 0 ? 100 * nightLoad / capacity : 0;
            vm.NightCapacityHours = nightHours * nightLoad;
            vm.NightInputKWH = nightHours * (power * (vm.NightRunTimePercentage / 100));
            vm.NightHeatRejectionKWH = nightHours * (heatingCapacity * (vm.NightRunTimePercentage / 100));

            return vm;
        }

        /// <summary>
        /// Computes one slot's column from a condensing unit's current results. It does not
        /// recalculate the unit, so it reflects whatever conditions the unit was last calculated
        /// for. Values are not scaled by any quantity.
        /// </summary>
        private AnnualRunningCostDetailViewModel GetCondUnitAnnualRunningCostColumn(
            CondensingUnit condUnit,
            double ambient,
            int dayHours,
            int nightHours,
            double minCond,
            double load,
            double nightLoad)
        {
            AnnualRunningCostDetailViewModel vm = new AnnualRunningCostDetailViewModel();

            vm.AmbientTemperature = ambient;

            // Only the displayed condensing temperature is raised to minCond. Capacity and power
            // stay as the unit calculated them.
            vm.CondensingTemperature = condUnit.getValue(Params.CondTemp);
            if (vm.CondensingTemperature < minCond)
            {
                vm.CondensingTemperature = minCond;
            }

            double capacity = 0;
            double power = 0;
            double heatingCapacity = 0;
            // Any error code other than NoError leaves capacity, power and heat rejection at 0.
            // Run times and kWh then come out 0 as well.
            if (condUnit.errorCode == ErrorCode.NoError)
            {
                capacity = condUnit.getValue(Params.Capacity);
                power = condUnit.getValue(Params.Power);
                heatingCapacity = condUnit.getValue(Params.HeatingCapacity);
            }
            else
            {
                vm.IsError = true;

                string errorMessage = condUnit.errorCode.ToString();
                if (condUnit.errorCode == ErrorCode.HighSuperheat)
                {
                    errorMessage = ErrorCode.HighSuperheat.ToString();
                }

                vm.Error = errorMessage;
                vm.ErrorToolTip = "Error_" + errorMessage + "_popup";
            }

            // These are rounded for display only. The calculations below use the unrounded values.
            vm.Capacity = Rounding.KRound(capacity, Params.Capacity);
            vm.Power = Rounding.KRound(power, Params.Power);
            vm.HeatRejection = Rounding.KRound(heatingCapacity, Params.HeatingCapacity);

            // Day Calculations
            vm.DayHours = dayHours;
            vm.DayLoad = load;
            // Example: load 3 on capacity 4 gives 75; zero hours or zero capacity give 0.
            vm.DayRunTimePercentage = dayHours > 0 && capacity > 0 ? 100 * (load / capacity) : 0;
            vm.DayCapacityHours = dayHours * load;
            vm.DayInputKWH = dayHours * (power * (vm.DayRunTimePercentage / 100));
            vm.DayHeatRejectionKWH = dayHours * (heatingCapacity * (vm.DayRunTimePercentage / 100));

            // Night Calculations
            vm.NightHours = nightHours;
            vm.NightLoad = nightLoad;
            vm.NightRunTimePercentage = nightHours > 0 && capacity > 0 ? 100 * (nightLoad / capacity) : 0;
            vm.NightCapacityHours = nightHours * nightLoad;
            vm.NightInputKWH = nightHours * (power * (vm.NightRunTimePercentage / 100));
            vm.NightHeatRejectionKWH = nightHours * (heatingCapacity * (vm.NightRunTimePercentage / 100));

            return vm;
        }

        /// <summary>
        /// Single-model comparison with a fixed load. The base comes from the comparison model's
        /// index at quantity 1, and the given evap temperature and subcooling are passed to each
        /// slot.
        /// </summary>
        private AnnualRunningCostViewModel GetAnnualRunningCostComparisonForProject(
            ProjectModel project,
            double condAboveAmbient,
            double minCond,
            double load,
            double nightLoadPercentage,
            double evapTemp,
            double subcooling,
            BaseModelViewModel comparisonModel)
        {
            double nightLoad = load * (nightLoadPercentage / 100);

            AnnualRunningCostViewModel vm = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();
            vm.CurrencySymbol = this.GetCurrencySymbolForProject(project);
            vm.Load = load;
            vm.NightLoad = nightLoad;
            vm.MinCondensing = minCond;
            vm.EvapTemp = evapTemp;
            vm.SuctionSuperheat = project.Superheat ?? 0;
            // The refrigerant name comes from the comparison model, as in the pack comparison.
            vm.RefrigerantName = comparisonModel.Refrigerant.Name;

            DayNightRecord tempData = this._selectData.GetDayNightRecordByLocationName(project.Location);
            if (tempData == null && this._selectData.DayNightRecords.Count > 0)
            {
                tempData = this._selectData.DayNightRecords[0];
            }

            BaseModel selectedBase = this._selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);
            if (tempData != null && selectedBase != null)
            {
                // Calculate each column
                for (int i = 0; i < 12; i++)
                {
                    if (tempData.Nights[i] > 0 || tempData.Days[i] > 0)
                    {
                        // totalColumn is shared by ref across all used slots, as in the details
                        // overloads.
                        AnnualRunningCostDetailViewModel column = this.GetAnnualRunningCostComparisonColumn(selectedBase, 1, project.OperatingConditions, tempData.Temperatures[i], tempData.Days[i], tempData.Nights[i], condAboveAmbient, minCond, load, nightLoad, evapTemp, subcooling, ref totalColumn);
                        column.Header = (i + 1).ToString();
                        vm.Details.Add(column);
                    }
                }

                vm.TotalColumn = totalColumn;
                vm.IsError = totalColumn.IsError;
                vm.Error = totalColumn.Error;
                vm.ErrorToolTip = totalColumn.ErrorToolTip;
                vm.IsVariableSpeed = selectedBase.isVariableSpeed();
                vm.SpeedUnity = selectedBase.IsSynchronous() ? "1/s" : "Hz";
            }

            return vm;
        }

        /// <summary>
        /// Resolves the current project and hands the default day and night loads to the
        /// project-level custom-loads builder.
        /// </summary>
        public CustomLoadsViewModel GetCustomLoadsForCurrentProject(Guid userId, double defaultDayLoad, double defaultNightLoad)
        {
            return this.GetCustomLoadsForProject(this.GetCurrentProject(userId), defaultDayLoad, defaultNightLoad);
        }
        #endregion

    }
}
