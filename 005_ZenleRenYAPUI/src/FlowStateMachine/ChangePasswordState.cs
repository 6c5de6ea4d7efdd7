/*
 * Runs the password screen shown when a password must be changed. The constructor reuses the
 * shared PasswordNeededViewModel, and HandleEvent consumes the credentials the user submits. If
 * the incoming credential's domain and user name match an entry in the view model's user list, the
 * screen is set up for a password change with that user preselected. Otherwise it is set up for an
 * account update with no user selected. A submitted password is checked with IsWindowsUserValid,
 * then passed to ChangePassword, and the flow moves to LoggingInState. Other events lead to
 * deselection, closing or hiding the window, power handling or cancellation.
 */
namespace ZenleRen.YAP.UI.FlowStateMachine
{
    using ZenleRen.YAP.SDKLibAdapter;
    using ZenleRen.YAP.UI.Events;
    using ZenleRen.YAP.UI.ViewModels;
    using System;
    using System.Linq;

    /// <summary>
    /// Change password state.
    /// </summary>
    class ChangePasswordState : FlowState
    {
        /// <summary>
        /// Shared view model configured in the constructor; HandleEvent later writes the
        /// wrong-password text into it.
        /// </summary>
        private PasswordNeededViewModel _passwordNeededViewModel;

        /// <summary>
        /// Gets or sets the credential received for password typed in SignIn option
        /// </summary>
        public Credential Credential { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePasswordState"/> class.
        /// </summary>
        /// <param name="flowManager">flow manager</param>
        /// <param name="credential">username and domain</param>
        public ChangePasswordState(FlowManager flowManager, Credential credential) : base(flowManager)
        {
            // Rejected up front because the user lookup below reads Credential.Domain and
            // Credential.UserName.
            if (null == credential)
            {
                throw new ArgumentNullException("credential");
            }

            Credential = credential;
            Name = "ChangePassword State";
            this._passwordNeededViewModel = ViewModel.GetViewModel<PasswordNeededViewModel>();
            // Clears any second-line text that an earlier state left in the shared view model.
            this._passwordNeededViewModel.SecondLineMessage = string.Empty;
            //get the SelectedUser
            WindowsUser selectedUser = this._passwordNeededViewModel.UsersList.FirstOrDefault(p => ((p.Domain == Credential.Domain) && (p.UserName == Credential.UserName)));
            // A match needs both domain and user name to be equal. For example, the same user name
            // under another domain falls to the else branch.
            if (selectedUser != null)
            {
                // Known user: the screen asks for a password change, labels the submit button as
                // verify and preselects the matching user.
                this._passwordNeededViewModel.PasswordNeededReason = EnumPasswordNeededReason.CHANGE_PASSWORD;
                this._passwordNeededViewModel.FirstLineMessage = StringResourceManager.GetResource("ChangePasswordScreen_label");
                this._passwordNeededViewModel.SubmitCommandContent = StringResourceManager.GetResource("Btn_Verify_Content");                
                this._passwordNeededViewModel.SelectedUser = selectedUser;
            }
            else
            {
                // No match: the screen switches to the account-update reason with the link
                // subtitle and button, and clears the selection so no user from an earlier screen
                // stays selected.
                this._passwordNeededViewModel.PasswordNeededReason = EnumPasswordNeededReason.UPDATE_ACCOUNT;
                this._passwordNeededViewModel.FirstLineMessage = StringResourceManager.GetResource("Step3_Subtitle");                
               this._passwordNeededViewModel.SubmitCommandContent = StringResourceManager.GetResource("Step3_Button_Link");
                this._passwordNeededViewModel.SelectedUser = null;
            }
            this.ViewModel.CurrentViewModel = this._passwordNeededViewModel;
        }

        /// <summary>
        /// handles the events received by this state
        /// </summary>
        /// <param name="yeb">event</param>
        /// <returns>This for no changes, or a new FlowState</returns>
        public override FlowState HandleEvent(YAPEvent yeb)
        {
            // Defaults to staying in this state, so any event type not matched below is ignored.
            FlowState result = this;

            if (null == yeb)
            {
                throw new ArgumentNullException("yeb");
            }

            if (yeb is SignInOptionsEvent)
            {            
                SignInOptionsEvent inOptionsEvent = yeb as SignInOptionsEvent;
                // The submitted values overwrite the credential given to the constructor. The
                // change therefore applies to whatever account was typed, not necessarily the
                // preselected one.
                Credential.Domain = inOptionsEvent.Domain;
                Credential.UserName = inOptionsEvent.Username;
                Credential.Password = inOptionsEvent.Password;
                // Clears the event's copy of the password once it has been moved into the
                // credential.
                inOptionsEvent.Password = string.Empty;
                // Only a validated credential reaches ChangePassword. On failure the state stays
                // as it is and shows the wrong-password message, so the user can submit again.
                if (FlowManager.FaceLogin.IsWindowsUserValid(Credential))
                {
                    YAPServiceAPIErrorCode err = FlowManager.FaceLogin.ChangePassword(Credential);
                    if (err == YAPServiceAPIErrorCode.YAP_SUCCESS)
                    {
                        FlowManager.Log("Password changed successfully");
                    }
                    else
                    {
                        FlowManager.Log("Error changing password: " + err.ToString());
                    }
                    // Moves on to LoggingInState after the ChangePassword call whatever code it
                    // returned; the code only decides which log line is written.
                    result = new LoggingInState(FlowManager, Credential, TelemetryHelper.FactorType.MATCH_PASSWORD_CHANGED);
                }
                else
                {
                    _passwordNeededViewModel.WrongPasswordMessage = StringResourceManager.GetResource("Wrong_Password_Message");
                }
            }
            else if (yeb is MoveToDeselectedStateYAPEvent)
            {
                result = new DeselectedState(FlowManager);
            }
            else if (yeb is IPCEvent)
            {
                IPCEvent CommandIPC = yeb as IPCEvent;
                // Close removes the face-login callbacks before asking the view to close. Hide
                // only hides the window and keeps this state.
                if (CommandIPC.IsCloseCommand())
                {
                    this.FlowManager.RemoveFaceLoginCallbacks();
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
                // Drops the stored credential before handing cancellation to the base handler with
                // the device-login source.
                Credential = null;
                result = this.HandleCancelRequested(FlowState.CancelRequestedSource.DEVICE_LOGIN);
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
