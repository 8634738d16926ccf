/*
 * Builds the header and row trees for three fixed forest statistics sheets, and turns row-tree
 * nodes into where clauses for querying. Each ResetForestSourceRowHeadColumn method sets the sheet
 * title and unit, appends row-label text to m_RowFieldStrLis and attaches a column header tree to
 * m_ColumHeadTreeNode. Each matching ResetForestSourceRowTree method returns a row tree whose root
 * is a region label. Its children are either distinct field values queried through
 * ExpandRowFilterByFieldNode and getUniquVal, or, for the third layout, a fixed tree. The
 * SingelTableRowNodeFinalFilter overloads then walk each node's ancestors and join the FilterStr
 * of every tagged FieldDomainValueItemObj into one clause, optionally dropping rows that match
 * nothing in a reference table.
 */
using System;
using System.Collections.Generic;
using NPOI;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;

namespace StatisticReportLib
{
    public partial class CreateExcelReportByTreeClass
    {
        /// <summary>
        /// 通过所有的行标题节点列表，返回最终的行过滤规则
        /// </summary>
        /// <param name="rowAllNodeLis">所有的行标题节点列表</param>
        /// <param name="colMaxLevInt">最大的表头列深级别</param>
        /// <param name="removeNoValueRow">是否删除空统计行</param>
        /// <param name="refTable">参考表（用于删除空统计行的匹配条件判断表）</param>
        /// <param name="otherFilterStr">其他过滤条件</param>
        /// <returns>过滤规则字符串列表</returns>
        private List<string> SingelTableRowNodeFinalFilter(List<TreeNode> rowAllNodeLis, int colMaxLevInt, bool removeNoValueRow, ITable refTable, string otherFilterStr)
        {
            // Holds one clause per kept node, in the order of rowAllNodeLis, so after the removals
            // below entry i still belongs to the i-th remaining node.
            List<string> legalFilterStrLis = new List<string>();
            // Nodes whose clause finds no row are collected here and removed only after the loop,
            // because removing from rowAllNodeLis inside the foreach would invalidate its
            // enumerator and throw.
            List<TreeNode> removeNodeLis = new List<TreeNode>();
            foreach (TreeNode curNode in rowAllNodeLis)
            {
                string overAllFilterStr = string.Empty;
                // mynewParent climbs upward from curNode; the node's own tag is not handled in the
                // loop but appended after it, so it ends up last before otherFilterStr.
                TreeNode mynewParent = curNode;
                FoundationControlsClsLib.FieldDomainValueItemObj curTag = (FoundationControlsClsLib.FieldDomainValueItemObj)curNode.Tag;
                // Counts ancestors visited: at most colMaxLevInt of them contribute, and with
                // colMaxLevInt of 0 or less the loop is skipped and only the node's own tag and
                // otherFilterStr are used.
                int int_CurLevel = 0;
                while (int_CurLevel < colMaxLevInt)
                {
                    TreeNode parentNode = mynewParent.Parent;
                    if (parentNode != null)
                    {
                        FoundationControlsClsLib.FieldDomainValueItemObj obj = (FoundationControlsClsLib.FieldDomainValueItemObj)parentNode.Tag;
                        // Untagged ancestors, such as field or total nodes, add no text, yet they
                        // still use up one of the colMaxLevInt steps.
                        if (obj != null)
                            overAllFilterStr = overAllFilterStr + obj.FilterStr + " And ";
                        mynewParent = parentNode;
                    }
                    else
                    {
                        // Reaching the root forces the counter to colMaxLevInt, and the increment
                        // below then ends the loop at once.
                        int_CurLevel = colMaxLevInt;
                    }
                    int_CurLevel++;
                }
                if (curTag != null)
                    overAllFilterStr += curTag.FilterStr;
                // The joining " And " is added only when both sides have text, so a node with tags
                // but no extra filter ends with its own tag.
                if (overAllFilterStr != string.Empty && otherFilterStr != string.Empty)
                    overAllFilterStr += " And ";
                // When no tag produced any text the clause stays empty, and otherFilterStr is not
                // added on its own.
                if (overAllFilterStr != string.Empty)
                    overAllFilterStr += otherFilterStr;
                if (removeNoValueRow)
                {
                    // Runs the node's clause against refTable only to see whether any first row
                    // exists; the cursor is opened non-recycling.
                    ESRI.ArcGIS.Geodatabase.IQueryFilter myFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
                    myFilter.WhereClause = overAllFilterStr;
                    ESRI.ArcGIS.Geodatabase.ICursor curCursor = refTable.Search(myFilter, false);
                    IRow resultRow=curCursor.NextRow();
                    // No matching row: the node is queued for removal and no clause is stored,
                    // which keeps the returned list aligned with the nodes that remain.
                    if (resultRow == null)
                        removeNodeLis.Add(curNode);
                    else
                        legalFilterStrLis.Add(overAllFilterStr);
                    // Any exception from Flush is swallowed so that the cursor release below still
                    // runs for every node.
                    try
                    {
                        curCursor.Flush();
                    }
                    catch(Exception)
                    { }
                    // Releases the COM cursor right away instead of waiting for garbage
                    // collection, so one geodatabase cursor is not left open per row node.
                    if (System.Runtime.InteropServices.Marshal.IsComObject(curCursor)) System.Runtime.InteropServices.Marshal.ReleaseComObject(curCursor);
                }
                else
                    legalFilterStrLis.Add(overAllFilterStr);
            }
            // rowAllNodeLis is changed in place here, so the caller's list loses the empty rows as
            // well as getting the shorter clause list.
            if (removeNoValueRow)
                foreach (TreeNode curRemoveNode in removeNodeLis)
                    rowAllNodeLis.Remove(curRemoveNode);
            // Without removeNoValueRow every node yields one entry, which may be an empty string.
            return legalFilterStrLis;
        }
        /// <summary>
        /// Builds filters like the overload above, without the empty-row check, but from all of the
        /// node's ancestors, however deep the row tree (colMaxLevInt does not limit it). Every
        /// node yields exactly one entry, so entry i belongs to rowAllNodeLis[i], and the list
        /// itself is not changed.
        /// </summary>
        private List<string> SingelTableRowNodeFinalFilter(List<TreeNode> rowAllNodeLis, int colMaxLevInt, string otherFilterStr)
        {
            List<string> legalFilterStrLis = new List<string>();
            foreach (TreeNode curNode in rowAllNodeLis)
            {
                string overAllFilterStr = string.Empty;
                FoundationControlsClsLib.FieldDomainValueItemObj curTag = (FoundationControlsClsLib.FieldDomainValueItemObj)curNode.Tag;
                // Climbs until Parent is null, taking the nearest parent first, as the overload
                // above does.
                for (TreeNode parentNode = curNode.Parent; parentNode != null; parentNode = parentNode.Parent)
                {
                    FoundationControlsClsLib.FieldDomainValueItemObj obj = (FoundationControlsClsLib.FieldDomainValueItemObj)parentNode.Tag;
                    if (obj != null)
                        overAllFilterStr = overAllFilterStr + obj.FilterStr + " And ";
                }
                if (curTag != null)
                    overAllFilterStr += curTag.FilterStr;
                // Same joining rule as the overload above: a node with no tagged text keeps an
                // empty clause even when otherFilterStr is given.
                if (overAllFilterStr != string.Empty && otherFilterStr != string.Empty)
                    overAllFilterStr += " And ";
                if (overAllFilterStr != string.Empty)
                    overAllFilterStr += otherFilterStr;
                legalFilterStrLis.Add(overAllFilterStr);
            }
            return legalFilterStrLis;
        }
        /// <summary>
        /// 递归查询行的枚举值返回树（逐级增加子节点）
        /// </summary>
        /// <param name="parentAddNode">父TreeNode</param>
        /// <param name="fieldNode">查询的行域TreeNode</param>
        /// <param name="itableList">查询的表列表</param>
        /// <param name="subFilter">查询的子过滤字符串</param>
        public void ExpandRowFilterByFieldNode(TreeNode parentAddNode, TreeNode fieldNode, List<ITable> itableList, string subFilter)
        {
            // fieldNode's Text is used as the field name to query; fieldNode itself never appears
            // in the output, only the value nodes made from its results.
            string fieldName = fieldNode.Text;
            // Gets the distinct values of that field across itableList under subFilter; the
            // foreach casts each element, so an element of another type would throw
            // InvalidCastException.
            System.Collections.ArrayList arrLis = getUniquVal.GetFieldDomainValue(itableList, fieldName, subFilter);
            foreach (FoundationControlsClsLib.FieldDomainValueItemObj item in arrLis)
            {
                // The node shows the item's text and keeps the item as Tag, which is what the
                // filter builders read from each ancestor.
                TreeNode valueNode = new TreeNode(item.ToString());
                valueNode.Tag = item;
                // Only the first child of fieldNode is followed, so the fields to nest must form a
                // chain of first children, one field per level.
                TreeNode FirstNode = fieldNode.FirstNode;
                if (FirstNode != null)
                {
                    // The next level keeps every outer restriction: with subFilter "S" and an item
                    // whose FilterStr is "V", the child field is queried under "S And V", and with
                    // an empty subFilter just under "V".
                    string newfilter = string.Empty;
                    if (subFilter != string.Empty && subFilter != string.Empty)
                        newfilter = subFilter + " And ";
                    newfilter += item.FilterStr;
                    // Recurses with the child field node, so valueNode receives one node per
                    // distinct child value found within this value.
                    ExpandRowFilterByFieldNode(valueNode, fieldNode.FirstNode, itableList, newfilter);
                }

                // valueNode is attached after its subtree is built; siblings follow the order of
                // arrLis.
                parentAddNode.Nodes.Add(valueNode);
            }
        }

        /// <summary>
        /// 建立林地保护利用规划例表的表头表尾design ------- 林地表 --（Field0）林地使用权 --（Field1）地类
        /// </summary>
        public void ResetForestSourceRowHeadColumn1()
        {
            // sheetName and unitStr are fields of the class that this call overwrites.
            sheetName = "各类土地面积统计表";
            unitStr = "单位:公顷";
            // Row-level labels are appended to m_RowFieldStrLis without clearing it; the three
            // here line up with the region root and the two queried fields of
            // ResetForestSourceRowTree1.
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林地使用权");
            m_RowFieldStrLis.Add("森林类别");
            // tempObj is reused for every tagged node; each assignment creates a new item, so no
            // two nodes share one Tag.
            FoundationControlsClsLib.FieldDomainValueItemObj tempObj;

            // Tagged nodes carry a 地类 code item; untagged nodes such as 合计, 计 and 小计 carry none,
            // so a filter walk over them adds nothing for that level.
            TreeNode ColumHeadNode_Root = new TreeNode("林地");

            // 合计 is added first, so it is the first child of the root.
            TreeNode ColumHeadNode_Total = new TreeNode("合计");
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_Total);

            TreeNode ColumHeadNode_1 = new TreeNode("有林地");
            TreeNode ColumHeadNode_1_T = new TreeNode("计");
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_T);
            // 乔木林地 is one level deeper than the other groups: its own 小计 child followed by the 纯林
            // and 混交林 coded leaves.
            TreeNode ColumHeadNode_1_1_T = new TreeNode("乔木林地");
            TreeNode ColumHeadNode_1_1_T_T = new TreeNode("小计");
            ColumHeadNode_1_1_T.Nodes.Add(ColumHeadNode_1_1_T_T);
            TreeNode ColumHeadNode_1_1_T_1 = new TreeNode("纯林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'111'", ColumHeadNode_1_1_T_1.Text, "地类");
            ColumHeadNode_1_1_T_1.Tag = tempObj;
            ColumHeadNode_1_1_T.Nodes.Add(ColumHeadNode_1_1_T_1);
            TreeNode ColumHeadNode_1_1_T_2 = new TreeNode("混交林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'112'", ColumHeadNode_1_1_T_2.Text, "地类");
            ColumHeadNode_1_1_T_2.Tag = tempObj;
            ColumHeadNode_1_1_T.Nodes.Add(ColumHeadNode_1_1_T_2);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_1_T);

            // 竹林 is a coded leaf directly under 有林地, next to 乔木林地.
            TreeNode ColumHeadNode_1_1_2 = new TreeNode("竹林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'113'", ColumHeadNode_1_1_2.Text, "地类");
            ColumHeadNode_1_1_2.Tag = tempObj;
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_1_2);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_1);

            // Groups with a single code, like 疏林地, are added as one tagged leaf with no subtotal
            // child.
            TreeNode ColumHeadNode_2 = new TreeNode("疏林地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'120'", ColumHeadNode_2.Text, "地类");
            ColumHeadNode_2.Tag = tempObj;
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_2);

            // Multi-code groups follow one pattern: an untagged 计 child first, then one tagged
            // leaf per code.
            TreeNode ColumHeadNode_3 = new TreeNode("灌木林地");
            TreeNode ColumHeadNode_3_T = new TreeNode("计");
            ColumHeadNode_3.Nodes.Add(ColumHeadNode_3_T);
            TreeNode ColumHeadNode_3_1 = new TreeNode("灌木经济林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'131'", ColumHeadNode_1_1_T_2.Text, "地类");
            ColumHeadNode_3_1.Tag = tempObj;
            ColumHeadNode_3.Nodes.Add(ColumHeadNode_3_1);
            TreeNode ColumHeadNode_3_2 = new TreeNode("其它灌木林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'132'", ColumHeadNode_1_1_T_2.Text, "地类");
            ColumHeadNode_3_2.Tag = tempObj;
            ColumHeadNode_3.Nodes.Add(ColumHeadNode_3_2);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_3);

            TreeNode ColumHeadNode_4 = new TreeNode("未成林地");
            TreeNode ColumHeadNode_4_T = new TreeNode("计");
            ColumHeadNode_4.Nodes.Add(ColumHeadNode_4_T);
            TreeNode ColumHeadNode_4_1 = new TreeNode("未成造林地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'141'", ColumHeadNode_4_1.Text, "地类");
            ColumHeadNode_4_1.Tag = tempObj;
            ColumHeadNode_4.Nodes.Add(ColumHeadNode_4_1);
            TreeNode ColumHeadNode_4_2 = new TreeNode("封育地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'142'", ColumHeadNode_4_2.Text, "地类");
            ColumHeadNode_4_2.Tag = tempObj;
            ColumHeadNode_4.Nodes.Add(ColumHeadNode_4_2);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_4);

            TreeNode ColumHeadNode_5 = new TreeNode("苗圃地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'150'", ColumHeadNode_5.Text, "地类");
            ColumHeadNode_5.Tag = tempObj;
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_5);

            TreeNode ColumHeadNode_6 = new TreeNode("无立木林地");
            TreeNode ColumHeadNode_6_T = new TreeNode("计");
            ColumHeadNode_6.Nodes.Add(ColumHeadNode_6_T);
            TreeNode ColumHeadNode_6_1 = new TreeNode("采伐迹地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'161'", ColumHeadNode_6_1.Text, "地类");
            ColumHeadNode_6_1.Tag = tempObj;
            ColumHeadNode_6.Nodes.Add(ColumHeadNode_6_1);
            TreeNode ColumHeadNode_6_2 = new TreeNode("火烧迹地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'162'", ColumHeadNode_6_2.Text, "地类");
            ColumHeadNode_6_2.Tag = tempObj;
            ColumHeadNode_6.Nodes.Add(ColumHeadNode_6_2);
            TreeNode ColumHeadNode_6_3 = new TreeNode("其它无立木");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'163'", ColumHeadNode_6_3.Text, "地类");
            ColumHeadNode_6_3.Tag = tempObj;
            ColumHeadNode_6.Nodes.Add(ColumHeadNode_6_3);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_6);

            TreeNode ColumHeadNode_7 = new TreeNode("宜林地");
            TreeNode ColumHeadNode_7_T = new TreeNode("计");
            ColumHeadNode_7.Nodes.Add(ColumHeadNode_7_T);
            TreeNode ColumHeadNode_7_1 = new TreeNode("宜林荒地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'171'", ColumHeadNode_7_1.Text, "地类");
            ColumHeadNode_7_1.Tag = tempObj;
            ColumHeadNode_7.Nodes.Add(ColumHeadNode_7_1);
            TreeNode ColumHeadNode_7_2 = new TreeNode("宜林沙荒地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'172'", ColumHeadNode_7_2.Text, "地类");
            ColumHeadNode_7_2.Tag = tempObj;
            ColumHeadNode_7.Nodes.Add(ColumHeadNode_7_2);
            TreeNode ColumHeadNode_7_3 = new TreeNode("其它宜林地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'173'", ColumHeadNode_7_3.Text, "地类");
            ColumHeadNode_7_3.Tag = tempObj;
            ColumHeadNode_7.Nodes.Add(ColumHeadNode_7_3);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_7);

            TreeNode ColumHeadNode_8 = new TreeNode("辅助生产林地");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'180'", ColumHeadNode_8.Text, "地类");
            ColumHeadNode_8.Tag = tempObj;
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_8);

            // The finished tree goes under m_ColumHeadTreeNode as a single top-level node whose
            // root 林地 carries no tag.
            m_ColumHeadTreeNode.Nodes.Add(ColumHeadNode_Root);
        }

        /// <summary>
        /// 建立行域虚拟树（总） 处理表1的查询行域 返回查询行域TreeNode ---- 按林地保护利用规划例表生成多表的行域虚拟树
        /// </summary>
        public TreeNode ResetForestSourceRowTree1(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            // Region label rule: only when inputUnitName is non-empty and exactly one table is
            // given is the label rebuilt from that table; otherwise inputUnitName is kept, minus
            // quotes.
            int sampleIndexInt = -1;
            string regionNameStr = inputUnitName;
            if (regionNameStr != string.Empty && inTableList.Count == 1)
            {
                // The table is read as an IDataset to get its Name for the label.
                regionNameStr = (inTableList[0] as ESRI.ArcGIS.Geodatabase.IDataset).Name;  
                // Cuts the name at its first underscore, so "owner.Area_lb" becomes "owner.Area".
                sampleIndexInt = regionNameStr.IndexOf("_");
                if (sampleIndexInt > -1)
                    regionNameStr = regionNameStr.Remove(sampleIndexInt);
                // Drops everything up to and including the first "."; with no "." IndexOf gives -1
                // and Substring(0) keeps the name unchanged, so "owner.Area" gives "Area".
                regionNameStr = regionNameStr.Substring(regionNameStr.IndexOf(".") + 1);   
                // A non-empty subFilterStr overrides the table name with the text after its first
                // "="; with no "=" the whole filter is kept.
                if (subFilterStr != string.Empty)
                    regionNameStr = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
            }
            // Quotes are stripped last, so a filter "XIAN='0101'" yields the label "0101".
            regionNameStr = regionNameStr.Replace("'", "");

            // The root only shows the label and has no Tag, so it adds nothing to any row filter.
            TreeNode rowRoot = new TreeNode(regionNameStr);


            // 林地使用权 with its first child 森林类别 is a field chain used only as a template for the
            // query; neither node is added to rowRoot.
            TreeNode rowRoot_0 = new TreeNode("林地使用权");
            TreeNode rowRoot_0_0 = new TreeNode("森林类别");
            rowRoot_0.Nodes.Add(rowRoot_0_0);

            // Values of the first field go directly under rowRoot, each holding the 森林类别 values
            // found within it, all under subFilterStr.
            this.ExpandRowFilterByFieldNode(rowRoot, rowRoot_0, inTableList, subFilterStr);

            return rowRoot;
        }

        /// <summary>
        /// 建立林地保护利用规划例表的表头表尾design  ------ 森工表 --（Field0）林木使用权
        /// </summary>
        public void ResetForestSourceRowHeadColumn2()
        {
            // Overwrites the shared sheetName and unitStr fields like the other layouts.
            sheetName = "各类森林、林木面积蓄积统计表";
            unitStr = "单位:公顷";
            // Two labels are appended, matching the region root and the single queried field of
            // ResetForestSourceRowTree2.
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林木使用权");
            FoundationControlsClsLib.FieldDomainValueItemObj tempObj;

            // 有林地 splits its columns into 面积 and 蓄积 leaves, so each tagged group spans two value
            // columns.
            TreeNode ColumHeadNode_Root = new TreeNode("有林地");
            TreeNode ColumHeadNode_Total = new TreeNode("面积合计");
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_Total);

            TreeNode ColumHeadNode_1 = new TreeNode("乔木林地");
            TreeNode ColumHeadNode_1_T = new TreeNode("小计");
            TreeNode ColumHeadNode_1_T_A = new TreeNode("面积");
            ColumHeadNode_1_T.Nodes.Add(ColumHeadNode_1_T_A);
            TreeNode ColumHeadNode_1_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_T.Nodes.Add(ColumHeadNode_1_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_T);
            // 纯林 is tagged and still has 面积 and 蓄积 children, so its code applies to both columns
            // below it.
            TreeNode ColumHeadNode_1_1_T = new TreeNode("纯林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'111'", ColumHeadNode_1_T_B.Text, "地类");
            ColumHeadNode_1_1_T.Tag = tempObj;
            TreeNode ColumHeadNode_1_1_T_A = new TreeNode("面积");
            ColumHeadNode_1_1_T.Nodes.Add(ColumHeadNode_1_1_T_A);
            TreeNode ColumHeadNode_1_1_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_1_T.Nodes.Add(ColumHeadNode_1_1_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_1_T);
            TreeNode ColumHeadNode_1_2_T = new TreeNode("混交林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'112'", ColumHeadNode_1_T_B.Text, "地类");
            ColumHeadNode_1_2_T.Tag = tempObj;
            TreeNode ColumHeadNode_1_2_T_A = new TreeNode("面积");
            ColumHeadNode_1_2_T.Nodes.Add(ColumHeadNode_1_2_T_A);
            TreeNode ColumHeadNode_1_2_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_2_T.Nodes.Add(ColumHeadNode_1_2_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_2_T);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_1);

            TreeNode ColumHeadNode_2 = new TreeNode("竹林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'113'", ColumHeadNode_1_2_T.Text, "地类");
            ColumHeadNode_2.Tag = tempObj;
            TreeNode ColumHeadNode_2_A = new TreeNode("面积");
            ColumHeadNode_2.Nodes.Add(ColumHeadNode_2_A);
            // 竹林 uses 株数 in place of 蓄积 for its second column.
            TreeNode ColumHeadNode_2_B = new TreeNode("株数");
            ColumHeadNode_2.Nodes.Add(ColumHeadNode_2_B);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_2);

            // 有林地 is attached first; 疏林 below is added as a separate top-level sibling after it,
            // not as a child.
            m_ColumHeadTreeNode.Nodes.Add(ColumHeadNode_Root);

            TreeNode ColumHeadNode_3 = new TreeNode("疏林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'120'", ColumHeadNode_2.Text, "地类");
            ColumHeadNode_3.Tag = tempObj;
            TreeNode ColumHeadNode_3_A = new TreeNode("面积");
            ColumHeadNode_3.Nodes.Add(ColumHeadNode_3_A);
            TreeNode ColumHeadNode_3_B = new TreeNode("蓄积");
            ColumHeadNode_3.Nodes.Add(ColumHeadNode_3_B);
            m_ColumHeadTreeNode.Nodes.Add(ColumHeadNode_3);
        }

        /// <summary>
        /// 建立行域虚拟树（总） 处理表2的查询行域 返回查询行域TreeNode ---- 按各类森林、林木面积蓄积统计表生成多表的行域虚拟树
        /// </summary>
        public TreeNode ResetForestSourceRowTree2(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            // Same region-label rule as ResetForestSourceRowTree1: inputUnitName is replaced only
            // when it is non-empty and exactly one table is given.
            string regionNameStr = inputUnitName;
            int sampleIndexInt = -1;
            if (regionNameStr != string.Empty && inTableList.Count == 1)
            {
                regionNameStr = (inTableList[0] as ESRI.ArcGIS.Geodatabase.IDataset).Name;  //只取第一个表为表格的标题
                sampleIndexInt = regionNameStr.IndexOf("_");
                if (sampleIndexInt > -1)
                    regionNameStr = regionNameStr.Remove(sampleIndexInt);
                regionNameStr = regionNameStr.Substring(regionNameStr.IndexOf(".") + 1);   //去掉临时的代表外部标识符
                if (subFilterStr != string.Empty)
                    regionNameStr = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
            }
            regionNameStr = regionNameStr.Replace("'", "");
            TreeNode rowRoot = new TreeNode(regionNameStr);

            // A single field node with no child, so the expansion stops after one level of 林木使用权
            // values.
            TreeNode rowRoot_0 = new TreeNode("林木使用权");

            this.ExpandRowFilterByFieldNode(rowRoot, rowRoot_0, inTableList, subFilterStr);

            return rowRoot;
        }

        /// <summary>
        /// 建立林地保护利用规划例表的表头表尾design------ 林种表 --（Field0）
        /// </summary>
        public void ResetForestSourceRowHeadColumn3()
        {
            sheetName = "林种统计表";
            unitStr = "单位:公顷";
            // Three labels line up with the region root, the 林种 group level and the sub-type level
            // of ResetForestSourceRowTree3.
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林种");
            m_RowFieldStrLis.Add("亚林种");
            FoundationControlsClsLib.FieldDomainValueItemObj tempObj;

            // Root 有林地 holds 合计, 乔木林 split by age group, and 竹林; 疏林 and 灌木林 are added later as
            // top-level siblings.
            TreeNode ColumHeadNode_Root = new TreeNode("有林地");

            TreeNode ColumHeadNode_Total = new TreeNode("面积合计");
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_Total);

            TreeNode ColumHeadNode_1 = new TreeNode("乔木林");
            TreeNode ColumHeadNode_1_T = new TreeNode("小计");
            TreeNode ColumHeadNode_1_T_A = new TreeNode("面积");
            ColumHeadNode_1_T.Nodes.Add(ColumHeadNode_1_T_A);
            TreeNode ColumHeadNode_1_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_T.Nodes.Add(ColumHeadNode_1_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_T);
            TreeNode ColumHeadNode_1_1_T = new TreeNode("幼龄林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'1'", ColumHeadNode_1_T_B.Text, "龄组");
            // FilterStr is replaced right after construction, so each age-group column is limited
            // to 地类 111 or 112 as well as its 龄组 code; 中龄林 gives "(地类='111' Or 地类='112') And
            // 龄组='2'".
            tempObj.FilterStr = "(地类='111' Or 地类='112')" + " And " + "龄组" + "=" + "'1'";
            ColumHeadNode_1_1_T.Tag = tempObj;
            TreeNode ColumHeadNode_1_1_T_A = new TreeNode("面积");
            ColumHeadNode_1_1_T.Nodes.Add(ColumHeadNode_1_1_T_A);
            TreeNode ColumHeadNode_1_1_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_1_T.Nodes.Add(ColumHeadNode_1_1_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_1_T);
            TreeNode ColumHeadNode_1_2_T = new TreeNode("中龄林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'2'", ColumHeadNode_1_T_B.Text, "龄组");
            tempObj.FilterStr = "(地类='111' Or 地类='112')" + " And " + "龄组" + "=" + "'2'";
            ColumHeadNode_1_2_T.Tag = tempObj;
            TreeNode ColumHeadNode_1_2_T_A = new TreeNode("面积");
            ColumHeadNode_1_2_T.Nodes.Add(ColumHeadNode_1_2_T_A);
            TreeNode ColumHeadNode_1_2_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_2_T.Nodes.Add(ColumHeadNode_1_2_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_2_T);
            TreeNode ColumHeadNode_1_3_T = new TreeNode("近熟林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'3'", ColumHeadNode_1_T_B.Text, "龄组");
            tempObj.FilterStr = "(地类='111' Or 地类='112')" + " And " + "龄组" + "=" + "'3'";
            ColumHeadNode_1_3_T.Tag = tempObj;
            TreeNode ColumHeadNode_1_3_T_A = new TreeNode("面积");
            ColumHeadNode_1_3_T.Nodes.Add(ColumHeadNode_1_3_T_A);
            TreeNode ColumHeadNode_1_3_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_3_T.Nodes.Add(ColumHeadNode_1_3_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_3_T);
            TreeNode ColumHeadNode_1_4_T = new TreeNode("成熟林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'4'", ColumHeadNode_1_T_B.Text, "龄组");
            tempObj.FilterStr = "(地类='111' Or 地类='112')" + " And " + "龄组" + "=" + "'4'";
            ColumHeadNode_1_4_T.Tag = tempObj;
            TreeNode ColumHeadNode_1_4_T_A = new TreeNode("面积");
            ColumHeadNode_1_4_T.Nodes.Add(ColumHeadNode_1_4_T_A);
            TreeNode ColumHeadNode_1_4_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_4_T.Nodes.Add(ColumHeadNode_1_4_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_4_T);
            TreeNode ColumHeadNode_1_5_T = new TreeNode("过熟林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'5'", ColumHeadNode_1_T_B.Text, "龄组");
            tempObj.FilterStr = "(地类='111' Or 地类='112')" + " And " + "龄组" + "=" + "'5'";
            ColumHeadNode_1_5_T.Tag = tempObj;
            TreeNode ColumHeadNode_1_5_T_A = new TreeNode("面积");
            ColumHeadNode_1_5_T.Nodes.Add(ColumHeadNode_1_5_T_A);
            TreeNode ColumHeadNode_1_5_T_B = new TreeNode("蓄积");
            ColumHeadNode_1_5_T.Nodes.Add(ColumHeadNode_1_5_T_B);
            ColumHeadNode_1.Nodes.Add(ColumHeadNode_1_5_T);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_1);

            TreeNode ColumHeadNode_2 = new TreeNode("竹林");
            // 竹林 is limited only by 地类 113, with no age-group condition, and uses 株数 as its second
            // column.
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'113'", ColumHeadNode_1_5_T.Text, "地类");
            ColumHeadNode_2.Tag = tempObj;
            TreeNode ColumHeadNode_2_A = new TreeNode("面积");
            ColumHeadNode_2.Nodes.Add(ColumHeadNode_2_A);
            TreeNode ColumHeadNode_2_B = new TreeNode("株数");
            ColumHeadNode_2.Nodes.Add(ColumHeadNode_2_B);
            ColumHeadNode_Root.Nodes.Add(ColumHeadNode_2);

            // After 有林地, the 疏林 and 灌木林 trees are appended to m_ColumHeadTreeNode in that order.
            m_ColumHeadTreeNode.Nodes.Add(ColumHeadNode_Root);

            TreeNode ColumHeadNode_3 = new TreeNode("疏林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'120'", ColumHeadNode_2.Text, "地类");
            ColumHeadNode_3.Tag = tempObj;
            TreeNode ColumHeadNode_3_A = new TreeNode("面积");
            ColumHeadNode_3.Nodes.Add(ColumHeadNode_3_A);
            TreeNode ColumHeadNode_3_B = new TreeNode("蓄积");
            ColumHeadNode_3.Nodes.Add(ColumHeadNode_3_B);
            m_ColumHeadTreeNode.Nodes.Add(ColumHeadNode_3);

            // 灌木林 has an untagged 合计 child and two coded leaves, with no 面积 and 蓄积 split.
            TreeNode ColumHeadNode_4 = new TreeNode("灌木林");
            TreeNode ColumHeadNode_4_T = new TreeNode("合计");
            ColumHeadNode_4.Nodes.Add(ColumHeadNode_4_T);
            TreeNode ColumHeadNode_4_1 = new TreeNode("特灌林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'131'", ColumHeadNode_4_1.Text, "地类");
            ColumHeadNode_4_1.Tag = tempObj;
            ColumHeadNode_4.Nodes.Add(ColumHeadNode_4_1);
            TreeNode ColumHeadNode_4_1_T = new TreeNode("其它灌木林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'132'", ColumHeadNode_4_1_T.Text, "地类");
            ColumHeadNode_4_1_T.Tag = tempObj;
            ColumHeadNode_4.Nodes.Add(ColumHeadNode_4_1_T);
            m_ColumHeadTreeNode.Nodes.Add(ColumHeadNode_4);
        }

        /// <summary>
        /// 建立行域虚拟树（总） 处理表3的查询行域 返回查询行域TreeNode ---- 按林种统计表生成多表的行域虚拟树
        /// </summary>
        public TreeNode ResetForestSourceRowTree3(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            string regionNameStr = inputUnitName;
            int sampleIndexInt = -1;
            // Same region-label rule as the other row trees; here inTableList is used only for
            // this label.
            if (regionNameStr != string.Empty && inTableList.Count == 1)
            {
                regionNameStr = (inTableList[0] as ESRI.ArcGIS.Geodatabase.IDataset).Name;  //只取第一个表为表格的标题
                sampleIndexInt = regionNameStr.IndexOf("_");
                if (sampleIndexInt > -1)
                    regionNameStr = regionNameStr.Remove(sampleIndexInt);
                regionNameStr = regionNameStr.Substring(regionNameStr.IndexOf(".") + 1);   //去掉临时的代表外部标识符
                if (subFilterStr != string.Empty)
                    regionNameStr = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
            }
            regionNameStr = regionNameStr.Replace("'", "");
            FoundationControlsClsLib.FieldDomainValueItemObj tempObj;

            // Unlike the other row trees, nothing is queried: the whole row tree below is fixed.
            TreeNode rowRoot = new TreeNode(regionNameStr);

            TreeNode rowRoot_0 = new TreeNode("防护林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj(110, rowRoot_0.Text, "林种");
            // Group nodes get a range filter that replaces the constructor's; codes are compared
            // as text, so three-digit codes 111 through 119 fall inside while '110' and '120' do
            // not.
            tempObj.FilterStr = "林种>'110' And 林种<'120'";
            rowRoot_0.Tag = tempObj;
            // Children carry exact codes; with the full-ancestor filter a child's clause is the
            // group range followed by " And " and the child's own filter.
            rowRoot.Nodes.Add(rowRoot_0);

            TreeNode rowRoot_0_0 = new TreeNode("水源涵养林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'111'", rowRoot_0_0.Text, "林种");
            rowRoot_0_0.Tag = tempObj;
            rowRoot_0.Nodes.Add(rowRoot_0_0);

            TreeNode rowRoot_0_1 = new TreeNode("水土保持林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'112'", rowRoot_0_1.Text, "林种");
            rowRoot_0_1.Tag = tempObj;
            rowRoot_0.Nodes.Add(rowRoot_0_1);

            TreeNode rowRoot_0_2 = new TreeNode("防风固沙林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'113'", rowRoot_0_2.Text, "林种");
            rowRoot_0_2.Tag = tempObj;
            rowRoot_0.Nodes.Add(rowRoot_0_2);

            TreeNode rowRoot_0_3 = new TreeNode("农田防护林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'114'", rowRoot_0_3.Text, "林种");
            rowRoot_0_3.Tag = tempObj;
            rowRoot_0.Nodes.Add(rowRoot_0_3);

            TreeNode rowRoot_0_4 = new TreeNode("护岸林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'115'", rowRoot_0_4.Text, "林种");
            rowRoot_0_4.Tag = tempObj;
            rowRoot_0.Nodes.Add(rowRoot_0_4);

            TreeNode rowRoot_0_5 = new TreeNode("护路林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'116'", rowRoot_0_5.Text, "林种");
            rowRoot_0_5.Tag = tempObj;
            rowRoot_0.Nodes.Add(rowRoot_0_5);

            TreeNode rowRoot_0_6 = new TreeNode("其它防护林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'117'", rowRoot_0_6.Text, "林种");
            rowRoot_0_6.Tag = tempObj;
            rowRoot_0.Nodes.Add(rowRoot_0_6);


            TreeNode rowRoot_1 = new TreeNode("特殊用途林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'120'", rowRoot_1.Text, "林种");
            // The same range pattern is used for the 120, 230 and 250 groups, each bounded by the
            // next group's start code.
            tempObj.FilterStr = "林种>'120' And 林种<'130'";
            rowRoot_1.Tag = tempObj;
            rowRoot.Nodes.Add(rowRoot_1);

            TreeNode rowRoot_1_0 = new TreeNode("国防林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'121'", rowRoot_1_0.Text, "林种");
            rowRoot_1_0.Tag = tempObj;
            rowRoot_1.Nodes.Add(rowRoot_1_0);

            TreeNode rowRoot_1_1 = new TreeNode("实验林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'122'", rowRoot_1_1.Text, "林种");
            rowRoot_1_1.Tag = tempObj;
            rowRoot_1.Nodes.Add(rowRoot_1_1);

            // 母树林 appears here with code 123 and again under 用材林 with code 233; the labels repeat
            // but the codes differ.
            TreeNode rowRoot_1_6 = new TreeNode("母树林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'123'", rowRoot_1_6.Text, "林种");
            rowRoot_1_6.Tag = tempObj;
            rowRoot_1.Nodes.Add(rowRoot_1_6);

            TreeNode rowRoot_1_2 = new TreeNode("环境保护林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'124'", rowRoot_1_2.Text, "林种");
            rowRoot_1_2.Tag = tempObj;
            rowRoot_1.Nodes.Add(rowRoot_1_2);

            TreeNode rowRoot_1_3 = new TreeNode("风景林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'125'", rowRoot_1_3.Text, "林种");
            rowRoot_1_3.Tag = tempObj;
            rowRoot_1.Nodes.Add(rowRoot_1_3);

            TreeNode rowRoot_1_4 = new TreeNode("名胜古迹和纪念林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'126'", rowRoot_1_4.Text, "林种");
            rowRoot_1_4.Tag = tempObj;
            rowRoot_1.Nodes.Add(rowRoot_1_4);

            TreeNode rowRoot_1_5 = new TreeNode("自然保护区林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'127'", rowRoot_1_5.Text, "林种");
            rowRoot_1_5.Tag = tempObj;
            rowRoot_1.Nodes.Add(rowRoot_1_5);

            TreeNode rowRoot_2 = new TreeNode("用材林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'230'", rowRoot_2.Text, "林种");
            tempObj.FilterStr = "林种>'230' And 林种<'240'";
            rowRoot_2.Tag = tempObj;
            rowRoot.Nodes.Add(rowRoot_2);

            TreeNode rowRoot_2_0 = new TreeNode("短轮伐期工用材林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'231'", rowRoot_2_0.Text, "林种");
            rowRoot_2_0.Tag = tempObj;
            rowRoot_2.Nodes.Add(rowRoot_2_0);

            TreeNode rowRoot_2_1 = new TreeNode("速生丰产用材林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'232'", rowRoot_2_1.Text, "林种");
            rowRoot_2_1.Tag = tempObj;
            rowRoot_2.Nodes.Add(rowRoot_2_1);

            TreeNode rowRoot_2_2 = new TreeNode("母树林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'233'", rowRoot_2_2.Text, "林种");
            rowRoot_2_2.Tag = tempObj;
            rowRoot_2.Nodes.Add(rowRoot_2_2);

            // 薪炭林 keeps the constructor's filter and has no children, so it forms a single-level
            // row.
            TreeNode rowRoot_3 = new TreeNode("薪炭林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'240'", rowRoot_3.Text, "林种");
            rowRoot_3.Tag = tempObj;
            rowRoot.Nodes.Add(rowRoot_3);

            TreeNode rowRoot_4 = new TreeNode("经济林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'250'", rowRoot_4.Text, "林种");
            tempObj.FilterStr = "林种>'250' And 林种<'260'";
            rowRoot_4.Tag = tempObj;
            rowRoot.Nodes.Add(rowRoot_4);

            TreeNode rowRoot_4_0 = new TreeNode("果树林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'251'", rowRoot_4_0.Text, "林种");
            rowRoot_4_0.Tag = tempObj;
            rowRoot_4.Nodes.Add(rowRoot_4_0);

            TreeNode rowRoot_4_1 = new TreeNode("食用原料林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'252'", rowRoot_4_1.Text, "林种");
            rowRoot_4_1.Tag = tempObj;
            rowRoot_4.Nodes.Add(rowRoot_4_1);

            TreeNode rowRoot_4_2 = new TreeNode("林化工业原料林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'253'", rowRoot_4_2.Text, "林种");
            rowRoot_4_2.Tag = tempObj;
            rowRoot_4.Nodes.Add(rowRoot_4_2);

            TreeNode rowRoot_4_3 = new TreeNode("药用林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'254'", rowRoot_4_3.Text, "林种");
            rowRoot_4_3.Tag = tempObj;
            rowRoot_4.Nodes.Add(rowRoot_4_3);

            TreeNode rowRoot_4_4 = new TreeNode("其它经济林");
            tempObj = new FoundationControlsClsLib.FieldDomainValueItemObj("'255'", rowRoot_4_4.Text, "林种");
            rowRoot_4_4.Tag = tempObj;
            rowRoot_4.Nodes.Add(rowRoot_4_4);


            // The root holds five group nodes in insertion order: 防护林, 特殊用途林, 用材林, 薪炭林 and 经济林.
            return rowRoot;
        }
    }
}
