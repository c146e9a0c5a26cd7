/*
 * Holds the updater's settings as mutable property bags grouped by concern: the target
 * executable's location and versions, where the update JSON and ZIP are downloaded from, and the
 * reporting server with the JSON key names and event values it expects. Config's constructor
 * creates its four nested objects, and ServerConfig's constructor creates its two, so a new Config
 * can be filled through chained access such as config.Server.Parameters.IdName without null
 * checks. Every string starts out null until it is set, and a setter can still replace a nested
 * object with null. JsonManager.CreateEventJson reads these values to build event payloads.
 */
namespace AutoUpdater
{
    public class Config
    {
        /// <summary>
        /// AppId picks the update JSON format in JsonManager.ReadUpdateJson, where only
        /// "pdf_open_driver" is parsed.
        /// </summary>
        private string appId;
        /// <summary>
        /// When UserId is null or whitespace, JsonManager.CreateEventJson returns null and builds
        /// no event.
        /// </summary>
        private string userId;
        private ExeConfig exeConfig;
        private JsonConfig jsonConfig;
        private ZipConfig zipConfig;
        private ServerConfig serverConfig;

        public string AppId { get => appId; set => appId = value; }
        public string UserId { get => userId; set => userId = value; }
        public ExeConfig Exe { get => exeConfig; set => exeConfig = value; }
        public JsonConfig Json { get => jsonConfig; set => jsonConfig = value; }
        public ZipConfig Zip { get => zipConfig; set => zipConfig = value; }
        public ServerConfig Server { get => serverConfig; set => serverConfig = value; }


        public Config()
        {
            this.exeConfig = new ExeConfig();
            this.jsonConfig = new JsonConfig();
            this.zipConfig = new ZipConfig();
            this.serverConfig = new ServerConfig();
        }
    }

    public class ExeConfig
    {
        private string path;
        private string name;
        private string folderPath;
        /// <summary>
        /// CurrentVersion goes into every event payload, while NewVersion goes only into
        /// UpdateFound and UpdateSuccess.
        /// </summary>
        private string currentVersion;
        private string newVersion;

        public string Path { get => path; set => path = value; }
        public string Name { get => name; set => name = value; }
        public string FolderPath { get => folderPath; set => folderPath = value; }
        public string CurrentVersion { get => currentVersion; set => currentVersion = value; }
        public string NewVersion { get => newVersion; set => newVersion = value; }

    }


    public class JsonConfig
    {
        /// <summary>
        /// Json.Url is reported for the UpdateChecked, UpdateFound and UpdateNotFound events.
        /// </summary>
        private string url;
        private string name;

        public string Url { get => url; set => url = value; }
        public string Name { get => name; set => name = value; }

    }


    public class ZipConfig
    {
        /// <summary>
        /// Zip.Url is reported for UpdateZipAsked and UpdateZipReceived, under the same key that
        /// the check events use for Json.Url.
        /// </summary>
        private string url;
        private string name;
        private string extractFolder;

        public string Url { get => url; set => url = value; }
        public string Name { get => name; set => name = value; }
        public string ExtractFolder { get => extractFolder; set => extractFolder = value; }

    }


    public class ServerConfig
    {
        /// <summary>
        /// HttpManager parses ServerUrl with new Uri and uses it as the POST target for every
        /// event.
        /// </summary>
        private string serverUrl;
        private EventParametersNames parmetersNames;
        private EventNames eventNames;


        public string ServerUrl { get => serverUrl; set => serverUrl = value; }
        public EventParametersNames Parameters { get => parmetersNames; set => parmetersNames = value; }
        public EventNames Events { get => eventNames; set => eventNames = value; }

        public ServerConfig()
        {
            this.parmetersNames = new EventParametersNames();
            this.eventNames = new EventNames();
        }
    }


    /// <summary>
    /// These fields hold JSON key names, not values, so with IdName "id" and UserId "u1" the
    /// payload begins with "id":"u1".
    /// </summary>
    public class EventParametersNames
    {
        private string idName;
        private string eventName;
        private string jsonZipUrlName;
        private string currentVersionName;
        private string newVersionName;
        private string errorName;

        public string IdName { get => idName; set => idName = value; }
        public string EventName { get => eventName; set => eventName = value; }
        public string JsonZipUrlName { get => jsonZipUrlName; set => jsonZipUrlName = value; }
        public string CurrentVersionName { get => currentVersionName; set => currentVersionName = value; }
        public string NewVersionName { get => newVersionName; set => newVersionName = value; }
        public string ErrorName { get => errorName; set => errorName = value; }

    }
}
