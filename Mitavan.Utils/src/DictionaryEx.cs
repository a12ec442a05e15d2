/*
 * Wraps a Dictionary so that reads of missing keys return a default instead of throwing.
 * AddOrReplace, AddIfNew, RemoveIfExists and GetValueOrDefault ignore null keys, and AddOrReplace
 * reports whether anything changed. Merge copies another instance with or without overwriting, and
 * enumeration hands out the inner dictionary's pairs directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mitavan.Utils {
    public class DictionaryEx<TKey, TValue>
        : IEnumerable<KeyValuePair<TKey,TValue>> 
    {
        private Dictionary<TKey, TValue> dict = new Dictionary<TKey,TValue>();

        /// <summary>
        /// Returns true for a new key or a changed value (object.Equals), and false for a null key
        /// or an identical value.
        /// </summary>
        public virtual bool AddOrReplace(TKey key, TValue val) {
            if (key != null) {
                if (dict.ContainsKey(key)) {
                    TValue oldVal = dict[key];
                    dict[key] = val;
                    return !object.Equals(val, oldVal);
                }
                else {
                    dict.Add(key, val);
                    return true;
                }
            }
            else return false;
        }

        public void Clear() {
            dict.Clear();
        }

        public virtual bool ContainsKey(TKey key) {
            return dict.ContainsKey(key);
        }

        public int Count {
            get { return dict.Count; }
        }

        /// <summary>
        /// Returning the struct enumerator lets foreach over this type avoid the interface boxing.
        /// </summary>
        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() {
            return dict.GetEnumerator();
        }

        public virtual TValue this[TKey key] {
            // A missing key reads as default(TValue) instead of throwing; setting goes through
            // AddOrReplace, so a null key is dropped.
            get { return GetValueOrDefault(key, default(TValue)); }
            set { AddOrReplace(key, value); }
        }

        #region New wrappers
        public virtual bool AddIfNew(TKey key, TValue val) {
            if (key != null && !dict.ContainsKey(key)) {
                dict.Add(key, val);
                return true;
            }
            else {
                return false;
            }
        }

        public virtual void RemoveIfExists(TKey key) {
            if (key != null && dict.ContainsKey(key)) {
                dict.Remove(key);
            }
        }

        public virtual TValue GetValueOrDefault(TKey key, TValue defaultValue = default(TValue)) {
            if (key != null && dict.ContainsKey(key)) return dict[key];
            else return defaultValue;
        }

        public virtual TValue GetValueOrAddDefault(TKey key, TValue defaultValue) {
            // An existing key returns its stored value; otherwise the default is stored and
            // returned.
            if (key != null && dict.ContainsKey(key)) {
                return dict[key];
            }
            else {
                dict.Add(key, defaultValue);
                return defaultValue;
            }
        }

        public Dictionary<TKey, TValue>.KeyCollection Keys {
            get { return dict.Keys; }
        }

        public Dictionary<TKey, TValue>.ValueCollection Values {
            get { return dict.Values; }
        }
        #endregion
        /// <summary>
        /// replaceExistingValues picks overwrite versus keep-first; values are read through the
        /// indexer of mergeWith.
        /// </summary>
        public void Merge(DictionaryEx<TKey, TValue> mergeWith, bool replaceExistingValues) {
            foreach (var key in mergeWith.Keys) {
                if (replaceExistingValues) {
                    this.AddOrReplace(key, mergeWith[key]);
                }
                else {
                    this.AddIfNew(key, mergeWith[key]);
                }
            }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return dict.GetEnumerator();
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() {
            return dict.GetEnumerator();
        }
        #endregion
    }
}
