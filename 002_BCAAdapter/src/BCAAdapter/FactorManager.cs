/*
 * Holds a native factor manager handle. Dispose() forwards to Dispose(true), which disposes that
 * handle; Dispose(false) leaves the handle untouched, and no flag tracks repeated calls.
 */
using System;

namespace BCAAdapter
{
    public partial class FactorManager : IDisposable
    {
        // fields
        // Managed handles
        readonly FactorManagerNative m_manager;

        // dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_manager.Dispose();   
            }
        }

        public void Dispose()
        {
           Dispose(true);
           GC.SuppressFinalize(this);
        }
    }
}
