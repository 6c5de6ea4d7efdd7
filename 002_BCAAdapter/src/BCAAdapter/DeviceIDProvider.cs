/*
 * Holds a SecureProvider and the provisioning results for device-ID checks, and turns a byte
 * challenge into Base64 before verifying. Disposing this object also disposes the held provider.
 */
using System;
using System.Runtime.ExceptionServices;

namespace BCAAdapter
{
    public partial class DeviceIDProvider : IFactorProvider, IDisposable
    {

        private readonly SecureProvider m_provider = null;
        internal ProvisioningResults m_TokenInfo = null;

        public ProvisioningResults TokenInfo
        {
            get { return m_TokenInfo; }
        }

        public void NoOp()
        {

        }

        public bool VerifyDeviceId(byte[] challenge, string DeviceId)
        {
            // The bytes pass to the string-challenge overload as Base64; for example, {1, 2, 3}
            // becomes "AQID".
            return VerifyDeviceId(Convert.ToBase64String(challenge), DeviceId);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // The provider is released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                m_provider.Dispose();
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
