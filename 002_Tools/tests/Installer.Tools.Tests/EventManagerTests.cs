/*
 * Tests EventManager against a recording HTTP handler and against a port with nothing listening.
 * They check where each event is posted, the exact JSON body, the null result when sending fails,
 * and the fingerprint and installer id files: written by the first construction and read back by
 * later ones. Each test instance keeps those files in its own random temp folder, which Dispose
 * removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Installer.Tools;
using Xunit;

namespace Installer.Tools.Tests
{
    public class EventManagerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh random name, so id files from one test never reach
        /// another. Dispose checks that the folder exists because nothing in this class creates it.
        /// </summary>
        private readonly string _idsFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            if (Directory.Exists(_idsFolder))
            {
                Directory.Delete(_idsFolder, true);
            }
        }

        private EventManager Create(string source = "setup")
        {
            // The arguments after source are the version, the ids folder, and the file names for
            // the fingerprint and the installer id.
            return new EventManager(source, "2.1", _idsFolder, "fp.txt", "id.txt");
        }

        private class RecordingHandler : HttpMessageHandler
        {
            public List<HttpRequestMessage> Requests = new List<HttpRequestMessage>();
            public List<string> Bodies = new List<string>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Requests.Add(request);
                // The body is captured here so the tests can compare the exact text sent. The
                // fixed "answer" reply is what FireEvent is expected to return.
                Bodies.Add(request.Content.ReadAsStringAsync().Result);
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("answer") });
            }
        }

        [Fact]
        public void FireEvent_PostsInstallerEventJson_AppFirstOpenedToUrlWithResponse()
        {
            var handler = new RecordingHandler();
            var manager = new EventManager("setup", "2.1", _idsFolder, "fp.txt", "id.txt", handler);
            var data = new EventData() { InstallerId = manager.Config.InstallerId, Source = "setup", FingerPrint = "fp", OS = "Windows 10 Pro", OSBits = "64", SystemLanguage = "de-DE", CampaignId = "c7" };

            Assert.Equal("answer", manager.FireEvent(EventType.InstallerSuccesfullyPassed, data));
            manager.FireEvent(EventType.AppFirstOpened, data);

            // InstallerSuccesfullyPassed goes to ServerUrl and AppFirstOpened goes to
            // ServerUrlWithResponse.
            Assert.Equal(manager.Config.ServerUrl, handler.Requests[0].RequestUri.ToString());
            Assert.Equal("application/json", handler.Requests[0].Content.Headers.ContentType.MediaType);
            // Expected body: ": " separators, EventName first, and no entries for the null
            // SoftwareId, version and error fields.
            Assert.Equal("{\"EventName\": \"InstallerSuccesfullyPassed\",\"InstallerId\": \"" + manager.Config.InstallerId + "\",\"Source\": \"setup\",\"FingerPrint\": \"fp\","
                + "\"OS\": \"Windows 10 Pro\",\"OSBits\": \"64\",\"SystemLanguage\": \"de-DE\",\"CampaignId\": \"c7\"}", handler.Bodies[0]);
            Assert.Equal(manager.Config.ServerUrlWithResponse, handler.Requests[1].RequestUri.ToString());
            Assert.StartsWith("{\"EventName\": \"AppFirstOpened\"", handler.Bodies[1]);
        }

        [Fact]
        public void FireEvent_NoServer_ReturnsNull()
        {
            // Binds a free loopback port and then releases it, so the URL points at a port with
            // nothing listening. FireEvent must then return null instead of throwing.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var manager = Create();
            manager.Config.ServerUrl = "http://127.0.0.1:" + port + "/events/";

            Assert.Null(manager.FireEvent(EventType.InstallerSuccesfullyPassed, new EventData()));
        }

        [Fact]
        public void Ids_MadeByFirstConstruction_ReadBackByNext()
        {
            var first = Create();
            Assert.Equal(first.Config.FingerPrint, File.ReadAllText(Path.Combine(_idsFolder, "fp.txt")));
            Assert.Equal(first.Config.InstallerId, File.ReadAllText(Path.Combine(_idsFolder, "id.txt")));
            // The first construction wrote both files. Overwriting them shows that the second
            // construction reads the stored values instead of making new ones.
            File.WriteAllText(Path.Combine(_idsFolder, "fp.txt"), "kept-fingerprint");
            File.WriteAllText(Path.Combine(_idsFolder, "id.txt"), "kept-installer-id");

            var second = Create();

            Assert.Equal("kept-fingerprint", second.Config.FingerPrint);
            Assert.Equal("kept-installer-id", second.Config.InstallerId);
        }

        [Fact]
        public void InstallerId_IsHashOfModuleAppFingerPrintSource()
        {
            var manager = Create();

            // The expected digest pins the hash of these four strings. The next assertion shows
            // the stored id is that same hash, taken over module "msiMultiProject", app
            // "msiInstaller", the stored fingerprint and source "setup".
            Assert.Equal("74b0b95dd76eb7b9fabafc7b81c8e813b3e0f5f78cf90b36014109c44fd00f6f", manager.GetInstallerIdHashed("msiMultiProject", "msiInstaller", "fp", "setup"));
            Assert.Equal(manager.GetInstallerIdHashed("msiMultiProject", "msiInstaller", manager.Config.FingerPrint, "setup"), manager.Config.InstallerId);
        }

        [Fact]
        public void InstallerId_EmptySource_GivesNoId()
        {
            // A source of only whitespace yields no installer id at all.
            Assert.Null(Create(" ").Config.InstallerId);
        }

        [Fact]
        public void ErrorMessage_GoesUrlEncoded()
        {
            var manager = Create();

            var data = new EventData() { SoftwareId = "s", ErrorMessage = "disk full: C:\\", FatalError = "True" };
            // The JSON is built twice and only the second result is checked, so encoding that
            // changed data.ErrorMessage in place would show up as double encoding. Expected
            // encoding: space becomes +, colon becomes %3a, backslash becomes %5c.
            manager.CreateEventJson(manager.Config, EventType.AppGenericErrorOccured, data);
            string json = manager.CreateEventJson(manager.Config, EventType.AppGenericErrorOccured, data);

            Assert.Contains("\"ErrorMessage\": \"disk+full%3a+C%3a%5c\"", json);
        }
    }
}
