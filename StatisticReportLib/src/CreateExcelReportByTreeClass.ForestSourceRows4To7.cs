/*
 * Defines four forest-resource statistics sheets, each as a pair of methods: a
 * ResetForestSourceRowHeadColumnN method sets sheetName and unitStr, appends row-header captions
 * to m_RowFieldStrLis and fills the shared column tree m_ColumHeadTreeNode, and a
 * ResetForestSourceRowTreeN method returns the row tree for the same sheet. Column nodes that
 * select data carry a FieldDomainValueItemObj tag holding a field name and a quoted code, while
 * group and total nodes carry no tag. For sheets 4 to 6 the row tree is a title node plus a chain
 * of field-name nodes, both handed to ExpandRowFilterByFieldNode together with the tables and
 * filter. Sheet 7 instead builds its rows directly from the unique values of 林木使用权, each given a
 * fixed list of 林种 codes by AddSubForestTypeNode. The captions added to m_RowFieldStrLis follow
 * the levels of the matching row tree, so the two methods of a pair belong together.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using FoundationControlsClsLib;

namespace StatisticReportLib
{
    /// <summary>
    /// 根据树节点定义组合条件对表格进行汇总的工具类
    /// </summary>
    public partial class CreateExcelReportByTreeClass
    {
        #region 森林资源统计制作表

        //根据树形结构范文获取列首，行首的头文字
        #region 生成地类按优势树种起源龄级统计表四列首标题

        public void ResetForestSourceRowHeadColumn4()
        {
            // Column header for the 乔木林 area and stock by age group sheet. Everything here is
            // appended: neither m_RowFieldStrLis nor m_ColumHeadTreeNode is cleared first, so
            // entries already present stay in front of the ones added here.
            sheetName = "乔木林面积蓄积按龄组统计表";
            // All four sheets in this file set the same unit text.
            unitStr = "单位:公顷";

            //先创建行首文本
            m_RowFieldStrLis.Add("统计单位");
            // After 统计单位, the row captions name the levels that ResetForestSourceRowTree4 places
            // under its title node: 森林起源, then 优势树种组.
            m_RowFieldStrLis.Add("森林起源");
            // The embedded "\r\n" splits this caption over two lines.
            m_RowFieldStrLis.Add("优势\r\n树种");
            //创建列首和树节点

            //先建第一级类别下面的节点
            FieldDomainValueItemObj domainItemObj;
            // The first two top-level columns select 地类 codes '111' and '112' and have no child
            // nodes. The columns after them each split into an area leaf and a stock leaf.
            TreeNode subNode = new TreeNode("纯林");
            domainItemObj = new FieldDomainValueItemObj("'111'", subNode.Text, "地类");
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("混交林");
            domainItemObj = new FieldDomainValueItemObj("'112'", subNode.Text, "地类");
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            // The 合计 column has no tag, so it names no 地类 or 龄组 code. Its two leaves use the
            // class-level captions areaText and xujiText rather than literal text.
            subNode = new TreeNode("合计");
            TreeNode leafNode = new TreeNode(areaText);
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode(xujiText);
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);


            // Five age-group columns follow, tagged with 龄组 codes '1' to '5' in order. Each has
            // the same two untagged leaves, so the whole tree ends with 1 + 1 + 2 + 5 × 2 = 14
            // leaf nodes.
            subNode = new TreeNode("幼龄林");
            // As everywhere in this file, the single quotes are part of the code string passed to
            // the tag, for example "'1'" rather than "1".
            domainItemObj = new FieldDomainValueItemObj("'1'", subNode.Text, "龄组");
            subNode.Tag = domainItemObj;

            leafNode = new TreeNode(areaText);
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode(xujiText);
            subNode.Nodes.Add(leafNode);

            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("中龄林");
            domainItemObj = new FieldDomainValueItemObj("'2'", subNode.Text, "龄组");
            subNode.Tag = domainItemObj;

            leafNode = new TreeNode(areaText);
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode(xujiText);
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("近龄林");
            domainItemObj = new FieldDomainValueItemObj("'3'", subNode.Text, "龄组");
            subNode.Tag = domainItemObj;

            leafNode = new TreeNode(areaText);
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode(xujiText);
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("成龄林");
            domainItemObj = new FieldDomainValueItemObj("'4'", subNode.Text, "龄组");
            subNode.Tag = domainItemObj;

            leafNode = new TreeNode(areaText);
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode(xujiText);
            subNode.Nodes.Add(leafNode);

            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("过龄林");
            domainItemObj = new FieldDomainValueItemObj("'5'", subNode.Text, "龄组");
            subNode.Tag = domainItemObj;

            leafNode = new TreeNode(areaText);
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode(xujiText);
            subNode.Nodes.Add(leafNode);

            m_ColumHeadTreeNode.Nodes.Add(subNode);
        }

        //使用自动图层历史记录查询条件
        public TreeNode ResetForestSourceRowTree4(List<ITable> inTableList, string subFilterStr,string inputUnitName)
        {

            // The title starts as inputUnitName. It is replaced by a name taken from the table
            // only when inputUnitName is non-empty and exactly one table is given. With an empty
            // inputUnitName the title stays empty, and with several tables it stays inputUnitName.
            string title = inputUnitName;
            if (title != string.Empty)
            {
                // Within this branch the dataset name is trimmed first. A non-empty subFilterStr
                // then replaces it with the text after the first '=', so "县='A01'" gives "'A01'",
                // and the quote removal below turns that into A01. A filter without '=' gives
                // IndexOf -1, so Substring(0) keeps the whole filter text.
                if (inTableList.Count == 1)
                {
                    // The first table is read through its IDataset interface to get the stored
                    // dataset name.
                    title = (inTableList[0] as IDataset).Name;
                    //1.1）图层名过滤
                    int unSlashIndex = title.IndexOf("_");
                    // Everything from the first '_' onward is dropped. For "sde.XB_ABC" the '_' is
                    // at index 6, which leaves "sde.XB".
                    if (unSlashIndex > -1)
                        title = title.Remove(unSlashIndex);
                    // Keeps the text after the first '.': for "sde.XB" the index is 3 and
                    // Substring(4) yields "XB". With no '.', IndexOf returns -1 and Substring(0)
                    // keeps the whole name.
                    title = title.Substring(title.IndexOf(".") + 1);

                    //1.2）用查询条件过滤标题
                    if (subFilterStr != string.Empty)
                        title = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }
            //去掉单引号
            title = title.Replace("'", "");

            // The root node carries only the cleaned title. The field chain is built as a separate
            // template and is not attached to it here.
            TreeNode rootNode = new TreeNode(title);
            // The template chain has 森林起源 as the first grouping level and 优势树种组 beneath it.
            // Neither node has a tag, so the levels are named only by their text.
            TreeNode rootColNode = new TreeNode("森林起源");
            TreeNode leafNode = new TreeNode("优势树种组");
            rootColNode.Nodes.Add(leafNode);
            // The call receives the title node, the field template, the same tables and the
            // unchanged subFilterStr.
            ExpandRowFilterByFieldNode(rootNode, rootColNode, inTableList, subFilterStr);

            // The caller gets the title node together with whatever ExpandRowFilterByFieldNode
            // attached to it. The template chain itself is not returned.
            return rootNode;
        }


        #endregion

        //生成生态公益林(地)面积测算表一头
        #region 生成生态公益林(地)面积测算表一头
        public void ResetForestSourceRowHeadColumn5()
        {
            // Column header for 生态公益林 area sheet (一). The row captions 工程类别, 事权等级 and 保护等级 follow
            // 统计单位 and mirror the three-level chain that ResetForestSourceRowTree5 builds.
            sheetName = "生态公益林(地)面积统计表(一)";
            unitStr = "单位:公顷";

            //先创建行首文本
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("工程类别");
            m_RowFieldStrLis.Add("事权等级");
            m_RowFieldStrLis.Add("保护等级");

            


            //创建列首和树节点
            FieldDomainValueItemObj domainItemObj;
            #region 
            // 有林地 is an untagged group. Its children are an untagged 计 total, the untagged 乔木林地
            // group (its own 小计 plus 纯林 '111' and 混交林 '112') and 竹林 '113'. In this sheet only leaf
            // nodes name 地类 codes.
            TreeNode subNode = new TreeNode("有林地");
            TreeNode leafNode = new TreeNode("计");
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("乔木林地");
            // The 小计 node is added before 纯林 and 混交林, so within 乔木林地 the subtotal comes first.
            TreeNode leafSubNode = new TreeNode("小计");
            leafNode.Nodes.Add(leafSubNode);

            //定义乔木林子节点，纯林和混交林
            TreeNode leafSubSubNode = new TreeNode("纯林");
            domainItemObj = new FieldDomainValueItemObj("'111'", leafSubSubNode.Text, "地类");
            leafSubSubNode.Tag = domainItemObj;
            leafNode.Nodes.Add(leafSubSubNode);

            leafSubSubNode = new TreeNode("混交林");
            domainItemObj = new FieldDomainValueItemObj("'112'", leafSubSubNode.Text, "地类");
            leafSubSubNode.Tag = domainItemObj;
            leafNode.Nodes.Add(leafSubSubNode);

            subNode.Nodes.Add(leafNode);

            //创建竹林子节点
            leafNode = new TreeNode("竹林");            
            domainItemObj = new FieldDomainValueItemObj("'113'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;            
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //创建疏林地节点
            subNode = new TreeNode("疏林地");
            // 疏林地 '120', and 苗圃地 '150' further down, are single tagged columns with no children.
            domainItemObj = new FieldDomainValueItemObj("'120'", subNode.Text, "地类");
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //灌木林地
            subNode = new TreeNode("灌木林地");
            // 灌木林地, 未成林地, 无立木林地 and 宜林地 follow one pattern: an untagged 计 first, then one tagged
            // leaf per 地类 code, such as '141' and '142' under 未成林地 or '161' to '163' under 无立木林地.
            leafNode = new TreeNode("计");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("灌木经济林");
            domainItemObj = new FieldDomainValueItemObj("'131'", leafSubSubNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("其它灌木林");
            domainItemObj = new FieldDomainValueItemObj("'132'", leafSubSubNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //未成林地
            subNode = new TreeNode("未成林地");
            leafNode = new TreeNode("计");
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("未成造林地");
            domainItemObj = new FieldDomainValueItemObj("'141'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("封育地");
            domainItemObj = new FieldDomainValueItemObj("'142'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //苗圃地
            subNode = new TreeNode("苗圃地");
            domainItemObj = new FieldDomainValueItemObj("'150'", subNode.Text, "地类");
            subNode.Tag = domainItemObj;          
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //无立木地
            subNode = new TreeNode("无立木林地");
            leafNode = new TreeNode("计");
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("采伐迹地");
            domainItemObj = new FieldDomainValueItemObj("'161'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("火烧迹地");
            domainItemObj = new FieldDomainValueItemObj("'162'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("其它无立木");
            domainItemObj = new FieldDomainValueItemObj("'163'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //宜林地
            subNode = new TreeNode("宜林地");
            leafNode = new TreeNode("计");
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("宜林荒地");
            domainItemObj = new FieldDomainValueItemObj("'171'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("宜林沙荒地");
            domainItemObj = new FieldDomainValueItemObj("'172'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);

            leafNode = new TreeNode("其它宜林地");
            domainItemObj = new FieldDomainValueItemObj("'173'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);
            #endregion
        }



        /// <summary>
        /// Row tree for sheet (一). The title is derived exactly as in ResetForestSourceRowTree4,
        /// and the template chain is 工程类别 → 事权等级 → 保护等级.
        /// </summary>
        public TreeNode ResetForestSourceRowTree5(List<ITable> inTableList, string subFilterStr,string inputUnitName)
        {

            string title = inputUnitName;
            if (title != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    title = (inTableList[0] as IDataset).Name;
                    //1.1）图层名过滤
                    int unSlashIndex = title.IndexOf("_");
                    if (unSlashIndex > -1)
                        title = title.Remove(unSlashIndex);
                    title = title.Substring(title.IndexOf(".") + 1);

                    //1.2）用查询条件过滤标题
                    if (subFilterStr != string.Empty)
                        title = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }
            //去掉单引号
            title = title.Replace("'", "");

            // The order of the chain matches the order of the captions that
            // ResetForestSourceRowHeadColumn5 appended after 统计单位.
            TreeNode rootNode = new TreeNode(title);
            TreeNode rootColNode = new TreeNode("工程类别");
            TreeNode leafNode = new TreeNode("事权等级");
            TreeNode subLeafNode = new TreeNode("保护等级");
            leafNode.Nodes.Add(subLeafNode);
            rootColNode.Nodes.Add(leafNode);
            ExpandRowFilterByFieldNode(rootNode, rootColNode, inTableList, subFilterStr);
            return rootNode;
        }
        #endregion

        //生成生态公益林(地)面积统计表(二)头
        #region 生成生态公益林(地)面积统计表(二)头
        public void ResetForestSourceRowHeadColumn6()
        {
            // Column header for sheet (二), with row captions 事权等级, 生态区位 and 生态功能等级. Unlike sheet
            // (一), each land class here is a single column whose tag carries a FilterStr covering
            // its sub-codes, instead of separate child columns.
            sheetName = "生态公益林(地)面积统计表(二)";
            unitStr = "单位:公顷";


            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("事权等级");
            m_RowFieldStrLis.Add("生态区位");
            m_RowFieldStrLis.Add("生态功能等级");
            


            //创建列首和树节点
            #region 
            //创建面积合计子节点
            TreeNode subNode = new TreeNode("合计");
            // The leading 合计 column has neither a tag nor children.
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            // Only 有林地 keeps child nodes in this sheet: an untagged 小计, 乔木林 and 竹林.
            subNode = new TreeNode("有林地");
            TreeNode leafSubNode = new TreeNode("小计");
            subNode.Nodes.Add(leafSubNode);


            TreeNode leafNode = new TreeNode("乔木林");
            // Besides the code '110', this tag gets an explicit FilterStr that ORs '111' and
            // '112'. One 乔木林 column therefore stands for the two codes that sheet (一) lists as
            // separate 纯林 and 混交林 columns.
            FieldDomainValueItemObj domainItemObj = new FieldDomainValueItemObj("'110'", leafNode.Text, "地类");
            domainItemObj.FilterStr = "(地类='111' Or 地类='112')";
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);

            //创建竹林子节点
            leafNode = new TreeNode("竹林");
            domainItemObj = new FieldDomainValueItemObj("'113'", leafNode.Text, "地类");
            leafNode.Tag = domainItemObj;
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //创建疏林地节点
            subNode = new TreeNode("疏林地");
            // 疏林地 '120' and 苗圃地 '150' have no sub-codes, so their tags get no FilterStr.
            domainItemObj = new FieldDomainValueItemObj("'120'", subNode.Text, "地类");
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //灌木林地
            subNode = new TreeNode("灌木林地");
            // Same pattern as 乔木林: a group code ending in 0 plus a FilterStr that ORs its
            // sub-codes, here '131' and '132'.
            domainItemObj = new FieldDomainValueItemObj("'130'", subNode.Text, "地类");
            domainItemObj.FilterStr = "(地类='131' Or 地类='132')";
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //未成林地
            subNode = new TreeNode("未成林地");
            // 未成林地 uses group code '140' with '141' and '142' in its FilterStr.
            domainItemObj = new FieldDomainValueItemObj("'140'", subNode.Text, "地类");
            domainItemObj.FilterStr = "(地类='141' Or 地类='142')";
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //苗圃地
            subNode = new TreeNode("苗圃地");
            domainItemObj = new FieldDomainValueItemObj("'150'", subNode.Text, "地类");
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //无立木林地
            subNode = new TreeNode("无立木林地");
            // 无立木林地 and 宜林地 each OR three sub-codes: '161' to '163' and '171' to '173'.
            domainItemObj = new FieldDomainValueItemObj("'160'", leafNode.Text, "地类");
            domainItemObj.FilterStr = "(地类='161' Or 地类='162' Or 地类='163')";
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //宜林地
            subNode = new TreeNode("宜林地");
            domainItemObj = new FieldDomainValueItemObj("'170'", leafNode.Text, "地类");
            domainItemObj.FilterStr = "(地类='171' Or 地类='172' Or 地类='173')";
            subNode.Tag = domainItemObj;
            m_ColumHeadTreeNode.Nodes.Add(subNode);
            #endregion
        }

        /// <summary>
        /// Row tree for sheet (二). The title is derived as in ResetForestSourceRowTree4, and the
        /// template chain is 事权等级 → 生态区位 → 生态功能等.
        /// </summary>
        public TreeNode ResetForestSourceRowTree6(List<ITable> inTableList, string subFilterStr, string inputUnitName)
        {

            string title = inputUnitName;
            if (title != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    title = (inTableList[0] as IDataset).Name;
                    //1.1）图层名过滤
                    int unSlashIndex = title.IndexOf("_");
                    if (unSlashIndex > -1)
                        title = title.Remove(unSlashIndex);
                    title = title.Substring(title.IndexOf(".") + 1);

                    //1.2）用查询条件过滤标题
                    if (subFilterStr != string.Empty)
                        title = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }
            //去掉单引号
            title = title.Replace("'", "");

            TreeNode rootNode = new TreeNode(title);
            TreeNode rootColNode = new TreeNode("事权等级");
            TreeNode leafNode = new TreeNode("生态区位");
            TreeNode subLeafNode = new TreeNode("生态功能等");
            leafNode.Nodes.Add(subLeafNode);
            rootColNode.Nodes.Add(leafNode);
            // As in the other template-based row trees, filling the rows is left to
            // ExpandRowFilterByFieldNode, with the unchanged subFilterStr.
            ExpandRowFilterByFieldNode(rootNode, rootColNode, inTableList, subFilterStr);
            return rootNode;
        }
        #endregion

        //生成用材林面积蓄积按龄级统计表
        #region 生成用材林面积蓄积按龄级统计表
        public void ResetForestSourceRowHeadColumn7()
        {
            // Column header for the 用材林 area and stock by age class sheet. After 统计单位 come 林木使用权
            // and 亚林种, matching the two levels that ResetForestSourceRowTree7 builds.
            sheetName = "用材林面积蓄积按龄级统计表";
            unitStr = "单位:公顷";

            //先创建行首文本
            m_RowFieldStrLis.Add("统计单位");
            m_RowFieldStrLis.Add("林木使用权");

            m_RowFieldStrLis.Add("亚林种");

            //创建列首和树节点
            FieldDomainValueItemObj domainItemObj;

            //创建面积合计子节点
            TreeNode subNode = new TreeNode("合计");

            //创建面积合计子节点
            TreeNode leafNode = new TreeNode("面积");
            // This sheet uses the literal captions 面积 and 蓄积 for its leaves, not the class-level
            // areaText and xujiText used by sheet 4.
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            // The untagged 合计 column comes first, with its own area and stock leaves.
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            //创建面积合计子节点
            subNode = new TreeNode("Ⅰ龄级");
            // Eight age-class columns follow, tagged with 龄级 codes '1' to '8' in order. Each has
            // two untagged leaves, so the tree ends with 2 + 8 × 2 = 18 leaf nodes.
            domainItemObj = new FieldDomainValueItemObj("'1'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;           
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("Ⅱ龄级");
            domainItemObj = new FieldDomainValueItemObj("'2'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("Ⅲ龄级");
            domainItemObj = new FieldDomainValueItemObj("'3'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("Ⅳ龄级");
            domainItemObj = new FieldDomainValueItemObj("'4'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("Ⅴ龄级");
            domainItemObj = new FieldDomainValueItemObj("'5'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("Ⅵ龄级");
            domainItemObj = new FieldDomainValueItemObj("'6'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("Ⅶ龄级");
            domainItemObj = new FieldDomainValueItemObj("'7'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);

            subNode = new TreeNode("Ⅷ以上龄级");
            domainItemObj = new FieldDomainValueItemObj("'8'", subNode.Text, "龄级");
            subNode.Tag = domainItemObj;
            leafNode = new TreeNode("面积");
            subNode.Nodes.Add(leafNode);
            leafNode = new TreeNode("蓄积");
            subNode.Nodes.Add(leafNode);
            m_ColumHeadTreeNode.Nodes.Add(subNode);
        }

        /// <summary>
        /// Row tree for sheet 7. Unlike sheets 4 to 6, it uses no template chain and does not call
        /// ExpandRowFilterByFieldNode. The middle level comes from the unique 林木使用权 values in the
        /// given tables under subFilterStr, and the bottom level is the fixed 林种 list.
        /// </summary>
        public TreeNode ResetForestSourceRowTree7(List<ITable> inTableList, string subFilterStr,string inputUnitName)
        {

            // The title is derived exactly as in ResetForestSourceRowTree4.
            string title = inputUnitName;
            if (title != string.Empty)
            {
                if (inTableList.Count == 1)
                {
                    title = (inTableList[0] as IDataset).Name;
                    //1.1）图层名过滤
                    int unSlashIndex = title.IndexOf("_");
                    if (unSlashIndex > -1)
                        title = title.Remove(unSlashIndex);
                    title = title.Substring(title.IndexOf(".") + 1);

                    //1.2）用查询条件过滤标题
                    if (subFilterStr != string.Empty)
                        title = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                }
            }
            //去掉单引号
            title = title.Replace("'", "");

            TreeNode rootNode = new TreeNode(title);
            // Reused for each use-right value; it is not used after the loop.
            TreeNode rootColNode = null;
            //1)获取林木使用权取值域
            ArrayList arrayLst = getUniquVal.GetFieldDomainValue(inTableList, "林木使用权", subFilterStr);
            // Each returned item becomes one node, with the item's string form as its text and the
            // item itself as its tag. This is the same kind of tag the column nodes carry. An
            // empty result leaves rootNode with no children.
            foreach (FieldDomainValueItemObj item in arrayLst)
            {
                rootColNode = new TreeNode(item.ToString());
                rootColNode.Tag = item;

                // AddSubForestTypeNode adds children to the node passed in and returns that same
                // node, so the reassignment leaves rootColNode unchanged. With k use-right values
                // the tree gets k × 23 林种 nodes.
                rootColNode = AddSubForestTypeNode(rootColNode);
                rootNode.Nodes.Add(rootColNode);
            }           

            // The returned tree is complete: its middle and bottom levels are all built in this
            // method.
            return rootNode;
        }

        /// <summary>
        /// Appends a fixed list of 23 林种 nodes to fieldsTree and returns the same instance. The
        /// codes are '111' to '117', '121' to '127', '231' to '233', '240' and '251' to '255',
        /// giving 7 + 7 + 3 + 1 + 5. Existing children are kept, and calling it twice on one node
        /// appends the list again.
        /// </summary>
        public TreeNode AddSubForestTypeNode(TreeNode fieldsTree)
        {
            #region 
            FieldDomainValueItemObj domainItemObj;
            TreeNode subNode = new TreeNode("水源涵养林");
            // Every tag in this list names the field 林种 and reuses the node's own text, and none
            // of the nodes gets children.
            domainItemObj = new FieldDomainValueItemObj("'111'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("水土保持林");
            domainItemObj = new FieldDomainValueItemObj("'112'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("防风固沙林");
            domainItemObj = new FieldDomainValueItemObj("'113'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("农田防护林");
            domainItemObj = new FieldDomainValueItemObj("'114'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("护岸林");
            domainItemObj = new FieldDomainValueItemObj("'115'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("护路林");
            domainItemObj = new FieldDomainValueItemObj("'116'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("其它防护林");
            domainItemObj = new FieldDomainValueItemObj("'117'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("国防林");
            domainItemObj = new FieldDomainValueItemObj("'121'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("实验林");
            domainItemObj = new FieldDomainValueItemObj("'122'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("母树林");
            domainItemObj = new FieldDomainValueItemObj("'123'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("环境保护林");
            domainItemObj = new FieldDomainValueItemObj("'124'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("风景林");
            domainItemObj = new FieldDomainValueItemObj("'125'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("名胜古迹和纪念林");
            domainItemObj = new FieldDomainValueItemObj("'126'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("自然保护区林");
            domainItemObj = new FieldDomainValueItemObj("'127'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("短轮伐期工用材林");
            domainItemObj = new FieldDomainValueItemObj("'231'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("速生丰产用材林");
            domainItemObj = new FieldDomainValueItemObj("'232'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            // This label is also used for code '123' above, so two sibling nodes share the text
            // 母树林 and differ only in the code in their tags.
            subNode = new TreeNode("母树林");
            domainItemObj = new FieldDomainValueItemObj("'233'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("薪炭林");
            domainItemObj = new FieldDomainValueItemObj("'240'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("果树林");
            domainItemObj = new FieldDomainValueItemObj("'251'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("食用原料林");
            domainItemObj = new FieldDomainValueItemObj("'252'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("林化工业原料林");
            domainItemObj = new FieldDomainValueItemObj("'253'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);


            subNode = new TreeNode("药用林");
            domainItemObj = new FieldDomainValueItemObj("'254'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);

            subNode = new TreeNode("其它经济林");
            domainItemObj = new FieldDomainValueItemObj("'255'", subNode.Text, "林种");
            subNode.Tag = domainItemObj;
            fieldsTree.Nodes.Add(subNode);
            #endregion

            return fieldsTree;
        }
        #endregion

        #endregion
    }
}
