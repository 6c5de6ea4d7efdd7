/*
 * Hosts the YAP Thrift service in-process. Each Start overload wraps an implementation in a
 * YAPServiceAPI.Processor, puts a TThreadPoolServer over a socket transport and calls Serve, which
 * keeps the calling thread busy while requests are handled. The server field is the only shared
 * state. It is set before Serve, so a repeat Start is ignored until Stop clears it. Start failures
 * are logged rather than thrown.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Thrift.Server;
using Thrift.Transport;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using System.Threading;

namespace ZenleRen.YAP.Service.Core
{
    public class YAPServer
    {
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Default implementation served by the overloads that take no mock. It is created once per
        /// instance and also answers IsAlive.
        /// </summary>
        private YAPServerAPI api;
        /// <summary>
        /// Non-null from just before Serve until Stop; every Start checks it to avoid building a
        /// second server.
        /// </summary>
        private TServer server; //Thrift server

        public YAPServer()
        {
            this.api = new YAPServerAPI();
        }

        /// <summary>
        /// Asks the api object built in the constructor, not the Thrift server, so it can be read
        /// before any Start.
        /// </summary>
        public InitStatus IsAlive
        {
            get
            {
                return this.api.IsAlive();
            }
        }

        /// <summary>
        /// Serves the given YAPServiceAPI.Iface instead of the built-in api; otherwise it behaves
        /// like Start(int).
        /// </summary>
        public void Start(int port, YAPServiceAPI.Iface mock)
        {
            // A port of zero or below is logged and ignored; nothing is thrown.
            if (port <= 0)
            {
                logger.Error("YAP Server cannot be started at port " + port);
                return;
            }

            if (this.server == null)
            {
                try
                {
                    YAPServiceAPI.Processor processor = new YAPServiceAPI.Processor(mock);
                    // Bound to the loopback address, so only local clients can connect on this
                    // port.
                    TServerTransport serverTransport = new TServerSocket(new TcpListener(IPAddress.Loopback, port));
                    // Assigned before Serve so that Stop can reach the server while Serve is
                    // running.
                    this.server = new TThreadPoolServer(processor, serverTransport);
                    this.server.Serve();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // An aborted thread is logged as information, not reported as a failure.
                    logger.Info("Thread Aborted");
                }
                catch (System.Exception ex)
                {
                    // If Serve throws after the assignment above, the server field stays set, so a
                    // later Start does nothing until Stop is called.
                    string msg = "YAP Server cannot be started. ERROR:" + ex.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, msg, "Start", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    logger.Error(msg);
                }
            }
        }

        public void Start(int port)
        {
            if (port <= 0)
            {
                logger.Error("YAP Server cannot be started at port " + port);
                return;
            }

            if (this.server == null)
            {
                try
                {
                    YAPServiceAPI.Processor processor = new YAPServiceAPI.Processor(this.api);
                    TServerTransport serverTransport = new TServerSocket(new TcpListener(IPAddress.Loopback, port));
                    this.server = new TThreadPoolServer(processor, serverTransport);
                    this.server.Serve();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    logger.Info("Thread Aborted");
                }
                catch (System.Exception ex)
                {
                    string msg = "YAP Server cannot be started. ERROR:" + ex.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, msg, "Start - port", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    logger.Error(msg);
                }
            }

        }


        /// <summary>
        /// Creates the Server API on the given listener
        /// </summary>
        /// <param name="tcpListener">the listener to serve on</param>
        internal void Start(TcpListener tcpListener)
        {
            // The listener is checked before anything is created; the port check of the other
            // overloads does not apply here.
            Assert.ThrowExceptionIfNull(tcpListener, "tcpListener", "TCPListener cannot be null");

            if (this.server == null)
            {
                try
                {
                    YAPServiceAPI.Processor processor = new YAPServiceAPI.Processor(this.api);
                    // The caller's listener is used as is, for example one returned by
                    // YAPServerPort.GetTCPListener.
                    TServerTransport serverTransport = new TServerSocket(tcpListener);
                    this.server = new TThreadPoolServer(processor, serverTransport);
                    this.server.Serve();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    logger.Info("Thread Aborted");
                }
                catch (System.Exception ex)
                {
                    string msg = "YAP Server cannot be started. ERROR:" + ex.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    // Unlike the other overloads, this one records the stack trace, logs to
                    // LOCAL_AND_MIXPANEL and also passes the exception to LogDataSentry.
                    reportLogHelper.LogData(string.Empty, msg, "Start - tcpListener",ex.StackTrace.ToString(), LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL);
                    reportLogHelper.LogDataSentry(msg, "Start - tcpListener", ex);
                    logger.Error(msg);
                }
            }
        }

        /// <summary>
        /// Stops the sever
        /// </summary>
        public void Stop()
        {
            // With no server this does nothing; clearing the field lets a later Start serve again.
            if (server != null)
            {
                server.Stop();
                server = null;
            }            
        }
    }
}
