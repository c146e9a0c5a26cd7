/*
 * Reports update events to the server. ReportEvent builds the payload with
 * JsonManager.CreateEventJson and posts it synchronously through DoServerCall. It returns the
 * response body, or on any exception that exception's message, so the caller gets a string either
 * way.
 */
using System;
using System.Net.Http;
using System.Text;

namespace AutoUpdater
{
    public class HttpManager
    {

#pragma warning disable 1591

        public static string ReportEvent(EventType eventType, Config config, string errorMessage = null)
        {
            try
            {
                String json = JsonManager.CreateEventJson(eventType, config, errorMessage);
                return DoServerCall(config.Server.ServerUrl, config.AppId, json);
            } catch(Exception ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// Blocks on .Result, with a three-second timeout bounding the wait. A null payload, as
        /// produced for a blank UserId, makes StringContent throw, and ReportEvent returns that
        /// message.
        /// </summary>
        private static string DoServerCall(String serverUrl, String appId, String content)
        {
            String response = null;
            using (HttpClient client = new HttpClient())
            {
                var uri = new Uri(serverUrl);
                client.Timeout = TimeSpan.FromSeconds(3);
                var httpContent = new StringContent(content, Encoding.UTF8, "application/json");
                response = client.PostAsync(uri, httpContent).Result.Content.ReadAsStringAsync().Result;
            }
            return response;
        }

#pragma warning restore 1591
    }
}
