/*
 * A set built on Dictionary keys that silently ignores nulls and duplicates: Contains is false for
 * null, and Add and RemoveIfContains do nothing for it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Mitavan.Utils {
    public class HashSetEx<T> : IEnumerable<T> 
    {
        /// <summary>
        /// Only the keys carry meaning; every stored value is false.
        /// </summary>
        private Dictionary<T, bool> dict = new Dictionary<T, bool>();

        public bool Contains(T val) {
            return val != null && dict.ContainsKey(val);
        }

        public void Add(T val) {
            this.AddIfNew(val);
        }

        /// <summary>
        /// Adding an existing value leaves the set unchanged instead of throwing.
        /// </summary>
        public void AddIfNew(T val) {
            if (val != null) {
                if (!dict.ContainsKey(val)) {
                    dict.Add(val, false);
                }
            }
        }

        public void RemoveIfContains(T val) {
            if (val != null) {
                if (dict.ContainsKey(val)) {
                    dict.Remove(val);
                }
            }
        }

        public void Clear() {
            dict.Clear();
        }

        public int Count {
            get { return dict.Count; }
        }

        #region IEnumerable Members

        public IEnumerator<T> GetEnumerator() {
            return dict.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return dict.Keys.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Returns whichever element enumeration yields first, with no defined order, or default(T)
        /// when empty.
        /// </summary>
        public T First() {
            if (dict.Count > 0) {
                foreach (var v in this) return v;
            }
            return default(T);
        }
    }
}
