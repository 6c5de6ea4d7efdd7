/*
 * Registers a device for a user through a chain of dependent steps and reports which step failed
 * through a CAAuthResponse status. Execute first requires a remote user for the email and
 * deserializes the device JSON. It then sets a context policy in the BCA service, sends an
 * AddCaDeviceOperation to the cloud and reads a UAS token from the reply. The token becomes the
 * user's authentication state, and the policy engine's blob is saved as a new policy row. Each
 * step runs only if the previous one succeeded, and each failure sets its own status code. Execute
 * returns true, with CA_AUTH_OK, only when every step succeeds.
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
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ZenleRen.YAP.Service.ServiceCommands.CA
{
    internal class AddCaDeviceCommand : AbstractCommand
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();

        private readonly string _email;
        private readonly string _deviceJson;
        private string _clientId;
        private string _culture;
        private readonly string _idToken;
        /// <summary>
        /// Holds the outcome; it starts as CA_SYSTEM_ERROR so reading it before Execute never shows
        /// success.
        /// </summary>
        private readonly CAAuthResponse _authResult;

        public AddCaDeviceCommand(int registrationId, string email, string deviceJson, string clientId, string culture, string idToken) : base(registrationId)
        {
            _email = email;
            _deviceJson = deviceJson;
            _clientId = clientId;
            _culture = culture;
            _idToken = idToken;
            _authResult = new CAAuthResponse();
            _authResult.Status = CAAuthStatusCode.CA_SYSTEM_ERROR;

            CheckForMissingParameters();
        }

        /// <summary>
        /// Replaces a null or empty client id or culture with a default and logs each replacement
        /// as an error; email, device JSON and id token are not checked.
        /// </summary>
        private void CheckForMissingParameters()
        {
            // Client ID
            if (string.IsNullOrEmpty(_clientId))
            {
                _clientId = "CLIENT_ID_PLACEHOLDER";
                Logger.Error("ERROR AddCaDeviceCommand clientId not set. Using default: " + _clientId);
            }

            // Culture
            if (string.IsNullOrEmpty(_culture))
            {
                _culture = "EN-US";
                Logger.Error("ERROR AddCaDeviceCommand _culture not set. Using default: " + _culture);
            }
        }
        /// <summary>
        /// Call cloud to add a new CA device
        /// </summary>
        /// <returns> true if device was added and policy was stored successfully </returns>
        public override bool Execute()
        {
            bool result = false;
            _authResult.Status = CAAuthStatusCode.CA_DB_ERROR;
            try
            {
                // Change for MTK client. The MTK client is using EGC as a browser, and the EGC logged in User are different from the NCU Logged in User.
                // To avoid this, we are going to search remote user by email.
                // Get remote user info
                RemoteUserInfo remoteUser = McBioDBService.GetDefaultDAO().GetRemoteUserByEmail(_email);
                // A throw from this check, like any other exception in Execute, ends in the catch
                // with CA_SYSTEM_ERROR.
                Assert.ThrowExceptionIfNull(remoteUser, "remoteUser", "There is no remote user in DB for email:" + _email);

                // Malformed JSON throws and lands in the catch; only JSON that parses to null,
                // such as the literal null, reaches the CA_DESERIALIZE_DEVICE_ERROR branch.
                DeviceInfo deviceInfo = JsonConvert.DeserializeObject<DeviceInfo>(_deviceJson);

                // valid json structure.. convert to DeviceInfo and pass it to cloud
                Logger.Debug("AddCADeviceCommand deserialized device json");

                if (deviceInfo != null)
                {
                    Logger.Debug("AddCADeviceCommand peripheral devices returned");

                    // The context policy is set before the cloud call, so a failure here stops the
                    // command without contacting the cloud.
                    BCAPolicy peripheralDevicePolicy = McBioBCAService.GetInstance().CaOperationsService.SetContextPolicy(_email, deviceInfo);
                    if (peripheralDevicePolicy != null)
                    {
                        Logger.Debug("AddCADeviceCommand Set Context Policy");

                        // The id token is needed only by this cloud operation; nothing else in
                        // Execute reads it.
                        AddCaDeviceOperation operation = new AddCaDeviceOperation(_email, deviceInfo, _culture, _clientId, _idToken);

                        Logger.Debug("AddCADeviceCommand AddFactorOperation to the cloud performed");

                        // Execute cloud call
                        if (operation.ExecuteRequest() && operation.WasSuccessful())
                        {
                            Logger.Debug("AddCADeviceCommand cloud operation successful");

                            // The raw response is stored as soon as the cloud call succeeds, so
                            // failures in the later steps still return it to the caller.
                            _authResult.Response = operation.GetResponse();

                            // If the body deserializes to null, reading uasTokenInfo throws and
                            // the catch sets CA_SYSTEM_ERROR instead of the token error.
                            AddCaDeviceResponse addCaDeviceResponse = JsonConvert.DeserializeObject<AddCaDeviceResponse>(_authResult.Response);

                            var uasToken = addCaDeviceResponse.uasTokenInfo;
                            // A reply without a token stops the chain here with
                            // CA_DESERIALIZE_TOKEN_ERROR.
                            if (uasToken != null)
                            {
                                // set as authenticated - confidence level -say high- whatever the score is, and provide token
                                bool setAuthStateResult = McBioBCAService.GetInstance().CaOperationsService.SetAuthenticationState(_email, uasToken);
                                // A false return stops the chain before any policy blob is read or
                                // saved.
                                if (setAuthStateResult)
                                {
                                    Logger.Debug("AddCADeviceCommand Set Attestation successful");

                                    // Get PEP blob
                                    byte[] pepBlob = McBioBCAService.GetInstance().CaOperationsService.GetPolicyEngine(_email).GetPolicyBlob();
                                    // The blob is read only after both the context policy and the
                                    // authentication state calls have succeeded.
                                    if (pepBlob != null)
                                    {
                                        Logger.Debug("AddCADeviceCommand Get Policy Blob successful");

                                        // Policies DB - create new entry for this user email
                                        PolicyInfo policyInfo = new PolicyInfo(_email, pepBlob);
                                        // The DAO must report true for success; a false return
                                        // sets CA_CREATE_POLICY_ERROR, and the earlier BCA calls
                                        // are not undone here.
                                        if (McBioDBService.GetDefaultDAO().CreateNewPolicy(policyInfo))
                                        {
                                            Logger.Debug("AddCADeviceCommand Create New Policy successful");

                                            // set result to true only when all operations are successful
                                            _authResult.Status = CAAuthStatusCode.CA_AUTH_OK;
                                            result = true;
                                        }
                                        else
                                        {
                                            Logger.Error("AddCADeviceCommand CreateNewPolicy Unsucessful");
                                            _authResult.Status = CAAuthStatusCode.CA_CREATE_POLICY_ERROR;
                                        }
                                    }
                                    else
                                    {
                                        Logger.Error("AddCADeviceCommand GetPolicyBlob Unsucessful");
                                        _authResult.Status = CAAuthStatusCode.CA_GET_POLICY_BLOB_ERROR;
                                    }
                                }
                                else
                                {
                                    Logger.Error("AddCADeviceCommand SetAuthenticationState Unsucessful");
                                    _authResult.Status = CAAuthStatusCode.CA_SET_AUTHENTICATION_STATE_ERROR;
                                }
                            }
                            else
                            {
                                Logger.Error("AddCADeviceCommand Deserialize Token Unsucessful");
                                _authResult.Status = CAAuthStatusCode.CA_DESERIALIZE_TOKEN_ERROR;
                            }
                        }
                        else
                        {
                            // Covers both a request that did not complete and one the server
                            // answered as unsuccessful; no response is stored in either case.
                            Logger.Error("AddCADeviceCommand cloud call Unsucessful");
                            _authResult.Status = CAAuthStatusCode.CA_POSTCLOUD_ERROR;
                        }
                    }
                    else
                    {
                        Logger.Error("AddCADeviceCommand Set Context Policy Unsucessful");
                        _authResult.Status = CAAuthStatusCode.CA_SET_CONTEXT_POLICY_ERROR;
                    }
                }
                else
                {
                    Logger.Error("AddCADeviceCommand Deserialize Device Unsucessful");
                    _authResult.Status = CAAuthStatusCode.CA_DESERIALIZE_DEVICE_ERROR;
                }
            }
            catch (Exception ex)
            {
                // Every exception ends here with CA_SYSTEM_ERROR and a local and remote log;
                // result stays false.
                _authResult.Status = CAAuthStatusCode.CA_SYSTEM_ERROR;
                string message = "Exception: " + ex.Message;
                ReportLogHelper helper = new ReportLogHelper();
                helper.LogData(
                    "",
                    message,
                    "AddCADeviceCommand - Execute",
                    ex.StackTrace,
                    LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_REMOTE,
                    null,
                    null);

                Logger.Error(message);
            }
            // Runs on every path, including after an exception, so each Execute leaves one final
            // status line in the log.
            Logger.Debug("AddCADeviceCommand::Execute returns:" + result + " with authStatus:" + _authResult);
            return result;
        }

        public CAAuthResponse GetResult()
        {
            // Returns the live result object; read it after Execute.
            return _authResult;
        }
    }
}
