/*
 * Builds the RPC list of cloud servers from service-discovery data. It uses the cached server
 * lists when ServiceDiscoveryManager reports data available, and its defaults otherwise. Each
 * entry is copied into an RPC.CloudServer with its primary and secondary URLs trimmed and ending
 * in a slash, and getCspServers returns the collected list after Execute.
 */
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using System;
using System.Collections.Generic;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class GetCloudServersCommand : AbstractCommand
    {
        private static ServiceLogger _logger = new ServiceLogger();

        private const char LAST_URI_CHAR = '/';

        private List<RPC.CloudServer> _cspServers;

        public GetCloudServersCommand()
        {
            this._cspServers = new List<RPC.CloudServer>();
        }

        public override bool Execute()
        {
            List<BaseObjects.CloudServer> serverList = new List<BaseObjects.CloudServer>();

            if (ServiceDiscoveryManager.Instance.IsDataAvailable())
            {
                serverList = ServiceDiscoveryManager.Instance.GetCachedServerLists();
            }
            else
            {
                serverList = ServiceDiscoveryManager.Instance.GetDefaultData();
            }

            // Returns false when McBioCSPHelpers.isValidServersList rejects the list, and in that
            // case nothing is added.
            return fulfillCspServers(serverList);
        }

        public List<RPC.CloudServer> getCspServers()
        {
            return this._cspServers;
        }

        /// <summary>
        /// Trims the URI and appends '/' if the last character is not already '/': " host/api "
        /// becomes "host/api/", "host/api/" is unchanged, and null or whitespace yields an empty
        /// string.
        /// </summary>
        private static string GetValidUri(string tkServerUri)
        {
            string result = string.Empty;

            if (!string.IsNullOrWhiteSpace(tkServerUri))
            {
                result = tkServerUri.Trim();

                if (result.LastIndexOf(LAST_URI_CHAR) != (result.Length - 1))
                {
                    result = result + LAST_URI_CHAR;
                }
            }

            return result;
        }

        private bool fulfillCspServers(List<BaseObjects.CloudServer> tkServers)
        {
            bool retVal = false;

            if (McBioCSPHelpers.isValidServersList(tkServers))
            {
                retVal = true;
                RPC.CloudServer sCloudServer;
                
                foreach (BaseObjects.CloudServer server in tkServers)
                {
                    sCloudServer = new RPC.CloudServer();
                    sCloudServer.Key            = server.ServiceName;
                    sCloudServer.PrimaryUrl     = GetValidUri(server.PrimaryUrl);
                    sCloudServer.SecondaryUrl   = GetValidUri(server.SecondaryUrl);

                    // Entries are appended to the instance list, which is not cleared here, so
                    // each successful Execute adds to what earlier calls added.
                    this._cspServers.Add(sCloudServer);
                }
            }

            return retVal;
        }

    }
}
