/*
 * Plain data holder for a device's OS details, manufacturer, model, antivirus and secure-boot
 * flags, browser entries, an attestation string and a hash byte array; it has no logic of its own.
 */
using Intel.Pabe.Factor;

namespace BCAAdapter
{
    public class DeviceInfo
    {
        public uint version;
        public string OS_Name;
        public string OS_Version;
        public string OS_Manufacturer;
        public bool Device_AntiVirusEnabled;
        public bool Device_SecureBootEnabled;
        public string Device_Manufacturer;
        public string Device_Model;
        public DeviceBrowserInfo[] browsersInfo;
        public string b64Attestation;
        public byte[] hashOfDeviceInfo;
    }
  
}
