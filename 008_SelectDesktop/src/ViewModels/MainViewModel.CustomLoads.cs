/*
 * Adds the desktop selection screen's actions to the main view model: applying conditions picked
 * from a table cell, switching measurement units, editing and charting custom day/night loads,
 * applying or clearing system-view line losses, building translated labels, and exporting PDF
 * reports, CSV files and clipboard content. Many actions write settings through ProjectManager,
 * CustomDataManager or UserManager and then call StatusUpdated or SetupConditionsAndFamilies. The
 * _loadingInProgress flag brackets batches of property writes. _customLoadEditingInProgress keeps
 * SetupCustomLoads from rebuilding the interval list while an edited item is being saved.
 * Generated System.Drawing bitmaps become WPF BitmapImage objects through a rewound memory stream
 * loaded with OnLoad caching.
 */
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using SelectConfiguration;
using SelectBusiness.ViewModels;
using SelectBusiness;
using System.Reflection;
using SelectBusiness.Concrete;
using System.Drawing;
using SelectDesktop.Tools;
using System.Text;


namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region previously in selection viewmodel
        #region Set operating and product settings
        /// <summary>
        /// Applies the header temperatures of a clicked table cell as the project's operating
        /// conditions. The column header is always passed as the evaporating temperature. The row
        /// header is passed as a condensing temperature, an ambient or a gas cooler temperature,
        /// depending on the view and the table type. If no table matches the selected name, nothing
        /// is written and conditions are not refreshed.
        /// </summary>
        public void SetOperatingConditionsFromTable(int columnIndex, int rowIndex, bool isTransCritical)
        {
            TableViewModel table = null;
            if (this.TableData != null && this.TableData.Tables.Count > 0)
            {
                // When nothing is selected yet, the first table name becomes the selection, so
                // this method can change SelectedTable as a side effect; TableNames must then hold
                // at least one entry.
                if (this.SelectedTable == null)
                {
                    this.SelectedTable = this.TableNames[0];
                }
                // Tables are matched by their DisplayName against the selection's InternalName,
                // and the first match is used.
                foreach (TableViewModel vm in this.TableData.Tables)
                {
                    if (vm.DisplayName == this.SelectedTable.InternalName)
                    {
                        table = vm;
                        break;
                    }
                }
            }

            if (table != null)
            {
                
                if(View == ProductGroup.CondensingUnits)
                {
                    // In a table flagged IsNewCoolLT the row header is a condensing temperature,
                    // so both the evaporating and the condensing dirty flags are raised.
                    if (table.IsNewCoolLT)
                    {
                        double rowTemp = (double)table.RowHeaderValues[rowIndex];
                        double columnTemp = (double)table.ColumnHeaderValues[columnIndex];
                        EvapIsUpdated = true;
                        CondIsUpdated = true;
                        ProjectManager.SetEvapTempAndCondTemp(UserDetails.UserId, columnTemp, rowTemp, this.UserDetails.Units);
                    }
                    else // not "new" means it is a HT or MT
                    {
                        // For the other condensing unit tables the row header is taken as ambient,
                        // so only EvapIsUpdated is raised and the condensing flag is left as it
                        // was.
                        double rowTemp = (double)table.RowHeaderValues[rowIndex];
                        double columnTemp = (double)table.ColumnHeaderValues[columnIndex];
                        EvapIsUpdated = true;
                        ProjectManager.SetEvapTempAndAmbient(UserDetails.UserId, columnTemp, rowTemp, this.UserDetails.Units);
                    }
                }
                else
                {
                    // isTransCritical is used to switch between discharge/condensing tables in the utility view
                    if (table.IsTranscritical && isTransCritical)
                    {
                        // get the first transcritical header row
                       int governingColumn = 0;
                       // Finds the first row flagged as a transcritical header, and the clicked
                       // row is offset by that index; if no row is flagged, the offset stays 0.
                       // Example: header at row 5 and clicked row 2 reads row header and row data
                       // at index 7.
                       for (int i = 0; i < table.RowData.Count; i++)
                       {
                           if (table.RowData[i].IsTranscritHeader)
                           {
                               governingColumn = i;
                               break;
                           }
                       }

                        double rowTemp = (double)table.RowHeaderValues[rowIndex + governingColumn];
                        double columnTemp = (double)table.ColumnHeaderValues[columnIndex];
                        // The discharge pressure is not typed in by the user; it comes from the
                        // optimum pressure precomputed for that row at the clicked column, and it
                        // is sent together with both temperatures.
                        double calculatedDischargePressure = table.RowData[rowIndex + governingColumn].CalculatedOptimumPressure[columnIndex];
                        EvapIsUpdated = true;
                        CondIsUpdated = true;
                        // The suction dirty flag is raised only when suction gas return mode is
                        // off.
                        if (!UseSGR)
                        {
                            SuctionIsUpdated = true;
                        }
                        ProjectManager.SetEvapTempCoolGasTempAndCondPressure(UserDetails.UserId, columnTemp, rowTemp, calculatedDischargePressure, this.UserDetails.Units);
                    }
                    else
                    {
                        double rowTemp = (double)table.RowHeaderValues[rowIndex];
                        double columnTemp = (double)table.ColumnHeaderValues[columnIndex];
                        EvapIsUpdated = true;
                        CondIsUpdated = true;
                        if (!UseSGR)
                        {
                            SuctionIsUpdated = true;
                        }
                        ProjectManager.SetEvapTempAndCondTemp(UserDetails.UserId, columnTemp, rowTemp, this.UserDetails.Units);
                    }
                }
                // Passing false refreshes the conditions without rebuilding the unit families.
                this.SetupConditionsAndFamilies(false);
            }

        }
        #endregion
        /// <summary>
        /// Builds a translated HTML data sheet for the selected model under the given condition,
        /// renders it to a PDF at exportPath and opens the file. Header, footer and body are each
        /// translated separately, and the body then has further keys replaced from the language
        /// file.
        /// </summary>
        public void ExportDataSheet(string exportPath, StandardCondition cond)
        {
            IReportHtmlGenerator reportGenerator = new ReportHtmlGenerator(ViewModelFactory, VersionManager, UserManager, Assembly.GetExecutingAssembly().GetName().Version.ToString(), Properties.Settings.Default.Language);
            // A model that is not official counts as preliminary. That case takes precedence over
            // a restriction when the popup key for the footer is chosen; with neither, the key
            // stays empty.
            bool isPrelim = !this.SelectedBaseModel.IsOfficialModel;
            string key = string.Empty;
            if(isPrelim)
            {
                key = "[key.PrelimAndUnofficialData_popup]";
            }
            else if(this.SelectedBaseModel.HasRestriction)
            {
                // The key embeds the numeric restriction type; for example, an enum value of 3
                // gives "[key.Restriction3_popup]".
                key = String.Format("[key.Restriction{0}_popup]",(int)this.SelectedBaseModel.RestrictionType);
            }

            string header = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, reportGenerator.GenerateDataSheetPageHeader(UserDetails.UserId, cond, SelectedBaseModel.BaseModel.Brand));
            string footer = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, reportGenerator.GenerateDataSheetPageFooter(key));
            string contents = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, reportGenerator.GenerateDataSheetHtml(UserDetails.UserId, cond));
            contents = reportGenerator.ReplaceKeysFromLanguageFile(UserDetails.UserId, contents, cond);

            byte[] coverPage = reportGenerator.GetReportCover();
            try
            {
                Reporting rep = new Reporting();
                // The value passed after the header is 120 when the model is preliminary or
                // restricted and 80 otherwise, so only these pages differ in that setting.
                File.WriteAllBytes(exportPath, rep.PdfReport(contents, 80, header, ((isPrelim||SelectedBaseModel.HasRestriction) ? 120 : 80), footer, null, null));

                // Process.Start on a file path opens it with the application associated with the
                // extension.
                if (File.Exists(exportPath))
                    Process.Start(exportPath);
            }
            catch (Exception ex)
            {
                // Failures while rendering, writing or opening are logged and shown in a message
                // box rather than rethrown, so the caller gets no sign of failure.
                ex.ToDebugLog(null);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Switches the user's measurement units, saves them, converts the pack capacities and
        /// rebuilds the conditions and families. Any temperature preset that was active is then
        /// reapplied. Calls made while loading is in progress are ignored.
        /// </summary>
        public void SetMeasurementUnits(MeasurementUnits units)
        {
            if (!this._loadingInProgress)
            {
                // The preset flags are read before anything changes so the same preset can be
                // reapplied after the rebuild.
                bool wasLowTempPreset = this.IsLowTempPreset;
                bool wasMediumTempPreset = this.IsMediumTempPreset;
                bool wasHighTempPreset = this.IsHighTempPreset;
                // The old units must be captured before UserDetails.Units is overwritten, because
                // the capacity conversion needs both the source and the target units.
                MeasurementUnits sourceUnits = UserDetails.Units;
                UserDetails.Units = units;
                this.UserManager.SaveUserDetails(UserDetails, UserDetails.UserId);
                UpdatePackCapacities(sourceUnits, units);
                // Every dirty flag is raised, and the table is marked for recalculation, because
                // all displayed values change units.
                CondIsUpdated = true;
                EvapIsUpdated = true;
                SuctionIsUpdated = true;
                SubcoolingOrLiqTempIsUpdated = true;
                TableNeedsReCalc = true;

                // Setting the flag here makes any re-entrant SetMeasurementUnits call during the
                // rebuild return at the guard above.
                this._loadingInProgress = true;
                // The annual running cost view is switched off for any unit system other than SI,
                // and only when it is currently shown, since the call toggles.
                if (this.ShowAnnualRunningCost && units != MeasurementUnits.SI)
                {
                    this.ToggleAnnualRunningCost();
                }
                this.SetupConditionsAndFamilies(setupFamilies: true);
                if(wasLowTempPreset)
                {
                    SetToLowTempPreset();
                }
                if(wasMediumTempPreset)
                {
                    SetToMediumTempPreset();
                }
                if(wasHighTempPreset)
                {
                    SetToHighTempPreset();
                }
                this._loadingInProgress = false;
            }
        }

        /// <summary>
        /// Converts the required and minimum pack capacities from the old to the new units. The
        /// required maximum is replaced by the fixed value for the target units, while the minimum
        /// maximum is converted and capped at 1000; for example, a converted value of 1200 becomes
        /// 1000. The new capacities are assigned only after both maxima are updated.
        /// </summary>
        private void UpdatePackCapacities(MeasurementUnits sourceUnits, MeasurementUnits targetUnits)
        {
            var newRequired = (decimal)UnitConversions.ConvertCapacityUnit((double)this.RequiredCapacity, sourceUnits, targetUnits);
            var newMinimum = (decimal)UnitConversions.ConvertCapacityUnit((double)this.MinimumCapacity, sourceUnits, targetUnits);
            RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(targetUnits);
            MinimumCapacityMax = (decimal)UnitConversions.ConvertCapacityUnit((double)this.MinimumCapacityMax, sourceUnits, targetUnits);
            if (MinimumCapacityMax > 1000)
            {
                MinimumCapacityMax = 1000;
            }

            RequiredCapacity = newRequired;
            MinimumCapacity = newMinimum;
        }

        /// <summary>
        /// Each list item is cast to the concrete RefrigerantListItem to reach Clear; an item of
        /// any other implementing type would throw InvalidCastException.
        /// </summary>
        public void ClearSelectedRefrigerants()
        {
            foreach (IRefrigerantListItem rli in RefrigerantList)
            {
                ((RefrigerantListItem)rli).Clear();
            }
            // The status is updated once, after all items are cleared, rather than once per item.
            this.StatusUpdated(false);
        }

        public void ClearSelectedPowerSupplies()
        {
            foreach (IPowerSupplyListItem psi in PowerSupplyList)
            {
                ((PowerSupplyListItem)psi).Clear();
            }
            this.StatusUpdated(false);
        }
        /// <summary>
        /// Rebuilds the bound list of custom load intervals from the project's stored custom loads.
        /// It does nothing while an interval edit is being saved, so the item that raised the edit
        /// is not removed from the list.
        /// </summary>
        protected void SetupCustomLoads()
        {
            if (!this._customLoadEditingInProgress)
            {
                // CustomLoadIntervals must actually hold an ObservableCollection; otherwise this
                // cast throws.
                ObservableCollection<CustomLoadIntervalItem> intervals = (ObservableCollection<CustomLoadIntervalItem>)this.CustomLoadIntervals;
                // The list is cleared even when custom loads are off, which leaves it empty in
                // that case.
                intervals.Clear();
                if (this.UseCustomLoads)
                {
                    // The current DayLoad and NightLoad are passed to the factory with the user id
                    // when the intervals are fetched.
                    CustomLoadsViewModel customLoads = this.ViewModelFactory.GetCustomLoadsForCurrentProject(UserDetails.UserId, (double)this.DayLoad, (double)this.NightLoad);
                    foreach (CustomLoadIntervalViewModel interval in customLoads.Intervals)
                    {
                        CustomLoadIntervalItem newItem = new CustomLoadIntervalItem(interval.Ambient, interval.DayHours, interval.NightHours, interval.DayLoad, interval.NightLoadPercentage);
                        // Each new item is subscribed so that its edits are written back through
                        // customLoadItem_StatusUpdated.
                        newItem.StatusUpdated += customLoadItem_StatusUpdated;
                        intervals.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the edited intervals back to the custom data and refreshes the status. The flag
        /// is held around both calls so that SetupCustomLoads, if it runs in this window, leaves
        /// the interval list alone. The flag is not reset if either call throws.
        /// </summary>
        protected void customLoadItem_StatusUpdated(object sender, EventArgs e)
        {
            this._customLoadEditingInProgress = true;
            this.UpdateCustomLoads();
            this.StatusUpdated(false);
            this._customLoadEditingInProgress = false;
        }

        /// <summary>
        /// Renders the day and night temperature diagrams at 250 by 145 pixels on white with 10
        /// point Arial. They are passed the condensing offsets, the minimum condensing values and
        /// the comparison setting. Each diagram is converted to a BitmapImage, and a null result
        /// clears the matching property.
        /// </summary>
        protected void SetupDayNightGraphs()
        {
            Bitmap dayLoadDiagram = this.AnnualRunningCostBitampGenerator.GenerateDayNightTemperatureDiagram(UserDetails.UserId, 250, 145, System.Drawing.Color.White, new System.Drawing.Font("Arial", 10),
                (double)this.CondAboveAmbient, (double)this.MinCondensing, (double)this.ComparisonMinCond, RunningCostPeriod.Day, this.ShowComparison);

            Bitmap nightLoadDiagram = this.AnnualRunningCostBitampGenerator.GenerateDayNightTemperatureDiagram(UserDetails.UserId, 250, 145, System.Drawing.Color.White, new System.Drawing.Font("Arial", 10),
                (double)this.CondAboveAmbient, (double)this.MinCondensing, (double)this.ComparisonMinCond, RunningCostPeriod.Night, this.ShowComparison);
            if (dayLoadDiagram != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    dayLoadDiagram.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    ms.Position = 0; // Very important when reusing the MemoryStream afterwards!
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = ms;
                    // OnLoad makes the image decode all data during EndInit, so it stays usable
                    // after the using block disposes the stream; the same pattern is used for
                    // every diagram below.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                    this.DaytimeTemperaturesGraph = image;
                }
            }
            else
            {
                this.DaytimeTemperaturesGraph = null;
            }

            if (nightLoadDiagram != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    nightLoadDiagram.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    ms.Position = 0; // Very important when reusing the MemoryStream afterwards!
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = ms;
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                    this.NighttimeTemperaturesGraph = image;
                }
            }
            else
            {
                this.NighttimeTemperaturesGraph = null;
            }
        }

        /// <summary>
        /// Copies the interval items from the screen into a freshly fetched custom loads model by
        /// index, then passes it to CustomDataManager. Example: with 3 stored intervals and 4 on
        /// screen, the first 3 are overwritten and the 4th is appended; stored intervals beyond the
        /// screen count are kept unchanged.
        /// </summary>
        protected void UpdateCustomLoads()
        {
            CustomLoadsViewModel model = this.ViewModelFactory.GetCustomLoadsForCurrentProject(UserDetails.UserId, (double)this.DayLoad, (double)this.NightLoad);
            ObservableCollection<CustomLoadIntervalItem> intervals = (ObservableCollection<CustomLoadIntervalItem>)this.CustomLoadIntervals;
            for (int i = 0; i < intervals.Count; i++)
            {
                if (model.Intervals.Count > i)
                {
                    model.Intervals[i].Ambient = intervals[i].Ambient;
                    model.Intervals[i].DayHours = intervals[i].DayHours;
                    model.Intervals[i].NightHours = intervals[i].NightHours;
                    model.Intervals[i].DayLoad = intervals[i].DayLoad;
                    model.Intervals[i].NightLoadPercentage = intervals[i].NightLoadPercentage;
                }
                else
                {
                    CustomLoadIntervalViewModel newInterval = new CustomLoadIntervalViewModel()
                    {
                        Ambient = intervals[i].Ambient,
                        DayHours = intervals[i].DayHours,
                        NightHours = intervals[i].NightHours,
                        DayLoad = intervals[i].DayLoad,
                        NightLoadPercentage = intervals[i].NightLoadPercentage,
                    };
                    model.Intervals.Add(newInterval);
                }
            }
            this.CustomDataManager.UpdateCustomLoads(model);
        }
        /// <summary>
        /// Renders the day and night custom load diagrams only when custom loads are enabled;
        /// otherwise both diagram properties are cleared. The current DayLoad and NightLoad are
        /// passed to the generator, and a null bitmap clears just its own property.
        /// </summary>
        protected void SetupCustomLoadsDiagrams()
        {
            if (this.UseCustomLoads)
            {
                Bitmap dayLoadDiagram = this.AnnualRunningCostBitampGenerator.GenerateCustomLoadsDiagram(UserDetails.UserId, 250, 145, System.Drawing.Color.White, new System.Drawing.Font("Arial", 10), (double)this.DayLoad, (double)this.NightLoad, RunningCostPeriod.Day);
                Bitmap nightLoadDiagram = this.AnnualRunningCostBitampGenerator.GenerateCustomLoadsDiagram(UserDetails.UserId, 250, 145, System.Drawing.Color.White, new System.Drawing.Font("Arial", 10), (double)this.DayLoad, (double)this.NightLoad, RunningCostPeriod.Night);
                if (dayLoadDiagram != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        dayLoadDiagram.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                        ms.Position = 0; // Very important when reusing the MemoryStream afterwards!
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.StreamSource = ms;
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.EndInit();
                        this.DaytimeLoadsDiagram = image;
                    }
                }
                else
                {
                    this.DaytimeLoadsDiagram = null;
                }

                if (nightLoadDiagram != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        nightLoadDiagram.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                        ms.Position = 0; // Very important when reusing the MemoryStream afterwards!
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.StreamSource = ms;
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.EndInit();
                        this.NighttimeLoadsDiagram = image;
                    }
                }
                else
                {
                    this.NighttimeLoadsDiagram = null;
                }
            }
            else
            {
                this.NighttimeLoadsDiagram = null;
                this.DaytimeLoadsDiagram = null;
            }
        }
        /// <summary>
        /// Sets every stored interval's day load to DayLoad and its night load percentage to
        /// NightLoad. Ambient and hour values are kept. The reset is stored through
        /// CustomDataManager without calling SaveCustomLoads.
        /// </summary>
        public void ResetCustomLoads()
        {
            CustomLoadsViewModel model = this.ViewModelFactory.GetCustomLoadsForCurrentProject(UserDetails.UserId, (double)this.DayLoad, (double)this.NightLoad);
            foreach (CustomLoadIntervalViewModel interval in model.Intervals)
            {
                interval.DayLoad = this.DayLoad;
                interval.NightLoadPercentage = this.NightLoad;
            }
            this.CustomDataManager.UpdateCustomLoads(model);
            this.StatusUpdated(false);
        }
        public void SaveCustomLoads()
        {
            // Persisting is separate from UpdateCustomLoads; edits stored there are only saved
            // when this is called.
            this.CustomDataManager.SaveCustomLoadsData();
        }
        #region System view methods
        /// <summary>
        /// Takes line losses, superheat and liquid or gas cooler temperature from the system
        /// diagram and applies them to the project. The loading flag is held while the properties
        /// are set, and the status is then updated once.
        /// </summary>
        public void UpdateSystemView(SystemDiagramViewModel systemViewModel)
        {
            _loadingInProgress = true;
            // System view values always switch the project to suction gas return mode, with liquid
            // temperature instead of subcooling.
            UseSGR = true;
            // A transcritical system sets the gas cooler outlet temperature; any other system sets
            // the liquid temperature.
            if (systemViewModel.IsTranscritical)
            {
                CoolGasTemp = systemViewModel.CoolGasTemperature;
            }
            else
            {
                LiquidTemperature = systemViewModel.LiquidTemperature;
            }
            SuctionGasReturn = systemViewModel.SuctionGasReturn;
            SuctionIsUpdated = true;
            UsefulSuperheat = systemViewModel.UsefulSuperheat;
            UseSubcooling = false;
            SubcoolingOrLiqTempIsUpdated = true;
            SuctionLinePd = systemViewModel.SuctionLinePd;
            DischargeLinePd = systemViewModel.DischargeLinePd;
            LiquidLineTempRise = systemViewModel.EviLiquidLineTempRise;
            // When the useful superheat differs from the suction superheat, the separate useful
            // superheat value is kept by turning off the UseUsefulSuperheat option.
            if (UsefulSuperheat != SuctionSuperheat)
            {
                UseUsefulSuperheat = false;
            }
            // System view is switched on when any line loss is positive or the superheats differ;
            // this method never switches it off, even when all values are zero.
            if (DischargeLinePd > 0 || LiquidLineTempRise > 0 || SuctionLinePd > 0 || UsefulSuperheat != SuctionSuperheat)
            {
                SystemView = true;
            }
            _loadingInProgress = false;
            StatusUpdated(false);
        }

        /// <summary>
        /// Resets all line losses to zero and makes the useful superheat equal to the suction
        /// superheat. The system view is left open or closed according to closeSystemView, and the
        /// status is then updated once.
        /// </summary>
        public void ClearSystemView(bool closeSystemView)
        {
            _loadingInProgress = true;
            UsefulSuperheat = SuctionSuperheat;
            SuctionLinePd = 0;
            DischargeLinePd = 0;
            LiquidLineTempRise = 0;
            SystemView = !closeSystemView;
            SuctionIsUpdated = true;
            _loadingInProgress = false;
            StatusUpdated(false);
        }
        #endregion
        /// <summary>
        /// Writes the annual running cost as translated CSV to exportPath and opens it. The pack
        /// report is used when the pack view is active, and the standard report otherwise. The CSV
        /// format comes from the project's condition settings.
        /// </summary>
        public void ExportAnnualRunningCost(string exportPath)
        {
            ConditionsSettingsViewModel settings = this.ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            // Comparison figures are included only while the comparison is shown; otherwise null
            // is passed.
            AnnualRunningCostViewModel comparisonCost = this.ShowComparison ? this.AnnualRunningCostComparison : null;
            ISpreadsheetGenerator generator = new SpreadsheetGenerator(Properties.Settings.Default.Language, settings.CSVFormat);
            string contents = string.Empty;
            if (this.ShowPackAnnualRunningCost)
            {
                contents = generator.GeneratePackAnnualRunningCostReportCsv(this.AnnualRunningCost, this.CurrentPack, comparisonCost, settings, this.VersionManager.GetDatabaseRevisionVersion(), Assembly.GetExecutingAssembly().GetName().Version.ToString(), UserDetails.Units);
            }
            else
            {
                contents = generator.GenerateAnnualRunningCostReportCsv(this.AnnualRunningCost, comparisonCost, settings, this.VersionManager.GetDatabaseRevisionVersion(), Assembly.GetExecutingAssembly().GetName().Version.ToString(), UserDetails.Units);
            }
            contents = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, contents);
            try
            {
                // The file is overwritten, not appended to, and written as UTF-8.
                StreamWriter writer = new StreamWriter(exportPath, false, Encoding.GetEncoding("UTF-8"));
                writer.WriteLine(contents);
                writer.Close();
                writer.Dispose();
                if (File.Exists(exportPath))
                {
                    Process.Start(exportPath);
                }
            }
            catch (Exception ex)
            {
                ex.ToDebugLog(null);
                MessageBox.Show(ex.Message);

            }

        }
        #region Info page methods
        /// <summary>
        /// Builds a new info view model on each call; this overload receives the main view model
        /// itself.
        /// </summary>
        public InfoViewModel GetContentForInfoWindow()
        {
            return new InfoViewModel(this, XamlFactory, LanguageTranslator);
        }

        /// <summary>
        /// The release notes overload does not receive the main view model; the flags choose which
        /// notes appear and whether a continue option is shown.
        /// </summary>
        public InfoViewModel GetContentForReleaseNotesWindow(bool software, bool data, bool showContinue)
        {
            return new InfoViewModel(XamlFactory, LanguageTranslator, software, data, showContinue);
        }
        public void Open3dDrawingWebLink()
        {
            if (this.Drawing3dAvailable)
            {
                // The base address comes from configuration when set, otherwise from the built-in
                // default, and the drawing name is appended after a slash.
                string url = (Config.GetSetting("3dDrawingBaseUrl") ?? "http://drawings.example/drawings/3d") + "/" + this.Drawing3dName;
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception ex)
                {
                    ex.ToDebugLog(null);
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // When no 3D drawing is available, a translated notice is shown instead of opening
                // anything.
                System.Windows.MessageBox.Show(this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "3dDrawingUnavailable"));
            }
        }
        #endregion

        #region ExportToClipboard
        /// <summary>
        /// Copies the selection list to the clipboard as translated tab-separated text, built from
        /// a freshly fetched list model rather than from the one on screen.
        /// </summary>
        public void CopySelectionListToClipboard()
        {
            // get a new view model so the calculated columns are not affected by preferences
            int newSortColumn = this.SelectionListSortColumn - 9;
            // The sort column is shifted down by 9 and clamped at 0; for example, 12 becomes 3 and
            // 4 becomes 0.
            if (newSortColumn < 0)
            {
                newSortColumn = 0;
            }
            ConditionsSettingsViewModel settings = this.ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            SelectionListViewModel selectionListModel = this.ViewModelFactory.GetSelectionListForCurrentProject(UserDetails.UserId, newSortColumn, true);
            ISpreadsheetGenerator generator = new SpreadsheetGenerator(Properties.Settings.Default.Language, settings.CSVFormat);
            string contents = generator.GenerateSelectionListTsvForClipboard(selectionListModel, settings, -1, this.VersionManager.GetDatabaseRevisionVersion(), Assembly.GetExecutingAssembly().GetName().Version.ToString());
            contents = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, contents);
            System.Windows.Clipboard.SetText(contents);
        }
        /// <summary>
        /// Renders the current envelope, with its key, at the size chosen in EnvelopeExportSize and
        /// puts the image on the clipboard. Nothing is copied if no bitmap is produced, and the
        /// clipboard is left unchanged.
        /// </summary>
        public void CopyEnvelopeImageToClipboard()
        {
            // The size text is expected as width "x" height. Example: "800x600" gives 800 by 600,
            // while "800x" leaves one part after empty entries are removed, so the 640 by 480
            // default is kept.
            string[] sizes = EnvelopeExportSize.Split(new string[] { "x" }, StringSplitOptions.RemoveEmptyEntries);
            int width = 640;
            int height = 480;
            if (sizes.Length == 2)
            {
                // TryParse sets the output to 0 on failure, so each default is restored
                // separately; "abcx600" gives 640 by 600.
                if (!Int32.TryParse(sizes[0], out width))
                {
                    width = 640;
                }
                if (!Int32.TryParse(sizes[1], out height))
                {
                    height = 480;
                }
            }

            // The image uses a white background and 12 pixel Arial and shows the operating point.
            // The envelope's visibility, key, frequency range and language come from the view
            // model, and the variable speed flag comes from the selected model.
            Bitmap envelopeBitmap = this.EnvelopeBitmapGenerator.GetEnvelopeImageForCurrentProjectWithKey(UserDetails.UserId, width, height, backgroundColour: System.Drawing.Color.White, envelopeFont: new System.Drawing.Font("Arial", 12, System.Drawing.GraphicsUnit.Pixel), refTypeIcon: null, showOpCondsPoint: true, envelopeVisibility: this.VisibleEnvelopes, envelopeKey: this.EnvelopeKey, isForVS: this.SelectedBaseModel.BaseModel.IsVariableSpeed, freqRange: this.FreqRange, languageTranslator: this.LanguageTranslator, language: this.SelectedLanguage.Code);
            BitmapImage img;
            if (envelopeBitmap != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    envelopeBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    ms.Position = 0; // Very important when reusing the MemoryStream afterwards!

                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = ms;
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                    img = image;
                }
            }
            else
            {
                img = null;
            }
            if (img != null)
            {
                System.Windows.Clipboard.SetImage(img);
            }

        }

        public VersionInfoViewModel GetVersionInfo()
        {
            var info = this.VersionManager.GetFullVersionInfo();
            // The software version from the version manager is replaced by the version of the
            // running assembly.
            info.SoftwareVersion = Assembly.GetExecutingAssembly().GetName().Version;
            return info;
        }

        public string TranslateText(string text)
        {
            return LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, text);
        }

        public string GetCurrentLocale()
        {
            return LanguageTranslator.CurrentLocale;
        }
        #endregion

        public void UpdateTableColumnWidth(int index, int changeAmount)
        {

            // Only forwards the change to ProjectManager for the current user; no status update
            // follows here.
            ProjectManager.ChangeTableColumnWidth(UserDetails.UserId, index, changeAmount);

        }
        /// <summary>
        /// Builds the translated HTML report for the user, renders it to a PDF at exportPath and
        /// opens it. The popup key is chosen by the same rule as the data sheet, but here it goes
        /// into the body HTML and the footer is the generic report footer.
        /// </summary>
        public void ExportSeprReport(string exportPath, bool isCustom)
        {
            IReportHtmlGenerator reportGenerator = new ReportHtmlGenerator(ViewModelFactory, VersionManager, UserManager, Assembly.GetExecutingAssembly().GetName().Version.ToString(), Properties.Settings.Default.Language);
            bool isPrelim = !this.SelectedBaseModel.IsOfficialModel;
            string key = string.Empty;
            if (isPrelim)
            {
                key = "[key.PrelimAndUnofficialData_popup]";
            }
            else if (this.SelectedBaseModel.HasRestriction)
            {
                key = String.Format("[key.Restriction{0}_popup]", (int)this.SelectedBaseModel.RestrictionType);
            }

            string header = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, reportGenerator.GenerateSeprReportPageHeader(UserDetails.UserId));
            string footer = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, reportGenerator.GenerateReportPageFooter());
            string contents = LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, reportGenerator.GenerateSeprReportHtml(UserDetails.UserId, isCustom, key));
         
            try
            {
                Reporting rep = new Reporting();
                // Unlike the data sheet, the values passed to PdfReport are fixed at 50 and 80,
                // whatever the model's status.
                File.WriteAllBytes(exportPath, rep.PdfReport(contents, 50, header, 80, footer, null, null));

                if (File.Exists(exportPath))
                    Process.Start(exportPath);
            }
            catch (Exception ex)
            {
                ex.ToDebugLog(null);
                MessageBox.Show(ex.Message);
            }
        }

        private void SetObbemexToolDescription()
        {
            // The translated text is treated as HTML and turned into a document for display.
            this.ObbemexToolDescription = XamlFactory.GetDocumentFromHtmlString(LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "ComponentsDescription"));
        }

        #region Country section stuff
        /// <summary>
        /// Returns the countries with their display names translated into the current language. The
        /// names are overwritten on the objects the factory returned before they are added to the
        /// new collection.
        /// </summary>
        public ObservableCollection<CountryViewModel> GetCountryList()
        {
            List<CountryViewModel> fullList = this.ViewModelFactory.GetListOfCountries();
            ObservableCollection<CountryViewModel> result = new ObservableCollection<CountryViewModel>();
            foreach(CountryViewModel svm in fullList)
            {
                svm.DisplayName = this.LanguageTranslator.GetTranslatedText(Properties.Settings.Default.Language, svm.DisplayName);
                result.Add(svm);
            }
            return result;
        }
        #endregion

        #region Labels
        /// <summary>
        /// Updates the values used for header text that changes depending on the transcritical setting.
        /// </summary>
        private void UpdateComboBoxKeys()
        {
            // In transcritical mode the high side is labelled as discharge pressure instead of
            // condensing pressure.
            if (this.IsTranscritical)
            {
                KeyCondensingPressure = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DischargePressure") ?? "";
            }
            else
            {
                KeyCondensingPressure = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CondensingPressure") ?? "";
            }
            this.KeyCondensingTemperature = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CondensingTemperature") ?? "";
            // In the component view, the condensing labels depend on the selected model; in other
            // views they keep the plain translated text.
            if (IsComponentView)
            {
                // A CO2 model with expansion PWM, injection PWM or suction duty shows flash tank
                // temperature and pressure labels instead of condensing ones. Every step of the
                // chain is null-checked, so a missing model falls to the else branch.
                if ((SelectedBaseModel?.BaseModel?.IsCo2ExpansionPWM == true || SelectedBaseModel?.BaseModel?.IsCo2InjectionPWM == true || SelectedBaseModel?.BaseModel?.IsCo2SuctionDuty == true) && SelectedBaseModel?.BaseModel?.Refrigerant?.IsCO2 == true)
                {
                    this.KeyCondensingTemperature = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "FlashTankTemp") ?? "";
                    this.KeyCondensingPressure = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "FlashTankAbsPressure") ?? "";
                }
                else
                {
                    // Other models get a mid-point or dew-point suffix according to UseMidPoint,
                    // plus a separate bubble-point label.
                    this.KeyCondensingTemperature += " " + (UseMidPoint ? this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "MidPt") : this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DewPt"));
                    this.KeyCondensingTemperatureBubble = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CondensingTemperatureBubble") ?? "";
                }
            }
            KeyEvaporatingPressure = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "EvaporatingPressure") ?? "";
            KeyEvaporatingTemperature = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "EvaporatingTemperature") ?? "";

            KeySuctGasReturn = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "SuctGasReturn") ?? "";
            KeySuctSuperheat = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "SuctSuperheat") ?? "";

            KeySubcooling = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Subcooling") ?? "";
            KeyLiquidTemperature = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "LiquidTemperature") ?? "";
			
			KeyDewPoint = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "DewPoint");
			KeyMidPoint = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "MidPointTemp");

            // The low temperature tooltip names a temperature when condensing is given as a
            // temperature, and a pressure otherwise.
            if (this.CondIsTemp)
            {
                this.KeyLTCondensingToolTip = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CondensingOrMTEvapTemperature") ?? "";
            }
            else
            {
                this.KeyLTCondensingToolTip = this.LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "CondensingOrMTEvapPressure") ?? "";
            }
        }
        #endregion
        #region Custom CUs
        public CustomCUsViewModel GetCustomCUsViewModel()
        {
            // A new view model is built on each call, from the shared factory, data manager and
            // unit families and the current user.
            return new CustomCUsViewModel(ViewModelFactory, CustomDataManager, UnitFamilies, UserDetails.UserId);
        }
        #endregion
    #endregion
}
}
