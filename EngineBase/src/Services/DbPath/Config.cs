/*
 * Central static settings for application paths and the shared result database, plus a recursive
 * folder copy with a pre-count of items for progress. Directory properties create their folder
 * each time they are read and ignore any failure. Database opens the result database lazily
 * through SamplePlotsHandle and caches it. The copy routine counts first and then copies, and both
 * walks use the same exclusion rules, so the count covers what the copy visits.
 */
using System;
using System.IO;
using EngineBase;
using System.Collections.Generic;

namespace EngineBase.Services.DbPath
{
    /// <summary>
    /// 配置路径
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Paths are joined by plain string concatenation onto the application base directory.
        /// </summary>
        readonly static string _dbRootPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "DBFile";
        public readonly static string ResultDBFilePath = Config._dbRootPath + "\\DBbase.db";

        /// <summary>
        /// 引擎基础路径
        /// </summary>
        public static string BaseProjectPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "数据目录";
        static string _ProjectPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "数据目录";

        //配置文件名
        static string _ProjectName = "MapConfig";

        /// <summary>
        /// 项目路径
        /// </summary>
        public static string DBRootPath
        {
            get
            {
                return Config._dbRootPath;
            }
        }
        public static string ProjectPath
        {
            get
            {
                // Each read tries to create the folder, so callers get a path that exists unless
                // creation failed quietly.
                CreateDirectory(_ProjectPath);
                return _ProjectPath;
            }
            set
            {
                _ProjectPath = value;
            }
        }

        public static string ProjectName
        {
            get
            {
                return _ProjectName;
            }
            set
            {
                _ProjectName = value;
            }
        }


        /// <summary>
        /// 栅格数据所在路径
        /// </summary>
        public static string RasterDataPath
        {
            get;
            set;
        }

        /// <summary>
        /// 公用数据库
        /// </summary>
        static EngineEntity.Database _dataBase = null;

        /// <summary>
        /// 标记
        /// 1： 导入更改属性数据路径后需要重载该数据
        /// </summary>
        public static int Mark { get; set; }



        /// <summary>
        /// 创建数据库
        /// </summary>
        public static EngineEntity.Database Database
        {
            get
            {
                // On first access an empty file is created if none exists, because
                // CreateDbIfGetNull registers only existing files. The DBFile folder must already
                // exist, since only the file is created here. If registration still returns null,
                // the next read tries again.
                if (_dataBase == null)
                {
                    if (!File.Exists(ResultDBFilePath)) File.Create(ResultDBFilePath).Dispose();
                    _dataBase = SamplePlotsHandle.CreateDbIfGetNull(ResultDBFilePath);
                }
                return _dataBase;
            }
        }
        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="direc"></param>
        private static void CreateDirectory(string direc)
        {
            // All exceptions are swallowed, so a path returned by a getter may still not exist.
            // Directory.Exists is false for null, so the IsNullOrEmpty check is what stops
            // creation for null or empty input.
            try
            {
                if (!Directory.Exists(direc) && !String.IsNullOrEmpty(direc))
                    Directory.CreateDirectory(direc);
            }
            catch { }
        }

        /// <summary>
        /// These defaults use ConfigService.AppBaseDirectory with an explicit backslash, unlike the
        /// fields above, which concatenate directly onto ApplicationBase.
        /// </summary>
        static string _importPath = ConfigService.AppBaseDirectory + "\\数据目录\\导入数据";
        static string _mergePath = ConfigService.AppBaseDirectory + "\\数据目录\\合并数据";
        static string _newPath = ConfigService.AppBaseDirectory + "\\数据目录\\新建数据";

        /// <summary>
        /// 新建数据路径
        /// </summary>
        public static string NewProPath
        {
            get
            {
                CreateDirectory(_newPath);
                return _newPath;
            }
            set
            {
                _newPath = value;
            }
        }

        /// <summary>
        /// 导数据路径
        /// </summary>
        public static string ImportPath
        {
            get
            {
                CreateDirectory(_importPath);
                return _importPath;
            }
            set
            {
                _importPath = value;
            }
        }

        /// <summary>
        /// 合并数据路径
        /// </summary>
        public static string MergePath
        {
            get
            {
                CreateDirectory(_mergePath);
                return _mergePath;
            }
            set
            {
                _mergePath = value;
            }
        }


        /// <summary>
        /// 包含群集名称
        /// </summary>
        /// <param name="filterFolderNames"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        static bool CantainsInList(List<string> filterFolderNames, string name)
        {
            foreach (var item in filterFolderNames)
            {
                if (name.StartsWith(item))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 获取文件夹内含的文件数目
        /// </summary>
        /// <param name="copiedFullPath"></param>
        /// <param name="filterFolderNames"></param>
        /// <param name="filterFileExts"></param>
        /// <param name="count"></param>
        private static void AllFileFolderCount(string copiedFullPath, List<string> filterFolderNames, List<string> filterFileExts, ref int count)
        {
            count = count + 1;
            string dirName = Path.GetDirectoryName(copiedFullPath);
            string origFolderName = Path.GetFileNameWithoutExtension(copiedFullPath);
            if (Directory.Exists(copiedFullPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(copiedFullPath);
                DirectoryInfo[] folders = dirInfo.GetDirectories();
                FileInfo[] files = dirInfo.GetFiles();
                List<string> comVerFolders = new List<string>();
                foreach (FileInfo file in files)
                {
                    origFolderName = Path.GetFileNameWithoutExtension(file.FullName);
                    string ext = Path.GetExtension(file.FullName);
                    if (filterFileExts.Contains(ext))
                    {
                        if (!comVerFolders.Contains(origFolderName))
                        {
                            comVerFolders.Add(origFolderName);
                        }
                    }
                    // This check runs after the marking step, so the file whose extension is
                    // filtered is never counted.
                    if (!comVerFolders.Contains(origFolderName)) count = count + 1;
                }

                foreach (DirectoryInfo fol in folders)
                {
                    origFolderName = Path.GetFileNameWithoutExtension(fol.FullName);
                    if (!CantainsInList(filterFolderNames, origFolderName) && !comVerFolders.Contains(origFolderName))
                    {
                        AllFileFolderCount(fol.FullName, filterFolderNames, filterFileExts, ref count);
                    }
                }
            }
        }

        /// <summary>
        /// Progress state shared by the copy routine. Nothing here resets _processSumStep, so each
        /// top-level copy adds its count to the previous total.
        /// </summary>
        static int _processStep = 0;
        static int _processSumStep = 0;
        static string _processTitle = "";

        /// <summary>
        /// 把文件夹拷贝到新文件夹
        /// </summary>
        /// <param name="copiedFullPath"></param>
        /// <param name="filterFolderNames"></param>
        /// <param name="filterFileExts"></param>
        /// <param name="firstCopy"></param>
        public static void CopyFolderWithChildFileOrFolder(string copiedFullPath, string targetPath, List<string> filterFolderNames, List<string> filterFileExts, bool firstCopy = true)
        {
            if (firstCopy)
            {
                _processTitle = "复制数据:" + copiedFullPath;
                AllFileFolderCount(copiedFullPath, filterFolderNames, filterFileExts, ref _processSumStep);
            }

            string dirName = Path.GetDirectoryName(copiedFullPath);
            string origFolderName = Path.GetFileNameWithoutExtension(copiedFullPath);

            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            if (Directory.Exists(copiedFullPath))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(copiedFullPath);
                DirectoryInfo[] folders = dirInfo.GetDirectories();
                FileInfo[] files = dirInfo.GetFiles();
                List<string> comVerFolders = new List<string>();
                //复制文件
                foreach (FileInfo file in files)
                {
                    origFolderName = Path.GetFileNameWithoutExtension(file.FullName);
                    string ext = Path.GetExtension(file.FullName);
                    if (filterFileExts.Contains(ext))
                    {
                        if (!comVerFolders.Contains(origFolderName))
                        {
                            comVerFolders.Add(origFolderName);
                        }
                    }
                    // Same exclusion rule as in AllFileFolderCount: a file with a filtered
                    // extension, and any later file sharing its base name, is not copied, and
                    // neither is a subfolder with that name.
                    if (!comVerFolders.Contains(origFolderName))
                    {
                        File.Copy(file.FullName, Path.Combine(targetPath, file.Name), true);
                    }
                }
                //复制文件夹
                foreach (DirectoryInfo folder in folders)
                {
                    origFolderName = Path.GetFileNameWithoutExtension(folder.FullName);
                    if (!CantainsInList(filterFolderNames, origFolderName) && !comVerFolders.Contains(origFolderName))
                    {
                        // Each subfolder keeps its name under the new target, so the tree
                        // structure is preserved.
                        CopyFolderWithChildFileOrFolder(folder.FullName, Path.Combine(targetPath, folder.Name), filterFolderNames, filterFileExts, false);
                    }
                }
            }
        }
    }
}
