/*
 * Matches a captured face against a locally stored template, remotely, or both, and reports the
 * outcome through the command's callback. Execute looks up the template stored for the request
 * email. When none exists and the operation is BOTH, it starts a hybrid enrollment. It then fills
 * a dispatch table keyed by HybridOperation and runs the entry for the requested operation. Local
 * matching goes through the shared BCA client, sets a ManualResetEvent on success and saves the
 * updated template on a background task. Remote mode only packages the request data, and a null
 * result makes Execute log an error and return false.
 */
using System;
using BCAAdapter;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Data.DTO;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceTargets;
using System.Threading;
using ZenleRen.YAP.Service.ServiceCallbacks;
using System.Threading.Tasks;
using System.Collections.Generic;
using CreateTemplateForHybridEnrollmentCallback = ZenleRen.YAP.Service.ServiceCallbacks.CreateTemplateForHybridEnrollmentCallback;

namespace ZenleRen.YAP.Service.ServiceCommands
{
   internal class TryMatchCommand : AbstractCommand
    {
        [NonSerialized]
        private static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Thrown by GetTemplateFromDBIfExists when no user is found for the email or the user has
        /// no template. GetOrCreateTemplate catches it to choose between hybrid enrollment and an
        /// error to the client.
        /// </summary>
        public class NotUserWithEmailJoinsTemplatesException : Exception
        {
            public NotUserWithEmailJoinsTemplatesException(string message) : base(message) { }
        }

        /// <summary>
        /// Native error codes from PabeWrapperException that IsSpoofingDetected treats as spoofing.
        /// Only the PASSIVE2 code is visible outside this class.
        /// </summary>
        const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE1_DETECTED = 5707;
        internal const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE2_DETECTED = 5708;
        const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE12_DETECTED = 5709;
        const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE3_DETECTED = 5710;

        private int _clientID;
        private LivenessType _livenessType;

        /// <summary>
        /// Shared client obtained from McBioBCAService.GetInstance in the constructor. LocalMatch
        /// sets its encoding and attestation flags before each match.
        /// </summary>
        private McBioBCAService _bcaClient; 

        private string _eMail;
        private string _requestContext;

        private HybridOperation _operation;

        private string _idToken;
        /// <summary>
        /// Both events come from the caller. The first is reset at the start of LocalMatch and
        /// RemoteOperation, and set on local success or at the end of RemoteOperation. The second
        /// is reset and set around hybrid enrollment.
        /// </summary>
        private ManualResetEvent _localMatchSuccessForHybridMatchEvent;
        private ManualResetEvent _CreateTemplateOccurredForHybridMatchEvent;

        /// <summary>
        /// Maps each HybridOperation to the flow to run. BuildOperations fills it only after the
        /// template lookup, because the LOCAL and BOTH entries capture that template.
        /// </summary>
        Dictionary<HybridOperation, Func<HybridMatchResults>> _hybridOperations = new Dictionary<HybridOperation, Func<HybridMatchResults>>();
        /// <summary>
        /// A null context leaves _eMail and _requestContext null, and those nulls then flow into
        /// the database lookup and into every HybridMatchResults.
        /// </summary>
        public TryMatchCommand(int clientID, ZenleRen.YAP.Service.ServiceCallbacks.ICallback callback, LivenessType livenessType, RemoteContext context, HybridOperation operation, ManualResetEvent LocalMatchSuccessForHybridMatchEvent, ManualResetEvent CreateTemplateOccurredForHybridMatchEvent, string idToken) : base(callback, clientID)
        {
            _clientID = clientID;
            _bcaClient = McBioBCAService.GetInstance();
            _livenessType = livenessType;
            _operation = operation;
            _localMatchSuccessForHybridMatchEvent = LocalMatchSuccessForHybridMatchEvent;
            _CreateTemplateOccurredForHybridMatchEvent = CreateTemplateOccurredForHybridMatchEvent;
            _idToken = idToken;
            if (context != null)
            {
                _eMail = context.Email;
                _requestContext = context.RequestContext;
            }

        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this can run only once per instance, and
        /// Execute can therefore be called only once per command.
        /// </summary>
        private void BuildOperations(FaceTemplate template)
        {
            _hybridOperations.Add(HybridOperation.LOCAL, () => { return LocalOperation(template); });
            _hybridOperations.Add(HybridOperation.REMOTE, () => { return RemoteOperation(); });
            _hybridOperations.Add(HybridOperation.BOTH, () => { return LocalRemoteOperation(template); });
        }

        /// <summary>
        /// Returns true only when a HybridMatchResults was produced and handed to callback.Invoke.
        /// Web spoof mode, a non-resilient template lookup, or a flow that returns null all end
        /// with an error log and false.
        /// </summary>
        public override Boolean Execute()
        {
            _logger.Debug("TryMatchCommand::Execute Start");
            HybridMatchResults hybridMatchResults = null;
            // The spoof-mode check comes before any database or BCA work. In that mode the client
            // gets feedback code 43 and no match is attempted.
            if (!McBioBCAService.GetInstance().IsSpoofingModeForWeb())
            {
                bool isResilent;
                FaceTemplate template;
                GetOrCreateTemplate(out isResilent, out template);

                BuildOperations(template);

                // isResilent is false only when the email has no template and the operation is not
                // BOTH. The client has then already received error 37, so no flow runs.
                if (isResilent)
                {
                    // Example: REMOTE invokes RemoteOperation, which ignores the template. LOCAL
                    // with a null template, left by a failed lookup, makes LocalMatch skip the BCA
                    // call, so the flow returns null.
                    hybridMatchResults = _hybridOperations[_operation].Invoke();
                }
            }
            else
            {
                _logger.Info("TryMatchCommand::Execute Web Spoof mode is enabled");
                callback.Error(CreateFeedback(ErrorSource.SERVICE, 43, ""));
            }

            // The spoof-mode path also reaches this point, so it logs this error as well and
            // returns false.
            if (hybridMatchResults == null)
            {
                String error = "TryMatchCommand::Execute hybridMatchResults NOT SUCCESSFULL";

                ReportLogHelper rlh = new ReportLogHelper();
                rlh.LogData("",error,"Execute","",LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);

                _logger.Error(error);

                return false;
            }

            callback.Invoke(hybridMatchResults);

            return true;
        }

        /// <summary>
        /// Outputs the stored template or null, plus whether the requested flow should still run. A
        /// missing template with BOTH triggers hybrid enrollment and keeps isResilent true with a
        /// null template, which LocalRemoteOperation turns into a remote-only run. Any other
        /// exception goes to callback.Error but also leaves isResilent true.
        /// </summary>
        private void GetOrCreateTemplate(out bool isResilent, out FaceTemplate template)
        {
            isResilent = true;
            template = null;
            try
            {
                template = GetTemplateFromDBIfExists();
            }
            catch(NotUserWithEmailJoinsTemplatesException ex)
            {
                _logger.Warn(ex.Message);
                if (_operation == HybridOperation.BOTH)
                {
                    CreateTemplateForHybridEnrollment();
                }
                else
                {
                    callback.Error(CreateFeedback(ErrorSource.SERVICE, 37, $"There are no templates or user for the email: {_eMail}" ));
                    isResilent = false;
                }
            }
            catch(Exception ex)
            {
                String error = "TryMatchCommand::CheckTemplateInDB ERROR " + ex.Message;

                ReportLogHelper rlh = new ReportLogHelper();
                rlh.LogData("", error, "GetOrCreateTemplate", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);

                _logger.Error(error);

                callback.Error(ex);
            }
        }

        /// <summary>
        /// Returns null when the local match failed or produced no template. Otherwise it sends
        /// learning telemetry when the BCA reports the template updated, queues the template save
        /// and returns results tagged LOCAL.
        /// </summary>
        private HybridMatchResults LocalOperation(FaceTemplate template)
        {
            _logger.Info("TryMatchCommand::LocalOperation flow ...");
            FaceMatchResults matchResult = LocalMatch(template);
            if (matchResult == null || matchResult.Template == null)
            {
                return null;
            }
            if(matchResult.Updated)
            {
                ZenleRen.YAP.Service.Common.Telemetry.SendLocalFaceLearned(matchResult.Updated);
            }
            _logger.Info("TryMatchCommand::LocalMatch Success");
            // Fire-and-forget: the result goes back to the caller without waiting for the database
            // write.
            UpdateTemplateAsync(matchResult);

            HybridMatchResults hybridMatchResults = FulfillResults(matchResult);
            hybridMatchResults.ProcessType = HybridMatchCallback.ProcessType.LOCAL;
            return hybridMatchResults;
        }

        /// <summary>
        /// Performs no matching itself. It packages the request data with null FaceMatchResults and
        /// ProcessType REMOTE. The event is reset and then set, so it ends up set whatever its
        /// earlier state.
        /// </summary>
        HybridMatchResults RemoteOperation()
        {
            _localMatchSuccessForHybridMatchEvent.Reset();
            _logger.Info("TryMatchCommand::RemoteOperation flow ...");
            var hybridMatchResults = FulfillResults(null);
            hybridMatchResults.ProcessType = HybridMatchCallback.ProcessType.REMOTE;
            _localMatchSuccessForHybridMatchEvent.Set();
            return hybridMatchResults;
        }

        /// <summary>
        /// Returns false, so LocalRemoteOperation always takes the sequential branch.
        /// </summary>
        private bool isAsyncLocalRemoteProcess()
        {
            return false;
        }
        /// <summary>
        /// Handles BOTH. With no template it falls back to RemoteOperation. Otherwise it runs the
        /// local match and, on success, retags the result REMOTEWITHLOCALFRAME and stops capture on
        /// an existing RemoteMatchCommand. A failed local match returns null, which Execute reports
        /// as an error.
        /// </summary>
        HybridMatchResults LocalRemoteOperation(FaceTemplate template)
        {
            _logger.Info("TryMatchCommand::LocalRemoteOperation flow (Try scenario) ...");

            HybridMatchResults hybridMatchResults = null;
            if (template == null)
            {
                _logger.Info("RUN ONLY REMOTE");
                hybridMatchResults = RemoteOperation();
            }
            else
            {
                if(isAsyncLocalRemoteProcess() )
                {
                    _logger.Info("RUN LOCAL AND REMOTE MATCH ASYNCHRONOUSLY");
                    Task.Factory.StartNew(() => LocalOperation(template), CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default);
                }
                else
                {
                    _logger.Info("RUN LOCAL AND REMOTE IN SEQUENCE ORDER");
                    hybridMatchResults = LocalOperation(template);
                }

                if (hybridMatchResults == null)
                {
                    String error = "LocalMatch ERROR.";

                    ReportLogHelper rlh = new ReportLogHelper();
                    rlh.LogData("", error, "LocalRemoteOperation", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);

                    _logger.Error(error);
                }
                else if (hybridMatchResults.FaceMatchResults != null)
                {
                    // Match was successful 
                    _logger.Info("REMOTE MATCH AFTER LOCAL MATCH SUCCESS");
                    // Replaces the LOCAL tag set by LocalOperation.
                    hybridMatchResults.ProcessType = HybridMatchCallback.ProcessType.REMOTEWITHLOCALFRAME;
                    _logger.Debug("TryMatchCommand::StopFaceCapture");
                    // StopCapture runs only when a RemoteMatchCommand instance exists, and it
                    // receives this command's client id.
                    if (RemoteMatchCommand.IsCreatedInstance())
                    {
                        RemoteMatchCommand.StopCapture(_clientID);
                    }
                }
                else
                {
                    _logger.Error("Local Match success Face Match results EMPTY.");
                }
            }
            return hybridMatchResults;
        }

        /// <summary>
        /// Runs the enrollment command synchronously between a reset and a set of the creation
        /// event. Because the catch swallows any exception, the event is set again even when
        /// enrollment fails.
        /// </summary>
        private void CreateTemplateForHybridEnrollment()
        {
            _CreateTemplateOccurredForHybridMatchEvent.Reset();

            _logger.Warn("Continue w/CreateTemplateForHybridEnrollment flow -Valid scenario because no templates have been registered mapping the e-mail provided ...");
            _logger.Info("Starting CreateTemplateForHybridEnrollment ...");

            //Create a thrift target
            int thriftTargetPort = ClientRegister.GetPortByRegistrationId(_clientID);
            // Enrollment results go to a Thrift target on the port registered for this client,
            // through a local callback that shadows the command's own callback field.
            AbstractTarget target = new ThriftTarget(thriftTargetPort, _clientID);
            ICallback callback = new CreateTemplateForHybridEnrollmentCallback(target);
            string ooTransId = null;
            try
            {
                // Grab ootransid if there is one
                Common.SignPacket.faceMatchData deserializedmatchData = RemoteMatchHelper.SerializePayload(_requestContext);
                // The request context is deserialized only to read an optional transaction id.
                // When the payload or its user data is absent, ooTransId stays null and enrollment
                // still runs.
                if (deserializedmatchData != null && deserializedmatchData.userData != null)
                {
                    ooTransId = deserializedmatchData.userData.oTransId;
                }

                ICommand command = new CreateTemplateForHybridEnrollmentCommand(_clientID, ooTransId, callback, false, "");
                command.Execute();
            }
            catch (Exception ex)
            {
                string str = "Unable to create template for hybrid enrollment. Probably caused by problems during match payload serialization, " + ex.Message;

                ReportLogHelper rlh = new ReportLogHelper();
                rlh.LogData("", str, "CreateTemplateForHybridEnrollment", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);

                _logger.Error(str);
            }

            _logger.Warn("Continue w/RemoteMatch flow -Valid scenario because no templates have been registered mapping the e-mail provided ...");


            _CreateTemplateOccurredForHybridMatchEvent.Set();
        }

        /// <summary>
        /// Every flow builds its result here, copying request context, liveness type, client id and
        /// id token from the command state. matchResults may be null, as RemoteOperation passes.
        /// </summary>
        private HybridMatchResults FulfillResults(FaceMatchResults matchResults)
        {

            /*
           * Create new hybridMatchResults object containing:
           — FM corresponding results
           — Request context passed
           — Liveness type
           — Client id
           */
            HybridMatchResults hybridMatchResults = new HybridMatchResults();
            hybridMatchResults.FaceMatchResults = matchResults;
            hybridMatchResults.RequestContext = _requestContext;
            hybridMatchResults.LivenessType = _livenessType;
            hybridMatchResults.ClientID = _clientID;
            hybridMatchResults.IdToken = _idToken;

            return hybridMatchResults;

        }

        /// <summary>
        /// Throws the same exception whether no user matches the email or the user exists without a
        /// template, so callers handle both cases alike.
        /// </summary>
        private FaceTemplate GetTemplateFromDBIfExists()
        {
            /*
            * - Get SQLite local template corresponding to the email provided
            * — Attention –Even if no templates are living in SQLiteDB, remote match operation should still be executed
            */
            RemoteUserInfo user = McBioDBService.GetDefaultDAO("").GetRemoteUserByEmail(_eMail);
            if (user == null || !user.HasTemplate())
            {
                _logger.Info("HybridMatchCommand::LocalMatch There is no remote user.");

                throw new NotUserWithEmailJoinsTemplatesException("No user w/email provided has a local template registered");
            }

            _logger.Info("HybridMatchCommand::LocalMatch Remote user found.");

            return user.Template;
        }

        /// <summary>
        /// Returns the BCA result, or null when the template is null or the match throws.
        /// Exceptions go to telemetry, logs and callback.Error instead of propagating. The event is
        /// reset first and set only when a result with a template comes back, so a failure leaves
        /// it unset.
        /// </summary>
        private FaceMatchResults LocalMatch(FaceTemplate template)
        {

            /** 
           * – Execute BCA Match Operation to validate captured information w/corresponding Local Template”
           */
            FaceMatchResults faceMatchResults = null;
            _localMatchSuccessForHybridMatchEvent.Reset();

            if (template != null)
            {
                try
                {
                    List<FaceTemplate> templateList = new List<FaceTemplate>();
                    templateList.Add(template);

                    // Both flags are set before every match, so this call does not depend on
                    // values left on the shared client by earlier calls.
                    _bcaClient.SetImageEncoding(true);
                    _bcaClient.SetAttestationFlag(true);

                    // The stored template is wrapped in a one-item list. The timeout comes from
                    // the local-match-by-email setting, cast to uint.
                    faceMatchResults = _bcaClient.MatchByTemplateIds(_livenessType, BCAAdapter.FaceIndicatorColor.e_Green, (uint)SettingsHelper.GetMatchingSessionTimeOutForLocalMatchByEmail(), templateList);
                    if (faceMatchResults != null && faceMatchResults.Template != null)
                    {
                        _localMatchSuccessForHybridMatchEvent.Set();
                    }
                }
                catch (PabeWrapperException wex)
                {
                    ReportLogHelper rlh = new ReportLogHelper();
                    // A spoofing code adds one extra log entry aimed at LOCAL_AND_MIXPANEL. The
                    // telemetry, error log and callback.Error that follow run for every
                    // PabeWrapperException.
                    if (IsSpoofingDetected(wex))
                    {
                        string error = "TryMatchCommand::LocalMatch Web Spoof mode has been enabled";
                        rlh.LogData("", error, "LocalMatch - IsSpoofingDetected", wex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL);

                        _logger.Error(error);
                    }

                    Common.SignPacket.ResponseResult result = new Common.SignPacket.ResponseResult();
                    result.IsSuccess = false;
                    result.ErrorDescription = wex.Message;
                    Common.Telemetry.SendTryMatch(string.Empty, result, 0);

                    String bcaError = "TryMatchCommand::LocalMatch BCA ERROR " + wex.Message;
                    
                    rlh.LogData("", bcaError, "LocalMatch - IsNotSpoofingDetected", wex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);

                    _logger.Error(bcaError);
                    callback.Error(wex);
                }
                catch (Exception ex)
                {
                    String error = "TryMatchCommand::LocalMatch ERROR " + ex.Message;

                    Common.SignPacket.ResponseResult result = new Common.SignPacket.ResponseResult();
                    result.IsSuccess = false;
                    result.ErrorDescription = ex.Message;
                    Common.Telemetry.SendTryMatch(string.Empty, result, 0);

                    ReportLogHelper rlh = new ReportLogHelper();
                    rlh.LogData("", error, "LocalMatch", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);

                    _logger.Error(error);
                    callback.Error(ex);
                }
            }

            return faceMatchResults;
        }

        /// <summary>
        /// Example: an exception whose GetError returns 5708 yields true, while any code outside
        /// 5707–5710 yields false.
        /// </summary>
        internal static bool IsSpoofingDetected(PabeWrapperException ex)
        {
            uint nativeError = ex.GetError();
            if(nativeError == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE1_DETECTED
                || nativeError == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE2_DETECTED
                || nativeError == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE12_DETECTED
                || nativeError == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE3_DETECTED)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves matchResult.Template on a background task. Errors are logged and reported but
        /// never reach the caller, which has already returned.
        /// </summary>
        private void UpdateTemplateAsync(FaceMatchResults matchResult)
        {
            var template = matchResult.Template;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    McBioDBService.GetDefaultDAO("").UpdateTemplate(matchResult.Template);
                    _logger.Info("MatchCommand::UpdateTemplateAsync Template has been updated");
                }
                catch (Exception ex)
                {
                    String error = "MatchCommand::UpdateTemplateAsync ERROR: " + ex.Message;

                    ReportLogHelper rlh = new ReportLogHelper();
                    rlh.LogData("", error, "UpdateTemplateAsync", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);

                    _logger.Error(error);
                }
            }, TaskCreationOptions.PreferFairness);
        }
    }
}
