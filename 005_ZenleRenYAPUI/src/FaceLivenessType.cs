using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using Microsoft.Win32;

using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.UI.IPC;

using NLog;

namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// Type of authentication may be needed.
    /// </summary>
    public enum FaceLivenessType {
        /// <summary>
        /// Numeric values are explicit, so changing one alters any stored or exchanged integer.
        /// </summary>
        None = 0,   // No need to do the face liveness check.
        Blink = 1,  // The face liveness is Blink.
        Blink_Strict = 2, //  The face liveness is Blink Strict.
        Passive = 3, // The face liveness is Passive.
        Pose = 4 // The face liveness is Pose.
    }
}
