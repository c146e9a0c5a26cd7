/*
 * Settings an EventManager exposes as Config. App copies InstallerId, Source, FingerPrint and
 * Version into each event, and the tests point ServerUrl and ServerUrlWithResponse at their
 * handler.
 */
namespace renriTix.Tools
{
    public class EventConfig
    {
        public string ServerUrl { get; set; }
        public string ServerUrlWithResponse { get; set; }
        public string FallbackServerUrlWithResponse { get; set; }
        public string Module { get; set; }
        public string App { get; set; }
        public string FingerPrint { get; set; }
        public string Source { get; set; }
        public string Version { get; set; }
        public string InstallerId { get; set; }
        public ParameterNames Parameters { get; set; }
        public EventNames Events { get; set; }
    }
}
