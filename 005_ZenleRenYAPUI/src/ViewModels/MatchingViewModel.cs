using System.Windows;
using System.Windows.Media;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class MatchingViewModel : ViewModelBase
    {
        private ImageSource previewFrame;
        private string matchingFeedback;
        private Visibility isPoseVisible = Visibility.Collapsed;

        public ImageSource PreviewFrame
        {
            get { return previewFrame; }
            set { SetProperty(ref previewFrame, value); }
        }

        public string MatchingFeedback
        {
            get { return matchingFeedback; }
            set { SetProperty(ref matchingFeedback, value); }
        }

        public Visibility IsPoseVisible
        {
            get { return isPoseVisible; }
            set { SetProperty(ref isPoseVisible, value); }
        }

        public override bool IsSwitchCameraVisible() { return true; }

        public override bool IsSignInOptionVisible() { return true; }

        public override bool IsEnrollVisible() { return true; }

        public override bool IsFrameContainerVisible() { return true; }
    }
}
