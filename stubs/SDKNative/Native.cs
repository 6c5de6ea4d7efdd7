// Stands in for the native FaceLogin client SDK, built as Zenleren.TrueKey.SDKLib.dll beside 003 (the
// file the login window verifies): the shared resource, callback objects and error struct that 003's
// decompiled files touch. FaceLogin reaches the service over Thrift (003's FaceLogin.ServiceClient.cs), so no
// native object is ever allocated; the holders keep null. The Module1 helpers are in Module1.cs.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Zenleren.TrueKey.SDKLibAdapter")]

namespace std
{
    /// <summary>First field is the FaceLogin object pointer.</summary>
    internal struct SharedResource { public IntPtr faceLogin; }
}

namespace ZenleRen.YAP.SDK
{
    internal struct SDK_LoggedInWindowsUser { public bool fingerprintAvailable; }
    /// <summary>Native error: source, code and a UTF-16 description.</summary>
    internal struct SDK_ERROR { public int source; public int code; public IntPtr description; }
    internal struct LocalCreateTemplateCallback { }
    internal struct LocalEnrollCallback { }
    internal struct FrameCallback { }
    internal struct LocalMatchCallback { }
    internal struct RemoteEnrollCallback { }
    internal struct RemoteMatchCallback { }
    internal struct GetWindowsUsersCallback { }
}

namespace ZenleRen.YAP.SDKLibAdapter
{
    /// <summary>Native remote match context; FaceLogin.RemoteMatch takes it by pointer.</summary>
    public struct RemoteMatchContext { }
}
