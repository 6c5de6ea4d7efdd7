/*
 * Initializes the SDK on a background task when the state is entered and again on each
 * InitSDKEvent, retrying every second until Init returns SUCCESS. On success the task binds the
 * SDK callbacks, preloads settings and queues MoveToWaitingServiceStateYAPEvent, which HandleEvent
 * turns into WaitingServiceState. Queue inserts are marshalled to the UI dispatcher because the
 * flow and delay timers belong to it.
 */
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;


namespace ZenleRen.YAP.UI.FlowStateMachine
{
    /// <summary>
    /// State that initializes the SDK before waiting for the service
    /// </summary>
    internal class InitializingSDKState : FlowState
    {
        public InitializingSDKState(FlowManager flowManager)
            : base(flowManager)
        {
            Name = "InitializingSDK State";
            InitSDK();
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState toReturn = this;
            if (yeb == null)
            {
                throw new ArgumentNullException("yeb");
            }

            // Not followed by else: after init restarts, the event falls through the chain,
            // matches nothing and leaves this state in place.
            if (yeb is InitSDKEvent)
            {
                InitSDK(); //we want to initializes the SDK again
            }
           
            if (yeb is MoveToWaitingServiceStateYAPEvent) //SDK initialized succesfully - we are going to wait for service connection
            {
                toReturn = new WaitingServiceState(FlowManager);
            }
            else if(yeb is IPCEvent)
            {
                toReturn = HandleIPCEventOnInitializingStates(yeb as IPCEvent);
            }
            else if (yeb is PowerEvent)
            {
                toReturn = HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if(yeb is CancelRequestedYAPEvent)
            {
                // Cancel hides the window and deselects but keeps this state, so the init retry
                // loop continues.
                ViewModel.OnLostFocus();
                SendDeselectToCP();
                ViewModel.ShowWindow(false);
            }
            else if (yeb is UserInputDetectedYAPEvent)
            {
                toReturn = HandleUserInputDetectedOnInitializingStates();
            }
            else if (yeb is WelcomeScreenDismissedEvent)
            {
                toReturn = HandleWelcomeScreenDismissedOnInitializingStates();
            }
            else if(yeb is OnVideoDeviceChangeNotification)
            {
                toReturn = HandleCamerasRefresh();
            }
            return toReturn;
        }

        private void InitSDK()
        {
            Task.Factory.StartNew(() =>
            {
               
                 FlowManager.Log("Flowmanager - InitSDK Start");

                try
                {
                    // The result is reset first so that an exception from Init leaves
                    // NOT_INITIALIZED, which takes the retry path below.
                    FlowManager.InitSDKStatusResult = YAPServiceAPIErrorCode.NOT_INITIALIZED;
                    FlowManager.InitSDKStatusResult = FlowManager.FaceLogin.Init(YAPClientType.FACE_LOGIN);
                }
                catch (Exception ex)
                {
                    FlowManager.Log("Exception occured SDK Init : " + ex.ToString());
                }
                if (FlowManager.InitSDKStatusResult == YAPServiceAPIErrorCode.SUCCESS)
                {
                    
                 FlowManager.Log("Flowmanager - InitSDK SDK_SUCCESS");
                    // Callbacks are bound before the move to WaitingServiceState is queued, so SDK
                    // callbacks already reach the queue when the next state starts.
                    FlowManager.SetupFaceLoginCallbacks();

                    //Sync settings when the user enters the UI
                    SettingsHelper.GetInstance().PreLoadSettings();

                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            FlowManager.Log("Flowmanager - InitSDK Insert MoveToWaitingServiceStateYAPEvent");
                            FlowManager.InsertEvent(new MoveToWaitingServiceStateYAPEvent());
                        });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            FlowManager.Log("Flowmanager - YAPServiceAPIErrorCode not SUCCESS, inserting an InitSDKEvent 1000");
                            // Worked case: Init returns an error, so InitSDKEvent is queued after
                            // 1000 ms, and HandleEvent then calls InitSDK again. This repeats
                            // about once a second until SUCCESS.
                            FlowManager.InsertDelayedEvent(new InitSDKEvent(), 1000);  
                        });
                }
            });
        }

        public override void SetUpUI()
        {
        }
    }
}
