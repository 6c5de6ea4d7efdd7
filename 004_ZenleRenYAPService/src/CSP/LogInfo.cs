/*
 * Top-level log batch: a LoggingHeader under header and the LogEvent records under event_list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.CSP
{
    [Serializable]
    [DataContract]
    public class LogInfo
    {
        [DataMember(Order = 0, Name = "header")]
        public LoggingHeader Header { get; set; }

        [DataMember(Order = 1, Name = "event_list")]
        public IList<LogEvent> EventList { get; set; }
    }
}
