using BCAEngine;

namespace BCAAdapter
{
    public unsafe partial class DataVaultCommandProvider
    {
        private Engine m_engine;

        public void Init()
        {
            m_engine = Engine.Running();
            m_initialized = true;
        }

        private void Uninit()
        {
            m_engine = null;
        }

        /// <summary>
        /// func is Set, Get or Delete; json is an object of keys (and values for Set).
        /// </summary>
        public string InvokeCommand(string func, string json)
        {
            if (!m_initialized) throw Engine.Error(Engine.BadCommand, "The data vault is not initialized");
            return m_engine.Check().Vault(func, json);
        }
    }
}
