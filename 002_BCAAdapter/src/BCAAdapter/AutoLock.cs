using System;
using System.Threading;

namespace BCAAdapter
{
    /// <summary>
    /// Takes a monitor lock on construction and releases it on Dispose, for use with a using block.
    /// It must be disposed on the thread that created it, since Monitor.Exit requires the owning
    /// thread.
    /// </summary>
    class AutoLock : IDisposable
    {
        //Can be null
        private object m_pObject;


        public AutoLock(object pObject)
        {
            m_pObject = pObject;
            // A null object means no lock is taken and Dispose releases nothing.
            if (null != m_pObject)
            {
                Monitor.Enter(m_pObject);
            }
        }

        private void Release()
        {
            if (null != m_pObject)
            {
                Monitor.Exit(m_pObject);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != m_pObject)
                {
                    Monitor.Exit(m_pObject);
                }
                // free other managed objects that implement
                // IDisposable only
            }

            // release any unmanaged objects
            // set the object references to null
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
