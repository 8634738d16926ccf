/*
 * Builds one afforestation statistics report as an .xls workbook. CreatZLReportTable picks a
 * column-header builder and a row-tree builder by rowHeadTypeZL. The column builders fill shared
 * fields (sheet title, unit text, row field names, column header tree) that must be set before the
 * column tree is flattened. Each checked unit in m_OperaTableTree then gets a freshly built row
 * tree rooted at its name, which is flattened and turned into filter strings by
 * SingelTableRowNodeFinalFilter. ExportReportValueToDataTable writes the values into a DataTable
 * at the shared rowIndx/colIndx position, and NPOI copies that table plus the header rows into the
 * sheet.
 */
using System;
using System.Collections.Generic;

namespace StatisticReportLib
{
    /// <summary>
    /// 江苏省营造林年度报表Excel表的导出，根据树状图分层
    /// 参照、、统计表
    /// </summary>
    public partial class CreateExcelReportByTreeClass
    {
        /// <summary>
        /// 综造林报表字段
        /// </summary>
        private void CreatZLReportTable()
        {
            // Reset per report so that the first unit actually exported, whichever loop reaches
            // it, has its name written once into row 2, column 1 of the table; every later unit
            // skips that write.
            hasWriUnitName = false;
            try
            {
                // The output path comes from pathZL, but the file itself is opened only after all
                // values have been gathered into the DataTable.
                m_ExcelFullPath = pathZL;
                string finalOtherFilt = "工程级别=1";//综造林只统计国家实施的工程造林
                // This switch must run before m_ColumHeadTreeNode is read below, because the
                // chosen method fills the column header tree, the row field list, the sheet title
                // and the unit text. Only the seven listed types are handled; any other value adds
                // no headers at all.
                switch (rowHeadTypeZL)
                {
                    case RTableRowHeadType.ZlhcReTable2:
                        ResetCreateForestRowHeadColumn2();
                        break;
                    case RTableRowHeadType.ZlhcReTable3:
                        ResetCreateForestRowHeadColumn3();
                        break;
                    case RTableRowHeadType.ZlhcReTable4:
                        ResetCreateForestRowHeadColumn4();
                        break;
                    case RTableRowHeadType.ZlhcReTable5:
                        ResetCreateForestRowHeadColumn5();
                        break;
                    case RTableRowHeadType.ZlhcReTable6:
                        ResetCreateForestRowHeadColumn6();
                        // The project-level condition is joined with " And " only when a filter
                        // already exists: "A" becomes "A And 工程级别=1", and an empty filter becomes
                        // just the condition. Types 6 and 8 are the only ones that add it.
                        if (m_finalAddOtherFilter != string.Empty)
                            m_finalAddOtherFilter += " And ";
                        m_finalAddOtherFilter +=finalOtherFilt;
                        break;
                    case RTableRowHeadType.ZlhcReTable7:
                        ResetCreateForestRowHeadColumn7();
                        break;
                    case RTableRowHeadType.ZlhcReTable8:
                        ResetCreateForestRowHeadColumn8();
                        if (m_finalAddOtherFilter != string.Empty)
                            m_finalAddOtherFilter += " And ";
                        m_finalAddOtherFilter +=finalOtherFilt;
                        break;
                }

                //***2.创建Excel报表
                string pPath = m_ExcelFullPath;
                // New helper objects are created for every report, so nothing carries over from a
                // previous run through these two fields.
                pExcelProcess = new ExcelProcess();
                pGetFeatAndSum = new GetFeatAndSum();
                //*****1.从树型TreeView中获得报表的列标题
                TreeNodesInfoExtractClass pTreeNodesInfoExtractClass = new TreeNodesInfoExtractClass();
                // Flattens the column header tree; titleDeepth = maxlevel + 1 is used both for the
                // first data row and by every filter-building call below.
                pTreeNodesInfoExtractClass.BrowserNodes(m_ColumHeadTreeNode);
                int titleDeepth = pTreeNodesInfoExtractClass.maxlevel + 1;//*
                // The length of this list fixes the number of numeric value columns in the table,
                // one per node in it.
                System.Collections.Generic.List<System.Windows.Forms.TreeNode> nodeArrList = pTreeNodesInfoExtractClass.nodeArrList;//*
                //设置sum的指针列表
                SetColumnSumIndxStructLis(nodeArrList);
                #region 生成输出临时表（先获得输出，主要用于存储数据，也可用于在dataGridView上显示）
                // Layout: the first m_RowFieldStrLis.Count + 1 columns hold text, the rest are
                // Double columns, one per column node. With three row fields, columns 0–3 hold
                // text and values start at column 4, which is exactly where colIndx is set below.
                pDataTable = new System.Data.DataTable();
                for (int i = 0; i < m_RowFieldStrLis.Count + 1; i++)//methodField+2
                {
                    pDataTable.Columns.Add(i.ToString(), System.Type.GetType("System.String"));
                }
                for (int i = m_RowFieldStrLis.Count + 1; i < nodeArrList.Count + m_RowFieldStrLis.Count + 1; i++)//methodField+2
                {
                    pDataTable.Columns.Add(i.ToString(), System.Type.GetType("System.Double"));
                }
                // A fixed 100 empty rows are created up front so the export can write by row
                // index; any rows left unused are deleted before the sheet is written.
                for (int i = 0; i < 100; i++)
                {
                    System.Data.DataRow pRow = pDataTable.NewRow();
                    pDataTable.Rows.Add(pRow);
                }

                #endregion
                #region 添加数据
                // Data starts below the header rows: with titleDeepth 2, writing begins at row 4.
                rowIndx = 2 + titleDeepth;//起始行位置           
                // colIndx is set afresh for each report, so the first value column lies Count + 1
                // columns in, whatever an earlier report left in it.
                colIndx = m_RowFieldStrLis.Count + 1;//起始列号
                // Keeps the starting column and row: every export call resets colIndx to icolIndx,
                // and irowIndx is used later when copying the table into the sheet.
                int icolIndx = colIndx;//起始列位置
                int irowIndx = rowIndx;
                // Passed by ref to every ExportReportValueToDataTable call, so it gathers row
                // positions from all units of this report, not just one.
                System.Collections.Generic.List<int> rowIndxStructLis = new List<int>();//行标题填充完毕后的位置结构,即所有节点的行号，用于以后的“合计”
                //*****
                ESRI.ArcGIS.Geodatabase.ITable pTable = (ESRI.ArcGIS.Geodatabase.ITable)m_OperaTableTree.Tag;
                System.Collections.Generic.List<System.Windows.Forms.TreeNode> finRowNodeList = new List<System.Windows.Forms.TreeNode>();//最终输出的过滤条件

                //创建报表行标题和报表
                System.Windows.Forms.TreeNode rowHeaderNode = null;
                m_ProgresCtrlCls.UpdatePerStepProgress();
                // The root unit gets its own block only when its node is checked; its filters use
                // m_finalAddOtherFilter alone, without any FilterStr of its own.
                if (m_OperaTableTree.Checked)
                {
                    switch (rowHeadTypeZL)
                    {
                        case RTableRowHeadType.ZlhcReTable2:
                            rowHeaderNode = ResetCreateForestRowTree2(m_OperaTableTree.Text);
                            break;
                        case RTableRowHeadType.ZlhcReTable3:
                            rowHeaderNode = ResetCreateForestRowTree3(m_OperaTableTree.Text);
                            break;
                        case RTableRowHeadType.ZlhcReTable4:
                            rowHeaderNode = ResetCreateForestRowTree4(m_OperaTableTree.Text);
                            break;
                        case RTableRowHeadType.ZlhcReTable5:
                            rowHeaderNode = ResetCreateForestRowTree5(m_OperaTableTree.Text);
                            break;
                        case RTableRowHeadType.ZlhcReTable6:
                            rowHeaderNode = ResetCreateForestRowTree6(m_OperaTableTree.Text);
                            break;
                        case RTableRowHeadType.ZlhcReTable7:
                            rowHeaderNode = ResetCreateForestRowTree7(m_OperaTableTree.Text);
                            break;
                        case RTableRowHeadType.ZlhcReTable8:
                            rowHeaderNode = ResetCreateForestRowTree8(m_OperaTableTree.Text);
                            break;
                    }
                     // The unit's row tree is hung under m_RowHeaderTreeNode and then flattened
                     // with AddAllNodeToArray; the resulting list gives both the row labels and
                     // the filters.
                     m_RowHeaderTreeNode.Nodes.Add(rowHeaderNode);
                    //*1. 从树型TreeView中获得报表的行标题·
                    pTreeNodesInfoExtractClass = new TreeNodesInfoExtractClass();
                    pTreeNodesInfoExtractClass.AddAllNodeToArray(m_RowHeaderTreeNode);//将表头树添加至treeNode链表中
                    finRowNodeList = pTreeNodesInfoExtractClass.nodeArrList;//*
                    //*2. 获得报表的fieldStruct过滤条件
                    System.Collections.Generic.List<string> finRowNodeFilterStrList = SingelTableRowNodeFinalFilter(finRowNodeList, titleDeepth, m_finalAddOtherFilter);

                    // Every export call starts again at the first value column, while rowIndx
                    // keeps advancing from whatever the previous call left.
                    colIndx = icolIndx;
                    if (!hasWriUnitName)
                    {
                        hasWriUnitName = true;
                        pDataTable.Rows[2][1] = m_OperaTableTree.Text;
                    }
                    ExportReportValueToDataTable(pTable, finRowNodeFilterStrList, finRowNodeList, nodeArrList, true, ref rowIndxStructLis);
                }
                m_ProgresCtrlCls.UpdatePerStepProgress();
                // Units below the root are handled level by level: direct children first, then
                // their checked children, then one level deeper.
                if (m_OperaTableTree.Nodes.Count != 0)
                {
                    //逐层添加
                    foreach (System.Windows.Forms.TreeNode node in m_OperaTableTree.Nodes)
                    {
                        // For a checked top-level unit, each of its children is exported under a
                        // row tree named after the unit itself.
                        if (node.Checked)
                        {
                            //*1.生成正式表
                            //**先添加报表数据,从上往下遍历，递归调用
                            int rowIndx2 = rowIndx;
                            //******单个表格行标题处理过过程1，由于需要多次添加行标题，因而先清零，一旦遍历综合行标题就输出相应表格
                            m_RowHeaderTreeNode.Nodes.Clear();
                            switch (rowHeadTypeZL)
                            {
                                case RTableRowHeadType.ZlhcReTable2:
                                    rowHeaderNode = ResetCreateForestRowTree2(node.Text);
                                    break;
                                case RTableRowHeadType.ZlhcReTable3:
                                    rowHeaderNode = ResetCreateForestRowTree3(node.Text);
                                    break;
                                case RTableRowHeadType.ZlhcReTable4:
                                    rowHeaderNode = ResetCreateForestRowTree4(node.Text);
                                    break;
                                case RTableRowHeadType.ZlhcReTable5:
                                    rowHeaderNode = ResetCreateForestRowTree5(node.Text);
                                    break;
                                case RTableRowHeadType.ZlhcReTable6:
                                    rowHeaderNode = ResetCreateForestRowTree6(node.Text);
                                    break;
                                case RTableRowHeadType.ZlhcReTable7:
                                    rowHeaderNode = ResetCreateForestRowTree7(node.Text);
                                    break;
                                case RTableRowHeadType.ZlhcReTable8:
                                    rowHeaderNode = ResetCreateForestRowTree8(node.Text);
                                    break;
                            }
                            m_RowHeaderTreeNode.Nodes.Add(rowHeaderNode);
                            //*1. 从树型TreeView中获得报表的行标题
                            pTreeNodesInfoExtractClass = new TreeNodesInfoExtractClass();
                            pTreeNodesInfoExtractClass.AddAllNodeToArray(m_RowHeaderTreeNode);//将表头树添加至treeNode链表中
                            finRowNodeList = pTreeNodesInfoExtractClass.nodeArrList;//*

                            //**生成子节点
                            //*******<单位横向合计>
                            int icnodei=node.Nodes.Count;
                            for (int i = 0; i < icnodei; i++)
                            {
                                // Each child restarts at rowIndx2 and the first value column, so
                                // all children of one unit write onto the same rows of that unit's
                                // block instead of stacking below each other.
                                rowIndx = rowIndx2;
                                colIndx = icolIndx;
                                System.Windows.Forms.TreeNode finRowParentNode1 = node.Nodes[i];
                                FoundationControlsClsLib.FieldDomainValueItemObj pRowFieldvalueItem1 = (FoundationControlsClsLib.FieldDomainValueItemObj)finRowParentNode1.Tag;//合计的所有值处理
                                // A child's FilterStr is used only when its Tag holds a
                                // FieldDomainValueItemObj; a null Tag leaves the filter empty.
                                string otherFilt = string.Empty;
                                if (pRowFieldvalueItem1 != null)
                                    otherFilt = pRowFieldvalueItem1.FilterStr;
                                //末级行字段列表filterStr----与所有其他节点相同
                                if (otherFilt == string.Empty)
                                    otherFilt = m_finalAddOtherFilter;
                                else if (m_finalAddOtherFilter != string.Empty)
                                    otherFilt = "(" + otherFilt + ") And (" + m_finalAddOtherFilter + ")";
                                //获取此特定行属性域值的有效数目filterStr
                                List<string> finRowNodeFilterStrList1 = SingelTableRowNodeFinalFilter(finRowNodeList, titleDeepth, otherFilt);
                                //遍历Map的树结构
                                if (!hasWriUnitName)
                                {
                                    hasWriUnitName = true;
                                    pDataTable.Rows[2][1] = node.Text;
                                }
                                // The flag is true only for the last child (i == icnodei - 1);
                                // every earlier child passes false.
                                ExportReportValueToDataTable(pTable, finRowNodeFilterStrList1, finRowNodeList, nodeArrList, i == icnodei - 1, ref rowIndxStructLis);
                            }
                        }
                        //遍历行属性值
                        m_ProgresCtrlCls.UpdatePerStepProgress();
                        // This loop runs for every top-level unit whether or not that unit is
                        // checked; only each child's own check state decides whether it is
                        // exported.
                        foreach (System.Windows.Forms.TreeNode fieldValuenode in node.Nodes)
                        {
                            if (fieldValuenode.Checked)
                            {
                                //各个树节点application
                                FoundationControlsClsLib.FieldDomainValueItemObj pRowFieldvalueItem1 = (FoundationControlsClsLib.FieldDomainValueItemObj)fieldValuenode.Tag;//应用数据源
                                // Each checked child becomes its own block with its text as the
                                // root name, filtered by its own FilterStr joined to the shared
                                // filter in the same way as above.
                                string otherFilt = string.Empty;
                                if (pRowFieldvalueItem1 != null)
                                    otherFilt = pRowFieldvalueItem1.FilterStr;

                                // Cleared for the same reason as before: flattening covers
                                // everything under m_RowHeaderTreeNode.
                                m_RowHeaderTreeNode.Nodes.Clear();
                                switch (rowHeadTypeZL)
                                {
                                    case RTableRowHeadType.ZlhcReTable2:
                                        rowHeaderNode = ResetCreateForestRowTree2(fieldValuenode.Text);
                                        break;
                                    case RTableRowHeadType.ZlhcReTable3:
                                        rowHeaderNode = ResetCreateForestRowTree3(fieldValuenode.Text);
                                        break;
                                    case RTableRowHeadType.ZlhcReTable4:
                                        rowHeaderNode = ResetCreateForestRowTree4(fieldValuenode.Text);
                                        break;
                                    case RTableRowHeadType.ZlhcReTable5:
                                        rowHeaderNode = ResetCreateForestRowTree5(fieldValuenode.Text);
                                        break;
                                    case RTableRowHeadType.ZlhcReTable6:
                                        rowHeaderNode = ResetCreateForestRowTree6(fieldValuenode.Text);
                                        break;
                                    case RTableRowHeadType.ZlhcReTable7:
                                        rowHeaderNode = ResetCreateForestRowTree7(fieldValuenode.Text);
                                        break;
                                    case RTableRowHeadType.ZlhcReTable8:
                                        rowHeaderNode = ResetCreateForestRowTree8(fieldValuenode.Text);
                                        break;
                                }
                                m_RowHeaderTreeNode.Nodes.Add(rowHeaderNode);
                                //*1. 从树型TreeView中获得报表的行标题
                                pTreeNodesInfoExtractClass = new TreeNodesInfoExtractClass();
                                pTreeNodesInfoExtractClass.AddAllNodeToArray(m_RowHeaderTreeNode);//将表头树添加至treeNode链表中
                                finRowNodeList = pTreeNodesInfoExtractClass.nodeArrList;//*
                                //*2. 获得报表的fieldStruct过滤条件
                                //末级行字段列表filterStr----与所有其他节点相同
                                //获取此特定行属性域值的有效数目filterStr
                                if (otherFilt == string.Empty)
                                    otherFilt = m_finalAddOtherFilter;
                                else if (m_finalAddOtherFilter != string.Empty)
                                    otherFilt = "(" + otherFilt + ") And (" + m_finalAddOtherFilter + ")";
                                System.Collections.Generic.List<string> finRowNodeFilterStrList1 = SingelTableRowNodeFinalFilter(finRowNodeList, titleDeepth, otherFilt);

                                //**单个表格行标题处理过过程2,输出相应表格，并更新总体表格
                                colIndx = icolIndx;
                                //遍历Map的树结构
                                if (!hasWriUnitName)
                                {
                                    hasWriUnitName = true;
                                    pDataTable.Rows[2][1] = fieldValuenode.Text;
                                }
                                ExportReportValueToDataTable(pTable, finRowNodeFilterStrList1, finRowNodeList, nodeArrList, true, ref rowIndxStructLis);
                                // Progress advances once per exported child block.
                                m_ProgresCtrlCls.UpdatePerStepProgress();

                                // **对于采伐树四，进一步细分的属性地类
                                foreach (System.Windows.Forms.TreeNode node100 in fieldValuenode.Nodes)
                                {
                                    if (node100.Checked)
                                    {
                                        //各个树节点application
                                        FoundationControlsClsLib.FieldDomainValueItemObj pRowFieldvalueItem100 = (FoundationControlsClsLib.FieldDomainValueItemObj)node100.Tag;//应用数据源
                                        string otherFilt100 = string.Empty;
                                        if (pRowFieldvalueItem100 != null)
                                            otherFilt100 = pRowFieldvalueItem100.FilterStr;

                                        //******单个表格行标题处理过过程1，由于需要多次添加行标题，因而先清零，一旦遍历综合行标题就输出相应表格
                                        m_RowHeaderTreeNode.Nodes.Clear();
                                        switch (rowHeadTypeZL)
                                        {
                                            case RTableRowHeadType.ZlhcReTable2:
                                                rowHeaderNode = ResetCreateForestRowTree2(node100.Text);
                                                break;
                                            case RTableRowHeadType.ZlhcReTable3:
                                                rowHeaderNode = ResetCreateForestRowTree3(node100.Text);
                                                break;
                                            case RTableRowHeadType.ZlhcReTable4:
                                                rowHeaderNode = ResetCreateForestRowTree4(node100.Text);
                                                break;
                                            case RTableRowHeadType.ZlhcReTable5:
                                                rowHeaderNode = ResetCreateForestRowTree5(node100.Text);
                                                break;
                                            case RTableRowHeadType.ZlhcReTable6:
                                                rowHeaderNode = ResetCreateForestRowTree6(node100.Text);
                                                break;
                                            case RTableRowHeadType.ZlhcReTable7:
                                                rowHeaderNode = ResetCreateForestRowTree7(node100.Text);
                                                break;
                                            case RTableRowHeadType.ZlhcReTable8:
                                                rowHeaderNode = ResetCreateForestRowTree8(node100.Text);
                                                break;
                                        }
                                        m_RowHeaderTreeNode.Nodes.Add(rowHeaderNode);
                                        //*1. 从树型TreeView中获得报表的行标题
                                        pTreeNodesInfoExtractClass = new TreeNodesInfoExtractClass();
                                        pTreeNodesInfoExtractClass.AddAllNodeToArray(m_RowHeaderTreeNode);//将表头树添加至treeNode链表中
                                        finRowNodeList = pTreeNodesInfoExtractClass.nodeArrList;//*
                                        //*2. 获得报表的fieldStruct过滤条件
                                        //末级行字段列表filterStr----与所有其他节点相同
                                        //获取此特定行属性域值的有效数目filterStr
                                        if (otherFilt100 == string.Empty)
                                            otherFilt100 = m_finalAddOtherFilter;
                                        else if (m_finalAddOtherFilter != string.Empty)
                                            otherFilt100 = "(" + otherFilt100 + ") And (" + m_finalAddOtherFilter + ")";
                                        System.Collections.Generic.List<string> finRowNodeFilterStrList100 = SingelTableRowNodeFinalFilter(finRowNodeList, titleDeepth, otherFilt100);

                                        //**单个表格行标题处理过过程2,输出相应表格，并更新总体表格
                                        colIndx = icolIndx;
                                        //遍历Map的树结构
                                        if (!hasWriUnitName)
                                        {
                                            hasWriUnitName = true;
                                            pDataTable.Rows[2][1] = node100.Text;
                                        }
                                        ExportReportValueToDataTable(pTable, finRowNodeFilterStrList100, finRowNodeList, nodeArrList, true, ref rowIndxStructLis);
                                        m_ProgresCtrlCls.UpdatePerStepProgress();

                                    }
                                }
                            }
                        }
                    }//*******</遍历树状目录中地州/省的结构框架>
                }
                m_ProgresCtrlCls.UpdatePerStepProgress();
                //**********删除空白行和列"没有设置为size=100"
                pDataTable.Rows[0].Delete();//删除列标题用于备份的行
                pDataTable.Columns.RemoveAt(0);//删除行标题

                // Removes the unused pre-made rows from the current rowIndx to the end, counting
                // down so that each deletion does not shift rows still to be visited.
                for (int i = pDataTable.Rows.Count - 1; i >= rowIndx; i--)
                {
                    pDataTable.Rows[i].Delete();
                }

                #endregion

                #region 创建报表
                // NPOI's HSSF classes produce the binary .xls workbook format.
                NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();

                NPOI.HSSF.UserModel.HSSFSheet sheet = workbook.CreateSheet("江苏林业报表") as NPOI.HSSF.UserModel.HSSFSheet;
                // FileMode.Create makes a new file, or overwrites an existing one at the same
                // path.
                System.IO.FileStream file = new System.IO.FileStream(pPath, System.IO.FileMode.Create);
                #region 创建报表行标题和报表

                //把DataGridView中的内容输出到Excel中（仅仅输出数据，生成的单元为空，之后统一增加标题行）
                NPOIDataGridviewShowToExcel(pDataTable, pPath, finRowNodeList, nodeArrList, irowIndx - 1, icolIndx - 1, ref sheet);
                //把报表的表头标题行添加到Excel中
                pExcelProcess.NPOIExportExcel(m_ColumHeadTreeNode.Nodes, sheetName, unitStr, titleDeepth, m_RowFieldStrLis, ref sheet);
                #endregion
                m_ProgresCtrlCls.UpdatePerStepProgress();
                //报表的所欲结构格式化（自动调整行和列）
                AutoSizeColumn(pDataTable.Columns.Count, ref sheet);
                // Write serialises the whole workbook into the open stream, and Close flushes it
                // to disk.
                workbook.Write(file);
                file.Close();
                #endregion
            }
            catch (Exception ex)
            {
                // Every failure above ends in the same generic message box; the exception text is
                // kept in a local variable but never shown.
                string str = ex.Message;
                System.Windows.Forms.MessageBox.Show("报表出错，请检查数据或流程", "信息提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            // Progress monitoring ends after both success and failure, since this line sits
            // outside the try block.
            m_ProgresCtrlCls.EndMoniter();
            //***删除中间及临时文件
            GC.Collect();
        }

        /// <summary>
        /// 重新设置列标题  统计表
        /// </summary>
        public void ResetCreateForestRowHeadColumn2()
        {
            // Title and unit text are stored in fields that NPOIExportExcel later writes into the
            // sheet header.
            sheetName = "江苏省2012年度营造林按造林方式分造林地类型统计表";
            unitStr = "单位:公顷";

            //行标题
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("造林方式");
            m_RowFieldStrLis.Add("造林地类型");
            //列标题
            System.Windows.Forms.TreeNode tempNode = new System.Windows.Forms.TreeNode("合计");
            
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("江河湖海");
            // Each category node is tagged with a FieldDomainValueItemObj on 工程类别, and its
            // FilterStr is replaced by an OR over several codes built from FieldName, e.g.
            // "(工程类别='11' OR 工程类别='12' OR 工程类别='13')".
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj11 = new FoundationControlsClsLib.FieldDomainValueItemObj("'1'", tempNode.Text, "工程类别");
            pFieldDomainObj11.FilterStr = "(" + pFieldDomainObj11.FieldName + "='11' OR " + pFieldDomainObj11.FieldName + "='12' OR " + pFieldDomainObj11.FieldName + "='13')";
            tempNode.Tag = pFieldDomainObj11;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("绿色通道");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj12 = new FoundationControlsClsLib.FieldDomainValueItemObj("'2'", tempNode.Text, "工程类别");
            pFieldDomainObj12.FilterStr = "(" + pFieldDomainObj12.FieldName + "='21' OR " + pFieldDomainObj12.FieldName + "='22' OR " + pFieldDomainObj12.FieldName + "='23')";
            tempNode.Tag = pFieldDomainObj12;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            // "\r\n" breaks the header cell text over two lines; Replace removes it so the
            // object's text stays on one line.
            tempNode = new System.Windows.Forms.TreeNode("丘陵岗地森\r\n林植被恢复");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj13 = new FoundationControlsClsLib.FieldDomainValueItemObj("'3'", tempNode.Text.Replace("\r\n", ""), "工程类别");
            pFieldDomainObj13.FilterStr = "(" + pFieldDomainObj13.FieldName + "='31' OR " + pFieldDomainObj13.FieldName + "='32' OR " + pFieldDomainObj13.FieldName + "='33')";
            tempNode.Tag = pFieldDomainObj13;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("城郊森林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj14 = new FoundationControlsClsLib.FieldDomainValueItemObj("'4'", tempNode.Text, "工程类别");
            pFieldDomainObj14.FilterStr = "(" + pFieldDomainObj14.FieldName + "='41' OR " + pFieldDomainObj14.FieldName + "='42' OR " + pFieldDomainObj14.FieldName + "='43')";
            tempNode.Tag = pFieldDomainObj14;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("杨树产业基地林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj15 = new FoundationControlsClsLib.FieldDomainValueItemObj("'5'", tempNode.Text, "工程类别");
            // This group's filter lists two codes instead of three.
            pFieldDomainObj15.FilterStr = "(" + pFieldDomainObj15.FieldName + "='51' OR " + pFieldDomainObj15.FieldName + "='52')";
            tempNode.Tag = pFieldDomainObj15;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("优势特色经济林");
            // The last three column nodes set no FilterStr and rely on the object built from their
            // value and field alone.
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj16 = new FoundationControlsClsLib.FieldDomainValueItemObj("'60'", tempNode.Text, "工程类别");
            tempNode.Tag = pFieldDomainObj16;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("竹产业基地林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj17 = new FoundationControlsClsLib.FieldDomainValueItemObj("'70'", tempNode.Text, "工程类别");
            tempNode.Tag = pFieldDomainObj17;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("其他");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj18 = new FoundationControlsClsLib.FieldDomainValueItemObj("'80'", tempNode.Text, "工程类别");
            tempNode.Tag = pFieldDomainObj18;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
        }

        /// <summary>
        /// 创建行标题树 统计表
        /// </summary>
        /// <param name="reportUnitName"></param>
        /// <returns></returns>
        public System.Windows.Forms.TreeNode ResetCreateForestRowTree2(string reportUnitName)
        {
            // The root takes the unit name; below it, 人工造林 has five land-type children and 封山育林
            // has none, and both are tagged on the YZL field.
            System.Windows.Forms.TreeNode tempNode = new System.Windows.Forms.TreeNode(reportUnitName);
            System.Windows.Forms.TreeNode childNode = new System.Windows.Forms.TreeNode("人工造林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj23 = new FoundationControlsClsLib.FieldDomainValueItemObj("'1'", childNode.Text, YZL);
            childNode.Tag = pFieldDomainObj23;
            System.Windows.Forms.TreeNode gchildNode1 = new System.Windows.Forms.TreeNode("宜林地");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj231 = new FoundationControlsClsLib.FieldDomainValueItemObj("'1'", gchildNode1.Text, "造林地类型");
            gchildNode1.Tag = pFieldDomainObj231;
            System.Windows.Forms.TreeNode gchildNode2 = new System.Windows.Forms.TreeNode("更新迹地");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj232 = new FoundationControlsClsLib.FieldDomainValueItemObj("'2'", gchildNode2.Text, "造林地类型");
            // Of the land types, only 更新迹地 gets an explicit FilterStr, matching two codes; the
            // others keep the object built from their single value.
            pFieldDomainObj232.FilterStr = "(" + pFieldDomainObj232.FieldName + "='2' OR " + pFieldDomainObj232.FieldName + "='3')";
            gchildNode2.Tag = pFieldDomainObj232;
            // The line break is kept for the row label but removed from the object's text, as with
            // the column headers.
            System.Windows.Forms.TreeNode gchildNode3 = new System.Windows.Forms.TreeNode("低产林\r\n改造地");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj233 = new FoundationControlsClsLib.FieldDomainValueItemObj("'4'", gchildNode3.Text.Replace("\r\n", ""), "造林地类型");
            gchildNode3.Tag = pFieldDomainObj233;
            System.Windows.Forms.TreeNode gchildNode4 = new System.Windows.Forms.TreeNode("四沿地");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj234 = new FoundationControlsClsLib.FieldDomainValueItemObj("'5'", gchildNode4.Text, "造林地类型");
            gchildNode4.Tag = pFieldDomainObj234;
            System.Windows.Forms.TreeNode gchildNode5 = new System.Windows.Forms.TreeNode("其他");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj235 = new FoundationControlsClsLib.FieldDomainValueItemObj("'6'", gchildNode5.Text, "造林地类型");
            gchildNode5.Tag = pFieldDomainObj235;
            childNode.Nodes.Add(gchildNode1);
            childNode.Nodes.Add(gchildNode2);
            childNode.Nodes.Add(gchildNode3);
            childNode.Nodes.Add(gchildNode4);
            childNode.Nodes.Add(gchildNode5);
            tempNode.Nodes.Add(childNode);
            childNode = new System.Windows.Forms.TreeNode("封山育林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj24 = new FoundationControlsClsLib.FieldDomainValueItemObj("'2'", childNode.Text, YZL);
            childNode.Tag = pFieldDomainObj24;
            tempNode.Nodes.Add(childNode);
            return tempNode;
        }

        /// <summary>
        /// 重新设置列标题 国重表
        /// </summary>
        public void ResetCreateForestRowHeadColumn3()
        {
            // Same column tree as ResetCreateForestRowHeadColumn2; only the title and the third
            // row field name differ.
            sheetName = "江苏省2012年度国家重点生态工程造林统计表";
            unitStr = "单位:公顷";

            //行标题
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("造林方式");
            m_RowFieldStrLis.Add("工程类型");
            //列标题
            System.Windows.Forms.TreeNode tempNode = new System.Windows.Forms.TreeNode("合计");
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("江河湖海");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj11 = new FoundationControlsClsLib.FieldDomainValueItemObj("'1'", tempNode.Text, "工程类别");
            pFieldDomainObj11.FilterStr = "(" + pFieldDomainObj11.FieldName + "='11' OR " + pFieldDomainObj11.FieldName + "='12' OR " + pFieldDomainObj11.FieldName + "='13')";
            tempNode.Tag = pFieldDomainObj11;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("绿色通道");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj12 = new FoundationControlsClsLib.FieldDomainValueItemObj("'2'", tempNode.Text, "工程类别");
            pFieldDomainObj12.FilterStr = "(" + pFieldDomainObj12.FieldName + "='21' OR " + pFieldDomainObj12.FieldName + "='22' OR " + pFieldDomainObj12.FieldName + "='23')";
            tempNode.Tag = pFieldDomainObj12;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("丘陵岗地森\r\n林植被恢复");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj13 = new FoundationControlsClsLib.FieldDomainValueItemObj("'3'", tempNode.Text.Replace("\r\n", ""), "工程类别");
            pFieldDomainObj13.FilterStr = "(" + pFieldDomainObj13.FieldName + "='31' OR " + pFieldDomainObj13.FieldName + "='32' OR " + pFieldDomainObj13.FieldName + "='33')";
            tempNode.Tag = pFieldDomainObj13;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("城郊森林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj14 = new FoundationControlsClsLib.FieldDomainValueItemObj("'4'", tempNode.Text, "工程类别");
            pFieldDomainObj14.FilterStr = "(" + pFieldDomainObj14.FieldName + "='41' OR " + pFieldDomainObj14.FieldName + "='42' OR " + pFieldDomainObj14.FieldName + "='43')";
            tempNode.Tag = pFieldDomainObj14;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("杨树产业基地林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj15 = new FoundationControlsClsLib.FieldDomainValueItemObj("'5'", tempNode.Text, "工程类别");
            pFieldDomainObj15.FilterStr = "(" + pFieldDomainObj15.FieldName + "='51' OR " + pFieldDomainObj15.FieldName + "='52')";
            tempNode.Tag = pFieldDomainObj15;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("优势特色经济林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj16 = new FoundationControlsClsLib.FieldDomainValueItemObj("'60'", tempNode.Text, "工程类别");
            tempNode.Tag = pFieldDomainObj16;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("竹产业基地林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj17 = new FoundationControlsClsLib.FieldDomainValueItemObj("'70'", tempNode.Text, "工程类别");
            tempNode.Tag = pFieldDomainObj17;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
            tempNode = new System.Windows.Forms.TreeNode("其他");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj18 = new FoundationControlsClsLib.FieldDomainValueItemObj("'80'", tempNode.Text, "工程类别");
            tempNode.Tag = pFieldDomainObj18;
            m_ColumHeadTreeNode.Nodes.Add(tempNode);
        }
        /// <summary>
        /// 重新设置行标题 国重表
        /// </summary>
        /// <param name="reportUnitName"></param>
        /// <returns></returns>
        public System.Windows.Forms.TreeNode ResetCreateForestRowTree3(string reportUnitName)
        {
            System.Windows.Forms.TreeNode tempNode = new System.Windows.Forms.TreeNode(reportUnitName);
            System.Windows.Forms.TreeNode childNode = new System.Windows.Forms.TreeNode("人工造林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj23 = new FoundationControlsClsLib.FieldDomainValueItemObj("'1'", childNode.Text, YZL);
            childNode.Tag = pFieldDomainObj23;
            // Each of the two OR filters here takes one code from each of the first four column
            // groups, e.g. '11' from the 江河湖海 set, '21' from 绿色通道, '31' from the hills set and
            // '41' from 城郊森林, so these row categories cut across those columns.
            System.Windows.Forms.TreeNode gchildNode1 = new System.Windows.Forms.TreeNode("海防林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj210 = new FoundationControlsClsLib.FieldDomainValueItemObj("'11'", gchildNode1.Text, "工程类别");
            pFieldDomainObj210.FilterStr = "(" + pFieldDomainObj210.FieldName + "='11' OR " + pFieldDomainObj210.FieldName + "='21' OR " + pFieldDomainObj210.FieldName + "='31' OR " + pFieldDomainObj210.FieldName + "='41')";
            gchildNode1.Tag = pFieldDomainObj210;
            System.Windows.Forms.TreeNode gchildNode2 = new System.Windows.Forms.TreeNode("长防林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj211 = new FoundationControlsClsLib.FieldDomainValueItemObj("'12'", gchildNode2.Text, "工程类别");
            pFieldDomainObj211.FilterStr = "(" + pFieldDomainObj211.FieldName + "='12' OR " + pFieldDomainObj211.FieldName + "='22' OR " + pFieldDomainObj211.FieldName + "='32' OR " + pFieldDomainObj211.FieldName + "='42')";
            gchildNode2.Tag = pFieldDomainObj211;
            // No FilterStr is set; its single value '51' is also one of the two codes in the
            // 杨树产业基地林 column filter.
            System.Windows.Forms.TreeNode gchildNode3 = new System.Windows.Forms.TreeNode("速丰林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj212 = new FoundationControlsClsLib.FieldDomainValueItemObj("'51'", gchildNode3.Text, "工程类别");
            gchildNode3.Tag = pFieldDomainObj212;
            childNode.Nodes.Add(gchildNode1);
            childNode.Nodes.Add(gchildNode2);
            childNode.Nodes.Add(gchildNode3);
            tempNode.Nodes.Add(childNode);
            // 封山育林 repeats the first two groups with new tag objects but has no 速丰林 row.
            childNode = new System.Windows.Forms.TreeNode("封山育林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj24 = new FoundationControlsClsLib.FieldDomainValueItemObj("'2'", childNode.Text, YZL);
            childNode.Tag = pFieldDomainObj24;
            gchildNode1 = new System.Windows.Forms.TreeNode("海防林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj213 = new FoundationControlsClsLib.FieldDomainValueItemObj("'11'", gchildNode1.Text, "工程类别");
            pFieldDomainObj213.FilterStr = "(" + pFieldDomainObj213.FieldName + "='11' OR " + pFieldDomainObj213.FieldName + "='21' OR " + pFieldDomainObj213.FieldName + "='31' OR " + pFieldDomainObj213.FieldName + "='41')";
            gchildNode1.Tag = pFieldDomainObj213;
            gchildNode2 = new System.Windows.Forms.TreeNode("长防林");
            FoundationControlsClsLib.FieldDomainValueItemObj pFieldDomainObj214 = new FoundationControlsClsLib.FieldDomainValueItemObj("'12'", gchildNode2.Text, "工程类别");
            pFieldDomainObj214.FilterStr = "(" + pFieldDomainObj214.FieldName + "='12' OR " + pFieldDomainObj214.FieldName + "='22' OR " + pFieldDomainObj214.FieldName + "='32' OR " + pFieldDomainObj214.FieldName + "='42')";
            gchildNode2.Tag = pFieldDomainObj214;
            childNode.Nodes.Add(gchildNode1);
            childNode.Nodes.Add(gchildNode2);
            tempNode.Nodes.Add(childNode);
            return tempNode;
        }
    }
}
