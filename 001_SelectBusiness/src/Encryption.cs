/*
 * Turns strings into and out of AES cipher text, using as the key the UTF-8 bytes of a key string.
 * EncryptString and DecryptString are a matching pair over Base64 text, using the library's
 * default CBC mode with PKCS7 padding and a zero-filled IV. AesDecryptStringFromBytes instead
 * reads cipher text carried one byte per character in ECB mode without padding.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace SelectBusiness
{
    /// <summary>
    /// Encryption Class
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Method to AES Decrypt a string from bytes.
        /// </summary>
        /// <param name="cypherText">The cypher text.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static string AesDecryptStringFromBytes(string cypherText, string key)
        {
            string plaintext = null;

            // Create an AesManaged object 
            using (AesManaged aesAlg = new AesManaged())
            {
                // The key string must encode to 16, 24 or 32 UTF-8 bytes, otherwise setting Key
                // throws.
                aesAlg.Key = System.Text.Encoding.UTF8.GetBytes(key);
                // ECB ignores the IV handed to CreateDecryptor below. With no padding, the cipher
                // bytes must fill whole 16-byte blocks, and any fill bytes in the last block come
                // back as part of the text.
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.None;

                // Get the raw data from the file we are trying to decrypt.
                byte[] cipherBytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(cypherText);

                // Create a decryptor  
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Each character of cypherText became one byte through ISO-8859-1, which maps only
                // characters up to 255 one-to-one.
                using (MemoryStream msDecrypt = new MemoryStream(cipherBytes))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // StreamReader decodes the plain bytes as UTF-8 unless a byte-order
                            // mark indicates another encoding.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }

        /// <summary>
        /// Encrypts the string.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="plainText">The plain text.</param>
        /// <returns>encryptedString</returns>
        public static string EncryptString(string key, string plainText)
        {
            // A fresh 16-byte array is all zeros. DecryptString builds the same IV, and the two
            // must match for its output to be readable.
            byte[] iv = new byte[16];
            byte[] array;

            using (Aes aes = Aes.Create())
            {
                aes.Key = System.Text.Encoding.UTF8.GetBytes(key);
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(plainText);
                        }

                        // Read only after the StreamWriter's using block has closed it. Closing it
                        // closes the CryptoStream, which writes the final padded block; reading
                        // earlier would drop that block. ToArray still works on the closed
                        // MemoryStream.
                        array = memoryStream.ToArray();
                    }
                }
            }

            return Convert.ToBase64String(array);
        }

        /// <summary>
        /// Decrypts the string.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="cipherText">The cipher text.</param>
        /// <returns>The decrypted string.</returns>
        public static string DecryptString(string key, string cipherText)
        {
            byte[] iv = new byte[16];
            // FromBase64String throws FormatException if cipherText is not valid Base64.
            byte[] buffer = Convert.FromBase64String(cipherText);

            using (Aes aes = Aes.Create())
            {
                aes.Key = System.Text.Encoding.UTF8.GetBytes(key);
                aes.IV = iv;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            // A wrong key or altered text usually surfaces here as a
                            // CryptographicException when the padding is checked at the end of the
                            // stream.
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }
    }
}
