/*
 * Wraps one static NLog logger and appends the calling class and method to each message, read from
 * the stack frame just above the logging method. The static constructor fills the list of
 * sensitive JSON property names and obtains the logger. When no NLog config file exists in the
 * installation folder, it also builds a file configuration in code. Only Debug messages pass
 * through RemoveSensitiveData, and only while trace logging is off. That filter splits the text at
 * the first '{', parses the rest as JSON and drops listed properties at any depth.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Time;
using NLog.Layouts;

using ZenleRen.YAP.Service;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ZenleRen.YAP.Service
{
    public class ServiceLogger
    {
        static private readonly NLog.Logger Logger;
        /// <summary>
        /// Property names are matched case-sensitively by RemoveFields, which is why both deviceId
        /// and DeviceId are listed.
        /// </summary>
        static private string[] SensitiveData;

        static ServiceLogger()
        {
            SensitiveData = new string[] { "faceData", "otpInfo", "clientToken", "tkReEnrollToken", "tkDeviceId", "idToken", "cloudKey", "passwordResetData", "engineToken",  "pwd", "authClaimToken", "provisionData", "reEnrollToken", "tkDeviceNonce", "deviceId", "OAuthTransId", "Profiles", "Subscriptions", "GlobalSetting", "riskAnalysisInfo", "DeviceId", "backupToken", "password" };
            try
            {
                Logger = NLog.LogManager.GetCurrentClassLogger();
                if (!LogConfigFileAvailable())
                {
                    SetupNlogConfiguration();
                }
            }
            catch (Exception ex)
            {
                // Logger is still null if GetCurrentClassLogger itself threw, and that failure is
                // then reported nowhere.
                if (Logger != null)
                {
                    Logger.Error("ServiceLogger Constructor: " + ex.Message);
                }
            }
        }

        public Boolean isDebugEnabled()
        {
            return Logger.IsDebugEnabled;
        }

        public void Debug(String cad)
        {
            // Filtering happens only here and only while Trace is disabled, so trace-enabled runs
            // log Debug payloads unchanged. The other levels never filter.
            if(!Logger.IsTraceEnabled)
            {
                cad = RemoveSensitiveData(cad);
            }
            // StackFrame(1) is the caller of this method. It is captured here because a frame
            // created inside BuildLogMessage would point into this class.
            Logger.Debug(BuildLogMessage(cad, new StackFrame(1)));
        }

        public void Error(String cad)
        {
            Logger.Error(BuildLogMessage(cad, new StackFrame(1)));
        }

        public void Info(String cad)
        {
            Logger.Info(BuildLogMessage(cad, new StackFrame(1)));
        }

        public void Trace(String cad)
        {
            Logger.Trace(BuildLogMessage(cad, new StackFrame(1)));
        }      

        public void Warn(String cad)
        {
            Logger.Warn(BuildLogMessage(cad, new StackFrame(1)));
        }

        public void Fatal(String cad)
        {
            Logger.Fatal(BuildLogMessage(cad, new StackFrame(1)));
        }

        public void Close() { }

        /// <summary>
        /// Looks for the configured file name directly under the installation path, joined with a
        /// backslash. SetupNlogConfiguration runs only when the file is missing.
        /// </summary>
        private static Boolean LogConfigFileAvailable()
        {
            /*  Check for the existence of the log configuration file
            */
            bool logconfigAvailable = false;

            string installationPath = Common.SettingsHelper.GetInstallationPath();
            string NlogConfigFileName = YAPServiceSettings.Default.NlogConfigFileName;
            string nlogConfigFileName = installationPath + "\\" + NlogConfigFileName;
            logconfigAvailable = File.Exists(nlogConfigFileName);
            return logconfigAvailable;
        }

        /// <summary>
        /// Returns " | Namespace.Type:Method" for the frame. If reflection fails, it logs a warning
        /// and returns what was built so far, such as " | ".
        /// </summary>
        private String GetCallerCallsite(StackFrame frame)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Get name of caller
                sb.Append(" | ");
                var method = frame.GetMethod();
                sb.Append(method.ReflectedType.FullName);
                sb.Append(":");
                sb.Append(method.Name);
            }
            catch (Exception)
            {
                Logger.Warn("Unable to determine Class and Method name using reflexion");
            }
            return sb.ToString();
        }

        private string BuildLogMessage(String cad, StackFrame frame)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(cad);
            sb.Append(GetCallerCallsite(frame));

            return sb.ToString();
        }

        /// <summary>
        /// Writes to a dated file under logs in the base directory, archives daily and keeps 7
        /// archives. Every logger is mapped only from Error upward, so Debug, Info and Warn output
        /// is dropped under this configuration.
        /// </summary>
        public static void SetupNlogConfiguration()
        {
            /* 
             * On Nlog apps, Log Setup can be accomplished either using nlog.config file or programatically
             */
            var config = new NLog.Config.LoggingConfiguration();

            // Targets where to log to: File             
            NLog.Targets.FileTarget logfile = new NLog.Targets.FileTarget();
            config.AddTarget("file", logfile);
                        
            logfile.MaxArchiveFiles = 7;
            logfile.ArchiveEvery = FileArchivePeriod.Day;
            logfile.ArchiveFileName = "${basedir}/logs/Archive.{########################}.log";
            logfile.ArchiveNumbering = ArchiveNumberingMode.Date;
            logfile.FileName = "${basedir}/logs/Log.${shortdate}.log";

            logfile.Layout = "${longdate} | ${uppercase:${level}} | ${uppercase:${processname}} | ${threadid} | ${message} ";

            // Rules for mapping loggers to targets            
            NLog.Config.LoggingRule rule = new NLog.Config.LoggingRule("*", NLog.LogLevel.Error, logfile);
            config.LoggingRules.Add(rule);

            // Apply config           
            NLog.LogManager.Configuration = config;
        }

        /// <summary>
        /// Example: 'Send {"pwd":"x","a":1}' has '{' at index 5. The prefix is 'Send', because the
        /// character before the brace is dropped, and the result is 'Send {"a":1}'. If the JSON
        /// part fails to parse, only the trimmed prefix is returned. A null input throws inside the
        /// try and comes back as null.
        /// </summary>
        private static string RemoveSensitiveData(string cad)
        {
            try
            {
                if (cad.IndexOf('{') >= 0)
                {
                    string commandLine = cad.Substring(0, Math.Max(cad.IndexOf('{') - 1, 0));
                    string json = cad.Substring(cad.IndexOf('{')).Trim();

                    JToken parsedContent = JToken.Parse(json);
                    return commandLine + " " + RemoveFields(parsedContent, SensitiveData).ToString(Newtonsoft.Json.Formatting.None);
                }
            }
            catch(Exception)
            {
                // Sensitive data could not be filtered: keep only the text before the payload
                int index = cad == null ? -1 : cad.IndexOf('{');
                return index >= 0 ? cad.Substring(0, index).TrimEnd() : cad;
            }
            return cad;
        }

        /// <summary>
        /// Walks every child recursively and removes matches only after the loop, because removing
        /// a child while enumerating Children would break the enumeration. Non-container tokens
        /// come back unchanged, and containers are modified in place.
        /// </summary>
        private static JToken RemoveFields(JToken token, string[] fields)
        {
            JContainer container = token as JContainer;
            if (container == null) return token;

            List<JToken> removeList = new List<JToken>();
            foreach (JToken el in container.Children())
            {
                JProperty p = el as JProperty;
                if (p != null && fields.Contains(p.Name))
                {
                    removeList.Add(el);
                }
                RemoveFields(el, fields);
            }

            foreach (JToken el in removeList)
            {
                el.Remove();
            }

            return token;
        }
    }
}
