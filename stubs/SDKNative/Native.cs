// Stands in for the native side of the FaceLogin client SDK: the shared resource, callback objects,
// error struct and Module1 helpers that 003's decompiled files touch. FaceLogin reaches the service
// over Thrift (003's FaceLogin.2.cs), so no native object is ever allocated; the holders keep null.
using System;
using ZenleRen.YAP.SDK;
using ZenleRen.YAP.SDKLibAdapter;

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

internal partial class Module1
{
    internal static unsafe ERROR awp(void* error)
    {
        SDK_ERROR* e = (SDK_ERROR*)error;
        return new ERROR { source = (ErrorSource)e->source, code = e->code, description = System.Runtime.InteropServices.Marshal.PtrToStringUni(e->description) };
    }

    // Callback destructors: a callback holds nothing of its own to release.
    internal static unsafe void auw(LocalCreateTemplateCallback* p) { }
    internal static unsafe void avd(LocalEnrollCallback* p) { }
    internal static unsafe void avi(FrameCallback* p) { }
    internal static unsafe void avn(LocalMatchCallback* p) { }
    internal static unsafe void avt(RemoteEnrollCallback* p) { }
    internal static unsafe void avx(RemoteMatchCallback* p) { }
    internal static unsafe void awg(GetWindowsUsersCallback* p) { }

    internal static unsafe void delete(void* p)
    {
        System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)p);
    }
}
