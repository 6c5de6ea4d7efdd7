using System;

namespace BCAAdapter
{
    public partial class PolicyEngine : IDisposable
    {
        // delegates
        public delegate void AuthUpdate(string userid, FACTOR_ID_UAS factor, AUTH_CONFIDENCE_LEVEL auth_conf_level);
        public event AuthUpdate OnAuthUpdate;

        public delegate void PolicyUpdate(string userid, BCAPolicy policy, BCA_POLICY_STATE state, BCA_POLICY_ACTION_REQUIRED action_req);
        public event PolicyUpdate OnPolicyUpdate;

        public delegate void ProximityChange(string userid, ulong peripheral_addr, PROXIMITY_ACCURACY accuracy, int value);
        public event ProximityChange OnProximityChange;

        public delegate void PeripheralFeedback(string userid, string peripheral_name, ulong peripheral_addr, UserInteractionFeedback UIFeedback);
        public event PeripheralFeedback OnPeripheralFeedback;

        public delegate void UserPolicyError(string userid, BCAPolicy policy, PabeWrapperException error);
        public event UserPolicyError OnUserPolicyError;

        public delegate void OtherError(PolicyEngineErrorType error_type, PabeWrapperException error);
        public event OtherError OnOtherError;

        // fields
        // Managed handles
        readonly PolicyEngineNative m_engine;
        readonly PolicyEngineListener m_listener;

        // delegate dispatchers (raisers)
        internal void RaiseOnAuthUpdate(string userid, FACTOR_ID_UAS factor, AUTH_CONFIDENCE_LEVEL auth_conf_level)
        {
            // Copying the event to a local first means a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException. The other raisers
            // follow the same pattern.
            AuthUpdate raiser = OnAuthUpdate;

            if (raiser != null)
            {
                raiser(userid, factor, auth_conf_level);
            }
        }

        internal void RaiseOnPolicyUpdate(string userid, BCAPolicy policy, BCA_POLICY_STATE state, BCA_POLICY_ACTION_REQUIRED action_req)
        {
            PolicyUpdate raiser = OnPolicyUpdate;

            if (raiser != null)
            {
                raiser(userid, policy, state, action_req);
            }
        }

        internal void RaiseOnPeripheralFeedback(string userid, string peripheral_name, ulong peripheral_addr, UserInteractionFeedback UIFeedback)
        {
            PeripheralFeedback raiser = OnPeripheralFeedback;

            if (raiser != null)
            {
                raiser(userid, peripheral_name, peripheral_addr, UIFeedback);
            }
        }

        internal void RaiseOnProximityChange(string userid, ulong peripheral_addr, bool bInThresholdRange, bool bOutThresholdRange, PROXIMITY_ACCURACY accuracy, int value)
        {
            ProximityChange raiser = OnProximityChange;

            if (raiser != null)
            {
                raiser(userid, peripheral_addr, accuracy, value);
            }
        }

        internal void RaiseOnUserPolicyError(string userid, BCAPolicy policy, PabeWrapperException error)
        {
            UserPolicyError raiser = OnUserPolicyError;

            if (raiser != null)
            {
                raiser(userid, policy, error);
            }
        }

        internal void RaiseOnOtherError(PolicyEngineErrorType error_type, PabeWrapperException error)
        {
            OtherError raiser = OnOtherError;

            if (raiser != null)
            {
                raiser(error_type, error);
            }
        }


        // methods
        //************************************************************************
        /// Method:    SetContextPolicy (overload)
        /// Remarks:   Sets a policy for the specified context (e.g. URI for a web 
        ///            page domain or a process in logon/lock window context). The
        ///            timeout value passed on for this method is 0.
        /// Parameters:
        ///     [in]  context:                 The context to set the policy for.
        ///     [in]  trust_level_on_valid:    The trust level used when the policy is valid.
        ///     [in]  trust_level_on_notvalid: The trust level used when the policy is not valid.
        ///     [in]  notify:                  The policy state notification provided for the policy.
        /// Returns:   
        ///     The policy set for the context.
        public BCAPolicy SetContextPolicy<T>(T context, TRUST_ON_VALID_POLICY trust_level_on_valid, TRUST_ON_INVALID_POLICY trust_level_on_notvalid, BCA_POLICY_STATE notify)
        {
            // Chains to the five-argument overload with a timeout of 0. Every shorter overload
            // ends up here.
            return SetContextPolicy(context, trust_level_on_valid, trust_level_on_notvalid, notify, 0);
        }

        //************************************************************************
        /// Method:    SetContextPolicy (overload)
        /// Remarks:   Sets a policy for the specified context (e.g. URI for a web 
        ///            page domain or a process in logon/lock window context). The
        ///            notification state is set to BCA_POLICY_STATE_NONE
        ///            which indicates no notification.
        /// Parameters:
        ///     [in]  context:                 The context to set the policy for.
        ///     [in]  trust_level_on_valid:    The trust level used when the policy is valid.
        ///     [in]  trust_level_on_notvalid: The trust level used when the policy is not valid.
        /// Returns:   
        ///     The policy set for the context.
        public BCAPolicy SetContextPolicy<T>(T context, TRUST_ON_VALID_POLICY trust_level_on_valid, TRUST_ON_INVALID_POLICY trust_level_on_notvalid)
        {
            // Defaults the notification to BCA_POLICY_STATE_NONE, then goes through the
            // four-argument overload, so the timeout is also 0.
            return SetContextPolicy(context, trust_level_on_valid, trust_level_on_notvalid, BCA_POLICY_STATE.BCA_POLICY_STATE_NONE);
        }

        //************************************************************************
        /// Method:    SetContextPolicy (overload)
        /// Remarks:   Sets a policy for the specified context (e.g. URI for a web 
        ///            page domain or a process in logon/lock window context). The
        ///            trust level on a valid policy is set to TRUST_LEVEL_ON_VALID_POLICY_LOW
        ///            and the trust level on an invalid policy to
        ///            TRUST_LEVEL_ON_INVALID_POLICY_IGNORE.
        /// Parameters:
        ///     [in]  context:       The context to set the policy for.
        /// Returns:   
        ///     The policy set for the context.
        public BCAPolicy SetContextPolicy<T>(T context)
        {
		// Defaults here are LOW on a valid policy and IGNORE on an invalid one. The chain then
		// adds no notification and a timeout of 0.
		return SetContextPolicy<T>(context, 
		TRUST_ON_VALID_POLICY.TRUST_LEVEL_ON_VALID_POLICY_LOW, 
		TRUST_ON_INVALID_POLICY.TRUST_LEVEL_ON_INVALID_POLICY_IGNORE);
        }

        // dispose
        protected virtual void Dispose(bool disposing)
        {
            // Handles are released only when disposing is true; a call with false releases nothing
            // here.
            if (disposing)
            {
                // The listener is always released first. The finally makes sure the engine is
                // still released if releasing the listener throws.
                try
                {
                    m_listener.Dispose();
                }
                finally
                {
                    m_engine.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object once it has been released explicitly.
            GC.SuppressFinalize(this);
        }



    }
}
