using ZenleRen.YAP.Service.RPC2;
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.CSP
{
    /// <summary>
    /// Common header fields for events sent through CSPManager. Under [DataContract], only members
    /// marked [DataMember] are serialized, each under the key given by Name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EventBase
    {
        /// <summary>
        /// The applicationsuite id for the product as defined by CSP
        /// </summary>
        [DataMember(Order = 0, Name = "ApplicationID")]
        public string ApplicationID { get; set; }

        /// <summary>
        /// Event type could be Instrumentation data / Exception data 
        /// </summary>
        [DataMember(Order = 1, Name = "EventType")]
        public string EventType { get; set; }

        /// <summary>
        /// This key is lower-case "timestamp" and a string, while LogEvent uses "Timestamp" as a
        /// long. Keep each as it is, because the receiving side reads the exact key.
        /// </summary>
        [DataMember(Order = 2, Name = "timestamp")]
        public string Timestamp { get; set; }

        [DataMember(Order = 3, Name = "EmailID")]
        public string EmailID { get; set; }

        [DataMember(Order = 4, Name = "ProfileID")]
        public string ProfileID { get; set; }

        /// <summary>
        /// Note the mixed key casing: "GroupId" here versus "ProfileID" and "EmailID" above.
        /// </summary>
        [DataMember(Order = 5, Name = "GroupId")]
        public string GroupId { get; set; }
    }
}
