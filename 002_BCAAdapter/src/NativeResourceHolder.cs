/*
 * Owns a native resource shared pointer; Dispose(true) calls OnDispose, Dispose(false) calls
 * OnFinalize.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

internal partial class NativeResourceHolder : IDisposable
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
		// Suppression runs only after OnDispose returns, so a throwing cleanup leaves finalization
		// registered.
		System.GC.SuppressFinalize(this);
	}

	unsafe private global::std.NativeResourceSharedPtr* m_sharedptr;
}
