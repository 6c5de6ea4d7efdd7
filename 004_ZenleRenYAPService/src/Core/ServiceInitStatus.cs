/*
 * Holds two process-wide readiness flags, local and remote, both false until set. They are
 * volatile so a value written on one thread is seen by reads on other threads, without any
 * locking.
 */
namespace ZenleRen.YAP.Service.Core
{
    internal static class ServiceInitStatus
    {
        private static volatile bool isReadyForLocalOperations;
        internal static bool IsReadyForLocalOperations
        {
            set
            {
                isReadyForLocalOperations = value;
            }
            get
            {
                return isReadyForLocalOperations;
            }
        }

        private static volatile bool isReadyForRemoteOperations;
        internal static bool IsReadyForRemoteOperations {
            set
            {
                isReadyForRemoteOperations = value;
            }
            get
            {
                return isReadyForRemoteOperations;
            }
        }
    }
}
