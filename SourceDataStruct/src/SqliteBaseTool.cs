using System.Data;
using System.Data.SQLite;

namespace SourceDataStruct
{
    /// <summary>
    /// Opens SQLite database files. The connections come back open.
    /// </summary>
    public static class SqliteBaseTool
    {
        public static IDbConnection GetDbConnect(string dbPath)
        {
            IDbConnection conn = new SQLiteConnection("data source=" + dbPath);
            conn.Open();
            return conn;
        }

        // Makes a new empty database file (an existing one is replaced) and opens it.
        public static IDbConnection CreateNewDb(string dbPath)
        {
            SQLiteConnection.CreateFile(dbPath);
            return GetDbConnect(dbPath);
        }
    }
}
