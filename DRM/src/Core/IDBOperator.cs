using System.Data;

namespace DRM.Core
{
    /// <summary>
    /// 数据库操作接口
    /// 根据不同数据的操作方式，由实现类完成具体操作
    /// </summary>
    public interface IDBOperator
    {
        #region 方法
        /// <summary>
        /// 打开到数据库的连接
        /// </summary>
        /// <param name="connstring">数据库连接字符串</param>
        void Open(string connstring);
        /// <summary>
        /// 执行不返回结果集的SQL
        /// </summary>
        /// <param name="commandType">执行类型</param>
        /// <param name="commandText">SQL语句</param>
        /// <returns>影响行数</returns>
        int ExecuteNonQuery(CommandType commandType, string commandText);
        /// <summary>
        /// 执行SQL并返回第一行第一列的值
        /// </summary>
        /// <param name="commandType">执行类型</param>
        /// <param name="commandText">SQL语句</param>
        /// <returns>第一行第一列的值</returns>
        object ExecuteScalar(CommandType commandType, string commandText);

        /// <summary>
        /// 执行SQL语句并返回DataReader
        /// </summary>
        /// <param name="commandType">执行类型</param>
        /// <param name="commandText">SQL语句</param>
        /// <returns>返回只读DataReader数据流</returns>
        IDataReader ExecuteReader(CommandType commandType, string commandText);
        /// <summary>
        /// 执行SQL语句并返回封装的DataSet数据集
        /// </summary>
        /// <param name="commandType">执行类型</param>
        /// <param name="commandText">SQL语句</param>
        /// <returns>返回DataSet数据集</returns>
        DataSet ExecuteDataSet(CommandType commandType, string commandText);
        /// <summary>
        /// 执行SQL语句返回DataSet数据集合
        /// </summary>
        /// <param name="sql">标注行列对应的SQL</param>
        /// <returns>数据集</returns>
        DataSet ExecuteSQL(string sql);
        /// <summary>
        /// 开始事务
        /// </summary>
        void BeginTransaction();
        /// <summary>
        /// 提交事务
        /// </summary>
        void CommitTransaction();
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        void Close();

        /// <summary>
        /// This is separate from Close, so a reader returned by ExecuteReader can be released while
        /// the connection stays open for further commands.
        /// </summary>
        void CloseReader();

        /// <summary>
        /// 根据执行的次数创建参数(用户从数据适配器得到)
        /// </summary>
        /// <param name="paramsCount">次数</param>
        void CreateParameters(int paramsCount);
        /// <summary>
        /// 添加相关参数
        /// </summary>
        /// <param name="index">参数位置(从0开始)</param>
        /// <param name="paramName">参数名字</param>
        /// <param name="objValue">参数对象</param>
        void AddParameters(int index, string paramName, object objValue);
        #endregion

        #region 属性

        /// <summary>
        /// Connection, Command and DataReader are settable from outside, so an implementation
        /// cannot assume it created the objects it holds.
        /// </summary>
        IDbConnection Connection
        {
            set;
            get;
        }

        /// <summary>
        /// This is the same kind of value that Open receives as its argument.
        /// </summary>
        string ConnectionString
        {
            set;
            get;

        }

        IDbCommand Command
        {
            set;
            get;
        }

        DataProvider ProviderType
        {
            set;
            get;
        }

        IDataReader DataReader
        {
            set;
            get;
        }

        /// <summary>
        /// This is set by BeginTransaction and completed by CommitTransaction. Because it is also
        /// publicly settable, callers can replace it between those calls.
        /// </summary>
        IDbTransaction Transaction
        {
            set;
            get;
        }

        /// <summary>
        /// 数据库查询的参数
        /// 在CreateParameters中创建
        /// </summary>
        IDbDataParameter[] Parameters
        {
            // Sized by CreateParameters and filled by AddParameters with a zero-based index. After
            // CreateParameters(3), the valid indexes are 0, 1 and 2.
            get;
            set;
        }
        #endregion
    }
}
