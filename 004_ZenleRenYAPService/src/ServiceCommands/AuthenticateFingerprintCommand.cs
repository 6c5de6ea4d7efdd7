/*
 * Authenticates a fingerprint sign-in for a linked remote user. Execute looks the user up in the
 * local database by email and checks that the given sid has fingerprint enabled. It then builds a
 * signed auth claim token from the user's stored certificate and private key, and posts that token
 * with the OAuth fields to the cloud. The outcome is kept in one FPAuthResponse whose status moves
 * forward stage by stage, so callers read GetResult after Execute to learn whether the cloud
 * answered and, if not, which stage stopped the flow.
 */
namespace ZenleRen.YAP.Service.ServiceCommands
{
    using ZenleRen.YAP.Service.BaseObjects;
    using ZenleRen.YAP.Service.Common;
    using ZenleRen.YAP.Service.Common.RemoteOperations;
    using ZenleRen.YAP.Service.Data;
    using ZenleRen.YAP.Service.RPC;
    using System;
    using ZenleRen.YAP.Service.Logging;

    internal class AuthenticateFingerprintCommand : AbstractCommand
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();

        private readonly string _email;
        private readonly string _sid;

        private readonly string _clientId;
        private readonly string _culture;
        private readonly string _oauthTransId;
        private readonly string _nonce;
        private readonly string _version;


        /// <summary>
        /// Single result object shared by Execute and GetResult; the reference is readonly, but
        /// Execute rewrites its Status and Response in place.
        /// </summary>
        private readonly FPAuthResponse _authResult;

        public AuthenticateFingerprintCommand(int registrationId, string email, string sid,
            string clientId, string culture, string oauthTransId, string nonce, string version)
            : base(registrationId)
        {
            _email = email;
            _sid = sid;
            _clientId = clientId;
            _culture = culture;
            _oauthTransId = oauthTransId;
            _nonce = nonce;
            _version = version;

            // Starts as FP_SYSTEM_ERROR, which is what GetResult reports if it is called before
            // Execute has run.
            _authResult = new FPAuthResponse {Status = FPAuthStatusCode.FP_SYSTEM_ERROR};
        }

        /// <summary>
        /// Returns true only when the cloud request itself went through. A false return comes with
        /// a status that names the stage where the flow stopped.
        /// </summary>
        public override bool Execute()
        {
            bool isSuccess = false;

            // Each stage sets its own error code before doing its work, so an exception thrown
            // inside that stage leaves the code in place when the catch block runs. For example, a
            // failure while building the claim token leaves FP_CRYPT_ERROR.
            _authResult.Status = FPAuthStatusCode.FP_DB_ERROR;

            try
            {
                RemoteUserInfo remoteUser = McBioDBService.GetDefaultDAO("").GetRemoteUserByEmail(_email);

                // Set before the null check so that a user missing from the database is reported
                // as not linked rather than as a database error.
                _authResult.Status = FPAuthStatusCode.FP_NOT_LINKED_ERROR;
                Assert.ThrowExceptionIfNull(remoteUser, "remoteUser", "There is no remote user in DB for email:" + _email);

                // If the sid has no fingerprint enabled, nothing else runs: the status stays
                // FP_NOT_LINKED_ERROR and Execute returns false.
                if (remoteUser.HasFingerprintSid(_sid))
                {
                    Logger.Debug("Fingerprint Authenticated OK");

                    _authResult.Status = FPAuthStatusCode.FP_CRYPT_ERROR;
                    Security.CloudCertificatesHelper cloudCertHelper = new Security.CloudCertificatesHelper(remoteUser.FingerprintCertificateRawData,
                                                                                                            remoteUser.FingerprintPrivateKey,
                                                                                                            Logger.ToSecurityLogger());

                    // The puid comes from the current Windows user paired with this email. That
                    // helper returns an empty string instead of throwing when the lookup fails, so
                    // the token can still be built, with an empty puid.
                    string puid = SignPacket.AbstractSignPacket.GetPuid(_email);
                    string deviceId = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();

                    // We need to pass the remote user email in order to get the corresponding certificate to be used for signing the Auth Claim token
                    string authClaimToken = cloudCertHelper.ObtainAuthClaimToken(_email, puid, deviceId, _oauthTransId);

                    AuthenticateFingerprintOperation postToCloud = new AuthenticateFingerprintOperation( _email,
                                                                                                         _culture,
                                                                                                         _clientId,
                                                                                                         _oauthTransId,
                                                                                                         _nonce,
                                                                                                         _version,
                                                                                                         authClaimToken);

                    // Covers both an exception during the post and ExecuteRequest returning false;
                    // in the false case the status stays FP_POSTCLOUD_ERROR and Execute returns
                    // false.
                    _authResult.Status = FPAuthStatusCode.FP_POSTCLOUD_ERROR;
                    if (postToCloud.ExecuteRequest())
                    {
                        string response = postToCloud.GetResponse();
                        // A completed request counts as success for Execute even when the cloud
                        // rejects it. The rejection shows only as FP_UNAUTHORIZED_ERROR, and the
                        // raw response is stored either way.
                        if (postToCloud.WasSuccessful())
                        {
                            _authResult.Status = FPAuthStatusCode.FP_AUTH_OK;
                        }
                        else
                        {
                            _authResult.Status = FPAuthStatusCode.FP_UNAUTHORIZED_ERROR;
                        }

                        _authResult.Response = response;

                        isSuccess = true;
                    }
                    else
                    {
                        Logger.Info("Authenticate fingerprint cloud call Unsucessful");
                    }
                }
                else
                {
                    Logger.Debug("Fingerprint NOT Authenticated. FP is not enabled for this sid");
                }

            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown: they are logged locally and remotely, isSuccess
                // stays false and the status keeps whichever stage code was set last.
                string exceptionMsg = "Exception: " + ex.Message;

                ReportLogHelper reportLogHelper = new ReportLogHelper();

                reportLogHelper.LogData(string.Empty,
                                         exceptionMsg,
                                         "AuthenticateFingerprintCommand - Execute",
                                         ex.StackTrace,
                                         LogDataSeverity.LOG_SEVERITY_ERROR,
                                         LogTarget.LOCAL_AND_REMOTE,
                                         null, null);

                Logger.Error(exceptionMsg);
            }

            return isSuccess;
        }

        /// <summary>
        /// Returns the same mutable object each time, so a caller holding it also sees any later
        /// Execute update.
        /// </summary>
        public FPAuthResponse GetResult()
        {
            return _authResult;
        }
    }
}
