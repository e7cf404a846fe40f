/*
 * Encrypts UTF-8 text with Rijndael (128-bit key, default 128-bit block) into Base64, and reverses
 * it. Both public methods build a fresh cipher through Cryptor from the seed and salt, so matching
 * arguments reproduce the same key and IV. Each method turns any exception into string.Empty.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BraleVia
{
    public class Crypt
    {
        private static RijndaelManaged Cryptor(string keySeed, string saltString)
        {
            // The check counts characters. A shorter salt returns null, so the callers'
            // CreateEncryptor or CreateDecryptor call throws and they return string.Empty.
            if (saltString.Length < 8)
            {
                return null;
            }

            byte[] salt = Encoding.UTF8.GetBytes(saltString);
            Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes(keySeed, salt, 1000);
            RijndaelManaged cryptor = new RijndaelManaged();
            cryptor.KeySize = 128;
            // Key and IV come from consecutive reads of one PBKDF2 stream with 1000 iterations:
            // the first 16 bytes are the key and the next 16 (BlockSize 128 / 8) are the IV.
            cryptor.Key = rfc2898.GetBytes(cryptor.KeySize / 8);
            cryptor.IV = rfc2898.GetBytes(cryptor.BlockSize / 8);

            return cryptor;
        }

        /// <summary>
        /// Encode a string into a Base64 format with a safety encryption.
        /// </summary>
        /// <param name="clearText"></param>
        /// <param name="keySeed"></param>
        /// <param name="salt"></param>
        public static string EncryptToBase64(string clearText, string keySeed, string salt)
        {
            try
            {
                using (var outStream = new MemoryStream())
                {
                    using (var encryptor = Cryptor(keySeed, salt).CreateEncryptor())
                    using (var cryptoStream = new CryptoStream(outStream, encryptor, CryptoStreamMode.Write))
                    {
                        byte[] dataBytes = new UTF8Encoding(false).GetBytes(clearText);
                        cryptoStream.Write(dataBytes, 0, dataBytes.Length);
                        // Closing writes the padded final block before the bytes are read, and
                        // ToArray still works on the closed MemoryStream.
                        cryptoStream.Close();

                        return System.Convert.ToBase64String(outStream.ToArray());
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Decode an encoded Base64 string and deencrypt it.
        /// </summary>
        /// <param name="cipherText"></param>
        /// <param name="keySeed"></param>
        /// <param name="salt"></param>
        public static string DecryptFromBase64(string cipherText, string keySeed, string salt)
        {
            try
            {
                var cipherBytes = System.Convert.FromBase64String(cipherText);

                using (var outStream = new MemoryStream())
                {
                    using (var decryptor = Cryptor(keySeed, salt).CreateDecryptor())
                    using (var cryptoStream = new CryptoStream(outStream, decryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
                        // This checks and strips the padding, so a wrong seed or salt usually
                        // throws here. As a result, string.Empty can mean a failure as well as an
                        // empty plaintext.
                        cryptoStream.FlushFinalBlock();

                        return new UTF8Encoding(false).GetString(outStream.ToArray());
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
