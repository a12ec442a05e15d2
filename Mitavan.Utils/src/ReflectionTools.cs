/*
 * Copies the values of the public instance properties of T from one object to another, using
 * reflection on the declared type T rather than on the runtime types of the arguments.
 */
using System;
using System.Reflection;

namespace Mitavan.Utils
{
    public class ReflectionTools
    {
        /// <summary>
        /// 复制公共属性。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void CopyPublicProperties<T>(T source, T target)
        {
            Type type = typeof(T);
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.SetProperty | BindingFlags.Instance);

            foreach (PropertyInfo property in properties)
            {
                string name = property.Name;
                // Looks the property up again by name for reading, and skips it when that lookup
                // returns null.
                PropertyInfo sourceProperty = type.GetProperty(name, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);
                if (sourceProperty != null)
                {
                    object value = sourceProperty.GetValue(source, null);
                    property.SetValue(target, value, null);
                }
            }
        }
    }
}
