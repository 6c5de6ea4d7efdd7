using System.Collections.Generic;
using System.Web.Script.Serialization;
using NLog;
using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// UI metrics: each one is a named JSON record (with the flow timers where they apply)
    /// written to the "Telemetry" log.
    /// </summary>
    public static class TelemetryHelper
    {
        public enum FactorType
        {
            FACIAL_RECOGNITION,
            OS_PASSWORD_LOGIN,
            USER_PASSWORD_SPOOF,
            MATCH_PASSWORD_CHANGED
        }

        private static readonly Logger telemetryLog = LogManager.GetLogger("Telemetry");

        public static YAPServiceAPIErrorCode SendEnrollCanceledMetric()
        {
            return Send("EnrollCanceled", EnrollTimes());
        }

        public static YAPServiceAPIErrorCode SendDeviceLoginCanceledMetric(FactorType factor)
        {
            return Send("DeviceLoginCanceled", new Dictionary<string, object> { { "factor", factor.ToString() } });
        }

        public static YAPServiceAPIErrorCode SendDeviceLoginSuccessMetric(FactorType factor)
        {
            var data = MatchTimes();
            data["factor"] = factor.ToString();
            return Send("DeviceLoginSuccess", data);
        }

        public static YAPServiceAPIErrorCode SendDeviceLoginFeedback()
        {
            return Send("DeviceLoginFeedback", MatchTimes());
        }

        public static YAPServiceAPIErrorCode SendDeviceLoginErrorFeedback(ERROR error)
        {
            var data = MatchTimes();
            AddError(data, error);
            return Send("DeviceLoginError", data);
        }

        public static YAPServiceAPIErrorCode SendEnrollErrorMetric(ERROR error)
        {
            var data = EnrollTimes();
            AddError(data, error);
            return Send("EnrollError", data);
        }

        public static YAPServiceAPIErrorCode SendOSLinking(string result)
        {
            var data = EnrollTimes();
            data["result"] = result;
            return Send("OSLinking", data);
        }

        private static Dictionary<string, object> MatchTimes()
        {
            FlowManager flow = FlowManager.GetInstance();
            return new Dictionary<string, object>
            {
                { "matchingMs", (long)flow.MatchingTime.TotalMilliseconds },
                { "matchingGoodFrameMs", (long)flow.MatchingTimeGoodFrame.TotalMilliseconds }
            };
        }

        private static Dictionary<string, object> EnrollTimes()
        {
            FlowManager flow = FlowManager.GetInstance();
            return new Dictionary<string, object>
            {
                { "beforeCreatingTemplateMs", (long)flow.EnrollmentTimeBeforStartCreatingTemeplate.TotalMilliseconds },
                { "creatingTemplateMs", (long)flow.EnrollmentTimeCreatingTemplate.TotalMilliseconds }
            };
        }

        private static void AddError(Dictionary<string, object> data, ERROR error)
        {
            data["code"] = error.code;
            data["description"] = error.description;
        }

        private static YAPServiceAPIErrorCode Send(string name, Dictionary<string, object> data)
        {
            data["event"] = name;
            telemetryLog.Info(new JavaScriptSerializer().Serialize(data));
            return YAPServiceAPIErrorCode.YAP_SUCCESS;
        }
    }
}
