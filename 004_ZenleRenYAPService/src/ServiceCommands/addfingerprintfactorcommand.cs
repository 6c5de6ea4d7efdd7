/*
 * Adds a fingerprint factor for a user already stored in the local database. It generates a client
 * RSA certificate for this device and sends the encoded certificate to the cloud. Only after the
 * cloud accepts it does it enable fingerprint on the user and save the certificate and private key
 * locally. Execute reports success as a bool, while GetResult gives a status code naming the stage
 * where it stopped.
 */
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Common.RemoteOperations;
using ZenleRen.YAP.Service.Common.URIs;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Security;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Adds fingerprint factor to client.
    /// </summary>
    internal class AddFingerprintFactorCommand : AbstractCommand
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();
        private readonly string _email;
        private readonly string _sid;
        private readonly string _clientId;
        private readonly string _culture;
        private readonly string _idToken;
        /// <summary>
        /// Set to the error code of each stage just before that stage runs, so an exception leaves
        /// the code of the stage that failed; it stays FP_SYSTEM_ERROR until Execute runs.
        /// </summary>
        private FPAuthStatusCode _authResult;

        /// <summary>
        /// registrationId goes to the base command; the other values are kept for the cloud request
        /// and the database update.
        /// </summary>
        public AddFingerprintFactorCommand(int registrationId, string email, string sid, string clientId, string culture, string idToken) : base(registrationId)
        {
            _email      = email;
            _sid        = sid;
            _clientId   = clientId;
            _culture    = culture;
            _idToken    = idToken;

            _authResult = FPAuthStatusCode.FP_SYSTEM_ERROR;
        }

        // Override to derived from AbstractCommand class
        public override bool Execute()
        {
            bool ret = false;
            _authResult = FPAuthStatusCode.FP_DB_ERROR;
            try
            {
                // Check email passed is in DB, for auto-enrollment scenario, do not check sid
                RemoteUserInfo remoteUser = McBioDBService.GetDefaultDAO().GetRemoteUserByEmail(_email);
                // A missing user throws here, so the result stays FP_DB_ERROR and the cloud is
                // never contacted.
                Assert.ThrowExceptionIfNull(remoteUser, "remoteUser", "There is no remote user in DB for email:" + _email);
                // generate client RSA certificate
                _authResult = FPAuthStatusCode.FP_CRYPT_ERROR;

                string deviceID = Common.CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
                Logger.Debug("AddFingerprintFactorCommand deviceID:" + deviceID);
                X509Certificate2 rcaCert = GenerateRsaCert(deviceID);

                Logger.Debug("AddFingerprintFactorCommand RCACert created");
                string certRawDataEncoded = McBioWebHelpers.Base64Encode(rcaCert.RawData);

                Logger.Debug("AddFingerprintFactorCommand cert's raw data encoded");
                // add fingerprint data to user in cloud server, produce response, store response data in db
                AddFingerprintFactorOperation fpOp = new AddFingerprintFactorOperation(_email, certRawDataEncoded, _culture, _clientId, _idToken);

                Logger.Debug("AddFingerprintFactorCommand AddFingerprintFactorOperation to the cloud performed");
                // If the request returns false or reports failure without throwing, this code
                // remains the result and Execute returns false.
                _authResult = FPAuthStatusCode.FP_POSTCLOUD_ERROR;
                if (fpOp.ExecuteRequest() && fpOp.WasSuccessful())
                {
                    Logger.Debug("AddFingerprintFactorCommand cloud operation successful, write into DB");

                    _authResult = FPAuthStatusCode.FP_DB_ERROR;
                    remoteUser.EnableFingerprint(_sid);

                    Logger.Debug("AddFingerprintFactorCommand FP enabled");
                    remoteUser.FingerprintCertificateRawData    = rcaCert.RawData;
                    // ToXmlString(true) includes the private parameters, so the stored string
                    // holds the whole key pair.
                    remoteUser.FingerprintPrivateKey            = rcaCert.PrivateKey.ToXmlString(true);

                    Logger.Debug("AddFingerprintFactorCommand private key converted");
                    // Nothing is saved locally until this update; if it fails after the cloud call
                    // succeeded, the result is FP_DB_ERROR.
                    McBioDBService.GetDefaultDAO().UpdateRemoteUser(remoteUser);

                    Logger.Debug("AddFingerprintFactorCommand remote user updated");
                    _authResult = FPAuthStatusCode.FP_AUTH_OK;
                    ret         = true;
                }
                else
                {
                    Logger.Info("AddFingerprintFactor cloud call Unsucessful");
                }
            }
            catch (Exception ex)
            {
                var crashMessage = "Exception: " + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, crashMessage, "AddFingerprintFactorCommand - Execute", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                Logger.Error(crashMessage);
                //no-op, caller will pick the reason from _authResult through GetResult
            }
            Logger.Debug("AddFingerprintFactorCommand::Execute returns:" + ret + " with authStatus:" + _authResult);
            return ret;
        }

        /// <summary>
        /// Makes up to retries + 1 attempts, and a negative count becomes 10. The default of 10
        /// therefore gives 11 attempts. For example, retries = 2 tries at counts 2, 1 and 0, then
        /// rethrows the last exception.
        /// </summary>
        private static X509Certificate2 GenerateRsaCert(string deviceId, int retries = 10)
        {
            X509Certificate2 ret = null;
            if (retries < 0) retries = 10;
            while(retries >= 0) {
                try
                {
                    ret = RSAKeyPair.GenerateClientRSACert(deviceId);
                    
                    break;  // if we reached here, then there was no exception.
                    
                } catch (Exception ex) { // This will catch the exceptions relating to lack of write permissions (caller needs to be an Admin)

                    Logger.Warn("AddFingerprintFactorCommand::GenerateRsaCert Exception (sometimes expected, "+ retries + " retries remaining) generating RSA Cert: " + ex.Message);

                    if (retries == 0)
                    {
                        Logger.Error("AddFingerprintFactorCommand::GenerateRsaCert Zero reamining retries reached. Rethrowing...");
                        throw; // rethrow exception
                    }
                    retries -= 1;
                }
            }


            return ret;
        }

        /// <summary>
        /// Only meaningful after Execute; before it runs, this returns FP_SYSTEM_ERROR.
        /// </summary>
        public FPAuthStatusCode GetResult()
        {
            return _authResult;
        }
    }
}
