/*
 * Data contract for a version-one hardware OTP response: a status block plus provision data, an
 * OEM ID and a session ID.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class OutputHWOTPRequest
    {
        [DataMember]
        internal OutputStatusResponse ResponseResult;

        [DataMember]
        internal String ProvisionData = String.Empty;

        [DataMember]
        internal String OemId = String.Empty;

        [DataMember]
        internal String SessionId = String.Empty;
    }
}
