/*
 * Bundles a CSPOperationType with instrumentation, log, telemetry and exception objects for one
 * operation. Each field starts with a fresh instance, so a new CSPOperation returns no null from
 * its getters until a caller assigns null.
 */
using ZenleRen.YAP.Service.CSP;
using System;

namespace ZenleRen.YAP.Service.Common
{
    class CSPOperation
    {
        private CSPOperationType _type;
         private InstrumentationData _instrumentationData = new InstrumentationData();
         private LogEventData _logData = new LogEventData();
         private TelemetryData _telemetryData = new TelemetryData();
         /// <summary>
         /// A bare Exception with the default message rather than null, so a null check on
         /// exception doesn't show whether the operation failed.
         /// </summary>
         private Exception _exception = new Exception();
        internal CSPOperationType type
        {
            get { return _type; }
            set { _type = value; }
        }

        internal InstrumentationData instrumentationData
        {
            get { return _instrumentationData; }
            set { _instrumentationData = value; }
        }

        internal LogEventData logData
        {
            get { return _logData; }
            set { _logData = value; }
        }

        internal TelemetryData telemetryData
        {
            get { return _telemetryData; }
            set { _telemetryData = value; }
        }


        internal Exception exception
        {
            get { return _exception; }
            set { _exception = value; }
        }
    }

}
