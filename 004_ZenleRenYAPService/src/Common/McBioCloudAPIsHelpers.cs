/*
 * Collects the lookups that cloud calls need: the Windows user for a session, a profile ID for a
 * user, the cached device ID, and device, OTP and wifi data from the BCA service. Each method
 * catches its own exceptions and logs them locally, some also to remote telemetry. Each then
 * returns a neutral value instead: an empty string, a default BCADeviceID or null. Profile IDs are
 * memoized in a static dictionary shared by all callers and guarded by one lock object.
 */
using System;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;
using static ZenleRen.YAP.Service.Common.UsersManager;
using System.Collections.Generic;
using ZenleRen.YAP.Service.Common.URIs;

namespace ZenleRen.YAP.Service.Common
{
    internal static class McBioCloudAPIsHelpers
    {
        private static ServiceLogger logger = new ServiceLogger();


        /// <summary>
        /// DEPRECATED
        /// </summary>
        /// <returns></returns>
        internal static string GetWuser(int clientId)
        {
            // Prefers the username registered for the client ID; a negative ID skips that lookup.
            // A name that is empty or contains "SYSTEM" falls through to the active WTS session
            // user. If that is empty too, or anything throws, the result stays empty.
            string wUserReturned = string.Empty;
            string activeUser = string.Empty;
            string loggedInUser = string.Empty;

            try
            {
                if (clientId < 0)
                {
                    logger.Warn("McBioCloudAPIsHelpers::getWuser " +
                        "There was a problem with the passed clientID. Cannot retrieve user associated with the session");
                }
                else
                {
                    loggedInUser = ClientRegister.GetUsernameByRegistrationId(clientId);
                }
                // The "SYSTEM" test is a case-sensitive Contains, so a registered name holding it
                // in another casing is used as is.
                if (!string.IsNullOrEmpty(loggedInUser) && !loggedInUser.Contains("SYSTEM"))
                {
                    wUserReturned = loggedInUser;
                }
                else
                {
                    activeUser = LoggedInUserManager.Instance.GetWTSActiveUser();
                    logger.Info("McBioCloudAPIsHelpers::GetWuser Obtained active user is: " + activeUser);
                    if (!string.IsNullOrEmpty(activeUser))
                    {
                        wUserReturned = activeUser;
                    }
                    else
                    {
                        string errorMsg = "McBioCloudAPIsHelpers::GetWuser There was no logged in user available at this stage";
                        logger.Error(errorMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = "McBioCloudAPIsHelpers::GetWuser() - There was a problem obtaining first logged in user from system: " + ex.Message;
                logger.Error(errorMsg);
            }
            return wUserReturned;
        }

        internal static string GetWuser()
        {
            // Uses only the active WTS session user. An empty result is reported to local and
            // remote logs at information level, and both that case and an exception return an
            // empty string.
            string wUserReturned = string.Empty;
            string loggedInUser = string.Empty;
            
            logger.Info("McBioCloudAPIsHelpers::GetWuser Start");
            try
            {
                loggedInUser = LoggedInUserManager.Instance.GetWTSActiveUser();

                logger.Info("McBioCloudAPIsHelpers::getWuser LoggedInUser: " + loggedInUser);

                if (!string.IsNullOrEmpty(loggedInUser))
                {
                    wUserReturned = loggedInUser;
                }
                else
                {
                    //TELEMETRY
                    string errorMsg = "McBioCloudAPIsHelpers::getWuser There was no logged in user available at this stage";
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, errorMsg, "GetWuser",
                                string.Empty, LogDataSeverity.LOG_SEVERITY_INFORMATION, LogTarget.LOCAL_AND_REMOTE);
                    logger.Debug(errorMsg);
                }
            }
            catch (Exception ex)
            {
                //TELEMETRY
                string errorMsg = "McBioCloudAPIsHelpers::GetWuser() - There was a problem obtaining first logged in user from system: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, errorMsg, "GetWuser",
                            ex.StackTrace, LogDataSeverity.LOG_SEVERITY_INFORMATION, LogTarget.LOCAL_AND_REMOTE);
                logger.Debug(errorMsg);
            }
            return wUserReturned;
        }

        /// <summary>
        /// Lock object for _puids, which maps a lowercased email to its profile ID. The dictionary
        /// is shared across threads, and entries are only ever added here.
        /// </summary>
        private static readonly object _mPuids = new object();
        private static Dictionary<string, string> _puids = new Dictionary<string, string>();

        internal static string GetPuid(string fullWindowsDomainUsername, string email)
        {
            string puid = string.Empty;

            try
            {
                bool hitCache = false;

                // The lock is released before the database scan, so the slow query does not block
                // other lookups; two threads that miss on the same email can both scan.
                lock (_mPuids)
                {
                    if (!string.IsNullOrEmpty(email))
                    {
                        var lowerEmail = email.ToLower();

                        if (_puids.ContainsKey(lowerEmail))
                        {
                            hitCache = _puids.TryGetValue(lowerEmail, out puid);
                        }
                    }
                }

                // A cached entry is used even if its stored profile ID is empty, because hitCache
                // alone then skips the database.
                if (!hitCache && string.IsNullOrEmpty(puid))
                {
                    // GetDefaultDAO is called with an empty string, and the whole remote-user list
                    // is loaded on every miss.
                    var remoteUserInfos = McBioDBService.GetDefaultDAO("").GetRemoteUsers();

                    foreach (var remoteInfo in remoteUserInfos)
                    {
                        var windowsUser = remoteInfo.WindowsUser;
                        if (!string.IsNullOrEmpty(windowsUser) && !string.IsNullOrEmpty(email) &&
                            fullWindowsDomainUsername.Equals(windowsUser) && 
                            remoteInfo.Email.Equals(email, StringComparison.InvariantCultureIgnoreCase))
                        {
                            puid = remoteInfo.ProfileUId;
                            lock (_mPuids)
                            {
                                // Add throws if another thread cached the same email in the
                                // meantime. Because puid is already assigned, the catch below logs
                                // the error and the found value is still returned.
                                _puids.Add(email.ToLower(), remoteInfo.ProfileUId);
                            }
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                //TELEMETRY
                string errorMsg = "McBioCloudAPIsHelpers::GetRemoteUserInfo() - There was a problem obtaining profile ID from Remote users table: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, errorMsg, "GetPuid",
                            ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(errorMsg);
            }
            return puid;
        }

        /// <summary>
        /// This method returns the TKDeviceID
        /// </summary>
        /// <returns></returns>
        internal static string GetDeviceIDForCloud()
        {
            string deviceIdForCloud = string.Empty;
            string cachedDeviceId = string.Empty;
            try
            {
                // Both missing-data cases throw on purpose so that they share the catch below,
                // which logs to Mixpanel, Sentry and the local file and returns an empty string.
                if (CSPDeviceIDCachedManager.Instance.IsDataAvailable())
                {
                    cachedDeviceId = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
                    if (!string.IsNullOrEmpty(cachedDeviceId))
                    {
                        deviceIdForCloud = cachedDeviceId;
                    }
                    else
                    {
                        throw new Exception("Get Cached TKDeviceId is null or empty");
                    }
                }
                else
                {
                    logger.Warn("CSDeviceIDCachedManager has no available data, returning empty deviceID!");
                    throw new Exception("CSDeviceIDCachedManager has no available data, returning empty deviceID!");
                }
            }
            catch (Exception ex)
            {
                //TELEMETRY
                string errorMsg = "McBioCloudAPIsHelpers::GetDeviceIDForCloud() - There was a problem obtaining DeviceID from CSP Cache Manager: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, errorMsg, "GetDeviceIDForCloud",
                            ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL);
                reportLogHelper.LogDataSentry(errorMsg, "GetDeviceIDForCloud", ex);
                logger.Error(errorMsg);
            }
            return deviceIdForCloud;
        }

        /// <summary>
        /// Retrieves the Device ID data from the BCA
        /// </summary>
        /// <returns></returns>
        internal static BCADeviceID GetOTPData()
        {
            // deviceIdReturned stays a freshly constructed BCADeviceID unless the fetched one
            // passes isValidBCADeviceID. Callers therefore get a non-null object even on failure
            // and can tell failure only by its contents.
            BCADeviceID deviceId = new BCADeviceID();
            BCADeviceID deviceIdReturned = new BCADeviceID();
            try
            {
                McBioBCAService mcBioBCAService = McBioBCAService.GetInstance();
                // Any exception here, from GetInstance or GetBCADeviceID, is logged to local and
                // remote targets with its stack trace.
                deviceId = mcBioBCAService.GetBCADeviceID();

                if (McBioDeviceIDHelpers.isValidBCADeviceID(deviceId))
                {
                    deviceIdReturned = deviceId;
                }
            }
            catch (Exception ex)
            {
                //TELEMETRY
                string errorMsg = "McBioCloudAPIsHelpers::GetOTPData() - There was a problem obtaining DeviceID data from BCA: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, errorMsg, "GetOTPData",
                            ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(errorMsg);
            }
            return deviceIdReturned;
        }

        internal static BCAAdapter.DeviceInfo GetDeviceInfo()
        {
            // Returns null when the BCA call throws; the error is written only to the local log.
            BCAAdapter.DeviceInfo deviceInfoReturned = null;
            try
            {
                McBioBCAService mcBioBCAService = McBioBCAService.GetInstance();
                deviceInfoReturned =  mcBioBCAService.GetDeviceInfo();
            }
            catch (Exception ex)
            {
                string errorMsg = "McBioCloudAPIsHelpers::GetOTPData() - There was a problem obtaining DeviceID data from BCA: " + ex.Message;
                logger.Error(errorMsg);
            }
            return deviceInfoReturned;
        }

        internal static BCAAdapter.WifiInfo GetWifiInfo()
        {
            // Returns null on failure, and the error is logged with LogTarget.LOCAL only.
            BCAAdapter.WifiInfo wifiInfo = null;
            try
            {
                McBioBCAService mcBioBCAService = McBioBCAService.GetInstance();
                wifiInfo = mcBioBCAService.GetWifiInfo();
            }
            catch (Exception ex)
            {
                //TELEMETRY
                string errorMsg = "McBioCloudAPIsHelpers::GetWifiInfo() - There was a problem obtaining wifi info data from BCA: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, errorMsg, "GetWifiInfo",
                            ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(errorMsg);
            }
            return wifiInfo;
        }
    }
}
