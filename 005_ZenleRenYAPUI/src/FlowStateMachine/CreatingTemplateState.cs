namespace ZenleRen.YAP.UI.FlowStateMachine
{
    using ZenleRen.YAP.SDKLibAdapter;
    using ZenleRen.YAP.UI.Events;
    using ZenleRen.YAP.UI.FlowStateMachine.ReceivedFrameFeedbackStates;
    using ZenleRen.YAP.UI.ViewModels;
    using ZenleRen.YAP.UI.Support;
    using System;
    using System.Threading;

    /// <summary>
    /// State in which the face template is being created from the received frames.
    /// </summary>
    class CreatingTemplateState : FlowState, ReceivedFrameFeedbackStates.IReceivedFrameFeedbackDisplayer
    {
        /// <summary>
        /// Gets or sets the current feedback state, for now it could be ReceivingFeedbackState/ShowingFeedbackState
        /// </summary>
        public ReceivedFrameFeedbackState FeedbackState { get; set; }

        /// <summary>
        /// Fetched without being shown; the view is shown on the first frame in ShowFrame.
        /// </summary>
        CreatingTemplateViewModel templateModel;
        bool isFirstFrame;        

        /// <summary>
        /// Initializes a new instance for this class
        /// </summary>
        public CreatingTemplateState(FlowManager flowManager) : base(flowManager)
        {
            Name = "CreatingTemplate State";
            isFirstFrame = true;
            // GetViewModel rather than ShowViewModel, so the previous screen stays visible until a
            // frame arrives.
            templateModel = ViewModel.GetViewModel <CreatingTemplateViewModel>();
            templateModel.EnrollingFeedback = string.Empty;
            templateModel.Status = CreatingTemplateViewModel.EnrollingStatus.Started;
            // Feedback starts in ShowNextFeedbackState, which also receives the T0 and T2 timeouts
            // below.
            FeedbackState = new ShowNextFeedbackState(this);
            // A failed start is only logged; the state stays and waits for a template or error
            // event.
            YAPServiceAPIErrorCode err = FlowManager.FaceLogin.LocalCreateTemplate();
            if (err != YAPServiceAPIErrorCode.YAP_SUCCESS)
            {
                this.FlowManager.Log("ERROR creating template: " + err.ToString());
            }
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
                this.FlowManager.FaceLogin.StopBiometricData();
                // The status is reset so a later entry does not find it still Started.
                templateModel.Status = CreatingTemplateViewModel.EnrollingStatus.NotStarted;
                result = new DeselectedState (this.FlowManager);
            }
            else if (yeb is ReceivedFrameYAPEvent)
            {
                var evt = yeb as ReceivedFrameYAPEvent;
                ShowFrame(evt.Frame);
            }
            else if (yeb is ReceivedFrameErrorYAPEvent)
            {
                var evt = yeb as ReceivedFrameErrorYAPEvent;
                // A frame error ends capture here and shows the cut-off screen with that error.
                result = new CutOffState(this.FlowManager, evt.Error);
            }
            else if (yeb is T0_TimeOutEvent || yeb is T2_TimeOutEvent)
            {
                // The timeouts belong to the feedback sub-state, which decides when the next
                // message may be shown.
                FeedbackState.HandleEvent(yeb);
            }
            else if (yeb is CreateTemplateYAPEvent)
            {
                ViewModel.MainFeedback = string.Empty;
                // Order on success: stop capture, mark the view successful, stop the creation
                // timer, send input, and pause 200 ms before the success state takes over.
                this.FlowManager.FaceLogin.StopBiometricData();
                templateModel.Status = CreatingTemplateViewModel.EnrollingStatus.Successful;
                this.FlowManager.StopCreatingTemplateTimer();
                LastInputInfoHelper.SendInput(true, 0);
                // Blocks the handling thread for 200 ms before switching state.
                Thread.Sleep(200);
                result = new CreatingTemplateSuccessState(this.FlowManager);
            }
            else if (yeb is CreateTemplateErrorYAPEvent)
            {
                this.FlowManager.FaceLogin.StopBiometricData();
                result = new CreatingTemplateErrorState(this.FlowManager, (yeb as CreateTemplateErrorYAPEvent).Error);
            }
            else if (yeb is IPCEvent)
            {
                IPCEvent CommandIPC = yeb as IPCEvent;
                if (CommandIPC.IsCloseCommand())
                {
                    this.FlowManager.RemoveFaceLoginCallbacks();
                    // Callbacks are removed and capture stopped before the window is asked to
                    // close.
                    this.FlowManager.FaceLogin.StopBiometricData();
                    this.ViewModel.OnRequestClose();
                }
                else if(CommandIPC.IsHideCommand())
                {
                    this.ViewModel.ShowWindow(false);
                }
            }
            else if (yeb is PowerEvent)
            {
                result = this.HandlePowerEventOnStatesWithPreview(yeb as PowerEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                this.FlowManager.FaceLogin.StopBiometricData();
                // The status is reset for the same reason as on deselect, before cancel handling
                // runs.
                templateModel.Status = CreatingTemplateViewModel.EnrollingStatus.NotStarted;
                result = this.HandleCancelRequested(FlowState.CancelRequestedSource.ENROLL);
            }
            else if (yeb is OnSignOptionsButtonPressed)
            {
                this.FlowManager.FaceLogin.StopBiometricData();
                result = new PasswordNeededState(this.FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                result = this.HandleCamerasRefresh();
                if (result != this)
                {
                    this.FlowManager.FaceLogin.StopBiometricData();
                }
            }

            return result;
        }

        /// <summary>
        /// Sets up the UI; nothing to do for this state.
        /// </summary>
        public override void SetUpUI()
        {
        }

        private void ShowFrame(Frame frame)
        {
            // charge the creatingTemplateViewModel in the first received frame 
            // this let us present the error msg views in the left panel in birthday and Login flow
            if (isFirstFrame)
            {
                // Showing the view only now lets error views stay in the left panel until capture
                // actually delivers a frame.
                templateModel = ViewModel.ShowViewModel<CreatingTemplateViewModel>();
                isFirstFrame = false;
                ViewModel.MainFeedback = StringResourceManager.GetResource("Main_Feedback_WAITING");
            }
            templateModel.PreviewFrame = Utils.LoadBitmap(frame.Image, frame.Width, frame.Height);
            // A good frame clears any message; otherwise the feedback sub-state chooses and paces
            // the message for that quality.
            if (frame.Quality == FaceQuality.FACE_QUALITY_GOOD)
            {
                this.SetFeedback(string.Empty);
            }
            else
            {
                FeedbackState.ShowFeedback(frame.Quality);
            }
        }

        /// <summary>
        /// Insert a delayed event as IReceivedFrameFeedbackDisplayer asks
        /// </summary>
        /// <param name="evt">event to insert</param>
        /// <param name="delay">milisecconds to delay</param>
        public void InsertDelayedEvent(YAPEvent evt, int delay)
        {
            this.FlowManager.Log("CreatingTemplate state - insert delayed evt:" + evt.Name);
            // The delay is passed on unchanged, in milliseconds.
            this.FlowManager.InsertDelayedEvent(evt, delay);
        }

        /// <summary>
        /// Set a feedback as the IReceivedFrameFeedbackDisplayer asks
        /// </summary>
        /// <param name="feedback">feedback msg to set/show</param>
        public void SetFeedback(string feedback)
        {
            // Also called with an empty string to clear the message when a frame is good.
            templateModel.EnrollingFeedback = feedback;
        }

        /// <summary>
        /// Set a feedback color as the IReceivedFrameFeedbackDisplayer asks; not shown in this state
        /// </summary>
        /// <param name="color">color for the indicator rectangle</param>
        public void SetFaceIndicatorColor(FaceIndicatorColor color)
        {
        }
    }
}
