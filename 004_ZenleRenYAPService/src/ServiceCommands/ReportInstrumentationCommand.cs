/*
 * Forwards a client's instrumentation sample to the McBioCSPService singleton. Execute converts
 * the RPC InstrumentationData captured by the constructor into the CSP form and sends it. A null
 * service instance or any exception is logged locally and remotely, and Execute then returns
 * false.
 */
using System;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    class ReportInstrumentationCommand:AbstractCommand
    {

        private static ServiceLogger logger = new ServiceLogger();
        private int _clientId;
        private ZenleRen.YAP.Service.RPC.InstrumentationData _instrumentationData;

        /// <summary>
        /// Only stores its arguments; nothing is converted or sent until Execute runs.
        /// </summary>
        internal ReportInstrumentationCommand(int clientId, ZenleRen.YAP.Service.RPC.InstrumentationData data)
        {
            _clientId = clientId;
            _instrumentationData = data;
        }

        public override bool Execute()
        {
            bool isSuccessful = false;

            try
            {
                McBioCSPService cspLite = McBioCSPService.GetInstance();
                if (cspLite != null)
                {
                    CSP.InstrumentationData dataNew = new ZenleRen.YAP.Service.CSP.InstrumentationData();
                    // A null data object makes the conversion throw, and the catch block turns
                    // that into a false result.
                    dataNew = convertRPCInstrumentationToCSPFormat(_instrumentationData);
                    cspLite.SendInstrumentation(dataNew);
                    // True here means only that the send call returned without throwing.
                    isSuccessful = true;
                }
                else
                {
                    string message = "ReportInstrumentationCommand: There was a problem getting an instance of cspLite";

                    ReportLogHelper logHelper = new ReportLogHelper();
                    // Error severity with target LOCAL_AND_REMOTE, and no stack trace since
                    // nothing was thrown.
                    logHelper.LogData(string.Empty, message, "Execute", string.Empty, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);

                    logger.Error(message);
                }
            }
            catch (Exception ex)
            {
                string message = "Exception: " + ex.Message;

                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, message, "ReportInstrumentationCommand - Execute", ex.StackTrace, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);

                logger.Error(message);
                isSuccessful = false;
            }

            return isSuccessful;
        }

        /// <summary>
        /// Copies the timing and count fields directly. Component and MethodName are copied only
        /// when non-empty, so a null or empty source value leaves the new object's default in
        /// place.
        /// </summary>
        private static ZenleRen.YAP.Service.CSP.InstrumentationData convertRPCInstrumentationToCSPFormat(ZenleRen.YAP.Service.RPC.InstrumentationData data)
        {
            CSP.InstrumentationData newData = new ZenleRen.YAP.Service.CSP.InstrumentationData();
            newData.AverageTime = data.AverageTime;
            newData.CallCount = data.CallCount;
            
            if (!string.IsNullOrEmpty(data.Component))
            {
                newData.Component = data.Component;
            }

            newData.Duration = data.Duration;
            newData.MaxTime = data.MaxTime;

            if (!string.IsNullOrEmpty(data.MethodName))
            {
                newData.MethodName = data.MethodName;
            }

            newData.MinTime = data.MinTime;
            newData.Percent50Time = data.Percent50Time;
            newData.Percent80Time = data.Percent80Time;
            newData.Percent95Time = data.Percent95Time;

            return newData;
        }
    }
}
