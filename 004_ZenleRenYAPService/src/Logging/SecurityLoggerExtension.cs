using ZenleRen.YAP.Security;

namespace ZenleRen.YAP.Service.Logging
{
    /// <summary>
    /// Lets the service logger be passed where the security library expects an ISecurityLogger.
    /// </summary>
    public static class SecurityLoggerExtension
    {
        public static ISecurityLogger ToSecurityLogger(this ServiceLogger logger)
        {
            return new ServiceSecurityLogger(logger);
        }

        private class ServiceSecurityLogger : ISecurityLogger
        {
            private readonly ServiceLogger _logger;
            public ServiceSecurityLogger(ServiceLogger logger) { _logger = logger; }
            public void Info(string message) { _logger.Info(message); }
            public void Error(string message) { _logger.Error(message); }
        }
    }
}
