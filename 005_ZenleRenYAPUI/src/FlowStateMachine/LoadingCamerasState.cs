/*
 * Decides, right when it is built, where the flow goes once cameras have been checked, and carries
 * that decision out through queued events rather than a direct return. The constructor calls the
 * base camera refresh. A NoCameraState result queues a move to the no-camera state, a successful
 * OS login status queues a move to waiting for the service, and anything else queues a move to the
 * deselected state. HandleEvent then turns each queued event into the matching new state, and
 * hands IPC, power, input, welcome and cancel events to the base handlers for initializing states.
 */
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.IPC;
using ZenleRen.YAP.UI.ViewModels;
using System;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    class LoadingCamerasState : FlowState
    {
        public LoadingCamerasState(FlowManager flowManager)
            : base(flowManager)
        {
            Name = "LoadingCamerasState";

            // Only the type of the returned state is used here; the object itself is dropped, and
            // the real transition happens later when the queued event comes back through
            // HandleEvent.
            FlowState nextState = HandleCamerasRefresh();
            if (nextState is NoCameraState)
            {
                FlowManager.GetInstance().InsertEvent(new MoveToNoCameraStateYAPEvent());
                return;
            }

            // Checked only after the camera test, so a missing camera wins over a successful login
            // status. NoCameraState sets this status to success, so after a no-camera spell a
            // later check that finds a camera goes to waiting for the service.
            if (FlowManager.InitSDKStatus.OSLoginStatus == SDKLibAdapter.ServiceOSLoginStatus.ServiceOSCameraStatus_Success)
            {
                FlowManager.GetInstance().InsertEvent(new MoveToWaitingServiceStateYAPEvent());
                return;
            }

            FlowManager.GetInstance().InsertEvent(new MoveToDeselectedStateYAPEvent());
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState nextState = this;
            if (yeb == null)
                throw new ArgumentNullException("yeb");

            if (yeb is MoveToDeselectedStateYAPEvent)
            {
                nextState = new DeselectedState(FlowManager);
            }
            else if (yeb is IPCEvent)
            {
                nextState = HandleIPCEventOnInitializingStates(yeb as IPCEvent);
            }
            else if (yeb is MoveToNoCameraStateYAPEvent)
            {
                nextState = new NoCameraState(FlowManager);
            }
            else if (yeb is OnSignOptionsButtonPressed)
            {
                nextState = new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is PowerEvent)
            {
                nextState = HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if (yeb is UserInputDetectedYAPEvent)
            {
                nextState = HandleUserInputDetectedOnInitializingStates();
            }
            else if (yeb is WelcomeScreenDismissedEvent)
            {
                nextState = HandleWelcomeScreenDismissedOnInitializingStates();
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                nextState = HandleCancelRequested(CancelRequestedSource.DEVICE_LOGIN);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                // A device change re-runs the refresh and returns its result directly as the next
                // state.
                nextState = HandleCamerasRefresh();
            }
            else if (yeb is MoveToWaitingServiceStateYAPEvent)
            {
                nextState = new WaitingServiceState(FlowManager);
            }

            return nextState;
        }

        public override void SetUpUI()
        {
            //nothing to do...
        }
    }
}
