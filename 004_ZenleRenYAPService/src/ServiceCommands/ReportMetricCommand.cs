/*
 * Sends a telemetry metric through the McBioCSPService singleton and, for event ID 6001, acts on
 * the logged-on user. The constructor parses the JSON payload into a dictionary, which Execute
 * passes to ReportTelemetry along with the source, event ID, severity and category. After the
 * send, whether or not it succeeded, a 6001 event carrying a wUser entry triggers a remote OS
 * promotion for that user and may launch mockPasswordBox.exe for them.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using System.Collections;
using ZenleRen.YAP.Service.CSP;
using Newtonsoft.Json;
using System.Diagnostics;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    class ReportMetricCommand : AbstractCommand
    {
        uint _eventId;
        uint _severity;
        IDictionary<string, object> _jsonMap;
        string _eventSource = string.Empty;
        string _category = string.Empty;

        private static ServiceLogger logger = new ServiceLogger();

        internal ReportMetricCommand(int clientId, string eventSource, int eventId, int severity, string json, string category)
            : base(clientId)
        {
            this._eventSource = eventSource;
            // Negative IDs and severities are cast to uint; in the default unchecked context, -1
            // becomes 4294967295.
            this._eventId = (uint)eventId;
            this._severity = (uint)severity;
            this._category = category;

            try
            {
                // Invalid JSON or a null string throws and falls back to an empty map. The literal
                // JSON null deserializes to null without throwing, which is why Execute checks
                // _jsonMap for null.
                var obj = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                this._jsonMap = obj;
            }
            catch (Exception e)
            {
                logger.Error("Unable to deserialize to json: " + e.Message); 
                _jsonMap = new Dictionary<string, object>();
            }
            
        }

        public override bool Execute()
        {
            bool wasSuccessful = false;

         
            try
            {
                McBioCSPService cspLite = McBioCSPService.GetInstance();
                if (cspLite != null)
                {
                    cspLite.ReportTelemetry(_eventSource, _eventId, _severity, _jsonMap, _category);
                    wasSuccessful = true;
                }
                else
                {
                    string message = "ReportMetricCommand: There was a problem getting an instance of cspLite";

                    ReportLogHelper logHelper = new ReportLogHelper();
                    logHelper.LogData(string.Empty, message, "Execute", string.Empty, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);

                    logger.Error(message);
                }
            }
            catch (Exception ex)
            {
                string message = "Exception: " + ex.Message;
                
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, message, "ReportMetricCommand - Execute", ex.StackTrace, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);

                logger.Error(message);
                wasSuccessful = false;
            }
            
            //If the metric has event ID of 6001 (EVENT_LOGON), 
            if (6001 == _eventId)
            {
                //then apply OSPromote for this user
                if (_jsonMap != null && _jsonMap.ContainsKey("wUser"))
                {
                    string user = (string)_jsonMap["wUser"];


                    // The promotion uses the full wUser value, including any domain part; a
                    // failure is only logged at debug level.
                    if (!Core.OSPromotionService.getOSPromotionInstance().RemoteOSPromotion(user))
                    {
                        logger.Debug("OSPromotion failed");
                    }


                    // Keeps the part after the last backslash: DOMAIN\alice gives alice, and a
                    // value with no backslash is used unchanged.
                    string[] userVec = user.Split('\\');
                    user = userVec[userVec.Length-1];
                    // The app is launched only if the user qualifies and mockPasswordBox.exe
                    // exists in the installation folder.
                    if( Common.UsersManager.ShouldOpenApp(user) && System.IO.File.Exists(System.IO.Path.Combine(SettingsHelper.GetInstallationPath(), "mockPasswordBox.exe")))
                    { 
                        ProcessAsUser.Launch(System.IO.Path.Combine(SettingsHelper.GetInstallationPath(), "mockPasswordBox.exe"));
                    }
                }
                else
                {
                    logger.Debug("ERROR: no wUser key ????");
                }

            }

            return wasSuccessful;
        }
    }
}
