namespace ZenleRen.YAP.Security
{
    public interface ISecurityLogger
    {
        void Info(string message);
        void Error(string message);
    }

    public class SecurityLogger : ISecurityLogger
    {
        private readonly NLog.Logger _logger;
        public SecurityLogger(NLog.Logger logger) { _logger = logger; }
        public void Info(string message) { _logger.Info(message); }
        public void Error(string message) { _logger.Error(message); }
    }
}
