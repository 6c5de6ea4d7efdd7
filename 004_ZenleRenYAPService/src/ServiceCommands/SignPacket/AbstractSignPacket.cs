/*
 * Base for sign-packet commands. A subclass parses the incoming JSON request and returns an
 * enriched body, and Execute wraps that body as {"BodyPayload":...} in a response string that
 * GetJsonResponse reads back. The static helpers gather values the subclasses add to the body,
 * such as the Windows user's puid, the cloud-formatted device id, OTP data, device and wifi info,
 * and video device ids. Most helpers log a failure and return a default (an empty string, null or
 * a fresh object) instead of throwing, so a subclass still produces a body, just with missing
 * fields.
 */
namespace ZenleRen.YAP.Service.ServiceCommands.SignPacket {
    using BaseObjects;
    using Common;
    using Common.SignPacket;
    using Data.DTO;
    using Logging;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using RPC;
    
    abstract class AbstractSignPacket : AbstractCommand {
        private static ServiceLogger _logger = new ServiceLogger();
        protected string _jsonRequest;
        protected string _jsonResponse;
        /// <summary>
        /// The lock object is static, so Execute and GetJsonResponse are serialized across every
        /// instance of every subclass, not per command.
        /// </summary>
        private static readonly object _mResponse = new object();

        public AbstractSignPacket(string jsonRequest) {
            _jsonRequest = jsonRequest;
            _jsonResponse = string.Empty;
        }

        /// <summary>
        /// Subclasses check the raw request text for their own operation name.
        /// </summary>
        public abstract bool isValidOperation(string jsonRequest);
        protected abstract string PopulateBodyPayload(string jsonRequest);

        /// <summary>
        /// Returns an empty string for a null or empty body. Otherwise it returns a
        /// "HeaderPayload":{...} fragment without outer braces, with the last comma removed if
        /// there is one after the first character.
        /// </summary>
        protected string PopulateHeaderPayload(string bodyPayload) {
            string jsonHeaderPayload = "";

            StringBuilder json = new StringBuilder();

            if (!string.IsNullOrEmpty(bodyPayload)) {
                json.Append("\"HeaderPayload\":{");

                try {
                    McBioCSPService mcBioCSPService = McBioCSPService.GetInstance();
                    StringBuilder stringBuilder = new StringBuilder();

                    if (_logger.isDebugEnabled()) {
                        StringBuilder stringBuilder1 = new StringBuilder();
                        stringBuilder1.Append("Security Tokens for Post ");
                        stringBuilder1.Append(bodyPayload);
                        stringBuilder1.Append(": ");
                        stringBuilder1.Append(stringBuilder.ToString());
                        _logger.Debug(stringBuilder1.ToString());
                    }
                    
                }
                catch (Exception exception) {
                    // Failures here are only logged; the closing brace is still appended, so the
                    // fragment stays balanced.
                    string message = "Error while gathering Security tokens for POST from McBioCSPService " + exception;
                    _logger.Error(message);
                }

                json.Append("}");
                jsonHeaderPayload = json.ToString();
                int indexOf = jsonHeaderPayload.LastIndexOf(",");
                if (indexOf > 0) {
                    jsonHeaderPayload = jsonHeaderPayload.Remove(indexOf, 1);
                }
            }

            return jsonHeaderPayload;
        }

        public override bool Execute() {
            // Building and storing happen under the lock, so a concurrent GetJsonResponse never
            // sees a half-written value. Exceptions from PopulateBodyPayload are not caught here;
            // they leave the previous response in place and reach the caller.
            lock (_mResponse) {
                bool success = false;
                StringBuilder jsonResponse = new StringBuilder();

                // Example: a body of {"data":{}} becomes {"BodyPayload":{"data":{}}}.
                jsonResponse.Append("{\"BodyPayload\":");
                string bodyPayload = PopulateBodyPayload(_jsonRequest);
                jsonResponse.Append(bodyPayload);
                jsonResponse.Append("}");

                _jsonResponse = jsonResponse.ToString();

                // True whenever the body is built; a failure shows up only as an exception.
                success = true;
                return success;
            }
        }

        public string GetJsonResponse() {
            lock (_mResponse) {
                return _jsonResponse;
            }
        }

        /// <summary>
        /// Returns an empty string on failure, which GetPuid then passes on as the Windows user.
        /// </summary>
        internal static string GetWindowsUser() {
            string currentWinUser = string.Empty;

            try {
                currentWinUser = McBioCloudAPIsHelpers.GetWuser();
            }
            catch (Exception exception) {
                string message = "Couldn't retrieve current windows user. Exception: " + exception.ToString();
                ReportLogHelper mcReportLogHelper = new ReportLogHelper();
                mcReportLogHelper.LogData(string.Empty, message, "GetWindowsUser", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                _logger.Error(message);
            }

            return currentWinUser;
        }

        //Gets the Puid property value.
        internal static string GetPuid(string email) {
            string puid = string.Empty;

            try {
                string currentWinUser = GetWindowsUser();

                puid = McBioCloudAPIsHelpers.GetPuid(currentWinUser, email);
            }
            catch (Exception exception) {
                string message = "Couldn't retrieve remoteUserInfo (profileUID) for current windows user.  Exception: " + exception.ToString();
                ReportLogHelper mcReportLogHelper = new ReportLogHelper();
                mcReportLogHelper.LogData(string.Empty, message, "GetPuid", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                _logger.Error(message);
            }

            return puid;
        }

        //Specific Formatting is required for the DeviceId in order to call Cloud APIs.
        internal static string GetDeviceIdFormatedForCloud() {
            // On failure returns an empty string and logs only to the service log, not to the
            // report log.
            string deviceId = string.Empty;
            try {
                deviceId = McBioCloudAPIsHelpers.GetDeviceIDForCloud();
            }
            catch (Exception exception) {
                string message = "Error while gathering deviceId formatted for Cloud from McBioCSPService " + exception;
                _logger.Error(message);
            }

            return deviceId;
        }

        /// <summary>
        /// No exception handling here, so a failure in the session manager reaches the caller.
        /// </summary>
        internal static bool GetActiveSession() {
            bool isActive;

            ActiveSessionManager manager = ActiveSessionManager.Instance();

            isActive = manager.IsActiveSession();

            return isActive;
        }

        internal static BCADeviceID GetOtpData() {
            // Starts with a new BCADeviceID, so a lookup that throws still returns a non-null
            // object; a null returned by the helper itself is passed through as is.
            BCADeviceID deviceId = new BCADeviceID();

            try {
                deviceId = McBioCloudAPIsHelpers.GetOTPData();
            }
            catch (Exception exception) {
                string message = "Error while gathering OTPData formatted for Cloud from McBioCSPService " + exception;
                ReportLogHelper mcReportLogHelper = new ReportLogHelper();
                mcReportLogHelper.LogData(string.Empty, message, "GetOtpData", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                _logger.Error(message);
            }

            return deviceId;
        }

        internal static BCAAdapter.DeviceInfo GetDeviceContextInfoData() {
            // Null on failure, logged only to the service log; callers check for null before
            // copying fields.
            BCAAdapter.DeviceInfo deviceInfo = null;
            try {
                deviceInfo = McBioCloudAPIsHelpers.GetDeviceInfo();
            }
            catch (Exception exception) {
                string message = "Error while gathering GetDeviceContextInfoData formatted for Cloud from McBioCSPService " + exception;
                _logger.Error(message);
            }

            return deviceInfo;
        }

        internal static BCAAdapter.WifiInfo GetWifiInfoData() {
            BCAAdapter.WifiInfo wifiInfo = null;
            try {
                wifiInfo = McBioCloudAPIsHelpers.GetWifiInfo();
            }
            catch (Exception exception) {
                string message = "Error while gathering WifiInfo from McBioCSPService " + exception;
                ReportLogHelper mcReportLogHelper = new ReportLogHelper();
                // Failures here and in GetVideoDeviceIDs are reported with LogTarget.LOCAL, while
                // GetWindowsUser, GetPuid and GetOtpData report locally and remotely.
                mcReportLogHelper.LogData(string.Empty, message, "GetWifiInfoData", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL, null, null);
                _logger.Error(message);
            }

            return wifiInfo;
        }

        internal static string[] GetVideoDeviceIDs() {
            string[] videoDeviceIDs = null;

            // The instance is fetched outside the try, so an error getting it is not caught; only
            // the id query falls back to null.
            McBioBCAService mcBioBCAService = McBioBCAService.GetInstance();

            try
            {
                videoDeviceIDs = mcBioBCAService.GetVideoDeviceIDs();
            }
            catch (Exception exception)
            {
                string message = "Error while gathering GetVideoDeviceIDs " + exception;
                ReportLogHelper mcReportLogHelper = new ReportLogHelper();
                mcReportLogHelper.LogData(string.Empty, message, "GetVideoDeviceIDs", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL, null, null);
                _logger.Error(message);
            }

            return videoDeviceIDs;
        }

    }
}
