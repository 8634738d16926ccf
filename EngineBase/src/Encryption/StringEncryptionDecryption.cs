/*
 * Encrypts and decrypts strings with DES, using the provider's default CBC mode and PKCS7 padding,
 * and turns UTF-8 text into Base64 and back. The SKey pair and the DES pair share one key and
 * differ only in the IV. Text encrypted by one pair must therefore be decrypted by the same pair.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EngineBase.Encryption
{
    /// <summary>
    /// 字符串加密解密：SKey 用于配置文件中每一项的值（DES 用于注册文件，见实现类）
    /// </summary>
    public interface IStringEncryptionDecryption
    {
        /// <summary>
        /// DESEncrypt and DESDecrypt exist only on the class, so code that holds just this
        /// interface cannot reach them.
        /// </summary>
        string SKeyEncrypt(string plainText);
        string SKeyDecrypt(string cipherText);
    }

    /// <summary>
    /// 用程序自己的密钥做 DES(CBC) 加密，结果为 Base64 文本；解密失败时抛出异常。
    /// </summary>
    public class StringEncryptionDecryption : IStringEncryptionDecryption
    {
        /// <summary>
        /// DES needs an 8-byte key and an 8-byte IV; each of these ASCII strings has eight
        /// characters, so each array is eight bytes.
        /// </summary>
        private static readonly byte[] _key = Encoding.ASCII.GetBytes("TELSAVEL");
        private static readonly byte[] _sKeyIV = Encoding.ASCII.GetBytes("LEVASLET");
        private static readonly byte[] _desIV = Encoding.ASCII.GetBytes("TELSAVEL");

        public string SKeyEncrypt(string plainText)
        {
            return Encrypt(plainText, _key, _sKeyIV);
        }

        public string SKeyDecrypt(string cipherText)
        {
            return Decrypt(cipherText, _key, _sKeyIV);
        }

        public string DESEncrypt(string plainText)
        {
            return Encrypt(plainText, _key, _desIV);
        }

        public string DESDecrypt(string cipherText)
        {
            return Decrypt(cipherText, _key, _desIV);
        }

        private static string Encrypt(string plainText, byte[] key, byte[] iv)
        {
            // A null plainText throws ArgumentNullException here; an empty one still produces one
            // full padding block, 12 Base64 characters.
            byte[] input = Encoding.UTF8.GetBytes(plainText);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                // Disposing the CryptoStream flushes the final padded block into ms, so ToArray
                // must come after this block closes. For example, 8 input bytes pad to 16 bytes
                // and give 24 Base64 characters.
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        private static string Decrypt(string cipherText, byte[] key, byte[] iv)
        {
            // Text that is not Base64 throws FormatException here; damaged data or a key and IV
            // mismatch can raise CryptographicException when the stream is disposed and the
            // padding is checked.
            byte[] input = Convert.FromBase64String(cipherText);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
