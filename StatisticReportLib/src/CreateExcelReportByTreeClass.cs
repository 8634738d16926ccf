/*
 * Builds a statistics report in Excel from tree-described row and column structures and a
 * geodatabase table. Each report method first asks the user for an .xls path, then starts an Excel
 * interop application with one new workbook. It flattens the column tree to get its depth and node
 * list, and ExcelProcess writes the header. SingelTableRowNodeFinalFilter turns the flattened row
 * tree into filter clauses, and ExportReportValueToExcel writes the values from the
 * rowIndx/colIndx cursor. The workbook is saved as a copy, shown to the user, and the COM
 * application is released. CreateReportTable instead queues CreatSLZYReportTable on the parent
 * form's thread behind a progress window.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using FoundationControlsClsLib;
using Excel = Microsoft.Office.Interop.Excel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.SS.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.Util;

namespace StatisticReportLib
{
    public partial class CreateExcelReportByTreeClass
    {
        private DataTable pDataTable;
        private AeLayerOprationClass aeLyrOperCls;
        private GetUniqueValue getUniquVal;
        private ExcelProcess pExcelProcess;
        private string m_ExcelFullPath;
        private string sheetName;
        /// <summary>
        /// Extra filter handed to SingelTableRowNodeFinalFilter together with the row clauses; it
        /// stays empty unless FinalAddOtherFilter is set.
        /// </summary>
        private string m_finalAddOtherFilter = string.Empty;
        private string unitStr;
        private string m_calculateFieldName = string.Empty;
        public string CalculFieldName
        {
            set { this.m_calculateFieldName = value; }
        }
        private List<string> m_RowFieldStrLis;
        /// <summary>
        /// The row and column trees start as bare roots from the constructor, so they must be
        /// filled with child nodes before any report is built.
        /// </summary>
        private TreeNode m_RowHeaderTreeNode;
        private TreeNode m_ColumHeadTreeNode;
        /// <summary>
        /// Holds either one table directly in its Tag or, when it has children, tables in the Tags
        /// of its grandchild nodes.
        /// </summary>
        private TreeNode m_OperaTableTree;
        private List<Int32> fidsIntLis = new List<int>();
        /// <summary>
        /// Sheet cursor shared with ExportReportValueToExcel; each report method resets it after
        /// the header is written.
        /// </summary>
        int rowIndx;
        int colIndx = 0;

        ProgressControlClass m_ProgresCtrlCls;
        private System.Windows.Forms.Form m_parentFrm;
        public string FinalAddOtherFilter
        {
            set { this.m_finalAddOtherFilter = value; }
        }
        /// <summary>
        /// Must be set before CreateReportTable, which calls BeginInvoke and EndInvoke on this
        /// form.
        /// </summary>
        public System.Windows.Forms.Form ParentFrm
        {
            set { this.m_parentFrm = value; }
        }
        /// <summary>
        /// The action and the fields below keep CreateReportTable's arguments, because a
        /// parameterless Action cannot carry them to CreatSLZYReportTable.
        /// </summary>
        System.Action m_operatAction;
        RTableRowHeadType rowHeadTypeSLZY;
        RTableRowHeadType rowHeadTypeZL;
        string pathSLZY = string.Empty;
        string pathZL = string.Empty;

        /// <summary>
        /// Recreated by each report method and released at its end, so nothing here outlives one
        /// report.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application _Application = null;
        private Microsoft.Office.Interop.Excel.Worksheet _Worksheet = null;

        public CreateExcelReportByTreeClass(TreeNode operaTablesTree, string excelFilePath)
        {
            m_RowFieldStrLis = new List<string>();
            m_RowHeaderTreeNode = new TreeNode("行结构");
            m_ColumHeadTreeNode = new TreeNode("列结构");
            getUniquVal = new GetUniqueValue();
            aeLyrOperCls = new AeLayerOprationClass();
            m_ExcelFullPath = excelFilePath;
            m_OperaTableTree = operaTablesTree;
            colIndx = 0;
            // Field initializers run before the constructor body, so areaText and xujiText already
            // hold their values when they are used as keys here.
            calculateFieldStrDic = new Dictionary<string, string>();
            calculateFieldStrDic.Add(areaText, "面积");
            calculateFieldStrDic.Add(xujiText, "活立木蓄积");
            // Maps five entry names to a count field name; four of them share the same target
            // value.
            zhushuFieldStrDic = new Dictionary<string, string>();
            zhushuFieldStrDic.Add("竹林", "林木株数");
            zhushuFieldStrDic.Add("散生毛竹", "林木株数");
            zhushuFieldStrDic.Add("杂竹", "林木株数");
            zhushuFieldStrDic.Add("乔木经济林", "经济林株数");
            zhushuFieldStrDic.Add("毛竹", "林木株数");
        }
        /// <summary>
        /// Guards the single write of the table name into cell row 2, column 1.
        /// </summary>
        bool hasWriUnitName = false;
        string YZL = "营造林方式";
        public Dictionary<string, string> calculateFieldStrDic;
        public Dictionary<string, string> zhushuFieldStrDic;
        public string areaText = "面积";
        public string xujiText = "蓄积";
        /// <summary>
        /// Reports on the one table stored in the Tag of the operating tree's root.
        /// </summary>
        public void CreateSingleForestCheckReportTable()
        {
            hasWriUnitName = false;
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Excel 文件(*.xls)|*.xls";
                sfd.FilterIndex = 0;
                sfd.AddExtension = true;
                sfd.Title = "保存Excel的文件名";
                // Cancelling returns before Excel is started, so the release code after the try
                // block is skipped.
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    m_ExcelFullPath = sfd.FileName;
                }
                else return;

                _Application = new Microsoft.Office.Interop.Excel.Application();
                // Turning alerts off lets SaveCopyAs overwrite an existing file without a prompt.
                _Application.DisplayAlerts = false;
                string filePath = m_ExcelFullPath;

                _Application.Workbooks.Add(System.Reflection.Missing.Value);
                // Interop collections are 1-based, so this is the new workbook's first sheet.
                _Worksheet = (Microsoft.Office.Interop.Excel.Worksheet)_Application.Sheets[1];

                pExcelProcess = new ExcelProcess();
                pGetFeatAndSum = new GetFeatAndSum();
                TreeNodesInfoExtractClass treeEtractCls = new TreeNodesInfoExtractClass();
                treeEtractCls.BrowserNodes(this.m_ColumHeadTreeNode);
                // maxlevel is zero-based, so a maxlevel of 1 gives 2 header levels, and rowIndx
                // below becomes 4.
                int columHeadLvls = treeEtractCls.maxlevel + 1;
                List<TreeNode> _treeNodesLis = treeEtractCls.nodeArrList;

                ITable pCheckTable;
                // A Tag that is not an ITable throws here, and the catch block shows the message.
                pCheckTable = (ITable)m_OperaTableTree.Tag;
                string name = (pCheckTable as IDataset).Name;
                // Keeps only the text before the first underscore, so "T01_A" becomes "T01"; a
                // name with no underscore is kept whole.
                int sectIndx = name.IndexOf('_');
                if (sectIndx > -1)
                    name = name.Remove(sectIndx);

                //////写入标题结构并记录字段序列到数组
                SetColumnSumIndxStructLis(_treeNodesLis);
                pExcelProcess.ExportExcel(this.m_ColumHeadTreeNode.Nodes, sheetName, unitStr, columHeadLvls, m_RowFieldStrLis, ref _Worksheet);
                this.rowIndx = 2 + columHeadLvls;
                // colIndx is set afresh for each report; with 2 row fields the value columns start
                // at 3.
                this.colIndx = this.m_RowFieldStrLis.Count + 1;

                List<ITable> operaTablesLis = new List<ITable>();
                List<Int32> fidLis = new List<int>();
                operaTablesLis.Add(pCheckTable);

                ITable pTable = operaTablesLis[0];
                treeEtractCls = new TreeNodesInfoExtractClass();
                treeEtractCls.AddAllNodeToArray(m_RowHeaderTreeNode);
                List<TreeNode> rowHeaderTreNodeLis = treeEtractCls.nodeArrList;
                // The same flattened row node list goes both into building the clauses and into
                // ExportReportValueToExcel, so the two stay aligned.
                List<string> clauseStrLis = SingelTableRowNodeFinalFilter(rowHeaderTreNodeLis, columHeadLvls, false, pTable, m_finalAddOtherFilter);

                if (!this.hasWriUnitName)
                {
                    pExcelProcess.WriteExcel(2, 1, 1, name, Excel.XlHAlign.xlHAlignRight, ref _Worksheet);
                    this.hasWriUnitName = true;
                }

                // fidLis starts empty for each report and is passed by reference.
                ExportReportValueToExcel(pTable, clauseStrLis, rowHeaderTreNodeLis, _treeNodesLis, true, ref fidLis);

                Excel.Workbook book = _Application.Workbooks[1];
                // SaveCopyAs writes the file while the workbook stays open, and making Excel
                // visible then hands it to the user.
                book.SaveCopyAs(filePath);
                _Application.Visible = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Runs after both success and a caught exception, so the COM reference is dropped
            // either way.
            if (System.Runtime.InteropServices.Marshal.IsComObject(_Application)) System.Runtime.InteropServices.Marshal.ReleaseComObject(_Application);
            System.GC.Collect();
        }

        /// <summary>
        /// Collects the checked tables under the operating tree, but only fills the sheet when
        /// exactly one is checked; otherwise the blank workbook is still saved and shown.
        /// </summary>
        public void CreateSingleCountryReportTable()
        {
            hasWriUnitName = false;
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Excel 文件(*.xls)|*.xls";
                sfd.FilterIndex = 0;
                sfd.AddExtension = true;
                sfd.Title = "保存Excel的文件名";
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    m_ExcelFullPath = sfd.FileName;
                }
                else return;

                _Application = new Microsoft.Office.Interop.Excel.Application();
                _Application.DisplayAlerts = false;
                string filePath = this.m_ExcelFullPath;

                _Application.Workbooks.Add(System.Reflection.Missing.Value);
                _Worksheet = (Microsoft.Office.Interop.Excel.Worksheet)_Application.Sheets[1];

                pExcelProcess = new ExcelProcess();
                pGetFeatAndSum = new GetFeatAndSum();
                TreeNodesInfoExtractClass treeEtractCls = new TreeNodesInfoExtractClass();
                treeEtractCls.BrowserNodes(this.m_ColumHeadTreeNode);
                int columHeadLvls = treeEtractCls.maxlevel + 1;
                List<TreeNode> _treeNodesLis = treeEtractCls.nodeArrList;
                //获取实际的列结构的尾部节点数和逐个叶节点的实际个数
                SetColumnSumIndxStructLis(_treeNodesLis);

                List<ITable> operaTablesLis = new List<ITable>();
                List<int> fidLis=new List<int>();
                // A root without children means the table sits directly in the root's Tag.
                if (m_OperaTableTree.FirstNode != null)
                {

                    // Only second-level nodes are examined, and their Checked state decides
                    // inclusion.
                    foreach (TreeNode aNod in m_OperaTableTree.Nodes)
                    {
                        foreach (TreeNode fNod in aNod.Nodes)
                        {
                            if (fNod.Checked)
                            {
                                ITable pCheckTable = (ITable)fNod.Tag;
                                operaTablesLis.Add(pCheckTable);
                            }
                        }
                    }
                }
                else
                    operaTablesLis.Add((ITable)m_OperaTableTree.Tag);

                if (operaTablesLis.Count ==1)
                {
                    //////写入标题结构并记录字段序列到数组
                    ITable pListSumTable = operaTablesLis[0];
                    IDataset pDateset = (IDataset)pListSumTable;
                    string name = pDateset.Name;
                    int sectIndx = name.IndexOf('_');
                    if (sectIndx > -1)
                        name = name.Remove(sectIndx);
                    // Same header and cursor setup as the forest check report, using this table's
                    // truncated name.
                    pExcelProcess.ExportExcel(this.m_ColumHeadTreeNode.Nodes, sheetName, unitStr, columHeadLvls, m_RowFieldStrLis, ref _Worksheet);
                    this.rowIndx = 2 + columHeadLvls;
                    this.colIndx = m_RowFieldStrLis.Count + 1;

                    treeEtractCls = new TreeNodesInfoExtractClass();
                    treeEtractCls.AddAllNodeToArray(m_RowHeaderTreeNode);
                    List<TreeNode> rowHeaderTreNodeLis = treeEtractCls.nodeArrList;
                    List<string> clauseStrLis = SingelTableRowNodeFinalFilter(rowHeaderTreNodeLis, columHeadLvls, false, pListSumTable, m_finalAddOtherFilter);

                    if (!this.hasWriUnitName)
                    {
                        this.hasWriUnitName = true;
                        pExcelProcess.WriteExcel(2, 1, 1, name, Excel.XlHAlign.xlHAlignRight, ref _Worksheet);
                    }

                    ExportReportValueToExcel(pListSumTable, clauseStrLis, rowHeaderTreNodeLis, _treeNodesLis, true, ref fidLis);
                }
                Excel.Workbook book = _Application.Workbooks[1];
                book.SaveCopyAs(filePath);
                _Application.Visible = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            if (System.Runtime.InteropServices.Marshal.IsComObject(_Application)) System.Runtime.InteropServices.Marshal.ReleaseComObject(_Application);
            System.GC.Collect();
        }

        /// <summary>
        /// Stores the arguments and sets a progress maximum of 8 steps. BeginInvoke queues
        /// CreatSLZYReportTable on the parent form's message loop. ShowProgressFrm runs while that
        /// call is pending, and EndInvoke then waits for it and rethrows any exception it raised.
        /// </summary>
        public void CreateReportTable(RTableRowHeadType rowHeadType, string path)
        {
            this.rowHeadTypeSLZY = rowHeadType;
            this.pathSLZY = path;
            m_ProgresCtrlCls = new ProgressControlClass(this.m_parentFrm);
            m_ProgresCtrlCls.ProgressMax = 8;
            m_operatAction = new System.Action(CreatSLZYReportTable);
            IAsyncResult iAsy = m_parentFrm.BeginInvoke(m_operatAction);
            m_ProgresCtrlCls.ShowProgressFrm();
            m_parentFrm.EndInvoke(iAsy);
        }

        List<SumNodeIndexAndNodesCount> sumRowNodStrucList;
        List<SumNodeIndexAndNodesCount> sumColNodStrucList;
        /// <summary>
        /// Recreated at the start of each single-table report before any values are summed.
        /// </summary>
        GetFeatAndSum pGetFeatAndSum;
    }
}
