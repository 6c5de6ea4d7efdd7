/*
 * Chooses the local TCP port the YAP service listens on and stores it with SettingsHelper.SetPort
 * under the DEFAULT key. GetPort lets the operating system pick a free loopback port.
 * GetTCPListener instead scans upward from 30000 for the first port that no active loopback
 * listener holds, and returns an unstarted listener on it. Both log failures and return 0 or null
 * rather than throwing.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Core
{
    public abstract class YAPServerPort
    {
        /// <summary>
        /// First candidate port for the scan in GetTCPListener; MAX_PORT_RANGE is the exclusive
        /// upper bound of that loop.
        /// </summary>
        private const int MIN_PORT_RANGE = 30000;
        private const int MAX_PORT_RANGE = 65550;

        private static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Get the YAP Server port
        /// </summary>
        public static int GetPort()
        {
            return DiscoverPort();
        }

        public static TcpListener GetTCPListener()
        {
            TcpListener tcpListener = null;
            // Stays 0 when the scan finds nothing, which makes the method log and return null.
            int portToListen = 0;
            try
            {
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                // Active listeners are read once before the loop, so a port taken during the scan
                // is not seen.
                IPEndPoint[] activeListeners = properties.GetActiveTcpListeners();
                for (int i = MIN_PORT_RANGE; i < MAX_PORT_RANGE; i++)
                {
                    if (IsPortAvailable(activeListeners, i))
                    {
                        portToListen = i;
                        break;
                    }
                }

                if (portToListen == 0)
                {
                    _logger.Error("YAPServerPort::GetTCPListener There is any port available");
                    return tcpListener;
                }

                // The listener is created but not started here; whoever serves on it binds it
                // later.
                tcpListener = new TcpListener(IPAddress.Loopback, portToListen);
                SettingsHelper.SetPort(SettingsHelper.ThriftPortKey.DEFAULT, portToListen);
                _logger.Trace("YAPServerPort::GetTCPListener YAP Service listening...");
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "GetTCPListener", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                _logger.Error(msg);
            }

            return tcpListener;
        }

        private static bool IsPortAvailable(IPEndPoint[] ipEndPoints, int portToCheck)
        {
            foreach (var ipEndPoint in ipEndPoints)
            {
                _logger.Debug("YAPServerPort::IsPortAvailable ckecking port...");
                if (portToCheck == ipEndPoint.Port && IPAddress.Loopback.ToString() == ipEndPoint.Address.ToString())
                {
                    _logger.Debug("YAPServerPort::IsPortAvailable PORT  Is not Available");
                    return false;
                }
            }

            return true;
        }

        private static int DiscoverPort()
        {
            int port = 0;
            try
            {
                // Binding to port 0 lets the operating system assign a free port, which
                // LocalEndpoint reports once Start has run.
                TcpListener tcpListener = new TcpListener(IPAddress.Loopback, port);
                tcpListener.Start();
                port = ((IPEndPoint)tcpListener.LocalEndpoint).Port;
                SettingsHelper.SetPort(SettingsHelper.ThriftPortKey.DEFAULT, port);
                // The probe listener is stopped before returning, so the caller must bind the
                // returned port again. On failure the method returns 0.
                tcpListener.Stop();
                _logger.Trace("YAP Service listening....");
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "DiscoverPort", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                _logger.Error(msg);
            }

            return port;
        }
    }
}
