/*
 * Hosts the service's Thrift RPC interface on a named pipe. Run builds a processor over the
 * handler, serves it from a thread-pool server, and blocks until Stop ends serving. Each incoming
 * connection passes through ServerEventHandler.createContext, which finds the connecting process
 * id from the pipe and closes the connection unless ClientVerifier accepts that process.
 */
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.RPC2;
using ZenleRen.YAP.Service.ThriftExt;
using ZenleRen.YAP.Service.Logging;
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections.Concurrent;
using ZenleRen.YAP.Service.Common;
using Thrift;
using Thrift.Server;
using Thrift.Transport;
using Thrift.Protocol;
using ZenleRen.YAP.Security;

namespace ZenleRen.YAP.Service.Core
{
    public class YapNPServer
    {
        private static ServiceLogger logger_ = new ServiceLogger();
        /// <summary>
        /// Optional at construction; Run falls back to a new YapServiceHandler when it is still
        /// null.
        /// </summary>
        private TrueKeyService.Iface _handler;
        /// <summary>
        /// Set before serving begins and never cleared, so Stop can reach the running server from
        /// another thread, and a second Run on the same instance throws.
        /// </summary>
        private TServer _server;
        private string _pipeName = string.Empty;

        public YapNPServer(string pipeName)
        {
            Assert.ThrowExceptionIfEmptyString(pipeName, "pipeName", "Pipe name cannot be null or empty");

            _pipeName = pipeName;
        }

        public YapNPServer(string pipeName, TrueKeyService.Iface handler) : this(pipeName)
        {
            Assert.ThrowExceptionIfNull(handler, "handler", "handler cannot be null");
            _handler = handler;
        }

        public void Run()
        {
            if (_server != null)
            {
                throw new Exception("Server is already running.");
            }

            try
            {
                if (_handler == null)
                {
                    _handler = new YapServiceHandler();
                }

                var processor = new TrueKeyService.Processor(_handler);
                var serverTransport = new NamedPipeServerTransportEx(_pipeName);
                TServer server = new TThreadPoolServer(processor, serverTransport);
                logger_.Info("Starting YapNPServer server...");
                server.setEventHandler(new ServerEventHandler(logger_));
                _server = server;
                // Serve blocks the calling thread until the server is stopped; startup and serving
                // exceptions are logged and reported here rather than rethrown.
                _server.Serve();
            }
            catch (Exception e)
            {
                logger_.Fatal("YapNPServer::Run error - " + e.ToString());
                ErrorHelper.ReportError("Server error", "YapNPServer::Run", e);
            }
        }

        public void Stop()
        {
            try
            {
                if (_server != null)
                {
                    logger_.Info("Stoping YapNPServer server...");
                    _server.Stop();
                }
            }
            catch (Exception e)
            {
                logger_.Error("YapNPServer::Stop error - " + e.ToString());
            }
        }
    }

    class ServerEventHandler : TServerEventHandler
    {
        ServiceLogger _logger;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetNamedPipeClientProcessId(IntPtr pipe, ref uint ClientProcessId);

        internal ServerEventHandler(ServiceLogger logger)
        {
            _logger = logger;
        }

        public void preServe()
        {
        }

        /// <summary>
        /// Runs once per accepted connection. Each failure path leaves verified false and closes
        /// the transport: no pipe stream, a zero process id, a failed Windows call, an exception,
        /// or a rejected process.
        /// </summary>
        public Object createContext(TProtocol input, TProtocol output)
        {
            TProtocol tIn = input;
            bool verified = false;
            try
            {
                if (null != tIn && null != tIn.Transport)
                {
                    Type type = tIn.Transport.GetType();
                    BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    // The transport's pipe stream is read through reflection from a member named
                    // "stream", public or not. If no such field exists, field is null, and the
                    // resulting exception is caught below, which closes the connection.
                    FieldInfo field = type.GetField("stream", flags);
                    NamedPipeServerStream pipeStream = field.GetValue(tIn.Transport) as NamedPipeServerStream;
                    if (null != pipeStream)
                    {
                        IntPtr pipe = pipeStream.SafePipeHandle.DangerousGetHandle();
                        uint connectedPid = 0;
                        // GetNamedPipeClientProcessId fills in the process id of the client at the
                        // other end of the pipe, which is then checked by ClientVerifier.
                        bool ret = GetNamedPipeClientProcessId(pipe, ref connectedPid);
                        if (ret && 0 != connectedPid)
                        {
                            string clientPath = string.Empty;
                            var verifier = new ClientVerifier(_logger.ToSecurityLogger());
                            // A rejected process is reported with its path, and the connection is
                            // closed after the try block.
                            if (!verifier.VerifyProcess(connectedPid, ref clientPath))
                            {
                                string msg = "Client path = " + clientPath;
                                ErrorHelper.ReportError(msg, "createContext", new ClientVerifyException());
                            }
                            else
                            {
                                verified = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("ServerEventHandler::createContext exception :" + e.ToString());
            }

            if (!verified && null != tIn && null != tIn.Transport)
            {
                try
                {
                    tIn.Transport.Close();
                }
                catch (Exception e)
                {
                    _logger.Error("ServerEventHandler::createContext close exception :" + e.ToString());
                }
            }

            // No per-connection context is created, so deleteContext and processContext receive
            // null and do nothing.
            return null;
        }

        public void deleteContext(Object serverContext, TProtocol input, TProtocol output)
        {
        }

        public void processContext(Object serverContext, TTransport transport)
        {
        }

        internal class ClientVerifyException : Exception
        {
            internal ClientVerifyException() : base("Client verification failed.")
            {
            }
        }
    }
}
