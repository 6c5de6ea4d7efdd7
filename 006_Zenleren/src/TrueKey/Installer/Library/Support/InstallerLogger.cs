/*
 * Enums for registry log-key status and for log levels.
 */
namespace Zenleren.TrueKey.Installer.Library.Support
{
    public enum McInstLogsRegistryStatus
    {
        DEFAULT = 0,
        SUBKEY_ALREADY_AVAILABLE,
        FULL_LOGS_ALREADY_AVAIABLE,
        SUBKEY_TK_CREATED,
        FULL_LOGS_TK_CREATED
    }

    /// <summary>
    /// Members number in declaration order (Debug 0 to Warn 4), not by severity.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Error,
        Info,
        Trace,
        Warn
    }
}
