/*
 * Data contract for the version-two hardware OTP request. It carries CSP and TK device
 * identifiers, a nonce, a re-enrollment token, provision and session data, and the device
 * platform, type, OS and name. The Name values set the serialized camelCase keys, and Order fixes
 * their sequence.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class InputHWOTPRequestV2
    {
        [DataMember(Order = 0, Name = "cspDeviceId")]
        internal String CSPDeviceId { get; set; }

        [DataMember(Order = 1, Name = "provisionData")]
        internal String ProvisionData { get; set; }

        [DataMember(Order = 2, Name = "sessionId")]
        internal String SessionId { get; set; }

        [DataMember(Order = 3, Name = "tkDeviceId")]
        internal String TKDeviceId { get; set; }

        [DataMember(Order = 4, Name = "tkDeviceNonce")]
        internal String TKDeviceNonce { get; set; }

        [DataMember(Order = 5, Name = "reEnrollToken")]
        internal String ReEnrollToken { get; set; }

        /// <summary>
        /// Serialized under the key devicePlatformId, so renaming the property doesn't change the
        /// wire format.
        /// </summary>
        [DataMember(Order = 6, Name = "devicePlatformId")]
        internal int DevicePlatformType { get; set; }

        [DataMember(Order = 7, Name = "deviceType")]
        internal int DeviceType { get; set; }

        [DataMember(Order = 8, Name = "osName")]
        internal string OSName { get; set; }

        [DataMember(Order = 9, Name = "deviceName")]
        internal string DeviceName { get; set; }

        [DataMember(Order = 10, Name = "clientUDID")]
        internal String ClientUDID { get; set; }

        [DataMember(Order = 11, Name = "distinctId")]
        internal String DistinctID { get; set; }
    }
}
