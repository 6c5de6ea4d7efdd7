/*
 * Describes one named service endpoint, with a primary and a secondary URL, as a data contract.
 * AppInfoResponse carries a list of these under the "urls" member.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.BaseObjects
{
    [DataContract]
    [Serializable]
    public class CloudServer
    {
        /// <summary>
        /// Allows an empty instance whose properties are set afterwards. The other constructor
        /// fills all three properties at once.
        /// </summary>
        public CloudServer()
        { 
        }

        public CloudServer(string primaryUrl, string secondaryUrl, string serviceName)
        {
            PrimaryUrl   = primaryUrl;
            SecondaryUrl = secondaryUrl;
            ServiceName  = serviceName;
        }

        [DataMember(Name = "primary_url", Order = 0)]
        public string PrimaryUrl { get; set; }

        [DataMember(Name = "secondary_url", Order = 1)]
        public string SecondaryUrl { get; set; }

        [DataMember(Name = "service_name", Order = 2)]
        public string ServiceName { get; set; }
    }
}
