// Stands in for the native face/biometrics engine and camera: the native objects, shared_ptrs,
// frame listeners and Module1 helpers that the wrapper's decompiled files hold. Each native object
// is a block whose first field is a GC handle to the managed engine part doing the work.
using System;
using System.Runtime.InteropServices;

namespace std
{
    internal unsafe struct _Ctype_sharedptr__Intel_Pabe_Factor_FaceProvider__ { public Intel.Pabe.Factor.FaceProvider* _Ptr; public void* _Rep; }
    internal unsafe struct _Ctype_sharedptr__Intel_Pabe_Factor_FaceTemplate__ { public Intel.Pabe.Factor.FaceTemplate* _Ptr; public void* _Rep; }
    internal unsafe struct _Ctype_sharedptr__Intel_Pabe_Factor_WifiInfoProvider__ { public Intel.Pabe.Factor.WifiInfoProvider* _Ptr; public void* _Rep; }
    internal unsafe struct NativeResourceSharedPtr { public void* _Ptr; public void* _Rep; }
}

namespace Intel.Pabe.Factor
{
    internal struct FaceProvider { public IntPtr engine; }
    internal struct FaceTemplate { public IntPtr engine; }
    internal struct WifiInfoProvider { public IntPtr engine; }
}

namespace ZenleRen.YAP.MLS
{
    internal struct MMIHelperLib { public long state; public long reserved; }
}

namespace msclr.interop
{
    internal abstract class context_node_base { }
}

namespace BCAAdapter
{
    /// Native listeners hold the managed FaceProvider and hand it the frames the camera raises.
    internal unsafe struct PreviewFrameListener
    {
        public IntPtr provider;
        internal static void Deliver(IntPtr p, FaceFrame f) { ((FaceProvider)Module1.Target((void*)p)).SendPreviewFrame(f); }
        internal static void Fail(IntPtr p, PabeWrapperException e) { ((FaceProvider)Module1.Target((void*)p)).SendPreviewFrameError(e); }
    }

    internal unsafe struct CaptureFrameListener
    {
        public IntPtr provider;
        internal static void Deliver(IntPtr p, FaceFrame f) { ((FaceProvider)Module1.Target((void*)p)).SendCaptureFrame(f); }
        internal static void Fail(IntPtr p, PabeWrapperException e) { ((FaceProvider)Module1.Target((void*)p)).SendCaptureFrameError(e); }
    }
}

internal static unsafe class Module1
{
    internal static void* @new(ulong size) { return (void*)Marshal.AllocHGlobal((IntPtr)(long)size); }

    internal static void delete(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }

    internal static ZenleRen.YAP.MLS.MMIHelperLib* baw(ZenleRen.YAP.MLS.MMIHelperLib* p)
    {
        *p = default(ZenleRen.YAP.MLS.MMIHelperLib);
        return p;
    }

    /// A native object whose first field is a GC handle to o.
    internal static void* Box(object o)
    {
        IntPtr* p = (IntPtr*)@new(8);
        *p = GCHandle.ToIntPtr(GCHandle.Alloc(o));
        return p;
    }

    internal static object Target(void* p) { return GCHandle.FromIntPtr(*(IntPtr*)p).Target; }

    internal static void Free(void* p)
    {
        if (p == null) return;
        GCHandle.FromIntPtr(*(IntPtr*)p).Free();
        delete(p);
    }

    /// A shared_ptr { object*, control block } owning a new native object for o.
    internal static void* Share(object o)
    {
        void** sp = (void**)@new(16);
        sp[0] = Box(o);
        sp[1] = null;
        return sp;
    }

    internal static void Unshare(void* sp)
    {
        if (sp == null) return;
        Free(*(void**)sp);
        delete(sp);
    }
}
