/*
 * Fetches the BCA token through the McBioBCAService singleton and reports whether the provisioning
 * results it returned pass McBioDeviceIDHelpers validation. On success it also reads the cached
 * device ID from CSPDeviceIDCachedManager before returning true. An invalid result or any
 * exception is written both to the service logger and, through ReportLogHelper, to local and
 * remote error logs, and Execute then returns false instead of throwing.
 */
using System;

using ZenleRen.YAP.Service.Common;

using System.ServiceModel;



using ZenleRen.YAP.Service.ServiceCallbacks;


using BCAAdapter;

using ZenleRen.YAP.Service;

using ZenleRen.YAP.Service.Core;

using ZenleRen.YAP.Service.BaseObjects;

using ZenleRen.YAP.Service.Data;

using System.Diagnostics;




using System.Security.Cryptography.X509Certificates;

using System.Security.Cryptography;

using ZenleRen.YAP.Service.RPC;

using Microsoft.Win32;



namespace ZenleRen.YAP.Service.ServiceCommands

{
    /// <summary>
    /// class Get BCA Token command
    /// </summary>
    internal class GetBCATokenCommand : AbstractCommand
    {

        /// <summary>
        /// Static, so one logger is shared by every instance of this command.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();



        /// <summary>

        /// Changed method 'execute' for Get BCA Token command.

        /// </summary>

        /// <returns>bool</returns>

        public override bool Execute()

        {



            McBioBCAService bca = null;
            logger.Debug("GetBCATokenCommand command EXECUTION");
            // Starts false and is set true only after validation passes, so both the
            // invalid-result branch and the catch block return false.
            bool tokenRetrieved = false;


            try
            {

                logger.Info("GetBCATokenCommand::Execute. Reloading BCA Token data");
                bca = McBioBCAService.GetInstance();
                BCAProvisioningResults provisioningResults = bca.GetBCAToken();

                if (McBioDeviceIDHelpers.isValidProvisioningResults(provisioningResults))
                {
                    // This isn't really needed for anything, but if the ID device hasn't been saved together with the BCA token,
                    // then it needs to be saved at this point. Essentially this is a safety cache restore
                    CSPDeviceIDCachedManager deviceIDFetchThisResultIsIgnored = CSPDeviceIDCachedManager.Instance;

                    string deviceId = deviceIDFetchThisResultIsIgnored.GetCachedTKDeviceID();

                    tokenRetrieved = true;
                    logger.Info("GetBCATokenCommand::Execute. GetBCATokenCommand executed successfully");

                }

                else
                {
                    string errorMessage = "GetBCATokenCommand::Execute. There was a problem in getting valid BCA Token";

                    ReportLogHelper logHelper = new ReportLogHelper();
                    // Empty reference ID and stack trace, since no exception is involved; severity
                    // is error and the target sends the entry both locally and remotely.
                    logHelper.LogData(string.Empty, errorMessage, "Execute", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);

                    logger.Error(errorMessage);
                }

            }
            catch (Exception ex)
            {
                string errorMessage = "GetBCATokenCommand::Execute ERROR: " + ErrorHelper.GetMessageByException(ex);

                ReportLogHelper logHelper = new ReportLogHelper();
                // The exception is logged with its stack trace and swallowed, so callers see only
                // the false return value.
                logHelper.LogData(string.Empty, errorMessage, "GetBCATokenCommand - Execute", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);

                logger.Error(errorMessage);
            }

            return tokenRetrieved;

        }

    }
}
