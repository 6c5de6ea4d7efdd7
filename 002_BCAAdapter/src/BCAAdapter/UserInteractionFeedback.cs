/*
 * Holds a native user feedback handle and frees it when Dispose() runs. Dispose(bool) disposes the
 * handle only for true and does nothing otherwise.
 */
using System;

namespace BCAAdapter
{
    public class UserInteractionFeedback : IDisposable
    {
        // fields
        // Managed handles
        readonly UserFeedbackNative m_native;

        // dispose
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
