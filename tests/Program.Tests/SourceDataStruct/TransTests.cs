/*
 * Tests that push rows through the SourceDataStruct transfers into new temporary SQLite databases
 * and read them back. The sources are an NPOI-built Excel workbook for Excel2DatabaseTrans, and a
 * source database for Db2DbPlotsTrans's filtered Trans and rule-driven Trans2. NewDb makes each
 * database and runs its setup SQL. Rows reads the first two columns of a query as "a|b" strings,
 * so a whole table is checked in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using EngineBase.Services;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SourceDataStruct;
using SourceDataStruct.XMLdbToDbfRuleViewModel;
using Xunit;

namespace Program.Tests.SourceDataStruct
{
    public class TransTests
    {
        private static IDbConnection NewDb(params string[] sqls)
        {
            // A GUID file name in the temp folder keeps every database apart from other tests. The
            // statements run in the given order, and with none the database has no tables.
            IDbConnection conn = SqliteBaseTool.CreateNewDb(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            foreach (string sql in sqls)
                using (IDbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            return conn;
        }

        private static List<string> Rows(IDbConnection conn, string sql)
        {
            // The connection is opened first if it is closed, so this can follow a transfer
            // whatever state the transfer left it in.
            if (conn.State == ConnectionState.Closed)
                conn.Open();
            List<string> rows = new List<string>();
            using (IDbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                using (IDataReader rd = cmd.ExecuteReader())
                    while (rd.Read())
                        rows.Add(rd[0] + "|" + rd[1]);
            }
            return rows;
        }

        [Fact]
        public void ExcelImportKeepsBlankCellsInPlaceAndReadsTheLastRow()
        {
            // Rules from the shipped Template/ExcelTrans.xml: sheet 1 from row 2, A -> 样地号, B -> 县代码.
            HSSFWorkbook wk = new HSSFWorkbook();
            ISheet sheet = wk.CreateSheet("样地");
            wk.CreateSheet("Sheet2");   // a blank extra sheet is passed over
            // Row 0 is the header. The null in row 2, column A, leaves that cell uncreated, so the
            // import must keep 110102 under 县代码 rather than shift it left. Row 3 checks that the
            // last row is read.
            string[][] cells = { new[] { "样地号", "县代码" }, new[] { "1", "110101" }, new[] { null, "110102" }, new[] { "3", "110103" } };
            for (int r = 0; r < cells.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < 2; c++)
                    if (cells[r][c] != null)
                        row.CreateCell(c).SetCellValue(cells[r][c]);
            }
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            using (FileStream fs = File.Create(xls))
                wk.Write(fs);
            IDbConnection conn = NewDb("CREATE TABLE 样地因子调查记录 (样地号 INTEGER, 县代码 TEXT)");

            new Excel2DatabaseTrans(xls, conn).Trans();

            Assert.Equal(new[] { "1|110101", "|110102", "3|110103" }, Rows(conn, "select 样地号, 县代码 from 样地因子调查记录 order by rowid"));
            conn.Close();
        }

        [Fact]
        public void TransCopiesTheFilteredRowsIntoTheTargetDb()
        {
            IDbConnection origin = NewDb("CREATE TABLE 样地因子调查记录 (id INTEGER PRIMARY KEY, 样地号 INTEGER, 县代码 TEXT)",
                "INSERT INTO 样地因子调查记录 VALUES (1, 12, '110101'), (2, 13, '110102')");
            // The target starts with no tables, so the table read back below comes from the
            // transfer.
            IDbConnection target = NewDb();

            // Only the row with id 1 has 样地号 12, so one row is expected in the target.
            new Db2DbPlotsTrans(origin, target).Trans("样地号=12");

            Assert.Equal(new[] { "12|110101" }, Rows(target, "select 样地号, 县代码 from 样地因子调查记录"));
            origin.Close();
            target.Close();
        }

        [Fact]
        public void Trans2WritesTheTableOfTheShippedRules()
        {
            IDbConnection origin = NewDb("CREATE TABLE DefTabTELSAVEL (野外编号 TEXT, 点类型 TEXT)",
                "INSERT INTO DefTabTELSAVEL VALUES ('D001', '滑坡'), ('D002', '崩塌')");
            IDbConnection target = NewDb();
            // As the layer export reads them: the shipped Template/XMLRule.xml, the rule of the layer 调查点.
            DbfToExcelConfigation rules = XmlHelper.XmlDeserializeFromFile<DbfToExcelConfigation>(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "XMLRule.xml"), Encoding.UTF8);
            TableConfig rule = rules.Tables.Single(t => t.SheetName == "调查点");
            Dictionary<string, string> fieldInfo = new Dictionary<string, string>();
            Dictionary<string, object> fieldTypes = new Dictionary<string, object>();
            // Dictionary.Add throws if the rule names a DBname twice.
            rule.FieldItem.ForEach(f => { fieldInfo.Add(f.DBname, f.MDBName); fieldTypes.Add(f.DBname, f.DataType); });
            List<string> saved = new List<string>();

            // The target table takes the rule's sheet name 调查点, which the query below reads in
            // insertion order.
            new Db2DbPlotsTrans(origin, target, 1).Trans2(fieldInfo, fieldTypes, rule, null, null, ref saved, true);

            Assert.Equal(new[] { "D001|滑坡", "D002|崩塌" }, Rows(target, "select 野外编号, 点类型 from 调查点 order by rowid"));
            origin.Close();
            target.Close();
        }
    }
}
