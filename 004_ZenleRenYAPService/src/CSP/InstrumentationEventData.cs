/*
 * Pairs the EventBase fields with one InstrumentationData under event_data; CSPManager sets
 * EventType to Instru before sending.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ZenleRen.YAP.Service.CSP
{
    [Serializable]
    [DataContract]
    public class InstrumentationEventData : EventBase
    {
        [DataMember(Order = 0, Name = "event_data")]
        public InstrumentationData event_data { get; set; }
    }
}
