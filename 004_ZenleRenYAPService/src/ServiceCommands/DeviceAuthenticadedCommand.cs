using System;
using System.Collections.Generic;
using System.Linq;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.ServiceTargets;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Tells every registered client that the user's paired device satisfied its policy.
    /// </summary>
    internal class DeviceAuthenticadedCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();
        private readonly string user;
        private readonly string proximityDevice;

        public DeviceAuthenticadedCommand(string user, string proximityDevice)
        {
            this.user = user;
            this.proximityDevice = proximityDevice;
        }

        /// <summary>
        /// A client that cannot be reached is logged and skipped; the result is whether any was told.
        /// </summary>
        public override bool Execute()
        {
            bool notified = false;
            // A copy, as the register's dictionary is live.
            foreach (var client in ClientRegister.GetAllClients().ToList())
            {
                try
                {
                    ICallback callback = new DeviceAuthenticatedCallback(new ThriftTarget(client.Value.Port, client.Key));
                    callback.Invoke(new List<string> { user, proximityDevice });
                    notified = true;
                }
                catch (Exception ex)
                {
                    logger.Error("DeviceAuthenticadedCommand::Execute client " + client.Key + " ERROR: " + ex.Message);
                }
            }
            return notified;
        }
    }
}
