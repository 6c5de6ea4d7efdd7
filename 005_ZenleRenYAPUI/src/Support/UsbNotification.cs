using System;
using System.Runtime.InteropServices;

namespace ZenleRen.YAP.UI.Support
{
    /// <summary>
    /// WM_DEVICECHANGE registration and structures for USB device-interface arrival and removal.
    /// </summary>
    public static class UsbNotification
    {
        public const int DbtDevicearrival = 0x8000;
        public const int DbtDeviceremovecomplete = 0x8004;
        public const int DbtDevtypDeviceinterface = 5;
        public static readonly Guid GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_HDR
        {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_INTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid ClassGuid;
            public short dbcc_name;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        /// <summary>
        /// Asks Windows to send the window WM_DEVICECHANGE for USB device interfaces.
        /// </summary>
        public static IntPtr RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            var filter = new DEV_BROADCAST_INTERFACE
            {
                dbcc_devicetype = DbtDevtypDeviceinterface,
                ClassGuid = GuidDevinterfaceUSBDevice
            };
            filter.dbcc_size = Marshal.SizeOf(filter);
            IntPtr buffer = Marshal.AllocHGlobal(filter.dbcc_size);
            try
            {
                Marshal.StructureToPtr(filter, buffer, false);
                return RegisterDeviceNotification(windowHandle, buffer, 0);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
