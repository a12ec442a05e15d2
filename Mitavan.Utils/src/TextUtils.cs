/*
 * Static helpers for text and bytes. They format byte counts, join and split delimited strings,
 * and pick one part of a divided string. Others hash UTF-8 text with SHA-256 and search for a
 * substring using culture rules. The methods stand alone, except that GetHashString formats the
 * bytes from GetHash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.IO;

namespace Mitavan.Utils
{
    public class TextUtils
    {
        public static string BytesToString(long byteCount)
        {
            var sizeSuffixes = new string[] { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
            if (byteCount == 0)
                return "0 " + sizeSuffixes[0];

            long bytes = Math.Abs(byteCount);
            // place is the largest power of 1024 not above the size. For 1536 bytes, log base 1024
            // is about 1.06, floored to 1, so 1536/1024 gives "1.5 KB".
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            // The sign is put back after scaling the absolute value, so -2048 gives "-2 KB". The
            // number uses the current culture's decimal separator.
            return (Math.Sign(byteCount) * num).ToString() + " " + sizeSuffixes[place];
        }

        public static string BytesToKB(long bytes)
        {
            // Rounds to the nearest whole KB with Math.Round's default to-even rule, so 2560 bytes
            // (2.5) gives "2 KB".
            long kilobytes = (long)Math.Round(bytes / 1024.0);
            return String.Format("{0:n0}", kilobytes) + " KB";
        }

        public static string ListToString(IEnumerable<string> list, string separator = ",")
        {
            var sb = new StringBuilder();
            foreach (string entry in list)
            {
                // The separator goes between entries only, never before the first or after the
                // last.
                if (sb.Length > 0)
                {
                    sb.Append(separator);
                }
                sb.Append(entry);
            }
            return sb.ToString();
        }

        public static List<string> StringToList(string s, string separator = ",", 
            bool trimSpaceChars = true, bool removeEmptyEntries = true)
        {
            List<string> result = new List<string>();
            // A null input is treated as an empty string and gives an empty list.
            foreach (string entry in (s ?? "").Split(new[] { separator },
                removeEmptyEntries ?
                    StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None))
            {
                var value = entry ?? "";
                if (trimSpaceChars)
                    value = value.Trim();
                // With removeEmptyEntries set, entries that trimming leaves empty are dropped too,
                // so "a, ,b" gives "a" and "b".
                if (!removeEmptyEntries || !string.IsNullOrEmpty(value))
                    result.Add(value);
            }
            return result;
        }

        public static string BytesToMB(long bytes)
        {
            long megabytes = (long)Math.Round(bytes / 1024.0 / 1024.0);
            return String.Format("{0:n0}", megabytes) + " MB";
        }

        public static string GetStringPartOrNull(string s, char divider, int index)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            else if (s.IndexOf(divider) >= 0)
            {
                var split = s.Split(divider);
                if (index < split.Length)
                    return split[index];
            }
            return null;
        }

        public static byte[] GetHash(string inputString)
        {
            using (System.Security.Cryptography.HashAlgorithm algorithm =
                System.Security.Cryptography.SHA256.Create())
            {
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
            }
        }

        public static string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

        public static bool Contains(string source, string value, bool ignoreCase)
        {
            var compareOptions = ignoreCase ? CompareOptions.IgnoreCase :
                CompareOptions.None;

            // Matching follows the current culture's comparison rules, so results can differ
            // between cultures.
            return System.Globalization.CultureInfo.CurrentCulture
                .CompareInfo.IndexOf(source, value, compareOptions) >= 0;
        }
    }
}
