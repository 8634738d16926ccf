/*
 * Holds the data of one registration and writes it to disk. Save needs SavePath set first.
 * Anything reading the file has to undo the steps in reverse order: unwrap the serialized string,
 * DES-decrypt it, then deserialize the user.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using EngineBase.Services;

namespace EngineBase.Encryption
{
    /// <summary>
    /// 试用方式：按天数或按次数
    /// </summary>
    public enum RegistryTrialType
    {
        ByDay,
        ByCount
    }

    /// <summary>
    /// 注册文件（.lic）中的用户信息。文件内容为：用户信息的 XML 经 DES 加密后，
    /// 再作为字符串序列化的 XML（UTF-8）。
    /// </summary>
    public class RegistryUser
    {
        public string ID { get; set; }
        public string UserName { get; set; }
        public string Comany { get; set; }
        public bool IsActive { get; set; }
        public bool IsTrial { get; set; }
        public bool IsPreview { get; set; }
        public RegistryTrialType RegistrationTrialType { get; set; }
        /// <summary>
        /// 试用天数或次数
        /// </summary>
        public string TrialCount { get; set; }
        public string RegistryCode { get; set; }
        public DateTime RegistryDateTime { get; set; }
        public DateTime CurrentTime { get; set; }
        public string HardDiskId { get; set; }
        /// <summary>
        /// Serialized along with the other properties, so whatever text it holds ends up inside the
        /// encrypted block.
        /// </summary>
        public string RegistryFileContent { get; set; }

        /// <summary>
        /// 注册文件保存路径（不写入文件）
        /// </summary>
        [XmlIgnore]
        public string SavePath { get; set; }

        /// <summary>
        /// 加密后写入 SavePath
        /// </summary>
        public void Save()
        {
            // Serializes the whole object, RegistryFileContent included; XmlIgnore keeps SavePath
            // out.
            string userXml = XmlHelper.XmlSerialize(this, Encoding.UTF8);
            string encrypted = new StringEncryptionDecryption().DESEncrypt(userXml);
            string dir = Path.GetDirectoryName(SavePath);
            // For a bare file name the directory part is empty and creating a folder is skipped,
            // because CreateDirectory rejects an empty path; a null SavePath passes this check and
            // then fails in WriteAllText with ArgumentNullException.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            // The Base64 cipher text is serialized a second time as a plain string, so the file is
            // an XML document holding one string element.
            File.WriteAllText(SavePath, XmlHelper.XmlSerialize(encrypted, Encoding.UTF8), Encoding.UTF8);
        }
    }
}
