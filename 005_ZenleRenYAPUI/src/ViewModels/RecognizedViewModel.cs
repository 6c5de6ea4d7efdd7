using System.Windows.Media;

namespace ZenleRen.YAP.UI.ViewModels
{
    public class RecognizedViewModel : ViewModelBase
    {
        private ImageSource previewFrame;

        public ImageSource PreviewFrame
        {
            get { return previewFrame; }
            set { SetProperty(ref previewFrame, value); }
        }

        // Logging in cannot be cancelled.
        public override bool IsCloseVisible() { return false; }

        public override bool IsFrameContainerVisible() { return true; }
    }
}
