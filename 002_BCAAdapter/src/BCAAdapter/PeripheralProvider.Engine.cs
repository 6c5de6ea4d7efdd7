using System.Collections.Generic;
using BCAEngine;

namespace BCAAdapter
{
    public partial class PeripheralProvider
    {
        internal PeripheralProvider(Engine engine)
        {
            m_provider = new PeripheralProviderNative(engine);
        }

        public List<IPeripheralDevice> GetDevices()
        {
            // Check runs first, so a stopped engine throws before any devices are listed.
            m_provider.Obj.Check();
            return Engine.Peripherals();
        }
    }
}
