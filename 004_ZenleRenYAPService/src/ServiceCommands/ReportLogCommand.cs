/*
 * Routes a client log entry, or a caught exception, to the service log and optional telemetry
 * channels. One constructor takes an RPC LogData, which Execute converts to a CSP LogEventData.
 * The other takes only an exception, for which Execute builds an empty LogData targeted at
 * LOCAL_AND_SENTRY. The target then picks the path: the local service log, the local log plus
 * MixPanel, or Sentry. Local lines go through logRequestLocally, which picks the logger level from
 * the severity and adds a reference ID prefix when one is present; logRequestRemotely builds a
 * JSON event batch and posts it to the client event URL.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Core;
using System.Collections;
using ZenleRen.YAP.Service.CSP;
using ZenleRen.YAP.Service.RPC;
using System.Globalization;
using Newtonsoft.Json;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    class ReportLogCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();
        private int _clientId;
        private ZenleRen.YAP.Service.RPC.LogData _logData;
        /// <summary>
        /// Set only by the exception constructor; the Sentry branch sends this value.
        /// </summary>
        private Exception _exception;

        internal ReportLogCommand(int clientId, ZenleRen.YAP.Service.RPC.LogData data)
        {
            _clientId = clientId;
            _logData = data;
        }

        internal ReportLogCommand(Exception exception)
        {
            _exception = exception;
        }

        public override bool Execute()
        {
            bool isSuccessful = false;
            // Stays a default object when there is no LogData; the Sentry branch does not read it.
            ZenleRen.YAP.Service.CSP.LogEventData newData = new ZenleRen.YAP.Service.CSP.LogEventData();

            try
            {
                if (_logData != null)
                {
                    newData = convertRPCLogToCSPFormat(_logData);
                }
                else
                {
                    // Reached only through the exception constructor; the substituted LogData
                    // exists just to select the Sentry branch.
                    _logData = new ZenleRen.YAP.Service.RPC.LogData();
                    _logData.Target = LogTarget.LOCAL_AND_SENTRY; //Report only to the error log
                }

                switch (_logData.Target)
                {
                    case LogTarget.LOCAL:
                    case LogTarget.REMOTE:
                    case LogTarget.LOCAL_AND_REMOTE:
                        // Each of these three targets is handled by the same local-only call, and
                        // its result becomes the command's result; for example, an empty message
                        // makes it false.
                        isSuccessful = logRequestLocally(newData.LogReferenceId, newData.MsgSeverity, newData.Message, newData.StackTrace);
                        break;

                    case LogTarget.LOCAL_AND_MIXPANEL:
                        // Overwrites any converted EpochTime with the current local time,
                        // formatted as a string in the invariant culture with a 12-hour clock and
                        // AM/PM marker.
                        newData.EpochTime = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                        // The local result is ignored here, so this branch reports success even
                        // when the message is empty.
                        logRequestLocally(newData.LogReferenceId, newData.MsgSeverity, newData.Message, newData.StackTrace);
                        logToMixPanel(newData);
                        isSuccessful = true;
                        break;

                    case LogTarget.LOCAL_AND_SENTRY:
                        Telemetry.SendErrorLogtoSentry(_exception);
                        isSuccessful = true;
                        break;

                    // Unknown targets only log an error and leave the result false.
                    default:
                        logger.Error("ReportLogCommand: Log target is not supported");
                        break;
                }
                

            }
            catch (Exception ex)
            {
                string message = "ReportLogCommand - Exception: " + ex.Message;
                logger.Error(message);
                isSuccessful = false;
            }

            return isSuccessful;
        }

        /// <summary>
        /// Copies string fields only when non-empty, so empty source values leave the target
        /// defaults. Later copies win: CallingApplication takes data.CallingApplication over
        /// data.ApplicationName, and EpochTime takes data.Timestamp over data.EpochTime when both
        /// are set.
        /// </summary>
        private static LogEventData convertRPCLogToCSPFormat(ZenleRen.YAP.Service.RPC.LogData data)
        {
            LogEventData newData = new LogEventData();

            if (!string.IsNullOrEmpty(data.AdditionalInfo)){
                newData.AdditionalInfoString = data.AdditionalInfo;
            }

            if (!string.IsNullOrEmpty(data.AppDomainName)){
                newData.AppDomainName = data.AppDomainName;
            }

            if (!string.IsNullOrEmpty(data.ApplicationName)){
                newData.CallingApplication = data.ApplicationName;
            }

            if (!string.IsNullOrEmpty(data.CallingApplication)){
                newData.CallingApplication = data.CallingApplication;
            }

            if (!string.IsNullOrEmpty(data.Component)){
                newData.Component = data.Component;
            }

            if (!string.IsNullOrEmpty(data.CreatedBy)){
                newData.CreatedBy = data.CreatedBy;
            }

            if (!string.IsNullOrEmpty(data.Datacenter)){
                newData.Datacenter = data.Datacenter;
            }

            if (!string.IsNullOrEmpty(data.DeviceId)){
                newData.DeviceId = data.DeviceId;
            }

            if (!string.IsNullOrEmpty(data.EpochTime)){
                newData.EpochTime = data.EpochTime;
            }

            newData.ErrorId = data.ErrorId.ToString();

            if (!string.IsNullOrEmpty(data.HasEMailId)){
                newData.EmailHash = data.HasEMailId;
            }

            if (!string.IsNullOrEmpty(data.LogReferenceId)){
                newData.LogReferenceId = data.LogReferenceId;
            }

            if (!string.IsNullOrEmpty(data.LogType)){
                newData.LogType = data.LogType;
            }

            if (!string.IsNullOrEmpty(data.MachineName))
            {
                newData.MachineName = data.MachineName;
            }

            if (!string.IsNullOrEmpty(data.Message))
            {
                newData.Message = data.Message;
            }

            if (!string.IsNullOrEmpty(data.MethodName))
            {
                newData.MethodName = data.MethodName;
            }

            // The numeric severity is cast directly to the Severity enum. Severity then holds the
            // member's name, or the number as text when the value has no named member.
            newData.MsgSeverity = (Severity)data.MsgSeverity;
        
            newData.Severity = ((Severity)data.MsgSeverity).ToString();

            // Priority is fixed at 1, and LogType is overwritten with Exception below, whatever
            // the source sent.
            newData.Priority = "1";

            if (!string.IsNullOrEmpty(data.ProfileId))
            {
                newData.ProfileId = data.ProfileId;
            }

            if (!string.IsNullOrEmpty(data.ReqestContext))
            {
                newData.RequestContext = data.ReqestContext;
            }

            if (!string.IsNullOrEmpty(data.ResponseContext))
            {
                newData.ResponseContext = data.ResponseContext;
            }

            if (!string.IsNullOrEmpty(data.StackTrace))
            {
                newData.StackTrace = data.StackTrace;
            }

            if (!string.IsNullOrEmpty(data.StateData))
            {
                newData.StateData = data.StateData;
            }

            if (!string.IsNullOrEmpty(data.Timestamp))
            {
                newData.EpochTime = data.Timestamp;
            }

            if (!string.IsNullOrEmpty(data.Url))
            {
                newData.Url = data.Url;
            }

            newData.VendorId = data.VendorId;




            newData.LogType = "Exception";


            return newData;
        }

        /// <summary>
        /// Turns a reference ID into a prefix. ABC-1 becomes ABC-1::, while null, empty or
        /// whitespace becomes an empty string, so lines without an ID start directly with the
        /// command text.
        /// </summary>
        private static string getValidReferenceId(string logReferenceId)
        {
            if (string.IsNullOrWhiteSpace(logReferenceId))
            {
                return string.Empty;
            }

            return logReferenceId + "::";
        }
        /// <summary>
        /// Returns false for a null or empty message or an unlisted severity. Exception maps to
        /// Fatal and Error maps to Error, both with the trimmed description appended after ::.
        /// Warning, Information and Verbose map to Warn, Info and Trace and drop the description.
        /// </summary>
        private static bool logRequestLocally(string logReferenceId, Severity severity, string message, string description)
        {
            bool wasSuccessful = true;
            if (string.IsNullOrEmpty(message))
            {
                logger.Error("ReportLogCommand::logRequestLocally provided message was empty");
                wasSuccessful = false;
            }
            else
            {


                switch (severity)
                {

                    case Severity.Exception:
                        logger.Fatal(getValidReferenceId(logReferenceId) + "ReportLog command - Exception log: " + message + ":: " + (description == null ? string.Empty : description.Trim()));
                        break;
                    case Severity.Error:
                        logger.Error(getValidReferenceId(logReferenceId) + "ReportLog command - Error log: " + message + ":: " + (description == null ? string.Empty : description.Trim()));
                        break;

                    case Severity.Warning:
                        logger.Warn(getValidReferenceId(logReferenceId) + "ReportLog command - Warning log: " + message);
                        break;

                    case Severity.Information:
                        logger.Info(getValidReferenceId(logReferenceId) + "ReportLog command - Information log: " + message);
                        break;

                    case Severity.Verbose:
                        logger.Trace(getValidReferenceId(logReferenceId) + "ReportLog command - Verbose log: " + message);
                        break;

                    default:
                        logger.Error(getValidReferenceId(logReferenceId) + "ReportLogCommand::logRequestLocally severity was not supported for message: " + message + ":: " + (description == null ? string.Empty : description.Trim()));
                        wasSuccessful = false;
                        break;
                }
            }
            return wasSuccessful;
        }

        /// <summary>
        /// Wraps the event data in a single-event LogInfo batch with the application ID from
        /// settings and posts the JSON to the client event URL. Always returns true, since the
        /// outcome of the post is not checked.
        /// </summary>
        private static bool logRequestRemotely(LogEventData data)
        {
            bool wasSuccessful = true;
            data.LogType = "Exception";
            LogEvent eventObject = new LogEvent();
            eventObject.ApplicationID = YAPServiceSettings.Default.ApplicationID;
            eventObject.EventData = data;
            eventObject.EventType = "Exception";
            eventObject.EmailID = data.EmailHash;
            eventObject.ProfileID = data.ProfileId;
            // Seconds since the Unix epoch, taken from UTC time and converted to int. The header
            // below computes its own value the same way, so the two can differ by a second.
            eventObject.Timestamp = Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);



            //Create the logObject
            LogInfo logObject = new LogInfo();
            logObject.EventList = new List<LogEvent>();
            logObject.EventList.Add(eventObject);
            logObject.Header = new LoggingHeader();
            logObject.Header.AppID = YAPServiceSettings.Default.ApplicationID;
            logObject.Header.TimeStamp = Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);

            string eventUrl = Common.McBioDeviceIDHelpers.GetClientEventURL();

            string objectStrigified = SerializObject(logObject);

            Common.McBioWebHelpers.YapCloudPost(eventUrl, objectStrigified, "");
            return wasSuccessful;
        }

        /// <summary>
        /// Returns the JSON text, or an empty string after logging a warning if serialization
        /// throws.
        /// </summary>
        private static string SerializObject<T>(T t)
        {
            string objectStringified = string.Empty;
            try
            {
                objectStringified = JsonConvert.SerializeObject(t);
            }
            catch
            {
                logger.Warn("Unable to serialize report telemetry object (This might be fine under certain scenarios)");
            }

            return objectStringified;
        }

        /// <summary>
        /// Builds the four-key MixPanel payload: error code, stack trace as the description,
        /// message, and method name as api. Always returns true.
        /// </summary>
        private bool logToMixPanel(ZenleRen.YAP.Service.CSP.LogEventData data)
        {
            IDictionary<string, dynamic> dictionary = new Dictionary<string, dynamic>();
            dictionary.Add("error_code", data.ErrorId);
            dictionary.Add("error_description", data.StackTrace);
            dictionary.Add("message", data.Message);
            dictionary.Add("api", data.MethodName);
            Telemetry.SendErrorLogtoMixPanel(dictionary);

            return true;
        }
    }
}
