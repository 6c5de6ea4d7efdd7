/*
 * Runs face matching: it starts a local match when built, shows live camera frames while waiting,
 * and picks the next state from the match result or from interrupting events. Frames drive a
 * one-time UI setup on the first frame, a timer on the first usable frame, and per-frame feedback
 * through the current ReceivedFrameFeedbackState, which calls back through the
 * IReceivedFrameFeedbackDisplayer methods. A match leads to linking, logging in or changing the
 * password; a match error leads to password sign-in or a cut-off state. Two static fields carry
 * the retry count and the first-try flag across instances.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.FlowStateMachine.ReceivedFrameFeedbackStates;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    class MatchingState : FlowState, IReceivedFrameFeedbackDisplayer
    {
        /// <summary>
        /// Match error codes treated as spoofing; an error in this list sends the user to password
        /// sign-in with the spoofing reason instead of to the cut-off state.
        /// </summary>
        private List<int> BcaSpoofErrorCodes;
        /// <summary>
        /// Static and set to false by every constructor, so only the first instance built in the
        /// process passes true to its feedback state.
        /// </summary>
        private static bool _firstMatchTry = true;
        /// <summary>
        /// Static count of MatchingState instances built since the last ResetMatchRetryCounter
        /// call; each constructor adds one, and the match-error branch compares it with the
        /// configured maximum. With a maximum of 3, failed first and second attempts go to spoofing
        /// or cut-off, and a failed third goes straight to password sign-in.
        /// </summary>
        private static int retryCounter = 0;
        /// <summary>
        /// Only one of matchingModel and avatarModel is set, chosen on the first frame by
        /// isAvatarShown; every later use picks between them by the same flag.
        /// </summary>
        private MatchingViewModel matchingModel;
        private AvatarViewModel avatarModel;

        public ReceivedFrameFeedbackState FeedbackState { get; set; }

        /// <summary>
        /// isFirstFrame gates the one-time view setup in ShowFrame; waitingFirstGoodFrame gates the
        /// good-frame timer.
        /// </summary>
        private bool isFirstFrame;
        private bool waitingFirstGoodFrame;
        private bool isAvatarShown;
        /// <summary>
        /// Keeps the most recent frame so a successful match can pass it to LoggingInState as the
        /// recognized picture.
        /// </summary>
        private Frame _lastFrame;

        public MatchingState(FlowManager flowManager)
            : base(flowManager)
        {
            BcaSpoofErrorCodes = new List<int> { 5707, 5708, 5709, 5710 };
            Name = "MatchingState";

            retryCounter++;

            isFirstFrame = true;
            waitingFirstGoodFrame = true;

            ViewModel.ShowViewModel<PleaseWaitViewModel>(false);

            FeedbackState = new WaitingFirstFeedbackState(this, _firstMatchTry);
            _firstMatchTry = false;
            
            ViewModel.MainFeedback = string.Empty;

            // Read once here, so a settings change during a match does not switch views for this
            // instance.
            isAvatarShown = SettingsHelper.GetInstance().IsAvatarShownOnMatch;
        
            
            // Matching starts from the constructor; an error is only logged, and the state is
            // still entered and waits for events.
            YAPServiceAPIErrorCode error = flowManager.FaceLogin.LocalMatch(SettingsHelper.GetInstance().BlinkMatch);
            if (error != YAPServiceAPIErrorCode.Success)
            {
                FlowManager.Log("ERROR in LocalMatch: " + error.ToString());
            }
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState nextState = this;
            if (yeb == null)
                throw new ArgumentNullException("yeb");

            if (yeb is MoveToDeselectedStateYAPEvent)
            {
                FlowManager.StopMatchingTimers();
                FlowManager.FaceLogin.StopBiometricData();
                nextState = new DeselectedState(FlowManager);
            }
            else if (yeb is ReceivedFrameYAPEvent)
            {
                ShowFrame((yeb as ReceivedFrameYAPEvent).Frame);
            }
            else if (yeb is ReceivedFrameErrorYAPEvent)
            {
                FlowManager.StopMatchingTimers();
                nextState = new CutOffState(FlowManager, (yeb as ReceivedFrameErrorYAPEvent).Error);
            }
            else if (yeb is T0_TimeOutEvent || yeb is T2_TimeOutEvent)
            {
                // T0 and T2 timeouts do not change the state here; the current feedback state
                // decides what to show.
                FeedbackState.HandleEvent(yeb);
            }
            else if (yeb is MatchYAPEvent)
            {
                nextState = HandleMatch(yeb as MatchYAPEvent);
            }
            else if (yeb is MatchErrorYAPEvent)
            {
                FlowManager.StopMatchingTimers();
                // Any count at or past the maximum goes to password sign-in. Once
                // the limit is hit, no spoofing check or error telemetry takes place.
                if (retryCounter >= Settings.Default.MaxMatchRetries)
                {
                    nextState = new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SIGN_IN);
                }
                else
                {
                    MatchErrorYAPEvent matchErrorEvent = yeb as MatchErrorYAPEvent;

                    if (IsSpoofingError(matchErrorEvent))
                    {
                        nextState = new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SPOOFING);
                    }
                    else
                    {
                        nextState = new CutOffState(FlowManager, matchErrorEvent.Error);
                    }

                    // Error telemetry is sent after the next state is chosen; a send failure is
                    // only logged.
                    YAPServiceAPIErrorCode error = TelemetryHelper.SendDeviceLoginErrorFeedback(matchErrorEvent.Error);

                    if (error != YAPServiceAPIErrorCode.Success)
                    {
                        FlowManager.Log("ERROR sending telemetry: " + error.ToString());
                    }
                }
            }
            else if (yeb is IPCEvent)
            {
                // Any IPC event stops the matching timers, but only close and hide commands do
                // more, and the state stays MatchingState in every case.
                FlowManager.StopMatchingTimers();
                IPCEvent ipcEvent = yeb as IPCEvent;
                if (ipcEvent.IsCloseCommand())
                {
                    FlowManager.RemoveFaceLoginCallbacks();
                    FlowManager.FaceLogin.StopBiometricData();
                    ViewModel.OnRequestClose();
                }
                else if (ipcEvent.IsHideCommand())
                {
                    ViewModel.ShowWindow(false);
                }
            }
            else if (yeb is OnSignOptionsButtonPressed)
            {
                FlowManager.StopMatchingTimers();
                FlowManager.FaceLogin.StopBiometricData();
                nextState = new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is MoveToStartEnrollmentStateYAPEvent)
            {
                FlowManager.StopMatchingTimers();
                nextState = new StartEnrollState(FlowManager);
            }
            else if (yeb is PowerEvent)
            {
                PowerEvent pe = yeb as PowerEvent;
                // Only suspend and connected standby leave for sleep; other power modes keep
                // matching with the timers still running.
                if (pe.pwrMode == PowerEvent.EventType.SUSPEND || pe.pwrMode == PowerEvent.EventType.CSTANDBY)
                {
                    FlowManager.StopMatchingTimers();
                    FlowManager.FaceLogin.StopBiometricData();
                    nextState = new SleepState(FlowManager);
                }
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                FlowManager.StopMatchingTimers();
                FlowManager.FaceLogin.StopBiometricData();
                nextState = HandleCancelRequested(CancelRequestedSource.DEVICE_LOGIN);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                nextState = HandleCamerasRefresh();
                // If the refresh keeps this state, matching goes on untouched; any other result
                // stops the biometric stream before the switch.
                if (!ReferenceEquals(nextState, this))
                {
                    FlowManager.FaceLogin.StopBiometricData();
                }
            }

            return nextState;
        }

        private bool IsSpoofingError(MatchErrorYAPEvent matchError)
        {
            return BcaSpoofErrorCodes.Contains(matchError.Error.code);
        }

        private FlowState HandleMatch(YAPEvent yeb)
        {
            FlowState nextState = this;
            FlowManager.StopMatchingTimers();

            LocalMatchFeedback matchFeedback = (yeb as MatchYAPEvent).Feedback;
            // Match telemetry goes out before the branch below, and a failure is only logged.
            YAPServiceAPIErrorCode error = TelemetryHelper.SendDeviceLoginFeedback();

            if (error != YAPServiceAPIErrorCode.Success)
            {
                FlowManager.Log("ERROR sending telemetry: " + error.ToString());
            }

            // A user with a user name but no stored password, whose type equals "REMOTE" exactly
            // (case-sensitive invariant comparison), goes to linking. Otherwise a credential
            // accepted by IsWindowsUserValid logs in with the last frame, and any other credential
            // goes to changing the password.
            if (string.IsNullOrEmpty(matchFeedback.CredentialData.Password) && !string.IsNullOrEmpty(matchFeedback.CredentialData.UserName) && string.Equals(matchFeedback.CredentialData.UserType, "REMOTE", StringComparison.InvariantCulture))
            {
                nextState = new LinkingState(FlowManager, matchFeedback.CredentialData);
            }
            else if (FlowManager.FaceLogin.IsWindowsUserValid(matchFeedback.CredentialData))
            {
                nextState = new LoggingInState(FlowManager, matchFeedback.CredentialData, TelemetryHelper.FactorType.FACIAL_RECOGNITION, _lastFrame);
            }
            else
            {
                nextState = new ChangePasswordState(FlowManager, matchFeedback.CredentialData);
            }

            return nextState;
        }

        public override void SetUpUI()
        {
            //nothing to do...
        }

        private void ShowFrame(Frame frame)
        {
            // Runs once, on the first frame: it starts the matching timer, sets the main feedback
            // and shows either the avatar or the preview view with a recognizing message. With
            // exactly one user the message is the recognizing text, then that user's name, then
            // the trailing points.
            if (isFirstFrame)
            {
                FlowManager.StartMatchingTimer();
                string recognizedUserName;

                string recognizingFeedback = string.Empty;
                
                ViewModel.MainFeedback = StringResourceManager.GetResource("Main_Feedback_MATCHING");
                if (FlowManager.ThereIsOnlyOneUser(out recognizedUserName))
                {
                    recognizingFeedback = StringResourceManager.GetResource("Feedback_RECOGNIZING") + recognizedUserName + StringResourceManager.GetResource("Feedback_3POINTS");
                }
                else
                {
                    recognizingFeedback = StringResourceManager.GetResource("Feedback_RECOGNIZING_YOU");
                }

                if (isAvatarShown)
                {
                    avatarModel = ViewModel.ShowViewModel<AvatarViewModel>(false);
                    avatarModel.MatchingFeedback = recognizingFeedback;
                }
                else
                {
                    matchingModel = ViewModel.ShowViewModel<MatchingViewModel>(false);
                    // The pose indicator starts hidden and is shown only after the first good
                    // frame, and only when pose liveness is set.
                    matchingModel.IsPoseVisible = Visibility.Collapsed;
                    matchingModel.MatchingFeedback = recognizingFeedback;
                }

                isFirstFrame = false;
            }

            // A good frame is any frame whose quality is not InvalidQuality; the good-frame timer
            // starts on the first such frame only.
            if (waitingFirstGoodFrame && IsAGoodFrame(frame.Quality))
            {
                waitingFirstGoodFrame = false;
                FlowManager.StartMatchingTimerGoodFrame();

                // matchingModel is only set when the avatar is hidden, so the pose indicator is
                // only shown with the avatar off.
                if (SettingsHelper.GetInstance().BlinkMatch == FaceLivenessType.Pose && !isAvatarShown)
                    matchingModel.IsPoseVisible = Visibility.Visible;
            }
            
            if (isAvatarShown)
            {
                // InvalidQuality clears the avatar; for the four listed quality problems it is
                // cleared only when its translation is exactly zero on all three axes, and a
                // nonzero translation keeps it. The frame object itself is changed, so _lastFrame
                // holds the cleared value too.
                if (frame.Quality == FaceQuality.InvalidQuality)
                {
                    frame.Animation.avatar = null;
                }
                else if (frame.Quality == FaceQuality.EyesNotClear || frame.Quality == FaceQuality.NotExactlyFacingTheCamera ||
                        frame.Quality == FaceQuality.FaceTooFarAway || frame.Quality == FaceQuality.FaceTooFarLeft)
                {
                    if (frame.Animation.avatar.translation.x == 0 && frame.Animation.avatar.translation.y == 0 && frame.Animation.avatar.translation.z == 0)
                    {
                        frame.Animation.avatar = null;
                    }
                }

                avatarModel.Avatar = frame.Animation.avatar;
            }
            else
            {
                matchingModel.PreviewFrame = Utils.LoadBitmap(frame.Image, frame.Width, frame.Height);
            }
            
            FeedbackState.ShowFeedback(frame.Quality);
            this._lastFrame = frame;

        }

        private bool IsAGoodFrame(FaceQuality faceQuality)
        {
            return (faceQuality != FaceQuality.InvalidQuality);
        }

        #region IReceivedFrameFeedbackDisplayer
        /// <summary>
        /// Forwards the feedback state's delayed events to the flow manager.
        /// </summary>
        public void InsertDelayedEvent(YAPEvent evt, int delay)
        {
            FlowManager.InsertDelayedEvent(evt, delay);
        }

        public void SetFeedback(string feedback)
        {
            // Writes to whichever view model ShowFrame set up, chosen by the same avatar flag.
            if (isAvatarShown)
            {
                avatarModel.MatchingFeedback = feedback;
            }
            else
            {
                matchingModel.MatchingFeedback = feedback;
            }
        }

        public void SetFaceIndicatorColor(FaceIndicatorColor color)
        {
            FlowManager.FaceLogin.SetFaceIndicatorColor(color);
        }
        #endregion


        /// <summary>
        /// Sets the static retry count back to zero, so the next MatchingState starts again at one.
        /// </summary>
        public static void ResetMatchRetryCounter()
        {
            retryCounter = 0;
        }
    }
}
