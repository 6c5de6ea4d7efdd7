/*
 * Copies a managed string into HGlobal memory as a null-terminated UTF-16 buffer and hands the
 * native pointer back through _to_object. Disposing frees that buffer.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr
{
	namespace interop
	{
		internal class UnmanagedString : context_node_base, IDisposable
		{
			public unsafe UnmanagedString(char** _to_object, string _from_object)
			{
				// A null source string yields IntPtr.Zero, which Release then skips.
				IntPtr ip = Marshal.StringToHGlobalUni(_from_object);
				this._ip = ip;
				*_to_object = (char*)ip.ToPointer();
			}

			private void Release()
			{
				if (_ip != IntPtr.Zero)
					Marshal.FreeHGlobal(_ip);
			}

			[HandleProcessCorruptedStateExceptions]
			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				this.Release();
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private IntPtr _ip;
		}
	}
}
