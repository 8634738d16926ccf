/*
 * Keeps toolbars in four docked ToolBarTrays (top, left, right and bottom) and in floating
 * FloatTooBar windows, which sit in a static list shared by every instance. A bar moves between
 * these places through a right-click menu or routed dock commands. Add sends a bar to a tray
 * through AddToToobarTray, or to a new float window, and then passes the final position to
 * LoadHistoryToolBarService. Remove and ClearToolBars take bars out again and call
 * RemoveToolbarInfo for them. Every bar that AddToToobarTray docks gets the bar_MouseDown hook,
 * which sets SelectBar, the bar each menu command acts on. UpdateText, UpdateStatus and
 * UpdateStyle walk all trays and float windows and pass the call on to items that implement
 * IStatusUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.Core.Fluent;
using ICSharpCode.Core;
using EngineBase.Controls;
using EngineBase.Services;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace EngineBase.Controls
{
    // 工具栏容器数据对象
    public partial class ToolContainer : UserControl, IStatusUpdate, IAddToolBar, IStyleUpdate
    {
        /// <summary>
        /// One context menu is reused for every right-click. bar_MouseDown clears and refills its
        /// items on each right-click, so the entries always match the bar that was pressed last.
        /// </summary>
        private ContextMenu m_Context = new ContextMenu();
        /// <summary>
        /// This is the bar the context-menu commands act on. AddToToobarTray sets it when a bar is
        /// docked, and bar_MouseDown sets it on any press on a ToolBar. ExecuteCommandClose resets
        /// it to null, and after that every Execute handler returns without doing anything.
        /// </summary>
        private ToolBar SelectBar;
        
        // 多实例Dir
        private GUI.FluentWorkbench _Parent = null;
        // 是否可以竖直排列（默认支持竖直排列）
        private bool canVerticalLayout = true;
        // 记录最近一次点击的工具栏是否存在ComboBox、TextBox、Label、TextBlock控件
        private bool hasCanReSizeControl = false;
        // 临时存储记录ToolBarsLayoutHasCanReSizeControl,工具条是否可以竖放类似2007 office，这个机制存在的问题太多
        // 当鼠标移动到没有ComboBox的工具条，屏蔽掉无法竖直布局，显示鼠标位于下方、右方、左方选项后
        // 当鼠标离开和再放回到有ComboBox的工具条后，隐藏鼠标位于下方、右方、左方选项后
        // 所以定义此变量，解决第二次放回的问题
        private bool temcanVerticalLayout = true;
        /// <summary>
        /// OnPreviewMouseMove resets this to DateTime.MinValue when a drag it started has finished.
        /// </summary>
        private DateTime _StartHoverTime = DateTime.MinValue;

        /// <summary>
        /// This is the adorner layer of the workbench's LayoutRoot. It is captured when a drag
        /// starts, so that OnQueryContinueDrag can refresh it while the drag runs. It stays null
        /// until the first drag.
        /// </summary>
        private System.Windows.Documents.AdornerLayer _AdornerLayer = null;

        public ToolContainer()
        {
            // The XAML content, including the four trays and CenterHost, must exist before any
            // other member touches those named elements.
            InitializeComponent();
            // With DefaultStyleKey pointing at ToolContainer, WPF looks up an implicit style keyed
            // by this type instead of the one for UserControl.
            this.DefaultStyleKey = typeof(ToolContainer);
            // Theme work waits until the control is loaded; the constructor only builds the
            // content and hooks this handler.
            this.Loaded += new RoutedEventHandler(ToolContainer_Loaded);
        }

        void ToolContainer_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                // A failure while subscribing to ConfigService or applying the current theme is
                // swallowed. Loading then goes on with whatever styles the bars already have.
                try
                {
                    ConfigService.ThemeTypeChanged +=new ThemeTypeChangedEventHandle(_configService_ThemeTypeChanged);
                    UpdateStyle(ConfigService.SystemTheme);
                }
                catch
                {
                }
            }   
        }

        void _configService_ThemeTypeChanged(object sender, ThemeTypeChangedEventArgs e)
        {
            // The theme is applied again each time the configured theme changes, using the new
            // theme carried in the event args.
            UpdateStyle(e.NewTheme);
        }

        /// <summary>
        /// This list is static, so every ToolContainer shares one list of floating windows.
        /// UpdateText, UpdateStatus, UpdateStyle, Remove and ClearToolBars all iterate it,
        /// including windows that another container created.
        /// </summary>
        public static List<FloatTooBar> FloatBars = new List<FloatTooBar>();

        /// <summary>
        /// When loadHistoryDockInfo is true and the bar is a ToolBarEx whose Name has a saved
        /// entry, the saved position replaces the dock argument. Docked positions go through
        /// AddToToobarTray. The float positions first detach the bar with Remove and then host it
        /// in a new FloatTooBar window. Afterwards the position actually used goes to
        /// SaveCreatedToolbarInfo (only for a savable ToolBarEx) and to SaveSystemToolbarInfo (for
        /// every bar). Finally the current theme is applied again.
        /// </summary>
        public void Add(ContainerDock dock, ToolBar bar, bool loadHistoryDockInfo = false)
        {
            // 如果是系统工具条，则判断是否保存过此工具条的位置，如果有则还原，如果没则按照默认配置
            if (bar is ToolBarEx && loadHistoryDockInfo == true)
            {
                // The lookup is keyed by bar.Name, so bars that share a Name share one saved
                // position.
                if (EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.SystemToolbarDockInfos.Keys.Contains(bar.Name))
                {
                    dock = EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.SystemToolbarDockInfos[bar.Name];
                }
            }
            // Only the two float cases assign this; it holds the window built in that branch.
            FloatTooBar tempfloatToolBarTray;

            // A dock value not listed among these cases places the bar nowhere, yet the save calls
            // after the switch still run with that value.
            switch (dock)
            {
                // Top
                case ContainerDock.Top:
                    // AddToToobarTray first lifts the bar out of the tray that currently holds it,
                    // so this also moves a bar from one side to another.
                    AddToToobarTray(ToolBarsTop, bar);
                    break;
                // Left
                case ContainerDock.Left:
                    AddToToobarTray(ToolBarsLeft, bar);
                    break;
                // Right
                case ContainerDock.Right:
                    AddToToobarTray(ToolBarsRight, bar);
                    break;
                // Bottom
                case ContainerDock.Bottom:
                    AddToToobarTray(ToolBarsBottom, bar);
                    break;
                // FloatVertical
                case ContainerDock.FloatVertical:
                    // Remove detaches the bar from its current tray or float window, closing that
                    // window, before the bar gets a new parent. A WPF element can have only one
                    // parent.
                    Remove(bar);
                    tempfloatToolBarTray = new FloatTooBar(this);
                    tempfloatToolBarTray.FloatToolBarOrientation = Orientation.Vertical;
                    tempfloatToolBarTray.AddFloatToolBar(bar);
                    tempfloatToolBarTray.ResizeAll();
                    // The float window stays out of the taskbar and above other windows, so it
                    // behaves as a tool palette over the workbench.
                    tempfloatToolBarTray.ShowInTaskbar = false;
                    tempfloatToolBarTray.Topmost = true;

                    // The bar refreshes its own text through IStatusUpdate before its header is
                    // copied into the window title. A bar without a header leaves the title as the
                    // FloatTooBar constructor set it.
                    if (bar.Header != null)
                    {
                        if (bar is IStatusUpdate)
                            (bar as IStatusUpdate).UpdateText();
                        tempfloatToolBarTray.Title = bar.Header.ToString();
                    }

                    // Contains relies on FloatTooBar's equality. If it finds a match, that
                    // existing window is shown, and the window built just above is dropped without
                    // ever being shown.
                    if (!FloatBars.Contains(tempfloatToolBarTray))
                    {
                        FloatBars.Add(tempfloatToolBarTray);
                        tempfloatToolBarTray.Show();
                    }
                    else
                    {
                        FloatBars[FloatBars.IndexOf(tempfloatToolBarTray)].Show();
                        tempfloatToolBarTray = null;
                    }
                    break;
                // FloatHorizontal
                case ContainerDock.FloatHorizontal:
                    // This follows the same sequence as the vertical case; only the orientation
                    // differs.
                    Remove(bar);
                    tempfloatToolBarTray = new FloatTooBar(this);
                    tempfloatToolBarTray.FloatToolBarOrientation = Orientation.Horizontal;
                    tempfloatToolBarTray.AddFloatToolBar(bar);
                    tempfloatToolBarTray.ResizeAll();
                    tempfloatToolBarTray.ShowInTaskbar = false;
                    tempfloatToolBarTray.Topmost = true;

                    if (bar.Header != null)
                    {
                        if (bar is IStatusUpdate)
                            (bar as IStatusUpdate).UpdateText();
                        tempfloatToolBarTray.Title = bar.Header.ToString();
                    }

                    if (!FloatBars.Contains(tempfloatToolBarTray))
                    {
                        FloatBars.Add(tempfloatToolBarTray);
                        tempfloatToolBarTray.Show();
                    }
                    else
                    {
                        FloatBars[FloatBars.IndexOf(tempfloatToolBarTray)].Show();
                        tempfloatToolBarTray = null;
                    }
                    break;
            }

            //如果是可保存的工具条，则保存该工具条信息
            if (bar is ToolBarEx && ((ToolBarEx)bar).IsCanSave)
            {
                // The position saved here is the effective one, which can be the saved history
                // position chosen above rather than the dock argument.
                EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.SaveCreatedToolbarInfo(bar, dock);
            }

            // 保存所有工具栏的位置信息
            EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.SaveSystemToolbarInfo(bar, dock);

            // UpdateStyle walks every tray and float window, so this restyles all bars, not just
            // the one added.
            UpdateStyle(ConfigService.SystemTheme);
        }

        public void Remove(ToolBar bar)
        {
            // A null bar is ignored. Note that the tray-visibility refresh at the end is skipped
            // in that case.
            if (bar == null)
                return;
            // If the visual parent is a ToolBarTray, the bar is taken out of that tray directly.
            // If there is no visual parent, the whole container is searched instead. A parent of
            // any other type leaves the bar where it is, and only the tray-visibility refresh
            // runs.
            DependencyObject parent = VisualTreeHelper.GetParent(bar);
            FloatTooBar floatToolBarTray;
            if (parent is ToolBarTray)
            {
                // Removal goes through the tray's ToolBars collection, because that collection is
                // where a ToolBarTray keeps its bars.
                if (((ToolBarTray)parent).ToolBars.Contains(bar))
                {
                    //删除该工具条对于的位置信息
                    EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                    ((ToolBarTray)parent).ToolBars.Remove(bar);
                    //查看是否为一级工具条，如果是则删除该工具条
                    floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                    // Add builds one float window per bar. So when the tray that held the bar sits
                    // inside a FloatTooBar, that window is closed.
                    if (floatToolBarTray != null)
                    {
                        try
                        {
                            floatToolBarTray.Close();
                        }
                        catch
                        {
                            //此代码是解决当前二级工具条正在显示，项目主框架变更时出现的异常问题
                        }
                    }
                }
            }
            else if (parent == null)
            {
                //浮动状态添加
                if (ToolBarsTop.ToolBars.Contains(bar))
                {
                    //删除该工具条对于的位置信息
                    EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                    ToolBarsTop.ToolBars.Remove(bar);
                    //查看是否为一级工具条，如果是则删除该工具条
                    floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                    if (floatToolBarTray != null)
                    {
                        floatToolBarTray.Close();
                    }
                }
                // Header is typed as object, so == here compares references. Two bars match only
                // when they hold the same header instance, not merely equal text. The break right
                // after Remove keeps the foreach from going on over a collection it has just
                // changed.
                foreach (ToolBar BarTemp in ToolBarsTop.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        //删除该工具条对于的位置信息
                        EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                        ToolBarsTop.ToolBars.Remove(BarTemp);
                        //查看是否为一级工具条，如果是则删除该工具条
                        floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                        if (floatToolBarTray != null)
                        {
                            floatToolBarTray.Close();
                        }
                        break;
                    }
                }
                // The left tray gets the same two steps: a match by reference, then a match by the
                // same Header instance.
                if (ToolBarsLeft.ToolBars.Contains(bar))
                {
                    //删除该工具条对于的位置信息
                    EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                    ToolBarsLeft.ToolBars.Remove(bar);
                    //查看是否为一级工具条，如果是则删除该工具条
                    floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                    if (floatToolBarTray != null)
                    {
                        floatToolBarTray.Close();
                    }
                }
                foreach (ToolBar BarTemp in ToolBarsLeft.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        //删除该工具条对于的位置信息
                        EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                        ToolBarsLeft.ToolBars.Remove(BarTemp);
                        //查看是否为一级工具条，如果是则删除该工具条
                        floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                        if (floatToolBarTray != null)
                        {
                            floatToolBarTray.Close();
                        }
                        break;
                    }
                }
                // The right tray is searched the same way.
                if (ToolBarsRight.ToolBars.Contains(bar))
                {
                    //删除该工具条对于的位置信息
                    EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                    ToolBarsRight.ToolBars.Remove(bar);
                    //查看是否为一级工具条，如果是则删除该工具条
                    floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                    if (floatToolBarTray != null)
                    {
                        floatToolBarTray.Close();
                    }
                }
                foreach (ToolBar BarTemp in ToolBarsRight.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        //删除该工具条对于的位置信息
                        EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                        ToolBarsRight.ToolBars.Remove(BarTemp);
                        //查看是否为一级工具条，如果是则删除该工具条
                        floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                        if (floatToolBarTray != null)
                        {
                            floatToolBarTray.Close();
                        }
                        break;
                    }
                }
                // The bottom tray is searched the same way.
                if (ToolBarsBottom.ToolBars.Contains(bar))
                {
                    //删除该工具条对于的位置信息
                    EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                    ToolBarsBottom.ToolBars.Remove(bar);
                    //查看是否为一级工具条，如果是则删除该工具条
                    floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                    if (floatToolBarTray != null)
                    {
                        floatToolBarTray.Close();
                    }
                }
                foreach (ToolBar BarTemp in ToolBarsBottom.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        //删除该工具条对于的位置信息
                        EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                        ToolBarsBottom.ToolBars.Remove(BarTemp);
                        //查看是否为一级工具条，如果是则删除该工具条
                        floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                        if (floatToolBarTray != null)
                        {
                            floatToolBarTray.Close();
                        }
                        break;
                    }
                }
                // Float windows are searched last. The first window that holds the bar by
                // reference has the bar removed and is closed, and then the search stops.
                foreach (FloatTooBar BarTemp in FloatBars)
                {
                    if (BarTemp.FloatToolBarTray.ToolBars.Contains(bar))
                    {
                        //删除该工具条对于的位置信息
                        EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                        BarTemp.FloatToolBarTray.ToolBars.Remove(bar);
                        BarTemp.Close();
                        break;
                    }
                    else
                    {
                        foreach (ToolBar TempBar in BarTemp.FloatToolBarTray.ToolBars)
                        {
                            // Unlike the docked trays above, float windows also match on equal
                            // header text. A bar without a header matches by reference only.
                            if (TempBar.Header != null && bar.Header != null && TempBar.Header.ToString() == bar.Header.ToString())
                            {
                                //删除该工具条对于的位置信息
                                EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar);

                                BarTemp.FloatToolBarTray.ToolBars.Remove(TempBar);
                                BarTemp.Close();
                                break;
                            }
                        }
                    }
                }
            }
            //更新工具条的显示与否
            UpdateToolbarTryVisible();
        }

        // 删除所有的工具条
        public void ClearToolBars()
        {
            // Each tray is emptied from its last index down to zero, so a removal never shifts an
            // index still to be visited. Each bar's saved position is removed before the bar
            // itself.
            int i = ToolBarsTop.ToolBars.Count - 1;
            for (; i > -1; i--)
            {
                //删除该工具条对于的位置信息
                EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(ToolBarsTop.ToolBars[i]);

                ToolBarsTop.ToolBars.Remove(ToolBarsTop.ToolBars[i]);
            }
            i = ToolBarsLeft.ToolBars.Count - 1;
            for (; i > -1; i--)
            {
                //删除该工具条对于的位置信息
                EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(ToolBarsLeft.ToolBars[i]);

                ToolBarsLeft.ToolBars.Remove(ToolBarsLeft.ToolBars[i]);
            }
            i = ToolBarsRight.ToolBars.Count - 1;
            for (; i > -1; i--)
            {
                //删除该工具条对于的位置信息
                EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(ToolBarsRight.ToolBars[i]);

                ToolBarsRight.ToolBars.Remove(ToolBarsRight.ToolBars[i]);
            }
            i = ToolBarsBottom.ToolBars.Count - 1;
            for (; i > -1; i--)
            {
                //删除该工具条对于的位置信息
                EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(ToolBarsBottom.ToolBars[i]);

                ToolBarsBottom.ToolBars.Remove(ToolBarsBottom.ToolBars[i]);
            }
            // Float windows are closed from the end of the list backwards, which keeps the loop
            // valid even if Close takes a window out of FloatBars. Because the list is static,
            // windows opened by any ToolContainer are closed.
            i = FloatBars.Count - 1;
            for (; i > -1; i--)
            {
                FloatBars[i].Close();
            }
            //更新工具条的显示与否
            UpdateToolbarTryVisible();
        }

        // 判断是否包含指定的工具条
        public bool ContainToolBar(ToolBar bar)
        {
            // The search mirrors Remove's but changes nothing. A bar whose visual parent is a
            // ToolBarTray counts only if that tray lists it. A bar with no visual parent is looked
            // for in each docked tray, by reference or by the same Header instance, and then in
            // each float window, by reference or by equal header text.
            if (bar == null)
                return false;
            //如果在工具条
            DependencyObject parent = VisualTreeHelper.GetParent(bar);
            // A visual parent of any other type returns false without searching.
            if (parent is ToolBarTray)
            {
                if (((ToolBarTray)parent).ToolBars.Contains(bar))
                {
                    return true;
                }
            }
            else if (parent == null)
            {
                //浮动状态添加
                if (ToolBarsTop.ToolBars.Contains(bar))
                {
                    return true;
                }
                foreach (ToolBar BarTemp in ToolBarsTop.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        return true;
                    }
                }
                if (ToolBarsLeft.ToolBars.Contains(bar))
                {
                    return true;
                }
                foreach (ToolBar BarTemp in ToolBarsLeft.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        return true;
                    }
                }
                if (ToolBarsRight.ToolBars.Contains(bar))
                {
                    return true;
                }
                foreach (ToolBar BarTemp in ToolBarsRight.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        return true;
                    }
                }
                if (ToolBarsBottom.ToolBars.Contains(bar))
                {
                    return true;
                }
                foreach (ToolBar BarTemp in ToolBarsBottom.ToolBars)
                {
                    if (BarTemp.Header == bar.Header)
                    {
                        return true;
                    }
                }
                foreach (FloatTooBar BarTemp in FloatBars)
                {
                    if (BarTemp.FloatToolBarTray.ToolBars.Contains(bar))
                    {
                        return true;
                    }
                    else
                    {
                        foreach (ToolBar TempBar in BarTemp.FloatToolBarTray.ToolBars)
                        {
                            if (TempBar.Header != null && bar.Header != null && TempBar.Header.ToString() == bar.Header.ToString())
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A bar already in some ToolBarTray is first taken out of it. For a ToolBarEx its saved
        /// position is removed too, its mouse hook is dropped, and any float window around that
        /// tray is closed. Then the bar gets the style that matches the tray's orientation and the
        /// PreviewMouseDown hook, and is appended to the tray. Docking again into the same tray
        /// removes the bar and adds it back, which moves it to the end.
        /// </summary>
        private void AddToToobarTray(ToolBarTray tray, ToolBar bar)
        {
            // The bar being docked becomes the selection, so the menu commands act on it until
            // another bar is pressed.
            SelectBar = bar;
            DependencyObject parent = VisualTreeHelper.GetParent(bar);
            if (parent is ToolBarTray)
            {
                if (((ToolBarTray)parent).ToolBars.Contains(bar))
                {
                    //删除已存在工具条的位置信息
                    if (bar is ToolBarEx)
                    {
                        EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.RemoveToolbarInfo(bar as ToolBarEx);
                    }

                    ((ToolBarTray)parent).ToolBars.Remove(bar);
                    // Unhooking before the bar is added again below stops a bar that moves between
                    // trays from collecting extra bar_MouseDown subscriptions. A new delegate
                    // instance still unsubscribes, because delegates compare by target and method.
                    bar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
                    FloatTooBar floatToolBarTray = EngineBase.DragDrop.Utils.FindVisualParent<FloatTooBar>(parent);
                    if (floatToolBarTray != null)
                    {
                        // The float window may already be closing and docking this bar back, in
                        // which case it cannot be closed again.
                        try
                        {
                            floatToolBarTray.Close();
                        }
                        catch
                        {
                            // The float window may itself be closing and docking this bar back; it cannot be closed again then.
                        }
                    }
                }
            }
            // After the removal above, this check only skips the add when the bar was already in
            // this tray without a ToolBarTray visual parent.
            if (!tray.ToolBars.Contains(bar))
            {
                if (tray.Orientation == Orientation.Horizontal)
                {
                    // FindResource throws if the key is missing, and the bar then keeps the empty
                    // Style set just before. A resource that is found but is not a Style assigns
                    // null through the as cast.
                    bar.Style = new Style();
                    bar.Style = this.FindResource("ToolBarHorizontalStyle") as Style;
                }
                else
                {
                    bar.Style = new Style();
                    bar.Style = this.FindResource("ToolBarVerticalStyle") as Style;
                }
                // PreviewMouseDown tunnels from the bar down to the pressed element. A press
                // anywhere on the bar, including on its buttons, therefore reaches bar_MouseDown
                // before a child can handle it.
                bar.PreviewMouseDown += new MouseButtonEventHandler(bar_MouseDown);
                tray.ToolBars.Add(bar);
            }

            //更新工具条的显示与否
            UpdateToolbarTryVisible();
        }

        // Top
        private void ExecuteCommandTop(object sender)
        {
            // Each Execute handler calls Add again with the selected bar, which also saves its
            // position again and reapplies the theme. loadHistoryDockInfo stays false, so a saved
            // position never overrides the choice made in the menu.
            if (SelectBar != null)
                Add(ContainerDock.Top, SelectBar);
        }

        // Left
        private void ExecuteCommandLeft(object sender)
        {
            // This is the left-dock counterpart of the top handler.
            if (SelectBar != null)
                Add(ContainerDock.Left, SelectBar);
        }

        // Right
        private void ExecuteCommandRight(object sender)
        {
            if (SelectBar != null)
                Add(ContainerDock.Right, SelectBar);
        }

        // Bottom
        private void ExecuteCommandBottom(object sender)
        {
            if (SelectBar != null)
                Add(ContainerDock.Bottom, SelectBar);
        }

        // FloatHorizontal
        private void ExecuteCommandFloatHorizontal(object sender)
        {
            // The float branches of Add call Remove first, and that is what pulls the bar out of
            // its docked tray.
            if (SelectBar != null)
                Add(ContainerDock.FloatHorizontal, SelectBar);
        }

        // FloatVertical
        private void ExecuteCommandFloatVertical(object sender)
        {
            if (SelectBar != null)
                Add(ContainerDock.FloatVertical, SelectBar);
        }

        // Close
        private void ExecuteCommandClose(object sender)
        {
            // After removal, SelectBar is cleared. CanExecuteCommand then disables the top,
            // bottom, horizontal-float and size entries until another bar is pressed.
            if (SelectBar != null)
            {
                Remove(SelectBar);
                SelectBar = null;
            }
        }

        // ControlSizeModeSmall
        private void ExecuteCommandSizeSmall(object sender)
        {
            if (SelectBar != null)
            {
                // The size commands affect only ToolBarEx bars; a plain ToolBar ignores them
                // without error.
                if (SelectBar is ToolBarEx)
                {
                        ((ToolBarEx)SelectBar).Size = Fluent.RibbonControlSize.Small;
                }
            }
        }

        // ControlSizeModeMiddle
        private void ExecuteCommandSizeMiddle(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx)
                {
                        ((ToolBarEx)SelectBar).Size = Fluent.RibbonControlSize.Middle;
                }
            }
        }

        // ControlSizeModeLarge
        private void ExecuteCommandSizeLarge(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx)
                {
                    ((ToolBarEx)SelectBar).Size = Fluent.RibbonControlSize.Large;
                }
            }
        }

        // 是否可执行
        private bool CanExecuteCommand(object sender)
        {
            // This is the shared CanExecute for the top, bottom, horizontal-float and size
            // entries.
            if (SelectBar == null)
                return false;
            return true;
        }

        // 可执行竖直排列命令
        private bool CanExecuteVerticalLayoutCommand(object sender)
        {
            // The value returned here is the flag bar_MouseDown computed for the bar pressed last.
            // It gates the left, right and vertical-float entries.
            return canVerticalLayout;
        }

        //  关闭是否可执行
        private bool CanExecuteCloseCommand(object sender)
        {
            // Close is always enabled. The menu only offers it for a ToolBarEx flagged
            // IsCanRealClosedToolBar, and ExecuteCommandClose checks SelectBar itself.
            return true;
        }

        // 更新UI的文本
        public void UpdateText()
        {
            // For docked trays, only the items on each bar are refreshed. Float windows below also
            // refresh the bar itself and copy a header into the window title.
            if (ToolBarsTop.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsTop.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateText();
                    }
                }
            }
            if (ToolBarsLeft.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsLeft.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateText();
                    }
                }
            }
            if (ToolBarsRight.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsRight.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateText();
                    }
                }
            }
            if (ToolBarsBottom.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsBottom.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateText();
                    }
                }
            }
            foreach (FloatTooBar floatBarTemp in FloatBars)
            {
                foreach (ToolBar bar in floatBarTemp.FloatToolBarTray.ToolBars)
                {
                    // On float windows the bar refreshes its own text first, so the header read a
                    // few lines below is current.
                    if (bar is IStatusUpdate)
                        (bar as IStatusUpdate).UpdateText();
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateText();
                    }
                    // The title is rewritten once for each bar in the window, but always from bar
                    // 0, so it ends up showing the first bar's refreshed header.
                    if (floatBarTemp.FloatToolBarTray.ToolBars.Count > 0 && floatBarTemp.FloatToolBarTray.ToolBars[0].Header != null)
                        floatBarTemp.Title = floatBarTemp.FloatToolBarTray.ToolBars[0].Header.ToString();
                }
            }
            // UpdateLayout forces an immediate measure and arrange, so the new text widths take
            // effect before this call returns.
            this.UpdateLayout();
        }

        // 更新UI的状态
        public void UpdateStatus(ForceSetControlStatusType force)
        {
            // Each tray is handled in two passes. First every item updates its own state. Then
            // each bar is collapsed unless at least one item is Visible. For example, a bar with
            // three items, two Collapsed and one Visible, stays Visible; if all three are
            // Collapsed, the bar becomes Collapsed.
            if (ToolBarsTop.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsTop.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateStatus(force);
                    }
                }
                foreach (ToolBar bar in ToolBarsTop.ToolBars)
                {
                    if (bar.Items.Count < 1)
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                    else
                    {
                        // The bar is collapsed first and switched back on only at the first
                        // Visible item, so Hidden items count as not visible.
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                        // Each item is cast to UIElement, so every item on a docked bar must be one.
                        foreach (UIElement barclass in bar.Items)
                        {
                            if (barclass.Visibility == System.Windows.Visibility.Visible)
                            {
                                bar.Visibility = System.Windows.Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            // The left tray gets the same two passes.
            if (ToolBarsLeft.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsLeft.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateStatus(force);
                    }
                }
                foreach (ToolBar bar in ToolBarsLeft.ToolBars)
                {
                    if (bar.Items.Count < 1)
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                    else
                    {
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                        foreach (UIElement barclass in bar.Items)
                        {
                            if (barclass.Visibility == System.Windows.Visibility.Visible)
                            {
                                bar.Visibility = System.Windows.Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            // The right tray gets the same two passes.
            if (ToolBarsRight.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsRight.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateStatus(force);
                    }
                }
                foreach (ToolBar bar in ToolBarsRight.ToolBars)
                {
                    if (bar.Items.Count < 1)
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                    else
                    {
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                        foreach (UIElement barclass in bar.Items)
                        {
                            if (barclass.Visibility == System.Windows.Visibility.Visible)
                            {
                                bar.Visibility = System.Windows.Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            // The bottom tray gets the same two passes.
            if (ToolBarsBottom.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsBottom.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateStatus(force);
                    }
                }
                foreach (ToolBar bar in ToolBarsBottom.ToolBars)
                {
                    if (bar.Items.Count < 1)
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                    else
                    {
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                        foreach (UIElement barclass in bar.Items)
                        {
                            if (barclass.Visibility == System.Windows.Visibility.Visible)
                            {
                                bar.Visibility = System.Windows.Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            // Float windows get the same two passes plus a grayscale step. After an item updates
            // itself, a disabled Control gets a GrayscaleEffect and an enabled one has its effect
            // cleared. Docked trays do not get this step.
            foreach (FloatTooBar floatBarTemp in FloatBars)
            {
                foreach (ToolBar bar in floatBarTemp.FloatToolBarTray.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                        {
                            childTemp.UpdateStatus(force);
                            //当通过接口更新工具条时，不可用的控件显示为灰色
                            Control control = childTemp as Control;
                            if (control != null)
                            {
                                if (control.IsEnabled == true)
                                {
                                    control.SetValue(Control.EffectProperty, null);
                                }
                                else
                                {
                                    control.SetValue(Control.EffectProperty, new GrayscaleEffect());
                                }
                            }
                        }
                    }
                }
                foreach (ToolBar bar in floatBarTemp.FloatToolBarTray.ToolBars)
                {
                    // The window itself is made Visible once for each bar it holds, even when all
                    // of its bars end up collapsed.
                    floatBarTemp.Visibility = System.Windows.Visibility.Visible;
                    if (bar.Items.Count < 1)
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                    else
                    {
                        bar.Visibility = System.Windows.Visibility.Collapsed;
                        foreach (UIElement barclass in bar.Items)
                        {
                            //bar打开再关闭后控件可能为空，需先判断
                            if (barclass != null && barclass.Visibility == System.Windows.Visibility.Visible)
                            { 
                                bar.Visibility = System.Windows.Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            // UpdateLayout applies all the visibility changes before the caller continues.
            this.UpdateLayout();
        }

        /// <summary>
        /// 更改工具条皮肤样式
        /// </summary>
        /// <param name="theme">皮肤样式类型枚举</param>
        public void UpdateStyle(ThemeType theme)
        {
            // The theme is mapped to a Fluent resource path. ThemeType.Generic selects the
            // Office2013 dictionary, and every other theme selects the base Generic.xaml. Both
            // switch branches overwrite this initial value.
            string tempStyleUrl = "./Fluent;component/Themes/Generic.xaml";
            //判断皮肤样式，切换对应的skin
            switch (theme)
            {
                case ThemeType.Generic:
                    tempStyleUrl = "./Fluent;component/Themes/Office2013/Generic.xaml";
                    break;
                default:
                    tempStyleUrl = "./Fluent;component/Themes/Generic.xaml";
                    break;
            }
            // Docked items receive the path string through IStatusUpdate.UpdateSyle. Float windows
            // instead receive the theme value through IStyleUpdate and apply it themselves.
            if (ToolBarsTop.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsTop.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateSyle(tempStyleUrl);
                    }
                }
            }
            if (ToolBarsLeft.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsLeft.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateSyle(tempStyleUrl);
                    }
                }
            }
            if (ToolBarsRight.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsRight.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateSyle(tempStyleUrl);
                    }
                }
            }
            if (ToolBarsBottom.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in ToolBarsBottom.ToolBars)
                {
                    foreach (object item in bar.Items)
                    {
                        IStatusUpdate childTemp = item as IStatusUpdate;
                        if (childTemp != null)
                            childTemp.UpdateSyle(tempStyleUrl);
                    }
                }
            }
            foreach (FloatTooBar floatBarTemp in FloatBars)
            {
                // Null entries in the shared list are skipped.
                if (floatBarTemp != null)
                    ((IStyleUpdate)(floatBarTemp)).UpdateStyle(theme);
            }

            this.UpdateLayout();
        }

        /// <summary>
        /// This container takes its styling through UpdateStyle(ThemeType), so a path passed here
        /// changes nothing.
        /// </summary>
        public void UpdateSyle(string StyleStr)
        {
        }

        /// <summary>
        /// Each docked tray that holds no bars is collapsed, and each one that holds at least one
        /// is shown, so an empty side takes no layout space. Any exception is swallowed, leaving
        /// the visibility as it was.
        /// </summary>
        private void UpdateToolbarTryVisible()
        {
            try
            {
                ToolBarsTop.Visibility = ToolBarsTop.ToolBars.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                ToolBarsLeft.Visibility = ToolBarsLeft.ToolBars.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                ToolBarsRight.Visibility = ToolBarsRight.ToolBars.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                ToolBarsBottom.Visibility = ToolBarsBottom.ToolBars.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on every mouse button press on a hooked bar. It makes the pressed bar the selection
        /// and decides whether vertical placement is allowed. On a right-click it then rebuilds the
        /// shared menu and opens it. A bar that opts out through IsCanVerticalLayoutThisToolBar, or
        /// has no items, or is not a ToolBarEx, leaves hasCanReSizeControl at its value from the
        /// previous press.
        /// </summary>
        private void bar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //始终确认工具条可以竖直布局
            canVerticalLayout = temcanVerticalLayout;
            
            // A sender that is not a ToolBar leaves SelectBar on the bar chosen earlier, and the
            // checks below then run against that bar.
            if (sender is ToolBar)
                SelectBar = (sender as ToolBar);
            //如果工具条包含ComboBox、TextBox、Label、TextBlock控件,则屏蔽竖直布局命令
            //点击了非工具条上的控件，则恢复默认，将竖直布局选项恢复
            if (SelectBar is ToolBarEx)
            {
                if (!((ToolBarEx)SelectBar).IsCanVerticalLayoutThisToolBar)
                {
                    canVerticalLayout = false;
                }
                else
                {
                    foreach (object item in ((ToolBarEx)SelectBar).Items)
                    {
                        // Example: a bar with items [Button, ComboBox]. The Button sets
                        // hasCanReSizeControl to false, then the ComboBox sets it to true and ends
                        // the loop. The menu then omits the left, right and vertical-float
                        // entries.
                        if (item is ComboBox || item is Label || item is TextBlock || item is TextBox)
                        {
                            if (canVerticalLayout)
                            {
                                temcanVerticalLayout = canVerticalLayout;
                            }
                            hasCanReSizeControl = true;
                            break;
                        }
                        else
                            hasCanReSizeControl = false;
                    }
                }
                // A ToolBarEx that allows vertical layout and holds none of those controls turns
                // vertical layout back on explicitly.
                if (!hasCanReSizeControl && ((ToolBarEx)SelectBar).IsCanVerticalLayoutThisToolBar)
                    canVerticalLayout = true;
            }
            //判断鼠标右击产生菜单样式
            //判断鼠标右键点击
            if (e.ChangedButton == MouseButton.Right)
            {
                // The items are rebuilt from scratch on every right-click, each with a new
                // DelegateCommand bound to this container's handlers. Their CanExecute delegates
                // read SelectBar and canVerticalLayout as they were set above.
                m_Context.Items.Clear();
                // 调用菜单命令
                m_Context.Items.Add(new MenuItem() { Header = "位于最上方", Command = new DelegateCommand(ExecuteCommandTop, CanExecuteCommand) });
                m_Context.Items.Add(new MenuItem() { Header = "位于最下方", Command = new DelegateCommand(ExecuteCommandBottom, CanExecuteCommand) });
                // Left, right and vertical float are left out of the menu entirely when the bar
                // holds those controls. When they are present, CanExecuteVerticalLayoutCommand
                // still disables them if canVerticalLayout is false.
                if (!hasCanReSizeControl)
                    m_Context.Items.Add(new MenuItem() { Header = "位于左侧", Command = new DelegateCommand(ExecuteCommandLeft, CanExecuteVerticalLayoutCommand) });
                if (!hasCanReSizeControl)
                    m_Context.Items.Add(new MenuItem() { Header = "位于右侧", Command = new DelegateCommand(ExecuteCommandRight, CanExecuteVerticalLayoutCommand) });
                m_Context.Items.Add(new Separator());
                m_Context.Items.Add(new MenuItem() { Header = "横向浮动工具条", Command = new DelegateCommand(ExecuteCommandFloatHorizontal, CanExecuteCommand) });
                if (!hasCanReSizeControl)
                    m_Context.Items.Add(new MenuItem() { Header = "纵向浮动工具条", Command = new DelegateCommand(ExecuteCommandFloatVertical, CanExecuteVerticalLayoutCommand) });
                m_Context.Items.Add(new Separator());
                m_Context.Items.Add(new MenuItem() { Header = "控件尺寸：小", Command = new DelegateCommand(ExecuteCommandSizeSmall, CanExecuteCommand) });
                m_Context.Items.Add(new MenuItem() { Header = "控件尺寸：中", Command = new DelegateCommand(ExecuteCommandSizeMiddle, CanExecuteCommand) });
                m_Context.Items.Add(new MenuItem() { Header = "控件尺寸：大", Command = new DelegateCommand(ExecuteCommandSizeLarge, CanExecuteCommand) });
                // The close entry checks the sender rather than SelectBar. It appears only for a
                // ToolBarEx flagged IsCanRealClosedToolBar.
                if (sender is ICSharpCode.Core.Fluent.ToolBarEx && ((ICSharpCode.Core.Fluent.ToolBarEx)sender).IsCanRealClosedToolBar)
                {
                    m_Context.Items.Add(new Separator());
                    m_Context.Items.Add(new MenuItem() { Header = "关闭", Command = new DelegateCommand(ExecuteCommandClose, CanExecuteCloseCommand) });
                }
                // Setting IsOpen shows the menu at the mouse position, because MousePoint is a
                // ContextMenu's default Placement.
                m_Context.IsOpen = true;
            }
        }

        #region Command

        /// <summary>
        /// The routed dock commands are always enabled. Each Execute handler below acts only when
        /// the command's source is a ToolBar, and passes that bar to DockCommands together with
        /// this container.
        /// </summary>
        private void OnCanDock(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void OnDockTop(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar)
                DockCommands.DockTop(this, e.Source as ToolBar);
        }

        private void OnDockLeft(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar)
                DockCommands.DockLeft(this, e.Source as ToolBar);
        }

        private void OnDockRight(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar)
                DockCommands.DockRight(this, e.Source as ToolBar);
        }

        private void OnDockBottom(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar)
                DockCommands.DockBottom(this, e.Source as ToolBar);
        }

        private void OnDockFloat(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar)
                DockCommands.DockFloat(this, e.Source as ToolBar);
        }

        #endregion

        /// <summary>
        /// Returns the DockManager field, which is null after AddChildToCenterHost has cleared the
        /// center host.
        /// </summary>
        public DockingManager DockingManager
        {
            get
            {
                return DockManager;
            }
        }

        /// <summary>
        /// With clearOldChildren true (the default), the center host is emptied, the DockManager
        /// field is set to null, and the element goes into row 0. Otherwise the element is appended
        /// into row 1, next to whatever is already there.
        /// </summary>
        public void AddChildToCenterHost(UIElement element, bool clearOldChildren = true)
        {
            if (clearOldChildren)
            {
                CenterHost.Children.Clear();
                DockManager = null;

                CenterHost.Children.Add(element);
                // Grid.SetRow sets an attached property, so it takes effect even though it runs
                // after Add.
                Grid.SetRow(element, 0);
            }
            else
            {
                CenterHost.Children.Add(element);
                Grid.SetRow(element, 1);
            }
        }

        /// <summary>
        /// A drop (Copy) is allowed only while the pointer is over a hit-testable part of the tray;
        /// otherwise the drag shows a refused drop. Any exception is reported through
        /// WpfMessageService rather than thrown out of the drag.
        /// </summary>
        private void OnDragOver(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // Effects is reset to None first, so an early return or an exception leaves the
                // drop refused.
                e.Effects = DragDropEffects.None;
                ToolBarTray parent = sender as ToolBarTray;
                Point hitPoint = e.GetPosition(parent);

                HitTestResult hitResult = VisualTreeHelper.HitTest(parent, hitPoint);

                if (hitResult == null)
                {
                    return;
                }
                e.Effects = DragDropEffects.Copy;
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.Message, "错误", null);
            }
        }

        /// <summary>
        /// Only data stored under the FToolBarExtension type is accepted, and it is appended to the
        /// tray under the drop point. Other data, or a drop outside a hit-testable area, does
        /// nothing.
        /// </summary>
        private void OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                ToolBarTray parent = sender as ToolBarTray;
                Point hitPoint = e.GetPosition(parent);

                HitTestResult hitResult = VisualTreeHelper.HitTest(parent, hitPoint);

                if (hitResult == null)
                {
                    return;
                }

                // GetData with a Type looks up the format named by that type's full name, so the
                // data must have been stored under that name.
                FToolBarExtension toolBarExtension = e.Data.GetData(typeof(FToolBarExtension)) as FToolBarExtension;

                // The bar is added straight to the tray's collection, without going through
                // AddToToobarTray.
                if (parent != null && toolBarExtension != null)
                    parent.ToolBars.Add(toolBarExtension as ToolBar);
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.Message, "错误", null);
            }
        }

        /// <summary>
        /// DoDragDrop calls this repeatedly while the drag runs, and each call asks the layer to
        /// render its adorners again.
        /// </summary>
        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (_AdornerLayer != null)
            {
                _AdornerLayer.Update();
            }
        }

        /// <summary>
        /// When the mouse moves with the left button held over a ToolBar inside the workbench, a
        /// drag starts. The bar is adorned, a Copy DoDragDrop runs, and the adorner is removed
        /// afterwards. _Parent supplies the coordinate space, the hit-test root and the adorner
        /// layer.
        /// </summary>
        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moving without the left button held is plain hovering and starts nothing.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            try
            {
                Point hitPoint = e.GetPosition(_Parent);

                HitTestResult hitResult = VisualTreeHelper.HitTest(_Parent, hitPoint);

                if (hitResult == null)
                {
                    return;
                }

                // The hit usually lands on an inner element of the bar, such as part of a button,
                // so the tree is walked up to the enclosing ToolBar.
                ToolBar parent = EngineBase.DragDrop.Utils.FindVisualParent<ToolBar>(hitResult.VisualHit);
                if (_Parent != null && parent != null)
                {
                    EngineBase.DragDrop.DragDropAdorner adorner = new EngineBase.DragDrop.DragDropAdorner(parent);

                    // The adorner goes on the layer that serves the workbench's LayoutRoot, so it
                    // can be drawn over the whole window during the drag.
                    _AdornerLayer = AdornerLayer.GetAdornerLayer(_Parent.LayoutRoot);

                    _AdornerLayer.Add(adorner);

                    DataObject dataObject = new DataObject(parent);
                    // DoDragDrop blocks, pumping messages, until the drop finishes or is
                    // cancelled. Only then do the reset and the adorner removal below run.
                    System.Windows.DragDrop.DoDragDrop(_Parent, dataObject, DragDropEffects.Copy);

                    _StartHoverTime = DateTime.MinValue;

                    _AdornerLayer.Remove(adorner);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user through WpfMessageService instead of escaping the
                // mouse handler.
                WpfMessageService.SafeThreadShowError(ex.Message, "错误", null);
            }
        }

    }
}
