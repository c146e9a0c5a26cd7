/*
 * Checks EventManager without a network. Each test passes a message handler that either records
 * the request and answers with the text answer, or throws HttpRequestException. Create points both
 * server URLs at a local address that the handler intercepts. It keeps the id files in a temp
 * folder per instance, which Dispose removes. The tests cover where each event type is posted, the
 * JSON body, the null answer on failure, and how the fingerprint and installer id are stored and
 * reused.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using renriTix.Tools;
using Xunit;

namespace renriTix.Tests
{
    public class EventManagerTests : IDisposable
    {
        readonly string idsFolder = Path.Combine(Path.GetTempPath(), "renriTix-ids-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(idsFolder))
                Directory.Delete(idsFolder, true);
        }

        class CapturingHandler : HttpMessageHandler
        {
            public HttpRequestMessage Request;
            public string Body;

            /// <summary>
            /// Keeps only the last request, so a test that fires twice sees the second one.
            /// </summary>
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Request = request;
                Body = await request.Content.ReadAsStringAsync();
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("answer") };
            }
        }

        class FailingHandler : HttpMessageHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Throws before any answer, standing for an unreachable server.
                throw new HttpRequestException("unreachable");
            }
        }

        EventManager Create(HttpMessageHandler handler)
        {
            var manager = new EventManager("src", "1.2.3", idsFolder, "fp.txt", "id.txt", handler);
            // These two URLs are what the assertions compare the request address with.
            manager.Config.ServerUrl = "http://127.0.0.1:9/events";
            manager.Config.ServerUrlWithResponse = "http://127.0.0.1:9/get/events";
            return manager;
        }

        [Fact]
        public void FireEventPostsEventJsonAndReturnsAnswer()
        {
            var handler = new CapturingHandler();
            var manager = Create(handler);

            EventData data = new EventData { SoftwareId = "sw1", NewVersion = "2.0", ErrorMessage = "disk full", CurrentVersion = "1.2.3" };
            manager.FireEvent(EventType.AppUpdateErrorRegistered, data);
            // Fired twice with the same data; the checks below see only the second request.
            string answer = manager.FireEvent(EventType.AppUpdateErrorRegistered, data);

            Assert.Equal("answer", answer);
            Assert.Equal(HttpMethod.Post, handler.Request.Method);
            Assert.Equal("http://127.0.0.1:9/events", handler.Request.RequestUri.ToString());
            Assert.Equal("application/json", handler.Request.Content.Headers.ContentType.MediaType);
            // Fields left null are missing from the body, EventName comes first, and the space in
            // the error message is sent as +.
            Assert.Equal("{\"EventName\":\"AppUpdateErrorRegistered\",\"SoftwareId\":\"sw1\",\"NewVersion\":\"2.0\",\"ErrorMessage\":\"disk+full\",\"CurrentVersion\":\"1.2.3\"}", handler.Body);
        }

        [Fact]
        public void AppFirstOpenedGoesToServerWithResponse()
        {
            var handler = new CapturingHandler();
            var manager = Create(handler);

            manager.FireEvent(EventType.AppFirstOpened, new EventData { InstallerId = manager.Config.InstallerId, Source = "src", FingerPrint = manager.Config.FingerPrint, CurrentVersion = "1.2.3" });

            // AppFirstOpened goes to ServerUrlWithResponse, unlike AppUpdateErrorRegistered, which
            // goes to ServerUrl.
            Assert.Equal("http://127.0.0.1:9/get/events", handler.Request.RequestUri.ToString());
            Assert.Contains("\"FingerPrint\":\"" + manager.Config.FingerPrint + "\"", handler.Body);
        }

        [Fact]
        public void FireEventAnswersNullWhenServerUnreachable()
        {
            // With a throwing handler, FireEvent answers null instead of passing the exception on.
            Assert.Null(Create(new FailingHandler()).FireEvent(EventType.AppClosed, new EventData { SoftwareId = "sw1" }));
        }

        [Fact]
        public void KeepsIdsInIdsFolderAcrossConstructions()
        {
            var first = Create(new CapturingHandler());
            var second = Create(new CapturingHandler());

            // A new folder gets the machine fingerprint and an installer id, each written to its
            // file and read back by the second instance.
            Assert.Equal(FingerPrint.Value(), first.Config.FingerPrint);
            Assert.Equal(first.Config.FingerPrint, File.ReadAllText(Path.Combine(idsFolder, "fp.txt")));
            Assert.Equal(first.Config.InstallerId, File.ReadAllText(Path.Combine(idsFolder, "id.txt")));
            Assert.Equal(first.Config.FingerPrint, second.Config.FingerPrint);
            Assert.Equal(first.Config.InstallerId, second.Config.InstallerId);

            // An edited fingerprint file is kept as it is. A missing id file makes the installer
            // id be rebuilt from that stored fingerprint and source, then written again.
            File.WriteAllText(Path.Combine(idsFolder, "fp.txt"), "kept-fingerprint");
            File.Delete(Path.Combine(idsFolder, "id.txt"));
            var third = Create(new CapturingHandler());

            Assert.Equal("kept-fingerprint", third.Config.FingerPrint);
            Assert.Equal(third.GetInstallerIdHashed("FSP", "Any", "kept-fingerprint", "src"), third.Config.InstallerId);
            Assert.Equal(third.Config.InstallerId, File.ReadAllText(Path.Combine(idsFolder, "id.txt")));
        }
    }
}
