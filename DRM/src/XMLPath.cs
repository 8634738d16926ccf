/*
 * Holds the base paths, without extension, of the SDE and Oracle connection files in the
 * configured temp directory; callers append ".xml" when reading or writing.
 */
using EngineBase;

namespace DRM
{
    /// <summary>
    /// 系统所需的路径信息
    /// </summary>
    public class XMLPath
    {
        public XMLPath() { }

        /// <summary>
        /// SDE连接文件路径
        /// </summary>
        public static string SDEConnectionPropertyPath = ConfigService.TempDirectory + @"\CataLogSDEConnectionPath";

        /// <summary>
        /// Oracle连接文件路径
        /// </summary>
        public static string OracleConnectionPropertyPath = ConfigService.TempDirectory + @"\OracleConnectionPath";
    }
}
