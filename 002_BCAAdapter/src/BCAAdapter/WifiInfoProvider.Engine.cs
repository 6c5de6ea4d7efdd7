using BCAEngine;

namespace BCAAdapter
{
    public partial class WifiInfoProvider
    {
        internal WifiInfoProvider(Engine engine)
        {
            m_provider = new WifiInfoProviderHandle(engine);
            m_listener = new NativeResourceHolder(this);
        }

        /// <summary>
        /// No scan is ever started, so there is nothing native to stop.
        /// </summary>
        private void ReleaseNative()
        {
        }

        public unsafe WifiInfo GetConnectedWifiInfo()
        {
            ((Engine)Module1.Target(m_provider.op_MemberSelection())).Check();
            return Engine.Wifi();
        }
    }
}
