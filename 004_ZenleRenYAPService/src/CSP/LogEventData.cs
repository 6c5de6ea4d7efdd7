using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.CSP
{
    /// <summary>
    /// Members without [DataMember] (AdditionalInfo, EpochTime, ApplicationName, VendorId,
    /// DeviceId, ProfileId, EmailHash, MsgSeverity) are never serialized by a DataContract-aware
    /// serializer. They exist only in process.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LogEventData
    {
        /// <summary>
        /// TrueKey expects [Possible Values: 0 (for Troubleshooting) | 1 (for Error)]. 
        /// </summary>
        [DataMember(Order = 0, Name = "AdditionalInfo")]
        public string AdditionalInfoString { get; set; }
        /// <summary>
        /// Important! : This is just for usage within our code. This will not be assigned to EventData. 
        /// Pls use AdditionalInfoString. 
        /// </summary>
        public Dictionary<string, string> AdditionalInfo { get; set; }

        /// <summary>
        /// This is deprecated. Pls use appropriate fields in LogEventData. 
        /// </summary>
        [DataMember(Order = 1)]
        public string AppDomainName { get; set; }

        /// <summary>
        /// The time taken to complete the call.
        /// </summary>
        [DataMember(Order = 2)]
        public int CallDuration { get; set; }

        /// <summary>
        /// Name of the application like StartNow/TrueKey
        /// </summary>
        [DataMember(Order = 3)]
        public string CallingApplication { get; set; }

        /// <summary>
        /// Component name of the source of the log. 
        /// e.g. Background Services
        /// </summary>
        [DataMember(Order = 4)]
        public string Component { get; set; }

        /// <summary>
        /// Email id of the user
        /// </summary>
        [DataMember(Order = 5)]
        public string CreatedBy { get; set; }

        /// <summary>
        /// The datacenter which has created the server event. 
        /// </summary>
        [DataMember(Order = 6)]
        public string Datacenter { get; set; }

        /// <summary>
        /// The members from here to Url carry no Name, so renaming any of them changes its JSON
        /// key.
        /// </summary>
        [DataMember(Order = 7)]
        public string ErrorId { get; set; }

        [DataMember(Order = 8)]
        public string LogReferenceId { get; set; }

        /// <summary>
        /// Can be INFORMATIONAL, INCIDENT, DEBUG. 
        /// Accepted Values: [Error, Warning, AuditSuccess, AuditFailure, Debug, Informational, Incident, Critical, ClientErrorAsServerLog]
        /// </summary>
        [DataMember(Order = 9)]
        public string LogType { get; set; }

        [DataMember(Order = 10)]
        public string MachineName { get; set; }

        [DataMember(Order = 11)]
        public string Message { get; set; }

        [DataMember(Order = 12)]
        public string MethodName { get; set; }

        /// <summary>
        /// Accepted values: Critical, Major, Medium, Low, ClientErrorAsServerLog
        /// </summary>
        [DataMember(Order = 13)]
        public string Priority { get; set; }

        /// <summary>
        /// The request that was responsible for generating the log event. 
        /// </summary>
        [DataMember(Order = 14)]
        public string RequestContext { get; set; }

        [DataMember(Order = 15)]
        public string ResponseContext { get; set; }

        /// <summary>
        /// Accepted values: Red, if its a Error log. Orange, is CSP server is facing any outage, its orange. Yellow, if CSP server facing a major non-critical problem. Green, CSP server is all good. Black, CSP server is in debug mode. 
        /// </summary>
        [DataMember(Order = 16)]
        public string Severity { get; set; }

        [DataMember(Order = 17)]
        public string StackTrace { get; set; }

        /// <summary>
        /// This is expected to be passed as a string of key/values. e.g. key1=value1, key2=value2, key3=value3. 
        /// </summary>
        [DataMember(Order = 18)]
        public string StateData { get; set; }

        [DataMember(Order = 19)]
        public string Url { get; set; }

        /// <summary>
        /// Used to convert Epoch time stamp which Can not be directly assigned to other members. 
        /// this var is use for avoiding any manipulation in client side. 
        /// </summary>
        public string EpochTime { get; set; }

        /// <summary>
        /// Very important field. CSP derives many other fields from this one. ApplicationName has to be registered with CSP. 
        /// After registration the product is assigned a VendorId. 
        /// INVALID_APPLICATIONNAME error comes when ApplicationName is not found in the Session's VendorId. 
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// ApplicationName's corresponding id. 
        /// </summary>
        public int VendorId { get; set; }

        /// <summary>
        /// Unique device id of the client machine. 
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Unique profile id of the logged in user. 
        /// </summary>
        public string ProfileId { get; set; }

        /// <summary>
        /// Sha512 of email id, as required by CSP. 
        /// </summary>
        public string EmailHash { get; set; }

        /// <summary>
        /// Accepted values: INFORMATIONAL, ERROR, DEBUG, CRITICAL, WARNING
        /// </summary>
        public Severity MsgSeverity { get; set; }
    }
}
