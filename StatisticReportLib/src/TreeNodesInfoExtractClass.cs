/*
 * Walks a TreeView subtree to collect node levels, the deepest level, and either the leaf nodes or
 * all nodes except those titled 行结构 and 列结构.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace StatisticReportLib
{
    //提取结构数组信息
    class TreeNodesInfoExtractClass
    {
        public int maxlevel;
        public List<int> m_LevelIntLis;
        public List<TreeNode> nodeArrList;
        public TreeNodesInfoExtractClass()
        {
            nodeArrList = new List<TreeNode>();
            this.m_LevelIntLis = new List<int>();
        }
        /// <summary>
        /// Results accumulate across calls. tArr is the same list as the field, so sorting reorders
        /// the field itself. Levels 0, 1, 2 give maxlevel 2. The list is never empty here, because
        /// the walk adds the start node.
        /// </summary>
        public void BrowserNodes(TreeNode treeNode)
        {
            this.AddNodesToArray(treeNode,m_LevelIntLis);
            List<int> tArr = this.m_LevelIntLis;
            tArr.Sort();
            maxlevel = int.Parse(tArr[tArr.Count - 1].ToString());
        }
        /// <summary>
        /// Records every node's level, but adds only childless nodes to nodeArrList.
        /// </summary>
        public void AddNodesToArray(TreeNode treeNode, List<int> array)
        {
            array.Add(treeNode.Level);
            if (treeNode.Nodes.Count == 0)
            {
                this.nodeArrList.Add(treeNode);
            }
            if (treeNode.Nodes.Count != 0)
            {
                foreach (TreeNode tn in treeNode.Nodes)
                {
                    this.AddNodesToArray(tn, array);
                }
            }
        }
        public void AddAllNodeToArray(TreeNode treeNode)
        {
            if(treeNode.Text != "行结构" && treeNode.Text != "列结构")
                this.nodeArrList.Add(treeNode);
            if (treeNode.Nodes.Count != 0)
            {
                foreach (TreeNode tn in treeNode.Nodes)
                {
                    this.AddAllNodeToArray(tn);
                }
            }
        }
    }
}
