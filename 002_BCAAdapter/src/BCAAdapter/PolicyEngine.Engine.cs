using System;
using System.Collections.Generic;
using System.Linq;
using BCAEngine;

namespace BCAAdapter
{
    public partial class PolicyEngine
    {
        public PolicyEngine(FactorManager manager, string user)
        {
            // The manager must not be null; the store holds only this user's policies.
            m_engine = new PolicyEngineNative(manager.Engine.Policies(user));
            m_listener = new PolicyEngineListener(this);
        }

        private UserPolicies Store
        {
            get { return m_engine.Obj; }
        }

        /// <summary>
        /// A token for the running engine: factor, confidence (an enum's number) and timestamp,
        /// signed with the engine's secret.
        /// </summary>
        public static byte[] CreateToken(FACTOR_ID_UAS factor, Enum confidence, ulong timestamp)
        {
            // The enum's number becomes the confidence; a value outside int range throws
            // OverflowException.
            return Engine.Running().AuthToken(factor, Convert.ToInt32(confidence), timestamp);
        }

        /// <summary>
        /// Only peripheral devices are policy contexts here.
        /// </summary>
        public BCAPolicy SetContextPolicy<T>(T context, TRUST_ON_VALID_POLICY trust_level_on_valid, TRUST_ON_INVALID_POLICY trust_level_on_notvalid, BCA_POLICY_STATE notify, int timeout)
        {
            IPeripheralDevice device = context as IPeripheralDevice;
            // Any other T, including null, throws BadContext.
            if (device == null) throw Engine.Error(Engine.BadContext, "Unsupported policy context");
            // Name and server id are read from the device at this moment.
            return new BCAPolicy(Store.Add(new Policy
            {
                Type = BCA_POLICY_TYPE_ENUM.POLICY_PERIPHERAL_CONTEXT_DEVICE, Valid = trust_level_on_valid, Invalid = trust_level_on_notvalid,
                Notify = notify, Timeout = timeout, Name = device.GetName(), Uas = device.GetUASServerId()
            }));
        }

        public List<BCAPolicy> GetPolicies(BCA_POLICY_TYPE_ENUM type)
        {
            // POLICY_ALL matches every type; each call returns new BCAPolicy wrappers.
            lock (Store.Policies)
                return Store.Policies.Where(p => type == BCA_POLICY_TYPE_ENUM.POLICY_ALL || p.Type == type).Select(p => new BCAPolicy(p)).ToList();
        }

        /// <summary>
        /// Accepts only tokens signed by the running engine, then tells listeners the new
        /// authentication level and each policy's resulting state.
        /// </summary>
        public void SetAuthenticationState(byte[] token)
        {
            // Called only for its running-engine check; the result is not needed.
            Engine.Running();
            // If Authenticate throws, no events are raised.
            Store.Authenticate(token);
            RaiseOnAuthUpdate(Store.User, Store.Factor, Store.Level);
            // The list is built under the lock, so handlers run outside it and may add policies.
            foreach (BCAPolicy policy in GetPolicies(BCA_POLICY_TYPE_ENUM.POLICY_ALL))
            {
                RaiseOnPolicyUpdate(Store.User, policy, Store.StateOf(policy.m_policy.Obj), BCA_POLICY_ACTION_REQUIRED.BCA_POLICY_ACTION_REQUIRED_NONE);
            }
        }

        public AUTH_STATE GetCurrentAuthenticationState() { return Store.State(); }

        public byte[] GetPolicyBlob() { return Store.ToBlob(); }

        public void PushPolicyBlob(byte[] blob) { Store.FromBlob(blob); }

        public string GetUserId() { return Store.User; }
    }
}
