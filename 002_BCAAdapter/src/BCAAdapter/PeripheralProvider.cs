/*
 * Implements IFactorProvider over a native provider handle. Disposing through Dispose() passes
 * true, so the handle is released; a call with false does nothing to it.
 */
using System;

namespace BCAAdapter
{
    public partial class PeripheralProvider : IFactorProvider, IDisposable
    {
        // fields

        // Managed handles
        readonly PeripheralProviderNative m_provider;

        // dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_provider.Dispose();   
            }
        }

        public void Dispose()
        {
           Dispose(true);
           GC.SuppressFinalize(this);
        }
    }
}
