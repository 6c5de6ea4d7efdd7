/*
 * Status, logging and client-type enumerations used across the service API. Several of them start
 * at 1 rather than 0, so a default-initialized field of those types holds 0, which has no named
 * member.
 */
using System.Diagnostics.CodeAnalysis;
using ZenleRen.YAP.Service.Common.SignPacket;

#pragma warning disable CS1587 // XML comment is not placed on a valid language element

namespace ZenleRen.YAP.Service.RPC
{
    /// <summary>
    /// Codes 0x0000 to 0x000A describe how the finger was placed or read. From 0x0064 (100) up, the
    /// codes report system, database, cloud, crypto, link and authorization failures.
    /// </summary>
    public enum FPAuthStatusCode
    {
        FP_AUTH_OK = 0x0000,
        FP_TOO_HIGH = 0x0001,
        FP_TOO_LOW = 0x0002,
        FP_TOO_LEFT = 0x0003,
        FP_TOO_RIGHT = 0x0004,
        FP_TOO_FAST = 0x0005,
        FP_TOO_SLOW = 0x0006,
        FP_POOR_QUALITY = 0x0007,
        FP_TOO_SKEWED = 0x0008,
        FP_TOO_SHORT = 0x0009,
        FP_MERGE_FAILURE = 0x000A,
        FP_SYSTEM_ERROR = 0x0064,
        FP_DB_ERROR = 0x0065,
        FP_POSTCLOUD_ERROR = 0x0066,
        FP_CRYPT_ERROR = 0x0067,
        FP_DECRYPT_ERROR = 0x0068,
        FP_NOT_LINKED_ERROR = 0x0069,
        FP_UNAUTHORIZED_ERROR = 0x006A
    };

    public enum CAAuthStatusCode
    {
        CA_AUTH_OK = 0x0000,
        CA_SYSTEM_ERROR = 0x0064,
        CA_DB_ERROR = 0x0065,
        CA_POSTCLOUD_ERROR = 0x0066,
        /// <summary>
        /// Unnumbered members continue from 0x66, so SET_CONTEXT_POLICY_ERROR is 0x67 and
        /// DESERIALIZE_DEVICE_ERROR is 0x6C, just below the explicit 0x6D that follows.
        /// </summary>
        CA_SET_CONTEXT_POLICY_ERROR,
        CA_CREATE_POLICY_ERROR,
        CA_GET_POLICY_BLOB_ERROR,
        CA_SET_AUTHENTICATION_STATE_ERROR,
        CA_DESERIALIZE_TOKEN_ERROR,
        CA_DESERIALIZE_DEVICE_ERROR,
        CA_GET_AUTHENTICATED_DEVICE_ERROR = 0x006D,
        /// <summary>
        /// Device errors jump to a separate range starting at 0x1E00.
        /// </summary>
        CA_DEVICE_SUBSCRIBE_EVENTS_FAIL = 0x1E01,
        CA_DEVICE_NOT_FOUND = 0x1E02,
        CA_DEVICE_DISCONNECTED = 0x1E0D,
        CA_UNAUTHORIZED_ERROR = 0x1E0E
    };

    /// <summary>
    /// Lower numbers are more severe, from FATAL at 1 to NOISE at 6.
    /// </summary>
    public enum LogLevel
    {
        FATAL = 1,
        FAILURE = 2,
        WARNING = 3,
        INFORMATION = 4,
        VERBOSE = 5,
        NOISE = 6
    };

    /// <summary>
    /// LOCAL_AND_REMOTE equals LOCAL | REMOTE numerically, but 4 and 5 are not bit combinations, so
    /// these values cannot be tested as flags.
    /// </summary>
    public enum LogTarget
    {
        LOCAL = 1,
        REMOTE = 2,
        LOCAL_AND_REMOTE = 3,
        LOCAL_AND_MIXPANEL = 4,
        LOCAL_AND_SENTRY = 5
    };

    public enum ErrorSource
    {
        SERVICE = 1,
        BCA,
        CSP,
        SDK
    };

    public enum CloudAction
    {
        CLOUD_NONE = 0,
        CLOUD_AUTHENTICATE = 1,
        CLOUD_ENROLLMENT = 2
    };

    public enum YAPClientAPIErrorCode
    {
        CLB_STREAM_FRAME_ERROR = 0x01,
        CLB_LOCAL_ENROLLMENT_FEEDBACK_ERROR = 0x02,
        CLB_LOCAL_MATCH_FEEDBACK_ERROR = 0x03,
        CLB_REMOTE_ENROLLMENT_FEEDBACK_ERROR = 0x04
    }

    public enum VideoDeviceStatus
    {
        VIDEO_STATUS_NO_CAMERA,
        VIDEO_STATUS_DEVICE_SPOOFED,
        VIDEO_STATUS_CAMERA_PRESENT
    };

    public enum ServiceOSLoginStatus
    {
        ENROLLING = 1,
        MATCHING = 2,
        SPOOFING = 3,
        NOCAMERAS = 4,
        WINDOWSLOGIN = 5
    };

    public enum PairingOperation
    {
        LOCAL_AUTHENTICATE,
        LOCAL_REVOKE
    };

    /// <summary>
    /// Numbered 1 to 7. RPC2 declares a copy with the same names and values, but the two types do
    /// not convert implicitly.
    /// </summary>
    public enum YAPClientType
    {
        YAP_DESKTOP_CLIENT = 1,
        YAP_CREDENTIAL_PROVIDER,
        YAP_TRAY_ICON,
        YAP_ENROLLMENT_TOOL,
        YAP_WEBAPP,
        YAP_PASSWORD_FILTER,
        YAP_INSTALLER_CLIENT
    };

    public enum CleanupOperationID
    {
        DELETE_DB,
        DELETE_TK_INSTALLATION_DATA
    }

    public enum HybridOperation
    {
        LOCAL = 1,
        REMOTE,
        BOTH
    };

    public enum LivenessType
    {
        NONE,
        BLINK,
        BLINK_STRICT,
        PASSIVE,
        POSE
    };

    /// <summary>
    /// Only 1 and 4 are named; 2 and 3 have no member.
    /// </summary>
    public enum Flow
    {
        ENROLLMENT = 1,
        FACE_LOGIN = 4
    };

    public enum SyncOperation
    {
        ENROLL,
        LOGIN,
        RESET_OTP,
        SWITCH_TO_SW
    };

    /// <summary>
    /// Priorities 1 to 3 run from high to low, while WARNING and INFORMATION sit apart at 99 and
    /// 100.
    /// </summary>
    public enum LogDataPriority
    {
        LOG_PRIORITY_HIGH = 1,
        LOG_PRIORITY_MEDIUM,
        LOG_PRIORITY_LOW,
        LOG_PRIORITY_WARNING = 99,
        LOG_PRIORITY_INFORMATION = 100
    };

    /// <summary>
    /// Runs from 0 to 4, unlike LogLevel's 1 to 6, so casting one to the other does not keep the
    /// matching names.
    /// </summary>
    public enum LogDataSeverity
    {
        LOG_SEVERITY_EXCEPTION = 0,
        LOG_SEVERITY_ERROR,
        LOG_SEVERITY_WARNING,
        LOG_SEVERITY_INFORMATION,
        LOG_SEVERITY_VERBOSE
    };

    public enum OperationManager
    {
        LOCAL_OPERATIONS = 1,
        REMOTE_OPERATIONS
    }
}
#pragma warning restore CS1587 // XML comment is not placed on a valid language element
