/*
 * Builds the header structures for five public-welfare forest area reports, numbered 1, 2-1, 2-2,
 * 3 and 4, which other parts of CreateExcelReportByTreeClass lay out as a spreadsheet. Each
 * ResetGongYiLinRowHeadColumn method sets the shared sheetName and unitStr fields, appends
 * row-header labels to m_RowFieldStrLis and appends column nodes to m_ColumHeadTreeNode. Column
 * nodes are tagged with a FieldDomainValueItemObj whose FilterStr is the attribute condition for
 * that column. Each matching ResetGongYiLinRowTree method works out a unit label and builds a
 * chain of field-name nodes, each holding one child. It hands that chain to
 * ExpandRowFilterByFieldNode together with the tables and the area filter, then returns the root
 * it passed in.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using FoundationControlsClsLib;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;


namespace StatisticReportLib
{
    /// <summary>
    /// 利用树生成报表类
    /// </summary>
    public partial class CreateExcelReportByTreeClass
    {
         /// <summary>
        /// 生成报表1的列头
        /// </summary>
        public void ResetGongYiLinRowHeadColumn1()
        {
            // Both values go into shared fields, so whichever column-head method runs last decides
            // the sheet title and the unit caption.
            sheetName = "江苏省公益林按保护等级分林种地类面积统计表";
            unitStr = "单位:公顷";
            
            // The labels are appended, not assigned, so any labels already in m_RowFieldStrLis
            // stay in front of these three. The two entries after the first match, in order, the
            // field nodes that ResetGongYiLinRowTree1 chains.
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林地所有权");
            m_RowFieldStrLis.Add("地类");
            TreeNode tnode = null;
            FieldDomainValueItemObj baseItem;
            TreeNode tnode1;
            TreeNode tnode2;
            string filterstr = string.Empty;

            // The constructor's value 110 is not what selects rows here, because the next line
            // replaces FilterStr outright. With integer land-class codes the condition keeps 111,
            // 112 and 113 and drops 110 and 114.
            tnode = new TreeNode("有林地面积");
            baseItem = new FieldDomainValueItemObj(110, tnode.Text, "地类");
            baseItem.FilterStr = "地类>110 And 地类<114";
            tnode.Tag = baseItem;
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            // This node never gets a Tag. Its FieldDomainValueItemObj is built only to read the
            // level condition the constructor produced. That condition is then pushed down into
            // every leaf below.
            tnode = new TreeNode("重点公益林");
            baseItem = new FieldDomainValueItemObj(2, tnode.Text, "保护等级");
            // The condition is prefixed with " And " so that it can be appended directly to each
            // leaf's own forest-type condition.
            filterstr = " And " + baseItem.FilterStr;
            // Subtotal columns such as "面积合计" here and "合计" below get no Tag, so no filter of
            // their own is attached in this method.
            tnode1 = new TreeNode("面积合计");
            tnode.Nodes.Add(tnode1);


            tnode1 = new TreeNode("防护林");
            tnode2 = new TreeNode("合计");
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("水源");
            // Each leaf's filter is its forest-type condition followed by filterstr. For code 111
            // under the "重点公益林" branch, the leaf therefore selects forest type 111 only within
            // that protection level.
            baseItem = new FieldDomainValueItemObj(111, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("水土");
            baseItem = new FieldDomainValueItemObj(112, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("防风");
            baseItem = new FieldDomainValueItemObj(113, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("农防");
            baseItem = new FieldDomainValueItemObj(114, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("护岸");
            baseItem = new FieldDomainValueItemObj(115, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("护路");
            baseItem = new FieldDomainValueItemObj(116, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("其它护");
            baseItem = new FieldDomainValueItemObj(117, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            // The protection-forest group is attached only after all seven of its leaves exist.
            // That places it after "面积合计" and before "特用林" in the column order.
            tnode.Nodes.Add(tnode1);

            // The special-use group repeats the leaf pattern with codes 121 to 127. Every leaf
            // reuses the filterstr captured for the current protection level.
            tnode1 = new TreeNode("特用林");
            tnode2 = new TreeNode("合计");
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("国防");
            baseItem = new FieldDomainValueItemObj(121, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("实验");
            baseItem = new FieldDomainValueItemObj(122, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);

            tnode2 = new TreeNode("母树");
            baseItem = new FieldDomainValueItemObj(123, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("环保");
            baseItem = new FieldDomainValueItemObj(124, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("风景");
            baseItem = new FieldDomainValueItemObj(125, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("名胜");
            baseItem = new FieldDomainValueItemObj(126, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("自保");
            baseItem = new FieldDomainValueItemObj(127, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode.Nodes.Add(tnode1);
            // The level node is added to the column root only after its whole subtree is built.
            // Its position among the root's children sets the column order.
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            // filterstr is reassigned here, so from this point every leaf carries the level-3
            // condition instead of level 2. Moving a leaf above this line would attach it to the
            // wrong level.
            tnode = new TreeNode("一般公益林");
            // As with the level-2 branch, this item only supplies its FilterStr and is never
            // stored as a Tag.
            baseItem = new FieldDomainValueItemObj(3, tnode.Text, "保护等级");
            filterstr = " And " + baseItem.FilterStr;
            tnode1 = new TreeNode("面积合计");
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("防护林");
            tnode2 = new TreeNode("合计");
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("水源");
            baseItem = new FieldDomainValueItemObj(111, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("水土");
            baseItem = new FieldDomainValueItemObj(112, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("防风");
            baseItem = new FieldDomainValueItemObj(113, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("农防");
            baseItem = new FieldDomainValueItemObj(114, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("护岸");
            baseItem = new FieldDomainValueItemObj(115, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("护路");
            baseItem = new FieldDomainValueItemObj(116, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("其它护");
            baseItem = new FieldDomainValueItemObj(117, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("特用林");
            tnode2 = new TreeNode("合计");
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("国防");
            baseItem = new FieldDomainValueItemObj(121, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("实验");
            baseItem = new FieldDomainValueItemObj(122, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);

            tnode2 = new TreeNode("母树");
            baseItem = new FieldDomainValueItemObj(123, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("环保");
            baseItem = new FieldDomainValueItemObj(124, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("风景");
            baseItem = new FieldDomainValueItemObj(125, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("名胜");
            baseItem = new FieldDomainValueItemObj(126, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode2 = new TreeNode("自保");
            baseItem = new FieldDomainValueItemObj(127, tnode2.Text, "林种");
            baseItem.FilterStr = baseItem.FilterStr + filterstr;
            tnode2.Tag = baseItem;
            tnode1.Nodes.Add(tnode2);
            tnode.Nodes.Add(tnode1);
            // Root order after this method is "有林地面积", then "重点公益林", then "一般公益林".
            m_ColumHeadTreeNode.Nodes.Add(tnode);
        }
         /// <summary>
        /// 生成报表1的行树。
        /// </summary>
        /// <param name="inTableList">图层列表</param>
        /// <param name="subFilterStr">过滤条件，用于将行标题定位到某个区域，如某个林场、某个村</param>
        /// <param name="inputUnitName">制表单位，表头的左上边，一般为某个林场</param>
        /// <returns></returns>
        public TreeNode ResetGongYiLinRowTree1(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            // The caller's unit name is kept when it is empty, or when there is not exactly one
            // table. Otherwise it is replaced by a name derived from the data.
            string unitname = inputUnitName;
            if (unitname != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    // Worked example: a dataset named "GDB.ForestA_v" loses everything from the
                    // first "_" and becomes "GDB.ForestA". The text after the first "." then gives
                    // "ForestA".
                    unitname = (inTableList[0] as IDataset).Name;
                    int pos = unitname.IndexOf("_");
                    if (pos > -1)
                    {
                        unitname = unitname.Remove(pos);
                    }
                    // When the name has no ".", IndexOf returns -1, so Substring(0) keeps the
                    // whole name.
                    unitname = unitname.Substring(unitname.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                    {
                        // A non-empty area filter overrides the dataset name with everything after
                        // its first "=". Any quotes in the filter carry over, so "x='A'" yields
                        // "'A'". With no "=" at all, the whole filter text becomes the label.
                        unitname = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                    }
                }
            }

            // The returned root is the same node passed to ExpandRowFilterByFieldNode. The caller
            // receives whatever that method attached beneath it.
            TreeNode unitroot = new TreeNode(unitname);
            TreeNode firstFieldNode = new TreeNode("林地所有权");
            TreeNode lastFieldNode = new TreeNode("地类");

            // The chain runs from "林地所有权" down to "地类". Nesting order gives the order of the field
            // levels handed to ExpandRowFilterByFieldNode.
            firstFieldNode.Nodes.Add(lastFieldNode);

            ExpandRowFilterByFieldNode(unitroot, firstFieldNode, inTableList, subFilterStr);
            return unitroot;
        }
        /// <summary>
        /// 生成报表2-1的列头
        /// </summary>
        public void ResetGongYiLinRowHeadColumn21()
        {
            // Report 2-1 overwrites the same shared sheetName and unitStr fields that every other
            // column-head method writes.
            sheetName = "江苏省生态公益林生态功能因子汇总表(一)";
            unitStr = "单位:公顷";
            

            // Five labels are appended. The four after the first follow the order of the field
            // chain built in ResetGongYiLinRowTree21.
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林木所有权");
            m_RowFieldStrLis.Add("起源");
            m_RowFieldStrLis.Add("林种");
            m_RowFieldStrLis.Add("事权");
            FieldDomainValueItemObj baseItem;


            // This column uses the same land-class condition as report 1, keeping integer codes
            // 111 to 113.
            TreeNode tnode = new TreeNode("有林地面积");
            baseItem = new FieldDomainValueItemObj(110, tnode.Text, "地类");
            baseItem.FilterStr = "地类>110 And 地类<114";
            tnode.Tag = baseItem;
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            tnode = new TreeNode("森林蓄积量");
            TreeNode tnode1;
            // The three volume bands do not overlap and together cover every value. For example,
            // 149.5 matches only the middle band, because the top band starts at 150 inclusive.
            tnode1 = new TreeNode("≥150立方米/公顷");
            baseItem = new FieldDomainValueItemObj(150, tnode1.Text, "活立蓄积");
            baseItem.FilterStr = "活立蓄积>=150";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("50～149立方米/公顷");
            baseItem = new FieldDomainValueItemObj(50, tnode1.Text, "活立蓄积");
            baseItem.FilterStr = "活立蓄积>=50 And 活立蓄积<150";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);


            tnode1 = new TreeNode("<50立方米/公顷");
            // The 0 passed in is only the item's value. The row test is the explicit condition
            // "活立蓄积<50", so negative values would also land in this band.
            baseItem = new FieldDomainValueItemObj(0, tnode1.Text, "活立蓄积");
            baseItem.FilterStr = "活立蓄积<50";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            // The five naturalness columns set no FilterStr. Each relies on whatever filter the
            // constructor derives from the values 1 to 5 and the field "自然度".
            tnode = new TreeNode("森林自然度");
            tnode1 = new TreeNode("Ⅰ度");
            baseItem = new FieldDomainValueItemObj(1, tnode1.Text, "自然度");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("Ⅱ度");
            baseItem = new FieldDomainValueItemObj(2, tnode1.Text, "自然度");

            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            tnode1 = new TreeNode("Ⅲ度");
            baseItem = new FieldDomainValueItemObj(3, tnode1.Text, "自然度");

            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("Ⅳ度");
            baseItem = new FieldDomainValueItemObj(4, tnode1.Text, "自然度");

            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("Ⅴ度");
            baseItem = new FieldDomainValueItemObj(5, tnode1.Text, "自然度");

            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            // The column captions are the bare codes "1", "2" and "3". Their filters likewise come
            // only from the constructor.
            tnode = new TreeNode("森林群落结构");
            tnode1 = new TreeNode("1");
            baseItem = new FieldDomainValueItemObj(1, tnode1.Text, "群落结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("2");
            baseItem = new FieldDomainValueItemObj(2, tnode1.Text, "群落结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("3");
            baseItem = new FieldDomainValueItemObj(3, tnode1.Text, "群落结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);


            // Band filters use the explicit conditions, not the captions. For example, a 4.95 cm
            // layer falls in the "2～4.9厘米" column because that test is ">=2 And <5".
            tnode = new TreeNode("枯枝落叶层厚度");
            tnode1 = new TreeNode("≥5厘米");
            baseItem = new FieldDomainValueItemObj(5, tnode1.Text, "落叶厚度");
            baseItem.FilterStr = "落叶厚度>=5";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("2～4.9厘米");
            baseItem = new FieldDomainValueItemObj(2, tnode1.Text, "落叶厚度");
            baseItem.FilterStr = "落叶厚度>=2 And 落叶厚度<5";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("<2厘米");
            baseItem = new FieldDomainValueItemObj(0, tnode1.Text, "落叶厚度");
            baseItem.FilterStr = "落叶厚度<2";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);
        }
        /// <summary>
        /// 生成报表2-1的行树。
        /// </summary>
        /// <param name="inTableList">图层列表</param>
        /// <param name="subFilterStr">过滤条件，用于将行标题定位到某个区域，如某个林场、某个村</param>
        /// <param name="inputUnitName">制表单位，表头的左上边，一般为某个林场</param>
        /// <returns></returns>
        public TreeNode ResetGongYiLinRowTree21(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            // The unit label is chosen exactly as in ResetGongYiLinRowTree1: the dataset name
            // applies only with exactly one table and a non-empty input name, and a non-empty area
            // filter wins over it.
            string unitname = inputUnitName;
            if (unitname != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    unitname = (inTableList[0] as IDataset).Name;
                    int pos = unitname.IndexOf("_");
                    if (pos > -1)
                    {
                        unitname = unitname.Remove(pos);
                    }
                    unitname = unitname.Substring(unitname.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                    {
                        unitname = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                    }
                }
            }

            // The chain is built bottom-up, so each parent receives a child that already holds its
            // own subtree. The result reads "林木所有权", "起源", "林种", "事权" from top to bottom.
            TreeNode unitroot = new TreeNode(unitname);
            TreeNode firstFieldNode = new TreeNode("林木所有权");
            TreeNode FieldNode = new TreeNode("起源");
            TreeNode FieldNode2 = new TreeNode("林种");
            TreeNode lastFieldNode = new TreeNode("事权");

            FieldNode2.Nodes.Add(lastFieldNode);
            FieldNode.Nodes.Add(FieldNode2);
            firstFieldNode.Nodes.Add(FieldNode);
            // This hands over the same table list and area filter as the other row-tree methods.
            // Only the field chain differs between reports 1 and 2-1.
            ExpandRowFilterByFieldNode(unitroot, firstFieldNode, inTableList, subFilterStr);
            return unitroot;
        }

        /// <summary>
        ///  生成报表2-2的列头
        /// </summary>
        public void ResetGongYiLinRowHeadColumn22()
        {
            // Report 2-2 shares its row labels and its row-tree shape with report 2-1. Only the
            // title and the column groups differ.
            sheetName = "江苏省生态公益林生态功能因子汇总表(二)";
            unitStr = "单位:公顷";
            
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林木所有权");
            m_RowFieldStrLis.Add("起源");
            m_RowFieldStrLis.Add("林种");
            m_RowFieldStrLis.Add("事权");
            FieldDomainValueItemObj baseItem;


            // The land-class column here is identical to the one in reports 1 and 2-1.
            TreeNode tnode = new TreeNode("有林地面积");
            baseItem = new FieldDomainValueItemObj(110, tnode.Text, "地类");
            baseItem.FilterStr = "地类>110 And 地类<114";
            tnode.Tag = baseItem;
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            // The seven species-structure columns, codes 1 to 7, set no FilterStr. Row selection
            // depends on the constructor's default filter for "树种结构".
            tnode = new TreeNode("林分树种结构");
            TreeNode tnode1;
            tnode1 = new TreeNode("针叶纯林");
            baseItem = new FieldDomainValueItemObj(1, tnode1.Text, "树种结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);


            tnode1 = new TreeNode("阔叶纯林");
            baseItem = new FieldDomainValueItemObj(2, tnode1.Text, "树种结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("针相对纯林");
            baseItem = new FieldDomainValueItemObj(3, tnode1.Text, "树种结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("阔相对纯林");
            baseItem = new FieldDomainValueItemObj(4, tnode1.Text, "树种结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("针叶混交林");
            baseItem = new FieldDomainValueItemObj(5, tnode1.Text, "树种结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);


            tnode1 = new TreeNode("针阔混交林");
            baseItem = new FieldDomainValueItemObj(6, tnode1.Text, "树种结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);


            tnode1 = new TreeNode("阔叶混交林");
            baseItem = new FieldDomainValueItemObj(7, tnode1.Text, "树种结构");
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            // Height bands do not overlap and cover all values. For example, 14.95 m matches only
            // "5～14.9米", because its test is ">=5 And <15".
            tnode = new TreeNode("林分平均高");
            tnode1 = new TreeNode("≥15米");
            baseItem = new FieldDomainValueItemObj(15, tnode1.Text, "平均树高");
            baseItem.FilterStr = "平均树高>=15";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("5～14.9米");
            baseItem = new FieldDomainValueItemObj(5, tnode1.Text, "平均树高");
            baseItem.FilterStr = "平均树高>=5 And 平均树高<15";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("<5米");
            baseItem = new FieldDomainValueItemObj(0, tnode1.Text, "平均树高");
            baseItem.FilterStr = "平均树高<5";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);


            tnode = new TreeNode("林分郁闭度");
            tnode1 = new TreeNode("≥0.7");
            // Only the first canopy column passes 0.7 as its value. The next two pass 2 and 3, so
            // their column text and explicit conditions are what separate them.
            baseItem = new FieldDomainValueItemObj(0.7, tnode1.Text, "郁闭度");
            baseItem.FilterStr = "郁闭度>=0.7";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("0.4～0.69");
            baseItem = new FieldDomainValueItemObj(2, tnode1.Text, "郁闭度");
            baseItem.FilterStr = "郁闭度>=0.4 And 郁闭度<0.7";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("0.2～0.39");
            baseItem = new FieldDomainValueItemObj(3, tnode1.Text, "郁闭度");
            // The three canopy bands cover 0.2 and above only. A stand with closure 0.15 matches
            // none of these columns.
            baseItem.FilterStr = "郁闭度>=0.2 And 郁闭度<0.4";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            // Coverage bands do not overlap and span all values. For example, 69.5 matches only
            // "50～69%", via ">=50 And <70".
            tnode = new TreeNode("植被总盖度");
            tnode1 = new TreeNode("≥70%");
            baseItem = new FieldDomainValueItemObj(70, tnode1.Text, "植被盖度");
            baseItem.FilterStr = "植被盖度>=70";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("50～69%");
            baseItem = new FieldDomainValueItemObj(2, tnode1.Text, "植被盖度");
            baseItem.FilterStr = "植被盖度>=50 And 植被盖度<70";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);

            tnode1 = new TreeNode("<50%");
            baseItem = new FieldDomainValueItemObj(3, tnode1.Text, "植被盖度");
            baseItem.FilterStr = "植被盖度<50";
            tnode1.Tag = baseItem;
            tnode.Nodes.Add(tnode1);
            m_ColumHeadTreeNode.Nodes.Add(tnode);
        }
        /// <summary>
        /// 生成报表2-2的行树。
        /// </summary>
        /// <param name="inTableList">图层列表</param>
        /// <param name="subFilterStr">过滤条件，用于将行标题定位到某个区域，如某个林场、某个村</param>
        /// <param name="inputUnitName">制表单位，表头的左上边，一般为某个林场</param>
        /// <returns></returns>
        public TreeNode ResetGongYiLinRowTree22(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            // Unit-label derivation is the same as in the other row-tree methods, including the
            // override from the text after "=" in the area filter.
            string unitname = inputUnitName;
            if (unitname != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    unitname = (inTableList[0] as IDataset).Name;
                    int pos = unitname.IndexOf("_");
                    if (pos > -1)
                    {
                        unitname = unitname.Remove(pos);
                    }
                    unitname = unitname.Substring(unitname.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                    {
                        unitname = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                    }
                }
            }

            // The chain is identical to ResetGongYiLinRowTree21, so reports 2-1 and 2-2 share the
            // same row breakdown.
            TreeNode unitroot = new TreeNode(unitname);
            TreeNode firstFieldNode = new TreeNode("林木所有权");
            TreeNode FieldNode = new TreeNode("起源");
            TreeNode FieldNode2 = new TreeNode("林种");
            TreeNode lastFieldNode = new TreeNode("事权");

            FieldNode2.Nodes.Add(lastFieldNode);
            FieldNode.Nodes.Add(FieldNode2);
            firstFieldNode.Nodes.Add(FieldNode);
            ExpandRowFilterByFieldNode(unitroot, firstFieldNode, inTableList, subFilterStr);
            return unitroot;
        }

        /// <summary>
        /// 生成报表3的列头
        /// </summary>
        public void ResetGongYiLinRowHeadColumn3()
        {
            // Report 3 has only three flat columns, one per protection-level code 1, 2 and 3.
            sheetName = "江苏省生态公益林森林生态功能等级汇总表";
            unitStr = "单位:公顷";
            
            // The label order here puts the ecological grade before ownership. This matches the
            // order of the chain built in ResetGongYiLinRowTree3.
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("生态功能等级");
            m_RowFieldStrLis.Add("林木所有权");
            m_RowFieldStrLis.Add("起源");
            m_RowFieldStrLis.Add("事权等级");
            FieldDomainValueItemObj baseItem;


            // Unlike report 1, the level items here are stored as Tags without an explicit
            // FilterStr. Each column filters by the constructor's default condition for "保护等级".
            TreeNode tnode = new TreeNode("特殊公益林");
            baseItem = new FieldDomainValueItemObj(1, tnode.Text, "保护等级");
            tnode.Tag = baseItem;
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            tnode = new TreeNode("重点公益林");
            baseItem = new FieldDomainValueItemObj(2, tnode.Text, "保护等级");
            tnode.Tag = baseItem;
            m_ColumHeadTreeNode.Nodes.Add(tnode);

            tnode = new TreeNode("一般公益林");
            baseItem = new FieldDomainValueItemObj(3, tnode.Text, "保护等级");
            tnode.Tag = baseItem;
            m_ColumHeadTreeNode.Nodes.Add(tnode);
        }
        /// <summary>
        /// 生成报表3的行树。
        /// </summary>
        /// <param name="inTableList">图层列表</param>
        /// <param name="subFilterStr">过滤条件，用于将行标题定位到某个区域，如某个林场、某个村</param>
        /// <param name="inputUnitName">制表单位，表头的左上边，一般为某个林场</param>
        /// <returns></returns>
        public TreeNode ResetGongYiLinRowTree3(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            // Unit-label derivation follows the same steps and overrides as in
            // ResetGongYiLinRowTree1.
            string unitname = inputUnitName;
            if (unitname != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    unitname = (inTableList[0] as IDataset).Name;
                    int pos = unitname.IndexOf("_");
                    if (pos > -1)
                    {
                        unitname = unitname.Remove(pos);
                    }
                    unitname = unitname.Substring(unitname.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                    {
                        unitname = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                    }
                }
            }

            // This chain starts from the grade node instead of ownership. Rows are therefore
            // grouped by grade first, with ownership, origin and administrative level nested
            // beneath.
            TreeNode unitroot = new TreeNode(unitname);
            TreeNode firstFieldNode = new TreeNode("生态等级");
            TreeNode FieldNode = new TreeNode("林木所有权");
            TreeNode FieldNode2 = new TreeNode("起源");
            TreeNode lastFieldNode = new TreeNode("事权");

            FieldNode2.Nodes.Add(lastFieldNode);
            FieldNode.Nodes.Add(FieldNode2);
            firstFieldNode.Nodes.Add(FieldNode);
            ExpandRowFilterByFieldNode(unitroot, firstFieldNode, inTableList, subFilterStr);
            return unitroot;
        }

             /// <summary>
        /// 生成报表4的列头
        /// </summary>
        public void ResetGongYiLinRowHeadColumn4()
        {
            // Report 4 counts disaster areas. Its column groups are disaster-type codes 1 to 6,
            // plus the land-class column.
            sheetName = "江苏省生态公益林森林灾害面积统计表";
            unitStr = "单位:公顷";
            
            // Six labels are appended, the most of any report here, matching the four-level chain
            // plus the final node in ResetGongYiLinRowTree4.
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林木所有权");
            m_RowFieldStrLis.Add("起源");
            m_RowFieldStrLis.Add("灾害等级");
            m_RowFieldStrLis.Add("林种");
            m_RowFieldStrLis.Add("事权等级");
            FieldDomainValueItemObj baseItem;


             // The same land-class condition again selects codes 111 to 113 for the area column.
             TreeNode tnode = new TreeNode("有林地面积");
             baseItem = new FieldDomainValueItemObj(110, tnode.Text, "地类");
             baseItem.FilterStr = "地类>110 And 地类<114";
             tnode.Tag = baseItem;
             m_ColumHeadTreeNode.Nodes.Add(tnode);

             tnode = new TreeNode("灾害类型");
             TreeNode tnode1;
             TreeNode tnode2;
             tnode1 = new TreeNode("病虫害");
             // The "计" subtotal node gets no Tag, like the subtotals in report 1.
             tnode2 = new TreeNode("计");
             tnode1.Nodes.Add(tnode2);
           
             // Disease and pest columns, codes 1 and 2, sit under "病虫害". Fire and climate
             // disasters, codes 3 and 4, are direct children of "灾害类型".
             tnode2 = new TreeNode("病害");
             baseItem = new FieldDomainValueItemObj(1, tnode2.Text, "灾害类型");
             tnode2.Tag = baseItem;
             tnode1.Nodes.Add(tnode2);
   
             tnode2 = new TreeNode("虫害");
             baseItem = new FieldDomainValueItemObj(2, tnode2.Text, "灾害类型");
             tnode2.Tag = baseItem;
             tnode1.Nodes.Add(tnode2);
             tnode.Nodes.Add(tnode1);

             tnode1 = new TreeNode("火灾");
             baseItem = new FieldDomainValueItemObj(3, tnode1.Text, "灾害类型");
             tnode1.Tag = baseItem;
             tnode.Nodes.Add(tnode1);

             tnode1 = new TreeNode("气候灾害");
             baseItem = new FieldDomainValueItemObj(4, tnode1.Text, "灾害类型");
             tnode1.Tag = baseItem;
             tnode.Nodes.Add(tnode1);
             m_ColumHeadTreeNode.Nodes.Add(tnode);

             // "其它灾害" and "无灾害", codes 5 and 6, are added at the root, beside "灾害类型" rather than
             // under it.
             tnode = new TreeNode("其它灾害");
             baseItem = new FieldDomainValueItemObj(5, tnode.Text, "灾害类型");
             tnode.Tag = baseItem;
             m_ColumHeadTreeNode.Nodes.Add(tnode);

             tnode = new TreeNode("无灾害");
             baseItem = new FieldDomainValueItemObj(6, tnode.Text, "灾害类型");
             tnode.Tag = baseItem;
             m_ColumHeadTreeNode.Nodes.Add(tnode);
        }
        /// <summary>
        /// 生成报表4的行树。
        /// </summary>
        /// <param name="inTableList">图层列表</param>
        /// <param name="subFilterStr">过滤条件，用于将行标题定位到某个区域，如某个林场、某个村</param>
        /// <param name="inputUnitName">制表单位，表头的左上边，一般为某个林场</param>
        /// <returns></returns>
        public TreeNode ResetGongYiLinRowTree4(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {
            // Unit-label derivation is unchanged from the other row-tree methods.
            string unitname = inputUnitName;
            if (unitname != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    unitname = (inTableList[0] as IDataset).Name;
                    int pos = unitname.IndexOf("_");
                    if (pos > -1)
                    {
                        unitname = unitname.Remove(pos);
                    }
                    unitname = unitname.Substring(unitname.IndexOf(".") + 1);
                    if (subFilterStr != string.Empty)
                    {
                        unitname = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                    }
                }
            }

            // This is the deepest chain in these reports, five levels: ownership, origin, disaster
            // grade, forest type, administrative level.
            TreeNode unitroot = new TreeNode(unitname);
            TreeNode firstFieldNode = new TreeNode("林木所有权");
            TreeNode FieldNode = new TreeNode("起源");
            TreeNode FieldNode2 = new TreeNode("灾害等级");
            TreeNode FieldNode3 = new TreeNode("林种");
            TreeNode lastFieldNode = new TreeNode("事权");

            // As in the other row-tree methods, the links are made from the bottom up before the
            // top node is passed on. Each node therefore already carries its full subtree.
            FieldNode3.Nodes.Add(lastFieldNode);
            FieldNode2.Nodes.Add(FieldNode3);
            FieldNode.Nodes.Add(FieldNode2);
            firstFieldNode.Nodes.Add(FieldNode);
            ExpandRowFilterByFieldNode(unitroot, firstFieldNode, inTableList, subFilterStr);
            return unitroot;
        }
    }
}
