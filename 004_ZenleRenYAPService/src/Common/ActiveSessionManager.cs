/*
 * Holds a flag saying whether a session is active, read and written under a lock. Activation sets
 * the flag only when the database reports exactly one remote user, and deactivation clears it.
 * Queries read the flag under the same lock and log its value.
 */
using System;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Common
{
    internal class ActiveSessionManager
    {
        private static ServiceLogger _logger = new ServiceLogger();
        /// <summary>
        /// The lock object belongs to each instance, so only callers sharing one instance, such as
        /// the one from Instance(), are serialized against each other.
        /// </summary>
        private readonly object _mIsActiveSession = new object();
        /// <summary>
        /// Created when the class is first used; the public constructor still allows separate
        /// instances, each with its own flag and lock.
        /// </summary>
        private static ActiveSessionManager _instance = new ActiveSessionManager();

        private bool _isActiveSession;

        public ActiveSessionManager()
        {
        }

        /// <summary>
        /// Gives true only when the remote user count is exactly 1. A count of zero, a count above
        /// one, or a failure reading the count gives false, and a failure is logged locally and
        /// remotely.
        /// </summary>
        private bool IsActiveSessionSupport()
        {
            bool isActiveSupport = false;
            try
            {
                isActiveSupport = ((McBioDBService.GetDefaultDAO().GetRemoteUsersCount() == 1) ? true : false);
            }
            catch (Exception ex)
            {
                string logStr = "Error while gathering Remote Users: " + ex;
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, logStr, "IsActiveSessionSupport", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                _logger.Error(logStr);
            }

            _logger.Info("Active Session Support: " + isActiveSupport);
            return isActiveSupport;
        }

        /// <summary>
        /// Re-checks support on each call, so a session that was active becomes inactive if the
        /// count has since changed.
        /// </summary>
        public void ActivateSession()
        {
            lock (_mIsActiveSession)
            {
                if (IsActiveSessionSupport())
                {
                    _isActiveSession = true;
                }
                else
                {
                    _isActiveSession = false;
                }

                _logger.Info("Active Session: " + _isActiveSession);
            }
        }

        public void DeActivateSession()
        {
            lock (_mIsActiveSession)
            {
                if (_isActiveSession == true)
                {
                    _isActiveSession = false;
                }

                _logger.Info("Active Session: " + _isActiveSession);
            }
        }

        public bool IsActiveSession()
        {
            bool returnStatus;
            lock (_mIsActiveSession)
            {
                _logger.Info("Active Session: " + _isActiveSession);
                returnStatus = _isActiveSession;
            }

            return returnStatus;
        }

        public static ActiveSessionManager Instance()
        {
            return _instance;
        }
    }
}
