/*
 * Exports the current project's data as CSV files, a copied drawing file and PDF reports, and also
 * handles project saving and opening, the recent-files list, user and project details, dialog view
 * models and applying an advanced search. Most exports follow the same path: read the current
 * project's conditions from ViewModelFactory using UserDetails.UserId, build a
 * SpreadsheetGenerator for the configured language and CSV format, translate the generated text
 * with LanguageTranslator, write it as UTF-8, then open the written file with Process.Start.
 * Errors inside the write block are logged with ToDebugLog and shown in a MessageBox. UserDetails
 * must be loaded first, because nearly every call is keyed on its UserId. CurrentFileSaveLocation,
 * ModelUpdated and the RecentFiles setting are state shared by the save, open and recent-file
 * methods.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using Omu.ValueInjecter;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Abstract.Families;
using SelectBusiness.Abstract.Refrigerants;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.Tools;
using SelectDesktop.ViewModels.Families;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings 
    {        
        /// <summary>
        /// Writes a selection list as CSV. Numbered tokens in the header are swapped for legend
        /// indicators, and matching legend lines are then appended below it. Both passes start from
        /// indicator 1 and walk restriction indexes in the same ascending order. That shared order
        /// is what lets the nth marker in the header match the nth legend line.
        /// </summary>
        protected void ExportSelectionList(string exportPath, SelectionListViewModel selectionList)
        {
            ConditionsSettingsViewModel conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            ISpreadsheetGenerator csvGenerator = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language,conditions.CSVFormat);
            StringBuilder text = new StringBuilder();
            string csvHeaderRow = csvGenerator.GenerateSelectionListReportCsv(selectionList, ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId), VersionManager.GetDatabaseRevisionVersion(), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            csvHeaderRow = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, csvHeaderRow, true);               

            // Add header
            int[] indexUsed = (selectionList.ValidCompressors.Where(a=>a.HasRestriction && a.IsOfficialModel).Select(b => (int)b.RestrictionType)).Distinct().ToArray();
            Array.Sort(indexUsed);

            // First replace all the *5star* with column header place holder (For legend)
            String tableHeaderLegend = csvGenerator.GenerateLegendIndicator(1);
            foreach (int restrictionIndex in indexUsed)
            {                
                // A restriction type of 3 looks for the token "*3*". Every occurrence of that
                // token gets the same indicator.
                csvHeaderRow = csvHeaderRow.Replace(string.Format("*{0}*", restrictionIndex), tableHeaderLegend);
                tableHeaderLegend = csvGenerator.GenerateLegendIndicator(tableHeaderLegend.Length + 1);
            }

            // Warning tokens use the enum value cast to a character. An indicator is only used up
            // when that token actually appears in the header.
            foreach (WarningIndicator warning in Enum.GetValues(typeof(WarningIndicator)))
            {                
                string warningToken=string.Format("*{0}*",(char)warning);
                if (csvHeaderRow.Contains(warningToken))
                {                    
                    csvHeaderRow=csvHeaderRow.Replace(warningToken,tableHeaderLegend);
                    tableHeaderLegend = csvGenerator.GenerateLegendIndicator(tableHeaderLegend.Length + 1);
                }                
            }                        

            text.Append(csvHeaderRow);
            // Resets to the first indicator, so the legend lines below walk the same indicator
            // sequence that the header replacements used.
            tableHeaderLegend = csvGenerator.GenerateLegendIndicator(1);

            // Uses the same condition that built indexUsed. When it is false, indexUsed is already
            // empty.
            if (selectionList.ValidCompressors.Any(a => a.HasRestriction && a.IsOfficialModel))
            {                
                foreach (int restrictionIndex in indexUsed)
                {
                    text.AppendLine();
                    // Each legend line is a quoted CSV cell made of the indicator plus a
                    // translation key, which LanguageTranslator turns into the restriction text.
                    text.Append(LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, string.Format("\"{0}[key.Restriction{1}_popup]\"", tableHeaderLegend,restrictionIndex)));
                    tableHeaderLegend = csvGenerator.GenerateLegendIndicator(tableHeaderLegend.Length + 1);
                }                                
            }
            // ErrorCode is a string on the model, so it is compared with the name of the
            // Engineering enum value.
            if (selectionList.ValidCompressors.Any(a => a.ErrorCode == ErrorCode.Engineering.ToString()))
            {
                text.AppendLine();
                text.Append(LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, string.Format("\"{0}[key.Warning_OpPointOutsideReleasedLimitEng]\"", tableHeaderLegend)));
                tableHeaderLegend = csvGenerator.GenerateLegendIndicator(tableHeaderLegend.Length + 1);
            }
            // This is the last legend entry, so the indicator is not advanced afterwards.
            if (selectionList.ValidCompressors.Any(a => !a.IsOfficialModel))
            {
                text.AppendLine();
                text.Append(LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, string.Format("\"{0}[key.PrelimAndUnofficialData_popup]\"", tableHeaderLegend)));                
            }

            try
            {
                // Passing false for append overwrites any existing file at exportPath. Header
                // building above sits outside the try, so failures there are not caught here.
                StreamWriter sw = new StreamWriter(exportPath, false, Encoding.GetEncoding("UTF-8"));
                sw.WriteLine(text.ToString());
                sw.Close();
                sw.Dispose();
                if (File.Exists(exportPath))
                {
                    // Process.Start with a file path hands the file to the shell, which opens it
                    // in the associated application.
                    Process.Start(exportPath);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }

        }


        /// <summary>
        /// Export all raw base models of the current project, per selected refrigerant and power supply
        /// </summary>
        public int ExportDataFrame(string exportPath)
        {                                                
            //get a copy of the complete base model selection and then filter out any that do not match the currently selected refrigerant and power supply index
            List<BaseModel> baseModels = ViewModelFactory.GetRawBaseModelsForCurrentProject(UserDetails.UserId);
            // Reads the conditions once, so every refrigerant and power-supply block below shares
            // the same CSV format and settings.
            ConditionsSettingsViewModel conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            ISpreadsheetGenerator csvGenerator = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language, conditions.CSVFormat);
            
            // Extract usable models
            bool writeHeader = true;
            // Line counting purpose
            int line = 1;
            // Writes one block per selected refrigerant and power-supply pair, in the order the
            // indexes are stored. Pairs with no matching base model produce nothing.
            foreach (int refIndex in conditions.SelectedRefrigerantIndexes)
            {
                foreach (int psIndex in conditions.SelectedPowerSupplyIndexes)
                {
                    //extract specific ones
                    List<BaseModel> models = baseModels.Where(m => m.refrigerant.index == refIndex && m.powerSupply.index == psIndex).ToList();
                    if (models.Count > 0)
                    {
                        //make the DataFrame
                        DataFrameTableViewModel dataFrameTable = ViewModelFactory.GetDataFrameTableForCurrentProject(UserDetails.UserId, models, UserDetails.Units);
                        // Drops the filtered list once the table is built, so only the table is
                        // held while writing.
                        models = null;
                        try
                        {
                            // The first block written is created with append false, which
                            // truncates the file. Later blocks are opened with append true and
                            // added to the same file.
                            TextWriter sw = new StreamWriter(exportPath, !writeHeader, Encoding.GetEncoding("UTF-8"));
                            // The line counter is passed by ref, so numbering continues across
                            // blocks instead of restarting for each pair.
                            foreach (string row in csvGenerator.GenerateDataFrameTableReport(dataFrameTable, conditions, VersionManager.GetDatabaseRevisionVersion(), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), writeHeader, ref line))
                            {
                                // Only the very first row written to the file is passed through
                                // the translator. Every later row, in this block and the next
                                // ones, is written as-is.
                                if (writeHeader)
                                {
                                    sw.WriteLine(LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, row, true));
                                    writeHeader = false;
                                }
                                else
                                {
                                    sw.WriteLine(row);
                                }
                            }                            
                            sw.Close();
                            sw.Dispose();
                        }
                        catch (Exception e)
                        {
                            e.ToDebugLog();
                            MessageBox.Show(e.Message);
                        }
                        // Cleared even when the write above failed, so later blocks append instead
                        // of overwriting and no second header is requested.
                        writeHeader = false;
                    }
                }
                
            }
            baseModels = null;
            // Opens whatever file exists at exportPath. If no pair matched, nothing was written by
            // this call.
            if (File.Exists(exportPath))
            {
                Process.Start(exportPath);
            }
            // Returns -1 on every path, whether or not anything was exported.
            return -1;            
        }
        
        private void cleanFileContent(string inputPath,int startValidationAtLine=0)
        {
            // GetTempFileName creates an empty temporary file. The cleaned copy is written there
            // first, so the input is only replaced after reading has finished.
            string tmp = Path.GetTempFileName();
            try
            {
                using (StreamReader reader = new StreamReader(inputPath))
                {
                    using (StreamWriter writer = new StreamWriter(tmp, false, Encoding.GetEncoding("UTF-8")))
                    {
                        String line;
                        int i = 0;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (i < startValidationAtLine)
                            {
                                writer.WriteLine(line);
                            }
                            else
                            {
                                if (!String.IsNullOrWhiteSpace(line))
                                {
                                    writer.WriteLine(line);
                                }
                            }
                            i++;                                                      
                        }
                    }
                }

                // Overwrites the original with the cleaned copy. Both streams are already closed
                // here because the using blocks have ended.
                File.Copy(tmp, inputPath, true);
            }
            finally
            {
                // Runs even if reading or copying failed, so the temporary file is removed in
                // every case.
                File.Delete(tmp);
            }
        }

        /// <summary>
        /// Exports several tables into one CSV file. The whole text is translated at once, and
        /// after writing, blank lines below the two header lines are stripped before the file is
        /// opened.
        /// </summary>
        public void ExportMultipleTables(string exportPath, List<TablesViewModel> tables, List<BaseModelViewModel> models)
        {
            ConditionsSettingsViewModel conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            ISpreadsheetGenerator csvGenerator = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language,conditions.CSVFormat);
            string text = csvGenerator.GenerateMultiTablesReportCsv(tables, conditions, models, VersionManager.GetDatabaseRevisionVersion(), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            text = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, text);              

            try
            {
                StreamWriter sw = new StreamWriter(exportPath, false, Encoding.GetEncoding("UTF-8"));
                sw.WriteLine(text);
                sw.Close();
                sw.Dispose();
                if (File.Exists(exportPath))
                {                    
                    // we need to manually remove additionnal lines in files => we will remove empty lines after line 2 (header)
                    cleanFileContent(exportPath, 2);                    
                    Process.Start(exportPath);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Writes the CSV selection result for CurrentPack, so a pack must be current when this is
        /// called.
        /// </summary>
        public void ExportPackSelectionResult(string fileName)
        {
            ConditionsSettingsViewModel conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            ISpreadsheetGenerator csvGenerator = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language,conditions.CSVFormat);
            string text = csvGenerator.GeneratePackSelectionResult(CurrentPack, conditions, VersionManager.GetDatabaseRevisionVersion(), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            text = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, text);
            
            try
            {
                StreamWriter sw = new StreamWriter(fileName, false, Encoding.GetEncoding("UTF-8"));
                sw.WriteLine(text);
                sw.Close();
                sw.Dispose();
                if (File.Exists(fileName))
                {
                    Process.Start(fileName);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Copies the current 2D drawing file byte for byte to exportPath. The source path is plain
        /// string concatenation, so Drawing2DExportSourcePath must already end with a directory
        /// separator. File.Create overwrites any existing target.
        /// </summary>
        public void ExportDrawing(string exportPath)
        {
            try
            {
                using (Stream fs = new System.IO.FileStream(ImageProvider.Drawing2DExportSourcePath + _drawingFileName,
                                System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (Stream fd = File.Create(exportPath))
                    {
                        // Read from source and write to destination.
                        fs.CopyTo(fd);
                    }
                }
                if (File.Exists(exportPath))
                {
                    Process.Start(exportPath);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Reads the drawing bytes of every pack model with a count above zero, in the order of
        /// CurrentPack.Models. Missing or empty drawing files are skipped without notice, so the
        /// list can be shorter than the number of models.
        /// </summary>
        private List<byte[]> GetDrawingsForCurrentPack()
        {
            List<byte[]> drawings = new List<byte[]>();
            foreach (PackCompressorViewModel model in CurrentPack.Models.Where(m => m.NumberInPack > 0))
            {
                DrawingViewModel drawing = ViewModelFactory.GetDrawingForModel(model.Index, View);
                var path = ImageProvider.Drawing2DExportSourcePath + drawing.FileName;
                if (File.Exists(path))
                {
                    byte[] array = File.ReadAllBytes(path);

                    if(array.Length>0)
                        drawings.Add(array);
                }                
            }
            return drawings;
        }


        /// <summary>
        /// Builds a PDF report for either the current pack or the selected base model. The header
        /// always uses SelectedBaseModel's brand, so SelectedBaseModel must be set even in pack
        /// mode. Only one warning key reaches the footer: the unofficial-data remark takes
        /// precedence over a restriction.
        /// </summary>
        public void ExportReport(string exportPath, bool includeProjectDetails)
        {
            IReportHtmlGenerator report = new ReportHtmlGenerator(ViewModelFactory, VersionManager, UserManager, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), SelectDesktop.Properties.Settings.Default.Language);
            bool showRestrictionFootnote = false;
            bool showPrelimAndUnofficialDataRemark = false;
            // Stays empty when neither remark applies, and the footer is then generated with an
            // empty key.
            string warningKeyForReport = string.Empty;
            byte[] productDrawing = null;
            string header = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, report.GenerateReportPageHeader(SelectedBaseModel.BaseModel.Brand));
            string reportText;
            string footnote;            
            if (ShowPack)
            {
                showPrelimAndUnofficialDataRemark = CurrentPack.ContainsUnofficialModel;
                showRestrictionFootnote = CurrentPack.ContainsRestrictions;
                if (showPrelimAndUnofficialDataRemark)
                {
                    warningKeyForReport = "[key.PrelimAndUnofficialData_popup]";
                }
                else if (showRestrictionFootnote)
                {
                    // Only the first restriction code is used. The loop breaks after one pass, so
                    // a pack with codes [2, 5] shows only the Restriction2 remark.
                    foreach (int code in CurrentPack.GetRestrictionCodesInModel)
                    {
                        warningKeyForReport = string.Format("[key.Restriction{0}_popup]", code);
                        break;
                    }
                }

                reportText = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, report.GeneratePackReportHtml(UserDetails.UserId, CurrentPack, (double)RequiredCapacity,includeProjectDetails));

            }
            else
            {
                showPrelimAndUnofficialDataRemark = !SelectedBaseModel.IsOfficialModel;
                showRestrictionFootnote = SelectedBaseModel.HasRestriction;
                if (showPrelimAndUnofficialDataRemark)
                {
                    warningKeyForReport = "[key.PrelimAndUnofficialData_popup]";
                }
                else if (showRestrictionFootnote)
                {                    
                    warningKeyForReport = string.Format("[key.Restriction{0}_popup]", (int)SelectedBaseModel.RestrictionType);
                }

                reportText = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, report.GenerateReportHtml(UserDetails.UserId,includeProjectDetails));
            }
            footnote = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, report.GenerateReportPageFooter(warningKeyForReport));

            try
            {
                Reporting reporting = new Reporting();
                if (ShowPack)
                {
                    // The fifth argument is 120 instead of 80 whenever either remark is shown. The
                    // pack variant receives the drawing of every counted model in the pack.
                    File.WriteAllBytes(exportPath, reporting.PdfPackReport(reportText, 120, header,  (showPrelimAndUnofficialDataRemark || showRestrictionFootnote) ? 120 : 80, footnote, GetDrawingsForCurrentPack(), productDrawing));
                }
                else
                {
                    File.WriteAllBytes(exportPath, reporting.PdfReport(reportText, 120, header,  (showPrelimAndUnofficialDataRemark || showRestrictionFootnote) ? 120 : 80, footnote, DrawingPdf, productDrawing));
                }
                if (File.Exists(exportPath))
                {
                    Process.Start(exportPath);
                }
            }
            catch (Exception e)
            {
                e.ToDebugLog();
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Saves only when a location is known; otherwise it silently does nothing. The project is
        /// marked saved and recorded as a recent file only after SaveProject returns without an
        /// exception.
        /// </summary>
        public void SaveProjectToCurrentLocation()
        {
            if (!String.IsNullOrEmpty(CurrentFileSaveLocation))
            {
                try
                {
                    ProjectFileStoreManager.SaveProject(UserDetails.UserId, CurrentFileSaveLocation);                
                    ModelUpdated = false;
                    AddRecentFileToList(CurrentFileSaveLocation);
                }
                catch (Exception e)
                {
                    // A failed save is shown to the user; the project stays marked as unsaved.
                    e.ToDebugLog();
                    MessageBox.Show(e.Message);
                }
            }
        }

        public void SaveProjectToNewLocation(string filePath)
        {
            
            // The location is assigned before the save, so it remains the current location even if
            // the save then fails.
            CurrentFileSaveLocation = filePath;
            // A fresh project id is generated before saving, so the file at the new path carries a
            // different id from the one previously saved.
            ProjectManager.GenerateNewProjectIdForCurrentProject(UserDetails.UserId);
            SaveProjectToCurrentLocation();
        }

        /// <summary>
        /// Loads the file, then reloads the project details from the loaded project, and only then
        /// records the location. If LoadProject throws, no catch here handles it and the location
        /// and flags are left unchanged.
        /// </summary>
        public void OpenProject(string filePath)
        {
            ProjectFileStoreManager.LoadProject(UserDetails.UserId, filePath);
            LoadProjectDetails();
            CurrentFileSaveLocation = filePath;
            ModelUpdated = false;
            AddRecentFileToList(filePath);            
        }

                                                                        
        /// <summary>
        /// Rebuilds the bound RecentFiles collection from the stored settings string. It clears the
        /// collection and refills it so that its contents match the settings exactly.
        /// </summary>
        protected void RefreshRecentFiles()
        {
            List<RecentFile> recentFiles = RecentFilesHandler.DeStringifyRecentFiles(SelectDesktop.Properties.Settings.Default.RecentFiles);
            RecentFiles.Clear();
            foreach (RecentFile file in recentFiles)
            {
                RecentFiles.Add(file);
            }

        }

        /// <summary>
        /// Records a file in the persisted recent list, holding at most 10 entries. A file already
        /// in the list only has its timestamp refreshed, matched by exact, case-sensitive path
        /// comparison. A new file evicts the oldest entries first. For example, with 10 entries the
        /// list is sorted by LastAccessed, the oldest is removed to leave 9, and the new file
        /// becomes the 10th.
        /// </summary>
        protected void AddRecentFileToList(string fileName)
        {                       
            
            List<RecentFile> recentFiles = RecentFilesHandler.DeStringifyRecentFiles(SelectDesktop.Properties.Settings.Default.RecentFiles);
            bool found = false;
            foreach (RecentFile recent in recentFiles)
            {
                if (recent.FullFileName == fileName)
                {
                    recent.LastAccessed = DateTime.Now;
                    found = true;
                    break;
                }                
            }
            if (!found)
            {
                RecentFile newFile = new RecentFile(fileName, DateTime.Now);
                while (recentFiles.Count>=10)
                {
                    //too many files - remove oldest
                    recentFiles = recentFiles.OrderBy(r => r.LastAccessed).ToList();
                    // Sorting reorders the whole list, so after an eviction the saved order is by
                    // access time, with the new file last.
                    recentFiles.Remove(recentFiles[0]);
                }

                recentFiles.Add(newFile);
            }
            
            SelectDesktop.Properties.Settings.Default.RecentFiles = RecentFilesHandler.StringifyRecentFiles(recentFiles);
            // Saves the settings before refreshing, so the refreshed collection reads back what
            // was just persisted.
            SelectDesktop.Properties.Settings.Default.Save();            
            RefreshRecentFiles();
        }


        public void OpenRecentFile(RecentFile recentFile)
        {            
            OpenProject(recentFile.FullFileName);

        }

        /// <summary>
        /// If the user manager returns nothing, a default instance is used instead, so UserDetails
        /// is never left null by this method.
        /// </summary>
        public void LoadUserDetails()
        {
            UserDetails = UserManager.GetUserDetails(Guid.Empty);
            if (UserDetails == null)
            {
                UserDetails = new UserDetailsViewModel();
            }
        }

        public void UpdateUserDetails(UserDetailsViewModel userDetails)
        {
            if (userDetails == null)
            {
                userDetails = new UserDetailsViewModel();                
            }
            // InjectFrom copies matching properties into the existing instance instead of
            // replacing it, so bindings to UserDetails keep the same object. A null argument
            // becomes a default instance, which copies default values over the current ones.
            UserDetails.InjectFrom(userDetails);
            // Saves under the UserId read after the injection, so an id carried in the incoming
            // details is the one used.
            UserManager.SaveUserDetails(UserDetails, UserDetails.UserId);

        }

        /// <summary>
        /// Reloads ProjectDetails from ProjectManager for the current user. Both IsLoaded branches
        /// do the same reload and mark the result as loaded. A default instance is substituted only
        /// when no details existed before and the manager returns null.
        /// </summary>
        protected void LoadProjectDetails()
        {
            if (ProjectDetails != null)
            {
                if (!ProjectDetails.IsLoaded)
                {
                    ProjectDetails = ProjectManager.GetProjectDetails(UserDetails.UserId);
                    ProjectDetails.IsLoaded = true;
                }
                else
                {
                    ProjectDetails = ProjectManager.GetProjectDetails(UserDetails.UserId);
                    ProjectDetails.IsLoaded = true;
                }
            }
            else
            {

                ProjectDetails = ProjectManager.GetProjectDetails(UserDetails.UserId);
                if (ProjectDetails == null)
                {
                    ProjectDetails = new ProjectDetailsViewModel();                    
                }
            }
        }

        public void UpdateProjectDetails(ProjectDetailsViewModel projectDetails)
        {
            if (projectDetails == null)
            {
                projectDetails = new ProjectDetailsViewModel();
            }
            // Copies into the existing instance, as in UpdateUserDetails, then saves and marks the
            // project as changed so it counts as unsaved.
            ProjectDetails.InjectFrom(projectDetails);
            ProjectManager.SaveProjectDetails(ProjectDetails, UserDetails.UserId);
            ModelUpdated = true;
        }

        /// <summary>
        /// Each call creates a new view model, so no dialog state is kept between calls.
        /// </summary>
        public CustomFamilySelectionViewModel GetCustomFamilySelectionViewModel()
        {
            return new CustomFamilySelectionViewModel(ViewModelFactory,CustomDataManager);
        }

        public CustomTableSelectionViewModel GetCustomTableSelectionViewModel()
        {
            // Passes whether the current view is condensing units, along with the translated word
            // "Standard" for the current language.
            return new CustomTableSelectionViewModel(ViewModelFactory,CustomDataManager, UserManager, View == ProductGroup.CondensingUnits, UserDetails.UserId, UserDetails.Units, LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "Standard"));
        }

        public OutputCompareSelectionViewModel GetOutputCompareSelectionViewModel()
        {
            return new OutputCompareSelectionViewModel(ViewModelFactory,CustomDataManager,  UserDetails.UserId);
        }
        

        /// <summary>
        /// Every assignment also calls StatusUpdated(false), after SetProperty has stored the value
        /// and raised its change notification.
        /// </summary>
        public SearchFilterViewModel SearchFilter
        {
            get
            {
                return _searchFilter;
            }
            set
            {
                SetProperty(ref _searchFilter, value, () => SearchFilter);
                StatusUpdated(false);
            }
        }

        public AdvanceSearchViewModel GetAdvanceSearchViewModel()
        {
            // The dialog receives the current SearchFilter instance.
            return new AdvanceSearchViewModel(ViewModelFactory, SearchFilter,  UserDetails.UserId);
        }
        
        /// <summary>
        /// With a result, the family, refrigerant and power-supply selections are set to match it
        /// exactly, and the filter switches to advanced mode. With null, advanced mode is left and
        /// the filter is reset, but only if the name filter box is currently shown.
        /// </summary>
        public void ApplySearchResultToSelectionList(SearchResultViewModel searchResult)
        {
            if (searchResult != null)
            {                
                if (View == ProductGroup.Compressors)
                {                    
                    foreach (IFamilySection section in this.Families.CompressorSections)
                    {
                        foreach (IFamilyGroup group in section.Groups)
                        {
                            AutoSelectFamiliesFromList(searchResult.Families, group.Families);
                        }
                    }
                }
                else if (View == ProductGroup.CondensingUnits)
                {                    
                    foreach (IFamilySection section in this.Families.CondensingUnitSections)
                    {
                        foreach (IFamilyGroup group in section.Groups)
                        {
                            AutoSelectFamiliesFromList(searchResult.Families, group.Families);
                        }
                    }
                    // Choosing condensing-unit families from a search also resets the ERP filter
                    // to index 0.
                    ErpFilterIndex = 0;
                }

                // Refrigerants in the result are selected and all others are cleared. IsSelected
                // is only written to true when it is not already set.
                foreach (RefrigerantListItem viewModel in RefrigerantList)
                {
                    if (searchResult.Refrigerants.FirstOrDefault(x => x.Index == viewModel.RefrigerantIndex) != null)
                    {
                        if (!viewModel.IsSelected)
                        {
                            viewModel.IsSelected = true;
                        }
                    }
                    else
                    {
                        viewModel.IsSelected = false;
                    }
                }

                if (this.SelectedPowerFrequency == PowerFrequency.fiftyHz)
                {
                    foreach (PowerSupplyListItem viewModel in PowerSupplyList)
                    {
                        if (searchResult.PowerSupplies_50hz.FirstOrDefault(x => x.Index == viewModel.PowerSupplyIndex) != null)
                        {
                            if (!viewModel.IsSelected)
                            {
                                viewModel.IsSelected = true;
                            }
                        }
                        else
                        {
                            viewModel.IsSelected = false;
                        }
                    }
                    // Only the current frequency's list is bound in the UI, so the other
                    // frequency's indexes are stored directly through ProjectManager. They are
                    // stored before any frequency switch below.
                    ProjectManager.SetSelectedPowerSupplies(UserDetails.UserId, PowerFrequency.sixtyHz, searchResult.PowerSupplies_60hz.Select(x => x.Index).ToList());
                    // If the result has power supplies only for the other frequency, the view
                    // switches to that frequency.
                    if (searchResult.PowerSupplies_50hz.Count == 0 && searchResult.PowerSupplies_60hz.Count > 0)
                    {
                        this.SelectedPowerFrequency = PowerFrequency.sixtyHz;
                    }
                }
                else if (this.SelectedPowerFrequency == PowerFrequency.sixtyHz)
                {
                    foreach (PowerSupplyListItem viewModel in PowerSupplyList)
                    {
                        if (searchResult.PowerSupplies_60hz.FirstOrDefault(x => x.Index == viewModel.PowerSupplyIndex) != null)
                        {
                            if (!viewModel.IsSelected)
                            {
                                viewModel.IsSelected = true;
                            }
                        }
                        else
                        {
                            viewModel.IsSelected = false;
                        }
                    }                    
                    // Mirrors the 50 Hz branch, with the two frequencies swapped.
                    ProjectManager.SetSelectedPowerSupplies(UserDetails.UserId, PowerFrequency.fiftyHz, searchResult.PowerSupplies_50hz.Select(x => x.Index).ToList());
                    if (searchResult.PowerSupplies_60hz.Count == 0 && searchResult.PowerSupplies_50hz.Count > 0)
                    {
                        this.SelectedPowerFrequency = PowerFrequency.fiftyHz;
                    }
                }
                this.ShowModelNameFilterBox = true;

                // The setter also triggers StatusUpdated(false). The cast on the next line throws
                // if the assigned filter is not the concrete SearchFilter type.
                this.SearchFilter = searchResult.Filter;
                ((SelectBusiness.SelectObjects.SearchFilter)SearchFilter).IsAdvanceSearchMode = true;
                this.ModelsFilterSelection = 0;
            }
            else
            {
                if (ShowModelNameFilterBox)
                {
                    // The cast below must be applied to the old filter before it is replaced by a
                    // new one built from every available refrigerant and power supply.
                    ShowModelNameFilterBox = false;
                    ((SelectBusiness.SelectObjects.SearchFilter)SearchFilter).IsAdvanceSearchMode = false;
                    SearchFilter = new SearchFilterViewModel(ViewModelFactory.GetAvailableRefrigerants(), ViewModelFactory.GetAvailablePowerSupplies());
                }
            }
        }

        /// <summary>
        /// Selects the families whose Index appears in selected and clears every other one. Each
        /// item is cast to FamilyOptionViewModel by the foreach, so an item of another
        /// IFamilyViewModel type throws InvalidCastException. A null list or null selection leaves
        /// everything unchanged.
        /// </summary>
        protected void AutoSelectFamiliesFromList(List<FamilyViewModel> selected, IEnumerable<IFamilyViewModel> list)
        {
            if (list == null || selected == null)
                return;

            foreach (FamilyOptionViewModel viewModel in list)
            {
                if (selected.FirstOrDefault(x => x.Index == viewModel.Index) != null)
                {
                    if (!viewModel.IsSelected)
                    {
                        viewModel.UpdateIsSelected(true);
                    }
                }
                else
                {
                    viewModel.UpdateIsSelected(false);
                }
            }         
        }

    }
    
}
