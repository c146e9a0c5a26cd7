/*
 * Moves update data to and from JSON. ReadUpdateJson parses a downloaded update descriptor with
 * DataContractJsonSerializer into PdfOpenDriverUpdateJson and copies its version and ZIP URL into
 * an UpdateInfo. CreateEventJson joins strings to build the event payload that
 * HttpManager.ReportEvent posts, taking its key names and event values from Config.Server. Both
 * report ordinary failure without throwing: ReadUpdateJson stores the exception message in
 * UpdateInfo.ErrorMessage, and CreateEventJson returns null when there is no config or no user id.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Web;

namespace AutoUpdater
{
    public class JsonManager
    {

#pragma warning disable 1591

        /// <summary>
        /// For any appId other than "pdf_open_driver", the UpdateInfo comes back with no version,
        /// URL or error set. A null appId throws on Equals, and the catch stores that message in
        /// ErrorMessage.
        /// </summary>
        public static UpdateInfo ReadUpdateJson(String filePath, String appId)
        {
            UpdateInfo info = new UpdateInfo();
            try
            {
                if (appId.Equals("pdf_open_driver"))
                {
                    PdfOpenDriverUpdateJson json = new PdfOpenDriverUpdateJson();
                    // Reads the whole file into memory, so a missing file throws here and ends up
                    // in ErrorMessage.
                    using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(filePath)))
                    {
                        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PdfOpenDriverUpdateJson));
                        // The expected shape is {"id":…,"info":{"number":…,"way":…}}, where number
                        // becomes Version and way becomes ZipUrl. If the cast gives null,
                        // json.info throws and the catch reports it.
                        json = serializer.ReadObject(ms) as PdfOpenDriverUpdateJson;
                    }
                    info.Version = json.info.number;
                    info.ZipUrl = json.info.way;
                }
                return info;
            }
            catch (Exception ex)
            {
                info.ErrorMessage = ex.Message;
                return info;
            }
        }


        /// <summary>
        /// Builds a flat JSON object with the id pair first, then the event pair, then fields
        /// chosen by event type. With IdName "id", UserId "u1", EventName "event",
        /// Events.UpdateStart "start", CurrentVersionName "cv" and CurrentVersion "1.0",
        /// UpdateStart yields {"id":"u1","event":"start","cv":"1.0"}. Only errorMessage is passed
        /// through JavaScriptStringEncode, and every other value is inserted as it stands.
        /// </summary>
        public static String CreateEventJson(EventType eventType, Config config, String errorMessage = null)
        {
            if (config != null && !string.IsNullOrWhiteSpace(config.UserId))
            {
                String json = "{" +  
                    "\"" + config.Server.Parameters.IdName + "\"" + ":" + "\"" + config.UserId + "\"" + ",";
                switch (eventType)
                {
                    // Each case leaves its last pair without a trailing comma so that the closing
                    // brace gives well-formed JSON, and a field added at the end must move that
                    // comma.
                    case EventType.UpdateChecked:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateChecked + "\"" + ",";
                        json += "\"" + config.Server.Parameters.JsonZipUrlName + "\"" + ":" + "\"" + config.Json.Url + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"";
                        break;
                    case EventType.UpdateFound:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateFound + "\"" + ",";
                        json += "\"" + config.Server.Parameters.JsonZipUrlName + "\"" + ":" + "\"" + config.Json.Url + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"" + ",";
                        json += "\"" + config.Server.Parameters.NewVersionName + "\"" + ":" + "\"" + config.Exe.NewVersion + "\"";
                        break;
                    case EventType.UpdateNotFound:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateNotFound + "\"" + ",";
                        json += "\"" + config.Server.Parameters.JsonZipUrlName + "\"" + ":" + "\"" + config.Json.Url + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"";
                        break;
                    case EventType.UpdateZipAsked:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateZipAsked + "\"" + ",";
                        json += "\"" + config.Server.Parameters.JsonZipUrlName + "\"" + ":" + "\"" + config.Zip.Url + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"";
                        break;
                    case EventType.UpdateZipReceived:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateZipReceived + "\"" + ",";
                        json += "\"" + config.Server.Parameters.JsonZipUrlName + "\"" + ":" + "\"" + config.Zip.Url + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"";
                        break;
                    // UpdateStart and UpdateSuccess carry no URL field.
                    case EventType.UpdateStart:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateStart + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"";
                        break;
                    case EventType.UpdateSuccess:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateSuccess + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"" + ",";
                        json += "\"" + config.Server.Parameters.NewVersionName + "\"" + ":" + "\"" + config.Exe.NewVersion + "\"";
                        break;
                    case EventType.UpdateFailed:
                        json += "\"" + config.Server.Parameters.EventName + "\"" + ":" + "\"" + config.Server.Events.UpdateFailed + "\"" + ",";
                        // JavaScriptStringEncode escapes quotes and backslashes in the message,
                        // and a null message becomes an empty string.
                        json += "\"" + config.Server.Parameters.ErrorName + "\"" + ":" + "\"" + HttpUtility.JavaScriptStringEncode(errorMessage) + "\"" + ",";
                        json += "\"" + config.Server.Parameters.CurrentVersionName + "\"" + ":" + "\"" + config.Exe.CurrentVersion + "\"";
                        break;
                }
                json += "}";
                return json;
            }
            else
            {
                return null;
            }
        }

#pragma warning restore 1591
    }



    /// <summary>
    /// DataContractJsonSerializer creates objects without running constructors, so the "" defaults
    /// and the new info object apply only to instances built in code, such as the placeholder that
    /// ReadObject replaces.
    /// </summary>
    [DataContract]
    public class PdfOpenDriverUpdateJson
    {
#pragma warning disable 1591

        [DataMember] public String id;
        [DataMember] public PdfOpenDriverUpdateJsonSub info;

        public PdfOpenDriverUpdateJson()
        {
            id = "";
            info = new PdfOpenDriverUpdateJsonSub();
        }

#pragma warning restore 1591
    }

    /// <summary>
    /// ReadUpdateJson copies number into UpdateInfo.Version and way into UpdateInfo.ZipUrl.
    /// </summary>
    public class PdfOpenDriverUpdateJsonSub
    {
#pragma warning disable 1591

        [DataMember] public String number;
        [DataMember] public String way;

        public PdfOpenDriverUpdateJsonSub()
        {
            number = "";
            way = "";
        }

#pragma warning restore 1591
    }
}
