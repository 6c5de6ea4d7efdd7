/*
 * Builds telemetry and error events for the service and hands each one to
 * McBioCSPService.GetInstance() for delivery. Most internal Send* entry points call a Get*Info
 * builder that fills a string-keyed dictionary through the Fields, AppType and Source lookup
 * tables and logs the pairs as "key=value" text through the shared ServiceLogger. A private
 * overload then attaches a fixed EventId, severity and Category. Most entry points wrap the whole
 * chain in try/catch, so a failed build or send is only logged; the pass-through senders and the
 * crash, fatal-error, exception and alive reports have no catch, so their exceptions reach the
 * caller. GetHardwareInfo caches a processor description in static state guarded by a lock object.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics.Eventing.Reader;
using ZenleRen.YAP.Service.BaseObjects;
using System.Globalization;
using System.Management;
using System.Text;
using ZenleRen.YAP.Service.RPC;
using System.Web.Script.Serialization;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// All state is static. The lookup dictionaries are fixed at type initialization, and only
    /// hardwareInfo changes afterwards, under turnstile.
    /// </summary>
    public static class Telemetry
    {
        /// <summary>
        /// Category names passed as the last argument of the report calls; each of the five is used
        /// by at least one sender below.
        /// </summary>
        private static class Category
        {
            internal const string DEVICE_LOGIN = "DeviceLogin";
            internal const string WEB_LOGIN = "WebLogin";
            internal const string UNIFIED_ENROLLMENT = "UnifiedEnrollment";
            internal const string DEVICE_ENROLLMENT = "DeviceEnrollment";
            internal const string TK_SERVICE = "TKService";
        }


        /// <summary>
        /// Members are cast to uint and sent as-is, so renumbering a member changes the id reported
        /// for that event. Members are grouped by the comments, not sorted by value.
        /// </summary>
        public enum EventId
        {

            // Unified Enrollment events

            LOCALENROLLMENTSUCCESS = 5001,
            LOCALENROLLMENTCANCEL = 5002,
            LOCALENROLLMENTALREADYENROLLED = 5003,
            LOCALENROLLMENTFAILED = 5004,

            // Device events
            DEVICELOGIN = 6001,
            DEVICELOGINCANCEL = 6002,
            DEVICELOGINBCAFEEDBACK = 6003,
            FACELEARNINGLOCAL = 6005,
            DEVICEENROLLMENTSUCCESS = 6006,
            DEVICESWITCHSUCCESS = 6007,
            DEVICEENROLLMENTFEEDBACK = 1009,

            // Web events
            WEBFACEMATCH = 2004,
            WEBTRYMATCH = 2005,

            // SW Fallback events

            INITIATEDSWFALLBACK = 30001,      // Start fallback
            COMPLETEDSWFALLBACK = 30002,

            //Enroll single user with email
            // Unified Enrollment events
            UECLOUDENROLLMENT = 12001,      // Email Enrollment Complete
            UECLOUDREMOTENROLLMENTSTOP= 12002,


            UEOSENROLLMENT = 12003,
            UEOSENROLLMENTCANCEL = 12004,
            UEOSENROLLMENTALREADYENROLLED = 12005,
            UEOSENROLLMENTFAILED = 12006,
            UEOSENROLLSTOP = 12007,

            UEOSLINKING = 12008,
            UEOSLINKINGSTOP = 12009,

            //Dummy Event
            TESTEVENT = 0,

            RPSLIDEVIEWED                   = 20000,
            RPLOGINBEGIN                    = 20001,
            RPLOGINSTEPBEGIN                = 20002,
            RPLOGINSTEPEND                  = 20003,
            RPLOGINSUCCEED                  = 20004,
            RPLOGINSTEPINTERRUMPED          = 20005,
            RPLOGINSTEPCANCELLED            = 20006,
            RPTRUSTDEVICESCREENVIEWED       = 20007,
            RPDEVICETRSUTED                 = 20008,
            RPDEVICENOTTRUSTED              = 20009,
            RPSIGNUPSCREENVIEWED            = 20010,
            RPENROLLFACESCREENVIEWED        = 20011,
            RPENROLLFACEBEGIN               = 20012,
            RPENROLLFACESUCCED              = 20013,
            RPENROLLFACECANCELLED           = 20014,
            RPENROLLFACEINTERRUMPED         = 20015,

            /// <summary>
            /// This id is shared by every error path here: SendErrorLogstoMixPanel,
            /// SendErrorLogstoSentry, ReportCrash and ReportFatalError.
            /// </summary>
            ERRORLOGSTOMIXPANEL = 150001,
            SUCCESSLOGSTOMIXPANEL = 150002,

            /// <summary>
            /// Sent only by SendAliveNotification.
            /// </summary>
            ISALIVENOTIFICATION = 150003,
        }

        /// <summary>
        /// Only EventSource.DEVICE is looked up by the report calls in this class. The enum is only
        /// a key into Source, so its member order does not reach the receiver; the mapped string
        /// does.
        /// </summary>
        private enum EventSource
        {
            WEB,
            DEVICE,
            BOOTSTRAPPING
        }

        /// <summary>
        /// Severity is sent as the underlying value cast to uint: LOW 0, MEDIUM 1, HIGH 2 under
        /// default numbering. Reordering or inserting members therefore changes what is sent. Every
        /// call that casts from this enum uses HIGH.
        /// </summary>
        private enum EventSeverity
        {
            LOW,
            MEDIUM,
            HIGH
        }

        /// <summary>
        /// A member becomes a telemetry key only through the Fields dictionary, which supplies the
        /// actual key text.
        /// </summary>
        private enum EventFields
        {
            CATEGORY,
            STATE,
            REASON,
            APPLICATION_TYPE,
            POLICY_LEVEL,

            FACE_USED,
            PASSWORD_USED,

            TRUST_DEVICE,
            WINDOWS_USER,
            CLOUDMATCHTIME,
            OAUTHTRANSACTIONID,
            YAPAFFID,
            PROVISIONUSED,
            DEVCICEENROLLMENTTIME,
            VIEW_CONTEXT
        }

        private enum EventAppType
        {
            WEB,
            NATIVE,
        }



        private enum EventPolicyLevel
        {
            L1,
            L2,
        }

        /// <summary>
        /// Maps each source to the string passed as the first argument of every report call.
        /// </summary>
        private static Dictionary<EventSource, string> Source = new Dictionary<EventSource, string>
        {
                { EventSource.DEVICE,  "Device" },
                { EventSource.WEB,  "Web" },
                { EventSource.BOOTSTRAPPING, "Bootstrapping" },
        };

        /// <summary>
        /// Shared by all builders and error handlers; each builder logs its payload here at Info
        /// level before returning it.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Lookups use the indexer, so a member without an entry here throws KeyNotFoundException
        /// at the call site. Inside the try-wrapped Send* methods, that becomes a logged error and
        /// no event is sent. GetDeviceEnrollmentInfo writes its time under a literal key instead of
        /// going through this table.
        /// </summary>
        private static Dictionary<EventFields, string> Fields = new Dictionary<EventFields, string>
        {
                { EventFields.CATEGORY,  "Category" },
                { EventFields.STATE, "event_state" },
                { EventFields.REASON, "error_reason" },
                { EventFields.APPLICATION_TYPE, "appType" },
                { EventFields.POLICY_LEVEL, "policyLevel"},
                { EventFields.TRUST_DEVICE, "trustDevice" },
                { EventFields.WINDOWS_USER, "wUser"},
                { EventFields.CLOUDMATCHTIME, "cloudMatchTIme"},
                { EventFields.OAUTHTRANSACTIONID, "oAuthTransactionId"},
                { EventFields.FACE_USED, "faceUsed"},
                { EventFields.PASSWORD_USED, "passwordUsed"},
                { EventFields.YAPAFFID, "soldanexAffId"},
                { EventFields.PROVISIONUSED, "provisionUsed"},
                { EventFields.VIEW_CONTEXT, "view_context"}
        };

        /// <summary>
        /// Only EventAppType.NATIVE is looked up, by GetSingleEnrollmentUser and GetOSLinkingStop.
        /// </summary>
        private static Dictionary<EventAppType, string> AppType = new Dictionary<EventAppType, string>
            {
                { EventAppType.WEB, "Web" },
                { EventAppType.NATIVE,  "Native"},
            };

        private static Dictionary<EventPolicyLevel, string> PolicyLevel = new Dictionary<EventPolicyLevel, string>
            {
                { EventPolicyLevel.L1, "L1" },
                { EventPolicyLevel.L2, "L2" },
            };

        /// <summary>
        /// Returned unchanged by GetDeviceFormFactor.
        /// </summary>
        private const string DEVICE_FORM_FACTOR = "desktop";
        /// <summary>
        /// Prefix that GetDistinctId treats as marking an id already in distinct-id form, and that
        /// it prepends when building one.
        /// </summary>
        private const string UUID_TK = "TK:";

        /// <summary>
        /// Serializes the first fill of hardwareInfo, so only one thread queries WMI at a time and
        /// later callers get the stored dictionary.
        /// </summary>
        private static object turnstile = new Object();
        /// <summary>
        /// Stays null until a query finds at least one processor instance. Once set, it is returned
        /// without querying again.
        /// </summary>
        private static Dictionary<String, string> hardwareInfo;

        #region public api

        /// <summary>
        /// Reports a login callback result as DEVICELOGINBCAFEEDBACK. Exceptions from building or
        /// sending are written with their stack trace to the local report log and to the service
        /// logger, and are not rethrown.
        /// </summary>
        internal static void SendDeviceLoginFeedback(CallbackFeedback feedback)
        {
            try
            {
                SendDeviceLoginFeedback(GetDeviceLoginFeedbackInfo(feedback));
            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendDeviceLoginFeedback ERROR " + ex.Message;
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, message, "SendDeviceLoginFeedback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }
        }

        /// <summary>
        /// Same catch-and-log pattern. The bool becomes event_state Success or Failure, sent as
        /// FACELEARNINGLOCAL under DEVICE_LOGIN.
        /// </summary>
        internal static void SendLocalFaceLearned(bool localFaceLearned)
        {
            try
            {
                SendLocalFaceLearned(GetLocalFaceLearnedInfo(localFaceLearned));
            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendLocalFaceLearned ERROR: " + ex.Message;
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, message, "SendLocalFaceLearned", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }
        }
        /// <summary>
        /// requestContext must be JSON containing a userData entry, which GetFaceMatchInfo reads. A
        /// parse or lookup failure ends in the catch below and nothing is sent.
        /// </summary>
        internal static void SendRemoteMatch(string requestContext, SignPacket.ResponseResult result, long time)
        {
            try
            {
                SendRemoteMatch(GetFaceMatchInfo(requestContext, result, time));
            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendRemoteMatch ERROR: " + ex.Message;
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, message, "SendRemoteMatch", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }
        }

        /// <summary>
        /// Same shape as SendRemoteMatch but sent as WEBTRYMATCH. requestContext must still parse
        /// as JSON, or the catch logs the error instead of sending.
        /// </summary>
        internal static void SendTryMatch(string requestContext, SignPacket.ResponseResult result, long time)
        {
            try
            {
                SendTryMatch(GetTryMatchInfo(requestContext, result,time));
            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendTryMatch ERROR: " + ex.Message;
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, message, "SendTryMatch", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }
        }

        /// <summary>
        /// The payload is always a single event_state of Success. isInitiated only chooses between
        /// the start and completion ids in the private overload.
        /// </summary>
        internal static void SendSWFallback(bool isInitiated)
        {
            try
            {
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                        { Fields[EventFields.STATE], "Success" },
                };
                SendSWFallback(data, isInitiated);

            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendSWFallback ERROR: " + ex.Message;
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, message, "SendSWFallback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }
        }
        /// <summary>
        /// result and its ResponseResult are dereferenced while building the payload. A null there
        /// throws NullReferenceException, which is caught and logged here.
        /// </summary>
        internal static void SendSingleEnrollmentUser(SignPacket.enrollRemoteUserResponse result)
        {
            try
            {
                SendSingleEnrollmentUser(GetSingleEnrollmentUser(result));
            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendSingleEnrollmentUser ERROR: " + ex.Message;
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, message, "SendSingleEnrollmentUser", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }


        }

        /// <summary>
        /// Unlike the other wrappers, this catch writes only to the service logger, not to the
        /// local report log.
        /// </summary>
        internal static void SendOSLinkingStop()
        {
            try
            {
                SendOSLinkingStop(GetOSLinkingStop());
            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendOSLinkingStop ERROR: " + ex.Message;
                logger.Error(message);
            }


        }

        /// <summary>
        /// No try/catch: exceptions from McBioCSPService propagate to the caller. Sent through
        /// ReportTelemetryErrors with the ERRORLOGSTOMIXPANEL id and TK_SERVICE category.
        /// </summary>
        internal static void SendErrorLogtoMixPanel(IDictionary<string, object> telemetryInfo)
        {
            SendErrorLogstoMixPanel(telemetryInfo);
        }

        /// <summary>
        /// Goes through ReportTelemetryErrors under TK_SERVICE, like the error path, with id
        /// DEVICEENROLLMENTSUCCESS. There is no catch, so failures reach the caller.
        /// </summary>
        internal static void SendDevicesEnrollmentSuccess(IDictionary<string, object> telemetryInfo)
        {
            SendDeviceEnrollmentSuccess(telemetryInfo);
        }

        /// <summary>
        /// Same route as SendDevicesEnrollmentSuccess, with id DEVICESWITCHSUCCESS; no catch.
        /// </summary>
        internal static void SendDevicesSwitchSuccess(IDictionary<string, object> telemetryInfo)
        {
            SendDeviceSwitchSuccess(telemetryInfo);
        }

        /// <summary>
        /// Passes the exception object itself, not a dictionary, to ReportErrorsSentry under the
        /// shared error id; no catch.
        /// </summary>
        internal static void SendErrorLogtoSentry(Exception exception)
        {
            SendErrorLogstoSentry(exception);
        }

        /// <summary>
        /// Heartbeat event under TK_SERVICE. It builds its own payload rather than using Fields
        /// keys, and has no catch.
        /// </summary>
        internal static void SendAliveNotification()
        {
            Dictionary<String, object> info = new Dictionary<String, object>();

            info["context"] = "desktop_service";
            info["affiliate_id"] = GetAffId();
            // Fixed text; login state is not checked here.
            info["is_logged_in"] = "unknown";
            var culture = CultureInfo.CurrentUICulture;
            // activated_locale is added only when the culture is non-null, so receivers may see
            // payloads without that key.
            if (culture != null)
            {
                info["activated_locale"] = culture.Name;
            }
            // Comes from SettingsHelper.GetDistinctID, which is separate from GetDistinctId in
            // this class.
            info["installation_id"] = SettingsHelper.GetDistinctID();
            // The severity here is the literal 1 rather than a cast from EventSeverity.
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.ISALIVENOTIFICATION, (uint)1, info, Category.TK_SERVICE);
        }

        #endregion public api

        #region private methods

        /// <summary>
        /// The private overloads below each fix an event id, severity and category; the public
        /// wrappers above supply the dictionary.
        /// </summary>
        private static void SendDeviceLoginFeedback(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.DEVICELOGINBCAFEEDBACK, (uint)EventSeverity.HIGH, telemetryInfo, Category.DEVICE_LOGIN);
        }

        /// <summary>
        /// Reports DEVICEENROLLMENTFEEDBACK under DEVICE_ENROLLMENT. Exceptions are caught and
        /// logged like the other wrappers.
        /// </summary>
        internal static void SendDeviceEnrollmentFeedback(long elapsedMilliseconds)
        {
            Dictionary<string, object> telemetryInfo = new Dictionary<string, object>();
            try
            {
                // Replaces the empty dictionary created above with the built payload.
                telemetryInfo = GetDeviceEnrollmentInfo(elapsedMilliseconds);
                McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.DEVICEENROLLMENTFEEDBACK, (uint)EventSeverity.HIGH, telemetryInfo, Category.DEVICE_ENROLLMENT);
            }
            catch (Exception ex)
            {
                string message = "Telemetry::SendDeviceEnrollmentFeedback ERROR: " + ex.Message;
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, message, "SendDeviceEnrollmentFeedback", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                logger.Error(message);
            }
        }


        /// <summary>
        /// The payload holds the message, a service_crashed flag and the exception object under
        /// TelemetryData.EXCEPTION_DATA, sent through SendErrorReport. It differs from
        /// ReportFatalError only in the flag key. There is no catch.
        /// </summary>
        internal static void ReportCrash(string msg, Exception ex)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("message", msg);
            data.Add("service_crashed", "True");
            data.Add(TelemetryData.EXCEPTION_DATA, ex);
            McBioCSPService.GetInstance().SendErrorReport(Source[EventSource.DEVICE], (uint)EventId.ERRORLOGSTOMIXPANEL, (uint)EventSeverity.HIGH, data, Category.TK_SERVICE);
        }

        /// <summary>
        /// Same as ReportCrash except that the flag key is service_stopped.
        /// </summary>
        internal static void ReportFatalError(string msg, Exception ex)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("message", msg);
            data.Add("service_stopped", "True");
            data.Add(TelemetryData.EXCEPTION_DATA, ex);
            McBioCSPService.GetInstance().SendErrorReport(Source[EventSource.DEVICE], (uint)EventId.ERRORLOGSTOMIXPANEL, (uint)EventSeverity.HIGH, data, Category.TK_SERVICE);
        }

        /// <summary>
        /// Forwards the exception unchanged to SendExceptionReport, with no id, category or catch
        /// added here.
        /// </summary>
        internal static void ReportException(Exception ex)
        {
            McBioCSPService.GetInstance().SendExceptionReport(ex);
        }
        private static void SendLocalFaceLearned(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.FACELEARNINGLOCAL, (uint)EventSeverity.HIGH, telemetryInfo, Category.DEVICE_LOGIN);
        }

        private static void SendRemoteMatch(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.WEBFACEMATCH, (uint)EventSeverity.HIGH, telemetryInfo, Category.WEB_LOGIN);
        }
        private static void SendTryMatch(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.WEBTRYMATCH, (uint)EventSeverity.HIGH, telemetryInfo, Category.WEB_LOGIN);
        }

        /// <summary>
        /// A true isInitiated sends INITIATEDSWFALLBACK (30001) and a false one sends
        /// COMPLETEDSWFALLBACK (30002). Both use DEVICE_ENROLLMENT and the same payload.
        /// </summary>
        private static void SendSWFallback(IDictionary<string, object> telemetryInfo, bool isInitiated)
        {
            if (isInitiated)
            {
                McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.INITIATEDSWFALLBACK, (uint)EventSeverity.HIGH, telemetryInfo, Category.DEVICE_ENROLLMENT);
            }
            else
            {
                McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.COMPLETEDSWFALLBACK, (uint)EventSeverity.HIGH, telemetryInfo, Category.DEVICE_ENROLLMENT);
            }
        }

        private static void SendSingleEnrollmentUser(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.UECLOUDENROLLMENT, (uint)EventSeverity.HIGH, telemetryInfo, Category.UNIFIED_ENROLLMENT);
        }

        private static void SendOSEnrollmentUser(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.UECLOUDENROLLMENT, (uint)EventSeverity.HIGH, telemetryInfo, Category.UNIFIED_ENROLLMENT);

        }

        private static void SendOSLinkingStop(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetry(Source[EventSource.DEVICE], (uint)EventId.UEOSLINKINGSTOP, (uint)EventSeverity.HIGH, telemetryInfo, Category.UNIFIED_ENROLLMENT);

        }

        private static void SendErrorLogstoMixPanel(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetryErrors(Source[EventSource.DEVICE], (uint)EventId.ERRORLOGSTOMIXPANEL, (uint)EventSeverity.HIGH, telemetryInfo, Category.TK_SERVICE);
        }

        private static void SendErrorLogstoSentry(Exception exception)
        {
            McBioCSPService.GetInstance().ReportErrorsSentry(Source[EventSource.DEVICE], (uint)EventId.ERRORLOGSTOMIXPANEL, (uint)EventSeverity.HIGH, exception, Category.TK_SERVICE);
        }

        private static void SendDeviceEnrollmentSuccess(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetryErrors(Source[EventSource.DEVICE], (uint)EventId.DEVICEENROLLMENTSUCCESS, (uint)EventSeverity.HIGH, telemetryInfo, Category.TK_SERVICE);
        }

        private static void SendDeviceSwitchSuccess(IDictionary<string, object> telemetryInfo)
        {
            McBioCSPService.GetInstance().ReportTelemetryErrors(Source[EventSource.DEVICE], (uint)EventId.DEVICESWITCHSUCCESS, (uint)EventSeverity.HIGH, telemetryInfo, Category.TK_SERVICE);
        }

        /// <summary>
        /// Any exception from SettingsHelper.GetVersion is swallowed, so a failure returns
        /// string.Empty and looks the same to callers as an empty version.
        /// </summary>
        internal static string GetAppVersionValue()
        {
            var versionValue = string.Empty;

            try
            {
                versionValue = SettingsHelper.GetVersion();
            }
            catch
            {
            }

            return versionValue;
        }

        /// <summary>
        /// Always the constant "desktop".
        /// </summary>
        internal static string GetDeviceFormFactor()
        {
            return DEVICE_FORM_FACTOR;
        }


        /// <summary>
        /// Null or whitespace input returns "" with the flag false. Input that already contains
        /// "TK:" anywhere is returned unchanged, also with the flag false. Other input is discarded
        /// and replaced by "TK:" plus the puid from GetPuid, which sets the flag true. If no puid
        /// is found, it is replaced by "TK:" plus a new Guid in the 36-character hyphenated form,
        /// so that case yields a different id on every call.
        /// </summary>
        internal static string GetDistinctId(String uuidOrEmail, out bool hasMemberAccountPresent)
        {
            StringBuilder result = new StringBuilder();
            hasMemberAccountPresent = false;
            if (!string.IsNullOrWhiteSpace(uuidOrEmail))
            {
                // Appended before the prefix check, so the "TK:" case returns the input verbatim.
                result.Append(uuidOrEmail);

                if (!uuidOrEmail.Contains(UUID_TK))
                {
                    result.Clear();
                    result.Append(UUID_TK);
                    // discard email, get puid
                    string puid = ServiceCommands.SignPacket.AbstractSignPacket.GetPuid(uuidOrEmail);
                    if (!string.IsNullOrWhiteSpace(puid))
                    {
                        hasMemberAccountPresent = true;
                        result.Append(puid);
                    }
                    else
                    {
                        result.Append(Guid.NewGuid());
                    }
                }
            }
            return result.ToString();
        }
        /// <summary>
        /// Always returns string.Empty.
        /// </summary>
        internal static string GetBCAVersionValue()
        {
            var versionValue = string.Empty;

            return versionValue;
        }

        /// <summary>
        /// Always returns string.Empty.
        /// </summary>
        internal static string GetSFVersionValue()
        {
            var versionValue = string.Empty;

            return versionValue;
        }
        /// <summary>
        /// Thin wrapper, so the builders and SendAliveNotification share one source for the
        /// affiliate id.
        /// </summary>
        internal static string GetAffId()
        {
            return SettingsHelper.GetAffId();
        }

        /// <summary>
        /// Code 0 gives event_state Success with no error_reason key. Any other code, for example
        /// 5, gives Failure plus error_reason set to feedback.Description. faceUsed and
        /// passwordUsed are fixed to the strings "true" and "false".
        /// </summary>
        private static IDictionary<string, object> GetDeviceLoginFeedbackInfo(CallbackFeedback feedback)
        {
            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
            {
                    { Fields[EventFields.STATE],  feedback.Code == 0? "Success" : "Failure" },
            };

            if (feedback.Code != 0)
            {
                telemetryInfo[Fields[EventFields.REASON]] = feedback.Description;
            }
            telemetryInfo[Fields[EventFields.FACE_USED]] = "true";

            telemetryInfo[Fields[EventFields.PASSWORD_USED]] = "false";
            telemetryInfo[Fields[EventFields.WINDOWS_USER]] = McBioCloudAPIsHelpers.GetWuser();
            telemetryInfo[Fields[EventFields.YAPAFFID]] = GetAffId();

            // Concatenates every pair as "key=value " for the Info log. String concatenation
            // prints a null value as empty text.
            string values = "";
            telemetryInfo.ToList().ForEach(item => values += item.Key + "=" + item.Value + " ");
            logger.Info("Telemetry::GetDeviceLoginFeedbackInfo Telemetry Data: " + values);

            return telemetryInfo;
        }

        /// <summary>
        /// true gives Success and false gives Failure. Unlike the login feedback, no error_reason
        /// or affiliate id key is added.
        /// </summary>
        private static IDictionary<string, object> GetLocalFaceLearnedInfo(bool localFaceLearned)
        {
            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
            {
                    { Fields[EventFields.STATE],  localFaceLearned? "Success" : "Failure" },
            };
            telemetryInfo[Fields[EventFields.FACE_USED]] = "true";

            telemetryInfo[Fields[EventFields.PASSWORD_USED]] = "false";
            telemetryInfo[Fields[EventFields.WINDOWS_USER]] = McBioCloudAPIsHelpers.GetWuser();
            string values = "";
            telemetryInfo.ToList().ForEach(item => values += item.Key + "=" + item.Value + " ");


            // Entries from this builder carry the SendDeviceLoginFeedback prefix in the log.
            logger.Info("Telemetry::SendDeviceLoginFeedback  Telemetry Data: " + values);

            return telemetryInfo;
        }



        /// <summary>
        /// JavaScriptSerializer turns JSON objects into Dictionary&lt;string, object&gt;, which is
        /// what the cast on userData relies on. A malformed string throws, and SendRemoteMatch
        /// catches and logs the exception.
        /// </summary>
        private static IDictionary<string, object> GetFaceMatchInfo(string requestContext, SignPacket.ResponseResult result, long timer)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            var dict_requestContext = serializer.Deserialize<Dictionary<string, object>>(requestContext);
            // Indexing throws KeyNotFoundException if the JSON has no userData key. If userData
            // exists but is not a JSON object, the cast yields null and the transaction id becomes
            // empty.
            var dict_userData = dict_requestContext["userData"] as Dictionary<string, object>;
            // When userData is an object, it must contain an oTransId key or the indexer throws. A
            // JSON null there gives an empty transaction id.
            string oTransId = dict_userData != null && dict_userData["oTransId"] != null ? dict_userData["oTransId"].ToString() : string.Empty;

            // error_reason is written even on success, carrying whatever ErrorDescription holds.
            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
            {
                    { Fields[EventFields.STATE],  result.IsSuccess? "Success" : "Failure" },
                    { Fields[EventFields.REASON], result.ErrorDescription },
            };
            telemetryInfo[Fields[EventFields.FACE_USED]] = "true";
            telemetryInfo[Fields[EventFields.PASSWORD_USED]] = "false";
            telemetryInfo[Fields[EventFields.WINDOWS_USER]] = McBioCloudAPIsHelpers.GetWuser();
            // Stored as decimal text, for example 1520 becomes "1520"; the unit is whatever the
            // caller measured.
            telemetryInfo[Fields[EventFields.CLOUDMATCHTIME]] = timer.ToString();
            telemetryInfo[Fields[EventFields.OAUTHTRANSACTIONID]] = oTransId;
            telemetryInfo[Fields[EventFields.YAPAFFID]] = GetAffId();
            string values = "";
            telemetryInfo.ToList().ForEach(item => values += item.Key + "=" + item.Value + " ");

            logger.Info("Telemetry::GetFaceMatchInfo Telemetry Data: " + values);

            return telemetryInfo;
        }
        /// <summary>
        /// Unlike GetFaceMatchInfo, this adds view_context and omits faceUsed, passwordUsed and the
        /// transaction id.
        /// </summary>
        private static IDictionary<string, object> GetTryMatchInfo(string requestContext, SignPacket.ResponseResult result, long timer)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            var dict_requestContext = serializer.Deserialize<Dictionary<string, object>>(requestContext);

            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
            {
                    { Fields[EventFields.STATE],  result.IsSuccess? "Success" : "Failure" },
                    
            };
            // view_context mirrors the success flag, so the receiver sees the same outcome twice,
            // once as state and once as view name.
            if(result.IsSuccess)
            {
                telemetryInfo[Fields[EventFields.VIEW_CONTEXT]] = "face_enrollment_signup_try_face_success";
            }
            else{
                telemetryInfo[Fields[EventFields.VIEW_CONTEXT]] = "face_enrollment_signup_try_face_failed";
            }
            telemetryInfo[Fields[EventFields.REASON]] = result.ErrorDescription;
            telemetryInfo[Fields[EventFields.WINDOWS_USER]] = McBioCloudAPIsHelpers.GetWuser();
            telemetryInfo[Fields[EventFields.CLOUDMATCHTIME]] = timer.ToString();
            telemetryInfo[Fields[EventFields.YAPAFFID]] = GetAffId();
            string values = "";
            telemetryInfo.ToList().ForEach(item => values += item.Key + "=" + item.Value + " ");

            // Shares the GetFaceMatchInfo prefix, so entries from the two builders can be told
            // apart only by their keys.
            logger.Info("Telemetry::GetFaceMatchInfo Telemetry Data: " + values);

            return telemetryInfo;
        }

        /// <summary>
        /// The time is stored as a boxed long, not text as in the match builders. provisionUsed
        /// holds the provision id itself, or "-1" when it is null or empty. The key is omitted
        /// entirely when GetProvisionInfo returns null.
        /// </summary>
        private static Dictionary<string, object> GetDeviceEnrollmentInfo(long timer)
        {
            var telemetryInfo = new Dictionary<string, object>
            {
                {Fields[EventFields.YAPAFFID], GetAffId()},
                { "device_enrollment_time", timer }
            };
            AppInfoResponse provisionInfo = CSPDeviceIDCachedManager.Instance.GetProvisionInfo();
            if (provisionInfo != null)
            {
                telemetryInfo[Fields[EventFields.PROVISIONUSED]] = string.IsNullOrEmpty(provisionInfo.ProvisionId) ? "-1" : provisionInfo.ProvisionId;
            }

            string values = "";
            // Convert.ToString formats the boxed long, for example 842 becomes "842".
            telemetryInfo.ToList().ForEach(item => values += item.Key + "=" + Convert.ToString(item.Value) + " ");

            logger.Info("Telemetry::GetDeviceEnrollmentInfo Telemetry Data: " + values);

            return telemetryInfo;
        }

        /// <summary>
        /// provisionUsed here is "true" or "false" depending only on whether ProvisionId is null.
        /// An empty id therefore gives "true", while GetDeviceEnrollmentInfo writes "-1" for the
        /// same key.
        /// </summary>
        private static IDictionary<string, object> GetSingleEnrollmentUser(SignPacket.enrollRemoteUserResponse result)
        {
            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
            {

                    { Fields[EventFields.STATE],  result.ResponseResult.IsSuccess? "Success" : "Failure" },
                    { Fields[EventFields.REASON], result.ResponseResult.ErrorDescription },
                    { Fields[EventFields.APPLICATION_TYPE], AppType[EventAppType.NATIVE]},
            };

            telemetryInfo[Fields[EventFields.WINDOWS_USER]] = McBioCloudAPIsHelpers.GetWuser();

            AppInfoResponse provisionInfo = CSPDeviceIDCachedManager.Instance.GetProvisionInfo();
            if (provisionInfo != null)
            {
                telemetryInfo[Fields[EventFields.PROVISIONUSED]] = provisionInfo.ProvisionId == null ? "false" : "true";
            }

            string values = "";
            telemetryInfo.ToList().ForEach(item => values += item.Key + "=" + item.Value + " ");

            logger.Info("Telemetry::GetSingleEnrollmentUser Telemetry Data: " + values);

            return telemetryInfo;
        }

        /// <summary>
        /// Takes no input: the state, reason and app type are fixed. Only wUser and provisionUsed
        /// vary between calls.
        /// </summary>
        private static IDictionary<string, object> GetOSLinkingStop()
        {
            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
            {
                    { Fields[EventFields.STATE],  "Success" },
                    { Fields[EventFields.REASON], "No Templates Available"},
                    { Fields[EventFields.APPLICATION_TYPE], AppType[EventAppType.NATIVE]},

            };

            telemetryInfo[Fields[EventFields.WINDOWS_USER]] = McBioCloudAPIsHelpers.GetWuser();

            AppInfoResponse provisionInfo = CSPDeviceIDCachedManager.Instance.GetProvisionInfo();
            if (provisionInfo != null)
            {
                telemetryInfo[Fields[EventFields.PROVISIONUSED]] = provisionInfo.ProvisionId == null ? "false" : "true";
            }

            string values = "";
            telemetryInfo.ToList().ForEach(item => values += item.Key + "=" + item.Value + " ");

            logger.Info("Telemetry::GetOSLinkingStop Telemetry Data: " + values);

            return telemetryInfo;
        }


        /// <summary>
        /// A public, lock-guarded lazy cache. Every caller after the first fill receives the same
        /// dictionary instance.
        /// </summary>
        public static Dictionary<string, string> GetHardwareInfo()
        {
            logger.Trace("Telemetry::GetHardwareInfo Start");
            lock (turnstile)
            {
                // Checked inside the lock, so two threads arriving together query WMI at most once
                // between them.
                if (hardwareInfo != null)
                {
                    logger.Trace("Telemetry::GetHardwareInfo End");
                    return hardwareInfo;
                }
                try
                {
                    // Queries the WMI Win32_Processor class through System.Management.
                    var mClass = new ManagementClass("Win32_Processor");
                    var myInstances = mClass.GetInstances();
                    // Zero instances leave hardwareInfo null, so this call returns null and the
                    // next call queries again.
                    if (myInstances.Count > 0)
                    {
                        hardwareInfo = new Dictionary<String, String>();
                        // Each instance adds the same three keys. With two processor instances,
                        // the second Add of an existing key throws ArgumentException; the catch
                        // logs it, and the dictionary keeps the first instance's values, which
                        // then stay cached.
                        foreach (ManagementObject mo in mClass.GetInstances())
                        {
                            // Null properties are skipped, so a missing property becomes a missing
                            // key rather than a null value.
                            if (mo["Caption"] != null)
                            {
                                hardwareInfo.Add("device_processor_caption", mo["Caption"].ToString());
                            }
                            if (mo["Manufacturer"] != null)
                            {
                                hardwareInfo.Add("device_processor_manufacturer", mo["Manufacturer"].ToString());
                            }
                            if (mo["Name"] != null)
                            {
                                hardwareInfo.Add("device_processor_name", mo["Name"].ToString());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure before the dictionary is assigned leaves it null and allows a
                    // retry on the next call. A failure after assignment leaves the partly filled
                    // dictionary cached.
                    logger.Error("Telemetry::GetHardwareInfo() - There was a problem obtaining GetHardwareInfo info data from Win32_Processor: " + ex.Message);
                }

                logger.Trace("Telemetry::GetHardwareInfo End");
                return hardwareInfo;
            }
        }

        /// <summary>
        /// Returns a new dictionary on each call, so callers may add keys without affecting other
        /// callers.
        /// </summary>
        public static IDictionary<string, object> GetDeviceSuccess()
        {
            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
                {
                    { Fields[EventFields.STATE],  "Success" },
                };
            return telemetryInfo;
        }

        /// <summary>
        /// Same as GetDeviceSuccess, with a fixed error_reason added; also a new dictionary per
        /// call.
        /// </summary>
        public static IDictionary<string, object> GetDeviceSuccessWithE2001()
        {
            IDictionary<string, object> telemetryInfo = new Dictionary<string, object>
                {
                    { Fields[EventFields.STATE],  "Success" },
                    { Fields[EventFields.REASON], "E2001 Exception - Switch to SW" }  // This was the last failure before fall back to sw.        
                };
            return telemetryInfo;
        }

        #endregion private methods
    }
}
