/*
 * Guards a List<T> with a lock on the private list. It raises ListChanged after Add and after a
 * successful RemoveIfContains, outside the lock, so handlers can call back into the list without
 * blocking on it. The index-based getters return a default instead of throwing when the index is
 * out of range. FlushToArray copies and empties the list in one locked step. Clear, FlushToArray
 * and GetAndRemoveByIndexOrReturnDefault raise no event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Mitavan.Utils
{
    public class ThreadSafeList<T>
    {
        List<T> internalListMustLock = new List<T>();

        public ThreadSafeList()
        {
        }

        public ThreadSafeList(IEnumerable<T> items)
        {
            lock (internalListMustLock)
            {
                // items is enumerated once, and a null argument throws from AddRange.
                internalListMustLock.AddRange(items);
            }
        }

        /// <summary>
        /// Handlers get this list as sender and run on the thread that made the change.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        public void Add(T item)
        {
            int index = 0;
            lock (internalListMustLock)
            {
                internalListMustLock.Add(item);
                // The index is captured inside the lock because another thread may change the list
                // as soon as it is released.
                index = internalListMustLock.Count - 1;
            }
            // The handlers are read once, so one removed by another thread is still called here.
            var listChanged = ListChanged;
            if (listChanged != null)
            {
                // By the time handlers run, the item may have moved or been removed by another
                // thread, so the index is only a hint.
                listChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }
        }

        public bool RemoveIfContains(T item)
        {
            bool result = false;
            int index = 0;
            lock (internalListMustLock)
            {
                if (internalListMustLock.Contains(item))
                {
                    // IndexOf and Remove both act on the first equal item, so the reported index
                    // is the one removed.
                    index = internalListMustLock.IndexOf(item);
                    result = internalListMustLock.Remove(item);
                }
            }
            if (result)
            {
                var listChanged = ListChanged;
                if (listChanged != null)
                {
                    listChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
                }
            }
            return result;
        }

        public int IndexOf(T item)
        {
            lock (internalListMustLock)
            {
                return internalListMustLock.IndexOf(item);
            }
        }

        public bool Contains(T item)
        {
            lock (internalListMustLock)
            {
                return internalListMustLock.Contains(item);
            }
        }

        public int Count
        {
            get
            {
                lock (internalListMustLock)
                {
                    return internalListMustLock.Count;
                }
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0 to Count-1; GetByIndexOrReturnDefault
        /// avoids that.
        /// </summary>
        public T this[int index]
        {
            get
            {
                lock (internalListMustLock)
                {
                    return internalListMustLock[index];
                }
            }
        }

        public T GetByIndexOrReturnDefault(int index, T defaultValue)
        {
            lock (internalListMustLock)
            {
                // Example with three items: index 2 returns the last one, while 3 or -1 returns
                // defaultValue.
                if (index >= 0 && internalListMustLock.Count > index)
                {
                    return internalListMustLock[index];
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        public T GetAndRemoveByIndexOrReturnDefault(int index, T defaultValue)
        {
            lock (internalListMustLock)
            {
                // Reading and removing under one lock means two threads can't both take the same
                // item.
                if (index >= 0 && internalListMustLock.Count > index)
                {
                    var item = internalListMustLock[index];
                    internalListMustLock.RemoveAt(index);
                    return item;
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        public T[] FlushToArray()
        {
            lock (internalListMustLock)
            {
                // Copying and clearing happen under the same lock, so an item another thread adds
                // lands either in this array or in the list afterwards.
                var result = new T[internalListMustLock.Count];
                internalListMustLock.CopyTo(result);
                internalListMustLock.Clear();
                return result;
            }
        }

        public void Clear()
        {
            lock (internalListMustLock)
            {
                internalListMustLock.Clear();
            }
        }

        public T[] CopyToArray()
        {
            lock (internalListMustLock)
            {
                // A snapshot in list order that doesn't change the list.
                var result = new T[internalListMustLock.Count];
                internalListMustLock.CopyTo(result);
                return result;
            }
        }
    }
}
