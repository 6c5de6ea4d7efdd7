using System;
using BCAEngine;

namespace BCAAdapter
{
    public partial class DeviceIDProvider
    {
        internal DeviceIDProvider(Engine engine)
        {
            m_provider = new SecureProvider(engine);
        }

        /// <summary>
        /// Every member goes through this, so each call first runs the engine's Check.
        /// </summary>
        private Engine Engine
        {
            get { return m_provider.Obj.Check(); }
        }

        /// <summary>
        /// The id signs the challenge with this machine's secret; both id types take a challenge.
        /// </summary>
        public string GetDeviceId(byte[] challenge, DeviceIdType type) { return Engine.DeviceId(challenge); }

        /// <summary>
        /// The challenge comes as base64; text that is not valid base64 throws FormatException
        /// before the engine is asked.
        /// </summary>
        public bool VerifyDeviceId(string challenge, string DeviceId) { return Engine.DeviceId(Convert.FromBase64String(challenge)) == DeviceId; }

        public DeviceInfo GetDeviceInfo() { return Engine.Info(); }

        /// <summary>
        /// The result is always false, but Check still throws when the engine is not usable.
        /// </summary>
        public bool IsHardwareCapable() { Engine.Check(); return false; }

        public BCAToken ProvisionSWDeviceIDToken(string token) { return Engine.SoftwareToken(token); }

        public bool ProvisionTokenToManager(string url, string deviceId, string token, DeviceType type)
        {
            Engine.SetToken(token, type);
            // Recorded only after SetToken returns, so a throwing SetToken leaves the previous
            // results in place.
            m_TokenInfo = new ProvisioningResults { url = url, deviceId = deviceId, type = type };
            return true;
        }

        public void ResyncToken(string message)
        {
            // Throws InvalidNonce when no token has been provisioned yet.
            if (Engine.Token == null) throw Engine.Error(Engine.InvalidNonce, "No device token to resync");
        }

        /// <summary>
        /// Every hardware provisioning step throws the NoHardware error, which matches
        /// IsHardwareCapable returning false.
        /// </summary>
        public BCAHardwareProvision ProvisionHWDeviceIDGetM1() { throw NoHardware(); }
        public BCAHardwareProvision ProvisionHWDeviceIDGetM3(string b64Data, uint session) { throw NoHardware(); }
        public BCAToken ProvisionHWDeviceIDToken(string b64Data, uint session) { throw NoHardware(); }
        public void AbortHWProvision(uint session) { throw NoHardware(); }

        private PabeWrapperException NoHardware() { return Engine.Error(Engine.NoHardware, "No hardware device id support on this device"); }
    }
}
