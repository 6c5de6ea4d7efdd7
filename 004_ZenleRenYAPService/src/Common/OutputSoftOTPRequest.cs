/*
 * Data contract for a version-one soft OTP response: a status block and a client token.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class OutputSoftOTPRequest
    {
        [DataMember]
        internal OutputStatusResponse ResponseResult;
        
        [DataMember]
        internal String ClientToken = String.Empty;
    }
}
