/*
 * Builds three kinds of view model: a month-by-month annual running cost table, a list of
 * data-file key and version statuses, and a SEPR results table for a condensing unit. For running
 * costs, the project's location selects a day/night record. Each month with any day or night hours
 * takes the next custom load interval and gets a column from either the condensing-unit path or
 * the compressor path. Every column is added by ref into one shared total column. The SEPR path
 * may swap the unit's glide setting for the project's, recalculates, restores the setting, and
 * then emits header and data rows for each ambient point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
      /// <summary>
      /// Loads are indexed by how many active months have been seen, not by calendar month. If the
      /// record has hours only from month 3 onward, loads[0] feeds the column with header "3". When
      /// there are fewer loads than active months, the later months get no column. An empty loads
      /// array gives no detail columns, but the total column is still assigned.
      /// </summary>
      private AnnualRunningCostViewModel GetAnnualRunningCostDetailsForProject(ProjectModel project, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads)
        {
            // A missing day or night tariff is passed as 0m rather than left null.
            AnnualRunningCostViewModel model = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0m, project.NightElectricityCost ?? 0m);
            // TotalColumn is passed by ref to every month's column call. Each call adds that
            // month's hours and kWh to it and copies any error onto it.
            AnnualRunningCostDetailViewModel TotalColumn = new AnnualRunningCostDetailViewModel();

            model.CurrencySymbol = GetCurrencySymbolForProject(project);
            model.Load = 0.0;
            model.NightLoad = 0.0;
            model.MinCondensing = minCond;
            model.EvapTemp = project.EvaporatingTemp ?? 0.0;
            model.SuctionSuperheat = project.Superheat ?? 0.0;
            model.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;

            // When the location has no match, the first stored record is used. Only an empty
            // record list leaves record null, and then the model is returned with header fields
            // only and no details.
            DayNightRecord record = _selectData.GetDayNightRecordByLocationName(project.Location);

            if (record == null && _selectData.DayNightRecords.Count > 0)
            {
                record = _selectData.DayNightRecords[0];
            }

            // If no base model is found, the month loop is skipped and IsError keeps the model's
            // default value.
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (record != null && baseModel != null)
            {
                int loadCounter = 0;
                // Record.Days, Nights and Temperatures are read at indexes 0 to 11, so each needs
                // at least twelve entries.
                for (int i = 0; i < 12; i++)
                {
                    if (record.Nights[i] > 0 || record.Days[i] > 0)
                    {

                        if (loads.Length > loadCounter)
                        {
                            double dayLoad = (double)loads[loadCounter].DayLoad;
                            // Night load is a percentage of the day load. For example, DayLoad 10
                            // with NightLoadPercentage 60 gives a nightLoad of 10 × 0.6 = 6.0.
                            double nightLoad = dayLoad * ((double)loads[loadCounter].NightLoadPercentage / 100);
                            // The model quantity is fixed at 1 here. The same
                            // project.OperatingConditions object goes to every month and is
                            // changed in place. After the loop it holds the last processed month's
                            // settings.
                            AnnualRunningCostDetailViewModel column = GetAnnualRunningCostDefaultColumn(baseModel, 1, project.OperatingConditions, record.Temperatures[i], record.Days[i], record.Nights[i], condAboveAmbient, minCond, dayLoad, nightLoad, ref TotalColumn);
                            // The header is the 1-based calendar month, so i = 0 gives "1".
                            column.Header = (i + 1).ToString();
                            model.Details.Add(column);
                            loadCounter++;
                        }
                    }
                }
                model.TotalColumn = TotalColumn;
                // The model's error fields copy the total column. That column was last overwritten
                // by the latest failing month, so the message shown comes from that month.
                model.IsError = TotalColumn.IsError;
                model.Error = TotalColumn.Error;
                model.ErrorToolTip = TotalColumn.ErrorToolTip;
                model.IsVariableSpeed = baseModel.isVariableSpeed();
                // Synchronous models are labelled "1/s"; all others are labelled "Hz".
                model.SpeedUnity = baseModel.IsSynchronous() ? "1/s" : "Hz";
            }

            return model;

        }
      /// <summary>
      /// Computes one month's column and folds it into totalColumn. Condensing units without the
      /// isHlr flag are calculated against ambient temperature. Every other model is priced through
      /// its looked-up compressor at a clamped condensing temperature. A null result becomes an
      /// "Error" placeholder, and a capacity below either load becomes "LowCapacity".
      /// </summary>
      private AnnualRunningCostDetailViewModel GetAnnualRunningCostDefaultColumn(BaseModel baseModel, int modelQuantity, OpConditions opConditions, double ambient, int dayHours, int nightHours, double condAboveAmbient, double minCond, double dayLoad, double nightLoad, ref AnnualRunningCostDetailViewModel totalColumn)
        {
            AnnualRunningCostDetailViewModel result = null;


            // This flag is written on the caller's object and stays set after the method returns.
            opConditions.matchRequirement = true;

            // HLR condensing units are not taken down this branch. They are priced as compressors
            // from the CondensingUnits group, using a condensing temperature in place of ambient.
            if (baseModel is CondensingUnit && !baseModel.isHlr)
            {

                // Ambient is set before calculateCycle so the cycle reflects this month's
                // temperature. The unit is then calculated against those conditions with minCond
                // as its floor.
                CondensingUnit cu = (CondensingUnit)baseModel;
                opConditions.ambient = ambient;
                opConditions.calculateCycle(cu.refrigerant);
                cu.calculateWithMinCond(opConditions, minCond);
                result = GetCondUnitAnnualRunningCostColumn(cu, ambient, dayHours, nightHours, minCond, dayLoad, nightLoad);
            }
            else
            {
                // The lookup group depends on isHlr. A null compressor leaves result null, which
                // the check below turns into the generic error column.
                Compressor compressor = _selectData.BaseModelCompressor(baseModel, baseModel.isHlr ? ProductGroup.CondensingUnits : ProductGroup.Compressors);
                if (compressor != null)
                {
                    //Compressor units use condensing temperature instead
                    opConditions.useCondTemp = true;
                    // The condensing temperature is ambient plus the offset, but never below
                    // minCond. With ambient 5, offset 10 and minCond 25, 15 is raised to 25. With
                    // ambient 20, the value 30 is kept.
                    opConditions.CondensingTemperature = ambient + condAboveAmbient;
                    if (opConditions.CondensingTemperature < minCond)
                    {
                        opConditions.CondensingTemperature = minCond;
                    }
                    opConditions.calculateCycle(compressor.refrigerant);

                    result = GetCompressorAnnualRunningCostColumn(compressor, modelQuantity, opConditions, ambient, dayHours, nightHours, condAboveAmbient, minCond, dayLoad, nightLoad);
                }
            }

            // The placeholder still passes through the summing and the capacity check below.
            if (result == null)
            {
                //something went wrong
                result = new AnnualRunningCostDetailViewModel();
                result.IsError = true;
                result.Error = "Error";
                result.ErrorToolTip = "Error";
            }

            // Totals are summed before the capacity check, so a month that falls short still
            // counts toward the annual hours and kWh.
            totalColumn.DayHours += result.DayHours;
            totalColumn.DayCapacityHours += result.DayCapacityHours;
            totalColumn.DayInputKWH += result.DayInputKWH;
            totalColumn.DayHeatRejectionKWH += result.DayHeatRejectionKWH;

            totalColumn.NightHours += result.NightHours;
            totalColumn.NightCapacityHours += result.NightCapacityHours;
            totalColumn.NightInputKWH += result.NightInputKWH;
            totalColumn.NightHeatRejectionKWH += result.NightHeatRejectionKWH;

            // Capacity must cover both loads. For example, Capacity 8 against dayLoad 10 and
            // nightLoad 6 fails on the day side. An existing error such as "Error" is not
            // overwritten by "LowCapacity".
            if (result.Capacity < dayLoad || result.Capacity < nightLoad)
            {
                if (!result.IsError)
                {
                    result.IsError = true;
                    result.Error = "LowCapacity";
                    result.ErrorToolTip = "LowCapacity";
                }
            }

            // Any failing month flags the total. Later failing months overwrite its Error and
            // ErrorToolTip, so the last one wins.
            if (result.IsError)
            {
                totalColumn.IsError = true;
                totalColumn.ErrorToolTip = result.ErrorToolTip;
                totalColumn.Error = result.Error;
            }

            return result;
        }
      /// <summary>
      /// Same month loop as the project variant. The differences: the model comes from
      /// comparisonModel.Index, the caller supplies the quantity, and the evaporating temperature
      /// and subcooling are explicit. The refrigerant name is taken from the comparison model
      /// rather than the project.
      /// </summary>
      private AnnualRunningCostViewModel GetAnnualRunningCostComparisonForProject(ProjectModel project, int modelQuantity, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            AnnualRunningCostViewModel model = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0m, project.NightElectricityCost ?? 0m);
            AnnualRunningCostDetailViewModel TotalColumn = new AnnualRunningCostDetailViewModel();

            model.CurrencySymbol = GetCurrencySymbolForProject(project);
            model.Load = 0.0;
            model.NightLoad = 0.0;
            model.MinCondensing = minCond;
            model.EvapTemp = evapTemp;
            model.SuctionSuperheat = project.Superheat ?? 0.0;
            model.RefrigerantName = comparisonModel.Refrigerant.Name;

            DayNightRecord record = _selectData.GetDayNightRecordByLocationName(project.Location);

            if (record == null && _selectData.DayNightRecords.Count > 0)
            {
                record = _selectData.DayNightRecords[0];
            }

            // The project's View is still used for the lookup, even though the index comes from
            // the comparison model.
            var baseModel = _selectData.GetBaseModelByIndex(comparisonModel.Index, project.View);

            if (record != null && baseModel != null)
            {
                int loadCounter = 0;
                for (int i = 0; i < 12; i++)
                {
                    if (record.Nights[i] > 0 || record.Days[i] > 0)
                    {
                        if (loads.Length > loadCounter)
                        {
                            double dayLoad = (double)loads[loadCounter].DayLoad;
                            double nightLoad = dayLoad * ((double)loads[loadCounter].NightLoadPercentage / 100);
                            // EvapTemp and subcooling are forwarded so every month is calculated
                            // at the same evaporating conditions.
                            AnnualRunningCostDetailViewModel column = GetAnnualRunningCostComparisonColumn(baseModel, modelQuantity, project.OperatingConditions, record.Temperatures[i], record.Days[i], record.Nights[i], condAboveAmbient, minCond, dayLoad, nightLoad, evapTemp, subcooling, ref TotalColumn);
                            column.Header = (i + 1).ToString();
                            model.Details.Add(column);
                            loadCounter++;
                        }
                    }
                }
                model.TotalColumn = TotalColumn;
                model.IsError = TotalColumn.IsError;
                model.Error = TotalColumn.Error;
                model.ErrorToolTip = TotalColumn.ErrorToolTip;
                model.IsVariableSpeed = baseModel.isVariableSpeed();
                model.SpeedUnity = baseModel.IsSynchronous() ? "1/s" : "Hz";
            }

            return model;
        }
      /// <summary>
      /// Same as the default column, except that it first forces the evaporating temperature, the
      /// subcooling, and useLiq = false onto opConditions. The two paths then follow: condensing
      /// unit against ambient, or compressor at a clamped condensing temperature.
      /// </summary>
      protected AnnualRunningCostDetailViewModel GetAnnualRunningCostComparisonColumn(BaseModel baseModel, int modelQuantity, OpConditions opConditions, double ambient, int dayHours, int nightHours, double condAboveAmbient, double minCond, double dayLoad, double nightLoad, double evapTemp, double subcooling, ref AnnualRunningCostDetailViewModel totalColumn)
        {
            AnnualRunningCostDetailViewModel result = null;

            // These values are written on the shared object. They carry into later months and
            // remain on project.OperatingConditions after the method returns.
            opConditions.useEvapTemp = true;
            opConditions.EvaporatingTemperature = evapTemp;
            opConditions.useLiq = false;
            opConditions.Subcooling = subcooling;
            opConditions.matchRequirement = true;

            // As in the default column, HLR condensing units are priced as compressors from the
            // CondensingUnits group, using a condensing temperature in place of ambient.
            if (baseModel is CondensingUnit && !baseModel.isHlr)
            {
                CondensingUnit cu = (CondensingUnit)baseModel;
                opConditions.ambient = ambient;
                opConditions.calculateCycle(cu.refrigerant);
                cu.calculateWithMinCond(opConditions, minCond);
                result = GetCondUnitAnnualRunningCostColumn(cu, ambient, dayHours, nightHours, minCond, dayLoad, nightLoad);
            }
            else
            {
                Compressor compressor = _selectData.BaseModelCompressor(baseModel, baseModel.isHlr ? ProductGroup.CondensingUnits : ProductGroup.Compressors);
                if (compressor != null)
                {
                    //Compressor units use condensing temperature instead
                    opConditions.useCondTemp = true;
                    // Same clamp as the default column. Ambient 5 plus offset 10 with minCond 25
                    // gives 25.
                    opConditions.CondensingTemperature = ambient + condAboveAmbient;
                    if (opConditions.CondensingTemperature < minCond)
                    {
                        opConditions.CondensingTemperature = minCond;
                    }
                    opConditions.calculateCycle(compressor.refrigerant);

                    result = GetCompressorAnnualRunningCostColumn(compressor, modelQuantity, opConditions, ambient, dayHours, nightHours, condAboveAmbient, minCond, dayLoad, nightLoad);
                }
            }

            // A missing compressor produces the generic error column, which is still summed and
            // flagged below.
            if (result == null)
            {
                //something went wrong
                result = new AnnualRunningCostDetailViewModel();
                result.IsError = true;
                result.Error = "Error";
                result.ErrorToolTip = "Error";
            }

            totalColumn.DayHours += result.DayHours;
            totalColumn.DayCapacityHours += result.DayCapacityHours;
            totalColumn.DayInputKWH += result.DayInputKWH;
            totalColumn.DayHeatRejectionKWH += result.DayHeatRejectionKWH;

            totalColumn.NightHours += result.NightHours;
            totalColumn.NightCapacityHours += result.NightCapacityHours;
            totalColumn.NightInputKWH += result.NightInputKWH;
            totalColumn.NightHeatRejectionKWH += result.NightHeatRejectionKWH;

            // A result already marked "Error" keeps that message instead of becoming
            // "LowCapacity".
            if (result.Capacity < dayLoad || result.Capacity < nightLoad)
            {
                if (!result.IsError)
                {
                    result.IsError = true;
                    result.Error = "LowCapacity";
                    result.ErrorToolTip = "LowCapacity";
                }
            }

            // The total takes the error text of the last failing month.
            if (result.IsError)
            {
                totalColumn.IsError = true;
                totalColumn.ErrorToolTip = result.ErrorToolTip;
                totalColumn.Error = result.Error;
            }

            return result;
        }
      /// <summary>
      /// Returns the Symbol of the first currency whose ThreeLetterISO equals project.Currency, or
      /// an empty string when none matches.
      /// </summary>
      private string GetCurrencySymbolForProject(ProjectModel project)
        {
            foreach (var curr in GetAvailableCurrencies())
            {
                if (curr.ThreeLetterISO.Equals(project.Currency))
                {
                    return curr.Symbol;
                }
            }
            return string.Empty;
        }
      /// <summary>
      /// A key counts as required if either the data files or the software need one. Entries from
      /// both dictionaries are merged, so a file listed in both appears twice.
      /// </summary>
      public VersionStatusViewModel GetInvalidDataFileStatuses()
        {
            VersionStatusViewModel model = new VersionStatusViewModel();

            model.KeyRequired = _selectData.VersionInfo.DataFilesRequireKey || _selectData.VersionInfo.SoftwareRequiresKey;
            model.IsInvalidKey = _selectData.VersionInfo.IsInvalidKey;
            model.KeyExpiryDate = _selectData.VersionInfo.KeyExpiryDate;
            model.KeyFileExists = _selectData.VersionInfo.KeyFileExists;
            model.IsInvalidVersion = _selectData.VersionInfo.IsInvalidVersion;
            var statuses = new List<FileStatusViewModel>();
            foreach (var item in _selectData.VersionInfo.DataFileKeyStatus)
            {
                FileStatusViewModel fmodel = new FileStatusViewModel { DataFile = item.Key, Status = item.Value };
                statuses.Add(fmodel);
            }

            foreach (var item in _selectData.VersionInfo.DataFileVersionStatus)
            {
                FileStatusViewModel fmodel = new FileStatusViewModel { DataFile = item.Key, Status = item.Value };
                statuses.Add(fmodel);
            }

            // Non-OK entries come first, sorted by file name. The comparison with "OK" is exact,
            // so "ok" counts as non-OK.
            model.FileStatuses.AddRange(statuses.Where(s => s.Status != "OK").OrderBy(s => s.DataFile));

            // OK entries are appended only when the data structure is valid. Otherwise only the
            // problem files are listed.
            if (!_selectData.VersionInfo.IsInvalidDataStructure)
            {
                model.FileStatuses.AddRange(statuses.Where(s => s.Status == "OK").OrderBy(s => s.DataFile));
            }

            return model;
        }
      /// <summary>
      /// Same as passing isCustom = false, so the unit's own glide setting is used.
      /// </summary>
      public SeprCalculationViewModel GetSeprResultsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return GetSeprResultsForProject(project, false);
        }
      public SeprCalculationViewModel GetSeprResultsForCurrentProject(Guid userId, bool isCustom)
        {
            ProjectModel project = GetCurrentProject(userId);
            return GetSeprResultsForProject(project, isCustom);
        }
      /// <summary>
      /// Only a CondensingUnit produces rows. For any other model, or no model, an empty
      /// SeprCalculationViewModel is returned with its default flags.
      /// </summary>
      private SeprCalculationViewModel GetSeprResultsForProject(ProjectModel project, bool isCustom)
        {
            SeprCalculationViewModel model = new SeprCalculationViewModel();

            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
            if (baseModel != null && baseModel is CondensingUnit)
            {
                CondensingUnit cu = (CondensingUnit)baseModel;
                // These hold the unit's current glide flags so they can be restored after
                // CalcSepr.
                bool ltVal = cu.SeprLt != null && cu.SeprLt.UseMidPointForGlide;
                bool mtVal = cu.SeprMt != null && cu.SeprMt.UseMidPointForGlide;
                // The project's UseMidPointForGlide replaces the unit's setting only for a glide
                // refrigerant and a custom request.
                if (GetViewModelForRefrigerant(cu.refrigerant).IsGlide)
                {
                    if (cu.SeprLt != null & isCustom)
                    {
                        ltVal = cu.SeprLt.UseMidPointForGlide;
                        cu.SeprLt.UseMidPointForGlide = project.UseMidPointForGlide;
                    }
                    if (cu.SeprMt != null & isCustom)
                    {
                        mtVal = cu.SeprMt.UseMidPointForGlide;
                        cu.SeprMt.UseMidPointForGlide = project.UseMidPointForGlide;
                    }
                }
                // CalcSepr must run after the override and before the restore, so its results
                // reflect the project's glide choice.
                cu.CalcSepr();

                // Putting the flags back means the base model from _selectData keeps its own
                // setting for later non-custom calls.
                if (isCustom)
                {
                    if (cu.SeprLt != null)
                    {
                        cu.SeprLt.UseMidPointForGlide = ltVal;
                    }
                    if (cu.SeprMt != null)
                    {
                        cu.SeprMt.UseMidPointForGlide = mtVal;
                    }
                }

                // Each row has an Lt value and an Mt value. A side whose SEPR data is null gets
                // null or empty text in every row.
                bool hasLt = cu.SeprLt != null;
                bool hasMt = cu.SeprMt != null;
                if (hasLt || hasMt)
                {
                    model.Items.Add(GetSeprDataItem("[key.EvaporatingTemperature]", "t", hasLt ? cu.SeprLt.EvapTemp.ToString("0") : null, hasMt ? cu.SeprMt.EvapTemp.ToString("0") : null, "&#176;C"));
                    // Consumption and SEPR rows appear only if at least one side does not use COP.
                    // A side that does use COP gets null in those two rows.
                    if (hasLt && !cu.SeprLt.UsesCOP || hasMt && !cu.SeprMt.UsesCOP)
                    {
                        model.Items.Add(GetSeprDataItem("[key.AnnualElectricityConsumption]", "E", hasLt && !cu.SeprLt.UsesCOP ? cu.SeprLt.Electricity.ToString("0") : null, hasMt && !cu.SeprMt.UsesCOP ? cu.SeprMt.Electricity.ToString("0") : null, "kWh/a"));
                        model.Items.Add(GetSeprDataItem("[key.SeasonalEnergyPerformanceRatio]", "SEPR", hasLt && !cu.SeprLt.UsesCOP ? ExtensionMethods.ToRoundedString(cu.SeprLt.Sepr, 2, DecimalSeparator) : null, hasMt && !cu.SeprMt.UsesCOP ? ExtensionMethods.ToRoundedString(cu.SeprMt.Sepr, 2, DecimalSeparator) : null, string.Empty));
                    }
                    // Points 0 to 3 are labelled A to D, and index 4 ("3") is used by the
                    // max-ambient block. If either side uses COP, point B becomes "2" and the
                    // Declared prefix is dropped. For example, "[key.DeclaredCoolingCapacity]"
                    // becomes "[key.CoolingCapacity]".
                    string[] indexNames = { "A", "B", "C", "D", "3"};
                    string HumidityText = "Declared";
                    if (hasLt && cu.SeprLt.UsesCOP || hasMt && cu.SeprMt.UsesCOP)
                    {
                        indexNames[1] = "2";
                        HumidityText = string.Empty;
                    }
                    // The per-point arrays are read at indexes 0 to 3 here, and at index 4 when
                    // max ambient is used.
                    for (int i = 0; i < 4; i++) {
                        string Ambient = hasLt ? cu.SeprLt.Ambient[i].ToString("0") : string.Empty;
                        string AmbientMT = hasMt ? cu.SeprMt.Ambient[i].ToString("0") : string.Empty;
                        string CompSpeed = string.Empty;
                        string Subcool = string.Empty;
                        // Subcooling and speed text come from SeprLt when it exists, otherwise
                        // from SeprMt. Only one side's text is shown even when both exist.
                        if (hasLt)
                        {
                            Subcool = "[key.Subcooling] " + cu.SeprLt.Subcooling[i].KRound(Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            // Synchronous speed is cast to int, so 2890.7 shows as 2890 with
                            // "1/min". Frequency is formatted with "0", so 49.6 shows as 50 Hz.
                            // Fixed-speed units get empty text.
                            CompSpeed = cu.isVariableSpeed() ? (cu.SeprLt.IsSynchronous ? string.Format("[key.CompressorSpeed] {0} {1}", (int)cu.SeprLt.RequiredSpeed[i], "1/min") : "[key.DriveFrequency] " + cu.SeprLt.RequiredSpeed[i].ToString("0") + " Hz") : "";
                        }
                        else if (hasMt)
                        {
                            Subcool = "[key.Subcooling] " + cu.SeprMt.Subcooling[i].KRound(Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            CompSpeed = cu.isVariableSpeed() ? (cu.SeprMt.IsSynchronous ? string.Format("[key.CompressorSpeed] {0} {1}", (int)cu.SeprMt.RequiredSpeed[i], "1/min") : "[key.DriveFrequency] " + cu.SeprMt.RequiredSpeed[i].ToString("0") + " Hz") : "";
                        }
                        var ispartload = false;
                        // Part load is detected only for CO2 units and only after point A, when a
                        // side's required speed is below its point-A speed. For example, 45
                        // against 60 selects the "Part" key.
                        if (i > 0)
                        {
                            if(cu.CUType == CuType.CO2)
                            {
                                ispartload = (hasLt && cu.SeprLt.RequiredSpeed[i] < cu.SeprLt.RequiredSpeed[0]) || (hasMt && cu.SeprMt.RequiredSpeed[i] < cu.SeprMt.RequiredSpeed[0]);
                            }
                        }
                        // Points A and B always get rows. C and D get rows only if a present side
                        // has positive capacity there.
                        if (i < 2 || ((hasLt && cu.SeprLt.Capacity[i] > 0) || (hasMt && cu.SeprMt.Capacity[i] > 0)))
                        {
                            // For i = 0 at full load, the key becomes
                            // "[key.ParametersAtFullLoadAmbientPointA]".
                            model.Items.Add(GetSeprSectionHeader(string.Format("[key.ParametersAt{1}LoadAmbientPoint{0}]", indexNames[i], ispartload ? "Part" : "Full"), Ambient, AmbientMT, "&#176;C", Subcool, CompSpeed));
                            // Point A uses the Rated keys. The other points use the HumidityText
                            // prefix, which is "Declared" unless COP is used.
                            if (i == 0)
                            {
                                model.Items.Add(GetSeprDataItem("[key.RatedCoolingCapacity]",
                                    "Q<sub>" + indexNames[i] + "</sub>",
                                    hasLt
                                        ? cu.SeprLt.Capacity[i].KRound(Params.Capacity)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null,
                                    hasMt
                                        ? cu.SeprMt.Capacity[i].KRound(Params.Capacity)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key.RatedPowerInput]",
                                    "P<sub>" + indexNames[i] + "</sub>",
                                    hasLt
                                        ? cu.SeprLt.Power[i].KRound(Params.Power)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null,
                                    hasMt
                                        ? cu.SeprMt.Power[i].KRound(Params.Power)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key.RatedCOP]",
                                    "COP<sub>" + indexNames[i] + "</sub>",
                                    hasLt
                                        ? cu.SeprLt.COP[i].KRound(Params.COP)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null,
                                    hasMt
                                        ? cu.SeprMt.COP[i].KRound(Params.COP)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null, string.Empty));
                                // Liquid receiver pressure rows are added per point only for units
                                // with IsNewCoolMediumTemp. Other units get a single summary value
                                // further down.
                                if (cu.IsNewCoolMediumTemp)
                                {
                                    model.Items.Add(GetSeprDataItem("[key.RatedLiquidReceiverAbsPressure]",
                                        "pLR<sub>" + indexNames[i] + "</sub>",
                                        hasLt
                                            ? cu.SeprLt.LiquidReceiverPressure[i].KRound(Params.EvapPressure)
                                                .ToRoundedString(2, DecimalSeparator)
                                            : null,
                                        hasMt
                                            ? cu.SeprMt.LiquidReceiverPressure[i].KRound(Params.EvapPressure)
                                                .ToRoundedString(2, DecimalSeparator)
                                            : null, "bar"));
                                }
                            }
                            else
                            {
                                // Capacity, power and COP are rounded with KRound to their
                                // parameter precision and then formatted to 2 decimals with
                                // DecimalSeparator.
                                model.Items.Add(GetSeprDataItem("[key." + HumidityText + "CoolingCapacity]",
                                    "Q<sub>" + indexNames[i] + "</sub>",
                                    hasLt
                                        ? cu.SeprLt.Capacity[i].KRound(Params.Capacity)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null,
                                    hasMt
                                        ? cu.SeprMt.Capacity[i].KRound(Params.Capacity)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key." + HumidityText + "PowerInput]",
                                    "P<sub>" + indexNames[i] + "</sub>",
                                    hasLt
                                        ? cu.SeprLt.Power[i].KRound(Params.Power)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null,
                                    hasMt
                                        ? cu.SeprMt.Power[i].KRound(Params.Power)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key." + HumidityText + "COP]",
                                    "COP<sub>" + indexNames[i] + "</sub>",
                                    hasLt
                                        ? cu.SeprLt.COP[i].KRound(Params.COP)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null,
                                    hasMt
                                        ? cu.SeprMt.COP[i].KRound(Params.COP)
                                            .ToRoundedString(2, DecimalSeparator)
                                        : null, string.Empty));
                                if (cu.IsNewCoolMediumTemp)
                                {
                                    model.Items.Add(GetSeprDataItem("[key." + HumidityText + "LiquidReceiverAbsPressure]",
                                        "pLR<sub>" + indexNames[i] + "</sub>",
                                        hasLt
                                            ? cu.SeprLt.LiquidReceiverPressure[i].KRound(Params.EvapPressure)
                                                .ToRoundedString(2, DecimalSeparator)
                                            : null,
                                        hasMt
                                            ? cu.SeprMt.LiquidReceiverPressure[i].KRound(Params.EvapPressure)
                                                .ToRoundedString(2, DecimalSeparator)
                                            : null, "bar"));
                                }
                            }
                        }
                    }

                    // The fifth point at index 4 is shown only when a side sets UseMaxAmbient.
                    // Each side's values are gated by that flag rather than by mere presence.
                    bool ltmaxambient = hasLt && cu.SeprLt.UseMaxAmbient;
                    bool mtmaxambient = hasMt && cu.SeprMt.UseMaxAmbient;

                    if (ltmaxambient || mtmaxambient)
                    {
                        int i = 4;
                        bool ispartload = false;
                        if (cu.CUType == CuType.CO2)
                        {
                            // As with points B to D, a speed below point A's marks part load, and
                            // only for CO2 units.
                            ispartload = (hasLt && cu.SeprLt.RequiredSpeed[i] < cu.SeprLt.RequiredSpeed[0]) ||
                                         (hasMt && cu.SeprMt.RequiredSpeed[i] < cu.SeprMt.RequiredSpeed[0]);
                        }
                        string     Ambient =  ltmaxambient ? cu.SeprLt.Ambient[i].ToString("0") : string.Empty;
                        string AmbientMT = mtmaxambient ? cu.SeprMt.Ambient[i].ToString("0") : string.Empty;
                        string CompSpeed = string.Empty;
                        string Subcool = string.Empty;
                        // Subcooling and speed come from SeprLt if its max-ambient flag is set,
                        // otherwise from SeprMt.
                        if (ltmaxambient)
                        {
                            Subcool = "[key.Subcooling] " + cu.SeprLt.Subcooling[i].KRound(Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            CompSpeed = cu.isVariableSpeed() ? (cu.SeprLt.IsSynchronous ? string.Format("[key.CompressorSpeed] {0} {1}", (int)cu.SeprLt.RequiredSpeed[i], "1/min") : "[key.DriveFrequency] " + cu.SeprLt.RequiredSpeed[i].ToString("0") + " Hz") : "";
                        }
                        else if (mtmaxambient)
                        {
                            Subcool = "[key.Subcooling] " + cu.SeprMt.Subcooling[i].KRound(Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            CompSpeed = cu.isVariableSpeed() ? (cu.SeprMt.IsSynchronous ? string.Format("[key.CompressorSpeed] {0} {1}", (int)cu.SeprMt.RequiredSpeed[i], "1/min") : "[key.DriveFrequency] " + cu.SeprMt.RequiredSpeed[i].ToString("0") + " Hz") : "";
                        }

                        model.Items.Add(GetSeprSectionHeader("[key.ParametersAt" + (ispartload ? "Part" : "Full") + "LoadAmbient]", Ambient, AmbientMT, "&#176;C", Subcool, CompSpeed));
                        // Unlike points A to D, these values are formatted without KRound first.
                        model.Items.Add(GetSeprDataItem("[key." + HumidityText + "CoolingCapacity]", "Q<sub>" + indexNames[i] + "</sub>", ltmaxambient ? cu.SeprLt.Capacity[i].ToRoundedString(2, DecimalSeparator) : null, mtmaxambient ? cu.SeprMt.Capacity[i].ToRoundedString(2, DecimalSeparator) : null, "kW"));
                        model.Items.Add(GetSeprDataItem("[key." + HumidityText + "PowerInput]", "P<sub>" + indexNames[i] + "</sub>", ltmaxambient ? cu.SeprLt.Power[i].ToRoundedString(2, DecimalSeparator) : null, mtmaxambient ? cu.SeprMt.Power[i].ToRoundedString(2, DecimalSeparator) : null, "kW"));
                        model.Items.Add(GetSeprDataItem("[key." + HumidityText + "COP]", "COP<sub>" + indexNames[i] + "</sub>", ltmaxambient ? cu.SeprLt.COP[i].ToRoundedString(2, DecimalSeparator) : null, mtmaxambient ? cu.SeprMt.COP[i].ToRoundedString(2, DecimalSeparator) : null, string.Empty));
                        if (cu.IsNewCoolMediumTemp)
                        {
                            model.Items.Add(GetSeprDataItem("[key." + HumidityText + "LiquidReceiverAbsPressure]", "pLR<sub>" + indexNames[i] + "</sub>", ltmaxambient ? cu.SeprLt.LiquidReceiverPressure[i].ToRoundedString(2, DecimalSeparator) : null, mtmaxambient ? cu.SeprMt.LiquidReceiverPressure[i].ToRoundedString(2, DecimalSeparator) : null, "bar"));
                        }
                    }

                    // The suction value comes from SeprLt when present, otherwise from SeprMt. It
                    // is formatted to 2 decimals.
                    model.UsedSuctionUnit = "&#176;C";
                    if (hasLt)
                    {
                        model.UsedSGR = cu.SeprLt.SuctionValue.ToRoundedString(2, DecimalSeparator);
                    }
                    else if (hasMt)
                    {
                        model.UsedSGR = cu.SeprMt.SuctionValue.ToRoundedString(2, DecimalSeparator);
                    }
                    else
                    {
                        model.UsedSGR = "20.00";  // Default
                        model.UsedSuctionUnit = "&#176;C";
                    }

                    // Each side's degradation coefficient is shown, or an empty string when that
                    // side is absent.
                    model.DegredationCoefficientLt = hasLt ? cu.SeprLt.DegradeCoeff.ToRoundedString(2, DecimalSeparator) : string.Empty;
                    model.DegredationCoefficientMt = hasMt ? cu.SeprMt.DegradeCoeff.ToRoundedString(2, DecimalSeparator) : string.Empty;
                    // Variable-speed or digital units are labelled stepless; all others are
                    // labelled fixed.
                    model.CapacityControl = cu.isVariableSpeed() || cu.isDigital() ? "[key.Stepless]" : "[key.Fixed]";
                }
                // These flags are set for every condensing unit. When both sides are absent they
                // are false and Items stays empty.
                model.HasLt = hasLt;
                model.HasMt = hasMt;
                model.UsesCopLt = hasLt && cu.SeprLt.UsesCOP;
                model.UsesCopMt = hasMt && cu.SeprMt.UsesCOP;
                // For units without IsNewCoolMediumTemp, only CO2 variable-speed units get a
                // summary receiver pressure in bar. All others get empty text and no unit.
                if (!cu.IsNewCoolMediumTemp)
                {
                    model.LiquidReceiverPressure = cu.CUType == CuType.CO2 && cu.isVariableSpeed() ? cu.Co2Data.LiqReceiverPressure.ToRoundedString(2, DecimalSeparator) : string.Empty;
                    model.LiquidReceiverPressureUnit = cu.CUType == CuType.CO2 && cu.isVariableSpeed() ? "bar" : string.Empty;
                }
            }

            return model;
        }
      /// <summary>
      /// Builds a plain data row. IsSectionHeader = false separates it from the header rows that
      /// group it by ambient point.
      /// </summary>
      private SeprDataItemViewModel GetSeprDataItem(string name, string symbol, string ltValue, string mtValue, string unit)
        {
            SeprDataItemViewModel vm = new SeprDataItemViewModel();
            vm.Item = name;
            vm.Symbol = symbol;
            vm.LtValue = ltValue;
            vm.MtValue = mtValue;
            vm.Unit = unit;
            vm.IsSectionHeader = false;
            return vm;
        }

        /// <summary>
        /// Builds a header row for an ambient point. It carries each side's ambient value plus the
        /// subcooling and speed text, and leaves Symbol unset.
        /// </summary>
        private SeprDataItemViewModel GetSeprSectionHeader(string name, string ltValue, string mtValue, string unit, string subcooling, string speed)
        {
            SeprDataItemViewModel vm = new SeprDataItemViewModel();
            vm.Item = name;
            vm.LtValue = ltValue;
            vm.MtValue = mtValue;
            vm.Unit = unit;
            vm.SubcoolingDetails = subcooling;
            vm.SpeedDetails = speed;
            vm.IsSectionHeader = true;
            return vm;
        }
    }
}
