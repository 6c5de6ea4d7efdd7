/*
 * Runs a device-id sync of remote users and subscriptions by reusing SyncCommand's device-id flow.
 * A temporary SyncCommand with no OAuth id makes PostToCloud pick that strategy, which then stores
 * profiles and subscriptions locally.
 */
using ZenleRen.YAP.Service.BaseObjects;
using System;
using System.Web.Script.Serialization;
using BCAAdapter;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Data;
using System.Globalization;
using ZenleRen.YAP.Service.Common.URIs;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class SyncUsersCommand : AbstractCommand
    {
        private static ServiceLogger _logger = new ServiceLogger();

        private string _deviceId;
        private string _culture;
        
        internal SyncUsersCommand(int registrationId, string args, string culture) : this(registrationId, args)
        {
            _culture = culture;
        }
        /// <summary>
        /// A blank cached device id is only reported; construction continues. This overload leaves
        /// _culture null, which the device-id request ignores anyway.
        /// </summary>
        internal SyncUsersCommand(int registrationId, string args) : base(registrationId)
        {

            _deviceId = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();

            if (String.IsNullOrWhiteSpace(_deviceId))
            {
                _logger.Error("UsersSync: deviceId is null");
                var reportObject = new Common.ReportLogHelper();
                reportObject.LogData(null, "UsersSync: deviceID is null", "SyncDevice", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.REMOTE, null, null);
            }

        }

        public bool UsersSync()
        {
            _logger.Info($"SyncDevice::Sync Device - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture));

            bool success = false;
            // This request is never posted; it only accompanies the exception report.
            SyncRequest syncRequest = new SyncRequest();
            syncRequest.DeviceId = _deviceId;
            syncRequest.SyncType = SyncTypes.DeviceId;

            try
            {
                SyncCommand.AbstractSync syncOperation = null;
                // The null OAuth id forces the device-id flow and the default action leaves
                // spoofing mode alone. ENROLL has no effect here, because Execute is never called.
                SyncCommand syncCommand = new SyncCommand(ClientId, null, SyncOperation.ENROLL, null);
                var  postResults = syncCommand.PostToCloud(null, out syncOperation, this._culture);

                SyncResponse syncResponse = postResults as SyncResponse;
                if(syncOperation != null)
                {
                    success = syncOperation.NewOrUpdateDB(syncResponse, null);
                }

                // success is overwritten here, so the return value reflects only the subscription
                // write.
                if (syncOperation != null)
                {
                    success = syncOperation.NewOrUpdateSubscriptionDB(syncResponse, null);
                }
              
            }
            catch (Exception ex)
            {
                _logger.Error("SyncCommand::UsersSync ERROR " + ex.Message);
                var reportObject = new ReportLogHelper();
                reportObject.LogData(null, ex.Message, "usersSync", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.REMOTE, syncRequest, null);
            }

            return success;
        }

        public override bool Execute()
        {
            return UsersSync();
        }
    }
}
