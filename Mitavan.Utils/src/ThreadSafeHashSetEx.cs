/*
 * Lets several threads share one HashSetEx by running every query and change under a lock on the
 * private set. CopyToArray returns a snapshot that callers can iterate without holding the lock.
 */
using System;
using System.Linq;

namespace Mitavan.Utils
{
    public class ThreadSafeHashSetEx<T>
    {
        HashSetEx<T> internalHashSetMustLock = new HashSetEx<T>();

        public bool Contains(T val)
        {
            lock (internalHashSetMustLock)
            {
                return internalHashSetMustLock.Contains(val);
            }
        }

        public void AddIfNew(T val)
        {
            lock (internalHashSetMustLock)
            {
                internalHashSetMustLock.AddIfNew(val);
            }
        }

        public void RemoveIfContains(T val)
        {
            lock (internalHashSetMustLock)
            {
                internalHashSetMustLock.RemoveIfContains(val);
            }
        }

        public void Clear()
        {
            lock (internalHashSetMustLock)
            {
                internalHashSetMustLock.Clear();
            }
        }

        /// <summary>
        /// The count can be stale once the lock is released. A Contains check followed by AddIfNew
        /// is two locked steps, not one.
        /// </summary>
        public int Count
        {
            get
            {
                lock (internalHashSetMustLock)
                {
                    return internalHashSetMustLock.Count;
                }
            }
        }

        public T[] CopyToArray()
        {
            lock (internalHashSetMustLock)
            {
                // The array is built while the lock is held, so it reflects one consistent moment.
                return internalHashSetMustLock.ToArray();
            }
        }
    }
}
