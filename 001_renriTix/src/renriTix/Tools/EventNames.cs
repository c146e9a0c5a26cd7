/*
 * One text per kind of event, named like the EventType values that App and the tests fire, such as
 * AppFirstOpened and AppClosed; EventConfig holds it as Events.
 */
namespace renriTix.Tools
{
    public class EventNames
    {
        public string AppFirstOpened { get; set; }
        public string AppOpened { get; set; }
        public string AppUpdateChecked { get; set; }
        public string AppUpdateFound { get; set; }
        public string AppUpdateNotFound { get; set; }
        public string AppUpdateDownloaded { get; set; }
        public string AppUpdateSuccessfullyInstalled { get; set; }
        public string AppUpdateErrorRegistered { get; set; }
        public string AppClosed { get; set; }
        public string AppGenericErrorOccured { get; set; }
        public string InstallerSuccesfullyPassed { get; set; }
        public string InstallerDeinstallationSuccessfullyPassed { get; set; }
    }
}
