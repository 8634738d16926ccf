/*
 * Static helpers for sample plot data. Each plot has its own SQLite file named after the plot
 * number, and a central database sits in the work directory. All databases are opened and shared
 * through the IDatabaseServiceContainer service, which CreateDbIfGetNull uses to reuse or register
 * them. Other helpers build plot lists from folders or database files, copy plot records between
 * databases through filter strings, import Excel data, and copy or move folders. Several public
 * static fields hold file name parts and current-state values that other code can change.
 */
namespace EngineBase.Services
{
    using System;
    using System.IO;
    using System.Data;
    using Model;
    using SourceDataStruct;
    using EngineEntity;
    /// <summary>
    /// 处理样地号文件，数据库创建、连接
    /// </summary>
    public class SamplePlotsHandle
    {
        /// <summary>
        /// Public mutable statics; path building here and in SamplePlotClass depends on _sqliteExt
        /// and _dbBackExt.
        /// </summary>
        public static string _sqliteExt = ".db";
        public static string _dbBackExt = "_back";
        public static string _plotNumField = "样地号";
        public static string _centralStore = "currentCentral";
        public static bool? _CurrentIsDataDir = false;
        public static string _CurrentDbFullPath = "";
        public static string _CurrentPlotNumStr = "";

        #region 模板路径
        /// <summary>
        /// 基础数据模板1
        /// </summary>
        public static string OrigTemplateDbPath
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory + "dbTemplate\\ContinuousForestInventory.sqlite";
            }
        }
        /// <summary>
        /// 基础数据模板2
        /// </summary>
        public static string OrigTemplateMdbPath
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory + "mdbTemplate\\abcd.mdb";
            }
        }
        #endregion

        #region 样地模板

        /// <summary>
        /// Example: plot "7", root R and suffix "_back" give R\7\7_back.db; with no suffix the
        /// result is R\7\7.db.
        /// </summary>
        public static string GetDbFullPathByPlotNum(string plotNumName, string dirRoot, string BackExt = "")
        {
            return dirRoot + "\\" + plotNumName + "\\" + plotNumName + BackExt + _sqliteExt;
        }

        /// <summary>
        /// 创建sqlite数据库
        /// </summary>
        /// <param name="plotNumName"></param>
        /// <param name="rootDir"></param>
        public static string CreateNewSamplePlot(string plotNumName, string rootDir)
        {
            string plotDir = rootDir + "\\" + plotNumName;
            if (Directory.Exists(plotDir))
            {
                try
                {
                    Directory.Delete(plotDir, true);
                }
                catch
                {
                    return "";
                }
            }

            Directory.CreateDirectory(plotDir);
            string dbFilePath = GetDbFullPathByPlotNum(plotNumName, rootDir);

            File.Copy(OrigTemplateDbPath, dbFilePath);

            IDatabaseServiceContainer dbService =
            ICSharpCode.Core.ServiceSingleton.ServiceProvider.GetService(typeof(IDatabaseServiceContainer)) as IDatabaseServiceContainer;
            dbService.Add(dbFilePath);

            return dbFilePath;
        }


        /// <summary>
        /// Returns the registered database for the path, or registers it. A file that does not
        /// exist is never registered and gives null, which is why callers such as Config.Database
        /// and GetCentralDb create the file first.
        /// </summary>
        public static EngineEntity.Database CreateDbIfGetNull(string fullPath)
        {
            IDatabaseServiceContainer dbService =
                ICSharpCode.Core.ServiceSingleton.ServiceProvider.GetService(typeof(IDatabaseServiceContainer)) as IDatabaseServiceContainer;
            Database db = dbService.GetDatabaseByConnectString(fullPath);
            if (db == null)
            {
                if (!System.IO.File.Exists(fullPath)) return null;
                db = dbService.Add(fullPath);
            }
            return db;
        }

        public static Database GetCentralDb()
        {
            string dbFullPath = ConfigService.WorkDirectory + "\\" + _centralStore + _sqliteExt;
            // The central database starts as a copy of the template. ConfigService.WorkDirectory
            // must already exist, because only the file is created.
            if(!File.Exists(dbFullPath)) File.Copy(OrigTemplateDbPath, dbFullPath);
            return CreateDbIfGetNull(dbFullPath);
        }


        /// <summary>
        /// Each read goes through GetCentralDb, so the file is checked, and created if needed, on
        /// every access.
        /// </summary>
        public static IDbConnection CentralDbConnection
        {
            get
            {
                return GetCentralDb().Connection;
            }
        }

        public static IDbConnection GetDatabaseConnection(string dbFullPath)
        {
            Database db = CreateDbIfGetNull(dbFullPath);
            // Null when the file does not exist, because CreateDbIfGetNull does not create files.
            if (db == null) return null;
            return db.Connection;
        }

        /// <summary>
        ///通过模板数据创建新的数据库
        /// </summary>
        /// <param name="sourceExcelPath"></param>
        /// <param name="dbSavePath"></param>
        public static bool CreateDbOnlyByExcel(string sourceExcelPath, string dbSavePath)
        {
            CreateDatabaseOnlyByExcel create = new CreateDatabaseOnlyByExcel(sourceExcelPath, SqliteBaseTool.CreateNewDb(dbSavePath));
            create.Trans();
            return true;
        }

        /// <summary>
        /// 导入样地数据
        /// </summary>
        /// <param name="sourceExcelPath"></param>
        /// <returns></returns>
        public static bool ImportExcelSamplePlotData(string sourceExcelPath)
        {
            // Imports into the central database. When the transfer settings name an options
            // database, its relative path is resolved against the process's current directory by
            // Path.GetFullPath before connecting.
            Excel2DatabaseTrans trans2Db = new Excel2DatabaseTrans(sourceExcelPath, GetCentralDb().Connection);
            if (trans2Db.TransInfo.OptDbInfo != null)
            {
                string dbFile = Path.GetFullPath(trans2Db.TransInfo.OptDbInfo.OptDbRelativePath);
                trans2Db.OptDbConn = SqliteBaseTool.GetDbConnect(dbFile);
            }
            trans2Db.Trans();
            return true;
        }

        public static IDbConnection OptDbConnection()
        {
            // Creates the shared transfer settings instance if none exists yet.
            TransProcessInfo m_transProcessInfo = TransProcessInfo.Instance ?? TransProcessInfo.CreateInstance();
            if (m_transProcessInfo.OptDbInfo == null) return null;
            // Here the relative path goes to GetDbConnect as it is, without the GetFullPath step
            // used in ImportExcelSamplePlotData.
            return SqliteBaseTool.GetDbConnect(m_transProcessInfo.OptDbInfo.OptDbRelativePath);
        }

        /// <summary>
        /// Returns the configured table name for the administrative-division entry, or "" when no
        /// options database is set or the name is empty.
        /// </summary>
        public static string CivilInfo()
        {
            TransProcessInfo m_transProcessInfo = TransProcessInfo.Instance ?? TransProcessInfo.CreateInstance();
            OptionsDbInfo m_optDbSetInfo = m_transProcessInfo.OptDbInfo;
            if (m_optDbSetInfo != null)
            {
                OptTableInfo optTable = m_optDbSetInfo["行政区划"];
                if (optTable.OptTableName != "") return optTable.OptTableName;
            }
            return "";
        }

        /// <summary>
        /// 数据存储目录下文件夹列表
        /// </summary>
        /// <returns>样地号文件夹数据</returns>
        public static SamplePlotCollection FetchSampleCollection(string directoryPath, bool? origCheckBool = false)
        {
            SamplePlotCollection plotNumList = new SamplePlotCollection();
            if (!Directory.Exists(directoryPath)) return plotNumList;
            var dirs = new DirectoryInfo(directoryPath);
            var subDirs = dirs.GetDirectories("*", SearchOption.TopDirectoryOnly);
            //打开中央数据库
            IDbConnection cnn = CentralDbConnection;
            // The central connection is opened if needed and closed at the end, even if it was
            // already open on entry.
            if (cnn.State == ConnectionState.Closed) cnn.Open();
            foreach (DirectoryInfo subDir in subDirs)
            {
                string folderName = subDir.Name;
                //判断第二级目录中是否包含 “样地号.db” 数据库
                FileInfo[] rightFiles = subDir.GetFiles(folderName + ".db");
                if (rightFiles.Length > 0)
                {
                    SamplePlotClass spc = new SamplePlotClass(folderName, directoryPath);
                    spc.IsChecked = origCheckBool;
                    using (var cmd = cnn.CreateCommand())
                    {
                        cmd.CommandText = "select 地方行政编码 from 总体信息 where 样地号=@plotNum";
                        var plotNumParam = cmd.CreateParameter();
                        plotNumParam.ParameterName = "@plotNum";
                        plotNumParam.Value = folderName;
                        cmd.Parameters.Add(plotNumParam);
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() && reader[0] != null) spc.GroupName = reader[0].ToString();
                            else spc.GroupName = "其它";
                        }
                    }
                    plotNumList.Add(spc);
                }
            }
            cnn.Close();

            return plotNumList;
        }

        /// <summary>
        /// Builds one plot entry per row of the plot factor table in dbFile, and all entries share
        /// dbFile as their DbFullPath. The file must exist, because GetDatabaseConnection returns
        /// null otherwise. When an options database is available, the county code is looked up in
        /// its administrative-division table to set GroupName; otherwise GroupName stays null.
        /// </summary>
        public static SamplePlotCollection FetchSampleCollectionFromDbFile(string dbFile, bool? origCheckBool = false)
        {
            SamplePlotCollection plotNumList = new SamplePlotCollection();
            //打开行政编码数据库
            IDbConnection cnn1 = SamplePlotsHandle.OptDbConnection();
            if (cnn1 != null && cnn1.State == ConnectionState.Closed) cnn1.Open();
            //打开指定目标数据库
            IDbConnection cnn = GetDatabaseConnection(dbFile);
            if (cnn.State == ConnectionState.Closed) cnn.Open();
            //查询和返回数据
            using (var cmd = cnn.CreateCommand())
            {
                cmd.CommandText = "select 样地号,县代码 from 样地因子调查记录";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The unboxing cast succeeds only if the provider returns the value as
                        // Int32.
                        var plotNum = (int)reader["样地号"];
                        var countyCode = reader["县代码"].ToString();
                        SamplePlotClass spc = new SamplePlotClass(plotNum.ToString());
                        spc.DbFullPath = dbFile;
                        spc.IsChecked = origCheckBool;
                        if (cnn1 != null)
                        {
                            using (var cmd1 = cnn1.CreateCommand())
                            {
                                cmd1.CommandText = "select name from 行政区划 where code=@code";
                                var codeParam = cmd1.CreateParameter();
                                codeParam.ParameterName = "@code";
                                codeParam.Value = countyCode;
                                cmd1.Parameters.Add(codeParam);
                                using (var reader1 = cmd1.ExecuteReader())
                                {
                                    if (reader1.Read() && (!reader1.IsDBNull(0))) spc.GroupName = reader1[0].ToString();
                                }
                            }
                        }
                        plotNumList.Add(spc);
                    }
                }
            }

            // Both connections are closed afterwards, whatever state they had before.
            cnn.Close();
            if (cnn1 != null) cnn1.Close();
            return plotNumList;
        }

        /// <summary>
        /// 样地号数据入库
        /// </summary>
        /// <param name="plotNum"></param>
        public static void CheckOutPlotDataToDirectory(string plotNum, IDbConnection tarCon)
        {
            Db2DbPlotsTrans trans = new Db2DbPlotsTrans(CentralDbConnection, tarCon);
            trans.Trans("样地号=" + plotNum);
        }

        public static void CommitPlotDataToCentralDb(string plotNum, IDbConnection readyToCommitDb)
        {
            Db2DbPlotsTrans trans = new Db2DbPlotsTrans(readyToCommitDb, CentralDbConnection);
            trans.Trans("样地号=" + plotNum);
        }

        /// <summary>
        /// Same as the overload above, but the caller supplies the whole filter expression.
        /// </summary>
        public static void CommitPlotDataToCentralDb(IDbConnection readyToCommitDb, string fieldValFilter)
        {
            Db2DbPlotsTrans trans = new Db2DbPlotsTrans(readyToCommitDb, CentralDbConnection);
            trans.Trans(fieldValFilter);
        }

        #endregion

        #region 移动文件

        /// <summary>
        /// 文件夹下文件复制到另一个文件夹
        /// </summary>
        public static void CopyDir(string fromDir, string toDir)
        {
            if (!Directory.Exists(fromDir))
                return;
            if (!Directory.Exists(toDir))
            {
                Directory.CreateDirectory(toDir);
            }

            string[] files = Directory.GetFiles(fromDir);
            foreach (string formFileName in files)
            {
                //去除文件名    
                string fileName = Path.GetFileName(formFileName);
                string toFileName = Path.Combine(toDir, fileName);
                File.Copy(formFileName, toFileName, true);
            }

            string[] fromDirs = Directory.GetDirectories(fromDir);
            foreach (string fromDirName in fromDirs)
            {
                //去除文件名    
                string dir = Path.GetFileName(fromDirName);
                string toDirName = Path.Combine(toDir, dir);
                CopyDir(fromDirName, toDirName);
            }
        }

        /// <summary>
        /// 剪切文件到另一文件夹
        /// </summary>
        /// <param name="fromDir"></param>
        /// <param name="toDir"></param>
        public static void MoveDir(string fromDir, string toDir)
        {
            if (!Directory.Exists(fromDir)) return;
            CopyDir(fromDir, toDir);
            Directory.Delete(fromDir, true);
        }

        /// <summary>
        /// 文件名存在判断，模糊搜索
        /// </summary>
        /// <param name="list"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool CheckExist(System.Collections.Generic.List<string> list, string info)
        {
            if (list == null) return false;
            foreach (var str in list)
            {
                if ((str == info) || (str.StartsWith(info)) || (str.Contains(info))) return true;
            }
            return false;
        }
        #endregion
    }
}
