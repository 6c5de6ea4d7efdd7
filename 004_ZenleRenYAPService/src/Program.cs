/*
 * Hosts the process as a Windows service: Main builds the single Service instance and hands it to
 * ServiceBase.Run, which keeps the process running while the service runs.
 */
using System.ServiceProcess;
using System.Security;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Server;
using Thrift.Transport;

namespace ZenleRen.YAP.Service
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            var ServicesToRun = new ServiceBase[]
            {
                new Service()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
