/*
 * Option enums for update handling and interrupted-update cleanup; NotSet comes first in each, so
 * it is their default zero value.
 */
namespace SelectDesktop.Tools
{
    public enum UpdatePreference
    {
        NotSet,
        AutoDownloadAutoInstall,
        AutoDownloadPromptToInstall,
        PromptToDownloadPromptToInstall,
        NoUpdates
    }
    public enum InterruptedUpdateOption
    {
        NotSet,
        KeepDownloadedMSI,
        DeleteDownloadedMSI
    }
}
