using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class CreatingTemplateViewModel : ViewModelBase
    {
        public enum EnrollingStatus
        {
            NotStarted,
            Started,
            Successful
        }

        private EnrollingStatus status;
        private string enrollingFeedback;
        private ImageSource previewFrame;
        private string firstLineMessage;
        private string secondLineMessage;
        private Visibility isTitlesVisible = Visibility.Visible;
        private Visibility isFeedbackVisible = Visibility.Collapsed;

        public CreatingTemplateViewModel()
        {
            StartCommand = new RelayCommand(param => FlowManager.InsertEvent(new StartCreateTemplateEvent()));
        }

        /// <summary>Start button (cmdStart): begins creating the template.</summary>
        public ICommand StartCommand { get; }

        public EnrollingStatus Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        public string EnrollingFeedback
        {
            get { return enrollingFeedback; }
            set { SetProperty(ref enrollingFeedback, value); }
        }

        public ImageSource PreviewFrame
        {
            get { return previewFrame; }
            set { SetProperty(ref previewFrame, value); }
        }

        public string FirstLineMessage
        {
            get { return firstLineMessage; }
            set { SetProperty(ref firstLineMessage, value); }
        }

        public string SecondLineMessage
        {
            get { return secondLineMessage; }
            set { SetProperty(ref secondLineMessage, value); }
        }

        public Visibility IsTitlesVisible
        {
            get { return isTitlesVisible; }
            set { SetProperty(ref isTitlesVisible, value); }
        }

        public Visibility IsFeedbackVisible
        {
            get { return isFeedbackVisible; }
            set { SetProperty(ref isFeedbackVisible, value); }
        }

        public override bool IsSwitchCameraVisible() { return true; }

        public override bool IsSignInOptionVisible() { return true; }

        public override bool IsFrameContainerVisible() { return true; }
    }
}
