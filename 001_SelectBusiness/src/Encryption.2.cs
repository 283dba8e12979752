/*
 * Turns strings into AES ciphertext and back, using a string's UTF-8 bytes as the key.
 * EncryptString and DecryptString form a pair: both use a fixed zero IV and Aes.Create's default
 * mode and padding, with Base64 as the ciphertext's text form. AesDecryptStringFromBytes works
 * apart from them, taking ciphertext carried as an ISO-8859-1 string and decrypting in ECB mode
 * without padding.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelectBusiness
{
    public class Encryption
    {
        public static string AesDecryptStringFromBytes(string cypherText, string key)
        {

            string stringReturn = null;

            using (AesManaged aes = new AesManaged())
            {

                // The key's UTF-8 byte count must be a valid AES size of 16, 24 or 32 bytes, or
                // setting Key throws.
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                // ISO-8859-1 maps each char 0–255 to one byte. Without padding, the resulting
                // length must be a multiple of the 16-byte block.
                byte[] tempBytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(cypherText);

                // ECB uses no IV, so the IV argument has no effect here.
                var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
                using (var ms = new MemoryStream(tempBytes))
                {
                    using (var cryptoStream = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader(cryptoStream))
                        {
                            stringReturn = sr.ReadToEnd();
                        }
                    }
                }
            }

            return stringReturn;
        }


        /// <summary>
        /// Encrypt a string using a password
        /// </summary>
        /// <param name="key">The encryption key.</param>
        /// <param name="plainText">Text to be encrypted.</param>
        /// <returns>A base-64 encoded string.</returns>
        public static String EncryptString(string key, string plainText)
        {
            // All-zero IV; DecryptString uses the same one, which lets the pair round-trip.
            byte[] iv = new byte[16];
            byte[] array;

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;

                var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream((Stream)memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter((Stream)cryptoStream))
                        {
                            streamWriter.Write(plainText);
                        }
                        // Read only after the writer's using block ends. Disposing the writer
                        // closes the CryptoStream, which writes the final padded block, and
                        // ToArray still works on the closed MemoryStream.
                        array = memoryStream.ToArray();
                    }
                }
            }

            return Convert.ToBase64String(array);
        }

        /// <summary>
        /// Decrypts a string using a passsword.
        /// </summary>
        /// <param name="key">The encryption key</param>
        /// <param name="cipherText">The base-64 encoded input from encryption.</param>
        /// <returns>A decrypted string.</returns>
        public static string DecryptString(string key, string cipherText)
        {
            byte[] iv = new byte[16];
            // Input must be Base64 as produced by EncryptString, otherwise FromBase64String
            // throws.
            byte[] buffer = Convert.FromBase64String(cipherText);

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;
                var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream((Stream)memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader((Stream)cryptoStream))
                        {
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }
    }
}
