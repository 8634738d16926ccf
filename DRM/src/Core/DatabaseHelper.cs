/*
 * Wraps one shared static IDBOperator in static methods that open, query and close it, and maps a
 * data source path to a DataProvider and a connection string. A typical sequence is
 * GetDataProviderBySource, then GetConnectionString, then InitialDBOperator, which stores the
 * operator that the execute, parameter and Close methods use. Calling those methods before
 * InitialDBOperator hits a null field. GetDBOperator instead returns a separate operator and
 * leaves the shared one untouched. Query failures are shown through EngineBase.WpfMessageService
 * and returned as false or null rather than thrown.
 */
using System;
using System.Data;
using System.IO;

namespace DRM.Core
{
    /// <summary>
    /// 提供数据库操作类DataHelper的静态函数封装
    /// </summary>
    public class DatabaseHelper
    {
        /// <summary>
        /// 定义全局成员变量
        /// </summary>
        private static IDBOperator dbOperator;

        /// <summary>
        /// Null until InitialDBOperator has run, and replaced whenever that method builds a new
        /// operator.
        /// </summary>
        public static IDBOperator DBOperator { get { return dbOperator; } }
        /// <summary>
        /// 获取数据源连接
        /// </summary>
        /// <param name="dbSource">数据库数据源</param>
        /// <returns>返回数据库提供程序</returns>
        public static DataProvider GetDataProviderBySource(string dbSource)
        {
            // Any extension not matched below, including an empty one from a path without an
            // extension, keeps this OleDb default.
            DataProvider dbProvider = DataProvider.OleDb;//默认的OleDb数据库

            string fileExtension = Path.GetExtension(dbSource);
            // ToUpper makes the match case-insensitive: "Roads.Shp" gives ".SHP" and OleDb, while
            // "cache.db" gives ".DB" and SQLite.
            switch (fileExtension.ToUpper())
            {
                case ".SHP":
                case ".MDB":
                case ".DBF":
                case ".XLS":
                case ".XLSX":
                    {
                        dbProvider = DataProvider.OleDb;
                        break;
                    }
                case ".DB":
                    {
                        dbProvider = DataProvider.SQLite;
                        break;
                    }
                default:
                    break;
            }

            return dbProvider;
        }
        /// <summary>
        /// 获取数据库连接字符串
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="dbSource"></param>
        /// <returns></returns>
        public static string GetConnectionString(DataProvider dataProvider, string dbSource)
        {
            string connString = "";
            // The extension is lower-cased so the OleDb checks below match it regardless of case.
            // An unrecognised extension falls through to the final directory-based branch.
            string fileExtension = (Path.GetExtension(dbSource) ?? "").ToLowerInvariant();
            switch (dataProvider)
            {
                case DataProvider.SqlServer:
                    {
                        // SqlServer and Odbc get an empty string here, so callers have to build
                        // those connection strings themselves.
                        connString = "";
                        break;
                    }
                case DataProvider.SQLite:
                    {
                        // The SQLite path goes in unchanged as the database file.
                        connString = "Data Source=" + dbSource;
                        break;
                    }
                // dBASE files (.dbf, .shp) and unknown extensions set Data Source to the
                // containing folder, because the Jet dBASE driver treats a folder as the database
                // and each file in it as a table. For example, C:\gis\roads.dbf yields Data
                // Source=C:\gis. Access and Excel files are opened by their full path, and only
                // .xlsx uses the ACE 12.0 provider.
                case DataProvider.OleDb:
                    {
                        //ACCess数据库连接字符串
                        if (fileExtension == ".dbf" || fileExtension == ".shp")
                            connString = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=dBASE IV;Data Source=" + Path.GetDirectoryName(dbSource) + ";User ID=;Password=;";
                        else if (fileExtension == ".mdb")
                            connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbSource + ";User ID=;Password=;";
                        else if (fileExtension == ".xls")
                            connString = " Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + dbSource + ";Extended Properties=Excel 8.0";
                        else if (fileExtension == ".xlsx")
                            connString = " Provider = Microsoft.Ace.OleDb.12.0;Data Source = " + dbSource + ";Extended Properties=Excel 12.0";
                        else
                            connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetDirectoryName(dbSource) + ";User ID=;Password=;";
                        break;
                    }
                case DataProvider.Odbc:
                    {
                        connString = "";
                        break;
                    }
                default:
                    break;
            }
            return connString;
        }
        /// <summary>
        /// 初始化公用静态数据库访问接口
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="connstring"></param>
        public static void InitialDBOperator(DataProvider dataProvider, string connstring)
        {
            // The existing operator is kept only when it still has a connection and the connection
            // string is identical. An open connection returns at once, and a closed one is
            // reopened and returned. If reopening throws, Connection is cleared and execution
            // falls through to build a new operator, which is also what happens for a different
            // string.
            if (dbOperator != null && dbOperator.Connection != null)
            {
                if (dbOperator.ConnectionString == connstring)
                {
                    //判断数据库连接状态
                    if (dbOperator.Connection.State != ConnectionState.Open)
                    {
                        try
                        {
                            //重新连接
                            dbOperator.Connection.Open();
                            return;
                        }
                        catch
                        {
                            dbOperator.Connection = null;
                        }
                    }
                    else
                        return;
                }
            }

            switch (dataProvider)
            {
                case DataProvider.SqlServer:
                    {
                        dbOperator = new DBOperator(new SqlDBFactory());
                        break;
                    }
                case DataProvider.SQLite:
                    {
                        dbOperator = new DBOperator(new SQLiteFactory());
                        break;
                    }
                case DataProvider.OleDb:
                    {
                        dbOperator = new DBOperator(new OleDbFactory());
                        break;
                    }
                case DataProvider.Odbc:
                    {
                        dbOperator = new DBOperator(new OdbcDbFactory());
                        break;
                    }
            }

            // The newly built operator is opened on the given string and becomes the shared
            // operator for all later static calls.
            dbOperator.Open(connstring);
        }
        /// <summary>
        ///获取一个当前数据库连接的实例
        /// </summary>
        /// <param name="connstring">数据库连接字符串</param>
        /// <param name="dataProvider">数据源类型</param>
        /// <returns></returns> 
        public static IDBOperator GetDBOperator(DataProvider dataProvider, string connstring)
        {
            // This local variable shadows the static field, so each call returns a fresh,
            // separately opened operator and the shared one is not changed; the caller is
            // responsible for closing it.
            IDBOperator dbOperator = null;
            switch (dataProvider)
            {
                case DataProvider.SqlServer:
                    {
                        dbOperator = new DBOperator(new SqlDBFactory());
                        break;
                    }
                case DataProvider.SQLite:
                    {
                        dbOperator = new DBOperator(new SQLiteFactory());
                        break;
                    }
                case DataProvider.OleDb:
                    {
                        dbOperator = new DBOperator(new OleDbFactory());
                        break;
                    }
                case DataProvider.Odbc:
                    {
                        dbOperator = new DBOperator(new OdbcDbFactory());
                        break;
                    }
            }

            dbOperator.Open(connstring);

            return dbOperator;
        }
        #region Access


        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public static void Close()
        {
            // All exceptions are swallowed, including the NullReferenceException raised when
            // InitialDBOperator was never called, so Close can be called at any time without
            // throwing.
            try
            {
                dbOperator.Close();
            }
            catch
            {

            }

        }
        /// <summary>
        /// 创建参数列表
        /// </summary>
        /// <param name="paramsCount"></param>
        public static void CreateParameters(int paramsCount)
        {
            // Forwards to the shared operator, so InitialDBOperator must have run first.
            dbOperator.CreateParameters(paramsCount);
        }
        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="index"></param>
        /// <param name="paramName"></param>
        /// <param name="objValue"></param>
        public static void AddParameters(int index, string paramName, object objValue)
        {
            // Also forwards to the shared operator and needs the same prior initialisation.
            dbOperator.AddParameters(index, paramName, objValue);
        }

        /// <summary>
        /// 执行SQL语句，返回是否有记录受影响
        /// </summary>
        /// <param name="sqlString">sql语句</param>
        /// <returns></returns>
        public static bool ExecuteNonQuery(string sqlString)
        {
            try
            {
                // Returns true only when at least one row is affected, so an UPDATE that matches
                // no rows returns false, just as a failed statement does.
                return dbOperator.ExecuteNonQuery(CommandType.Text, sqlString) > 0 ? true : false;
            }
            catch (Exception ex)
            {
                EngineBase.WpfMessageService.SafeThreadShowException(ex, "错误", null);
                return false;
            }
            finally
            {
                // The finally block closes the shared connection after every call, whether it
                // succeeded or failed; a later InitialDBOperator call with the same string tries
                // to reopen it.
                dbOperator.Close();
            }
        }
        /// <summary>
        /// 执行查询语句，返回一个IDataReader对象
        /// </summary>
        /// <param name="sqlString"></param>
        public static IDataReader ExecuteReader(string sqlString)
        {
            try
            {
                // The connection is not closed here because the returned reader still reads
                // through it. On failure the error is shown and null is returned, so callers must
                // check for null.
                return dbOperator.ExecuteReader(CommandType.Text, sqlString);
            }
            catch (Exception ex)
            {
                EngineBase.WpfMessageService.SafeThreadShowException(ex, "错误", null);
                return null;
            }

        }
        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="sqlString"></param>
        public static DataSet ExecuteSQL(string sqlString)
        {
            try
            {
                // Errors are shown to the user and come back as a null DataSet instead of an
                // exception.
                return dbOperator.ExecuteSQL(sqlString);
            }
            catch (Exception ex)
            {
                EngineBase.WpfMessageService.SafeThreadShowException(ex, "错误", null);
                return null;
            }

        }
        #endregion
    }
}
