/*
 * Owns a native policy handle and frees it on disposal. Dispose() calls Dispose(true), which
 * disposes the handle; a call with false releases nothing.
 */
using System;

namespace BCAAdapter
{
    public partial class BCAPolicy : IDisposable
    {
        // Fields
        // Managed handles
        readonly internal BcaPolicyNative m_policy;

        // dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_policy.Dispose();   
            }
        }

        public void Dispose()
        {
           Dispose(true);
           GC.SuppressFinalize(this);
        }
    }
}
