/*
 * Face-feedback enums: indicator colours numbered 0 to 5, and face-quality codes.
 */
using ZenleRen.YAP.Service.Common.SignPacket;

namespace ZenleRen.YAP.Service.RPC
{
    public enum FaceIndicatorColor
    {
        None = 0,
        Green,
        Blue,
        Yellow,
        Red,
        Orange
    }
    public enum FaceQuality
    {
        FACE_QUALITY_GOOD = 0,
        FACE_QUALITY_NOT_FOUND,
        FACE_QUALITY_DISTANT,
        FACE_QUALITY_LOW_LIGHT,
        FACE_QUALITY_NOT_FRONTAL,
        /// <summary>
        /// MAX is 5, but LOW_SNR follows it with 6.
        /// </summary>
        FACE_QUALITY_MAX,
        FACE_QUALITY_LOW_SNR
    };
}
