/*
 * Marks enrollment as finished. The constructor records that the login UI passed and turns off the
 * welcome screen in the registry. Depending on the try-now setting, it then either queues a move
 * straight to matching or shows the success view. HandleEvent moves to MatchingState or to
 * LoggingInState with the stored credential, and hands deselection, power, cancel and camera
 * events to the shared handlers.
 */
namespace ZenleRen.YAP.UI.FlowStateMachine
{
    using ZenleRen.YAP.UI.Events;
    using ZenleRen.YAP.UI.ViewModels;
    using ZenleRen.YAP.SDKLibAdapter;
    using System;

    class EnrollSuccessfulState : FlowState
    {
        /// <summary>
        /// Credential received from the linking step; it is passed to LoggingInState when
        /// MoveToLoggingInYAPEvent arrives.
        /// </summary>
        Credential Credential { get; set; }

        public EnrollSuccessfulState(FlowManager flowManager, Credential credential) : base(flowManager)
        {
            Name = "EnrollSuccessfulState";
            this.FlowManager.InitSDKStatus.OSLoginStatus = ServiceOSLoginStatus.EXECUTION_OF_LOGIN_UI_PASSED;
            RegistryHelper.GetInstance().SetShowWelcomeScreenValue(false);

            // With the try-now screen off, a MoveToMatchingStateYAPEvent is queued here.
            // HandleEvent turns that event into a MatchingState, since states only change through
            // the value HandleEvent returns.
            if (!SettingsHelper.GetInstance().GetShowTryNowScreenValue())
            {
                this.FlowManager.InsertEvent(new MoveToMatchingStateYAPEvent());                
            }
            else
            {
                // With the try-now screen on, the success view is shown and the state waits for a
                // later event.
                ViewModel.ShowViewModel<EnrollSuccessfulViewModel>();
            }
            Credential = credential;
        }

        /// <summary>
        /// handles the events received by this state
        /// </summary>
        /// <param name="yeb">event</param>
        /// <returns>This for no changes, or a new FlowState</returns>
        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState result = this;
            if (null == yeb)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is MoveToMatchingStateYAPEvent)
            {
                result = new MatchingState(this.FlowManager);
            }
            else if (yeb is MoveToDeselectedStateYAPEvent)
            {
                result = new DeselectedState(this.FlowManager);
            }
            else if (yeb is IPCEvent)
            {
                IPCEvent CommandIPC = yeb as IPCEvent;
                // Close and hide only affect the window here; no callbacks are removed and no
                // biometric data is stopped.
                if (CommandIPC.IsCloseCommand())
                {
                    this.ViewModel.OnRequestClose();
                }
                else if (CommandIPC.IsHideCommand())
                {
                    this.ViewModel.ShowWindow(false);
                }
            }
            else if (yeb is PowerEvent)
            {
                result = this.HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                // Cancellation is reported with the enroll source.
                result = this.HandleCancelRequested(FlowState.CancelRequestedSource.ENROLL);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                result = this.HandleCamerasRefresh();
            }
            else if (yeb is MoveToLoggingInYAPEvent)
            {
                result = new LoggingInState(this.FlowManager, Credential, TelemetryHelper.FactorType.OS_PASSWORD_LOGIN);
            }

            return result;
        }

        /// <summary>
        /// Sets up the UI; nothing to do for this state.
        /// </summary>
        public override void SetUpUI()
        {
        }
    }
}
