using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// Telemetry and the sign packets that read the hardware info, from a loopback client; deliveries
    /// are read back from the cloud stand-in's telemetry log.
    [Collection("Service")]
    public class TelemetryTests
    {
        readonly ServiceFixture service;

        public TelemetryTests(ServiceFixture service) { this.service = service; }

        /// The first event logged on the route ("mixpanel" | "sentry") that fits, within a few seconds.
        JObject Delivered(string route, Func<JObject, bool> which)
        {
            string log = Path.Combine(Path.GetDirectoryName(service.CloudUsers), "telemetry.log");
            for (var until = DateTime.UtcNow.AddSeconds(20); DateTime.UtcNow < until; Thread.Sleep(250))
            {
                JObject hit = !File.Exists(log) ? null : File.ReadAllLines(log).Select(JObject.Parse)
                    .Where(l => (string)l["route"] == route).Select(l => (JObject)l["event"]).FirstOrDefault(which);
                if (hit != null) return hit;
            }
            throw new TimeoutException("no " + route + " event");
        }

        /// The properties of the first MixPanel event with this name whose properties fit.
        JObject MixPanelEvent(string name, Func<JObject, bool> which)
        {
            return (JObject)Delivered("mixpanel", e => (string)e["event"] == name && which((JObject)e["properties"]))["properties"];
        }

        [Fact]
        public void EnrollAndSettingsPacketsCarryTheProcessor()
        {
            using (var client = new ServiceClient(service.Port))
                foreach (string operation in new[] { "SIGNPACK_ENROLL_REQUEST", "SIGNPACK_SETTINGS_REQUEST" })
                {
                    var packet = JObject.Parse(client.Api.SignPacket(client.Id, "{\"operation\":\"" + operation + "\",\"data\":{}}"));
                    Assert.NotEmpty((string)packet["BodyPayload"]["data"]["contextData"]["deviceInfo"]["processorName"]);
                }
        }

        // A packet that can't be read fails the call and is reported to Sentry.
        [Fact]
        public void FailedSignPacketIsReportedToSentry()
        {
            using (var client = new ServiceClient(service.Port))
                Assert.Throws<YAPServiceAPIException>(() => client.Api.SignPacket(client.Id, "{\"operation\":\"SIGNPACK_ENROLL_REQUEST\",\"data\":5}"));
            Assert.NotEmpty((string)Delivered("sentry", e => (string)e["extra"]["api"] == "SignPacket")["message"]);
        }

        [Fact]
        public void MetricArrivesAtMixPanelWithTheProcessor()
        {
            string mark = Guid.NewGuid().ToString();
            // The metric is checked and queued after the call returns, so the client stays registered until it arrives.
            using (var client = new ServiceClient(service.Port))
            {
                Assert.True(client.Api.ReportMetric(client.Id, "device", 1009, 2, "{\"mark\":\"" + mark + "\"}", "tests"));
                Assert.NotEmpty((string)MixPanelEvent("DEVICEENROLLMENTFEEDBACK", p => (string)p["mark"] == mark)["device_processor_name"]);
            }
        }

        // A Sentry log sends no exception, which fails on the telemetry worker; the worker goes on.
        [Fact]
        public void MixPanelLogArrivesAtMixPanel()
        {
            string mark = Guid.NewGuid().ToString();
            using (var client = new ServiceClient(service.Port))
            {
                Assert.True(client.Api.ReportLog(client.Id, new LogData { Target = LogTarget.LOCAL_AND_SENTRY, Message = mark, MethodName = "tests" }));
                Assert.True(client.Api.ReportLog(client.Id, new LogData { Target = LogTarget.LOCAL_AND_MIXPANEL, Message = mark, MethodName = "tests" }));
            }
            Assert.Equal("tests", (string)MixPanelEvent("ERRORLOGSTOMIXPANEL", p => (string)p["message"] == mark)["api"]);
        }

        // The fixture clears the next alive time, so the notification is due when the service starts.
        [Fact]
        public void AliveNotificationIsSentAtStartAndRescheduled()
        {
            JObject alive = MixPanelEvent("ISALIVENOTIFICATION", p => true);
            Assert.Equal("desktop_service", (string)alive["context"]);
            Assert.NotNull(alive["installation_id"]);
            object next = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TrueKey", YAPServiceSettings.Default.AliveNotifyNextTime, 0L);
            Assert.True((long)next > DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 23 * 3600);
        }
    }
}
