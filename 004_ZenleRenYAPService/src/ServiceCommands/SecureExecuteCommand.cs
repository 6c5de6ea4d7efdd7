using System;
using System.IO;
using Newtonsoft.Json;
using SchedulerTasksHelper;
using ZenleRen.YAP.Security;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Logging;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Runs a trusted executable in the signed-in user's session and answers, as JSON, whether it
    /// ran and ended with exit code 0 (ErrorCode carries the exit code).
    /// </summary>
    internal class SecureExecuteCommand : AbstractCommand
    {
        private const int EXECUTION_TIMEOUT_MS = 60000;
        private static ServiceLogger logger = new ServiceLogger();
        private readonly string executablePath;
        private string jsonResponse = string.Empty;

        public SecureExecuteCommand(int clientId, string executablePath) : base(clientId)
        {
            this.executablePath = executablePath;
        }

        /// <summary>
        /// An executable that fails the signature check is not started; that is still answered.
        /// </summary>
        public override bool Execute()
        {
            ResponseResult result = new ResponseResult();
            try
            {
                Assert.ThrowExceptionIfEmptyString(executablePath, "executablePath", "SecureExecuteCommand: executable path cannot be empty");
                string fullPath = Path.GetFullPath(executablePath);
                if (!new WrapperToUnmanagedVaultDLL(logger.ToSecurityLogger()).VerifyCert(fullPath))
                {
                    result.ErrorDescription = "The executable is not trusted";
                }
                else
                {
                    int exitCode = CreateProcessUser.LaunchUserProcess(fullPath, "\"" + fullPath + "\"", Path.GetDirectoryName(fullPath), EXECUTION_TIMEOUT_MS);
                    result.IsSuccess = exitCode == 0;
                    result.ErrorCode = exitCode.ToString();
                }
                logger.Info("SecureExecuteCommand::Execute " + fullPath + " success: " + result.IsSuccess);
            }
            catch (Exception ex)
            {
                string message = "SecureExecuteCommand::Execute ERROR: " + ex.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "SecureExecuteCommand - Execute", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
                return false;
            }
            jsonResponse = JsonConvert.SerializeObject(result);
            return true;
        }

        public string GetJsonResponse()
        {
            return jsonResponse;
        }
    }
}
