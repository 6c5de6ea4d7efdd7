/*
 * Holds a native shared pointer to a FaceProvider and exposes the raw object through
 * op_MemberSelection; Dispose(true) calls OnDispose and Dispose(false) calls OnFinalize.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Intel.Pabe.Factor;

internal partial class FaceProviderHandle : IDisposable
{
	[SpecialName]
	unsafe public FaceProvider* op_MemberSelection()
	{
		// Reads the shared pointer's first field as the stored FaceProvider pointer and returns it
		// without touching any reference count.
		return *(FaceProvider**)this.m_sharedptr;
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
	
	unsafe private global::std._Ctype_sharedptr__Intel_Pabe_Factor_FaceProvider__* m_sharedptr;
}
