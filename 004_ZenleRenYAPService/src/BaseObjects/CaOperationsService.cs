/*
 * Wraps the BCA adapter so the service can drive one policy engine per user. Engines are created
 * on first request, kept in a dictionary keyed by user string, and get their event handlers when
 * they are created. GetDevices refreshes a cached list of nearby peripherals that report a UAS
 * server id. SetContextPolicy matches a caller's device against that cache, so it finds nothing
 * until GetDevices has run. Except for LoadPolicies, public calls log and absorb exceptions and
 * return a default result (null, false or AUTHENTICATION_INVALID). When a policy becomes
 * satisfied, OnPolicyUpdate runs a DeviceAuthenticadedCommand for the user and the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BCAAdapter;
using ZenleRen.YAP.Service.Common.SignPacket;
using DeviceInfo = ZenleRen.YAP.Service.Common.SignPacket.DeviceInfo;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Common.RemoteOperations;
using ZenleRen.YAP.Service.Data;

namespace ZenleRen.YAP.Service.BaseObjects
{
    internal class CaOperationsService
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();

        private readonly McBioBCAService _bcaService;

        /// <summary>
        /// Error code from PabeWrapperException that SetContextPolicy treats as "a context policy
        /// for this device is already stored", so it can look up that policy instead.
        /// </summary>
        private readonly int BCA_POLICY_STORE_POLICY_ALREADY_EXISTS = 2064;

        /// <summary>
        /// Keyed with the default string comparer, so user names are matched exactly and
        /// case-sensitively. An engine stays in the map for the life of this object.
        /// </summary>
        private readonly Dictionary<string, PolicyEngine> _policyEngines;
        /// <summary>
        /// Empty until the first successful GetDevices. Each later successful call replaces it, and
        /// SetContextPolicy reads it.
        /// </summary>
        private List<IPeripheralDevice> _peripheralDevices;

        internal CaOperationsService(McBioBCAService bcaService)
        {
            _bcaService         = bcaService;
            _policyEngines      = new Dictionary<string, PolicyEngine>();
            _peripheralDevices  = new List<IPeripheralDevice>();
        }

        internal List<IPeripheralDevice> GetDevices()
        {
            try
            {
                Logger.Info("CaOperationsService::GetDevices");

                var devices = _bcaService.PeripheralProvider.GetDevices();

                if (devices != null)
                {
                    // Keeps only devices with a UAS server id. That id, Base64-encoded, is the key
                    // that SetContextPolicy and OnPolicyUpdate use to link a device to a
                    // proximityUDID.
                    _peripheralDevices = devices.Where(p => p.GetUASServerId() != null).ToList();

                    if (_peripheralDevices != null)
                    {
                        Logger.Debug("CaOperationsService::GetDevices - Returns " + _peripheralDevices.Count + " devices");
                    }
                    else
                    {
                        Logger.Debug("CaOperationsService::GetDevices - Empty UAS Devices");
                    }
                }
                else
                {
                    Logger.Debug("CaOperationsService::GetDevices - Empty BCA Devices");
                }
            }
            catch (Exception e)
            {
                Logger.Error("McBioBCAService::GetDevices ERROR" + e.Message);
            }

            // If the provider returns null or throws, the previous cache is returned unchanged, so
            // callers may get stale devices rather than an empty list.
            return _peripheralDevices;
        }

        internal void LoadPolicies(List<PolicyInfo> policies)
        {
            // There is no try/catch here. A null list or a failing push ends the loop and reaches
            // the caller, and blobs already pushed stay pushed.
            Logger.Debug(String.Format("CaOperationsService::LoadPolicies with {0} policies", policies.Count));

            foreach (var policy in policies)
            {
                // Creates the engine if needed. Several policies with the same Email all go to one
                // engine, in list order.
                var policyEngine = GetPolicyEngine(policy.Email);

                Logger.Debug("CaOperationsService::LoadPolicies pushing policy blob");

                policyEngine.PushPolicyBlob(policy.Data);
            }
        }

        internal BCAPolicy SetContextPolicy(string user, DeviceInfo device)
        {
            BCAPolicy policySetted = null;

            try
            {
                Logger.Info("CaOperationsService::SetContextPolicy");

                var policyEngine = GetPolicyEngine(user);

                if (policyEngine != null)
                {
                    // The device bytes are Base64-encoded and compared with the caller's
                    // proximityUDID as an exact string. For example, a server id of bytes 01 02 03
                    // must match "AQID". The cache holds no null ids, because GetDevices filtered
                    // them out.
                    var bcaDevice = _peripheralDevices.FirstOrDefault(p => Convert.ToBase64String(p.GetUASServerId()).Equals(device.proximityUDID));

                    if (bcaDevice != null)
                    {
                        try
                        {
                            policySetted = policyEngine.SetContextPolicy(bcaDevice);
                        }
                        catch (PabeWrapperException e)
                        {
                            // A duplicate is not treated as a failure. The existing context-device
                            // policy for the same device is returned, so calling this method again
                            // for one device gives the same policy. Any other error code leaves
                            // the result null.
                            if (e.GetError() == BCA_POLICY_STORE_POLICY_ALREADY_EXISTS)
                            {
                                var policies = policyEngine.GetPolicies(BCA_POLICY_TYPE_ENUM.BCA_POLICY_PERIPHERAL_CONTEXT_DEVICE);

                                if (policies != null && policies.Any())
                                {
                                    foreach (var existingPolicy in policies)
                                    {
                                        var existingPolicyDevice = existingPolicy.context;

                                        // Uses the device's own Equals. If no stored policy
                                        // matches, the result stays null even though the error was
                                        // a duplicate.
                                        if (existingPolicyDevice != null && bcaDevice.Equals(existingPolicyDevice))
                                        {
                                            policySetted = existingPolicy;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Logger.Error("McBioBCAService::SetContextPolicy CA Device Not found");
                    }
                }
                else
                {
                    Logger.Error("McBioBCAService::SetContextPolicy Policy Engine Not found");
                }
            }
            catch (Exception e)
            {
                Logger.Error("McBioBCAService::SetContextPolicy ERROR" + e.Message);
            }

            return policySetted;
        }

        internal AUTH_STATE GetCurrentAuthenticationState(string user)
        {
            // This stays the result if the engine call throws.
            var authState = AUTH_STATE.AUTHENTICATION_INVALID;

            try
            {
                Logger.Info("CaOperationsService::GetCurrentAuthenticationState");

                var policyEngine = GetPolicyEngine(user);

                if (policyEngine != null)
                {
                    authState = policyEngine.GetCurrentAuthenticationState();
                    Logger.Debug("CaOperationsService::GetCurrentAuthenticationState State Returned: " + authState);
                }
                else
                {
                    Logger.Error("CaOperationsService::GetCurrentAuthenticationState Policy Engine Not found");
                }
            }
            catch (Exception e)
            {
                Logger.Error("CaOperationsService::GetCurrentAuthenticationState ERROR" + e.Message);
            }

            return authState;
        }

        internal bool SetAuthenticationState(string user, uasTokenInfo tokenInfo)
        {
            Logger.Info("CaOperationsService::SetAuthenticationState");

            var success = false;

            try
            {
                var policyEngine = GetPolicyEngine(user);

                if (policyEngine != null)
                {
                    // The token string is parsed for its confidence and timestamp. The UAS token
                    // is always built as an email-based factor, and the timestamp is converted to
                    // ulong for CreateToken.
                    var authToken   = AuthToken.ParseAuthTokenString(tokenInfo.authToken);
                    var uasToken    = PolicyEngine.CreateToken(FACTOR_ID_UAS.FACTOR_ID_EMAIL_BASED, authToken.FactorConfidence, (ulong) authToken.Timestamp);
                    
                    policyEngine.SetAuthenticationState(uasToken);
                    // Set only after the engine accepted the token. A parse or engine exception
                    // leaves it false.
                    success = true;
                }
                else
                {
                    Logger.Error("CaOperationsService::SetAuthenticationState Policy Engine Not found");
                }
            }
            catch (Exception e)
            {
                Logger.Error("CaOperationsService::SetAuthenticationState ERROR" + e.Message);
            }
            
            return success;
        }

        internal PolicyEngine GetPolicyEngine(string user)
        {
            Logger.Debug(String.Format("CaOperationsService::GetPolicyEngine for user: {0}", user));

            PolicyEngine pe;

            // Lazy creation means this method hands back an engine for any non-null user string.
            // Handlers are attached only here, once per engine, so events are not delivered twice.
            if (!_policyEngines.TryGetValue(user, out pe))
            {
                Logger.Debug("CaOperationsService::GetPolicyEngine policyEngine not found, creating it");

                pe = new PolicyEngine(_bcaService.BcaFactorManager, user);
                SetUpCallBacks(pe);
                _policyEngines.Add(user, pe);
            }

            return pe;
        }

        private void SetUpCallBacks(PolicyEngine pe)
        {
            Logger.Debug("CaOperationsService::SetUpCallBacks for in policyEngine for user: " + pe.GetUserId());

            // Only OnPolicyUpdate does work. The other handlers only write a debug line.
            pe.OnProximityChange        += OnProximityChange;
            pe.OnPolicyUpdate           += OnPolicyUpdate;
            pe.OnUserPolicyError        += OnUserPolicyError;
            pe.OnPeripheralFeedback     += OnPeripheralFeedback;
            pe.OnAuthUpdate             += OnAuthUpdate;
            pe.OnOtherError             += OnOtherError;
        }

        internal IPeripheralDevice GetAuthenticatedDevice(string user)
        {
            IPeripheralDevice deviceAuthenticated = null;

            try
            {
                Logger.Info("CaOperationsService::GetAuthenticatedDevice");

                var policyEngine = GetPolicyEngine(user);

                if (policyEngine != null)
                {
                    // Collects each distinct device that has a peripheral-context policy. Contains
                    // relies on the device type's equality.
                    var policies = policyEngine.GetPolicies(BCA_POLICY_TYPE_ENUM.BCA_POLICY_PERIPHERAL_CONTEXT_DEVICE);

                    if (policies != null && policies.Any())
                    {
                        var devicesWithPolicy = new List<IPeripheralDevice>();

                        foreach (var itemPolicyBCAPolicy in policies)
                        {
                            var itemPolicyIPeripheralDevice = itemPolicyBCAPolicy.context;
                            if (!devicesWithPolicy.Contains(itemPolicyIPeripheralDevice))
                            {
                                devicesWithPolicy.Add(itemPolicyIPeripheralDevice);
                            }
                        }

                        // Refreshes the shared device cache as a side effect, so a later
                        // SetContextPolicy sees the same device list.
                        var devices = GetDevices();

                        if (devices != null && devices.Any())
                        {
                            // Intersect keeps the order of the nearby device list and compares
                            // with Equals and GetHashCode. The first nearby device that also has a
                            // context policy wins.
                            var deviceAuthenticateds = devices.Intersect(devicesWithPolicy).ToList();

                            if (deviceAuthenticateds.Any())
                            {
                                deviceAuthenticated = deviceAuthenticateds[0];

                                Logger.Debug("CaOperationsService::GetAuthenticatedDevice Returned Device: " +
                                             deviceAuthenticated.GetName());
                            }
                            else
                            {
                                Logger.Error("CaOperationsService::GetAuthenticatedDevice There is not near device intersected with context devices");
                            }
                        }
                        else
                        {
                            Logger.Error("CaOperationsService::GetAuthenticatedDevice There is not near device for BCA");
                        }
                    }
                    else
                    {
                        Logger.Error("CaOperationsService::GetAuthenticatedDevice There is not policies associated with BCA_POLICY_PERIPHERAL_CONTEXT_DEVICE");
                    }
                }
                else
                {
                    Logger.Error("CaOperationsService::GetAuthenticatedDevice Policy Engine Not found");
                }
            }
            catch (Exception e)
            {
                Logger.Error("CaOperationsService::GetAuthenticatedDevice ERROR" + e.Message);
            }

            return deviceAuthenticated;
        }

        #region CALLBACKS

        /// <summary>
        /// Only logs. The error type and the exception are not recorded.
        /// </summary>
        void OnOtherError(PolicyEngineErrorType errorType, PabeWrapperException error)
        {
            Logger.Debug("CA CALLBACK CaOperationsService::OnOtherError --");
        }

        void OnAuthUpdate(string userid, FACTOR_ID_UAS factor, AUTH_CONFIDENCE_LEVEL authConfLevel)
        {
            Logger.Debug("CA CALLBACK CaOperationsService::OnAuthUpdate --");
        }

        void OnPeripheralFeedback(string userid, string peripheralName, ulong peripheralAddr, UserInteractionFeedback uiFeedback)
        {
            Logger.Debug("CA CALLBACK CaOperationsService::OnPeripheralFeedback --");
        }

        void OnUserPolicyError(string userid, BCAPolicy policy, PabeWrapperException error)
        {
            Logger.Debug("CA CALLBACK CaOperationsService::OnUserPolicyError --");
        }

        void OnPolicyUpdate(string user, BCAPolicy policy, BCA_POLICY_STATE state, BCA_POLICY_ACTION_REQUIRED actionReq)
        {
            Logger.Debug("CA CALLBACK CaOperationsService::OnPolicyUpdate -- " + state);

            // Only the satisfied state leads to action. Other states and required actions are
            // logged and ignored.
            if (state == BCA_POLICY_STATE.BCA_POLICY_STATE_SATISFIED)
            {
                var policyContext = policy.context;

                if ((policyContext != null) && (policyContext.GetUASServerId() != null))
                {
                    // Encoded the same way as in SetContextPolicy, so the id sent out matches the
                    // proximityUDID format that clients supply.
                    var proximityUDID = Convert.ToBase64String(policyContext.GetUASServerId());

                    Logger.Debug("CA CALLBACK CaOperationsService::OnPolicyUpdate -- User: " + user + " proximityUDID: " + proximityUDID);
                    var deviceAuthenticadedCommand = new DeviceAuthenticadedCommand(user, proximityUDID);
                    // Runs directly inside the engine's event, on whatever thread raised it.
                    deviceAuthenticadedCommand.Execute();

                }
                else
                {
                    Logger.Debug("CA CALLBACK CaOperationsService::OnPolicyUpdate -- Invalid Peripheral Device");
                }
            }

        }

        void OnProximityChange(string userid, ulong peripheralAddr, PROXIMITY_ACCURACY accuracy, int value)
        {
            Logger.Debug("CA CALLBACK CaOperationsService::OnProximityChange --");
        }

        #endregion CALLBACKS
    }
}
