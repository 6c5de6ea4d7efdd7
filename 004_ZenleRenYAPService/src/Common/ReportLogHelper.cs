/*
 * Packages diagnostic messages and exceptions into report-log commands and hands each one to a new
 * Runner for asynchronous dispatch. LogData builds a LogData record with fixed source labels, the
 * machine name, a reference id and optional JSON request and response contexts, then passes it to
 * ReportLog with client id 1. LogDataSentry stores the message and method name in the exception's
 * Data dictionary and passes the exception to ReportLogSentry. Both entry points catch any
 * exception, log it through the instance's ServiceLogger and return false.
 */
using System;
using System.Runtime.InteropServices;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;
using Newtonsoft.Json;

namespace ZenleRen.YAP.Service.Common
{
    internal class ReportLogHelper
    {
        private ServiceLogger _logger;

        public ReportLogHelper()
        {
            _logger = new ServiceLogger();
        }

        /// <summary>
        /// Serializes with Json.NET and returns the JSON text, or an empty string if serialization
        /// throws; the failure is only logged as a warning and never reaches the caller.
        /// </summary>
        private string SerializObject<T>(T t)
        {
            string str = string.Empty;

            try
            {
                str = JsonConvert.SerializeObject(t);
            }
            catch
            {
                _logger.Warn("Unable to serialize report telemetry object (This might be fine under certain scenarios)");
            }

            return str;
        }

        /// <summary>
        /// Ensures every report carries a reference id. For null, "" or "   " the result is "GUID-"
        /// plus a new Guid in its default hyphenated form; any other value is returned unchanged,
        /// including surrounding whitespace.
        /// </summary>
        internal static string GetReferenceId(string logReferenceId)
        {
            if (string.IsNullOrWhiteSpace(logReferenceId))
            {
                return "GUID-" + Guid.NewGuid();
            }
            return logReferenceId;
        }

        /// <summary>
        /// The result is whatever Runner.Async returns for the command; a false result is logged
        /// here and returned, never thrown.
        /// </summary>
        public Boolean ReportLog(int clientId, LogData data)
        {
            Boolean isValid = true;

            ICommand command = new ReportLogCommand(clientId, data);
            Runner runner = new Runner();
            isValid = runner.Async(command);

            if (!isValid)
            {
                _logger.Warn("ReportLogHelper::ReportLog: There was a problem calling ReportLog command");
            }

            return isValid;
        }

        public Boolean ReportLogSentry(Exception exception)
        {
            Boolean isValid = true;

            ICommand command = new ReportLogCommand(exception);
            Runner runner = new Runner();
            isValid = runner.Async(command);

            if (!isValid)
            {
                _logger.Warn("ReportLogHelper::ReportLog: There was a problem calling ReportLog command");
            }

            return isValid;
        }

        public Boolean LogData(string logReferenceId, string message, string methodName, string trace, LogDataSeverity logDataSeverity = LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget logTarget = LogTarget.LOCAL_AND_REMOTE, object requestContext = null, object responseContext = null)
        {
            // Starts false so that an exception raised before dispatch makes the method report
            // failure.
            Boolean isValid = false;

            try
            {
                LogData data = new LogData();
                data.Message = message;
                data.Target = logTarget;
                data.StackTrace = trace;
                data.LogReferenceId = GetReferenceId(logReferenceId);
                data.MsgSeverity = logDataSeverity;
                data.MethodName = methodName;
                data.Component = "TrueKey Client";
                data.CallingApplication = "Truekey SDK";
                data.Component = "YAP";
                data.CreatedBy = "YAP";
                data.Datacenter = "YAP";
                data.MachineName = Environment.MachineName;

                // Contexts are serialized only when supplied; a context that cannot be serialized
                // becomes an empty string rather than aborting the report.
                if (requestContext != null)
                {
                    data.ReqestContext = SerializObject(requestContext);
                }
                if (responseContext != null)
                {
                    data.ResponseContext = SerializObject(responseContext);
                }

                isValid = ReportLog(1, data);
            }
            catch (Exception ex)
            {
                string message2 = "Exception thrown while logging data: " + ex;
                this._logger.Error(message2);
            }

            return isValid;
        }

        public Boolean LogDataSentry(string message, string methodName, Exception exception)
        {
            Boolean isValid = false;
            try
            {
                // Data.Add throws if the key already exists, for example when the same exception
                // object is reported twice; a null exception also throws here. Both cases are
                // caught below and return false.
                exception.Data.Add("Message", message);
                exception.Data.Add("api", methodName);

                isValid = ReportLogSentry(exception);
            }
            catch (Exception ex)
            {
                string message2 = "Exception thrown while logging data: " + ex;
                _logger.Error(message2);
            }

            return isValid;
        }
    }
}
