/*
 * Converts a peripheral device from the adapter into the DeviceInfo used by continuous-auth
 * requests, as an extension method. The device name fills every name and id field, and the
 * proximity id is replaced by the Base64 form of the server id when one can be read.
 */
using System;
using ZenleRen.YAP.Service.Common.SignPacket;

namespace ZenleRen.YAP.Service.Common
{
    static class CaDeviceHelper
    {
        static readonly ServiceLogger Logger = new ServiceLogger();

        public static DeviceInfo ToDeviceInfo(this BCAAdapter.IPeripheralDevice peripheralDevice)
        {
            var retVal = new DeviceInfo();

            retVal.aliasName = peripheralDevice.GetName();
            retVal.deviceName = peripheralDevice.GetName();
            retVal.proximityUDID = peripheralDevice.GetName();

            // If GetUASServerId throws or returns nothing, the name stays as proximityUDID; server
            // id bytes {1,2,3} would give "AQID".
            try
            {
                byte[] proximityUdid = peripheralDevice.GetUASServerId();
                if (proximityUdid != null && proximityUdid.Length > 0)
                {
                    retVal.proximityUDID = Convert.ToBase64String(proximityUdid);
                }
            }
            catch (Exception e)
            {
                Logger.Error("CaDeviceHelper::ToDeviceInfo - Cannot obtain GetUASServerId. Details: " + e.Message);
            }

            retVal.deviceTypeId = DeviceType.Phone; //Default to phone. There is no DeviceType / not defined iterface in BCA
            retVal.deviceId = peripheralDevice.GetName();

            return retVal;
        }
    }
}
