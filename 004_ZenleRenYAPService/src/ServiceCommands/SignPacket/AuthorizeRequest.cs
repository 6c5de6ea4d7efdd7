/*
 * Handles the authorize sign-packet operation. It takes the request JSON, fills in every missing
 * section of its data object and adds device, OTP, session and affiliate values before
 * reserializing it. PopulateBodyPayload fills rpData, userData, contextData and ysvcData in that
 * order, UpdateContextData supplies the OTP and device metrics, and the base class wraps the
 * result. Values the client sent are kept unless a step overwrites them.
 */
namespace ZenleRen.YAP.Service.ServiceCommands.SignPacket {
    using Common;
    using Common.SignPacket;
    using Logging;
    using Newtonsoft.Json;
    using System;
    using System.Web.Script.Serialization;
    using RPC;
    using System.Runtime.Serialization.Json;


    class AuthorizeRequest : AbstractSignPacket {

        private static readonly ServiceLogger Logger = new ServiceLogger();

        /// <summary>
        /// Includes the quotes, so it matches only a complete JSON string:
        /// "op":"SIGNPACK_AUTHORIZE_REQUEST" matches, while SIGNPACK_AUTHORIZE_REQUEST_V2 does not,
        /// because a different character follows the name where the closing quote should be.
        /// </summary>
        internal const string AUTHORIZE_REQUEST_OPERATION = "\"SIGNPACK_AUTHORIZE_REQUEST\"";

        public AuthorizeRequest(string jsonRequest) : base(jsonRequest) {
        }

        public override bool isValidOperation(string jsonRequest) {
            bool isValid = false;

            // IndexOf must be greater than 0, so a match at position 0 is rejected; in a JSON
            // object the opening brace keeps any real match past index 0.
            if (!string.IsNullOrEmpty(jsonRequest) && (jsonRequest.IndexOf(AUTHORIZE_REQUEST_OPERATION) > 0)) {
                isValid = true;
            }

            return isValid;
        }

        protected override string PopulateBodyPayload(string jsonRequest) {

            string jsonBodyPayload = string.Empty;
            Logger.Debug("JSON string request: " + jsonRequest);
            // Get Request body
            BodyPayload bodyPayload = JsonConvert.DeserializeObject<BodyPayload>(jsonRequest);
            Logger.Info("JSON string request Serialized successfully to BodyPayload object");

            // Get body.data
            data dataBody = bodyPayload.data;
            if (dataBody == null) {
                dataBody = new data();
            }
            rpData rp_data = dataBody.rpData;
            if (rp_data == null) {
                rp_data = new rpData();
            }
            // Add client.affiliateId value from settings
            dataBody.rpData = rp_data;
            // The affiliate id from settings replaces whatever the client sent.
            dataBody.rpData.affiliateId = SettingsHelper.GetAffId();

            // Get body.data.userData
            userData usrData = dataBody.userData;
            if (usrData == null) {
                usrData = new userData();
            }
            dataBody.userData = usrData;

            // Get body.data.contextData
            contextData contextdata = dataBody.contextData;
            if (contextdata == null) {
                contextdata = new contextData();
            }

            // Update ContextData based on otpData and device info.
            dataBody.contextData = UpdateContextData(contextdata);
            // Runs after UpdateContextData, so contextData always ends up with rpData's culture,
            // whatever the client put there.
            dataBody.contextData.culture = dataBody.rpData.culture;


            // Get body.data.ysvcData
            ysvcData ysvc_Data = dataBody.ysvcData;
            if (ysvc_Data == null) {
                ysvc_Data = new ysvcData();
            }
            ysvc_Data.deviceId = AbstractSignPacket.GetDeviceIdFormatedForCloud();
            // The puid is looked up even when the email is empty or null; GetPuid then returns
            // whatever the helper gives, or an empty string on failure.
            ysvc_Data.puid = AbstractSignPacket.GetPuid(usrData.email);
            ysvc_Data.activeSession = AbstractSignPacket.GetActiveSession();

            dataBody.ysvcData = ysvc_Data;
            bodyPayload.data = dataBody;

            jsonBodyPayload = JsonConvert.SerializeObject(bodyPayload);
            Logger.Debug("BodyPayload object Deserialized successfully to JSON string BodyPayload");

            return jsonBodyPayload;
        }


        /// <summary>
        /// Update ContextData based on otpData and device info.
        /// </summary>
        /// <param name="contextData"></param>
        /// <returns></returns>
        private static contextData UpdateContextData(contextData contextData) {
            // Get body.data.contextData.otpInfo
            otpInfo otp_Info = contextData.otpInfo;
            if (otp_Info == null) {
                otp_Info = new otpInfo();
            }

            // Using BCAAdapater, get metrics: otp, qn
            BCADeviceID otpData = AbstractSignPacket.GetOtpData();
            // OTP and challenge are copied only when the helper returned an object; otherwise any
            // otpInfo the client sent is kept.
            if (otpData != null) {
                otp_Info.otp = otpData.GetDeviceID();
                otp_Info.qn = otpData.GetChallenge();
            }

            // Using BCAAdapater, get device metrics: Antivirus, Mutual Auth, Secure Boot
            deviceInfo device_info = contextData.deviceInfo;
            if (device_info == null) {
                device_info = new deviceInfo();
            }

            // Device metrics are copied only when the OTP is valid and device info could be read.
            // In every other case the incoming deviceInfo, or an empty one, is returned unchanged.
            if (otpData != null && otpData.IsValidOtp()) {

                BCAAdapter.DeviceInfo deviceInfoData = AbstractSignPacket.GetDeviceContextInfoData();

                if (deviceInfoData != null) {
                    device_info.avEnabled        = deviceInfoData.Device_AntiVirusEnabled;
                    device_info.deviceModel      = deviceInfoData.Device_Model;
                    // The device name is the local machine name rather than a value from the
                    // adapter, and processorName is set to a fixed text.
                    device_info.deviceName       = System.Environment.MachineName;
                    device_info.oSName           = deviceInfoData.OS_Name;
                    device_info.oSVersion        = deviceInfoData.OS_Version;
                    device_info.secureBootStatus = deviceInfoData.Device_SecureBootEnabled;
                    device_info.base64Attestation= deviceInfoData.b64Attestation;
                    device_info.deviceManufacturer = deviceInfoData.Device_Manufacturer;
                    device_info.osManufacturer = deviceInfoData.OS_Manufacturer;
                    device_info.tkAppVersion = Common.Telemetry.GetAppVersionValue();
                    device_info.videoDevices = GetVideoDeviceIDs();
                    device_info.deviceType = DeviceType.PC;
                    device_info.devicePlatformID = DevicePlatformType.Windows;
                    device_info.processorName = "Not Available";
                    }
            }
            contextData.deviceInfo = device_info;
            contextData.otpInfo = otp_Info;
            // contextData gets the affiliate id here as well as rpData, both from the same
            // setting.
            contextData.affiliateId = SettingsHelper.GetAffId();

            return contextData;
        }
    }
}
