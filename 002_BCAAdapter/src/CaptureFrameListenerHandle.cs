/*
 * Wraps a raw native capture-listener pointer in a disposable object; Dispose(true) calls
 * OnDispose, while Dispose(false) calls OnFinalize.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

internal partial class CaptureFrameListenerHandle : IDisposable
{
	unsafe public CaptureFrameListenerHandle(BCAAdapter.CaptureFrameListener* ptr)
	{
		this.m_ptr = ptr;
	}

	unsafe public BCAAdapter.CaptureFrameListener* Get()
	{
		return this.m_ptr;
	}

	unsafe public void Reset()
	{
		// Passes zero as the pointer value to the Reset overload.
		Reset(0L);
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
		// Finalization is suppressed only after cleanup returns, so if OnDispose throws, the
		// object stays registered for finalization.
		System.GC.SuppressFinalize(this);
	}

	unsafe private BCAAdapter.CaptureFrameListener* m_ptr;
}
