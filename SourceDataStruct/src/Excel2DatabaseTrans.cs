/*
 * Copies rows from an Excel workbook into an SQLite target database, using the mapping held by the
 * shared TransProcessInfo instance. The constructor stores the file path and target connection.
 * Trans first calls InitalizeDataBaseSchema to read every target table's columns into DbSchema and
 * optionally empty those tables. It then walks each sheet, row and column, filling DbSchema's
 * per-column values and optionally rewriting them through pattern, option-table lookup and
 * BaseProcess methods. It inserts each filled table's row, and all inserts run inside one
 * transaction committed at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Data;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using SourceDataStruct.StructTarget;
using SourceDataStruct.SourceModel;

namespace SourceDataStruct
{
    public class Excel2DatabaseTrans
    {
        #region ==AbtInfo
        /// <summary>
        /// Passed to InitalizeDataBaseSchema on every Trans call; the backing field starts true, so
        /// by default each run deletes all existing rows in every target table first.
        /// </summary>
        public bool ClearExistData { get { return _clearExistData; } private set { _clearExistData = value; } }
        public string SourceXlsFile { get { return _sourceXlsFile; } private set { _sourceXlsFile = value; } }
        public IDbConnection TargetDbConn { get { return _targetDbConn; } private set { _targetDbConn = value; } }
        /// <summary>
        /// Connection to the database holding the option tables used for code lookups; it has a
        /// public setter, so callers assign it after construction, and Trans opens it if closed and
        /// closes it after commit.
        /// </summary>
        public IDbConnection OptDbConn { get { return _optDbConn; } set { _optDbConn = value; } }
        public TransProcessInfo TransInfo { get { return _transInfo; } private set { _transInfo = value; } }
        /// <summary>
        /// In-memory model of the target tables and columns; it also carries the current row's
        /// values between the column loop and the insert step.
        /// </summary>
        public StructDbTarget DbSchema { get { return _structDb; } private set { _structDb = value; } }
        #endregion
        #region ==Initialized
        private IDbConnection _targetDbConn;
        private string _sourceXlsFile;
        private TransProcessInfo _transInfo;
        private StructDbTarget _structDb;
        private IDbConnection _optDbConn;
        private bool _clearExistData = true;
        /// <summary>
        /// Only stores inputs and builds objects; no file or database work happens until Trans is
        /// called.
        /// </summary>
        public Excel2DatabaseTrans(string sourceXlsFilePath, IDbConnection targDbConn)
        {
            SourceXlsFile = sourceXlsFilePath;
            TargetDbConn = targDbConn;
            DbSchema = new StructDbTarget(TargetDbConn);
            // Reuses the process-wide TransProcessInfo instance when one exists, so mapping
            // configuration loaded elsewhere is shared with this converter.
            TransInfo = (null == TransProcessInfo.Instance) ? TransProcessInfo.CreateInstance() : TransProcessInfo.Instance;
        }
        ~Excel2DatabaseTrans()
        {
        }
        #endregion
        #region ==DataBase
        /// <summary>
        /// Fills DbSchema from the live database: one StructTableTarget per table, then one
        /// StructColumnTarget per column with its CLR type. It leaves the connection closed on
        /// return.
        /// </summary>
        private void InitalizeDataBaseSchema(bool clearDb=false)
        {
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();
            using (IDbCommand cmd = TargetDbConn.CreateCommand())
            {
                // sqlite_master is SQLite's catalog table, so this only works against an SQLite
                // target connection.
                cmd.CommandText = "select name from sqlite_master where type='table' order by name;";
                using (IDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        string tabName = dr.GetString(0);
                        DbSchema.AddTableItem(new StructTableTarget(tabName));
                    }
                }
            }
            foreach (StructTableTarget table in DbSchema.TableTargetList)
            {
                using (IDbCommand cmd = TargetDbConn.CreateCommand())
                {
                    cmd.CommandText = "select * from " + table.TableName;
                    // SchemaOnly returns column names and types without reading rows, so even
                    // empty tables yield their full column list.
                    using (IDataReader dr = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        for (int j = 0; j < dr.FieldCount; j++)
                        {
                            StructColumnTarget targCol = new StructColumnTarget(dr.GetName(j), dr.GetFieldType(j));
                            table.AddColumnItem(targCol);
                        }
                    }
                }
                if (clearDb)
                {
                    //to clean up target table records
                    using (IDbCommand cmd = TargetDbConn.CreateCommand())
                    {
                        // Runs outside any transaction, so the deletes take effect immediately and
                        // are not undone if the later import fails.
                        cmd.CommandText = "delete from " + table.TableName;
                        int rows = cmd.ExecuteNonQuery();
                    }
                }
            }
            TargetDbConn.Close();
        }
        #endregion
        /// <summary>
        /// Runs the whole import. Schema loading must come first, because the column loop looks up
        /// target tables and columns by name in DbSchema and skips any it cannot find.
        /// </summary>
        public void Trans()
        {
            InitalizeDataBaseSchema(ClearExistData);

            // Cleared at the start so state from a previous run does not carry into this one.
            TransInfo.RygidList.Clear();
            //Initialized
            IWorkbook wk = null;
            // Group id written to every "globalId" column; it increases by one each time a row's
            // key cells differ from the last recorded key string.
            int transMergeId = 1;
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();
            using (FileStream fs = new FileStream(SourceXlsFile, FileMode.Open, FileAccess.Read))
            {
                // The format is chosen by extension alone; any other extension leaves wk null, and
                // the method then does nothing but close the stream and connection.
                string ext = Path.GetExtension(SourceXlsFile).ToLowerInvariant();
                if (ext == ".xls")
                    wk = new HSSFWorkbook(fs);  //Excel97-2003
                else if (ext == ".xlsx")
                    wk = new XSSFWorkbook(fs);  //Excel2007以上
                if (wk != null)
                {
                    // Every INSERT for every sheet runs between here and Commit; if anything
                    // throws first, the transaction is disposed uncommitted.
                    using (IDbTransaction trans = TargetDbConn.BeginTransaction())
                    {
                        if (OptDbConn != null && OptDbConn.State == ConnectionState.Closed)
                            OptDbConn.Open();
                        #region ==forSheet
                        for (int shInd = 0; shInd < wk.NumberOfSheets; shInd++)
                        {
                            ISheet sheetXls = wk.GetSheetAt(shInd);
                            //目标表集 (pick different sheets)
                            List<SingleTargetTab> targetTabList = TransInfo.TargetTableList.FindAll(
                                delegate (SingleTargetTab pTa)
                                {
                                    foreach (var tabCol in pTa.TabColumnList)
                                        if (tabCol.SourceSheetId.Contains(shInd))
                                            return true;
                                    return false;
                                }
                                );
                            //表头
                            IRow tableHeader = sheetXls.GetRow(0);
                            if (tableHeader == null)
                                continue;//no header row (an empty sheet)
                            // LastCellNum is one past the last used index in the header row, so a
                            // header using A..E gives 5. Only that many columns are read from
                            // every data row, even if data rows are wider.
                            int cellCount = tableHeader.LastCellNum;//列数(非最大索引)
                            List<string> fieldList = new List<string>();
                            // Builds one column code per index; these codes are compared with each
                            // TabColumn's SourceColId to find which mapping reads which column.
                            for (int c = 0; c < cellCount; c++)
                                fieldList.Add(BaseHandle.Num_to_letter(c));
                            // SingleOrDefault gives null when no sheet info is configured, and
                            // then data starts at the sheet's first row with no key columns.
                            SourceSheetInfo sheetInfo = TransInfo.OriginSourceExcelInfo.SourceSheetList.Where(findShet => findShet.SheetId == shInd).SingleOrDefault();
                            int rowFirstIndex = 0;
                            if (sheetInfo != null)
                                rowFirstIndex = sheetInfo.RowStart;
                            List<int> keysList = (sheetInfo != null && sheetInfo.KeysList != null) ? sheetInfo.KeysList : new List<int>();
                            int rowEnd = sheetXls.LastRowNum;
                            // RowStart is an offset added to the sheet's first physical row. For
                            // example, FirstRowNum 0 and RowStart 1 skip a single header row.
                            int rowStart = sheetXls.FirstRowNum + rowFirstIndex;
                            string backSaveStr = "";
                            IRow firstRowSave = sheetXls.GetRow(rowStart);
                            // Seeds the previous-key string from the first data row, so that row
                            // matches itself and keeps transMergeId at 1. With no key columns both
                            // strings stay empty and every row shares id 1.
                            keysList.ForEach(pIn => backSaveStr += (Convert.ToString(firstRowSave.GetCell(pIn)) + ';'));
                            #region ==forRow
                            for (int rowInd = rowStart; rowInd <= rowEnd; rowInd++)
                            {
                                IRow rowXls = sheetXls.GetRow(rowInd);//获取行
                                // Values are reset per row so a table only gets an INSERT if this
                                // row actually set one of its columns.
                                DbSchema.ClearAllTableValueData();
                                #region == ComKeyResult
                                string keyComStr = "";
                                // Key cells are joined with a trailing ';' each; for keys at
                                // columns 0 and 2 with cells "A" and "7" the string is "A;7;".
                                keysList.ForEach(pIn => keyComStr += (Convert.ToString(rowXls.GetCell(pIn)) + ';'));
                                bool isDiffPrior = false;
                                if (backSaveStr != keyComStr)
                                {
                                    transMergeId++;
                                    isDiffPrior = true;
                                }
                                #endregion
                                // The first fully empty row ends the sheet; rows after it are not
                                // read.
                                if (BaseHandle.IsEmptyRow(rowXls))
                                    break;//empty end row
                                #region ==forCol
                                for (int colInd = 0; colInd < cellCount; colInd++)
                                {
                                    string colHeaderCode = fieldList[colInd];
                                    // Pairs every mapped column of the picked tables with its
                                    // table, keeping those that read this column code from this
                                    // sheet. One Excel column can therefore feed several target
                                    // columns or tables.
                                    var findTabColLis = targetTabList.SelectMany(SinglTarTab => SinglTarTab.TabColumnList, (SinglTarTab, ColumnFind) => new { SinglTarTab, ColumnFind })
                                        .Where(a => a.ColumnFind.SourceColId == colHeaderCode && a.ColumnFind.SourceSheetId.Contains(shInd))
                                        .Select(a => new { a.ColumnFind, a.SinglTarTab }).ToList();
                                    int findCount = findTabColLis.Count();
                                    if (findCount == 0)
                                        continue;
                                    foreach (var item in findTabColLis)
                                    {
                                        // Row filter: the mapping applies only when the row's
                                        // cells at TabConditIndex, joined with ';', equal the
                                        // table's configured where-value string.
                                        string whereValLock = item.SinglTarTab.GetWhereValueString();
                                        StringBuilder xlsRowWhereValBuild = new StringBuilder();
                                        item.SinglTarTab.TabConditIndex.ForEach(peIndWhere => 
                                        {
                                            xlsRowWhereValBuild.Append(Convert.ToString(rowXls.GetCell(peIndWhere))); xlsRowWhereValBuild.Append(';');
                                        });
                                        if (whereValLock != xlsRowWhereValBuild.ToString())
                                            continue; 
                                        StructTableTarget targTab = DbSchema[item.SinglTarTab.Name];
                                        if (null == targTab)
                                            continue;
                                        TabColumn column = item.ColumnFind;
                                        StructColumnTarget targCol = targTab[column.Name];
                                        if (null == targCol)
                                            continue;
                                        string value = Convert.ToString(rowXls.GetCell(colInd));
                                        // The raw cell text is kept separately because a later
                                        // column's LIKE lookup reads OrigCodeValue, not the
                                        // transformed DataValue.
                                        targCol.OrigCodeValue = value;
                                        //code pattern
                                        if (column.PatternTableRef != "")
                                        {
                                            // OptDbInfo is indexed by table name and may return
                                            // null, in which case the value passes through
                                            // unchanged.
                                            OptTableInfo patternOpt = TransInfo.OptDbInfo[column.PatternTableRef];
                                            if(patternOpt!=null)
                                                value = BaseHandle.OverrideOriginStr(patternOpt.CodePattern, value);
                                        }
                                        //code option
                                        string optionTabRef = column.OptionTable;
                                        // Optional lookup: a code in the cell is replaced by a
                                        // field fetched from an option table in OptDbConn.
                                        if (optionTabRef != "")
                                        {
                                            OptTableInfo optTabRef = TransInfo.OptDbInfo[optionTabRef];
                                            List<string> optionList = column.OptionFieldLis;
                                            string lookValue = value; bool isQm = false;
                                            // pattern for override lookup value
                                            if (optTabRef != null)
                                            {
                                                string optCodePattern = optTabRef.CodePattern;
                                                // The option table's code pattern is applied only
                                                // when lengths differ, so values already in the
                                                // pattern's length are left as they are.
                                                if (lookValue.Length != optCodePattern.Length)
                                                    lookValue = BaseHandle.OverrideOriginStr(optCodePattern, lookValue);
                                            }
                                            // OptionFieldLis holds [field to match, field to
                                            // return]; any other count skips the lookup and keeps
                                            // the value.
                                            if (optionList.Count == 2)
                                            {
                                                string optionWhereFieldName = optionList[0];
                                                isQm = false;
                                                // A quote in the match field name marks the code as
                                                // text; without it a numeric code is sent as a long
                                                // so it compares as a number.
                                                isQm = optionWhereFieldName.Contains("'");
                                                if (isQm)
                                                    optionWhereFieldName = optionWhereFieldName.Replace("'", "");
                                                string optionAsigFieldName = optionList[1];
                                                optionAsigFieldName = optionAsigFieldName.Replace("'", "");
                                                short optionCodePoint = column.OptionCodePoint;
                                                // Truncates the code and pads it with zeros to the
                                                // same count. With code "123456", 2 keeps "12" and
                                                // gives "1200", while -2 keeps "1234" and gives
                                                // "123400". When the kept length is zero or less,
                                                // the code is left unchanged.
                                                if (optionCodePoint != 0)
                                                {
                                                    int staLen = optionCodePoint;
                                                    if (optionCodePoint < 0)
                                                        staLen = lookValue.Length + optionCodePoint;
                                                    if (staLen > 0)
                                                    {
                                                        lookValue = lookValue.Substring(0, staLen);
                                                        StringBuilder lookSB = new StringBuilder(lookValue);
                                                        short codePoint = Math.Abs(optionCodePoint);
                                                        for (int o = 0; o < codePoint; o++)
                                                            lookSB.Append('0');
                                                        lookValue = lookSB.ToString();
                                                    }
                                                }
                                                StringBuilder sqlOptAndWhereStr = new StringBuilder();
                                                sqlOptAndWhereStr.Append("select "); sqlOptAndWhereStr.Append(optionAsigFieldName); sqlOptAndWhereStr.Append(" from "); sqlOptAndWhereStr.Append(optionTabRef);
                                                sqlOptAndWhereStr.Append(" where ");sqlOptAndWhereStr.Append(optionWhereFieldName); sqlOptAndWhereStr.Append("=@lookValue");
                                                object lookParam = lookValue;
                                                long lookNum;
                                                if (!isQm && long.TryParse(lookValue, out lookNum))
                                                    lookParam = lookNum;
                                                string likeValue = "";
                                                //seting param range..
                                                if (column.OptionRefFieldPair.Count > 1)
                                                {
                                                    short refValPoint = column.OptionRefWhereValPoint;
                                                    string refNameField = column.OptionRefFieldPair[0].Replace("'", "");
                                                    string refRelaNameField = column.OptionRefFieldPair[1];
                                                    isQm = false;
                                                    isQm = refRelaNameField.Contains("'");
                                                    if (isQm)
                                                        refRelaNameField = refRelaNameField.Replace("'", "");
                                                    string refNameVal = targTab[refNameField].OrigCodeValue;
                                                    string setRef = "";
                                                    // With refNameVal "ABCDEF", point 0 gives "ABCDEF",
                                                    // 2 gives "%CDEF", and -2 gives "ABCD%". A positive
                                                    // point at or beyond the length adds no LIKE clause.
                                                    if (refValPoint < refNameVal.Length)
                                                    {
                                                        if (refValPoint == 0) setRef = refNameVal;
                                                        else
                                                        {
                                                            if (refValPoint > 0) setRef = "%" + refNameVal.Substring(refValPoint);
                                                            else if (refValPoint < 0) setRef = refNameVal.Remove(refNameVal.Length - Math.Abs(refValPoint)) + "%";
                                                        }
                                                    }
                                                    if (setRef != "")
                                                    {
                                                        sqlOptAndWhereStr.Append(" and ");sqlOptAndWhereStr.Append(refRelaNameField);
                                                        sqlOptAndWhereStr.Append(" like @likeValue");
                                                        likeValue = setRef;
                                                    }
                                                }
                                                // Only the first returned row is used; when there is
                                                // no row or the value is NULL, the value from before
                                                // the lookup stays.
                                                using (IDbCommand optCmd = OptDbConn.CreateCommand())
                                                {
                                                    optCmd.CommandText = sqlOptAndWhereStr.ToString();
                                                    IDbDataParameter lookPar = optCmd.CreateParameter();
                                                    lookPar.ParameterName = "@lookValue";
                                                    lookPar.Value = lookParam;
                                                    optCmd.Parameters.Add(lookPar);
                                                    if (likeValue != "")
                                                    {
                                                        IDbDataParameter likePar = optCmd.CreateParameter();
                                                        likePar.ParameterName = "@likeValue";
                                                        likePar.Value = likeValue;
                                                        optCmd.Parameters.Add(likePar);
                                                    }
                                                    using (IDataReader optDr = optCmd.ExecuteReader())
                                                    {
                                                        if (optDr.Read())
                                                        {
                                                            if (!optDr.IsDBNull(0))
                                                                value = optDr[0].ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //data process
                                        string procMethod = column.ColProMethod;
                                        if (procMethod != "")
                                        {
                                            try
                                            {
                                                // Looks up a public static BaseProcess method by
                                                // name and calls it with the value as its one
                                                // argument. Any failure, including a missing method,
                                                // is swallowed and leaves the value as it was.
                                                MethodInfo m = typeof(BaseProcess).GetMethod(procMethod);
                                                value = m.Invoke(null, new object[] { value }).ToString();
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        targCol.DataValue = value;
                                        // Every "globalId" column of the table gets the current
                                        // group id whenever any of its mapped columns is set.
                                        foreach (TabColumn fieldCol in item.SinglTarTab.TabColumnList)
                                            if (fieldCol.ColType == "globalId")
                                                targTab[fieldCol.Name].DataValue = transMergeId;
                                    }
                                }
                                #endregion
                                // Constant columns are assigned after the column loop. They
                                // overwrite any mapped value and make their tables non-empty even
                                // when no cell matched.
                                var fieldsLis = targetTabList.SelectMany(SinglTarTab => SinglTarTab.TabColumnList, (SinglTarTab, ColumnFind) => new { SinglTarTab, ColumnFind }).Where(a => a.ColumnFind.ConstValue != null).Select(a => new { a.ColumnFind, a.SinglTarTab }).ToList();
                                foreach (var item in fieldsLis)
                                {
                                    StructTableTarget targTab = DbSchema[item.SinglTarTab.Name];
                                    if (null == targTab)
                                        continue;
                                    TabColumn column = item.ColumnFind;
                                    StructColumnTarget targCol = targTab[column.Name];
                                    targCol.DataValue = column.ConstValue;
                                }
                                #region == data to insert
                                foreach (StructTableTarget targTab in DbSchema.TableTargetList)
                                {
                                    // Only tables that received a value this row get a row
                                    // inserted.
                                    if (!targTab.IsEmptyValue)
                                        using (IDbCommand cmd = TargetDbConn.CreateCommand())
                                        {
                                            StringBuilder strBuild = new StringBuilder();
                                            strBuild.Append("INSERT INTO ");
                                            strBuild.Append(targTab.TableName);
                                            strBuild.Append(" ");
                                            // Columns are listed in ColumnTargetList order, and
                                            // the VALUES loop walks the same list, so names and
                                            // values line up position by position.
                                            strBuild.Append(targTab.GetInsertAllColumnStr());
                                            strBuild.Append(" VALUES (");
                                            foreach (StructColumnTarget targCol in targTab.ColumnTargetList)
                                            {
                                                strBuild.Append(targCol.GetItselfValueStr());
                                                strBuild.Append(",");
                                            }
                                            // Drops the trailing comma left by the loop; the count
                                            // check avoids removing a character when there are no
                                            // columns.
                                            if (targTab.ColumnTargetList.Count > 0)
                                                strBuild.Remove(strBuild.Length - 1, 1);
                                            strBuild.Append(")");
                                            cmd.CommandText = strBuild.ToString();
                                            cmd.ExecuteNonQuery();
                                        }
                                }
                                DbSchema.ClearAllTableValueData();
                                #endregion
                                // The saved key only changes when it differed, so transMergeId
                                // grows once per change in key values between consecutive rows.
                                if (isDiffPrior == true)
                                {
                                    backSaveStr = keyComStr;
                                }
                            }
                            #endregion
                        }
                        #endregion

                        // One commit for all sheets, so the import is kept as a whole or not at
                        // all.
                        trans.Commit();
                        if (OptDbConn != null)
                            OptDbConn.Close();
                    }
                }
                // Explicit close is redundant with the using block but harmless.
                fs.Close();
            }
            // Closes the connection Trans reopened after InitalizeDataBaseSchema closed it; when
            // wk was null no transaction ran, but the connection is still closed here.
            if (TargetDbConn.State != ConnectionState.Closed)
                TargetDbConn.Close();
        }
    }
}
