/*
 * Starts the service's two listeners, a named-pipe server and a TCP server, and stops them
 * together with the local and remote operation managers. Start first runs Initialize on the
 * calling thread, which may start the operation managers early depending on a setting and then
 * loads hardware info. It then initializes users, runs the pipe server on a long-running task and
 * starts the TCP server on a listener from YAPServerPort.
 */
namespace ZenleRen.YAP.Service.Core
{
    using ZenleRen.YAP.Service.Common;
    using ZenleRen.YAP.Service.RPC;
    using System;
    using System.Diagnostics;
    using System.Net.Sockets;
    using System.Threading.Tasks;

    internal class YapServerManager
    {
        private static ServiceLogger logger = new ServiceLogger();
        private const string PIPE_NAME = "_TK_NP_SERVER_";
        private YAPServer _server;
        private YapNPServer _namedPipeServer;

        public YapServerManager()
        {
        }

        public void Start()
        {
            // Start does nothing while either server field is set, so a repeated call does not
            // create a second set of servers.
            if (_server == null && _namedPipeServer == null)
            {
                Initialize();
                UsersManager.Initialize();
                // The pipe server is created and run on its own long-running task, so Start moves
                // on to the TCP server without waiting, and the field is assigned from that task.
                Task.Factory.StartNew(delegate {
                    string serverPipeName = GetServerPipeName();
                    _namedPipeServer = new YapNPServer(serverPipeName);
                    _namedPipeServer.Run();
                }, TaskCreationOptions.LongRunning);
                TcpListener tCPListener = YAPServerPort.GetTCPListener();
                _server = new YAPServer();
                _server.Start(tCPListener);
            }
        }

        public void Stop()
        {
            if (_server != null)
            {
                _server.Stop();
            }
            if (_namedPipeServer != null)
            {
                _namedPipeServer.Stop();
            }
            // Both operation managers are stopped after the servers, whether or not either server
            // was created.
            RemoteOperationsManager.Instance.Stop();
            LocalOperationsManager.Instance.Stop();
        }

        private void Initialize()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                if (SettingsHelper.GetEarlyInitializeSetting())
                {
                    logger.Debug("Service operation early initialization");
                    LocalOperationsManager.Instance.Start();
                    RemoteOperationsManager.Instance.Start();
                }
                else
                {
                    logger.Debug("Service operations are not being done during service initialization. These will be perfomed on a request basis");
                }
            }
            catch (Exception exception)
            {
                // If starting either manager throws, the error is logged locally and remotely, and
                // Initialize still goes on to load hardware info and log the timing.
                string data = "on RemoteOperationsManager. details: " + exception.Message;
                new ReportLogHelper().LogData(string.Empty, data, "Initialize", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(data);
            }
            SystemOperationManager.LoadHardwareInfo();
            stopwatch.Stop();
            logger.Trace("Initialize TOTAL TIME: " + stopwatch.ElapsedMilliseconds);
            logger.Trace("YAP Service running on client version " + Telemetry.GetAppVersionValue());
        }

        private string GetServerPipeName()
        {
            return PIPE_NAME;
        }
    }
}
