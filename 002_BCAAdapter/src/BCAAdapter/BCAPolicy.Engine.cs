using BCAEngine;

namespace BCAAdapter
{
    public partial class BCAPolicy
    {
        internal BCAPolicy(Policy policy)
        {
            m_policy = new BcaPolicyNative(policy);
        }

        /// <summary>
        /// The peripheral device the policy was set for.
        /// </summary>
        public IPeripheralDevice context
        {
            get { return new IPeripheralDevice(m_policy.Obj.Name, m_policy.Obj.Uas); }
        }
    }
}
