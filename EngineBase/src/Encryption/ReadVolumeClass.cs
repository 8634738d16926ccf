/*
 * Helpers for identifying the machine. One pair reads a volume serial through GetVolumeInformation
 * and XORs it with a fixed constant, another reads the first line of a .sre file in the
 * configuration directory, and one picks a network interface's MAC address. The DES pair encrypts
 * and decrypts with Keys as the initialization vector. The methods share no state apart from Keys,
 * and the DES methods return their input unchanged on failure instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Cryptography;
using System.Net.NetworkInformation;

namespace EngineBase.Encryption
{
    #region 读取硬盘信息
    /// <summary>
    /// 读取硬盘信息
    /// </summary>
    public class ReadVolumeClass
    {
        /// <summary>
        /// Used as the IV by both DES methods, so decryption round-trips only if this public array
        /// is not changed between the two calls.
        /// </summary>
        public byte[] Keys = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };

        #region Method for volum infomation
        /// <summary>
        /// Only the volume serial is passed by ref. The name and file-system buffers are null
        /// strings with a size of 256, and the length and flags are passed by value, so the serial
        /// is the only value the call returns.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetVolumeInformation(
             string lpRootPathName,
             string lpVolumeNameBuffer,
             int nVolumeNameSize,
             ref int lpVolumeSerialNumber,
             int lpMaximumComponentLength,
             int lpFileSystemFlags,
             string lpFileSystemNameBuffer,
             int nFileSystemNameSize);

        #region Methods for volume transformation
        /// <summary>
        /// 获取硬盘序列号
        /// </summary>
        /// <param name="drvID">盘符</param>
        /// <returns>变换后的序列号</returns>
        public int HDVal(string drvID)
        {
            int intVolSerialNum = 0;
            int intMaxLength = 0;
            int intFlag = 0;
            string nulSerNumBuf = null;
            string fileSysBuf = null;
            // ret is not checked, so a value is returned even when the drive query fails. A drvID
            // of "d" queries "d:\".
            int ret = GetVolumeInformation(drvID + ":\\", nulSerNumBuf,
            256, ref intVolSerialNum, intMaxLength, intFlag,
                fileSysBuf, 256);
            intVolSerialNum = ConvertNum(intVolSerialNum);
            return intVolSerialNum;
        }

        /// <summary>
        /// 获取C盘硬盘序列号
        /// </summary>
        /// <returns>变换后的序列号</returns>
        public int HDVal()
        {
            int intVolSerialNum = 0;
            int intMaxLength = 0;
            int intFlag = 0;
            string nulSerNumBuf = null;
            string fileSysBuf = null;
            // Same as the overload that takes a drive letter, with the root fixed to "c:\".
            int ret = GetVolumeInformation("c:\\", nulSerNumBuf,
                256, ref intVolSerialNum, intMaxLength, intFlag,
                fileSysBuf, 256);
            intVolSerialNum = ConvertNum(intVolSerialNum);
            return intVolSerialNum;
        }

        /// <summary>
        /// 对序列号进行异或变换
        /// </summary>
        /// <param name="inputNum">输入需要转换的值</param>
        /// <returns>返回转换后的值</returns>
        public int ConvertNum(int inputNum)
        {
            // XOR undoes itself, so calling ConvertNum twice gives back the original value.
            inputNum ^= 912345678;
            return inputNum;
        }
        #endregion
        #endregion

        #region Methods for volume data encryption and decryption
        /// <summary>
        /// 读取在开始菜单注册表中生成的注册码
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string ReadAppStartRegInfo(string fileName)
        {
            // Only the first line is read, with the encoding taken from a byte order mark if
            // present, or Encoding.Default otherwise. An empty file gives null, since ReadLine
            // returns null at the end of the stream.
            string filePath = ConfigService.ConfigureDirectory + @"\" + fileName + ".sre";

            if (File.Exists(filePath))
            {
                StreamReader sr = new StreamReader(filePath, Encoding.Default, true);
                string str = sr.ReadLine();
                sr.Close();
                return str;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 读取在开始菜单注册表中生成的注册码
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string ReadCommonAppDataStartRegInfo(string fileName)
        {
            // The same lookup as ReadAppStartRegInfo, in the same directory and with the same
            // extension.
            string filePath = ConfigService.ConfigureDirectory + @"\" + fileName + ".sre";
            if (File.Exists(filePath))
            {
                StreamReader sr = new StreamReader(filePath, Encoding.Default, true);
                string str = sr.ReadLine();
                sr.Close();
                return str;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <returns>Mac地址</returns>
        public string MacAddress()
        {
            string mac_dress = string.Empty;

            NetworkInterface[] net_work_interfaces = NetworkInterface.GetAllNetworkInterfaces();
            NetworkInterface mynet = null;
            foreach (NetworkInterface ni in net_work_interfaces)
            {
                // Takes the first interface whose Name equals this literal, otherwise the first
                // interface listed. With no interfaces at all, indexing [0] throws.
                if (ni.Name == "本地连接")
                {
                    mynet = ni;
                    break;
                }
            }
            if (mynet == null)
            {
                mynet = net_work_interfaces[0];
            }

            // PhysicalAddress.ToString gives uppercase hex digits without separators, e.g.
            // "001A2B3C4D5E".
            mac_dress = mynet.GetPhysicalAddress().ToString();
            return mac_dress;
        }

        #region  DES加密解密
        /// <summary>
        ///  DES加密字符串
        /// </summary>
        /// <param name="encryptString">待加密的字符串</param>
        /// <param name="encryptKey">加密密钥,要求为8位</param>
        /// <returns>加密成功返回加密后的字符串，失败返回源串</returns>
        public string EncryptDES(string encryptString, string encryptKey)
        {
            try
            {
                // Only the first eight characters of the key are used, and they must encode to
                // exactly 8 bytes. A shorter key makes Substring throw, and the catch then returns
                // the input.
                byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                byte[] rgbIV = this.Keys;
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                // Uppercasing and cutting to 12 characters make the result one-way: DecryptDES
                // cannot restore the input from it. Input under 8 bytes pads to one 8-byte block,
                // which is exactly 12 Base64 characters ending in "="; longer input gives at least
                // 24 characters, cut to 12.
                return Convert.ToBase64String(mStream.ToArray()).ToUpper().Substring(0, 12);
            }
            catch
            {
                return encryptString;
            }
        }
        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="decryptString">待解密的字符串</param>
        /// <param name="decryptKey">解密密钥,要求为8位,和加密密钥相同</param>
        /// <returns>解密成功返回解密后的字符串，失败返源串</returns>
        public string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                // Unlike EncryptDES, the whole key is used, so it must encode to 8 bytes on its
                // own. Any failure, including input that is not valid Base64, returns the input
                // unchanged.
                byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
                byte[] rgbIV = this.Keys;
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                // The decrypted bytes are read as UTF-8, the encoding EncryptDES uses before it
                // encrypts.
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }
        #endregion

    }

    #endregion
}
