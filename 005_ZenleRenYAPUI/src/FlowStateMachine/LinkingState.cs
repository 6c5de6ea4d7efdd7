/*
 * Handles the screen where the user links a Windows account to the face enrollment by typing its
 * password. Both constructors set up the shared PasswordNeededViewModel for the link reason. The
 * e-mail constructor clears the selected user, while the credential constructor preselects the
 * matching user when domain and user name are present. A submitted password is validated, then
 * LocalEnroll runs with the stored e-mail attached. The outcome arrives later as
 * EnrollSuccessfulEvent, which moves to EnrollSuccessfulState, or as EnrollErrorEvent, which keeps
 * this state and offers a retry.
 */
namespace ZenleRen.YAP.UI.FlowStateMachine
{
    using ZenleRen.YAP.UI.Events;
    using ZenleRen.YAP.UI.ViewModels;
    using ZenleRen.YAP.SDKLibAdapter;
    using System;
    using System.Linq;

    /// <summary>
    /// new state to keep state and handle the events for link Password dialog
    /// </summary>
    class LinkingState : FlowState
    {
        /// <summary>
        /// Shared view model that receives this state's texts, flags and user selection.
        /// </summary>
        private PasswordNeededViewModel linkingModel;
        /// <summary>
        /// Credential from the last submitted sign-in. It is handed to EnrollSuccessfulState, so it
        /// must describe the linked account when the success event arrives.
        /// </summary>
        private Credential credential;
        /// <summary>
        /// E-mail copied into the credential only after its password has been validated.
        /// </summary>
        private string email;

        public LinkingState(FlowManager flowManager, string email) : base(flowManager)
        {
            Name = "Linking State";
            this.email = email;
            linkingModel = ViewModel.GetViewModel<PasswordNeededViewModel>();
            linkingModel.PasswordNeededReason = EnumPasswordNeededReason.LINK;
            linkingModel.SubmitCommandContent = StringResourceManager.GetResource("Step3_Button_Link");
            // Clears error text left by an earlier attempt.
            linkingModel.WrongPasswordMessage = string.Empty;
            linkingModel.SelectedUser = null;
            linkingModel.FirstLineMessage = StringResourceManager.GetResource("Step3_Subtitle");
            ViewModel.CurrentViewModel = linkingModel;
        }

        public LinkingState(FlowManager flowManager, Credential credential) : base(flowManager)
        {
            Name = "Linking State";
            this.credential = credential;
            // Reads Email from the credential here, so callers of this constructor must pass a
            // non-null credential.
            email = credential.Email;
            linkingModel = ViewModel.GetViewModel<PasswordNeededViewModel>();
            linkingModel.PasswordNeededReason = EnumPasswordNeededReason.LINK;
            linkingModel.SubmitCommandContent = StringResourceManager.GetResource("Step3_Button_Link");
            linkingModel.WrongPasswordMessage = string.Empty;

            // Preselects only when both domain and user name are non-blank; a blank domain, for
            // example, leaves the selection empty. FirstOrDefault yields null when no list entry
            // matches both values.
            if ((null != this.credential) &&
                (false == String.IsNullOrWhiteSpace(this.credential.Domain)) &&
                (false == String.IsNullOrWhiteSpace(this.credential.UserName)))
            {
                linkingModel.SelectedUser = linkingModel.UsersList.FirstOrDefault(win => win.Domain == this.credential.Domain && win.UserName == this.credential.UserName);
            }
            else
            {
                linkingModel.SelectedUser = null;
            }

            linkingModel.FirstLineMessage = StringResourceManager.GetResource("Step3_Subtitle");
            ViewModel.CurrentViewModel = linkingModel;
        }

        /// <summary>
        /// handles the events received by this state
        /// </summary>
        /// <param name="yeb">event</param>
        /// <returns>This for no changes, or a new FlowState</returns>
        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState result = this;
            FlowManager.Log("---FeedbackState: event:" + yeb.Name);

            if (null == yeb)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is MoveToDeselectedStateYAPEvent)
            {
                result = new DeselectedState(this.FlowManager);
            }
            else if (yeb is SignInOptionsEvent)
            {
                SignInOptionsEvent inOptionsEvent = (SignInOptionsEvent)yeb;
                // A new credential is built for each submission and replaces any earlier one, so a
                // retry carries over no old values.
                credential = new Credential();
                credential.Domain = inOptionsEvent.Domain;
                credential.Password = inOptionsEvent.Password;
                credential.UserName = inOptionsEvent.Username;

                // A valid password starts LocalEnroll, whose outcome comes back later as an enroll
                // event. The returned code is logged only on failure but is sent to telemetry in
                // every case.
                if (FlowManager.FaceLogin.IsWindowsUserValid(credential))
                {
                    credential.Email = email;
                    ViewModel.MainFeedback = StringResourceManager.GetResource("Main_Feedback_WAITING");
                    YAPServiceAPIErrorCode err = FlowManager.FaceLogin.LocalEnroll(credential);
                    if (err != YAPServiceAPIErrorCode.YAP_SUCCESS)
                    {
                        this.FlowManager.Log("ERROR performing LocalEnroll: " + err.ToString());
                    }
                    TelemetryHelper.SendOSLinking(err.ToString());
                }
                else
                {
                    // Wrong password: shows the error, relabels the button as start again and
                    // re-enables it with the invalid-password flag set, keeping this state.
                    linkingModel.WrongPasswordMessage = StringResourceManager.GetResource("Step3_Error_Incorrect_Password");
                    linkingModel.SubmitCommandContent = StringResourceManager.GetResource("Step1_Button_Start_Again");
                    linkingModel.IsLoginButtonEnabled = true;
                    linkingModel.IsInvalidPassword = true;
                }
                // Clears the event's copy of the password once either branch has used it.
                inOptionsEvent.Password = string.Empty;
            }
            else if (yeb is EnrollSuccessfulEvent)
            {
                ViewModel.MainFeedback = string.Empty;
                // Passes on the credential built from the last submission.
                result = new EnrollSuccessfulState(this.FlowManager, credential);
            }
            else if (yeb is EnrollErrorEvent)
            {
                ViewModel.MainFeedback = string.Empty;
                // A link failure keeps this state, shows the linking error and re-enables the
                // button so the user can submit again.
                linkingModel.WrongPasswordMessage = StringResourceManager.GetResource("Step3_Error_Linking");
                linkingModel.SubmitCommandContent = StringResourceManager.GetResource("Step1_Button_Start_Again");
                linkingModel.IsLoginButtonEnabled = true;
            }
            else if (yeb is IPCEvent)
            {
                IPCEvent CommandIPC = yeb as IPCEvent;
                if (CommandIPC.IsCloseCommand())
                {
                    this.ViewModel.OnRequestClose();
                }
                else if (CommandIPC.IsHideCommand())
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
                // Cancellation is reported with the enroll source.
                result = this.HandleCancelRequested(FlowState.CancelRequestedSource.ENROLL); 
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                result = HandleCamerasRefresh();
            }

            return result;
        }

        /// <summary>
        /// Sets up the UI; nothing to do for this state.
        /// </summary>
        public override void SetUpUI()
        {
        }
    }
}
