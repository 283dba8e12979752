/*
 * Backs a choice among update preferences, with one boolean per option, all derived from a single
 * _updatePreference value. The constructor loads the saved setting, and when none was chosen it
 * stores prompting before both download and install as the default. SavePreferences writes the
 * current choice back to the application settings. ValidSelection is true whenever a choice other
 * than NotSet is held.
 */
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class UpdatePreferencesViewModel : BindableBase
    {
        private Tools.UpdatePreference _updatePreference;
        private bool _allowCancel;

        public bool AutoDownloadAutoInstall
        {
            get { return _updatePreference == Tools.UpdatePreference.AutoDownloadAutoInstall; }
            // Any set, even to false, selects this option. All five flags are then announced
            // again, because choosing one clears the others.
            set { _updatePreference = Tools.UpdatePreference.AutoDownloadAutoInstall; UpdateBooleanOptions(); }
        }

        public bool AutoDownloadPromptToInstall
        {
            get { return _updatePreference == Tools.UpdatePreference.AutoDownloadPromptToInstall; }
            set { _updatePreference = Tools.UpdatePreference.AutoDownloadPromptToInstall; UpdateBooleanOptions(); }
        }

        public bool PromptToDownloadPromptToInstall
        {
            get { return _updatePreference == Tools.UpdatePreference.PromptToDownloadPromptToInstall; }
            set { _updatePreference = Tools.UpdatePreference.PromptToDownloadPromptToInstall; UpdateBooleanOptions(); }
        }

        public bool NoUpdates
        {
            get { return _updatePreference == Tools.UpdatePreference.NoUpdates; }
            set { _updatePreference = Tools.UpdatePreference.NoUpdates; UpdateBooleanOptions(); }
        }

        public bool ValidSelection
        {
            get { return _updatePreference != Tools.UpdatePreference.NotSet; }
        }

        /// <summary>
        /// False when no preference had been saved before this view model was created.
        /// </summary>
        public bool AllowCancel { get { return _allowCancel; } }

        public bool DownloadSoftwareOnly
        {
            // Compared against the exact lowercase text true, so True or TRUE count as false.
            get { return SelectConfiguration.Config.GetSetting("ForceAutoUpdateData") == "true"; }
        }

        protected void UpdateBooleanOptions()
        {
            RaisePropertyChanged("AutoDownloadAutoInstall");
            RaisePropertyChanged("AutoDownloadPromptToInstall");
            RaisePropertyChanged("PromptToDownloadPromptToInstall");
            RaisePropertyChanged("NoUpdates");
            RaisePropertyChanged("ValidSelection");
        }

        public UpdatePreferencesViewModel()
        {
            // Read before the default below is stored, so it records whether a choice existed
            // beforehand.
            _allowCancel = Properties.Settings.Default.UpdateOption != (int)Tools.UpdatePreference.NotSet;

            if (Properties.Settings.Default.UpdateOption == (int)Tools.UpdatePreference.NotSet)
            {
                Properties.Settings.Default.UpdateOption = (int)Tools.UpdatePreference.PromptToDownloadPromptToInstall;
                Properties.Settings.Default.Save();
            }
            // After the default is saved, this is never NotSet, so ValidSelection starts out true.
            _updatePreference = (Tools.UpdatePreference)Properties.Settings.Default.UpdateOption;
            
            UpdateBooleanOptions();
            RaisePropertyChanged("AllowCancel");
        }

        public void SavePreferences()
        {
            Properties.Settings.Default.UpdateOption = (int)_updatePreference;
            Properties.Settings.Default.Save();
        }
    }
}
