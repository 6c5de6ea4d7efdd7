// Construction and release of the native objects the handle classes own.

internal unsafe partial class FaceProviderHandle
{
	/// <summary>
	/// Each handle holds one share of the object; OnDispose gives it back.
	/// </summary>
	internal FaceProviderHandle(object engine) { this.m_sharedptr = (global::std._Ctype_sharedptr__Intel_Pabe_Factor_FaceProvider__*)Module1.Share(engine); }

	/// <summary>
	/// Cleared after the share is given back, so the same share is never returned twice.
	/// </summary>
	private void OnDispose() { Module1.Unshare(this.m_sharedptr); this.m_sharedptr = null; }

	/// <summary>
	/// The finalizer does the same release for handles that were never disposed.
	/// </summary>
	private void OnFinalize() { OnDispose(); }
}

internal unsafe partial class FaceTemplateHandle
{
	internal FaceTemplateHandle(object engine) { this.m_sharedptr = (global::std._Ctype_sharedptr__Intel_Pabe_Factor_FaceTemplate__*)Module1.Share(engine); }

	private void OnDispose() { Module1.Unshare(this.m_sharedptr); this.m_sharedptr = null; }

	private void OnFinalize() { OnDispose(); }
}

internal unsafe partial class WifiInfoProviderHandle
{
	internal WifiInfoProviderHandle(object engine) { this.m_sharedptr = (global::std._Ctype_sharedptr__Intel_Pabe_Factor_WifiInfoProvider__*)Module1.Share(engine); }

	private void OnDispose() { Module1.Unshare(this.m_sharedptr); this.m_sharedptr = null; }

	private void OnFinalize() { OnDispose(); }
}

internal unsafe partial class NativeResourceHolder
{
	internal NativeResourceHolder(object resource) { this.m_sharedptr = (global::std.NativeResourceSharedPtr*)Module1.Share(resource); }

	private void OnDispose() { Module1.Unshare(this.m_sharedptr); this.m_sharedptr = null; }

	private void OnFinalize() { OnDispose(); }
}

internal unsafe partial class CaptureFrameListenerHandle
{
	/// <summary>
	/// The old listener is freed first, so ptr must not be the current pointer; Reset(0) leaves no
	/// listener.
	/// </summary>
	public void Reset(long ptr) { Module1.Free(this.m_ptr); this.m_ptr = (BCAAdapter.CaptureFrameListener*)ptr; }

	private void OnDispose() { Reset(0L); }

	private void OnFinalize() { Reset(0L); }
}

internal unsafe partial class PreviewFrameListenerHandle
{
	public void Reset(long ptr) { Module1.Free(this.m_ptr); this.m_ptr = (BCAAdapter.PreviewFrameListener*)ptr; }

	private void OnDispose() { Reset(0L); }

	private void OnFinalize() { Reset(0L); }
}
