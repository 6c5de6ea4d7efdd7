/*
 * Defines the user-event payload that CSPManager.ReportTelemetryData sends under event_data with
 * EventType genappevent. Every member is a string, including error codes and location readings, so
 * callers format numbers and flags themselves before setting them. DataMember Name fixes the JSON
 * key, which often differs from the property name, as with State written as event_state and OSName
 * as device_os. An unset property is still written as a JSON null under JsonConvert's default
 * settings.
 */
using System;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.CSP
{
    [Serializable]
    [DataContract]
    public class TelemetryData
    {
        /// <summary>
        /// Order only ranks members when serialized; the values are relative, so the jump from 3 to
        /// 6 below adds no empty entries.
        /// </summary>
        [DataMember(Order = 0, Name = "event_state")]
        public string State
        {
            get;
            set;
        }

        [DataMember(Order = 1, Name = "error_reason")]
        public string Reason
        {
            get;
            set;
        }

        [DataMember(Order = 2, Name = "appType")]
        public string AppType
        {
            get;
            set;
        }

        [DataMember(Order = 3, Name = "policyLevel")]
        public string PolicyLevel
        {
            get;
            set;
        }

        [DataMember(Order = 6, Name = "activeSessionUsed")]
        public string ActiveSessionUsed
        {
            get;
            set;
        }

        [DataMember(Order = 7, Name = "trustDevice")]
        public string TrustDevice
        {
            get;
            set;
        }

        [DataMember(Order = 8, Name = "factorType")]
        public string FactorType
        {
            get;
            set;
        }

        [DataMember(Order = 9, Name = "OAuthTransactionId")]
        public string OAuthTransactionId
        {
            get;
            set;
        }

        /// <summary>
        /// ErrorCode and ErrorDescription are strings here, unlike the int Code carried by
        /// ServiceException in YapServiceHandler.
        /// </summary>
        [DataMember(Order = 10, Name = "ErrorCode")]
        public string ErrorCode
        {
            get;
            set;
        }

        [DataMember(Order = 11, Name = "ErrorDescription")]
        public string ErrorDescription
        {
            get;
            set;
        }

        [DataMember(Order = 12, Name = "AvEnabled")]
        public string AvEnabled
        {
            get;
            set;
        }

        [DataMember(Order = 13, Name = "DeviceModel")]
        public string DeviceModel
        {
            get;
            set;
        }

        [DataMember(Order = 14, Name = "DeviceName")]
        public string DeviceName
        {
            get;
            set;
        }

        [DataMember(Order = 15, Name = "LoggedInUserType")]
        public string LoggedInUserType
        {
            get;
            set;
        }

        /// <summary>
        /// The key device_os is the same one LoggingHeader.Device_OS uses, though the two belong to
        /// different payloads.
        /// </summary>
        [DataMember(Order = 16, Name = "device_os")]
        public string OSName
        {
            get;
            set;
        }

        [DataMember(Order = 17, Name = "OSVersion")]
        public string OSVersion
        {
            get;
            set;
        }

        [DataMember(Order = 18, Name = "SecureBootStatus")]
        public string SecureBootStatus
        {
            get;
            set;
        }

        [DataMember(Order = 19, Name = "Accuracy")]
        public string Accuracy
        {
            get;
            set;
        }

        /// <summary>
        /// Location values are passed as text, e.g. a caller sets "47.61" rather than a double.
        /// </summary>
        [DataMember(Order = 20, Name = "Altitude")]
        public string Altitude
        {
            get;
            set;
        }

        [DataMember(Order = 21, Name = "Latitude")]
        public string Latitude
        {
            get;
            set;
        }

        [DataMember(Order = 22, Name = "Longitude")]
        public string Longitude
        {
            get;
            set;
        }

        [DataMember(Order = 23, Name = "Source")]
        public string Source
        {
            get;
            set;
        }

        [DataMember(Order = 24, Name = "Ssid")]
        public string Ssid
        {
            get;
            set;
        }

        [DataMember(Order = 25, Name = "Bssid")]
        public string Bssid
        {
            get;
            set;
        }

        [DataMember(Order = 26, Name = "Rssi")]
        public string Rssi
        {
            get;
            set;
        }
    }
}
