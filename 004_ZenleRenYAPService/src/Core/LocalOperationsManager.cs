/*
 * Coordinates the service's local readiness: one shared instance drives template loading through a
 * static Runner and command. Start schedules that command in the background, the restart methods
 * run it on the calling thread, and Stop halts it. Readiness is read back from the same command,
 * so all callers observe one shared loading state. IsBCAServiceReady separately probes the face
 * provider and, for exceptions that signal a restart is needed, resets and recovers it once before
 * giving up.
 */
using System;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.Core
{
    public sealed class LocalOperationsManager
    {
        /// <summary>
        /// Created during type initialization; the private constructor keeps Instance the only way
        /// to reach it.
        /// </summary>
        private static readonly LocalOperationsManager _instance = new LocalOperationsManager();
        private static readonly Runner LoadTemplatesRunner = new Runner();
        private static readonly Runner LoadBcaPoliciesRunner = new Runner();
        private static readonly LoadTemplatesCommand LoadTemplatesCommand = new LoadTemplatesCommand();
        private static readonly LoadBcaPoliciesCommand LoadBcaPoliciesCommand = new LoadBcaPoliciesCommand();

        private static ServiceLogger logger = new ServiceLogger();

        static LocalOperationsManager()
        {
        }

        private LocalOperationsManager()
        {
        }

        public static LocalOperationsManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Returns whether the runner accepted the command for asynchronous execution, not whether
        /// templates finished loading; poll IsReadyForOperations for that.
        /// </summary>
        public bool Start()
        {
            bool commandScheduled = false;

            // Start the load templates runner (non-blocking)
            commandScheduled = LoadTemplatesRunner.Async(LoadTemplatesCommand);
            return commandScheduled;
        }

        public bool ReStartSync()
        {
            bool result = false;
            //restart template loading
            result = LoadTemplatesRunner.Sync(LoadTemplatesCommand);
            return result;
        }

        /// <summary>
        /// The callback is set on the static command shared by every caller before the synchronous
        /// run, not passed to this run alone.
        /// </summary>
        public bool ReStartSync(ICallback callback)
        {
            bool result = false;
            // set call back
            LoadTemplatesCommand.SetCallback(callback);
            //restart template loading
            result = LoadTemplatesRunner.Sync(LoadTemplatesCommand);
            return result;
        }


        public bool ForceRestartSync()
        {
            return LoadTemplatesRunner.Sync(LoadTemplatesCommand);
        }

        public bool Stop()
        {
            bool result = false;
            result = LoadTemplatesRunner.Stop();
            return result;
        }

        public bool IsReadyForOperations()
        {
            bool result = false;
            result = LoadTemplatesCommand.IsReady();
            return result;
        }

        /// <summary>
        /// Only clears the command's templates-loading flag; it does not stop or restart the
        /// runner.
        /// </summary>
        public void ResetLocalOperations()
        {
            LoadTemplatesCommand.IsTemplatesLoadingReady = false;
        }

        public bool IsBCAServiceReady()
        {
            bool result = false;
            try
            {
                logger.Debug("LocalOperationsManager::IsBCAServiceReady called");
                // Both the non-null provider and the liveness check must pass; an exception from
                // either call goes to the recovery path below.
                if (McBioBCAService.GetInstance().BCAFaceProvider != null && McBioBCAService.GetInstance().IsFaceProviderAlive())
                {
                    logger.Debug("LocalOperationsManager::IsBCAServiceReady BCA is ready");
                    result = true;
                }
            }
            catch (Exception ex)
            {
                BCAAdapter.PabeWrapperException pabeException = ex as BCAAdapter.PabeWrapperException;
                if (pabeException != null)
                {
                    logger.Error("LocalOperationsManager::IsBCAServiceReady is a PabeWrapperException ERROR: " + pabeException.GetError() + " " + pabeException.Message);
                }

                // Only a PabeWrapperException that reports a restart is required triggers
                // recovery; any other exception leaves the result false.
                if (pabeException != null && pabeException.IsThisARestartRequiredException())
                {
                    logger.Debug("LocalOperationsManager::IsBCAServiceReady BCA is not ready. Restarting if needed and recovering TK Service. Error Details: " + ex.Message);
                    try
                    {
                        // Reset is followed by RecoverFromReset, and after recovery only a
                        // non-null provider is required, without repeating the liveness check.
                        McBioBCAService.GetInstance().Reset();
                        McBioBCAService.RecoverFromReset();
                        if (McBioBCAService.GetInstance().BCAFaceProvider != null)
                        {
                            logger.Debug("LocalOperationsManager::IsBCAServiceReady BCA recovered succesfully");
                            result = true;
                        }
                        else
                        {
                            string message = "IsBCAReady returns false. Error Details: " + ex.Message;
                            logger.Error(message);
                        }
                    }
                    catch (Exception ex2)
                    {
                        string message = "IsBCAReady error second time fails. Error Details: " + ex2.Message;
                        logger.Error(message);
                    }
                }
                else
                {
                    logger.Error("LocalOperationsManager::IsBCAServiceReady: Exception is NOT a PabeWrapperException. Message: " + ex.Message);
                }

            }
            return result;
        }
    }
}
