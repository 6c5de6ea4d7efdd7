/*
 * Keeps one process-wide cache of the service discovery server list. GetCachedServerLists fetches
 * the default list from the CSP service until a valid list comes back, then reuses that list.
 * GetDefaultData builds a fresh list on each call. In a beta environment both paths rewrite each
 * server's primary and secondary URLs, swapping LORVITO_SUFIX for a suffix read once from local
 * settings under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.CSP;
using ZenleRen.YAP.Service.ServiceCommands;

namespace ZenleRen.YAP.Service.Common
{
    public sealed class ServiceDiscoveryManager
    {
        private static readonly ServiceDiscoveryManager _instance;
        private List<CloudServer> _serversYap;
        private bool _dataAvailable;
        /// <summary>
        /// The domain part that GetValidUri replaces; URLs without it pass through unchanged.
        /// </summary>
        private const string LORVITO_SUFIX = ".vendor.example";
        public const string DOMAIN_SUFIX_KEY = "TK_CSP_DOMAIN_SUFIX";
        public const string BETA_DOMAIN_SUFIX_VALUE = ".beta.vendor.example";

        /// <summary>
        /// Lock object for the lazy load of _domainSufix in GetDomainSufix.
        /// </summary>
        private readonly object _mDomainSufix  = new object();
        private string _domainSufix = string.Empty;

        private static ServiceLogger _logger;
       

        static ServiceDiscoveryManager()
        {
            _instance  = new ServiceDiscoveryManager();
            _logger = new ServiceLogger();
        }

        private ServiceDiscoveryManager()
        {

        }


        public static ServiceDiscoveryManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// True if the server list is available in the cache, False otherwise.
        /// </summary>
        /// <returns></returns>
        public bool IsDataAvailable()
        {
            return _dataAvailable;
        }

        public string GetValidUri(string originUri, string domainSufix)
        {
            string resultUri = string.Empty;
            if (!string.IsNullOrWhiteSpace(originUri))
            {
                resultUri = originUri;
                if (resultUri.Contains(LORVITO_SUFIX) && !resultUri.Contains(domainSufix))
                {
                    resultUri = resultUri.Replace(LORVITO_SUFIX, domainSufix);
                }
            }
            return resultUri;
        }

        private void ReplaceUri(CloudServer cloudServer, string domainSufix)
        {
            if (cloudServer!=null)
            {
                // Writes the rewritten URLs back onto the object that was passed in, so every
                // holder of that CloudServer sees the change.
                cloudServer.PrimaryUrl = GetValidUri(cloudServer.PrimaryUrl, domainSufix);
                _logger.Info("Cloud Server Primary URI: " + cloudServer.PrimaryUrl);
                cloudServer.SecondaryUrl = GetValidUri(cloudServer.SecondaryUrl, domainSufix);
                _logger.Info("Cloud Server Secondary URI: " + cloudServer.SecondaryUrl);
            }
        }

        public string GetDomainSufix()
        {
            // Double-checked load. The outer test skips the lock once a suffix is cached, and the
            // inner test stops a waiting thread from reading settings again after the first thread
            // has filled it.
            if (string.IsNullOrWhiteSpace(_domainSufix))
            {
                lock (_mDomainSufix)
                {
                    if (string.IsNullOrWhiteSpace(_domainSufix))
                    {

                        GetLocalSettingsCommand syncCommand = new GetLocalSettingsCommand(DOMAIN_SUFIX_KEY);

                        // If the settings command fails, _domainSufix stays empty. The next call
                        // then tries again, and until then ReplaceUri leaves URLs unchanged.
                        if (new Runner().Sync(syncCommand))
                        { 
                            _domainSufix = syncCommand.GetLocalSettings().Value;
                        }
                        _logger.Info("Domain Sufix for replacement: " + _domainSufix);
                    }
                }
            }
            return _domainSufix;
        }

        private void ReplaceUri(List<CloudServer> cloudServers)
        {
            _logger.Info("Replacing URIs for Cloud Servers in Beta Pilot.");
            if (cloudServers != null && cloudServers.Count > 0)
            {
                string domainSufix = GetDomainSufix();
                if (!string.IsNullOrWhiteSpace(domainSufix))
                {
                    foreach (CloudServer cloudServer in cloudServers)
                    {
                        ReplaceUri(cloudServer, domainSufix);
                    }
                }
            }
        }

        // Get the Server Url List from the cache
        public List<CloudServer> GetCachedServerLists()
        {
            // Fetches only while nothing is cached. A null or empty default list leaves both
            // fields unset, so the next call asks the CSP service again.
            if (_serversYap == null && _dataAvailable == false)
            {
                // Get the default Server list for YAP client
                McBioCSPService cspService = McBioCSPService.GetInstance();
                List<CloudServer> yapServerList = cspService.GetDefaultServiceDiscovery();

                // validate that the default Server list for YAP client is not empty
                if (McBioCSPHelpers.isValidServersList(yapServerList))
                {
                    // store the servers in the cache
                    _serversYap = yapServerList;
                    // The list is already stored, and ReplaceUri edits the same CloudServer
                    // objects in place, so the cache ends up holding the rewritten URLs.
                    if (EnvironmentHelper.Instance.isBeta())
                    {
                        ReplaceUri(yapServerList);
                    }
                    _dataAvailable = true;
                }
            }

            return _serversYap;

        }


        /// <summary>
        /// Returns the default service URLs to run service discovery in case getting them from cache fails.
        /// </summary>
        public List<CloudServer> GetDefaultData()
        {
            // Not cached: every call rebuilds the list and, in beta, rewrites it again. ReplaceUri
            // accepts a null or empty list without error.
            List<CloudServer>  yapServerList = McBioTKHelper.GetServiceDiscoveryUrls();
            if (EnvironmentHelper.Instance.isBeta())
            {
                ReplaceUri(yapServerList);
            } 
            return yapServerList;
        }
    }
}
