/*
 * Builds JSON records for installer and app lifecycle events and posts them to a collector URL,
 * returning the server's reply or null. Construction runs CreateConfig, which fills the shared
 * Config with URLs, constant module and app names, a fingerprint and an installer id. The
 * fingerprint and the id are each read from a file in idsFolder when present, and otherwise
 * computed and written there so later runs reuse them. FireEvent picks the URL by event type, has
 * CreateEventJson turn the EventData into a flat JSON object keyed by names from
 * Config.Parameters, and blocks on the HTTP post. The registry and environment helpers at the end
 * return fixed fallback strings instead of throwing.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Microsoft.Win32;

namespace Installer.Tools
{
    /// <summary>
    /// Sends events to our collector server
    /// </summary>
    public class EventManager
    {
        /// <summary>
        /// FireEvent reads its URLs from this config, and CreateEventJson its key and event names.
        /// The setter is public, so replacing the config after construction changes what later
        /// events use.
        /// </summary>
        public EventConfig Config { get; set; }
        /// <summary>
        /// One client is reused across every FireEvent call, and each constructor sets its timeout.
        /// </summary>
        private HttpClient _httpClient;

        /// <summary>
        /// Fills Config through CreateConfig, which may read and write files under idsFolder, then
        /// creates a client with the default handler.
        /// </summary>
        public EventManager(string source, string version, string idsFolder, string fingerPrintFileName, string installerIdFileName)
        {
            Config = CreateConfig(source, version, idsFolder, fingerPrintFileName, installerIdFileName);
            _httpClient = new HttpClient();
            // A post that takes longer than 3 seconds is cancelled, and FireEvent swallows the
            // resulting exception and returns null.
            _httpClient.Timeout = TimeSpan.FromSeconds(3);
        }

        /// <summary>
        /// Same as the other constructor, except that every request goes through the given handler,
        /// so a caller can substitute its own transport.
        /// </summary>
        public EventManager(string source, string version, string idsFolder, string fingerPrintFileName, string installerIdFileName, HttpMessageHandler handler)
        {
            Config = CreateConfig(source, version, idsFolder, fingerPrintFileName, installerIdFileName);
            _httpClient = new HttpClient(handler);
            _httpClient.Timeout = TimeSpan.FromSeconds(3);
        }

        public string FireEvent(EventType type, EventData data)
        {
            string result = null;
            try
            {
                // Every type but AppFirstOpened goes to ServerUrl, and AppFirstOpened goes to
                // ServerUrlWithResponse instead. A malformed URL string throws here and ends in
                // the catch below.
                var uri = new Uri(Config.ServerUrl);
                if (type == EventType.AppFirstOpened)
                {
                    uri = new Uri(Config.ServerUrlWithResponse);
                }
        
                var content = new StringContent(CreateEventJson(Config, type, data), Encoding.UTF8, "application/json");
                // Blocks until the reply body is read. The status code is not checked, so an error
                // response body is returned just like a success body; only exceptions such as no
                // connection, timeout or a bad URL lead to null.
                result = _httpClient.PostAsync(uri, content).Result.Content.ReadAsStringAsync().Result;
            }
            // disable error notification, if there is no internet connection.
            catch { }

            // Null when anything above threw, otherwise the reply body, which may be empty.
            return result;
        }
        
        /// <summary>
        /// Builds the JSON by string concatenation: each case writes the EventName pair first, then
        /// its own fields, with a comma after every pair but the last. A type matching no case
        /// yields just {}. For AppClosed with SoftwareId abc, the result is {"EventName":
        /// "AppClosed","SoftwareId": "abc"}.
        /// </summary>
        public string CreateEventJson(EventConfig config, EventType type, EventData data)
        {
            // Encoded once for every type, though only the two error cases use it.
            // HttpUtility.UrlEncode turns File "x" locked into File+%22x%22+locked, so the quotes
            // arrive as %22. A null or whitespace message becomes the empty string.
            string errorMessage = UrlEncodeString(data.ErrorMessage);

            string json = "{";
            switch (type)
            {
                case EventType.AppFirstOpened:
                    {
                        // AppFirstOpened sends the installer-side identity (installer id, source
                        // and fingerprint) instead of SoftwareId, plus the current version.
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppFirstOpened + "\",";

                        json += "\"" + config.Parameters.InstallerId + "\": \"" + data.InstallerId + "\",";
                        json += "\"" + config.Parameters.Source + "\": \"" + data.Source + "\",";
                        json += "\"" + config.Parameters.FingerPrint + "\": \"" + data.FingerPrint + "\",";

                        // The last pair has no trailing comma, so adding a field after it means
                        // adding a comma here.
                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\"";

                        break;
                    }

                case EventType.AppOpened:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppOpened + "\",";

                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";

                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\"";

                        break;
                    }

                case EventType.AppUpdateChecked:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppUpdateChecked + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";
                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\"";

                        break;
                    }
                case EventType.AppUpdateFound:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppUpdateFound + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";
                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\",";
                        json += "\"" + config.Parameters.NewVersion + "\": \"" + data.NewVersion + "\"";

                        break;
                    }
                case EventType.AppUpdateNotFound:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppUpdateNotFound + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";
                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\"";

                        break;
                    }
                case EventType.AppUpdateDownloaded:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppUpdateDownloaded + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";
                        // NewVersion comes before CurrentVersion here, unlike in AppUpdateFound;
                        // keys in a JSON object are unordered, so this makes no difference to a
                        // standard parser.
                        json += "\"" + config.Parameters.NewVersion + "\": \"" + data.NewVersion + "\",";
                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\"";

                        break;
                    }
                
                case EventType.AppUpdateSuccessfullyInstalled:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppUpdateSuccessfullyInstalled + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";
                        json += "\"" + config.Parameters.NewVersion + "\": \"" + data.NewVersion + "\",";
                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\"";

                        break;
                    }
                case EventType.AppUpdateErrorRegistered:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppUpdateErrorRegistered + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";
                        json += "\"" + config.Parameters.NewVersion + "\": \"" + data.NewVersion + "\",";
                        // The URL-encoded message is used here, not data.ErrorMessage.
                        json += "\"" + config.Parameters.ErrorMessage + "\": \"" + errorMessage + "\",";
                        json += "\"" + config.Parameters.CurrentVersion + "\": \"" + data.CurrentVersion + "\"";
                        break;
                    }
                
                case EventType.AppClosed:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppClosed + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\"";
                        break;
                    }

                case EventType.AppGenericErrorOccured:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.AppGenericErrorOccured + "\",";
                        json += "\"" + config.Parameters.SoftwareId + "\": \"" + data.SoftwareId + "\",";
                        json += "\"" + config.Parameters.ErrorMessage + "\": \"" + errorMessage + "\",";
                        // data.FatalError is written inside quotes whatever its type, so the value
                        // always arrives as a JSON string.
                        json += "\"" + config.Parameters.FatalError + "\": \"" + data.FatalError + "\"";

                        break;
                    }

                // This case sends the largest payload: the identity fields plus OS, OS bits,
                // system language and campaign id, all taken from EventData as given.
                case EventType.InstallerSuccesfullyPassed:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.InstallerSuccesfullyPassed + "\",";

                        json += "\"" + config.Parameters.InstallerId + "\": \"" + data.InstallerId + "\",";
                        json += "\"" + config.Parameters.Source + "\": \"" + data.Source + "\",";
                        json += "\"" + config.Parameters.FingerPrint + "\": \"" + data.FingerPrint + "\",";

                        json += "\"" + config.Parameters.OS + "\": \"" + data.OS + "\",";
                        json += "\"" + config.Parameters.OSBits + "\": \"" + data.OSBits + "\",";
                        json += "\"" + config.Parameters.SystemLanguage + "\": \"" + data.SystemLanguage + "\",";
                        json += "\"" + config.Parameters.CampaignId + "\": \"" + data.CampaignId + "\"";
                        break;
                    }

                case EventType.InstallerDeinstallationSuccessfullyPassed:
                    {
                        json += "\"" + config.Parameters.EventName + "\": \"" + config.Events.InstallerDeinstallationSuccessfullyPassed + "\",";

                        // Only the installer id is sent on deinstallation.
                        json += "\"" + config.Parameters.InstallerId + "\": \"" + data.InstallerId + "\"";

                        break;
                    }
            }
            json += "}";

            return json;
        }

        /// <summary>
        /// Order matters here. FingerPrint must be set before the installer id because it is one of
        /// the four hashed parts, and Parameters and Events must be filled before CreateEventJson
        /// can run against this config.
        /// </summary>
        public EventConfig CreateConfig(string source, string version, string idsFolder, string fingerPrintFileName, string installerIdFileName)
        {
            var config = new EventConfig();

            // Set Event URLs
            config.ServerUrl = "http://eventcollector.example:5002/api/v1.0/events/";
            config.ServerUrlWithResponse = "http://eventcollector.example:5002/api/v1.0/events?response=true";
            config.FallbackServerUrlWithResponse = "http://203.0.113.10:5002/api/v1.0/events?response=true";
            
            // Set base fingerprint values.
            config.Module = "msiMultiProject";
            config.App = "msiInstaller";
            // Read from the fingerprint file when that file exists and is non-blank, otherwise
            // computed and written there.
            config.FingerPrint = GetFingerPrint(idsFolder, fingerPrintFileName);
            config.Source = source;
            config.Version = version;

            // Try to read installer id from txt in temp folder (this is made, after first error message to prevent event flood)
            if (!string.IsNullOrWhiteSpace(idsFolder) && !string.IsNullOrWhiteSpace(installerIdFileName))
            {
                // A stored id wins over a new computation even if source has changed: a file
                // holding an id built with source web is still used when source is store.
                config.InstallerId = ReadAnyId(idsFolder, installerIdFileName);
            }

            // if result is null, calculate the installer id and save the result in txt in temp folder
            if (string.IsNullOrWhiteSpace(config.InstallerId))
            {
                // This is the SHA-256 of module_app_fingerprint_source, or null when any part is
                // blank, for example an empty source. WriteAnyId then writes an empty file, which
                // reads back as blank, so the id is recomputed on the next run. The write result
                // is ignored, and when the write fails nothing is cached.
                config.InstallerId = GetInstallerIdHashed(config.Module, config.App, config.FingerPrint, config.Source);
                WriteAnyId(config.InstallerId, idsFolder, installerIdFileName);
            }
            
            // Set parameter names
            config.Parameters = GetParameterNames();

            // Set event names
            config.Events = GetEventNames();
            
            return config;
        }

        /// <summary>
        /// These are the JSON keys CreateEventJson writes, and each key string equals its property
        /// name.
        /// </summary>
        private ParameterNames GetParameterNames()
        {
            return new ParameterNames()
            {
                InstallerId = "InstallerId",
                SoftwareId = "SoftwareId",
                Source = "Source",
                EventName = "EventName",
                ErrorMessage = "ErrorMessage",
                FatalError = "FatalError",
                CurrentVersion = "CurrentVersion",
                NewVersion = "NewVersion",
                FingerPrint = "FingerPrint",
                OS = "OS",
                OSBits = "OSBits",
                SystemLanguage = "SystemLanguage",
                DefaultBrowser = "DefaultBrowser",
                CampaignId = "CampaignId"
            };
        }

        /// <summary>
        /// These are the values placed under the EventName key. Each string equals its property
        /// name exactly, so renaming a property does not change what is sent unless the string is
        /// changed too.
        /// </summary>
        private EventNames GetEventNames()
        {
            return new EventNames()
            {
                AppFirstOpened = "AppFirstOpened",
                AppOpened = "AppOpened",
                AppUpdateChecked = "AppUpdateChecked",
                AppUpdateFound = "AppUpdateFound",
                AppUpdateNotFound = "AppUpdateNotFound",
                AppUpdateDownloaded = "AppUpdateDownloaded",
                AppUpdateSuccessfullyInstalled = "AppUpdateSuccessfullyInstalled",
                AppUpdateErrorRegistered = "AppUpdateErrorRegistered",
                AppClosed = "AppClosed",
                AppGenericErrorOccured = "AppGenericErrorOccured",
                InstallerSuccesfullyPassed = "InstallerSuccesfullyPassed",
                InstallerDeinstallationSuccessfullyPassed = "InstallerDeinstallationSuccessfullyPassed"
            };
        }

        /// <summary>
        /// Returns the cached file content when folder and file name are given and the content is
        /// non-blank. Otherwise it takes FingerPrint.Value() and tries to cache it. With a null
        /// folder or file name, the write throws inside WriteAnyId and is swallowed, so the value
        /// is obtained afresh on every call.
        /// </summary>
        public string GetFingerPrint(string idsFolder, string fingerPrintFileName)
        {
            string result = null;

            if (!string.IsNullOrWhiteSpace(idsFolder) && !string.IsNullOrWhiteSpace(fingerPrintFileName))
            {
                // Try to read finger print from file
                result = ReadAnyId(idsFolder, fingerPrintFileName);
            }

            // If result is null, calculate finger print and save the result in file
            if (string.IsNullOrWhiteSpace(result))
            {
                result = FingerPrint.Value();
                WriteAnyId(result, idsFolder, fingerPrintFileName);
            }

            return result;
        }

        /// <summary>
        /// Joins the parts with underscores: msiMultiProject, msiInstaller, F1 and web give
        /// msiMultiProject_msiInstaller_F1_web. Any null, empty or whitespace part gives null
        /// rather than a partial id.
        /// </summary>
        public string GetInstallerIdUnhashed(string module, string app, string fingerPrint, string source)
        {
            // if any item is empty or null, return null
            if(string.IsNullOrWhiteSpace(module) || string.IsNullOrWhiteSpace(app) || string.IsNullOrWhiteSpace(fingerPrint) || string.IsNullOrWhiteSpace(source))
            {
                return null;
            }

            return module + "_" + app + "_" + fingerPrint + "_" + source;
        }

        public string GetInstallerIdHashed(string module, string app, string fingerPrint, string source)
        {
            string unhashedId = GetInstallerIdUnhashed(module, app, fingerPrint, source);

            // if unhashed id is null, return null
            if(string.IsNullOrWhiteSpace(unhashedId))
            {
                return null;
            }

            return HashString(unhashedId);
        }

        #region "Txt method for installer id to prevent error message flood"
        /// <summary>
        /// This function try to read the content of file.
        /// </summary>
        /// <returns>Returns the content, if saved already. If file not exist returns null.</returns>
        public string ReadAnyId(string folderPath, string fileName)
        {
            string result = null;

            try
            {
                // Returns the whole file exactly as stored, with no trimming. Any failure, such as
                // a missing file or folder, a null path part or denied access, becomes null, which
                // callers treat like a missing id.
                using (StreamReader sr = new StreamReader(Path.Combine(folderPath, fileName)))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch { return null; }
            return result;
        }

        /// <summary>
        /// Creates the folder if needed and overwrites the file with id and no newline, so
        /// ReadAnyId gets back exactly id. Any exception gives false, and the callers in this class
        /// ignore the result.
        /// </summary>
        public bool WriteAnyId(string id, string folderPath, string fileName)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                using (StreamWriter sw = new StreamWriter(Path.Combine(folderPath, fileName)))
                {
                    sw.Write(id);
                }
            }
            catch { return false; }
            return true;
        }
        #endregion

        #region "Internal Methods"
        /// <summary>
        /// Generates SHA256 Hash value from given string.
        /// </summary>
        /// <param name="stringToHash">String value to be hashed</param>
        /// <returns>Generated hash value</returns>
        internal string HashString(string stringToHash)
        {
            // The result is 64 lowercase hex characters: SHA-256 gives 32 bytes, and x2 writes
            // each as two zero-padded digits, so byte 10 becomes 0a. The same input string always
            // gives the same id.
            SHA256Managed crypt = new SHA256Managed();
            StringBuilder hash = new StringBuilder();

            foreach (byte theByte in crypt.ComputeHash(Encoding.UTF8.GetBytes(stringToHash)))
            {
                hash.Append(theByte.ToString("x2"));
            }

            return hash.ToString();
        }

        /// <summary>
        /// Encode string with URL encoding (To delete special characters)
        /// </summary>
        internal string UrlEncodeString(string stringToEncode)
        {
            // Blank input gives the empty string without encoding, and an exception while encoding
            // gives the literal encodeError, so callers always get a non-null string.
            string result = "";
            try
            {
                if (!string.IsNullOrWhiteSpace(stringToEncode))
                {
                    result = HttpUtility.UrlEncode(stringToEncode);
                }
            }
            catch { return "encodeError"; }

            return result;
        }
        #endregion
        #region "Sample methods to change if you already use your own code-base"
        /// <summary>
        /// Gets OS name
        /// </summary>
        public string GetOS()
        {
            try
            {
                // Registry.GetValue returns null when the key is missing, and ToString on that
                // null throws, which lands in the catch as NoOsInfo. A missing ProductName value
                // yields the empty default string instead.
                string line = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName", "").ToString();

                return line;
            }
            catch
            {
                return "NoOsInfo";
            }
        }

        /// <summary>
        /// Gets 32 or 64 bit info.
        /// </summary>
        public string GetOSBits()
        {
            try
            {
                // Despite the variable name, this reports the operating system, not the process: a
                // 32-bit process on 64-bit Windows still gets 64.
                bool is64BitProcess = Environment.Is64BitOperatingSystem;

                if (is64BitProcess)
                {
                    return "64";
                }

                return "32";
            }
            catch
            {
                return "NoOsBitInfo";
            }
        }

        /// <summary>
        /// Get system language
        /// </summary>
        public string GetSystemLanguage()
        {
            try
            {
                // InstalledUICulture is the culture installed with the operating system, named
                // like en-US, not the current user's choice.
                return System.Globalization.CultureInfo.InstalledUICulture.Name;
            }
            catch
            {
                return "NoLanguageInfo";
            }
        }

        /// <summary>
        /// Get default browser if exist
        /// </summary>
        public string GetDefaultBrowser()
        {
            try
            {
                object browserValue;

                // The key is opened read-only. A missing UserChoice key returns NoUrlAssociation,
                // a missing ProgId value returns NoUrlAssociationValue, and any exception returns
                // NoAnyBrowserInfo.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", false))
                {
                    if (key == null)
                    {
                        return "NoUrlAssociation";
                    }

                    browserValue = key.GetValue("ProgId");

                    if (browserValue == null)
                    {
                        return "NoUrlAssociationValue";
                    }

                    // Only the part before the first hyphen is matched, so ProgId FirefoxURL-ABC
                    // becomes FirefoxURL and maps to Firefox. A ProgId without a hyphen is matched
                    // whole, and anything unlisted is reported as OtherBrowser.
                    switch (browserValue.ToString().Split('-')[0])
                    {
                        case "AppXq0fevzme2pys62n3e0fbqa7peapykr8v":
                            {
                                return "Edge";
                            }
                        case "IE":
                            {
                                return "IE";
                            }
                        case "Safari":
                            {
                                return "Safari";
                            }
                        case "ChromeHTML":
                            {
                                return "Chrome";
                            }
                        case "FirefoxURL":
                            {
                                return "Firefox";
                            }
                        case "OperaStable":
                            {
                                return "Opera";
                            }
                        default:
                            {
                                return "OtherBrowser";
                            }
                    }
                }
            }
            catch
            {
                return "NoAnyBrowserInfo";
            }

        }
        #endregion
    }
}
