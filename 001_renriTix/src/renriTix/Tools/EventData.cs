/*
 * Payload of one fired event. App fills the id, version and error fields, and EventManagerTests
 * expect fields left null to be absent from the posted JSON.
 */
namespace renriTix.Tools
{
    public class EventData
    {
        public string InstallerId { get; set; }
        public string SoftwareId { get; set; }
        public string Source { get; set; }
        public string FingerPrint { get; set; }
        public string CurrentVersion { get; set; }
        public string NewVersion { get; set; }
        public string ErrorMessage { get; set; }
        public string FatalError { get; set; }
        public string OS { get; set; }
        public string OSBits { get; set; }
        public string SystemLanguage { get; set; }
        public string CampaignId { get; set; }
    }
}
