/*
 * Holds the message that was just shown. The constructor schedules a T2_TimeOutEvent after the T2
 * setting, and only that event moves the machine back to ShowNextFeedbackState. Frame results that
 * arrive meanwhile reach the empty base ShowFeedback and are dropped.
 */
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI.FlowStateMachine.ReceivedFrameFeedbackStates
{
    internal class ShowingFeedbackState : ReceivedFrameFeedbackState
    {
        public ShowingFeedbackState(IReceivedFrameFeedbackDisplayer parent) : 
            base(parent)
        {
            this.Name = "ShowingFeedback";

            parent.InsertDelayedEvent(new T2_TimeOutEvent(), SettingsHelper.GetInstance().T2);
        }

        public override void HandleEvent(YAPEvent evt)
        {
            if (evt is T2_TimeOutEvent)
            {
                this.FeedbackDisplayer.FeedbackState = new ShowNextFeedbackState(this.FeedbackDisplayer);
            }
        }
    }

}
