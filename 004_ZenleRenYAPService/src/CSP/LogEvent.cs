/*
 * One log record inside LogInfo.event_list. Unlike EventBase, Timestamp here is a long under the
 * key Timestamp, and only the LogEventData members marked DataMember are written under Event_Data.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.CSP
{
    [Serializable]
    [DataContract]
    public class LogEvent
    {
        [DataMember(Order = 0, Name = "ApplicationID")]
        public string ApplicationID { get; set; }

        [DataMember(Order = 1, Name = "EventType")]
        public string EventType { get; set; }

        [DataMember(Order = 2, Name = "Timestamp")]
        public long Timestamp { get; set; }

        [DataMember(Order = 3, Name = "EmailID")]
        public string EmailID { get; set; }

        [DataMember(Order = 4, Name = "ProfileID")]
        public string ProfileID { get; set; }

        [DataMember(Order = 5, Name = "Event_Data")]
        public LogEventData EventData { get; set; }
    }
}
