/*
 * Wires one shared MainViewModel into the window and its three panes, and runs two UI-thread
 * timers: a 300 ms status poll and a five-minute autosave. Loaded shows the startup prompts in
 * order (layout restore, invalid-data warning, release notes, then project details when no
 * autosave was loaded), and Closing stops both timers before a final autosave and layout save to
 * Settings. The menu handlers stay thin. Dialog handlers apply a result only when the dialog
 * reports IsOkay, and export handlers go through Export, which asks for a path and does nothing on
 * cancel. Creating or opening a project is followed by Reload.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.Abstract;
using SelectDesktop.Properties;
using SelectDesktop.Tools;
using SelectDesktop.Tools.Downloads;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// The main window: conditions, families and display side by side, and a menu that runs the
    /// view model's project, export, view and tool actions and opens their dialogs.
    /// </summary>
    public partial class MainWindow : SelectDesktopRibbonWindowBase, ISelectDesktopWindow
    {
        /// <summary>
        /// Filters use the file dialogs' "label|pattern" format; the project filter is shared by
        /// Open and Save As, so both offer .sd8 files.
        /// </summary>
        private const string ProjectFilter = "Select project (*.sd8)|*.sd8";
        private const string CsvFilter = "CSV (*.csv)|*.csv";
        private const string PdfFilter = "PDF (*.pdf)|*.pdf";

        /// <summary>
        /// Set once in the constructor. When true, the project came from an autosave, so Loaded
        /// skips the new-project details prompt.
        /// </summary>
        private readonly bool _autosaveLoaded;
        /// <summary>
        /// Both timers run on the window's dispatcher, so their Tick handlers reach the view model
        /// on the UI thread; they are kept as fields so Closing can stop them.
        /// </summary>
        private readonly DispatcherTimer _statusTimer;
        private readonly DispatcherTimer _autoSaveTimer;

        public MainViewModel ViewModel { get; private set; }

        public MainWindow(MainViewModel viewModel, bool autosaveLoaded)
        {
            // This must run first: it creates the named controls conditions, families and display
            // that the lines below assign to.
            InitializeComponent();
            ViewModel = viewModel;
            _autosaveLoaded = autosaveLoaded;
            DataContext = viewModel;

            // The controls are their own DataContext, so the view model is handed to each.
            conditions.ViewModel = viewModel;
            families.ViewModel = viewModel;
            display.ViewModel = viewModel;

            // Edits only mark the view model dirty; this poll runs the debounced refresh.
            _statusTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
            _statusTimer.Tick += (s, e) => ViewModel.UpdateStatus();
            _statusTimer.Start();

            // Closing adds a final AutoSave, so edits made since the last tick are also written
            // when the window closes.
            _autoSaveTimer = new DispatcherTimer { Interval = TimeSpan.FromMinutes(5) };
            _autoSaveTimer.Tick += (s, e) => ViewModel.AutoSave();
            _autoSaveTimer.Start();
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs before the modal prompts below; each ShowDialog blocks until closed, so the
            // prompts appear one after another.
            conditions.RestoreLayout();

            if (ViewModel.InvalidDataVersion)
            {
                // The warning gets both the version info and the version status, and is modal, so
                // release notes wait until it is closed.
                var dialog = new InvalidDataDialog(ViewModel.GetVersionInfo()) { Owner = this, ViewModel = ViewModel.VersionStatus };
                dialog.ShowDialog();
            }

            // Release notes show once after a software or data update reset the flags.
            if (!Settings.Default.SofwareNotesShown || !Settings.Default.DataNotesShown)
            {
                // Each flag is passed negated, so only the unseen sections are requested; e.g.
                // software notes shown and data notes not shown gives (false, true, true). The
                // third argument is true here and false from the Help menu.
                ShowInfoWindow(ViewModel.GetContentForReleaseNotesWindow(!Settings.Default.SofwareNotesShown, !Settings.Default.DataNotesShown, true));
                // The flags are set only after the modal window closes, so if the app stops while
                // the notes are open they show again on the next start.
                Settings.Default.SofwareNotesShown = true;
                Settings.Default.DataNotesShown = true;
                Settings.Default.Save();
            }

            // A fresh project (no autosave) asks for its details; the dialog offers Skip.
            if (!_autosaveLoaded)
            {
                ShowProjectDetails(true);
            }
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Stopping the timers first means no tick fires after the final AutoSave below.
            _statusTimer.Stop();
            _autoSaveTimer.Stop();
            ViewModel.AutoSave();

            conditions.SaveLayout();
            // Settings.Save writes this flag and the selected tab in the same call.
            Settings.Default.LayoutSaved = true;
            Settings.Default.SelectedTab = display.SelectedTab();
            Settings.Default.Save();
        }

        /// <summary>
        /// Returns null on cancel; ShowDialog returns bool?, so comparing with true treats both
        /// false and null as cancel. OverwritePrompt asks before replacing an existing file.
        /// </summary>
        private static string AskSavePath(string fileName, string filter, string initialDirectory)
        {
            var dialog = new SaveFileDialog { FileName = fileName, Filter = filter, OverwritePrompt = true, InitialDirectory = initialDirectory };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        /// <summary>
        /// Shared by the export handlers: the export action runs only when a path was chosen.
        /// fileName is the suggested name, either HeaderModelName or empty, and the dialog opens in
        /// LastSaveDirectory.
        /// </summary>
        private void Export(string fileName, string filter, Action<string> export)
        {
            var path = AskSavePath(fileName, filter, ViewModel.LastSaveDirectory);
            if (path != null)
            {
                export(path);
            }
        }

        private void ShowInfoWindow(InfoViewModel content)
        {
            // Owner is set so the modal window stays above this one.
            var window = new InfoWindow { Owner = this };
            window.ViewModel = content;
            // ViewModel is a plain property, so the window's bindings are renewed once it is set.
            window.DataContext = null;
            window.DataContext = window;
            window.ShowDialog();
        }

        private void ShowProjectDetails(bool isNewProject)
        {
            // isNewProject is true from Loaded and New, and false from the Project Details menu
            // item.
            var dialog = new ProjectDetailsDialog(isNewProject, ViewModel.GetCountryList()) { Owner = this };
            dialog.SetupProjectDetails(ViewModel.ProjectDetails);
            dialog.ShowDialog();
            // Unless the dialog reports IsOkay, the view model keeps its current project details.
            if (dialog.IsOkay)
            {
                ViewModel.UpdateProjectDetails(dialog.ProjectDetails);
            }
        }

        #region File

        private void New_Click(object sender, RoutedEventArgs e)
        {
            // The new project is created for the current user's id, then reloaded, then its
            // details are asked for as a new project.
            ViewModel.NewProject(ViewModel.UserDetails.UserId);
            ViewModel.Reload();
            ShowProjectDetails(true);
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = ProjectFilter, InitialDirectory = ViewModel.LastSaveDirectory };
            if (dialog.ShowDialog() == true)
            {
                ViewModel.OpenProject(dialog.FileName);
                ViewModel.Reload();
            }
        }

        private void RecentFile_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the menu item actually clicked, which may differ from sender. If
            // it is not a MenuItem, or its data is not a RecentFile, the click is ignored.
            var recentFile = (e.OriginalSource as MenuItem)?.DataContext as RecentFile;
            if (recentFile != null)
            {
                ViewModel.OpenRecentFile(recentFile);
                ViewModel.Reload();
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // With no save location yet, Save falls through to Save As, so the first save of a
            // project always asks for a path.
            if (ViewModel.CurrentProjectHasSaveLocation)
            {
                ViewModel.SaveProjectToCurrentLocation();
            }
            else
            {
                SaveAs_Click(sender, e);
            }
        }

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Suggests the last saved file name. A cancelled dialog leaves the project unsaved.
            var path = AskSavePath(ViewModel.LastFileNameSaved, ProjectFilter, ViewModel.LastSaveDirectory);
            if (path != null)
            {
                ViewModel.SaveProjectToNewLocation(path);
            }
        }

        private void ProjectDetails_Click(object sender, RoutedEventArgs e)
        {
            ShowProjectDetails(false);
        }

        private void UserDetails_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new UserDetailsDialog(ViewModel.GetCountryList()) { Owner = this };
            dialog.SetupUserDetails(ViewModel.UserDetails);
            dialog.ShowDialog();
            if (dialog.IsOkay)
            {
                ViewModel.UpdateUserDetails(dialog.UserDetails);
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Export

        private void ExportReport_Click(object sender, RoutedEventArgs e)
        {
            // Lambdas fix the extra arguments an export needs; method groups are passed where the
            // export takes only the path.
            Export(ViewModel.HeaderModelName, PdfFilter, path => ViewModel.ExportReport(path, true));
        }

        private void ExportDataSheetEN_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, PdfFilter, path => ViewModel.ExportDataSheet(path, StandardCondition.EN12900));
        }

        private void ExportDataSheetAHRI_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, PdfFilter, path => ViewModel.ExportDataSheet(path, StandardCondition.AHRI));
        }

        private void ExportSeprReport_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, PdfFilter, path => ViewModel.ExportSeprReport(path, false));
        }

        private void ExportCustomSeprReport_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, PdfFilter, path => ViewModel.ExportSeprReport(path, true));
        }

        private void ExportDefaultTables_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, CsvFilter, ViewModel.ExportDefaultTables);
        }

        private void ExportAllTables_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, CsvFilter, ViewModel.ExportAllTables);
        }

        private void ExportSelectionListDefault_Click(object sender, RoutedEventArgs e)
        {
            // Suggests no file name, unlike the per-model exports, which suggest HeaderModelName.
            Export(string.Empty, CsvFilter, ViewModel.ExportSelectionListWithDefaultColumns);
        }

        private void ExportSelectionListAll_Click(object sender, RoutedEventArgs e)
        {
            Export(string.Empty, CsvFilter, ViewModel.ExportSelectionListWithAllColumns);
        }

        private void ExportPolynomials_Click(object sender, RoutedEventArgs e)
        {
            // The three polynomial exports differ only in the two flags: (false, false) here,
            // (true, false) for AHRI and (false, true) for custom.
            Export(ViewModel.HeaderModelName, CsvFilter, path => ViewModel.ExportPolynomials(path, false, false));
        }

        private void ExportAhriPolynomials_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, CsvFilter, path => ViewModel.ExportPolynomials(path, true, false));
        }

        private void ExportCustomPolynomials_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, CsvFilter, path => ViewModel.ExportPolynomials(path, false, true));
        }

        private void ExportCoefficients_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, CsvFilter, ViewModel.ExportCoefficients);
        }

        private void ExportDataFrame_Click(object sender, RoutedEventArgs e)
        {
            Export(string.Empty, CsvFilter, path => ViewModel.ExportDataFrame(path));
        }

        private void ExportPackSelectionResult_Click(object sender, RoutedEventArgs e)
        {
            Export(string.Empty, CsvFilter, ViewModel.ExportPackSelectionResult);
        }

        private void ExportAnnualRunningCost_Click(object sender, RoutedEventArgs e)
        {
            Export(ViewModel.HeaderModelName, CsvFilter, ViewModel.ExportAnnualRunningCost);
        }

        private void CopySelectionList_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.CopySelectionListToClipboard();
        }

        private void CopyEnvelopeImage_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.CopyEnvelopeImageToClipboard();
        }

        #endregion

        #region View

        private void PreviousModel_Click(object sender, RoutedEventArgs e)
        {
            // Moves the selection one model back; NextModel moves it one forward.
            ViewModel.ChangeSelectedBaseModelByAmount(-1);
        }

        private void NextModel_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ChangeSelectedBaseModelByAmount(1);
        }

        private void SelectionListColumns_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the current columns and view, and its chosen columns are
            // applied only on IsOkay.
            var dialog = new SelectionListColumnsDialog(ViewModel.GetSelectionListColumns(), ViewModel.View) { Owner = this };
            dialog.ShowDialog();
            if (dialog.IsOkay)
            {
                ViewModel.SetSelectionListColumns(dialog.ViewModel.SelectedColumns);
            }
        }

        private void AnnualRunningCost_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ToggleAnnualRunningCost();
        }

        private void PackSelection_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.TogglePackSelection();
        }

        private void Units_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as recent files: the clicked item's data must be a
            // MeasurementUnitViewModel, or the click is ignored.
            var units = (e.OriginalSource as MenuItem)?.DataContext as MeasurementUnitViewModel;
            if (units != null)
            {
                ViewModel.SetMeasurementUnits(units.Units);
            }
        }

        private void Language_Click(object sender, RoutedEventArgs e)
        {
            var language = (e.OriginalSource as MenuItem)?.DataContext as LanguageViewModel;
            if (language != null)
            {
                ViewModel.SelectedLanguage = language;
            }
        }

        private void CsvFormat_Click(object sender, RoutedEventArgs e)
        {
            var format = (e.OriginalSource as MenuItem)?.DataContext as CSVFormatViewModel;
            if (format != null)
            {
                ViewModel.SelectedCSVFormat = format;
            }
        }

        private void ResetLayout_Click(object sender, RoutedEventArgs e)
        {
            // Resets the conditions layout and the display tab now; Closing then saves this state
            // to Settings.
            conditions.ResetLayout();
            display.SetDefaultTab();
        }

        #endregion

        #region Tools

        private void CustomFamilies_Click(object sender, RoutedEventArgs e)
        {
            // These tool dialogs receive the view model itself, and StatusUpdated(true) runs after
            // they close, however they were closed.
            new CustomFamiliesDialog(ViewModel) { Owner = this }.ShowDialog();
            ViewModel.StatusUpdated(true);
        }

        private void CustomTables_Click(object sender, RoutedEventArgs e)
        {
            new CustomTablesDialog(ViewModel) { Owner = this }.ShowDialog();
            // Custom tables also set TableNeedsReCalc before the status update.
            ViewModel.TableNeedsReCalc = true;
            ViewModel.StatusUpdated(true);
        }

        private void CustomCondensingUnits_Click(object sender, RoutedEventArgs e)
        {
            new CustomCondensingUnitsDialog(ViewModel) { Owner = this }.ShowDialog();
            ViewModel.StatusUpdated(true);
        }

        private void OutputCompare_Click(object sender, RoutedEventArgs e)
        {
            new OutputCompareDialog(ViewModel) { Owner = this }.ShowDialog();
        }

        private void UpdatePreferences_Click(object sender, RoutedEventArgs e)
        {
            new UpdatePreferencesDialog { Owner = this }.ShowDialog();
        }

        private void OnlineLogin_Click(object sender, RoutedEventArgs e)
        {
            // When already logged in, the dialog is filled with the stored username and password.
            // Otherwise it opens blank, with only the patch-downloads setting.
            var login = new UserLoginHandler();
            var dialog = login.IsLoggedIn
                ? new OnlineLoginDialog(login.Username, login.Password, false, ViewModel.PatchDownloadsEnabled)
                : new OnlineLoginDialog(ViewModel.PatchDownloadsEnabled);
            dialog.Owner = this;
            dialog.ShowDialog();
            if (dialog.IsOkay)
            {
                // New credentials are stored only when the dialog reports IsOkay.
                login.SetLoginDetails(dialog.ViewModel.Username, dialog.ViewModel.Password);
            }
        }

        private void Survey_Click(object sender, RoutedEventArgs e)
        {
            new SurveyDialog { Owner = this }.ShowDialog();
        }

        #endregion

        #region Help

        private void Info_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoWindow(ViewModel.GetContentForInfoWindow());
        }

        private void ReleaseNotes_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoWindow(ViewModel.GetContentForReleaseNotesWindow(true, true, false));
        }

        private void Version_Click(object sender, RoutedEventArgs e)
        {
            var info = ViewModel.GetVersionInfo();
            // Shows the software version and the data version on two lines, with the window title
            // as the caption.
            MessageBox.Show(this, string.Format("{0}\n{1}", info.SoftwareVersion, ViewModel.DataVersionInfo), Title);
        }

        #endregion
    }
}
