/*
 * Names the stages of an update check, zip download and update run.
 */
namespace AutoUpdater
{
    public enum EventType
    {
        UpdateChecked,
        UpdateFound,
        UpdateNotFound,
        UpdateZipAsked,
        UpdateZipReceived,
        UpdateStart,
        UpdateSuccess,
        UpdateFailed
    }
}
