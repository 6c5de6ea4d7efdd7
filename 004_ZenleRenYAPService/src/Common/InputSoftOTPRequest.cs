/*
 * Data contract for a version-one soft OTP request: an integer token type, context info and a
 * device ID.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class InputSoftOTPRequest
    {
        [DataMember]
        internal int OAthTokenType = 0;

        [DataMember]
        internal String ContextInfo = String.Empty;

        [DataMember]
        internal String DeviceId = String.Empty;
    }
}
