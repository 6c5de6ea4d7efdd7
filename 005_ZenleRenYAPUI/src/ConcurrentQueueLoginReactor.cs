/*
 * Holds one process-wide first-in, first-out queue of YAPEvent objects, reached only through the
 * static instance because the constructor is private. Producers add events with InsertEvent, or
 * with CleanAndInsertEvent, which first discards every pending event. Consumers poll with
 * GetEvent, which returns false when the queue is empty.
 */
using System.Collections.Concurrent;
using ZenleRen.YAP.UI.Events;

namespace ZenleRen.YAP.UI
{
    public class ConcurrentQueueLoginReactor : ILoginReactor
    {
        ConcurrentQueue<YAPEvent> ReactorQueue;
        /// <summary>
        /// Created when the type initializes, so every caller of GetInstance shares this one queue.
        /// </summary>
        static ConcurrentQueueLoginReactor mInstance = new ConcurrentQueueLoginReactor();

        private ConcurrentQueueLoginReactor()
        {
            this.ReactorQueue = new ConcurrentQueue<YAPEvent>();
        }

        public void InsertEvent(YAPEvent YAPevt)
        {
            this.ReactorQueue.Enqueue(YAPevt);
        }

        /// <summary>
        /// Drains by calling TryDequeue until it fails. An event that another thread enqueues
        /// between the drain and the final Enqueue still stays in the queue, ahead of this one.
        /// </summary>
        public void CleanAndInsertEvent(YAPEvent YAPevt)
        {
            YAPEvent unused;
            while (this.GetEvent(out unused))
            {
            }
            this.ReactorQueue.Enqueue(YAPevt);
        }

        public bool GetEvent(out YAPEvent YAPevt)
        {
            return this.ReactorQueue.TryDequeue(out YAPevt);
        }

        public static ConcurrentQueueLoginReactor GetInstance()
        {
            return mInstance;
        }
    }
}
