using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AutoUpdater;
using Microsoft.CSharp;
using Xunit;

namespace PdfOpenDriverUpdater.Tests
{
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance. Dispose deletes it together with everything the updater left
        /// there.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
        readonly string appPath;
        readonly Server server = new Server();

        public UpdaterTests()
        {
            Directory.CreateDirectory(folder);
            appPath = Path.Combine(folder, "Viewer.exe");
            // The marker is empty, so the initial app does nothing when run and only the updated
            // exe can write started.txt.
            Compile(appPath, "1.0.0.0", "");
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        // A small program with a file version; when run it writes started.txt beside itself.
        static void Compile(string path, string version, string marker)
        {
            // AssemblyFileVersion sets the file version that the updater compares. The marker text
            // becomes Main's body.
            string source = "[assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")]" +
                "class P { static void Main() { " + marker + " } }";
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = path }, source);
            Assert.Empty(result.Errors);
        }

        byte[] UpdateZip()
        {
            string newApp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".exe");
            Compile(newApp, "2.0.0.0", "System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, \"started.txt\"), \"ok\");");
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create))
                {
                    // The entry name matches appPath's file name, so extraction replaces the app.
                    // readme.txt shows that other files are copied too.
                    zip.CreateEntryFromFile(newApp, "Viewer.exe");
                    using (var w = new StreamWriter(zip.CreateEntry("readme.txt").Open())) w.Write("new");
                }
                File.Delete(newApp);
                // ToArray works on a closed MemoryStream, and only after the archive is disposed
                // does the stream hold the complete zip.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Update description: the id, then info.number as the offered version and info.way as the
        /// zip URL.
        /// </summary>
        string Json(string version) =>
            "{\"id\":\"pdf_open_driver\",\"info\":{\"number\":\"" + version + "\",\"way\":\"" + server.Url + "update.zip\"}}";

        /// <summary>
        /// Arguments: app id, update JSON URL, user id, and path of the app to update.
        /// </summary>
        void Run() => Program.AutoUpdate(new[] { "pdf_open_driver", server.Url + "update.json", "user1", appPath });

        /// <summary>
        /// The download and extraction leftovers beside the app must all be gone after a run.
        /// </summary>
        void AssertCleanedUp()
        {
            Assert.False(File.Exists(Path.Combine(folder, "PirntDriverUpdate.json")));
            Assert.False(File.Exists(Path.Combine(folder, "PrintDriverUpdate.zip")));
            Assert.False(Directory.Exists(Path.Combine(folder, "PrintDriverUpdate")));
        }

        [Fact]
        public void UpdateFound_ReplacesFilesStartsProgramAndCleansUp()
        {
            server.Files["/update.json"] = Encoding.UTF8.GetBytes(Json("2.0.0.0"));
            server.Files["/update.zip"] = UpdateZip();

            Run();

            Assert.Equal("2.0.0.0", FileManager.GetFileVersion(appPath));
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "readme.txt")));
            string started = Path.Combine(folder, "started.txt");
            // The new exe runs as a separate process, so this polls up to 100 times at 100 ms,
            // about 10 s, for its started.txt.
            for (int i = 0; i < 100 && !File.Exists(started); i++) Thread.Sleep(100);
            Assert.True(File.Exists(started));
            AssertCleanedUp();
        }

        [Fact]
        public void VersionNotHigher_ReplacesNothing()
        {
            server.Files["/update.json"] = Encoding.UTF8.GetBytes(Json("1.0.0.0"));
            server.Files["/update.zip"] = UpdateZip();

            Run();

            Assert.Equal("1.0.0.0", FileManager.GetFileVersion(appPath));
            // Only Viewer.exe may remain, with no zip, JSON or extraction folder left behind.
            Assert.Single(Directory.GetFileSystemEntries(folder));
            AssertCleanedUp();
        }

        [Fact]
        public void JsonUnreachable_ReplacesNothing()
        {
            Run();

            Assert.Equal("1.0.0.0", FileManager.GetFileVersion(appPath));
            Assert.Single(Directory.GetFileSystemEntries(folder));
        }

        [Fact]
        public void FewerThanThreeArguments_ReplacesNothing()
        {
            // Without the user id and the app path the updater must change nothing.
            Program.AutoUpdate(new[] { "pdf_open_driver", server.Url + "update.json" });

            Assert.Equal("1.0.0.0", FileManager.GetFileVersion(appPath));
        }

        [Fact]
        public void MissingZip_ReplacesNothingAndCleansUp()
        {
            server.Files["/update.json"] = Encoding.UTF8.GetBytes(Json("2.0.0.0"));

            Run();

            Assert.Equal("1.0.0.0", FileManager.GetFileVersion(appPath));
            Assert.Single(Directory.GetFileSystemEntries(folder));
            AssertCleanedUp();
        }

        [Fact]
        public void EventReport_PostsConfiguredNamesToServer()
        {
            // ProcessConfig turns the same four arguments into a Config. The event URL is then
            // pointed at /events, which answers "ok" as ReportEvent's result.
            Config config = Program.ProcessConfig(new[] { "1881", server.Url + "update.json", "user1", appPath });
            config.Server.ServerUrl = server.Url + "events";
            config.Exe.NewVersion = "2.0.0.0";
            server.Files["/events"] = Encoding.UTF8.GetBytes("ok");

            Assert.Equal("ok", HttpManager.ReportEvent(EventType.UpdateFound, config));

            // update_found carries urlName and both versions; currentVersion is read from the
            // exe's file version, 1.0.0.0.
            Assert.Equal("{\"userid\":\"user1\",\"eventname\":\"update_found\",\"urlName\":\"" + server.Url +
                "update.json\",\"currentVersion\":\"1.0.0.0\",\"newVersion\":\"2.0.0.0\"}", Assert.Single(server.Posts));

            HttpManager.ReportEvent(EventType.UpdateFailed, config, "cannot move \"Viewer.exe\" to C:\\App");

            // update_failed carries errorMessage with quotes and backslashes JSON-escaped, and
            // leaves out urlName and newVersion.
            Assert.Equal("{\"userid\":\"user1\",\"eventname\":\"update_failed\",\"errorMessage\":\"cannot move \\\"Viewer.exe\\\" to C:\\\\App\"," +
                "\"currentVersion\":\"1.0.0.0\"}", server.Posts[1]);
        }

        [Fact]
        public void FileThatCannotBeReplaced_GivesFailure()
        {
            string newFiles = Path.Combine(folder, "new");
            Directory.CreateDirectory(newFiles);
            File.WriteAllText(Path.Combine(newFiles, "readme.txt"), "new");
            // A directory named readme.txt in the target blocks copying the new readme.txt there,
            // so the method must return false rather than throw.
            Directory.CreateDirectory(Path.Combine(folder, "readme.txt"));

            Assert.False(Program.StopProcessReplaceFilesAndStartProcess(appPath, folder, newFiles));
        }

        [Fact]
        public void EventReport_UnreachableServerReturnsErrorWithoutThrowing()
        {
            Config config = Program.ProcessConfig(new[] { "1881", server.Url + "update.json", "user1", appPath });
            // Stopping the listener leaves Url pointing at a port with nothing listening.
            // ReportEvent must still return a non-null result instead of throwing.
            server.Dispose();
            config.Server.ServerUrl = server.Url + "events";

            Assert.NotNull(HttpManager.ReportEvent(EventType.UpdateFailed, config, "error"));
        }

        [Theory]
        [InlineData("1.0.0.0", "1.0.0.1", true)]
        [InlineData("1.2.0.0", "1.2.0.0", false)]
        [InlineData("2.0.0.0", "1.9.9.9", false)]
        [InlineData("1.0.0.0", "not a version", false)]
        [InlineData(null, "1.0.0.0", false)]
        public void VersionComparison(string fileVersion, string updateVersion, bool higher)
        {
            // Only a strictly higher second version counts. An unparsable or null version gives
            // false.
            Assert.Equal(higher, FileManager.IsSecondVersionHigher(fileVersion, updateVersion));
        }

        [Theory]
        [InlineData("other_app", "{\"id\":\"x\",\"info\":{\"number\":\"9.0.0.0\",\"way\":\"http://127.0.0.1/u.zip\"}}", false)]
        [InlineData("pdf_open_driver", "{\"id\":", true)]
        public void OtherAppIdOrBrokenJson_GivesNoUpdate(string appId, string json, bool readError)
        {
            File.WriteAllText(Path.Combine(folder, "u.json"), json);

            // Arguments: expected app id, JSON file name, folder holding it, and app path. A JSON
            // with a different id gives no update and no error, a truncated one sets ErrorMessage,
            // and both leave ZipUrl empty.
            UpdateInfo info = Program.ReadJson(appId, "u.json", folder, appPath);

            Assert.False(info.UpdateNeeded);
            Assert.Equal("", info.ZipUrl);
            Assert.Equal(readError, info.ErrorMessage != null);
        }

        /// <summary>
        /// Small HTTP server on a free loopback port. Every request is answered from Files by its
        /// absolute path, or with 404 when the path is absent, and POST bodies are also kept in
        /// Posts.
        /// </summary>
        class Server : IDisposable
        {
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            public readonly List<string> Posts = new List<string>();
            public readonly string Url;
            readonly HttpListener listener = new HttpListener();

            public Server()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                // A free port is found by binding port 0 on a TcpListener and releasing it before
                // HttpListener claims it.
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                // Runs on a background thread so a blocked GetContext never keeps the test process
                // alive.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener stops, which ends the loop.
                    try { context = listener.GetContext(); } catch { return; }
                    if (context.Request.HttpMethod == "POST")
                        using (var reader = new StreamReader(context.Request.InputStream))
                            lock (Posts) Posts.Add(reader.ReadToEnd());
                    if (Files.TryGetValue(context.Request.Url.AbsolutePath, out byte[] body))
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                // Guarded because one test disposes the server itself before the class's Dispose
                // does it again.
                if (listener.IsListening) listener.Stop();
            }
        }
    }
}
