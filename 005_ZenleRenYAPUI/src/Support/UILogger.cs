using System.IO;
using NLog;
using NLog.Config;

namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// UI logger. Instances made with new write through one shared NLog logger; an instance
    /// made by LogManager (as ViewModelBase does) is also a working NLog.Logger, which is what
    /// ToSecurityLogger needs.
    /// </summary>
    public class UILogger : Logger
    {
        private const string LoggerName = "ZenleRenYAPUI";
        private static readonly Logger log = LogManager.GetLogger(LoggerName);

        public new void Debug(string message) { log.Debug(message); }

        public new void Info(string message) { log.Info(message); }

        public new void Error(string message) { log.Error(message); }

        internal static UILogger Create()
        {
            return (UILogger)LogManager.GetLogger(LoggerName, typeof(UILogger));
        }

        /// <summary>
        /// Loads NLog.config from the installation folder when it is there; otherwise the
        /// configuration loaded at launch stays.
        /// </summary>
        public static void SetupNlogConfiguration()
        {
            string file = Path.Combine(RegistryHelper.GetInstance().GetInstallationPath(), "NLog.config");
            if (File.Exists(file))
            {
                LogManager.Configuration = new XmlLoggingConfiguration(file);
            }
        }
    }
}
