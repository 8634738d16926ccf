/*
 * Hashes a string with SHA-1 and returns the 20-byte digest as 40 lowercase hex digits. The input
 * is encoded with Encoding.Default, so identical text can hash differently under different system
 * code pages.
 */
using System.Text;
using System.Security.Cryptography;

namespace DRM
{
    /// <summary>
    /// 安全服务
    /// </summary>
    public class SecurityService
    {
        public static string SHA1_Encrypt(string srcinfo)
        {
            HashAlgorithm sha1 = new SHA1CryptoServiceProvider();

            byte[] bt;
            bt = sha1.ComputeHash(System.Text.Encoding.Default.GetBytes(srcinfo));

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in bt)
            {
                sb.AppendFormat("{0:x2}", b);  //16进制
            }
            return sb.ToString();
        }
    }
}
