/*
 * Converts objects to and from Base64 text through BinaryFormatter, so the object's type must be
 * serializable. Failures show an error message unless showTip is false.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace EngineBase.Services
{
    public class BinarySerializable
    {
        public static string Serialize<T>(T obj,bool showTip =true)
        {
            try
            {
                IFormatter iFormatter = new BinaryFormatter();
                MemoryStream Stream = new MemoryStream();
                iFormatter.Serialize(Stream, obj);
                Stream.Position = 0;
                // The stream is rewound and its full length copied into a byte array before Base64
                // encoding.
                byte[] streamBytes = new byte[Stream.Length];
                Stream.Read(streamBytes, 0, streamBytes.Length);
                Stream.Flush();
                Stream.Close();

                return Convert.ToBase64String(streamBytes);
            }
            catch (Exception ex)
            {
                if (showTip)
                    WpfMessageService.SafeThreadShowError("序列化失败,原因:" + ex.Message, "错误", null);
                // A failure returns null, so callers check the result before storing it.
                return null;
            }
        }

        public static T Desrialize<T>(string str,bool showTip =true)
        {
            T curResult = default(T);
            try
            {
                IFormatter iFormatter = new BinaryFormatter();

                byte[] streamBytes = Convert.FromBase64String(str);
                MemoryStream Stream = new MemoryStream(streamBytes);

                curResult = (T)iFormatter.Deserialize(Stream);
                Stream.Flush();
                Stream.Close();                
            }
            catch (Exception ex)
            {
                if (showTip)
                    WpfMessageService.SafeThreadShowError("反序列化失败,原因:" + ex.Message, "错误", null);
            }
            // On invalid Base64 or a failed deserialization the result is default(T), for example
            // null for reference types and 0 for int.
            return curResult;
        }
    }
}
