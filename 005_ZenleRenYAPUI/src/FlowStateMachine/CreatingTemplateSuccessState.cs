namespace ZenleRen.YAP.UI.FlowStateMachine
{
    using ZenleRen.YAP.UI.Events;
    using System;
    using ZenleRen.YAP.UI.ViewModels;

    /// <summary>
    /// new state to differentiate when face is done, and the user needs to return to the main window, as now only a 'closed' action is allowed.
    /// </summary>
    class CreatingTemplateSuccessState : FlowState
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="flowManager">flow manager</param>
        public CreatingTemplateSuccessState(FlowManager flowManager) : base(flowManager)
        {
            // Capture has already been stopped by the state that leads here; this screen has no
            // preview.
            Name = "CreatingTemplateSuccess State";
        }

        /// <summary>
        /// handles the events received by this state
        /// </summary>
        /// <param name="yeb">event</param>
        /// <returns>This for no changes, or a new FlowState</returns>
        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState result = this;

            FlowManager.Log("---CreatingTemplateSuccessState: event:" + yeb.Name);

            if (null == yeb)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is IPCEvent)
            {
                IPCEvent commandIPC = yeb as IPCEvent;
                if (commandIPC.IsCloseCommand())
                {
                    this.FlowManager.RemoveFaceLoginCallbacks();
                    this.FlowManager.FaceLogin.StopBiometricData();
                    this.ViewModel.OnRequestClose();
                }
                else if (commandIPC.IsHideCommand())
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
                this.FlowManager.FaceLogin.StopBiometricData();
                result = this.HandleCancelRequested(FlowState.CancelRequestedSource.ENROLL); 
            }
            else if (yeb is MoveToLinkingStateYAPEvent)
            {
                var moveToLinkingStateYAPEvent = (MoveToLinkingStateYAPEvent)yeb;
                // The email carried by the event is kept by LinkingState and attached to the
                // credential when enrolling.
                result = new LinkingState(this.FlowManager, moveToLinkingStateYAPEvent.Email);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                // Unlike the capturing states, no capture is stopped here, since none runs in this
                // state.
                result = this.HandleCamerasRefresh();
            }

            return result;
        }

        /// <summary>
        /// Shows the template success view.
        /// </summary>
        public override void SetUpUI()
        {
            // The success view is shown in SetUpUI, not in the constructor.
            ViewModel.ShowViewModel<CreatingTemplateSuccessViewModel>();
        }
    }
}
