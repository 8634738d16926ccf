/*
 * Searches the node tree for nodes whose Name contains a given text. Execute clears every
 * selection and refreshes the tree control, then walks all matches in depth-first order, expanding
 * each match's ancestors and selecting and checking the match. The first match of the run is kept
 * in the static searchNode, and a message box reports when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.AvalonDock.Layout;
using RasterTransAddin.View;

namespace RasterTransAddin.View
{
    public class SearchTreeViewCommand : ICommand
    {
        /// <summary>
        /// Shared by all instances. It is only overwritten when a search finds something, so after
        /// a failed search it still holds the previous first match, or the initial blank node.
        /// </summary>
        public static NavigationTreeViewNodeItem searchNode = new NavigationTreeViewNodeItem();
        private readonly NavigationTreeViewNodeItemCollections _NodeTree;
        private IEnumerator<NavigationTreeViewNodeItem> _matchingEnumerator;

        public SearchTreeViewCommand(NavigationTreeViewNodeItemCollections familyTree)
        {
            _NodeTree = familyTree;
        }

        /// <summary>
        /// Determines whether this <see cref="SearchTreeViewCommand"/> can execute in its current state.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes the search on the node tree.
        /// </summary>
        /// <param name="parameter">The search text.</param>
        public void Execute(object parameter)
        {
            // A non-string parameter becomes null, which matches no node and so ends in the
            // no-match message.
            string searchText = parameter as string;
            ClearSelection(_NodeTree);

            // The cast throws if the docked content is not a NavigationNodeCtrl. The items are
            // refreshed before the new search runs.
            NavigationNodeCtrl w = (NavigationNodeCtrl)((LayoutContent)CatalogAnchorView.GetInstance).Content;
            w.trvNodes.Items.Refresh();
            ExecuteSearch(searchText);
        }
        /// <summary>
        /// 清空树节点上的选中状态属性
        /// </summary>
        /// <param name="nodeList">树</param>
        private void ClearSelection(NavigationTreeViewNodeItemCollections nodeList)
        {
            foreach (NavigationTreeViewNodeItem item in nodeList)
            {
                if (item.IsSelected == true)
                    item.IsSelected = false;
                ClearSelection(item.Children);
            }
        }
        /// <summary>
        /// 根据查询文本搜索某个节点，搜索结果设为选中状态对象
        /// </summary>
        /// <param name="_searchText">查询文本</param>
        private void ExecuteSearch(string _searchText)
        {
            // The enumerator arrives already moved to the first match, hence the do-while. With no
            // match, Current is null and the loop returns at once.
            VerifyMatchingEnumerator(_searchText);
            bool isFirst = true;
            do
            {
                NavigationTreeViewNodeItem item = _matchingEnumerator.Current;
                if (item == null)
                    return;
                for (NavigationTreeViewNodeItem ancestor = item.Parent;
                    ancestor != null;
                    ancestor = ancestor.Parent)
                {
                    // Assigning IsExpand also replaces any placeholder child of that ancestor with
                    // its real children.
                    ancestor.IsExpand = true;
                }
                item.IsSelected = true;
                // Checking propagates to the match's descendants and recomputes the check state of
                // its ancestors.
                item.IsChecked = true;
                if (isFirst)
                {
                    searchNode = item;
                    isFirst = false;
                }
            } while (_matchingEnumerator.MoveNext());
        }
        /// <summary>
        /// 遍历搜索树中的节点是否包含某个文本
        /// </summary>
        /// <param name="_searchText">查询文本</param>
        private void VerifyMatchingEnumerator(string _searchText)
        {
            var matchingNodes = this.FindMatches(_searchText, _NodeTree);

            _matchingEnumerator = matchingNodes.GetEnumerator();

            if (!_matchingEnumerator.MoveNext())
            {
                MessageBox.Show("未能匹配.", "请重试", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 遍历树并检查当前节点是否包含查询文本，当结果匹配时重新存储到新的树（IEnumerable）中
        /// </summary>
        /// <param name="searchText">查询文本</param>
        /// <param name="nodeList">树</param>
        /// <returns>匹配的节点</returns>
        private IEnumerable<NavigationTreeViewNodeItem> FindMatches(
            string searchText, NavigationTreeViewNodeItemCollections nodeList)
        {
            // Pre-order and lazy: a node is yielded before its descendants, and children are only
            // read as the caller advances. Children still hidden behind the placeholder are not
            // searched, since the placeholder's Name is never set.
            foreach (NavigationTreeViewNodeItem item in nodeList)
            {
                if (item.DisplayNameContainsText(searchText))
                    yield return item;

                // 在子节点中继续查找
                foreach (NavigationTreeViewNodeItem childMatch in
                    this.FindMatches(searchText, item.Children))
                    yield return childMatch;
            }
        }

        #region ICommand Members

        event EventHandler System.Windows.Input.ICommand.CanExecuteChanged
        {
            // Handlers are discarded, so bound controls never re-query CanExecute, which always
            // returns true anyway.
            add { }
            remove { }
        }

        #endregion
    }
}
