/*
 * Manages the remote side of service readiness, which is defined solely as a BCA token being set.
 * A shared runner executes the token-fetching command in the background on Start or synchronously
 * on restart, and Stop also halts CSP operations.
 */
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.Core
{
    public sealed class RemoteOperationsManager
    {
        private static readonly RemoteOperationsManager _instance = new RemoteOperationsManager();
        private static readonly object _mRemoteOperationsRetry = new object();
        private static readonly Runner _getBCATokenRunner = new Runner();
        private static readonly GetBCATokenCommand _getBCATokenCommand = new GetBCATokenCommand();
        private static readonly object thisLock = new object();

        static RemoteOperationsManager()
        {
        }

        private RemoteOperationsManager()
        {
        }

        public static RemoteOperationsManager Instance
        {
            get
            {
                return _instance;
            }
        }


        public bool Start()
        {
            bool commandScheduled = false;

            commandScheduled = _getBCATokenRunner.Async(_getBCATokenCommand);

            return commandScheduled;
        }

        /// <summary>
        /// Fetches a token only when none is set yet, and returns false when one already exists;
        /// the shared lock keeps it from overlapping ForceRestartSync.
        /// </summary>
        public bool ReStartSync()
        {
            lock (thisLock)
            {
                bool result = false;

                if (!McBioBCAService.GetInstance().IsTokenSetInBCA())
                {
                    result = _getBCATokenRunner.Sync(_getBCATokenCommand);
                }
                
                return result;
            }
        }

        /// <summary>
        /// Runs the token command even when a token is already set.
        /// </summary>
        public bool ForceRestartSync()
        {
            lock (thisLock)
            {
                bool result = false;

                result = _getBCATokenRunner.Sync(_getBCATokenCommand);

                return result;
            }
        }

        public bool Stop()
        {
            bool result = false;

            // The runner is stopped before CSP operations; the returned value reflects only the
            // runner.
            result = _getBCATokenRunner.Stop();

            var mcbioService = McBioCSPService.GetInstance();
            mcbioService.StopCSPOperations();

            return result;
        }

        public bool IsReadyForOperations()
        {
            return McBioBCAService.GetInstance().IsTokenSetInBCA();
        }
    }
}
