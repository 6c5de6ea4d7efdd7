using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.MixPanel
{
    /// <summary>
    /// Sends a telemetry event as {"event": name, "properties": event_data}, Base64-encoded into
    /// the query of the MixPanel URL from service discovery. Failures are logged and dropped.
    /// </summary>
    internal static class MixPanelHelper
    {
        private static ServiceLogger logger = new ServiceLogger();

        internal static void PostTelemetry(TelemetryData data)
        {
            try
            {
                string json = JsonConvert.SerializeObject(new { @event = data.EventID, properties = data.event_data });
                logger.Debug("MixPanel PostTelemetry json:" + json);
                string url = McBioDeviceIDHelpers.GetMixpanelUrl() + Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (request.GetResponse())
                {
                }
            }
            catch (Exception e)
            {
                logger.Error("MixPanel PostTelemetry Exception:" + e.Message);
            }
        }
    }
}
