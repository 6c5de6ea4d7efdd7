/*
 * Startup state that polls until the service answers. The constructor queues a
 * WaitingForServiceAliveEvent. Each time that event is handled, the state either moves to
 * GettingUsersState or queues another one after the configured retry delay. IPC, power, cancel,
 * user-input, welcome-screen and camera events during the wait go to the shared initializing-state
 * handlers in FlowState.
 */
using System;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    internal class WaitingServiceState : FlowState
    {
        public WaitingServiceState(FlowManager flowManager) : base(flowManager)
        {
            this.Name = "WaitingService State";
            this.FlowManager.InsertEvent(new WaitingForServiceAliveEvent());
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState retState = this;
            if (yeb == null)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is WaitingForServiceAliveEvent)
            {
               // Both checks must pass, and && skips IsReadyForLocalOperations when ExecuteIsAlive
               // returns false. Polling repeats until both succeed or another event moves the flow
               // out of this state.
               if (this.FlowManager.ExecuteIsAlive() && FlowManager.IsReadyForLocalOperations())
                {
                    retState = new GettingUsersState(this.FlowManager);
                }
               else
                {
                    this.FlowManager.InsertDelayedEvent(new WaitingForServiceAliveEvent(), SettingsHelper.GetInstance().GetIsAliveRetriesDelay());
                }
            }
            else if (yeb is IPCEvent) /// IPC Event comming
            {
                retState = this.HandleIPCEventOnInitializingStates(yeb as IPCEvent);
            }
            else if (yeb is PowerEvent)
            {
                retState = this.HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                // Cancel is reported here with the DEVICE_LOGIN source.
                retState = this.HandleCancelRequested(CancelRequestedSource.DEVICE_LOGIN);
            }
            else if (yeb is UserInputDetectedYAPEvent) /// User input detected
            {
                retState = this.HandleUserInputDetectedOnInitializingStates();
            }
            else if (yeb is WelcomeScreenDismissedEvent)
            {
                retState = this.HandleWelcomeScreenDismissedOnInitializingStates();
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                retState = HandleCamerasRefresh();
            }

            return retState;
        }

        public override void SetUpUI()
        {
        }

    }

}
