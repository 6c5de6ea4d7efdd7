/*
 * Fetches the cached device ID once per command instance and remembers success, so later calls can
 * skip the lookup. Execute reads the ID from CSPDeviceIDCachedManager under a lock shared by every
 * instance. On success it stores the value and sets the ready flag. On an empty result or an
 * exception it reports the error locally and remotely and returns false. IsReady exposes the flag,
 * and Retry runs Execute only while the flag is still false.
 */
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using System;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class GetCSPDeviceIDCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Static, so Execute calls on different instances are serialized against each other, not
        /// just calls on the same instance.
        /// </summary>
        private static readonly object _commandLocker = new object();

        private string _deviceIDInfo = string.Empty;

        /// <summary>
        /// Set only after a successful lookup and never cleared, so once true, Execute and Retry
        /// stop querying the cache.
        /// </summary>
        private bool _isDeviceIDInformationReady;

        public GetCSPDeviceIDCommand()
        {
        }

        public override bool Execute()
        {
            logger.Debug("GetTKDeviceIDCommand command EXECUTION");

            bool commandExecuted = false;

            lock (_commandLocker)
            {
                logger.Debug("GetTKDeviceIDCommand after locker");

                try
                {
                    // When the flag is already true this branch is skipped and commandExecuted
                    // stays false, so a second Execute returns false even though the ID is held;
                    // IsReady or Retry report readiness instead.
                    if (!_isDeviceIDInformationReady)
                    {
                        logger.Debug("GetTKDeviceIDCommand !this._isDeviceIDInformationReady");

                        string workingDeviceID = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();

                        // Null and empty both count as failure, and the flag stays false so a
                        // later Retry queries the cache again.
                        if (!string.IsNullOrEmpty(workingDeviceID))
                        {
                            logger.Debug("GetTKDeviceIDCommand !string.IsNullOrEmpty(workingDeviceID)");

                            this._deviceIDInfo = workingDeviceID;
                            this._isDeviceIDInformationReady = true;
                            commandExecuted = true;
                            logger.Info("GetTKDeviceIDCommand::Execute. GetTKDeviceIDCommand executed successfully");
                        }
                        else
                        {
                            string commandError = "GetTKDeviceIDCommand::Execute. There was a problem retrieving DeviceID information.";
                            ReportLogHelper reportLogHelper = new ReportLogHelper();
                            reportLogHelper.LogData(string.Empty, commandError, "Execute", string.Empty, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);
                            logger.Error(commandError);
                        }

                    }
                    else
                    {
                        logger.Info("GetTKDeviceIDCommand::Execute. GetBCATokenCommand is ready. Not necessary to execute");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the lookup is reported and swallowed; the method returns
                    // false and the ready flag keeps its earlier value.
                    string excError = "GetTKDeviceIDCommand::Execute ERROR: " + ErrorHelper.GetMessageByException(ex);

                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData(string.Empty, excError, "GetTKDeviceIDCommand - Execute", ex.StackTrace, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(excError);
                }
            }

            logger.Debug("GetTKDeviceIDCommand leaving ret: " + commandExecuted);
            return commandExecuted;
        }

        public bool IsReady()
        {
            return _isDeviceIDInformationReady;
        }

        /// <summary>
        /// Returns the flag rather than Execute's result, so it is true both when this call
        /// succeeded and when an earlier call had.
        /// </summary>
        public bool Retry()
        {
            if (!this._isDeviceIDInformationReady)
            {
                bool commandExecuted = Execute();
                if (!commandExecuted)
                {
                    logger.Info("GetCSPDeviceIDCommand::Retry. Command Retry was performed but it was not successful");
                }
            }

            return this._isDeviceIDInformationReady;
        }
    }
}
