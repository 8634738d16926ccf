using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace EngineBase.Encryption
{
    /// <summary>
    /// 按本机网卡地址生成的机器码的保存与验证：注册码写入注册表或配置目录下的 .sre 文件，
    /// 验证时与本机机器码比对。
    /// </summary>
    public class SecretByMachineClass
    {
        private const string RegKeyPath = @"Software\TELSAVEL";
        private const string RegValueName = "RegistryCode";
        private const string CodeFileName = "reg";

        private readonly ReadVolumeClass _readVolume = new ReadVolumeClass();

        /// <summary>
        /// 本机的机器码（网卡地址经 DES 变换）
        /// </summary>
        private string MachineCode()
        {
            return _readVolume.EncryptDES(_readVolume.MacAddress(), "TELSAVEL");
        }

        /// <summary>
        /// 注册码写入注册表
        /// </summary>
        public bool WriteInReg(string code)
        {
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
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigService.CurrentProductName);
            WriteSreFile(dir, code, fileName);
        }

        /// <summary>
        /// 保存的注册码（注册表，其次 .sre 文件）与本机机器码一致时为 true
        /// </summary>
        public bool Verification()
        {
            string machineCode = MachineCode();
            if (string.IsNullOrEmpty(machineCode))
                return false;
            string saved = null;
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
            if (saved == machineCode)
                return true;
            if (_readVolume.ReadAppStartRegInfo(CodeFileName) == machineCode)
                return true;
            string commonFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigService.CurrentProductName, CodeFileName + ".sre");
            return File.Exists(commonFile) && File.ReadAllText(commonFile, Encoding.Default).Trim() == machineCode;
        }

        private static void WriteSreFile(string dir, string code, string fileName)
        {
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, fileName + ".sre"), code, Encoding.Default);
        }
    }
}
