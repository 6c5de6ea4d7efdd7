/*
 * Holds the flow while the machine sleeps: only a power resume leaves, restarting at SDK
 * initialization, and a cancel request goes through the base handler. Close and hide commands over
 * IPC act on the window but keep this state, and SetUpUI shows the please-wait view.
 */
using System;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    internal class SleepState : FlowState
    {
        public SleepState(FlowManager flowManager) : base(flowManager)
        {
            Name = "Sleep State";
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            if (yeb == null)
                throw new ArgumentNullException("yeb");

            var nextState = (FlowState)this;

            if (yeb is PowerEvent)
            {
                var pwEvent = yeb as PowerEvent;
                // Suspend, standby or any other non-resume power event leaves the state as it is.
                if (pwEvent.pwrMode == PowerEvent.EventType.RESUME)
                {
                    nextState = new InitializingSDKState(FlowManager);
                }
            }
            else if (yeb is IPCEvent)
            {
                var ipcEvent = yeb as IPCEvent;
                if (ipcEvent.IsCloseCommand())
                {
                    ViewModel.OnRequestClose();
                }
                else if (ipcEvent.IsHideCommand())
                {
                    ViewModel.ShowWindow(false);
                }
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                nextState = HandleCancelRequested(CancelRequestedSource.DEVICE_LOGIN);
            }

            return nextState;
        }

        public override void SetUpUI()
        {
            ViewModel.ShowViewModel<PleaseWaitViewModel>(false);
        }
    }
}
