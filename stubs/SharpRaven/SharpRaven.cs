// Stand-in for the SharpRaven Sentry client (no registry serves the version the service used):
// RavenClient(dsn).Capture(SentryEvent) posts the event as JSON to the DSN's store endpoint.
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using SharpRaven.Data;

namespace SharpRaven.Data
{
    public class SentryEvent
    {
        public SentryEvent(Exception exception) { Exception = exception; }
        public Exception Exception { get; private set; }
    }
}

namespace SharpRaven
{
    public class RavenClient
    {
        private readonly Uri _dsn;

        /// <summary>dsn: scheme://publicKey@host/projectId</summary>
        public RavenClient(string dsn) { _dsn = new Uri(dsn); }

        /// <summary>Returns the event id, or null when the post failed.</summary>
        public string Capture(SentryEvent @event)
        {
            string id = Guid.NewGuid().ToString("N");
            Exception ex = @event.Exception;
            string body = JsonConvert.SerializeObject(new
            {
                event_id = id,
                timestamp = DateTime.UtcNow.ToString("s"),
                level = "error",
                message = ex.Message,
                exception = new[] { new { type = ex.GetType().FullName, value = ex.Message, stacktrace = ex.StackTrace } },
                extra = ex.Data.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value)
            });
            // Only a WebException from the post gives null in this stub; SharpRaven's client
            // catches any failure to send and returns null.
            try
            {
                using (var web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/json";
                    web.Headers["X-Sentry-Auth"] = "Sentry sentry_version=7, sentry_key=" + _dsn.UserInfo;
                    string store = _dsn.Scheme + "://" + _dsn.Authority + "/api" + _dsn.AbsolutePath.TrimEnd('/') + "/store/";
                    web.UploadString(store, body);
                }
                return id;
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
