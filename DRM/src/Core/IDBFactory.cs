using System.Data;
namespace DRM.Core
{

    //终端用户类型
    #region 系统终端用户类型
    /// <summary>
    /// 数据库类型
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    public enum DataProvider
    {
        /// <summary>
        /// OLEDB连接
        /// </summary>
        OleDb = 0,
        /// <summary>
        /// Oracle数据库
        /// </summary>
        Oracle = 1,
        /// <summary>
        /// SQL Server数据库
        /// </summary>
        SqlServer = 2,
        /// <summary>
        /// SQLite数据库
        /// </summary>
        SQLite = 3,
        /// <summary>
        /// Odbc数据库
        /// </summary>
        Odbc = 4,
        /// <summary>
        /// MySql数据库
        /// </summary>
        MySql = 5
    }
    /// <summary>
    /// Members have no explicit values, so they number from 0 in declaration order (XLS=0, DB=1,
    /// DBF=2, MDB=3). Inserting or reordering members changes stored integer values. XML
    /// serialization writes member names, so renaming a member breaks existing XML.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    public enum DataBaseType
    {
        XLS,
        DB,
        DBF,
        MDB
    }

    #endregion

    #region 数据库访问接口
    /// <summary>
    /// 获取数据库访问程序集工厂接口，获取需要连接相关信息
    /// 在之后的系统中，如果需要连接数据库，
    /// 首先要实现一个继承IDBFactory的数据库信息类
    /// 将数据库连接信息存储起来，传递给ADO程序集顶层，
    /// 程序集得到连接数据库需要的相关信息后，根据实现的具体信息初始化一个
    /// 连接数据库的接口IDBOperator，在使用程序集的时候传递IDBOperator
    /// 连接到父层，执行具体数据操作
    /// </summary>
    public interface IDBFactory
    {
        /// <summary>
        /// 使用数据库适配器取得IDbCommand
        /// </summary>
        /// <returns>返回接口IDbCommand</returns>
        IDbCommand GetDBCommand();

        /// <summary>
        /// 使用数据库适配器取得IDbConnection
        /// </summary>
        /// <returns>返回接口IDbConnection</returns>
        IDbConnection GetDBConnection();

        /// <summary>
        /// 使用数据库适配器取得IDataAdapter
        /// </summary>
        /// <returns>返回接口IDataAdapter</returns>
        IDataAdapter GetDBDataAdapter(IDbCommand idc);
    }
    #endregion

}
