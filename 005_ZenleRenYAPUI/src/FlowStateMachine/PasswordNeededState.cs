/*
 * Login-flow state that asks for the Windows password. The constructor picks the screen messages,
 * the button label and the telemetry factor from the reason, and installs its view model as the
 * current one, so creating this state is what switches the screen. HandleEvent turns submitted
 * credentials into a LoggingInState when FaceLogin accepts them. IPC, cancel, power and camera
 * events go to shared FlowState handlers, and any event type not matched leaves the state
 * unchanged.
 */
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.SDKLibAdapter;
using System;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    internal class PasswordNeededState : FlowState
    {
        private PasswordNeededViewModel passwordNeededViewModel;
        /// <summary>
        /// Set once in the constructor from the reason, then passed to LoggingInState on a
        /// successful sign-in.
        /// </summary>
        private TelemetryHelper.FactorType factorType;

        public PasswordNeededState(FlowManager flowManager, EnumPasswordNeededReason passwordNeededReason)
            : base (flowManager)
        {
            this.Name = "PasswordNeededState " + passwordNeededReason;
            FlowManager.Log("PasswordNeeded:: constructor");
            // Only REQUEST marks the OS login as required in the shared SDK status. SPOOFING and
            // RETRIES_LIMIT leave that status as it is.
            if (passwordNeededReason == EnumPasswordNeededReason.REQUEST)
            {
                this.FlowManager.InitSDKStatus.OSLoginStatus = ServiceOSLoginStatus.REQUIERED;
            }

            this.passwordNeededViewModel = ViewModel.GetViewModel<PasswordNeededViewModel>();
            this.passwordNeededViewModel.PasswordNeededReason = passwordNeededReason;
            this.passwordNeededViewModel.SelectedUser = null;
            ViewModel.CurrentViewModel = this.passwordNeededViewModel;

            switch (passwordNeededReason)
            {
                case EnumPasswordNeededReason.SPOOFING:
                    this.passwordNeededViewModel.FirstLineMessage = StringResourceManager.GetResource("PasswordNeededScreen_spoof_label");
                    this.passwordNeededViewModel.SecondLineMessage = string.Empty;
                    this.passwordNeededViewModel.SubmitCommandContent = StringResourceManager.GetResource("SignInOptions_Login_Btn_Label");
                    this.factorType = TelemetryHelper.FactorType.USER_PASSWORD_SPOOF;
                    break;
                // RETRIES_LIMIT sets no SubmitCommandContent, so the button keeps whatever label
                // the view model already holds.
                case EnumPasswordNeededReason.RETRIES_LIMIT:
                    this.passwordNeededViewModel.FirstLineMessage = StringResourceManager.GetResource("PasswordNeededScreen_first_label");
                    this.passwordNeededViewModel.SecondLineMessage = StringResourceManager.GetResource("PasswordNeededScreen_second_label");
                    this.factorType = TelemetryHelper.FactorType.OS_PASSWORD_LOGIN;
                    break;
                // REQUEST has no case of its own, so it lands here along with any other reason and
                // gets the generic sign-in title.
                default:
                    this.passwordNeededViewModel.FirstLineMessage = StringResourceManager.GetResource("SignInOptions_Title");
                    this.passwordNeededViewModel.SecondLineMessage = string.Empty;
                    this.passwordNeededViewModel.SubmitCommandContent = StringResourceManager.GetResource("SignInOptions_Login_Btn_Label");
                    this.factorType = TelemetryHelper.FactorType.OS_PASSWORD_LOGIN;
                    break;

            }
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            // Defaults to staying in this state, so events of unlisted types are ignored.
            FlowState retState = this;
            if (yeb == null)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is IPCEvent) /// IPC Event
            {
                retState = this.HandleIPCEventOnNotPreviewStates(yeb as IPCEvent);
            }
            else if (yeb is SignInOptionsEvent) /// SignInOptions
            {
                ViewModel.MainFeedback = StringResourceManager.GetResource("Main_Feedback_WAITING");
                // The event's fields are copied into a fresh Credential. Right after that, the
                // event's Password is blanked, so only the Credential keeps it.
                Credential credential = new Credential();
                credential.Domain = (yeb as SignInOptionsEvent).Domain;
                credential.Password = (yeb as SignInOptionsEvent).Password;
                credential.UserName = (yeb as SignInOptionsEvent).Username;
                (yeb as SignInOptionsEvent).Password = String.Empty;
                // On success, control passes to LoggingInState with this screen's factor type. On
                // failure, the state stays put and the view model switches to the wrong-password
                // message and the start-again button label. The waiting feedback is also cleared.
                if (this.FlowManager.FaceLogin.IsWindowsUserValid(credential))
                {
                    retState = new LoggingInState(this.FlowManager, credential, this.factorType, null);
                }
                else
                {
                    this.passwordNeededViewModel.WrongPasswordMessage = StringResourceManager.GetResource("Wrong_Password_Message");
                    this.passwordNeededViewModel.SubmitCommandContent = StringResourceManager.GetResource("Step1_Button_Start_Again");
                    this.passwordNeededViewModel.IsInvalidPassword = true;
                    ViewModel.MainFeedback = string.Empty;
                }
            }
            else if(yeb is MoveToStartEnrollmentStateYAPEvent) /// Show start enrollment from associated users
            {
                retState = new StartEnrollState(this.FlowManager);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                // Cancel is reported here with the OS_PASSWORD_LOGIN source, while
                // WaitingServiceState reports DEVICE_LOGIN.
                retState = this.HandleCancelRequested(CancelRequestedSource.OS_PASSWORD_LOGIN);
            }
            else if (yeb is PowerEvent) 
            {
                retState = this.HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                retState = this.HandleCamerasRefresh();
            }

            return retState;
        }

        /// <summary>
        /// Left empty because the constructor has already filled and installed the view model.
        /// </summary>
        public override void SetUpUI()
        {
        }

    }

}
