/*
 * Holds a native shared pointer to a WifiInfoProvider; Dispose(true) calls OnDispose,
 * Dispose(false) calls OnFinalize.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

internal partial class WifiInfoProviderHandle : IDisposable
{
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

	[SpecialName]
	unsafe public Intel.Pabe.Factor.WifiInfoProvider* op_MemberSelection()
	{
		// Reads the shared pointer's first field as the stored provider pointer and returns it
		// without touching any reference count.
		return *(Intel.Pabe.Factor.WifiInfoProvider**)m_sharedptr;
	}

	unsafe private global::std._Ctype_sharedptr__Intel_Pabe_Factor_WifiInfoProvider__* m_sharedptr;
}
