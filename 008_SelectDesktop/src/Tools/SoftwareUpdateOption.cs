namespace SelectDesktop.Tools
{
    /// <summary>
    /// The update choices SplashLoader tests Settings.UpdateOption against. The setting holds an
    /// UpdatePreference value, so each option is the preference it stands for: Off is no choice
    /// made yet, Manually is no automatic updates.
    /// </summary>
    public enum SoftwareUpdateOption
    {
        Off = (int)UpdatePreference.NotSet,
        Automatically = (int)UpdatePreference.AutoDownloadAutoInstall,
        Manually = (int)UpdatePreference.NoUpdates
    }
}
