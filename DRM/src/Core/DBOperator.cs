/*
 * Runs database commands through a connection and command obtained once from the factory given at
 * construction. Each execute method goes through PrepareCommand, which opens the connection if
 * needed, sets the command's type, text and current transaction, and attaches the parameters built
 * beforehand with CreateParameters and AddParameters. After a call the parameters are dropped, so
 * one parameter set serves only the next execution. A transaction begun with BeginTransaction is
 * attached to every command until CommitTransaction clears it. ExecuteReader leaves the connection
 * and reader open; CloseReader and Close end them.
 */
using System.Data;

namespace DRM.Core
{
    /// <summary>
    /// 数据库操作类
    /// 通过数据库工厂取得的连接、命令和适配器完成具体操作
    /// </summary>
    public class DBOperator : IDBOperator
    {
        #region 成员变量
        private IDBFactory _factory;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="factory">数据库工厂</param>
        public DBOperator(IDBFactory factory)
        {
            _factory = factory;
            // The connection and command are created here and reused for every call; Open and
            // PrepareCommand only reconfigure them.
            Connection = factory.GetDBConnection();
            Command = factory.GetDBCommand();
        }

        #region 方法
        /// <summary>
        /// 打开到数据库的连接
        /// </summary>
        /// <param name="connstring">数据库连接字符串</param>
        public void Open(string connstring)
        {
            ConnectionString = connstring;
            Connection.ConnectionString = connstring;
            Connection.Open();
            Command.Connection = Connection;
        }

        /// <summary>
        /// 关闭数据库连接，连接对象保留，可重新打开
        /// </summary>
        public void Close()
        {
            // Only the state changes; the object keeps its connection string, so Open or the next
            // execute call can reopen it.
            if (Connection != null && Connection.State != ConnectionState.Closed)
                Connection.Close();
        }

        public void CloseReader()
        {
            if (DataReader != null && !DataReader.IsClosed)
                DataReader.Close();
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            PrepareCommand(commandType, commandText);
            // The count of affected rows comes from the provider; the parameters are then cleared
            // so the next call starts with none unless CreateParameters runs again.
            int rows = Command.ExecuteNonQuery();
            ClearParameters();
            return rows;
        }

        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            PrepareCommand(commandType, commandText);
            object value = Command.ExecuteScalar();
            ClearParameters();
            return value;
        }

        /// <summary>
        /// 执行SQL语句并返回DataReader，连接保持打开直到读取完毕
        /// </summary>
        public IDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            PrepareCommand(commandType, commandText);
            // The reader is kept in DataReader so CloseReader can close it later; only the
            // Parameters array is dropped here, and the command's own parameter list stays until
            // the next PrepareCommand clears it.
            DataReader = Command.ExecuteReader();
            Parameters = null;
            return DataReader;
        }

        public DataSet ExecuteDataSet(CommandType commandType, string commandText)
        {
            PrepareCommand(commandType, commandText);
            // The factory supplies an adapter for the prepared command; Fill loads the results
            // into the new DataSet.
            IDataAdapter adapter = _factory.GetDBDataAdapter(Command);
            DataSet dataSet = new DataSet();
            adapter.Fill(dataSet);
            ClearParameters();
            return dataSet;
        }

        public DataSet ExecuteSQL(string sql)
        {
            return ExecuteDataSet(CommandType.Text, sql);
        }

        public void BeginTransaction()
        {
            // A transaction needs an open connection, so a closed one is opened here first.
            if (Connection.State != ConnectionState.Open)
                Connection.Open();
            Transaction = Connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            if (Transaction != null)
                Transaction.Commit();
            // The field is set to null even when no transaction existed, so PrepareCommand
            // attaches null to later commands and they run outside any transaction.
            Transaction = null;
        }

        /// <summary>
        /// 根据执行的次数创建参数
        /// </summary>
        /// <param name="paramsCount">次数</param>
        public void CreateParameters(int paramsCount)
        {
            // This replaces any earlier array; for example CreateParameters(2) gives two empty
            // provider parameters, which AddParameters(0, ...) and AddParameters(1, ...) then name
            // and fill.
            Parameters = new IDbDataParameter[paramsCount];
            for (int i = 0; i < paramsCount; i++)
                Parameters[i] = Command.CreateParameter();
        }

        /// <summary>
        /// 添加相关参数
        /// </summary>
        /// <param name="index">参数位置(从0开始)</param>
        /// <param name="paramName">参数名字</param>
        /// <param name="objValue">参数对象</param>
        public void AddParameters(int index, string paramName, object objValue)
        {
            // The index must be below the count passed to CreateParameters, and CreateParameters
            // must have run first.
            Parameters[index].ParameterName = paramName;
            Parameters[index].Value = objValue;
        }

        /// <summary>
        /// 设置命令的连接、类型、语句、事务和参数
        /// </summary>
        private void PrepareCommand(CommandType commandType, string commandText)
        {
            // A closed connection is reopened with the connection string it already holds, so no
            // new Open call is needed.
            if (Connection.State != ConnectionState.Open)
                Connection.Open();
            Command.Connection = Connection;
            Command.CommandType = commandType;
            Command.CommandText = commandText;
            // Outside a transaction this is null, so commands issued between BeginTransaction and
            // CommitTransaction are the only ones that join it.
            Command.Transaction = Transaction;
            // Clearing first means the command carries only this call's parameters, never those
            // left from an earlier one.
            Command.Parameters.Clear();
            if (Parameters != null)
            {
                foreach (IDbDataParameter parameter in Parameters)
                    Command.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// 参数只用于一次执行
        /// </summary>
        private void ClearParameters()
        {
            Command.Parameters.Clear();
            // With the array set to null, the next PrepareCommand attaches no parameters.
            Parameters = null;
        }
        #endregion

        #region 属性
        public IDbConnection Connection { get; set; }

        public string ConnectionString { get; set; }

        public IDbCommand Command { get; set; }

        public DataProvider ProviderType { get; set; }

        public IDataReader DataReader { get; set; }

        public IDbTransaction Transaction { get; set; }

        /// <summary>
        /// 数据库查询的参数
        /// 在CreateParameters中创建
        /// </summary>
        public IDbDataParameter[] Parameters { get; set; }
        #endregion
    }
}
