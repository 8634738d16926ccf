/*
 * Builds the program's folder paths: the program folder, the configuration folder and file under
 * the user's application data, and default log, temp and workspace folders, all named after
 * ConfigService.CurrentProductName. The current log, temp and workspace folders are plain settable
 * properties that the configuration fills in. Every computed path is rebuilt on each read, so it
 * follows whatever product name is set at that moment.
 */
using System;
using System.IO;

namespace EngineBase
{
    /// <summary>
    /// 系统目录设置：程序、配置、日志（历史）、临时与工作目录。
    /// 未设置的配置目录按当前产品名（ConfigService.CurrentProductName）放在用户应用数据目录下，
    /// 因此产品名须在首次读取之前设置。
    /// </summary>
    public static class ConfigDirectorySet
    {
        /// <summary>
        /// 程序所在目录
        /// </summary>
        public static string BaseDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// 产品的用户数据目录，如 %APPDATA%\TELSAVEL
        /// </summary>
        private static string ProductDataDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ConfigService.CurrentProductName); }
        }

        /// <summary>
        /// 配置文件（及注册文件）所在目录
        /// </summary>
        public static string ConfigureDirectory
        {
            get { return Path.Combine(ProductDataDirectory, "Config"); }
        }

        /// <summary>
        /// 配置文件路径，不带扩展名（读写时加上 ".xml"）
        /// </summary>
        public static string ConfigXmlFileFullPath
        {
            get { return Path.Combine(ConfigureDirectory, "TelsavelConfigureInfo"); }
        }

        /// <summary>
        /// 当前日志（历史记录）目录，未读取配置前为 null
        /// </summary>
        public static string LogOrHistoryFolder { get; set; }

        /// <summary>
        /// 当前临时目录，未读取配置前为 null
        /// </summary>
        public static string TempFolder { get; set; }

        /// <summary>
        /// 当前工作目录，未读取配置前为 null
        /// </summary>
        public static string WorkspaceFolder { get; set; }

        /// <summary>
        /// 默认日志目录
        /// </summary>
        public static string defaultLogOrHistoryFolder
        {
            get { return Path.Combine(ProductDataDirectory, "Log"); }
        }

        /// <summary>
        /// 默认临时目录
        /// </summary>
        public static string defaultTempFolder
        {
            // Unlike the log folder, the default temp folder lies under the system temp path, in a
            // subfolder named after the product.
            get { return Path.Combine(Path.GetTempPath(), ConfigService.CurrentProductName); }
        }

        /// <summary>
        /// 默认工作目录
        /// </summary>
        public static string defaultWorkspaceFolder
        {
            // The three parts combine to the Documents folder, then the product name, then
            // Workspace.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ConfigService.CurrentProductName, "Workspace"); }
        }
    }
}
