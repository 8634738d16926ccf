using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using StatisticReportLib;
using Xunit;

namespace Program.Tests.StatisticReportLib
{
    public class ReportTests
    {
        /// <summary>
        /// A map table as the host has it: a SQLite file with one table (columns declared as in
        /// columns, after the object ID), opened through the stand-in workspace.
        /// </summary>
        internal static ITable MapTable(string name, string columns, params object[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE " + name + " (OBJECTID INTEGER PRIMARY KEY, " + columns + ")", conn).ExecuteNonQuery();
                string[] names = columns.Split(',').Select(c => c.Trim().Split(' ')[0]).ToArray();
                foreach (object[] row in rows)
                {
                    SQLiteCommand cmd = new SQLiteCommand("INSERT INTO " + name + " (" + string.Join(",", names) + ") VALUES ("
                        + string.Join(",", names.Select((n, i) => "@p" + i)) + ")", conn);
                    for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@p" + i, row[i]);
                    cmd.ExecuteNonQuery();
                }
            }
            return ((IFeatureWorkspace)new SqliteWorkspaceFactoryClass().OpenFromFile(path, 0)).OpenTable(name);
        }

        /// <summary>
        /// The host's tree: root, a checked unit node, and under it the table node.
        /// </summary>
        internal static TreeNode UnitTree(ITable table)
        {
            TreeNode unit = new TreeNode("某县");
            unit.Checked = true;
            unit.Nodes.Add(new TreeNode("某县_GYL") { Tag = table });
            TreeNode root = new TreeNode("江苏");
            root.Nodes.Add(unit);
            return root;
        }

        /// <summary>
        /// The data row labelled label: the one that has a number in the first value column.
        /// </summary>
        internal static NPOI.SS.UserModel.IRow RowOf(ISheet sheet, string label, int valueColumn)
        {
            for (int r = 0; r <= sheet.LastRowNum; r++)
            {
                NPOI.SS.UserModel.IRow row = sheet.GetRow(r);
                if (row != null && row.Cells.Any(c => c.ToString() == label) && row.GetCell(valueColumn).CellType == CellType.Numeric) return row;
            }
            return null;
        }

        [Fact]
        public void CreateReportTable_WritesSumsOfTheRowsPerColumn()
        {
            ITable table = MapTable("某县_GYL", "生态等级 TEXT, 林木所有权 TEXT, 起源 TEXT, 事权 TEXT, 保护等级 INTEGER, 面积 REAL",
                new object[] { "一级", "国有", "天然", "国家", 1, 2.5 }, new object[] { "一级", "国有", "天然", "国家", 1, 1.5 },
                new object[] { "一级", "国有", "天然", "国家", 2, 4.0 }, new object[] { "二级", "国有", "天然", "国家", 3, 7.0 });
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            using (Form host = new Form())
            {
                IntPtr handle = host.Handle;
                CreateExcelReportByTreeClass report = new CreateExcelReportByTreeClass(UnitTree(table), xls);
                report.ParentFrm = host;
                report.CalculFieldName = "面积";
                report.CreateReportTable(RTableRowHeadType.GongYiReTable3, xls);
            }
            using (FileStream file = File.OpenRead(xls))
            {
                ISheet sheet = new HSSFWorkbook(file).GetSheetAt(0);
                // Columns 特殊, 重点, 一般 公益林 (保护等级 1, 2, 3) follow the five row-label columns.
                NPOI.SS.UserModel.IRow unit = RowOf(sheet, "某县", 5), first = RowOf(sheet, "一级", 5);
                Assert.Equal(new[] { 4.0, 4.0, 7.0 }, Enumerable.Range(5, 3).Select(c => unit.GetCell(c).NumericCellValue));
                Assert.Equal(new[] { 4.0, 4.0, 0.0 }, Enumerable.Range(5, 3).Select(c => first.GetCell(c).NumericCellValue));
            }
        }

        [Fact]
        public void CreateSingleCountryReportTable_WritesAWorkbookThroughExcel()
        {
            ITable table = MapTable("某县_ZL", "营造林方式 TEXT, 造林地类型 TEXT, 工程类别 TEXT, 面积 REAL",
                new object[] { "1", "1", "11", 2.0 }, new object[] { "1", "1", "21", 3.0 }, new object[] { "1", "4", "11", 5.0 });
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            CreateExcelReportByTreeClass report = new CreateExcelReportByTreeClass(new TreeNode("某县") { Tag = table }, null);
            report.ResetCreateForestTable2();
            report.CalculFieldName = "面积";
            AcceptSaveDialog(xls);
            report.CreateSingleCountryReportTable();
            using (FileStream file = File.OpenRead(xls))
            {
                ISheet sheet = new HSSFWorkbook(file).GetSheetAt(0);
                // 合计, 江河湖海 (工程类别 11-12), 绿色通道 (21-22) follow the three row-label columns.
                NPOI.SS.UserModel.IRow row = RowOf(sheet, "宜林地", 3);
                Assert.Equal(new[] { 5.0, 2.0, 3.0 }, Enumerable.Range(3, 3).Select(c => row.GetCell(c).NumericCellValue));
            }
        }

        [Fact]
        public void AddNodeForm_AddsAChildNamedAfterTheChosenFieldValue()
        {
            ITable table = MapTable("某县_GYL", "起源 TEXT, 面积 REAL", new object[] { "天然", 1.0 }, new object[] { "人工", 2.0 });
            TreeNode node = new TreeNode("行结构");
            using (AddNodeForm form = new AddNodeForm(node, table))
            {
                form.Show();
                Func<string, Control> find = name => form.Controls.Find(name, true)[0];
                ((CheckBox)find("getFieldValueCheckBox")).Checked = true;
                ((ComboBox)find("cmboxFields")).SelectedItem = "起源";
                ComboBox values = (ComboBox)find("comboxFieldValues");
                values.SelectedItem = values.Items.Cast<object>().First(v => v.ToString() == "天然");
                ((Button)find("bttnOK")).PerformClick();
            }
            Assert.Equal("天然", node.Nodes[0].Text);
            Assert.Equal("起源='天然'", ((FoundationControlsClsLib.FieldDomainValueItemObj)node.Nodes[0].Tag).FilterStr);
        }

        /// <summary>
        /// Types the path into the save dialog that opens next and presses its Save button.
        /// </summary>
        internal static void AcceptSaveDialog(string path)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    ComboBox name = Find<ComboBox>(form).FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    Button save = Find<Button>(form).FirstOrDefault(b => b.Text.Replace("&", "") == "Save");
                    if (name == null || save == null) continue;
                    timer.Stop();
                    name.Text = path;
                    save.PerformClick();
                    return;
                }
            };
            timer.Start();
        }

        private static System.Collections.Generic.IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (T inner in Find<T>(child)) yield return inner;
            }
        }
    }
}
