/*
 * Data contract for the version-two hardware OTP response: a status block, provision data, session
 * ID, TK device ID, nonce, re-enrollment token and backup token, serialized in Order with
 * camelCase names.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class OutputHWOTPRequestV2
    {
        /// <summary>
        /// Has no initializer, unlike the string fields, so it stays null unless assigned.
        /// </summary>
        [DataMember(Order = 0, Name = "responseResult")]
        internal OutputStatusResponseV2 ResponseResult { get; set; }

        [DataMember(Order = 1, Name = "provisionData")]
        internal String ProvisionData = String.Empty;

        [DataMember(Order = 3, Name = "sessionId")]
        internal String SessionId = String.Empty;
        
        [DataMember(Order = 4, Name = "tkDeviceId")]
        internal String TKDeviceId = String.Empty;

        [DataMember(Order = 5, Name = "tkDeviceNonce")]
        internal String TKDeviceNonce = String.Empty;

        [DataMember(Order = 6, Name = "tkReEnrollToken")]
        internal String TKReEnrollToken = String.Empty;

        [DataMember(Order = 7, Name = "backupToken")]
        internal String BackupToken = String.Empty;
    }
}
