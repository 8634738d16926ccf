/*
 * Static helpers for registration checks bound to the machine, built on native libraries.
 * CheckDriveSerialNumCodeAccess hands a code to WritePass and then asks CheckPass for the verdict.
 * GetDriveSerialNum gets computer and disk identifiers from the native library and trims the disk
 * one to at most its last eight characters. The obsolete MAC-based path stores a code through
 * SecretByMachineClass and then relies on its Verification. The byte buffers are static and are
 * reused by every call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace EngineBase.Encryption
{
    /// <summary>
    /// 获取机器码的类
    /// </summary>
    public class GetRegistUserCodeClass
    {
        #region Methods for declarations
        /// <summary>
        /// The imports use the Cdecl calling convention; the DLL is resolved on the first call,
        /// which throws if it cannot be loaded.
        /// </summary>
        [DllImport("RegisterCheck.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CheckPass();//检验注册号是否是验证机唯一确定的

        [DllImport("RegisterCheck.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WritePass(byte[] szBuffer);

        /// <summary>
        /// Two 100-byte static arrays are passed for these parameters; only DriveSerialNum is read
        /// afterwards.
        /// </summary>
        [DllImport("Diskdll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetComputerAndDiskid_1(byte[] ComputerID, byte[] DriveSerialNumber);
        #endregion

        #region Private fields for Computer
        //读取硬盘序列号对象
        private static ReadVolumeClass pReadvolum = null;

        //机器码存储类
        private static SecretByMachineClass mySecret = new SecretByMachineClass();
        
        //计算机ID存储字符数组
        private static byte[] computer_ID = new byte[100];

        //硬盘序列号存储字符数组
        private static byte[] DriveSerialNum = new byte[100];

        //验证字符数组
        private static byte[] pass_Num = new byte[100];
        #endregion

        #region Mothods for Computer
        /// <summary>
        /// 判断序列号与硬盘序列号是否一致
        /// </summary>
        /// <param name="codeStr">需要进行比对的使用者的注册码</param>
        /// <returns>返回 true 或者 false</returns>
        public static bool CheckDriveSerialNumCodeAccess(string codeStr)
        {
            // Whitespace is trimmed before encoding, and ASCII encoding turns any non-ASCII
            // character into '?'. A null codeStr throws here.
            pass_Num = ASCIIEncoding.ASCII.GetBytes(codeStr.Trim());

            // CheckPass is asked only after WritePass succeeds, so a failed write always gives
            // false.
            if (WritePass(pass_Num))
            {
                if (CheckPass())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取硬盘的序列号
        /// </summary>
        /// <returns>返回执行后所获取的硬盘的序列号</returns>
        public static string GetDriveSerialNum()
        {

            string curCode = string.Empty;
            GetComputerAndDiskid_1(computer_ID, DriveSerialNum);
            // Trim does not remove NUL characters, hence the search below for the first '\0'.
            curCode = ASCIIEncoding.ASCII.GetString(DriveSerialNum).Trim();

            int index = curCode.IndexOf("\0");
            if (index != -1)
            {
                curCode = curCode.Substring(0, index);
            }

            // Keeps the last eight characters, e.g. "WD-ABC123456789" becomes "23456789"; shorter
            // values are returned whole.
            if (curCode.Length > 8)
            {
                curCode = curCode.Substring(curCode.Length - 8, 8);
            }
            return curCode;
        }

        #endregion

        /// <summary>
        /// 获取网卡mac地址
        /// </summary>
        [Obsolete]
        public static string GetMacAddress()
        {
            // Replaces the shared ReadVolumeClass instance on each call.
            pReadvolum = new ReadVolumeClass();
            return pReadvolum.MacAddress();
        }

        #region Check for Mac address
        /// <summary>
        /// 根据网卡mac地址获取注册码
        /// </summary>
        /// <param name="codeStr"></param>
        /// <returns></returns>
        [Obsolete]
        public static bool CheckMacAddressCodeAccess(string codeStr)
        {
            string curCode = codeStr;
            bool bol = false;
            try
            {
                // Storage falls back in order: registry, then a file, then a common application
                // data file. An exception from the last fallback reaches the caller.
                bol = mySecret.WriteInReg(curCode);
            }
            catch
            {
                bol = false;
            }

            if (bol == false)
            {
                try
                {
                    mySecret.WriteCodeToFile(curCode, "reg");
                    // bol is not read after this; only Verification decides the result.
                    bol = true;
                }
                catch
                {
                    mySecret.WriteCodeToCommonAppDataFile(curCode, "reg");
                }
            }

            if (mySecret.Verification() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
