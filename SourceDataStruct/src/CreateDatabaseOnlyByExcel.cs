/*
 * Copies every sheet of a workbook into the target connection inside one transaction. Trans loads
 * the file with NPOI's WorkbookFactory, opens the connection if it is closed, then for each sheet
 * creates a table of TEXT columns and inserts its non-empty rows through Execute, which binds the
 * values as @p0, @p1 and so on. The transaction commits only after all sheets are copied, and the
 * connection is closed at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;

namespace SourceDataStruct
{
    /// <summary>
    /// Builds a database from a workbook alone, without the rule file: each sheet becomes a table
    /// of its name, the first row gives the column names (a blank one takes the column letter),
    /// and the rows below are stored as text.
    /// </summary>
    public class CreateDatabaseOnlyByExcel
    {
        public string SourceXlsFile { get; private set; }
        public IDbConnection TargetDbConn { get; private set; }

        public CreateDatabaseOnlyByExcel(string sourceXlsFilePath, IDbConnection targDbConn)
        {
            SourceXlsFile = sourceXlsFilePath;
            TargetDbConn = targDbConn;
        }

        public void Trans()
        {
            IWorkbook wk;
            using (FileStream fs = new FileStream(SourceXlsFile, FileMode.Open, FileAccess.Read))
                wk = WorkbookFactory.Create(fs);
            if (TargetDbConn.State == ConnectionState.Closed)
                TargetDbConn.Open();
            // If any statement throws, Commit is never reached and disposing the transaction rolls
            // back, so a failure leaves no partly built tables.
            using (IDbTransaction trans = TargetDbConn.BeginTransaction())
            {
                for (int shInd = 0; shInd < wk.NumberOfSheets; shInd++)
                {
                    ISheet sheetXls = wk.GetSheetAt(shInd);
                    IRow header = sheetXls.GetRow(sheetXls.FirstRowNum);
                    // A sheet with no row at its first row index makes no table.
                    if (header == null)
                        continue;
                    // LastCellNum is one past the last cell index, so cells A to C give 3 columns;
                    // a missing or blank header cell takes its letter, so a blank second cell
                    // names the column [B].
                    List<string> columns = Enumerable.Range(0, header.LastCellNum).Select(c =>
                    {
                        string name = Convert.ToString(header.GetCell(c)).Trim();
                        return "[" + (name == "" ? BaseHandle.Num_to_letter(c) : name) + "]";
                    }).ToList();
                    Execute("CREATE TABLE [" + sheetXls.SheetName + "] (" + string.Join(",", columns.Select(c => c + " TEXT")) + ")", trans, new List<string>());
                    // Placeholders follow column position and match the @p names Execute gives the
                    // row values in the same order.
                    string insertSql = "INSERT INTO [" + sheetXls.SheetName + "] (" + string.Join(",", columns) + ") VALUES (" +
                        string.Join(",", columns.Select((c, i) => "@p" + i)) + ")";
                    for (int rowInd = sheetXls.FirstRowNum + 1; rowInd <= sheetXls.LastRowNum; rowInd++)
                    {
                        IRow rowXls = sheetXls.GetRow(rowInd);
                        // Rows that are missing or hold only blank cells are skipped; a missing
                        // cell within a kept row is stored as an empty string.
                        if (!BaseHandle.IsEmptyRow(rowXls))
                            Execute(insertSql, trans, columns.Select((c, i) => Convert.ToString(rowXls.GetCell(i))).ToList());
                    }
                }
                trans.Commit();
            }
            // Reached only when every sheet is copied; the connection is closed even if it was
            // already open on entry.
            TargetDbConn.Close();
        }

        private void Execute(string sql, IDbTransaction trans, List<string> values)
        {
            using (IDbCommand cmd = TargetDbConn.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.Transaction = trans;
                for (int i = 0; i < values.Count; i++)
                {
                    IDbDataParameter param = cmd.CreateParameter();
                    param.ParameterName = "@p" + i;
                    param.Value = values[i];
                    cmd.Parameters.Add(param);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
