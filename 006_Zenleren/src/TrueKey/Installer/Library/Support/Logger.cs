using System;
using System.Diagnostics;
using System.IO;

namespace Zenleren.TrueKey.Installer.Library.Support
{
    /// <summary>
    /// The installer log: one line per message through Trace, which also writes to
    /// %TEMP%\TKInstaller.log.
    /// </summary>
    class Logger
    {
        private static readonly Logger instance = new Logger();

        private Logger()
        {
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(Path.GetTempPath(), Settings.Default.LogFileName + ".log")));
            Trace.AutoFlush = true;
        }

        public static Logger GetInstance()
        {
            return instance;
        }

        public void Debug(string message) { Write(LogLevel.Debug, message); }
        public void Info(string message) { Write(LogLevel.Info, message); }
        public void Error(string message) { Write(LogLevel.Error, message); }

        private void Write(LogLevel level, string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message);
        }
    }
}
