/*
 * Builds the month-by-month annual running cost tables for a project's own compressor, for a pack
 * of compressors, or for a chosen comparison model, plus the editable list of custom loads per
 * interval. Public entry points look up the user's current project, replace sentinel arguments
 * with project values, and hand off to private builders. Each cost builder finds the location's
 * day and night hour record and the base model, then walks twelve months and skips months with no
 * hours. For each remaining month it asks a column helper for that month's figures and passes one
 * shared totals object by ref to every call. Loads come either as one day load with a night
 * percentage, or as an array of custom intervals that is consumed one entry per month that has
 * hours.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region private methods

        #region Methods to calculate Annual Running Cost tables

        /// <summary>
        /// Entry point for comparing the current project against one compressor model with a single
        /// day load. double.MinValue for evapTemp or subcooling, and int.MinValue for
        /// comparisonModelIndex, mean "not given" and are replaced by the project's
        /// operating-condition values or its base model index. The resolved model then goes to the
        /// comparison builder that uses a quantity of 1.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(System.Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, int comparisonModelIndex)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            OpConditions oc = currentProject.OperatingConditions;
            // The flag is set before the comparison build starts; that build later passes
            // project.OperatingConditions to every comparison column.
            oc.matchRequirement = true;
            // Set temperatures to compressor model for comparison
            if (evapTemp == double.MinValue) evapTemp = oc.EvaporatingTemperature;
            if (subcooling == double.MinValue) subcooling = oc.Subcooling;
            
            if (comparisonModelIndex == int.MinValue)
            {
                // GetValueOrDefault turns a missing base model index into 0.
                comparisonModelIndex = currentProject.BaseModelIndex.GetValueOrDefault();
            }
            // The project's View is passed along with the index, as in every model lookup in this
            // file; the builder reads Index and Refrigerant from the returned view model.
            BaseModelViewModel comparisonModel = GetBaseModel(comparisonModelIndex, currentProject.View);
            return GetAnnualRunningCostComparisonForProject(currentProject, condAboveAmbient, minCond, load, nightLoadPercentage, evapTemp, subcooling, comparisonModel);
        }

        /// <summary>
        /// Builds the per-month table for the project's own base model, with a quantity of 1 and
        /// one constant load. Each month with day or night hours becomes one detail column. The
        /// same totals object is passed by ref for every month and then becomes the total column
        /// and the source of the table's error state. If no day/night record or no model is found,
        /// the result carries only its header fields and no details.
        /// </summary>
        private AnnualRunningCostViewModel GetAnnualRunningCostDetailsForProject(ProjectModel project, double condAboveAmbient,
            double minCond, double load, double nightLoadPercentage)
        {
            // The night load is a percentage of the day load: load 10 with nightLoadPercentage 40
            // gives 4.
            double nightLoad = load * (nightLoadPercentage/ 100D);

            // Missing day or night electricity prices become 0 through GetValueOrDefault.
            AnnualRunningCostViewModel results = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel totals = new AnnualRunningCostDetailViewModel();

            results.CurrencySymbol = GetCurrencySymbolForProject(project);
            results.Load = load;
            results.NightLoad = nightLoad;
            results.MinCondensing = minCond;
            results.EvapTemp = project.EvaporatingTemp.GetValueOrDefault();
            results.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            results.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;
            // Only this builder fills Requirement, formatted to two decimals with the factory's
            // DecimalSeparator.
            results.Requirement = project.OperatingConditions.RequiredCapacity.ToRoundedString(2, DecimalSeparator);

            DayNightRecord dayNights = _selectData.GetDayNightRecordByLocationName(project.Location);
            // If the project's location has no record, the first stored record is used. dayNights
            // stays null only when the record list is empty, and then the table is skipped.
            if (dayNights == null && _selectData.DayNightRecords.Count > 0) dayNights = _selectData.DayNightRecords[0];
            BaseModel model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (dayNights != null && model != null)
            {
                // Months with zero day and zero night hours add no column. Details can therefore
                // hold fewer than 12 entries, and Header, not the list position, identifies the
                // month.
                for (int monthIndex = 0; monthIndex < 12; monthIndex++)
                {
                    if (dayNights.Nights[monthIndex] > 0 || dayNights.Days[monthIndex]> 0)
                    {
                        // The quantity is 1 because this is a single compressor. The helper gets
                        // the month's ambient temperature and hour counts, and the shared totals
                        // by ref.
                        AnnualRunningCostDetailViewModel detail = GetAnnualRunningCostDefaultColumn(model, 1,
                            project.OperatingConditions, dayNights.Temperatures[monthIndex],
                            dayNights.Days[monthIndex], dayNights.Nights[monthIndex], condAboveAmbient, minCond, load,
                            nightLoad, ref totals);
                        // Header is the 1-based month number, so monthIndex 0 shows as "1".
                        detail.Header = (monthIndex + 1).ToString();
                        results.Details.Add(detail);
                    }
                }
                // Error state is read from totals after the loop, so the table reports what the
                // column helper left there over all months.
                results.TotalColumn = totals;
                results.IsError = totals.IsError;
                results.Error = totals.Error;
                results.ErrorToolTip = totals.ErrorToolTip;
                results.IsVariableSpeed = model.isVariableSpeed();
                // Synchronous models show speed in 1/s and all others in Hz.
                results.SpeedUnity = model.IsSynchronous() ? "1/s" : "Hz";
            }
            return results;
        }

        /// <summary>
        /// Resolves the user's current project and defers to the private pack builder that takes
        /// one constant load.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(System.Guid userId,
            PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            return GetPackAnnualRunningCostDetailsForCurrentProject(currentProject, pack, condAboveAmbient, minCond, load,
                nightLoadPercentage);
        }

        /// <summary>
        /// Same as the previous method, but with one custom load interval per month that has hours.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(System.Guid userId,
            PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            return GetPackAnnualRunningCostDetailsForCurrentProject(currentProject, pack, condAboveAmbient, minCond, loads);
        }

        /// <summary>
        /// Resolves the current project and defers to the pack comparison builder with one constant
        /// load; comparisonModel must already be resolved by the caller.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForCurrentProject(System.Guid userId,
            PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage,
            double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            return GetPackAnnualRunningCostComparisonForProject(currentProject, pack, condAboveAmbient, minCond, load, nightLoadPercentage, evapTemp, subcooling, 
                comparisonModel);
        }

        /// <summary>
        /// Pack comparison with custom load intervals; no sentinel substitution happens here, so
        /// evapTemp and subcooling are used as given.
        /// </summary>
        public AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForCurrentProject(System.Guid userId,
            PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling,
            BaseModelViewModel comparisonModel)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            return GetPackAnnualRunningCostComparisonForProject(currentProject, pack, condAboveAmbient, minCond, loads, evapTemp, subcooling,
                comparisonModel);
        }

        /// <summary>
        /// Same table as the single-model builder, but the model and quantity come from the first
        /// entry of pack.ModelsInPack. Its Index picks the base model and its NumberInPack is
        /// passed as the quantity. The pack must hold at least one entry, since FirstOrDefault's
        /// result is dereferenced directly. Requirement is not filled here.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(ProjectModel project,
            PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            double nightLoad = load * (nightLoadPercentage/ 100D);

            AnnualRunningCostViewModel results = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel totals = new AnnualRunningCostDetailViewModel();

            results.CurrencySymbol = GetCurrencySymbolForProject(project);
            results.Load = load;
            results.NightLoad = nightLoad;
            results.MinCondensing = minCond;
            results.EvapTemp = project.EvaporatingTemp.GetValueOrDefault();
            results.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            results.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;

            DayNightRecord dayNights = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (dayNights == null && _selectData.DayNightRecords.Count > 0) dayNights = _selectData.DayNightRecords[0];
            // Only the first pack entry is read; later entries of ModelsInPack play no part in
            // this builder.
            BaseModel model = _selectData.GetBaseModelByIndex(pack.ModelsInPack.FirstOrDefault().Index, project.View);

            if (dayNights != null && model != null)
            {
                for (int monthIndex = 0; monthIndex < 12; monthIndex++)
                {
                    if (dayNights.Nights[monthIndex] > 0 || dayNights.Days[monthIndex] > 0)
                    {
                        AnnualRunningCostDetailViewModel detail = GetAnnualRunningCostDefaultColumn(model,
                            pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions,
                            dayNights.Temperatures[monthIndex],
                            dayNights.Days[monthIndex], dayNights.Nights[monthIndex], condAboveAmbient, minCond, load,
                            nightLoad, ref totals);
                        detail.Header = (monthIndex + 1).ToString();
                        results.Details.Add(detail);
                    }
                }
                results.TotalColumn = totals;
                results.IsError = totals.IsError;
                results.Error = totals.Error;
                results.ErrorToolTip = totals.ErrorToolTip;
                results.IsVariableSpeed = model.isVariableSpeed();
                results.SpeedUnity = model.IsSynchronous() ? "1/s" : "Hz";
            }
            return results;
        }

        /// <summary>
        /// Custom-load variant of the pack builder. Instead of one load, each month with hours
        /// takes the next entry of loads, with its own DayLoad and NightLoadPercentage. Load and
        /// NightLoad on the result are set to 0 because the loads vary per interval.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostDetailsForCurrentProject(ProjectModel project,
           PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads)
        {
            AnnualRunningCostViewModel results = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel totals = new AnnualRunningCostDetailViewModel();

            results.CurrencySymbol = GetCurrencySymbolForProject(project);
            results.Load = 0;
            results.NightLoad = 0;
            results.MinCondensing = minCond;
            results.EvapTemp = project.EvaporatingTemp.GetValueOrDefault();
            results.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            results.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;

            DayNightRecord dayNights = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (dayNights == null && _selectData.DayNightRecords.Count > 0) dayNights = _selectData.DayNightRecords[0];
            BaseModel model = _selectData.GetBaseModelByIndex(pack.ModelsInPack.FirstOrDefault().Index, project.View);

            if (dayNights != null && model != null)
            {
                // customDataIndex counts only months that produced a column, so loads[0] belongs
                // to the first month with hours, not to January. Example: if January and February
                // have no hours, loads[0] is used for March.
                int customDataIndex = 0;
                for (int monthIndex = 0; monthIndex < 12; monthIndex++)
                {
                    if (dayNights.Nights[monthIndex] > 0 || dayNights.Days[monthIndex] > 0)
                    {
                        // Once loads runs out, the remaining months get no column at all rather
                        // than a default load, so an array of 3 intervals yields at most 3
                        // columns.
                        if (loads.Length > customDataIndex)
                        {
                            // Night load per interval: DayLoad 8 with NightLoadPercentage 25 gives
                            // 2. Both values are converted to double for the column helper.
                            double nightLoad = ((double)loads[customDataIndex].DayLoad * ((double)loads[customDataIndex].NightLoadPercentage / 100D));
                            AnnualRunningCostDetailViewModel detail = GetAnnualRunningCostDefaultColumn(model,
                                pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions,
                                dayNights.Temperatures[monthIndex],
                                dayNights.Days[monthIndex], dayNights.Nights[monthIndex], condAboveAmbient, minCond, (double)loads[customDataIndex].DayLoad,
                                nightLoad, ref totals);
                            detail.Header = (monthIndex + 1).ToString();
                            results.Details.Add(detail);
                            // The index advances only after a column is added, keeping loads
                            // aligned with months that have hours.
                            customDataIndex++;
                        }
                    }
                }
                results.TotalColumn = totals;
                results.IsError = totals.IsError;
                results.Error = totals.Error;
                results.ErrorToolTip = totals.ErrorToolTip;
                results.IsVariableSpeed = model.isVariableSpeed();
                results.SpeedUnity = model.IsSynchronous() ? "1/s" : "Hz";
            }
            return results;
        }

        /// <summary>
        /// Comparison variant for a pack. The model comes from comparisonModel.Index, while the
        /// quantity still comes from NumberInPack of the pack's first entry. EvapTemp and
        /// RefrigerantName on the result show the comparison inputs rather than the project's. Each
        /// month goes through GetAnnualRunningCostComparisonColumn with evapTemp and subcooling.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForProject(ProjectModel project, PackViewModel pack, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, 
            double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            double nightLoad = load * (nightLoadPercentage / 100D);

            AnnualRunningCostViewModel results = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel totals = new AnnualRunningCostDetailViewModel();

            results.CurrencySymbol = GetCurrencySymbolForProject(project);
            results.Load = load;
            results.NightLoad = nightLoad;
            results.MinCondensing = minCond;
            results.EvapTemp = evapTemp;
            results.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            // comparisonModel and its Refrigerant are dereferenced without a null check, so
            // callers must supply both.
            results.RefrigerantName = comparisonModel.Refrigerant.Name;

            DayNightRecord dayNights = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (dayNights == null && _selectData.DayNightRecords.Count > 0) dayNights = _selectData.DayNightRecords[0];
            BaseModel model = _selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);

            if (dayNights != null && model != null)
            {
                for (int monthIndex = 0; monthIndex < 12; monthIndex++)
                {
                    if (dayNights.Nights[monthIndex] > 0 || dayNights.Days[monthIndex] > 0)
                    {
                        // The model is the comparison model, but the quantity is the pack's
                        // first-entry count, so both sides of the comparison use the same unit
                        // count.
                        AnnualRunningCostDetailViewModel detail = GetAnnualRunningCostComparisonColumn(model, 
                            pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions,
                            dayNights.Temperatures[monthIndex],
                            dayNights.Days[monthIndex], dayNights.Nights[monthIndex], condAboveAmbient, minCond, 
                            load, nightLoad, evapTemp, subcooling, ref totals);
                        detail.Header = (monthIndex + 1).ToString();
                        results.Details.Add(detail);
                    }
                }
                results.TotalColumn = totals;
                results.IsError = totals.IsError;
                results.Error = totals.Error;
                results.ErrorToolTip = totals.ErrorToolTip;
                results.IsVariableSpeed = model.isVariableSpeed();
                results.SpeedUnity = model.IsSynchronous() ? "1/s" : "Hz";
            }

            return results;
        }

        /// <summary>
        /// Combines the two previous variants: the comparison model with the pack quantity, and
        /// loads consumed one interval per month that has hours.
        /// </summary>
        private AnnualRunningCostViewModel GetPackAnnualRunningCostComparisonForProject(ProjectModel project, PackViewModel pack, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads,
            double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            AnnualRunningCostViewModel results = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel totals = new AnnualRunningCostDetailViewModel();

            results.CurrencySymbol = GetCurrencySymbolForProject(project);
            results.Load = 0;
            results.NightLoad = 0;
            results.MinCondensing = minCond;
            results.EvapTemp = evapTemp;
            results.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            results.RefrigerantName = comparisonModel.Refrigerant.Name;

            DayNightRecord dayNights = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (dayNights == null && _selectData.DayNightRecords.Count > 0) dayNights = _selectData.DayNightRecords[0];
            BaseModel model = _selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);

            if (dayNights != null && model != null)
            {
                int customDataIndex = 0;
                for (int monthIndex = 0; monthIndex < 12; monthIndex++)
                {
                    if (dayNights.Nights[monthIndex] > 0 || dayNights.Days[monthIndex] > 0)
                    {
                        // Same rule as in the pack details builder: months past the end of loads
                        // are left out of Details.
                        if (loads.Length > customDataIndex)
                        {
                            double nightLoad = ((double)loads[customDataIndex].DayLoad * ((double)loads[customDataIndex].NightLoadPercentage / 100D));
                            AnnualRunningCostDetailViewModel detail = GetAnnualRunningCostComparisonColumn(model,
                                pack.ModelsInPack.FirstOrDefault().NumberInPack, project.OperatingConditions,
                                dayNights.Temperatures[monthIndex],
                                dayNights.Days[monthIndex], dayNights.Nights[monthIndex], condAboveAmbient, minCond, (double)loads[customDataIndex].DayLoad,
                                nightLoad, evapTemp, subcooling, ref totals);
                            detail.Header = (monthIndex + 1).ToString();
                            results.Details.Add(detail);
                            customDataIndex++;
                        }
                    }
                }
                results.TotalColumn = totals;
                results.IsError = totals.IsError;
                results.Error = totals.Error;
                results.ErrorToolTip = totals.ErrorToolTip;
                results.IsVariableSpeed = model.isVariableSpeed();
                results.SpeedUnity = model.IsSynchronous() ? "1/s" : "Hz";
            }

            return results;
        }

        /// <summary>
        /// Computes one month's column for a Compressor object. A SelectionListCompressor evaluated
        /// at opConditions supplies capacity, power and heat rejection, each scaled by
        /// modelQuantity. Day and night run time is the share of capacity that the load needs.
        /// Energy is hours times power times that share.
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
            AnnualRunningCostDetailViewModel results = new AnnualRunningCostDetailViewModel();
            SelectionListCompressor slc = new SelectionListCompressor(compressor, opConditions, false);
            results.AmbientTemperature = ambient;
            // The reported condensing temperature is taken from opConditions as given; it is not
            // derived from the ambient value here.
            results.CondensingTemperature = opConditions.CondensingTemperature;

            // Get results from Compressor object
            double capacity = 0d;
            double power = 0d;
            double heatRejection = 0d;

            // A fatal selection error leaves capacity, power and heat rejection at 0. That in turn
            // sets both run-time percentages and every kWh figure to 0. The error text and the
            // tooltip key "Error_<code>_popup" come from the error code's name.
            if (slc.IsFatalError)
            {
                results.IsError = true;
                string errorToDisplay = slc.ErrorCode.ToString();
                if (slc.ErrorCode == ErrorCode.HighSuperheat)
                {
                    errorToDisplay = ErrorCode.HighSuperheat.ToString();
                }
                results.Error = errorToDisplay.ToString();
                results.ErrorToolTip = "Error_" + errorToDisplay + "_popup";
            }
            else
            {
                // A missing raw value counts as 0. Each figure is multiplied by modelQuantity, so
                // a capacity of 4.5 with quantity 3 gives 13.5.
                capacity = (slc.GetRawValue(Params.Capacity) ?? 0d) * modelQuantity;
                power = (slc.GetRawValue(Params.Power) ?? 0d) * modelQuantity;
                heatRejection = (slc.GetRawValue(Params.HeatingCapacity) ?? 0d) * modelQuantity;
            }
            // Only the displayed values are rounded; the run-time and kWh maths below uses the
            // unrounded totals.
            results.Capacity = Rounding.KRound(capacity, Params.Capacity);
            results.Power = Rounding.KRound(power, Params.Power);
            results.HeatRejection = Rounding.KRound(heatRejection, Params.HeatingCapacity);
            results.IsVariableSpeed = slc.IsVariableSpeed;
            results.SpeedHz = slc.SpeedHz;

            // calculate based on capacity
            results.DayHours = dayHours;
            results.DayLoad = load;
            // Run time is the load as a percentage of capacity, with no upper cap: load 6 against
            // capacity 8 gives 75, and load 10 against 8 gives 125. Zero hours or zero capacity
            // gives 0, which also avoids dividing by 0.
            results.DayRunTimePercentage = (dayHours > 0 && capacity > 0) ? 100D * load / capacity : 0;
            // Capacity hours use the load, not the machine capacity: 300 hours at load 6 gives
            // 1800.
            results.DayCapacityHours = dayHours * load;
            // Energy is hours times power scaled by run time: 300 hours, power 4 and 75 percent
            // give 900 kWh. Heat rejection kWh follows the same pattern.
            results.DayInputKWH = dayHours * (power * (results.DayRunTimePercentage / 100D));
            results.DayHeatRejectionKWH = dayHours * (heatRejection * (results.DayRunTimePercentage / 100D));

            results.NightHours = nightHours;
            results.NightLoad = nightLoad;
            // Night figures follow the same rules, using nightLoad and nightHours.
            results.NightRunTimePercentage = (nightHours > 0 && capacity > 0)? 100D * nightLoad / capacity : 0;
            results.NightCapacityHours = nightHours * nightLoad;
            results.NightInputKWH = nightHours * (power * (results.NightRunTimePercentage / 100D));
            results.NightHeatRejectionKWH = nightHours * (heatRejection * (results.NightRunTimePercentage / 100D));

            return results;
        }

        /// <summary>
        /// Condensing-unit version of the month column. Its figures come from the CondensingUnit
        /// itself with no quantity factor, and the reported condensing temperature is floored at
        /// minCond. Run time and energy use the same formulas as the compressor column.
        /// </summary>
        private AnnualRunningCostDetailViewModel GetCondUnitAnnualRunningCostColumn(CondensingUnit condUnit, 
            double ambient, int dayHours, int nightHours, double minCond, double load, double nightLoad)
        {
            AnnualRunningCostDetailViewModel results = new AnnualRunningCostDetailViewModel();
            results.AmbientTemperature = ambient;
            results.CondensingTemperature = condUnit.getValue(Params.CondTemp);
            // Example of the floor: a unit condensing at 18 with minCond 20 reports 20. Only this
            // reported value is raised; capacity and power are still read from the unit as it
            // stands.
            if (results.CondensingTemperature < minCond) results.CondensingTemperature = minCond;

            // Get results from CondensingUnit object
            double capacity = 0d;
            double power = 0d;
            double heatRejection = 0d;

            // Any error code other than NoError leaves the values at 0, so run time and kWh for this
            // column are 0.
            if (condUnit.errorCode == ErrorCode.NoError)
            {
                capacity = condUnit.getValue(Params.Capacity);
                power = condUnit.getValue(Params.Power);
                heatRejection = condUnit.getValue(Params.HeatingCapacity);
            }
            else
            {
                results.IsError = true;
                string errorToDisplay = condUnit.errorCode.ToString();
                if (condUnit.errorCode == ErrorCode.HighSuperheat)
                {
                    errorToDisplay = ErrorCode.HighSuperheat.ToString();
                }
                // The tooltip key is built from the error name in the same "Error_<code>_popup"
                // form as the compressor column.
                results.Error = errorToDisplay;
                results.ErrorToolTip = "Error_" + errorToDisplay + "_popup";
            }

            results.Capacity = Rounding.KRound(capacity, Params.Capacity);
            results.Power = Rounding.KRound(power, Params.Power);
            results.HeatRejection = Rounding.KRound(heatRejection, Params.HeatingCapacity);

            // calculate based on capacity
            results.DayHours = dayHours;
            results.DayLoad = load;
            // Same run-time rule: load 5 against capacity 10 gives 50, and zero hours or zero
            // capacity gives 0.
            results.DayRunTimePercentage = (dayHours > 0 && capacity > 0) ? 100D * (load / capacity) : 0;
            results.DayCapacityHours = dayHours * load;
            results.DayInputKWH = dayHours * (power * (results.DayRunTimePercentage / 100D));
            results.DayHeatRejectionKWH = dayHours * (heatRejection * (results.DayRunTimePercentage / 100D));

            results.NightHours = nightHours;
            results.NightLoad = nightLoad;
            // Night run time uses nightLoad against the same capacity, so a night load of 2.5
            // against capacity 10 gives 25.
            results.NightRunTimePercentage = (nightHours > 0 && capacity > 0) ? 100D * (nightLoad / capacity) : 0;
            results.NightCapacityHours = nightHours * nightLoad;
            results.NightInputKWH = nightHours * (power * (results.NightRunTimePercentage / 100D));
            results.NightHeatRejectionKWH = nightHours * (heatRejection * (results.NightRunTimePercentage / 100D));

            return results;
        }

        /// <summary>
        /// Comparison builder for a single compressor. The model is looked up by
        /// comparisonModel.Index, the quantity is fixed at 1, and each month goes through
        /// GetAnnualRunningCostComparisonColumn with the given evapTemp and subcooling. The result
        /// reports evapTemp and the comparison model's refrigerant rather than the project's
        /// values.
        /// </summary>
        private AnnualRunningCostViewModel GetAnnualRunningCostComparisonForProject(ProjectModel project,
            double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            double nightLoad = load * (nightLoadPercentage / 100D);

            AnnualRunningCostViewModel results = new AnnualRunningCostViewModel(project.DayElectricityCost.GetValueOrDefault(), project.NightElectricityCost.GetValueOrDefault());
            AnnualRunningCostDetailViewModel totals = new AnnualRunningCostDetailViewModel();

            results.CurrencySymbol = GetCurrencySymbolForProject(project);
            results.Load = load;
            results.NightLoad = nightLoad;
            results.MinCondensing = minCond;
            results.EvapTemp = evapTemp;
            results.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            results.RefrigerantName = comparisonModel.Refrigerant.Name;

            DayNightRecord dayNights = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (dayNights == null && _selectData.DayNightRecords.Count > 0) dayNights = _selectData.DayNightRecords[0];
            BaseModel model = _selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);

            if (dayNights != null && model != null)
            {
                for (int monthIndex = 0; monthIndex < 12; monthIndex++)
                {
                    if (dayNights.Nights[monthIndex] > 0 || dayNights.Days[monthIndex] > 0)
                    {
                        // The project's operating conditions are passed along with the separate
                        // evapTemp and subcooling, so the column helper receives both.
                        AnnualRunningCostDetailViewModel detail = GetAnnualRunningCostComparisonColumn(model, 1, project.OperatingConditions,
                            dayNights.Temperatures[monthIndex], dayNights.Days[monthIndex],
                            dayNights.Nights[monthIndex], condAboveAmbient, minCond, load, nightLoad, evapTemp, subcooling, ref totals);
                        detail.Header = (monthIndex + 1).ToString();
                        results.Details.Add(detail);
                    }
                }
                results.TotalColumn = totals;
                results.IsError = totals.IsError;
                results.Error = totals.Error;
                results.ErrorToolTip = totals.ErrorToolTip;
                results.IsVariableSpeed = model.isVariableSpeed();
                results.SpeedUnity = model.IsSynchronous() ? "1/s" : "Hz";
            }
            return results;
        }

        /// <summary>
        /// Returns the editable load list for each interval of the current project's location.
        /// Saved values are used where they exist, and defaultDayLoad and defaultNightLoad fill in
        /// the rest.
        /// </summary>
        public CustomLoadsViewModel GetCustomLoadsForCurrentProject(System.Guid userId, double defaultDayLoad, double defaultNightLoad)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            return GetCustomLoadsForProject(currentProject, defaultDayLoad, defaultNightLoad);
        }

        /// <summary>
        /// Builds one interval for each entry of the location's day/night record that has day or
        /// night hours, looping over Temperatures.Length rather than a fixed 12. Unlike the cost
        /// builders, there is no fallback to the first stored record. An unknown location returns a
        /// view model with no intervals and no ID, user or location set. Saved loads are looked up
        /// by the project's user and location.
        /// </summary>
        private CustomLoadsViewModel GetCustomLoadsForProject(ProjectModel project, double defaultDayLoad, double defaultNightLoad)
        {
            CustomLoadsViewModel results = new CustomLoadsViewModel();
            // Get list of custom loads
            CustomLoadsModel loadData = _customData.GetCustomLoadsForLocation(project.UserId.GetValueOrDefault(), project.Location);
            // get day night intervals for location
            DayNightRecord dayNights = _selectData.GetDayNightRecordByLocationName(project.Location);


            if (dayNights != null)
            {
                if (loadData != null)
                {
                    // ID, user and location come from the saved record rather than from the
                    // project.
                    results.ID = loadData.ID;
                    results.UserId = loadData.UserId;
                    results.Location = loadData.Location;
                    // Saved lists are indexed by position among intervals with hours, the same way
                    // the cost builders consume loads. Example: with 3 saved day loads and 5
                    // intervals with hours, intervals 4 and 5 take defaultDayLoad.
                    int customDataIndex = 0;
                    for (int intervalIndex = 0; intervalIndex < dayNights.Temperatures.Length; intervalIndex++)
                    {
                        if (dayNights.Nights[intervalIndex] > 0 || dayNights.Days[intervalIndex] > 0)
                        {
                            // The day load and the night percentage fall back to defaults
                            // independently. When the two saved lists differ in length, a saved
                            // day load can pair with a default night percentage. Values are stored
                            // as decimal.
                            CustomLoadIntervalViewModel interval = new CustomLoadIntervalViewModel()
                            {
                                Ambient = dayNights.Temperatures[intervalIndex],
                                DayHours = dayNights.Days[intervalIndex],
                                NightHours = dayNights.Nights[intervalIndex],
                                DayLoad = (decimal) (loadData.DayLoads.Count > customDataIndex
                                    ? loadData.DayLoads[customDataIndex]
                                    : defaultDayLoad),
                                NightLoadPercentage =
                                    (decimal) (loadData.NightLoadPercentages.Count > customDataIndex
                                        ? loadData.NightLoadPercentages[customDataIndex]
                                        : defaultNightLoad)
                            };
                            results.Intervals.Add(interval);
                            customDataIndex ++;
                        }
                    }              
                }
                else
                {
                    // With no saved record, a new Guid identifies this set of loads and every
                    // interval with hours gets the two defaults.
                    results.ID = System.Guid.NewGuid();
                    results.UserId = project.UserId.GetValueOrDefault();
                    results.Location = project.Location;

                    for (int intervalIndex = 0; intervalIndex < dayNights.Temperatures.Length; intervalIndex++)
                    {
                        if (dayNights.Days[intervalIndex] > 0 || dayNights.Nights[intervalIndex] > 0)
                        {
                            CustomLoadIntervalViewModel interval = new CustomLoadIntervalViewModel()
                            {
                                Ambient = dayNights.Temperatures[intervalIndex],
                                DayHours = dayNights.Days[intervalIndex],
                                NightHours = dayNights.Nights[intervalIndex],
                                DayLoad = (decimal)defaultDayLoad,
                                NightLoadPercentage = (decimal)defaultNightLoad
                            };
                            results.Intervals.Add(interval);
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Custom-load counterpart of the single-model details builder; it resolves the current
        /// project and delegates to the overload that takes loads.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(System.Guid userId, double condAboveAmbient,
            double minCond, ICustomLoadInterval[] loads)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            return GetAnnualRunningCostDetailsForProject(currentProject, condAboveAmbient, minCond, loads);
        }

        /// <summary>
        /// Takes an already resolved comparison model and passes a quantity of 1. Unlike the
        /// index-based overloads, it does no sentinel substitution and does not set
        /// matchRequirement, so evapTemp and subcooling are used as given.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(
            System.Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling,
            BaseModelViewModel comparisonModel)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            return GetAnnualRunningCostComparisonForProject(currentProject, 1, condAboveAmbient, minCond, loads, evapTemp, subcooling, 
                comparisonModel);
        }

        /// <summary>
        /// Index-based comparison with custom loads. It applies the same sentinel rules as the
        /// single-load overload, then passes quantity 1 and the loads array.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(System.Guid userId,
            double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling,
            int comparisonModelIndex)
        {
            ProjectModel currentProject = GetCurrentProject(userId);
            OpConditions oc = currentProject.OperatingConditions;
            oc.matchRequirement = true;
            // Set temperatures to compressor model for comparison
            if (System.Math.Abs(evapTemp - double.MinValue) < 0.00001) evapTemp = oc.EvaporatingTemperature;
            if (System.Math.Abs(subcooling - double.MinValue) < 0.00001) subcooling = oc.Subcooling;

            if (comparisonModelIndex == int.MinValue)
            {
                // A missing base model index again becomes 0 through GetValueOrDefault.
                comparisonModelIndex = currentProject.BaseModelIndex.GetValueOrDefault();
            }
            BaseModelViewModel comparisonModel = GetBaseModel(comparisonModelIndex, currentProject.View);

            return GetAnnualRunningCostComparisonForProject(currentProject, 1, condAboveAmbient, minCond, loads, evapTemp, subcooling, comparisonModel);
        }

        #endregion

        #endregion
    }
}
