using System;
using SharpRaven;
using SharpRaven.Data;

namespace ZenleRen.YAP.Service.Sentry
{
    /// <summary>
    /// Posts an exception, with the context already added to exception.Data, to the error
    /// tracker. Failures are logged and dropped.
    /// </summary>
    internal static class SentryLogging
    {
        private const string SentryDsn = "https://service@errors.cloud.example/1";
        private static ServiceLogger logger = new ServiceLogger();

        internal static void PostTelemetry(Exception exception)
        {
            try
            {
                if (new RavenClient(SentryDsn).Capture(new SentryEvent(exception)) == null)
                {
                    logger.Error("Sentry PostTelemetry: event not sent");
                }
            }
            catch (Exception e)
            {
                logger.Error("Sentry PostTelemetry Exception:" + e.Message);
            }
        }
    }
}
