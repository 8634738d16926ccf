/*
 * Searches a list of tree view model roots by title, depth first, returning the first matching
 * node or null. GetTreeViewNode walks the roots in list order and hands each root that does not
 * match to GetTreeViewChileNode. That method recurses through Children the same way, so a match
 * deep under an earlier root wins over one on a later root.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EngineBase.Controls
{
    public class TreeViewHierarchyViewModelCollection : List<TreeViewHierarchyViewModel>
    {
        /// <summary>
        /// 根据title查询TreeViewHierarchyViewModel项
        /// </summary>
        /// <returns>找到的node</returns>
        public TreeViewHierarchyViewModel GetTreeViewNode(string title, bool isEqual = true)
        {
            TreeViewHierarchyViewModel ret = null;
            // A null, empty or whitespace-only title is rejected up front and finds nothing.
            if (title == null || string.IsNullOrEmpty(title.Trim())) return null;
            foreach (TreeViewHierarchyViewModel item in this)
            {
                // When isEqual is true, the title must match exactly, case included. When it is
                // false, any title containing the text also matches, so "ab" matches "cab".
                if (isEqual)
                {
                    if (item.Title == title)
                    {
                        return item;
                    }
                    else
                    {
                        // Only a non-null result stops the loop; otherwise the search goes on with
                        // the next root.
                        TreeViewHierarchyViewModel retNode = GetTreeViewChileNode(item, title, isEqual);
                        if (retNode != null)
                            return retNode;
                    }
                }
                else
                {
                    if (item.Title == title || item.Title.Contains(title))
                    {
                        return item;
                    }
                    else
                    {
                        TreeViewHierarchyViewModel retNode = GetTreeViewChileNode(item, title, isEqual);
                        if (retNode != null)
                            return retNode;
                    }
                }
            }
            return ret;
        }

        private TreeViewHierarchyViewModel GetTreeViewChileNode(TreeViewHierarchyViewModel parent, string title, bool isEqual = true)
        {
            TreeViewHierarchyViewModel ret = null;
            // A node with null Children ends this branch with null, letting the caller try the
            // next sibling.
            if (title == null || string.IsNullOrEmpty(title.Trim()) || parent == null || parent.Children == null) return null;
            foreach (TreeViewHierarchyViewModel item in parent.Children)
            {
                if (isEqual)
                {
                    if (item.Title == title)
                    {
                        return item;
                    }
                    else
                    {
                        // Example: with roots A (child B, whose child is C) and D, searching "C"
                        // visits A, B, then C and returns it before D is looked at.
                        TreeViewHierarchyViewModel retNode = GetTreeViewChileNode(item, title, isEqual);
                        if (retNode != null)
                            return retNode;
                    }
                }
                else
                {
                    if (item.Title == title || item.Title.Contains(title))
                    {
                        return item;
                    }
                    else
                    {
                        TreeViewHierarchyViewModel retNode = GetTreeViewChileNode(item, title, isEqual);
                        if (retNode != null)
                            return retNode;
                    }
                }
            }
            return ret;
        }
    }
}
