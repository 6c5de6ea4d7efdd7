/*
 * Serves one process-wide instance that returns a TK device ID. The ID is read from the local
 * database on first need and kept in a static field afterwards. GetCachedTKDeviceID tries the
 * stored TK device ID, then the stored CSP device ID, and sets the availability flag once it has a
 * value. GetProvisionInfo depends on that order: it returns null until GetCachedTKDeviceID has
 * produced a non-empty ID. The nonce and the re-enrollment token are read fresh from the database
 * on every call, under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleRen.YAP.Service.BaseObjects;

namespace ZenleRen.YAP.Service.Common
{
    public sealed class CSPDeviceIDCachedManager
    {
        /// <summary>
        /// Created once in the static constructor; the private constructor stops other code from
        /// making a second instance.
        /// </summary>
        private static readonly CSPDeviceIDCachedManager _instance;
        private static readonly Object _operationLocker;
        private bool _dataAvailable;
        private string _discoveredCSPDeviceID = string.Empty;
        /// <summary>
        /// Static cache of the ID. Once it is non-empty it is never cleared, so later database
        /// changes aren't seen by GetCachedTKDeviceID.
        /// </summary>
        private static string tkDeviceId = string.Empty;


        static CSPDeviceIDCachedManager()
        {
           _instance = new CSPDeviceIDCachedManager();
           _operationLocker = new Object();
        }

        private CSPDeviceIDCachedManager()
        {

        }


        public static CSPDeviceIDCachedManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// True if the TK Device ID is available in the cache, False otherwise.
        /// </summary>
        /// <returns></returns>
        public bool IsDataAvailable()
        {
            return _dataAvailable;
        }

        // Get TK DeviceID from the cache
        public string GetCachedTKDeviceID()
        {
            ServiceLogger logger = new ServiceLogger();
            logger.Debug("GetCachedTKDeviceID: Starting");
            // The lock makes the check-and-load one step, so once one thread has filled the cache,
            // a concurrent caller sees the value instead of repeating the database lookups.
            lock (_operationLocker)
            {
                if (string.IsNullOrEmpty(tkDeviceId))
                {
                    logger.Debug("GetCachedTKDeviceID: Local variable is empty. Moving to local DB");
                    tkDeviceId = McBioDBService.GetDefaultDAO("").GetTKDeviceIDLocally();
                }
                if (string.IsNullOrEmpty(tkDeviceId))
                {
                    logger.Debug("GetCachedTKDeviceID: TK Device Id is empty so falling back to CSP Device ID for backward compatibility");
                    // If no TK ID is stored, the CSP device ID is cached instead. Callers may
                    // therefore get a CSP ID, and the cache won't switch to a TK ID that is stored
                    // later.
                    tkDeviceId = McBioDBService.GetDefaultDAO("").GetCSPDeviceIDLocally();
                }
            }
            // _dataAvailable only moves from false to true. An empty result leaves it false, so
            // IsDataAvailable keeps reporting false and the next call queries the database again.
            if (!string.IsNullOrEmpty(tkDeviceId))
            {
                _dataAvailable = true;
            }
            return tkDeviceId;
        }

        public String GetTKDeviceNonce()
        {
            string tkDeviceNonce = string.Empty;
            lock (_operationLocker)
            {
                // Not cached: each call queries the database while holding the shared lock, so it
                // waits behind any GetCachedTKDeviceID that is running.
                tkDeviceNonce = McBioDBService.GetDefaultDAO("").GetTKDeviceNonceLocally();
            }
            return tkDeviceNonce;
        }

        public String GetTkReEnrollToken()
        {
            string tkReEnrollToken = string.Empty;
            lock (_operationLocker)
            {
                tkReEnrollToken = McBioDBService.GetDefaultDAO("").GetTKReEnrollTokenLocally();
            }
            return tkReEnrollToken;
        }

      
        // Get the provision info
        public AppInfoResponse GetProvisionInfo()
        {
            // Provisioning info is only fetched once a device ID has been cached. Otherwise null is
            // returned.
            if (!string.IsNullOrEmpty(tkDeviceId) && _dataAvailable)
            {
                McBioCSPService cspService  = McBioCSPService.GetInstance();
                List<AppInfoResponse> appInfoResponseList = cspService.GetAppInfo();
                if (appInfoResponseList != null && appInfoResponseList.Count > 0)
                {
                  // Only the first app info entry is returned. A null or empty list falls through
                  // to null, the same as the case with no ID.
                  return  appInfoResponseList[0];

                }
            }
            return null;
        }   
    }
}
