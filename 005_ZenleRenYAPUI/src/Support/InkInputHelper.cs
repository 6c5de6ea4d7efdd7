using System;
using System.Reflection;
using System.Windows.Input;

namespace ZenleRen.YAP.UI.Support
{
    public static class InkInputHelper
    {
        /// <summary>
        /// Turns off WPF's tablet (stylus) support by removing every tablet device from its
        /// stylus logic, so touch input reaches the window as plain mouse input.
        /// </summary>
        public static void DisableWPFTabletSupport()
        {
            TabletDeviceCollection devices = Tablet.TabletDevices;
            if (devices.Count == 0)
            {
                return;
            }

            object stylusLogic = typeof(InputManager).InvokeMember("StylusLogic",
                BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, InputManager.Current, null);
            if (stylusLogic == null)
            {
                return;
            }

            Type stylusLogicType = stylusLogic.GetType();
            while (devices.Count > 0)
            {
                stylusLogicType.InvokeMember("OnTabletRemoved",
                    BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null, stylusLogic, new object[] { (uint)0 });
            }
        }
    }
}
