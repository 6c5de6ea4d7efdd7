/*
 * Wraps a native peripheral token handle that is released only through Dispose(bool) with true,
 * which Dispose() passes before suppressing finalization for this object.
 */
using System;

namespace BCAAdapter
{
    public class IPeripheralDeviceToken : IDisposable
    {
        // fields
        // Managed handles
        readonly PeripheralTokenNative m_native;

        // Dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_native.Dispose();   
            }
        }

        public void Dispose()
        {
           Dispose(true);
           GC.SuppressFinalize(this);
        }
    }
}
