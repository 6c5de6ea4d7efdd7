using System;
using System.Runtime.InteropServices;

namespace ZenleRen.YAP.UI.Support
{
    /// <summary>
    /// Power capability, power-setting notification and power-request calls of Windows.
    /// </summary>
    public static class PowerState
    {
        /// <summary>
        /// Native SYSTEM_POWER_CAPABILITIES (76 bytes); only AoAc (connected standby) is named.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEM_POWER_CAPABILITIES
        {
            // PowerButtonPresent .. WakeAlarmPresent
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Flags;
            [MarshalAs(UnmanagedType.U1)]
            public bool AoAc;
            // DiskSpinDown .. BatteriesAreShortTerm
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public byte[] MoreFlags;
            // BatteryScale[3] and the five wake states
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public uint[] BatteryScaleAndWakeStates;
        }

        /// <summary>
        /// Header of a PBT_POWERSETTINGCHANGE block; DataLength bytes of data follow it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POWERBROADCAST_SETTING
        {
            public Guid PowerSetting;
            public uint DataLength;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct POWER_REQUEST_CONTEXT
        {
            public uint Version;
            public uint Flags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string SimpleReasonString;
        }

        public enum PowerRequestType
        {
            PowerRequestDisplayRequired = 0,
            PowerRequestSystemRequired,
            PowerRequestAwayModeRequired,
            PowerRequestExecutionRequired
        }

        // Not readonly: it is passed by ref to RegisterPowerSettingNotification.
        public static Guid GUID_CONSOLE_DISPLAY_STATE = new Guid("6FE69556-704A-47A0-8F24-C28D936FDA47");

        [DllImport("powrprof.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetPwrCapabilities(out SYSTEM_POWER_CAPABILITIES lpSystemPowerCapabilities);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, int Flags);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr PowerCreateRequest(ref POWER_REQUEST_CONTEXT Context);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool PowerSetRequest(IntPtr PowerRequestHandle, PowerRequestType RequestType);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool PowerClearRequest(IntPtr PowerRequestHandle, PowerRequestType RequestType);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);
    }
}
