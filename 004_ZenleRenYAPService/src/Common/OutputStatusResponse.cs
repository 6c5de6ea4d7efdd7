/*
 * Version-one status block for responses. Every field is a string defaulting to empty, the success
 * flag included, rather than a typed value.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class OutputStatusResponse
    {
        [DataMember]
        internal String IsSuccess = String.Empty;
        [DataMember]
        internal String ErrorCode = String.Empty;
        [DataMember]
        internal String ErrorDescription = String.Empty;
        [DataMember]
        internal String TransactionId = String.Empty;
    }
}
