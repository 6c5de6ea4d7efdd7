/*
 * Dispatches a retry request for local or remote operations. A local retry does nothing and
 * reports success. A remote retry restarts token acquisition only when remote operations are not
 * ready and cloud connectivity is available.
 */
using System.Collections.Generic;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;


namespace ZenleRen.YAP.Service.Core
{
    class RetryOperationsManager
    {
        private static ServiceLogger _logger = new ServiceLogger();

        public static bool PerformRetry(OperationManager opManager)
        {
            _logger.Debug("PerformRetry - constructor called - Operation is: " + opManager.ToString());

            // The map is rebuilt on each call; an OperationManager value without an entry makes
            // the indexer throw KeyNotFoundException.
            Dictionary<OperationManager, System.Func<bool>> retryLogicOptions = new Dictionary<OperationManager, System.Func<bool>>
            {
                {OperationManager.LOCAL_OPERATIONS , () => { return PerformLocalRetry(); }},
                {OperationManager.REMOTE_OPERATIONS , () => { return PerformRemoteRetry(); }}
            };

            return retryLogicOptions[opManager]();
        }

        private static bool PerformRemoteRetry()
        {
           _logger.Debug("PerformRemoteRetry ASYNC - START");

            RetryOperationsManager op = new RetryOperationsManager();
            op.retryRemoteOperationsIfNeeded();   
            
            _logger.Debug("PerformRemoteRetry ASYNC - END");

            // Returns true whatever the retry did; the result of ReStartSync is not passed back.
            return true;
        }

        /// <summary>
        /// Both conditions must hold; because &amp;&amp; short-circuits, connectivity is checked
        /// only when remote operations are not ready.
        /// </summary>
        public void retryRemoteOperationsIfNeeded()
        {
            _logger.Debug("PerformRetry - RetryRemoteOperationsIfNeeded");

            //Here we identify remote operation is not okay
            if (!RemoteOperationsManager.Instance.IsReadyForOperations() && McBioWebHelpers.IsZenlerenYAPCloudConnectivityAvailable())
            {
                _logger.Debug("McBioWebHelpers.IsZenlerenYAPCloudConnectivityAvailable: True");
                _logger.Debug("RetryOperationManager: Try Remote Operation...");

                RemoteOperationsManager.Instance.ReStartSync();
            }
            else
            {
                _logger.Debug("McBioWebHelpers.IsZenlerenYAPCloudConnectivityAvailable: False");
            }            
        }       

        private static bool PerformLocalRetry()
        {
            return true;
        }        
    }
}
