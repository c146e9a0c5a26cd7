/*
 * Starts the program as one running copy. The first process holds a named mutex and listens on a
 * named pipe. Any later process sends its command line through that pipe and quits. The first
 * process then applies the stored language, starts usage events on a background task and shows the
 * main window. It opens the PDFs named on the command line, or else the documents that were open
 * last time. Later events are chained after the startup task, so they run only once eventManager
 * and softwareId are set.
 */
using renriTix.Services;
using renriTix.Tools;
using renriTix.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace renriTix
{
    /// <summary>
    /// Start of renriTix: one running copy, language, events and the main window.
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        /// <summary>
        /// Names both the mutex and the pipe, and is the folder name under local application data.
        /// </summary>
        private const string InstanceName = "Valsaren renriTix";
        private const string SoftwareIdFileName = "SoftwareId";
        private static readonly string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), InstanceName);

        private Mutex instanceMutex;
        private Tools.EventManager eventManager;
        private string softwareId;
        private Task events;
        private MainViewModel mainViewModel;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            PdfSharp.Fonts.GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            // Parsed from the raw command line, so args[0] is the program itself, which
            // SignalExternalCommandLineArgs skips.
            string[] args = NativeMethods.CommandLineToArgvW(Environment.CommandLine);
            // The mutex is created owned; firstInstance is false when another process already
            // holds the name, and that process gets these arguments instead.
            instanceMutex = new Mutex(true, InstanceName, out bool firstInstance);
            if (!firstInstance)
            {
                SendToFirstInstance(args);
                Shutdown();
                return;
            }
            // The listener starts before the window exists and loops on a pool thread until the
            // process ends.
            Task.Run(ListenToOtherInstances);

            // Set before the window is built so its bindings read texts in the stored language.
            Language.Change(DataStorage.GetLanguage());
            StartEvents();
            DispatcherUnhandledException += App_DispatcherUnhandledException;

            Views.MainWindow window = new Views.MainWindow();
            mainViewModel = (MainViewModel)window.DataContext;
            MainWindow = window;
            window.Show();
            // Stored documents reopen only when no existing PDF was named, skipping files deleted
            // since; a URL alone still lets them reopen.
            if (!SignalExternalCommandLineArgs(args))
                mainViewModel.OpenDocuments(DataStorage.GetOpenedDocumentsPaths().Where(File.Exists).ToList());
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // events is null in a second copy, which shut down before StartEvents; Wait holds the
            // exit until the startup event and then AppClosed have been sent.
            events?.ContinueWith(t => FireEvent(EventType.AppClosed)).Wait();
            base.OnExit(e);
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Subscribed only after StartEvents, so events is set; the UI thread blocks until the
            // error event is sent.
            events.ContinueWith(t => FireEvent(EventType.AppGenericErrorOccured, e.Exception.Message)).Wait();
        }

        /// <summary>
        /// Opens the PDF paths and offers the http(s) URLs of a command line (the first argument is the program).
        /// </summary>
        /// <returns>True, if a PDF path was given.</returns>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            List<string> paths = new List<string>();
            foreach (string arg in args.Skip(1))
            {
                if (arg.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || arg.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    DialogService.OpenPdfFromUrlDialog(mainViewModel, arg);
                else if (File.Exists(arg))
                    paths.Add(arg);
            }
            // Other text and missing files are dropped, so a line of the program, one URL and one
            // missing file opens nothing and returns false.
            if (paths.Count > 0)
                mainViewModel.OpenDocuments(paths);
            MainWindow.Activate();
            return paths.Count > 0;
        }

        #region Single instance
        private static void SendToFirstInstance(string[] args)
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", InstanceName, PipeDirection.Out))
            using (StreamWriter writer = new StreamWriter(pipe))
            {
                // Waits up to 3000 ms for the first copy's listener; disposing the writer flushes
                // the text and closes the pipe, which ends the reader's ReadToEnd.
                pipe.Connect(3000);
                // Newline-joined to match the Split('\n') in ListenToOtherInstances.
                writer.Write(string.Join("\n", args));
            }
        }

        private void ListenToOtherInstances()
        {
            while (true)
            {
                // A fresh server stream per client serves one connection at a time.
                using (NamedPipeServerStream pipe = new NamedPipeServerStream(InstanceName, PipeDirection.In))
                using (StreamReader reader = new StreamReader(pipe))
                {
                    pipe.WaitForConnection();
                    string[] args = reader.ReadToEnd().Split('\n');
                    // Invoke runs the call on the UI thread, since it opens dialogs and activates
                    // the main window.
                    Dispatcher.Invoke(() => SignalExternalCommandLineArgs(args));
                }
            }
        }
        #endregion Single instance

        #region Events
        private void StartEvents()
        {
            events = Task.Run(() =>
            {
                eventManager = new Tools.EventManager("renriTix", Assembly.GetExecutingAssembly().GetName().Version.ToString(), DataFolder, "FingerPrint", "InstallerId");
                softwareId = eventManager.ReadAnyId(DataFolder, SoftwareIdFileName);
                // An empty or missing id marks a first run: the answer to the first-open event
                // becomes the software id and is written, so later starts fire AppOpened.
                if (string.IsNullOrWhiteSpace(softwareId))
                {
                    softwareId = FireEvent(EventType.AppFirstOpened);
                    eventManager.WriteAnyId(softwareId, DataFolder, SoftwareIdFileName);
                }
                else
                {
                    FireEvent(EventType.AppOpened);
                }
            });
        }

        private string FireEvent(EventType type, string errorMessage = null)
        {
            EventConfig config = eventManager.Config;
            // Every event carries the config ids and the current softwareId, and FatalError is set
            // to the text True for each of them.
            EventData data = new EventData
            {
                InstallerId = config.InstallerId,
                Source = config.Source,
                FingerPrint = config.FingerPrint,
                CurrentVersion = config.Version,
                SoftwareId = softwareId,
                ErrorMessage = errorMessage,
                FatalError = bool.TrueString
            };
            return eventManager.FireEvent(type, data);
        }
        #endregion Events
    }
}
