/*
 * Shows the recognized screen after a successful match and, once a delay runs out, hands the
 * matched credential to a logon process. The constructor shows the recognized view with the last
 * camera frame, queues a delayed CloseOKViewEvent and sends the login-success telemetry. When that
 * event arrives, HandleEvent writes the credential into shared memory, sends a LOGON command over
 * a pipe, hides the window and returns to the deselected state whatever the outcome.
 */
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.IPC;
using ZenleRen.YAP.UI.ViewModels;
using System;
using System.Collections.Generic;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    class LoggingInState : FlowState
    {
        private Credential Credential { get; set; }
        private RecognizedViewModel _viewModel;

        public LoggingInState(FlowManager flowManager, Credential credential, TelemetryHelper.FactorType factorType, Frame lastFrame = null)
            : base(flowManager)
        {
            // A null credential is refused up front because HandleEvent later reads its fields for
            // the logon.
            if (credential == null)
                throw new ArgumentNullException("credential");

            this.Credential = credential;
            Name = "LoggingIn State";
            ConfigureUI(lastFrame);
            // The logon itself waits for this delayed event, so the recognized view stays up for
            // the configured timeout first.
            FlowManager.InsertDelayedEvent(new CloseOKViewEvent(), SettingsHelper.GetInstance().GetRecognizedOKTimeout());

            SendTelemetry(credential, factorType);

            ViewModel.MainFeedback = string.Empty;
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState nextState = this;
            if (yeb == null)
                throw new ArgumentNullException("yeb");

            if (yeb is CloseOKViewEvent)
            {
                FlowManager.Log("LoggingInState - HandleEvent - [HC] Match found, logging in...");
                ClientChannel channel = null;
                IPCClient client = null;
                try
                {
                    IPCMessagePayload message = BuildMessage();

                    // The LOGON message is built from an empty dictionary, so the domain, user
                    // name, password and user id are not in it; they are written here, ahead of
                    // the send.
                    MemoryMappedFileHelper memoryMapped = new MemoryMappedFileHelper();
                    memoryMapped.Write(Credential.Domain, Credential.UserName, Credential.Password, Credential.UserId);

                    channel = new PipeClientChannel();
                    client = new IPCClient(channel);
                    client.Send(message);
                }
                catch (Exception ex)
                {
                    // A failure in building, writing or sending is only logged; the finally block
                    // still hides the window and leaves for the deselected state.
                    FlowManager.Log(ex.Message);
                }
                finally
                {
                    ViewModel.ShowWindow(false);
                    nextState = new DeselectedState(FlowManager);
                }
            }
            else if (yeb is MoveToDeselectedStateYAPEvent)
            {
                nextState = new DeselectedState(FlowManager);
            }
            else if (yeb is PowerEvent)
            {
                nextState = HandlePowerEventOnNotPreviewStates(yeb as PowerEvent);
            }

            return nextState;
        }

        public override void SetUpUI()
        {
            
        }

        private void ConfigureUI(Frame lastFrame)
        {
            
            _viewModel = ViewModel.ShowViewModel<RecognizedViewModel>(false);
            if (lastFrame != null)
            {
                _viewModel.PreviewFrame = Utils.LoadBitmap(lastFrame.Image, lastFrame.Width, lastFrame.Height);
            }
        }

        private void SendTelemetry(Credential credential, TelemetryHelper.FactorType factorType)
        {
            // A telemetry error is logged and otherwise ignored, so it does not stop the login.
            YAPServiceAPIErrorCode error = TelemetryHelper.SendDeviceLoginSuccessMetric(factorType);

            if (error != YAPServiceAPIErrorCode.Success)
            {
                FlowManager.Log("ERROR sending telemetry: " + error.ToString());
            }
        }

        private IPCMessagePayload BuildMessage()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            IPCMessagePayload message = new IPCMessagePayload(dict)
            {
                Command = IPCCommand.LOGON.ToString()
            };
            
            return message;
        }
    }
}
