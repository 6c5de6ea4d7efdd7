/*
 * Shows the failure screen after face template creation fails and waits for the user's next step.
 * The constructor displays the error view and picks its message from the error code through
 * ShowFeedback. It then clears the main feedback and reports the error to telemetry, logging only
 * when that report fails. HandleEvent restarts enrollment on StartCreateTemplateEvent by resuming
 * biometric data and moving to CreatingTemplateState. On the deselect, close, cancel and
 * sign-in-options paths, and on a camera change that leaves this state, it stops biometric data
 * first.
 */
namespace ZenleRen.YAP.UI.FlowStateMachine
{
    using ZenleRen.YAP.SDKLibAdapter;
    using ZenleRen.YAP.UI.Events;
    using ZenleRen.YAP.UI.ViewModels;
    using System;

    /// <summary>
    /// State shown when creating the face template failed.
    /// </summary>
    class CreatingTemplateErrorState : FlowState
    {
        /// <summary>
        /// Model of the error view; this state sets its EnrollingFeedback text.
        /// </summary>
        CreatingTemplateErrorViewModel templateModel;
        bool isFirstFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreatingTemplateErrorState"/> class.
        /// </summary>
        /// <param name="flowManager">manager of the flow</param>
        /// <param name="error">error received when creating the template</param>
        public CreatingTemplateErrorState(FlowManager flowManager, ERROR error) : base(flowManager)
        {
            Name = "CreatingTemplateError State";
            isFirstFrame = true;
            templateModel = ViewModel.ShowViewModel<CreatingTemplateErrorViewModel>();

            // Must run after templateModel is assigned above, because ShowFeedback writes into
            // that field.
            ShowFeedback(error.code);

            ViewModel.MainFeedback = string.Empty;
            // A failed telemetry report does not change the flow; its code is only logged.
            YAPServiceAPIErrorCode err = TelemetryHelper.SendEnrollErrorMetric(error);
            if (err != YAPServiceAPIErrorCode.YAP_SUCCESS)
            {
                this.FlowManager.Log("ERROR sending telemetry: " + err.ToString());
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
            FlowManager.Log("---CreatingTemplateErrorState: event:" + yeb.Name);

            if (null == yeb)
            {
                throw new ArgumentNullException("yeb");
            }
            if (yeb is MoveToDeselectedStateYAPEvent)
            {
                this.FlowManager.FaceLogin.StopBiometricData();
                result = new DeselectedState(this.FlowManager);
            }
            else if (yeb is StartCreateTemplateEvent)
            {                
                // Resumes the biometric data stream before moving on. The CreatingTemplateState
                // constructor then starts local template creation.
                this.FlowManager.FaceLogin.GetBiometricData();
                ViewModel.MainFeedback = string.Empty;
                // Shows a please-wait screen in the meantime. The local below refers to the
                // creating view model, not the error model held in the field, and its status is
                // set to Started ahead of the new state.
                ViewModel.ShowViewModel<PleaseWaitViewModel>();
                CreatingTemplateViewModel templateModel = this.ViewModel.GetViewModel<CreatingTemplateViewModel>();
                templateModel.Status = CreatingTemplateViewModel.EnrollingStatus.Started;
                result = new CreatingTemplateState(this.FlowManager);
            }
            else if (yeb is IPCEvent)
            {               
                IPCEvent CommandIPC = yeb as IPCEvent;
                if (CommandIPC.IsCloseCommand())
                {
                    this.FlowManager.RemoveFaceLoginCallbacks();
                    this.FlowManager.FaceLogin.StopBiometricData();
                    this.ViewModel.OnRequestClose();
                }
                else if (CommandIPC.IsHideCommand())
                {
                    this.ViewModel.ShowWindow(false);
                }
            }
            else if (yeb is PowerEvent)
            {
                // Uses the power handler for states with a camera preview.
                result = this.HandlePowerEventOnStatesWithPreview(yeb as PowerEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {                
                this.FlowManager.FaceLogin.StopBiometricData();
                result = this.HandleCancelRequested(FlowState.CancelRequestedSource.ENROLL);
            }
            else if (yeb is OnSignOptionsButtonPressed)
            {
                this.FlowManager.FaceLogin.StopBiometricData();
                result = new PasswordNeededState(this.FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                // Stops biometric data only when the camera refresh moves to another state. If the
                // handler returns this, capture is left running.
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

        /// <summary>
        /// show  error message in function of ERROR.code received in createtemplate
        /// </summary>
        /// <param name="errorCode">code of ERROR message from API</param>
        public void ShowFeedback(Int32 errorCode)
        {
            // Code 5680 selects the already-enrolled text; every other code falls back to the
            // generic unsuccessful-capture text.
            switch (errorCode)
            {
                case 5680: // user already enrolled
                    templateModel.EnrollingFeedback = StringResourceManager.GetResource("Step1_Error_USER_ALREADY_ENROLLED");
                    break;
                default:
                    templateModel.EnrollingFeedback = StringResourceManager.GetResource("Capture_Unsuccessfully");
                    break;
            }
        }
    }
}
