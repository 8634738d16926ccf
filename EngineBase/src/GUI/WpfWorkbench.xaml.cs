/*
 * Acts as the application's main WPF window: a single, lazily created instance that hosts an
 * AvalonDock docking manager, the main menu, the toolbars and a status bar. Views passed to
 * ShowView go into document panes or into anchorable panes on the side each view asks for, and the
 * per-side pane groups are cached on LayoutAnchorablePanelGroupTELSAVEL so later views can reuse
 * them. ViewContentCollection walks the layout tree again to find those views for lookup and
 * closing. Loading the window restores its saved bounds, prepares the temp and work folders and
 * calls Initialize. Command requery and active-content changes rebuild the title from the active
 * content and the registration state, theme and language events swap resource dictionaries and
 * cultures, and closing saves the toolbar layout and window bounds and may cancel the close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Controls;
using System.Windows.Forms.Integration;
using EngineBase;
using EngineBase.Commands;
using ICSharpCode.Core;
using System.Windows.Controls.Primitives;
using ICSharpCode.Core.Fluent;
using ICSharpCode.Core.Fluent.ViewModels;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using Xceed.Wpf.AvalonDock;
using System.Runtime.Remoting.Contexts;
using System.Globalization;
using System.Threading;

using EngineBase.Controls;
using EngineBase.Controls.DockManage;
using EngineBase.Controls.Extends;
using EngineBase.Controls.FrameworkControls;
using EngineBase.Controls.MapControl;
using EngineBase.Encryption;
using EngineBase.Logging;
using EngineBase.Services;
using EngineBase.Services.Plugins;
using EngineBase.Services.StatusBar;
using EngineBase.View;



namespace EngineBase.GUI
{
    /// <summary>
    /// Workbench.xaml 的交互逻辑
    /// </summary>
    public partial class WpfWorkbench : WindowEx, IWorkbench, IMainWindow, System.Windows.Forms.IWin32Window, INotifyPropertyChanged, IUpdate
    {
        /// <summary>
        /// Backing field for the single window. Only Instance, InitializeWorkbench and MainWin
        /// assign it, each only while it is still null, and nothing in this class resets it.
        /// </summary>
        static WpfWorkbench instance=null;

        #region #字段_fields

        /// <summary>
        /// Resolved in the constructor. It is then cast to ILanguageTypeChanged, so the registered
        /// property service must implement that interface or the cast throws InvalidCastException.
        /// </summary>
        IPropertyService propertyService = null;

        /// <summary>
        /// Starts true so that the first CommandManager_RequerySuggested pass refreshes the menu
        /// text, status message and title even when the language has not changed. That pass sets it
        /// to false and it stays false.
        /// </summary>
        private bool _updateOnceTitle=true;
        /// <summary>
        /// Size in device-independent units for new left and right anchorable panes. It is used as
        /// their dock size and floating width. Only the write-only AnchorDockWidth setter changes
        /// it, so a new value affects only panes created after the change.
        /// </summary>
        private double _anchorDockWidth = 200;
        /// <summary>
        /// Updated only when the docking manager's active content is a WindowsFormsHost. When other
        /// content becomes active, the previous host stays here.
        /// </summary>
        private object _activeContent;
        /// <summary>
        /// The most recent active layout content that implemented IViewContent. It is not cleared
        /// when non-view content becomes active.
        /// </summary>
        private IViewContent _activeViewContent=null;
        /// <summary>
        /// Run with a null parameter when the status coordinate item is clicked. It stays null
        /// until SetStatusItemMouseDownCommand is called, and until then clicks do nothing.
        /// </summary>
        private ICommand _StatusItemMouseDownCommand = null;

        #endregion

        #region #类静态样式字段_Field

        static double _CameraViewHeight = 0;

        #endregion

        #region #属性_Property

        ///<summary>
        ///单实例类型访问
        ///</summary>
        public static WpfWorkbench Instance
        {
            // The constructor is private, so this getter, InitializeWorkbench and MainWin are the
            // only places a window is created. Because the window is a WPF Window, the first
            // access must come from a thread that can own WPF UI.
            get
            {
                if (instance == null)
                    instance = new WpfWorkbench();

                return instance;
            }
        }

        /// <summary>
        /// 初始化主窗口
        /// </summary>
        public static void InitializeWorkbench()
        {
            // Creates the window without returning it. A second call finds instance set and does
            // nothing.
            if (instance == null)
                instance = new WpfWorkbench();
        }

        #endregion

        #region #属性_Property_Others

        ///<summary>
        ///MainWindow窗口宽度
        ///</summary>
        public static double WinWidth
        {
            get 
            {
                // Unlike Instance, this returns 0 instead of creating the window when none exists.
                // RenderSize is also zero until the window's first layout pass has run.
                if (null != instance)
                {
                   return  WpfWorkbench.Instance.RenderSize.Width;
                }
                return 0;
            }
        }

        #endregion

		#region #封装器_IMainWindow_Members

        public Window MainWin
        {
            get
            {
                // Returns the static instance rather than this. Since only one window is ever
                // built, both refer to the same object whenever the property is read on an
                // existing window.
                if (instance == null)
                {
                    WpfWorkbench.InitializeWorkbench();
                }
                return instance;
            }
        }

        /// <summary>
        /// Set in the constructor to this window's Dispatcher, so code on other threads can marshal
        /// calls onto the UI thread.
        /// </summary>
        public Dispatcher SynchronizingObject { get; private set; }

        /// <summary>
        /// Null until Initialize runs from Window_Loaded. Both CommandManager_RequerySuggested and
        /// Window_Loaded call SetMessage on it, so they depend on Initialize having created it
        /// first.
        /// </summary>
        public IStatusBarService StatusBar { get; private set; }

        /// <summary>
        /// Write-only. It feeds _anchorDockWidth, which GetLayoutAnchorablePane reads when it
        /// builds left and right panes.
        /// </summary>
        public double AnchorDockWidth
        {
            set
            {
                _anchorDockWidth = value;
            }
        }

        public object ActiveContent
        {
            get
            {
                return _activeContent;
            }
        }

        public IViewContent ActiveViewContent
        {
            get
            {
                return _activeViewContent;
            }
        }

        #endregion

        #region #构造函数_Contructor

        /// <summary>
        /// Stores the window's position, size and state. Window_Loaded reads it to restore the
        /// window, while Window_SizeChanged and OnClosing write the current values back.
        /// </summary>
        private IWindowLocation location = new ConfigServiceWrapper();

        private WpfWorkbench()
        {
            // Must run first so that the XAML-named elements (DockContainer, MainMenu,
            // uiStatusBar, CoorText) exist before anything below or the Loaded handler uses them.
            InitializeComponent();
            SynchronizingObject = this.Dispatcher;
            // Manual placement keeps WPF from moving the window itself, so the Top and Left values
            // restored in Window_Loaded take effect.
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

            this.PreviewMouseDown += new MouseButtonEventHandler(WpfWorkbench_PreviewMouseDown);
            // The window listens to its own PropertyChanged event. WndProc raises it with a
            // bracketed code taken from WM_COPYDATA messages, and Workbench_PropertyChanged turns
            // that code into show, hide or toggle.
            this.PropertyChanged += new PropertyChangedEventHandler(Workbench_PropertyChanged);
            propertyService = ICSharpCode.Core.ServiceSingleton.GetRequiredService<IPropertyService>(true);
            ((ILanguageTypeChanged)propertyService).LanguageTypeChanged += new LanguageTypeChangedEnentHandle(OnLanguageTypeChanged);
            // A static event on ConfigService. The subscription ties this window to the service,
            // and this class never removes it.
            ConfigService.ThemeTypeChanged += new ThemeTypeChangedEventHandle(ConfigService_ThemeTypeChanged);

            // Initialize is not called by the constructor. It runs from Window_Loaded, so the
            // menu, toolbars, status bar and timer only exist after the window has loaded.
            this.Loaded += new RoutedEventHandler(Window_Loaded);
            this.Unloaded += new RoutedEventHandler(Window_Unloaded);
        }

        #endregion

        #region #初始化_IniializeMainWindow

        public void Initialize()
        {
            // The title bar text is hidden while the always-on-top mode is configured.
            this.IsTitleVisible = !ConfigService.IsAlwaysTopMost;

            Title = SystemStringService.GetResourceString("Global.SystemTitile");


            //初始化状态栏
            StatusBar = new WpfStatusBarService(new WpfBaseStatusBar(uiStatusBar));
            

            //初始化工作台主菜单截止方式
            var items = MenuService.CreateMenuItems(this, this, "/Workbench/WpfMainMenu", null, false);

           
            // The menu items come from the add-in tree path "/Workbench/WpfMainMenu".
            // UpdateControlmStatus, UpdateControlsStyle and UpdateControlsText later walk
            // MainMenu.Items, so only items created here that implement IStatusUpdate receive
            // those updates.
            MainMenu.ItemsSource = items;


            //初始化工作台工具栏
            var toolBars = ToolBarService.CreateToolBarExs(this, this, "/Workbench/Toolbar");

            // Each toolbar built from "/Workbench/Toolbar" is handed to DockContainer through its
            // IAddToolBar interface and placed at the side named by the toolbar's own Dock value.
            foreach (ToolBarEx _ToolBar in toolBars)
            {
                IAddToolBar addToolBar = DockContainer;

                addToolBar.Add(_ToolBar.Dock, _ToolBar, false);
            }

            // From here on, every active-content switch in the docking manager updates the title,
            // the active view and the ActiveContentChanged notification. Running Initialize again
            // would add these subscriptions a second time.
            DockContainer.DockManager.ActiveContentChanged += new EventHandler(DockContainer_DockManager_ActiveContentChanged);
            // RequerySuggested fires often, for example after focus or input changes. Each time,
            // the handler queues a status refresh and, when needed, a text and title refresh.
            CommandManager.RequerySuggested += new EventHandler(CommandManager_RequerySuggested);

            // Ticks every 30 seconds (0.5 minutes). The timer is started here and is not stopped
            // anywhere in this class.
            var timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = System.TimeSpan.FromMinutes(0.5);//每隔0.5分钟自动释放主窗口内存
            timer.Tick += (s, e) =>
            {
                //每隔固定时间优化内存和释放内存
                if (ServiceSingleton.GetRequiredService<IConfigService>(true).MeoryReleaseType == SystemMemoryModel.AutoReleaseMeory)
                {
                    // The trim runs only when the configured memory mode is AutoReleaseMeory. It
                    // is queued at ApplicationIdle so that it waits until pending UI work is done.
                    // DispatcherTimer raises Tick on the dispatcher that created it, so
                    // CurrentDispatcher here is the UI dispatcher.
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart)FulshMemor);
                }
            };
            timer.Start();

            // Called directly once so that the title and the ready message are set at startup,
            // without waiting for the first requery. _updateOnceTitle is still true, so the title
            // branch runs.
            CommandManager_RequerySuggested(this, null);

            // The generic dock theme is applied at startup whatever ConfigService.SystemTheme
            // says. Only a later ThemeTypeChanged event, through UpdateSystemTheme, switches the
            // dock to the configured theme.
            DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.GenericTheme();
            
            if (DockContainer != null)
            {
                DockContainer.UpdateStyle(ConfigService.SystemTheme);
            }
            // Forces layout passes on the docking manager, the status bar and the window, so the
            // toolbars and theme applied above are measured before the first render.
            DockContainer.DockManager.UpdateLayout();
            uiStatusBar.UpdateLayout();
            this.UpdateLayout();

        }

        /// <summary>
        /// Every theme change in ConfigService is routed into UpdateSystemTheme, which reads
        /// ConfigService.SystemTheme itself rather than the event arguments.
        /// </summary>
        private void ConfigService_ThemeTypeChanged(object sender, ThemeTypeChangedEventArgs e)
        {
            UpdateSystemTheme();
        }

        #endregion

        #region #释放进程非托管内存_ReleaseMemory

        /// <summary>
        /// 设置当前进程的最小，最大可用物理内存。
        /// </summary>
        /// <param name="proc"></param>  进程句柄
        /// <param name="min"></param>   最小
        /// <param name="max"></param>   最大
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetProcessWorkingSetSize(IntPtr proc, int min, int max);

        /// <summary>
        /// 释放内存
        /// </summary>
        public void FulshMemor()
        {
            // Only on NT-family Windows. The two numbers are passed to the kernel call as the
            // minimum and maximum working-set sizes for the current process. The timer in
            // Initialize queues this method at idle priority.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, 200000, 500000);
        }
        #endregion

        #region #核心算法_CoreAlgorithm

        ///<summary>
        ///获取用户界面集合
        ///</summary>
        public ICollection<IViewContent> ViewContentCollection
        {
            // Builds a new list on every read. It collects IViewContent children of document
            // panes, of docked anchorable panes and of auto-hide anchor groups, and then of the
            // first anchorable pane in the first floating window control. Callers that close views
            // while looping over it, such as CloseAllViews and CloseContent, therefore loop over a
            // snapshot and not the live layout collections.
            get
            {
                List<IViewContent> viewContents = new List<IViewContent>();

                var documentPane = DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPane>();
                foreach (var _doc in documentPane)
                {
                    if (_doc != null)
                    {
                        viewContents.AddRange(_doc.Children.OfType<IViewContent>());
                    }
                }

                var anchorablePane = DockContainer.DockManager.Layout.Descendents().OfType<LayoutAnchorablePane>();
                foreach (var _anchor in anchorablePane)
                {
                    var anchorable = _anchor as LayoutAnchorablePane;
                    if (anchorable != null)
                    {
                        viewContents.AddRange(((LayoutAnchorablePane)(anchorable)).Children.OfType<IViewContent>());
                    }
                }

                foreach (var _anchorGroup in DockContainer.DockManager.Layout.Descendents().OfType<LayoutAnchorGroup>())
                {
                    if (_anchorGroup != null)
                    {
                        viewContents.AddRange(((LayoutAnchorGroup)(_anchorGroup)).Children.OfType<IViewContent>());
                    }
                }

                //向浮动窗口添加用户界面的集合
                var _floatingWindowControl = DockContainer.DockManager.FloatingWindows.FirstOrDefault<LayoutFloatingWindowControl>();
                // Only the first floating window control is read, and within it only its first
                // anchorable pane, so views in further floating panes are not part of the result.
                if (_floatingWindowControl != null)
                {
                    var _anchorable = _floatingWindowControl.Model.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault<LayoutAnchorablePane>();
                    if (_anchorable != null)
                        viewContents.AddRange(_anchorable.Children.OfType<IViewContent>());
                }

                return viewContents;
            }
        }

        /// <summary>
        /// Always switches to the shown view. The default orientation here is Vertical, and it
        /// overrides ShowDoc's own Horizontal default because a value is always passed through.
        /// </summary>
        public void ShowView(IViewContent content, System.Windows.Controls.Orientation orientation = System.Windows.Controls.Orientation.Vertical
            , bool newPanelGroup = false, bool newPanel = false
            )
        {
            ShowDoc(content, true, orientation, newPanelGroup, newPanel);
        }

        /// <summary>
        /// Lets the caller decide whether the shown view becomes the docking manager's active
        /// content. The placement flags go on unchanged to ShowDoc and then to
        /// GetLayoutAnchorablePane.
        /// </summary>
        public void ShowView(IViewContent content, bool switchToOpenedView, System.Windows.Controls.Orientation orientation = System.Windows.Controls.Orientation.Vertical
            , bool newPanelGroup = false, bool newPanel = false
            )
        {
            ShowDoc(content, switchToOpenedView, orientation, newPanelGroup, newPanel);
        }

        /// <summary>
        /// Calls ViewClose(force) on every view that is an IDocView and on every view that is an
        /// IAutoHide, so a view implementing both gets both calls. Return values are ignored and
        /// the loop does not stop early, unlike CloseContent.
        /// </summary>
        public void CloseAllViews(bool force)
        {
            foreach (var _ViewContent in ViewContentCollection)
            {
                if (_ViewContent is IDocView)
                {
                    var docView = _ViewContent as IDocView;

                    var canBeDirty = _ViewContent as ICanBeDirty;

                    docView.ViewClose(force);
                }
                if (_ViewContent is IAutoHide)
                {
                    var anchorView = _ViewContent as IAutoHide;
                    anchorView.ViewClose(force);
                }
            }
        }


        #region #关闭并退出系统_ExitApplication

        /// <summary>
        /// 关闭主窗口E
        /// </summary>
        /// <returns>整个界面被关闭成功，返回值为true，否则返回值为 false</returns>
        public bool CloseContent()
        {
            // Asks each document view to close with ViewClose(). It returns false at the first
            // refusal, and views before that one in the list stay closed. Anchorable views are not
            // asked here. An empty collection returns true.
            foreach (var _ViewContent in ViewContentCollection)
            {
                if (_ViewContent != null)
                    if (_ViewContent is IDocView)
                    {
                        var docView = _ViewContent as IDocView;

                        if (!docView.ViewClose())
                        {
                            return false;
                        }
                    }
            }

            return true;
        }

        #endregion

        ///<summary>
        ///通过类型名称获取用户界面集合
        ///viewName=WelvoLio.Library.Recording.MCSSingleView
        ///</summary>
        public ICollection<IViewContent> GetViews(string viewName)
        {
            // Type.GetType with throwOnError false returns null for an unknown name, which gives
            // an empty list. Without an assembly qualifier, Type.GetType searches only the calling
            // assembly and mscorlib. The match is on the exact runtime type, so subclasses of
            // viewType are not returned.
            List<IViewContent> viewList = new List<IViewContent>();

            var viewType = Type.GetType(viewName, false);

            if (viewType != null)
            {
                foreach (var _ViewContent in ViewContentCollection)
                {
                    if (_ViewContent.GetType().Equals(viewType)) viewList.Add(_ViewContent);
                }
            }
            return viewList;
        }

        /// <summary>
        /// 通过类型名称和程序集路径获取用户界面集合
        /// </summary>
        /// <param name="viewName">viewName=WelvoLio.Library.Recording.MCSSingleView</param>
        /// <param name="dllFilePath">dllFilePath=Plugins\PluginDLL\Library.Recording.dll</param>
        /// <returns></returns>
        public ICollection<IViewContent> GetViews(string viewName, string dllFilePath)
        {
            // Resolves the path under AppBaseDirectory plus "\Bin\Base". For example, a base of
            // C:\App and a dllFilePath of Plugins\X.dll give C:\App\Bin\Base\Plugins\X.dll, while
            // a rooted dllFilePath is returned by Path.Combine as it is. Assembly.LoadFrom throws
            // if the file is missing, and this method does not catch that.
            List<IViewContent> viewList = new List<IViewContent>();

            string _assemblyFile = Path.Combine(ConfigService.AppBaseDirectory + "\\Bin\\Base", dllFilePath);

            Assembly assembly = Assembly.LoadFrom(_assemblyFile);
            Type viewType = assembly.GetType(viewName, false);

            if (viewType != null)
            {
                foreach (var _ViewContent in ViewContentCollection)
                {
                    if (_ViewContent.GetType().Equals(viewType)) viewList.Add(_ViewContent);
                }
            }
            return viewList;
        }

        #region #排列布局_getAnchorGroup

        /// <summary>
        /// 布局的左侧布局组
        /// </summary>
        /// <param name="layoutSide"></param>
        /// <param name="CreatIfNone"></param>
        /// <returns></returns>
        private ObservableCollection<LayoutAnchorGroup> GetAnchorGroup(EnumAnchorLayoutSide layoutSide, bool CreatIfNone)
        {
            // Maps the side enum onto the layout root's side containers. Float and any other value
            // fall back to the left side. With CreatIfNone set, one empty group is added when the
            // side has none. The live Children collection is returned, not a copy, so changes made
            // by callers show up in the layout.
            LayoutAnchorSide layoutSideRoot = null;
            switch (layoutSide)
            {
                case EnumAnchorLayoutSide.Top: layoutSideRoot = DockContainer.DockManager.Layout.TopSide; break;
                case EnumAnchorLayoutSide.Left: layoutSideRoot = DockContainer.DockManager.Layout.LeftSide; break;
                case EnumAnchorLayoutSide.Bottom: layoutSideRoot = DockContainer.DockManager.Layout.BottomSide; break;
                case EnumAnchorLayoutSide.Right: layoutSideRoot = DockContainer.DockManager.Layout.RightSide; break;
                default: layoutSideRoot = DockContainer.DockManager.Layout.LeftSide; break;
            }

            ObservableCollection<LayoutAnchorGroup> groups = layoutSideRoot.Children;
            if (groups == null || groups.Count < 1)
            {
                if (CreatIfNone)
                {
                    LayoutAnchorGroup layoutAnchorGroup = new LayoutAnchorGroup();
                    layoutSideRoot.Children.Add(layoutAnchorGroup);
                }
            }

            return layoutSideRoot.Children;
        }

        /// <summary>
        /// 获取所有布局组是否包含布局模块
        /// </summary>
        /// <param name="layAnchor"></param>
        /// <returns></returns>
        private bool CheckAllContainAnchor(LayoutAnchorable layAnchor)
        {
            // Returns true as soon as the anchorable is found. It searches the auto-hide groups on
            // the left, top, right and bottom sides, then the full view list, and passes false so
            // that no groups are created. A layAnchor that is not an IViewContent becomes null for
            // the last check, which never matches because OfType drops nulls. ShowDoc uses this to
            // avoid adding an anchorable that is already placed somewhere.
            bool result = false;

            var groupCollection = GetAnchorGroup(EnumAnchorLayoutSide.Left, false);
            if (groupCollection != null)
            {
                foreach (var group in groupCollection)
                {
                    LayoutAnchorGroup layoutAnchorGroup = group as LayoutAnchorGroup;
                    result = layoutAnchorGroup.Children.Contains(layAnchor);
                    if (result) return result;
                }
            }

            groupCollection = GetAnchorGroup(EnumAnchorLayoutSide.Top, false);
            if (groupCollection != null)
            {
                foreach (var group in groupCollection)
                {
                    LayoutAnchorGroup layoutAnchorGroup = group as LayoutAnchorGroup;
                    result = layoutAnchorGroup.Children.Contains(layAnchor);
                    if (result) return result;
                }
            }
            groupCollection = GetAnchorGroup(EnumAnchorLayoutSide.Right, false);
            if (groupCollection != null)
            {
                foreach (var group in groupCollection)
                {
                    LayoutAnchorGroup layoutAnchorGroup = group as LayoutAnchorGroup;
                    result = layoutAnchorGroup.Children.Contains(layAnchor);
                    if (result) return result;
                }
            }
            groupCollection = GetAnchorGroup(EnumAnchorLayoutSide.Bottom, false);
            if (groupCollection != null)
            {
                foreach (var group in groupCollection)
                {
                    LayoutAnchorGroup layoutAnchorGroup = group as LayoutAnchorGroup;
                    result = layoutAnchorGroup.Children.Contains(layAnchor);
                    if (result) return result;
                }
            }
            result = this.ViewContentCollection.Contains(layAnchor as IViewContent);
            if (result) return result;


            return false;
        }

        /// <summary>
        /// Tests whether the anchorable sits in the layout's Hidden list and, when remove is true,
        /// takes it out. ShowDoc passes false, so a hidden anchorable stays in that list and is
        /// shown again only by setting IsVisible.
        /// </summary>
        private bool CheckIfHideAndRemove(LayoutAnchorable content, bool remove)
        {
            bool result = DockContainer.DockManager.Layout.Hidden.Contains(content);
            if (result)
                if (remove) DockContainer.DockManager.Layout.Hidden.Remove(content);

            return result;
        }

        /// <summary>
        /// 获取已排列的文档面板列表
        /// 文档面板列表包含文档面板，文档面板默认为1个面板
        /// </summary>
        /// <returns></returns>
        private LayoutDocumentPaneGroup GetDocPaneGroup()
        {
            // Guarantees a document pane group that holds at least one child. If there is no
            // group, a horizontal one is appended to RootPanel. If there is no document pane
            // anywhere in the layout, a new one is added to the group. ShowDoc then takes the
            // group's first child as the pane that receives new documents.
            LayoutDocumentPaneGroup result = DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPaneGroup>().FirstOrDefault<LayoutDocumentPaneGroup>();

            if (result == null)
            {
                result = new LayoutDocumentPaneGroup();
                result.Orientation = System.Windows.Controls.Orientation.Horizontal;
                DockContainer.DockManager.Layout.RootPanel.Children.Add(result);
            }

            LayoutDocumentPane documentPane = DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault();

            if (documentPane == null)
            {
                documentPane = new LayoutDocumentPane();
                result.Children.Add(documentPane);
            }

            // Covers a group that exists but is empty while a document pane exists elsewhere in
            // the layout. That pane is added to the group, so the returned group is never empty.
            if (result.Children.Count < 1)
                result.Children.Add(documentPane);
            return result;
        }

        /// <summary>
        /// 获取布局锚面板
        /// </summary>
        /// <param name="enumAnchorSide"></param>
        /// <param name="orientation"></param>
        /// <param name="newPanelGroup"></param>
        /// <param name="newPanel"></param>
        /// <returns></returns>
        private LayoutAnchorablePane GetLayoutAnchorablePane(EnumAnchorLayoutSide enumAnchorSide, System.Windows.Controls.Orientation orientation = System.Windows.Controls.Orientation.Horizontal
            , bool newPanelGroup = false, bool newPanel = false
            )
        {

            // Each side's group is cached in LayoutAnchorablePanelGroupTELSAVEL and reused.
            // newPanelGroup builds a new group and replaces the cached one. newPanel adds a fresh
            // pane to the existing group. Otherwise the group's first pane is reused, or created
            // if the group has none.
            LayoutAnchorablePaneGroup result = null;

            // \\ 找到DocumentGroup
            LayoutDocumentPaneGroup docPaneGroup = DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPaneGroup>().FirstOrDefault<LayoutDocumentPaneGroup>();
            // Returns the pane into which ShowDoc should add an anchorable on the requested side.
            // It can create panes, groups, a layout panel or a floating window as a side effect.
            // Here docIndex records where the document group sits within its parent and stays 0
            // when there is no document group.
            int docIndex = 0;
            if (docPaneGroup != null)
            {
                ILayoutGroup pGroup = docPaneGroup.Parent as ILayoutGroup;
                // \\ 文档列表在父面板中的下标
                docIndex = pGroup.IndexOfChild(docPaneGroup);
            }


            LayoutAnchorablePane result_AnchorablePane=null;
            // The result stays null for any side value not listed below, and ShowDoc checks for
            // that before adding anything.
            switch (enumAnchorSide)
            {
                case EnumAnchorLayoutSide.Left:
                    // The root panel is set to horizontal so that groups inserted at the start or
                    // appended at the end of it sit to the left and right of the documents.
                    DockContainer.DockManager.Layout.RootPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    result = LayoutAnchorablePanelGroupTELSAVEL.LeftAnchorablePanelGroup;

                    if (newPanelGroup)
                        result = null;

                    if (result == null)
                    {
                        // The new left pane takes its dock size from _anchorDockWidth, which is
                        // 200 by default. It floats at 200 by 600 with its top-left corner at
                        // (-80, 400).
                        result_AnchorablePane = new LayoutAnchorablePane()
                        {
                            DockHeight = new GridLength(_anchorDockWidth)
                            ,
                            FloatingWidth = _anchorDockWidth,
                            FloatingHeight = 600,
                            FloatingLeft = -80,
                            FloatingTop = 400
                        };

                        // The group copies the pane's DockHeight into both DockWidth and
                        // DockHeight. With the default width, the left group docks 200 units wide.
                        result = new LayoutAnchorablePaneGroup(result_AnchorablePane)
                        {
                            Orientation = orientation
                        ,
                            DockWidth = result_AnchorablePane.DockHeight,
                            DockHeight = result_AnchorablePane.DockHeight,
                            FloatingWidth = result_AnchorablePane.FloatingWidth,
                            FloatingHeight = result_AnchorablePane.FloatingHeight,
                            FloatingLeft = result_AnchorablePane.FloatingLeft,
                            FloatingTop = result_AnchorablePane.FloatingTop
                        };

                        LayoutAnchorablePanelGroupTELSAVEL.LeftAnchorablePanelGroup = result;

                        // Inserted at index 0 so that the left group comes before every other
                        // child of the root panel, including the document area.
                        DockContainer.DockManager.Layout.RootPanel.Children.Insert(0, result);

                    }
                    else
                    {
                        // With newPanel false, the group's first existing pane is reused. A fresh
                        // pane is built only when the group has none. The Contains check below
                        // then stops a reused pane from being added twice.
                        if (newPanel == false)
                        {
                            result_AnchorablePane = result.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                            if (result_AnchorablePane == null)
                            {
                                result_AnchorablePane = new LayoutAnchorablePane()
                                {
                                    DockHeight = new GridLength(_anchorDockWidth)
                                    ,
                                    FloatingWidth = _anchorDockWidth,
                                    FloatingHeight = 600,
                                    FloatingLeft = -80,
                                    FloatingTop = 400
                                };

                            }
                        }
                        else
                        {
                            result_AnchorablePane = new LayoutAnchorablePane()
                            {
                                DockHeight = new GridLength(_anchorDockWidth),
                                FloatingWidth = _anchorDockWidth,
                                FloatingHeight = 600,
                                FloatingLeft = -80,
                                FloatingTop = 400
                            };
                        }
                        if (!result.Children.Contains(result_AnchorablePane))
                            result.Children.Add(result_AnchorablePane);
                    }
                    break;
                case EnumAnchorLayoutSide.Top:
                    {
                        // For top and bottom placement, the document group is first ensured. Then
                        // the first LayoutPanel below the root is used. When there is none, a
                        // vertical panel is created around the document group and added to the
                        // root, so that top and bottom groups stack above and below the documents.
                        LayoutDocumentPaneGroup _documentPaneGroup = GetDocPaneGroup();
                        LayoutPanel panel = DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().FirstOrDefault<LayoutPanel>();
                        if (panel == null)
                        {
                            panel = new LayoutPanel(_documentPaneGroup) { Orientation = System.Windows.Controls.Orientation.Vertical };
                            DockContainer.DockManager.Layout.RootPanel.Children.Add(panel);
                        }
                        result = LayoutAnchorablePanelGroupTELSAVEL.TopAnchorablePanelGroup;

                        if (newPanelGroup)
                            result = null;

                        if (result == null)
                        {

                            // Top panes use fixed sizes: 130 units of dock height, and 200 by 600
                            // when floating at (600, 140). The group copies 130 into both its dock
                            // width and dock height.
                            result_AnchorablePane = new LayoutAnchorablePane()
                            {
                                DockHeight = new GridLength(130),
                                FloatingWidth = 200,
                                FloatingHeight = 600,
                                FloatingLeft = 600,
                                FloatingTop = 140
                            };

                            result = new LayoutAnchorablePaneGroup(result_AnchorablePane)
                            {
                                Orientation = orientation
                            ,
                                DockWidth = result_AnchorablePane.DockHeight,
                                DockHeight = result_AnchorablePane.DockHeight,
                                FloatingWidth = result_AnchorablePane.FloatingWidth,
                                FloatingHeight = result_AnchorablePane.FloatingHeight,
                                FloatingLeft = result_AnchorablePane.FloatingLeft,
                                FloatingTop = result_AnchorablePane.FloatingTop
                            };

                            LayoutAnchorablePanelGroupTELSAVEL.TopAnchorablePanelGroup = result;
                            // Inserted at index 0 of the panel, so the top group appears before
                            // the other children of that panel.
                            panel.Children.Insert(0, result);
                        }
                        else
                        {
                            if (newPanel)
                            {
                                result_AnchorablePane = new LayoutAnchorablePane()
                                {
                                    DockHeight = new GridLength(130),
                                    FloatingWidth = 200,
                                    FloatingHeight = 600,
                                    FloatingLeft = 600,
                                    FloatingTop = 140
                                };
                            }
                            else
                            {
                                result_AnchorablePane = result.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                                if (result_AnchorablePane == null)
                                {
                                    result_AnchorablePane = new LayoutAnchorablePane()
                                      {
                                          DockHeight = new GridLength(130),
                                          FloatingWidth = 200,
                                          FloatingHeight = 600,
                                          FloatingLeft = 600,
                                          FloatingTop = 140
                                      };
                                }
                            }

                            if (!result.Children.Contains(result_AnchorablePane))
                                result.Children.Add(result_AnchorablePane);
                        }
                    }
                    break;

                case EnumAnchorLayoutSide.Bottom:
                    {
                        LayoutDocumentPaneGroup _documentPaneGroup = GetDocPaneGroup();

                        // The array collects every LayoutPanel below the root. The placement
                        // itself uses only the first panel found on the next line, the same rule
                        // as for the top side.
                        LayoutPanel[] rightpanels = DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().ToArray();
                        LayoutPanel panel = DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().FirstOrDefault<LayoutPanel>();

                        if (panel == null)
                        {
                            panel = new LayoutPanel(_documentPaneGroup) { Orientation = System.Windows.Controls.Orientation.Vertical };
                            DockContainer.DockManager.Layout.RootPanel.Children.Add(panel);
                        }

                        result = LayoutAnchorablePanelGroupTELSAVEL.BottomAnchorablePanelGroup;

                        if (newPanelGroup)
                            result = null;

                        if (result == null)
                        {
                            // Bottom panes use 200 units for both dock width and dock height, and
                            // 200 by 600 when floating at (690, 690).
                            result_AnchorablePane = new LayoutAnchorablePane()
                            {
                                DockWidth = new GridLength(200),
                                DockHeight = new GridLength(200),
                                FloatingWidth = 200,
                                FloatingHeight = 600,
                                FloatingLeft = 690,
                                FloatingTop = 690
                            };

                            result = new LayoutAnchorablePaneGroup(result_AnchorablePane)
                            {
                                Orientation = orientation
                            ,
                                DockWidth = result_AnchorablePane.DockWidth,
                                DockHeight = result_AnchorablePane.DockHeight,
                                FloatingWidth = result_AnchorablePane.FloatingWidth,
                                FloatingHeight = result_AnchorablePane.FloatingHeight,
                                FloatingLeft = result_AnchorablePane.FloatingLeft,
                                FloatingTop = result_AnchorablePane.FloatingTop
                            };

                            LayoutAnchorablePanelGroupTELSAVEL.BottomAnchorablePanelGroup = result;
                            // Appended to the end of the panel, so the bottom group follows the
                            // children already in that panel.
                            panel.Children.Add(result);
                        }
                        else
                        {
                            if (newPanel)
                            {
                                result_AnchorablePane = new LayoutAnchorablePane()
                                {
                                    DockWidth = new GridLength(200),
                                    DockHeight = new GridLength(200),
                                    FloatingWidth = 200,
                                    FloatingHeight = 600,
                                    FloatingLeft = 690,
                                    FloatingTop = 690
                                };
                            }
                            else
                            {
                                result_AnchorablePane = result.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                                if (result_AnchorablePane == null)
                                {
                                    result_AnchorablePane = new LayoutAnchorablePane()
                                      {
                                          DockWidth = new GridLength(200),
                                          DockHeight = new GridLength(200),
                                          FloatingWidth = 200,
                                          FloatingHeight = 600,
                                          FloatingLeft = 690,
                                          FloatingTop = 690
                                      };
                                }
                            }

                            if (!result.Children.Contains(result_AnchorablePane))
                                result.Children.Add(result_AnchorablePane);
                        }
                    }
                    break;

                case EnumAnchorLayoutSide.Right:
                    // As on the left side, the root panel is made horizontal. Here the new group
                    // is appended to the end of the root panel instead of inserted at the start.
                    DockContainer.DockManager.Layout.RootPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    result = LayoutAnchorablePanelGroupTELSAVEL.RightAnchorablePanelGroup;

                    if (newPanelGroup)
                        result = null;

                    if (result == null)
                    {
                        // Right panes use _anchorDockWidth for both dock width and dock height,
                        // and float at (1100, 380) with height 600.
                        result_AnchorablePane = new LayoutAnchorablePane()
                        {
                            DockWidth = new GridLength(_anchorDockWidth),
                            DockHeight = new GridLength(_anchorDockWidth),
                            FloatingWidth = _anchorDockWidth,
                            FloatingHeight = 600,
                            FloatingLeft = 1100,
                            FloatingTop = 380
                        };

                        result = new LayoutAnchorablePaneGroup(result_AnchorablePane)
                        {
                            Orientation = orientation
                            ,
                            DockWidth = result_AnchorablePane.DockWidth,
                            DockHeight = result_AnchorablePane.DockHeight,
                            FloatingWidth = result_AnchorablePane.FloatingWidth,
                            FloatingHeight = result_AnchorablePane.FloatingHeight,
                            FloatingLeft = result_AnchorablePane.FloatingLeft,
                            FloatingTop = result_AnchorablePane.FloatingTop
                        };

                        LayoutAnchorablePanelGroupTELSAVEL.RightAnchorablePanelGroup = result;
                        DockContainer.DockManager.Layout.RootPanel.Children.Add(result);
                    }
                    else
                    {
                        if (newPanel)
                        {
                            result_AnchorablePane = new LayoutAnchorablePane()
                            {
                                DockWidth = new GridLength(_anchorDockWidth),
                                DockHeight = new GridLength(_anchorDockWidth),
                                FloatingWidth = _anchorDockWidth,
                                FloatingHeight = 600,
                                FloatingLeft = 1100,
                                FloatingTop = 380
                            };
                        }
                        else
                        {
                            result_AnchorablePane = result.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                            if (result_AnchorablePane == null)
                            {
                                result_AnchorablePane = new LayoutAnchorablePane()
                                  {
                                      DockWidth = new GridLength(_anchorDockWidth),
                                      DockHeight = new GridLength(_anchorDockWidth),
                                      FloatingWidth = _anchorDockWidth,
                                      FloatingHeight = 600,
                                      FloatingLeft = 1100,
                                      FloatingTop = 380
                                  };
                            }
                        }

                        if (!result.Children.Contains(result_AnchorablePane))
                            result.Children.Add(result_AnchorablePane);
                    }
                    break;

                case EnumAnchorLayoutSide.Float:
                    // Float placement ignores newPanelGroup and newPanel. It reuses the first
                    // anchorable floating window, that window's first pane group and that group's
                    // first pane, creating each of them only when it is missing.
                    LayoutAnchorableFloatingWindow floatWin = DockContainer.DockManager.Layout.FloatingWindows.OfType<LayoutAnchorableFloatingWindow>().FirstOrDefault();
                    if (floatWin == null)
                    {
                        floatWin = new LayoutAnchorableFloatingWindow();
                        DockContainer.DockManager.Layout.FloatingWindows.Add(floatWin);
                    }
                    result = floatWin.Children.OfType<LayoutAnchorablePaneGroup>().FirstOrDefault();
                    if (result == null)
                    {
                        // The floating group is 200 by 550 at (830, 140) with a dock height of
                        // 200. A pane created for it below copies these sizes and gets minimum
                        // dock sizes of 25.
                        result = new LayoutAnchorablePaneGroup()
                        {
                            Orientation = orientation
                        ,
                            DockHeight = new GridLength(200),
                            FloatingWidth = 200,
                            FloatingHeight = 550,
                            FloatingLeft = 830,
                            FloatingTop = 140
                        };

                        floatWin.RootPanel = result;
                    }

                    result_AnchorablePane = result.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                    if (result_AnchorablePane == null)
                    {
                        result_AnchorablePane = new LayoutAnchorablePane()
                        {
                            DockWidth = result.DockWidth,
                            DockHeight = result.DockHeight,
                            DockMinWidth = 25,
                            DockMinHeight = 25,
                            FloatingWidth = result.FloatingWidth,
                            FloatingHeight = result.FloatingHeight,
                            FloatingLeft = result.FloatingLeft,
                            FloatingTop = result.FloatingTop
                        };

                        if (!result.Children.Contains(result_AnchorablePane))
                            result.Children.Add(result_AnchorablePane);
                    }
                    break;
            }


            // Null only for a side value the switch does not handle. Every listed side returns a
            // pane, newly created or reused.
            return result_AnchorablePane;
        }

        #endregion


        /// <summary>
        /// Places the view's Window object in the layout. An IDocView must be a LayoutDocument and
        /// an IAnchorView a LayoutAnchorable, because the casts below throw otherwise. A null
        /// content does nothing.
        /// </summary>
        private void ShowDoc(IViewContent content, bool switchToOpenedView, System.Windows.Controls.Orientation orientation = System.Windows.Controls.Orientation.Horizontal
, bool newPanelGroup = false, bool newPanel = false
)
        {
            object item = null;
            if (content != null)
            {
                item = content.Window;

                // Document views always go into the first child of the document pane group. The
                // Contains test checks only that pane, so a document that sits in another pane
                // goes through the add path again, including ViewOpened and the Closed
                // subscription.
                if (item is IDocView)
                {
                    // \\ 布局文档列表，生成容纳空间
                    LayoutDocumentPaneGroup docPaneGroup = GetDocPaneGroup(); // \\ DocumentGroup 集合布局组

                    // \\ 
                    LayoutDocumentPane documentPane = docPaneGroup.Children.FirstOrDefault<ILayoutDocumentPane>() as LayoutDocumentPane;
                    // \\ 把要建立的文档的模型对象存储到文档空间的集合中
                    LayoutDocument doc = (LayoutDocument)item;
                    // \\ 初始化已排列的文档面板，默认为1个面板
                    if (!documentPane.Children.Contains(doc))
                    {
                        // \\ 向可视化对象添加文档集合对象
                        documentPane.Children.Add(doc);

                        // \\ 触发ViewOpened事件
                        if (ViewOpened != null)
                            ViewOpened(this, new ViewContentEventArgs(content));

                        // Attached once for each time the document is added. When the document
                        // closes, ViewClosed is raised with the sender, which is cast to
                        // IViewContent, rather than with the original content object.
                        EventHandler _ViewClosed = new EventHandler((sender, e) =>
                            {
                                IViewContent _viewContent = (IViewContent)sender;

                                if (ViewClosed != null)
                                    ViewClosed(sender, new ViewContentEventArgs(_viewContent));
                            });
                        doc.Closed += _ViewClosed;
                    }
                }
                else if (item is IAnchorView)
                {
                    // \\ 布局导航、属性、系统消息等

                    var anchorView = item as IAnchorView;
                    // A hidden anchorable is only made visible again. Otherwise
                    // GetLayoutAnchorablePane runs before the placement check, so with
                    // newPanelGroup or newPanel a pane may be created even when layAnchor is
                    // already placed elsewhere.
                    LayoutAnchorable layAnchor = (LayoutAnchorable)item;

                    //如果隐藏列表中含有布局模块
                    if (CheckIfHideAndRemove(layAnchor,false))
                    {
                        //设置布局模块实现显示
                        layAnchor.IsVisible = true;
                    }
                    else
                    {
                        //布局锚边界;
                        LayoutAnchorablePane layoutAnchorableSide = GetLayoutAnchorablePane(anchorView.AnchorSide, orientation,newPanelGroup,newPanel);

                        //获取布局模块没有分配位置的话，不显示
                        if (!CheckAllContainAnchor(layAnchor) && layoutAnchorableSide != null)//锚边界中是否包含布局模块
                        {
                            // The anchorable is added only when no side group or view list already
                            // holds it and a pane was returned.
                            if (!layoutAnchorableSide.Children.Contains(layAnchor))
                                layoutAnchorableSide.Children.Add(layAnchor);

                            // A Float anchorable that is the only child of its pane is floated
                            // explicitly with Float().
                            if (anchorView.AnchorSide == EnumAnchorLayoutSide.Float && layoutAnchorableSide.Children.Count == 1)
                                ((LayoutContent)layAnchor).Float();
                        }

                        //根据标记显示的IsVisible显示
                      if(!layAnchor.IsVisible) layAnchor.IsVisible=true;

                      // Looks up the first anchorable floating window and its first pane group.
                      // Nothing further is done with them in this method.
                      LayoutAnchorableFloatingWindow floatWin = DockContainer.DockManager.Layout.FloatingWindows.OfType<LayoutAnchorableFloatingWindow>().FirstOrDefault();
                      if (floatWin != null)
                      {
                          LayoutAnchorablePaneGroup result = floatWin.Children.OfType<LayoutAnchorablePaneGroup>().FirstOrDefault();
                      }
                    }
                }

                //活动文档的集合
                if (item != null && switchToOpenedView)
                {
                    // Runs for document and anchorable items alike, including anchorables that
                    // were only made visible again. Making the item active triggers
                    // DockContainer_DockManager_ActiveContentChanged, which updates the title.
                    DockContainer.DockManager.ActiveContent = item;
                }
            }
        }

        #endregion

        #region #U H D I _Interface_For_UI_Events

        public DockingManager DockingManager
        {
            get
            {
                return DockContainer.DockManager;
            }
        }

        /// <summary>
        /// Maps the workbench's Text onto the window Title. CommandManager_RequerySuggested and the
        /// active-content handler overwrite the title with their own composed text.
        /// </summary>
        public string Text
        {
            get
            {
                return Title;
            }
            set
            {
                Title = value;
            }
        }

        public object DockToolContainer
        {
            get
            {
                // Exposed as object. APPExitAndSaveLayout casts it back to ToolContainer to ask
                // which predefined toolbars are present.
                return DockContainer;
            }
        }

        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            get
            {
                // Lets Windows Forms code use this WPF window as a dialog owner. It returns
                // IntPtr.Zero while the window has no HWND presentation source, for example before
                // it is shown.
                var windowHandle = PresentationSource.FromVisual(this) as System.Windows.Interop.IWin32Window;
                if (windowHandle != null) return windowHandle.Handle;
                else return IntPtr.Zero;
            }
        }
        #endregion

        #region #系统状态_UI_SystematicState_Or_Action

        public bool IsRibbonMenuOpen { get; set; }

           static System.Windows.Application _app;
       
        public System.Windows.Application APP
        {
            get
            {
                // Creates a WPF Application on first use and caches it in a static field. WPF
                // allows one Application object per AppDomain, so this must only run when no other
                // Application has been constructed. APPExitAndSaveLayout calls Shutdown on it.
                if (_app == null)
                {
                       _app = new System.Windows.Application();
                }

                return _app;
            }
        }

        #region #系统退出APPExitAndSaveLayout,保存工具条和停靠窗口的布局

        ///// <summary>
        ///// 关闭工作台窗口，停止系统消息泵
        ///// </summary>
        ///// <param name="force">强制关闭 false</param>
        ///// <param name="exitApp">退出应用程序 false</param>
        public void APPExitAndSaveLayout(bool force = false, bool exitApp = true)
        {
            // Saves the toolbar layout and, when exitApp is true, closes all views and shuts down
            // the Windows Forms and WPF message loops. OnClosing calls it with exitApp false, so
            // from there it only saves. Any exception, including a failed ToolContainer cast, is
            // shown in a message box instead of being thrown.
            try
            {
                //保存工具条布局信息
                string _customLayout = ",";

                //工具栏的顺序必须按照顺序列在下列表的顺序不要改变
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_Editor))
                {
                    // The string starts with a comma, and each toolbar present appends its name,
                    // its Size in brackets and a comma, for example
                    // ",ToolBar_Editor[<size>],ToolBar_PageLayoutPrint[<size>],". Toolbars that
                    // are not present are skipped.
                    _customLayout += "ToolBar_Editor[" + TELSAVELPreDefineToolBars.ToolBar_Editor.Size.ToString() +"],";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_EditElements))
                {
                    _customLayout += "ToolBar_EditElements[" + TELSAVELPreDefineToolBars.ToolBar_EditElements.Size.ToString() +"],";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_RasterGeoreference))
                {
                    _customLayout += "ToolBar_RasterGeoreference[" + TELSAVELPreDefineToolBars.ToolBar_RasterGeoreference.Size.ToString() +"],";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_PageLayoutCommon))
                {
                    _customLayout += "ToolBar_PageLayoutCommon[" + TELSAVELPreDefineToolBars.ToolBar_PageLayoutCommon.Size.ToString() +"],";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_PageLayoutAddElements))
                {
                    _customLayout += "ToolBar_PageLayoutAddElements[" + TELSAVELPreDefineToolBars.ToolBar_PageLayoutAddElements.Size.ToString() +"],";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_PageLayoutModifyElements))
                {
                    _customLayout += "ToolBar_PageLayoutModifyElements[" + TELSAVELPreDefineToolBars.ToolBar_PageLayoutModifyElements.Size.ToString() +"],";
                }             
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_PageLayoutPrint))
                {
                    _customLayout += "ToolBar_PageLayoutPrint["+TELSAVELPreDefineToolBars.ToolBar_PageLayoutPrint.Size.ToString() +"],";
                }

                // Resets the model-selection view flag and stores the toolbar description in
                // configuration before any exit happens, so both are kept even when exitApp is
                // false.
                ConfigService.IsAPPShowModelsSelctedView=false;

                ConfigService.CustomLayoutDescribe = _customLayout;
                
                if (exitApp)
                {
                    //设置关闭客户界面标示
                    CloseAllViews(force);

                    // Windows Forms and WPF are both told to exit, after every view has been asked
                    // to close with the given force flag.
                    System.Windows.Forms.Application.Exit();
                    APP.Shutdown();
                }
            }
            catch (Exception ex)
            {
                WpfMessageBox.SafeThreadShowException(ex, "出错了", this);
            }
        }

        #endregion

        public void UpdateControlmStatus()
        {
            // Registered users keep the initial value. Unregistered users get the preview status
            // when preview activation is on and the trial status otherwise. The chosen value is
            // pushed to every IStatusUpdate menu item and then to DockContainer.
            ForceSetControlStatusType forceStatus = ForceSetControlStatusType.尝试用户体验版;
            if (!GetRegistUserCodeClass.CheckPass()) //如果用户未注册
            {
                if (ConfigService.IsAPPPreviewActivated)
                {
                    forceStatus = ForceSetControlStatusType.预览版;
                }
                else
                {
                    forceStatus = ForceSetControlStatusType.尝试用户体验版;
                }
            }

            try
            {
                // An exception from any menu item stops the loop and is shown as an error, but
                // DockContainer is still updated afterwards.
                foreach (object subItem in MainMenu.Items)
                {
                    if (subItem is IStatusUpdate)
                        (subItem as IStatusUpdate).UpdateStatus(forceStatus);
                }
            }
            catch (Exception e)
            {
                WpfMessageService.SafeThreadShowError(e.ToString(), "错误");
            }

            if (DockContainer != null)
            {
                DockContainer.UpdateStatus(forceStatus);
            }
        }

        /// <summary>
        /// Menu items receive the given style string, while DockContainer is always restyled from
        /// ConfigService.SystemTheme instead.
        /// </summary>
        public void UpdateControlsStyle(string StyleStr)
        {
            try
            {
                foreach (object subItem in MainMenu.Items)
                {
                    if (subItem is IStatusUpdate)
                        (subItem as IStatusUpdate).UpdateSyle(StyleStr);
                }
            }
            catch (Exception e)
            {
                WpfMessageService.SafeThreadShowError(e.ToString(), "错误");
            }

            if (DockContainer != null)
            {
                DockContainer.UpdateStyle(ConfigService.SystemTheme);
            }
        }

        /// <summary>
        /// Asks each IStatusUpdate menu item to reload its text. CommandManager_RequerySuggested
        /// queues this call at idle priority after a language change and on the first pass.
        /// </summary>
        public void UpdateControlsText()
        {
            try
            {
                foreach (var subItem in MainMenu.Items)
                {
                    if (subItem is IStatusUpdate)
                        (subItem as IStatusUpdate).UpdateText();
                }
            }
            catch (Exception e)
            {
                WpfMessageService.SafeThreadShowError(e.ToString(), "错误");
            }
        }

        /// <summary>
        /// 切换系统主题
        /// </summary>
        public void UpdateSystemTheme()
        {
            // Maps the configured theme onto a Fluent theme and an AvalonDock theme: Black uses
            // Office2010 with ExpressionDark, Blue uses Office2010 with ExpressionBlue, Sliver
            // uses Office2010 with ExpressionSilver, and Generic uses Office2013 with Generic.
            // Other values change neither theme but still restyle and lay out again. ChangeTheme
            // queues its work, so the window's dictionaries are replaced after the dock theme has
            // already changed.
            switch (ConfigService.SystemTheme)
            {
                case ThemeType.Black:
                    ChangeTheme(Theme.Office2010,ThemeType.Black); 
                    DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.ExpressionDarkTheme();
                    break;
                case ThemeType.Blue:
                    ChangeTheme(Theme.Office2010, ThemeType.Blue); 
                    DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.ExpressionBlueTheme();
                    break;
                case ThemeType.Sliver:
                    ChangeTheme(Theme.Office2010, ThemeType.Sliver); 
                    DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.ExpressionSilverTheme();
                    break;
                case ThemeType.Generic:
                    ChangeTheme(Theme.Office2013,ThemeType.Generic); 
                    DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.GenericTheme();
                    break;
                default:break;
            }
          
            if (DockContainer != null)
            {
                DockContainer.UpdateStyle(ConfigService.SystemTheme);
            }
            DockContainer.DockManager.UpdateLayout();
            uiStatusBar.UpdateLayout();
            this.UpdateLayout();
           
        }

        /// <summary>
        /// 转换主题以及视图颜色集
        /// 该方法会将窗口中已合并的资源字典移除掉，并替换成某一主题外观；
        /// </summary>
        /// <param name="theme"></param>
        private void ChangeTheme(Theme theme, ThemeType themeType = ThemeType.Generic)
        {
            // The dictionary swap is queued at ApplicationIdle. The surrounding try therefore
            // covers only the queuing step, and an exception thrown inside the delegate is raised
            // later on the dispatcher.
            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart)delegate
                {
                    Window win = Window.GetWindow(this);


                    if (win != null)
                    {
                        //取消Fluent UIResources加载
                        while (win.Resources.MergedDictionaries.Count > 0)
                        {
                            // Every merged dictionary is removed, including any declared in XAML,
                            // before the fixed set below is added back in order.
                            win.Resources.MergedDictionaries.RemoveAt(0);
                        }
                    }

                    // Office2010 selects the Fluent base theme and Office2013 the Fluent Office
                    // 2013 theme. Any other value adds no Fluent dictionary.
                    string StyleStr = "";
                    switch (theme)
                    {
                        case Theme.Office2010:
                            StyleStr = "./Fluent;component/Themes/Generic.xaml";
                            break;
                        case Theme.Office2013:
                            StyleStr = "./Fluent;component/Themes/Office2013/Generic.xaml";
                            break;
                        default:
                            break;
                    }

                    if (!string.IsNullOrEmpty(StyleStr))
                        win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(StyleStr, System.UriKind.Relative), });

                    // WPF searches merged dictionaries from last to first, so the accent and color
                    // files added last override keys from the base styles added before them.
                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Generic.xaml", System.UriKind.Relative), });

                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/ICSharpCode.Core.Fluent;Component/themes/CustomizeGeneric.xaml"), });

                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Controls.xaml"), });
                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Fonts.xaml"), });
                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Colors.xaml"), });
                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/BaseLight.xaml"), });
                    //加载MahApps主题资源
                    switch (themeType)
                    {
                        // The MahApps accent chosen for each theme is Steel for Black, Blue for
                        // Blue, Yellow for Sliver, and Blue for every other value. Each accent is
                        // paired with the matching EngineBase color file.
                        case ThemeType.Black:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Steel.xaml"), });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Black.xaml", System.UriKind.Relative), });
                            break;
                        case ThemeType.Blue:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Blue.xaml"), });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Blue.xaml", System.UriKind.Relative), });
                            break;

                        case ThemeType.Sliver:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Yellow.xaml"), });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Sliver.xaml", System.UriKind.Relative), });
                            break;
                        default:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Blue.xaml"), });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Generic.xaml", System.UriKind.Relative), });
                            break;
                    }
                });
            }
            catch
            { }
        }

        public void RefreshMainWindow()
        {
            // Takes focus and forces a layout pass. No state is changed.
            this.Focus();
            this.UpdateLayout();
        }

        #endregion

        protected override void OnClosed(EventArgs e)
        {
            // The temp folder is deleted recursively after the base close logic. A failure, for
            // example a locked file, is ignored and the folder stays.
            base.OnClosed(e);
            //退出关闭程序后清空临时目录
            try
            {
                if (Directory.Exists(ConfigService.TempDirectory))
                    Directory.Delete(ConfigService.TempDirectory, true);
            }
            catch
            { }
        }


        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                // Saves the toolbar layout without exiting, but only when at least one view is
                // open.
                if(this.ViewContentCollection.Count>0)
                this.APPExitAndSaveLayout(false, false);

                // The base call raises the Closing event, so subscribers can set Cancel. Only when
                // nothing has cancelled are the document views asked to close, and any refusal
                // cancels the close.
                base.OnClosing(e);

                if (!e.Cancel)
                {
                    e.Cancel = !CloseContent();
                }

                // A cancelled close marks the application as still open and passes the SysTray.exe
                // path under AppBaseDirectory to Win32API.GetProcess.
                if (e.Cancel)
                {
                    ConfigService.IsAPPClosed = false;

                    //获取托盘类进程
                    string VictoryEngineExe = Path.Combine(ConfigService.AppBaseDirectory, "Bin\\SysTray.exe");
                    Win32API.GetProcess(VictoryEngineExe, "");
                }
                else
                {
                    // An accepted close marks the application closed and sends the same message to
                    // the windows located by the "SysTray" and "SplashScreen" names.
                    ConfigService.IsAPPClosed = true;

                    //关闭系统托盘
                    IntPtr hWnd = (IntPtr)Win32API.GetSpecificOpenedWindowHandle("SysTray");
                    Win32API.SendMessage(hWnd, 16, 0, 0);

                    //关闭闪屏
                    hWnd = (IntPtr)Win32API.GetSpecificOpenedWindowHandle("SplashScreen");
                    Win32API.SendMessage(hWnd, 16, 0, 0);
                }

                // The bounds and state are stored whether the close goes ahead or is cancelled.
                // Any exception in this method is swallowed, and the close then proceeds with
                // whatever Cancel holds.
                location.Top = this.Top;
                location.Left = this.Left;
                location.Width = this.Width;
                location.Height = this.Height;
                location.WinState = this.WindowState;
            }
            catch
            { }
        }

        #region #事件系统_Events_FOR_Operation

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler ActiveContentChanged;

        public event EventHandler ActiveViewContentChanged;

        public event ViewContentEventHandler ViewOpened;

        public event ViewContentEventHandler ViewClosed;

        #endregion

        #region #WPF原生组件事件_Events_Delegate

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            // Hooks WndProc into the window's HWND, resets the temp folder and ensures the work
            // folder exists, restores the saved bounds, runs Initialize, sets the ready message
            // and the library cultures, and finally auto-hides every IAutoHide view. Folder errors
            // are ignored so that loading continues.
            if (this.IsLoaded)
            {
                var windowHandle = PresentationSource.FromVisual(this) as HwndSource;
                windowHandle.AddHook(new HwndSourceHook(WndProc));
                ConfigService.APPRestartType = SystemRestartType.CancelRestart;
                try
                {
                    //每次重新加载主窗口都会重新清空临时目录
                    if (Directory.Exists(ConfigService.TempDirectory))
                    Directory.Delete(ConfigService.TempDirectory, true);
                    if (!Directory.Exists(ConfigService.TempDirectory))
                        Directory.CreateDirectory(ConfigService.TempDirectory); //重新创建目录
                }
                catch
                { }

                try
                {
                    // \\ 创建工作目录
                    if (!Directory.Exists(ConfigService.WorkDirectory))
                        Directory.CreateDirectory(ConfigService.WorkDirectory);
                }
                catch
                { }

                // The state is applied first. The saved position and size are applied only when
                // the window is not maximized.
                this.WindowState = location.WinState;
                if (location.WinState != System.Windows.WindowState.Maximized)
                {
                    this.Top = location.Top;
                    this.Left = location.Left;
                    this.Width = location.Width;
                    this.Height = location.Height;
                }
                //设置最后加载的布局为自定义布局
                ConfigService.LastLayoutLoaded = "CustomLayout";

                // Must come before the SetMessage call below, because StatusBar is created inside
                // Initialize.
                Initialize();

                //#SysText, 状态栏:准备
                this.StatusBar.SetMessage(SystemStringService.GetResourceString("MainWindow.StatusBar.ReadyMessage"));

                ConfigService.IsAPPClosed = false;

                // Sets the Fluent ribbon and AvalonDock cultures from the configured language,
                // zh-Hans for Chinese and en for English. Other languages leave both unchanged.
                // OnLanguageTypeChanged applies the same mapping at run time.
                switch (ConfigService.DisplayLanguage)
                {
                    case LanguageType.Chinese:
                        Fluent.Ribbon.Localization.Culture = CultureInfo.GetCultureInfo("zh-Hans"); //中文-Hans-简体语言简称zh-Hans(也可用zh_CN)
                        Xceed.Wpf.AvalonDock.Properties.Resources.Culture = CultureInfo.GetCultureInfo("zh-Hans");
                        break;

                    case LanguageType.English:
                        Fluent.Ribbon.Localization.Culture = CultureInfo.GetCultureInfo("en");//英文单词是通用的英文当前语言代码
                        Xceed.Wpf.AvalonDock.Properties.Resources.Culture = CultureInfo.GetCultureInfo("en");
                        break;
                    default:
                        break;
                }              
                
                // Each view that supports auto-hide is collapsed to its side strip once the window
                // has loaded.
                foreach (IViewContent _ViewContent in this.ViewContentCollection)
                {
                    if (_ViewContent != null)
                        if (_ViewContent is IAutoHide)
                        {
                            var anchorView = _ViewContent as IAutoHide;
                            anchorView.AutoHide();
                        }
                }
            }
        }

        private void WpfWorkbench_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

          
        }

        /// <summary>
        /// 窗口卸载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts down the current WPF application, if there is one.
            if (Application.Current != null)
                Application.Current.Shutdown();
        }

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The window itself is one of the subscribers, through Workbench_PropertyChanged,
            // which is how WndProc reaches the show and hide logic.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        /// <summary>
        /// Handles WM_COPYDATA by copying the structure from lParam and raising PropertyChanged
        /// with the name "[" + dwData + "]" + lpData. For example, dwData 9 and lpData "x" give
        /// "[9]x". That case is marked handled. The 16 case does nothing and leaves handled false,
        /// so default processing continues. The return value is always zero.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case Win32API.WM_Copydata:
                    {
                        COPYDATASTRUCT mystr = (COPYDATASTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                        OnPropertyChanged(new PropertyChangedEventArgs("[" + mystr.dwData.ToString() + "]" + mystr.lpData));
                        handled = true;
                        break;
                    }
                case 16:
                    {
                        break;
                    }
            }
            return IntPtr.Zero;
        }

        public void Workbench_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //使得Wpf窗口显出来

            string[] strArray = e.PropertyName.Split(new char[] { '[', ']' });
            // Splitting on both brackets turns "[9]x" into "", "9" and "x", so element 1 holds the
            // code. A name without brackets gives one element and is ignored. A name such as
            // "Item[]" gives an empty code, which matches no case.
            if (strArray.Length > 1)
            {
                string strKeyWord = strArray[1];
                switch (strKeyWord)
                {
                    // Code "8" shows the window, "9" hides it, and "10" toggles. Any visibility
                    // other than Hidden, Collapsed included, becomes Hidden.
                    case "8":
                        {
                            this.Visibility = System.Windows.Visibility.Visible;
                            break;
                        }
                    case "9":
                        {
                            this.Visibility = System.Windows.Visibility.Hidden;
                            break;
                        }
                    case "10":
                        {
                            if (this.Visibility == System.Windows.Visibility.Hidden)
                                this.Visibility = System.Windows.Visibility.Visible;
                            else
                                this.Visibility = System.Windows.Visibility.Hidden;
                            break;
                        }
                }
            }
        }

        private void OnLanguageTypeChanged(object sender, LanguageTypeChangedEnentArgs e)
        {
            // Changes only the Fluent ribbon and AvalonDock cultures. The menu text and title are
            // refreshed separately by CommandManager_RequerySuggested when
            // ResourceService.IsLanguageChanged is set.
            switch (e.NewLanguage)
            {
                case LanguageType.Chinese:
                    Fluent.Ribbon.Localization.Culture = CultureInfo.GetCultureInfo("zh-Hans"); //中文-Hans-简体语言简称zh-Hans(也可用zh_CN)
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = CultureInfo.GetCultureInfo("zh-Hans");
                    break;

                case LanguageType.English:
                    Fluent.Ribbon.Localization.Culture = CultureInfo.GetCultureInfo("en");//英文单词是通用的英文当前语言代码
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = CultureInfo.GetCultureInfo("en");
                    break;
                default:
                    break;
            }
          
        }

        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            // Queued on every requery at idle priority, so status updates run after the burst of
            // input that triggered them.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart)UpdateControlmStatus);
            
            // The text, ready message, active view and title are refreshed only after a language
            // change or on the first pass. Both flags are cleared at the end of this block.
            if (ResourceService.IsLanguageChanged || _updateOnceTitle)
            {
                _updateOnceTitle = false;
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (ThreadStart)UpdateControlsText);
                this.StatusBar.SetMessage(SystemStringService.GetResourceString("MainWindow.StatusBar.ReadyMessage"));

                LayoutContent _layoutContent = DockContainer.DockManager.Layout.ActiveContent;
                if (_layoutContent is IViewContent)
                {
                    _activeViewContent = _layoutContent as IViewContent;
                    if (ActiveViewContentChanged != null)
                        ActiveViewContentChanged(this, EventArgs.Empty);
                }

                // The active content's title comes first, then " - ", then the system title and an
                // optional suffix. For example, active "Map1" on an activated system gives "Map1 -
                // " followed by the system title. An empty active title drops the separator.
                string _newTitle = "";
                if (_layoutContent != null) _newTitle = _layoutContent.Title;
                if (ConfigService.SystemActivated)
                {
                    if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                    _newTitle += SystemStringService.GetResourceString("Global.SystemTitile");
                }
                else
                {
                    if(!ConfigService.IsAPPPreviewActivated){
                        if (LoadRegistrayFile.CurrentUser == null)
                        {
                            if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                            // The trial-count suffix comes from the Ex2 template with num
                            // formatted by "{0,-2}", which left-aligns it in two characters, so 5
                            // becomes "5 ". Registered users on count-based trials also get Ex2,
                            // other trial types get Ex3, and preview mode appends "[预览版]".
                            _newTitle += SystemStringService.GetResourceString("Global.SystemTitile")
                                + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                        }
                        else
                        {
                            if (LoadRegistrayFile.CurrentUser.RegistrationTrialType == RegistryTrialType.ByCount)//标题显示
                            {
                                if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                                _newTitle += SystemStringService.GetResourceString("Global.SystemTitile")
                                    + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                                _newTitle += SystemStringService.GetResourceString("Global.SystemTitile")
                                    + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex3"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                        _newTitle +=  SystemStringService.GetResourceString("Global.SystemTitile")+"[预览版]";
                    }
                }
                this.Title = _newTitle;
                ResourceService.IsLanguageChanged = false;
            }
        }

        /// <summary>
        /// Reacts to AvalonDock switching the active content. The title rules below match those in
        /// CommandManager_RequerySuggested, so a change to one needs the same change in the other
        /// to keep titles consistent. Any exception is swallowed.
        /// </summary>
        private void DockContainer_DockManager_ActiveContentChanged(object sender, EventArgs e)
        {
            try
            {
                //当AvalonDock的正在运行的布局content发生变化时的响应
                LayoutContent _layoutContent = DockContainer.DockManager.Layout.ActiveContent;
                if (_layoutContent is IViewContent)
                {
                    _activeViewContent = _layoutContent as IViewContent;
                    if (ActiveViewContentChanged != null)
                        ActiveViewContentChanged(this, EventArgs.Empty);
                }
                string _newTitle = "";
                if (_layoutContent != null) _newTitle = _layoutContent.Title;

                if (ConfigService.SystemActivated)
                {
                    if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                    _newTitle += SystemStringService.GetResourceString("Global.SystemTitile");
                }
                else
                {
                    if (!ConfigService.IsAPPPreviewActivated)
                    {
                        if (LoadRegistrayFile.CurrentUser == null)
                        {
                            if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                            _newTitle +=  SystemStringService.GetResourceString("Global.SystemTitile")
                                + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                        }
                        else
                        {
                            if (LoadRegistrayFile.CurrentUser.RegistrationTrialType == RegistryTrialType.ByCount)//标题显示
                            {
                                if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                                _newTitle += SystemStringService.GetResourceString("Global.SystemTitile")
                                    + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                                _newTitle +=  SystemStringService.GetResourceString("Global.SystemTitile")
                                    + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex3"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_newTitle)) _newTitle += " - ";
                        _newTitle +=  SystemStringService.GetResourceString("Global.SystemTitile")+"[预览版]";
                    }
                }
                this.Title = _newTitle;

                // The title logic above uses the layout model's ActiveContent. This check reads
                // the docking manager's ActiveContent object, and ActiveContentChanged is raised
                // only when that object is a WindowsFormsHost.
                var _activeDocument = DockContainer.DockManager.ActiveContent;
                bool isActiveContent = false;
                if (_activeDocument is System.Windows.Forms.Integration.WindowsFormsHost)
                {
                    _activeContent = _activeDocument;

                    // 检测到Windows窗体组件时才通知活动内容变化
                    isActiveContent = true;
                }

                if (null != ActiveContentChanged && isActiveContent)
                    ActiveContentChanged(this, EventArgs.Empty);
            }
            catch
            {
            }
        }


        private void CoorText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs the registered command with a null parameter. Without a registered command a
            // click does nothing.
            if (_StatusItemMouseDownCommand != null)
                _StatusItemMouseDownCommand.Execute(null);
        }


        /// <summary>
        /// 设置状态栏坐标项的默认信息
        /// </summary>
        /// <param name="info"></param>
        public void SetStatusDefaultInfo(string info)
        {
            // Writes the text straight into the status coordinate label, once that XAML element
            // exists.
            if (this.CoorText != null)
            {
                this.CoorText.Content = info;
            }
        }

        public void SetStatusItemMouseDownCommand(Action<object> execute)
        {
            // Replaces any earlier command. Only the most recent execute delegate runs on a click.
            _StatusItemMouseDownCommand = new DelegateCommand(execute);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Records position and size after loading so that OnClosing and the next Window_Loaded
            // have current values. The window state is stored only in OnClosing.
            if (this.IsLoaded)
            {
                location.Top = this.Top;
                location.Left = this.Left;
                location.Width = this.Width;
                location.Height = this.Height;
            }
        }
        #endregion
    }
}
