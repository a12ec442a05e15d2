/*
 * Holds key-value pairs, with the number of remembered additions capped at MaxSize. Each
 * successful add puts the key on a FIFO queue and raises a per-key count. When the queue grows
 * past MaxSize, the oldest entry is popped and its count lowered. The value is evicted only once
 * that count reaches zero. Lookups never touch the queue or the counts.
 */
using System.Collections.Generic;

namespace Mitavan.Utils
{
    public class SizeLimitedCache<T1, T2>
    {
        public int MaxSize { get; set; }

        DictionaryEx<T1, T2> cache = new DictionaryEx<T1, T2>();
        System.Collections.Generic.Queue<T1> cleanupQueue = new Queue<T1>();
        DictionaryEx<T1, int> usageCount = new DictionaryEx<T1, int>();

        public SizeLimitedCache(int maxSize)
        {
            MaxSize = maxSize;
        }

        public void Clear()
        {
            cache.Clear();
            cleanupQueue.Clear();
            usageCount.Clear();
        }

        public void AddOrReplace(T1 key, T2 value)
        {
            cache.AddOrReplace(key, value);
            // The add is counted only when AddIfNew returns true, so a rejected duplicate doesn't
            // take a place in the queue.
            afterAdded(key, value);
        }

        public void AddIfNew(T1 key, T2 value)
        {
            if (cache.AddIfNew(key, value))
            {
                afterAdded(key, value);
            }
        }

        void afterAdded(T1 key, T2 value)
        {
            cleanupQueue.Enqueue(key);
            usageCount.AddOrReplace(key, usageCount.GetValueOrDefault(key, 0) + 1);

            // Example with MaxSize 2: adding A, A, B leaves the queue as A, A, B with A counted
            // twice. The overflow pops one A and lowers its count to 1, so A stays cached.
            if (cleanupQueue.Count > MaxSize)
            {
                var oldestKey = cleanupQueue.Dequeue();
                usageCount.AddOrReplace(oldestKey, usageCount.GetValueOrDefault(oldestKey, 0) - 1);

                //Only remove if no other uses ref this key
                if (usageCount.GetValueOrDefault(oldestKey, 0) < 1)
                {
                    cache.RemoveIfExists(oldestKey);
                    usageCount.RemoveIfExists(oldestKey);
                }
            }
        }

        public T2 GetValueOrDefault(T1 key, T2 defaultValue)
        {
            // A null key returns defaultValue without querying the dictionary.
            if (key != null && cache.ContainsKey(key))
                return cache[key];
            return defaultValue;
        }

    }
}
