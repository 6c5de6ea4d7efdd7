/*
 * Data contract for the version-two soft OTP response: a status block, a client token, a TK device
 * ID, a nonce and a re-enrollment token.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class OutputSoftOTPRequestV2
    {
        /// <summary>
        /// Stays null until assigned, while the string fields default to empty.
        /// </summary>
        [DataMember(Order = 0, Name = "responseResult")]
        internal OutputStatusResponseV2 ResponseResult { get; set; }

        [DataMember(Order = 1, Name = "clientToken")]
        internal String ClientToken = String.Empty;

        [DataMember(Order = 2, Name = "tkDeviceId")]
        internal String TKDeviceId = String.Empty;

        [DataMember(Order = 3, Name = "tkDeviceNonce")]
        internal String TKDeviceNonce = String.Empty;

        [DataMember(Order = 4, Name = "tkReEnrollToken")]
        internal String TKReEnrollToken = String.Empty;
    }
}
