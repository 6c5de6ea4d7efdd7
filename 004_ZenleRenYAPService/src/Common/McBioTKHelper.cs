/*
 * Gathers cloud endpoints and device identifiers for the service. GetServiceDiscoveryUrls builds a
 * fixed, named list of fallback URIs. GetDeviceId serializes an enrollment request and posts it to
 * the URL chosen by GetCSPDeviceEnrollmentURL, which prefers the URL reported by CSP and drops to
 * the TM fallback URI when that is empty or throws. GetUDID hashes the first non-empty adapter
 * address together with the machine name. Every method holds only local state apart from the
 * shared static logger, and most catch their own exceptions, logging them and returning an empty
 * string or list instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.Common.URIs;
using ZenleRen.YAP.Service.BaseObjects;


namespace ZenleRen.YAP.Service.Common
{
    public static class McBioTKHelper
    {
        /// <summary>
        /// Created once when the class is first used and shared by every method here, so all log
        /// lines from this helper go through one ServiceLogger instance.
        /// </summary>
        static private ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Return all the cloudserver url 
        /// </summary>
        /// <returns></returns>
        public static List<CloudServer> GetServiceDiscoveryUrls()
        {
            // A new list is built on every call, in the order of the Add calls below. Each entry
            // takes its URI from GetFallbackUri, passes string.Empty as the second constructor
            // argument and gets a fixed name that identifies the endpoint.
            List<CloudServer> lstCloudServers = new List<CloudServer>();
            CloudServer cloudMatchFace = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE), string.Empty, "YAP_TKMatchFace");
            lstCloudServers.Add(cloudMatchFace);

            CloudServer cloudCreateOTP = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_CREATE_OTP), string.Empty, "YAP_TKPabeEnrollM1");
            lstCloudServers.Add(cloudCreateOTP);

            CloudServer cloudUpdateOTP = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_UPDATE_OTP), string.Empty, "YAP_TKPabeEnrollM3");
            lstCloudServers.Add(cloudUpdateOTP);

            CloudServer cloudSoftOTP = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_SOFT_OTP), string.Empty, "YAP_TKPabeEnrollSoft");
            lstCloudServers.Add(cloudSoftOTP);

            CloudServer cloudSoftOTPv2 = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_SOFT_OTP_V2), string.Empty, "YAP_TKPabeEnrollSoftV2");
            lstCloudServers.Add(cloudSoftOTPv2);

            CloudServer cloudCreateOTPv2 = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_CREATE_OTP_V2), string.Empty, "YAP_TKPabeEnrollCreateHwOtpV2");
            lstCloudServers.Add(cloudCreateOTPv2);

            CloudServer cloudUpdateOTPv2 = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_UPDATE_OTP_V2), string.Empty, "YAP_TKPabeEnrollUpdateHwOtpV2");
            lstCloudServers.Add(cloudUpdateOTPv2);

            CloudServer cloudTKSessionStatus = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_SESSION_SYNC), string.Empty, "YAP_TKSessionSync");
            lstCloudServers.Add(cloudTKSessionStatus);

            CloudServer cloudTKTemplateSync = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.YAP_TEMPLATES_SYNC_DEPRECATED), string.Empty, "YAP_TemplateSync");
            lstCloudServers.Add(cloudTKTemplateSync);

            CloudServer cloudYAPWebEnroll = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.YAP_ENROLL_DEPRECATED), string.Empty, "YAP_WebEnroll");
            lstCloudServers.Add(cloudYAPWebEnroll);

            CloudServer cloudYAPWebLogin = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.YAP_LOGIN_DEPRECATED), string.Empty, "YAP_WebLogin");
            lstCloudServers.Add(cloudYAPWebLogin);

            CloudServer cloudYAPWebScope = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.YAP_SCOPE_DEPRECATED), string.Empty, "YAP_WebScope");
            lstCloudServers.Add(cloudYAPWebScope);

            CloudServer cloudTKUserSync = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_USERS_SYNC), string.Empty, "YAP_TKUserSync");
            lstCloudServers.Add(cloudTKUserSync);

            // The same MIXPANEL_TM key also feeds the YAP_MixPanel entry further down, so two
            // names in the list resolve to one URI.
            CloudServer cloudMixPanelTM = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.MIXPANEL_TM), string.Empty, "MixPanel_TM");
            lstCloudServers.Add(cloudMixPanelTM);

            CloudServer cloudTKMatchFaceV2 = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE_V2), string.Empty, "YAP_TKMfv2");
            lstCloudServers.Add(cloudTKMatchFaceV2);

            CloudServer cloudMixpanel = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.MIXPANEL_TM), string.Empty, "YAP_MixPanel");
            lstCloudServers.Add(cloudMixpanel);

            CloudServer cloudCSPTM = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.CSP_DEVICE_ID_ENROLL_TM), string.Empty, "YAP_CSPDeviceIdEnrollment");
            lstCloudServers.Add(cloudCSPTM);

            CloudServer cloudAddFactor = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_ADD_FACTOR), string.Empty, "YAP_TKAddFactor");
            lstCloudServers.Add(cloudAddFactor);

            CloudServer cloudAuthenticateFingerprint = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_AUTHENTICATE_FINGERPRINT), string.Empty, "YAP_TKAuthClientClaim");
            lstCloudServers.Add(cloudAuthenticateFingerprint);

            CloudServer cloudAuthenticateCa = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_AUTHENTICATE_CA), string.Empty, "YAP_TKAuthCa");
            lstCloudServers.Add(cloudAuthenticateCa);

            CloudServer cloudProvisionQuerySubscription = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.CSP_PROVISION_QUERY_SUBSCRIPTION), string.Empty, "Provision_QuerySubscription");
            lstCloudServers.Add(cloudProvisionQuerySubscription);

            CloudServer cloudClientEvent = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.CSP_CLIENT_EVENT_REMOTE_EVENT), string.Empty, "YAP_ClientEvent");
            lstCloudServers.Add(cloudClientEvent);

            CloudServer cloudTKMatchFaceV3 = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE_V3), string.Empty, "YAP_TKMfv3");
            lstCloudServers.Add(cloudTKMatchFaceV3);

            CloudServer cloudAuthenticateFingerprintV2 = new CloudServer(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_AUTHENTICATE_FINGERPRINT_V2), string.Empty, "YAP_TKAuthClientClaimV2");
            lstCloudServers.Add(cloudAuthenticateFingerprintV2);

            // The result always holds 24 entries, one for each Add above. No entry is checked here
            // for an empty or duplicate URI.
            return lstCloudServers;
        }

        /// <summary>
        /// Get CSP Device Enrollment URL
        /// </summary>
        /// <returns></returns>
        private static string GetCSPDeviceEnrollmentURL()
        {
            string enrollUrl = string.Empty;
            try
            {
                // Nothing in this class calls IsCSPEnabled before this lookup, so the CSP query is
                // attempted every time a URL is needed.
                enrollUrl = McBioDeviceIDHelpers.GetCSPDeviceIdEnrollmentUrl();

                //This will be an empty result if CSP is not installed. Fall back to TM.
                if (!string.IsNullOrEmpty(enrollUrl))
                {
                    _logger.Debug("CSP Enrollment URL from CSP: " + enrollUrl);
                }
                else
                {
                    enrollUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.CSP_DEVICE_ID_ENROLL_TM);
                }
            }
            catch (Exception ex)
            {
                string exMessage = "Unable to retrieve GetCSPDeviceEnrollmentURL from CSPServicediscovery: " + ex.Message;
                // Both the empty-result case and the throwing case end on the same TM fallback
                // URI. An exception thrown by GetFallbackUri inside this catch is not handled here
                // and reaches the catch in GetDeviceId.
                enrollUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.CSP_DEVICE_ID_ENROLL_TM);
                _logger.Error(exMessage);
            }

            return enrollUrl;
        }

        /// <summary>
        /// Gets Device ID from CSP
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceId()
        {

            ReportLogHelper reporthelper = new ReportLogHelper();
            string cspDeviceUID = string.Empty;
            try
            {
                // Only the application ID, device type and OS carry values. The client ID and
                // nonce are sent as empty strings, so the server assigns the client ID that is
                // read back below.
                CSPEnrollRequestData enrollRequestData = new CSPEnrollRequestData
                {
                    application_id = YAPServiceSettings.Default.ApplicationID,
                    client_id = "",
                    dev_type = "PC",
                    nonce = "",
                    os = "Windows"
                };

                CSPEnrollRequest enrollRequest = new CSPEnrollRequest();
                enrollRequest.enroll_request = enrollRequestData;

                // Newtonsoft uses the property names as JSON keys, so the body is an object whose
                // single enroll_request member wraps the fields above.
                string jsonEnrollRequest = JsonConvert.SerializeObject(enrollRequest);

                // Now Actually Enroll
                string cspEnrollURL = GetCSPDeviceEnrollmentURL();
                // The URL is resolved on every call and never cached, so a later CSP install or
                // removal changes where the next request goes.
                McBioWebHelpers.HTTPResults results =  McBioWebHelpers.YapCloudPost(cspEnrollURL, jsonEnrollRequest, "");
                string response = results.getResponse();
                _logger.Debug("McBioTKHelper.GetDeviceId: CSP Response: " + response + " URL:" + cspEnrollURL);
                // Only 200 OK counts as success. Any other status, including other 2xx codes, is
                // logged with its code and leaves the result empty.
                if(HttpStatusCode.OK == results.getStatusCode())
                {
                    _logger.Info("McBioTKHelper.GetDeviceId: CSP Response Status Code == OK");
                    // If the body deserializes to null, reading client_id throws and the catch
                    // below logs it. A body with no client_id yields null, and the method returns
                    // that null.
                    CSPEnrollResponseData enrollResp = JsonConvert.DeserializeObject<CSPEnrollResponseData>(response);
                    cspDeviceUID = enrollResp.client_id;
                }
                else
                {
                    string results_msg = "Error while getting response from CSP for Device Enrollment: " + results.getStatusCode();
                    _logger.Error(results_msg);
                }
            }
            catch (Exception ex)
            {
                string exMessage = "McBioTKHelper::GetDeviceId Exception Error: " + ex.Message;
                _logger.Error(exMessage);
            }
            // Returns an empty string on every failure path, so callers cannot tell a failed
            // enrollment from a server that returned an empty client_id.
            return cspDeviceUID;
        }


        /// <summary>
        /// Gets Device UDID
        /// </summary>
        /// <returns></returns>
        public static string GetUDID()
        {

            string hashedString = string.Empty;
            try
            {
                // This is the first non-empty adapter address in enumeration order, so the UDID
                // can change when adapters are added, removed or reordered.
                string macAddress = GetMacAddress();
                string machineName = System.Environment.MachineName;
                McBioCSPService cspInstance = McBioCSPService.GetInstance();
                // The hash input joins the address and the name with a dash. For example,
                // "00155D010203" and "DESKTOP1" become "00155D010203-DESKTOP1". If no adapter has
                // an address, the input starts with "-".
                hashedString = cspInstance.GenerateSHA2Hash(macAddress + "-" + machineName);
            }
            catch (Exception ex)
            {
                string exMessage = "McBioTKHelper::GetUDID - There was a problem with obtaining UDID: " + ex.Message;
                ReportLogHelper reporthelper = new ReportLogHelper();
                // Failures are logged both locally and remotely, and then the empty string set
                // above is returned instead of throwing.
                reporthelper.LogData(string.Empty, exMessage, "GetUDID", ex.StackTrace, ZenleRen.YAP.Service.RPC.LogDataSeverity.LOG_SEVERITY_ERROR, ZenleRen.YAP.Service.RPC.LogTarget.LOCAL_AND_REMOTE, null, null);

            }
            return hashedString;
        }

        /// <summary>
        /// Gets Mac Address of Device
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddress()
        {
            // Enumeration order comes from the OS, and this method adds no sorting or filtering by
            // adapter type or status.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            string macaddress = string.Empty;
            foreach (NetworkInterface adapter in nics)
            {
                // The loop keeps reading until an adapter yields a non-empty address. For example,
                // if the first adapter is loopback and gives "", and the next gives
                // "00155D010203", the second one wins and later adapters are ignored. No adapters,
                // or none with an address, gives string.Empty.
                if (macaddress == string.Empty)
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    // PhysicalAddress.ToString gives uppercase hex digits with no separators,
                    // which is the form that reaches the hash in GetUDID.
                    macaddress = adapter.GetPhysicalAddress().ToString();
                }
            }
            return macaddress;
        }


        public static List<AppInfoResponse> GetAppInfo()
        {
            // The list is always returned, never null: it holds one entry on success and stays
            // empty if reading the provision ID throws.
            List<AppInfoResponse> appInfo = new List<AppInfoResponse>();

            try
            {

                AppInfoResponse appResponse = new AppInfoResponse();
                // Only ProvisionId is filled in, and every other member of the response keeps its
                // default value.
                appResponse.ProvisionId = SettingsHelper.GetProvisionId();
                appInfo.Add(appResponse);

            }
            catch (Exception ex)
            {
                string exMessage = "McBioTKHelper::GetAppInfo Exception Error: " + ex.Message;
                ReportLogHelper reporthelper = new ReportLogHelper();
                // Unlike GetUDID, this failure is written to the remote report and also to the
                // shared local logger.
                reporthelper.LogData(string.Empty, exMessage, "GetAppInfo", ex.StackTrace, ZenleRen.YAP.Service.RPC.LogDataSeverity.LOG_SEVERITY_ERROR, ZenleRen.YAP.Service.RPC.LogTarget.LOCAL_AND_REMOTE, null, null);
                _logger.Error(exMessage);
            }
            return appInfo;
        }
        /// <summary>
        /// Returns whether CSP is enabled
        /// </summary>
        public static bool IsCSPEnabled()
        {
            // This passes the setting straight through with no caching or extra checks, so every
            // call reflects whatever SettingsHelper returns at that moment.
            return SettingsHelper.GetCSPEnabled(); ;
        }
    }
}
