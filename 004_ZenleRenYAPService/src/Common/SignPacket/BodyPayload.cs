/*
 * Data-contract types that shape operation request bodies. Each body holds an operation name and a
 * nested data section grouping relying-party, user, context and service parts. SettingsBodyPayload
 * carries settingsData, which extends data with dashboard and device settings, a notification
 * request and a free-form password-reset dictionary. faceMatchData mirrors data but uses a user
 * section with a single face sample. Every member is a DataMember, so a data-contract serializer
 * writes each one under its name exactly as spelled; renaming a field changes the wire key.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenleRen.YAP.Service.Common.SignPacket
{
    [DataContract]
    class BodyPayload {
        [DataMember]
        internal string operation = string.Empty;
        [DataMember]
        internal data data;
    }

    [DataContract]
    class SettingsBodyPayload {
        [DataMember]
        internal string operation = string.Empty;
        [DataMember]
        internal settingsData data;
    }

    [DataContract]
    class data {
        [DataMember]
        internal rpData rpData;
        [DataMember]
        internal userData userData;
        [DataMember]
        internal contextData contextData;
        [DataMember]
        internal ysvcData ysvcData;
    }

    /// <summary>
    /// Because settingsData derives from data, a serialized settings body holds the four inherited
    /// sections plus these three.
    /// </summary>
    [DataContract]
    class settingsData : data {
        [DataMember]
        internal dashboardData dashboardData;
        [DataMember]
        internal ooBNotificationRequest notificationData;
        /// <summary>
        /// Values are typed only as object, so the serializer decides their shape from their
        /// runtime types.
        /// </summary>
        [DataMember]
        internal Dictionary<string, object> passwordResetData;
    }

    [DataContract]
    class dashboardData {
        [DataMember]
        internal deviceData deviceData;
        [DataMember]
        internal string PrefferedCulture = string.Empty;
        /// <summary>
        /// Null leaves the recovery-block state unspecified, which the serializer can tell apart
        /// from an explicit false.
        /// </summary>
        [DataMember]
        internal bool? isMPRecoveryBlocked = null;
    }

    [DataContract]
    class deviceData {
        [DataMember]
        internal bool oobPreferred;
        [DataMember]
        internal string deviceId = string.Empty;
        [DataMember]
        internal string aliasName = string.Empty;
        /// <summary>
        /// These nullable flags default to null so that a settings update can omit them;
        /// twoFactorAuth and oobPreferred are plain bools and always carry a value.
        /// </summary>
        [DataMember]
        internal bool? oobEnabled = null;
        [DataMember]
        internal bool? fpEnabled = null;
        [DataMember]
        internal bool twoFactorAuth = false;
        [DataMember]
        internal int securityLevel;
        [DataMember]
        internal int autoLockTime;
        [DataMember]
        internal bool isTrusted;
        /// <summary>
        /// A list of factor ids for the device; deleteFactor is a single int that defaults to 0
        /// when not set.
        /// </summary>
        [DataMember]
        internal List<int> deviceSelectedFactors;
        [DataMember]
        internal int deleteFactor;
        /// <summary>
        /// These two are auto-properties rather than fields; DataMember still includes them
        /// although they are internal.
        /// </summary>
        [DataMember]
        internal bool? caEnabled { get; set; }
        [DataMember]
        internal IList<ProximityDevice> proximityDevices { get; set; }
    }

    [DataContract]
    class ooBNotificationRequest {
        [DataMember]
        internal int NotificationType;
        [DataMember]
        internal string RecipientId = string.Empty;
    }

    [DataContract]
    class faceMatchData {
        [DataMember]
        internal rpData rpData;
        [DataMember]
        internal faceMatchUserData userData;
        [DataMember]
        internal contextData contextData;
        [DataMember]
        internal ysvcData ysvcData;
    }

    [DataContract]
    class rpData {
        [DataMember]
        internal string clientId = string.Empty;
        [DataMember]
        internal string redirectUri = string.Empty;
        [DataMember]
        internal string scope = string.Empty;
        [DataMember]
        internal string response_type = string.Empty;
        [DataMember]
        internal string culture = string.Empty;
        [DataMember]
        internal string state = string.Empty;
        [DataMember]
        internal string nonce = string.Empty;
        [DataMember]
        internal string engineToken = string.Empty;
        [DataMember]
        internal string cloudKey = string.Empty;
        [DataMember]
        internal string affiliateId = string.Empty;
    }

    [DataContract]
    class userData {
        [DataMember]
        internal string email = string.Empty;
        [DataMember]
        internal string fullName = string.Empty;
        [DataMember]
        internal string pwd = string.Empty;
        [DataMember]
        internal string oTransId = string.Empty;
        [DataMember]
        internal bool? reEnroll = null;
        /// <summary>
        /// The enrollment user section carries an array of face samples, while faceMatchUserData
        /// below carries exactly one.
        /// </summary>
        [DataMember]
        internal int[] enrolledFactors;
        [DataMember]
        internal faceData[] faceData;
        [DataMember]
        internal fpData fpData;
        [DataMember]
        internal proximityBluetoothInfo proximityBluetoothInfo;
        /// <summary>
        /// tDevice and store are non-nullable and serialize as false when never set.
        /// </summary>
        [DataMember]
        internal bool tDevice;
        [DataMember]
        internal bool store;
        [DataMember]
        internal string distinctId = string.Empty;
    }

    [DataContract]
    class faceMatchUserData {
        [DataMember]
        internal string email = string.Empty;
        [DataMember]
        internal string fullName = string.Empty;
        [DataMember]
        internal string pwd = string.Empty;
        [DataMember]
        internal faceData faceData;
        [DataMember]
        internal bool tDevice;
        [DataMember]
        internal bool store;
        [DataMember]
        internal string oTransId = string.Empty;
    }

    [DataContract]
    class faceData {
        /// <summary>
        /// Both values are strings, so any binary image or attestation content must already be
        /// text-encoded before it is placed here.
        /// </summary>
        [DataMember]
        internal string imageData = string.Empty;
        [DataMember]
        internal string attestedData = string.Empty;
    }

    [DataContract]
    class fpData {
        [DataMember]
        internal string publicKey = string.Empty;
    }
}
