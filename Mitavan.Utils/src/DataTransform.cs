using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace Mitavan.Utils
{
    [Guid("2F1D1056-CC6B-43f2-AFEF-9B40927EE7D2")]
    public class DataTransform
    {
        private static readonly byte[] salt = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };
        public string GenerateId(string input)
        {
            using (RijndaelManaged cipher = new RijndaelManaged())
            {
                // NOTE: if we want to change the generated id...Change the GUID of this class...Or alter the "salt" byte array above
                Rfc2898DeriveBytes genBytes = new Rfc2898DeriveBytes(this.GetType().GUID.ToString(), salt);
                cipher.Key = genBytes.GetBytes(32); // 256-bit key
                cipher.IV = genBytes.GetBytes(16);  // 128-bit i.v.

                // Encode the input.
                return Convert.ToBase64String(encrypt(input, cipher.Key, cipher.IV));
            }
        }

        public string GenerateFromId(string id)
        {
            if (String.IsNullOrEmpty(id)) 
                return null;            
            
            try
            {
                byte[] cipherText = Convert.FromBase64String(id);

                using (RijndaelManaged cipher = new RijndaelManaged())
                {
                    Rfc2898DeriveBytes genBytes = new Rfc2898DeriveBytes(this.GetType().GUID.ToString(), salt);
                    cipher.Key = genBytes.GetBytes(32); // 256-bit key
                    cipher.IV = genBytes.GetBytes(16);  // 128-bit i.v.

                    // Decode the id.
                    return decrypt(cipherText, cipher.Key, cipher.IV);
                }

            }
            catch (Exception)
            {
                return null;
            }
        }

    

        /// <summary>
        /// A utility function to encrypt string to sequence of bytes
        /// </summary>
        /// <param name="plainText">The string to be encrypted</param>
        /// <param name="key">The secret key (256 bits)</param>
        /// <param name="iv">The initialization vector (128 bits)</param>
        /// <returns>Array of encrypted bytes</returns>
        private static byte[] encrypt(string plainText, byte[] key, byte[] iv)
        {
            // Create an instance of the cipher with user-specified key and i.v.
            using (RijndaelManaged cipher = new RijndaelManaged())
            {
                // Prepare the text to ecnrypt
                cipher.Key = key;   cipher.IV = iv;

                // Create an encryptor and an input stream.
                ICryptoTransform encryptor = cipher.CreateEncryptor(cipher.Key, cipher.IV);
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    // Add all writes to the stream to the cipher stream.
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            // Stream the plain text to the cipher...
                            swEncrypt.Write(plainText);
                        }
                        return msEncrypt.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// A utility function to decrypt sequence of bytes to string
        /// </summary>
        /// <param name="cipherText">Sequence of bytes to be decrypted</param>
        /// <param name="key">The secret key (256 bits)</param>
        /// <param name="iv">The initialization vector (128 bits)</param>
        /// <returns>The decrypted string</returns>
        private static string decrypt(byte[] cipherText, byte[] key, byte[] iv)
        {
            // Create an instance of the cipher with user-specified key and i.v.
            using (RijndaelManaged cipher = new RijndaelManaged())
            {
                // Prepare the text to decncrypt
                cipher.Key = key;
                cipher.IV = iv;

                // Create a decryptor and an input stream.
                ICryptoTransform decryptor = cipher.CreateDecryptor(cipher.Key, cipher.IV);
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    // Create the streams used for decryption. 
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            return srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
        }
    }
}
