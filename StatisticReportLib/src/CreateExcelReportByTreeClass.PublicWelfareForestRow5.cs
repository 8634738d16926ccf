/*
 * Builds the row and column header structure for one forest statistic sheet.
 * ResetGongYiLinRowHeadColumn5 sets the sheet title and unit, appends five row field names, and
 * appends column header nodes under m_ColumHeadTreeNode. Each leaf node's Tag is a
 * FieldDomainValueItemObj holding a code, a label and a field name. ResetGongYiLinRowTree5 names a
 * unit root node, builds a fixed four-level chain of field names, and passes both with the tables
 * and filter to ExpandRowFilterByFieldNode. Both methods only append to shared members and never
 * clear them, so repeated calls add duplicate entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using ESRI.ArcGIS.Geodatabase;

using FoundationControlsClsLib;

namespace StatisticReportLib
{
    public partial class CreateExcelReportByTreeClass
    {
        public void ResetGongYiLinRowHeadColumn5()
        {
            this.sheetName = "江苏省生态公益林森林树冠脱叶、树叶褪色面积统计表";
            this.unitStr = "单位:公顷";

            // The order here matches the row tree: the unit node first, then the four levels
            // chained in ResetGongYiLinRowTree5.
            this.m_RowFieldStrLis.Add("统计单位");
            this.m_RowFieldStrLis.Add("林木所有权");
            this.m_RowFieldStrLis.Add("起源");
            this.m_RowFieldStrLis.Add("林种");
            this.m_RowFieldStrLis.Add("事权");

            TreeNode newTreeNode ;
            FieldDomainValueItemObj fieldDomainValueItemObj;

            //创建有林地菜单树
            newTreeNode = new TreeNode("有林地面积");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(110, newTreeNode.Text, "地类");
            // Both bounds are exclusive, so only codes 111, 112 and 113 pass; the code 110 given
            // above is not itself matched by this filter.
            fieldDomainValueItemObj.FilterStr = "地类>110 And 地类<114";
            newTreeNode.Tag = fieldDomainValueItemObj;
            this.m_ColumHeadTreeNode.Nodes.Add(newTreeNode);

            // This group node has no Tag; only its four children carry codes 1 to 4 for the field
            // named in their item objects.
            newTreeNode = new TreeNode("树冠脱叶面积");

            TreeNode newTreeNode1 = new TreeNode("无");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(1, newTreeNode1.Text, "树冠脱叶");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            newTreeNode1 = new TreeNode("轻");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(2, newTreeNode1.Text, "树冠脱叶");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            newTreeNode1 = new TreeNode("中");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(3, newTreeNode1.Text, "树冠脱叶");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            newTreeNode1 = new TreeNode("重");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(4, newTreeNode1.Text, "树冠脱叶");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            this.m_ColumHeadTreeNode.Nodes.Add(newTreeNode);

            // Same codes 1 to 4 as the previous group, but checked against a different field.
            newTreeNode = new TreeNode("树冠褐色面积");

            newTreeNode1 = new TreeNode("无");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(1, newTreeNode1.Text, "树冠褐色");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            newTreeNode1 = new TreeNode("轻");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(2, newTreeNode1.Text, "树冠褐色");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            newTreeNode1 = new TreeNode("中");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(3, newTreeNode1.Text, "树冠褐色");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            newTreeNode1 = new TreeNode("重");
            fieldDomainValueItemObj = new FieldDomainValueItemObj(4, newTreeNode1.Text, "树冠褐色");
            newTreeNode1.Tag = fieldDomainValueItemObj;
            newTreeNode.Nodes.Add(newTreeNode1);

            this.m_ColumHeadTreeNode.Nodes.Add(newTreeNode);
                       
        }
     
        public TreeNode ResetGongYiLinRowTree5(List<ITable> inTableList, string subFilterStr,string inputUnitName)
        {
            // Keeps inputUnitName unless it is non-empty and exactly one table is given.
            string nodeText = inputUnitName;
            if (nodeText != String.Empty)
            {
                if (inTableList.Count == 1)//省级报表，有一个table
                {
                    nodeText = ((IDataset)inTableList[0]).Name;

                    int index = nodeText.IndexOf("_");
                    if (index > -1)
                    {
                        // Example: a dataset name "DB.Unit_A" becomes "DB.Unit" here, then "Unit"
                        // after the next step; without a "." IndexOf gives -1, so Substring(0)
                        // keeps the whole text.
                        nodeText = nodeText.Remove(index);
                    }
                    nodeText = nodeText.Substring(nodeText.IndexOf(".") + 1);

                    if (subFilterStr != string.Empty)
                    {
                        // A non-empty filter overrides the table name with everything after its
                        // first "=", so "F=5" yields "5".
                        nodeText = subFilterStr.Substring(subFilterStr.IndexOf("=") + 1);
                    }
                }
            }


            TreeNode unitTreeNode = new TreeNode(nodeText);
            TreeNode parentTreeNode, sonTreeNode, grandSonTreeNode, greatGrandSonTreeNode;

            parentTreeNode = new TreeNode("林木所有权");
            sonTreeNode = new TreeNode("起源");
            grandSonTreeNode = new TreeNode("林种");
            greatGrandSonTreeNode = new TreeNode("事权");
            // Each level has exactly one child, giving a single chain that the expansion walks
            // level by level.
            grandSonTreeNode.Nodes.Add(greatGrandSonTreeNode);
            sonTreeNode.Nodes.Add(grandSonTreeNode);
            parentTreeNode.Nodes.Add(sonTreeNode);
                // ExpandRowFilterByFieldNode receives the unit node and fills it, so the returned
                // node carries the expanded rows.
                ExpandRowFilterByFieldNode(unitTreeNode, parentTreeNode, inTableList, subFilterStr);

            return unitTreeNode;
        }

        /// <summary>
        /// Describes a total row or column: its position, its label, and the indices of the nodes
        /// it sums.
        /// </summary>
        public struct SumNodeIndexAndNodesCount
        {
            public int hejiindex;//对应要统计的合计行或列次序
            public string textStr;//对应要统计合计行或列名
            public List<int> IndxLis;//起始和结束节点次序
        }
    }
}
