using Microsoft.Win32.SafeHandles;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Token handle returned by LogonUser; closed with CloseHandle when released.
    /// </summary>
    public sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeTokenHandle() : base(true) { }

        protected override bool ReleaseHandle()
        {
            return WindowsAccountHelper.CloseHandle(handle);
        }
    }
}
