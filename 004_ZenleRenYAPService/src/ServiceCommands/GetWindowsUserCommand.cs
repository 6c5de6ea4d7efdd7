using System;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCallbacks;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Reads the Windows accounts, each flagged when enrolled, and hands them to the callback.
    /// </summary>
    internal class GetWindowsUserCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();

        public GetWindowsUserCommand(int clientId, ICallback callback) : base(callback, clientId)
        {
        }

        public override bool Execute()
        {
            try
            {
                callback.Invoke(UsersManager.GetUserAccounts());
                return true;
            }
            catch (Exception ex)
            {
                string message = "GetWindowsUserCommand::Execute ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "GetWindowsUserCommand - Execute", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(message);
                callback.Error(ex);
            }
            return false;
        }
    }
}
