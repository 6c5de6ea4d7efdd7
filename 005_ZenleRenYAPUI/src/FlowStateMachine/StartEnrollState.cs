/*
 * Starts enrollment: it restarts the biometric stream, starts the enrollment timer and shows live
 * camera frames until the event to create a template arrives. The constructor shows the
 * please-wait view while it sets the creating-template view model's status, titles and messages;
 * the first received frame then shows that view and each frame updates its preview. The
 * deselected, sign-in and cancel paths stop the biometric stream, and a hide command queues the
 * deselected move rather than switching directly.
 */
using System;
using System.Windows;

using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI.FlowStateMachine
{
    class StartEnrollState : FlowState
    {
        private CreatingTemplateViewModel templateModel;
        private bool isFirstFrame;

        public StartEnrollState(FlowManager flowManager)
            : base(flowManager)
        {
            Name = "StartEnroll State";

            isFirstFrame = true;

            ViewModel.ShowViewModel<PleaseWaitViewModel>(false);
            // The view model is configured here while the please-wait view is up; it is displayed
            // through ShowViewModel on the first frame.
            templateModel = ViewModel.GetViewModel<CreatingTemplateViewModel>();
            templateModel.Status = CreatingTemplateViewModel.EnrollingStatus.NotStarted;
            templateModel.EnrollingFeedback = string.Empty;
            templateModel.IsTitlesVisible = Visibility.Visible;
            templateModel.IsFeedbackVisible = Visibility.Collapsed;
            templateModel.FirstLineMessage = StringResourceManager.GetResource("Step1_Column1_Subtitle");
            templateModel.SecondLineMessage = StringResourceManager.GetResource("Step1_Column1_Content");
            // Stopping before requesting makes enrollment begin with a fresh stream, whatever the
            // previous state left running.
            flowManager.FaceLogin.StopBiometricData();

            flowManager.FaceLogin.GetBiometricData();
            FlowManager.StartEnrollmentTimer();
        }

        public override FlowState HandleEvent(YAPEvent yeb)
        {
            FlowState nextState = this;
            if (yeb == null)
                throw new ArgumentNullException("yeb");

            if (yeb is MoveToDeselectedStateYAPEvent)
            {
                FlowManager.FaceLogin.StopBiometricData();
                templateModel.Status = CreatingTemplateViewModel.EnrollingStatus.NotStarted;
                nextState = new DeselectedState(FlowManager);
            }
            else if (yeb is ReceivedFrameYAPEvent)
            {
                ShowFrame((yeb as ReceivedFrameYAPEvent).Frame);
            }
            else if (yeb is ReceivedFrameErrorYAPEvent)
            {
                nextState = new CutOffState(FlowManager, (yeb as ReceivedFrameErrorYAPEvent).Error);
            }
            else if (yeb is StartCreateTemplateEvent)
            {
                // The timer is switched to the template-creation timer before moving on, so
                // CreatingTemplateState runs under that timer instead of the enrollment one.
                FlowManager.ChangeTimerToCreatingTemplateTimer();
                nextState = new CreatingTemplateState(FlowManager);
            }
            else if (yeb is IPCEvent)
            {
                IPCEvent ipcEvent = yeb as IPCEvent;
                if (ipcEvent.IsCloseCommand())
                {
                    FlowManager.RemoveFaceLoginCallbacks();
                    FlowManager.FaceLogin.StopBiometricData();
                    ViewModel.OnRequestClose();
                }
                else if (ipcEvent.IsHideCommand())
                {
                    ViewModel.ShowWindow(false);
                    // The hide path queues MoveToDeselectedStateYAPEvent rather than switching
                    // here; that event later stops the biometric stream and resets the view status
                    // in the branch above.
                    FlowManager.InsertEvent(new MoveToDeselectedStateYAPEvent());
                }
            }
            else if (yeb is PowerEvent)
            {
                nextState = HandlePowerEventOnStatesWithPreview(yeb as PowerEvent);
            }
            else if (yeb is CancelRequestedYAPEvent)
            {
                FlowManager.FaceLogin.StopBiometricData();
                nextState = HandleCancelRequested(CancelRequestedSource.ENROLL);
            }
            else if (yeb is OnSignOptionsButtonPressed)
            {
                FlowManager.FaceLogin.StopBiometricData();
                nextState = new PasswordNeededState(FlowManager, EnumPasswordNeededReason.SIGN_IN);
            }
            else if (yeb is OnVideoDeviceChangeNotification)
            {
                nextState = HandleCamerasRefresh();
                // The biometric stream is stopped only when the refresh picks another state;
                // otherwise enrollment goes on.
                if (!ReferenceEquals(nextState, this))
                {
                    FlowManager.FaceLogin.StopBiometricData();
                }
            }

            return nextState;
        }

        public override void SetUpUI()
        {
            //nothing to do...
        }

        private void ShowFrame(Frame frame)
        {
            if (isFirstFrame)
            {
                // templateModel is replaced by whatever ShowViewModel returns, and the main
                // feedback line is cleared once; later frames only update the preview.
                templateModel = ViewModel.ShowViewModel<CreatingTemplateViewModel>(false);
                isFirstFrame = false;
                ViewModel.MainFeedback = string.Empty;
            }

            templateModel.PreviewFrame = Utils.LoadBitmap(frame.Image, frame.Width, frame.Height);
        }
    }
}
