namespace ZenleRen.YAP.Service.RPC
{
    /// <summary>
    /// Values start at 1 and are explicit, so 0 never names an operation.
    /// </summary>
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
        START_ENROLL_PREVIEW = 10,
        STOP_ENROLL_PREVIEW = 11,
        ASYNC_CREATE_TEMPLATE = 12,
        ASYNC_ENROLL_USER = 13,
        START_ENDROLL_THROUGH_CLAIM_TOKEN = 14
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
    /// <summary>
    /// Invoke carries a successful result and Error a failure; the parameter type is agreed per
    /// caller.
    /// </summary>
    public interface ICallback
    {
        void Invoke(object parameter);
        void Error(object parameter);
    }
}
