/*
 * A sort comparison that compares two strings as integers when both parse as int, and otherwise as
 * culture-sensitive text.
 */
using System;

namespace Mitavan.Utils
{
    public class SortUtils
    {
        public static int SortNumeric(string s1, string s2)
        {
            int result1 = -1;
            int result2 = -1;

            if (int.TryParse(s1, out result1) && int.TryParse(s2, out result2))
            {
                return result1.CompareTo(result2);
            }
            else
            {
                // A mixed pair such as "10" and "abc" is compared as text.
                return string.Compare(s1, s2);
            }
        }
    }
}
