/*
 * Stores a registration code and checks it. The write methods put the code in a value under the
 * current user's registry key, or in a .sre text file in either the configuration directory or the
 * shared application-data folder. Verification looks in the registry first, then through
 * ReadVolumeClass, then in the shared reg.sre file. It hands the first non-empty code it finds to
 * GetRegistUserCodeClass.CheckDriveSerialNumCodeAccess.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace EngineBase.Encryption
{
    /// <summary>
    /// 注册码的保存与验证：注册码写入注册表或配置目录下的 .sre 文件，
    /// 验证时交给本程序的注册检查。
    /// </summary>
    public class SecretByMachineClass
    {
        private const string RegKeyPath = @"Software\TELSAVEL";
        private const string RegValueName = "RegistryCode";
        /// <summary>
        /// Base name only; the .sre extension is added where each path is built, so Verification
        /// looks for reg.sre.
        /// </summary>
        private const string CodeFileName = "reg";

        /// <summary>
        /// Used only by Verification, as the second place to look for a code.
        /// </summary>
        private readonly ReadVolumeClass _readVolume = new ReadVolumeClass();

        /// <summary>
        /// 注册码写入注册表
        /// </summary>
        public bool WriteInReg(string code)
        {
            // CreateSubKey opens the key when it already exists, so repeated calls overwrite the
            // same value.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegKeyPath))
            {
                if (key == null)
                    return false;
                key.SetValue(RegValueName, code);
            }
            return true;
        }

        /// <summary>
        /// 注册码写入配置目录下的 fileName.sre
        /// </summary>
        public void WriteCodeToFile(string code, string fileName)
        {
            WriteSreFile(ConfigService.ConfigureDirectory, code, fileName);
        }

        /// <summary>
        /// 注册码写入公共应用数据目录下的 fileName.sre
        /// </summary>
        public void WriteCodeToCommonAppDataFile(string code, string fileName)
        {
            // Shared by all users of the machine, under a folder named after the current product;
            // Verification reads here only the file whose base name is reg, so a code written
            // under any other fileName is not found by it.
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigService.CurrentProductName);
            WriteSreFile(dir, code, fileName);
        }

        /// <summary>
        /// 保存的注册码（注册表，其次 .sre 文件）经本程序的注册检查（RegisterCheck.dll）通过时为 true
        /// </summary>
        public bool Verification()
        {
            string saved = null;
            // Any failure reading the registry is swallowed and saved stays null, so the file
            // lookups still run; a value that is not a string also comes back null through the as
            // cast.
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKeyPath))
                {
                    if (key != null)
                        saved = key.GetValue(RegValueName) as string;
                }
            }
            catch
            {
            }
            if (string.IsNullOrEmpty(saved))
                saved = _readVolume.ReadAppStartRegInfo(CodeFileName);
            if (string.IsNullOrEmpty(saved))
            {
                string commonFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigService.CurrentProductName, CodeFileName + ".sre");
                if (File.Exists(commonFile))
                    saved = File.ReadAllText(commonFile, Encoding.Default).Trim();
            }
            if (string.IsNullOrEmpty(saved))
                return false;
            try
            {
                // Any exception from the check counts as not registered, so Verification returns
                // false instead of throwing.
                return GetRegistUserCodeClass.CheckDriveSerialNumCodeAccess(saved);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the directory when missing and overwrites any existing file of that name.
        /// </summary>
        private static void WriteSreFile(string dir, string code, string fileName)
        {
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, fileName + ".sre"), code, Encoding.Default);
        }
    }
}
