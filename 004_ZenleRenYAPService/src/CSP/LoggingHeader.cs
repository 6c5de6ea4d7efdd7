/*
 * Describes the header block of a LogInfo batch, written under the JSON key header ahead of
 * event_list. It mixes identity fields such as client, app, profile, email and culture with batch
 * size counts. Most JSON names are lowercase, but RelyingPartyAppKey keeps its property spelling.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.CSP
{
    [Serializable]
    [DataContract]
    public class LoggingHeader
    {
        /// <summary>
        /// CSP Client ID provided by MCSI. 
        /// </summary>
        [DataMember(Order = 0, Name = "clientid")]
        public string ClientID { get; set; }

        /// <summary>
        /// A long, unlike the string timestamp in EventBase; this class does not fix its unit.
        /// </summary>
        [DataMember(Order = 1, Name = "timestamp")]
        public long TimeStamp { get; set; }

        /// <summary>
        /// Both size fields are strings, so counts are written as text, e.g. three events become
        /// "3".
        /// </summary>
        [DataMember(Order = 2, Name = "collection_log_size")]
        public string Collection_LogSize { get; set; }

        [DataMember(Order = 3, Name = "device_type")]
        public string DeviceType { get; set; }

        /// <summary>
        /// Number of total events present in the event list. 
        /// </summary>
        [DataMember(Order = 4, Name = "event_log_size")]
        public string Event_LogSize { get; set; }

        [DataMember(Order = 5, Name = "device_os")]
        public string Device_OS { get; set; }

        /// <summary>
        /// This Appid is the ZenleRen Application suite ID. 
        /// </summary>
        [DataMember(Order = 6, Name = "app_id")]
        public string AppID { get; set; }

        [DataMember(Order = 7, Name = "affid")]
        public string AffID { get; set; }
        
        [DataMember(Order = 8, Name = "location")]
        public string Location { get; set; }

        [DataMember(Order = 9, Name = "profileUid")]
        public string ProfileUID { get; set; }

        [DataMember(Order = 10, Name = "emailaddress")]
        public string EmailAddress { get; set; }

        [DataMember(Order = 11, Name = "RelyingPartyAppKey")]
        public string RelyingPartyAppKey { get; set; }

        [DataMember(Order = 12, Name = "culture")]
        public string Culture { get; set; }
    }
}
