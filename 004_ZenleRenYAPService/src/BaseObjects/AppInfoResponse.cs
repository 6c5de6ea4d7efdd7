/*
 * Describes an application-info reply as a data contract. It maps serialized member names such as
 * application_id and urls onto properties, in a fixed order, and holds a list of CloudServer
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.BaseObjects
{
    [DataContract]
    [Serializable]
    public class AppInfoResponse
    {
        [DataMember(Name = "application_id", Order = 0)]
        public String ApplicationId { get; set; }

        [DataMember(Name = "deviceid", Order = 1)]
        public String DeviceId { get; set; }

        [DataMember(Name = "profile_status", Order = 2)]
        public String ProfileStatus { get; set; }

        /// <summary>
        /// The ttl value stays text. Nothing here parses it into a number or a duration.
        /// </summary>
        [DataMember(Name = "ttl", Order = 3)]
        public String TimeToLive { get; set; }

        [DataMember(Name = "urls", Order = 4)]
        public List<CloudServer> URL { get; set; }

        [DataMember(Name = "ProvisionID", Order = 5)]
        public string ProvisionId { get; set; }
    }
}
