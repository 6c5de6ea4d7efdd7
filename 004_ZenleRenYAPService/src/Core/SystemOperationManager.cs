/*
 * Starts hardware telemetry collection on a background task so the caller returns immediately.
 */
using ZenleRen.YAP.Service.Common;
using System.Threading;
using System.Threading.Tasks;

namespace ZenleRen.YAP.Service.Core
{
    public static class SystemOperationManager
    {
        private static readonly ServiceLogger logger = new ServiceLogger();

        // load: wait 40 s then get the hardware info
       public static void LoadHardwareInfo()
       {
            Task.Factory.StartNew(() => {
                // The delay occupies a thread-pool thread for the whole 40 seconds.
                Thread.Sleep(40000);
                Telemetry.GetHardwareInfo();
            });
       }
    }
}
