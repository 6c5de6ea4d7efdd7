/*
 * Decides which login mode the service is in, checking in order: spoofing mode, then whether any
 * local or remote user is enrolled, then whether stored templates exist. The lock keeps concurrent
 * callers from evaluating these checks at the same time.
 */
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;

namespace ZenleRen.YAP.Service.Core
{
    internal static class OSLoginStatus
    {
        private static volatile object _lock = new object();

        internal static ServiceOSLoginStatus GetStatus()
        {
            lock (_lock)
            {
                if (McBioBCAService.GetInstance().IsSpoofingMode())
                {
                    return ServiceOSLoginStatus.SPOOFING;
                }

                var dao = McBioDBService.GetDefaultDAO("");
                if (!dao.LocalUsersEnrolledExist() && !dao.RemoteUsersEnrolledExist())
                {
                    return ServiceOSLoginStatus.ENROLLING;
                }
                
                var templates = dao.GetUserTemplates();
                if (templates != null && templates.Count > 0)
                {
                    return ServiceOSLoginStatus.MATCHING;
                }
                // Reached only when users are enrolled but no templates are stored; the telemetry
                // stop is sent on every such call.
                Telemetry.SendOSLinkingStop();
                return ServiceOSLoginStatus.WINDOWSLOGIN;
            }
        }
   }
}
