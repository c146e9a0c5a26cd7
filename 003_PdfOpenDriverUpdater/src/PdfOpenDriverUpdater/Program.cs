/*
 * Runs one update pass for a single installed executable, after a named mutex has made sure only
 * one updater runs. The pass parses the arguments into a shared static config and downloads a json
 * manifest into the executable's folder. It reads the offered version and zip URL from the
 * manifest and compares that version with the version of the file on disk. When the offered
 * version is newer and a zip URL is present, it downloads and extracts the zip, stops the running
 * program, moves the extracted files over the old ones and starts the program again. Each stage is
 * reported through HttpManager.ReportEvent using the same config, which is filled in as the pass
 * goes on. After any outcome that returns normally, the json file, the zip file and the extract
 * folder are removed.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace AutoUpdater
{
    public class Program
    {
        #region Variables inits
        /// <summary>
        /// Kept in a static field so the owned mutex stays referenced for as long as the process
        /// runs.
        /// </summary>
        static Mutex _instanceMutex = null;
        /// <summary>
        /// Shared across the whole run, and later stages write into it (NewVersion, Zip.Url), so
        /// each event report carries whatever has been filled in by that point.
        /// </summary>
        static Config config;
        #endregion


        public static void Main(string[] args)
        {
            // Must come first, so that a second instance exits before it downloads or replaces
            // anything.
            CheckSingleInstanceMutex();
            AutoUpdate(args);
        }

        static void CheckSingleInstanceMutex()
        {
            // Try to open existing mutex.
            bool createdNew;
            // With initiallyOwned true, the first process creates and owns the mutex. The "Local\"
            // prefix limits the name to the current session, so instances in other sessions do not
            // block each other.
            _instanceMutex = new Mutex(true, "Local\\UpdaterAppI.D.", out createdNew);
            if (createdNew == false)
            {
                // If mutex exists, close the app.
                _instanceMutex = null;
                // A duplicate launch exits with code 0, which a caller cannot tell apart from a
                // normal run.
                Environment.Exit(0);
            }
        }

        public static void AutoUpdate(string[] args)
        {
            //ProcessConfig
            config = ProcessConfig(args);
            // AppId stays null when fewer than three arguments are given, and the pass then ends
            // with no download, report or cleanup.
            if (config.AppId == null)
                return;

            // Download the Json from the server and check if it's ok
            Result downloadJsonResult = DownloadJson(config.Json.Url, config.Json.Name, config.Exe.FolderPath);
            // Reported before the download result is checked, so it is sent whether or not the
            // manifest arrived.
            HttpManager.ReportEvent(EventType.UpdateChecked, config);
            if (downloadJsonResult.Ok)
            {
                // Update the data from the json into the UpdateInfo
                UpdateInfo ui = ReadJson(config.AppId,config.Json.Name, config.Exe.FolderPath, config.Exe.Path);
                // Stored before any later report, so the found, success and failed events carry
                // the offered version.
                config.Exe.NewVersion = ui.Version;
                // Check if there is a new version by comparing versions 
                if (ui.UpdateNeeded && !String.IsNullOrWhiteSpace(ui.ZipUrl))
                {
                    config.Zip.Url = ui.ZipUrl;
                    HttpManager.ReportEvent(EventType.UpdateFound,config);
                    // If there is , I download a zip and I unpack it
                    Result downloadZipResult = DownloadAndExtractZip(config.Zip.Url, config.Zip.Name, config.Exe.FolderPath, config.Zip.ExtractFolder);
                    
                    // Sent after the download and extract attempt, so it goes out on both success
                    // and failure.
                    HttpManager.ReportEvent(EventType.UpdateZipAsked, config);
                    // If downaloded and unziped normaly ,go on
                    if (downloadZipResult.Ok)
                    {
                        HttpManager.ReportEvent(EventType.UpdateZipReceived, config);

                        HttpManager.ReportEvent(EventType.UpdateStart, config);
                        // If everything went good and files where replaced normaly 
                        // I start it and report the event
                        if (StopProcessReplaceFilesAndStartProcess(config.Exe.Path, config.Exe.FolderPath, Path.Combine(config.Exe.FolderPath, config.Zip.ExtractFolder)))
                        {
                            HttpManager.ReportEvent(EventType.UpdateSuccess,config);
                        }
                        else
                        {
                            // Reached when at least one file move returned false, even though the
                            // program has already been started again.
                            HttpManager.ReportEvent(EventType.UpdateFailed,config, "Nu s-au mutat corect fisierele.");
                        }
                    }
                    else
                    {
                        HttpManager.ReportEvent(EventType.UpdateFailed,config, "Nu s-a descarcat corect .zip:"+ downloadZipResult.ErrorMessage);
                    }
                }
                else if (ui.ErrorMessage != null)
                {
                    // A read error is reported only when no update was selected. An info with a
                    // null error and no update goes on to the not-found report.
                    HttpManager.ReportEvent(EventType.UpdateFailed, config, "Nu s-a citit corect .json:" + ui.ErrorMessage);
                }
                else
                {
                    HttpManager.ReportEvent(EventType.UpdateNotFound, config);
                }
            }
            else
            {
                // A failed manifest download is reported as not found rather than failed, and its
                // ErrorMessage is not sent.
                HttpManager.ReportEvent(EventType.UpdateNotFound, config);
            }

            // Delete the downloaded files and the extract folder
            FileAndFolderCleanup(config.Exe.FolderPath, new string[] { config.Json.Name, config.Zip.Name, config.Zip.ExtractFolder });

        }

        internal static Config ProcessConfig(string[] args)
        {
            // AppId, Json.Url and UserId start as null so that AutoUpdate can detect too few
            // arguments through AppId.
            Config config = new Config();
            config.AppId = null;
            config.Json.Url = null;
            config.UserId = null;

            // At least three arguments are needed, in this order: app id, json URL, user id. A
            // fourth argument, the executable path, is optional.
            if (args.Length > 2)
            {
                config.AppId = args[0];
                config.Json.Url = args[1];
                config.UserId = args[2];
                // The fourth argument is used only if it names an existing file. Otherwise a fixed
                // path under the user's local application data folder is used.
                if (args.Length > 3 && File.Exists(args[3]))
                {
                    config.Exe.Path = args[3];
                }
                else
                {
                    config.Exe.Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaldaRio", "PDFEditor.exe");
                    if (config.AppId.Equals("8080"))
                    {
                        config.Exe.Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaldaRio", "PDFEditor.exe");
                    }
                }
            }

            // The name, folder and current version all come from Exe.Path. That folder is where
            // the manifest, the zip and the extract folder are written and later removed.
            config.Exe.Name = Path.GetFileName(config.Exe.Path);
            config.Exe.FolderPath = Path.GetDirectoryName(config.Exe.Path);
            config.Exe.CurrentVersion = FileManager.GetFileVersion(config.Exe.Path);

            // These fixed names are relative to Exe.FolderPath and match exactly the three items
            // that cleanup deletes.
            config.Json.Name = "PirntDriverUpdate.json";
            config.Zip.Name = "PrintDriverUpdate.zip";
            config.Zip.ExtractFolder = "PrintDriverUpdate";

            // Only app id "1881" sets the server URL, the request parameter names and the event
            // strings here. For any other id the Server settings are left untouched.
            if ("1881".Equals(config.AppId))
            {
                // URLEVENT
                config.Server.ServerUrl = "https://events.example/index.php/check_index/verify_event";
                // NAMEEVENT
                config.Server.Parameters.IdName = "userid";
                config.Server.Parameters.EventName = "eventname";
                config.Server.Parameters.JsonZipUrlName = "urlName";
                config.Server.Parameters.CurrentVersionName = "currentVersion";
                config.Server.Parameters.NewVersionName = "newVersion";
                config.Server.Parameters.ErrorName = "errorMessage";
                // One event string per reported stage, in the same order as the EventType values
                // that AutoUpdate uses.
                config.Server.Events.UpdateChecked = "update_checked";
                config.Server.Events.UpdateFound = "update_found";
                config.Server.Events.UpdateNotFound = "update_not_found";
                config.Server.Events.UpdateZipAsked = "update_zip_asked";
                config.Server.Events.UpdateZipReceived = "update_zip_received";
                config.Server.Events.UpdateStart = "update_start";
                config.Server.Events.UpdateSuccess = "update_success";
                config.Server.Events.UpdateFailed = "update_failed";
            }

            return config;
        }

        /// <summary>
        /// Saves the manifest under a fixed name in the executable's folder, so that ReadJson can
        /// find it by building the same path.
        /// </summary>
        static Result DownloadJson(string jsonUrl, string jsonDesiredName, string jsonDesiredFolder)
        {
            // Compune path-ul complet ,unde se downloadeaza fisierul
            string jsonPath = Path.Combine(jsonDesiredFolder, jsonDesiredName);
            // Descarca fisierul
            return FileManager.DownloadFile(jsonUrl, jsonPath);
        }

        /// <summary>
        /// If the manifest file is missing, returns a default UpdateInfo with an empty Version and
        /// ZipUrl, UpdateNeeded false and ErrorMessage null. AutoUpdate then reports not found.
        /// </summary>
        internal static UpdateInfo ReadJson(string appId, string jsonDesiredName, string jsonDesiredFolder, string exePath)
        {
            // Compune path-ul citirii json
            string jsonPath = Path.Combine(jsonDesiredFolder, jsonDesiredName);

            if (File.Exists(jsonPath))
            {
                // Citeste fisierul
                UpdateInfo updateInfo = JsonManager.ReadUpdateJson(jsonPath, appId);
                // Preia versiunea curenta
                string currentVersion = FileManager.GetFileVersion(exePath);
                // Preia versiunea noua descarcata
                string newVersion = updateInfo.Version;
                // Pune true ,daca ver 2 mai mare ca ver 1
                updateInfo.UpdateNeeded = FileManager.IsSecondVersionHigher(currentVersion, newVersion);

                return updateInfo;
            }

            return new UpdateInfo();

        }

        /// <summary>
        /// Downloads the zip next to the executable and extracts it into a sibling folder. It
        /// returns the extraction result, or the download error if the download failed.
        /// </summary>
        static Result DownloadAndExtractZip(string zipUrl, string zipDesiredName, string zipDesiredFolder, string zipExtractFolderName)
        {
            // Compune path-ul complet ,unde se downloadeaza fisierul
            string zipPath = Path.Combine(zipDesiredFolder, zipDesiredName);
            // Descarca fisierul
            Result result = FileManager.DownloadFile(zipUrl, zipPath);
            // Daca e OK ,extrag fisierele in folderul destinatie
            if (result.Ok)
            {
                // Path-ul de extragere
                string extractFolderPath = Path.Combine(zipDesiredFolder, zipExtractFolderName);
                // Cand se extrage fisierul
                return FileManager.ExtractFilesInZip(zipPath, extractFolderPath);
            }
            else
            {
                // Builds a new failed Result that copies only the download error message.
                return new Result() { Ok=false, ErrorMessage = result.ErrorMessage};
            }
        }

        /// <summary>
        /// Stops the program before touching its files. It returns true only if every move
        /// succeeded, and the results of stopping and restarting are ignored.
        /// </summary>
        internal static bool StopProcessReplaceFilesAndStartProcess(string exePath, string oldFilesFolder, string newFilesFolder)
        {
            // Opreste aplicatia
            ProcessManager.StopRunningProcesses(Path.GetFileNameWithoutExtension(exePath));
            bool replaced = true;
            // obtin toate numele documentelor , 
            string[] fileNames = Directory.GetFiles(newFilesFolder);
            foreach (string fileName in fileNames)
            {
                // obtine numele
                string currentFileName = Path.GetFileName(fileName);
                // Sterge vechiul fisier
                FileManager.DeleteFile(Path.Combine(oldFilesFolder, currentFileName));
                // Muta noul fisier
                replaced &= FileManager.MoveFile(Path.Combine(newFilesFolder, currentFileName),
                                      Path.Combine(oldFilesFolder, currentFileName));
            }
            // Porneste aplicatia
            ProcessManager.StartProcess(exePath);

            return replaced;
        }

        /// <summary>
        /// Each item is checked both as a file and as a folder. A null or blank base path, or a
        /// null list, makes this do nothing.
        /// </summary>
        internal static void FileAndFolderCleanup(string path, string[] items)
        {
            // Fisiere
            if (!String.IsNullOrWhiteSpace(path) && items!=null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    // Items are relative names joined to the executable folder. For example, the
                    // extract folder "PrintDriverUpdate" is removed as a directory.
                    string cleanupPath = Path.Combine(path, items[i]);

                    if (File.Exists(cleanupPath))
                    {
                        FileManager.DeleteFile(cleanupPath);
                    }
                    
                    if (Directory.Exists(cleanupPath))
                    {
                        FileManager.DeleteFolder(cleanupPath);
                    }
                }
            }
        }
    }
}
