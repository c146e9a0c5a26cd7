/*
 * Kinds of event the installer tools can fire, covering app lifecycle, update steps, errors and
 * install or uninstall results.
 */
namespace Installer.Tools
{
    public enum EventType
    {
        AppFirstOpened,
        AppOpened,
        AppUpdateChecked,
        AppUpdateFound,
        AppUpdateNotFound,
        AppUpdateDownloaded,
        AppUpdateSuccessfullyInstalled,
        AppUpdateErrorRegistered,
        AppClosed,
        AppGenericErrorOccured,
        InstallerSuccesfullyPassed,
        InstallerDeinstallationSuccessfullyPassed
    }
}
