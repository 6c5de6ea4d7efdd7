/*
 * Wraps an NLog logger in a new SecurityLogger and returns it as an ISecurityLogger.
 */
using ZenleRen.YAP.Security;
using NLog;

namespace ZenleRen.YAP.UI.Common.Security
{
  internal static class LoggerExtension
  {    
    public static ISecurityLogger ToSecurityLogger(this NLog.Logger logger)
    {
      return new SecurityLogger(logger);
    }
  }
}
