/*
 * Holds the fields of one telemetry event, with defaults filled in at construction: the configured
 * application ID, the event type "GenAppEvent" and a timestamp. The numeric EventId setter also
 * fills EventID with the matching Telemetry.EventId name, so the two stay paired when the value is
 * set through EventId.
 */
using System;
using System.Collections.Generic;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// This Class contains Json object used to notify Telemetry
    /// </summary>
    public class TelemetryData
    {
        private string _applicationID = YAPServiceSettings.Default.ApplicationID;
        private string _eventtype = "GenAppEvent";
        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, as decimal text. Convert.ToInt32 rounds the
        /// fractional part, so 100.6 seconds gives "101".
        /// </summary>
        private string _TimeStamp = Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
        private string _eventseverity = string.Empty;
        private string _eventSource = string.Empty;
        private string _EventId = string.Empty;
        private string _sEventId = string.Empty;
        private string _category = string.Empty;

        public TelemetryData()
        {

        }

        public static readonly string EXCEPTION_DATA = "exception";

        private IDictionary<string, object> _event_data;
        public IDictionary<string, object> event_data
        {
            get { return _event_data; }
            set { _event_data = value; }
        }

        public string ApplicationID
        {
            get { return _applicationID; }
            set { _applicationID = value; }
        }

        public string EventType
        {
            get { return _eventtype; }
            set { _eventtype = value; }
        }

        public string eventseverity
        {
            get { return _eventseverity; }
            set { _eventseverity = value; }
        }

        public string eventSource
        {
            get { return _eventSource; }
            set { _eventSource = value; }
        }

        public string EventId
        {
            get { return _EventId.ToString(); }
            // The value must parse as an int; otherwise int.Parse throws FormatException after
            // _EventId has already been updated. For a number the enum does not define, EventID
            // receives that number's digits rather than a name.
            set
            {
                _EventId = value;
                EventID = ((Telemetry.EventId)(int.Parse(_EventId.ToString()))).ToString();
            }
        }

        public string EventID
        {
            get { return _sEventId; }
            set { _sEventId = value; }
        }

        internal uint severity
        {
            get { return _severity; }
            set { _severity = value; }
        }
        private uint _severity;

        public string TimeStamp
        {
            get { return _TimeStamp; }
            set { _TimeStamp = value; }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
    }
}
