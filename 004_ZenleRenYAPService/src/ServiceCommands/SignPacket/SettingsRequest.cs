/*
 * Builds the outgoing JSON body for a settings request by deserializing it into a
 * SettingsBodyPayload and creating each nested section that is absent. It then stamps in
 * service-side values and serializes the result. Compared with the enroll path, it also adds a
 * puid when the user email is present. It fills default dashboard device data, an empty
 * notification request and an empty password-reset dictionary. Its UpdateContextData fills only
 * OTP and device details, with device facts gated on the OTP data being valid.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.Common.SignPacket;
using ZenleRen.YAP.Service.Common;
using Newtonsoft.Json;
using BCAAdapter;
using ZenleRen.YAP.Service;

namespace ZenleRen.YAP.Service.ServiceCommands.SignPacket
{
    class SettingsRequest : AbstractSignPacket
    {
        public SettingsRequest(string jsonRequest) : base(jsonRequest) { }

        /// <summary>
        /// The quotes are included, so only a JSON string exactly equal to the name matches, not a
        /// longer name that contains it.
        /// </summary>
        private const string SETTINGS_REQUEST_OPERATION = "\"SIGNPACK_SETTINGS_REQUEST\"";

        public override bool isValidOperation(string jsonRequest)
        {
            bool isValidOperation = false;
            // This is a substring test on the raw text, with no parsing; a hit at index 1 or later
            // is accepted, and null or empty input is rejected.
            if (!String.IsNullOrEmpty(jsonRequest) && jsonRequest.IndexOf(SETTINGS_REQUEST_OPERATION) > 0)
            {
                isValidOperation = true;
            }

            return isValidOperation;
        }

        protected override string PopulateBodyPayload(string jsonRequest)
        {
            string jsonBody = String.Empty;

            _logger.Debug("JSON string request received");

            // Absent sections deserialize to null, hence the checks and defaults that follow.
            SettingsBodyPayload m_settingsBodyPayload = JsonConvert.DeserializeObject<SettingsBodyPayload>(jsonRequest);

            _logger.Info("JSON string request Serialized successfully to BodyPayload object");

            // Add data if Null
            settingsData data = m_settingsBodyPayload.data;
            if (data == null)
            {
                data = new settingsData();
            }
            rpData data_rpData = data.rpData;
            if (data_rpData == null)
            {
                data_rpData = new rpData();
            }
            data.rpData = data_rpData;
            // The affiliate id is always taken from settings, replacing any value in the request.
            data.rpData.affiliateId = SettingsHelper.GetAffId();
            userData data_rpData_userData = data.userData;
            if (data_rpData_userData == null)
            {
                data_rpData_userData = new userData();
            }
            data.userData = data_rpData_userData;
            contextData data_contextData = data.contextData;
            if (data_contextData == null)
            {
                data_contextData = new contextData();
            }
            data.contextData = UpdateContextData(data_contextData);
            // Culture is copied after the context update from rpData, which is non-null at this
            // point.
            data.contextData.culture = data.rpData.culture;
            ysvcData data_ysvcData = data.ysvcData;
            if (data_ysvcData == null)
            {
                data_ysvcData = new ysvcData();
            }
            // The device id must be set before the dashboard defaults below, because a newly
            // created deviceData copies it.
            data_ysvcData.deviceId = GetDeviceIdFormatedForCloud();


            // data_rpData_userData is non-null here because it was created above when missing; a
            // null, empty or whitespace email leaves puid as the request sent it.
            if (!string.IsNullOrWhiteSpace(data_rpData_userData.email))
            {
                data_ysvcData.puid = GetPuid(data_rpData_userData.email);

            }
            data_ysvcData.activeSession = GetActiveSession();

            data.ysvcData = data_ysvcData;

            dashboardData data_dashboardData = data.dashboardData;
            if (data_dashboardData == null)
            {
                data_dashboardData = new dashboardData();
            }

            // Defaults apply only when deviceData is absent; a deviceData supplied by the caller
            // passes through untouched, including its own deviceId.
            deviceData data_dashboardData_deviceData = data_dashboardData.deviceData;
            if (data_dashboardData_deviceData == null)
            {
                data_dashboardData_deviceData = new deviceData();
                data_dashboardData_deviceData.aliasName = string.Empty;
                data_dashboardData_deviceData.oobPreferred = false;
                data_dashboardData_deviceData.twoFactorAuth = false;
                data_dashboardData_deviceData.securityLevel = 0;
                data_dashboardData_deviceData.autoLockTime = 0;
                data_dashboardData_deviceData.isTrusted = false;
                // It copies the id just computed, so the dashboard and ysvcData carry the same
                // device id.
                data_dashboardData_deviceData.deviceId = data_ysvcData.deviceId;
                data_dashboardData_deviceData.oobEnabled = null;
                data_dashboardData_deviceData.fpEnabled = null;
                data_dashboardData_deviceData.deviceSelectedFactors = null;
                data_dashboardData_deviceData.deleteFactor = 0;
            }
            data_dashboardData.deviceData = data_dashboardData_deviceData;
            data.dashboardData = data_dashboardData;

            ooBNotificationRequest data_notification = data.notificationData;
            if (data_notification == null)
            {
                data_notification = new ooBNotificationRequest();
            }
            data.notificationData = data_notification;

            // An empty dictionary is substituted so the serialized body has an object here rather
            // than null.
            Dictionary<string, object> data_passwordResetData = data.passwordResetData;
            if (data_passwordResetData == null)
            {
                data_passwordResetData = new Dictionary<string, object>();
            }
            data.passwordResetData = data_passwordResetData;

            m_settingsBodyPayload.data = data;

            // Fields outside data are serialized as they were received.
            jsonBody = JsonConvert.SerializeObject(m_settingsBodyPayload);

            _logger.Debug("SettingsBodyPayload object Deserialized successfully to JSON string SettingsBodyPayload");

            return jsonBody;
        }
        /// <summary>
        /// Mutates and returns the given contextData. When GetOtpData returns null, otp and qn keep
        /// the request's values, and deviceInfo is only made non-null; wifiInfo is left as
        /// received.
        /// </summary>
        private static contextData UpdateContextData(contextData contextData)
        {
            #region otpInfo
            otpInfo otpInfo = contextData.otpInfo;
            if (otpInfo == null)
            {
                otpInfo = new otpInfo();
            }

            BCADeviceID BCADevice_id = GetOtpData();
            if (BCADevice_id != null)
            {
                otpInfo.otp = BCADevice_id.GetDeviceID();
                otpInfo.qn = BCADevice_id.GetChallenge();
            }
            #endregion

            #region deviceInfo

            deviceInfo info = contextData.deviceInfo;
            if (info == null)
            {
                info = new ZenleRen.YAP.Service.Common.SignPacket.deviceInfo();
            }

            // Device details are collected only when the OTP object exists and IsValidOtp returns
            // true.
            if (BCADevice_id != null && BCADevice_id.IsValidOtp())
            {
                BCAAdapter.DeviceInfo Device_info = GetDeviceContextInfoData();
                if (Device_info != null)
                {
                    Dictionary<string, string> hardware = Telemetry.GetHardwareInfo();

                    info.avEnabled = Device_info.Device_AntiVirusEnabled;
                    info.deviceModel = Device_info.Device_Model;
                    info.deviceName = Environment.MachineName;
                    info.oSName = Device_info.OS_Name;
                    info.oSVersion = Device_info.OS_Version;
                    info.secureBootStatus = Device_info.Device_SecureBootEnabled;
                    info.base64Attestation = Device_info.b64Attestation;
                    info.deviceManufacturer = Device_info.Device_Manufacturer;
                    info.osManufacturer = Device_info.OS_Manufacturer;
                    info.tkAppVersion = Telemetry.GetAppVersionValue();
                    // The indexer throws KeyNotFoundException if this key is missing from the
                    // hardware map.
                    info.processorName = hardware["device_processor_name"];
                    info.videoDevices = GetVideoDeviceIDs();
                    info.deviceType = Common.SignPacket.DeviceType.PC;
                    info.devicePlatformID = DevicePlatformType.Windows;
                }
            }
            #endregion

            contextData.deviceInfo = info;
            contextData.otpInfo = otpInfo;
            // The same settings-derived affiliate id is also stored on rpData.
            contextData.affiliateId = SettingsHelper.GetAffId();

            return contextData;
        }

        private static ServiceLogger _logger = new ServiceLogger();

    }
}
