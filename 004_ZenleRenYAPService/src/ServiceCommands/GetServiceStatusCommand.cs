using System;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Reads how far the service is set up, from not installed to a user logged in; the first
    /// stage not reached is the status.
    /// </summary>
    internal class GetServiceStatusCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();
        private YAPServiceStatusCode status = YAPServiceStatusCode.NOT_AVAILABLE;

        public override bool Execute()
        {
            try
            {
                if (!McBioBCAService.GetInstance().IsTokenSetInBCA())
                {
                    status = YAPServiceStatusCode.NOT_INSTALLED;
                }
                else if (!LocalOperationsManager.Instance.IsBCAServiceReady())
                {
                    status = YAPServiceStatusCode.NOT_AVAILABLE;
                }
                else if (!McBioDBService.GetDefaultDAO("").LocalUsersEnrolledExist() && !McBioDBService.GetDefaultDAO("").RemoteUsersEnrolledExist())
                {
                    status = YAPServiceStatusCode.NOT_ENROLLED;
                }
                else
                {
                    status = ActiveSessionManager.Instance().IsActiveSession() ? YAPServiceStatusCode.LOGGEDIN : YAPServiceStatusCode.NOT_LOGGEDIN;
                }
                logger.Debug("GetServiceStatusCommand::Execute status: " + status);
                return true;
            }
            catch (Exception ex)
            {
                string message = "GetServiceStatusCommand::Execute ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "GetServiceStatusCommand - Execute", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(message);
            }
            return false;
        }

        public YAPServiceStatusCode GetServiceStatus()
        {
            return status;
        }
    }
}
