/*
 * Runs one cloud sync operation for a client: enrollment, login, OTP resync or a switch to the
 * backup token, selected by the SyncOperation passed to the constructor. For enrollment,
 * PostToCloud picks a strategy: the OAuth transaction id when one is given, otherwise the cached
 * device id. The chosen nested AbstractSync builds the request, posts it as JSON to the users-sync
 * URL and deserializes the reply. The same strategy then writes the returned profiles and
 * subscriptions to the local database and stores any global settings as default-profile local
 * settings. Both strategies are registered in the constructor and keep a reference back to the
 * command, which lets the OAuth flow push face templates through SetTemplate.
 */
using BCAAdapter;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Common.URIs;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class SyncCommand : AbstractCommand
    { 
        /// <summary>
        /// Static, so one logger is shared by every instance; the nested strategy classes log
        /// through it as well.
        /// </summary>
        private static ServiceLogger _logger = new ServiceLogger();
        /// <summary>
        /// Strategy table keyed by sync type, filled once by BuildSyncTypes; PostToCloud reads it
        /// to choose between the OAuth and device-id flows.
        /// </summary>
        private Dictionary<SyncTypes, AbstractSync> _syncTypes = new Dictionary<SyncTypes, AbstractSync>();

        private string _oAuthTransId;
        private SyncOperation _operation;
        private string _email;
        private CloudAction _cloudAction;

        /// <summary>
        /// Enroll passes this as the culture argument to PostToCloud; only the OAuth strategy
        /// copies it into the request.
        /// </summary>
        private string _culture;

        /// <summary>
        /// The action defaults to CLOUD_NONE, which leaves spoofing mode untouched in Execute. A
        /// blank oAuthTransId sends enrollment down the device-id flow, and email is used only by
        /// the background date update started in Login.
        /// </summary>
        internal SyncCommand(int clientId, string oAuthTransId, SyncOperation operation, string email, CloudAction action = CloudAction.CLOUD_NONE) : base(clientId)
        {
            _oAuthTransId = oAuthTransId;
            _operation = operation;
            _email = email;
            _cloudAction = action;

            // Strategies must be registered before any call to PostToCloud; Dictionary.Add throws
            // on a duplicate key, so each sync type is registered exactly once per command.
            BuildSyncTypes();
        }

        private void BuildSyncTypes()
        {
            _syncTypes.Add(SyncTypes.OAuthTransId, new SyncOauthTransId(this));
            _syncTypes.Add(SyncTypes.DeviceId, new SyncDeviceId(this));
        }

        /// <summary>
        /// Base of one sync strategy. ProcessCloudPost builds the request through the subclass's
        /// PopulateRequest and posts it. Callers then pass the response to NewOrUpdateDB and
        /// afterwards to NewOrUpdateSubscriptionDB.
        /// </summary>
        internal abstract class AbstractSync
        {
            protected SyncCommand _syncCommand;

            public AbstractSync(SyncCommand syncCommand)
            {
                _syncCommand = syncCommand;
            }

            /// <summary>
            /// Supplies the reference id for report logs; it stays null when the response or its
            /// ResponseResult is missing, for example after ProcessCloudPost returned null.
            /// </summary>
            protected string GetReferenceId(SyncResponse syncResponse)
            {
                string referenceId = null;
                if (syncResponse != null && syncResponse.ResponseResult != null)
                {
                    referenceId = syncResponse.ResponseResult.TransactionId;
                }
                return referenceId;
            }

            public abstract bool NewOrUpdateDB(SyncResponse syncResponse, string arg0);

            public abstract bool NewOrUpdateSubscriptionDB(SyncResponse syncResponse, string arg0);

            /// <summary>
            /// arg0 is the sync key chosen by PostToCloud (an OAuth transaction id or a device id)
            /// and arg1 is the culture. The request is built before the URL check so that it can be
            /// attached to the error report.
            /// </summary>
            public SyncResponse ProcessCloudPost(string arg0, string arg1)
            {
                SyncRequest syncRequest = PopulateRequest(arg0, arg1);
                
                var remoteUri = McBioDeviceIDHelpers.GetUsersSyncUrl();

                // With no sync URL, the error is reported remotely and null is returned without
                // posting. The DB methods then receive a null response and take their failure
                // branches.
                if (string.IsNullOrEmpty(remoteUri))
                {
                    var reportObject = new Common.ReportLogHelper();
                    reportObject.LogData(null, "UsersSync: Users Sync URL is Empty", "PostToCloud", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.REMOTE, syncRequest, null);
                    remoteUri = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_USERS_SYNC) ?? "";
                    return null;
                }

                // The request is serialized with JavaScriptSerializer and the raw response body is
                // deserialized straight into SyncResponse. Exceptions from the post or from
                // parsing propagate to the caller, where Enroll and UsersSync catch them.
                JavaScriptSerializer js = new JavaScriptSerializer();
                var jsonData = js.Serialize(syncRequest);
                var httpResults = McBioWebHelpers.YapCloudPost(remoteUri, jsonData, "");
                var syncResponse = js.Deserialize<SyncResponse>(httpResults.getResponse());

                return syncResponse;
            }

            public abstract SyncRequest PopulateRequest(string arg0, string arg1);

            /// <summary>
            /// Each key/value pair becomes a local setting on the "**DEFAULT**" profile, marked
            /// supported and displayed, and is saved through its own SetLocalSettingsCommand. A
            /// null or empty dictionary is only logged. The response itself must not be null,
            /// because it is dereferenced directly.
            /// </summary>
            protected void UpdateGlobalSettings(SyncResponse syncResponse)
            {
                if (syncResponse.GlobalSetting != null && syncResponse.GlobalSetting.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kvp in syncResponse.GlobalSetting)
                    {
                        YAPLocalSetting localSetting = new YAPLocalSetting()
                        {
                            ID = kvp.Key,
                            Value = kvp.Value,
                            Supported = "true",
                            Display = "true",
                            Profile_id = "**DEFAULT**"
                        };
                        SetLocalSettingsCommand setLocalSettingsCommand = new SetLocalSettingsCommand(localSetting, localSetting.ID);
                        setLocalSettingsCommand.Execute();
                    }
                }
                else
                {
                    _logger.Info("UsersSync: No GlobalSettingsToUpdate");
                }
            }
        }

        /// <summary>
        /// Strategy used when an OAuth transaction id is present. It attaches the face template and
        /// certificate registered locally under that id to each returned profile.
        /// </summary>
        internal class SyncOauthTransId : AbstractSync
        {
            public SyncOauthTransId(SyncCommand syncCommand) : base(syncCommand)
            {
            }
            
            /// <summary>
            /// Blank values are only logged at debug level; the request is still built with them as
            /// given.
            /// </summary>
            public override SyncRequest PopulateRequest(string oAuthTransId, string culture)
            {
                _logger.Info($"PostToCloud flow in case of Sync by oAuthTransId - oAuthTransId:{oAuthTransId} culture:{culture}");

                if (string.IsNullOrWhiteSpace(oAuthTransId))
                {
                    _logger.Debug("ProfileSync: oAuthTransId is null");
                }

                if (string.IsNullOrWhiteSpace(culture))
                {
                    _logger.Debug("ProfileSync: culture is null");
                }

                string provisionId = string.Empty;
                string provisionSubUrl = string.Empty;
                // A subscription key is added only when both the provision id and the subscription
                // URL are non-empty. For example, if GetProvisionInfo returns null, both stay
                // empty and SubKeyType remains None.
                AppInfoResponse appInfoResponse = CSPDeviceIDCachedManager.Instance.GetProvisionInfo();
                if (appInfoResponse != null)
                {
                    provisionId = appInfoResponse.ProvisionId;
                    provisionSubUrl = McBioDeviceIDHelpers.GetProvisionSubscriptionURL();
                }

                SyncRequest syncRequest = new SyncRequest();
                syncRequest.OAuthTransId = oAuthTransId;
                syncRequest.SyncType = SyncTypes.OAuthTransId;
                syncRequest.SubKeyType = SubKeyTypes.None;
                if (!String.IsNullOrEmpty(provisionId) && !String.IsNullOrEmpty(provisionSubUrl))
                {
                    syncRequest.SubKeyType = SubKeyTypes.EbizProvisionId;
                    syncRequest.SubSyncUrl = provisionSubUrl;
                    syncRequest.SubKey = provisionId;

                }

                // Affiliate id, culture and the fixed PC/Windows device identity are set on every
                // OAuth request.
                syncRequest.affiliateId = SettingsHelper.GetAffId();
                syncRequest.Culture = culture;
                syncRequest.DeviceType = DeviceTypes.PC;
                syncRequest.DevicePlatformType = DevicePlatform.Windows;

                return syncRequest;
            }

            /// <summary>
            /// Proceeds only when the response reports success and carries at least one profile.
            /// Each profile is stamped with the current Windows user and with the face template and
            /// certificate registered under the transaction id, then written to the database as a
            /// one-item list.
            /// </summary>
            public override bool NewOrUpdateDB(SyncResponse syncResponse, string oAuthTransId)
            {
                _logger.Info($"NewOrUpdateDB - CreateNewRemoteUser flow in case of Sync by OAuthTransId");
                
                bool bReturn = false;
                if (syncResponse != null && syncResponse.ResponseResult != null &&syncResponse.ResponseResult.IsSuccess &&
                    syncResponse.Profiles != null && syncResponse.Profiles.Count > 0)
                {
                    foreach (RemoteUserInfo userInfo in syncResponse.Profiles)
                    {
                        userInfo.WindowsUser = McBioCloudAPIsHelpers.GetWuser();
                        userInfo.Template = TemplateRegister.GetFaceTemplateById(oAuthTransId);
                        FaceCert faceCert = FaceRegister.GetFaceTemplateById(oAuthTransId);
                        if (faceCert != null)
                        {
                            userInfo.FaceCertificateRawData = faceCert.CertificateRawData;
                            userInfo.FacePrivateKey = faceCert.PrivateKey;
                        }

                        List<RemoteUserInfo> remoteUserInfos = new List<RemoteUserInfo>();
                        remoteUserInfos.Add(userInfo);
                        // bReturn is overwritten on each pass, so the result reflects only the
                        // last profile's write. For example, with two profiles where the first
                        // write fails and the second succeeds, the result is true.
                        bReturn = McBioDBService.GetDefaultDAO("").AddUpdateRemoteUsers(remoteUserInfos);
                        // After the write, the face registration under this id is unregistered and
                        // the template is handed to SetTemplate, which ignores a null template.
                        FaceRegister.Unregister(oAuthTransId);
                        _syncCommand.SetTemplate(userInfo.Template);
                    }

                    // Global settings are applied whenever the response succeeded with profiles,
                    // whatever the database result was.
                    UpdateGlobalSettings(syncResponse);

                    if (!bReturn)
                    {
                        _logger.Error("ProfileSync: oAuthTransId is null");
                        var reportObject = new Common.ReportLogHelper();
                        reportObject.LogData(GetReferenceId(syncResponse), "ProfileSync: Failure from RemoteUserSync DB", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                    }
                    else
                    {
                        // The session is activated only when the last profile write succeeded.
                        var session = ActiveSessionManager.Instance();
                        session.ActivateSession();
                    }
                }
                else
                {
                    var reportObject = new Common.ReportLogHelper();
                    reportObject.LogData(GetReferenceId(syncResponse), "ProfileSync: Failure from SyncResponse", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                }
                return bReturn;
            }

            /// <summary>
            /// Three outcomes: a successful response with subscriptions is written to the database;
            /// a successful response with null Subscriptions is logged as information; anything
            /// else, including a null response or an empty list, is reported as an error. The
            /// method returns true only when the database write succeeded.
            /// </summary>
            public override bool NewOrUpdateSubscriptionDB(SyncResponse syncResponse, string oAuthTransId)
            {
                _logger.Info($"NewOrUpdateSubscriptionDB - CreateNewUserSubscription flow in case of Sync");
                bool bReturn = false;
                if (syncResponse != null && syncResponse.ResponseResult != null &&
                    syncResponse.ResponseResult.IsSuccess && syncResponse.Subscriptions != null && syncResponse.Subscriptions.Count > 0)
                {
                    bReturn = McBioDBService.GetDefaultDAO("").AddUpdateUserSubscriptions(syncResponse.Subscriptions);
                    if (!bReturn)
                    {
                        _logger.Error("ProfileSync: Failure from UserSubscriptions DB");
                        var reportObject = new ReportLogHelper();
                        reportObject.LogData(GetReferenceId(syncResponse), "ProfileSync: Failure from UserSubscriptions DB", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                    }

                }
                else if (syncResponse != null && syncResponse.ResponseResult != null &&
                    syncResponse.ResponseResult.IsSuccess && syncResponse.Subscriptions == null)
                {
                    var reportObject = new ReportLogHelper();
                    reportObject.LogData(GetReferenceId(syncResponse), "UsersSync: No Subscriptions available", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_INFORMATION, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                }
                else
                {
                    var reportObject = new ReportLogHelper();
                    reportObject.LogData(GetReferenceId(syncResponse), "ProfileSync: Failure from SyncResponse", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                }

                return bReturn;
            }
        }


        /// <summary>
        /// Strategy used when no OAuth transaction id is given. It identifies the machine by the
        /// cached device id and ignores both string arguments.
        /// </summary>
        internal class SyncDeviceId : AbstractSync
        {
            public SyncDeviceId(SyncCommand syncCommand) : base(syncCommand)
            {
            }

            /// <summary>
            /// Unlike the OAuth request, this one carries no culture or device type; only the
            /// device id, the sync type, the optional provision subscription and the affiliate id
            /// are set.
            /// </summary>
            public override SyncRequest PopulateRequest(string arg0, string arg1)
            {
                _logger.Info("PostToCloud flow in case of Sync by DeviceId");

                string provisionId = string.Empty;
                string provisionSubUrl = string.Empty;
                AppInfoResponse appInfoResponse = CSPDeviceIDCachedManager.Instance.GetProvisionInfo();
                if (appInfoResponse != null)
                {
                    provisionId = appInfoResponse.ProvisionId;
                    provisionSubUrl = McBioDeviceIDHelpers.GetProvisionSubscriptionURL();
                }

                string tkDeviceId = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
                SyncRequest syncRequest = new SyncRequest();
                syncRequest.DeviceId = tkDeviceId;
                syncRequest.SyncType = SyncTypes.DeviceId;
                syncRequest.SubKeyType = SubKeyTypes.None;
                if (!String.IsNullOrEmpty(provisionId) && !String.IsNullOrEmpty(provisionSubUrl))
                {
                    syncRequest.SubKeyType = SubKeyTypes.EbizProvisionId;
                    syncRequest.SubSyncUrl = provisionSubUrl;
                    syncRequest.SubKey = provisionId;

                }
                syncRequest.affiliateId = SettingsHelper.GetAffId();
                return syncRequest;
            }

            /// <summary>
            /// For a successful response, it updates profiles first and then global settings. Any
            /// other response, including null, is reported as an error.
            /// </summary>
            public override bool NewOrUpdateDB(SyncResponse syncResponse, string arg0)
            {
                _logger.Info("NewOrUpdateDB - AddUpdateRemoteUsers flow in case of Sync by DeviceId");

                bool bReturn = false;
                CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
                if (syncResponse != null && syncResponse.ResponseResult != null && syncResponse.ResponseResult.IsSuccess)
                {
                    UpdateRemoteProfiles(syncResponse);
                    UpdateGlobalSettings(syncResponse);
                }
                else
                {
                    var reportObject = new Common.ReportLogHelper();
                    reportObject.LogData(GetReferenceId(syncResponse), "UsersSync: Failure from SyncResponse", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                }

                return bReturn;
            }

            /// <summary>
            /// A non-empty profile list is written in one call. On success the session is activated
            /// and the Windows users cache is refreshed. An empty list is reported at error level,
            /// and a null list does nothing.
            /// </summary>
            private void UpdateRemoteProfiles(SyncResponse syncResponse)
            {
                if (syncResponse.Profiles != null && syncResponse.Profiles.Count > 0)
                {
                    if (UpdateRemoteUsers(syncResponse.Profiles))
                    {
                        var session = ActiveSessionManager.Instance();
                        session.ActivateSession();
                        UsersManager.UpdateWindowsUsersCache();
                    }
                    else
                    {
                        _logger.Error("UsersSync: Sync Profiles failed");
                        var reportObject = new ReportLogHelper();
                        reportObject.LogData(GetReferenceId(syncResponse), "UsersSync: Failure from RemoteUserSync DB", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                    }
                }
                else if (syncResponse.Profiles != null && syncResponse.Profiles.Count == 0)
                {
                    var reportObject = new ReportLogHelper();
                    reportObject.LogData(GetReferenceId(syncResponse), "UsersSync: No Profiles available", "enroll", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                }
            }

            /// <summary>
            /// Mirrors the OAuth version, except that here an empty subscription list is logged as
            /// information and a null list falls into the error branch. It returns true only when
            /// the database write succeeded.
            /// </summary>
            public override bool NewOrUpdateSubscriptionDB(SyncResponse syncResponse, string arg0)
            {
                _logger.Info($"NewOrUpdateSubscriptionDB - AddUpdate Subscription Info flow in case of Sync");
                bool bReturn = false;
                if (syncResponse != null && syncResponse.ResponseResult != null &&
                    syncResponse.ResponseResult.IsSuccess && syncResponse.Subscriptions != null && syncResponse.Subscriptions.Count > 0)
                {
                    bReturn = McBioDBService.GetDefaultDAO("").AddUpdateUserSubscriptions(syncResponse.Subscriptions);
                    if (!bReturn)
                    {
                        _logger.Error("UsersSync: Failure from UserSubscriptionsSync DB");
                        var reportObject = new ReportLogHelper();
                        reportObject.LogData(GetReferenceId(syncResponse), "UsersSync: Failure from UserSubscriptionsSync DB", "UsersSync", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                    }

                }
                else if (syncResponse != null && syncResponse.ResponseResult != null &&
                    syncResponse.ResponseResult.IsSuccess && syncResponse.Subscriptions != null && syncResponse.Subscriptions.Count == 0)
                {
                    var reportObject = new ReportLogHelper();
                    reportObject.LogData(GetReferenceId(syncResponse), "UsersSync: No Subscriptions available", "UsersSync", String.Empty, LogDataSeverity.LOG_SEVERITY_INFORMATION, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                }
                else
                {
                    var reportObject = new ReportLogHelper();
                    reportObject.LogData(GetReferenceId(syncResponse), "UsersSync: Failure from UserSubscriptionsSync DB", "UsersSync", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, syncResponse);
                }

                return bReturn;
            }

            /// <summary>
            /// Writes the whole profile list in one DAO call, unlike the OAuth flow, which writes
            /// one profile at a time.
            /// </summary>
            private bool UpdateRemoteUsers(IList<RemoteUserInfo> usersInfo)
            {
                return McBioDBService.GetDefaultDAO("").AddUpdateRemoteUsers(usersInfo);
            }
        }

        /// <summary>
        /// Posts to the cloud, then stores profiles and then subscriptions. Only the profile result
        /// is returned; the subscription result is discarded. Any exception is reported remotely
        /// and the method returns false.
        /// </summary>
        private bool Enroll()
        {
            _logger.Info($"SyncCommand::Enroll");

            bool success = false;
            try
            {
                AbstractSync syncOperation = null;
                SyncResponse postResults = PostToCloud(this._oAuthTransId, out syncOperation, this._culture); 

                // syncOperation is never null here, because the constructor registers both sync
                // types that PostToCloud can look up.
                success = syncOperation.NewOrUpdateDB(postResults, this._oAuthTransId);
                syncOperation.NewOrUpdateSubscriptionDB(postResults, this._oAuthTransId);
            }
            catch (Exception ex)
            {
                string message = $"SyncCommand::Enroll ERROR " + ex.Message;
                var reportObject = new ReportLogHelper();
                reportObject.LogData(null, message, "Enroll", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.REMOTE, null, null);
                _logger.Error(message); ;
            }

            return success;
        }

        /// <summary>
        /// Starts the last-used date update in the background and activates the session without
        /// waiting for it. It always returns true.
        /// </summary>
        private bool Login()
        {
            _logger.Info($"SyncOperation: LOGIN");

            // The task runs on the default thread-pool scheduler. updateRemoteUserDate catches its
            // own exceptions, so failures only reach the logs.
            Task.Factory.StartNew(new Action(updateRemoteUserDate), CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);

            var session = ActiveSessionManager.Instance();
            session.ActivateSession();

            return true;
        }

        /// <summary>
        /// Sends a single template to the biometric service. A null template is ignored.
        /// PabeWrapperException is only a warning, since per its message an existing template is
        /// not an error. Other exceptions are reported remotely. Nothing is rethrown.
        /// </summary>
        private void SetTemplate(FaceTemplate template)
        {
            if (template == null)
            {
                return;
            }

            List<FaceTemplate> templates = new List<FaceTemplate>();
            templates.Add(template);

            try
            {
                McBioBCAService.GetInstance().SetTemplates(templates);
            }
            catch (PabeWrapperException ex)
            {
                _logger.Warn($"SyncCommand::SetTemplate BCA EXCEPTION (If template already exists, this isn't an error: Not thrown) " + ex.Message);
            }
            catch (Exception ex)
            {
                string message = $"SyncCommand::SetTemplate EXCEPTION " + ex.Message;
                var reportObject = new ReportLogHelper();
                reportObject.LogData(null, message, "SetTemplate", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.REMOTE, null, null);
                _logger.Error(message);
            }
        }

        /// <summary>
        /// Finds the first stored remote user whose email matches _email, compared
        /// case-insensitively under the invariant culture, updates that user's date by Id, then
        /// stops searching. A blank email does nothing.
        /// </summary>
        private void updateRemoteUserDate()
        {
            if (!string.IsNullOrWhiteSpace(this._email))
            {
                try
                {
                    List<RemoteUserInfo> infos = McBioDBService.GetDefaultDAO("").GetRemoteUsers();
                    if(infos !=  null)
                    {
                        foreach (RemoteUserInfo info in infos)
                        {
                            if (!string.IsNullOrEmpty(info.Email) && info.Email.Equals(this._email, StringComparison.InvariantCultureIgnoreCase))
                            {
                                bool flag = McBioDBService.GetDefaultDAO("").UpdateRemoteUsersDateByID(info.Id);
                                if (!flag)
                                {
                                    _logger.Error("UpdateRemoteUsersDate Failure");
                                }
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string message = $"UpdateRemoteUsersDate Exception: " + ex.Message;
                    var reportObject = new ReportLogHelper();
                    reportObject.LogData(null, message, "updateRemoteUserDate", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.REMOTE, null, null);
                    _logger.Error(message);
                }
            }
        }

        /// <summary>
        /// Maps each operation to its handler. An operation missing from the map makes the indexer
        /// throw KeyNotFoundException. Spoofing-mode removal runs before every operation.
        /// </summary>
        public override bool Execute()
        { 
            Dictionary<SyncOperation, Func<bool>> dictionary = new Dictionary<SyncOperation, Func<bool>>()
            {
                { SyncOperation.ENROLL, () => Enroll() },
                { SyncOperation.LOGIN, () => Login() },
                { SyncOperation.RESET_OTP, () => ResetOtp() },
                { SyncOperation.SWITCH_TO_SW, () => SwitchToBackupTokenT() }
            };

            RemoveSpoofingWebModeIfApply();

            return dictionary[_operation]();
        }

        /// <summary>
        /// Acts only for cloud authenticate or enrollment actions. A failure is logged and
        /// reported, and Execute still runs the operation afterwards.
        /// </summary>
        private void RemoveSpoofingWebModeIfApply()
        {
            if (_cloudAction == CloudAction.CLOUD_AUTHENTICATE ||
                    _cloudAction == CloudAction.CLOUD_ENROLLMENT)
            {
                try
                {
                    McBioBCAService.GetInstance().DisableSpoofingModeForWeb();
                    _logger.Info($"SyncCommand::RemoveSpoofingWebModeIfApply removed Spoofing Web Mode");
                }
                catch (Exception ex)
                {
                    string message = $"SyncCommand::RemoveSpoofingWebModeIfApply ERROR: " + ex.Message;
                    var reportObject = new ReportLogHelper();
                    reportObject.LogData(null, message, "RemoveSpoofingWebModeIfApply", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.REMOTE, null, null);
                    _logger.Error(message); 
                }

            }

        }

        /// <summary>
        /// A null or whitespace oAuthTransId selects the device-id flow, with the cached device id
        /// as key; otherwise the OAuth flow is used with that id. If the type is not registered,
        /// both the response and the out strategy are null.
        /// </summary>
        public SyncResponse PostToCloud(string oAuthTransId, out AbstractSync syncOperation, string culture)
        {
            SyncTypes syncType = SyncTypes.OAuthTransId;
            string syncKey = oAuthTransId;
            if (string.IsNullOrWhiteSpace(oAuthTransId))
            {
                _logger.Info("PostToCloud - oAuthTransId is empty - SyncByDeviceID Flow");
                syncType = SyncTypes.DeviceId;
                syncKey = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
            }
            else
            {
                _logger.Info("PostToCloud - oAuthTransId isn't empty - SyncOAuthTransId Flow");
            }

            SyncResponse syncResponse = null;
            bool found = _syncTypes.TryGetValue(syncType, out syncOperation);
            if (!found)
            {
                return syncResponse;
            }

            return syncOperation.ProcessCloudPost(syncKey, culture);
        }

        /// <summary>
        /// Resyncs the OTP token for the stored transaction id. It always returns true, and
        /// exceptions propagate to the caller of Execute.
        /// </summary>
        private bool ResetOtp()
        {
            _logger.Info($"SyncOperation: RESET_OTP");

            McBioBCAService.GetInstance().ResyncOTPToken(_oAuthTransId);

            return true;
        }

        /// <summary>
        /// Switches to the backup token. It always returns true, and exceptions propagate to the
        /// caller of Execute.
        /// </summary>
        private bool SwitchToBackupTokenT()
        {
            _logger.Info($"SyncOperation: SWITCH_TO_SW");

            McBioBCAService.GetInstance().SwitchToBackupTokenT();

            return true;
        }
    }
}
