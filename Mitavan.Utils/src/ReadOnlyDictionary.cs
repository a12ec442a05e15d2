/*
 * Exposes lookups, a count and key enumeration over a DictionaryEx, with no member that adds or
 * removes entries.
 */
using System.Collections.Generic;
using System.Collections;

namespace Mitavan.Utils
{
    public class ReadOnlyDictionary<TKey, TVal> : IEnumerable<TKey>
    {
        private DictionaryEx<TKey, TVal> _source=null;

        public ReadOnlyDictionary()
        {
            _source = new DictionaryEx<TKey, TVal>();
        }
        
        public ReadOnlyDictionary(DictionaryEx<TKey, TVal> source)
        {
            _source = source;
        }

        public int Count { get { return _source.Count; } }

        public bool ContainsKey(TKey key)
        {
            return _source.ContainsKey(key);
        }

        /// <summary>
        /// Lookup is passed to the source, so a missing key behaves as the source's indexer does.
        /// </summary>
        public TVal this[TKey key] { get { return _source[key]; } }

        /// <summary>
        /// Enumeration yields keys only; values are read through the indexer.
        /// </summary>
        public IEnumerator<TKey> GetEnumerator()
        {
            return _source.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _source.Keys.GetEnumerator();
        }
    }
}
