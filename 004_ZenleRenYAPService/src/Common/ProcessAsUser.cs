using System.IO;
using SchedulerTasksHelper;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Starts a program, visible, in the session of the signed-in user.
    /// </summary>
    internal static class ProcessAsUser
    {
        internal static bool Launch(string appPath)
        {
            return CreateProcessUser.LaunchUserProcess(appPath, "\"" + appPath + "\"", Path.GetDirectoryName(appPath), true);
        }
    }
}
