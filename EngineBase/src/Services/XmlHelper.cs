/*
 * Converts objects to and from XML with XmlSerializer, either in memory or through a file, in the
 * encoding the caller names. Both serializing paths go through XmlSerializeInternal, which writes
 * to a stream it leaves open so the caller can still read or close it. The file reader reads the
 * whole text and hands it to the string deserializer, so both reading paths share the same error
 * handling.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace EngineBase.Services
{
    /// <summary>
    /// XML 序列化与反序列化（XmlSerializer），字符串或文件，指定编码
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// 对象序列化为 XML 字符串
        /// </summary>
        public static string XmlSerialize(object obj, Encoding encoding)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializeInternal(stream, obj, encoding);
                // The writer leaves the position at the end of what it wrote; without rewinding to
                // 0 the reader would return an empty string.
                stream.Position = 0;
                // The bytes are decoded with the same encoding they were written in.
                using (StreamReader reader = new StreamReader(stream, encoding))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// 对象序列化后写入文件（目录不存在时创建）
        /// </summary>
        public static void XmlSerializeToFile(object obj, string path, Encoding encoding)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            // FileMode.Create empties an existing file, so a shorter object leaves no old text at
            // the end.
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                XmlSerializeInternal(file, obj, encoding);
            }
        }

        /// <summary>
        /// XML 字符串反序列化为对象；不能读作该类型时返回默认值（null）
        /// </summary>
        public static T XmlDeserialize<T>(string s, Encoding encoding)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream(encoding.GetBytes(s)))
            using (StreamReader sr = new StreamReader(ms, encoding))
            {
                try
                {
                    // XmlSerializer reports XML it cannot read as this type, such as a different
                    // root element, as InvalidOperationException, which becomes default(T) below;
                    // other exceptions reach the caller.
                    return (T)mySerializer.Deserialize(sr);
                }
                catch (System.InvalidOperationException)
                {
                    return default(T);
                }
            }
        }

        /// <summary>
        /// 读取文件并反序列化为对象；不能读作该类型时返回默认值（null）
        /// </summary>
        public static T XmlDeserializeFromFile<T>(string path, Encoding encoding)
        {
            string xml = File.ReadAllText(path, encoding);
            return XmlDeserialize<T>(xml, encoding);
        }

        private static void XmlSerializeInternal(Stream stream, object obj, Encoding encoding)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            // The final true keeps the stream open after the writer is disposed; disposing the
            // writer flushes its 1024-byte buffer into the stream before the caller rewinds or
            // closes it.
            using (StreamWriter writer = new StreamWriter(stream, encoding, 1024, true))
            {
                serializer.Serialize(writer, obj);
            }
        }
    }
}
