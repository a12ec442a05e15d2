/*
 * Keeps a set of strings that matches case-insensitively while remembering the spelling first
 * added. Each entry sits in a thread-safe dictionary keyed by the lowercased string, with the
 * original string as the value. Lookups and removal go through the lowercased key. Enumeration and
 * Values hand out the stored spellings from a snapshot array, so changes made while iterating do
 * not affect a running loop.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Mitavan.Utils
{
    public class CaseIgnoringStringSet : IEnumerable<string>
    {
        private ThreadSafeDictionary<string, string> dict = new ThreadSafeDictionary<string,string>();

        public bool Contains(string val) { return val != null && dict.ContainsKey(val.ToLower()); }

        private void add(string val) { dict.AddIfNew(val.ToLower(), val); }
        /// <summary>
        /// Returns false for null or when a case variant is already present, and the earlier
        /// spelling is kept: adding "Foo" and then "FOO" leaves "Foo".
        /// </summary>
        public bool AddIfNew(string val)
        {
            if (val != null)
                return dict.AddIfNew(val.ToLower(), val);
            else
                return false;
        }
        public string[] CopyKeysToArray() { return dict.CopyKeysToArray(); }
        public string[] CopyValuesToArray() { return dict.CopyValuesToArray(); }
        /// <summary>
        /// Removes and returns up to maxCount stored spellings. Zero or negative takes them all and
        /// empties the set.
        /// </summary>
        public string[] FlushValuesToArray(int maxCount = -1) { return dict.FlushValuesToArray(maxCount); }
        public IEnumerable<string> Values { get { return dict.CopyValuesToArray(); } }

        /// <summary>
        /// Returns the stored original spelling for a case-insensitive match, or null when absent.
        /// Null or empty keys skip lowercasing and are looked up unchanged.
        /// </summary>
        public string GetValueOrNull(string key)
        {
            if (!string.IsNullOrEmpty(key)) 
                key = key.ToLower();

            return dict.GetValueOrDefault(key, null);
        }
        public bool RemoveIfContains(string val)
        {
            if (val != null)
            {
                val = val.ToLower();
                // Contains lowercases again, which leaves already-lowercase input unchanged, so
                // this check matches the key removed below.
                if (Contains(val))
                {
                    dict.RemoveIfExists(val);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public void Clear() { dict.Clear(); }

        public int Count { get { return dict.Count; } }

        #region IEnumerable<string> Members

        public IEnumerator<string> GetEnumerator()
        {
            return new List<string>(dict.CopyValuesToArray()).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() { return new List<string>(dict.CopyValuesToArray()).GetEnumerator(); }

        #endregion
    }
}
