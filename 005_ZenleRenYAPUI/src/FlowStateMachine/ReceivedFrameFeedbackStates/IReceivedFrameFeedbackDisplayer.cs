/*
 * Lets frame-feedback states drive the view: set the current feedback state, show feedback text
 * and the face-indicator color, and schedule a YAPEvent after a delay.
 */
using ZenleRen.YAP.UI.Events;
using ZenleRen.YAP.UI.ViewModels;
using ZenleRen.YAP.SDKLibAdapter;

namespace ZenleRen.YAP.UI.FlowStateMachine.ReceivedFrameFeedbackStates
{
    internal interface IReceivedFrameFeedbackDisplayer
    {
        void InsertDelayedEvent(YAPEvent evt, int delay);
        ReceivedFrameFeedbackState FeedbackState { set; }
        void SetFeedback(string feedback);
        void SetFaceIndicatorColor(FaceIndicatorColor color);
    }
}
