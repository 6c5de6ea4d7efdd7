/*
 * Authenticates a user's peripheral device through a cloud call and records the outcome as a
 * CAAuthResponse status, plus the server's raw response text when the cloud answers. The
 * constructor fills in defaults for a missing client id or culture. Execute then looks up the
 * remote user by email and asks the BCA service for the current authentication state. Only when
 * that state passes IsEnoughConfidence does it fetch the authenticated device, convert it to
 * DeviceInfo and send an AuthenticateCaOperation. Callers run Execute first and then read
 * GetResult; before Execute the status reads CA_SYSTEM_ERROR.
 */
using BCAAdapter;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Common.RemoteOperations;
using ZenleRen.YAP.Service.Common.SignPacket;
using DeviceInfo = ZenleRen.YAP.Service.Common.SignPacket.DeviceInfo;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;


namespace ZenleRen.YAP.Service.ServiceCommands {
    /// <summary>
    /// This class used only for CA (NRT).
    /// </summary>
    internal class AuthenticateCADeviceCommand : AbstractCommand {
        private static ServiceLogger Logger = new ServiceLogger();
        private readonly string _email;
        private string _clientId;
        /// <summary>
        /// Shared result object; Execute overwrites its Status on every path, and GetResult hands
        /// out this same instance.
        /// </summary>
        private readonly CAAuthResponse _authResult;
        private string _culture;
        /// <summary>
        /// Initialization
        /// </summary>
        public AuthenticateCADeviceCommand(int registrationId, string email, string clientId, string culture) : base(registrationId) {
            _email = email;
            _clientId = clientId;
            _culture = culture;
            _authResult = new CAAuthResponse();
            // Starts as CA_SYSTEM_ERROR so a GetResult call made before Execute never reports
            // success.
            _authResult.Status = CAAuthStatusCode.CA_SYSTEM_ERROR;

            CheckForMissingParameters();
        }

        /// <summary>
        /// Replaces a null or empty client id or culture with a default and logs each replacement
        /// as an error; the email is not checked here.
        /// </summary>
        private void CheckForMissingParameters() {
            // Client ID
            if (string.IsNullOrEmpty(_clientId)) {
                _clientId = "CLIENT_ID_PLACEHOLDER";
                Logger.Error("ERROR AddCaDeviceCommand clientId not set. Using default: " + _clientId);
            }

            // Culture
            if (string.IsNullOrEmpty(_culture)) {
                _culture = "EN-US";
                Logger.Error("ERROR AddCaDeviceCommand _culture not set. Using default: " + _culture);
            }
        }

        /// <summary>
        /// Call cloud for authenticate user (attestation)
        /// </summary>
        /// <returns> true if user is successful ... else false </returns>
        public override bool Execute() {
            // Tracks only whether the cloud request completed; whether the user was accepted is
            // carried separately in _authResult.Status.
            bool result = false;
            _authResult.Status = CAAuthStatusCode.CA_DB_ERROR;
            try {
                // Change for MTK client. The MTK client is using EGC as a browser, and the EGC logged in User are different from the NCU Logged in User.
                // To avoid this, we are going to search remote user by email.
                // Get remote user info
                RemoteUserInfo remoteUser = McBioDBService.GetDefaultDAO().GetRemoteUserByEmail(_email);
                // A throw from this check lands in the catch below, which sets CA_SYSTEM_ERROR and
                // leaves the result false.
                Assert.ThrowExceptionIfNull(remoteUser, "remoteUser", "There is no remote user in DB for email:" + _email);

                // The state is queried by email, the same key used for the device lookup below.
                AUTH_STATE authState = McBioBCAService.GetInstance().CaOperationsService.GetCurrentAuthenticationState(_email);

                // Any state outside the three accepted confidence levels skips the device and
                // cloud steps and ends with CA_UNAUTHORIZED_ERROR.
                if (IsEnoughConfidence(authState)) {
                    IPeripheralDevice device = McBioBCAService.GetInstance().CaOperationsService.GetAuthenticatedDevice(_email);

                    // A null device means the cloud is never contacted; the else branch sets
                    // CA_POSTCLOUD_ERROR.
                    if (device != null) {
                        DeviceInfo deviceInfo = CaDeviceHelper.ToDeviceInfo(device);
                        AuthenticateCaOperation operation = new AuthenticateCaOperation(_email, deviceInfo, _culture, _clientId);

                        // Execute cloud call
                        if (operation.ExecuteRequest()) {
                            // The response text is kept for both outcomes, so a rejected
                            // authentication still returns the server's body to the caller.
                            string serverResult = operation.GetResponse();
                            // WasSuccessful separates an accepted authentication (CA_AUTH_OK) from
                            // a server rejection (CA_UNAUTHORIZED_ERROR); both count as a
                            // completed call and set result to true.
                            if (operation.WasSuccessful()) {
                                _authResult.Status = CAAuthStatusCode.CA_AUTH_OK;
                            } else {
                                _authResult.Status = CAAuthStatusCode.CA_UNAUTHORIZED_ERROR;
                            }

                            _authResult.Response = serverResult;

                            result = true;
                        } else {
                            // Reached when the request itself did not complete; no response is
                            // stored and the status becomes CA_GET_AUTHENTICATED_DEVICE_ERROR.
                            Logger.Error("Authenticate CA Device - Get Device from BCA Not found");
                            _authResult.Status = CAAuthStatusCode.CA_GET_AUTHENTICATED_DEVICE_ERROR;
                        }
                    } else {
                        Logger.Error("Authenticate CA Device cloud call Unsucessful");
                        _authResult.Status = CAAuthStatusCode.CA_POSTCLOUD_ERROR;
                    }
                } else {
                    Logger.Error("Authenticate CA Device cAuthenticate Fails");
                    _authResult.Status = CAAuthStatusCode.CA_UNAUTHORIZED_ERROR;
                }
            } catch (Exception ex) {
                // Any exception, including one from the remote-user check or a BCA call, ends with
                // CA_SYSTEM_ERROR, a local and remote error log, and a false return.
                _authResult.Status = CAAuthStatusCode.CA_SYSTEM_ERROR;
                string message = "Exception: " + ex.Message;
                ReportLogHelper helper = new ReportLogHelper();
                helper.LogData(
                    "",
                    message,
                    "AuthenticateFingerprintCommand - Execute",
                    ex.StackTrace,
                    LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_REMOTE,
                    null, null);
                Logger.Error(message);
            }
            return result;
        }

        /// <summary>
        /// check required confidence
        /// </summary>
        private static bool IsEnoughConfidence(AUTH_STATE authState) {
            Logger.Debug("IsEnoughConfidence Checking authState: " + authState);

            Logger.Debug("IsEnoughConfidence for testing, allow in any situation but high confidence");
            // Accepts high, medium-high and medium-low confidence; every other AUTH_STATE value
            // returns false.
            return authState == AUTH_STATE.AUTH_STATE_HIGH_CONFIDENCE ||
                   authState == AUTH_STATE.AUTH_STATE_MED_HIGH_CONFIDENCE ||
                   authState == AUTH_STATE.AUTH_STATE_MED_LOW_CONFIDENCE;
        }
        /// <summary>
        /// called by the other part of the module
        /// </summary>
        public CAAuthResponse GetResult() {
            // Returns the live result object, so its contents reflect the latest Execute call.
            return _authResult;
        }

    }
}
