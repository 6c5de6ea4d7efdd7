/*
 * Turns Wi-Fi scan results and scan errors into .NET events and owns the native handles behind
 * them. The internal Raise methods fire the events. Disposal runs Cleanup, then disposes the
 * listener and last the provider handle.
 */
using System;

namespace BCAAdapter
{
    public partial class WifiInfoProvider : IFactorProvider, IDisposable
    {
        // delegates
        public delegate void ScanResults( WifiNetworks results);
        public event ScanResults OnDeviceScanResults;

        public delegate void ScanResultsError( PabeWrapperException Ex);
        public event ScanResultsError OnDeviceScanResultsError;

        // fields
        // Managed handles
        readonly WifiInfoProviderHandle m_provider;
        readonly NativeResourceHolder m_listener;
        bool m_isDisposed;

        // delegate dispatchers (raisers)
        internal void RaiseOnDeviceScanResults(WifiNetworks results)
        {
            // Reading the event into a local first keeps a handler removed between the null check
            // and the call from causing a null reference.
            ScanResults raiser = OnDeviceScanResults;

            if (raiser != null)
            {
                raiser(results);
            }
        }

        internal void RaiseOnDeviceScanResultsError(PabeWrapperException Ex)
        {
            ScanResultsError raiser = OnDeviceScanResultsError;

            if (raiser != null)
            {
                raiser(Ex);
            }
        }

        private void Cleanup()
        {
            // The flag lets ReleaseNative run at most once through this path, even if Dispose() is
            // called repeatedly.
            if (!m_isDisposed)
            {
                ReleaseNative();
                m_isDisposed = true;
            }
        }

        // dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The nested try/finally blocks still dispose the listener and the provider handle
                // if Cleanup or the listener's Dispose throws.
                try
                {
                    Cleanup();
                }
                finally
                {
                    try
                    {
                        m_listener.Dispose();
                    }
                    finally
                    {
                        m_provider.Dispose();
                    }
                }
            }
            else
            {
                // With false, ReleaseNative runs directly, skipping the m_isDisposed guard, and
                // the listener and provider handles are left alone.
                ReleaseNative();
            }
        }

        public void Dispose()
        {
           Dispose(true);
           GC.SuppressFinalize(this);
        }
    }
}
