/*
 * Waits while no camera is found, retrying the camera check every second and offering password
 * sign-in meanwhile. The constructor marks the OS login status as success and shows the no-camera
 * view only when the welcome screen has been dismissed and user input has been seen. It then
 * queues a delayed move back to LoadingCamerasState, which comes back here if cameras are still
 * missing.
 */
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using System;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    class NoCameraState : FlowState
    {
        public NoCameraState(FlowManager flowManager)
            : base(flowManager)
        {
            Name = "NoCamera State";
            // Setting this lets LoadingCamerasState send the flow to waiting for the service once
            // a camera appears, rather than to the deselected state.
            FlowManager.InitSDKStatus.OSLoginStatus = SDKLibAdapter.ServiceOSLoginStatus.ServiceOSCameraStatus_Success;
            if (flowManager.WelcomeScreenDismissed && flowManager.UserInputDetected)
                ViewModel.ShowViewModel<NoCameraViewModel>(false);

            FlowManager.InsertDelayedEvent(new MoveToLoadCameraStateYAPEvent(), 1000); // wait 1 second between camera check
            
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState nextState = this;
            if (yeb == null)
                throw new ArgumentNullException("yeb");

            if (yeb is IPCEvent)
            {
                nextState = HandleIPCEventOnNotPreviewStates(yeb as IPCEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                nextState = HandleCancelRequested(CancelRequestedSource.NOCAMERAS);
            }
            else if (yeb is PowerEvent)
            {
                // Any power event, whatever its mode, leaves for password sign-in.
                nextState = new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is UserInputDetectedYAPEvent)
            {
                // Each of the input and welcome events shows the view on its own, without checking
                // the other flag the way the constructor does.
                FlowManager.GetInstance().UserInputDetected = true;
                ViewModel.ShowViewModel<NoCameraViewModel>(false);
            }
            else if (yeb is OnSignOptionsButtonPressed)
            {
                nextState = new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is WelcomeScreenDismissedEvent)
            {
                FlowManager.WelcomeScreenDismissed = true;
                ViewModel.ShowViewModel<NoCameraViewModel>(false);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                nextState = new WaitingServiceState(FlowManager);
            }
            else if (yeb is MoveToLoadCameraStateYAPEvent)
            {
                nextState = new LoadingCamerasState(FlowManager);
            }
            
            return nextState;
        }

        public override void SetUpUI()
        {
            //nothing to do...
        }
    }
}
