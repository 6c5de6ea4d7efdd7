using System;
using System.Runtime.ExceptionServices;

namespace BCAAdapter
{
    /// <summary>
    /// The DataVaultCommandProvider class is a singleton provider of data vault commands
    /// </summary>
    public unsafe partial class DataVaultCommandProvider : IDisposable
    {
        /// <summary>
        /// This is separate from instance_. Instance neither reads nor writes it.
        /// </summary>
        private static DataVaultCommandProvider s_staticDataMember;

        private bool m_initialized = false;

        /// <summary>
        /// The instance of the DataVaultCommandProvider itself
        /// </summary>
        private static DataVaultCommandProvider instance_ = null;
        private static object lockObj_ = new object();

        /// <summary>
        /// Access to the DataVaultCommandProvider.
        /// This is the only access to the class.
        /// </summary>
        public static DataVaultCommandProvider Instance
        {
            get
            {
                // Creation is done under lockObj_, so concurrent callers get the same instance.
                using (new AutoLock(lockObj_))
                {
                    if (null == instance_)
                    {
                        instance_ = new DataVaultCommandProvider();
                    }
                    return instance_;
                }
            }
        }

        #region Static data property

        /// <summary>
        /// Gets or sets the static data member
        /// </summary>
        public static DataVaultCommandProvider Static_Data_Member_Property
        {
            get
            {
                return DataVaultCommandProvider.s_staticDataMember;
            }
            set
            {
                DataVaultCommandProvider.s_staticDataMember = value;
            }
        }

        #endregion

        /// <summary>
        /// This attribute lets the catch below also intercept corrupted-state exceptions, such as
        /// access violations raised by native code in Uninit.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void Cleanup()
        {
            if (m_initialized)
            {
                try
                {
                    Uninit();
                }
                catch (Exception)
                {
                    // Ignore any exception.
                }

                // Reset so a repeated Cleanup does not call Uninit a second time.
                m_initialized = false;
            }
            // Clearing instance_ under the same lock the getter uses means the next Instance
            // access builds a fresh provider.
            using (new AutoLock(lockObj_))
            {
                instance_ = null;
            }
        }

        private DataVaultCommandProvider(DataVaultCommandProvider other)
        {
            m_initialized = false;
        }

        /// <summary>
        /// Private, so instances come only through Instance.
        /// </summary>
        private DataVaultCommandProvider()
        {
            m_initialized = false;
        }

        #region Dispose related

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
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
