using System.Runtime.InteropServices;

namespace InputPanelConfigurationLib
{
    /// <summary>
    /// COM IInputPanelConfiguration (Windows 8 touch keyboard focus tracking).
    /// </summary>
    [ComImport]
    [Guid("41C81592-514C-48BD-A22E-E6AF638521A6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface InputPanelConfiguration
    {
        void EnableFocusTracking();
    }
}
