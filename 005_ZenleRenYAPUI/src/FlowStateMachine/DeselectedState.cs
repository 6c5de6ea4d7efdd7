/*
 * Holds the UI, with the window shown or hidden, until the user engages, then routes to the next
 * state based on the service login status. Entering the state and each IPC show command call
 * HandleWindowVisible. It waits for the welcome screen to be dismissed or, when the welcome screen
 * is disabled, for user input. PrepareTransition then queues a Move event rather than returning a
 * state, and HandleEvent turns that event into the target state on a later tick. A pending
 * LastCredential takes precedence over the login status.
 */
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using System;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    class DeselectedState : FlowState
    {
        public DeselectedState(FlowManager flowManager)
            : base(flowManager)
        {
            Name = "DeselectedState";
            // When the window is hidden, the please-wait view is shown instead; a later show
            // command re-runs HandleWindowVisible.
            if (ViewModel.MainWindow.IsVisible)
            {
                HandleWindowVisible();
            }
            else
            {
                ViewModel.ShowViewModel<PleaseWaitViewModel>(false);
            }
        }

        #region Override Methods

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState toReturn = this;
            if (yeb == null)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is IPCEvent)
            {
                toReturn = HandleIPCEvent(yeb as IPCEvent);
            }
            else if (yeb is MoveToPasswordNeededStateYAPEvent)
            {
                // PASSWORD_UPDATED maps to the SPOOFING reason and PASSWORD_NEEDED to SIGN_IN. If
                // the status has changed to anything else since the event was queued, this state
                // stays.
                if (FlowManager.InitSDKStatus.OSLoginStatus == ServiceOSLoginStatus.PASSWORD_UPDATED)
                    return new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SPOOFING);
                else if (FlowManager.InitSDKStatus.OSLoginStatus == ServiceOSLoginStatus.PASSWORD_NEEDED)
                    return new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SIGN_IN);
                
               
            }
            else if (yeb is MoveToNoCameraStateYAPEvent)
            {
                return new NoCameraState(FlowManager);

            }
            else if (yeb is MoveToMatchingStateYAPEvent)
            {
                toReturn = new MatchingState(FlowManager); 

            }
            else if (yeb is MoveToStartEnrollmentStateYAPEvent)
            {
                toReturn = new StartEnrollState(FlowManager);
            }
            else if(yeb is PowerEvent)
            {
                toReturn = HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if(yeb is CancelRequestedYAPEvent)
            {
                toReturn = HandleCancelRequested(CancelRequestedSource.DEVICE_LOGIN);
            }
            else if(yeb is UserInputDetectedYAPEvent)
            {
                // The flag is set even while the window is hidden, so a later show command can
                // transition at once when the welcome screen is disabled.
                FlowManager.UserInputDetected = true;
                if (ViewModel.MainWindow.IsVisible)
                {
                    toReturn = HandleUserInputDetectedOnInitializingStates();
                    PrepareTransition();
                }
            }
            else if(yeb is WelcomeScreenDismissedEvent)
            {
                // Transitions whether or not the window is visible.
                toReturn = HandleWelcomeScreenDismissedOnInitializingStates();
                PrepareTransition();               
            }
            else if(yeb is OnVideoDeviceChangeNotification)
            {
                toReturn = HandleCamerasRefresh();
            }
            else if(yeb is MovetoChangePasswordStateYAPEvent)
            {
                toReturn = new ChangePasswordState(FlowManager, FlowManager.LastCredential);
                // Clearing the credential stops PrepareTransition from routing to
                // ChangePasswordState again.
                FlowManager.LastCredential = null; //reset
            }
            return toReturn;
        }

        private FlowState HandleIPCEvent(IPCEvent ipcEvt)
        {
            FlowState toReturn = this;
            if (ipcEvt.IsShowCommand())
            {
                HandleWindowVisible();
            }
            else if (ipcEvt.IsLogonFailureCommand())
            {
                // HandleWindowVisible still runs on this state, so any Move event it queues is
                // handled by the state returned here.
                toReturn = HandleLogonFailureCommand();
                HandleWindowVisible();
            }
            else if (ipcEvt.IsCloseCommand())
            {
                ViewModel.OnRequestClose();
            }
            else if (ipcEvt.IsHideCommand())
            {
                ViewModel.ShowWindow(false);
            }
            return toReturn;
        }

        public override void SetUpUI()
        {

        }

        #endregion Override Methods

        #region Private and Protected Methods

        private void HandleWindowVisible()
        {
            // With the welcome screen enabled, only its dismissal leads on; otherwise only prior
            // user input does. When neither holds, the state keeps waiting.
            if (RegistryHelper.GetInstance().GetShowWelcomeScreenValue())
            {
                if (FlowManager.WelcomeScreenDismissed)
                {
                    //CLOSE STATE
                    PrepareTransition();
                }
                else
                {
                    ViewModel.ShowViewModel<WelcomeViewModel>(true);
                }
            }
            else
            {
                if (FlowManager.UserInputDetected)
                {
                    //CLOSE STATE
                    ViewModel.ShowViewModel<PleaseWaitViewModel>(false);
                    PrepareTransition();
                }
            }

        }

        private void PrepareTransition()
        {

            FlowManager.Log(string.Format("Deselected state: PrepareTransition :: state {0}", FlowManager.InitSDKStatus.OSLoginStatus.ToString()));
            // Worked case: LastCredential is null and the status is USER_ENROLLED, so
            // MoveToMatchingStateYAPEvent is queued, and HandleEvent turns it into MatchingState
            // on a later tick. Each case returns after a single insert, so one call queues one
            // Move event.
            if (FlowManager.LastCredential != null)
            {
                FlowManager.InsertEvent(new MovetoChangePasswordStateYAPEvent());
                return;
            }

            switch (FlowManager.InitSDKStatus.OSLoginStatus)
            {
                case ServiceOSLoginStatus.PASSWORD_UPDATED:
                    FlowManager.InsertEvent(new MoveToPasswordNeededStateYAPEvent());
                    return;
                case ServiceOSLoginStatus.USER_ENROLLED:
                    FlowManager.InsertEvent(new MoveToMatchingStateYAPEvent());
                    return;
                case ServiceOSLoginStatus.USER_NOT_ENROLLED:
                    FlowManager.InsertEvent(new MoveToStartEnrollmentStateYAPEvent());
                    return;
                case ServiceOSLoginStatus.NO_CAMERA:
                    FlowManager.InsertEvent(new MoveToNoCameraStateYAPEvent());
                    return;
                case ServiceOSLoginStatus.PASSWORD_NEEDED:
                    FlowManager.InsertEvent(new MoveToPasswordNeededStateYAPEvent());
                    return;
                default:
                    // Unknown statuses queue nothing and leave the current state in place.
                    FlowManager.Log("CRITICAL: default case reached in OsLoginStatus swich");
                    return;
            }
        }

        #endregion Private and Protected Methods
    }
}
