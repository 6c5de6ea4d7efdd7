/*
 * Enumerations used by the sign-packet code: security levels, biometric operation types,
 * serializable risk-analysis states and Wi-Fi authentication algorithms.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Data.DTO;

using NLog;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using System.DirectoryServices;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Common.SignPacket
{
    /// <summary>
    /// Only None is fixed at 0; the rest count up implicitly, so Low is 1, Medium 2 and High 3.
    /// </summary>
    public enum SecurityLevel { None = 0, Low, Medium, High }
    public enum OperationType { None=0, AddFingerPrint=1, AddFace=2, AddWearable=3 }

    /// <summary>
    /// Marked for data-contract serialization. EnumMember has no Value, so each member is written
    /// under its own name. Members are numbered 0 to 18 in the same order as the RPC
    /// RiskAnalysisState, so an integer cast between the two keeps each state even though the names
    /// differ.
    /// </summary>
    [DataContract]
    internal enum RiskAnalysisState
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        PreEnroll = 1,
        [EnumMember]
        Enroll = 2,
        [EnumMember]
        PreAuthentication = 3,
        [EnumMember]
        Authentication = 4,
        [EnumMember]
        Authorize = 5,
        [EnumMember]
        Scope = 6,
        [EnumMember]
        Password = 7,
        [EnumMember]
        Face2D = 8,
        [EnumMember]
        Error = 9,
        [EnumMember]
        Success = 10,
        /// <summary>
        /// Keeps its slot at 11; any use of it draws a compiler warning with this message.
        /// </summary>
        [Obsolete("Specific properties defined for second factor")]
        [EnumMember]
        SecondFactorAuthentication = 11,
        [EnumMember]
        OOBDevice = 12,
        [EnumMember]
        OOBDeviceSelection = 13,
        [EnumMember]
        EmailVerification = 14,
        [EnumMember]
        Fingerprint = 15,
        [EnumMember]
        OtpResync = 16,
        [EnumMember]
        Proximity = 17,
        [EnumMember]
        TryBCASwitch = 18
    }

    public enum wifiAuthenticationAlgorithm
    {
        Unknown = 0,
        Open = 1,
        WEP = 2,
        WPA = 3,
        PSK = 4,
        WPA2 = 5,
        WPA2PSK = 6
    }
}
