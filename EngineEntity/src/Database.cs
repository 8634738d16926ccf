using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace EngineEntity
{
    /// <summary>
    /// A database reached through the ADO.NET provider factory of the given name (registered in
    /// the application's config). Classes map to tables by the attributes in Attributes.cs.
    /// </summary>
    public class Database : IDisposable
    {
        private readonly string _connectionString;
        private readonly DbProviderFactory _factory;
        private IDbConnection _sharedConnection;
        private int _sharedConnectionDepth;
        private IDbTransaction _transaction;

        public Database(string connectionString, string providerName)
        {
            _connectionString = connectionString;
            _factory = DbProviderFactories.GetFactory(providerName);
        }

        /// <summary>
        /// The shared connection; null while none is open.
        /// </summary>
        public IDbConnection Connection
        {
            get { return _sharedConnection; }
        }

        /// <summary>
        /// Opens the shared connection, or counts one more user of it. Callers that are handed the
        /// connection may close it, so a closed one is opened again.
        /// </summary>
        public void OpenSharedConnection()
        {
            if (_sharedConnectionDepth++ == 0)
            {
                _sharedConnection = _factory.CreateConnection();
                _sharedConnection.ConnectionString = _connectionString;
            }
            if (_sharedConnection.State == ConnectionState.Closed)
                _sharedConnection.Open();
        }

        /// <summary>
        /// Counts one user less; the last one closes the connection.
        /// </summary>
        public void CloseSharedConnection()
        {
            if (_sharedConnectionDepth > 0 && --_sharedConnectionDepth == 0)
            {
                _sharedConnection.Dispose();
                _sharedConnection = null;
            }
        }

        public void Dispose()
        {
            CloseSharedConnection();
        }

        public Transaction GetTransaction()
        {
            return new Transaction(this);
        }

        internal void BeginTransaction()
        {
            OpenSharedConnection();
            _transaction = _sharedConnection.BeginTransaction();
        }

        internal void CompleteTransaction()
        {
            _transaction.Commit();
            EndTransaction();
        }

        internal void AbortTransaction()
        {
            _transaction.Rollback();
            EndTransaction();
        }

        private void EndTransaction()
        {
            _transaction.Dispose();
            _transaction = null;
            CloseSharedConnection();
        }

        /// <summary>
        /// Runs the query and fills one T per row: each column goes to the property of that column
        /// name (ColumnAttribute name, else the property name, case-insensitive).
        /// </summary>
        public IEnumerable<T> Query<T>(Sql sql) where T : new()
        {
            List<T> result = new List<T>();
            OpenSharedConnection();
            try
            {
                using (IDbCommand cmd = CreateCommand(sql.SQL))
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    PropertyInfo[] columns = new PropertyInfo[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                        columns[i] = MappedProperties(typeof(T)).FirstOrDefault(p => p.CanWrite &&
                            string.Equals(ColumnName(p), reader.GetName(i), StringComparison.OrdinalIgnoreCase));
                    while (reader.Read())
                    {
                        T poco = new T();
                        for (int i = 0; i < columns.Length; i++)
                            if (columns[i] != null && !reader.IsDBNull(i))
                                columns[i].SetValue(poco, Convert.ChangeType(reader.GetValue(i), columns[i].PropertyType), null);
                        result.Add(poco);
                    }
                }
            }
            finally
            {
                CloseSharedConnection();
            }
            return result;
        }

        /// <summary>
        /// Inserts the object into its TableName table, every mapped property as a parameter.
        /// Result columns are not written, nor an auto-increment key column, which the database
        /// fills. The key is matched by column name: BaseInfoModel's key "MapSheetName" names no
        /// column (the property maps to 图幅名称), so all its columns are written.
        /// </summary>
        public void Insert(object poco)
        {
            Type type = poco.GetType();
            TableNameAttribute table = (TableNameAttribute)Attribute.GetCustomAttribute(type, typeof(TableNameAttribute));
            PrimaryKeyAttribute key = (PrimaryKeyAttribute)Attribute.GetCustomAttribute(type, typeof(PrimaryKeyAttribute));
            OpenSharedConnection();
            try
            {
                using (IDbCommand cmd = CreateCommand(""))
                {
                    List<string> names = new List<string>();
                    foreach (PropertyInfo p in MappedProperties(type))
                    {
                        string name = ColumnName(p);
                        if (p.IsDefined(typeof(ResultColumnAttribute), true) ||
                            (key != null && key.autoIncrement && string.Equals(name, key.Value, StringComparison.OrdinalIgnoreCase)))
                            continue;
                        IDbDataParameter param = cmd.CreateParameter();
                        param.ParameterName = "@p" + names.Count;
                        param.Value = p.GetValue(poco, null) ?? DBNull.Value;
                        cmd.Parameters.Add(param);
                        names.Add(name);
                    }
                    cmd.CommandText = "INSERT INTO [" + (table != null ? table.Value : type.Name) + "] ([" + string.Join("],[", names) +
                        "]) VALUES (" + string.Join(",", names.Select((n, i) => "@p" + i)) + ")";
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseSharedConnection();
            }
        }

        private IDbCommand CreateCommand(string sql)
        {
            IDbCommand cmd = _sharedConnection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = _transaction;
            return cmd;
        }

        private static IEnumerable<PropertyInfo> MappedProperties(Type type)
        {
            return type.GetProperties().Where(p => p.CanRead && !p.IsDefined(typeof(IgnoreAttribute), true));
        }

        private static string ColumnName(PropertyInfo p)
        {
            // ResultColumnAttribute derives from ColumnAttribute, so it is found here too.
            ColumnAttribute column = (ColumnAttribute)Attribute.GetCustomAttribute(p, typeof(ColumnAttribute));
            return column != null && column.Name != null ? column.Name : p.Name;
        }
    }
}
