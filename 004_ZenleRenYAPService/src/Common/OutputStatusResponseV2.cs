/*
 * Version-two status block: a boolean success flag plus an error code, a description and a
 * transaction ID, all serialized with camelCase names. When unset, IsSuccess is false and the
 * strings are null.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    [DataContract]
    class OutputStatusResponseV2
    {
        //Version 2
        [DataMember(Order = 0, Name = "isSuccess")]
        internal bool IsSuccess { get; set; }

        [DataMember(Order = 1, Name = "errorCode")]
        internal string ErrorCode { get; set; }

        [DataMember(Order = 2, Name = "errorDescription")]
        internal string ErrorDescription { get; set; }

        [DataMember(Order = 3, Name = "transactionId")]
        internal String TransactionId { get; set; }
    }
}
