/*
 * Data contract for the version-two soft OTP request, carrying TK and CSP device IDs, a nonce, a
 * token type, a re-enrollment token and device platform, type, OS and name details under camelCase
 * names. The properties have no initializers, so unset strings serialize as null and ints as zero.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class InputSoftOTPRequestV2
    {
        [DataMember(Order = 0, Name = "tkDeviceId")]
        internal string TKDeviceId { get; set; }

        [DataMember(Order = 1, Name = "tkDeviceNonce")]
        internal string TKDeviceNonce { get; set; }

        [DataMember(Order = 2, Name = "cspDeviceId")]
        internal string CSPDeviceId { get; set; }

        [DataMember(Order = 3, Name = "oathTokenType")]
        internal int OAthTokenType { get; set; }

        [DataMember(Order = 4, Name = "reEnrollToken")]
        internal string ReEnrollToken { get; set; }

        [DataMember(Order = 5, Name = "devicePlatformId")]
        internal int DevicePlatformType { get; set; }

        /// <summary>
        /// Public, unlike its siblings. DataMember applies regardless of access level, so
        /// serialization treats it the same way.
        /// </summary>
        [DataMember(Order = 6, Name = "deviceType")]
        public int DeviceType { get; set; }

        [DataMember(Order = 7, Name = "osName")]
        internal string OSName { get; set; }

        [DataMember(Order = 8, Name = "deviceName")]
        internal string DeviceName { get; set; }

        [DataMember(Order = 10, Name = "clientUDID")]
        internal String ClientUDID { get; set; }

        [DataMember(Order = 11, Name = "distinctId")]
        internal String DistinctID { get; set; }
    }
}
