/*
 * Asks the cloud to authenticate a user through a paired phone. CreateRequest builds a BodyPayload
 * whose data carries the client and culture, the user's email with the phone's proximity details,
 * device and OTP context, and the cloud device id with the active session. It runs under
 * RemoteOperation.ExecuteRequest like the other operations, keeping the raw reply for
 * WasSuccessful and GetResponse.
 */
using System;
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.ServiceCommands.SignPacket;
using Newtonsoft.Json;
using ZenleRen.YAP.Service.Common.URIs;

namespace ZenleRen.YAP.Service.Common.RemoteOperations
{
    /// <summary>
    /// Authenticate Continuous Auth.
    /// </summary>
    class AuthenticateCaOperation : RemoteOperation<string>
    {
        private readonly string _email;
        private readonly string _culture;
        private readonly string _clientId;

        private readonly DeviceInfo _device;

        private string _response;

        /// <summary>
        /// The parameterless base constructor is used, so an empty id token is passed to the cloud
        /// post.
        /// </summary>
        public AuthenticateCaOperation(string email, DeviceInfo device, string culture, string clientId)
        {
            _email = email;
            _culture = culture;
            _clientId = clientId;
            _device = device;
        }

        protected override string CreateRequest()
        {
            BodyPayload bodyPayload = new BodyPayload();

            // Affiliate id and culture go into both rpData and contextData.
            var data = new data();
            data.rpData = new rpData
            {
                clientId = _clientId,
                culture = _culture,
                affiliateId = SettingsHelper.GetAffId()
            };
            data.userData = new userData()
            {
                email = _email
            };
            // As in AddCaDeviceOperation, the device type is always Phone.
            data.userData.proximityBluetoothInfo = new proximityBluetoothInfo()
            {
                proximityUDID = _device.proximityUDID,
                deviceType = DeviceType.Phone,
                deviceName = _device.deviceName
            };
            data.contextData = new contextData()
            {
                culture = _culture
            };
            // The context is created just above with null otpInfo and deviceInfo, so
            // UpdateContextData builds both from scratch.
            data.contextData = UpdateContextData(data.contextData);
            data.ysvcData = new ysvcData()
            {
                deviceId = AbstractSignPacket.GetDeviceIdFormatedForCloud(),
                activeSession = AbstractSignPacket.GetActiveSession()
            };
            bodyPayload.data = data;

            return JsonConvert.SerializeObject(bodyPayload);
        }

        private contextData UpdateContextData(contextData contextData)
        {
            // An existing otpInfo or deviceInfo is kept and filled in, and a missing one is
            // created, so the result never has either left null.
            var otpInfo = contextData.otpInfo;
            if (otpInfo == null)
            {
                otpInfo = new otpInfo();
            }
            var deviceFactorData = AbstractSignPacket.GetOtpData();
            if (deviceFactorData != null)
            {
                // Without OTP data the otpInfo is sent empty; otherwise otp carries the device id
                // and qn the challenge from GetOtpData.
                otpInfo.otp = deviceFactorData.GetDeviceID();
                otpInfo.qn = deviceFactorData.GetChallenge();
            }

            var deviceInfo = contextData.deviceInfo;
            if (deviceInfo == null)
            {
                deviceInfo = new deviceInfo();
            }
            BCAAdapter.DeviceInfo contextDevice = AbstractSignPacket.GetDeviceContextInfoData();

            // Besides the fields the add-factor request sends, this context adds the Base64
            // attestation and the video device ids.
            if (contextDevice != null)
            {
                deviceInfo.avEnabled = contextDevice.Device_AntiVirusEnabled;
                deviceInfo.deviceModel = contextDevice.Device_Model;
                deviceInfo.deviceName = Environment.MachineName;
                deviceInfo.oSName = contextDevice.OS_Name;
                deviceInfo.oSVersion = contextDevice.OS_Version;
                deviceInfo.secureBootStatus = contextDevice.Device_SecureBootEnabled;
                deviceInfo.base64Attestation = contextDevice.b64Attestation;
                deviceInfo.deviceManufacturer = contextDevice.Device_Manufacturer;
                deviceInfo.osManufacturer = contextDevice.OS_Manufacturer;
                deviceInfo.tkAppVersion = Telemetry.GetAppVersionValue();
                deviceInfo.videoDevices = AbstractSignPacket.GetVideoDeviceIDs();
                deviceInfo.deviceType = DeviceType.PC;
                deviceInfo.devicePlatformID = DevicePlatformType.Windows;
                deviceInfo.processorName = "Not Available";
            }
            // The same object is updated in place and returned.
            contextData.deviceInfo = deviceInfo;
            contextData.otpInfo = otpInfo;
            contextData.affiliateId = SettingsHelper.GetAffId();
            return contextData;
        }

        protected override string GetEndpointUrl()
        {
            return McBioDeviceIDHelpers.GetAuthenticateWithCaUrl();
        }

        protected override string GetFallbackUrl()
        {
            return IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_AUTHENTICATE_CA);
        }

        /// <summary>
        /// Keeps the body unchanged; no parsing happens here.
        /// </summary>
        protected override void ParseResponse(string responseJson)
        {
            _response = responseJson;
        }

        /// <summary>
        /// Reads the isSuccess flag from the stored reply through
        /// RemoteOperation.IsResponseSuccessful.
        /// </summary>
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
