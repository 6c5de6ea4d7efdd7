/*
 * Writes a debug log line and reports failure from Execute by returning false; IsReady returns the
 * isDeviceEnrollmentReady flag, which is false after construction.
 */
using System.Collections.Concurrent;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service;
using System.Diagnostics;


namespace Caltaro.Yap.Service.ServiceCommands
{
    internal class DeviceEnrollmentCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();
        private bool isDeviceEnrollmentReady = false;

        /// <summary>
        /// Executes the command. Always returns false.
        /// </summary>
        /// <returns></returns>
        public override bool Execute()
        {
            bool ret = false;
            logger.Debug("DeviceEnrollmentCommand command EXECUTION");
            return ret;
        }

        /// <summary>
        /// Reads the flag without locking and returns whatever value isDeviceEnrollmentReady holds
        /// when called.
        /// </summary>
        public bool IsReady()
        {
            return this.isDeviceEnrollmentReady;
        }

    }//class
}//namespace
