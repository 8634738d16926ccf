using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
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

        /// <summary>
        /// The report of the given type over the table, as the host form runs it, read back.
        /// </summary>
        static ISheet ReportSheet(ITable table, RTableRowHeadType type)
        {
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            using (Form host = new Form())
            {
                IntPtr handle = host.Handle;
                CreateExcelReportByTreeClass report = new CreateExcelReportByTreeClass(UnitTree(table), xls);
                report.ParentFrm = host;
                report.CalculFieldName = "面积";
                report.CreateReportTable(type, xls);
            }
            using (FileStream file = File.OpenRead(xls))
                return new HSSFWorkbook(file).GetSheetAt(0);
        }

        [Fact]
        public void CreateReportTable_WritesSumsOfTheRowsPerColumn()
        {
            ITable table = MapTable("某县_GYL", "生态等级 TEXT, 林木所有权 TEXT, 起源 TEXT, 事权 TEXT, 保护等级 INTEGER, 面积 REAL",
                new object[] { "一级", "国有", "天然", "国家", 1, 2.5 }, new object[] { "一级", "国有", "天然", "国家", 1, 1.5 },
                new object[] { "一级", "国有", "天然", "国家", 2, 4.0 }, new object[] { "二级", "国有", "天然", "国家", 3, 7.0 });
            ISheet sheet = ReportSheet(table, RTableRowHeadType.GongYiReTable3);
            // Columns 特殊, 重点, 一般 公益林 (保护等级 1, 2, 3) follow the five row-label columns.
            // The first 国家 row is 一级/国有/天然/国家: deeper than the header, it keeps the 一级 condition.
            NPOI.SS.UserModel.IRow unit = RowOf(sheet, "某县", 5), first = RowOf(sheet, "一级", 5), leaf = RowOf(sheet, "国家", 5);
            Assert.Equal(new[] { 4.0, 4.0, 7.0 }, Enumerable.Range(5, 3).Select(c => unit.GetCell(c).NumericCellValue));
            Assert.Equal(new[] { 4.0, 4.0, 0.0 }, Enumerable.Range(5, 3).Select(c => first.GetCell(c).NumericCellValue));
            Assert.Equal(new[] { 4.0, 4.0, 0.0 }, Enumerable.Range(5, 3).Select(c => leaf.GetCell(c).NumericCellValue));
            // Both 国家 rows (under 一级 and under 二级) are written, and no blank rows follow the
            // last one.
            int[] leaves = Enumerable.Range(0, sheet.LastRowNum + 1)
                .Where(r => sheet.GetRow(r) != null && sheet.GetRow(r).Cells.Any(c => c.ToString() == "国家")).ToArray();
            Assert.Equal(2, leaves.Length);
            Assert.Equal(sheet.LastRowNum, leaves[1]);
        }

        [Fact]
        public void CreateSingleCountryReportTable_WritesAWorkbookThroughExcel()
        {
            ITable table = MapTable("某县_ZL", "营造林方式 TEXT, 造林地类型 TEXT, 工程类别 TEXT, 面积 REAL",
                new object[] { "1", "1", "11", 2.0 }, new object[] { "1", "1", "21", 3.0 }, new object[] { "1", "4", "11", 5.0 },
                new object[] { "1", "3", "21", 1.0 }, new object[] { "2", "3", "11", 4.0 });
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
                NPOI.SS.UserModel.IRow row = RowOf(sheet, "宜林地", 3), renewed = RowOf(sheet, "更新迹地", 3);
                Assert.Equal(new[] { 5.0, 2.0, 3.0 }, Enumerable.Range(3, 3).Select(c => row.GetCell(c).NumericCellValue));
                // 更新迹地 (造林地类型 2 or 3) stays under 人工造林: the 封山育林 row on type 3 is not in it.
                Assert.Equal(new[] { 1.0, 0.0, 1.0 }, Enumerable.Range(3, 3).Select(c => renewed.GetCell(c).NumericCellValue));
            }
        }

        [Fact]
        public void CreateReportTable_CountsBambooStemsByAgeOverTheArea()
        {
            // 林木株数 is per hectare, as in the 杂竹 and 竹林 株数 columns: 2 ha at 3000 give 0.6 (万株).
            ITable table = MapTable("某县_ZY", "森林起源 TEXT, 林种 TEXT, 优势树种组 TEXT, 龄级 TEXT, 林木株数 REAL, 面积 REAL",
                new object[] { "人工", "用材林", "401", "1", 3000.0, 2.0 });
            // Value columns after the three row-label columns: 合计 面积, 株数; 毛竹 面积, 株数 小计,
            // 幼龄竹, 壮龄竹, 老龄竹; 杂竹 面积, 株数.
            NPOI.SS.UserModel.IRow row = RowOf(ReportSheet(table, RTableRowHeadType.SourceReTable12), "用材林", 3);
            Assert.Equal(0.6, row.GetCell(7).NumericCellValue, 6);
        }

        [Fact]
        public void CreateSingleCountryReportTable_SecondReportKeepsTheValueColumns()
        {
            ITable table = MapTable("某县_ZL", "营造林方式 TEXT, 造林地类型 TEXT, 工程类别 TEXT, 面积 REAL",
                new object[] { "1", "1", "11", 2.0 }, new object[] { "1", "1", "21", 3.0 });
            string first = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            string second = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            CreateExcelReportByTreeClass report = new CreateExcelReportByTreeClass(new TreeNode("某县") { Tag = table }, null);
            report.ResetCreateForestTable2();
            report.CalculFieldName = "面积";
            AcceptSaveDialog(first);
            report.CreateSingleCountryReportTable();
            AcceptSaveDialog(second);
            report.CreateSingleCountryReportTable();
            using (FileStream file = File.OpenRead(second))
            {
                // 合计, 江河湖海 and 绿色通道 stay right after the three row-label columns.
                NPOI.SS.UserModel.IRow row = RowOf(new HSSFWorkbook(file).GetSheetAt(0), "宜林地", 3);
                Assert.Equal(new[] { 5.0, 2.0, 3.0 }, Enumerable.Range(3, 3).Select(c => row.GetCell(c).NumericCellValue));
            }
        }

        [Fact]
        public void CheckCreatFroestComRatioFrm_TotalRowKeepsEachConditionOverAllCounties()
        {
            // Columns: 县区代码, 乡镇代码, 上报面积, 核实面积, 核实成活率 and the six management flags.
            string columns = "县区代码 TEXT, 乡镇代码 TEXT, 上报面积 REAL, 核实面积 REAL, 核实成活率 INTEGER, 规划设计 INTEGER, "
                + "档案建立 INTEGER, 小班分布图 INTEGER, 自查验收 INTEGER, 管护 INTEGER, 抚育 INTEGER, Shape POLYGON";
            IMap map = new MapClass();
            map.AddLayer(new FeatureLayerClass { Name = "甲县_ZL", FeatureClass = (IFeatureClass)MapTable("甲县_ZL", columns,
                new object[] { "01", "0101", 5.0, 4.0, 1, 1, 1, 1, 1, 1, 1, 4.0 }, new object[] { "01", "0101", 3.0, 3.0, 0, 0, 0, 0, 0, 0, 0, 3.0 }) });
            map.AddLayer(new FeatureLayerClass { Name = "乙县_ZL", FeatureClass = (IFeatureClass)MapTable("乙县_ZL", columns,
                new object[] { "02", "0201", 2.0, 2.0, 1, 1, 1, 1, 1, 1, 1, 2.0 }) });
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            using (CheckCreatFroestComRatioFrm form = new CheckCreatFroestComRatioFrm(map, ZLHC_Report_Type.Area))
            {
                form.Show();
                AcceptSaveDialog(xls);
                ((Button)form.Controls.Find("okBtn", true)[0]).PerformClick();
            }
            using (FileStream file = File.OpenRead(xls))
            {
                // 上报合格面积, 核实合格面积 and 作业设计面积 of the 合计 row count only the rows that qualify.
                NPOI.SS.UserModel.IRow total = RowOf(new HSSFWorkbook(file).GetSheetAt(0), "合计", 3);
                Assert.Equal(new[] { 7.0, 6.0, 6.0 }, new[] { 3, 6, 10 }.Select(c => total.GetCell(c).NumericCellValue));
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
