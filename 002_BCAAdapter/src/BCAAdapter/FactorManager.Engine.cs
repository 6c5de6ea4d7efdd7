using BCAEngine;

namespace BCAAdapter
{
    public partial class FactorManager
    {
        public FactorManager()
        {
            // Binds to the engine running now; providers made later all use this engine.
            m_manager = new FactorManagerNative(Engine.Running());
        }

        internal Engine Engine
        {
            get { return m_manager.Obj.Check(); }
        }

        public FaceProvider GetDefaultFaceProvider() { return new FaceProvider(new Camera(Engine)); }
        public DeviceIDProvider GetDefaultDeviceIDProvider() { return new DeviceIDProvider(Engine); }
        public WifiInfoProvider GetDefaultWifiInfoProvider() { return new WifiInfoProvider(Engine); }
        public PeripheralProvider GetDefaultPeripheralProvider() { return new PeripheralProvider(Engine); }

        /// <summary>
        /// Frames and device info carry attestations signed by the device id provider's secret.
        /// </summary>
        public void SetAttestationProvider(DeviceIDProvider provider)
        {
            // Only whether a provider is given matters here; which one is passed makes no
            // difference.
            Engine.Attesting = provider != null;
        }
    }
}
