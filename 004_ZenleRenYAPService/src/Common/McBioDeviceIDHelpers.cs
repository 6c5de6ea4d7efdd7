/*
 * Resolves service URLs from discovery data and drives device-token enrollment. A native provider
 * (BCAAdapter.DeviceIDProvider) produces or consumes provisioning blobs, cloud endpoints are
 * called with JSON POSTs, and the outcome is gathered in a BCAProvisioningResults.
 * GetAndProvisionBCAToken is the entry point: it runs the four-leg hardware exchange when the
 * provider reports hardware capability and falls back to the software exchange. The legs are M1
 * from the provider, M2 from the cloud, M3 from the provider and M4 from the cloud. The cached
 * device ID, nonce and re-enroll token come from CSPDeviceIDCachedManager, the is-valid checks
 * gate each step, and ProvisionTokenManager then hands the finished token to the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.BaseObjects;
using CloudServer = ZenleRen.YAP.Service.BaseObjects.CloudServer;


namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Helper class with common functionality for all BCADeviceID related operations
    /// </summary>
    class McBioDeviceIDHelpers
    {
        /// <summary>
        /// Shared by every static method here. The two enrollment flows also receive a logger as a
        /// parameter, and that parameter shadows this field inside them.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Looks up one discovery entry by its ServiceName and returns its URL, or an empty string
        /// when nothing matches. When live discovery data exists, the cached server list is
        /// searched; otherwise the built-in default list is. A list holding two entries with the
        /// same name makes SingleOrDefault throw, and nothing here catches it, so the exception
        /// reaches the caller.
        /// </summary>
        internal static string GetUrlByName(string serverKind)
        {
            // Read before the lookup, but it only affects the discovered-data branch below. URLs
            // from the default list are never trimmed.
            bool isCspOperational = McBioTKHelper.IsCSPEnabled();
            string url = string.Empty;

            McBioCSPService cspService;
            cspService = BaseObjects.McBioCSPService.GetInstance();

            //The server list for GetWebScope  GetUsersSyncUrl  GetDeviceIdEnrollmentUrl GetIdPUrl 
            List<CloudServer> serverList = new List<CloudServer>();

            if (ServiceDiscoveryManager.Instance.IsDataAvailable())
            {
                serverList = ServiceDiscoveryManager.Instance.GetCachedServerLists();
                url = GetURLfromDiscoveredServers(serverList, serverKind);
                // This guard keeps the trimming below from calling Substring with a length of -1
                // on an empty string.
                if (!string.IsNullOrEmpty(url))
                {
                    if (isCspOperational)
                    {
                        // Discovery is sending URL with / at end. Formatting to avoid extra / for CSP.
                        url = url.Substring(0, url.Length - 1);
                    }
                }
            }
            else
            {
                // Default data is returned as found: no trimming is applied on this branch, even
                // when CSP is operational.
                serverList = ServiceDiscoveryManager.Instance.GetDefaultData();
                url = GetURLfromDiscoveredServers(serverList, serverKind);
            }

            return url;
        }



        #region Common Methods For Hardware/Software Device Enroll

        /// <summary>
        /// True only when the provider object exists and carries non-empty base64 data. Its session
        /// number is not checked here.
        /// </summary>
        internal static bool isValidBCAProvisionData(BCAAdapter.BCAHardwareProvision provisionData)
        {
            bool result = false;
            if (provisionData != null && !string.IsNullOrEmpty(provisionData.b64Data))
            { result = true; }

            return result;
        }

        /// <summary>
        /// Same test for a cloud reply. The M2/M4 calls always return a new object, and its base64
        /// data is set only after a successful reply, so in practice this tells whether that call
        /// succeeded and carried ProvisionData.
        /// </summary>
        internal static bool isValidCloudProvisionData(CloudHardwareProvision provisionData)
        {
            bool result = false;
            if (provisionData != null && !string.IsNullOrEmpty(provisionData.getB64Data()))
            { result = true; }

            return result;
        }

        /// <summary>
        /// A provider token counts as valid when it exists and its data string is non-empty. Its
        /// type is not checked.
        /// </summary>
        internal static bool isValidToken(BCAAdapter.BCAToken token)
        {
            bool result = false;
            if (token != null && !string.IsNullOrEmpty(token.data))
            { result = true; }

            return result;
        }

        /// <summary>
        /// Enum.IsDefined with a string compares against member names, case-sensitively, so
        /// "HARDWARE_ENROLLMENT" passes and "hardware_enrollment" does not. The flows below store
        /// DeviceEnrollmentFlow members through ToString, which yields exactly these names.
        /// </summary>
        internal static bool isValidEnrollmentFlow(string enrollmentFlow)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(enrollmentFlow) && Enum.IsDefined(typeof(DeviceEnrollmentFlow), enrollmentFlow))
            { result = true; }

            return result;
        }

        /// <summary>
        /// This completeness test produces both enrollment flows' boolean results and gates
        /// ProvisionTokenManager. Token data, TK device ID and URL must be non-empty, and the flow
        /// string must name a DeviceEnrollmentFlow member. Nonce, re-enroll token, token type and
        /// backup token are not part of the check.
        /// </summary>
        internal static bool isValidProvisioningResults(BCAProvisioningResults provisionData)
        {
            bool result = false;
            if (provisionData != null &&
                !string.IsNullOrEmpty(provisionData.getTokenData()) &&
                !string.IsNullOrEmpty(provisionData.getTKDeviceID()) &&
                !string.IsNullOrEmpty(provisionData.getUrl()) &&
                isValidEnrollmentFlow(provisionData.getDeviceEnrollmentFlow())
                ) { result = true; }

            return result;
        }

        /// <summary>
        /// Both the device ID and the challenge must be non-empty. GetBCADeviceID leaves both unset
        /// when the provider returns no ID, so such an object fails here.
        /// </summary>
        internal static bool isValidBCADeviceID(BCADeviceID deviceID)
        {
            bool result = false;
            if (deviceID != null && !string.IsNullOrEmpty(deviceID.GetDeviceID()) && !string.IsNullOrEmpty(deviceID.GetChallenge()))
            { result = true; }
            return result;
        }

        /// <summary>
        /// Returns input unless it is null or empty. For example, ("",
        /// "BCA_TOKEN_URL_IS_NOT_AVAILABLE") gives the second argument, while (" ", x) gives " "
        /// because whitespace counts as non-empty.
        /// </summary>
        internal static string setValueIfNotEmpty(string input, string alternativeValue)
        {
            string result = string.Empty;
            if (input != null && !string.IsNullOrEmpty(input))
            {
                result = input;
            }
            else
            {
                result = alternativeValue;
            }

            return result;
        }

        #endregion
        /// <summary>
        /// Filters the list by an exact ServiceName match. Returns an empty string when
        /// McBioCSPHelpers.isValidServersList rejects the list or no entry matches. Otherwise it
        /// returns the primary URL, or the secondary URL as it stands when the primary is empty.
        /// SingleOrDefault throws InvalidOperationException if two entries share the name.
        /// </summary>
        internal static string GetURLfromDiscoveredServers(List<CloudServer> servers, string serverKind)
        {
            string url = string.Empty;

            if (McBioCSPHelpers.isValidServersList(servers))
            {
                //Get all the Urls
                CloudServer discoveredServerUrls = servers.Where((CloudServer x) => x.ServiceName == serverKind).Select((CloudServer server) => server).SingleOrDefault<CloudServer>();
                if (discoveredServerUrls != null)
                {
                    if (!string.IsNullOrEmpty(discoveredServerUrls.PrimaryUrl))
                    {
                        url = discoveredServerUrls.PrimaryUrl;
                    }
                    else
                        url = discoveredServerUrls.SecondaryUrl;
                }
            }
            return url;
        }
        #region Common Methods for HardWare/Software DeviceId
        /// <summary>
        /// Each getter in this group passes a fixed discovery key to GetUrlByName. They therefore
        /// share its cached-versus-default choice, its CSP trimming and its empty-string result for
        /// an unknown key.
        /// </summary>
        internal static string GetProfileSessionSyncUrl()
        {
            return GetUrlByName("YAP_TKSessionSync");
        }

        internal static string GetUsersSyncUrl()
        {
            return GetUrlByName("YAP_TKUserSync");
        }

        internal static string GetFaceMatchUrl()
        {
            return GetUrlByName("YAP_TKMatchFace");
        }

        internal static string GetFaceMatchV2Url()
        {
            return GetUrlByName("YAP_TKMfv2");
        }

        internal static string GetWebScopeUrl()
        {
            return GetUrlByName("YAP_WebScope");
        }

        internal static string GetMixpanelUrl()
        {
            return GetUrlByName("YAP_MixPanel");
        }
        internal static string GetEnrollRemoteUserUrl()
        {
            return GetUrlByName("YAP_TKEnrollRemoteUser");
        }
        internal static string GetAddFactorUrl()
        {
            return GetUrlByName("YAP_TKAddFactor");
        }
        internal static string GetAuthClientUrl()
        {
            return GetUrlByName("YAP_TKAuthClientClaim");
        }
        internal static string GetAuthenticateWithCaUrl()
        {
            return GetUrlByName("YAP_TKAuthCa");
        }
        #endregion
        #region M3 and M4 data provisioning helpers

        /// <summary>
        /// Same pattern as the getters above; only the discovery key differs.
        /// </summary>
        internal static string GetFaceMatchV3Url()
        {
            return GetUrlByName("YAP_TKMfv3");
        }

        internal static string GetAuthClientV2Url()
        {
            return GetUrlByName("YAP_TKAuthClientClaimV2");
        }


        /// <summary>
        /// Unlike the GetUrlByName getters, these three search the list the caller supplies and
        /// apply no CSP trimming. The M1 URL is where the M2 request is posted (create), and the M3
        /// URL is where the M4 request is posted (update).
        /// </summary>
        internal static string GetHWOtpTokenUrlM1V2(List<CloudServer> serversYap)
        {
            return GetURLfromDiscoveredServers(serversYap, "YAP_TKPabeEnrollCreateHwOtpV2");
        }

        internal static string GetHWOtpTokenUrlM3V2(List<CloudServer> serversYap)
        {
            return GetURLfromDiscoveredServers(serversYap, "YAP_TKPabeEnrollUpdateHwOtpV2");
        }

        /// <summary>
        /// Supplies the URL that GetSoftOtpTokenV2 posts to, in both software paths.
        /// </summary>
        internal static string GetSWOtpTokenUrlV2(List<CloudServer> serversYap)
        {
            return GetURLfromDiscoveredServers(serversYap, "YAP_TKPabeEnrollSoftV2");
        }

        #endregion


        /// <summary>
        /// Discovery-key getters like those above; each goes through GetUrlByName.
        /// </summary>
        internal static string GetCSPDeviceIdEnrollmentUrl()
        {
            return GetUrlByName("YAP_CSPDeviceIdEnrollment");
        }

        internal static string GetProvisionSubscriptionURL()
        {
            return GetUrlByName("Provision_QuerySubscription");
        }

        internal static string GetClientEventURL()
        {
            return GetUrlByName("YAP_ClientEvent");
        }

        internal static string GetTryFaceMatchUrl()
        {
            return GetUrlByName("YAP_TKVf");
        }

        #region Get URLs From Service Discovery

        /// <summary>
        /// Posts one software-token request and maps the reply into a fresh BCAProvisioningResults.
        /// On success it copies the client token, TK device ID, nonce and re-enroll token from the
        /// reply. On any failure the object comes back with nothing set, so callers detect failure
        /// through an empty getTokenData. URL, token type and enrollment flow are never set here;
        /// the callers fill them in.
        /// </summary>
        internal static BCAProvisioningResults GetSoftOtpTokenV2(string softTokenURL,
                                                                string deviceID,
                                                                string deviceNonce,
                                                                string reEnrollToken)
        {
            BCAProvisioningResults result = new BCAProvisioningResults();

            InputSoftOTPRequestV2 SWRequestData = new InputSoftOTPRequestV2();
            // Device ID, nonce and re-enroll token are passed through unchanged. Machine name,
            // UDID and distinct ID are read at call time.
            SWRequestData.TKDeviceId = deviceID;
            SWRequestData.OAthTokenType = 1;
            SWRequestData.TKDeviceNonce = deviceNonce;
            SWRequestData.ReEnrollToken = reEnrollToken;
            // These fixed numeric codes and the OS name are sent identically by both hardware
            // requests below.
            SWRequestData.DevicePlatformType = 6;
            SWRequestData.DeviceType = 3;
            SWRequestData.OSName = "Windows";
            SWRequestData.DeviceName = System.Environment.MachineName;
            SWRequestData.ClientUDID = McBioTKHelper.GetUDID();
            SWRequestData.DistinctID = SettingsHelper.GetDistinctID();

            string jsonRequestData = Newtonsoft.Json.JsonConvert.SerializeObject(SWRequestData);

            // Any retry behaviour belongs to YapCloudPostWithRetryT; this method sees only the
            // final status, status text and body through the result's getters.
            McBioWebHelpers.HTTPResults provisionResult = McBioWebHelpers.YapCloudPostWithRetryT(softTokenURL, jsonRequestData, "");

            // Only HTTP 200 leads to parsing. Any other status, including other 2xx codes, goes to
            // the else branch.
            if (provisionResult.getStatusCode() == System.Net.HttpStatusCode.OK)
            {
                // If the body is not valid JSON, DeserializeObject throws and the exception leaves
                // this method. Both software callers make this call inside their try blocks.
                OutputSoftOTPRequestV2 outputSWForm = Newtonsoft.Json.JsonConvert.DeserializeObject<OutputSoftOTPRequestV2>(provisionResult.getResponse());
                // HTTP 200 alone is not success: the body must deserialize to a non-null object
                // whose ResponseResult reports IsSuccess.
                if (outputSWForm != null && outputSWForm.ResponseResult != null && outputSWForm.ResponseResult.IsSuccess)
                {

                    result.setTokenData(outputSWForm.ClientToken);
                    result.setTKDeviceID(outputSWForm.TKDeviceId);
                    result.setTKDeviceNonce(outputSWForm.TKDeviceNonce);
                    result.setTKReEnrollToken(outputSWForm.TKReEnrollToken);
                }
                else
                {
                    // Stays empty when the body was null or had no ResponseResult, so the logged
                    // text then ends with "Error Code: ".
                    string errorCode = string.Empty;
                    if (outputSWForm != null && outputSWForm.ResponseResult != null)
                    {
                        errorCode = outputSWForm.ResponseResult.ErrorCode;
                    }
                    string LogMessage = "McBioDeviceIDHelpers::GetSoftOtpTokenV2 - " +
                                         "There was a problem with obtained data - " +
                                         "Error Code: " + errorCode;

                    ReportLogHelper report = new ReportLogHelper();
                    // Application-level failures go both to ReportLogHelper (local and remote) and
                    // to the local logger.
                    report.LogData("", LogMessage, "GetSoftOtpTokenV2", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(LogMessage);
                }
            }
            else
            {
                // Non-200 replies are reported only through ErrorHelper.LogToMixPanel, with the
                // status code and body. They do not go through ReportLogHelper or the logger.
                string message = "McBioDeviceIDHelpers::GetSoftOtpTokenV2 - " +
                                  "There was a problem with obtained data - " +
                                  "Status Code: " + provisionResult.getStatusCode() + " Response: " + provisionResult.getResponse();
                string detailedMessage = "Status Message : " + provisionResult.getStatus() ?? "[null]";
                ErrorHelper.LogToMixPanel(message, "GetSoftOtpTokenV2", detailedMessage);
            }

            return result;
        }

        /// <summary>
        /// First cloud leg of hardware enrollment: sends the provider's M1 blob to the create URL
        /// and returns the cloud's M2 data in a CloudHardwareProvision. M1Data must not be null,
        /// because its b64Data is read before any check; the hardware flow calls this only after
        /// isValidBCAProvisionData passes. On failure the returned object stays empty, and
        /// isValidCloudProvisionData then rejects it.
        /// </summary>
        internal static CloudHardwareProvision GetHWOtpTokenM2ProvisioningFromCloud(string createTokenURL,
                                                                                   string deviceID,
                                                                                   BCAAdapter.BCAHardwareProvision M1Data,
                                                                                   string tkDeviceNonce,
                                                                                   string reEnrollToken)
        {
            CloudHardwareProvision result = new CloudHardwareProvision();

            InputHWOTPRequestV2 hardwareRequestData = new InputHWOTPRequestV2();
            hardwareRequestData.TKDeviceId = deviceID;
            hardwareRequestData.ProvisionData = M1Data.b64Data;
            // No cloud session exists yet on this leg. The reply supplies the session ID that the
            // M4 request carries.
            hardwareRequestData.SessionId = null;
            hardwareRequestData.TKDeviceNonce = tkDeviceNonce;
            hardwareRequestData.ReEnrollToken = reEnrollToken;
            hardwareRequestData.DevicePlatformType = 6;
            hardwareRequestData.DeviceType = 3;
            hardwareRequestData.OSName = "Windows";
            hardwareRequestData.DeviceName = System.Environment.MachineName;
            hardwareRequestData.ClientUDID = McBioTKHelper.GetUDID();
            hardwareRequestData.DistinctID = SettingsHelper.GetDistinctID();
            string jsonRequestData = Newtonsoft.Json.JsonConvert.SerializeObject(hardwareRequestData);

            McBioWebHelpers.HTTPResults provisionResult = McBioWebHelpers.YapCloudPostWithRetryT(createTokenURL, jsonRequestData, "");

            if (provisionResult.getStatusCode() == System.Net.HttpStatusCode.OK)
            {
                OutputHWOTPRequestV2 outputHWForm = Newtonsoft.Json.JsonConvert.DeserializeObject<OutputHWOTPRequestV2>(provisionResult.getResponse());
                // Same success rule as the software request: status 200 plus a parsed body whose
                // ResponseResult reports IsSuccess. Only then are session, M2 data, device ID,
                // nonce and re-enroll token copied.
                if (outputHWForm != null && outputHWForm.ResponseResult != null && outputHWForm.ResponseResult.IsSuccess)
                {
                    result.setSessionID(outputHWForm.SessionId);
                    result.setB64Data(outputHWForm.ProvisionData);
                    result.setTKDeviceID(outputHWForm.TKDeviceId);
                    result.setTKDeviceNonce(outputHWForm.TKDeviceNonce);
                    result.setTKReEnrollToken(outputHWForm.TKReEnrollToken);
                }
                else
                {
                    string errorCode = string.Empty;
                    if (outputHWForm != null && outputHWForm.ResponseResult != null)
                    {
                        errorCode = outputHWForm.ResponseResult.ErrorCode;
                    }
                    string LogMessage = "McBioDeviceIDHelpers::GetHWOtpTokenM2ProvisioningFromCloud - " +
                                            "There was a problem with obtained data - " +
                                            "Error Code: " + errorCode;

                    ReportLogHelper report = new ReportLogHelper();
                    report.LogData("", LogMessage, "GetHWOtpTokenM2ProvisioningFromCloud", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(LogMessage);
                }

            }
            else
            {
                // Non-200 path, reported the same way as in GetSoftOtpTokenV2.
                string message = "McBioDeviceIDHelpers::GetHWOtpTokenM2ProvisioningFromCloud - " +
                                  "There was a problem with obtained data - " +
                                  "Status Code: " + provisionResult.getStatusCode() + " Response: " + provisionResult.getResponse();
                string detailedMessage = "Status Message : " + provisionResult.getStatus() ?? "[null]";
                ErrorHelper.LogToMixPanel(message, "GetHWOtpTokenM2ProvisioningFromCloud", detailedMessage);
            }

            return result;
        }

        /// <summary>
        /// Second cloud leg: sends the provider's M3 blob to the update URL, together with the
        /// session ID returned by the M2 call, and returns M4 data. A successful reply here also
        /// carries the backup token, which the hardware flow provisions as a software token. The M2
        /// call does not copy that token.
        /// </summary>
        internal static CloudHardwareProvision GetHWOtpTokenM4ProvisioningFromCloud(string updateTokenURL,
                                                                            string deviceID,
                                                                            BCAAdapter.BCAHardwareProvision M3Data,
                                                                            string cloudSessionID,
                                                                            string tkDeviceNonce,
                                                                            string reEnrollToken)
        {
            CloudHardwareProvision result = new CloudHardwareProvision();

            InputHWOTPRequestV2 hardwareRequestData = new InputHWOTPRequestV2();
            hardwareRequestData.TKDeviceId = deviceID;
            hardwareRequestData.ProvisionData = M3Data.b64Data;
            // Ties this request to the cloud session opened by the M2 call. The value is sent as
            // given; nothing here checks that it is present.
            hardwareRequestData.SessionId = cloudSessionID;
            hardwareRequestData.TKDeviceNonce = tkDeviceNonce;
            hardwareRequestData.ReEnrollToken = reEnrollToken;
            hardwareRequestData.DevicePlatformType = 6;
            hardwareRequestData.DeviceType = 3;
            hardwareRequestData.OSName = "Windows";
            hardwareRequestData.DeviceName = System.Environment.MachineName;
            hardwareRequestData.ClientUDID = McBioTKHelper.GetUDID();
            hardwareRequestData.DistinctID = SettingsHelper.GetDistinctID();
            string jsonRequestData = Newtonsoft.Json.JsonConvert.SerializeObject(hardwareRequestData);

            McBioWebHelpers.HTTPResults provisionResult = McBioWebHelpers.YapCloudPostWithRetryT(updateTokenURL, jsonRequestData, "");

            if (provisionResult.getStatusCode() == System.Net.HttpStatusCode.OK)
            {
                OutputHWOTPRequestV2 outputHWForm = Newtonsoft.Json.JsonConvert.DeserializeObject<OutputHWOTPRequestV2>(provisionResult.getResponse());
                if (outputHWForm != null && outputHWForm.ResponseResult != null && outputHWForm.ResponseResult.IsSuccess)
                {

                    result.setSessionID(outputHWForm.SessionId);
                    result.setB64Data(outputHWForm.ProvisionData);
                    result.setTKDeviceID(outputHWForm.TKDeviceId);
                    result.setTKDeviceNonce(outputHWForm.TKDeviceNonce);
                    result.setTKReEnrollToken(outputHWForm.TKReEnrollToken);
                    // Only this leg copies a backup token. The M2 mapping leaves it unset.
                    result.setBackupToken(outputHWForm.BackupToken);
                }
                else
                {
                    string errorCode = string.Empty;
                    if (outputHWForm != null && outputHWForm.ResponseResult != null)
                    {
                        errorCode = outputHWForm.ResponseResult.ErrorCode;
                    }
                    string LogMessage = "McBioDeviceIDHelpers::GetHWOtpTokenM4ProvisioningFromCloud - " +
                                          "There was a problem with obtained data - " +
                                          "Error Code: " + errorCode;

                    ReportLogHelper report = new ReportLogHelper();
                    report.LogData("", LogMessage, "GetHWOtpTokenM4ProvisioningFromCloud", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(LogMessage);
                }
            }
            else
            {
                string message = "McBioDeviceIDHelpers::GetHWOtpTokenM4ProvisioningFromCloud - " +
                                 "There was a problem with obtained data - " +
                                 "Status Code: " + provisionResult.getStatusCode() + " Response: " + provisionResult.getResponse();
                string detailedMessage = "Status Message : " + provisionResult.getStatus() ?? "[null]";
                ErrorHelper.LogToMixPanel(message, "GetHWOtpTokenM4ProvisioningFromCloud", detailedMessage);
            }
            return result;
        }

        #endregion
        /// <summary>
        /// Runs the four-leg hardware exchange and, on success, writes token, URL, type, flow name,
        /// device ID, nonce and re-enroll token into the caller's provisioningResults. Returns
        /// isValidProvisioningResults on that object, or false when a step fails. After a valid M1,
        /// a rejected M2, M3 or M4 passes the M1 session to AbortHWProvision. lastUrlUsed and
        /// deviceID are value parameters, so reassigning them does not reach the caller.
        /// </summary>
        private static bool BCADeviceEnrollHardwareFlow(
            BCAAdapter.DeviceIDProvider BCADeviceIdProvider,
            ServiceLogger logger,
            List<CloudServer> serversYap,
            string lastUrlUsed,
            string deviceID,
            BCAProvisioningResults provisioningResults)

        {

            bool response = false;
            BCAAdapter.BCAHardwareProvision BCAM1Data = null;

            try
            {
                // Nonce and re-enroll token are read from the cache once and reused for both cloud
                // legs.
                string tkDeviceNonce = CSPDeviceIDCachedManager.Instance.GetTKDeviceNonce();
                string reEnrollToken = CSPDeviceIDCachedManager.Instance.GetTkReEnrollToken();

                logger.Info("McBioDeviceIDHelpers::BCADeviceEnrollHardwareFlow - Starting BCA Device HW Enrollment flow");
                BCAM1Data = BCADeviceIdProvider.ProvisionHWDeviceIDGetM1();
                string hwCloudSession = string.Empty;

                if (isValidBCAProvisionData(BCAM1Data))
                {
                    string hwURL = GetHWOtpTokenUrlM1V2(serversYap);
                    CloudHardwareProvision cloudHWsession = GetHWOtpTokenM2ProvisioningFromCloud(hwURL,
                                                                                                deviceID,
                                                                                                BCAM1Data,
                                                                                                tkDeviceNonce,
                                                                                                reEnrollToken);
                    //Updating Device ID form cloud. FM service returns new Device ID for every call even for same device.
                    deviceID = cloudHWsession.getTKDeviceID();
                    // deviceID has already been replaced from the M2 reply at this point. It is
                    // used again only by the M4 request inside this branch, which runs only when
                    // the M2 reply passed this check.
                    if (isValidCloudProvisionData(cloudHWsession))
                    {
                        hwCloudSession = cloudHWsession.getSessionID();

                        // The M2 blob is combined with the M1 session number. The same session is
                        // reused for the final token step and for every abort.
                        BCAAdapter.BCAHardwareProvision BCAM3Data = BCADeviceIdProvider.ProvisionHWDeviceIDGetM3(cloudHWsession.getB64Data(), BCAM1Data.session);

                        if (isValidBCAProvisionData(BCAM3Data))
                        {
                            string hwURL_M3 = GetHWOtpTokenUrlM3V2(serversYap);
                            //setting last url each time it is used 
                            lastUrlUsed = hwURL_M3;

                            // The M4 request carries the device ID refreshed from the M2 reply and
                            // the cloud session ID returned with M2.
                            CloudHardwareProvision sessionHardware = GetHWOtpTokenM4ProvisioningFromCloud(hwURL_M3, deviceID, BCAM3Data, hwCloudSession, tkDeviceNonce, reEnrollToken);

                            if (isValidCloudProvisionData(sessionHardware))
                            {
                                // The M4 blob is turned into the hardware token under the M1
                                // session.
                                BCAAdapter.BCAToken csetoken_raw = BCADeviceIdProvider.ProvisionHWDeviceIDToken(sessionHardware.getB64Data(), BCAM1Data.session);

                                if (isValidToken(csetoken_raw))
                                {
                                    // setValueIfNotEmpty substitutes the enum member's name when a
                                    // value is empty. The token-data fallback cannot trigger here,
                                    // because isValidToken already required non-empty data.
                                    provisioningResults.setTokenData(setValueIfNotEmpty(csetoken_raw.data, BCAProvisioningResultsErrors.BCA_TOKEN_DATA_IS_NOT_AVAILABLE.ToString()));
                                    provisioningResults.setUrl(setValueIfNotEmpty(lastUrlUsed, BCAProvisioningResultsErrors.BCA_TOKEN_URL_IS_NOT_AVAILABLE.ToString()));
                                    // The provider's token type is cast to BCAAdapter.DeviceType.
                                    // ProvisionTokenManager later compares it with
                                    // DEVICE_TYPE_AUTO to decide whether the backup token may be
                                    // used.
                                    provisioningResults.setTokenType((BCAAdapter.DeviceType)csetoken_raw.type);
                                    provisioningResults.setDeviceEnrollmentFlow(DeviceEnrollmentFlow.HARDWARE_ENROLLMENT.ToString());
                                    // Device ID, nonce and re-enroll token come from the M4 reply,
                                    // not from the M2 reply or the cache.
                                    provisioningResults.setTKDeviceID(sessionHardware.getTKDeviceID());
                                    provisioningResults.setTKDeviceNonce(sessionHardware.getTKDeviceNonce());
                                    provisioningResults.setTKReEnrollToken(sessionHardware.getTKReEnrollToken());
                                    // A backup-token failure is caught separately, so it is logged
                                    // while the hardware result still counts. Without a backup
                                    // token, the backup data on provisioningResults is never set.
                                    try
                                    {
                                        //Ensure backup token is not null before provisioning it
                                        if (!String.IsNullOrWhiteSpace(sessionHardware.getBackupToken()))
                                        {
                                            // The backup token from the M4 reply goes through the
                                            // software provisioning call, and only the resulting
                                            // token's data is kept.
                                            BCAAdapter.BCAToken csetokenSW = BCADeviceIdProvider.ProvisionSWDeviceIDToken(sessionHardware.getBackupToken());
                                            if (isValidToken(csetokenSW))
                                            {
                                                provisioningResults.setBackupTokenData(csetokenSW.data);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        string LogMessage1 = "McBioDeviceIDHelpers::BCADeviceEnrollHardwareFlow - ProvisionSWDeviceIDToken Failed: " + ex.Message;
                                        ReportLogHelper report1 = new ReportLogHelper();
                                        report1.LogData("", LogMessage1, "BCADeviceEnrollHardwareFlow", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                                        logger.Error(LogMessage1);
                                    }
                                    // The boolean result is the completeness check, not merely the
                                    // fact that every step above passed.
                                    response = isValidProvisioningResults(provisioningResults);
                                }
                            }
                            else
                            {
                                // Reached when the M4 reply was rejected. The message includes the
                                // cloud session ID obtained with M2.
                                string LogMessage1 = "McBioDeviceIDHelpers::BCADeviceEnrollHardwareFlow - HW M4Data provisioning data was not valid " + " CloudSession: " + hwCloudSession;
                                ReportLogHelper report1 = new ReportLogHelper();
                                report1.LogData("", LogMessage1, "BCADeviceEnrollHardwareFlow", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                                logger.Error(LogMessage1);

                                BCADeviceIdProvider.AbortHWProvision(BCAM1Data.session);
                            }
                        }
                        else
                        {
                            // The provider returned no usable M3 blob for the M2 data, so the M1
                            // session is aborted.
                            string LogMessage1 = "McBioDeviceIDHelpers::BCADeviceEnrollHardwareFlow - HW M3Data provisioning data was not valid";
                            ReportLogHelper report1 = new ReportLogHelper();
                            report1.LogData("", LogMessage1, "BCADeviceEnrollHardwareFlow", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                            logger.Error(LogMessage1);
                            BCADeviceIdProvider.AbortHWProvision(BCAM1Data.session);
                        }
                    }
                    else // Could not provisionCloud
                    {
                        // The M2 call failed or returned no data, so the M1 session is aborted
                        // before giving up.
                        string LogMessage1 = "McBioDeviceIDHelpers::BCADeviceEnrollHardwareFlow - HW M2Data provisioning data was not valid";
                        ReportLogHelper report1 = new ReportLogHelper();
                        report1.LogData("", LogMessage1, "BCADeviceEnrollHardwareFlow", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                        logger.Error(LogMessage1);
                        BCADeviceIdProvider.AbortHWProvision(BCAM1Data.session);
                    }

                } // BCA Provision not null
                else
                {
                    // Without valid M1 data, no cloud call is made and no abort is issued.
                    string LogMessage1 = "McBioDeviceIDHelpers::BCADeviceEnrollHardwareFlow - HW M1Data provisioning data was not valid";
                    ReportLogHelper report1 = new ReportLogHelper();
                    report1.LogData("", LogMessage1, "BCADeviceEnrollHardwareFlow", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(LogMessage1);
                }
            }

            catch (Exception ex)
            {
                // Any exception from the steps above ends here with response still false,
                // including a URL lookup or JSON parse failure. The message text is the same
                // whichever step threw.
                string LogMessage1 = "McBioDeviceIDHelpers::BCADeviceEnrollHardwareFlow - HW M1Data provisioning data was not valid: " + ex.Message;
                ReportLogHelper report1 = new ReportLogHelper();
                report1.LogData("", LogMessage1, "BCADeviceEnrollHardwareFlow", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, BCADeviceIdProvider, null);


                // The abort runs only when M1 returned an object with a positive session number.
                // An exception from ProvisionHWDeviceIDGetM1 itself leaves BCAM1Data null and
                // skips it.
                if (BCAM1Data != null && BCAM1Data.session > 0)
                {
                    BCADeviceIdProvider.AbortHWProvision(BCAM1Data.session);
                }
            }

            return response;
        }

        /// <summary>
        /// Software path: one cloud request for the soft token, after which the provider turns it
        /// into a device token. Writes the same fields as the hardware flow into the caller's
        /// provisioningResults, with SOFTWARE_ENROLLMENT as the flow name, and returns
        /// isValidProvisioningResults on it. Failures are reported through ReportLogHelper only,
        /// not the logger, and return false.
        /// </summary>
        private static bool BCADeviceEnrollSoftwareFlow(
            BCAAdapter.DeviceIDProvider BCADeviceIdProvider,
            ServiceLogger logger,
            string lastUrlUsed,
            string deviceID,
            List<CloudServer> serversYap,
            BCAProvisioningResults provisioningResults)
        {

            bool response = false;

            try
            {
                logger.Info("McBioDeviceIDHelpers::BCADeviceEnrollSoftwareFlow - Starting BCA Device SW Enrollment flow");

                // Uses the caller's server list rather than GetUrlByName. An empty URL is passed
                // on to the POST unchanged.
                string softURL = GetSWOtpTokenUrlV2(serversYap);
                lastUrlUsed = softURL;

                string tkDeviceNonce = CSPDeviceIDCachedManager.Instance.GetTKDeviceNonce();
                string reEnrollToken = CSPDeviceIDCachedManager.Instance.GetTkReEnrollToken();

                // The device ID sent here is the one the caller read from the cache. Unlike the
                // hardware flow, there is no intermediate reply to refresh it from.
                BCAProvisioningResults softProvision = GetSoftOtpTokenV2(softURL, deviceID, tkDeviceNonce, reEnrollToken);
                string softProvisionToken = softProvision.getTokenData();
                // An empty token is how GetSoftOtpTokenV2 signals any failure, including a non-200
                // status.
                if (!String.IsNullOrEmpty(softProvisionToken))
                {

                    BCAAdapter.BCAToken rawSoftToken = BCADeviceIdProvider.ProvisionSWDeviceIDToken(softProvisionToken);
                    if (isValidToken(rawSoftToken))
                    {
                        provisioningResults.setTokenData(setValueIfNotEmpty(rawSoftToken.data, BCAProvisioningResultsErrors.BCA_TOKEN_DATA_IS_NOT_AVAILABLE.ToString()));
                        provisioningResults.setUrl(setValueIfNotEmpty(lastUrlUsed, BCAProvisioningResultsErrors.BCA_TOKEN_URL_IS_NOT_AVAILABLE.ToString()));
                        provisioningResults.setTokenType((BCAAdapter.DeviceType)rawSoftToken.type);
                        provisioningResults.setDeviceEnrollmentFlow(DeviceEnrollmentFlow.SOFTWARE_ENROLLMENT.ToString());
                        // Identity fields come from the cloud reply. They overwrite any values an
                        // earlier hardware attempt wrote into the same object.
                        provisioningResults.setTKDeviceID(softProvision.getTKDeviceID());
                        provisioningResults.setTKDeviceNonce(softProvision.getTKDeviceNonce());
                        provisioningResults.setTKReEnrollToken(softProvision.getTKReEnrollToken());
                        response = isValidProvisioningResults(provisioningResults);
                    }
                    else
                    {
                        ReportLogHelper report1 = new ReportLogHelper();
                        report1.LogData("", "McBioDeviceIDHelpers::BCADeviceEnrollSoftwareFlow - SW provisioning data from BCA was not valid", "BCADeviceEnrollSoftwareFlow", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, BCADeviceIdProvider, null);
                    }
                }
                else
                {
                    ReportLogHelper report1 = new ReportLogHelper();
                    report1.LogData("", "McBioDeviceIDHelpers::BCADeviceEnrollSoftwareFlow - SW provisioning data from Cloud was not valid", "BCADeviceEnrollSoftwareFlow", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, BCADeviceIdProvider, null);

                }
            }

            catch (Exception ex)
            {
                ReportLogHelper report1 = new ReportLogHelper();
                report1.LogData("", "McBioDeviceIDHelpers::BCADeviceEnrollSoftwareFlow - SW provisioning data from Cloud was not valid: " + ex.Message, "BCADeviceEnrollSoftwareFlow", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, BCADeviceIdProvider, null);
            }

            return response;
        }

        /// <summary>
        /// Fetches a fresh software token outside GetAndProvisionBCAToken, always against the
        /// default server list and with the cached device ID. It fills the same fields as
        /// BCADeviceEnrollSoftwareFlow but runs no completeness check, so the object is returned
        /// whether or not it is complete. ProvisionTokenManager applies that check itself and
        /// rejects an incomplete object.
        /// </summary>
        internal static BCAProvisioningResults GetNewSoftwareOTPTokenT(BCAAdapter.DeviceIDProvider BCADeviceIdProvider)
        {
            logger.Info("McBioDeviceIDHelpers::GetNewSoftwareOTPTokenT - Start");

            BCAProvisioningResults provisioningResults = new BCAProvisioningResults();
            List<CloudServer> serversYap = new List<CloudServer>();
            string lastUrlUsed = string.Empty;

            try
            {
                // Default data is searched here, not the cached discovery lists;
                // isValidServersList is still applied inside GetURLfromDiscoveredServers.
                serversYap = ServiceDiscoveryManager.Instance.GetDefaultData();

                //Cached TKDevice ID will be same as that passed from App Manager.
                string deviceID = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
                string softURL = GetSWOtpTokenUrlV2(serversYap);
                lastUrlUsed = softURL;
                string tkDeviceNonce = CSPDeviceIDCachedManager.Instance.GetTKDeviceNonce();
                string reEnrollToken = CSPDeviceIDCachedManager.Instance.GetTkReEnrollToken();
                BCAProvisioningResults softProvision = GetSoftOtpTokenV2(softURL, deviceID, tkDeviceNonce, reEnrollToken);
                string softProvisionToken = softProvision.getTokenData();
                if (!String.IsNullOrEmpty(softProvisionToken))
                {

                    // Mirrors BCADeviceEnrollSoftwareFlow step for step. A change to the result
                    // mapping there applies here only if it is made in both places.
                    BCAAdapter.BCAToken rawSoftToken = BCADeviceIdProvider.ProvisionSWDeviceIDToken(softProvisionToken);
                    if (isValidToken(rawSoftToken))
                    {
                        provisioningResults.setTokenData(setValueIfNotEmpty(rawSoftToken.data, BCAProvisioningResultsErrors.BCA_TOKEN_DATA_IS_NOT_AVAILABLE.ToString()));
                        provisioningResults.setUrl(setValueIfNotEmpty(lastUrlUsed, BCAProvisioningResultsErrors.BCA_TOKEN_URL_IS_NOT_AVAILABLE.ToString()));
                        provisioningResults.setTokenType((BCAAdapter.DeviceType)rawSoftToken.type);
                        provisioningResults.setDeviceEnrollmentFlow(DeviceEnrollmentFlow.SOFTWARE_ENROLLMENT.ToString());
                        provisioningResults.setTKDeviceID(softProvision.getTKDeviceID());
                        provisioningResults.setTKDeviceNonce(softProvision.getTKDeviceNonce());
                        provisioningResults.setTKReEnrollToken(softProvision.getTKReEnrollToken());

                    }
                    else
                    {
                        ReportLogHelper report1 = new ReportLogHelper();
                        report1.LogData("", "McBioDeviceIDHelpers::GetNewSoftwareOTPTokenT - SW provisioning data from BCA was not valid", "GetNewSoftwareOTPToken", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, BCADeviceIdProvider, null);
                    }
                }
                else
                {
                    ReportLogHelper report1 = new ReportLogHelper();
                    report1.LogData("", "McBioDeviceIDHelpers::GetNewSoftwareOTPTokenT - SW provisioning data from Cloud was not valid", "GetNewSoftwareOTPToken", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, BCADeviceIdProvider, null);

                }
            }

            catch (Exception ex)
            {
                // Exceptions are swallowed after logging. The object is returned with whatever was
                // set before the throw.
                ReportLogHelper report1 = new ReportLogHelper();
                report1.LogData("", "McBioDeviceIDHelpers::GetNewSoftwareOTPTokenT - SW provisioning data from Cloud was not valid: " + ex.Message, "GetNewSoftwareOTPToken", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, BCADeviceIdProvider, null);
            }
            return provisioningResults;
        }

        /// <summary>
        /// Entry point for enrollment. Throws through Assert when the provider is null, then
        /// chooses the flow by IsHardwareCapable. A hardware-capable device that fails the hardware
        /// flow falls back to the software flow with the same results object; a device that is not
        /// capable goes straight to software. If the default server list fails isValidServersList,
        /// no flow runs and an empty BCAProvisioningResults is returned without logging.
        /// </summary>
        internal static BCAProvisioningResults GetAndProvisionBCAToken(BCAAdapter.DeviceIDProvider BCADeviceIdProvider)
        {
            Assert.ThrowExceptionIfNull(BCADeviceIdProvider, "BCADeviceIdProvider", "McBioDeviceIDHelpers:GetAndProvisionBCAToken BCADeviceIdProvider cannot be null");

            bool isHardwareCapable = BCADeviceIdProvider.IsHardwareCapable();

            McBioCSPService cspServer = BaseObjects.McBioCSPService.GetInstance();
            //Cached TKDevice ID will be same as that passed from App Manager.
            string deviceID = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();

            List<CloudServer> serversYap = new List<CloudServer>();
            BCAProvisioningResults provisioningResults = new BCAProvisioningResults();
            string lastUrlUsed = string.Empty;

            // Enrollment URLs always come from the default server list; cached discovery data is
            // not consulted here.
            serversYap = ServiceDiscoveryManager.Instance.GetDefaultData();
            if (McBioCSPHelpers.isValidServersList(serversYap))
            {
                if (isHardwareCapable)
                {
                    // lastUrlUsed is still empty when passed, and each flow sets only its own
                    // copy.
                    bool orchestrationResult = BCADeviceEnrollHardwareFlow(BCADeviceIdProvider, logger, serversYap, lastUrlUsed, deviceID, provisioningResults);
                    if (!orchestrationResult)
                    {
                        logger.Warn("BCADeviceEnroll Hardware Enroll Failed; now trying Software Enroll");
                        //Attempt another flow if the first one fails
                        bool retrycOrchestrationResult = BCADeviceEnrollSoftwareFlow(BCADeviceIdProvider, logger, lastUrlUsed, deviceID, serversYap, provisioningResults);
                        // The object is returned whether or not either flow succeeded. Callers see
                        // failure only through isValidProvisioningResults.
                        if (!retrycOrchestrationResult)
                        {
                            string message = "BCADeviceEnroll Software Enroll Failed";
                            ReportLogHelper report1 = new ReportLogHelper();
                            report1.LogData("", message, "GetAndProvisionBCAToken", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                            logger.Error(message);
                        }
                    }
                }
                else
                {
                    bool orchestrationResult = BCADeviceEnrollSoftwareFlow(BCADeviceIdProvider, logger, lastUrlUsed, deviceID, serversYap, provisioningResults);
                    if (!orchestrationResult)
                    {
                        string message = "BCADeviceEnroll Software Enroll Failed";
                        ReportLogHelper report1 = new ReportLogHelper();
                        report1.LogData("", message, "GetAndProvisionBCAToken", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                        logger.Error(message);
                    }

                }
            }

            return provisioningResults;
        }

        /// <summary>
        /// Hands the enrolled token to the provider. Throws through Assert when either argument is
        /// null, and returns false without calling the provider when the results fail
        /// isValidProvisioningResults.
        /// </summary>
        internal static bool ProvisionTokenManager(BCAAdapter.DeviceIDProvider BCADeviceIdProvider, BCAProvisioningResults BCAProvisionResults)
        {
            Assert.ThrowExceptionIfNull(BCAProvisionResults, "BCAProvisionResults", "McBioDeviceIDHelpers:ProvisionTokenManager BCAProvisionResults cannot be null");
            Assert.ThrowExceptionIfNull(BCADeviceIdProvider, "BCADeviceIdProvider", "McBioDeviceIDHelpers:ProvisionTokenManager BCADeviceIdProvider cannot be null");

            bool response = false;

            // The backup token replaces the primary only when all three conditions hold: backup
            // data is non-blank, getUseBackupToken is set, and the stored type is
            // DEVICE_TYPE_AUTO.
            if (isValidProvisioningResults(BCAProvisionResults))
            {
                //If backup token exist use it.
                if ((!string.IsNullOrWhiteSpace(BCAProvisionResults.getBackupTokenData())) && BCAProvisionResults.getUseBackupToken() && (BCAProvisionResults.getTokenType() == BCAAdapter.DeviceType.DEVICE_TYPE_AUTO))
                {
                    // For example, type AUTO with the flag set and a backup present sends the
                    // backup as DEVICE_TYPE_SOFTWARE. If any one of those conditions is missing,
                    // the branch below sends the primary token with its stored type.
                    response = BCADeviceIdProvider.ProvisionTokenToManager(BCAProvisionResults.getUrl(), BCAProvisionResults.getTKDeviceID(), BCAProvisionResults.getBackupTokenData(), BCAAdapter.DeviceType.DEVICE_TYPE_SOFTWARE);
                }
                else
                {
                    response = BCADeviceIdProvider.ProvisionTokenToManager(BCAProvisionResults.getUrl(), BCAProvisionResults.getTKDeviceID(), BCAProvisionResults.getTokenData(), BCAProvisionResults.getTokenType());
                }
            }

            return response;
        }

        /// <summary>
        /// Asks the provider for a device ID bound to the given challenge and ID type. When the
        /// provider returns an ID, the challenge is stored base64-encoded alongside it. When the
        /// provider returns null or empty, an empty BCADeviceID comes back, which
        /// isValidBCADeviceID rejects. Only the provider argument is null-checked; the challenge
        /// goes to the provider as given.
        /// </summary>
        internal static BCADeviceID GetBCADeviceID(BCAAdapter.DeviceIDProvider BCADeviceIdProvider, byte[] challenge, BCAAdapter.DeviceIdType deviceIdType)
        {
            Assert.ThrowExceptionIfNull(BCADeviceIdProvider, "BCADeviceIdProvider", "McBioDeviceIDHelpers:GetBCADeviceID BCADeviceIdProvider cannot be null");

            BCADeviceID deviceID = new BCADeviceID();
            string deviceIDData = string.Empty;

            // The provider's return value alone decides the result. No exception handling
            // surrounds this call, so a provider exception reaches the caller.
            deviceIDData = BCADeviceIdProvider.GetDeviceId(challenge, deviceIdType);
            if (!String.IsNullOrEmpty(deviceIDData))
            {
                deviceID.SetChallenge(McBioWebHelpers.Base64Encode(challenge));
                deviceID.SetDeviceID(deviceIDData);
            }

            return deviceID;
        }


    }
}
