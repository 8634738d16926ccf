/*
 * Walks a TreeView subtree recursively. BrowserNodes records every node's level and collects the
 * leaves in nodeArrList, then sorts the levels and takes the deepest as maxlevel.
 * AddAllNodeToArray instead collects every node except those captioned "行结构". Both add to lists
 * held by the instance, so a second call on the same instance adds to the earlier results.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

using FoundationControlsClsLib;

namespace StatisticReportLib
{
    class TreeViewProcess
    {
        public ArrayList nodeArrList;
        /// <summary>
        /// Holds the level list and maxlevel; one instance is reused and returned by every
        /// BrowserNodes call.
        /// </summary>
        private maxlevelAndcolumns pmaxlevelAndcolumns = new maxlevelAndcolumns();
        public TreeViewProcess()
        {
            nodeArrList = new ArrayList();
            pmaxlevelAndcolumns.PArrayList = new ArrayList();
        }
        public maxlevelAndcolumns BrowserNodes(TreeNode treeNode)
        {
            AddNodesToArray(treeNode, pmaxlevelAndcolumns.PArrayList);
            ArrayList aryList = pmaxlevelAndcolumns.PArrayList;
            aryList.Sort();
            // After sorting, the last entry is the largest: levels [0,1,2,1] give 2. Levels count
            // from the tree root, not from the node passed in.
            pmaxlevelAndcolumns.maxlevel = int.Parse(aryList[aryList.Count - 1].ToString());
            return pmaxlevelAndcolumns;

        }
        public void AddNodesToArray(TreeNode treeNode, ArrayList array)
        {
            // Pre-order: a node's level is recorded before its children's.
            array.Add(treeNode.Level);
            if (treeNode.Nodes.Count == 0)
            {
                //终结节点，要赋值节点的位置
                nodeArrList.Add(treeNode);
            }

            if (treeNode.Nodes.Count != 0)
            {
                foreach (TreeNode node in treeNode.Nodes)
                {
                    AddNodesToArray(node, array);
                }
            }
        }

        /// <summary>
        /// 这个方法是为了解决右键点击节点的情况不至于出错
        /// 递归出来行结构这一列的所有节点
        /// </summary>
        /// <param name="treeNode"></param>
        public void AddAllNodeToArray(TreeNode treeNode)
        {
            // Nodes captioned "行结构" are walked through but not collected, while their descendants
            // are.
            if (treeNode.Text != "行结构") nodeArrList.Add(treeNode);
            if (treeNode.Nodes.Count != 0)
            {
                foreach (TreeNode node in treeNode.Nodes)
                {
                    AddAllNodeToArray(node);
                }
            }
        }

        /// <summary>
        /// 存储最大的层数和列数的最大值
        /// </summary>
        public struct maxlevelAndcolumns
        {
            public int maxlevel;
            public ArrayList PArrayList;
        }


    }
}
