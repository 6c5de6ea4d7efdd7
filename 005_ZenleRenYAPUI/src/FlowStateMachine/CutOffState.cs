/*
 * Holds the flow after frame reception reported an error. The constructor keeps and logs the
 * error, and SetUpUI shows the not-recognized view with the main feedback cleared. From here a
 * retry restarts matching behind a waiting message. The sign-in options button stops the matching
 * timers and asks for a password. Other events lead to deselection, enrollment, power or IPC
 * handling, cancellation or a camera refresh.
 */
namespace ZenleRen.YAP.UI.FlowStateMachine
{
    using ZenleRen.YAP.UI.Support;
    using ZenleRen.YAP.SDKLibAdapter;
    using System;
	using ZenleRen.YAP.UI.ViewModels;
    using ZenleRen.YAP.UI.Events;

    /// <summary>
    /// State entered when receiving frames failed.
    /// </summary>
    class CutOffState : FlowState
    {
        /// <summary>
        /// Error that caused the cut-off, readable and replaceable through Error.
        /// </summary>
        ERROR error;
        static int retryCounter = 0;

        public ERROR Error
        {
            get { return error; }
            set { error = value; }
        }	

        public CutOffState(FlowManager flowManager, ERROR error) : base(flowManager)
        {
            // A null error is rejected because the log line below reads its code and description.
            if (null == error)
            {
                throw new ArgumentNullException("error");
            }

            this.error = error;
            Name = "CutOff State";
            this.FlowManager.Log(Name + " - " + error.code + ": " + error.description );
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
            if (yeb is MoveToDeselectedStateYAPEvent)
            {
                result = new DeselectedState(this.FlowManager);
            }
            else if ( yeb is RetryYAPEvent )
            {
                // Sets the waiting message before control passes to a fresh MatchingState.
                ViewModel.MainFeedback = StringResourceManager.GetResource("Main_Feedback_WAITING");
                result = new MatchingState(this.FlowManager);
            }
            else if (yeb is IPCEvent)
            {
                // IPC commands go to the base handler for states without a preview instead of
                // being handled inline.
                result = this.HandleIPCEventOnNotPreviewStates(yeb as IPCEvent);
            }
            else if (yeb is OnSignOptionsButtonPressed)
            {
                //stop timers
                this.FlowManager.StopMatchingTimers();
                result = new PasswordNeededState(this.FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is MoveToStartEnrollmentStateYAPEvent)
            {
                // Moves to StartEnrollState when enrollment is requested from this screen.
                result = new StartEnrollState(this.FlowManager);
            }
            else if (yeb is PowerEvent)
            {
                result = this.HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                // Cancellation is reported with the device-login source.
                result = this.HandleCancelRequested(FlowState.CancelRequestedSource.DEVICE_LOGIN);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                result = HandleCamerasRefresh();
            }

            return result;
        }

        /// <summary>
        /// Shows the not recognized view.
        /// </summary>
        public override void SetUpUI()
        {
			this.FlowManager.Log("setting the viewmodel to notRecognizedViewModel");
			ViewModel.ShowViewModel<NotRecognizedViewModel>();
            ViewModel.MainFeedback = string.Empty;
        }
    }
}
