using System;
using ZenleRen.YAP.MLS;

namespace BCAAdapter
{
    /// <summary>
    /// The ServiceManager class is a .NET wrapper around the native MMIHelperLib
    /// </summary>
    public unsafe partial class ServiceManager : IDisposable
    {
        private MMIHelperLib* m_service_manager;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ServiceManager()
        {
            // Allocates 16 bytes natively. The constructor frees this allocation only if the
            // following call throws.
            MMIHelperLib* tmp = (MMIHelperLib*)Module1.@new(16ul);
            MMIHelperLib* result;
            bool success = false;
            try
            {
                // If the allocation came back null, the call is skipped and m_service_manager
                // stays null.
                result = (null != tmp) ? Module1.baw(tmp) : null;
                success = true;
            }
            finally
            {
                // success stays false only when the try block threw, so the allocation is not
                // leaked on that path.
                if (!success)
                {
                    Module1.delete(tmp);
                }
            }
            m_service_manager = result;
        }

        #region Dispose related

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseServiceManager();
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
        #endregion


    }
}
