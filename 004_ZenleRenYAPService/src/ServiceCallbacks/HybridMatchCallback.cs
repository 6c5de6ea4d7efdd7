using BCAAdapter;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Common.FramePrcessors;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.ServiceTargets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static ZenleRen.YAP.Service.Common.RemoteMatchHelper;
using static ZenleRen.YAP.Service.ServiceCommands.CaptureCommand;

using ZenleRen.YAP.Service.Data.DTO;
using FaceQuality = BCAAdapter.FaceQuality;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// HybridMatchCallback
    /// Addressing INV-670
    /// </summary>
    class HybridMatchCallback : AbstractCallback
    {
        private static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// A timeout of 0 makes WaitOne a non-blocking check of the event state.
        /// </summary>
        private const int NO_WAIT = 0;
        /// <summary>
        /// This is the batch size of frames sent to the cloud and the maximum number of cloud
        /// attempts per match run.
        /// </summary>
        private const int RETRY_FRAMES_COUNT = 3;

        /// <summary>
        /// The values start at 1, so the default value 0 matches no process type.
        /// </summary>
        internal enum ProcessType
        {
            LOCAL = 1,
            /// <summary>
            /// Remote Match retries locally until it reaches the network. Local matching result will be ignored when its result is success.
            /// </summary>
            REMOTE,
            /// <summary>
            /// Send Localmatch success info to cloud and process FR (spoof detection) as if remote match. Local matching result will be honored when success.
            /// </summary>
            REMOTEWITHLOCALFRAME,
        };

        /// <summary>
        /// Dictionary which contains all the process type.
        /// </summary>
        private Dictionary<ProcessType, Func<bool>> _processTypes = new Dictionary<ProcessType, Func<bool>>();

        public HybridMatchCallback(AbstractTarget target, System.Threading.ManualResetEvent LocalMatchSuccessForHybridMatchEvent, System.Threading.ManualResetEvent CreateTemplateOccurredForHybridMatchEvent)
            : base(target)
        {
            _localMatchSuccessForHybridMatchEvent = LocalMatchSuccessForHybridMatchEvent;
            _createTemplateOccurredForHybridMatchEvent = CreateTemplateOccurredForHybridMatchEvent;

            //Initialize Dictionary
            _processTypes.Add(ProcessType.LOCAL, (() => LocalMatch()));
            _processTypes.Add(ProcessType.REMOTE, (() => RemoteMatch()));
            _processTypes.Add(ProcessType.REMOTEWITHLOCALFRAME, (() => RemoteMatchWithLocalFrame()));
        }

        private ManualResetEvent _localMatchSuccessForHybridMatchEvent;
        private ManualResetEvent _createTemplateOccurredForHybridMatchEvent;
        private McBioBCAService _bcaClient = McBioBCAService.GetInstance();
        private List<FaceFrame> _capturedFaceFrames = new List<FaceFrame>();

        private string RequestContext { set; get; }
        private FaceMatchResults LocalMatchResults { set; get; }
        private LivenessType LivenessType { set; get; }
        private int ClientID { set; get; }

        private string IdToken { set; get; }

        public override void Invoke(Object parameter)
        {
            if (parameter is HybridMatchResults)
            {
                Invoke((HybridMatchResults)parameter);
            }
            else
            {
                _logger.Error(String.Format("HybridMatchCallback::Invoke ERROR Unexpected paramter"));
            }
        }

        private void Invoke(HybridMatchResults results)
        {
            if (results != null)
            {
                LocalMatchResults = (results.FaceMatchResults != null) ? results.FaceMatchResults : null;
                RequestContext = results.RequestContext;
                LivenessType = results.LivenessType;
                ClientID = results.ClientID;
                IdToken = results.IdToken;
            }
            _logger.Debug(string.Format("HybridMatchCallback::Invoke - RequestContext: {0}", RequestContext));
            _logger.Debug(string.Format("HybridMatchCallback::Invoke - LivenessType: {0}", LivenessType));
            _logger.Debug(string.Format("HybridMatchCallback::Invoke - ClientID: {0}", ClientID));
            if (LocalMatchResults != null)
            {
                _logger.Debug(string.Format("HybridMatchCallback::Invoke - FaceFrame (Local Match): {0}", LocalMatchResults.Frame));
                _logger.Debug(string.Format("HybridMatchCallback::Invoke - updated: {0}", LocalMatchResults.Updated));
            }
            // The handler is chosen by ProcessType. Each enum value must be registered in the
            // constructor, or the lookup throws.
            _processTypes[results.ProcessType]();
        }

        private bool LocalMatch()
        {
            _logger.Debug("LOCAL MATCH CALLBACK FLOW ...");
            // A local match needs no cloud step. It reports success immediately, and SendFeedback
            // accepts it because IsMatch is true.
            RemoteMatchFeedback remoteMatchFeedback = new RemoteMatchFeedback();
            remoteMatchFeedback.IsMatch = true;
            SendFeedback(remoteMatchFeedback);
            _logger.Info($@"***Is Local Match: {remoteMatchFeedback.IsMatch}***");
            return true;
        }

        private bool RemoteMatch()
        {
            _logger.Debug("REMOTE MATCH CALLBACK FLOW ...");
            ProcessFaceCapture();
            return true;
        }

        private bool RemoteMatchWithLocalFrame()
        {
            _logger.Debug("REMOTE MATCH CALLBACK FLOW ...");
            _logger.Info("RemoteMatchWithLocalFrame: Sending local match success info first");
            // Local match success is reported before the cloud call. The caller therefore learns
            // of the local result even if the cloud match fails or throws.
            SendLocalMatchFeedback();
            _logger.Info("RemoteMatchWithLocalFrame: Now processing with local frame");
            ProcessCloudMatchWithLocalFrame(LocalMatchResults);
            return true;
        }

        private void ResetLiveness(LivenessType livenessType)
        {
            _logger.Debug($@"HybridMatchCallback::ResetLiveness SetLiveness On Value = {livenessType}");
            _bcaClient.SetLiveness(livenessType);
        }

        private void StopFaceCapture()
        {
            _logger.Debug("HybridMatchCallback::StopFaceCapture");

            // Stop the capture.
            if (RemoteMatchCommand.IsCreatedInstance())
            {
                RemoteMatchCommand.StopCapture(ClientID);
            }
        }

        public override void Error(Object parameter)
        {
            if (parameter is PabeWrapperException)
            {
                Error((PabeWrapperException)parameter);
            }
            else if (parameter is Exception)
            {
                Error((Exception)parameter);
            }
            else if (parameter is CallbackFeedback)
            {
                Error((CallbackFeedback)parameter);
            }
            else
            {
                _logger.Error(String.Format("HybridMatchCallback::Error ERROR Unexpected paramter"));
            }
        }

        /// <summary>
        /// The wrapper error is converted into failed match feedback with IsMatch false.
        /// </summary>
        private void Error(PabeWrapperException ex)
        {
            string errorMessage = ex.Message;
            uint errorCode = ex.GetError();
            if (HybridMatchCommand.IsSpoofingDetected(ex))
            {
                // For a detected spoof, the wrapper message is discarded and the code is replaced
                // with the spoof error. The client then sees one fixed spoof error, whatever the
                // wrapper reported.
                errorMessage = "";
                errorCode = (uint)MCBIO_ERRORS.BCA_FACE_SPOOF_DETECTED;
            }
            CallbackFeedback callbackFeedback = FeedbackHelper.GetCallbackFeedback.Invoke(ErrorSource.BCA, (Int32)errorCode, errorMessage);
            _logger.Debug($"PabeWrapperExeption received. Creating feedback. Error Code: {callbackFeedback.Code} - Description: {callbackFeedback.Description}");
            RemoteMatchFeedback remoteMatchFeedback = ToRemoteFeedback(callbackFeedback);
            SendFeedback(remoteMatchFeedback);
        }

        /// <summary>
        /// Any other exception is reported as the generic service error with its message.
        /// </summary>
        private void Error(Exception ex)
        {
            CallbackFeedback callbackFeedback = FeedbackHelper.GetCallbackFeedback.Invoke(ErrorSource.SERVICE, (int)MCBIO_ERRORS.MCBIO_ERR_GENERIC, ex.Message);
            RemoteMatchFeedback remoteMatchFeedback = ToRemoteFeedback(callbackFeedback);
            SendFeedback(remoteMatchFeedback);
        }

        private void Error(CallbackFeedback callbackFeedback)
        {
            RemoteMatchFeedback remoteMatchFeedback = ToRemoteFeedback(callbackFeedback);
            SendFeedback(remoteMatchFeedback);
        }

        private RemoteMatchFeedback ToRemoteFeedback(CallbackFeedback cbFeedback)
        {
            return new RemoteMatchFeedback()
            {
                IsMatch = false,
                Feedback = cbFeedback
            };
        }

        private bool isValidFeedback(RemoteMatchFeedback remoteMatchFeedback)
        {
            bool isValidFeedback = false;
            if (remoteMatchFeedback != null)
            {
                // Feedback is dropped unless it has a positive code or one of the match, blink or
                // local-match flags is set. A failure with code 0 and no flags never reaches the
                // client.
                if ((remoteMatchFeedback.Feedback != null && remoteMatchFeedback.Feedback.Code > 0) || remoteMatchFeedback.IsMatch || remoteMatchFeedback.IsBlink || remoteMatchFeedback.IsLocalMatch) //bypass template issue
                {
                    isValidFeedback = true;
                }
            }
            return isValidFeedback;
        }

        private void SendFeedback(RemoteMatchFeedback remoteMatchFeedback)
        {
            if (isValidFeedback(remoteMatchFeedback))
            {
                client.SetHybridMatchFeedback(remoteMatchFeedback);
            }
        }

        private void SendBlink()
        {
            CallbackFeedback feedback = new CallbackFeedback();
            feedback.Source = ErrorSource.SERVICE;
            feedback.Code = (int)MCBIO_ERRORS.REMOTE_BLINK_ACHIEVED;
            feedback.Description = "Blink Occurred";

            RemoteMatchFeedback remoteMatchFeedback = new RemoteMatchFeedback();
            remoteMatchFeedback.IsBlink = true;
            remoteMatchFeedback.Feedback = feedback;
            SendFeedback(remoteMatchFeedback);
        }

        private void SendLocalMatchFeedback()
        {
            CallbackFeedback feedback = new CallbackFeedback();
            feedback.Source = ErrorSource.SERVICE;
            feedback.Code = (int)MCBIO_ERRORS.HYBRID_MATCH_LOCAL_MATCH_SUCCESSFUL;
            feedback.Description = "Local Match successful";

            RemoteMatchFeedback remoteMatchFeedback = new RemoteMatchFeedback();
            remoteMatchFeedback.IsLocalMatch = true;
            remoteMatchFeedback.Feedback = feedback;
            SendFeedback(remoteMatchFeedback);
        }

        private void ProcessFaceCapture()
        {
            // This requires a request context from the last Invoke; each captured frame's cloud
            // request is built from it.
            Assert.ThrowExceptionIfNull(RequestContext, "requestContext", "RemoteFaceCapture ERROR: requestContext cannot be null");
            // Frames left from an earlier capture are discarded, so a batch never mixes frames
            // from two sessions.
            _capturedFaceFrames.Clear();
            RemoteContext remoteContext = new RemoteContext();
            remoteContext.RequestContext = RequestContext;

            // remote match mode, so perform Simple Match
            StartCaptureModeDispatcher captureModeDispatcher = new StartCaptureModeDispatcher(ClientID, RemoteMode.SimpleMatch, remoteContext, LivenessType);
            // Set Remote call back
            SimpleRemoteMatchCallback.SetHybridMatchCallback(this);

            // Change the remote mode to SimpleMatch. When specified in this way,
            // matches the feature vector from one camera frame against each and every piece of cloud data.
            if (captureModeDispatcher.RunCaptureMode(RemoteMode.SimpleMatch))
            {
                _logger.Info("HybridMatchCallback::ProcessFaceCapture RunCaptureMode SUCCESS");
            }
            else
            {
                _logger.Error("HybridMatchCallback::ProcessFaceCapture RunCaptureMode FAILURE");
            }
        }

        private void ProcessCloudMatch(FaceFrame faceFrame)
        {
            Assert.ThrowExceptionIfNull(faceFrame, "FaceFrame", "ProcessCloudMatch ERROR: faceFrame cannot be null");
            // send blink to CSP
            SendBlink();

            // Frames are collected in batches of RETRY_FRAMES_COUNT. The list is cleared as soon
            // as it reaches three, so it never holds more than three. For example, frames 1 and 2
            // are only stored, and the third one triggers the cloud request for all three.
            if (_capturedFaceFrames.Count <= RETRY_FRAMES_COUNT)
            {
                // A count of 1 means the second good frame is arriving. So the switch to passive
                // liveness happens once per batch, after the first frame was taken under the
                // caller's liveness type.
                if (_capturedFaceFrames.Count == 1)
                {
                    if (LivenessType.BLINK == LivenessType || LivenessType.BLINK_STRICT == LivenessType)
                    {
                        // Reset to passive liveness in case of Blink or Blink strict scenarios only
                        _logger.Debug("Reset to Passive liveness in case of Blink or Blink strict scenarios only");
                        // The liveness type saved in this callback stays unchanged. The finally
                        // blocks of the HybridMatchContext match methods restore it for BLINK and
                        // BLINK_STRICT once the cloud attempts end.
                        ResetLiveness(LivenessType.PASSIVE);
                    }
                }

                _capturedFaceFrames.Add(faceFrame);
                if (_capturedFaceFrames.Count == RETRY_FRAMES_COUNT)
                {
                    List<string> jsonContextlst = new List<string>();
                    foreach (var f in _capturedFaceFrames)
                    {
                        string encodedJpgImage = FrameHelper.ToJpgBase64(f);
                        if (!string.IsNullOrEmpty(encodedJpgImage))
                        {
                            string requestContext = RequestContext;
                            if (!string.IsNullOrEmpty(requestContext))
                            {
                                string jsonContext = RemoteMatchHelper.PopulateMatchFaceV3Request(requestContext, encodedJpgImage, f.b64Attestation, false, false);
                                if (!string.IsNullOrEmpty(jsonContext))
                                {
                                    jsonContextlst.Add(jsonContext);
                                }
                                else
                                {
                                    _logger.Error("jsonContext cann't be null or empty.");
                                }
                            }
                            else
                            {
                                _logger.Error("requestContext cann't be null or empty.");
                            }
                        }
                        else
                        {
                            _logger.Error("encodedJpgImage cannot be null!");
                        }
                    }

                    // The cloud match is started only if every frame in the batch produced a
                    // request. If any frame fails to encode or build, nothing is sent for the
                    // whole batch.
                    if (jsonContextlst.Count == RETRY_FRAMES_COUNT)
                    {
                        CloudMatchAsync(jsonContextlst, LivenessType, _localMatchSuccessForHybridMatchEvent, _createTemplateOccurredForHybridMatchEvent, IdToken);
                    }
                    else
                    {
                        _logger.Error($@"JSON ContextHolder must be equels to RETRY FRAMES COUNT: {RETRY_FRAMES_COUNT}");
                    }
                    // Capture is stopped and the batch is cleared whether or not the cloud request
                    // was started. A failed batch is therefore not retried with new frames.
                    StopFaceCapture();
                    _capturedFaceFrames.Clear();
                }
            }
        }

        private void ProcessCloudMatchWithLocalFrame(FaceMatchResults localMatchResults)
        {
            Assert.ThrowExceptionIfNull(localMatchResults, "FaceMatchResults", "ProcessCloudMatch ERROR: faceFrame cannot be null");
            _logger.Info("CloudMatch with local frame start");
            string encodedJpgImage = FrameHelper.ToJpgBase64(localMatchResults.Frame);

            List<string> jsonContextlst = new List<string>();
            if (!string.IsNullOrEmpty(encodedJpgImage))

            {
                string requestContext = RequestContext;
                if (!string.IsNullOrEmpty(requestContext))
                {
                    string jsonContext = string.Empty;
                    if (!string.IsNullOrEmpty(IdToken))
                    {
                        // When an IdToken is present, the V2 request layout is used. It is later
                        // sent through RemoteTryFaceMatch. Without a token, the V3 layout goes to
                        // RemoteFaceMatchV3. The true argument marks the frame as coming from a
                        // local match, and the Updated flag is passed through.
                        jsonContext = RemoteMatchHelper.PopulateMatchFaceV2Request(requestContext, encodedJpgImage, localMatchResults.Frame.b64Attestation, true, localMatchResults.Updated);
                    }
                    else
                    {
                        jsonContext = RemoteMatchHelper.PopulateMatchFaceV3Request(requestContext, encodedJpgImage, localMatchResults.Frame.b64Attestation, true, localMatchResults.Updated);
                    }
                    if (!string.IsNullOrEmpty(jsonContext))
                    {
                        jsonContextlst.Add(jsonContext);
                    }
                    else
                    {
                        _logger.Error("jsonContext can't be null or empty.");
                    }
                }
                else
                {
                    _logger.Error("RequestContext can't be null or empty.");
                }
                // Unlike the captured-frame path, this runs synchronously on the calling thread.
                // It runs even when the list is empty because building the request failed; with
                // zero contexts the retry loop makes no attempts.
                CloudMatch(jsonContextlst, LivenessType, _localMatchSuccessForHybridMatchEvent, _createTemplateOccurredForHybridMatchEvent, RequestContext, ClientID, IdToken);
            }
            else
            {
                _logger.Error("encodedJpgImage can't be null or empty.");
            }
        }

        private void CloudMatchAsync(List<string> ctxHolder, LivenessType livenessType, ManualResetEvent localMatchSuccessForHybridMatchEvent, ManualResetEvent createTemplateOccurredForHybridMatchEvent, string idToken)
        {
            _logger.Info("CloudMatchAsync Start");
            Assert.ThrowExceptionIfNull(ctxHolder, "requestContext", "CloudMatchAsync ERROR: ctxHolder cannot be null");
            // Queue a new asynchronous request for CSP match face call.
            HybridMatchContext hybridMatchContext = new HybridMatchContext(this, ctxHolder, livenessType, localMatchSuccessForHybridMatchEvent, createTemplateOccurredForHybridMatchEvent, idToken);
            // This is fire and forget on the default scheduler. The capture thread does not wait
            // for the cloud result. Exceptions inside RemoteFaceMatchV3 are caught and logged
            // there, so they do not surface on the task.
            _ = Task.Factory.StartNew(hybridMatchContext.RemoteFaceMatchV3, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
        }

        private void CloudMatch(List<string> ctxHolder, LivenessType livenessType, ManualResetEvent localMatchSuccessForHybridMatchEvent, ManualResetEvent createTemplateOccurredForHybridMatchEvent, string requestContext, int clientId, string idToken)
        {
            _logger.Info("CloudMatchAsync Start");
            Assert.ThrowExceptionIfNull(ctxHolder, "requestContext", "CloudMatchAsync ERROR: ctxHolder cannot be null");
            HybridMatchContext hybridMatchContext = new HybridMatchContext(this, ctxHolder, livenessType, localMatchSuccessForHybridMatchEvent, createTemplateOccurredForHybridMatchEvent, idToken);
            if (!string.IsNullOrEmpty(idToken)) // if we capabilities token then try match
            {
                hybridMatchContext.RemoteTryFaceMatch(idToken);
            }
            else
            {
                hybridMatchContext.RemoteFaceMatchV3();
            }
        }

        internal class HybridMatchContext
        {
            public HybridMatchContext(HybridMatchCallback hybridMatchCallback, List<string> ctxHolder, LivenessType livenessType, ManualResetEvent localMatchSuccessForHybridMatchEvent, ManualResetEvent createTemplateOccurredForHybridMatchEvent, string idToken)
            {
                Assert.ThrowExceptionIfNull(hybridMatchCallback, "hybridMatchCallback", "HybridMatchContext ERROR: hybridMatchCallback cannot be null");
                Assert.ThrowExceptionIfNull(ctxHolder, "requestContext", "HybridMatchContext ERROR: requestContext cannot be null");
                HybridMatchCallback = hybridMatchCallback;
                RequestContexts = ctxHolder;
                LivenessType = livenessType;
                LocalMatchSuccessForHybridMatchEvent = localMatchSuccessForHybridMatchEvent;
                CreateTemplateOccurredForHybridMatchEvent = createTemplateOccurredForHybridMatchEvent;
                IdToken = idToken;
            }

            private HybridMatchCallback HybridMatchCallback { set; get; }
            private LivenessType LivenessType { set; get; }
            private List<string> RequestContexts { set; get; }
            private ManualResetEvent LocalMatchSuccessForHybridMatchEvent { set; get; }
            private ManualResetEvent CreateTemplateOccurredForHybridMatchEvent { set; get; }

            private string IdToken { set; get; }

            internal bool isInvalidatingError(string errorCode)
            {
                return (string.Compare(errorCode, "E3017") == 0);
            }

            internal bool isInvalidOTPError(string errorCode)
            {
                return (string.Compare(errorCode, "E2001") == 0);
            }

            internal void RemoteFaceMatchV2()
            {
                try
                {
                    // WaitOne(NO_WAIT) only polls the event and never blocks. A local match
                    // signalled after this point is seen only at the i == 1 check.
                    bool localMatchSucessed = LocalMatchSuccessForHybridMatchEvent.WaitOne(NO_WAIT);
                    bool isRemoteCreateTemplateSuccess = false;
                    bool isRemoteMatchSecssful = false;

                    // attempt to match 3 times
                    int frameCnt = RETRY_FRAMES_COUNT;
                    // The number of attempts is the smaller of the context count and
                    // RETRY_FRAMES_COUNT. A list of 1 gives one attempt, and a list of 5 still
                    // gives three.
                    if (RequestContexts.Count < RETRY_FRAMES_COUNT)
                    {
                        frameCnt = RequestContexts.Count;
                    }

                    // Here is the logic summary of this for-loop.
                    // 1. Local match and create template are success already.
                    //  I.     Remote match success - return success
                    //  II.    Remote match fail
                    //      A. 3rd time - nothing to do just finish the function.
                    //      B. 1st time - RemoteMatchFeedBack error code
                    //          case 1 - remote match false, create template true => continue.
                    //          case 2 - remote match false, create template false => continue.
                    //      C. 2nd time - RemoteMatchFeedBack error code
                    //          case 1 - remote match false, create template true => continue.
                    //          case 2 - remote match false, create template false => just exit the for-loop only!
                    // 2. Local match and create template were not success
                    //  I. Remote match fail
                    //      A. 3rd time - nothing to do just finish the function
                    //      B. 1st time - do nothing just go to next if-statement.
                    //          case 1 - localMatch == false, isRemoteCreateTemplateSuccess == false => continue
                    //          case 2 - localMatch == false, isRemoteCreateTemplateSuccess == true => do nothing!
                    //              But later your_code do call SendFeedback if isMatch flag is true in the SetHybridMatchFeedback function
                    //      C. 2nd time
                    //          case 1 - localMatch == false, isRemoteCreateTemplateSuccess == false => just exit the for-loop only!!
                    //          case 2 - localMatch == false, isRemoteCreateTemplateSuccess == true => do nothing!
                    //              But later your_code do call SendFeedback if isMatch flag is true in the SetHybridMatchFeedback function

                    RemoteMatchHelper.FaceMatchResult faceMatchResult = null;

                    for (int i = 0; i < frameCnt; i++)
                    {
                        // Both events are read once here, before the second attempt, and then
                        // reset. Any signal set after this point is not seen by this loop. The
                        // reset also stops a later match run from seeing these signals.
                        if (i == 1)
                        {
                            // first wait
                            // Side by side change. INV-3738
                            if (!localMatchSucessed)
                            {
                                localMatchSucessed = LocalMatchSuccessForHybridMatchEvent.WaitOne(NO_WAIT);
                            }
                            if (!isRemoteCreateTemplateSuccess)
                            {
                                isRemoteCreateTemplateSuccess = CreateTemplateOccurredForHybridMatchEvent.WaitOne(NO_WAIT);
                            }
                            // reset before our 3rd attempt (making right decision)
                            LocalMatchSuccessForHybridMatchEvent.Reset();
                            CreateTemplateOccurredForHybridMatchEvent.Reset();
                        }

                        string errorCode = string.Empty;

                        // flag is updated after our 1st attempt
                        if (i == 0 || (localMatchSucessed || isRemoteCreateTemplateSuccess))
                        {
                            if (!isInvalidatingError(errorCode))
                            {
                                // Let's try frame match only if it's never succeeded before
                                if (!isRemoteMatchSecssful)
                                {
                                    // Remote match normal flow.
                                    string requestContext = RequestContexts.ElementAt(i);
                                    _logger.Info($@"About to call CSP Match - Attempt {(i + 1)} of {frameCnt}");
                                    _logger.Debug($@"About to call CSP Match Face w/Context: {requestContext}");

                                    faceMatchResult = RemoteMatchHelper.MatchFaceV2(requestContext); // default matching algorithm
                                    errorCode = faceMatchResult.RemoteMatchFeedback != null ? faceMatchResult.RemoteMatchFeedback.CloudCode : string.Empty;
                                    _logger.Info($@"Is Remote Match: {faceMatchResult.RemoteMatchFeedback.IsMatch}");
                                    _logger.Info($@"Next Step URL: {faceMatchResult.RemoteMatchFeedback.NextStepUrl}");

                                    // Check for match result
                                    isRemoteMatchSecssful = faceMatchResult.RemoteMatchFeedback.IsMatch;
                                    if (!isRemoteMatchSecssful)
                                    {
                                        // if remote match failed then we need to handle proper operations.
                                        bool continueRetry = OnRemoteMatchFailure(faceMatchResult);
                                        // A false result means the cloud asked for OTP resync or a
                                        // soft-token switch. Capture is already stopped in that
                                        // case, so no further frames are tried.
                                        if (!continueRetry)
                                            break;
                                    }
                                }

                                // Wait for this flag either Local Match or Create Template was right before our 2nd attempt
                                if (localMatchSucessed || isRemoteCreateTemplateSuccess)
                                {
                                    if (isRemoteMatchSecssful)
                                    {
                                        OnMatchSuccessfull(faceMatchResult);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string errorMessage = $@"RemoteFaceMatch generic error {ex}";
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData("", errorMessage, "RemoteFaceMatchV2", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    _logger.Error(errorMessage);
                     
                }
                finally
                {
                    // This restores the caller's blink liveness that ProcessCloudMatch switched to
                    // passive. It sits in finally so the restore also happens when a cloud call
                    // throws.
                    if (LivenessType.BLINK == LivenessType || LivenessType.BLINK_STRICT == LivenessType)
                    {
                        HybridMatchCallback.ResetLiveness(LivenessType);
                    }
                }
            }

            internal void RemoteFaceMatchV3()
            {
                try
                {
                    bool localMatchSucessed = LocalMatchSuccessForHybridMatchEvent.WaitOne(NO_WAIT);
                    bool isRemoteCreateTemplateSuccess = false;
                    bool isRemoteMatchSecssful = false;

                    // attempt to match 3 times
                    int frameCnt = RETRY_FRAMES_COUNT;
                    if (RequestContexts.Count < RETRY_FRAMES_COUNT)
                    {
                        frameCnt = RequestContexts.Count;
                    }

                    // Here is the logic summary of this for-loop.
                    // 1. Local match and create template are success already.
                    //  I.     Remote match success - return success
                    //  II.    Remote match fail
                    //      A. 3rd time - nothing to do just finish the function.
                    //      B. 1st time - RemoteMatchFeedBack error code
                    //          case 1 - remote match false, create template true => continue.
                    //          case 2 - remote match false, create template false => continue.
                    //      C. 2nd time - RemoteMatchFeedBack error code
                    //          case 1 - remote match false, create template true => continue.
                    //          case 2 - remote match false, create template false => just exit the for-loop only!
                    // 2. Local match and create template were not success
                    //  I. Remote match fail
                    //      A. 3rd time - nothing to do just finish the function
                    //      B. 1st time - do nothing just go to next if-statement.
                    //          case 1 - localMatch == false, isRemoteCreateTemplateSuccess == false => continue
                    //          case 2 - localMatch == false, isRemoteCreateTemplateSuccess == true => do nothing!
                    //              But later your_code do call SendFeedback if isMatch flag is true in the SetHybridMatchFeedback function
                    //      C. 2nd time
                    //          case 1 - localMatch == false, isRemoteCreateTemplateSuccess == false => just exit the for-loop only!!
                    //          case 2 - localMatch == false, isRemoteCreateTemplateSuccess == true => do nothing!
                    //              But later your_code do call SendFeedback if isMatch flag is true in the SetHybridMatchFeedback function

                    RemoteMatchHelper.FaceMatchResult faceMatchResult = null;
                    for (int i = 0; i < frameCnt; i++)
                    {
                        // This follows the same polling and resetting of the two events as in
                        // RemoteFaceMatchV2.
                        if (i == 1)
                        {
                            // first wait
                            // Side by side change. INV-3738
                            if (!localMatchSucessed)
                            {
                                localMatchSucessed = LocalMatchSuccessForHybridMatchEvent.WaitOne(NO_WAIT);
                            }
                            if (!isRemoteCreateTemplateSuccess)
                            {
                                isRemoteCreateTemplateSuccess = CreateTemplateOccurredForHybridMatchEvent.WaitOne(NO_WAIT);
                            }
                            // reset before our 3rd attempt (making right decision)
                            LocalMatchSuccessForHybridMatchEvent.Reset();
                            CreateTemplateOccurredForHybridMatchEvent.Reset();
                        }

                        string errorCode = string.Empty;

                        // flag is updated after our 1st attempt
                        if (i == 0 || (localMatchSucessed || isRemoteCreateTemplateSuccess))
                        {
                            if (!isInvalidatingError(errorCode))
                            {
                                // Let's try frame match only if it's never succeeded before
                                if (!isRemoteMatchSecssful)
                                {
                                    // Remote match normal flow.
                                    string requestContext = RequestContexts.ElementAt(i);

                                    _logger.Info($@"About to call CSP Match - Attempt {(i + 1)} of {frameCnt}");
                                    _logger.Debug($@"About to call CSP Match Face w/Context: {requestContext}");
                                    
                                    faceMatchResult = RemoteMatchHelper.MatchFaceV3(requestContext);
                                    // The feedback carries the liveness type the caller requested,
                                    // not the passive mode used during capture.
                                    faceMatchResult.RemoteMatchFeedback.Liveness = LivenessType.ToString();
                                    errorCode = faceMatchResult.RemoteMatchFeedback != null ? faceMatchResult.RemoteMatchFeedback.CloudCode : string.Empty;
                                    _logger.Info($@"Is Remote Match: {faceMatchResult.RemoteMatchFeedback.IsMatch}");
                                    _logger.Info($@"Next Step URL: {faceMatchResult.RemoteMatchFeedback.NextStepUrl}");

                                    // Check for match result
                                    isRemoteMatchSecssful = faceMatchResult.RemoteMatchFeedback.IsMatch;
                                    if (!isRemoteMatchSecssful)
                                    {
                                        // if remote match failed then we need to handle proper operations.
                                        bool continueRetry = OnRemoteMatchFailure(faceMatchResult);
                                        if (!continueRetry)
                                            break;
                                    }
                                }

                                // Wait for this flag either Local Match or Create Template was right before our 2nd attempt
                                if (localMatchSucessed || isRemoteCreateTemplateSuccess)
                                {
                                    if (isRemoteMatchSecssful)
                                    {
                                        OnMatchSuccessfull(faceMatchResult);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string errorMessage = $@"RemoteFaceMatch generic error {ex}";
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData("", errorMessage, "RemoteFaceMatchV2", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    _logger.Error(errorMessage);
                }
                finally
                {
                    // This restores the blink liveness changed by ProcessCloudMatch, even after an
                    // exception.
                    if (LivenessType.BLINK == LivenessType || LivenessType.BLINK_STRICT == LivenessType)
                    {
                        HybridMatchCallback.ResetLiveness(LivenessType);
                    }
                }
            }

            private bool OnRemoteMatchFailure(RemoteMatchHelper.FaceMatchResult faceMatchResult)
            {
                bool continueRetry = true;
                string currentErrorCode = faceMatchResult.RemoteMatchFeedback.CloudCode;
                // Cloud feedback is forwarded only when it carries a cloud code. SendFeedback then
                // applies its own filter on top of this.
                if (currentErrorCode != string.Empty)
                {
                    _logger.Debug("RemoteMatch - Error received from cloud. Sending as feedback");
                    HybridMatchCallback.SendFeedback(faceMatchResult.RemoteMatchFeedback);
                }

                // 2nd important logic;
                // in case you need to do more for specific error.
                // for example, you may need to ask user to resync OTP or failover to softToken
                _logger.Debug($@"OnRemoteMatchFailure- Next step from cloud :{faceMatchResult.RemoteMatchFeedback.NextStep}");
                // An OTP resync stops capture and preview first and then ends the retries. If the
                // cloud gives no resync token, nothing is resynced and the retries continue.
                if (faceMatchResult.RemoteMatchFeedback.NextStep == RiskAnalysisState.OTP_RESYNC)
                {
                    _logger.Debug("OnRemoteMatchFailure -OTP Resynchronization requested by the cloud");
                    if (faceMatchResult.FailureNextStepData != null)
                    {
                        string resyncToken = faceMatchResult.FailureNextStepData.BCAResyncToken;
                        if (string.IsNullOrWhiteSpace(resyncToken))
                        {
                            _logger.Error("OnRemoteMatchFailure -OTP resynchronization failure. Not enough data from cloud response");
                        }
                        else
                        {
                            _logger.Debug("Stop on Match failure: Attempting STOP before OTP Sync");
                            StopFaceCapture();

                            McBioBCAService bcaClient = McBioBCAService.GetInstance();
                            bcaClient.ResyncOTPToken(resyncToken);

                            continueRetry = false;
                        }
                    }
                }
                else if (faceMatchResult.RemoteMatchFeedback.NextStep == RiskAnalysisState.TRY_SWITCH_SOFT)
                {
                    // currently OTP is the only expected error for which we ask user to try softtoken.
                    if (!isInvalidOTPError(currentErrorCode))
                    {
                        _logger.Debug($@"UNEXPECTED next step(TRY_SWITCH_SOFT) from cloud : error code - {currentErrorCode}");
                    }
                    _logger.Debug("Stop on Match failure: Attempting STOP before Softtoken switch");
                    StopFaceCapture();

                    _logger.Debug("OnRemoteMatchFailure - Switch to soft token requested by the cloud");
                    McBioBCAService bcaClient = McBioBCAService.GetInstance();
                    bcaClient.SwitchToBackupTokenT();

                    continueRetry = false;
                }
                return continueRetry;
            }

            private void OnMatchSuccessfull(RemoteMatchHelper.FaceMatchResult faceMatchResult)
            {
                // On success, the feedback is sent before capture stops, so the client gets the
                // result even if stopping fails.
                _logger.Info("Remote Match Success");
                _logger.Debug("Match true - Attempting to send feedback");
                HybridMatchCallback.SendFeedback(faceMatchResult.RemoteMatchFeedback);
                _logger.Debug("Match is SUCCESS - Stop Retry Attempts");

                _logger.Debug("AUTOSTOP: Attempting STOP after successful Match (async)");
                StopFaceCapture();
            }

            /// <summary>
            /// This stops both the capture command and the preview for this client, so the camera
            /// is released after the retries end.
            /// </summary>
            private void StopFaceCapture()
            {
                HybridMatchCallback.StopFaceCapture();
                PreviewCommand.StopPreview(HybridMatchCallback.ClientID);
            }

            #region Project INV - Addressing INV-670
            internal void RemoteTryFaceMatch(string idToken)
            {
                try
                {
                    bool localMatchSucessed = LocalMatchSuccessForHybridMatchEvent.WaitOne(NO_WAIT);
                    bool isRemoteCreateTemplateSuccess = false;
                    bool isRemoteMatchSecssful = false;

                    // attempt to match 3 times
                    int frameCnt = RETRY_FRAMES_COUNT;
                    if (RequestContexts.Count < RETRY_FRAMES_COUNT)
                    {
                        frameCnt = RequestContexts.Count;
                    }

                    // Here is the logic summary of this for-loop.
                    // 1. Local match and create template are success already.
                    //  I.     Remote match success - return success
                    //  II.    Remote match fail
                    //      A. 3rd time - nothing to do just finish the function.
                    //      B. 1st time - RemoteMatchFeedBack error code
                    //          case 1 - remote match false, create template true => continue.
                    //          case 2 - remote match false, create template false => continue.
                    //      C. 2nd time - RemoteMatchFeedBack error code
                    //          case 1 - remote match false, create template true => continue.
                    //          case 2 - remote match false, create template false => just exit the for-loop only!
                    // 2. Local match and create template were not success
                    //  I. Remote match fail
                    //      A. 3rd time - nothing to do just finish the function
                    //      B. 1st time - do nothing just go to next if-statement.
                    //          case 1 - localMatch == false, isRemoteCreateTemplateSuccess == false => continue
                    //          case 2 - localMatch == false, isRemoteCreateTemplateSuccess == true => do nothing!
                    //              But later your_code do call SendFeedback if isMatch flag is true in the SetHybridMatchFeedback function
                    //      C. 2nd time
                    //          case 1 - localMatch == false, isRemoteCreateTemplateSuccess == false => just exit the for-loop only!!
                    //          case 2 - localMatch == false, isRemoteCreateTemplateSuccess == true => do nothing!
                    //              But later your_code do call SendFeedback if isMatch flag is true in the SetHybridMatchFeedback function

                    RemoteMatchHelper.FaceMatchResult faceMatchResult = null;
                    for (int i = 0; i < frameCnt; i++)
                    {
                        // This follows the same one-time poll and reset of both events before the
                        // second attempt as the other match loops.
                        if (i == 1)
                        {
                            // first wait
                            // Side by side change. INV-3738
                            if (!localMatchSucessed)
                            {
                                localMatchSucessed = LocalMatchSuccessForHybridMatchEvent.WaitOne(NO_WAIT);
                            }
                            if (!isRemoteCreateTemplateSuccess)
                            {
                                isRemoteCreateTemplateSuccess = CreateTemplateOccurredForHybridMatchEvent.WaitOne(NO_WAIT);
                            }
                            // reset before our 3rd attempt (making right decision)
                            LocalMatchSuccessForHybridMatchEvent.Reset();
                            CreateTemplateOccurredForHybridMatchEvent.Reset();
                        }

                        string errorCode = string.Empty;

                        // flag is updated after our 1st attempt
                        if (i == 0 || (localMatchSucessed || isRemoteCreateTemplateSuccess))
                        {
                            if (!isInvalidatingError(errorCode))
                            {
                                // Let's try frame match only if it's never succeeded before
                                if (!isRemoteMatchSecssful)
                                {
                                    // Remote match normal flow.
                                    string requestContext = RequestContexts.ElementAt(i);
                                    _logger.Info($@"About to call CSP Match - Attempt {(i + 1)} of {frameCnt}");
                                    _logger.Debug($@"About to call CSP Match Face w/Context: {requestContext}");
                                    faceMatchResult = RemoteMatchHelper.TryMatchFace(requestContext, idToken);
                                    faceMatchResult.RemoteMatchFeedback.Liveness = LivenessType.ToString();
                                    // The try-match path always reports a single template on its
                                    // feedback.
                                    faceMatchResult.RemoteMatchFeedback.TemplateCount = 1;
                                    // Check for match result
                                    isRemoteMatchSecssful = faceMatchResult.RemoteMatchFeedback.IsMatch;
                                    if (!isRemoteMatchSecssful)
                                    {
                                        // if remote match failed then we need to handle proper operations.
                                        bool continueRetry = OnTryMatchFailure(faceMatchResult);
                                        if (!continueRetry)
                                            break;
                                    }
                                }

                                // Wait for this flag either Local Match or Create Template was right before our 2nd attempt
                                if (localMatchSucessed || isRemoteCreateTemplateSuccess)
                                {
                                    if (isRemoteMatchSecssful)
                                    {
                                        OnTryMatchSuccessfull(faceMatchResult);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string errorMessage = $@"TryMatchFace generic error {ex}";
                    ReportLogHelper reportLogHelper = new ReportLogHelper();
                    reportLogHelper.LogData("", errorMessage, "TryMatchFace", "", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    _logger.Error(errorMessage);
                }
                finally
                {
                    // The liveness type is restored in finally, as in the other match loops.
                    if (LivenessType.BLINK == LivenessType || LivenessType.BLINK_STRICT == LivenessType)
                    {
                        HybridMatchCallback.ResetLiveness(LivenessType);
                    }
                }
            }

            /// <summary>
            /// This always returns true, so try-match failures never end the retry loop early.
            /// </summary>
            private bool OnTryMatchFailure(FaceMatchResult faceMatchResult)
            {
                bool continueRetry = true;
                _logger.Debug("TryMatch - Error received from cloud. Sending as feedback");
                HybridMatchCallback.SendFeedback(faceMatchResult.RemoteMatchFeedback);
                return continueRetry;
            }

            private void OnTryMatchSuccessfull(FaceMatchResult faceMatchResult)
            {
                // On success, feedback is sent first, and capture and preview are stopped
                // afterwards.
                _logger.Info("Try Match Success");
                _logger.Debug("Match true - Attempting to send feedback");
                HybridMatchCallback.SendFeedback(faceMatchResult.RemoteMatchFeedback);
                _logger.Debug("Match is SUCCESS - Stop Retry Attempts");

                _logger.Debug("AUTOSTOP: Attempting STOP after successful Match (async)");
                StopFaceCapture();
            }
            #endregion
        }

        internal class SimpleRemoteMatchCallback : AbstractCallback
        {
            private static readonly object _mInvoke = new object();
            static SimpleRemoteMatchCallback _instance;

            //Mixpanel - session summary
            private string _requestContext = string.Empty;

            /// <summary>
            /// !!! Private Function !!!
            /// 
            /// Constructor
            /// </summary>
            /// <param name="target"></param>
            private SimpleRemoteMatchCallback(AbstractTarget target, string context)
                : base(target)
            {
                _requestContext = context;
            }

            private HybridMatchCallback HybridMatchCallback { set; get; }

            public static void SetHybridMatchCallback(HybridMatchCallback callback)
            {
                if (IsCreatedInstance())
                {
                    GetInstance().HybridMatchCallback = callback;
                }
            }


            private static readonly object _mInstance = new object();

            /// <summary>
            /// Only one instance may exist at a time. A second create throws until NullInstance
            /// clears the first.
            /// </summary>
            public static SimpleRemoteMatchCallback CreateSimpleRemoteMatchCallback(AbstractTarget target, string context)
            {
                lock (_mInstance)
                {
                    if (_instance == null)
                    {
                        _instance = new SimpleRemoteMatchCallback(target, context);
                    }
                    else
                    {
                        // Only one instance allowed. 
                        // After calling the NullInstance() method, 
                        // we can create a new instance.
                        throw new Exception("There is only one SimpleRemoteMatchCallback instance allowed");
                    }

                    return _instance;
                }
            }

            public static SimpleRemoteMatchCallback GetInstance()
            {
                lock (_mInstance)
                {
                    return _instance;
                }
            }

            public static void NullInstance()
            {
                lock (_mInstance)
                {
                    _instance = null;
                }
            }

            public static bool IsCreatedInstance()
            {
                lock (_mInstance)
                {
                    return !(_instance == null);
                }
            }

            public void ClearContext()
            {
            }

            public override void Error(Object parameter)
            {
                if (parameter is PabeWrapperException)
                {
                    var ex = (PabeWrapperException)parameter;
                    // Mixpanel
                    if (HybridMatchCommand.IsSpoofingDetected(ex))
                    {
                        // Spoofing turns on the web spoofing mode only outside a relying-party
                        // context. For a relying party it is logged instead. In both cases the
                        // error is still passed on as feedback.
                        if (!RelyingPartyHelper.IsRelyingParty(_requestContext))
                        {
                            McBioBCAService.GetInstance().EnableSpoofingModeForWeb();
                        }
                        else
                        {
                            string rpId = RelyingPartyHelper.GetRPIdFromContext(_requestContext);
                            string message = $"SimpleRemoteMatchCallback::Error - Spoofing detected in Relying Party flow[Id: {rpId}]";
                            ReportLogHelper reportLogHelper = new ReportLogHelper();
                            reportLogHelper.LogData("", message, "SimpleRemoteMatchCallback::Error", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL);
                            reportLogHelper.LogDataSentry(message, "SimpleRemoteMatchCallback::Error", ex);
                        }

                    }
                    HybridMatchCallback.Error((PabeWrapperException)parameter);
                }
                else if (parameter is Exception)
                {
                    HybridMatchCallback.Error((Exception)parameter);
                }
                else if (parameter is CallbackFeedback)
                {
                    HybridMatchCallback.Error((CallbackFeedback)parameter);
                }
                else
                {
                    _logger.Error(String.Format("SimpleRemoteMatchCallback::Error ERROR Unexpected paramter"));
                }
            }

            public override void Invoke(object frameObj)
            {
                // This serializes frame callbacks, so concurrent frames cannot both add to the
                // shared frame list and start two batches.
                lock (_mInvoke)
                {
                    Assert.ThrowExceptionIfNull(frameObj, "frameObj", "SimpleRemoteMatchCallback::Invoke ERROR: frameObj cannot be null");

                    if (frameObj is FaceFrame)
                    {
                        var faceFrame = frameObj as FaceFrame;
                        // Frames of the listed poor qualities are dropped and do not count toward
                        // the three-frame batch.
                        if ((faceFrame.quality != FaceQuality.FACE_Q_TOO_SMALL)
                            && (faceFrame.quality != FaceQuality.FACE_Q_LOW_VARIANCE)
                            && (faceFrame.quality != FaceQuality.FACE_Q_BAD_POSE)
                            && (faceFrame.quality != FaceQuality.FACE_Q_BAD_QUALITY)
                            && (faceFrame.quality != FaceQuality.FACE_Q_BAD_LIGHT))
                        {
                            _logger.Info("SimpleRemoteMatchCallback::MatchFrame - FaceQuality is GOOD");
                            HybridMatchCallback.ProcessCloudMatch(faceFrame);
                        }
                        else
                        {
                            _logger.Info("SimpleRemoteMatchCallback::MatchFrame - FaceQuality isn't GOOD");
                        }
                    }
                    else
                    {
                        _logger.Error(String.Format("SimpleRemoteMatchCallback::Invoke: parameter is not a FaceFrame"));
                    }
                }
            }

            public void Clean()
            {
                _logger.Debug($@"RemoteFaceMatch attempt END, closing channel ...");
                client.Close();
            }
        }
    }
}
