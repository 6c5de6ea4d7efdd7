// Stand-in for the telemetry servers the service reports to, on its two delivery routes. Each event
// is decoded and appended as one JSON line to the telemetry log beside the users file
// (telemetry.log in the users file's folder): {"route": "mixpanel"|"sentry", "host": ..., "event": {...}}.
//   GET  /track/?data=<base64 json>  MixPanel event ({"event": name, "properties": {...}}); answers 1,
//                        or 0 when data is not base64 JSON.
//   POST /api/<project>/store/  Sentry event (JSON body); answers its id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    internal static partial class Routes
    {
        internal static string TelemetryLog { get { return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(UsersFile)), "telemetry.log"); } }

        private static string MixPanelTrack(string query, IDictionary<string, string> headers)
        {
            JObject @event;
            try
            {
                int at = query.IndexOf("data=");
                string data = at < 0 ? "" : Uri.UnescapeDataString(query.Substring(at + 5).Split('&')[0]);
                @event = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(data)));
            }
            catch (Exception ex) when (ex is FormatException || ex is JsonException)
            {
                return "0";
            }
            Append("mixpanel", headers, @event);
            return "1";
        }

        private static string SentryStore(IDictionary<string, string> headers, string body)
        {
            JObject @event = JObject.Parse(body);
            Append("sentry", headers, @event);
            return new JObject { ["id"] = @event["event_id"] }.ToString(Formatting.None);
        }

        private static void Append(string route, IDictionary<string, string> headers, JObject @event)
        {
            var line = new JObject { ["route"] = route, ["host"] = headers.TryGetValue("Host", out string host) ? host : null, ["event"] = @event };
            File.AppendAllText(TelemetryLog, line.ToString(Formatting.None) + "\n");
        }
    }
}
