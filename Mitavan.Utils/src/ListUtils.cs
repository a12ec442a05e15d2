/*
 * Static helpers for lists of strings: trimming length, moving an item to the front, and
 * converting between comma-separated text and sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Mitavan.Utils
{
    public class ListUtils
    {
        public static void TrimList(List<string> list, int maxListLength) {
            if (list.Count > maxListLength) {
                // Keeps the first maxListLength items; a negative limit makes RemoveRange throw.
                list.RemoveRange(maxListLength, list.Count - maxListLength);
            }
        }

        public static void AddToTopOfList(List<string> list, string item) {
            if (!string.IsNullOrEmpty(item)) {
                // Moves an existing item to the front instead of duplicating it; null or empty
                // items are ignored.
                if (list.Contains(item)) {
                    list.Remove(item);
                }
                list.Insert(0, item);
            }
        }

        public static HashSetEx<string> CommaSeparatedStringToSet(string inputStr)
        {
            HashSetEx<string> result = new HashSetEx<string>();
            if (!string.IsNullOrEmpty(inputStr))
            {
                // All spaces are removed, inner ones too, before splitting on ';' and ',': "a,
                // b;;a c" gives {a, b, ac}.
                var splitted = inputStr.Replace(" ", "").Split(new char[] { ';', ',' });
                foreach (var row in splitted)
                {
                    if (!string.IsNullOrEmpty(row))
                    {
                        result.AddIfNew(row);
                    }
                }
            }
            return result;
        }

        public static string ListToCommaSeparatedString(IEnumerable<string> list) {
            StringBuilder sb = new StringBuilder();
            foreach (var item in list) {
                // Separators depend on text already written, so leading empty items add none: ["",
                // "x"] gives "x".
                if (sb.Length > 0) {
                    sb.Append(", ");
                }
                sb.Append(item);
            }
            return sb.ToString();
        }
    }
}
