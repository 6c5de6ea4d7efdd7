/*
 * Data contract for a version-one hardware OTP request: context info, device ID, provision data
 * and session ID, each defaulting to an empty string.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class InputHWOTPRequest
    {
        [DataMember]
        internal String ContextInfo = String.Empty;

        [DataMember]
        internal String DeviceId = String.Empty;

        [DataMember]
        internal String ProvisionData = String.Empty;

        [DataMember]
        internal String SessionId = String.Empty;
    }
}
