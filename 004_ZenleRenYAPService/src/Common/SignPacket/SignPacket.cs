/*
 * Defines the data-contract shapes for remote enrollment, add-factor, client-claim and match
 * exchanges. Request roots such as enrollRemoteUserData and AddFactorRequest nest contextData,
 * ysvcData and user data. Response types wrap a ResponseResult or responseResult status plus extra
 * fields. No type has behaviour beyond holding values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
#pragma warning disable 1591

namespace ZenleRen.YAP.Service.Common.SignPacket
{
    /// <summary>
    /// Profile fields for a user being enrolled remotely, plus the captured face data. It travels
    /// as the userData member of enrollRemoteUserData.
    /// </summary>
    [DataContract]
    internal class enrollUserData
    {
        /// <summary>
        /// The string.Empty initializers apply only to objects built with new. A data-contract
        /// serializer creates instances without running field initializers, so a member absent from
        /// incoming data ends up null, not empty.
        /// </summary>
        [DataMember]
        internal string email = string.Empty;
        [DataMember]
        internal string firstName = string.Empty;
        [DataMember]
        internal string lastName = string.Empty;
        [DataMember]
        internal string phone = string.Empty;
        [DataMember]
        internal string preferredCultureCode = string.Empty;

        /// <summary>
        /// Stays null unless assigned. It is serialized next to the profile fields, so the images
        /// go in the same body.
        /// </summary>
        [DataMember]
        internal enrollFaceData enrollFaceData;
    }

    /// <summary>
    /// Context shared by enrollRemoteUserData and AddFactorRequest: affiliate and culture, OTP
    /// details, and device, location, Wi-Fi and Bluetooth snapshots. The nested objects default to
    /// null.
    /// </summary>
    [DataContract]
    internal class contextData
    {
        [DataMember]
        internal string affiliateId = string.Empty;
        [DataMember]
        internal string culture = string.Empty;
        [DataMember]
        internal otpInfo otpInfo;
        [DataMember]
        internal deviceInfo deviceInfo;
        [DataMember]
        internal location locationInfo;
        [DataMember]
        internal wifi wifiInfo;
        /// <summary>
        /// Public auto-property. Data-contract serialization includes [DataMember] properties as
        /// well as fields, so this is written under the name bluetoothInfo.
        /// </summary>
        [DataMember]
        public deviceBluetoothInfo bluetoothInfo { get; set; }
    }

    /// <summary>
    /// Field-based Bluetooth entry with a proximity identifier, device type and name, and no
    /// version member.
    /// </summary>
    [DataContract]
    internal class proximityBluetoothInfo
    {
        [DataMember]
        internal string proximityUDID = string.Empty;
        [DataMember]
        internal DeviceType deviceType;
        [DataMember]
        internal string deviceName = string.Empty;
    }

    /// <summary>
    /// Public property bag describing a Bluetooth device: proximity identifier, device type, name
    /// and version.
    /// </summary>
    public class deviceBluetoothInfo
    {
        [DataMember]
        public string proximityUDID { get; set; }
        [DataMember]
        public DeviceType deviceType { get; set; }
        [DataMember]
        public string deviceName { get; set; }
        [DataMember]
        public string version { get; set; }
    }

    /// <summary>
    /// Snapshot of the client device sent as contextData.deviceInfo. It holds hardware and OS
    /// identity, the AV and secure boot flags, an attestation string, the app version, the
    /// processor name and the names of video devices.
    /// </summary>
    [DataContract]
    internal class deviceInfo
    {
        [DataMember]
        public bool avEnabled
        {
            get;
            set;
        }
        [DataMember]
        public string deviceModel
        {
            get;
            set;
        }
        [DataMember]
        public string deviceName
        {
            get;
            set;
        }
        [DataMember]
        public string loggedInUserType
        {
            get;
            set;
        }
        [DataMember]
        public string oSName
        {
            get;
            set;
        }
        [DataMember]
        public string oSVersion
        {
            get;
            set;
        }
        [DataMember]
        public bool secureBootStatus
        {
            get;
            set;
        }
        /// <summary>
        /// Carried as an opaque string; nothing here encodes or checks it.
        /// </summary>
        [DataMember]
        public string base64Attestation
        {
            get;
            set;
        }
        [DataMember]
        public string deviceManufacturer
        {
            get;
            set;
        }
        [DataMember]
        public string osManufacturer
        {
            get;
            set;
        }
        [DataMember]
        public string tkAppVersion
        {
            get;
            set;
        }
        [DataMember]
        public string processorName
        {
            get;
            set;
        }
        /// <summary>
        /// May be null when unset. Otherwise it is written as a list of strings in array order.
        /// </summary>
        [DataMember]
        public string[] videoDevices
        {
            get;
            set;
        }

        [DataMember]
        public DeviceType deviceType { get; set; }
        [DataMember]
        public DevicePlatformType devicePlatformID { get; set; }
    }

    /// <summary>
    /// Geolocation reading with its source and timestamp string. lat, lgt and alt are doubles and
    /// accuracy is an int; no units or ranges are enforced here.
    /// </summary>
    [DataContract]
    internal class location
    {
        [DataMember]
        internal string source = string.Empty;
        [DataMember]
        internal int accuracy;
        [DataMember]
        internal double alt;
        [DataMember]
        internal double lat;
        [DataMember]
        internal double lgt;
        [DataMember]
        internal string timestamp = string.Empty;
    }

    /// <summary>
    /// Wi-Fi snapshot: bssid, ssid, signal strength in rssi, and whether the device is connected.
    /// </summary>
    [DataContract]
    internal class wifi
    {
        [DataMember]
        internal string bssid = string.Empty;
        [DataMember]
        internal string ssid = string.Empty;
        [DataMember]
        internal int rssi;
        [DataMember]
        internal bool connected
        {
            get;
            set;
        }

        /// <summary>
        /// Carries no [DataMember], so inside this [DataContract] class a data-contract serializer
        /// neither writes nor reads it.
        /// </summary>
        public wifiAuthenticationAlgorithm authenticationAlgorithm { get; set; }
    }

    /// <summary>
    /// One-time code together with its companion qn value, both strings that default to empty.
    /// </summary>
    [DataContract]
    internal class otpInfo
    {
        [DataMember]
        internal string otp = string.Empty;
        [DataMember]
        internal string qn = string.Empty;
    }


    /// <summary>
    /// Service-side session data added to enrollment and add-factor requests: active-session flag,
    /// device id, puid, an auth claim token, and the lm and tl flags.
    /// </summary>
    [DataContract]
    internal class ysvcData
    {
        [DataMember]
        internal bool activeSession;
        [DataMember]
        internal string deviceId = string.Empty;
        [DataMember]
        internal bool lm;
        [DataMember]
        internal string puid = string.Empty;
        [DataMember]
        internal bool tl;
        [DataMember]
        internal string authClaimToken = string.Empty;
    }

    /// <summary>
    /// [DataMember] has no Name here, so the serialized names are the field names. This type
    /// therefore matches payloads keyed IsSuccess, ErrorCode, ErrorDescription and TransactionId.
    /// </summary>
    [DataContract]
    internal class ResponseResult
    {
        [DataMember]
        internal bool IsSuccess;
        [DataMember]
        internal string ErrorCode = string.Empty;
        [DataMember]
        internal string ErrorDescription = string.Empty;
        [DataMember]
        internal string TransactionId = string.Empty;
    }

    /// <summary>
    /// Holds the same four status fields in camelCase, matching keys such as isSuccess.
    /// AddFactorResponse and AddCaDeviceResponse use this form, while Response, MatchV2Response and
    /// enrollRemoteUserResponse use the PascalCase one.
    /// </summary>
    [DataContract]
    internal class responseResult
    {
        [DataMember]
        internal bool isSuccess;
        [DataMember]
        internal string errorCode = string.Empty;
        [DataMember]
        internal string errorDescription = string.Empty;
        [DataMember]
        internal string transactionId = string.Empty;
    }

    /// <summary>
    /// Status plus an integer AuthenticateStatus, whose values are not interpreted here.
    /// </summary>
    [DataContract]
    internal class Response
    {
        [DataMember]
        internal ResponseResult ResponseResult;
        [DataMember]
        internal int AuthenticateStatus;
    }

    /// <summary>
    /// Members without an Order are written first, then ordered members in ascending Order. So
    /// ResponseResult comes before ProfileUId (Order 1), RetryCount (2) and the rest, through
    /// templateCount (11).
    /// </summary>
    [DataContract]
    internal class MatchV2Response
    {
        [DataMember]
        internal ResponseResult ResponseResult;

        [DataMember(Order = 1)]
        internal string ProfileUId { get; set; }

        [DataMember(Order = 2)]
        internal int RetryCount { get; set; }

        [DataMember(Order = 3)]
        internal RiskAnalysisInfo riskAnalysisInfo { get; set; }

        [DataMember(Order = 4)]
        internal string authCode { get; set; }

        /// <summary>
        /// Has no [DataMember], so the serializer skips it. That leaves a gap between Order 4 and
        /// 6, which the serializer accepts because Order values need not be contiguous.
        /// </summary>
        internal string RedirectUrl { get; set; }

        [DataMember(Order = 6)]
        internal string state { get; set; }

        [DataMember(Order = 7)]
        internal string cloudKey { get; set; }

        [DataMember(Order = 8)]
        internal string idToken { get; set; }

        [DataMember(Order = 9)]
        internal bool isTrustedDevice { get; set; }

        [DataMember(Order = 10)]
        internal uasTokenInfo uasTokenInfo { get; set; }

        [DataMember(Order = 11)]
        internal int templateCount { get; set; }
    }

    /// <summary>
    /// Risk-analysis result: NextStep, an alternative AltNextStep, a FlowId string and NextStepData
    /// with that step's inputs.
    /// </summary>
    [DataContract]
    internal class RiskAnalysisInfo
    {
        [DataMember(Order = 0)]
        internal RiskAnalysisState NextStep { get; set; }

        [DataMember(Order = 1)]
        internal string FlowId { get; set; }

        [DataMember(Order = 2)]
        internal NextStepData NextStepData { get; set; }

        [DataMember(Order = 3)]
        internal RiskAnalysisState AltNextStep { get; set; }
    }

    /// <summary>
    /// Inputs for the next step: OOB device entries, a verification email and a BCAResyncToken. The
    /// list is null when absent from the data.
    /// </summary>
    [DataContract]
    internal class NextStepData
    {
        [DataMember(Order = 0)]
        internal List<OOBDevice> OOBDevices { get; set; }

        [DataMember(Order = 1)]
        internal string VerificationEmail { get; set; }

        [DataMember(Order = 2)]
        internal string BCAResyncToken { get; set; }
    }

    /// <summary>
    /// One OOB device entry with its id, display name and OOBPreferred flag.
    /// </summary>
    [DataContract]
    internal class OOBDevice
    {
        [DataMember(Order = 0)]
        internal string DeviceId { get; set; }

        [DataMember(Order = 1)]
        internal string DeviceName { get; set; }

        [DataMember(Order = 2)]
        internal bool OOBPreferred { get; set; }
    };

    /// <summary>
    /// Root body of a remote enrollment request. Each part is null until assigned and is serialized
    /// under its field name.
    /// </summary>
    [DataContract]
    internal class enrollRemoteUserData
    {
        [DataMember]
        internal rpData rpData;
        [DataMember]
        internal enrollUserData userData;
        [DataMember]
        internal contextData contextData;
        [DataMember]
        internal ysvcData ysvcData;
    }

    /// <summary>
    /// Same four parts as enrollRemoteUserData, except userData has type userData instead of
    /// enrollUserData; an operationType is added.
    /// </summary>
    [DataContract]
    internal class AddFactorRequest
    {
        [DataMember]
        internal rpData rpData;
        [DataMember]
        internal userData userData;
        [DataMember]
        internal contextData contextData;
        [DataMember]
        internal ysvcData ysvcData;
        [DataMember]
        internal OperationType operationType;
    }

    /// <summary>
    /// Pairs device data, typed DeviceContextResponse, with a UserDataV2 for a client-claim
    /// authentication request.
    /// </summary>
    [DataContract]
    internal class AuthenticateClientClaimRequest
    {
        [DataMember]
        internal DeviceContextResponse deviceData;
        [DataMember]
        internal UserDataV2 userData;
    }

    /// <summary>
    /// Up to three face images, where each imageDataN is paired with imageAttestedDataN of the same
    /// number. Unfilled slots stay empty strings when the object is built with new.
    /// </summary>
    [DataContract]
    internal class enrollFaceData
    {
        [DataMember]
        internal string imageData1 = string.Empty;
        [DataMember]
        internal string imageAttestedData1 = string.Empty;
        [DataMember]
        internal string imageData2 = string.Empty;
        [DataMember]
        internal string imageAttestedData2 = string.Empty;
        [DataMember]
        internal string imageData3 = string.Empty;
        [DataMember]
        internal string imageAttestedData3 = string.Empty;
    }

    /// <summary>
    /// Enrollment reply holding the PascalCase status block and the returned ProfileUId.
    /// </summary>
    [DataContract]
    internal class enrollRemoteUserResponse
    {
        [DataMember]
        internal ResponseResult ResponseResult;
        [DataMember]
        internal string ProfileUId = string.Empty;
    }

    [DataContract]
    internal class AddFactorResponse
    {
        [DataMember]
        internal responseResult responseResult;
        /// <summary>
        /// Lacks [DataMember], so a data-contract serializer does not read it from the reply; it
        /// stays null unless set in code.
        /// </summary>
        internal uasTokenInfo uasTokenInfo;
    }

    /// <summary>
    /// Reply with camelCase status, risk-analysis next steps, cloudKey, idToken and token info.
    /// With no Order values given, the members are written alphabetically.
    /// </summary>
    [DataContract]
    internal class AddCaDeviceResponse
    {
        [DataMember]
        internal responseResult responseResult;
        [DataMember]
        internal RiskAnalysisInfo riskAnalysisInfo;
        [DataMember]
        internal string cloudKey { get; set; }
        [DataMember]
        internal string idToken { get; set; }
        [DataMember]
        internal uasTokenInfo uasTokenInfo { get; set; }
    }

    /// <summary>
    /// Snake_case properties wrapped by CSPEnrollRequest under enroll_request; nothing here fills
    /// or checks them.
    /// </summary>
    internal class CSPEnrollRequestData
    {
        public string application_id { get; set; }

        public string client_id { get; set; }

        public string dev_type { get; set; }

        public string nonce { get; set; }

        public string os { get; set; }

    }

    /// <summary>
    /// Public reply shape with client_id, devType and os strings.
    /// </summary>
    public class CSPEnrollResponseData
    {
        public string client_id { get; set; }
        public string devType { get; set; }
        public string os { get; set; }
    }

    internal class CSPEnrollRequest
    {
        public CSPEnrollRequestData enroll_request
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Device record: alias, id, name, platform, state and type, trust and current-device flags,
    /// last access date, OOB and CA availability and enablement, security level, autoLockTime, and
    /// proximity devices with a proximityUDID.
    /// </summary>
    internal class DeviceInfo
    {
        public string aliasName { get; set; }

        public string deviceId { get; set; }

        public string deviceName { get; set; }

        public DevicePlatformType devicePlatformTypeId { get; set; }

        public DeviceState deviceState { get; set; }

        public DeviceType deviceTypeId { get; set; }

        public bool isCurrentDevice { get; set; }

        public bool isTrusted { get; set; }

        public DateTime lastAccessDate { get; set; }

        public bool oobAvailable { get; set; }

        public bool oobEnabled { get; set; }

        public bool caAvailable { get; set; }

        public bool caEnabled { get; set; }

        public SecurityLevel securityLevel { get; set; }

        public int autoLockTime { get; set; }

        public List<ProximityDevice> proximityDevices { get; set; }

        public string proximityUDID { get; set; }
    }

    internal class ProximityDevice
    {
        private string deviceId { get; set; }
        private string proximityUDID { get; set; }
        private int deviceType { get; set; }
        private string deviceName { get; set; }
    }

    /// <summary>
    /// Holds an authToken, attestation and nonce, each a string.
    /// </summary>
    internal class uasTokenInfo
    {
        [DataMember(Order = 0, Name =  "authToken")]
        public string authToken { get; set; }

        [DataMember(Order = 1, Name = "attestation")]
        public string attestation { get; set; }

        [DataMember(Order = 2, Name = "nonce")]
        public string nonce { get; set; }
    }
}
