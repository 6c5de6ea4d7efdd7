/*
 * Performs the fingerprint client-claim authentication call as a RemoteOperation. CreateRequest
 * builds the JSON body from the email, transaction ID and claim token, plus a device context
 * fetched through a synchronous GetDeviceContextCommand. The primary and fallback URLs come from
 * the shared URL helpers, and the raw response text is kept as the result. Success is judged by
 * the inherited IsResponseSuccessful applied to that stored text.
 */
using System;
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.Common.URIs;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.ServiceCommands;
using Newtonsoft.Json;

namespace ZenleRen.YAP.Service.Common.RemoteOperations
{
    internal class AuthenticateFingerprintOperation : RemoteOperation<string>
    {
        private readonly string _email;
        private readonly string _culture;
        private readonly string _clientId;
        private readonly string _oauthTransId;
        private readonly string _nonce;
        private readonly string _version;
        private readonly string _authClaimToken;
        /// <summary>
        /// Null until ParseResponse runs, so WasSuccessful and GetResponse see null before a
        /// response has been parsed.
        /// </summary>
        private string _response;

        public AuthenticateFingerprintOperation(string email, string culture, string clientId,
            string oauthTransId, string nonce, string version, string authClaimToken)
        {
            _email = email;
            _culture = culture;
            _clientId = clientId;
            _oauthTransId = oauthTransId;
            _nonce = nonce;
            _version = version;
            _authClaimToken = authClaimToken;
            _response = null;
        }

        protected override string CreateRequest()
        {
            string requestBody;
            try
            {
                //build AuthenticateClientClaimRequest
                AuthenticateClientClaimRequest authenticateClientClaimRequest = new AuthenticateClientClaimRequest();
                // The one transaction ID fills both oTransId and oAuthTransId.
                UserDataV2 userData = new UserDataV2()
                {
                    email = _email,
                    oTransId = _oauthTransId,
                    authClaimToken = _authClaimToken,
                    oAuthTransId = _oauthTransId
                };
                authenticateClientClaimRequest.userData = userData;
                // The device context is computed from the same user data, which it receives
                // serialized to JSON.
                authenticateClientClaimRequest.deviceData = GetDeviceContext(userData);
                requestBody = JsonConvert.SerializeObject(authenticateClientClaimRequest);
            }
            catch (Exception ex)
            {
                // Logged at warning level and rethrown unchanged, so no partial request body is
                // ever returned.
                Logger.Warn("Error occurred while create AuthenticateClientClaimRequest: " + ex.Message);
                throw;
            }
            // Only the body length is logged, which keeps the email and claim token out of the
            // log.
            Logger.Info("Payload AuthenticateClientClaimRequest created, length: " + (requestBody ?? string.Empty).Length);
            return requestBody;
        }

        protected override string GetEndpointUrl()
        {
            return McBioDeviceIDHelpers.GetAuthClientV2Url();
        }

        protected override string GetFallbackUrl()
        {
            return IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_AUTHENTICATE_FINGERPRINT_V2);
        }

        protected override void ParseResponse(string responseJson)
        {
            _response = responseJson;
        }

        public override bool WasSuccessful()
        {
            return IsResponseSuccessful(_response);
        }

        public override string GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Runs the command synchronously and deserializes its ResponseContext only when the runner
        /// reports success; on failure the caller gets an empty DeviceContextResponse rather than
        /// null.
        /// </summary>
        private static DeviceContextResponse GetDeviceContext(UserDataV2 userData)
        {
            DeviceContextResponse deviceContextResponse = new DeviceContextResponse();
            var context = JsonConvert.SerializeObject(userData);
            GetDeviceContextCommand getDeviceContextCommand = new GetDeviceContextCommand(context);
            Runner runner = new Runner();
            bool result = runner.Sync(getDeviceContextCommand);
            if (result)
            {
                deviceContextResponse = JsonConvert.DeserializeObject<DeviceContextResponse>(getDeviceContextCommand.ResponseContext);
            }
            return deviceContextResponse;
        }
    }
}
