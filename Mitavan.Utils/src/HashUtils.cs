/*
 * Turns GUIDs and MD5 digests into short URL-safe text, and short GUID text back into a GUID.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.IO;
using System.Security.Cryptography;

namespace Mitavan.Utils
{
    public class HashUtils
    {
        public static string GuidToShortString(Guid guid)
        {
            // 16 bytes encode to 24 Base64 characters ending in "==", which are trimmed to 22, and
            // '+' and '/' become '-' and '_'.
            string encoded = Convert.ToBase64String(guid.ToByteArray());
            encoded = encoded.Replace('+', '-').Replace('/', '_');
            return encoded.Substring(0, encoded.Length - 2);
        }

        public static Guid GuidFromShortString(string str)
        {
            // Reverses the short form by restoring the two characters and the padding, so it
            // expects exactly the 22-character text.
            str = str.Replace('_', '/').Replace('-', '+');
            byte[] buffer = System.Convert.FromBase64String(str + "==");
            return new Guid(buffer);
        }

        public static string CreateMD5(string input, bool shortHash = false)
        {
            // Use input string to calculate MD5 hash
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                // Hashes the UTF-8 bytes, which are the ASCII bytes for ASCII text.
                byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
                // MD5 yields 16 bytes: the short form is the same 22-character URL-safe Base64,
                // and otherwise it is 32 uppercase hex characters.
                byte[] hashBytes = md5.ComputeHash(inputBytes);
                if (shortHash)
                {
                    string encoded = System.Convert.ToBase64String(hashBytes);
                    encoded = encoded.Replace('+', '-').Replace('/', '_');
                    return encoded.Substring(0, encoded.Length - 2);
                }
                else
                {
                    // Convert the byte array to hexadecimal string
                    StringBuilder sb = new StringBuilder();
                    foreach (byte x in hashBytes)
                    {
                        sb.Append(x.ToString("X2"));
                    }
                    return sb.ToString();
                }
            }
        }
    }
}
