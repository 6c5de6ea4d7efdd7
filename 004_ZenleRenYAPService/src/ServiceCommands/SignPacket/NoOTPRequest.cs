/*
 * Handles the no-OTP sign-packet operation for settings requests. It parses the request as a
 * SettingsBodyPayload, fills each missing section and adds affiliate, device, session and
 * dashboard defaults, then reserializes it for the base class to wrap. Unlike the authorize
 * request, it reads no OTP data and copies device metrics without any validity check.
 */
namespace ZenleRen.YAP.Service.ServiceCommands.SignPacket {
    using Common;
    using Common.SignPacket;
    using Logging;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    class NoOTPRequest : AbstractSignPacket {

        private static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Quoted like the authorize marker, so only the exact string value matches, and a match at
        /// index 0 is rejected by isValidOperation.
        /// </summary>
        private const string NOOTP_REQUEST_OPERATION = "\"SIGNPACK_NOOTP_REQUEST\"";

        public NoOTPRequest(string jsonRequest) : base(jsonRequest) {
        }

        public override bool isValidOperation(string jsonRequest) {
            bool isValid = false;

            if (!string.IsNullOrEmpty(jsonRequest) && (jsonRequest.IndexOf(NOOTP_REQUEST_OPERATION) > 0)) {
                isValid = true;
            }

            return isValid;
        }

        protected override string PopulateBodyPayload(string jsonRequest) {

            string jsonBodyPayload = string.Empty;

            _logger.Debug("JSON string request: " + jsonRequest);
            // Get Request body
            Common.SignPacket.SettingsBodyPayload bodyPayload = JsonConvert.DeserializeObject<Common.SignPacket.SettingsBodyPayload>(jsonRequest);
            _logger.Info("JSON string request Serialized successfully to BodyPayload object");

            // Get body.data
            Common.SignPacket.settingsData dataBody = bodyPayload.data;
            if (dataBody == null) {
                dataBody = new Common.SignPacket.settingsData();
            }

            // Get body.data.rp_data
            rpData rp_data = dataBody.rpData;
            if (rp_data == null) {
                rp_data = new rpData();
            }
            // Add client.affiliateId value from settings
            dataBody.rpData = rp_data;
            dataBody.rpData.affiliateId = SettingsHelper.GetAffId();

            // Get body.data_data.userData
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
            dataBody.contextData = contextdata;
            dataBody.contextData.affiliateId = SettingsHelper.GetAffId();
            // Culture is copied from rpData after the null checks, so both objects exist at this
            // point.
            dataBody.contextData.culture = dataBody.rpData.culture;

            // Get body.data.contextData.deviceInfo
            deviceInfo device_info = contextdata.deviceInfo;
            if (device_info == null) {
                device_info = new deviceInfo();
            }

            // These three fields are set whether or not the adapter returns device info; model, OS
            // version and machine name are added only when it does.
            device_info.tkAppVersion = Telemetry.GetAppVersionValue();
            device_info.deviceType = DeviceType.PC;
            device_info.devicePlatformID = DevicePlatformType.Windows;

            BCAAdapter.DeviceInfo deviceInfoData = AbstractSignPacket.GetDeviceContextInfoData();
            if (deviceInfoData != null) {
                device_info.deviceModel = deviceInfoData.Device_Model;
                device_info.oSVersion = deviceInfoData.OS_Version;
                device_info.deviceName = System.Environment.MachineName;
            }
            dataBody.contextData.deviceInfo = device_info;

            // Get body.data.ysvcData
            ysvcData ysvc_Data = dataBody.ysvcData;
            if (ysvc_Data == null) {
                ysvc_Data = new ysvcData();
            }
            ysvc_Data.deviceId = AbstractSignPacket.GetDeviceIdFormatedForCloud();
            // Unlike AuthorizeRequest, a blank or missing email skips the puid lookup and leaves
            // any puid the client sent.
            if (!string.IsNullOrWhiteSpace(usrData.email))
            { 
                ysvc_Data.puid = AbstractSignPacket.GetPuid(usrData.email);
            }
            ysvc_Data.activeSession = AbstractSignPacket.GetActiveSession();
            dataBody.ysvcData = ysvc_Data;

            dashboardData dashboard_Data = dataBody.dashboardData;
            if (dashboard_Data == null) {
                dashboard_Data = new dashboardData();
            }

            // A deviceData sent by the client is kept as is. The default one takes its deviceId
            // from ysvcData, so it must be built after the device id is read above.
            deviceData device_Data = dashboard_Data.deviceData;
            if (device_Data == null) {
                device_Data = new deviceData() {
                    aliasName = string.Empty,
                    oobPreferred = false,
                    twoFactorAuth = false,
                    securityLevel = 0,
                    autoLockTime = 0,
                    isTrusted = false,
                    deviceId = ysvc_Data.deviceId,
                    oobEnabled = null,
                    fpEnabled = null,
                    deviceSelectedFactors = null,
                    deleteFactor = 0
                };
            }

            dashboard_Data.deviceData = device_Data;
            dataBody.dashboardData = dashboard_Data;

            // Missing notification and password-reset sections are replaced with empty objects, so
            // neither is null in the serialized body.
            ooBNotificationRequest oobNotification = dataBody.notificationData;
            if(oobNotification == null) {
                oobNotification = new ooBNotificationRequest();
            }
            dataBody.notificationData = oobNotification;

            Dictionary<string, object> passwordResetData = dataBody.passwordResetData;
            if(passwordResetData == null) {
                passwordResetData = new Dictionary<string, object>();
            }
            dataBody.passwordResetData = passwordResetData;

            bodyPayload.data = dataBody;

            jsonBodyPayload = JsonConvert.SerializeObject(bodyPayload);
            // Logs the complete serialized body at debug level.
            _logger.Debug("SettingsBodyPayload object Deserialized successfully to JSON string SettingsBodyPayload: " + jsonBodyPayload);

            return jsonBodyPayload;
        }
    }
}
