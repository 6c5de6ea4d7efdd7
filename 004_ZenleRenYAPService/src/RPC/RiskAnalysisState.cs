/*
 * Risk-analysis states numbered implicitly 0 to 18, in the same order as the internal SignPacket
 * enum, so a cast by number keeps each state even though the names differ.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZenleRen.YAP.Service.RPC
{
    public enum RiskAnalysisState
    {
        NONE,
        PRE_ENROLL,
        ENROLL,
        PRE_AUTHENTICATION,
        AUTHENTICATION,
        AUTHORIZE,
        SCOPE,
        PASSWORD,
        FACE2D,
        _ERROR,
        SUCCESS,
        SECOND_FACTOR_AUTHENTICATION,
        OOB_DEVICE,
        OOB_DEVICE_SELECTION,
        EMAIL_VERIFICATION,
        FINGERPRINT,
        OTP_RESYNC,
        PROXIMITY,
        TRY_SWITCH_SOFT
    };
}
