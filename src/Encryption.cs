/*
 * Decrypts a Base64 AES-CBC ciphertext with a fixed key and IV, then reads the plaintext bytes
 * back as UTF-8 text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace bitCommon
{
    /// <summary>
    /// Web.config に暗号化して置いた設定値 (SqlConnectionString) を復号するクラス。
    /// AES-256-CBC、PKCS7 パディング、Base64 文字列。
    /// </summary>
    public class Encryption
    {
        // 暗号キー (32バイト) と初期化ベクトル (16バイト)
        private const string CRYPT_KEY = "JobSeekerMatchingKey0123456789AB";
        private const string CRYPT_IV = "JobSeekerMatchIV";

        /// <summary>
        /// Base64 の暗号文を復号して返す。null や壊れた値は例外になり、呼び出し元の catch で処理される。
        /// </summary>
        public string Decrypt(string src)
        {
            byte[] cipher = Convert.FromBase64String(src);

            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                // ASCII yields one byte per character, so the 32-character constant gives a
                // 256-bit key; a length other than 16, 24 or 32 bytes makes this assignment throw.
                aes.Key = Encoding.ASCII.GetBytes(CRYPT_KEY);
                aes.IV = Encoding.ASCII.GetBytes(CRYPT_IV);

                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                using (MemoryStream ms = new MemoryStream(cipher))
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                using (StreamReader sr = new StreamReader(cs, Encoding.UTF8))
                {
                    // A wrong key or altered ciphertext usually surfaces here as a padding error
                    // when the final block is read.
                    return sr.ReadToEnd();
                }
            }
        }
    }
}
