/*
 * Holds a native shared pointer to a FaceTemplate; Dispose(true) calls OnDispose, Dispose(false)
 * calls OnFinalize.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Intel.Pabe.Factor;

internal partial class FaceTemplateHandle : IDisposable
{
    [SpecialName]
    unsafe public FaceTemplate* op_MemberSelection()
    {
        // Reads the shared pointer's first field as the stored FaceTemplate pointer and returns it
        // without touching any reference count.
        return *(FaceTemplate**)m_sharedptr;
    }
    
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			this.OnDispose();
		}
		else
		{
			this.OnFinalize();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}

    unsafe private global::std._Ctype_sharedptr__Intel_Pabe_Factor_FaceTemplate__* m_sharedptr;
}
