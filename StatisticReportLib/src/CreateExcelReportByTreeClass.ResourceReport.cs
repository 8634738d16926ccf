/*
 * Builds one forest-resource statistics report as an .xls file at pathSLZY, using rowHeadTypeSLZY
 * to choose which row and column header layout to use. CreatSLZYReportTable fills a working
 * DataTable. The rows come from the checked unit and table nodes of m_OperaTableTree, and the
 * value columns are the leaves of the m_ColumHeadTreeNode header tree. For each unit it builds a
 * row-header tree and its row filters, then passes them to ExportReportValueToDataTable, which
 * moves the rowIndx and colIndx fields along as it writes. Afterwards the helper row and column
 * are removed along with the rows that exceeded the limit, and NPOIDataGridviewShowToExcel copies
 * the table into an NPOI sheet. NPOIExportExcel then writes the column header into that same
 * sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using System.IO;
using System.Data;
using ESRI.ArcGIS.Carto;
using FoundationControlsClsLib;
using System.Windows.Forms;
namespace StatisticReportLib
{
    public partial class CreateExcelReportByTreeClass
    {
        /// <summary>
        /// Builds the whole report in one pass: choose the header layout, size the DataTable, fill
        /// it unit by unit, trim it, then write the workbook. It relies on instance fields set
        /// beforehand (pathSLZY, rowHeadTypeSLZY, m_ColumHeadTreeNode, m_OperaTableTree,
        /// m_RowFieldStrLis, m_ProgresCtrlCls) and leaves rowIndx, colIndx and the header trees
        /// changed.
        /// </summary>
        private void CreatSLZYReportTable()
        {
            // Reset for each report so that only the first unit processed below writes its name
            // into cell [2][1].
            hasWriUnitName = false;//报表内容起始位置，是否已经写入单位名称固定项
            m_ExcelFullPath = pathSLZY;
            // Used only by report types 18 and 19. It limits the records to 地类 codes that compare
            // between '110' and '114' as strings, with both ends excluded.
            string addOtherFilter="地类>'110' And 地类<'114'";
            switch (rowHeadTypeSLZY)
            {
                case RTableRowHeadType.SourceReTable1:
                    this.ResetForestSourceRowHeadColumn1();
                  break;
                case RTableRowHeadType.SourceReTable2:
                  this.ResetForestSourceRowHeadColumn2();
                  break;
                case RTableRowHeadType.SourceReTable3:
                  this.ResetForestSourceRowHeadColumn3();
                  break;
                case RTableRowHeadType.SourceReTable4:
                  this.ResetForestSourceRowHeadColumn4();
                  break;
                case RTableRowHeadType.SourceReTable5:
                  this.ResetForestSourceRowHeadColumn5();
                  break;
                case RTableRowHeadType.SourceReTable6:
                  this.ResetForestSourceRowHeadColumn6();
                  break;
                case RTableRowHeadType.SourceReTable7:
                  this.ResetForestSourceRowHeadColumn7();
                  break;
                case RTableRowHeadType.SourceReTable11:
                  this.ResetForestSourceRowHeadColumn11();
                  break;
                case RTableRowHeadType.SourceReTable12:
                  this.ResetForestSourceRowHeadColumn12();
                  break;
                case RTableRowHeadType.SourceReTable14:
                  this.ResetForestSourceRowHeadColumn14();
                  break;
                case RTableRowHeadType.SourceReTable18:
                    this.ResetForestSourceRowHeadColumn18();
                    // The clause is added to whatever m_finalAddOtherFilter already holds, with "
                    // And " between them when it is not empty. For example, an existing "A='1'"
                    // becomes "A='1' And 地类>'110' And 地类<'114'".
                    if (m_finalAddOtherFilter != string.Empty)
                        m_finalAddOtherFilter += " And ";
                    m_finalAddOtherFilter += addOtherFilter;
                  break;
                case RTableRowHeadType.SourceReTable19:
                    this.ResetForestSourceRowHeadColumn19();
                    if (m_finalAddOtherFilter != string.Empty)
                        m_finalAddOtherFilter += " And ";
                    m_finalAddOtherFilter += addOtherFilter;
                  break;
                case RTableRowHeadType.GongYiReTable1:
                  this.ResetGongYiLinRowHeadColumn1();
                  break;
                case RTableRowHeadType.GongYiReTable21:
                  this.ResetGongYiLinRowHeadColumn21();
                  break;
                case RTableRowHeadType.GongYiReTable22:
                  this.ResetGongYiLinRowHeadColumn22();
                  break;
                case RTableRowHeadType.GongYiReTable3:
                  this.ResetGongYiLinRowHeadColumn3();
                  break;
                case RTableRowHeadType.GongYiReTable4:
                  this.ResetGongYiLinRowHeadColumn4();
                  break;
                case RTableRowHeadType.GongYiReTable5:
                  this.ResetGongYiLinRowHeadColumn5();
                  break;
            }
            string pathFileName = m_ExcelFullPath;//保存的完整路径

            // New helper objects for each report. pExcelProcess is used again at the end to write
            // the column header.
            pExcelProcess = new ExcelProcess();
            pGetFeatAndSum = new GetFeatAndSum();
            TreeNodesInfoExtractClass nodesInfo = new TreeNodesInfoExtractClass();
            // Walks the column header tree. nodeArrList ends up holding the leaf nodes, and each
            // leaf becomes one numeric column.
            nodesInfo.BrowserNodes(m_ColumHeadTreeNode);
            // maxlevel is counted from zero, so a header tree two levels deep gives Levelcount 3
            // header rows.
            int Levelcount = nodesInfo.maxlevel+ 1;//表头的标题行数
            List<TreeNode> nodesInfoLis = nodesInfo.nodeArrList;//解析表头，得到列表头树叶节点列表
            // Builds the column sum index structures from the leaf list before any values are
            // written.
            SetColumnSumIndxStructLis(nodesInfoLis);     

            pDataTable = new DataTable();//表列名 
            //excel先插入经营类型列，原datatable中不设置经营类型列
            for (int i = 0; i <= m_RowFieldStrLis.Count; i++)
            {
                // Columns "0" up to m_RowFieldStrLis.Count are text columns. With two row fields
                // that gives "0", "1" and "2". Column "0" is removed later, and the writer tells
                // text from numeric columns by this DataType.
                pDataTable.Columns.Add(i.ToString(), Type.GetType("System.String"));//循环生成列名
            }
            for (int i = m_RowFieldStrLis.Count + 1; i < nodesInfoLis.Count + m_RowFieldStrLis.Count + 1; i++)
            {
                // One Double column for each column header leaf, numbered on from the text
                // columns. With two row fields and five leaves that gives "3" to "7".
                pDataTable.Columns.Add(i.ToString(), Type.GetType("System.Double"));//循环生成列名
            }
            // The rows are created up front so that values can be written by index. Rows that are
            // never used are deleted at the end by the trailing cleanup loop.
            for (int i = 0; i < 100; i++)//初始化100行，修改值为实值
            {
                DataRow pRow = pDataTable.NewRow();
                pDataTable.Rows.Add(pRow);
            }

            //excel空出的行列单元格
            rowIndx = Levelcount + 2;
            // colIndx is set afresh for each report, so the first value column does not depend on
            // an earlier report built with this instance.
            colIndx = m_RowFieldStrLis.Count + 1;
            // Saved start of the value columns. Every unit and table below resets colIndx to this
            // value, so each export writes into the same columns.
            int ColStoreIndx = colIndx;

            // Row indexes counted before row 0 is removed. ExportReportValueToDataTable adds to
            // this list, and it is shared by every unit in this report.
            List<int> exceedRow = new List<int>();//记录超限额的行，用于删除，每张报表生成一次定义一个List
            List<ITable> ITableLis = new List<ITable>();//一个对象节点下，可能包含多个对象表，集中起来一次处理
            List<TreeNode> RowTreeNodeLis = new List<TreeNode>();//将行构建成树结构，以节点表示

            int TableCount = 0;
            TreeNode ResultRowTree = null;
            m_ProgresCtrlCls.UpdatePerStepProgress();
            // When the root itself is checked, its totals block is written first, before any child
            // units.
            if (m_OperaTableTree.Checked)//有对象表被选中
            {
                foreach (TreeNode pNode in m_OperaTableTree.Nodes)//得到被选中的对象表
                {
                    foreach (TreeNode pSubNode in pNode.Nodes)
                    {
                        // Table nodes sit two levels under the root. Only tags that are ITable are
                        // collected, so other tags are skipped.
                        ITable pTable = pSubNode.Tag as ITable;
                        if (pTable != null)
                            ITableLis.Add(pTable);
                    }
                    
                }
                // A root with no children carries its table directly in its own Tag.
                if (m_OperaTableTree.Nodes.Count == 0)
                {
                    ITable pTable = m_OperaTableTree.Tag as ITable;
                    ITableLis.Add(pTable);
                }
                // Each report type builds its row-header tree for the given tables, passing an
                // empty extra filter and the root's text as the label.
                switch (rowHeadTypeSLZY)
                {
                    case RTableRowHeadType.SourceReTable1:
                        ResultRowTree = ResetForestSourceRowTree1(ITableLis,string.Empty,m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable2:
                        ResultRowTree = ResetForestSourceRowTree2(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable3:
                        ResultRowTree = ResetForestSourceRowTree3(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable4:
                        ResultRowTree = ResetForestSourceRowTree4(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable5:
                        ResultRowTree = ResetForestSourceRowTree5(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable6:
                        ResultRowTree = ResetForestSourceRowTree6(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable7:
                        ResultRowTree = ResetForestSourceRowTree7(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable11:
                        ResultRowTree = ResetForestSourceRowTree11(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable12:
                        ResultRowTree = ResetForestSourceRowTree12(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable14:
                        ResultRowTree = ResetForestSourceRowTree14(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable18:
                        ResultRowTree = ResetForestSourceRowTree18(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.SourceReTable19:
                        ResultRowTree = ResetForestSourceRowTree19(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.GongYiReTable1:
                        ResultRowTree = ResetGongYiLinRowTree1(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.GongYiReTable21:
                        ResultRowTree = ResetGongYiLinRowTree21(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.GongYiReTable22:
                        ResultRowTree = ResetGongYiLinRowTree22(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.GongYiReTable3:
                        ResultRowTree = ResetGongYiLinRowTree3(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.GongYiReTable4:
                        ResultRowTree = ResetGongYiLinRowTree4(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                    case RTableRowHeadType.GongYiReTable5:
                        ResultRowTree = ResetGongYiLinRowTree5(ITableLis, string.Empty, m_OperaTableTree.Text);
                        break;
                }
                // m_RowHeaderTreeNode gets the new tree as a child. The flattening below works on
                // this node.
                m_RowHeaderTreeNode.Nodes.Add(ResultRowTree);
                //得到所有的叶子节点
                nodesInfo = new TreeNodesInfoExtractClass();
                // Collects every node of the row header tree, not only the leaves. This full list
                // is what the filter builder and the exporter are given.
                nodesInfo.AddAllNodeToArray(m_RowHeaderTreeNode);
                RowTreeNodeLis = nodesInfo.nodeArrList;//所有节点
                //遍历所有行表头的叶子节点，得到行表头的过滤条件
                List<string> filterStrLis = SingelTableRowNodeFinalFilter(RowTreeNodeLis,Levelcount,m_finalAddOtherFilter);
                if (hasWriUnitName == false)
                {
                    hasWriUnitName = true;
                    // Row 2, column 1 becomes row 1, column 0 once row 0 and column 0 are removed
                    // near the end.
                    pDataTable.Rows[2][1] = m_OperaTableTree.Text;//写入单位名称
                }
                TableCount = ITableLis.Count;
                // All tables of the root are written into the same block. Only the last call gets
                // true, as its isLast argument.
                for (int i = 0; i < TableCount; i++)
                {
                    ITable pTable = ITableLis[i];
                    // Each table of the root starts writing at the first row below the header
                    // area, Levelcount + 2.
                    rowIndx = 2 + Levelcount;//每个对象表，都写入在首格
                    colIndx = ColStoreIndx;
                    ExportReportValueToDataTable(pTable, filterStrLis, RowTreeNodeLis, nodesInfoLis, (i == TableCount - 1), ref exceedRow);
                }               
            }
            //有子节点时，逐个处理被选中的子节点
            if (m_OperaTableTree.Nodes.Count != 0)
            {
                // Each child of the root is a unit. A checked unit gets its own block, and its
                // table children are then checked one by one.
                foreach (TreeNode pNode in m_OperaTableTree.Nodes)//得到被选中的子节点
                {
                    if (pNode.Checked)
                    {
                        // Takes rowIndx as the field holds it at this point. Every table of this
                        // unit starts writing at that same row.
                        int RowIndx = rowIndx;//每个对象表，都写入在首格
                        // The list is reused, so tables from the previous unit must be dropped
                        // before this unit's tables are collected.
                        ITableLis.Clear();
                        foreach (TreeNode pSubNode in pNode.Nodes)
                        {
                            ITable pTable = pSubNode.Tag as ITable;
                            if (pTable != null)
                                ITableLis.Add(pTable);

                        }
                        // Cleared first so that the flattening below sees only this unit's tree
                        // and not the trees built earlier.
                        m_RowHeaderTreeNode.Nodes.Clear();
                        switch (rowHeadTypeSLZY)
                        {
                            case RTableRowHeadType.SourceReTable1:
                                ResultRowTree = ResetForestSourceRowTree1(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable2:
                                ResultRowTree = ResetForestSourceRowTree2(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable3:
                                ResultRowTree = ResetForestSourceRowTree3(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable4:
                                ResultRowTree = ResetForestSourceRowTree4(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable5:
                                ResultRowTree = ResetForestSourceRowTree5(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable6:
                                ResultRowTree = ResetForestSourceRowTree6(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable7:
                                ResultRowTree = ResetForestSourceRowTree7(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable11:
                                ResultRowTree = ResetForestSourceRowTree11(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable12:
                                ResultRowTree = ResetForestSourceRowTree12(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable14:
                                ResultRowTree = ResetForestSourceRowTree14(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable18:
                                ResultRowTree = ResetForestSourceRowTree18(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.SourceReTable19:
                                ResultRowTree = ResetForestSourceRowTree19(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.GongYiReTable1:
                                ResultRowTree = ResetGongYiLinRowTree1(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.GongYiReTable21:
                                ResultRowTree = ResetGongYiLinRowTree21(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.GongYiReTable22:
                                ResultRowTree = ResetGongYiLinRowTree22(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.GongYiReTable3:
                                ResultRowTree = ResetGongYiLinRowTree3(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.GongYiReTable4:
                                ResultRowTree = ResetGongYiLinRowTree4(ITableLis, string.Empty, pNode.Text);
                                break;
                            case RTableRowHeadType.GongYiReTable5:
                                ResultRowTree = ResetGongYiLinRowTree5(ITableLis, string.Empty, pNode.Text);
                                break;
                        }
                        m_RowHeaderTreeNode.Nodes.Add(ResultRowTree);
                        //得到所有的叶子节点
                        nodesInfo = new TreeNodesInfoExtractClass();
                        nodesInfo.AddAllNodeToArray(m_RowHeaderTreeNode);
                        RowTreeNodeLis = nodesInfo.nodeArrList;//所有节点
                        //遍历所有行表头的叶子节点，得到行表头的过滤条件
                        List<string> filterStrLis = SingelTableRowNodeFinalFilter(RowTreeNodeLis, Levelcount,m_finalAddOtherFilter);
                        if (hasWriUnitName == false)
                        {
                            hasWriUnitName = true;
                            pDataTable.Rows[2][1] = pNode.Text;//写入单位名称
                        }
                        TableCount = ITableLis.Count;
                        for (int i = 0; i < TableCount; i++)
                        {
                            ITable pTable = ITableLis[i];
                            // Each table of this unit restarts at RowIndx and ColStoreIndx.
                            rowIndx = RowIndx;//每个对象表，都写入在首格
                            colIndx = ColStoreIndx;
                            ExportReportValueToDataTable(pTable, filterStrLis, RowTreeNodeLis, nodesInfoLis, (i == TableCount - 1), ref exceedRow);

                            m_ProgresCtrlCls.UpdatePerStepProgress();
                        }
                    }
                    // Runs once for every child of the root, checked or not, so the progress count
                    // stays tied to the number of child nodes.
                    m_ProgresCtrlCls.UpdatePerStepProgress();
                    
                    #region
                    // Each checked table node under a unit gets its own block, built from that
                    // single table and labelled with the table node's text.
                    foreach (TreeNode pSubNode in pNode.Nodes)//增加一层表节点处理,但不考虑其他关系表的值
                    {
                        if (pSubNode.Checked)
                        {
                            // Holds only this one table. The child-domain rows below reuse this
                            // list.
                            ITableLis.Clear();
                                ITable pTable = pSubNode.Tag as ITable;
                                if (pTable != null)
                                    ITableLis.Add(pTable);

                            m_RowHeaderTreeNode.Nodes.Clear();
                            switch (rowHeadTypeSLZY)
                            {
                                case RTableRowHeadType.SourceReTable1:
                                    ResultRowTree = ResetForestSourceRowTree1(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable2:
                                    ResultRowTree = ResetForestSourceRowTree2(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable3:
                                    ResultRowTree = ResetForestSourceRowTree3(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable4:
                                    ResultRowTree = ResetForestSourceRowTree4(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable5:
                                    ResultRowTree = ResetForestSourceRowTree5(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable6:
                                    ResultRowTree = ResetForestSourceRowTree6(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable7:
                                    ResultRowTree = ResetForestSourceRowTree7(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable11:
                                    ResultRowTree = ResetForestSourceRowTree11(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable12:
                                    ResultRowTree = ResetForestSourceRowTree12(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable14:
                                    ResultRowTree = ResetForestSourceRowTree14(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable18:
                                    ResultRowTree = ResetForestSourceRowTree18(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.SourceReTable19:
                                    ResultRowTree = ResetForestSourceRowTree19(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.GongYiReTable1:
                                    ResultRowTree = ResetGongYiLinRowTree1(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.GongYiReTable21:
                                    ResultRowTree = ResetGongYiLinRowTree21(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.GongYiReTable22:
                                    ResultRowTree = ResetGongYiLinRowTree22(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.GongYiReTable3:
                                    ResultRowTree = ResetGongYiLinRowTree3(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.GongYiReTable4:
                                    ResultRowTree = ResetGongYiLinRowTree4(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                                case RTableRowHeadType.GongYiReTable5:
                                    ResultRowTree = ResetGongYiLinRowTree5(ITableLis, string.Empty, pSubNode.Text);
                                    break;
                            }
                            m_RowHeaderTreeNode.Nodes.Add(ResultRowTree);
                            //得到所有的叶子节点
                            nodesInfo = new TreeNodesInfoExtractClass();
                            nodesInfo.AddAllNodeToArray(m_RowHeaderTreeNode);
                            RowTreeNodeLis = nodesInfo.nodeArrList;//所有节点
                            //遍历所有行表头的叶子节点，得到行表头的过滤条件
                            List<string> filterStrLis = SingelTableRowNodeFinalFilter(RowTreeNodeLis, Levelcount,m_finalAddOtherFilter);
                            // Resets the column start. rowIndx is left as the previous export left
                            // it, so this block follows on from that row.
                            colIndx = ColStoreIndx;
                            if (hasWriUnitName == false)
                            {
                                hasWriUnitName = true;
                                pDataTable.Rows[2][1] = pSubNode.Text;//写入单位名称
                            }
                            // Passes true as isLast because the list holds a single table.
                            ExportReportValueToDataTable(pTable, filterStrLis, RowTreeNodeLis, nodesInfoLis, true, ref exceedRow);

                            m_ProgresCtrlCls.UpdatePerStepProgress();

                            //处理子类列表树，不考虑多个表的情况，children表
                            foreach (TreeNode pChildNode in pSubNode.Nodes)
                            {
                                // A child of a table node can carry a domain value object. Its
                                // FilterStr restricts this block to the records of that value.
                                FieldDomainValueItemObj pChildDomainObj = pChildNode.Tag as FieldDomainValueItemObj;
                                string extraFilter = string.Empty;
                                if (pChildDomainObj != null)
                                    extraFilter = pChildDomainObj.FilterStr;
                                m_RowHeaderTreeNode.Nodes.Clear();
                                switch (rowHeadTypeSLZY)
                                {
                                    case RTableRowHeadType.SourceReTable1:
                                        // The raw extraFilter goes to the row-tree builder, and
                                        // its label is the domain object's ToString().
                                        ResultRowTree = ResetForestSourceRowTree1(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable2:
                                        ResultRowTree = ResetForestSourceRowTree2(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable3:
                                        ResultRowTree = ResetForestSourceRowTree3(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable4:
                                        ResultRowTree = ResetForestSourceRowTree4(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable5:
                                        ResultRowTree = ResetForestSourceRowTree5(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable6:
                                        ResultRowTree = ResetForestSourceRowTree6(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable7:
                                        ResultRowTree = ResetForestSourceRowTree7(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable11:
                                        ResultRowTree = ResetForestSourceRowTree11(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable12:
                                        ResultRowTree = ResetForestSourceRowTree12(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable14:
                                        ResultRowTree = ResetForestSourceRowTree14(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable18:
                                        ResultRowTree = ResetForestSourceRowTree18(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.SourceReTable19:
                                        ResultRowTree = ResetForestSourceRowTree19(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.GongYiReTable1:
                                        ResultRowTree = ResetGongYiLinRowTree1(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.GongYiReTable21:
                                        ResultRowTree = ResetGongYiLinRowTree21(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.GongYiReTable22:
                                        ResultRowTree = ResetGongYiLinRowTree22(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.GongYiReTable3:
                                        ResultRowTree = ResetGongYiLinRowTree3(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.GongYiReTable4:
                                        ResultRowTree = ResetGongYiLinRowTree4(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                    case RTableRowHeadType.GongYiReTable5:
                                        ResultRowTree = ResetGongYiLinRowTree5(ITableLis, extraFilter, pChildDomainObj.ToString());
                                        break;
                                }
                                m_RowHeaderTreeNode.Nodes.Add(ResultRowTree);
                                //得到所有的叶子节点
                                nodesInfo = new TreeNodesInfoExtractClass();
                                nodesInfo.AddAllNodeToArray(m_RowHeaderTreeNode);
                                RowTreeNodeLis = nodesInfo.nodeArrList;//所有节点
                                //遍历所有行表头的叶子节点，得到行表头的过滤条件
                                if (extraFilter == string.Empty)
                                    extraFilter = m_finalAddOtherFilter;//默认另一关系类型下只有一个对象表
                                else if (m_finalAddOtherFilter != string.Empty)
                                {
                                    // Both parts are put in brackets so that an Or inside either
                                    // one cannot change how the And groups them. For example,
                                    // "X='1'" together with "地类>'110' And 地类<'114'" gives "(X='1')
                                    // And (地类>'110' And 地类<'114')".
                                    extraFilter = "(" + extraFilter + ") And (" + m_finalAddOtherFilter + ")";
                                }
                                // The merged filter is used only for the row filters. When
                                // extraFilter is empty, m_finalAddOtherFilter is used as it
                                // stands.
                                List<string> childFilterStrLis = SingelTableRowNodeFinalFilter(RowTreeNodeLis, Levelcount, extraFilter);
                                colIndx = ColStoreIndx;
                                if (hasWriUnitName == false)
                                {
                                    hasWriUnitName = true;
                                    // Here the name written is the text of the new row tree, not
                                    // the text of the child node.
                                    pDataTable.Rows[2][1] = ResultRowTree.Text;//写入单位名称
                                }
                                // Uses the same table as the parent table block, narrowed only by
                                // the merged filter.
                                ExportReportValueToDataTable(pTable, childFilterStrLis, RowTreeNodeLis, nodesInfoLis, true, ref exceedRow);

                                m_ProgresCtrlCls.UpdatePerStepProgress();
                            }
                        }
                    }
                    #endregion
                }
            }
            // Every row is still in the Added state, so Delete() takes row 0 out at once. Each
            // later row moves up one place.
            pDataTable.Rows[0].Delete();
            // After this the text columns are columns 0 to Count-1, and the first value column is
            // at ColStoreIndx - 1.
            pDataTable.Columns.RemoveAt(0);//删除第一列
            //报表的删除方式是记录行数，从后往前开始遍历
            for (int i = exceedRow.Count - 1; i >= 0; i--)
            {
                // Takes away one because row 0 has already been removed. For example, a stored
                // index of 12 now points to row 11.
                int rowIndex = exceedRow[i] - 1;
                // Working from the last entry down means each removal only moves rows below it.
                // Earlier entries stay correct as long as they were recorded in increasing order.
                pDataTable.Rows[rowIndex].Delete();
            }
            // Deleted from the end, so every surplus row goes. The first blank row after the data
            // stays as the last row, which NPOIDataGridviewShowToExcel does not write.
            for (int i = pDataTable.Rows.Count - 1; i >= rowIndx - exceedRow.Count; i--)//删除最后多余的行
            {
                // Worked example: 100 rows, a final rowIndx of 20 and 3 removed rows. That leaves
                // 96 rows, indexes 0 to 95. The loop removes 95 down to 17 and keeps row 16 as the
                // last row. Row 16 is the first blank row (old index 20, less the header row and
                // the 3 removed rows).
                pDataTable.Rows[i].Delete();
            }
            m_ProgresCtrlCls.UpdatePerStepProgress();
            // HSSF produces the older binary .xls format. The sheet name is fixed, while sheetName
            // is used only by the header writer.
            NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            NPOI.HSSF.UserModel.HSSFSheet _Worksheet = workbook.CreateSheet("江苏林业报表") as NPOI.HSSF.UserModel.HSSFSheet;

            // FileMode.Create replaces any existing file at this path. The stream stays open until
            // the workbook has been written.
            System.IO.FileStream file = new System.IO.FileStream(pathFileName, FileMode.Create);
            // Value cells start at row Levelcount + 1 and column Count. Both are one lower than
            // the DataTable positions used while filling, because of the row and column removed
            // above.
            this.NPOIDataGridviewShowToExcel(pDataTable, pathFileName, RowTreeNodeLis, nodesInfoLis, 2 + Levelcount - 1, ColStoreIndx - 1, ref _Worksheet);
            // Writes the column header rows, using the header tree, the unit text and the row
            // field names.
            pExcelProcess.NPOIExportExcel(m_ColumHeadTreeNode.Nodes, sheetName, unitStr, Levelcount, m_RowFieldStrLis, ref _Worksheet);
            // Sizes every column that remains in the DataTable.
            AutoSizeColumn(pDataTable.Columns.Count,ref _Worksheet);
            workbook.Write(file);
            file.Close();

            m_ProgresCtrlCls.EndMoniter();
            // Forces a collection after the large table and workbook are released.
            System.GC.Collect();
        }

        /// <summary>
        /// Copies the DataTable into the sheet one cell at a time, then gives the value area number
        /// formats. Rows and columns map directly to sheet rows and columns. pathFileName and
        /// rowAllTreeNodeLis are not read here.
        /// </summary>
        public void NPOIDataGridviewShowToExcel(DataTable dgv, string pathFileName, List<TreeNode> rowAllTreeNodeLis, List<TreeNode>  colEndTreeNodeLis, int storeRowInx, int storeColInx, ref NPOI.HSSF.UserModel.HSSFSheet _Worksheet)
        {
            // An empty table leaves the sheet untouched, so the caller still gets a sheet with no
            // rows.
            if (dgv.Rows.Count == 0)
                return;
            // Both cell styles share this one font, SimSun at 11 points.
            NPOI.HSSF.UserModel.HSSFFont myFont = (_Worksheet.Workbook.CreateFont() as NPOI.HSSF.UserModel.HSSFFont);
            myFont.FontName = "宋体";
            myFont.FontHeightInPoints= 11;

            NPOI.HSSF.UserModel.HSSFCellStyle Style = (_Worksheet.Workbook.CreateCellStyle() as NPOI.HSSF.UserModel.HSSFCellStyle);
            Style.SetFont(myFont);
            Style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            Style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            string dgvStr = string.Empty;
            double dgvDouble = 0;
            // Stops one row short, so the blank row kept by the caller's cleanup is never written.
            for (int i = 0; i < dgv.Rows.Count - 1; i++)
            {
                NPOI.SS.UserModel.IRow rowAct = _Worksheet.CreateRow(i);
                for (int j = 0; j < dgv.Columns.Count; j++)
                {


                    // Text columns, meaning the row labels and unit name, get the centred style
                    // here. Numeric cells get their style in the second pass.
                    if (dgv.Columns[j].DataType == typeof(string))
                    {
                        (rowAct as NPOI.SS.UserModel.IRow).CreateCell(j).SetCellValue(dgv.Rows[i][j].ToString());
                        ((rowAct as NPOI.SS.UserModel.IRow).GetCell(j)).CellStyle = Style;
                    }

                    //需要设置单元类型的
                    else
                    {
                        dgvStr = dgv.Rows[i][j].ToString();
                        // Empty or DBNull values still get a cell created, as an empty text cell.
                        // That matters because the second pass calls GetCell on every value
                        // position.
                        if (dgvStr == "" || dgvStr == string.Empty)
                        {
                            (rowAct as NPOI.SS.UserModel.IRow).CreateCell(j).SetCellValue(dgvStr);
                            continue;
                        }

                        else
                        {
                            // The string came from double.ToString in the same culture, so parsing
                            // it back gives the number stored in the DataTable.
                            dgvDouble = double.Parse(dgvStr);
                            (rowAct as NPOI.SS.UserModel.IRow).CreateCell(j).SetCellValue(dgvDouble);
                        }
                    }
                }
            }
            // Two styles that differ only in number format, one with one decimal place and one
            // with four.
            NPOI.SS.UserModel.IDataFormat format = _Worksheet.Workbook.CreateDataFormat();
            NPOI.SS.UserModel.ICellStyle styleD1 = _Worksheet.Workbook.CreateCellStyle();
            styleD1.SetFont(myFont);
            styleD1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            styleD1.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center; 

            NPOI.SS.UserModel.ICellStyle styleD2 = _Worksheet.Workbook.CreateCellStyle();
            styleD2.SetFont(myFont);
            styleD2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            styleD2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            styleD1.DataFormat = format.GetFormat("0.0");
            styleD2.DataFormat = format.GetFormat("0.0000");
            // Covers rows storeRowInx up to Rows.Count - 2, the same last row the first loop
            // wrote. For example, 20 rows with storeRowInx 4 styles sheet rows 4 to 18.
            for (int i = 0; i < dgv.Rows.Count - storeRowInx - 1; i++)
            {
                for (int j = 0; j < colEndTreeNodeLis.Count; j++)
                {
                    TreeNode pTreeNode = colEndTreeNodeLis[j];
                    // With storeColInx at the first value column, j walks exactly over the value
                    // columns, one for each column header leaf.
                    NPOI.SS.UserModel.ICell rowRange = _Worksheet.GetRow(storeRowInx + i).GetCell(storeColInx + j);
                    // Columns whose header leaf is titled 蓄积 show one decimal place. Every other
                    // value column shows four.
                    if (pTreeNode.Text == "蓄积")
                    {
                        rowRange.CellStyle = styleD1;
                    }
                    else
                        rowRange.CellStyle = styleD2;
                }
            }
        }
    }
}
