/*
 * Supplies the device ID, service-discovery servers, app info and request security tokens, reading
 * each from the CSP client when McBioTKHelper.IsCSPEnabled is true and from the TK helpers
 * otherwise. Telemetry, error and Sentry reports are wrapped in CSPOperation objects and queued to
 * one static scheduler. Its single worker thread handles them in submission order: it adds device,
 * user-matrix and service-info fields, then posts them to the CSP client, MixPanel or Sentry.
 * GetInstance must run before anything is queued, because it starts the worker. A stop operation
 * ends the worker for good. SendErrorReport and SendExceptionReport skip the queue and run on the
 * caller's thread.
 */
using System;
using System.Collections;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using ZenleRen.MCSP;
using System.Linq;
using System.Globalization;
using ZenleRen.YAP.Service.Common;
using Caltaro.Yap.Service.Data.DTO;
using System.Threading;
using ZenleRen.YAP.Service.MixPanel;
using ZenleRen.YAP.Service.Sentry;
using SharpRaven.Data;
using ZenleRen.YAP.Service.Data;
using System.Diagnostics;
using ZenleRen.YAP.Service.CSP;
using Newtonsoft.Json;
using static ZenleRen.YAP.Service.Data.McBioSQLite;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Logging;
using TelemetryData = ZenleRen.YAP.Service.Common.TelemetryData;
using InstrumentationData = ZenleRen.YAP.Service.CSP.InstrumentationData;
using ZenleRen.YAP.Security;

namespace ZenleRen.YAP.Service.BaseObjects
{
    public class McBioCSPService
    {
        /// <summary>
        /// Static and shared, so the outer methods and the nested scheduler, whose handlers run on
        /// the worker thread, write to the same logger.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();
        private static readonly McBioCSPService _instance = new McBioCSPService();
        /// <summary>
        /// Static, so the whole process has one queue and one worker thread. It is created with the
        /// class but started only from GetInstance.
        /// </summary>
        private static readonly CSPOperationScheduler _operationScheduler = new CSPOperationScheduler();

        private McBioCSPService()
        {
        }

        /// <summary>
        /// A McBioCSPService can be obtained only through this method, so every instance method
        /// runs after the worker has been started at least once. Operations scheduled while the
        /// scheduler reports not started are dropped.
        /// </summary>
        public static McBioCSPService GetInstance()
        {
            // Start takes a lock and starts the worker at most once, so concurrent calls, or calls
            // after the worker has stopped, do not throw here.
            if (!_operationScheduler.IsStarted())
            {
                _operationScheduler.Start();
            }
            return _instance;
        }

        /// <summary>
        /// Holds one process-wide SDK client and a flag. Reading Instance sets the flag and
        /// UnInitialize clears it, so IsInitialized only reports whether Instance has been read
        /// since the last UnInitialize. It tells nothing about the client's own state.
        /// </summary>
        public sealed class McBioCSP
        {
            static readonly McBioCSP _instance = new McBioCSP();
            /// <summary>
            /// Created once, when the McBioCSP type is first used. Every caller in this file, on
            /// any thread, shares this one client object.
            /// </summary>
            static readonly ZenleRen.MCSP.IMcCSPClient _instanceSDK = new ZenleRen.MCSP.McCSPClient() as IMcCSPClient;
            static bool _cspInitialized;
            static McBioCSP()
            {
                _cspInitialized = false;
            }

            McBioCSP()
            {
            }

            public static McBioCSP Instance
            {
                get
                {
                    // Every read sets the flag, including the reads in this file that only want to
                    // reach the SDK client.
                    _cspInitialized = true;
                    return _instance;
                }
            }

            public bool UnInitialize()
            {
                // Returns the flag just after clearing it, so the result is always false.
                _cspInitialized = false;
                return _cspInitialized;
            }

            public bool IsInitialized()
            {
                return _cspInitialized;
            }

            /// <summary>
            /// Returns the same client object on every call, whatever the flag says.
            /// </summary>
            public ZenleRen.MCSP.IMcCSPClient GetInstance()
            {
                return _instanceSDK;                
            }

        }

        /// <summary>
        /// With CSP disabled the TK helper's ID is returned unchanged. With CSP enabled the ID
        /// comes from the first app-info entry the client returns. Failures are logged locally and
        /// remotely rather than thrown, and the caller gets string.Empty when the call throws or
        /// the list is empty.
        /// </summary>
        public string GetDeviceId()
        {
            bool cspEnabled = McBioTKHelper.IsCSPEnabled();
            if (!cspEnabled)
            {
                return McBioTKHelper.GetDeviceId();
            }
            else
            {
                string deviceID = string.Empty;
                try
                {
                    IMcCSPClient instance = McBioCSP.Instance.GetInstance(); ;
                    string appID = YAPServiceSettings.Default.ApplicationID;
                    // The filter is built by string concatenation. For an application ID of abc it
                    // becomes {"application_id":"abc","op":"get"}. GetDefaultServiceDiscovery and
                    // GetAppInfoCSP build the same filter.
                    string infoFilter = "{\"application_id\":\"" + appID + "\",\"op\":\"get\"}";

                    string appInfo = instance.GetAppInfo(infoFilter);
                    List<AppInfoResponse> appInforesponse = JsonConvert.DeserializeObject<List<AppInfoResponse>>(appInfo);
                    if (appInforesponse != null && appInforesponse.Count > 0)
                    {
                        // Only the first entry is read. Any further entries in the response are
                        // ignored.
                        deviceID = appInforesponse[0].DeviceId;
                    }

                    // A blank or null ID from the first entry is logged but still returned to the
                    // caller as it is.
                    if (string.IsNullOrWhiteSpace(deviceID))
                    {
                        string logMessage = "McBioCSPService::GetDeviceId() - There was error obtaining the deviceID from CSP";
                        ReportLogHelper reportLogHelper = new ReportLogHelper();
                        reportLogHelper.LogData(string.Empty, logMessage, "GetDeviceId", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        logger.Error(logMessage);
                    }
                }
                catch (Exception exception)
                {
                    string message = "McBioCSPService::GetDeviceId Exception Error: " + exception.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, message, "GetDeviceId", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    logger.Error(message);
                }

                return deviceID;
            }
        }

        /// <summary>
        /// Never throws. On an exception it returns the list built so far, which is the empty list
        /// unless the URL copy already finished.
        /// </summary>
        public List<CloudServer> GetDefaultServiceDiscovery()
        {
            List<CloudServer> result = new List<CloudServer>();
             
            try
            {
                bool cspEnabled = McBioTKHelper.IsCSPEnabled();
                if (!cspEnabled)
                {
                    // The TK list is returned directly, so the CSP validity check and its logging
                    // below do not run for it.
                    return McBioTKHelper.GetServiceDiscoveryUrls();                    
                }

                IMcCSPClient instance = McBioCSP.Instance.GetInstance();
                string appID = YAPServiceSettings.Default.ApplicationID;
                string infoFilter = "{\"application_id\":\"" + appID + "\",\"op\":\"get\"}";

                string appInfo = instance.GetAppInfo(infoFilter);
                List<AppInfoResponse> appInforesponse = JsonConvert.DeserializeObject<List<AppInfoResponse>>(appInfo);
                if (appInforesponse != null && appInforesponse.Count > 0)
                {
                    // Copies the first entry's URL list. If that property is null, Select throws,
                    // the catch logs it, and the caller gets the empty list.
                    result = appInforesponse[0].URL.Select(url => url).ToList();
                }

                // An invalid list is logged locally together with the raw appInfo JSON, but it is
                // still returned to the caller.
                if (!McBioCSPHelpers.isValidServersList(result))
                {
                    string logMessage = "McBioCPSService::GetDefaultServiceDiscovery() - There was error obtaining the servers from CSP";
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, logMessage, "GetDefaultServiceDiscovery", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL, null, appInfo);
                }
            }
            catch (Exception exception)
            {
                string message = "McBioCSPService::GetDefaultServiceDiscovery Exception Error: " + exception.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "GetDefaultServiceDiscovery", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
            }

            return result;
        }

        /// <summary>
        /// Asks the CSP client whatever IsCSPEnabled says. If the client answers with JSON null,
        /// Json.NET yields null and that null is returned. If the call or parsing throws, the catch
        /// logs it and the empty list is returned.
        /// </summary>
        public List<AppInfoResponse> GetAppInfoCSP()
        {
            List<AppInfoResponse> appInforesponse = new List<AppInfoResponse>();

            try
            {
                IMcCSPClient instance = McBioCSP.Instance.GetInstance();
                string appID = YAPServiceSettings.Default.ApplicationID;
                string infoFilter = "{\"application_id\":\"" + appID + "\",\"op\":\"get\"}";

                string appInfo = instance.GetAppInfo(infoFilter);
                appInforesponse = JsonConvert.DeserializeObject<List<AppInfoResponse>>(appInfo);

            }
            catch (Exception exception)
            {
                string message = "McBioCSPService::GetAppInfoCSP Exception Error: " + exception.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "GetAppInfoCSP", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(message);
            }

            return appInforesponse;
        }

        /// <summary>
        /// Chooses the source by the CSP setting. The TK branch returns the helper's list as it is.
        /// </summary>
        public List<AppInfoResponse> GetAppInfo()
        {
            bool cspEnabled = McBioTKHelper.IsCSPEnabled();
            if (!cspEnabled)
            {
                return McBioTKHelper.GetAppInfo();
            }
            else
            {
                return GetAppInfoCSP();
            }
        }

        /// <summary>
        /// Has no try/catch, so exceptions from the payload assert, the vault wrapper or the client
        /// reach the caller. The app and shared enrollment keys are read from the vault on every
        /// call. A token list that fails validation is logged locally and remotely and still
        /// returned.
        /// </summary>
        public Array GetSecurityTokensForPostCSP(string bodyPayload)
        {
            Assert.ThrowExceptionIfEmptyString(bodyPayload, "bodyPayload", "McCSPService:GetSecurityTokensForPost payload cannot be empty");
            
            Array securityTokens = null;
            IMcCSPClient instance = McBioCSP.Instance.GetInstance();

            WrapperToUnmanagedVaultDLL vaultWrapper = new WrapperToUnmanagedVaultDLL(logger.ToSecurityLogger());
            string appKeys = vaultWrapper.GetCSP_APP_EnrollmentsKeys();
            string sharedKeys = vaultWrapper.GetCSP_SHARED_EnrollmentsKeys();

            // The client fills securityTokens through the out parameter. It stays null if the
            // client leaves it unset.
            instance.GetSecurityTokens("POST", bodyPayload, appKeys, sharedKeys, out securityTokens);
            if (!McBioCSPHelpers.isValidTokenList(securityTokens))
            {
                string logMessage = "McBioCSPService::GetSecurityTokensForPostCSP() - There was error obtaining the tokens from CSP";
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, logMessage, "McBioCSPService::GetSecurityTokensForPostCSP", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(logMessage);
            }

            return securityTokens;
        }

        /// <summary>
        /// On the TK path the result is null when the helper returns null, returns an empty
        /// dictionary, or throws. A throw is logged locally and is not passed on. On the CSP path
        /// exceptions from GetSecurityTokensForPostCSP reach the caller.
        /// </summary>
        public Array GetSecurityTokensForPost(string bodyPayload)
        {
            Assert.ThrowExceptionIfEmptyString(bodyPayload, "bodyPayload", "McBioCSPService:GetSecurityTokensForPost payload cannot be empty");
            
            Array securityTokens = null;
            bool cspEnabled = McBioTKHelper.IsCSPEnabled();
            if (!cspEnabled)
            {
                try
                {
                    Dictionary<string, string> tokens = McBioTKSecurity.GetSecurityTokensForPost(bodyPayload);
                    if (tokens != null && tokens.Count > 0)
                    {
                        // Builds an n-by-2 array with one row per token: column 0 holds the name
                        // and column 1 the value. For {"A":"1","B":"2"} it gives
                        // [["A","1"],["B","2"]], with rows in the dictionary's enumeration order.
                        string[,] array = new string[tokens.Count, 2];
                        int count = 0;
                        foreach (KeyValuePair<string, string> token in tokens)
                        {
                            array[count, 0] = token.Key;
                            array[count, 1] = token.Value;
                            count++;
                        }

                    // Assigned only inside the non-empty check, so a null or empty token
                    // dictionary leaves securityTokens null.
                    securityTokens = array;
                }
                }
                catch (Exception exception)
                {
                    string message = "McBioTKSecurity::GetSecurityTokensForPost Exception Error: " + exception.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, message, "McBioTKSecurity::GetSecurityTokensForPost", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                    logger.Error(message);
                }
            }
            else
            {
                return GetSecurityTokensForPostCSP(bodyPayload);
            }

            return securityTokens;
        }

        /// <summary>
        /// Returns null when the client call throws. A token list that fails validation is logged
        /// and still returned.
        /// </summary>
        public Array GetCustomSecurityTokens(string http_method, string http_body, string app_key, string shared_key)
        {
            Assert.ThrowExceptionIfEmptyString(http_method, "http_method", "McCSPService:GetCustomSecurityTokens http_method cannot be empty");
            Assert.ThrowExceptionIfEmptyString(http_body, "http_body", "McCSPService:GetCustomSecurityTokens http_body cannot be empty");
            Assert.ThrowExceptionIfEmptyString(http_body, "app_key", "McCSPService:GetCustomSecurityTokens app_key cannot be empty");
            Assert.ThrowExceptionIfEmptyString(http_body, "shared_key", "McCSPService:GetCustomSecurityTokens shared_key cannot be empty");
            
            Array securityTokens = null;        
            try
            {
                IMcCSPClient instance = McBioCSP.Instance.GetInstance();
                // Uses the caller's method, body and keys as given and reads nothing from the
                // vault, unlike GetSecurityTokensForPostCSP.
                instance.GetSecurityTokens(http_method, http_body, app_key, shared_key, out securityTokens);

                if (!McBioCSPHelpers.isValidTokenList(securityTokens))
                {
                    string logMessage = "McBioCSPService::GetCustomSecurityTokens() - There was error obtaining the tokens from CSP";
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, logMessage, "GetCustomSecurityTokens", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                    logger.Error(logMessage);
                }
            }
            catch (Exception exception)
            {
                string message = "McBioCSPService::GetCustomSecurityTokens Exception Error: " + exception.Message;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "GetCustomSecurityTokens", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }

            return securityTokens;
        }

        /// <summary>
        /// Returns as soon as the operation is queued. The worker handles it later, in order with
        /// other operations, and it is dropped if the scheduler is not started.
        /// </summary>
        public void SendInstrumentation(InstrumentationData data)
        {
            Assert.ThrowExceptionIfNull(data, "data", "McBioCSPService::SendInstrumentation data cannot be null");

            CSPOperation operation = new CSPOperation();
            operation.type = CSPOperationType.CSP_REMOTE_INSTRUMENTATION;
            operation.instrumentationData = data;
            
            _operationScheduler.ScheduleOperation(operation);
        }

        /// <summary>
        /// The arguments are checked on the caller's thread. The added fields and the queuing also
        /// happen here, and the worker enriches and posts the data later through StoreTelemetry.
        /// </summary>
        public void ReportTelemetry(string eventSource, uint ulEventId, uint severity, IDictionary<string, object> collectionSetToInclude, string category)
        {
            Assert.ThrowExceptionIfNull(collectionSetToInclude, "collectionSetToInclude", "McCSPService:ReportTelemetry collectionSetToInclude cannot be null");
            Assert.ThrowExceptionIfEmptyString(eventSource, "event_source", "McBioCSPService:ReportTelemetry eventSource cannot be empty");

            CSPOperation operation = new CSPOperation();
            operation.type = CSPOperationType.CSP_REMOTE_TELEMETRY_STORE;
            // The caller's dictionary is stored by reference, so the keys added here and the ones
            // the worker adds later all end up in the caller's object. It should not be reused or
            // changed after this call.
            operation.telemetryData.eventSource = eventSource;
            operation.telemetryData.EventId = ulEventId.ToString();
            operation.telemetryData.severity = severity;
            operation.telemetryData.event_data = collectionSetToInclude;
            // The time field added next holds whole seconds since the Unix epoch in UTC, rounded
            // to the nearest value by Convert.ToInt32; 1700000000.6 seconds becomes "1700000001".
            // A Dictionary that already holds a time key makes that Add throw on the caller's
            // thread.
            operation.telemetryData.Category = category;

            //Add Mandatory Additional Properties for CSP to the generic Telemetry Collection Set
            operation.telemetryData.event_data.Add("time", Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString());

            // Both hash fields below are computed from this one cached ID.
            string tkDeviceId = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();

            // Each hash is Base64 SHA-256 over the ID's UTF-16 bytes, from GenerateSHA2Hash.
            operation.telemetryData.event_data.Add("csp_device_id_hash", this.GenerateSHA2Hash(tkDeviceId));
            operation.telemetryData.event_data.Add("tk_device_id_hash", GenerateSHA2Hash(tkDeviceId));
            operation.telemetryData.event_data.Add("event_source", eventSource);
            _operationScheduler.ScheduleOperation(operation);
        }

        /// <summary>
        /// Same argument checks and time field as ReportTelemetry, but it adds no device-ID hashes.
        /// The operation type sends it to StoreTelemetryErrors, which posts even when no
        /// user-matrix data exists.
        /// </summary>
        public void ReportTelemetryErrors(string eventSource, uint ulEventId, uint severity, IDictionary<string, object> collectionSetToInclude, string category)
        {
            Assert.ThrowExceptionIfNull(collectionSetToInclude, "collectionSetToInclude", "McCSPService:ReportTelemetry collectionSetToInclude cannot be null");
            Assert.ThrowExceptionIfEmptyString(eventSource, "event_source", "McBioCSPService:ReportTelemetry eventSource cannot be empty");

            CSPOperation operation = new CSPOperation();
            operation.type = CSPOperationType.CSP_REMOTE_TELEMETRYERRORS_STORE;
            operation.telemetryData.eventSource = eventSource;
            operation.telemetryData.EventId = ulEventId.ToString();
            operation.telemetryData.severity = severity;
            operation.telemetryData.event_data = collectionSetToInclude;
            operation.telemetryData.Category = category;

            //Add Mandatory Additional Properties for CSP to the generic Telemetry Collection Set
            operation.telemetryData.event_data.Add("time", Convert.ToInt32((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString());
            // event_source is added here as well as being set on telemetryData, so it also travels
            // inside the event data.
            operation.telemetryData.event_data.Add("event_source", eventSource);

            _operationScheduler.ScheduleOperation(operation);
        }

        /// <summary>
        /// The exception is not checked for null here. StoreSentryErrors reads exception.Data, so a
        /// null exception would fail on the worker thread.
        /// </summary>
        public void ReportErrorsSentry(string eventSource, uint ulEventId, uint severity, Exception exception, string category)
        {
            // For this operation type the worker passes only operation.exception to
            // StoreSentryErrors. The telemetryData fields set here are not read on that path.
            Assert.ThrowExceptionIfEmptyString(eventSource, "event_source", "McBioCSPService:ReportTelemetry eventSource cannot be empty");

            CSPOperation operation = new CSPOperation();
            operation.type = CSPOperationType.SENTRY_ERRORLOGGING;
            operation.telemetryData.eventSource = eventSource;
            operation.telemetryData.EventId = ulEventId.ToString();
            operation.telemetryData.severity = severity;
            operation.telemetryData.Category = category;
            operation.exception = exception;

            _operationScheduler.ScheduleOperation(operation);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. It skips the queue and the started check, so
        /// it still works after StopCSPOperations. There are no argument checks, and a null
        /// collection fails with a NullReferenceException in SendErrorReportNow's TryGetValue.
        /// </summary>
        public void SendErrorReport(string eventSource, uint ulEventId, uint severity, IDictionary<string, object> collectionSetToInclude, string category)
        {
            TelemetryData data = new TelemetryData();
            data.eventSource = eventSource;
            data.EventId = ulEventId.ToString();
            data.severity = severity;
            data.Category = category;
            data.event_data = collectionSetToInclude;

            _operationScheduler.SendErrorReportNow(data);
        }

        /// <summary>
        /// Synchronous like SendErrorReport. ReportException ignores a null exception.
        /// </summary>
        public void SendExceptionReport(Exception ex)
        {
            _operationScheduler.ReportException(ex);
        }

        /// <summary>
        /// Encodes the text as UTF-16 little-endian with Encoding.Unicode, hashes it with SHA-256
        /// and returns the 32-byte digest as a 44-character Base64 string. Concatenating with
        /// string.Empty turns a null text into an empty string, so null does not throw here.
        /// </summary>
        public string GenerateSHA2Hash(string text)
        {
            var data = text + string.Empty;
            var bytes = System.Text.Encoding.Unicode.GetBytes(data);
            // This is the fallback value. If ComputeHash throws, the exception is swallowed and
            // the Base64 of this zero-filled array is returned; its length is the input's
            // character count, not 32 bytes.
            var hash = new byte[data.Length];

            try
            {
                using (var cryptoService = new System.Security.Cryptography.SHA256Managed())
                {
                    hash = cryptoService.ComputeHash(bytes);
                }
            }
            catch (Exception)
            {
            }
            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Queues an operation of the data-report type. It runs in order after anything already
        /// queued.
        /// </summary>
        public void SendTelemetryToCloud()
        {
            CSPOperation operation = new CSPOperation();
            operation.type = CSPOperationType.CSP_REMOTE_TELEMETRY_DATA_REPORT;
            _operationScheduler.ScheduleOperation(operation);
        }

        /// <summary>
        /// Queued behind every pending operation, so those are handled first. When the worker
        /// reaches it, the loop ends and Stop closes the queue. Later scheduling calls are then
        /// dropped, and GetInstance cannot start the worker again.
        /// </summary>
        public void StopCSPOperations()
        {
            CSPOperation operation = new CSPOperation();
            operation.type = CSPOperationType.CSP_STOP_PROCESSING_EVENTS;
            _operationScheduler.ScheduleOperation(operation);
        }

        /// <summary>
        /// One dedicated thread drains a blocking queue in order, one operation at a time. An
        /// exception in a handler is logged and the loop moves on to the next operation.
        /// </summary>
        class CSPOperationScheduler
        {
            private Thread _thread;
            /// <summary>
            /// Set by Start and cleared by Stop. ScheduleOperation and IsStarted read it without
            /// taking _startLock.
            /// </summary>
            private bool _started;

            /// <summary>
            /// Callers on any thread Submit into this queue, and only the worker thread calls
            /// GetMessage.
            /// </summary>
            BlockingQueue<CSPOperation> _queue = new BlockingQueue<CSPOperation>();

            internal CSPOperationScheduler()
            {
                // A Thread can be started only once. After Stop this scheduler cannot be
                // restarted; a second Start does nothing.
                _thread = new Thread(this.Execute);
            }

            private readonly object _startLock = new object();

            /// <summary>
            /// The lock makes the check and Thread.Start one step, so two threads calling
            /// GetInstance at the same time cannot both start the thread.
            /// </summary>
            internal void Start()
            {
                lock (_startLock)
                {
                    // ThreadState is a flags value. While the thread is Running or Stopped the
                    // Unstarted bit is 0, so the method returns without calling Start again; that
                    // second call would throw ThreadStateException.
                    if ((_thread.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
                    {
                        return;
                    }
                    _thread.Start();
                    _started = true;
                }
            }

            /// <summary>
            /// The worker calls this after it takes a stop operation. Closing the queue and
            /// clearing _started makes ScheduleOperation drop everything after that.
            /// </summary>
            internal void Stop()
            {
                _queue.Close();
                _started = false;
            }

            internal bool IsStarted()
            {
                return _started;
            }

            /// <summary>
            /// Drops the operation without logging when the scheduler is not started, for example
            /// after a stop operation has run.
            /// </summary>
            internal void ScheduleOperation(CSPOperation operation)
            {
                if (_started)
                {
                    _queue.Submit(operation);
                }
            }

            /// <summary>
            /// Entry point of the worker thread. It loops until a CSP_STOP_PROCESSING_EVENTS
            /// operation arrives. scheduledOperation keeps the last operation taken, so the outer
            /// handlers can name it in their logs.
            /// </summary>
            private void Execute()
            {
                bool executeOperations = true;
                CSPOperation scheduledOperation = null;
                try
                {
                    while (executeOperations)
                    {
                        // A null result from GetMessage is skipped and the loop asks again.
                        scheduledOperation = _queue.GetMessage();
                        if (null != scheduledOperation)
                        {
                            try
                            {
                                switch (scheduledOperation.type)
                                {
                                    case CSPOperationType.CSP_REMOTE_INSTRUMENTATION:
                                        SendInstrumentation(scheduledOperation.instrumentationData);
                                        break;
                                    case CSPOperationType.CSP_REMOTE_TELEMETRY_DATA_REPORT:
                                        ReportTelemetry();
                                        break;
                                    case CSPOperationType.CSP_REMOTE_TELEMETRY_STORE:
                                        StoreTelemetry(scheduledOperation.telemetryData);
                                        break;
                                    case CSPOperationType.CSP_REMOTE_TELEMETRYERRORS_STORE:
                                        StoreTelemetryErrors(scheduledOperation.telemetryData);
                                        break;
                                    case CSPOperationType.SENTRY_ERRORLOGGING:
                                        StoreSentryErrors(scheduledOperation.exception);
                                        break;
                                    case CSPOperationType.CSP_STOP_PROCESSING_EVENTS:
                                        // Clearing the flag ends the while loop after this
                                        // iteration, and the worker then calls Stop.
                                        executeOperations = false;
                                        break;
                                    default:
                                        logger.Error("Provided operation type was not supported - Thread " + _thread.ManagedThreadId);
                                        break;
                                }
                            }
                            catch (ThreadAbortException)
                            {
                                // Rethrown so that an abort leaves the loop and reaches the outer
                                // handler, instead of being logged as an ordinary failure of one
                                // operation.
                                throw;
                            }
                            catch (Exception operationException)
                            {
                                // A failing handler is logged locally and the loop goes on with
                                // the next operation, so one bad report does not stop the worker.
                                LogOperationException(operationException, scheduledOperation);
                            }
                        }
                    }

                    // Runs only on the normal exit after a stop operation. When the outer handlers
                    // catch an exception, the worker thread ends without calling Stop.
                    Stop();
                }
                catch (ThreadAbortException)
                {
                    string logMessage = "ThreadAbortException Exception on CSP Operation " + scheduledOperation.type + " runnning on thread " + this._thread.ManagedThreadId;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, logMessage, "CSPOperationScheduler - ThreadAbort", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                    logger.Error(logMessage);
                }
                catch (Exception exception)
                {
                    // Reached when something outside the per-operation try throws, such as
                    // GetMessage. Logging it is the last thing the worker thread does.
                    LogOperationException(exception, scheduledOperation);
                }
            }

            /// <summary>
            /// Logs locally and to the service logger. The message includes the operation type and
            /// the worker's managed thread ID.
            /// </summary>
            private void LogOperationException(Exception exception, CSPOperation operation)
            {
                string logMessage = "CSPOperationScheduler Exception " + exception.Message + " - on CSP operation: " + operation.type + " - running on thread" + this._thread.ManagedThreadId;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, logMessage, "CSPOperationScheduler - Exception", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(logMessage);
            }

            /// <summary>
            /// Wraps the serialized object as {"event": &lt;json&gt;}. The quote replacement runs
            /// over the template only, before the JSON is inserted.
            /// </summary>
            private string ConvertToJSON<T>(T t)
            {
                var jsonString = JsonConvert.SerializeObject(t);
                // If the object serializes to {"a":1}, the result is {"event" : {"a":1}}. The
                // replacement only touches the template, so quotes inside the serialized JSON stay
                // as they are.
                string jsonEvent = "{'event' : eventData}".Replace("'", "\"").Replace("eventData", jsonString);
                return jsonEvent;
            }

            /// <summary>
            /// Compares against the text form of the numbers. An EventId of "1009" or "150003"
            /// returns false, and every other ID returns true.
            /// </summary>
            private bool IsUserMatrixRequiredForTelemetry(TelemetryData data)
            {
                // The user_data matrix info is skipped for events 1009 and 150003
                if (data.EventId != 1009u.ToString() &&
                    data.EventId != 150003u.ToString())
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Throws on the worker thread if a duplicate key is added. The worker logs that and
            /// goes on with the next operation.
            /// </summary>
            private void StoreTelemetry(TelemetryData data)
            {
                // Runs on the worker thread, or on the caller's thread through SendErrorReportNow
                // only for the errors variant. It adds device data, then user-matrix or
                // distinct-ID fields, then service-info fields to event_data. It then posts to the
                // CSP client when CSP is enabled and to MixPanel in every case.
                bool cspEnabled = McBioTKHelper.IsCSPEnabled();
                Assert.ThrowExceptionIfNull(data, "data", "McBioCSPService:StoreTelemetry data cannot be null");

                // Event 150003 gets only the basic device fields. All other events get the full
                // set, which adds video devices, component versions, hardware info and distinct-ID
                // resolution.
                if (data.EventId == 150003u.ToString())
                {
                    GetDeviceTelemetryData(data.event_data);
                }
                else
                {
                    GetAdditionalTelemetryData(data.event_data);
                }

                if (IsUserMatrixRequiredForTelemetry(data))
                {
                    //Handling normal GetUsertMatrixInfo
                    Dictionary<string, string> matrixData = GetUsertMatrixInfo();
                    // When the user-matrix lookup returns nothing, the method returns at once and
                    // the event goes to neither CSP nor MixPanel.
                    if (matrixData != null && matrixData.Count > 0)
                    {
                        foreach (var keyValuePair in matrixData)
                        {
                            // Keys already present in event_data win over matrix values, so these
                            // copies never throw on a duplicate.
                            if (!data.event_data.ContainsKey(keyValuePair.Key))
                            {
                                data.event_data.Add(keyValuePair.Key, keyValuePair.Value);
                            }
                        }
                    }
                    else
                    {
                        //No mixPanel data, skip  posting events 
                        return;
                    }
                }
                else
                {
                    // This is the branch for events 1009 and 150003. Both keys use the settings
                    // distinct ID. For event 1009 whose data already holds distinct_id, this Add
                    // throws and the event is not posted.
                    data.event_data.Add("distinct_id", SettingsHelper.GetDistinctID());
                    data.event_data.Add("d_id", SettingsHelper.GetDistinctID());
                }

                // Two lookups in the default database. A blank value leaves its key out, and a
                // value already present makes Add throw.
                string biometricType = McBioDBService.GetDefaultDAO(string.Empty).GetServiceInfoValue(ServiceInformation.BCA_TOKEN_TYPE);
                string useBackupToken = McBioDBService.GetDefaultDAO(string.Empty).GetServiceInfoValue(ServiceInformation.USE_BACKUP_TOKEN);

                if (!string.IsNullOrWhiteSpace(biometricType))
                {
                    data.event_data.Add("device_type", biometricType);
                }

                if (!string.IsNullOrWhiteSpace(useBackupToken))
                {
                    data.event_data.Add("use_backup_token", useBackupToken);
                }
             
                if (cspEnabled)
                {
                    IMcCSPClient instance = McBioCSP.Instance.GetInstance();
                    if (null != instance)
                    {
                        // Copies the numeric severity into its string field before serialization,
                        // so both appear in the JSON sent to CSP.
                        data.eventseverity = data.severity.ToString();                        
                        string jsonEvent = ConvertToJSON(data);
                        instance.ReportEvent(jsonEvent);       
                    }
                    else
                    {
                        string logMessage = "McBioCSPService::StoreTelemetry() - There was an error initializing the csplite library";
                        ReportLogHelper reportLogHelper = new ReportLogHelper();
                        reportLogHelper.LogData(string.Empty, logMessage, "ConvertToJSON", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        logger.Error(logMessage);                                            
                    }
                }

                // MixPanel gets the data whether or not CSP is enabled, including when the CSP
                // client is null.
                MixPanelHelper.PostTelemetry(data);
            }

            /// <summary>
            /// Adds to the caller's dictionary in place and returns that same object. A failure
            /// inside the try is logged, and whatever fields were added before it remain.
            /// </summary>
            private IDictionary<string, object> GetDeviceTelemetryData(IDictionary<string, object> additionalData)
            {
                McBioBCAService bcaService = McBioBCAService.GetInstance();

                // This Add is outside the try, so an os_version already in the dictionary throws
                // out to the caller. In StoreTelemetry that abandons the event.
                additionalData.Add("os_version", Environment.OSVersion.Version.ToString());
                try
                {
                    // app_version is always set to the current value, replacing anything the
                    // caller supplied.
                    if (!additionalData.ContainsKey("app_version"))
                    {
                        additionalData.Add("app_version", Telemetry.GetAppVersionValue());
                    }
                    else
                    {
                        additionalData["app_version"] = Telemetry.GetAppVersionValue();
                    }

                    additionalData.Add("detected_locale", CultureInfo.CurrentCulture.IetfLanguageTag);

                    string formFactor = Telemetry.GetDeviceFormFactor();
                    if (!string.IsNullOrWhiteSpace(formFactor))
                    {
                        additionalData.Add("device_form_factor", formFactor);
                    }

                    BCAAdapter.DeviceInfo deviceInfo = bcaService.GetDeviceInfo();
                    // The model, OS name, manufacturer and os_bitness fields are added only when
                    // the BCA service returns device info. os_bitness is added only if it is
                    // absent.
                    if (null != deviceInfo)
                    {
                        additionalData.Add("device_model", deviceInfo.Device_Model);
                        additionalData.Add("os_name", deviceInfo.OS_Name);
                        additionalData.Add("device_manufacturer", deviceInfo.Device_Manufacturer);

                        if (!additionalData.ContainsKey("os_bitness"))
                        {
                            additionalData.Add("os_bitness", Environment.Is64BitOperatingSystem ? "64" : "32");
                        }
                    }
                }
                catch (Exception exception)
                {
                    string message = "McBioCSPService::GetAdditionalTelemetryData Exception Error: " + exception.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, message, "GetAdditionalTelemetryData - deviceData", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                    logger.Error(message);
                }

                return additionalData;
            }

            /// <summary>
            /// Calls GetDeviceTelemetryData first and then adds more fields to the same dictionary.
            /// Only the video-device step is protected by a try. A duplicate key in the version,
            /// hardware or member-account adds throws out to StoreTelemetry.
            /// </summary>
            public IDictionary<string, object> GetAdditionalTelemetryData(IDictionary<string, object> additionalData)
            {
                GetDeviceTelemetryData(additionalData);

                try
                {
                    McBioBCAService bcaService = McBioBCAService.GetInstance();

                    string[] videoDevice = bcaService.GetVideoDeviceIDs();
                    if (null != videoDevice)
                    {
                        for (int i = 0; i < videoDevice.Count(); i++)
                        {
                            // One key per camera ID, numbered from 0. Two IDs give videoDevice_0
                            // and videoDevice_1.
                            additionalData.Add("videoDevice_" + i, videoDevice[i]);
                        }
                    }
                }
                catch (Exception exception)
                {
                    string message = "McBioCSPService::GetAdditionalTelemetryData Exception Error: " + exception.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, message, "GetAdditionalTelemetryData - wifiData", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                    logger.Error(message);
                }

                additionalData.Add("bca_version", Telemetry.GetBCAVersionValue());
                additionalData.Add("sf_version", Telemetry.GetSFVersionValue());

                Dictionary<string, string> hardwareInfo = Telemetry.GetHardwareInfo();
                foreach (KeyValuePair<string, string> data in hardwareInfo)
                {
                    additionalData.Add(data.Key, data.Value);
                }

                //Has Member Account start
                object distinctId = null;
                bool hasMemberAccount = false;
                // Works only when the caller supplied distinct_id. The value is cast to string, so
                // a non-string value throws InvalidCastException. A non-blank resolved ID replaces
                // distinct_id and is also added as d_id.
                if (additionalData.TryGetValue("distinct_id", out distinctId))
                {
                    string distId = Telemetry.GetDistinctId((string)distinctId, out hasMemberAccount);
                    if (!string.IsNullOrWhiteSpace(distId))
                    {
                        additionalData["distinct_id"] = distId;
                        additionalData.Add("d_id", distId);
                    }
                }
                // Stays false unless Telemetry.GetDistinctId sets it through the out parameter.
                additionalData.Add("has_member_account", hasMemberAccount);
                //Has Member Account end

                return additionalData;
            }

            /// <summary>
            /// Follows StoreTelemetry with three differences: it uses the smaller
            /// GetAdditionalTelemetryDataErrors set, it has no event-ID special cases, and it posts
            /// even without user-matrix data. SendErrorReportNow also calls it on the caller's
            /// thread.
            /// </summary>
            private void StoreTelemetryErrors(TelemetryData data)
            {
                bool cspEnabled = McBioTKHelper.IsCSPEnabled();
                Assert.ThrowExceptionIfNull(data, "data", "McBioCSPService:StoreTelemetry data cannot be null");

                GetAdditionalTelemetryDataErrors(data.event_data);

                //Handling normal GetUsertMatrixInfo
                Dictionary<string, string> matrixData = GetUsertMatrixInfo();
                if (matrixData != null && matrixData.Count > 0)
                {
                    foreach (var keyValuePair in matrixData)
                    {
                        if (!data.event_data.ContainsKey(keyValuePair.Key))
                        {
                            data.event_data.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                }
                else
                {
                    // This is the fallback when no matrix data exists, so the error is still
                    // posted. If the data already has distinct_id, for example from the caller,
                    // this Add throws.
                    data.event_data.Add("distinct_id", SettingsHelper.GetDistinctID());
                    data.event_data.Add("d_id", SettingsHelper.GetDistinctID());
                }

                string biometricType = McBioDBService.GetDefaultDAO(string.Empty).GetServiceInfoValue(ServiceInformation.BCA_TOKEN_TYPE);
                string useBackupToken = McBioDBService.GetDefaultDAO(string.Empty).GetServiceInfoValue(ServiceInformation.USE_BACKUP_TOKEN);

                if (!string.IsNullOrWhiteSpace(biometricType))
                {
                    data.event_data.Add("device_type", biometricType);
                }

                if (!string.IsNullOrWhiteSpace(useBackupToken))
                {
                    data.event_data.Add("use_backup_token", useBackupToken);
                }

                // The CSP post depends on the setting, and the MixPanel post below always runs.
                if (cspEnabled)
                {
                    IMcCSPClient instance = McBioCSP.Instance.GetInstance();
                    if (null != instance)
                    {
                        data.eventseverity = data.severity.ToString();
                        string jsonEvent = ConvertToJSON(data);
                        instance.ReportEvent(jsonEvent);
                    }
                    else
                    {
                        string logMessage = "McBioCSPService::StoreTelemetry() - There was an error initializing the csplite library";
                        ReportLogHelper reportLogHelper = new ReportLogHelper();
                        reportLogHelper.LogData(string.Empty, logMessage, "ConvertToJSON", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        logger.Error(logMessage);
                    }
                }

                MixPanelHelper.PostTelemetry(data);
            }

            /// <summary>
            /// Fills the caller's dictionary in place, with no try/catch, so a duplicate key throws
            /// out to the caller. Unlike GetAdditionalTelemetryData it adds no model, manufacturer,
            /// video devices or component versions, and it adds os_bitness whenever that key is
            /// absent.
            /// </summary>
            public IDictionary<string, object> GetAdditionalTelemetryDataErrors(IDictionary<string, object> additionalData)
            {
                string osVersion = Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor + "." + Environment.OSVersion.Version.Build + "." + Environment.OSVersion.Version.Revision;
                additionalData.Add("os_version", osVersion);

                if (!additionalData.ContainsKey("app_version"))
                {
                    additionalData.Add("app_version", Telemetry.GetAppVersionValue());
                }
                else
                {
                    additionalData["app_version"] = Telemetry.GetAppVersionValue();
                }

                Dictionary<string, string> hardwareInfo = Telemetry.GetHardwareInfo();
                foreach (KeyValuePair<string, string> data in hardwareInfo)
                {
                    additionalData.Add(data.Key, data.Value);
                }

                additionalData.Add("detected_locale", CultureInfo.CurrentCulture.IetfLanguageTag);

                string formFactor = Telemetry.GetDeviceFormFactor();
                if (!string.IsNullOrWhiteSpace(formFactor))
                {
                    additionalData.Add("device_form_factor", formFactor);
                }

                //Has Member Account start
                object distinctId = null;
                bool hasMemberAccount = false;
                // Same distinct-ID resolution as GetAdditionalTelemetryData: it works only when
                // distinct_id is already present and holds a string.
                if (additionalData.TryGetValue("distinct_id", out distinctId))
                {
                    string distId = Telemetry.GetDistinctId((string)distinctId, out hasMemberAccount);
                    if (!string.IsNullOrWhiteSpace(distId))
                    {
                        additionalData["distinct_id"] = distId;
                        additionalData.Add("d_id", distId);
                    }
                }
                additionalData.Add("has_member_account", hasMemberAccount);
                //Has Member Account end

                if (!additionalData.ContainsKey("os_bitness"))
                {
                    additionalData.Add("os_bitness", Environment.Is64BitOperatingSystem ? "64" : "32");
                }

                return additionalData;
            }

            /// <summary>
            /// Returns an empty dictionary when there is no last logged-in user, the attribution
            /// text is blank, or the lookup or parse fails. A failure is logged locally and
            /// remotely.
            /// </summary>
            public Dictionary<string, string> GetUsertMatrixInfo()
            {
                Dictionary<string, string> dataCollectionReponse = new Dictionary<string, string>();
                try
                {
                    UserMatrixInfo userMatrixInfo = McBioDBService.GetDefaultDAO(String.Empty).GetUserMatrixInfoForLastLoggedInUser();
                    if (userMatrixInfo != null
                        && !string.IsNullOrWhiteSpace(userMatrixInfo.AttributionProperties)
                        )
                    {
                        // Json.NET returns null for JSON null, which is why callers check for null
                        // as well as for Count. Non-string values that Json.NET cannot turn into
                        // strings make it throw, and the empty dictionary is then returned.
                        dataCollectionReponse = JsonConvert.DeserializeObject<Dictionary<string, string>>(userMatrixInfo.AttributionProperties);
                    }
                }
                catch (Exception exception)
                {
                    string message = "McBioCSPService::GetUsertMatrixInfo Exception Error: " + exception.Message;
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, message, "GetUsertMatrixInfo", exception.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    logger.Error(message);
                }
                return dataCollectionReponse;
            }

            /// <summary>
            /// Runs on the caller's thread. It first stores the error telemetry and then, if the
            /// event data carries an Exception under EXCEPTION_DATA, sends that exception to
            /// Sentry.
            /// </summary>
            internal void SendErrorReportNow(TelemetryData data)
            {
                object exception = null;
                // Both parts must hold: the key must exist and its value must be an Exception. Any
                // other value under that key sends telemetry only.
                bool isExceptionEvent = data.event_data.TryGetValue(TelemetryData.EXCEPTION_DATA, out exception) && exception is Exception;

                StoreTelemetryErrors(data);
                if (isExceptionEvent)
                {
                    // Sentry gets the exception only after the telemetry has been stored. An
                    // exception thrown by StoreTelemetryErrors reaches the caller, and this call
                    // is then skipped.
                    ReportException(exception as Exception);
                }
            }

            /// <summary>
            /// Ignores null, so SendExceptionReport can be called with a null exception without
            /// throwing.
            /// </summary>
            public void ReportException(Exception ex)
            {
                if (ex != null)
                {
                    StoreSentryErrors(ex);
                }
            }

            private void ReportTelemetry()
            {

            }

            /// <summary>
            /// Handles CSP_REMOTE_INSTRUMENTATION on the worker. A null data value throws from the
            /// assert, and the worker loop logs it.
            /// </summary>
            private void SendInstrumentation(InstrumentationData data)
            {
                Assert.ThrowExceptionIfNull(data, "data", "McBioCSPService::SendInstrumentation data cannot be null");

                IMcCSPClient instance = McBioCSP.Instance.GetInstance();

                if (null == instance)
                {
                    string logMessage = "McBioCSPService::SendInstrumentation() - There was an error initializing the csplite library";
                    logger.Error(logMessage);
                }
            }

            /// <summary>
            /// Adds system, user-matrix and service-info fields to exception.Data and then posts
            /// the exception to Sentry. A null exception throws at the first Data access.
            /// </summary>
            private void StoreSentryErrors(Exception exception)
            {
                bool cspEnabled = McBioTKHelper.IsCSPEnabled();
                IDictionary<string, string> additionalTelemetryData = GetAdditionalTelemetryDataSentry();

                //Adding additional system properties for the Exception data
                foreach (var keyValuePair in additionalTelemetryData)
                {
                    // Only absent keys are added, so entries already in exception.Data win and
                    // duplicates do not throw here.
                    if (!exception.Data.Contains(keyValuePair.Key))
                    {
                        exception.Data.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                //Handling normal GetUsertMatrixInfo
                Dictionary<string, string> matrixData = GetUsertMatrixInfo();
                // When user-matrix data exists, its fields replace the bare distinct ID. Keys the
                // exception already carries are kept.
                if (matrixData != null && matrixData.Count > 0)
                {
                    foreach (var keyValuePair in matrixData)
                    {
                        if (!exception.Data.Contains(keyValuePair.Key))
                        {
                            exception.Data.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                }
                else
                {
                    //signed out, report only distinct id
                    if (!exception.Data.Contains("distinct_id"))
                    {
                        exception.Data.Add("distinct_id", SettingsHelper.GetDistinctID());
                    }
                }

                string biometricType = McBioDBService.GetDefaultDAO(string.Empty).GetServiceInfoValue(ServiceInformation.BCA_TOKEN_TYPE);
                string useBackupToken = McBioDBService.GetDefaultDAO(string.Empty).GetServiceInfoValue(ServiceInformation.USE_BACKUP_TOKEN);

                // Both service-info fields follow the same rule: add only when the value is
                // non-blank and the key is absent.
                if (!string.IsNullOrWhiteSpace(biometricType) && !exception.Data.Contains("device_type"))
                {
                    exception.Data.Add("device_type", biometricType);
                }

                if (!string.IsNullOrWhiteSpace(useBackupToken) && !exception.Data.Contains("use_backup_token"))
                {
                    exception.Data.Add("use_backup_token", useBackupToken);
                }

                // Handed to SentryLogging on the current thread: the worker for queued operations,
                // the caller for ReportException.
                SentryLogging.PostTelemetry(exception);
            }

            /// <summary>
            /// Builds a new dictionary on each call with string values only, so the results fit
            /// into exception.Data. Nothing is catched here, and a hardware key equal to one added
            /// earlier makes Add throw.
            /// </summary>
            public IDictionary<string, string> GetAdditionalTelemetryDataSentry()
            {
                IDictionary<string, string> additionalData = new Dictionary<string, string>();

                string osVersion = Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor + "." + Environment.OSVersion.Version.Build + "." + Environment.OSVersion.Version.Revision;
                additionalData.Add("os_version", osVersion);

                if (!additionalData.ContainsKey("os_bitness"))
                {
                    additionalData.Add("os_bitness", Environment.Is64BitOperatingSystem ? "64" : "32");
                }

                if (!additionalData.ContainsKey("app_version"))
                {
                    additionalData.Add("app_version", Telemetry.GetAppVersionValue());
                }
                else
                {
                    additionalData["app_version"] = Telemetry.GetAppVersionValue();
                }

                Dictionary<string, string> hardwareInfo = Telemetry.GetHardwareInfo();
                foreach (KeyValuePair<string, string> data in hardwareInfo)
                {
                    // Added after os_version, os_bitness and app_version, so a hardware key with
                    // any of those names throws here.
                    additionalData.Add(data.Key, data.Value);
                }

                additionalData.Add("detected_locale", CultureInfo.CurrentCulture.IetfLanguageTag);

                string formFactor = Telemetry.GetDeviceFormFactor();
                if (!string.IsNullOrWhiteSpace(formFactor))
                {
                    additionalData.Add("device_form_factor", formFactor);
                }

                // The caller copies these entries into exception.Data, skipping keys that are
                // already present.
                return additionalData;
            }
        }
    }
}
