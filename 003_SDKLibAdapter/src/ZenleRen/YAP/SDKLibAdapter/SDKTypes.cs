namespace ZenleRen.YAP.SDKLibAdapter
{
    public enum YAPServiceAPIErrorCode
    {
        SUCCESS = 0,
        Success = SUCCESS,
        YAP_SUCCESS = SUCCESS,
        NOT_INITIALIZED,
        /// <summary>The service answered the call with false or with an error.</summary>
        SERVICE_ERROR,
        /// <summary>The call did not reach the service or its answer could not be read.</summary>
        SDK_INTERNAL_ERROR
    }

    /// <summary>
    /// Values are those of the service's client types: Windows is its desktop client, FACE_LOGIN
    /// its credential provider.
    /// </summary>
    public enum YAPClientType
    {
        YAPClientType_Windows = 1,
        FACE_LOGIN = 2
    }

    /// <summary>
    /// 1 to 5 are the service's login statuses (enrolling, matching, spoofing, no cameras, Windows
    /// login); the rest are set by the UI itself.
    /// </summary>
    public enum ServiceOSLoginStatus
    {
        USER_NOT_ENROLLED = 1,
        USER_ENROLLED = 2,
        PASSWORD_UPDATED = 3,
        NO_CAMERA = 4,
        PASSWORD_NEEDED = 5,
        REQUIERED,
        EXECUTION_OF_LOGIN_UI_PASSED,
        ServiceOSCameraStatus_Success
    }

    /// <summary>
    /// 0 to 4 and 6 are the engine's frame qualities (good, no face, distant, low light, not
    /// frontal, eyes obscured); the UI spells some of them two ways.
    /// </summary>
    public enum FaceQuality
    {
        FACE_QUALITY_GOOD = 0,
        GOOD = FACE_QUALITY_GOOD,
        NO_FACE = 1,
        InvalidQuality = NO_FACE,
        DISTANT = 2,
        FaceTooFarAway = DISTANT,
        LOW_LIGHT = 3,
        NOT_FRONTAL = 4,
        NotExactlyFacingTheCamera = NOT_FRONTAL,
        EyesNotClear = 6,
        FACE_LOST,
        OUT_OF_FRAME,
        FaceTooFarLeft
    }

    public enum FaceIndicatorColor
    {
        NONE = 0,
        GREEN,
        BLUE,
        YELLOW,
        RED,
        ORANGE
    }

    public enum ErrorSource
    {
        SERVICE = 1,
        BCA,
        CSP,
        SDK
    }

    public enum CallbackFeedbackCodes
    {
        SUCCESS = 0
    }

    public enum Flow
    {
        ENROLLMENT = 1,
        FACE_LOGIN = 4
    }

    public enum YAPServiceStatusCode
    {
        NOT_INSTALLED = 0,
        NOT_AVAILABLE,
        NOT_ENROLLED,
        NOT_LOGGEDIN,
        LOGGEDIN
    }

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
    }

    public enum Livenesstype
    {
        NONE,
        BLINK,
        BLINK_STRICT,
        PASSIVE,
        POSE
    }

    public enum EventFields
    {
        Category,
        EventState,
        ErrorReason,
        AppType,
        PolicyLevel,
        Source,
        TrustDevice,
        WindowsUser
    }

    public class Frame
    {
        public byte[] Image;
        public int Width;
        public int Height;
        public FaceQuality Quality;
        public AnimationData Animation;
    }

    public class AnimationData
    {
        public FP_location avatar;
    }

    public class FP_location
    {
        public FP_float3 translation;
    }

    public class FP_float3
    {
        public double x;
        public double y;
        public double z;
    }

    public class WindowsUser
    {
        public string UserName { get; set; }
        public string Domain { get; set; }
        public byte[] Picture { get; set; }
        public bool IsEnrolled { get; set; }
    }

    public class WindowsUsersContainer
    {
        public WindowsUser[] WindowsUsers;
    }
}
