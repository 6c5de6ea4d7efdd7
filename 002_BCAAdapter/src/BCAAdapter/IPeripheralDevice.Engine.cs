using BCAEngine;

namespace BCAAdapter
{
    public partial class IPeripheralDevice
    {
        internal IPeripheralDevice(string name, byte[] uasServerId)
        {
            // SetContextPolicy reads these two fields back when it builds a policy for the device.
            m_device = new PeripheralDeviceNative(new Policy { Name = name, Uas = uasServerId });
        }

        public string GetName()
        {
            return m_device.Obj.Name;
        }

        public byte[] GetUASServerId()
        {
            return m_device.Obj.Uas;
        }
    }
}
