/*
 * Initial feedback state. The first frame result starts the T0 timer and, when showFirstMessage is
 * true, shows the security message. Later frames are ignored until T0_TimeOutEvent switches the
 * machine to ShowNextFeedbackState.
 */
using System;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI.FlowStateMachine.ReceivedFrameFeedbackStates
{
    internal class WaitingFirstFeedbackState : ReceivedFrameFeedbackState
    {
        private readonly bool _showFirstMessage;
        /// <summary>
        /// Swapped from ShowFirstFeedback to the empty ShowNotFirstFeedback after the first call,
        /// so this state instance schedules the T0 timer only once.
        /// </summary>
        private Action<FaceQuality> _showFeedbackHandler;

        public WaitingFirstFeedbackState(IReceivedFrameFeedbackDisplayer parent, bool showFirstMessage) :
            base(parent)
        {
            this.Name = "WaitingFirstFeedback";
            this._showFirstMessage = showFirstMessage;
            this._showFeedbackHandler = this.ShowFirstFeedback;
        }

        public override void ShowFeedback(FaceQuality faceQuality)
        {
            this._showFeedbackHandler(faceQuality);
        }

        /// <summary>
        /// The faceQuality value is not read here. Only the arrival of a frame matters, and it
        /// starts the T0 countdown.
        /// </summary>
        private void ShowFirstFeedback(FaceQuality faceQuality)
        {
            this.FeedbackDisplayer.InsertDelayedEvent(new T0_TimeOutEvent(), SettingsHelper.GetInstance().T0);
            if (this._showFirstMessage)
            {
                this.FeedbackDisplayer.SetFeedback(StringResourceManager.GetResource("Feedback_IMAGE_FILTERED_FOR_SECURUTY"));
            }

            this._showFeedbackHandler = this.ShowNotFirstFeedback;
        }

        private void ShowNotFirstFeedback(FaceQuality faceQuality)
        {
        }

        public override void HandleEvent(YAPEvent evt)
        {
            if (evt is T0_TimeOutEvent)
            {
                this.FeedbackDisplayer.FeedbackState = new ShowNextFeedbackState(this.FeedbackDisplayer);
            }
        }
    }

}
