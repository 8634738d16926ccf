/*
 * Each concrete factory creates the connection, command and data adapter types of one ADO.NET
 * provider (SQL Server, SQLite, ODBC or OLE DB) behind the IDbConnection, IDbCommand and
 * IDataAdapter interfaces. DatabaseHelper chooses one factory per DataProvider value and passes it
 * to a DBOperator, so the same calls work against any of the four providers. The abstract
 * DBFactory fixes the three creation methods that each provider must supply.
 */
namespace DRM.Core
{
    using System.Data;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Data.SQLite;
    using System.Data.SqlClient;

    /// <summary>
    /// 一个抽象数据库工厂
    /// </summary>
    public abstract class DBFactory : IDBFactory
    {
        /// <summary>
        /// Create an instance of a dbcommand object
        /// </summary>
        /// <returns></returns>
        public abstract IDbCommand GetDBCommand();
        /// <summary>
        /// Create an instance of a database connection object
        /// </summary>
        /// <returns></returns>
        public abstract IDbConnection GetDBConnection();
        /// <summary>
        /// Create a new instance of a dataadapter object
        /// </summary>
        /// <param name="idc"></param>
        /// <returns></returns>
        public abstract IDataAdapter GetDBDataAdapter(IDbCommand idc);
    }

    /// <summary>
    /// 访问Sql server数据库的工厂
    /// </summary>
    public class SqlDBFactory : DBFactory
    {
        public override IDbCommand GetDBCommand()
        {
            return new SqlCommand();
        }
        public override IDbConnection GetDBConnection()
        {
            return new SqlConnection();
        }
        /// <summary>
        /// The command is cast to SqlCommand, so it must come from this factory's GetDBCommand; a
        /// command from another provider throws InvalidCastException.
        /// </summary>
        public override IDataAdapter GetDBDataAdapter(IDbCommand idc)
        {
            return new SqlDataAdapter((SqlCommand)idc);
        }

    }
    /// <summary>
    /// 访问SQLite数据库的工厂
    /// </summary>
    public class SQLiteFactory : DBFactory
    {

        public override IDbCommand GetDBCommand()
        {
            return new SQLiteCommand();
        }

        public override IDbConnection GetDBConnection()
        {
            return new SQLiteConnection();
        }

        public override IDataAdapter GetDBDataAdapter(IDbCommand idc)
        {
            // Same rule: only an SQLiteCommand is accepted here.
            return new SQLiteDataAdapter((SQLiteCommand)idc);
        }

    }
    /// <summary>
    /// 访问Odbc数据库的工厂
    /// </summary>
    public class OdbcDbFactory : DBFactory
    {
        public override IDbCommand GetDBCommand()
        {
            return new OdbcCommand();
        }

        public override IDbConnection GetDBConnection()
        {
            return new OdbcConnection();
        }

        public override IDataAdapter GetDBDataAdapter(IDbCommand idc)
        {
            // Only an OdbcCommand is accepted here.
            return new OdbcDataAdapter((OdbcCommand)idc);
        }

    }
    /// <summary>
    /// 访问OleDb数据库的工厂
    /// </summary>
    public class OleDbFactory : DBFactory
    {
        public override IDbCommand GetDBCommand()
        {
            return new OleDbCommand();
        }
        public override IDbConnection GetDBConnection()
        {
            return new OleDbConnection();
        }

        public override IDataAdapter GetDBDataAdapter(IDbCommand idc)
        {
            // Only an OleDbCommand is accepted here.
            return new OleDbDataAdapter((OleDbCommand)idc);
        }

    }
}
