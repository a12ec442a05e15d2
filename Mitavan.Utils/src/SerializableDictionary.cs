/*
 * Adds no members; all storage, locking and XML handling come from ThreadSafeDictionary.
 */
using System.Xml.Serialization;

namespace Mitavan.Utils
{
    public class SerializableDictionary<TKey, TValue> : ThreadSafeDictionary<TKey, TValue>
    {
    }
}
