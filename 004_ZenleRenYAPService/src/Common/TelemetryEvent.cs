/*
 * Data contract for a telemetry event with an application ID, event type, severity text and
 * number, source, numeric event ID and event data. Defaults come from field initializers when the
 * object is created with new: the application ID from service settings and the event type
 * "GenAppEvent".
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    public class TelemetryEvent
    {
        private String _applicationID = YAPServiceSettings.Default.ApplicationID;
        private String _eventtype = "GenAppEvent";
        /// <summary>
        /// Seconds since the Unix epoch at construction, rounded by Convert.ToInt32 and stored as a
        /// string. It has no DataMember, so it isn't serialized. Example: an object built 90.6
        /// seconds after the epoch stores "91".
        /// </summary>
        private String TimeStamp = Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
        private String _eventseverity = "";
        private String _eventSource = "";
        /// <summary>
        /// Has no initializer, so eventdata stays null until it is set.
        /// </summary>
        private String _eventdata;
        private uint _ulEventId;
        private uint _severity= 0;


        [DataMember(Order = 0, Name = "ApplicationID")]
        internal String ApplicationID
        {
            get { return _applicationID; }
            set { _applicationID = value ; }
        }

        [DataMember(Order = 1, Name = "EventType")]
        internal String EventType
        {
            get { return _eventtype; }
            set { _eventtype = value; }
        }

        [DataMember(Order = 2, Name = "eventseverity")]
        internal String eventseverity
        {
            get { return _eventseverity; }
            set { _eventseverity = value; }
        }

        [DataMember(Order = 3, Name = "eventSource")]
        internal String eventSource
        {
            get { return _eventSource; }
            set { _eventSource = value; }
        }

        [DataMember(Order = 4, Name = "ulEventId")]
        internal UInt32 ulEventId
        {
            get { return _ulEventId; }
            set { _ulEventId = value; }
        }

        [DataMember(Order = 5, Name = "severity")]
        internal UInt32 severity
        {
            get { return _severity; }
            set { _severity = value; }
        }

        [DataMember(Order = 6, Name = "eventdata")]
        internal String eventdata
        {
            get { return _eventdata; }
            set { _eventdata = value; }
        }

    }
 
}
