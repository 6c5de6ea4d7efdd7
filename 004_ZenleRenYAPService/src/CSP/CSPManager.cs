using System;
using ZenleRen.MCSP;
using ZenleRen.YAP.Service.Common;
using Newtonsoft.Json;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.CSP
{
    /// <summary>
    /// This class is used to communicate with CSP for sending events
    /// </summary>
    public class CSPManager
    {
        private static ServiceLogger logger = new ServiceLogger();

        public CSPManager()
        { }

        /// <summary>
        /// To serialize the object as JSON
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        private String ConvertToJSON<T>(T t)
        {
            // Newtonsoft.Json honours [DataContract]/[DataMember], so for the event classes only
            // DataMember properties are written, under their Name values.
            String eventData = JsonConvert.SerializeObject(t);
            // Produces {"event" : <json>}. Single quotes in the template are swapped for double
            // quotes before the insertion.
            String data = "{'event' : eventData}".Replace("\'", "\"").Replace("eventData", eventData);
            return data;
        }

        /// <summary>
        /// Reports the activey logging information,e.g. error/info logs to CSP.
        /// </summary>
        /// <param name="data"></param>
        public void ReportInstrumentationData(InstrumentationData data)
        {
            try
            {
                // A new McCSPClient is created for every event.
                InstrumentationEventData instruEvent = GetInstruEventData(data);
                String eventData = SerializReportEvent(instruEvent);
                McCSPClient client = new McCSPClient();
                client.ReportEvent(eventData);
            }
            catch (Exception e)
            {
                // The failure is logged with LogTarget.LOCAL only, so a broken reporting path does
                // not try to report its own failure remotely.
                string errStr = "CSPManager::ReportInstrumentationData Exception Error: " + e.Message;
                ReportLogHelper reportLoghelper = new ReportLogHelper();
                reportLoghelper.LogData(String.Empty, errStr, "ReportInstrumentationData", String.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(errStr);
            }
        }

        /// <summary>
        /// Reports the user events to CSP.
        /// </summary>
        /// <param name="data"></param>
        public void ReportTelemetryData(TelemetryData data)
        {
            try
            {
                TelemetryEventData telemetryEvent = GetTelemetryEventData(data);
                String eventData = SerializReportEvent(telemetryEvent);
                McCSPClient client = new McCSPClient();
                client.ReportEvent(eventData);
            }
            catch (Exception e)
            {
                string errStr = "CSPManager::ReportTelemetryData Exception Error: " + e.Message;
                ReportLogHelper reportLoghelper = new ReportLogHelper();
                reportLoghelper.LogData(String.Empty, errStr, "ReportTelemetryData", String.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(errStr);
            }
        }

        /// <summary>
        /// Wraps the serialized object into an event packet
        /// </summary>
        private String SerializReportEvent<T>(T t)
        {
            String data = String.Empty;
            String eventData = JsonConvert.SerializeObject(t);
            data = "{'event' : eventData}".Replace("\'", "\"").Replace("eventData", eventData);
            return data;
        }

        private InstrumentationEventData GetInstruEventData(InstrumentationData data)
        {
            return new InstrumentationEventData()
            {
                ApplicationID = YAPServiceSettings.Default.ApplicationID,
                EventType = "Instru",
                event_data = data
            };
        }

        private TelemetryEventData GetTelemetryEventData(TelemetryData data)
        {
            return new TelemetryEventData()
            {
                ApplicationID = YAPServiceSettings.Default.ApplicationID,
                EventType = "genappevent",
                TelemetryData = data
            };
        }
    }
}
