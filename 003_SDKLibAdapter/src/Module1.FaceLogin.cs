/*
 * Wraps native SDK objects in disposable managed holders so that their lifetime follows the .NET
 * dispose pattern. SharedPointerWrapper reaches a FaceLogin pointer through a shared resource.
 * Each holder class owns one native callback pointer of a single type, handed in through its
 * constructor. Every holder follows the same path: Dispose() runs the release with disposing true
 * and then suppresses finalization, while the finalizer runs it with disposing false. Each release
 * passes the pointer to a type-specific Module1 routine and then to Module1.delete, and nulls the
 * field so that a later call does nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using std;
using ZenleRen.YAP.SDK;
using ZenleRen.YAP.SDKLibAdapter;

#region "FaceLogin"
internal partial class SharedPointerWrapper : IDisposable
{
    /// <summary>
    /// Pointer to the native shared resource; op_MemberSelection reads its first pointer-sized slot
    /// as the FaceLogin pointer.
    /// </summary>
    private unsafe SharedResource* m_sharedptr;

    /// <summary>
    /// Dereferences m_sharedptr once and returns the stored value as FaceLogin*, with no null
    /// check, so this must only be called while m_sharedptr points to a live resource.
    /// </summary>
    [SpecialName]
    public unsafe FaceLogin* op_MemberSelection()
    {
        return *(FaceLogin**) this.m_sharedptr;
    }

    /// <summary>
    /// Explicit disposal goes to ReleaseSharedResource and finalization goes to
    /// ReleaseSharedResourceOnFinalize. The attribute lets this method handle corrupted-state
    /// exceptions raised by native code, which the runtime would otherwise not deliver to managed
    /// handlers.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseSharedResource();
        }
        else
        {
            this.ReleaseSharedResourceOnFinalize();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        // Once resources are released explicitly, the finalizer has nothing left to do, so the
        // object is taken off the finalization queue.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Fallback for wrappers that are never disposed; it runs on the finalizer thread with
    /// disposing false.
    /// </summary>
    ~SharedPointerWrapper()
    {
        this.Dispose(false);
    }
}
#endregion
/// <summary>
/// Owns one LocalCreateTemplateCallback pointer and releases it on disposal, so the caller must not
/// release the same pointer separately.
/// </summary>
internal class LocalCreateTemplateCallbackHolder : IDisposable
{
    private unsafe LocalCreateTemplateCallback* m_ptr;

    public unsafe LocalCreateTemplateCallbackHolder(LocalCreateTemplateCallback* ptr)
    {
        this.m_ptr = ptr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseCallback();
        }
        else
        {
            this.ReleaseCallbackOnFinalize();
        }
    }

    /// <summary>
    /// Returns the raw pointer without giving up ownership; it becomes null after disposal, so
    /// callers must not keep it past Dispose.
    /// </summary>
    public unsafe LocalCreateTemplateCallback* Get()
    {
        return this.m_ptr;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~LocalCreateTemplateCallbackHolder()
    {
        this.Dispose(false);
    }

    /// <summary>
    /// Passes the pointer to Module1.auw and then to Module1.delete. Setting m_ptr to null
    /// afterwards turns a repeated Dispose or a later finalizer run into a no-op.
    /// </summary>
    private unsafe void ReleaseCallback()
    {
        LocalCreateTemplateCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.auw(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }

    /// <summary>
    /// Same steps as ReleaseCallback, reached when the finalizer rather than Dispose triggers the
    /// release.
    /// </summary>
    private unsafe void ReleaseCallbackOnFinalize()
    {
        LocalCreateTemplateCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.auw(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }
}

/// <summary>
/// Same ownership scheme as LocalCreateTemplateCallbackHolder, but it releases through Module1.avd
/// before Module1.delete.
/// </summary>
internal class LocalEnrollCallbackHolder : IDisposable
{
    private unsafe LocalEnrollCallback* m_ptr;
    public unsafe LocalEnrollCallbackHolder(LocalEnrollCallback* ptr)
    {
        this.m_ptr = ptr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseCallback();
        }
        else
        {
            this.ReleaseCallbackOnFinalize();
        }
    }

    public unsafe LocalEnrollCallback* Get()
    {
        return this.m_ptr;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~LocalEnrollCallbackHolder()
    {
        this.Dispose(false);
    }

    private unsafe void ReleaseCallback()
    {
        LocalEnrollCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avd(s);
            Module1.delete((void*) s);
        }
        // Nulling the field is what keeps a second Dispose from handing the same pointer to
        // Module1.delete twice.
        this.m_ptr = null;
    }

    private unsafe void ReleaseCallbackOnFinalize()
    {
        LocalEnrollCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avd(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }
}

/// <summary>
/// Same ownership scheme for a FrameCallback pointer, released through Module1.avi and then
/// Module1.delete.
/// </summary>
internal class FrameCallbackHolder : IDisposable
{
    private unsafe FrameCallback* m_ptr;
    public unsafe FrameCallbackHolder(FrameCallback* ptr)
    {
        this.m_ptr = ptr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseCallback();
        }
        else
        {
            this.ReleaseCallbackOnFinalize();
        }
    }

    public unsafe FrameCallback* Get()
    {
        return this.m_ptr;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~FrameCallbackHolder()
    {
        this.Dispose(false);
    }

    private unsafe void ReleaseCallback()
    {
        FrameCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avi(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }

    private unsafe void ReleaseCallbackOnFinalize()
    {
        FrameCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avi(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }
}

/// <summary>
/// Same ownership scheme for a LocalMatchCallback pointer, released through Module1.avn and then
/// Module1.delete.
/// </summary>
internal class LocalMatchCallbackHolder : IDisposable
{
    private unsafe LocalMatchCallback* m_ptr;
    public unsafe LocalMatchCallbackHolder(LocalMatchCallback* ptr)
    {
        this.m_ptr = ptr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseCallback();
        }
        else
        {
            this.ReleaseCallbackOnFinalize();
        }
    }

    public unsafe LocalMatchCallback* Get()
    {
        return this.m_ptr;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~LocalMatchCallbackHolder()
    {
        this.Dispose(false);
    }

    private unsafe void ReleaseCallback()
    {
        LocalMatchCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avn(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }

    private unsafe void ReleaseCallbackOnFinalize()
    {
        LocalMatchCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avn(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }
}

/// <summary>
/// Same scheme for a RemoteEnrollCallback pointer, released through Module1.avt. It has no Get
/// accessor, so the pointer is reachable only inside the holder.
/// </summary>
internal class RemoteEnrollCallbackHolder : IDisposable
{
    private unsafe RemoteEnrollCallback* m_ptr;

    public unsafe RemoteEnrollCallbackHolder(RemoteEnrollCallback* ptr)
    {
        this.m_ptr = ptr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseCallback();
        }
        else
        {
            this.ReleaseCallbackOnFinalize();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~RemoteEnrollCallbackHolder()
    {
        this.Dispose(false);
    }

    private unsafe void ReleaseCallback()
    {
        RemoteEnrollCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avt(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }

    private unsafe void ReleaseCallbackOnFinalize()
    {
        RemoteEnrollCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avt(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }
}

/// <summary>
/// Same scheme for a RemoteMatchCallback pointer, released through Module1.avx; like the remote
/// enroll holder, it exposes no Get accessor.
/// </summary>
internal class RemoteMatchCallbackHolder : IDisposable
{
    private unsafe RemoteMatchCallback* m_ptr;
    public unsafe RemoteMatchCallbackHolder(RemoteMatchCallback* ptr)
    {
        this.m_ptr = ptr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseCallback();
        }
        else
        {
            this.ReleaseCallbackOnFinalize();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~RemoteMatchCallbackHolder()
    {
        this.Dispose(false);
    }

    private unsafe void ReleaseCallback()
    {
        RemoteMatchCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avx(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }

    private unsafe void ReleaseCallbackOnFinalize()
    {
        RemoteMatchCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.avx(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }
}

/// <summary>
/// Same scheme for a GetWindowsUsersCallback pointer, released through Module1.awg and then
/// Module1.delete.
/// </summary>
internal class GetWindowsUsersCallbackHolder : IDisposable
{
    private unsafe GetWindowsUsersCallback* m_ptr;

    public unsafe GetWindowsUsersCallbackHolder(GetWindowsUsersCallback* ptr)
    {
        this.m_ptr = ptr;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseCallback();
        }
        else
        {
            this.ReleaseCallbackOnFinalize();
        }
    }

    public unsafe GetWindowsUsersCallback* Get()
    {
        return this.m_ptr;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~GetWindowsUsersCallbackHolder()
    {
        this.Dispose(false);
    }

    private unsafe void ReleaseCallback()
    {
        GetWindowsUsersCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.awg(s);
            Module1.delete((void*) s);
        }
        // After this line the holder owns nothing, and Get returns null from then on.
        this.m_ptr = null;
    }

    private unsafe void ReleaseCallbackOnFinalize()
    {
        GetWindowsUsersCallback* s = this.m_ptr;
        if (s != null)
        {
            Module1.awg(s);
            Module1.delete((void*) s);
        }
        this.m_ptr = null;
    }
}
