/*
 * Wraps the thread-safe string-keyed dictionary so that each overridden key operation lowercases
 * its key before passing it to the base class. This makes "Key" and "KEY" the same entry.
 * ToLower() without arguments uses the current culture's casing rules.
 */
using System;
using System.Collections.Generic;

namespace Mitavan.Utils
{
    public class CaseIgnoringDictionary<TValue> : SerializableDictionary<string, TValue>
    {
        #region Public interface (every function with a string-based key is case insensitive)

        /// <summary>
        /// Keys are stored lowercased, so CopyKeysToArray and the XML output from the base class
        /// show the lowercased form, not the caller's spelling.
        /// </summary>
        public override bool AddIfNew(string key, TValue val)
        {
            return base.AddIfNew(toLower(key), val);
        }

        public override bool AddOrReplace(string key, TValue val)
        {
            return base.AddOrReplace(toLower(key), val);
        }

        public override bool ContainsKey(string key)
        {
            return base.ContainsKey(toLower(key));
        }

        public override TValue GetValueOrAddDefault(string key, TValue defaultValue)
        {
            return base.GetValueOrAddDefault(toLower(key), defaultValue);
        }

        public override TValue GetValueOrDefault(string key, TValue defaultValue)
        {
            return base.GetValueOrDefault(toLower(key), defaultValue);
        }

        public override void RemoveIfExists(string key)
        {
            base.RemoveIfExists(toLower(key));
        }

        /// <summary>
        /// Maps a null key to the empty string before lowercasing, so null and "" address the same
        /// entry.
        /// </summary>
        private string toLower(string s)
        {
            return (s ?? "").ToLower();
        }
        #endregion
    }
}
