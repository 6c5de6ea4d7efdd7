// Stands in for the Module1 helpers over the native FaceLogin client SDK (Native.cs), compiled into
// 003: the native error turned into an ERROR, and callback destructors with nothing to release.
using System;
using ZenleRen.YAP.SDK;
using ZenleRen.YAP.SDKLibAdapter;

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
