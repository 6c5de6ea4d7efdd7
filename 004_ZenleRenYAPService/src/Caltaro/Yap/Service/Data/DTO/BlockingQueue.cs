/*
 * Passes items between threads: Submit enqueues under a lock and sets a manual-reset event, and
 * GetMessage blocks on that event, then dequeues under the same lock. Close only sets the event.
 */
using System.Collections.Generic;
using System.Threading;

namespace Caltaro.Yap.Service.Data.DTO
{
    public class BlockingQueue<ITEM>
    {
        private Queue<ITEM> _queue = new Queue<ITEM>();
        private EventWaitHandle _fWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        private System.Object _lockObject = new System.Object();

        public BlockingQueue()
        {

        }

        public void Close()
        {
            lock (_lockObject)
            {
                _fWaitHandle.Set();
            }
        }

        public void Submit(ITEM item)
        {
            lock (_lockObject)
            {
                _queue.Enqueue(item);
                _fWaitHandle.Set();
            }
        }
        public ITEM GetMessage()
        {
            _fWaitHandle.WaitOne();
            ITEM item = default(ITEM);
            lock (_lockObject)
            {
                // The event can be set while the queue is empty, after Close or when another
                // consumer took the last item, so the caller then gets default(ITEM).
                if (_queue.Count > 0)
                {
                    item = _queue.Dequeue();
                }
                if (_queue.Count < 1)
                {
                    _fWaitHandle.Reset();
                }
            }
            return item;
        }

    }
}
