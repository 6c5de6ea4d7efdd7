/*
 * Operation codes and preview kinds passed between clients and the service, plus ICallback, whose
 * Invoke and Error each take an untyped object.
 */
namespace ZenleRen.YAP.Service.RPC
{
    public enum Operation
    {
        START_PREVIEW = 1,
        STOP_PREVIEW = 2,
        CREATE_TEMPLATE = 3,
        ENROLL = 4,
        START_OBFUSCATED_PREVIEW = 5,
        START_DOTS_PREVIEW = 6,
        START_OBFUSCATED_DOTS_PREVIEW = 7,
        START_OPERATION = 8,
        STOP_OPERATION = 9,
        // The local enroll dispatcher's names for the values clients send.
        START_ENROLL_PREVIEW = START_PREVIEW,
        STOP_ENROLL_PREVIEW = STOP_PREVIEW,
        ASYNC_CREATE_TEMPLATE = CREATE_TEMPLATE,
        ASYNC_ENROLL_USER = ENROLL,
        START_ENDROLL_THROUGH_CLAIM_TOKEN = START_OBFUSCATED_PREVIEW
    }
    public enum PreviewTypes
    {
        Normal = 1,
        Obfuscated = 2,
        Dots = 3,
        ObfuscatedDots = 4
    }
}
namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    public interface ICallback
    {
        void Invoke(object parameter);
        void Error(object parameter);
    }
}
