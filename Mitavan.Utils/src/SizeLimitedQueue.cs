/*
 * A FIFO queue whose every operation locks a private inner queue, and a subclass that drops the
 * oldest items once Count passes MaxSize.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mitavan.Utils
{
    public class ThreadSafeQueue<T>
    {
        /// <summary>
        /// Only this class touches the inner queue, and always under a lock on it, so no caller
        /// sees it half changed.
        /// </summary>
        System.Collections.Generic.Queue<T> internalQueueMustLock = new System.Collections.Generic.Queue<T>();

        public virtual void Enqueue(T item)
        {
            lock (internalQueueMustLock)
            {
                internalQueueMustLock.Enqueue(item);
            }
        }

        public T Dequeue()
        {
            lock (internalQueueMustLock)
            {
                // Throws InvalidOperationException when the queue is empty, as Queue<T>.Dequeue
                // does.
                return internalQueueMustLock.Dequeue();
            }
        }

        public int Count
        {
            get
            {
                lock (internalQueueMustLock)
                {
                    return internalQueueMustLock.Count;
                }
            }
        }

        public T[] CopyToArray()
        {
            lock (internalQueueMustLock)
            {
                // Returns a snapshot, oldest first; later changes to the queue don't affect it.
                return internalQueueMustLock.ToArray();
            }
        }

        public void Clear()
        {
            lock (internalQueueMustLock)
            {
                internalQueueMustLock.Clear();
            }
        }
    }

    public class SizeLimitedQueue<T> : ThreadSafeQueue<T>
    {

        /// <summary>
        /// Lowering MaxSize trims nothing at once; the excess is dropped on the next Enqueue.
        /// </summary>
        public int MaxSize { get; set; }


        public SizeLimitedQueue(int maxSize)
        {
            MaxSize = maxSize;
        }

        /// <summary>
        /// Adding and trimming hold the lock on this queue, so two writers never trim the same
        /// excess. With MaxSize 0, every item is removed right after it is added.
        /// </summary>
        public override void Enqueue(T item)
        {
            lock (this)
            {
                base.Enqueue(item);
                // Example with MaxSize 3 and three items: a fourth makes Count 4, and one Dequeue
                // removes the oldest, keeping the newest three.
                while (Count > MaxSize)
                {
                    Dequeue();
                }
            }
        }

    }
}
