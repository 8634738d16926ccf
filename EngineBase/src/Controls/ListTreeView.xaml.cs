/*
 * Pairs a list of source items with a tree of relations and forwards user actions on them to
 * callbacks the host supplies as Action<object> delegates wrapped in commands. Hit-testing
 * handlers store the TreeViewItem under the pointer in one shared field, which also backs
 * ControlTreeViewSelectedItem. After most callbacks the control raises PropertyChanged with the
 * name "Dirty". Dragging a selected DataItem out of the list offers a copy, and dragging the
 * selected tree node (once node drag-sort is enabled) offers a move. During either drag an adorner
 * is shown, and a collapsed node hovered for over two seconds is expanded. A callback has to be
 * set before its event occurs, because a handler whose command is unset does nothing.
 */
using EngineBase.DragDrop;
using EngineBase.Services;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;

namespace EngineBase.Controls
{
    /// <summary>
    /// Interaction logic for ListTreeView.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    public partial class ListTreeView : UserControlEx, INotifyPropertyChanged
        {
        /// <summary>
        /// Holds the last TreeViewItem found under the pointer by the click, drop, drag-over and
        /// hover handlers, and each of them overwrites it. It is filled from
        /// trvRelations.SelectedItem only while it is still null.
        /// </summary>
        private TreeViewItem _trvSelectedItem;
        /// <summary>
        /// Backing delegate for PropertyChanged; the accessors below update it without locks, and
        /// the handlers read it directly to raise "Dirty".
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Each command stays null until its setter receives a non-null action; while it is null,
        /// the matching handler skips the call.
        /// </summary>
        private ICommand _trvDropCommand = null;                            // 树拖拽命令 
        private ICommand _trvMouseRightButtonDownCommand = null;            // 右键按钮命令
        private ICommand _trvKeyDownCommand = null;                         // 树按键命令
        private ICommand _trvSelectedValueChangedCommand = null;            // 选中树节点改变命令
        private ICommand _trvMouseDoubleClickCommand = null;                // 树双击命令
        private ICommand _trvMouseDownCommand = null;                       // 树MouseDown
        private ICommand _btnAddCommand = null;                             // Add 命令
        private ICommand _btnRemoveCommand = null;                          // Remove 命令
        private ICommand _btnClearCommand = null;                           // Clear 命令
        /// <summary>
        /// Effect that TreeView_DragOver reports to the drag source. The list drag's
        /// QueryContinueDrag sets Copy and the tree drag's sets Move, so it follows whichever drag
        /// is running.
        /// </summary>
        private DragDropEffects _dropEffect = DragDropEffects.Copy;

        //树绑定列表Dragsort时需要
        private DateTime mStartHoverTime = DateTime.MinValue;
        /// <summary>
        /// Together with mStartHoverTime, tracks which node the cursor is over during a drag and
        /// when it arrived there. Both are reset after every DoDragDrop returns, so each drag times
        /// hovering from scratch.
        /// </summary>
        private TreeViewItem mHoveredItem = null;
        /// <summary>
        /// Is non-null only while a drag started here is in progress, which lets the
        /// QueryContinueDrag handlers refresh the drag adorner.
        /// </summary>
        private AdornerLayer mAdornerLayer = null;

        public ListTreeView()
            {
            // Creates the named elements (trvRelations, LsvFields, ControlButtons and the grid
            // hosts) that every other member uses, so it must run before any of them is touched.
            InitializeComponent();
            }

        /// <summary>
        /// 设置树显示节点可排序可移动
        /// </summary>
        public bool CanTreeNodesDragSort
            {
            // The property is write-only. Because += does not check for duplicates, each true adds
            // another pair of subscriptions and each false removes one pair, so true followed by
            // true needs false twice to detach fully.
            set
                {
                if (value)
                    {
                    trvRelations.PreviewMouseMove += TrvRelations_PreviewMouseMove;
                    trvRelations.QueryContinueDrag += TrvRelations_QueryContinueDrag;
                    }
                else
                    {
                    trvRelations.PreviewMouseMove -= TrvRelations_PreviewMouseMove;
                    trvRelations.QueryContinueDrag -= TrvRelations_QueryContinueDrag;

                    }
                }
            }

        #region 通过属性获取List/Tee控件内容
        /// <summary>
        /// 获取List控件原始内容
        /// </summary>
        public System.Collections.IEnumerable ControlListViewItemsSource
            {
            get
                {
                // Passes the list's ItemsSource straight through; nothing is stored here.
                return this.LsvFields.ItemsSource;
                }
            set
                {
                this.LsvFields.ItemsSource = value;
                }
            }

        /// <summary>
        /// 获取Tree控件原始内容
        /// </summary>
        public System.Collections.IEnumerable ControlTreeViewItemsSource
            {
            get
                {
                return this.trvRelations.ItemsSource;
                }
            set
                {
                this.trvRelations.ItemsSource = value;
                }
            }

        /// <summary>
        /// 获取Tree控件选中的节点
        /// </summary>
        public TreeViewItem ControlTreeViewSelectedItem
            {
            get
                {
                // Returns the item a hit-test stored if there is one, so it can differ from the
                // tree's current selection. The as-cast yields null when SelectedItem is a data
                // object rather than a TreeViewItem container.
                if (this._trvSelectedItem == null)
                    this._trvSelectedItem = this.trvRelations.SelectedItem as TreeViewItem;
                return this._trvSelectedItem;
                }
            }
        #endregion

        #region 多选列表操作集
        /// <summary>
        /// 获取多选后的列表
        /// </summary>
        public System.Collections.IList ControlTreeViewSelectedItems
            {
            get
                {
                // The result comes entirely from TreeViewHelper.GetSelectedItems for trvRelations.
                return EngineBase.ControlHelper.TreeViewHelper.GetSelectedItems(this.trvRelations);
                }
            }

        /// <summary>
        /// 设置树是否支持可多选
        /// </summary>
        public void TreeViewEabledMultiSelected(bool enbaled)
            {
            // btnRemove_Click reads this same flag back to decide whether Remove receives a list
            // of items or a single item.
            EngineBase.ControlHelper.TreeViewHelper.SetEnableMultiSelect(this.trvRelations, enbaled);
            } 
        #endregion
         
        /// <summary>
        /// Raised when the content of the control has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
            {
            // Lock-free add: it combines the new handler with a snapshot of the field, and
            // CompareExchange stores the result only if the field still equals that snapshot. If
            // another thread changed the field in between, the returned value differs and the loop
            // retries using it.
            add
                {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currentHandler = this.propertyChanged;
                do
                    {
                    oldHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newHandler, oldHandler);
                    }
                while (currentHandler != oldHandler);
                }

            // Works the same way as add but with Delegate.Remove. Removing a handler that was
            // never added leaves the delegate unchanged, so the first exchange succeeds.
            remove
                {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currentHandler = this.propertyChanged;
                do
                    {
                    oldHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newHandler, oldHandler);
                    }
                while (currentHandler != oldHandler);
                }
            }

        /// <summary>
        /// 获取或设置按钮栏状态
        /// </summary>
        public Visibility ControlButtonsVisibility
            {
            get
                {
                // Reads and writes the Visibility of ControlButtons directly; it holds no state of
                // its own.
                return this.ControlButtons.Visibility;
                }
            set
                {
                this.ControlButtons.Visibility = value;
                }
            }

        /// <summary>
        /// 设置或获取List的选中模式
        /// </summary>
        public SelectionMode ListViewSelectionMode
            {
            get
                {
                return this.LsvFields.SelectionMode;
                }
            set
                {
                this.LsvFields.SelectionMode = value;
                }
            }

        #region 事件连接区
        /// <summary>
        /// 设置TreeView的拖拽事件
        /// </summary>
        public void SetTreeViewDropCommand(Action<object> excute)
            {
            // A null action is ignored and any previously set command is kept, so none of these
            // setters can clear a command. The action receives whatever argument the matching
            // handler passes to Execute.
            if (excute != null)
                this._trvDropCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置TreeView的右键按下事件
        /// </summary>
        public void SetTreeViewMouseRightButtonDownCommand(Action<object> excute)
            {
            // The callback receives the TreeViewItem container that was hit, not its bound data
            // item.
            if (excute != null)
                this._trvMouseRightButtonDownCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置TreeView的MouseDown事件
        /// </summary>
        public void SetTreeViewMouseDownCommand(Action<object> excute)
            {
            if (excute != null)
                this._trvMouseDownCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置TreeView的双击事件
        /// </summary>
        public void SetTreeViewMouseDoubleClickCommand(Action<object> excute)
            {
            if (excute != null)
                this._trvMouseDoubleClickCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置TreeView的按键事件
        /// </summary>
        public void SetTreeViewKeyDownCommandCommand(Action<object> excute)
            {
            // This callback receives the raw KeyEventArgs, not a tree item. Because it runs on the
            // preview event, setting Handled there stops the key from reaching the tree.
            if (excute != null)
                this._trvKeyDownCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置TreeView的选中节点改变事件
        /// </summary>
        public void SetTreeViewSelectionChangedCommandCommand(Action<object> excute)
            {
            // This callback receives the RoutedPropertyChangedEventArgs<object> with the old and
            // new values. Unlike the other tree callbacks, no "Dirty" notification follows it.
            if (excute != null)
                this._trvSelectedValueChangedCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置add按钮点击事件
        /// </summary>
        public void SetAddButtonClickCommand(Action<object> excute)
            {
            // The Add callback receives LsvFields.SelectedItems, the live selection collection of
            // the list.
            if (excute != null)
                this._btnAddCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置Remove按钮点击事件
        /// </summary>
        public void SetRemoveButtonClickCommand(Action<object> excute)
            {
            if (excute != null)
                this._btnRemoveCommand = new DelegateCommand(excute);
            }

        /// <summary>
        /// 设置Clear按钮点击事件
        /// </summary>
        public void SetClearButtonClickCommand(Action<object> excute)
            {
            if (excute != null)
                this._btnClearCommand = new DelegateCommand(excute);
            }
        #endregion

        #region 刷新方法区
        /// <summary>
        /// 刷新tree控件
        /// </summary>
        public void TreeViewItemsRefresh()
            {
            // Regenerates the tree's items from its source, then notifies listeners with "Dirty"
            // even though no callback ran.
            this.trvRelations.Items.Refresh();
            if (this.propertyChanged != null)
                this.propertyChanged(this, new PropertyChangedEventArgs("Dirty"));
            }

        /// <summary>
        /// 刷新List控件
        /// </summary>
        public void ListViewItemsRefresh()
            {
            this.LsvFields.Items.Refresh();
            if (this.propertyChanged != null)
                this.propertyChanged(this, new PropertyChangedEventArgs("Dirty"));
            }
        
        /// <summary>
        /// 更新Tree布局
        /// </summary>
        public void TreeViewItemsUpdateLayout()
            {
            // Forces a synchronous layout pass. Item containers and hit-testing then reflect
            // recent changes before any code reads them.
            this.trvRelations.UpdateLayout();
            }

        /// <summary>
        /// 更新List布局
        /// </summary>
        public void ListViewUpdateLayout()
            {
            this.LsvFields.UpdateLayout();
            } 
        #endregion

        #region 事件
        /// <summary>
        /// Hit-tests at the click point and walks up from the hit visual to the enclosing
        /// TreeViewItem. Clicks on empty tree area return early without calling the command.
        /// "Dirty" is raised only when a command actually ran.
        /// </summary>
        private void trvRelations_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
            {
            TreeView treeView = sender as TreeView;
            Point position = e.GetPosition(treeView);
            HitTestResult hit = VisualTreeHelper.HitTest(treeView, position);
            if (hit == null)
                return;
            this._trvSelectedItem = Utils.FindVisualParent<TreeViewItem>(hit.VisualHit);
            if (this._trvSelectedItem == null)
                return;
            if (this._trvMouseRightButtonDownCommand != null)
                {
                this._trvMouseRightButtonDownCommand.Execute(this._trvSelectedItem);
                if (this.propertyChanged != null)
                    this.propertyChanged(this, new PropertyChangedEventArgs("Dirty"));
                }
            }

        /// <summary>
        /// The preview mouse-down event fires for every button, so a right click can run both this
        /// command and the right-button command, each with the same hit item.
        /// </summary>
        private void trvRelations_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
            TreeView treeView = sender as TreeView;
            Point position = e.GetPosition(treeView);
            HitTestResult hit = VisualTreeHelper.HitTest(treeView, position);
            if (hit == null)
                return;
            this._trvSelectedItem = Utils.FindVisualParent<TreeViewItem>(hit.VisualHit);
            if (this._trvSelectedItem == null)
                return;
            if (this._trvMouseDownCommand != null)
                {
                this._trvMouseDownCommand.Execute(this._trvSelectedItem);
                if (this.propertyChanged != null)
                    this.propertyChanged(this, new PropertyChangedEventArgs("Dirty"));
                }
            }

        /// <summary>
        /// Each click of a double click also passes through trvRelations_PreviewMouseDown, so that
        /// command runs before this one for the same item.
        /// </summary>
        private void trvRelations_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
            {
            TreeView treeView = sender as TreeView;
            Point position = e.GetPosition(treeView);
            HitTestResult hit = VisualTreeHelper.HitTest(treeView, position);
            if (hit == null)
                return;
            this._trvSelectedItem = Utils.FindVisualParent<TreeViewItem>(hit.VisualHit);
            if (this._trvSelectedItem == null)
                return;
            if (this._trvMouseDoubleClickCommand != null)
                {
                this._trvMouseDoubleClickCommand.Execute(this._trvSelectedItem);
                if (this.propertyChanged != null)
                    this.propertyChanged(this, new PropertyChangedEventArgs("Dirty"));
                }
            }

        /// <summary>
        /// Raises "Dirty" after every key press whenever a key command is set, whether or not the
        /// callback changed anything.
        /// </summary>
        private void trvRelations_PreviewKeyDown(object sender, KeyEventArgs e)
            {
            if (this._trvKeyDownCommand != null)
                {
                this._trvKeyDownCommand.Execute(e);
                if (this.propertyChanged != null)
                    this.propertyChanged(this, new PropertyChangedEventArgs("Dirty"));
                }
            }

        /// <summary>
        /// Forwards the raw selection-change arguments; _trvSelectedItem is not updated here.
        /// </summary>
        private void trvRelations_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
            {
            if (this._trvSelectedValueChangedCommand != null)
                this._trvSelectedValueChangedCommand.Execute(e);
            }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
            {
            // In SelectionMode.Single the collection holds at most one item. With nothing selected
            // it is empty, and the callback still runs.
            if (this._btnAddCommand != null)
                this._btnAddCommand.Execute(this.LsvFields.SelectedItems);
            }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
            {
            if (this._btnRemoveCommand == null)
                return;
            // With multi-select on, Remove receives the helper's list; otherwise it receives
            // trvRelations.SelectedItem, which is null when nothing is selected.
            if (EngineBase.ControlHelper.TreeViewHelper.GetEnableMultiSelect(this.trvRelations))
                this._btnRemoveCommand.Execute(EngineBase.ControlHelper.TreeViewHelper.GetSelectedItems(this.trvRelations));
            else
                this._btnRemoveCommand.Execute(this.trvRelations.SelectedItem);
            }

        private void btnClear_Click(object sender, RoutedEventArgs e)
            {
            // Clear receives null, so its callback must get whatever it needs from elsewhere.
            if (this._btnClearCommand != null)
                this._btnClearCommand.Execute(null);
            }

        private void TreeView_DragOver(object sender, DragEventArgs e)
            {
            try
                {
                TreeView treeView = sender as TreeView;
                if (treeView == null)
                    return;
                // The effect starts at None, so the early returns below leave the drop refused
                // when nothing is under the pointer.
                e.Effects = DragDropEffects.None;
                Point position = e.GetPosition(treeView);
                HitTestResult hit = VisualTreeHelper.HitTest(treeView, position);
                if (hit == null)
                    return;
                // Selecting the node under the cursor shows the user where the drop will land. If
                // the hit is tree background with no node, nothing is selected, but the effect
                // below is still allowed.
                this._trvSelectedItem = Utils.FindVisualParent<TreeViewItem>(hit.VisualHit);
                if (this._trvSelectedItem != null)
                    this._trvSelectedItem.IsSelected = true;
                e.Effects = this._dropEffect;
                // Checking hover here as well as in QueryContinueDrag keeps the expand timer
                // advancing while the cursor is over the tree.
                UpdateTreeViewExpandingState();
                }
            catch (Exception ex)
                {
                // Exceptions are shown through the message service instead of escaping from the
                // drag callback.
                WpfMessageService.SafeThreadShowException(ex, "错误", null);
                }
            }

        private void TreeView_Drop(object sender, DragEventArgs e)
            {
            try
                {
                TreeView treeView = sender as TreeView;
                if (treeView == null)
                    return;
                Point position = e.GetPosition(treeView);
                HitTestResult hit = VisualTreeHelper.HitTest(treeView, position);
                if (hit == null)
                    return;
                // A drop outside any node stops here and the command is not called. Otherwise the
                // target node is left in _trvSelectedItem, where the callback can read it through
                // ControlTreeViewSelectedItem.
                this._trvSelectedItem = Utils.FindVisualParent<TreeViewItem>(hit.VisualHit);
                if (this._trvSelectedItem == null)
                    return;
                // The callback receives the DragEventArgs and must read e.Data itself; "Dirty" is
                // raised even when no drop command is set.
                if (this._trvDropCommand != null)
                    this._trvDropCommand.Execute(e);
                if (this.propertyChanged != null)
                    this.propertyChanged(this, new PropertyChangedEventArgs("Dirty"));
                }
            catch (Exception ex)
                {
                WpfMessageService.SafeThreadShowException(ex, "错误", null);
                }
            }

        private void LsvFields_PreviewMouseMove(object sender, MouseEventArgs e)
            {
            try
                {
                ListView listView = sender as ListView;
                if (listView == null)
                    return;
                // Moving without the left button held only clears the layer reference, so plain
                // hovering never starts a drag.
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                    {
                    this.mAdornerLayer = null;
                    return;
                    }
                Point position = e.GetPosition(listView);
                HitTestResult hit = VisualTreeHelper.HitTest(listView, position);
                if (hit == null)
                    return;
                ListBoxItem listItem = Utils.FindVisualParent<ListBoxItem>(hit.VisualHit);
                // A drag starts only from the item that is already selected and only when it is a
                // DataItem, so the user selects first and drags second.
                if (listItem == null || listItem.Content != listView.SelectedItem || !(listView.SelectedItem is DataItem))
                    return;

                // The adorner is placed in the layer found for DraGridHost and stays there for the
                // whole drag.
                DragDropAdorner adorner = new DragDropAdorner(listItem);
                this.mAdornerLayer = AdornerLayer.GetAdornerLayer(this.DraGridHost);
                this.mAdornerLayer.Add(adorner);

                DataItem dataItem = listItem.Content as DataItem;
                // The data object carries whatever dataItem.Clone returns, not the list entry
                // itself.
                DataObject dataObject = new DataObject(dataItem.Clone());
                // DoDragDrop blocks until the drop or cancel; meanwhile QueryContinueDrag and the
                // tree's DragOver run, and the code below executes only after the drag ends.
                System.Windows.DragDrop.DoDragDrop(listView, dataObject, DragDropEffects.Copy);

                // Resets hover tracking and removes the adorner so the next drag starts clean.
                this.mStartHoverTime = DateTime.MinValue;
                this.mHoveredItem = null;
                this.mAdornerLayer.Remove(adorner);
                this.mAdornerLayer = null;
                }
            catch (Exception ex)
                {
                // The list drag reports errors to the user, whereas the tree drag below discards
                // them.
                WpfMessageService.SafeThreadShowException(ex, "错误", null);
                }
            }

        private void LsvFields_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
            {
            // Sets the effect to Copy so the tree's DragOver reports Copy for a drag from the
            // list.
            this._dropEffect = DragDropEffects.Copy;
            if (this.mAdornerLayer != null)
                this.mAdornerLayer.Update();
            UpdateTreeViewExpandingState();
            }

        /// <summary>
        /// 拖拽悬停在节点上超过两秒时展开该节点
        /// </summary>
        private void UpdateTreeViewExpandingState()
            {
            // Takes the screen cursor position through GetCursorPos, because this runs from drag
            // callbacks that have no mouse event arguments. PointFromScreen then converts it to
            // tree coordinates.
            Win32.POINT cursor = new Win32.POINT();
            if (!Win32.GetCursorPos(ref cursor))
                return;
            Point position = this.trvRelations.PointFromScreen(new Point(cursor.X, cursor.Y));
            HitTestResult hit = VisualTreeHelper.HitTest(this.trvRelations, position);
            if (hit == null)
                return;
            // This also overwrites _trvSelectedItem, so after a drag it holds the last node
            // hovered.
            this._trvSelectedItem = Utils.FindVisualParent<TreeViewItem>(hit.VisualHit);
            if (this._trvSelectedItem == null)
                return;
            // Example: the cursor enters node A at 0 s, so A is stored and timing starts. A check
            // at 1.5 s does nothing. At 2.1 s A is still hovered, has children and is collapsed,
            // so it is expanded. Moving to node B restarts the timer.
            if (this.mHoveredItem != this._trvSelectedItem)
                {
                this.mHoveredItem = this._trvSelectedItem;
                this.mStartHoverTime = DateTime.Now;
                }
            else if (this.mHoveredItem.Items.Count > 0 && !this.mHoveredItem.IsExpanded && DateTime.Now - this.mStartHoverTime > TimeSpan.FromSeconds(2))
                {
                this.mHoveredItem.IsExpanded = true;
                }
            }

        private void TrvRelations_PreviewMouseMove(object sender, MouseEventArgs e)
            {
            try
                {
                TreeView treeView = sender as TreeView;
                if (treeView == null)
                    return;
                // Like the list drag, this clears the layer reference and returns unless the left
                // button is down.
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                    {
                    this.mAdornerLayer = null;
                    return;
                    }
                Point position = e.GetPosition(treeView);
                HitTestResult hit = VisualTreeHelper.HitTest(treeView, position);
                if (hit == null)
                    return;
                TreeViewItem treeItem = Utils.FindVisualParent<TreeViewItem>(hit.VisualHit);
                // Compares the container's Header with SelectedItem, so the drag starts only from
                // the node whose content is the selected item.
                if (treeItem == null || treeItem.Header != treeView.SelectedItem)
                    return;

                DragDropAdorner adorner = new DragDropAdorner(treeItem);
                // The adorner goes into the layer found for TrvGridHost, not the list's host.
                this.mAdornerLayer = AdornerLayer.GetAdornerLayer(this.TrvGridHost);
                this.mAdornerLayer.Add(adorner);

                // The data object carries the Header itself, not a copy, and the allowed effect is
                // Move.
                DataObject dataObject = new DataObject(treeItem.Header);
                System.Windows.DragDrop.DoDragDrop(treeView, dataObject, DragDropEffects.Move);

                // Resets hover tracking and removes the adorner after DoDragDrop returns, as the
                // list drag does.
                this.mStartHoverTime = DateTime.MinValue;
                this.mHoveredItem = null;
                this.mAdornerLayer.Remove(adorner);
                this.mAdornerLayer = null;
                }
            catch (Exception)
                {
                }
            }

        private void TrvRelations_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
            {
            // Sets the effect to Move so the tree's DragOver reports Move while a node is dragged,
            // then refreshes the adorner and checks hover-expansion.
            this._dropEffect = DragDropEffects.Move;
            if (this.mAdornerLayer != null)
                this.mAdornerLayer.Update();
            UpdateTreeViewExpandingState();
            }
        #endregion
    }
}
