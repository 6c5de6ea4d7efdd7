/*
 * Base of a small state machine that decides which face-quality message the displayer shows. Each
 * subclass overrides ShowFeedback or HandleEvent, and it moves the machine on by assigning a new
 * state to FeedbackDisplayer.FeedbackState.
 */
using ZenleRen.YAP.UI.Common.Resources;
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI.FlowStateMachine.ReceivedFrameFeedbackStates
{
    internal abstract class ReceivedFrameFeedbackState
    {
        protected IReceivedFrameFeedbackDisplayer FeedbackDisplayer;
        public string Name;
        protected readonly ResourceManagerBase<string> StringResourceManager;

        public ReceivedFrameFeedbackState(IReceivedFrameFeedbackDisplayer feedbackDisplayer)
        {
            this.FeedbackDisplayer = feedbackDisplayer;
            this.StringResourceManager = ResourceManagerFactory.Instance.GetStringResourceManager();
        }

        /// <summary>
        /// The default does nothing, so a state that doesn't override it ignores incoming frame
        /// quality.
        /// </summary>
        public virtual void ShowFeedback(FaceQuality faceQuality)
        {
        }

        public virtual void HandleEvent(YAPEvent evt)
        {
        }
    }

}
