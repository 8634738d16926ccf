/*
 * Copies table rows from the database behind OriginDbConn into the one behind TargetDbConn,
 * reading both catalogs through SQLite's sqlite_master table. A constructor first loads table and
 * column metadata into DbSchema. For the two-argument and string overloads, that metadata comes
 * from the target; they also load SrcDbSchema from the origin and create on the target any origin
 * table it lacks. For the int overload, DbSchema comes from the origin alone. The Trans overloads
 * then walk DbSchema, read origin rows and write them to the target as INSERT statements with
 * inlined literals formatted by each StructColumnTarget. Trans2 and Trans3 also rename and retype
 * columns through a FieldInfo map, rebuild the CREATE text with ReSetSql, and fill image fields
 * from the names in imageNames. Each method opens a closed connection on demand, and the Trans
 * methods leave both connections open.
 */
using SourceDataStruct.StructTarget;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using SourceDataStruct.XMLdbToDbfRuleViewModel;

namespace SourceDataStruct
{
    /// <summary>
    /// Holds one origin and one target connection plus the metadata read from them. The constructor
    /// chosen decides which database DbSchema describes, and Trans(string) may later replace
    /// DbSchema with a fresh read of the target.
    /// </summary>
    public class Db2DbPlotsTrans
    {
        /// <summary>
        /// Source of every row read; only a constructor sets it. Methods open it when it is closed,
        /// but nothing here disposes it.
        /// </summary>
        public IDbConnection OriginDbConn { get; private set; }
        /// <summary>
        /// Receives every CREATE, DELETE and INSERT. The setter is public, but reassigning it does
        /// not by itself refresh DbSchema, which keeps the StructDbTarget built earlier.
        /// </summary>
        public IDbConnection TargetDbConn { get; set; }

        /// <summary>
        /// Table list that drives every copy loop. The two-argument and string constructors fill it
        /// from the target, the int constructor from the origin. Trans(string) rereads it from the
        /// target when it is empty or when its connection string contains "滑坡点.db".
        /// </summary>
        public StructDbTarget DbSchema { get; private set; }
        /// <summary>
        /// Origin metadata, assigned only by the two-argument and string constructors.
        /// Trans(string) looks tables up in it and so needs it set; the int constructor leaves it
        /// unassigned.
        /// </summary>
        public StructDbTarget SrcDbSchema { get; private set; }

        /// <summary>
        /// A call with exactly two arguments binds here. C# overload resolution prefers a candidate
        /// that needs no omitted optional parameters over the int and string overloads.
        /// </summary>
        public Db2DbPlotsTrans(IDbConnection OrigDbConn, IDbConnection TargDbConn)
        {
            OriginDbConn = OrigDbConn;
            TargetDbConn = TargDbConn; 

            InitalizeDataBaseSchema();
        }

        /// <summary>
        /// Chosen only when an int is passed, and the value is never read. DbSchema then describes
        /// the origin, which matches Trans2 and Trans3 selecting DbSchema's tables from
        /// OriginDbConn.
        /// </summary>
        public Db2DbPlotsTrans(IDbConnection OrigDbConn, IDbConnection TargDbConn, int aa = 0)
        {
            OriginDbConn = OrigDbConn;
            TargetDbConn = TargDbConn;

            InitalizeDataBaseSchema2();
        }

        /// <summary>
        /// Works like the two-argument constructor, except for one step. When creating target
        /// tables that the origin has and the target lacks, it first drops the first column named
        /// Field from each such definition.
        /// </summary>
        public Db2DbPlotsTrans(IDbConnection OrigDbConn, IDbConnection TargDbConn, string Field = "")
        {
            OriginDbConn = OrigDbConn;
            TargetDbConn = TargDbConn;

            InitalizeDataBaseSchema3(Field);
        }

        /// <summary>
        /// The finalizer has no body, so this class never disposes either connection; callers keep
        /// ownership of both.
        /// </summary>
        ~Db2DbPlotsTrans()
        {
        }

        /// <summary>
        /// Reads target metadata in two passes. The first pass takes table names and key columns
        /// from sqlite_master; the second asks each table for its columns. It then creates any
        /// missing origin tables on the target and closes the target.
        /// </summary>
        private void InitalizeDataBaseSchema()
        {
            // The target is closed again at the end of this method, so it is left closed after
            // construction even if the caller passed it open.
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();

            DbSchema = new StructDbTarget(TargetDbConn);

            // Maps a table name to the one key column found in its CREATE text. A table whose text
            // has two comma pieces containing PRIMARY KEY makes Add throw ArgumentException.
            Dictionary<string, string> pkDic = new Dictionary<string, string>();

            using (IDbCommand cmd = TargetDbConn.CreateCommand())
            {
                // Ordering by name fixes the order in which AddTableItem receives tables, and so
                // the order in which the copy loops later visit them.
                cmd.CommandText = "select name,sql from sqlite_master where type='table' order by name;";

                using (IDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        string tabName = rd.GetString(0);
                        // Key parsing runs only when AddTableItem returns true, so a table it
                        // rejects gets no pkDic entry.
                        if (DbSchema.AddTableItem(new StructTableTarget(tabName)))
                        {
                            string dbBuildInfoStr = rd.GetString(1);
                            // Keeps the text after the first '(' and splits it on commas. For
                            // CREATE TABLE t ([id] INTEGER PRIMARY KEY, name TEXT) the pieces are
                            // "[id] INTEGER PRIMARY KEY" and " name TEXT)".
                            dbBuildInfoStr = dbBuildInfoStr.Substring(dbBuildInfoStr.IndexOf('(') + 1);
                            string[] fieldInfoStrs = dbBuildInfoStr.Split(',');
                            foreach (string ptStr in fieldInfoStrs)
                            {
                                // ToUpper makes the test case-insensitive. A table-level
                                // constraint PRIMARY KEY(a,b) splits into "PRIMARY KEY(a" and
                                // "b)", so the name taken below is "PRIMARY", which matches no
                                // column.
                                if (ptStr.ToUpper().Contains("PRIMARY KEY"))
                                {
                                    string primaryKey = ptStr.Trim();
                                    // The key is everything before the first space. A piece
                                    // containing PRIMARY KEY always has a space, so IndexOf never
                                    // returns -1 here. "[id] INTEGER PRIMARY KEY" yields "[id]",
                                    // and the Replace calls strip it to id.
                                    string pk = primaryKey.Remove(primaryKey.IndexOf(" "));
                                    pk = pk.Replace("'", "");
                                    pk = pk.Replace("\"", "");
                                    pk = pk.Replace("[", "");
                                    pk = pk.Replace("]", "");

                                    pkDic.Add(tabName, pk);
                                }
                            }
                        }
                    }
                }
            }
            // Second pass: once the sqlite_master reader is closed, each collected table is
            // queried for its columns.
            int ii = 0;
            while (ii < DbSchema.TableTargetList.Count)
            {
                StructTableTarget tabTarg = DbSchema.TableTargetList[ii++];
                //某个表的主键
                string tabPK = "";
                if (pkDic.ContainsKey(tabTarg.TableName))
                    tabPK = pkDic[tabTarg.TableName];

                using (IDbCommand cmd = TargetDbConn.CreateCommand())
                {
                    cmd.CommandText = "select * from " + tabTarg.TableName;
                    // SchemaOnly returns column names and CLR types without fetching rows. The
                    // column order seen here becomes the order the Trans overloads use for INSERT
                    // values.
                    using (IDataReader rd = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        for (int i = 0; i < rd.FieldCount; i++)
                        {
                            StructColumnTarget colTarg = new StructColumnTarget(rd.GetName(i), rd.GetFieldType(i));
                            // Plain string equality, so the parsed key must match the reader's
                            // column name exactly, including case.
                            if (tabPK == colTarg.ColumnName)
                                colTarg.PrimaryKey = true;

                            tabTarg.AddColumnItem(colTarg);
                        }
                    }
                }
            }

            // Origin metadata is read after the target's through GetDbSchema, which leaves
            // OriginDbConn open.
            SrcDbSchema = GetDbSchema(OriginDbConn);
            foreach (StructTableTarget tabInfo in SrcDbSchema.TableTargetList)
            {
                // A null result marks an origin table the target lacks. Such tables are created
                // but not added to DbSchema, so copy loops see them only after DbSchema is reread,
                // as Trans(string) does when DbSchema is empty.
                var item = DbSchema[tabInfo.TableName];
                if (item == null)
                {
                    // The DDL is built from the origin's StructTableTarget, so the new target
                    // table follows the origin's columns.
                    var sql = tabInfo.GetCreateTableSqlStr();

                    using (IDbCommand cmd = TargetDbConn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        // Runs outside any transaction, so each created table stays even if a
                        // later CREATE fails.
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            TargetDbConn.Close();
        }

        /// <summary>
        /// Loads DbSchema from the origin instead of the target and creates no tables. The target
        /// is opened here and left open; only the origin is closed at the end.
        /// </summary>
        private void InitalizeDataBaseSchema2()
        {
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();

            if (OriginDbConn.State == ConnectionState.Closed)
                OriginDbConn.Open();

            // DbSchema is tied to OriginDbConn on this path, so Trans(string)'s connection-string
            // checks on DbSchema.DbConnection test the origin's string.
            DbSchema = new StructDbTarget(OriginDbConn);

            Dictionary<string, string> pkDic = new Dictionary<string, string>();

            using (IDbCommand cmd = OriginDbConn.CreateCommand())
            {
                cmd.CommandText = "select name,sql from sqlite_master where type='table' order by name;";

                using (IDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        string tabName = rd.GetString(0);
                        if (DbSchema.AddTableItem(new StructTableTarget(tabName)))
                        {
                            string dbBuildInfoStr = rd.GetString(1);
                            dbBuildInfoStr = dbBuildInfoStr.Substring(dbBuildInfoStr.IndexOf('(') + 1);
                            string[] fieldInfoStrs = dbBuildInfoStr.Split(',');
                            foreach (string ptStr in fieldInfoStrs)
                            {
                                if (ptStr.ToUpper().Contains("PRIMARY KEY"))
                                {
                                    string primaryKey = ptStr.Trim();
                                    string pk = primaryKey.Remove(primaryKey.IndexOf(" "));
                                    pk = pk.Replace("'", "");
                                    pk = pk.Replace("\"", "");
                                    pk = pk.Replace("[", "");
                                    pk = pk.Replace("]", "");

                                    // Same key parsing as the target loader, including removal of
                                    // single quotes, double quotes and brackets.
                                    pkDic.Add(tabName, pk);
                                }
                            }
                        }
                    }
                }
            }
            int ii = 0;
            while (ii < DbSchema.TableTargetList.Count)
            {
                StructTableTarget tabTarg = DbSchema.TableTargetList[ii++];
                //某个表的主键
                string tabPK = "";
                if (pkDic.ContainsKey(tabTarg.TableName))
                    tabPK = pkDic[tabTarg.TableName];

                // Columns come from the origin here, so INSERT column lists built later from
                // DbSchema use origin column names.
                using (IDbCommand cmd = OriginDbConn.CreateCommand())
                {
                    cmd.CommandText = "select * from " + tabTarg.TableName;
                    using (IDataReader rd = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        for (int i = 0; i < rd.FieldCount; i++)
                        {
                            StructColumnTarget colTarg = new StructColumnTarget(rd.GetName(i), rd.GetFieldType(i));
                            if (tabPK == colTarg.ColumnName)
                                colTarg.PrimaryKey = true;

                            tabTarg.AddColumnItem(colTarg);
                        }
                    }
                }
            }

            OriginDbConn.Close();
        }

        /// <summary>
        /// Loads target metadata and creates missing origin tables like the first loader, but
        /// strips one named column from each table it creates.
        /// </summary>
        private void InitalizeDataBaseSchema3(string Field)
        {
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();

            DbSchema = new StructDbTarget(TargetDbConn);

            Dictionary<string, string> pkDic = new Dictionary<string, string>();

            using (IDbCommand cmd = TargetDbConn.CreateCommand())
            {
                cmd.CommandText = "select name,sql from sqlite_master where type='table' order by name;";

                using (IDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        string tabName = rd.GetString(0);
                        if (DbSchema.AddTableItem(new StructTableTarget(tabName)))
                        {
                            string dbBuildInfoStr = rd.GetString(1);
                            dbBuildInfoStr = dbBuildInfoStr.Substring(dbBuildInfoStr.IndexOf('(') + 1);
                            string[] fieldInfoStrs = dbBuildInfoStr.Split(',');
                            foreach (string ptStr in fieldInfoStrs)
                            {
                                if (ptStr.ToUpper().Contains("PRIMARY KEY"))
                                {
                                    string primaryKey = ptStr.Trim();
                                    string pk = primaryKey.Remove(primaryKey.IndexOf(" "));
                                    pk = pk.Replace("'", "");
                                    pk = pk.Replace("\"", "");
                                    pk = pk.Replace("[", "");
                                    pk = pk.Replace("]", "");

                                    pkDic.Add(tabName, pk);
                                }
                            }
                        }
                    }
                }
            }
            int ii = 0;
            while (ii < DbSchema.TableTargetList.Count)
            {
                StructTableTarget tabTarg = DbSchema.TableTargetList[ii++];
                //某个表的主键
                string tabPK = "";
                if (pkDic.ContainsKey(tabTarg.TableName))
                    tabPK = pkDic[tabTarg.TableName];

                using (IDbCommand cmd = TargetDbConn.CreateCommand())
                {
                    cmd.CommandText = "select * from " + tabTarg.TableName;
                    using (IDataReader rd = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        for (int i = 0; i < rd.FieldCount; i++)
                        {
                            StructColumnTarget colTarg = new StructColumnTarget(rd.GetName(i), rd.GetFieldType(i));
                            if (tabPK == colTarg.ColumnName)
                                colTarg.PrimaryKey = true;

                            tabTarg.AddColumnItem(colTarg);
                        }
                    }
                }
            }

            // The removal below edits SrcDbSchema's own table objects in place. So SrcDbSchema
            // also lacks the Field column for every table created here.
            SrcDbSchema = GetDbSchema(OriginDbConn);
            foreach (StructTableTarget tabInfo in SrcDbSchema.TableTargetList)
            {
                var item = DbSchema[tabInfo.TableName];
                if (item == null)
                {
                    // Only the first column named Field is removed. The break right after Remove
                    // is required, because continuing a foreach over a List<T> after changing it
                    // throws InvalidOperationException.
                    foreach (StructColumnTarget col in tabInfo.ColumnTargetList)
                    {
                        // Exact, case-sensitive match; if no column matches, the table is created
                        // with all its columns.
                        if (col.ColumnName == Field)
                        {
                            tabInfo.ColumnTargetList.Remove(col);
                            break;
                        }
                    }

                    var sql = tabInfo.GetCreateTableSqlStr();

                    using (IDbCommand cmd = TargetDbConn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            TargetDbConn.Close();
        }

        /// <summary>
        /// Builds a fresh StructDbTarget for any connection with the same two passes as the
        /// constructor loaders. It opens dbConn if it is closed and leaves it open on return.
        /// </summary>
        private StructDbTarget GetDbSchema(IDbConnection dbConn)
        {
            if (dbConn.State == ConnectionState.Closed)
                dbConn.Open();

            StructDbTarget _structDb = new StructDbTarget(dbConn);

            Dictionary<string, string> pkDic = new Dictionary<string, string>();

            using (IDbCommand cmd = dbConn.CreateCommand())
            {
                cmd.CommandText = "select name,sql from sqlite_master where type='table' order by name;";

                using (IDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        string tabName = rd.GetString(0);
                        if (_structDb.AddTableItem(new StructTableTarget(tabName)))
                        {
                            string dbBuildInfoStr = rd.GetString(1);
                            dbBuildInfoStr = dbBuildInfoStr.Substring(dbBuildInfoStr.IndexOf('(') + 1);
                            string[] fieldInfoStrs = dbBuildInfoStr.Split(',');
                            foreach (string ptStr in fieldInfoStrs)
                            {
                                if (ptStr.ToUpper().Contains("PRIMARY KEY"))
                                {
                                    string primaryKey = ptStr.Trim();
                                    // Only single quotes are removed here. To be flagged as
                                    // PrimaryKey, a key must be written bare or in single quotes;
                                    // [id] stays "[id]" and never equals the reader's column name
                                    // id.
                                    string pk = primaryKey.Remove(primaryKey.IndexOf(' '));
                                    pk = pk.Replace("'", "");
                                    pkDic.Add(tabName, pk);
                                }
                            }
                        }
                    }
                }
            }

            int ii = 0;
            while (ii < _structDb.TableTargetList.Count)
            {
                StructTableTarget tabTarg = _structDb.TableTargetList[ii++];
                //某个表的主键
                string tabPK = "";
                if (pkDic.ContainsKey(tabTarg.TableName))
                    tabPK = pkDic[tabTarg.TableName];

                using (IDbCommand cmd = dbConn.CreateCommand())
                {
                    cmd.CommandText = "select * from " + tabTarg.TableName;

                    using (IDataReader rd = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        for (int i = 0; i < rd.FieldCount; i++)
                        {
                            StructColumnTarget colTarg = new StructColumnTarget(rd.GetName(i), rd.GetFieldType(i));
                            if (tabPK == colTarg.ColumnName)
                                colTarg.PrimaryKey = true;

                            tabTarg.AddColumnItem(colTarg);
                        }
                    }
                }
            }

            // The constructors keep the result as SrcDbSchema, and Trans(string) may keep it as
            // DbSchema.
            return _structDb;
        }

        /// <summary>
        /// 按关联键</summary>
        /// <param name="keyTableName"></param>
        /// <param name="keyFieldName"></param>
        public void Trans(string keyTableName, string keyFieldName)
        {
            // Collects every value of keyFieldName in keyTableName on the origin and turns each
            // into a filter. It then runs Trans(string) once per filter, so each value gets its
            // own delete, copy and transaction.
            if (OriginDbConn.State == ConnectionState.Closed)
                OriginDbConn.Open();

            StringBuilder strBuilder = new StringBuilder("select ");
            strBuilder.Append(keyFieldName);
            strBuilder.Append(" from ");
            strBuilder.Append(keyTableName);

            // The formatter comes from DbSchema, so keyTableName must be in DbSchema and hold
            // keyFieldName; the values themselves are read from the origin.
            StructColumnTarget StructColumnTarget = DbSchema[keyTableName][keyFieldName];

            List<string> fieldValFilterList = new List<string>();

            using (IDbCommand cmd = OriginDbConn.CreateCommand())
            {
                cmd.CommandText = strBuilder.ToString();
                using (IDataReader rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        // GetRefValueStr renders the value as SQL text; if it renders 7, the
                        // filter is keyFieldName=7. Duplicate values give duplicate filters, so
                        // the same rows are deleted and copied again.
                        string filterValStr = StructColumnTarget.GetRefValueStr(rd[keyFieldName]);
                        fieldValFilterList.Add(keyFieldName + "=" + filterValStr);
                    }
                }
            }

            // Each filter is applied to every table Trans(string) copies, so keyFieldName must
            // exist in all of them, not only in keyTableName.
            foreach (string StrName in fieldValFilterList)
            {
                Trans(StrName);
            }
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="fieldValFilter">筛选条件</param>
        public void Trans(string fieldValFilter = "")
        {
            // Copies every DbSchema table that SrcDbSchema also lists, and fieldValFilter chooses
            // the mode. Null keeps target rows and copies all origin rows. An empty string clears
            // each table and copies all. Any other text is a WHERE clause used both to delete
            // target rows and to select origin rows.
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();

            if (OriginDbConn.State == ConnectionState.Closed)
                OriginDbConn.Open();

            // One target transaction spans all tables and is committed once after the last. An
            // exception before Commit leaves it uncommitted when the using block disposes it.
            using (IDbTransaction tran = TargetDbConn.BeginTransaction())
            {
                //如果原始的结构和转换的结构不一致
                if (DbSchema.TableTargetList.Count == 0 || DbSchema.DbConnection.ConnectionString.Contains("滑坡点.db"))
                {
                    // Rereading the target picks up tables the constructor created after DbSchema
                    // was loaded. For example, an empty target gives an empty DbSchema; the
                    // constructor creates the origin's tables, and this reread lets them all be
                    // filled.
                    DbSchema = GetDbSchema(TargetDbConn);
                }
                foreach (StructTableTarget dsTabInfo in DbSchema.TableTargetList)
                {
                    string tableName = dsTabInfo.TableName;
                    // This table is skipped only when DbSchema's connection string contains
                    // "BaseInfo.db"; under any other string it is copied like the rest.
                    if (DbSchema.DbConnection.ConnectionString.Contains("BaseInfo.db") && tableName == "DefTabTELSAVEL")
                    {
                        continue;
                    }
                    // A null lookup means the origin has no table of that name. SrcDbSchema must
                    // be set, which only the two-argument and string constructors do.
                    if (SrcDbSchema[tableName] == null)
                    {
                        continue;
                    }
                    //找不到的表，直接跳过

                    //删除要转换的表的数据
                    if (fieldValFilter != null)
                    {
                        // With an empty filter this becomes an unconditional delete of the whole
                        // target table.
                        StringBuilder sqlDel = new StringBuilder("delete from ");
                        sqlDel.Append(tableName);

                        if (fieldValFilter != "")
                        {
                            sqlDel.Append(" where ");
                            sqlDel.Append(fieldValFilter);
                        }

                        using (IDbCommand cmdDel = TargetDbConn.CreateCommand())
                        {
                            cmdDel.CommandText = sqlDel.ToString();
                            cmdDel.ExecuteNonQuery();
                        }
                    }


                    // The origin select uses the same filter text as the delete, so that text must
                    // be valid against both databases' copies of the table.
                    StringBuilder builder = new StringBuilder("select * from ");
                    builder.Append(tableName);

                    if (fieldValFilter != null && fieldValFilter != "")
                    {
                        builder.Append(" where ");
                        builder.Append(fieldValFilter);
                    }

                    using (IDbCommand cmd = OriginDbConn.CreateCommand())
                    {
                        cmd.CommandText = builder.ToString();
                        using (IDataReader rd = cmd.ExecuteReader())
                        {
                            // The value loop below walks dsTabInfo.ColumnTargetList, so
                            // GetInsertAllColumnStr must list the columns in that same order for
                            // the n-th value to land in the n-th column.
                            string field_names = dsTabInfo.GetInsertAllColumnStr();
                            //insert into table2 (id,pic1,pic2) values (1,'文档1',null)
                            StringBuilder insertSql = new StringBuilder("INSERT INTO ");
                            insertSql.Append(tableName);
                            insertSql.Append(" ");
                            insertSql.Append(field_names);
                            insertSql.Append(" VALUES (");

                            while (rd.Read())
                            {
                                #region
                                //del sql
                                StringBuilder delSql = new StringBuilder("DELETE FROM ");
                                delSql.Append(tableName);
                                delSql.Append(" WHERE ");
                                // Parameter values for the per-row DELETE. Their order must follow
                                // the @p0, @p1 ... placeholders, because AddTextParameters names
                                // parameters by list index.
                                List<string> delValues = new List<string>();

                                StringBuilder strBuilder = new StringBuilder(insertSql.ToString());

                                int nCount = dsTabInfo.ColumnTargetList.Count;
                                // PicInfo rows are matched on 照片类别 and 照片名称, and WorkSummary rows
                                // on five columns. Matching target rows are deleted before the
                                // insert, so recopying such a row replaces it instead of adding a
                                // second copy with a new key.
                                if (tableName == "PicInfo")
                                {
                                    // A NULL column reads as DBNull.Value, not null, so this check
                                    // passes and ToString gives "". The parameter then matches
                                    // only target rows holding '' in that column, not rows holding
                                    // NULL.
                                    string picType = rd["照片类别"] != null ? rd["照片类别"].ToString() : "";
                                    string picName = rd["照片名称"] != null ? rd["照片名称"].ToString() : "";

                                    string picInfo = "照片类别=@p0 AND 照片名称=@p1";
                                    delValues.Add(picType);
                                    delValues.Add(picName);

                                    delSql.Append(picInfo);
                                }
                                else if (tableName == "WorkSummary")
                                {
                                    string StartDate = rd["起始时间"] != null ? rd["起始时间"].ToString() : "";
                                    string EndDate = rd["截止时间"] != null ? rd["截止时间"].ToString() : "";
                                    string Diary = rd["工作日志内容"] != null ? rd["工作日志内容"].ToString() : "";
                                    string Recorder = rd["记录人"] != null ? rd["记录人"].ToString() : "";
                                    string RecordDate = rd["记录时间"] != null ? rd["记录时间"].ToString() : "";

                                    string WorkInfo = "起始时间=@p0 AND 截止时间=@p1 AND 工作日志内容=@p2 AND 记录人=@p3 AND 记录时间=@p4";
                                    delValues.Add(StartDate);
                                    delValues.Add(EndDate);
                                    delValues.Add(Diary);
                                    delValues.Add(Recorder);
                                    delValues.Add(RecordDate);

                                    delSql.Append(WorkInfo);
                                }


                                // Key columns get the literal null. For a SQLite INTEGER PRIMARY
                                // KEY that makes the target assign a new rowid, so target keys
                                // need not equal origin keys.
                                for (int ii = 0; ii < nCount; ii++)
                                {
                                    StructColumnTarget colTarg = dsTabInfo.ColumnTargetList[ii];
                                    if (colTarg.PrimaryKey)
                                        strBuilder.Append("null");
                                    else
                                        strBuilder.Append(colTarg.GetRefValueStr(rd[colTarg.ColumnName]));

                                    // The comma is left out after the last value; three columns
                                    // give v1,v2,v3 followed by the closing parenthesis.
                                    if (ii != nCount - 1)
                                        strBuilder.Append(",");
                                }
                                strBuilder.Append(")");


                                // The natural-key delete runs only for PicInfo and WorkSummary.
                                // Other tables get the insert alone, so with a null filter their
                                // origin rows are appended again on every run.
                                if (tableName == "PicInfo")
                                {
                                    using (IDbCommand cmd2 = TargetDbConn.CreateCommand())
                                    {
                                        cmd2.CommandText = delSql.ToString();
                                        AddTextParameters(cmd2, delValues);
                                        cmd2.ExecuteNonQuery();
                                    }
                                }
                                else if (tableName == "WorkSummary")
                                {
                                    using (IDbCommand cmd2 = TargetDbConn.CreateCommand())
                                    {
                                        cmd2.CommandText = delSql.ToString();
                                        AddTextParameters(cmd2, delValues);
                                        cmd2.ExecuteNonQuery();
                                    }
                                }

                                // Each row is inserted as its own statement, with values inlined
                                // as text from GetRefValueStr.
                                using (IDbCommand cmd2 = TargetDbConn.CreateCommand())
                                {
                                    cmd2.CommandText = strBuilder.ToString();
                                    cmd2.ExecuteNonQuery();
                                }
                                #endregion
                            }
                        }
                    }
                }

                tran.Commit();
            }
        }

        private static void AddTextParameters(IDbCommand cmd, List<string> values)
        {
            for (int i = 0; i < values.Count; i++)
            {
                IDbDataParameter param = cmd.CreateParameter();
                param.ParameterName = "@p" + i;
                param.Value = values[i];
                cmd.Parameters.Add(param);
            }
        }

        /// <summary>
        /// 建模调查数据库 专用(用于还原由XML配置的表，需要的工程类型（地质点、详查点、隐患点）不需要表头）
        /// </summary>
        /// <param name="FieldInfo"></param>
        /// <param name="FieldDataTypeInfo"></param>
        /// <param name="relatedImageFieldNames"></param>
        /// <param name="tabRule"></param>
        /// <param name="savedImgeNames"></param>
        /// <param name="fieldValFilter"></param>
        public void Trans2(Dictionary<string, string> FieldInfo, Dictionary<string, object> FieldDataTypeInfo, TableConfig tabRule, List<string> relatedImageFieldNames, Dictionary<string, string> imageNames, ref List<string> savedImgeNames, bool deleteExist = true, string fieldValFilter = "")
        {
            // Copies the DbSchema table named tabRule.Name from the origin into a target table
            // named tabRule.SheetName, with columns renamed and retyped through FieldInfo and
            // FieldDataTypeInfo. The CREATE and the optional DELETE each commit and start a new
            // transaction, and the inserts share the last one.
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();

            if (OriginDbConn.State == ConnectionState.Closed)
                OriginDbConn.Open();

            // Null inputs are replaced with empty collections so the Contains and Where calls
            // below need no null checks.
            if (relatedImageFieldNames == null)
            {
                relatedImageFieldNames = new List<string>();
            }

            if (imageNames == null)
            {
                imageNames = new Dictionary<string, string>();
            }

            // Not in a using block, because tran is reassigned after each commit; the last one is
            // committed at the end of the method.
            IDbTransaction tran = TargetDbConn.BeginTransaction();

            foreach (StructTableTarget tabInfo in DbSchema.TableTargetList)
            {
                string newTableName = tabRule.SheetName;
                // Only the table whose name equals tabRule.Name is processed. If none matches, the
                // method just commits an empty transaction.
                if (tabInfo.TableName != tabRule.Name)
                { continue; }

                #region 1.创建目标数据表
                using (IDbCommand cmd = TargetDbConn.CreateCommand())
                {
                    // Any exception from building or running the CREATE is swallowed. tran is then
                    // not replaced, and later commands keep using it.
                    try
                    {
                        // ReSetSql renames the table and keeps only the FieldInfo keys found in
                        // the generated DDL, in FieldInfo order.
                        string sql = ReSetSql(FieldInfo, FieldDataTypeInfo, tabInfo.TableName, newTableName, tabInfo.GetCreateMdbTableSqlStr());
                        cmd.CommandText = sql;
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();
                        // Committing before any row is written keeps the new table even if a later
                        // insert fails.
                        tran.Commit();
                        tran = TargetDbConn.BeginTransaction();
                    }
                    catch
                    {

                    }
                }

                // When false, existing sheet rows stay and the new rows are added after them.
                if (deleteExist)
                {
                    //2. 删除要转换的表的数据
                    StringBuilder sqlDel = new StringBuilder("delete from ");
                    sqlDel.Append(newTableName);

                    // The filter is applied to the sheet table, whose columns carry FieldInfo's
                    // values as names, and then to the origin table with its own names, so it must
                    // be valid against both.
                    if (fieldValFilter != "")
                    {
                        sqlDel.Append(" where ");
                        sqlDel.Append(fieldValFilter);
                    }

                    using (IDbCommand cmdDel = TargetDbConn.CreateCommand())
                    {
                        cmdDel.CommandText = sqlDel.ToString();
                        cmdDel.Transaction = tran;
                        cmdDel.ExecuteNonQuery();
                        tran.Commit();
                        tran = TargetDbConn.BeginTransaction();
                    }

                }

                #region 3.构建原始表查询SQL
                StringBuilder selSql = new StringBuilder("select * from ");
                selSql.Append(tabInfo.TableName);

                if (fieldValFilter != "")
                {
                    selSql.Append(" where ");
                    selSql.Append(fieldValFilter);
                }

                using (IDbCommand cmd = OriginDbConn.CreateCommand())
                {
                    cmd.CommandText = selSql.ToString();
                    using (IDataReader rd = cmd.ExecuteReader())
                    {
                        //4. 构建插入数据记录SQL
                        //    步骤：
                        //    4.1 构建SQL——新生成的表头名称和原表名称Mapping
                        string message = "(" + string.Join(",", FieldInfo.Values) + ")";
                        // No column list is given, so values must follow the sheet's column order.
                        // ReSetSql took that order from the same FieldInfo, provided every key is
                        // an origin column.
                        StringBuilder insertSql = new StringBuilder("INSERT INTO [");
                        insertSql.Append(tabRule.SheetName);
                        insertSql.Append("]");
                        insertSql.Append(" VALUES (");

                        #region 4.2 插入数据，记录日志
                        while (rd.Read())
                        {
                            StringBuilder strBuilder = new StringBuilder(insertSql.ToString());

                            int nCount = 0;
                            int iCount = FieldInfo.Count;
                            //处理多媒体文件的情况
                            #region 多媒体文件处理
                            foreach (KeyValuePair<string, string> fileItem in FieldInfo)
                            {
                                // colInfo is null when a FieldInfo key is not an origin column.
                                // Only the 照片名称 branch tolerates that; the other branches
                                // dereference colInfo.
                                var colInfo = tabInfo.ColumnTargetList.Where(m => m.ColumnName == fileItem.Key).FirstOrDefault();
                                if (fileItem.Key.Equals("照片名称"))//判断是否为照片字段
                                {
                                    // The placeholder is filled only when 路径 is reached later in
                                    // FieldInfo. If 照片名称 comes after 路径, the literal @@@ is
                                    // stored.
                                    strBuilder.Append("'@@@'");//记录文件名，先设置成占位符
                                }
                                else if (fileItem.Key.Equals("路径"))//判断是否为路径字段
                                {
                                    object obj = rd[colInfo.ColumnName];

                                    string val = "";
                                    if (obj != null)
                                        val = obj.ToString();

                                    // FieldDataTypeInfo must hold every key reaching here, or its
                                    // indexer throws KeyNotFoundException. A null entry selects
                                    // GetRefValueStr instead of GetRefMdbValueStr with that type.
                                    if (FieldDataTypeInfo[fileItem.Key] != null)
                                    {
                                        strBuilder.Append(colInfo.GetRefMdbValueStr(val, FieldDataTypeInfo[fileItem.Key]));
                                    }
                                    else
                                    {
                                        strBuilder.Append(colInfo.GetRefValueStr(val));
                                    }

                                    // Replaces every @@@ already in the row text with the path's
                                    // file name. A path value dir/img01.jpg puts img01.jpg into
                                    // the 照片名称 slot.
                                    strBuilder = strBuilder.Replace("@@@", Path.GetFileName(val));//记录文件名
                                }
                                else
                                {
                                    if (colInfo.PrimaryKey)
                                        strBuilder.Append("null");
                                    else
                                    {
                                        //关联照片
                                        object obj = rd[colInfo.ColumnName];

                                        string val = "";
                                        if (obj != null)
                                            val = obj.ToString();

                                        // Image columns are normalized: the value is split on
                                        // ASCII and full-width commas and semicolons and rejoined
                                        // with '#', so "a.jpg;b.jpg" becomes "a.jpg#b.jpg".
                                        if (relatedImageFieldNames.Contains(colInfo.ColumnName))
                                        {
                                            List<string> names = val.Split(new char[] { ',', ';', '，', '；' }).ToList();
                                            //explain：当照片高程库中找库存储的照片时，应当比较所有名称的前部分，因此当照片字段与“照片信息管理点”相关时不处理，因为野外编号为“null”
                                            if (names.Count == 1 && names[0] == "" && !newTableName.Contains("照片信息管理"))
                                            {
                                                names.Clear();
                                                List<string> myPhotoNames = new List<string>();
                                                // The match key defaults to 野外编号 and is read before
                                                // the sheet check, so that column must exist even
                                                // for 观测点 sheets, which switch to 灾点野编.
                                                var fieldVal = rd["野外编号"];
                                                //多媒体图片处理
                                                if (newTableName.Contains("观测点"))
                                                {
                                                    fieldVal = rd["灾点野编"];
                                                    // imageNames maps an image name to a category, and
                                                    // the sheet name picks the category. 观测点 sheets take
                                                    // 观测点 entries, 专门工程地质 sheets take 专门工程地质点, and all
                                                    // others take 调查点.
                                                    myPhotoNames = imageNames.Where(a => a.Value == "观测点").Select(b => b.Key).ToList();
                                                }
                                                else if (newTableName.Contains("专门工程地质"))
                                                {
                                                    myPhotoNames = imageNames.Where(a => a.Value == "专门工程地质点").Select(b => b.Key).ToList();
                                                }
                                                else
                                                {
                                                    myPhotoNames = imageNames.Where(a => a.Value == "调查点").Select(b => b.Key).ToList();
                                                }
                                                //取出相关的照片
                                                foreach (string photoName in myPhotoNames)
                                                {
                                                    // Names split on '-': the first part must equal the
                                                    // record's number and the second is a type letter.
                                                    // 照片 and 多媒体 accept P or S; 素描图, 平面图 and 示意图 accept
                                                    // L; 剖面图 accepts C; other fields collect nothing.
                                                    string[] photoNameList = photoName.Split(new char[] { '-' });
                                                    if (fileItem.Key.Equals("照片") || fileItem.Key.Equals("多媒体"))
                                                    {
                                                        if (photoNameList.Length >= 2 && ("P".Equals(photoNameList[1]) || ("S".Equals(photoNameList[1]))))
                                                        {
                                                            // With 野外编号 A12 and field 照片, "A12-P-1.jpg" is kept
                                                            // (parts A12, P, 1.jpg), while "A12-L-2.jpg" and
                                                            // "B3-P-1.jpg" are not.
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                    else if (fileItem.Key.Equals("素描图") || fileItem.Key.Equals("平面图"))
                                                    {
                                                        if (photoNameList.Length >= 2 && "L".Equals(photoNameList[1]))
                                                        {
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                    else if (fileItem.Key.Equals("剖面图"))
                                                    {
                                                        if (photoNameList.Length >= 2 && "C".Equals(photoNameList[1]))
                                                        {
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                    else if (fileItem.Key.Equals("示意图"))
                                                    {
                                                        if (photoNameList.Length >= 2 && "L".Equals(photoNameList[1]))
                                                        {
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            val = "";
                                            // One name is stored as is. Several are joined with
                                            // '#', so two matches give "A12-P-1.jpg#A12-S-2.jpg";
                                            // no match leaves an empty value.
                                            if (names.Count == 1)
                                            {
                                                val = names[0];
                                            }
                                            else if (names.Count > 1)
                                            {
                                                foreach (string name in names)
                                                {
                                                    val = val + name + "#";
                                                }

                                                // Only the final '#' is cut, so a source value with
                                                // a trailing separator such as "a.jpg;" ends up as
                                                // "a.jpg#".
                                                val = val.Substring(0, val.Length - 1);
                                            }
                                        }


                                        if (FieldDataTypeInfo[fileItem.Key] != null)
                                        {
                                            strBuilder.Append(colInfo.GetRefMdbValueStr(val, FieldDataTypeInfo[fileItem.Key]));
                                        }
                                        else
                                        {
                                            strBuilder.Append(colInfo.GetRefValueStr(val));
                                        }
                                    }
                                }


                                // nCount counts fields already written, so no comma follows the
                                // last of the FieldInfo.Count values.
                                if (nCount != iCount - 1)
                                    strBuilder.Append(",");

                                nCount++;
                            }
                            #endregion
                            strBuilder.Append(")");

                            // Inserts run in the current tran and are committed together at the
                            // end. A failing insert throws out of the method with that transaction
                            // uncommitted.
                            using (IDbCommand cmd2 = TargetDbConn.CreateCommand())
                            {
                                cmd2.CommandText = strBuilder.ToString();
                                cmd2.Transaction = tran;
                                cmd2.ExecuteNonQuery();
                            }

                        }
                        #endregion
                    }
                }
                #endregion
                #endregion                
            }

            tran.Commit();
        }

        /// <summary>
        /// 建模调查数据库 专用(用于还原由XML配置的表）
        /// </summary>
        /// <param name="FieldInfo"></param>
        /// <param name="FieldDataTypeInfo"></param>
        /// <param name="relatedImageFieldNames"></param>
        /// <param name="tabRules"></param>
        /// <param name="savedImgeNames"></param>
        /// <param name="fieldValFilter"></param>
        public void Trans3(Dictionary<string, string> FieldInfo, Dictionary<string, object> FieldDataTypeInfo, List<TableConfig> tabRules, List<string> relatedImageFieldNames, Dictionary<string, string> imageNames, ref List<string> savedImgeNames, string fieldValFilter = "")
        {
            // Merges the origin tables named by several TableConfig entries into one target table
            // named by tabRules[0].SheetName. ReSetSql combines their DDL, and rows of the first
            // matched table are joined to the second through 野外编号.
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();

            if (OriginDbConn.State == ConnectionState.Closed)
                OriginDbConn.Open();

            if (relatedImageFieldNames == null)
            {
                relatedImageFieldNames = new List<string>();
            }

            if (imageNames == null)
            {
                imageNames = new Dictionary<string, string>();
            }

            // Returns before any transaction starts; tabRules[0] is read later, so at least one
            // rule is needed to go on.
            if (tabRules.Count < 1)
            {
                return;
            }

            IDbTransaction tran = TargetDbConn.BeginTransaction();

            // Keys are added in DbSchema's table order, not tabRules order, and that order decides
            // which table is main (first key) and which is joined (second). Two rules with the
            // same Name make Add throw on the second match.
            Dictionary<string, StructTableTarget> dictDstConfigTables = new Dictionary<string, StructTableTarget>();

            string determineSql = "";
            string determineTableName = "";
            //这里对配置表映射配置多张表时的处理
            //第一步，构建SQL。说明：多张表构建，需将表合并至一张表对象中，然后重构表头（SQL）
            foreach (StructTableTarget tabInfo in DbSchema.TableTargetList)
            {
                foreach (TableConfig tabRuleItem in tabRules)
                {
                    if (tabInfo.TableName != tabRuleItem.Name)
                    {
                        continue;
                    }
                    dictDstConfigTables.Add(tabInfo.TableName, tabInfo);

                    // The first matched table's DDL is kept unchanged, so with a single table its
                    // columns are not renamed through FieldInfo. Each later table is merged in by
                    // the four-argument ReSetSql, which does rename.
                    if (string.IsNullOrEmpty(determineSql))
                    {
                        determineSql = tabInfo.GetCreateMdbTableSqlStr();
                        determineTableName = tabInfo.TableName;
                    }
                    else
                    {
                        string newSql = tabInfo.GetCreateMdbTableSqlStr();
                        determineSql = ReSetSql(FieldInfo, FieldDataTypeInfo, determineSql, newSql);
                    }                                                       
                }
            }

            //第二步，创建目标数据库
            string newTableName = "";
            using (IDbCommand cmd = TargetDbConn.CreateCommand())
            {
                // CREATE failures are swallowed as in Trans2, leaving tran unchanged.
                try
                {
                    newTableName = tabRules[0].SheetName;
                    // Replace swaps every occurrence of the first table's name in the DDL for the
                    // sheet name, including inside any column name that contains it.
                    string sql = determineSql.Replace(determineTableName, newTableName);
                    cmd.CommandText = sql;
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                    tran = TargetDbConn.BeginTransaction();
                }
                catch
                {

                }
            }

            // Unlike Trans2, nothing can switch this off: the sheet table is always cleared,
            // wholly or by the filter, before rows are written.
            StringBuilder sqlDel = new StringBuilder("delete from ");
            sqlDel.Append(newTableName);

            if (fieldValFilter != "")
            {
                sqlDel.Append(" where ");
                sqlDel.Append(fieldValFilter);
            }

            using (IDbCommand cmdDel = TargetDbConn.CreateCommand())
            {
                cmdDel.CommandText = sqlDel.ToString();
                cmdDel.Transaction = tran;
                cmdDel.ExecuteNonQuery();
                tran.Commit();
                tran = TargetDbConn.BeginTransaction();
            }

            //关联查询表语句（如果有关联的多表）
            if (dictDstConfigTables.Count == 2)
            {
                List<string> dstKeys = dictDstConfigTables.Keys.ToList();
                List<StructTableTarget> dstVals = dictDstConfigTables.Values.ToList();

                StringBuilder builder = new StringBuilder("select * from ");
                builder.Append(dstKeys[1]);
                if (fieldValFilter != "")
                {
                    builder.Append(" where ");
                    builder.Append(fieldValFilter);
                }

                //关联表的全部记录
                List<Dictionary<string, object>> dstValue = new List<Dictionary<string, object>>();
                using (IDbCommand cmd = OriginDbConn.CreateCommand())
                {
                    cmd.CommandText = builder.ToString();
                    List<StructColumnTarget> columnTargets = dictDstConfigTables[dstKeys[1]].ColumnTargetList;

                    using (IDataReader rd = cmd.ExecuteReader())
                    {
                        while (rd.Read())
                        {
                            Dictionary<string, object> dstRecord = new Dictionary<string, object>();
                            foreach (StructColumnTarget colTarg in columnTargets)
                            {
                                // Raw reader values are stored, so NULL columns are kept as
                                // DBNull.Value.
                                dstRecord.Add(colTarg.ColumnName, rd[colTarg.ColumnName]);
                            }

                            dstValue.Add(dstRecord);
                        }
                    }
                }

                //主表
                builder = new StringBuilder("select * from ");
                builder.Append(dstKeys[0]);
                if (fieldValFilter != "")
                {
                    builder.Append(" where ");
                    builder.Append(fieldValFilter);
                }

                using (IDbCommand cmd = OriginDbConn.CreateCommand())
                {
                    cmd.CommandText = builder.ToString();
                    using (IDataReader rd = cmd.ExecuteReader())
                    {
                        while (rd.Read())
                        {
                            //构建插入数据记录SQL
                            StringBuilder insertSql = new StringBuilder("INSERT INTO [");
                            // Like Trans2, the insert has no column list, so values must follow
                            // FieldInfo order as written into the merged DDL.
                            insertSql.Append(newTableName);
                            insertSql.Append("]");
                            insertSql.Append(" VALUES (");

                            StringBuilder strBuilder = new StringBuilder(insertSql.ToString());
                            int nCount = 0;
                            int iCount = FieldInfo.Count;

                            foreach (KeyValuePair<string, string> fileItem in FieldInfo)
                            {
                                // colInfo1 describes the field in the main table and colInfo2 in
                                // the joined one. A field the main table has is always taken from
                                // the main row, even if the joined table has it too.
                                var colInfo1 = dictDstConfigTables[dstKeys[0]].ColumnTargetList.Where(m => m.ColumnName == fileItem.Key).FirstOrDefault();
                                var colInfo2 = dictDstConfigTables[dstKeys[1]].ColumnTargetList.Where(m => m.ColumnName == fileItem.Key).FirstOrDefault();

                                if (colInfo1 == null)
                                {
                                    //按野外编号取关联表的记录
                                    string fieldNo = rd["野外编号"].ToString();
                                    Dictionary<string, object> relatedRecord = null;
                                    foreach (Dictionary<string, object> record in dstValue)
                                    {
                                        if (record["野外编号"].ToString().Equals(fieldNo))
                                        {
                                            relatedRecord = record;
                                            break;
                                        }
                                    }

                                    if (relatedRecord != null)
                                    {
                                        // A key that is in neither table throws
                                        // KeyNotFoundException here, so every FieldInfo key must
                                        // belong to one of the two tables.
                                        object obj = relatedRecord[fileItem.Key];
                                        // DBNull is not null, so a NULL in the joined row still
                                        // goes through the formatters. The literal null is written
                                        // only when no joined record matches or the stored value
                                        // is a null reference.
                                        if (obj != null)
                                        {
                                            if (FieldDataTypeInfo[fileItem.Key] != null)
                                            {
                                                strBuilder.Append(colInfo2.GetRefMdbValueStr(obj, FieldDataTypeInfo[fileItem.Key]));
                                            }
                                            else
                                            {
                                                strBuilder.Append(colInfo2.GetRefValueStr(obj));
                                            }
                                        }
                                        else
                                        {
                                            strBuilder.Append("null");
                                        }
                                    }
                                    else
                                    {
                                        strBuilder.Append("null");
                                    }
                                }
                                else if (fileItem.Key.Equals("照片名称"))//判断是否为照片字段
                                {
                                    // 照片名称 reaches this branch only if the main table has it,
                                    // since keys missing from the main table take the join branch
                                    // first. The @@@ is filled when 路径 comes later, as in Trans2.
                                    strBuilder.Append("'@@@'");//记录文件名，先设置成占位符
                                }
                                else if (fileItem.Key.Equals("路径"))//判断是否为路径字段
                                {
                                    object obj = rd[colInfo1.ColumnName];

                                    string val = "";
                                    if (obj != null)
                                        val = obj.ToString();

                                    if (FieldDataTypeInfo[fileItem.Key] != null)
                                    {
                                        strBuilder.Append(colInfo1.GetRefMdbValueStr(val, FieldDataTypeInfo[fileItem.Key]));
                                    }
                                    else
                                    {
                                        strBuilder.Append(colInfo1.GetRefValueStr(val));
                                    }

                                    strBuilder = strBuilder.Replace("@@@", Path.GetFileName(val));//记录文件名
                                }
                                else
                                {
                                    // colInfo1 is non-null from here on because the null case was
                                    // handled first.
                                    if (colInfo1.PrimaryKey)
                                        strBuilder.Append("null");
                                    else
                                    {
                                        //关联照片
                                        object obj = rd[colInfo1.ColumnName];

                                        string val = "";
                                        if (obj != null)
                                            val = obj.ToString();

                                        if (relatedImageFieldNames.Contains(colInfo1.ColumnName))
                                        {
                                            List<string> names = val.Split(new char[] { ',', ';', '，', '；' }).ToList();

                                            // Same image lookup as Trans2, keyed on the main row's
                                            // 野外编号 or 灾点野编 and on the sheet name from tabRules[0].
                                            if (names.Count == 1 && names[0] == "" && !newTableName.Contains("照片信息管理"))
                                            {
                                                names.Clear();
                                                List<string> myPhotoNames = new List<string>();
                                                var fieldVal = rd["野外编号"];
                                                //多媒体图片处理
                                                if (newTableName.Contains("观测点"))
                                                {
                                                    fieldVal = rd["灾点野编"];
                                                    myPhotoNames = imageNames.Where(a => a.Value == "观测点").Select(b => b.Key).ToList();
                                                }
                                                else if (newTableName.Contains("专门工程地质"))
                                                {
                                                    myPhotoNames = imageNames.Where(a => a.Value == "专门工程地质点").Select(b => b.Key).ToList();
                                                }
                                                else
                                                {
                                                    myPhotoNames = imageNames.Where(a => a.Value == "调查点").Select(b => b.Key).ToList();
                                                }
                                                //取出相关的照片
                                                foreach (string photoName in myPhotoNames)
                                                {
                                                    string[] photoNameList = photoName.Split(new char[] { '-' });
                                                    if (fileItem.Key.Equals("照片") || fileItem.Key.Equals("多媒体"))
                                                    {
                                                        if (photoNameList.Length >= 2 && ("P".Equals(photoNameList[1]) || ("S".Equals(photoNameList[1]))))
                                                        {
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                    else if (fileItem.Key.Equals("素描图") || fileItem.Key.Equals("平面图"))
                                                    {
                                                        if (photoNameList.Length >= 2 && "L".Equals(photoNameList[1]))
                                                        {
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                    else if (fileItem.Key.Equals("剖面图"))
                                                    {
                                                        if (photoNameList.Length >= 2 && "C".Equals(photoNameList[1]))
                                                        {
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                    else if (fileItem.Key.Equals("示意图"))
                                                    {
                                                        if (photoNameList.Length >= 2 && "L".Equals(photoNameList[1]))
                                                        {
                                                            if (photoNameList[0] == fieldVal.ToString())
                                                            {
                                                                names.Add(photoName);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            val = "";
                                            if (names.Count == 1)
                                            {
                                                val = names[0];
                                            }
                                            else if (names.Count > 1)
                                            {
                                                foreach (string name in names)
                                                {
                                                    val = val + name + "#";
                                                }

                                                val = val.Substring(0, val.Length - 1);
                                            }
                                        }

                                        if (FieldDataTypeInfo[fileItem.Key] != null)
                                        {
                                            strBuilder.Append(colInfo1.GetRefMdbValueStr(val, FieldDataTypeInfo[fileItem.Key]));
                                        }
                                        else
                                        {
                                            strBuilder.Append(colInfo1.GetRefValueStr(val));
                                        }
                                    }
                                }

                                if (nCount != iCount - 1)
                                    strBuilder.Append(",");

                                nCount++;
                            }

                            strBuilder.Append(")");

                            using (IDbCommand cmd2 = TargetDbConn.CreateCommand())
                            {
                                // An insert failure is shown in a blocking WPF message box and
                                // that row is skipped. The loop goes on, and the rows that
                                // succeeded are committed at the end.
                                try
                                {
                                    cmd2.CommandText = strBuilder.ToString();
                                    cmd2.Transaction = tran;
                                    cmd2.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message, "出错了", MessageBoxButton.OK, MessageBoxImage.Hand);
                                }
                            }
                        }
                    }
                }
            }

            tran.Commit();
        }

        public void Trans(System.Text.StringBuilder sb, string _tempTableName)
        {
            // Runs the caller's query on the origin and inserts its rows into the DbSchema table
            // named _tempTableName without deleting anything first. The query must return every
            // column of that table by name, and key columns get null as in Trans(string).
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();

            if (OriginDbConn.State == ConnectionState.Closed)
                OriginDbConn.Open();

            using (IDbTransaction tran = TargetDbConn.BeginTransaction())
            {
                foreach (StructTableTarget tabInfo in DbSchema.TableTargetList)
                {
                    // Equals is case-sensitive, so the name must match DbSchema's spelling
                    // exactly. If nothing matches, an empty transaction is committed.
                    if (!tabInfo.TableName.Equals(_tempTableName))
                        continue;

                    using (IDbCommand cmd = OriginDbConn.CreateCommand())
                    {
                        cmd.CommandText = sb.ToString();
                        using (IDataReader rd = cmd.ExecuteReader())
                        {
                            // As in Trans(string), GetInsertAllColumnStr must list columns in
                            // ColumnTargetList order for the values to line up.
                            string field_names = tabInfo.GetInsertAllColumnStr();
                            //insert into table2 (id,pic1,pic2) values (1,'文档1',null)
                            StringBuilder insertSql = new StringBuilder("INSERT INTO ");
                            insertSql.Append(_tempTableName);
                            insertSql.Append(" ");
                            insertSql.Append(field_names);
                            insertSql.Append(" VALUES (");

                            while (rd.Read())
                            {
                                StringBuilder strBuilder = new StringBuilder(insertSql.ToString());

                                int nCount = tabInfo.ColumnTargetList.Count;
                                for (int i = 0; i < nCount; i++)
                                {
                                    StructColumnTarget colTarg = tabInfo.ColumnTargetList[i];
                                    if (colTarg.PrimaryKey)
                                        strBuilder.Append("null");
                                    else
                                        strBuilder.Append(colTarg.GetRefValueStr(rd[colTarg.ColumnName]));

                                    if (i != nCount - 1)
                                        strBuilder.Append(",");
                                }
                                strBuilder.Append(")");

                                using (IDbCommand cmd2 = TargetDbConn.CreateCommand())
                                {
                                    cmd2.CommandText = strBuilder.ToString();
                                    cmd2.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }

                tran.Commit();
            }
        }

        /// <summary>
        /// Rebuilds a CREATE statement for a renamed table. Text before the first '(' is kept with
        /// orignTableName replaced by tablename; each FieldInfo key found among the original
        /// columns becomes its mapped name, typed by FieldDataTypeInfo or, when that entry is null,
        /// by the original type. "CREATE TABLE src (a INTEGER,b TEXT)" with a→X, b→Y and types
        /// null, VARCHAR(50) gives "CREATE TABLE dst  (X INTEGER, Y VARCHAR(50) )".
        /// </summary>
        public string ReSetSql(Dictionary<string, string> FieldInfo, Dictionary<string, object> FieldDataTypeInfo, string orignTableName, string tablename, string originalSql)
        {
            int firstV = originalSql.IndexOf('(');
            string sqlBefore = originalSql.Substring(0, firstV) + " (";
            // Every occurrence of orignTableName in the prefix is replaced, not only the table
            // name itself.
            sqlBefore = sqlBefore.Replace(orignTableName, tablename);

            int lastV = originalSql.LastIndexOf(')');
            //总体头结构
            string strInfo = originalSql.Substring(firstV + 1, lastV - firstV - 1).Trim();

            //字段头结构信息
            List<string> headInfoList = strInfo.Split(',').ToList();
            Dictionary<string, string> FieldsInfoMessage = new Dictionary<string, string>();
            headInfoList.ForEach(a =>
            {
                // Only the first two space-separated tokens are used, as name and type, so
                // definitions must be separated by a bare comma; after ", " the first token is
                // empty. A definition with no type makes headMessage[1] throw, and DECIMAL(10,2)
                // is cut at its comma, leaving "2)", which throws too.
                string[] headMessage = a.Split(' ');
                // With duplicate names, the first definition supplies the type.
                if (!FieldsInfoMessage.ContainsKey(headMessage[0]))
                    FieldsInfoMessage.Add(headMessage[0], headMessage[1]);
            });

            //循环创建字段头结构信息
            //这里对字段类型进行优化调整为初始化数据库连接时得到的数据类型。
            foreach (KeyValuePair<string, string> item in FieldInfo)
            {
                // Output order is FieldInfo's, not the original table's, and keys missing from the
                // DDL are dropped.
                if (FieldsInfoMessage.ContainsKey(item.Key))
                {

                    if (FieldDataTypeInfo[item.Key] != null)
                    {
                        sqlBefore += item.Value + " " + FieldDataTypeInfo[item.Key] + ", ";
                    }
                    else
                    {
                        //如果默认为空的情况下
                        sqlBefore += item.Value + " " + FieldsInfoMessage[item.Key] + ", ";
                    }
                }
                else { continue; }
            }

            // Cuts the trailing ", " and closes the list. If no key matched and the prefix holds
            // no comma, LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
            sqlBefore = sqlBefore.Substring(0, sqlBefore.LastIndexOf(',')) + " )";

            return sqlBefore;
        }

        /// <summary>
        /// 合并两张表的建表结构
        /// </summary>
        /// <param name="originalSql">原始结构</param>
        /// <param name="newSQL">目标结构</param>
        /// <returns></returns>
        public string ReSetSql(Dictionary<string, string> FieldInfo, Dictionary<string, object> FieldDataTypeInfo, string originalSql, string newSQL)
        {
            // Appends newSQL's column list to originalSql's, then rewrites the merged list through
            // FieldInfo like the five-argument overload, keeping originalSql's table name.
            int firstV = newSQL.IndexOf('(');

            int lastV = newSQL.LastIndexOf(')');
            //总体头结构
            string strInfo = newSQL.Substring(firstV + 1, lastV - firstV).Trim();

            string sqlBefore = originalSql;
            sqlBefore = sqlBefore.Substring(0, sqlBefore.LastIndexOf(')')) + "," + strInfo;

            int firstV2 = sqlBefore.IndexOf('(');
            int lastV2 = sqlBefore.LastIndexOf(')');
            //总体头结构
            string sqlBefore2 = sqlBefore.Substring(0, firstV2) + " (";
            string strInfo2 = sqlBefore.Substring(firstV2 + 1, lastV2 - firstV2 - 1).Trim();

            //字段头结构信息
            List<string> headInfoList = strInfo2.Split(',').ToList();
            Dictionary<string, string> FieldsInfoMessage = new Dictionary<string, string>();
            headInfoList.ForEach(a => {
                string[] headMessage = a.Split(' ');
                // In that example y appears twice and originalSql's definition supplies its type.
                // Each FieldInfo key found in either table yields exactly one column.
                if (!FieldsInfoMessage.ContainsKey(headMessage[0]))
                    FieldsInfoMessage.Add(headMessage[0], headMessage[1]);
            });

            //循环创建字段头结构信息
            //这里对字段类型进行优化调整为初始化数据库连接时得到的数据类型。
            foreach (KeyValuePair<string, string> item in FieldInfo)
            {
                if (FieldsInfoMessage.ContainsKey(item.Key))
                {
                    if (FieldDataTypeInfo[item.Key]!=null)
                    {
                        sqlBefore2 += item.Value + " " + FieldDataTypeInfo[item.Key] + ", ";
                    }
                    else
                    {
                        sqlBefore2 += item.Value + " " + FieldsInfoMessage[item.Key] + ", ";
                    }
                }
                else { continue; }
            }

            // Same closing step as the five-argument overload; the result still names
            // originalSql's table, which Trans3 then replaces with the sheet name.
            sqlBefore2 = sqlBefore2.Substring(0, sqlBefore2.LastIndexOf(',')) + " )";

            return sqlBefore2;
        }

        /// <summary>
        /// Returns true when any entry contains info; the equality and StartsWith tests are covered
        /// by Contains and never change the result. ["A12-P-1.jpg"] with info "P-1" gives true, and
        /// a null list gives false.
        /// </summary>
        public static bool CheckExist(List<string> list, string info)
        {
            if (list == null)
                return false;

            foreach (string s in list)
            {
                if (s == info || s.StartsWith(info) || s.Contains(info))
                    return true;
            }

            return false;
        }
    }
}
