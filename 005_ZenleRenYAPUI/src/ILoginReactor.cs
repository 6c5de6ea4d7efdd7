using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// Interface for managing authentication workflow events.
    /// </summary>
    public interface ILoginReactor
    {
        /// <summary>
        /// Add an authentication event to the flow
        /// </summary>
        /// <param name="YAPevt">the event to add to queue</param>
        void InsertEvent(YAPEvent YAPevt);

        /// <summary>
        /// Clean the event list and add new event
        /// </summary>
        /// <param name="YAPevt">the event to add to queue</param>
        void CleanAndInsertEvent(YAPEvent YAPevt);

        /// <summary>
        /// Get first event from the flow
        /// </summary>
        /// <returns>true if an event was retrieved, otherwise false</returns>
        bool GetEvent(out YAPEvent YAPevt);
    }
}
