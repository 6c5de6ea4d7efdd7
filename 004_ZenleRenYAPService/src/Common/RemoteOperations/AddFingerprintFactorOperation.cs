/*
 * Registers a fingerprint public key for a user through the add-factor cloud endpoint.
 * RemoteOperation.ExecuteRequest drives it: CreateRequest turns the payload from CreatePayload
 * into JSON, the URL comes from GetEndpointUrl or else GetFallbackUrl, and ParseResponse keeps the
 * raw reply. WasSuccessful then reads the isSuccess flag from that reply, and GetResponse returns
 * it unchanged.
 */
using System;
using Newtonsoft.Json;
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.ServiceCommands.SignPacket;
using ZenleRen.YAP.Service.Common.URIs;

namespace ZenleRen.YAP.Service.Common.RemoteOperations
{
    /// <summary>
    /// Class for executing Add Fingerprint Factor remote operation
    /// </summary>
    internal class AddFingerprintFactorOperation : RemoteOperation<string>
    {
        private readonly string _clientId;
        private readonly string _email;
        private readonly string _publickey;
        private readonly string _cultureCode;
        /// <summary>
        /// Null until ParseResponse runs after a post that did not throw.
        /// </summary>
        private string _response;

        /// <summary>
        /// idToken is handed to the base and sent with the cloud post.
        /// </summary>
        public AddFingerprintFactorOperation(string email, string publickey, string cultureCode, string clientId, string idToken)
            : base(idToken)
        {
            _email = email;
            _publickey = publickey;
            _cultureCode = cultureCode;
            _clientId = clientId;
            _response = null;
        }

        /// <summary>
        /// Creates the request.
        /// </summary>
        /// <returns>The serialized <see cref="AddFactorRequest"/>.</returns>
        protected override string CreateRequest()
        {
            string strJson;
            try
            {
                AddFactorRequest payload = CreatePayload();
                strJson = JsonConvert.SerializeObject(payload);
            }
            catch (Exception ex)
            {
                // Payload or serialisation errors are logged and rethrown with their original
                // stack; ExecuteRequest does not catch them, so they reach its caller.
                Logger.Warn("Error occurred while create AddFingerprintFactorRequest: " + ex.Message);
                throw;
            }

            // The whole JSON, including email and public key, is written to the log at Info level.
            Logger.Info("Payload AddFingerprintFactorRequest: " + strJson);
            return strJson;
        }

        /// <summary>
        /// Creates request AddFactor
        /// </summary>
        /// <returns>AddFingerprintFactorRequest</returns>
        protected virtual AddFactorRequest CreatePayload()
        {
            // Subclasses call this and then adjust the returned object, so each field set here is
            // a default they may overwrite.
            AddFactorRequest request = new AddFactorRequest();
            request.rpData = new rpData
            {
                clientId = _clientId
            };
            request.userData = new userData
            {
                email = _email
            };
            request.userData.fpData = new fpData
            {
                publicKey = _publickey
            };
            request.contextData = new contextData();
            request.contextData.deviceInfo = new deviceInfo();
            BCAAdapter.DeviceInfo contextDevice = AbstractSignPacket.GetDeviceContextInfoData();
            // Device details are filled only when context data is available; otherwise deviceInfo
            // stays an empty object. The machine name comes from the local environment, and type
            // and platform are fixed to PC and Windows.
            if (contextDevice != null)
            {
                request.contextData.deviceInfo.avEnabled = contextDevice.Device_AntiVirusEnabled;
                request.contextData.deviceInfo.deviceModel = contextDevice.Device_Model;
                request.contextData.deviceInfo.deviceName = Environment.MachineName;
                request.contextData.deviceInfo.oSName = contextDevice.OS_Name;
                request.contextData.deviceInfo.oSVersion = contextDevice.OS_Version;
                request.contextData.deviceInfo.secureBootStatus = contextDevice.Device_SecureBootEnabled;
                request.contextData.deviceInfo.deviceManufacturer = contextDevice.Device_Manufacturer;
                request.contextData.deviceInfo.osManufacturer = contextDevice.OS_Manufacturer;
                request.contextData.deviceInfo.tkAppVersion = Telemetry.GetAppVersionValue();
                request.contextData.deviceInfo.deviceType = DeviceType.PC;
                request.contextData.deviceInfo.devicePlatformID = DevicePlatformType.Windows;
                request.contextData.deviceInfo.processorName = "Not Available";
            }
            // Affiliate id and culture are set whether or not device data was found.
            request.contextData.affiliateId = SettingsHelper.GetAffId();
            request.contextData.culture = _cultureCode;
            // The cloud identifies the machine by the formatted device id and the user by a PUID
            // computed from the email.
            request.ysvcData = new ysvcData
            {
                deviceId = AbstractSignPacket.GetDeviceIdFormatedForCloud(),
                puid = AbstractSignPacket.GetPuid(this._email)
            };
            request.operationType = OperationType.AddFingerPrint;
            
            return request;
        }

        protected override string GetEndpointUrl()
        {
            return McBioDeviceIDHelpers.GetAddFactorUrl();
        }

        /// <summary>
        /// Used when the service-discovered URL is empty or its lookup throws.
        /// </summary>
        protected override string GetFallbackUrl()
        {
            return IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_ADD_FACTOR);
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
    }
}
