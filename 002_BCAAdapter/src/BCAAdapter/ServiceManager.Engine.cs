using BCAEngine;

namespace BCAAdapter
{
    public unsafe partial class ServiceManager
    {
        private void ReleaseServiceManager()
        {
            Module1.delete(m_service_manager);
            // Cleared so the field no longer points at the freed object.
            m_service_manager = null;
        }

        public bool IsBCAServiceRunning()
        {
            // Running means an engine is current in this process; nothing else is probed.
            return Engine.Current != null;
        }

        public void StartBCAService()
        {
            Engine.Start();
        }
    }
}
