/*
 * Sends a remote user enrollment to the cloud and reports whether the cloud accepted it.
 * EnrollRemoteUser drives the flow: CreateRemoteEnrollUserRequest builds the JSON body from the
 * email, name, face image, attested data and device data, GetEnrollRemoteUserURL resolves the
 * endpoint, and the body is then posted. Errors while building the request propagate to the
 * caller. Errors during the post or parse are logged and give false.
 */
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.ServiceCommands.SignPacket;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Net;

using URIs = ZenleRen.YAP.Service.Common.URIs;

namespace ZenleRen.YAP.Service.Common
{
    public static class RemoteEnrollHelper
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();

        /// <summary>
        /// Remote Enroll of user.
        /// </summary>
        /// <returns>Status of enrollment</returns>
        public static bool EnrollRemoteUser(string email, string firstName, string imageData, string attestedData, string cultureCode, string clientId)
        {
            // The request is built outside the try, so an exception rethrown by the builder
            // reaches the caller and skips the telemetry in the finally block.
            var requestSentToRemote = CreateRemoteEnrollUserRequest(email, firstName, imageData, attestedData, cultureCode, clientId);

            var IsEnrolled = false;
            // Starts as an empty response so the finally block still has an object to send when
            // the post throws or the status is not OK.
            var enrollmentResponse = new enrollRemoteUserResponse();

            var remoteMatchUrl = GetEnrollRemoteUserURL();
            try
            {
                var timer = Stopwatch.StartNew();
                var response = McBioWebHelpers.YapCloudPost(remoteMatchUrl, requestSentToRemote, "");
                timer.Stop();

                // The raw body is logged before the status check, so failed responses also leave
                // their text in the log.
                var strResponseVal = response.getResponse();

                Logger.Info("McBioWebHelpers.HTTPResults.getResponse() for enroll remote user : " + strResponseVal);

                // Only an OK status is parsed. Any other status returns false without
                // deserializing.
                if (HttpStatusCode.OK == response.getStatusCode())
                {
                    Logger.Info("McBioWebHelpers.HTTPResults.getStatusCode() == OK");
                    enrollmentResponse = JsonConvert.DeserializeObject<enrollRemoteUserResponse>(strResponseVal);
                    // If the body deserializes to null or lacks ResponseResult, the resulting
                    // exception is caught below and the method returns false.
                    IsEnrolled = enrollmentResponse.ResponseResult.IsSuccess;
                }
            }
            catch (Exception exc)
            {
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, "Error while calling cloud for enroll remote user: " + exc.Message, "EnrollRemoteUser", exc.StackTrace, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);
            }
            finally
            {
                // Runs whether the post succeeded, was rejected or threw, so telemetry gets one
                // call per attempted enrollment.
                Telemetry.SendSingleEnrollmentUser(enrollmentResponse);
            }

            return IsEnrolled;
        }

        /// <summary>
        /// Create enroll remote user Request
        /// </summary>
        /// <returns></returns>
        private static string CreateRemoteEnrollUserRequest(string email, string firstName, string imageData, string attestedData, string cultureCode, string clientId)
        {
            var strRequestSent = string.Empty;
            try
            {
                enrollRemoteUserData enrollRemoteUserRequest = new enrollRemoteUserData();

                enrollRemoteUserRequest.userData = new enrollUserData();
                enrollRemoteUserRequest.userData.enrollFaceData = new enrollFaceData();
                enrollRemoteUserRequest.userData.email = email;
                enrollRemoteUserRequest.userData.firstName = firstName;
                // The culture is fixed here, so the cultureCode argument does not reach the
                // payload.
                enrollRemoteUserRequest.userData.preferredCultureCode = "en-us";
                enrollRemoteUserRequest.userData.enrollFaceData.imageData1 = imageData;
                enrollRemoteUserRequest.userData.enrollFaceData.imageAttestedData1 = attestedData;

                // The null-coalescing steps reuse any sub-objects the constructor already created
                // and create them only when they are null.
                var contextData = enrollRemoteUserRequest.contextData ?? new contextData();
                var otpInfo = contextData.otpInfo ?? new otpInfo();

                // One device object supplies both values: its device ID goes into otp and its
                // challenge into qn.
                BCADeviceID deviceIdObj = AbstractSignPacket.GetOtpData();
                
                otpInfo.otp = deviceIdObj.GetDeviceID();
                otpInfo.qn = deviceIdObj.GetChallenge();
                contextData.otpInfo = otpInfo;
                enrollRemoteUserRequest.contextData = contextData;

                var ysvcData = enrollRemoteUserRequest.ysvcData ?? new ysvcData();
                ysvcData.deviceId = AbstractSignPacket.GetDeviceIdFormatedForCloud();
                enrollRemoteUserRequest.ysvcData = ysvcData;

                enrollRemoteUserRequest.rpData = new rpData();
                // The client ID is fixed here, so the clientId argument does not reach the
                // payload.
                enrollRemoteUserRequest.rpData.clientId = "MasterAppSharedKey";

                // Serialization comes last so every nested object assigned above is included in
                // the JSON.
                strRequestSent = JsonConvert.SerializeObject(enrollRemoteUserRequest);
            }
            catch (Exception exc)
            {
                Logger.Warn("Error occurred while create remoteEnrollUserRequest: " + exc.Message);
                // Rethrows after the warning, so the length log below only runs when serialization
                // succeeds.
                throw exc;
            }

            Logger.Info("Payload object Deserialized successfully to JSON string RemoteEnrollUserRequest, length: " + strRequestSent.Length);

            return strRequestSent;
        }

        /// <summary>
        /// Get enroll remote user url.
        /// </summary>
        /// <returns>URL for remote user enrollment.</returns>
        private static string GetEnrollRemoteUserURL()
        {
            string url = string.Empty;
            try
            {
                // The helper's URL is preferred. A null or empty result falls through to the
                // fallback for the enroll-remote-user key.
                url = McBioDeviceIDHelpers.GetEnrollRemoteUserUrl();

                if (!string.IsNullOrEmpty(url))
                {
                    Logger.Debug("FaceMatch URL from CSP: " + url);
                }
                else
                {
                    url = URIs.IRemoteAPIConstants.GetFallbackUri(URIs.IRemoteAPIConstants.ServiceKey.TK_ENROLL_REMOTEUSER);
                }
            }
            catch (Exception ex)
            {
                var strLoggerError = "Unable to retrieve Face Match URL from CSPServicediscovery: " + ex.Message;
                ReportLogHelper reportLogHelperObj = new ReportLogHelper();
                reportLogHelperObj.LogData(string.Empty, strLoggerError, "GetEnrollRemoteUserURL", ex.StackTrace, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);
           
                // Any lookup exception also uses the fallback, so this method returns a URL
                // instead of propagating the error.
                url = URIs.IRemoteAPIConstants.GetFallbackUri(URIs.IRemoteAPIConstants.ServiceKey.TK_ENROLL_REMOTEUSER);
                Logger.Error(strLoggerError);
            }
            return url;
        }
    }
}
