/*
 * Wraps Regex with helpers that test for a match, replace text, and pull the first capture group
 * out as a string, long or int; each call builds a new Regex, optionally ignoring case, and an
 * empty input skips matching, giving false, the unchanged input or an empty string.
 */
using System;
using System.Text.RegularExpressions;

namespace Mitavan.Utils
{
    public class RegexUtils
    {
        /// <summary>
        /// 是否存在指定的正则表达式匹配
        /// </summary>
        public static bool RegexIsMatch(string regex, string inputString, bool ignoreCase = false)
        {
            // A null or empty pattern or input gives false without building a Regex.
            if (!string.IsNullOrEmpty(inputString) && !string.IsNullOrEmpty(regex))
            {
                RegexOptions options = RegexOptions.None;
                if (ignoreCase)
                {
                    options |= RegexOptions.IgnoreCase;
                }
                Regex reg = new Regex(regex, options);
                return reg.IsMatch(inputString);
            }
            else return false;
        }
        /// <summary>
        /// 正则表达式替换
        /// </summary>
        public static string RegexReplace(string inputString, string regex, string replacement, bool ignoreCase)
        {
            // When the input or pattern is null or empty, the input comes back unchanged, null
            // included.
            if (!string.IsNullOrEmpty(inputString) && !string.IsNullOrEmpty(regex))
            {

                RegexOptions options = RegexOptions.None;
                if (ignoreCase)
                {
                    options = RegexOptions.IgnoreCase;
                }
                Regex reg = new Regex(regex, options);
                return reg.Replace(inputString, replacement);
            }
            else return inputString;
        }

        /// <summary>
        /// 获取正则表达式匹配内容
        /// </summary>
        /// <param name="regex">要指定匹配方式的正则表达式 (第一个分组参数内的内容)</param>
        /// <param name="inputString">要匹配的字符串</param>
        /// <param name="ignoreCase">忽略大小写</param>
        public static string RegexGetString(string regex, string inputString, bool ignoreCase = false)
        {
            if (!string.IsNullOrEmpty(inputString))
            {
                RegexOptions options = RegexOptions.None;
                if (ignoreCase)
                {
                    options = RegexOptions.IgnoreCase;
                }
                Regex reg = new Regex(regex, options);
                Match match = reg.Match(inputString);
                // Group 0 is the whole match, so a Groups.Count above 1 means the pattern has at
                // least one capture group; only group 1's text is returned.
                if (match != null && match.Groups.Count > 1)
                {
                    return match.Groups[1].Value ?? "";
                }
            }
            return "";
        }

        public static long RegexGetLong(string regex, string inputString)
        {
            // Stays 0 when nothing is captured; TryParse also sets it to 0 when the text is not a
            // valid long, e.g. a capture of "12a".
            long val = 0;
            string matchedText = RegexGetString(regex, inputString);
            if (!string.IsNullOrEmpty(matchedText))
            {
                long.TryParse(matchedText, out val);
            }
            return val;
        }

        public static int RegexGetInt(string regex, string inputString)
        {
            // Narrows the parsed long to int; a failed parse still yields 0.
            return (int)RegexGetLong(regex, inputString);
        }
    }
}
