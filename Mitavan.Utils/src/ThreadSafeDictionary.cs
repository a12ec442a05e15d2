/*
 * Wraps a DictionaryEx so that each public operation on its entries runs under a lock on that
 * inner instance, making each single call atomic across threads. Reads that hand data out copy
 * keys or values into arrays inside the lock, so callers never enumerate the live dictionary.
 * FlushValuesToArray and DequeueAll read and empty the dictionary in one locked step, so other
 * threads can keep adding entries while a consumer drains them. ReadXml and WriteXml represent
 * entries as item elements, each holding key and value children written with an XmlSerializer for
 * their type.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Linq;

namespace Mitavan.Utils
{
    /// <summary>
    /// ThreadSafeDictionary instances are protected by internal
    /// locks. They also expose some additional members and
    /// support XML serialization.
    /// </summary>
    public class ThreadSafeDictionary<T1, T2> : IXmlSerializable
    {
        /// <summary>
        /// This one instance is both the storage and the lock object. Because it is private,
        /// outside code cannot take the lock or reach the entries without it.
        /// </summary>
        private DictionaryEx<T1, T2> internalDictionaryMustLock = new DictionaryEx<T1, T2>();

        public ThreadSafeDictionary()
        {
        }

        /// <summary>
        /// Goes through the virtual AddIfNew, so a derived override would see each copied pair.
        /// initFrom itself is read without any lock.
        /// </summary>
        public ThreadSafeDictionary(DictionaryEx<T1, T2> initFrom)
        {
            foreach (T1 key in initFrom.Keys)
            {
                AddIfNew(key, initFrom[key]);   
            }
        }


        #region Public interface

        public int Count { get { lock (internalDictionaryMustLock) { return internalDictionaryMustLock.Count; } } }

        public virtual bool ContainsKey(T1 key)
        {
            lock (internalDictionaryMustLock)
            {
                return internalDictionaryMustLock.ContainsKey(key);
            }
        }

        public virtual bool AddOrReplace(T1 key, T2 val)
        {
            lock (internalDictionaryMustLock)
            {
                return internalDictionaryMustLock.AddOrReplace(key, val);
            }
        }

        public virtual bool AddIfNew(T1 key, T2 val)
        {
            lock (internalDictionaryMustLock)
            {
                return internalDictionaryMustLock.AddIfNew(key, val);
            }
        }

        public virtual void RemoveIfExists(T1 key)
        {
            lock (internalDictionaryMustLock)
            {
                internalDictionaryMustLock.RemoveIfExists(key);
            }
        }

        public virtual void Clear()
        {
            lock (internalDictionaryMustLock)
            {
                internalDictionaryMustLock.Clear();
            }
        }

        public virtual T2 GetValueOrDefault(T1 key, T2 defaultValue)
        {
            lock (internalDictionaryMustLock)
            {
                return internalDictionaryMustLock.GetValueOrDefault(key, defaultValue);
            }
        }

        public virtual T2 GetValueOrAddDefault(T1 key, T2 defaultValue)
        {
            lock (internalDictionaryMustLock)
            {
                return internalDictionaryMustLock.GetValueOrAddDefault(key, defaultValue);
            }
        }


        public T1[] CopyKeysToArray()
        {
            lock (internalDictionaryMustLock)
            {
                return internalDictionaryMustLock.Keys.ToArray();
            }
        }

        public T2[] CopyValuesToArray()
        {
            lock (internalDictionaryMustLock)
            {
                return internalDictionaryMustLock.Values.ToArray();
            }
        }

        /// <summary>
        /// A maxCount above zero removes and returns at most that many values, in key enumeration
        /// order. Zero or a negative value (the default) returns every value and empties the
        /// dictionary. With 5 entries and maxCount 2, two values are returned and three remain.
        /// </summary>
        public T2[] FlushValuesToArray(int maxCount = -1)
        {
            lock (internalDictionaryMustLock)
            {
                if (maxCount > 0)
                {
                    List<T2> list = new List<T2>();
                    // Keys are copied to an array first because entries are removed during the
                    // loop.
                    foreach (T1 key in internalDictionaryMustLock.Keys.ToArray())
                    {
                        list.Add(internalDictionaryMustLock[key]);
                        internalDictionaryMustLock.RemoveIfExists(key);
                        if (list.Count >= maxCount)
                            break;
                    }
                    return list.ToArray();
                } 
                else
                {
                    T2[] result = internalDictionaryMustLock.Values.ToArray();
                    internalDictionaryMustLock.Clear();
                    return result;
                }
            }
        }

        /// <summary>
        /// Works like FlushValuesToArray but keeps the keys: returns a new DictionaryEx holding
        /// every pair and leaves this dictionary empty.
        /// </summary>
        public DictionaryEx<T1, T2> DequeueAll()
        {
            lock (internalDictionaryMustLock)
            {
                DictionaryEx<T1, T2> result = new DictionaryEx<T1, T2>();
                foreach (T1 key in internalDictionaryMustLock.Keys)
                {
                    result.AddOrReplace(key, internalDictionaryMustLock[key]);
                }
                internalDictionaryMustLock.Clear();
                return result;
            }
        }

        /// <summary>
        /// Merges the dictionary with this one.
        /// </summary>
        public void Merge(SerializableDictionary<T1, T2> mergeWith, bool replaceExistingValues)
        {
            // The AddOrReplace and AddIfNew calls below take this same lock again, which Monitor
            // allows for the thread that already holds it. Being virtual, they apply any derived
            // override, so a CaseIgnoringDictionary lowercases merged keys. If a key leaves
            // mergeWith between copying its keys and reading its value, default(T2) is merged
            // instead.
            lock (internalDictionaryMustLock)
            {
                foreach (T1 key in mergeWith.CopyKeysToArray())
                {
                    T2 value = mergeWith.GetValueOrDefault(key, default(T2));
                    if (replaceExistingValues)
                    {
                        AddOrReplace(key, value);
                    }
                    else
                    {
                        AddIfNew(key, value);
                    }
                }
            }
        }

        #endregion

        #region XML serialization

        /// <summary>
        /// No schema is supplied; the XML layout is defined only by ReadXml and WriteXml.
        /// </summary>
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            lock (internalDictionaryMustLock)
            {
                XmlSerializer keySerializer = new XmlSerializer(typeof(T1));
                XmlSerializer valueSerializer = new XmlSerializer(typeof(T2));

                // Must be read before reader.Read(), which moves off the element. An empty
                // dictionary element has no end tag to consume.
                bool wasEmpty = reader.IsEmptyElement;

                // Advance reader so that we're inside the dictionary element
                reader.Read();

                // If it was an empty element, we're done.
                if (wasEmpty)
                    return;

                // Loop over all the <item/> tags inside the dictionary element.
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    // Each entry must have the form item containing key then value, or
                    // ReadStartElement throws. Existing entries are not cleared first, so the read
                    // data merges into the current content, and a repeated key keeps its last
                    // value.
                    reader.ReadStartElement("item");

                    reader.ReadStartElement("key");
                    // Read the XML representing a key and deserialize it and store in "key"
                    T1 key = (T1)keySerializer.Deserialize(reader);
                    reader.ReadEndElement();

                    reader.ReadStartElement("value");
                    // Read the XML representing a value and deserialize it and store in "value"
                    T2 value = (T2)valueSerializer.Deserialize(reader);
                    reader.ReadEndElement();

                    // Writes to the inner dictionary directly rather than through the virtual
                    // AddOrReplace, so keys are stored exactly as they appear in the XML.
                    internalDictionaryMustLock.AddOrReplace(key, value);

                    // Move to the next element
                    reader.ReadEndElement();
                    // Skips whitespace and comments so the loop test sees either the next item or
                    // the closing element.
                    reader.MoveToContent();
                }
                // Consumes the wrapper's end tag, leaving the reader positioned after the
                // dictionary element.
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes only the item elements, in key enumeration order. The enclosing element is opened
        /// and closed by the caller, such as the XmlSerializer handling the object that owns this
        /// dictionary.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            lock (internalDictionaryMustLock)
            {
                XmlSerializer keySerializer = new XmlSerializer(typeof(T1));
                XmlSerializer valueSerializer = new XmlSerializer(typeof(T2));

                // Loop over all keys
                foreach (T1 key in this.internalDictionaryMustLock.Keys)
                {
                    writer.WriteStartElement("item");

                    writer.WriteStartElement("key");
                    keySerializer.Serialize(writer, key);
                    writer.WriteEndElement();

                    writer.WriteStartElement("value");
                    var value = internalDictionaryMustLock[key];
                    valueSerializer.Serialize(writer, value);
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
            }
        }
        #endregion

    }
}
