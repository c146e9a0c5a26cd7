/*
 * Builds analytics events as JSON and posts them to a fixed HTTP endpoint, together with the
 * identifiers those events carry. Construction builds an EventConfig first. It loads or creates a
 * machine fingerprint and an installer id, both stored as files in an ids folder, then fills in
 * the JSON key names and event names. FireEvent passes that config, an event type and its
 * EventData to CreateEventJson and posts the result, swallowing every failure. The remaining
 * helpers read system details such as OS name, bitness, UI language and default browser, and
 * return a placeholder string instead of throwing.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace renriTix.Tools
{
	public class EventManager
	{
		/// <summary>
		/// Holds the URLs, identifiers and name tables that every later call reads. It is set once
		/// by the constructors and can be replaced through Config.
		/// </summary>
		EventConfig config;
		HttpClient _httpClient;
		public EventConfig Config { get { return config; } set { config = value; } }

		public EventManager(string source, string version, string idsFolder, string fingerPrintFileName, string installerIdFileName)
		{
			Config = CreateConfig(source, version, idsFolder, fingerPrintFileName, installerIdFileName);
			// The short timeout bounds how long the blocking wait in FireEvent can hold the
			// calling thread.
			_httpClient = new HttpClient();
			_httpClient.Timeout = TimeSpan.FromSeconds(3);
		}

		/// <summary>
		/// Same setup as the other constructor, but the client sends through the given handler, so
		/// callers choose how requests are actually delivered.
		/// </summary>
		public EventManager(string source, string version, string idsFolder, string fingerPrintFileName, string installerIdFileName, HttpMessageHandler handler)
		{
			Config = CreateConfig(source, version, idsFolder, fingerPrintFileName, installerIdFileName);
			_httpClient = new HttpClient(handler);
			_httpClient.Timeout = TimeSpan.FromSeconds(3);
		}

		/// <summary>
		/// Returns the response body, or null on any failure: bad URL, timeout, network error. A
		/// non-success status code does not throw here, so its body is still returned.
		/// </summary>
		public string FireEvent(EventType type, EventData data)
		{
			string serverResponse = null;

			try
			{
				// Only 3 seconds async waiting for a server response

				Uri url = new Uri(Config.ServerUrl);
				// Only the first-open event goes to the endpoint whose address suggests it answers
				// with data. Every other type posts to ServerUrl.
				if (type == EventType.AppFirstOpened)
					url = new Uri(Config.ServerUrlWithResponse);

				StringContent content = new StringContent(
					  CreateEventJson(Config, type, data),
					  Encoding.UTF8,
					  "application/json");

				serverResponse = _httpClient.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;
			}
			catch
			{
				// Never let work the tools stop because the server is not reachable
			}

			return serverResponse;
		}

		public string CreateEventJson(EventConfig config, EventType type, EventData data)
		{
			// Encoded once up front, but only the two error event types use it. A null or blank
			// message becomes an empty string.
			string errorMessage = UrlEncodeString(data.ErrorMessage);

			// Each case appends "key":"value", pairs ending in a comma. Keys come from
			// config.Parameters and the event name from config.Events, so renaming either table
			// changes the JSON sent. Values are inserted as raw text.
			string postData = "{";
			switch (type)
			{
				case EventType.AppFirstOpened:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppFirstOpened + "\",";
					postData += "\"" + config.Parameters.InstallerId + "\":\"" + data.InstallerId + "\",";
					postData += "\"" + config.Parameters.Source + "\":\"" + data.Source + "\",";
					postData += "\"" + config.Parameters.FingerPrint + "\":\"" + data.FingerPrint + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";
					break;
				
				case EventType.AppOpened:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppOpened + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";

					break;

				case EventType.AppUpdateChecked:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppUpdateChecked + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";
					break;

				case EventType.AppUpdateFound:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppUpdateFound + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";
					postData += "\"" + config.Parameters.NewVersion + "\":\"" + data.NewVersion + "\","; 
					break;

				case EventType.AppUpdateNotFound:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppUpdateNotFound + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";
					break;

				case EventType.AppUpdateDownloaded:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppUpdateDownloaded + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.NewVersion + "\":\"" + data.NewVersion + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";
					break;

				case EventType.AppUpdateSuccessfullyInstalled:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppUpdateSuccessfullyInstalled + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.NewVersion + "\":\"" + data.NewVersion + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";
					break;

				case EventType.AppUpdateErrorRegistered:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppUpdateErrorRegistered + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.NewVersion + "\":\"" + data.NewVersion + "\",";
					postData += "\"" + config.Parameters.ErrorMessage + "\":\"" + errorMessage + "\",";
					postData += "\"" + config.Parameters.CurrentVersion + "\":\"" + data.CurrentVersion + "\",";
					break;

				case EventType.AppClosed:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppClosed + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					break;

				case EventType.AppGenericErrorOccured:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.AppGenericErrorOccured + "\",";
					postData += "\"" + config.Parameters.SoftwareId + "\":\"" + data.SoftwareId + "\",";
					postData += "\"" + config.Parameters.ErrorMessage + "\":\"" + errorMessage + "\",";
					postData += "\"" + config.Parameters.FatalError + "\":\"" + data.FatalError + "\",";
					break;

				case EventType.InstallerSuccesfullyPassed:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.InstallerSuccesfullyPassed + "\",";
					postData += "\"" + config.Parameters.InstallerId + "\":\"" + data.InstallerId + "\",";
					postData += "\"" + config.Parameters.Source + "\":\"" + data.Source + "\",";
					postData += "\"" + config.Parameters.FingerPrint + "\":\"" + data.FingerPrint + "\",";
					postData += "\"" + config.Parameters.OS + "\":\"" + data.OS + "\",";
					postData += "\"" + config.Parameters.OSBits + "\":\"" + data.OSBits + "\",";
					postData += "\"" + config.Parameters.SystemLanguage + "\":\"" + data.SystemLanguage + "\",";
					postData += "\"" + config.Parameters.CampaignId + "\":\"" + data.CampaignId + "\",";
					break;

				case EventType.InstallerDeinstallationSuccessfullyPassed:
					postData += "\"" + config.Parameters.EventName + "\":\"" + config.Events.InstallerDeinstallationSuccessfullyPassed + "\",";
					postData += "\"" + config.Parameters.InstallerId + "\":\"" + data.InstallerId + "\",";
					break;
			}
			// TrimEnd removes the last trailing comma before closing the object. For example,
			// AppClosed with SoftwareId 42 yields {"EventName":"AppClosed","SoftwareId":"42"}. A
			// type with no case gives {}.
			postData = postData.TrimEnd(',') + "}";

			return postData;
		}

		public EventConfig CreateConfig(string source, string version, string idsFolder, string fingerPrintFileName, string installerIdFileName)
		{
			EventConfig config = new EventConfig();
			config.ServerUrl = "https://events.vendor.example:5303/v1/events";
			config.ServerUrlWithResponse = "https://events.vendor.example:5303/v1/get/events";

			config.FallbackServerUrlWithResponse = "https://anyserver.vendor.example/v1/3rd/anyserver";

			config.Module = "FSP";
			config.App = "Any";
			// The fingerprint must exist before the installer id is derived below, because it is
			// one of the hashed parts.
			config.FingerPrint = GetFingerPrint(idsFolder, fingerPrintFileName);
			config.Source = source;
			config.Version = version;

			if (!string.IsNullOrWhiteSpace(idsFolder) && !string.IsNullOrWhiteSpace(installerIdFileName))
			{
				// A stored id wins, so once written the installer id stays stable across launches
				// even if Module, App or Source change later.
				config.InstallerId = ReadAnyId(idsFolder, installerIdFileName);
			}

			if (string.IsNullOrWhiteSpace(config.InstallerId))
			{
				// Hashes "FSP|Any|<fingerprint>|<source>". If any part is blank the result is
				// null, InstallerId stays null, and the next launch tries again.
				config.InstallerId = GetInstallerIdHashed(config.Module, config.App, config.FingerPrint, config.Source);
				// Write failures only return false and are ignored here. A blank folder or file
				// name just means nothing is persisted.
				WriteAnyId(config.InstallerId, idsFolder, installerIdFileName);
			}

			config.Parameters = GetParameterNames();
			config.Events = GetEventNames();

			return config;
		}

		/// <summary>
		/// These strings are the JSON keys CreateEventJson emits, so they must match what the
		/// server expects.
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
		/// These strings are the EventName values sent for each EventType.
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

		public string GetFingerPrint(string idsFolder, string fingerPrintFileName)
		{
			string fingerPrint = null;
			if (!string.IsNullOrWhiteSpace(idsFolder) && !string.IsNullOrWhiteSpace(fingerPrintFileName))
			{
				fingerPrint = ReadAnyId(idsFolder, fingerPrintFileName);
			}


			if (string.IsNullOrWhiteSpace(fingerPrint))
			{
				// Only reached when no usable stored value exists. A fresh value is computed and
				// saved so later launches read the same fingerprint.
				fingerPrint = Tools.FingerPrint.Value();
				WriteAnyId(fingerPrint, idsFolder, fingerPrintFileName);
			}

			return fingerPrint;
		}

		public string GetInstallerIdUnhashed(string module, string app, string fingerPrint, string source) // No side effects
		{
			// Any blank part makes the whole id null rather than a partial joined string.
			if (string.IsNullOrWhiteSpace(module) || string.IsNullOrWhiteSpace(app) || string.IsNullOrWhiteSpace(fingerPrint) || string.IsNullOrWhiteSpace(source))
			{
				return null;
			}

			return module + "|" + app + "|" + fingerPrint + "|" + source;
		}

		/// <summary>
		/// Same inputs always give the same 64-character hex hash.
		/// </summary>
		public string GetInstallerIdHashed(string module, string app, string fingerPrint, string source) // No side effects
		{
			string unhashedId = GetInstallerIdUnhashed(module, app, fingerPrint, source);
			if (string.IsNullOrWhiteSpace(unhashedId))
			{
				return null;
			}

			return HashString(unhashedId);
		}

		public string ReadAnyId(string folderPath, string fileName) // No side effects
		{
			string anyId = null;
			try
			{
				// Returns the file content verbatim, trailing whitespace included. A missing file,
				// a bad path or a null argument all end in the catch and yield null.
				using (StreamReader sr = new StreamReader(Path.Combine(folderPath, fileName)))
				{
					anyId = sr.ReadToEnd();
				}
			}
			catch
			{
				return null;
			}

			return anyId;
		}

		public bool WriteAnyId(string id, string folderPath, string fileName) // one side effect: writing a file. but no harm, because if the op fails the next launch it will just try again.
		{
			try
			{
				// Creates the folder on first use. A null or invalid path throws and is reported
				// as false.
				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}

				// Overwrites any existing file and writes the id with no trailing newline, so
				// ReadAnyId returns exactly the same text.
				using (StreamWriter sw = new StreamWriter(Path.Combine(folderPath, fileName)))
				{
					sw.Write(id);
				}
			}
			catch
			{
				// Event manager is not critical for app function
				return false;
			}

			return true;
		}

		/// <summary>
		/// SHA-256 over the UTF-8 bytes gives 32 bytes. Each byte is formatted as two lowercase hex
		/// digits, giving 64 characters; byte 10 becomes "0a".
		/// </summary>
		internal string HashString(string stringToHash)
		{
			SHA256Managed crypt = new SHA256Managed();
			StringBuilder hash = new StringBuilder();
			byte[] crypto = crypt.ComputeHash(Encoding.UTF8.GetBytes(stringToHash));
			foreach (byte theByte in crypto)
			{
				hash.Append(theByte.ToString("x2"));
			}

			return hash.ToString();
		}

		/// <summary>
		/// Null or whitespace-only input returns an empty string. Otherwise the text is
		/// form-URL-encoded, so "disk full" becomes "disk+full".
		/// </summary>
		internal string UrlEncodeString(string stringToEncode)
		{
			string encodedString = "";
			try
			{
				if (!string.IsNullOrWhiteSpace(stringToEncode))
				{
					encodedString = HttpUtility.UrlEncode(stringToEncode);
				}
			}
			catch
			{
				return "";
			}

			return encodedString;
		}

		public string GetOS()
		{
			try
			{
				// Registry.GetValue returns null when the key is missing, so ToString throws and
				// the catch returns "Undefined". If the key exists but the value is missing, the
				// default empty string is returned.
				return Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", "").ToString();
			}
			catch
			{
				return "Undefined";
			}
		}

		public string GetOSBits()
		{
			try
			{
				// Reports the bitness of the operating system, not of this process, so a 32-bit
				// process on a 64-bit system still gets "64 - Bit".
				if (Environment.Is64BitOperatingSystem)
					return "64 - Bit";
				else
					return "32 - Bit";
			}
			catch
			{
				return "Undefined";
			}
		}

		public string GetSystemLanguage()
		{
			try
			{
				return CultureInfo.InstalledUICulture.Name;
			}
			catch
			{
				return "Undefined";
			}
		}

		public string GetDefaultBrowser()
		{
			try
			{
				// Reads the current user's chosen handler for http links. A missing key or value
				// falls through to "Undefined".
				using (RegistryKey userChoiceKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
				{
					if (userChoiceKey == null)
					{
						return "Undefined";
					}

					object browserChoice = userChoiceKey.GetValue("Progid");
					if (browserChoice == null)
					{
						return "Undefined";
					}

					// Only the text before the first dash is compared. A ProgId such as "X-123" is
					// matched as "X", and one with no dash is matched whole. Unrecognized prefixes
					// return "Undefined", while registry errors return "ErrorOccured".
					switch (browserChoice.ToString().Split('-')[0])
					{
						case "IE":
							return "MS/Internet APIKey&Home";
						case "FirefoxURL":
							return "Mozilla/Firefox";
						case "ChromeHTML":
							return "Google/Chrome";
						case "Opera":
							return "Opera Inc./Opera";
						case "Safari":
							return "Safari";
						default:
							return "Undefined";
					}
				}
			}
			catch
			{
				return "ErrorOccured";
			}
		}
	}
}
