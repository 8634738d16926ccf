/*
 * Shows a dockable right-side panel listing the tasks kept in BaseProcessService's finished queue
 * and task list, with a right-click menu to start, cancel, delete or clear them. CreateInstance
 * builds one shared instance and wires its list control. Each time the panel becomes visible the
 * list is rebuilt from both shared collections under their SyncRoot locks, and it is dropped when
 * the panel hides. While the panel is shown, new tasks arrive through AddTaskEventHandler. Each
 * mouse press sets _selectTask, which the menu commands then read. RequerySuggested redraws rows,
 * and language changes update the title and the AvalonDock culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using EngineBase.Services;
using System.Windows.Controls;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace EngineBase.GUI
{
    public class ProgressBarListAnchorView : WinControlAnchorView
    {
        /// <summary>
        /// Null until CreateInstance runs, and null again after OnClosed clears it.
        /// </summary>
        public static ProgressBarListAnchorView Instance { get { return m_instace; } }

        private static ProgressBarListAnchorView m_instace = null; 
        private ContextMenu _contextMenu;
        private IEngineBaseTask _selectTask;

        private IPropertyService propertyService = null;
        private ProgressBarListViewCtrl proBarLisViewCtrl;
        private EventHandler _requerySuggestedHandler;

        /// <summary>
        /// The first call creates the instance and fills it; later calls return the same object
        /// until the panel closes.
        /// </summary>
        public static ProgressBarListAnchorView CreateInstance()
        {
            if (m_instace == null)
            {
                m_instace = new ProgressBarListAnchorView();
                // The base constructor does not call InitializeWinControl, so it is called here;
                // without it the panel would have no list control and no event wiring.
                m_instace.InitializeWinControl();
            }
            return m_instace;
        }
        
        private ProgressBarListAnchorView()
        {
            this.AutoHideWidth = 300;
            this.Title = SystemStringService.GetResourceString("ViewTitle_TaskProgressAnchorName");
            this.AnchorSide = EnumAnchorLayoutSide.Right;

            // The delegate is kept in a field because CommandManager.RequerySuggested holds its
            // handlers only weakly; an unreferenced delegate could be collected and refreshing
            // would stop.
            _requerySuggestedHandler = new EventHandler(CommandManager_RequerySuggested);
            CommandManager.RequerySuggested += _requerySuggestedHandler;

            //多语言更新处理
            propertyService = ICSharpCode.Core.ServiceSingleton.GetRequiredService<IPropertyService>(true);
            propertyService.LanguageTypeChanged += new LanguageTypeChangedEnentHandle(OnLanguageTypeChanged);
        }

        #region 多语言支持

        private void OnLanguageTypeChanged(object sender, LanguageTypeChangedEnentArgs e)
        {
            this.Title = SystemStringService.GetResourceString("ViewTitle_TaskProgressAnchorName");
            // Only Chinese and English map to a culture; any other language updates the title but
            // leaves the AvalonDock resource culture unchanged.
            switch(e.NewLanguage) 
            {
                case LanguageType.Chinese:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = CultureInfo.GetCultureInfo("zh-Hans");
                    break;
                case LanguageType.English:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = CultureInfo.GetCultureInfo("en");
                    break;
            }
        }

        #endregion

        #region 事件处理
        /// <summary>
        /// WPF raises RequerySuggested when it re-evaluates command states, so task rows are
        /// redrawn with current status. Content is null while hidden, so nothing happens then.
        /// </summary>
        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            var subView = this.Content as ProgressBarListViewCtrl;
            if (subView != null)
                subView.listViewProgressCtrl.Items.Refresh();
        }

        private void ExecuteCommandStart(object sender)
        {
            if(_selectTask != null)
            {
                _selectTask.Run();
            }
        }

        /// <summary>
        /// Start is enabled for a selected task in any status other than Finished, Running or
        /// ErroStop.
        /// </summary>
        private bool CanExecuteCommandStart(object sender)
        {
            if (_selectTask == null)
                return false;
            return !(_selectTask.TaskStatus == TaskItemStatusEnum.Finished || _selectTask.TaskStatus == TaskItemStatusEnum.Running || _selectTask.TaskStatus == TaskItemStatusEnum.ErroStop);
        }

        private void ExecuteCommandCancel(object sender)
        {
            if (_selectTask != null)
            {
                _selectTask.Cancel();
            }
        }

        /// <summary>
        /// Cancel is enabled only while the selected task is Running.
        /// </summary>
        private bool CanExecuteCommandCancel(object sender)
        {
            if (_selectTask == null)
                return false;
            return (_selectTask.TaskStatus == TaskItemStatusEnum.Running);
        }

        /// <summary>
        /// The task is removed from the displayed collection and from both shared collections. Each
        /// shared collection is changed under its own SyncRoot lock, the same lock used when the
        /// list is rebuilt. Contains is checked before each Remove.
        /// </summary>
        private void ExecuteCommandDelete(object sender)
        {
            //UI中删除
            var subView = this.Content as ProgressBarListViewCtrl;
            var tasks = subView.listViewProgressCtrl.ItemsSource as ObservableCollection<IEngineBaseTask>;
            if (tasks != null)
            {
                if (tasks.Contains(_selectTask))
                    tasks.Remove(_selectTask);
            }
            //队列中删除
            lock (BaseProcessService._finishedTaskQueue.SyncRoot)
            {
                if (BaseProcessService._finishedTaskQueue.Contains(_selectTask))
                    BaseProcessService._finishedTaskQueue.Remove(_selectTask);
            }
            lock (BaseProcessService._taskList.SyncRoot)
            {
                if (BaseProcessService._taskList.Contains(_selectTask))
                    BaseProcessService._taskList.Remove(_selectTask);
            }
        }

        private bool CanExecuteCommandDelete(object sender)
        {
            return !(_selectTask == null);
        }

        /// <summary>
        /// Empties the displayed collection and then removes every task from both shared
        /// collections. Each collection is locked separately, so they are not cleared as one step.
        /// </summary>
        private void ExecuteCommandClear(object sender)
        {
            //UI中清零
            var subView = this.Content as ProgressBarListViewCtrl;
            var tasks = subView.listViewProgressCtrl.ItemsSource as ObservableCollection<IEngineBaseTask>;
            if (tasks != null)
                tasks.Clear();
            //队列中清零
            lock (BaseProcessService._finishedTaskQueue.SyncRoot)
            {
                BaseProcessService._finishedTaskQueue.Clear();
            }
            //队列中清零
            lock (BaseProcessService._taskList.SyncRoot)
            {
                BaseProcessService._taskList.Clear();
            }
        }

        /// <summary>
        /// Clear is enabled only when the list control is the current content and its collection
        /// holds at least one task.
        /// </summary>
        private bool CanExecuteCommandClear(object sender)
        {
            //检查是否已经加载了内容
            var subView = this.Content as ProgressBarListViewCtrl;
            if (subView == null)
                return false;
            ///检查是否有内容
            var tasks = subView.listViewProgressCtrl.ItemsSource as ObservableCollection<IEngineBaseTask>;
            if (tasks == null)
                return false;
            return tasks.Count > 0;
        }

        #endregion

        #region 接口实现

        /// <summary>
        /// Wires the static task-added event, the mouse handler that picks the task for the menu,
        /// and the visibility handler that loads and unloads the list.
        /// </summary>
        protected override void InitializeWinControl()
        {
            EngineBase.Services.BaseProcessService.AddTaskEventHandler += new EventHandler(AddTaskItemEventHanlder);
            proBarLisViewCtrl = new ProgressBarListViewCtrl();

            proBarLisViewCtrl.listViewProgressCtrl.PreviewMouseDown += new MouseButtonEventHandler(listViewProgressCtrl_PreviewMouseDown);
            this.Content = proBarLisViewCtrl;
            this.IsVisibleChanged +=new EventHandler(ProgressBarListAnchorView_IsVisibleChanged);
        }

        /// <summary>
        /// 可见状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ProgressBarListAnchorView_IsVisibleChanged(object sender, EventArgs e)
        {
            // A new collection is built on each show, with finished tasks first and then tasks
            // from the task list, in their stored order.
            if (this.IsVisible)//可见
            {
                var lstTasks = new ObservableCollection<IEngineBaseTask>();
                lock (BaseProcessService._finishedTaskQueue.SyncRoot)
                {
                    foreach(IEngineBaseTask task in BaseProcessService._finishedTaskQueue)
                        lstTasks.Add(task);
                }
                lock (BaseProcessService._taskList.SyncRoot)
                {
                    foreach (IEngineBaseTask task in BaseProcessService._taskList)
                        lstTasks.Add(task);
                }
                // ItemsSource is replaced, not updated, so the list always reflects the shared
                // collections at the moment of showing.
                proBarLisViewCtrl.listViewProgressCtrl.ItemsSource = lstTasks;
                this.Content = proBarLisViewCtrl;
            }
            else
            {
                // Hiding detaches the collection and removes the content. Other handlers use a
                // null Content to mean the list is not loaded.
                if (this.Content != null)
                {
                    proBarLisViewCtrl.listViewProgressCtrl.ItemsSource = null;
                    this.Content = null;
                }
            }
            // Runs in both branches. When hidden, it refreshes a control that is no longer the
            // panel's content.
            proBarLisViewCtrl.listViewProgressCtrl.Items.Refresh();
        }

        /// <summary>
        /// The sender is the new task. It is appended only while the list is loaded; a hidden panel
        /// ignores the event and rebuilds its list from the shared collections the next time it is
        /// shown.
        /// </summary>
        private void AddTaskItemEventHanlder(object sender, EventArgs e)
        {
            if (this.Content != null)
            {
                var tasks = (ObservableCollection<IEngineBaseTask>)proBarLisViewCtrl.listViewProgressCtrl.ItemsSource;
                tasks.Add((IEngineBaseTask)sender);
                proBarLisViewCtrl.listViewProgressCtrl.Items.Refresh();
            }
        }


        #endregion

        #region 重载方法
        /// <summary>
        /// Removing a new delegate with the same target and method detaches the handler added
        /// earlier. Clearing m_instace makes the next CreateInstance build a fresh panel.
        /// </summary>
        protected override void OnClosed()
        {
            this.IsVisibleChanged -= new EventHandler(ProgressBarListAnchorView_IsVisibleChanged);
            EngineBase.Services.BaseProcessService.AddTaskEventHandler -= new EventHandler(AddTaskItemEventHanlder);
            if (this.Content != null)
            {
                proBarLisViewCtrl.listViewProgressCtrl.ItemsSource = null;
                proBarLisViewCtrl.listViewProgressCtrl.PreviewMouseDown -= new MouseButtonEventHandler(listViewProgressCtrl_PreviewMouseDown);
                if(propertyService != null)
                    propertyService.LanguageTypeChanged -= new LanguageTypeChangedEnentHandle(OnLanguageTypeChanged);
            }
            m_instace = null;
            base.OnClosed();
        }
        #endregion

        #region 上下文菜单处理
        /// <summary>
        /// ContainerFromElement finds the row under the pointer. If the press is not on a row, the
        /// current SelectedItem is used, which may be null. The task is picked on every button, but
        /// the menu opens only on a right click. The menu is rebuilt on each right click, and each
        /// command checks _selectTask when WPF queries it.
        /// </summary>
        public void listViewProgressCtrl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            var clickedItem = source != null ? ItemsControl.ContainerFromElement((ListView)sender, source) as ListViewItem : null;
            _selectTask = clickedItem != null ? clickedItem.Content as IEngineBaseTask : ((ListView)sender).SelectedItem as IEngineBaseTask;
            if (e.ChangedButton == MouseButton.Right)
            {
                _contextMenu = new ContextMenu();
                _contextMenu.Items.Add(new MenuItem { Header = "开始", Command = new EngineBase.Services.DelegateCommand(ExecuteCommandStart, CanExecuteCommandStart) });
                _contextMenu.Items.Add(new MenuItem { Header = "取消", Command = new EngineBase.Services.DelegateCommand(ExecuteCommandCancel, CanExecuteCommandCancel) });
                _contextMenu.Items.Add(new Separator());
                _contextMenu.Items.Add(new MenuItem { Header = "删除", Command = new EngineBase.Services.DelegateCommand(ExecuteCommandDelete, CanExecuteCommandDelete) });
                _contextMenu.Items.Add(new MenuItem { Header = "清空", Command = new EngineBase.Services.DelegateCommand(ExecuteCommandClear, CanExecuteCommandClear) });
                _contextMenu.IsOpen = true;
            }

        }

        #endregion

    }
}
