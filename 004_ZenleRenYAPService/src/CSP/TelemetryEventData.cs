/*
 * Pairs the EventBase fields with one TelemetryData under event_data; CSPManager sets EventType to
 * genappevent.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.CSP
{
    [Serializable]
    [DataContract]
    public class TelemetryEventData : EventBase
    {
        [DataMember(Order = 0, Name = "event_data")]
        public TelemetryData TelemetryData { get; set; }
    }
}
