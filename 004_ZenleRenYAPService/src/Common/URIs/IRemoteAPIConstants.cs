/*
 * Maps each ServiceKey to a hard-coded fallback URL and hands it out on request. The static
 * constructor fills a private dictionary once from the constants. GetFallbackUri looks a key up
 * and, when EnvironmentHelper reports a beta environment, rewrites the URL with a domain suffix
 * from ServiceDiscoveryManager. It then logs the result and returns it. The dictionary is written
 * only during type initialization, so every later call only reads it.
 */
using ZenleRen.YAP.Service.Common;
using System.Collections.Generic;


namespace ZenleRen.YAP.Service.Common.URIs
{

    /// <summary>
    /// Being abstract with only static members, it is never instantiated; callers use
    /// IRemoteAPIConstants.GetFallbackUri directly.
    /// </summary>
    internal abstract class IRemoteAPIConstants
    {

        /// <summary>
        /// Each member needs its own Add in the static constructor. All 32 current members have
        /// one, and a member added without one makes GetFallbackUri return null for it.
        /// </summary>
        public enum ServiceKey
        {
            // CSP Service called Zoo Services.
            // NOTE List down only the endpoints in use in TrueKey Service. 
            CSP_SERVICE_DISCOVERY, // ssdk
            CSP_CMDTRACKER, // syssvc
            CSP_ENROLLMENT, // enrollment
            CSP_GNS, // gns
            CSP_LNS, // lns
            CSP_POLICY, // cspols


            // TrueKeyAPI
            TK_MATCH_FACE,
            TK_CREATE_OTP,
            TK_CREATE_OTP_V2,
            TK_UPDATE_OTP,
            TK_UPDATE_OTP_V2,
            TK_SOFT_OTP,
            TK_SOFT_OTP_V2,
            TK_SESSION_SYNC,

            // Deprecated
            YAP_TEMPLATES_SYNC_DEPRECATED,
            YAP_ENROLL_DEPRECATED,
            YAP_LOGIN_DEPRECATED,
            YAP_SCOPE_DEPRECATED,
            

            TK_USERS_SYNC,
            YAP_OAUTH_VERIFY_RAT,
            MIXPANEL_TM,
            TK_MATCH_FACE_V2,
            TK_ENROLL_REMOTEUSER,
            TK_ADD_FACTOR,
            TK_AUTHENTICATE_FINGERPRINT,
            TK_AUTHENTICATE_CA,

            CSP_DEVICE_ID_ENROLL_TM,
            CSP_PROVISION_QUERY_SUBSCRIPTION,
            CSP_CLIENT_EVENT_REMOTE_EVENT,

            TK_TRY_MATCH_FACE,
            TK_MATCH_FACE_V3,
            TK_AUTHENTICATE_FINGERPRINT_V2,
        }

        //
        // CSP Servcies.
        //

        // Service Discovery
        private const string CSP_SERVICE_DISCOVERY_FALLBACK_URL = "https://servicediscovery.cloud.example";

        // Command Tracker
        private const string CSP_CMDTRACKER_FALLBACK_URL = "https://cmdtracker.cloud.example";

        // Endpoint Enrollment
        private const string CSP_ENROLLMENT_FALLBACK_URL = "https://enrollment.cloud.example";

        // Get Notification Service
        private const string CSP_GNS_FALLBACK_URL = "https://gns.cloud.example";

        // Launch Notification Service
        private const string CSP_LNS_FALLBACK_URL = "https://lns.cloud.example";

        // Policies
        private const string CSP_POLICY_FALLBACK_URL = "https://policy.cloud.example";

        // SUBSCRIPTION

        // Provisioning
        public const string CSP_PROVISION_QUERY_SUBSCRIPTION_FALLBACK_URL = "https://provision.cloud.example/v1/productprovision";
        
        //ANALYTICS

       //DEVICE ID
        public const string CSP_DEVICE_ID_ENROLL_TM_FALLBACK_URL = CSP_ENROLLMENT_FALLBACK_URL + "/ClientEnroll";


        //Analytics
        public const string CSP_CLIENT_EVENT_REMOTE_EVENT_FALLBACK_URL = "https://analytics.cloud.example/PostAnalyticsData";


        // TrueKeyApi - not part of CSP

        private const string TK_MATCH_FACE_FALLBACK_URL = "https://api.identity.example/sp/profile/v1/mf";
        /// <summary>
        /// These OTP constants serve the v1 keys. The v2 create and update keys use the
        /// TK_HW_OTP_*_V2 constants below, whose names do not match their keys.
        /// </summary>
        private const string TK_CREATE_OTP_FALLBACK_URL = "https://api.identity.example/sp/pabe/v1/co";
        private const string TK_UPDATE_OTP_FALLBACK_URL = "https://api.identity.example/sp/pabe/v1/uo";
        private const string TK_SOFT_OTP_FALLBACK_URL = "https://api.identity.example/sp/pabe/v1/so";
        private const string TK_SOFT_OTP_V2_FALLBACK_URL = "https://api.identity.example/sp/pabe/v2/so";
        private const string TK_HW_OTP_CREATE_V2_FALLBACK_URL = "https://api.identity.example/sp/pabe/v2/co";
        private const string TK_HW_OTP_UPDATE_V2_FALLBACK_URL = "https://api.identity.example/sp/pabe/v2/uo";
        private const string TK_SESSION_SYNC_FALLBACK_URL = "https://api.identity.example/sp/profile/v1/ss";
        /// <summary>
        /// Marking these private constants obsolete makes their use in the static constructor raise
        /// build warnings, yet the deprecated keys still resolve to them.
        /// </summary>
        [System.Obsolete]
        private const string YAP_TEMPLATES_SYNC_FALLBACK_URL_DEPRECATED = "https://legacysvc.identity.example/profile/templatesync";
        [System.Obsolete]
        private const string YAP_ENROLL_FALLBACK_URL_DEPRECATED = "https://legacy.identity.example/enroll";
        [System.Obsolete]
        private const string YAP_LOGIN_FALLBACK_URL_DEPRECATED = "https://legacy.identity.example/login";
        [System.Obsolete]
        private const string YAP_SCOPE_FALLBACK_URL_DEPRECATED = "https://web.identity.example/Scope";

        
        private const string TK_USERS_SYNC_FALLBACK_URL = "https://api.identity.example/sp/profile/v1/us";
        private const string YAP_OAUTH_VERIFY_RAT_FALLBACK_URL = "https://api.identity.example/s/LocalPairing/v1/VerifyRAT";
        /// <summary>
        /// This value ends in an empty data query parameter. GetFallbackUri returns it unchanged
        /// apart from the beta rewrite and adds nothing to the query.
        /// </summary>
        private const string MIXPANEL_TM_FALLBACK_URL = "https://i.assets.example/track/?data=";
        private const string TK_MATCH_FACE_V2_FALLBACK_URL = "https://api.identity.example/sp/profile/v2/mf";
        private const string TK_ENROLL_REMOTEUSER_FALLBACK_URL = "https://api.identity.example/sp/profile/v1/eu";
        private const string TK_ADD_FACTOR_FALLBACK_URL = "https://api.identity.example/sp/profile/v3/af";
        private const string TK_AUTHENTICATE_FINGERPRINT_FALLBACK_URL = "https://api.identity.example/sp/profile/v3/acc";
        private const string TK_AUTHENTICATE_CA_FALLBACK_URL = "https://api.identity.example/sp/auth/v3/aca";


        // TrueKeyApi Canary - not part of CSP

        private const string TK_TRY_MATCH_FACE_FALLBACK_URL = "https://api.identity.example/face/verify";
        private const string TK_MATCH_FACE_V3_FALLBACK_URL = "https://api.identity.example/face/auth";
        private const string TK_AUTHENTICATE_FINGERPRINT_V2_FALLBACK_URL = "https://api.identity.example/fp/auth";


        /// <summary>
        /// Filled once by the static constructor and never changed afterwards.
        /// </summary>
        private static Dictionary<ServiceKey, string> _fallbackUris = new Dictionary<ServiceKey, string>();

        /// <summary>
        /// Created with the type's static state, so every lookup logs through this one instance.
        /// </summary>
        private static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Runs once, before the first use of any static member. Dictionary.Add throws on a
        /// repeated key, so listing a key twice here fails type initialization, and every later
        /// access to the class throws TypeInitializationException.
        /// </summary>
        static IRemoteAPIConstants()
        {
            _fallbackUris.Add(ServiceKey.CSP_SERVICE_DISCOVERY, CSP_SERVICE_DISCOVERY_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.CSP_CMDTRACKER, CSP_CMDTRACKER_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.CSP_ENROLLMENT, CSP_ENROLLMENT_FALLBACK_URL);
           
            _fallbackUris.Add(ServiceKey.CSP_GNS, CSP_GNS_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.CSP_LNS, CSP_LNS_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.CSP_POLICY, CSP_POLICY_FALLBACK_URL);

            _fallbackUris.Add(ServiceKey.TK_MATCH_FACE, TK_MATCH_FACE_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_CREATE_OTP, TK_CREATE_OTP_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_UPDATE_OTP, TK_UPDATE_OTP_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_SOFT_OTP, TK_SOFT_OTP_FALLBACK_URL);
            // Maps the v2 OTP keys to the constants named TK_HW_OTP_*_V2, so a change to a v2
            // create or update URL goes in those constants.
            _fallbackUris.Add(ServiceKey.TK_CREATE_OTP_V2, TK_HW_OTP_CREATE_V2_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_UPDATE_OTP_V2, TK_HW_OTP_UPDATE_V2_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_SOFT_OTP_V2, TK_SOFT_OTP_V2_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_SESSION_SYNC, TK_SESSION_SYNC_FALLBACK_URL);

            // The deprecated keys stay mapped, so asking for them still returns their old URLs.
            _fallbackUris.Add(ServiceKey.YAP_TEMPLATES_SYNC_DEPRECATED, YAP_TEMPLATES_SYNC_FALLBACK_URL_DEPRECATED);
            _fallbackUris.Add(ServiceKey.YAP_ENROLL_DEPRECATED, YAP_ENROLL_FALLBACK_URL_DEPRECATED);
            _fallbackUris.Add(ServiceKey.YAP_LOGIN_DEPRECATED, YAP_LOGIN_FALLBACK_URL_DEPRECATED);
            _fallbackUris.Add(ServiceKey.YAP_SCOPE_DEPRECATED, YAP_SCOPE_FALLBACK_URL_DEPRECATED);
            

            _fallbackUris.Add(ServiceKey.TK_USERS_SYNC, TK_USERS_SYNC_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.YAP_OAUTH_VERIFY_RAT, YAP_OAUTH_VERIFY_RAT_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.MIXPANEL_TM, MIXPANEL_TM_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_MATCH_FACE_V2, TK_MATCH_FACE_V2_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_ENROLL_REMOTEUSER, TK_ENROLL_REMOTEUSER_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_ADD_FACTOR, TK_ADD_FACTOR_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_AUTHENTICATE_FINGERPRINT, TK_AUTHENTICATE_FINGERPRINT_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_AUTHENTICATE_CA, TK_AUTHENTICATE_CA_FALLBACK_URL);
            

            // The CSP_DEVICE_ID_ENROLL_TM value is the enrollment base URL plus a path, so editing
            // the enrollment constant moves this one too.
            _fallbackUris.Add(ServiceKey.CSP_DEVICE_ID_ENROLL_TM, CSP_DEVICE_ID_ENROLL_TM_FALLBACK_URL);
            // This constant and the device-ID and analytics constants are public. Code reading
            // them directly gets the raw value and skips the beta rewrite that GetFallbackUri
            // applies.
            _fallbackUris.Add(ServiceKey.CSP_PROVISION_QUERY_SUBSCRIPTION, CSP_PROVISION_QUERY_SUBSCRIPTION_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.CSP_CLIENT_EVENT_REMOTE_EVENT, CSP_CLIENT_EVENT_REMOTE_EVENT_FALLBACK_URL);

            _fallbackUris.Add(ServiceKey.TK_TRY_MATCH_FACE, TK_TRY_MATCH_FACE_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_MATCH_FACE_V3, TK_MATCH_FACE_V3_FALLBACK_URL);
            _fallbackUris.Add(ServiceKey.TK_AUTHENTICATE_FINGERPRINT_V2, TK_AUTHENTICATE_FINGERPRINT_V2_FALLBACK_URL);
        }

        /// <summary>
        /// Looks the key up, applies the beta domain suffix only when the lookup succeeded, then
        /// logs and returns. The result is the stored URL, the rewritten one in beta, or null for
        /// an unmapped key.
        /// </summary>
        public static string GetFallbackUri(ServiceKey serviceKey)
        {
            // This initial empty string does not survive a miss. TryGetValue sets its out argument
            // to null when the key is absent, so null is what gets logged and returned.
            string uri = string.Empty;
            if (_fallbackUris.TryGetValue(serviceKey, out uri))
            {
                // for beta, appending domain suffix.
                if (EnvironmentHelper.Instance.isBeta())
                {
                    // The discovery manager is consulted only in beta; outside beta the stored URL
                    // is returned as is.
                    ServiceDiscoveryManager serivceDiscManager = ServiceDiscoveryManager.Instance;
                    string domainSuffix = serivceDiscManager.GetDomainSufix();
                    // A null, empty or whitespace suffix leaves the stored URL unchanged, so beta
                    // without a known suffix returns the plain value.
                    if (!string.IsNullOrWhiteSpace(domainSuffix))
                    {
                        uri = serivceDiscManager.GetValidUri(uri, domainSuffix);
                    }
                }
            }

            // Logs on every call, hits and misses alike. For a miss the null concatenates as
            // empty, so the line ends right after the colon and space.
            _logger.Info("Fallback uri: " + uri);
            return uri;
        }
    }
}
