/*
 * When the splash window first renders, this code checks the shared data and language files, runs
 * the update checks, copies per-user data, and then opens the main window and closes itself. Files
 * flow from the install folder into a shared tree under common documents, and from there into a
 * per-user tree under local application data. Lock files guard each destination against other
 * running instances. A version stamp in the shared tree records whether the current assembly
 * version has already done its first-run verification. DoFileValidation must run before
 * CheckUpdates, because it sets _isFirstRun and writes the stamp before the updates are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectConfiguration;
using SelectDesktop.Properties;
using SelectDesktop.Tools;
using SelectDesktop.Tools.Downloads;
using SelectDesktop.ViewModels;
using PatchService = SelectDesktop.PatchDownloadService;

namespace SelectDesktop.Windows
{
    public partial class SplashLoader
    {
        /// <summary>
        /// Guards OnContentRendered so the startup sequence runs only once, even if the event fires
        /// again.
        /// </summary>
        private bool _shown;
        /// <summary>
        /// Set only when no other instance is running. It lets WaitForFileAvailability take over an
        /// existing lock instead of waiting for it to go away.
        /// </summary>
        private bool _isFirstInstance;
        /// <summary>
        /// Set when file validation finds a first run, before the version stamp is written, so the
        /// update step can still act on it.
        /// </summary>
        private bool _isFirstRun;

        /// <summary>
        /// Stamp folder holding one text file per build configuration; see BuildVersionPath.
        /// </summary>
        private string VersionPath => PublicDestRootPath + "\\Version";
        private string DataSourcePath => string.Format("{0}Data\\{1}\\",
            AppDomain.CurrentDomain.BaseDirectory, Config.BuildConfiguration);
        private string PublicDestRootPath =>
            Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Select8";
        private string UserDestRootPath =>
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Select8";
        private string PublicDataDestPath => string.Format("{0}\\Data\\{1}\\", PublicDestRootPath,
            Config.BuildConfiguration);
        /// <summary>
        /// Depends on Config.BuildSource, which CheckAvailableDataPatches chooses. If BuildSource
        /// is null, the null-conditional yields null and the path ends in an empty folder segment.
        /// </summary>
        private string UserBuildSourcePath => UserDestRootPath + "\\Data\\" + Config.BuildSource?.FolderName + "\\";
        private string LanguageSourcePath =>
            string.Format("{0}Languages\\{1}\\", AppDomain.CurrentDomain.BaseDirectory, Config.BuildConfiguration);
        private string PublicLanguageDestPath => string.Format("{0}\\Languages\\{1}\\", PublicDestRootPath,
            Config.BuildConfiguration);
        private string UserLanguageDestPath => string.Format("{0}\\Languages\\{1}\\", UserDestRootPath, Config.BuildConfiguration);

        /// <summary>
        /// For a configuration named X the stamp is VersionPath\X.txt, so each build configuration
        /// tracks its own first run.
        /// </summary>
        private string BuildVersionPath => string.Format("{0}\\{1}.txt", VersionPath, Config.BuildConfiguration);
        private string VersionText
        {
            get
            {
                var versionNumber = Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("{0}-{1}-{2}-{3}", versionNumber.Major, versionNumber.Minor,
                    versionNumber.Build, versionNumber.Revision);
            }
        }

        public SplashLoader()
        {
            InitializeComponent();
            // Sets the process-wide protocol for outgoing web requests to TLS 1.2 before any
            // startup network call, such as the patch service login check.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The end year comes from the clock at run time.
            txtCopyright.Text = string.Format("Copyright © 1998-{0} Valrerix Europe GmbH. All rights reserved.",
                DateTime.Now.Year);
        }

        /// <summary>
        /// Polls once a second, up to 60 times. It returns true as soon as the locks on destPath
        /// are cleared, or false after about a minute. The first instance ignores and overwrites an
        /// existing lock; other instances wait until no lock exists. A failed ClearLocks also
        /// causes a sleep and a retry.
        /// </summary>
        private bool WaitForFileAvailability(string destPath)
        {
            for (var i = 0; i < 60; i++) // wait up to 60 seconds
            {
                // skip wait period if still first instance, so we take the appropriate action
                if (_isFirstInstance || !FileReader.FileValidator.LockExists(destPath))
                    if (FileReader.FileValidator.ClearLocks(new[] {destPath})) //can also overwrite previous locks
                        return true;
                Thread.Sleep(1000);
            }
            return false;
        }

        private void CheckUpdates()
        {
            // The whole update flow is skipped unless the AllowUpdates setting is exactly "true".
            if (Config.GetSetting("AllowUpdates") != "true") return;

            //clean up any in-progress download backup locks and partial downloads
            //order is important.  must clear the lock before deleting.
            if (!InstanceManager.IsOtherInstanceRunning())
            {
                // Download locks are cleared only when this is the sole instance, so a download
                // owned by another running instance is left alone.
                FileReader.FileValidator.ClearLock(DataFileBackgroundDownloader.LockFilePath);
                FileReader.FileValidator.ClearLock(SoftwareUpdateBackgroundDownloader.LockFilePath);
            }

            if (PatchFileBackgroundDownloader.PatchReadyToInstall())
            {
                // Installation happens on the next startup, so the checks below still run in this
                // session.
                PatchFileBackgroundDownloader.InstallPatches();
                //don't do anything else - let the program run, and the patches will be installed on next startup
            }

            // Chooses Config.BuildSource, which EnsureUserLocalCopy relies on after CheckUpdates
            // returns.
            CheckAvailableDataPatches();

            // Stays NotSet unless the interrupted-update dialog runs. It is read at the end to
            // skip launching a ready installer when the user chose to keep the downloaded one.
            InterruptedUpdateOption interruptedUpdateOption = InterruptedUpdateOption.NotSet;
            // The user is prompted only if an interrupted update exists and the update option is
            // not Manually.
            if (SoftwareUpdateBackgroundDownloader.SoftwareUpdateInterrupted() &&
                Settings.Default.UpdateOption != (int)SoftwareUpdateOption.Manually)
            {
                var dialog = new InterruptedSoftwareUpdateDialog();
                dialog.ShowDialog();
                interruptedUpdateOption = dialog.SelectedInterruptedUpdateOption;
                // Keep repairs the interrupted update. Delete removes the installer and the data
                // from the previous version. Any other choice does nothing here.
                if (interruptedUpdateOption == InterruptedUpdateOption.KeepDownloadedMSI)
                    SoftwareUpdateBackgroundDownloader.FixInterruptedSoftwareUpdate();
                else if (interruptedUpdateOption == InterruptedUpdateOption.DeleteDownloadedMSI)
                {
                    SoftwareUpdateBackgroundDownloader.DeleteUsedInstaller();
                    SoftwareUpdateBackgroundDownloader.ClearDataFromPreviousVersion();
                }
            }
            else
            {
                //Start by deleting any old updates that were stored
                SoftwareUpdateBackgroundDownloader.DeleteUsedInstaller();

                //Before checking for an update option, determine if this is the first run and set software update as manual
                if (_isFirstRun)
                {
                    //Start by deleting any old updates that were stored
                    SoftwareUpdateBackgroundDownloader.ClearDataFromPreviousVersion();
                    // Reset on a first run of a new version so the software notes are shown again.
                    Settings.Default.SofwareNotesShown = false;
                    Settings.Default.Save();
                    // On a first run the user always sets update preferences, before the Off check
                    // below.
                    var dialog = new UpdatePreferencesDialog();
                    dialog.ShowDialog();
                }

                //While updates are turn off and not manual lets ask the user again to set the update option
                if (Settings.Default.UpdateOption == (int) SoftwareUpdateOption.Off)
                {
                    // While the option is Off, this dialog appears on every startup until the user
                    // picks another option.
                    var dialog = new UpdatePreferencesDialog();
                    dialog.ShowDialog();
                }
            }

            // A downloaded data update is handled before a downloaded software update.
            if (DataFileBackgroundDownloader.DatabaseUpdateReadyToInstall())
            {
                // ForceAutoUpdateData installs without a prompt, whatever the user's update option
                // is.
                if (Config.GetSetting("ForceAutoUpdateData") == "true")
                {
                    //Continue without user prompt, data update will install on next app close/restart
                    DataFileBackgroundDownloader.InstallDatabaseUpdate();
                    Settings.Default.DataNotesShown = false;
                    Settings.Default.Save();
                }
                else
                {
                    //while data updates are not set to manual
                    if (Settings.Default.UpdateOption != (int) SoftwareUpdateOption.Manually)
                    {
                        // Automatically installs without a dialog. Any other option except
                        // Manually shows the data update dialog.
                        if (Settings.Default.UpdateOption == (int) SoftwareUpdateOption.Automatically)
                        {
                            //If auto update is set then just pass data update right through
                            DataFileBackgroundDownloader.InstallDatabaseUpdate();
                            Settings.Default.DataNotesShown = false;
                            Settings.Default.Save();
                        }
                        else
                        {
                            var dialog = new DatabaseUpdateDialog();
                            dialog.ShowDialog();

                            // The notes flag is reset only if the dialog reports that the update
                            // was installed.
                            if (dialog.UpdateInstalled)
                            {
                                Settings.Default.DataNotesShown = false;
                                Settings.Default.Save();
                            }
                        }
                    }
                }
            }

            //while software updates are not set to manual
            if (SoftwareUpdateBackgroundDownloader.SoftwareUpdateReadyToInstall() &&
                Settings.Default.UpdateOption != (int) SoftwareUpdateOption.Manually &&
                interruptedUpdateOption != InterruptedUpdateOption.KeepDownloadedMSI)
            {
                // bypass dialog
                if (Settings.Default.UpdateOption == (int) SoftwareUpdateOption.Automatically)
                {
                    // Both paths are relative to the install folder; the updater is given the path
                    // of the running executable.
                    var updaterPath = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktopUpdater.exe";
                    var currentVersionPath = AppDomain.CurrentDomain.BaseDirectory + "SelectDesktop.exe";
                    // The app shuts down through the dispatcher only if the installer started;
                    // otherwise startup continues.
                    if (SoftwareUpdateBackgroundDownloader.StartSoftwareUpdateInstaller(updaterPath, currentVersionPath))
                        Application.Current.Dispatcher.Invoke(Application.Current.Shutdown);
                }
                else
                {
                    var dialog = new SoftwareUpdateDialog();
                    dialog.ShowDialog();
                }
            }
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // The startup sequence below is skipped if it has already run once.
            if (_shown) return;
            _shown = true;

            //first, if necessary, wait for the databases to appear
            if (DoFileValidation())
            {
                // Language files, then updates, then the per-user data copy. The copy comes after
                // CheckUpdates, because that is where Config.BuildSource is chosen.
                EnsureLanguageFiles();
                CheckUpdates();
                EnsureUserLocalCopy();
            }
            else
            {
                // A lock on the shared language folder means translations may be mid-copy, so the
                // message is not translated. In the other case the translated message is shown.
                // Either way the window closes without opening the main window.
                if (FileReader.FileValidator.LockExists(PublicLanguageDestPath))
                {
                    MessageBox.Show("Another user is updating files.  Please try again later.");
                    Close();
                    return;
                }

                ILanguageProvider language = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
                language.CurrentLanguage = Settings.Default.Language;
                MessageBox.Show(language.GetTranslatedWord(language.CurrentLanguage, "AnotherUserUpdatingFiles"));
                Close();
                return;
            }
            
            // Reached only after validation succeeds.
            StartMainWindow();
        }

        /// <summary>
        /// Returns false only when a lock wait times out; otherwise it returns true after creating
        /// or copying what is missing.
        /// </summary>
        private bool DoFileValidation()
        {
            if (!InstanceManager.IsOtherInstanceRunning())
            {
                // Clearing every lock is safe to do only here, because no other process can hold
                // them.
                _isFirstInstance = true; //we don't need to wait for a database clear if this is the first instance
                //clear all existing locks from crashed processes, or shutdowns
                FileReader.FileValidator.ClearLocks(new []{PublicDataDestPath,PublicLanguageDestPath});
            }

            if (IsFirstRun())
            {
                // Set before FirstRunComplete writes the stamp, so CheckUpdates still sees the
                // first run even though IsFirstRun would now return false.
                _isFirstRun = true;
                if (Config.GetSetting("AllowUpdates") == "true")
                {
                    //clear existing downloaded updates and patches last
                    ClearDownloadData();

                    // Short-circuits, so if the data wait times out, the language folder is not
                    // waited on.
                    if(!WaitForFileAvailability(PublicDataDestPath) || !WaitForFileAvailability(PublicLanguageDestPath))
                        return false;

                    // Passing true makes the copy verify the existing files, not just fill gaps.
                    FileReader.FileValidator.EnsureDataFilesExist(DataSourcePath, PublicDataDestPath, true); //we're first in line, so VERIFY the files
                    FileReader.FileValidator.EnsureDataFilesExist(LanguageSourcePath, PublicLanguageDestPath, true);  //we're first in line, so VERIFY the files
                }

                // The stamp is written even when AllowUpdates is not "true", in which case nothing
                // is copied in this block.
                FirstRunComplete();
            }

            // Runs on every start: a copy without verification fills in only when FilesMissing
            // reports a gap.
            if (Config.GetSetting("AllowUpdates") == "true")
            {
                if (FileReader.FileValidator.FilesMissing(DataSourcePath, PublicDataDestPath))
                {
                    if (WaitForFileAvailability(PublicDataDestPath))
                        FileReader.FileValidator.EnsureDataFilesExist(DataSourcePath, PublicDataDestPath, false);
                    else
                        return false;
                }

                if (FileReader.FileValidator.FilesMissing(LanguageSourcePath, PublicLanguageDestPath))
                {
                    if (WaitForFileAvailability(PublicLanguageDestPath))
                        FileReader.FileValidator.EnsureDataFilesExist(LanguageSourcePath, PublicLanguageDestPath, false);
                    else
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Skips the copy when another instance for the same user is running and the user data
        /// folder already has files. Otherwise it copies from the selected source, unless that
        /// source is the user folder itself. Both paths end in EnsureLanguageFiles, whose result is
        /// returned.
        /// </summary>
        private bool EnsureUserLocalCopy()
        {
            if(InstanceManager.IsOtherInstanceRunningForCurrentUser() && Directory.Exists(UserBuildSourcePath) &&
               Directory.GetFiles(UserBuildSourcePath).Length > 0)
                return EnsureLanguageFiles();

            // A user patch whose OriginPath is already the user folder needs no copy.
            if (Config.BuildSource?.OriginPath != UserBuildSourcePath)
            {
                if(WaitForFileAvailability(UserBuildSourcePath))
                    FileReader.FileValidator.EnsureDataFilesExist(Config.BuildSource?.OriginPath, UserBuildSourcePath, true);
                else
                    return false;
            }

            return EnsureLanguageFiles();
        }

        private bool EnsureLanguageFiles()
        {
            // Another instance for the same user has already filled the folder, so the copy is
            // skipped to avoid touching files that instance is using.
            if (InstanceManager.IsOtherInstanceRunningForCurrentUser() && Directory.Exists(UserLanguageDestPath) && Directory.GetFiles(UserLanguageDestPath).Length > 0)
                return true;
            
            // Copies from the shared language folder, so this must follow DoFileValidation, which
            // fills that folder.
            if (WaitForFileAvailability(UserLanguageDestPath))
                FileReader.FileValidator.EnsureDataFilesExist(PublicLanguageDestPath, UserLanguageDestPath, true);
            else
                return false;

            return true;
        }

        /// <summary>
        /// Builds the list from three sources: the built-in default, user patches, and public
        /// patches whose folder names are not already listed. The user chooses only when more than
        /// one visible option exists; otherwise the default is used. The result goes into
        /// Config.BuildSource and the saved DataVersionFolder setting.
        /// </summary>
        private void CheckAvailableDataPatches()
        {
            var options = new List<DataPatchOption>();

            //manually add the default option
            var defaultOption = new DataPatchOption()
            {
                Key = "[key.DefaultDataVersion]",
                FolderName = Config.BuildConfiguration.ToString(),
                OriginPath = PublicDataDestPath,
                IsPublic = true,
                IsDefault = true,
                IsDeletable = false,
                IsHidden = false
            };
            // The default points at the shared data folder and cannot be deleted or hidden.
            options.Add(defaultOption);

            //add user patches
            var userDataPath = UserDestRootPath + "\\Data\\";
            if(Directory.Exists(userDataPath))
                options.AddRange(PatchManager.GetPatches(userDataPath, "[key.DataVersion]: ", string.Empty, new string[0]));

            //add public patches
            var publicDataPath = PublicDestRootPath + "\\Data\\";
            if (Directory.Exists(publicDataPath))
                options.AddRange(PatchManager.GetPatches(publicDataPath,"[key.DataVersion]: "," ([key.Public])", options.Select(o => o.FolderName).ToArray()));

            //if options were found
            if (options.Count(p => !p.IsHidden) > 1)
            {
                //allow user to choose an option
                var dialog = new AvailableDataPatchDialog(options.Where(o => !o.IsHidden).ToList(),Settings.Default.DataVersionFolder);
                // The dialog is given the saved DataVersionFolder, from the last choice.
                dialog.ShowDialog();
                DataPatchOption selectedData = dialog.SelectedOption;
                // A closed dialog with no selection falls back to the default.
                if (selectedData != null)
                    Config.BuildSource = selectedData;
                else
                    Config.BuildSource = defaultOption;
            }
            else
            {
                //default to it
                Config.BuildSource = defaultOption;
            }

            // Stores the chosen folder so the next startup's dialog can show it as the current
            // choice.
            Settings.Default.DataVersionFolder = Config.BuildSource.FolderName;
        }

        /// <summary>
        /// A stored login is kept only if the patch service confirms it. A rejected login or any
        /// exception, such as an unreachable server, clears the stored user.
        /// </summary>
        private void VerifyUserLogin()
        {
            var login = new UserLoginHandler();
            try
            {
                if (login.IsLoggedIn)
                {
                    var client = new PatchService.PatchServiceSoapClient();
                    var verified = client.VerifyUser(login.Username, login.Password);

                    if (!verified)
                        login.ClearUser();
                }
            }
            catch
            {
                //server unreachable
                login.ClearUser();
            }
        }

        private void StartMainWindow()
        {
            // The login is checked first, before the view model is built.
            VerifyUserLogin();

            // Runs validation again, because the update dialogs may have changed the shared files
            // since the first pass.
            DoFileValidation(); //required for runtime updates

            var mainViewModel = new MainViewModel();

            //clean up any image downloads
            if (!InstanceManager.IsOtherInstanceRunning())
            {
                // Image download clean-up runs only for the sole instance, so downloads of another
                // instance are not removed.
                var imageProvider = new ImageProvider();
                imageProvider.CleanUpImageDownloads();
            }

            //refresh the image download in case the user changed image folders in options before closing down
            var imageDownloader = new ImageDownloader(mainViewModel.DataManager);
            imageDownloader.CheckForImagesInInstalledData();

            mainViewModel.LoadUserDetails();
            // Restores the last autosave for this user, if there is one; the result also tells
            // MainWindow which case happened.
            bool autosaveLoaded = mainViewModel.LoadFromAutoSave(mainViewModel.UserDetails.UserId);
            //If nothing to load.
            if (!autosaveLoaded)
            {
                try
                {
                    //Create a new project.
                    mainViewModel.NewProject(mainViewModel.UserDetails.UserId);
                }
                catch (Exception)
                {
                    // A retry happens only when the data failed to load. Deleting the stamp makes
                    // the next DoFileValidation treat this as a first run and copy with
                    // verification, then the user copy is refreshed. Other exceptions are
                    // swallowed, and startup goes on without a new project.
                    if (!mainViewModel.DataManager.SuccessfullyLoaded)
                    {
                        //Data decompress error
                        CleanRunStatus(); //cause a recompression
                        DoFileValidation();
                        EnsureUserLocalCopy();
                        // This second attempt has no catch, so a repeated failure propagates out
                        // of StartMainWindow.
                        mainViewModel.NewProject(mainViewModel.UserDetails.UserId);
                    }
                }
            }

            // The sound data view starts visible only if the saved tab is "tabSound".
            mainViewModel.SoundDataVisible = Settings.Default.SelectedTab == "tabSound";

            //Finish setting up the VM.
            mainViewModel.Initialise();

            //Show the main window.
            var window = new MainWindow(mainViewModel, autosaveLoaded);
            window.Show();

            // The splash closes only after the main window is shown.
            Close();
        }

        /// <summary>
        /// Tries up to 60 times, 500 ms apart (about 30 seconds), to delete the stamp, and stops at
        /// the first success. If every attempt fails, the stamp stays and the next validation is
        /// not treated as a first run.
        /// </summary>
        private void CleanRunStatus()
        {
            for (var i = 0; i < 60; i++)
            {
                try
                {
                    if (File.Exists(BuildVersionPath))
                        File.Delete(BuildVersionPath);

                    break;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    Thread.Sleep(500);
                }
            }
        }

        private bool IsFirstRun()
        {
            // A missing stamp or different version text counts as a first run. Trim lets a stamp
            // with trailing whitespace or a newline still match.
            return !File.Exists(BuildVersionPath) || File.ReadAllText(BuildVersionPath).Trim() != VersionText;
        }

        private void FirstRunComplete()
        {
            //this sets the system to not do a first run again.  If another user runs the software, it will check for the databases again.
            var filePath = BuildVersionPath; //since build version takes into account debug/surface/code/saas
            // Retries the write up to 60 times, 500 ms apart, creating the stamp folder if needed.
            // If every attempt fails, the next start is treated as a first run again.
            for (var i = 0; i < 60; i++)
            {
                try
                {
                    if (!Directory.Exists(VersionPath)) Directory.CreateDirectory(VersionPath);
                    File.WriteAllText(filePath, VersionText);
                    break;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Each folder is deleted in its own try, so a failure on one, for example a folder that
        /// does not exist, does not stop the others.
        /// </summary>
        private void ClearDownloadData()
        {
            //clean up any partial updates first
            try
            {
                Directory.Delete(SoftwareUpdateBackgroundDownloader.DownloadPath, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            try
            {
                Directory.Delete(DataFileBackgroundDownloader.DownloadPath, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            try
            {
                Directory.Delete(PatchFileBackgroundDownloader.DownloadPath, true);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
