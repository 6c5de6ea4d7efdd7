/*
 * Feedback state that is ready to show the next message. The next face-quality result is mapped to
 * a localized string, and the state then hands over to ShowingFeedbackState. That state holds the
 * message for the T2 delay and then comes back here. A quality value with no case sets no text but
 * still triggers the hand-over.
 */
using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI.FlowStateMachine.ReceivedFrameFeedbackStates
{
    internal class ShowNextFeedbackState : ReceivedFrameFeedbackState
    {
        public ShowNextFeedbackState(IReceivedFrameFeedbackDisplayer parent) :
            base(parent)
        {
            this.Name = "ShowNextFeedback";
        }

        public override void ShowFeedback(FaceQuality faceQuality)
        {
            switch (faceQuality)
            {
                case FaceQuality.DISTANT:
                    this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_FACE_QUALITY_DISTANT"));
                    break;
                case FaceQuality.GOOD:
                    {
                        // With a blink liveness mode, the user is asked to blink and the face
                        // indicator turns blue. Otherwise the recognizing message includes the
                        // userName that ThereIsOnlyOneUser outputs when it returns true, or falls
                        // back to a generic text.
                        FaceLivenessType livenessType = SettingsHelper.GetInstance().BlinkMatch;
                        string userName;
                        if (livenessType == FaceLivenessType.Blink || livenessType == FaceLivenessType.Blink_Strict)
                        {
                            this.FeedbackDisplayer.SetFaceIndicatorColor(FaceIndicatorColor.BLUE);
                            this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_BLINK_NOW"));
                        }
                        else if (FlowManager.GetInstance().ThereIsOnlyOneUser(out userName))
                        {
                            // Plain concatenation with no spaces added: for userName "user1" this
                            // is the Feedback_RECOGNIZING text, then "user1", then the
                            // Feedback_3POINTS text.
                            this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_RECOGNIZING") + userName + StringResourceManager.GetResource("Feedback_3POINTS"));
                        }
                        else
                        {
                            this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_RECOGNIZING_YOU"));
                        }
                    }
                    break;
                case FaceQuality.LOW_LIGHT:
                    this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_FACE_QUALITY_LOW_LIGHT"));
                    break;
                // Three ways of losing sight of the face share one message.
                case FaceQuality.NO_FACE:
                case FaceQuality.FACE_LOST:
                case FaceQuality.OUT_OF_FRAME:
                    this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_WE_CANT_SEE_YOU"));
                    break;
                case FaceQuality.NOT_FRONTAL:
                    this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_FACE_QUALITY_NOT_FRONTAL"));
                    break;
            }

            // Runs after every branch, including quality values with no case, so each call to
            // ShowFeedback leaves this state.
            this.FeedbackDisplayer.FeedbackState = new ShowingFeedbackState(this.FeedbackDisplayer);
        }
    }

}
