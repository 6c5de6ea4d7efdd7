using System;
using BCAEngine;

namespace BCAAdapter
{
    /// <summary>
    /// Carries the engine's numeric error code beside the message, so callers can branch on the
    /// code rather than the text.
    /// </summary>
    public class PabeWrapperException : Exception
    {
        private readonly uint m_error;

        public PabeWrapperException(uint error, string message) : base(message) { m_error = error; }

        public uint GetError() { return m_error; }

        /// <summary>
        /// Errors that leave the engine unusable until it is restarted and its objects remade.
        /// </summary>
        public static bool IsARestartRequiredCode(uint error) { return error == Engine.NotRunning; }

        /// <summary>
        /// When true, callers must restart the engine and remake every object made from the old
        /// one.
        /// </summary>
        public bool IsThisARestartRequiredException() { return IsARestartRequiredCode(m_error); }

        /// <summary>
        /// Device id provider errors occupy 0x4000 to 0x40FF.
        /// </summary>
        public bool IsDeviceIdError() { return (m_error & 0xFFFFFF00) == 0x4000; }
    }

    /// <summary>
    /// Callback feedback codes are compared against these numbers, so the values must not change.
    /// </summary>
    public enum PabeWrapperError : uint
    {
        PABE_WRAPPER_ERROR_CAMERA_BUSY = 0x1701,
        PABE_WRAPPER_ERROR_CAMERA_ARGUMENT = 0x1702,
        PABE_WRAPPER_ERROR_CAMERA_INVALID_DATA = 0x1703,
        PABE_WRAPPER_ERROR_CAMERA_INVALID_STATE = 0x1704,
        PABE_WRAPPER_ERROR_CAMERA_CAPTURE = 0x1705,
        /// <summary>
        /// The service client treats this code on a failed remote match as a per-frame notice and
        /// raises no error for it.
        /// </summary>
        PABE_WRAPPER_ERROR_CAMERA_CAPTURE_BLINK_OCCURRED = 0x1706,
    }

    public interface IFactorProvider { }

    public class BCAToken { public string data; public DeviceType type; }

    public class BCAHardwareProvision { public string b64Data; public uint session; }

    public class ProvisioningResults { public string url; public string deviceId; public DeviceType type; }

    public class DeviceBrowserInfo { public string name; public string version; }

    public static class BCAMain
    {
        /// <summary>
        /// Pairs with Deinit; objects made before Deinit keep the old engine, and their checks fail
        /// afterwards.
        /// </summary>
        public static void Init(string installPath, IntPtr serviceHandle) { Engine.Start(); }

        public static void Deinit() { Engine.Stop(); }
    }

    /// <summary>
    /// Managed handle of a native engine object; Dispose lets the object go.
    /// </summary>
    internal class NativeHandle<T> : IDisposable where T : class
    {
        internal T Obj;

        internal NativeHandle(T obj) { Obj = obj; }

        /// <summary>
        /// Dispose only drops the reference; any later use of Obj throws NullReferenceException.
        /// </summary>
        public void Dispose() { Obj = null; }
    }

    internal sealed class FactorManagerNative : NativeHandle<Engine> { internal FactorManagerNative(Engine e) : base(e) { } }
    internal sealed class SecureProvider : NativeHandle<Engine> { internal SecureProvider(Engine e) : base(e) { } }
    internal sealed class PeripheralProviderNative : NativeHandle<Engine> { internal PeripheralProviderNative(Engine e) : base(e) { } }
    internal sealed class PolicyEngineNative : NativeHandle<UserPolicies> { internal PolicyEngineNative(UserPolicies u) : base(u) { } }
    internal sealed class PolicyEngineListener : NativeHandle<PolicyEngine> { internal PolicyEngineListener(PolicyEngine p) : base(p) { } }
    internal sealed class BcaPolicyNative : NativeHandle<Policy> { internal BcaPolicyNative(Policy p) : base(p) { } }
    /// <summary>
    /// A peripheral device is kept as a Policy with only Name and Uas set.
    /// </summary>
    internal sealed class PeripheralDeviceNative : NativeHandle<Policy> { internal PeripheralDeviceNative(Policy d) : base(d) { } }
    internal sealed class PeripheralTokenNative : NativeHandle<object> { internal PeripheralTokenNative(object o) : base(o) { } }
    internal sealed class UserFeedbackNative : NativeHandle<object> { internal UserFeedbackNative(object o) : base(o) { } }
}
