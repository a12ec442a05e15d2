/*
 * Estimates an object's size as the length of its BinaryFormatter serialization, so the object
 * must be serializable; null gives 0.
 */
using System.IO;

namespace Mitavan.Utils
{
    public class DebugUtils
    {
        public static long GetAllocatedMemory(object obj)
        {
            long sizeInBytes = 0;
            if (obj != null)
            {
                using (Stream stream = new MemoryStream())
                {
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(stream, obj);
                    sizeInBytes = stream.Length;
                }
            }
            return sizeInBytes;
        }
    }
}
