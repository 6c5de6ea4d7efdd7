/*
 * Builds the outgoing JSON body for an enroll request. The incoming JSON is deserialized into a
 * BodyPayload, and every nested section the body needs is created when absent. Service-side values
 * are then stamped in and the object is serialized back to a string. isValidOperation decides by a
 * plain substring search whether a raw request belongs to this command, and PopulateBodyPayload
 * does the rewriting. UpdateContextData fills in OTP, device and Wi-Fi details from the BCAAdapter
 * calls, and adds device and Wi-Fi facts only when the OTP data reports itself valid.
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
    class EnrollRequest : AbstractSignPacket
    {
        /// <summary>
        /// The raw JSON is handed unchanged to the base class.
        /// </summary>
        public EnrollRequest(string jsonRequest) : base(jsonRequest) { }

        /// <summary>
        /// The quotes are part of the constant, so only a JSON string exactly equal to the name
        /// matches, not a longer name that contains it.
        /// </summary>
        private const string ENROLL_REQUEST_OPERATION = "\"SIGNPACK_ENROLL_REQUEST\"";
        public override bool isValidOperation(string jsonRequest)
        {
            bool isValidOperation = false;
            // The JSON is not parsed here: a match at index 1 or later counts wherever it sits,
            // and a null or empty request is rejected before any search.
            if (!String.IsNullOrEmpty(jsonRequest) && jsonRequest.IndexOf(ENROLL_REQUEST_OPERATION) > 0)
            {
                isValidOperation = true;
            }

            return isValidOperation;
        }

        protected override string PopulateBodyPayload(string jsonRequest)
        {
            string jsonBody = String.Empty;

            _logger.Debug("JSON string request received");

            // Sections missing from the request come back null, which is why each one is checked
            // and created below.
            BodyPayload m_bodyPayload = JsonConvert.DeserializeObject<BodyPayload>(jsonRequest);

            _logger.Info("JSON string request Serialized successfully to BodyPayload object");

            // Add data if Null
            data data = m_bodyPayload.data;
            if (data == null)
            {
                data = new data();
            }
            rpData data_rpData = data.rpData;
            if (data_rpData == null)
            {
                data_rpData = new rpData();
            }
            // The possibly new rpData is attached first so that the affiliateId write and the
            // later culture read go through data.rpData to the same object.
            data.rpData = data_rpData;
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
            // Culture is copied only after the context update, and from rpData, which exists by
            // now; a null culture in rpData gives a null context culture.
            data.contextData = UpdateContextData(data_contextData);
            data.contextData.culture = data.rpData.culture;
            ysvcData data_ysvcData = data.ysvcData;
            if (data_ysvcData == null)
            {
                data_ysvcData = new ysvcData();
            }
            // The device id and active session are always overwritten, so any values the caller
            // sent for them are discarded.
            data_ysvcData.deviceId = GetDeviceIdFormatedForCloud();
            data_ysvcData.activeSession = GetActiveSession();

            data.ysvcData = data_ysvcData;
            m_bodyPayload.data = data;

            // The whole payload is serialized, so request fields outside data pass through
            // unchanged.
            jsonBody = JsonConvert.SerializeObject(m_bodyPayload);

            _logger.Debug("BodyPayload object Deserialized successfully to JSON string BodyPayload");

            return jsonBody;
        }
        /// <summary>
        /// Mutates and returns the same contextData instance. For example, when GetOtpData returns
        /// null, otp and qn keep whatever the request held, and deviceInfo and wifiInfo are only
        /// made non-null, not filled.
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
            if (BCADevice_id != null )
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

            // Device facts are gathered only when the OTP object exists and IsValidOtp is true;
            // otherwise a deviceInfo sent in the request is kept as it was.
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
                    // The dictionary indexer throws KeyNotFoundException if the hardware map lacks
                    // this key.
                    info.processorName = hardware["device_processor_name"];
                    info.videoDevices = GetVideoDeviceIDs();
                    info.deviceType = Common.SignPacket.DeviceType.PC;
                    info.devicePlatformID = DevicePlatformType.Windows;
                }
            }
            #endregion

            #region wifiInfo
            wifi wifi = contextData.wifiInfo;
            if (wifi == null)
            {
                wifi = new ZenleRen.YAP.Service.Common.SignPacket.wifi();
            }

            if (BCADevice_id != null && BCADevice_id.IsValidOtp())
            {
                BCAAdapter.WifiInfo wifi_info = GetWifiInfoData();
                if (wifi_info != null)
                {
                    wifi.bssid = wifi_info.Bssid;
                    wifi.rssi = wifi_info.Rssi;
                    wifi.ssid = wifi_info.Ssid;
                    wifi.connected = wifi_info.Connected;
                    // The adapter enum is converted to the payload enum by member name, and
                    // Enum.Parse throws ArgumentException when the name has no counterpart.
                    wifi.authenticationAlgorithm = (wifiAuthenticationAlgorithm)Enum.Parse(typeof(wifiAuthenticationAlgorithm), wifi_info.AuthenticationAlgorithm.ToString());
                }
            }
            #endregion
            contextData.deviceInfo = info;
            contextData.otpInfo = otpInfo;
            contextData.wifiInfo = wifi;
            // The same affiliate id is also written to rpData, so both sections carry it.
            contextData.affiliateId = SettingsHelper.GetAffId();

            return contextData;
        }

        private static ServiceLogger _logger = new ServiceLogger();

    }
}
