/*
 * Writes an exception's message to the service error log, prefixed with "Exception: ", through one
 * shared logger.
 */
using System;

namespace ZenleRen.YAP.Service.Common
{
    internal static class LogException
    {
        internal static void Log(Exception e)
        {
            Logger.Error("Exception: " + e.Message);
        }

        private static readonly ServiceLogger Logger = new ServiceLogger();
    }
}
