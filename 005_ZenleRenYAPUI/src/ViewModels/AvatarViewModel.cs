using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI.ViewModels
{
    /// <summary>
    /// Matching screen that shows an avatar following the face instead of the camera picture.
    /// </summary>
    public class AvatarViewModel : ViewModelBase
    {
        private FP_location avatar;
        private string matchingFeedback;

        /// <summary>Avatar pose of the last frame; null hides the avatar.</summary>
        public FP_location Avatar
        {
            get { return avatar; }
            set { SetProperty(ref avatar, value); }
        }

        public string MatchingFeedback
        {
            get { return matchingFeedback; }
            set { SetProperty(ref matchingFeedback, value); }
        }

        public override bool IsSwitchCameraVisible() { return true; }

        public override bool IsSignInOptionVisible() { return true; }

        public override bool IsEnrollVisible() { return true; }

        public override bool IsFrameContainerVisible() { return true; }
    }
}
