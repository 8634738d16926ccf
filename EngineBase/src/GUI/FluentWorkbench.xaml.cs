/*
 * A single WPF ribbon window hosts the application's docking layout, ribbon tabs, backstage menu,
 * status bar and a 3D models view, and decides where each view is docked. The constructor only
 * builds the XAML tree. The Loaded handler then calls Initialize, which builds ribbon tabs, menus
 * and toolbars from add-in tree paths, subscribes to dock, command, language and theme events, and
 * starts a periodic working-set trim timer. ShowView forwards to ShowDoc. ShowDoc puts document
 * views into the first document pane and anchorable views into a side pane from
 * GetLayoutAnchorablePane, which caches one group per side in static properties of
 * LayoutAnchorablePanelGroupTELSAVEL. CommandManager requery notifications and dock active-content
 * changes refresh control enablement, localized text and the window title. Closing saves the
 * toolbar layout and window geometry, asks documents to close, and can cancel the close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Interop;
using System.Windows.Threading;
using Fluent;
using Xceed.Wpf.AvalonDock.Layout;
using EngineBase;
using EngineBase.Controls;
using EngineBase.Controls.DockManage;
using EngineBase.Encryption;
using EngineBase.Logging;
using EngineBase.Services;
using EngineBase.Services.StatusBar;
using EngineBase.View;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;

namespace EngineBase.GUI
{
    /// <summary>
    /// Interaction logic for FluentWorkbench.xaml
    /// </summary>
    public partial class FluentWorkbench : Fluent.RibbonWindow, IWorkbench, IMainWindow, System.Windows.Forms.IWin32Window, INotifyPropertyChanged, IUpdate
    {
        #region Private Parameter
        /// <summary>
        /// 默认停靠面板宽度
        /// </summary>
        private double _anchorDockWidth = 200;
        /// <summary>
        /// The one shared window. Instance, MainWin and InitializeWorkbench create it on first use.
        /// The geometry handlers and OnClosing do nothing with it while it is still null.
        /// </summary>
        private static FluentWorkbench instance;
        /// <summary>
        /// Assigned in Initialize and then cast to ILanguageTypeChanged so its event can be
        /// subscribed. The explicit cast throws if the returned service does not implement that
        /// interface.
        /// </summary>
        private IPropertyService propertyService = null;
        /// <summary>
        /// Holds the most recent dock content that was a WindowsFormsHost. Only
        /// DockContainer_DockManager_ActiveContentChanged writes it, and it keeps its old value
        /// when any other kind of content becomes active.
        /// </summary>
        private object _activeContent = null;
        /// <summary>
        /// Holds the layout's active content whenever that content implements IViewContent. The
        /// dock change handler and the language branch of the requery handler both write it, and it
        /// keeps its previous value when non-view content is activated.
        /// </summary>
        private IViewContent _activeViewContent = null;
        /// <summary>
        /// Static, so every reader of APP shares the same Application object once it has been
        /// created.
        /// </summary>
        private static Application _app = null;
        /// <summary>
        /// Z coordinate given to ModelsCamera. It is set to the window's ActualWidth on load and to
        /// the primary screen working-area width when the window is maximized.
        /// </summary>
        private static double _CameraViewHeight = 0;
        /// <summary>
        /// Stays null until SetStatusItemMouseDownCommand is called, and CoorText_MouseDown ignores
        /// clicks until then.
        /// </summary>
        private ICommand _StatusItemMouseDownCommand = null;
        #endregion

        #region WindowMethod
        /// <summary>
        /// API function call, free memory
        /// </summary>
        /// <param name="proc"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetProcessWorkingSetSize(IntPtr proc, int min, int max);

        /// <summary>
        /// Lazily constructs the window on first read, and every later read returns the same
        /// object. Because the constructor is private, this getter, MainWin and InitializeWorkbench
        /// are the only ways to get a FluentWorkbench.
        /// </summary>
        public static FluentWorkbench Instance
        {
            get 
            {
                if (instance == null)
                    instance = new FluentWorkbench();
                return instance;
            }
        }

        /// <summary>
        /// Same lazy creation as Instance but returns nothing. A second call sees a non-null
        /// instance and does nothing.
        /// </summary>
        public static void InitializeWorkbench()
        {
            if (instance == null)
                instance = new FluentWorkbench();
        }

        /// <summary>
        /// Returns the rendered width, or 0 before the window exists. Unlike Instance, reading it
        /// never creates the window, because the null check comes first.
        /// </summary>
        public static double WinWidth
        {
            get 
            {
                if (instance != null) 
                    return Instance.RenderSize.Width;
                else return 0;
            }
        }

        /// <summary>
        /// Config-backed store for the window geometry. OnClosing, RibbonWindow_SizeChanged and
        /// RibbonWindow_StateChanged write Top, Left, Width, Height and WinState into it, and the
        /// Loaded handler reads them back to restore the window.
        /// </summary>
        IWindowLocation location = new ConfigServiceWrapper();
        /// <summary>
        /// Private so only the static accessors create the window. The ribbon, menus and dock
        /// events are not set up here; they wait for Initialize, which runs from the Loaded
        /// handler.
        /// </summary>
        private FluentWorkbench()
        {
            // Builds the XAML tree. Named elements such as ribbon, DockContainer, uiStatusBar,
            // CoorText, ModelsCamera and axr are null until this returns, so nothing that touches
            // them may run before it.
            InitializeComponent();
            // Exposes the window's own dispatcher so other code can marshal work onto the thread
            // that owns the UI.
            this.SynchronizingObject = this.Dispatcher;

            // 设置窗口程序起动后显示的位置
            this.WindowStartupLocation = WindowStartupLocation.Manual;

            this.Activated += new EventHandler(FluentWorkbench_Activated);
            this.Deactivated += new EventHandler(FluentWorkbench_Deactivated);
        }

        /// <summary>
        /// 工作台界面初始化
        /// </summary>
        public void Initialize()
        {
            // 初始化系统标题
            this.Title = SystemStringService.GetResourceString("Global.SystemTitile");

            // 初始化状态栏
            this.StatusBar = new FluentStatusBarService(new FluentBaseStatusBar(this.uiStatusBar));

            //初始化Tab选项卡菜单栏
            IList tabitems = TabService.CreateRibbonTabItems(this, "/Workbench/TabTool");
            // Order matters in Initialize. The status bar exists before anything reports status.
            // The ribbon Menu is assigned before UpdateControlsStyle and the status and text
            // refreshes cast it to Backstage. The dock ActiveContentChanged subscription and the
            // timer come after the ribbon is filled.
            object item;
            // TabService returns a mixed list. A RibbonTabItem goes straight into Tabs. A
            // RibbonContextualTabGroup is registered in ContextualGroups and each of its tabs is
            // also added to Tabs. Entries of any other type are not added.
            foreach (object ch in tabitems)
            {
                item = ch;
                if (item is RibbonTabItem)
                    ribbon.Tabs.Add(item as RibbonTabItem);
                else if (item is RibbonContextualTabGroup)
                {
                    ribbon.ContextualGroups.Add(item as RibbonContextualTabGroup);
                    foreach (RibbonTabItem tabitem in ((RibbonContextualTabGroup)item).Items)
                        ribbon.Tabs.Add(tabitem);
                }
            }
            //创建Tab选项卡菜单（File菜单）
            BackstageTabControl filemenu = MenuService.CreateTabMenuItems(this, this, "/Workbench/MainMenu", null, false);
            // The backstage header is read from resources here. OnLanguageTypeChanged and the
            // language branch of CommandManager_RequerySuggested set it again after a language
            // switch.
            ribbon.Menu = new Backstage { Content = filemenu, Header = SystemStringService.GetResourceString("TabItem_File") };

            //初始化快速访问菜单
            foreach (FQuickAccessMenuItem quickAccessItem in FQuickAccessMenuItems.FQuickAccessMenuItemList)
            {
                // Quick access entries come from the static FQuickAccessMenuItems list rather than
                // from an add-in tree path like the tabs and toolbars.
                ribbon.QuickAccessItems.Add(quickAccessItem);
            }

            //创建快速启动菜单（View）
            IList toolbars = ToolBarService.CreateToolBarItems(this, this, "/Workbench/RibbonToolBars");
            foreach (object ch in toolbars)
            {
                item = ch;
                // Each toolbar entry from the add-in tree path is placed in the ribbon's
                // ToolBarItems area, in the order returned.
                ribbon.ToolBarItems.Add(item as UIElement);
            }

            // From here on, every change of active dock content updates ActiveViewContent, the
            // window title and ActiveContentChanged through
            // DockContainer_DockManager_ActiveContentChanged.
            this.DockContainer.DockManager.ActiveContentChanged += new System.EventHandler(this.DockContainer_DockManager_ActiveContentChanged);

            // WPF raises RequerySuggested often, on focus and input changes. Each raise queues an
            // UpdateControlmStatus at idle priority and, after a language change, a text refresh
            // and title update.
            CommandManager.RequerySuggested += new EventHandler(CommandManager_RequerySuggested);

            //启动自动释放系统资源的垃圾收集循环
            DispatcherTimer autoMemoryControl = new DispatcherTimer();
            // 0.2 minutes is 12 seconds between ticks. The timer runs for the window's lifetime
            // because it is never stopped.
            autoMemoryControl.Interval = TimeSpan.FromMinutes(0.2);
            autoMemoryControl.Tick += new EventHandler((s, e) =>
            {
                // The memory mode is read from the config service on every tick, so switching it
                // takes effect without restarting the timer. When the mode is AutoReleaseMeory,
                // the trim is queued at ApplicationIdle so it runs only once the UI has no pending
                // work.
                if (ServiceSingleton.GetRequiredService<EngineBase.IConfigService>().MeoryReleaseType == SystemMemoryModel.AutoReleaseMeory)
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (ThreadStart)delegate
                    {
                        FulshMemor();
                    });
            });
            autoMemoryControl.Start();

            // The window listens to its own PropertyChanged. WndProc turns WM_COPYDATA messages
            // into names of the form "[id]data", and FluentWorkbench_PropertyChanged parses them
            // to show, hide or toggle the window.
            PropertyChanged += new PropertyChangedEventHandler(FluentWorkbench_PropertyChanged);

            // GetRequiredService is used, so Initialize cannot continue without a registered
            // IPropertyService.
            propertyService = ServiceSingleton.GetRequiredService<IPropertyService>();
            ((ILanguageTypeChanged)propertyService).LanguageTypeChanged += new LanguageTypeChangedEnentHandle(OnLanguageTypeChanged);
            // ConfigService.ThemeTypeChanged is static, and the handler re-reads
            // ConfigService.SystemTheme rather than the event arguments.
            ConfigService.ThemeTypeChanged += new ThemeTypeChangedEventHandle(ConfigService_ThemeTypeChanged);
            // The first style pass uses the Office2013 path, the same string ChangeTheme produces
            // for Theme.Office2013, before any user theme is applied.
            UpdateControlsStyle("./Fluent;component/Themes/Office2013/Generic.xaml");
        }

        /// <summary>
        /// The event arguments are ignored. UpdateSystemTheme reads the current
        /// ConfigService.SystemTheme itself.
        /// </summary>
        void ConfigService_ThemeTypeChanged(object sender, ThemeTypeChangedEventArgs e)
        {
            UpdateSystemTheme();
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void FulshMemor()
        {
            // SetProcessWorkingSetSize exists only on NT-based Windows, so the call is skipped on
            // any other reported platform.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passes the current process handle with a minimum of 200000 and a maximum of
                // 500000 bytes, letting the OS move pages out of the working set.
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, 200000, 500000);
            }
        }
        /// <summary>
        /// 系统主窗体
        /// </summary>
        public Window MainWin
        {
            // Creates the window through InitializeWorkbench if needed, so reading MainWin on an
            // instance that is not the singleton still returns the singleton.
            get
            {
                if (instance == null)
                    InitializeWorkbench();
                return instance;
            }
        }

        public System.Windows.Threading.Dispatcher SynchronizingObject
        {
            get;
            // Set once in the constructor to this window's Dispatcher.
            private set;
        }

        /// <summary>
        /// 系统状态栏
        /// </summary>
        public IStatusBarService StatusBar
        {
            get;
            // Null until Initialize builds the FluentStatusBarService around uiStatusBar. Anything
            // that reports status, such as the Loaded handler, must run after Initialize.
            private set;
        }

        /// <summary>
        /// Write-only. A new value affects only panes that GetLayoutAnchorablePane creates later in
        /// its Left and Right branches; existing panes keep their size.
        /// </summary>
        public double AnchorDockWidth
        {
            set
            {
                this._anchorDockWidth = value;
            }
        }

        /// <summary>
        /// Returns the last WindowsFormsHost that became active, or null if none has yet.
        /// </summary>
        public object ActiveContent
        {
            get
            {
                return _activeContent;
            }
        }

        /// <summary>
        /// 获取当前界面窗口对象
        /// </summary>
        public IViewContent ActiveViewContent
        {
            // Returns whatever was stored when the active layout content was last an IViewContent.
            // It can point to a view that has since lost focus.
            get
            {
                return _activeViewContent;
            }
        }

        /// <summary>
        /// 获取工作台界面上的所有视图窗口对象集合
        /// </summary>
        public ICollection<EngineBase.IViewContent> ViewContentCollection
        {
            // Builds a new list on each read by walking the layout tree. It collects views in
            // document panes, then in anchorable panes, then in auto-hide anchor groups, and
            // finally in the first anchorable pane of the first floating window only. Callers loop
            // over this snapshot, so closing views during their loop does not change the list
            // being enumerated.
            get
            {
                List<IViewContent> viewCollection = new List<IViewContent>();
                foreach (LayoutDocumentPane docPane in this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPane>())
                {
                    if (docPane != null)
                        viewCollection.AddRange(docPane.Children.OfType<IViewContent>());
                }

                foreach (LayoutAnchorablePane ad in this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutAnchorablePane>())
                {
                    viewCollection.AddRange(ad.Children.OfType<IViewContent>());
                }

                foreach (LayoutAnchorGroup anchorGroup in this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutAnchorGroup>())
                {
                    if (anchorGroup != null)
                        viewCollection.AddRange(anchorGroup.Children.OfType<IViewContent>());
                }

                // Uses the DockingManager's live floating windows and reaches their layout model
                // through Model. Only the first floating window is examined.
                var w = this.DockContainer.DockManager.FloatingWindows.FirstOrDefault();
                if (w != null)
                {
                    var _anchorPane = w.Model.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault();
                    if (_anchorPane != null)
                        viewCollection.AddRange(_anchorPane.Children.OfType<IViewContent>());
                }

                return viewCollection;
            }
        }

        /// <summary>
        /// 界面窗口激活显示在工作台
        /// </summary>
        /// <param name="content"></param>
        /// <param name="orientation"></param>
        /// <param name="newPanelGroup"></param>
        /// <param name="newPanel"></param>
        public void ShowView(IViewContent content,Orientation orientation=Orientation.Horizontal,bool newPanelGroup=false,bool newPanel = false)
        {
            // Convenience overload that always makes the shown view the active content.
            this.ShowDoc(content, true, orientation, newPanelGroup,newPanel);
        }

        /// <summary>
        /// 在工作台界面激活界面窗口对象
        /// </summary>
        /// <param name="content"></param>
        /// <param name="switchToOpenedView"></param>
        /// <param name="orientation"></param>
        /// <param name="newPanelGroup"></param>
        /// <param name="newPanel"></param>
        public void ShowView(IViewContent content, bool switchToOpenedView, Orientation orientation = Orientation.Horizontal, bool newPanelGroup = false, bool newPanel = false)
        {
            // switchToOpenedView false adds or reveals the view without changing the active
            // content, so the title and ActiveViewContent stay as they were.
            this.ShowDoc(content, switchToOpenedView, orientation, newPanelGroup, newPanel);
        }

        /// <summary>
        /// 关闭系统打开的所有界面窗口对象
        /// </summary>
        /// <param name="force"></param>
        public void CloseAllViews(bool force)
        {
            // Calls ViewClose(force) on each IDocView and each IAutoHide in the snapshot. The
            // return values are not consulted, so one view refusing does not stop the loop. A view
            // implementing both interfaces gets both calls.
            ICanBeDirty canSaveChange = null;
            IDocView canClosedDocChange = null;
            IAutoHide autoHideContent = null;
            foreach (IViewContent documentContent in this.ViewContentCollection)
            {
                if (documentContent is IDocView)
                {
                    canClosedDocChange = documentContent as IDocView;
                    canSaveChange = documentContent as ICanBeDirty;
                    canClosedDocChange.ViewClose(force);
                }
                if (documentContent is IAutoHide)
                {
                    autoHideContent = documentContent as IAutoHide;
                    autoHideContent.ViewClose(force);
                }
            }
        }

        /// <summary>
        /// Asks each document view to close without force and stops at the first one whose
        /// ViewClose returns false, returning false. Documents earlier in the list stay closed.
        /// OnClosing uses the result to cancel the window close.
        /// </summary>
        public bool CloseContent()
        {
            IDocView strongContent = null;
            foreach (IViewContent content in this.ViewContentCollection)
            {
                if (content != null)
                    if (content is IDocView)
                    {
                        strongContent = content as IDocView;
                        if (!strongContent.ViewClose(false))
                        {
                            return false;
                        }
                    }
            }
            return true;
        }

        /// <summary>
        /// 获取指定类名的界面窗口对象
        /// </summary>
        /// <param name="viewName"></param>
        /// <returns></returns>
        public ICollection<EngineBase.IViewContent> GetViews(string viewName)
        {
            // Type.GetType with throwOnError false returns null for an unknown name, giving an
            // empty list. Without an assembly-qualified name it finds only types in the calling
            // assembly or the core library.
            List<IViewContent> viewCollection = new List<IViewContent>();
            Type type = Type.GetType(viewName, false);
            if (type != null)
            {
                // The type comparison is exact, so subclasses of the named type are not matched.
                foreach (IViewContent content in this.ViewContentCollection)
                    if (content.GetType().Equals(type))
                        viewCollection.Add(content);
            }
            return viewCollection;
        }

        /// <summary>
        /// 获取指定dll中的指定类名的界面窗口对象
        /// </summary>
        /// <param name="viewName"></param>
        /// <param name="dllFilePath"></param>
        /// <returns></returns>
        public ICollection<EngineBase.IViewContent> GetViews(string viewName, string dllFilePath)
        {
            List<IViewContent> viewCollection = new List<IViewContent>();
            // Resolves dllFilePath under AppBaseDirectory plus "\Bin\Base". Path.Combine returns
            // an absolute dllFilePath unchanged, ignoring the base.
            var filePath = Path.Combine(ConfigService.AppBaseDirectory + "\\Bin\\Base", dllFilePath);
            // LoadFrom throws if the file is missing or not an assembly. Nothing here catches it,
            // so the exception reaches the caller.
            var ass = System.Reflection.Assembly.LoadFrom(filePath);
            // The name is looked up only inside the loaded assembly. As in the other overload,
            // only views whose runtime type equals it exactly are returned.
            Type type = ass.GetType(viewName, false);
            if (type != null)
            {
                foreach (IViewContent content in this.ViewContentCollection)
                    if (content.GetType().Equals(type))
                        viewCollection.Add(content);
            }
            return viewCollection;
        }

        public Xceed.Wpf.AvalonDock.DockingManager DockingManager
        {
            get
            {
                // Exposes the AvalonDock manager hosted in DockContainer, the same object that the
                // layout methods of this window modify.
                return this.DockContainer.DockManager;
            }
        }

        /// <summary>
        /// 工作台界面窗口title
        /// </summary>
        public string Text
        {
            get
            {
                // Text is an alias for Title. The dock and requery handlers overwrite the title
                // whenever the active content changes.
                return this.Title;
            }
            set
            {
                this.Title = value;
            }
        }

        public object DockToolContainer
        {
            get
            {
                // Returned as object. APPExitAndSaveLayout casts the value it gets through
                // WorkbenchSingleton to ToolContainer.
                return this.DockContainer;
            }
        }

        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            get 
            {
                // Gives WinForms code an owner handle for this WPF window. Before the window has a
                // presentation source, that is before it is shown, the handle is IntPtr.Zero.
                System.Windows.Interop.IWin32Window win32Window = PresentationSource.FromVisual(this) as System.Windows.Interop.IWin32Window;
                if (win32Window != null)
                    return win32Window.Handle;
                return IntPtr.Zero;
            }
        }

        public bool IsRibbonMenuOpen
        {
            get
            {
                // Both accessors cast ribbon.Menu to Backstage, so they need Initialize to have
                // assigned the Backstage menu first.
                return ((Backstage)this.ribbon.Menu).IsOpen;
            }
            set 
            {
                ((Backstage)(this.ribbon.Menu)).IsOpen = value;
            }
        }


        /// <summary>
        /// 主程序实例
        /// </summary>
        public Application APP
        {
            get
            {
                // Created on first read and stored statically. APPExitAndSaveLayout calls Shutdown
                // on this object when exiting.
                if (_app == null)
                {
                    _app = new Application();
                }
                return _app;
            }
        }

        #region 自定义打开的视图界面的布局

        /// <summary>
        /// 应用程序关闭触发的事件
        /// </summary>
        /// <param name="force"></param>
        /// <param name="exitApp"></param>
        public void APPExitAndSaveLayout(bool force=false, bool exitApp=true)
        {
            try
            {
                // Records which predefined toolbars are present as a comma-delimited list that
                // starts and ends with a comma. With only the editor and layer-effect bars present
                // the stored value is ",ToolBar_Editor,ToolBar_LayerEffect,", and with none it
                // stays ",".
                string customLayoutStr = ",";
                //是否显示全部工具栏
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_Editor))
                {
                    customLayoutStr += "ToolBar_Editor,";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_EditElements))
                {
                    customLayoutStr += "ToolBar_EditElements,";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_RasterGeoreference))
                {
                    customLayoutStr += "ToolBar_RasterGeoreference,";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_ImageProcessing))
                {
                    customLayoutStr += "ToolBar_ImageProcessing,";
                }
                if (((ToolContainer)WorkbenchSingleton.Workbench.DockToolContainer).ContainToolBar(TELSAVELPreDefineToolBars.ToolBar_LayerEffect))
                {
                    customLayoutStr += "ToolBar_LayerEffect,";
                }

                // Both settings are written even when exitApp is false. OnClosing relies on this
                // to save the layout without starting a second shutdown.
                ConfigService.IsAPPShowModelsSelctedView = false;
                ConfigService.CustomLayoutDescribe = customLayoutStr;

                // When exiting, views are closed first with the given force flag, then the
                // WinForms message loop is told to exit, then the WPF Application shuts down.
                if (exitApp)
                {
                    this.CloseAllViews(force);
                    System.Windows.Forms.Application.Exit();
                    APP.Shutdown();
                }

            }
            catch (Exception ex)
            {
                // Any failure in saving or exiting is shown in a message box owned by this window.
                // Steps after the failing one are skipped.
                WpfMessageBox.SafeThreadShowException(ex, "出错了", this);
            }
        }
        #endregion

        #region mainwindow UI Method

        /// <param name="rubbitName"></param>
        public void ShowRubbitTab(string rubbitName)
        {
            // 遍历命令菜单项
            foreach (RibbonTabItem item in ribbon.Tabs)
            {
                // Matches a tab by its FrameworkElement Name. The loop does not stop at a match,
                // so if several tabs share a name the last one is selected. With no match the
                // selection stays unchanged.
                if (((FrameworkElement)item).Name == rubbitName)
                    ribbon.SelectedTabItem = item;
            }
        }

        /// <summary>
        /// 更改状态栏默认信息
        /// </summary>
        /// <param name="info"></param>
        public void SetStatusDefaultInfo(string info)
        {
            // CoorText is a XAML status bar element. Its Value is replaced only while it exists.
            if (CoorText != null)
            {
                CoorText.Value = info;
            }
        }

        /// <summary>
        /// 获取DockManage中指定位置上的LayoutAnchorGroup集合
        /// </summary>
        /// <param name="layoutSide">面板组件在父结构中的相对位置</param>
        /// <param name="CreatIfNone">判定当面板组件在父结构中的相对位置不存在时是否自动创建一个相对于父结构位置面板组件</param>
        /// <returns></returns>
        private ObservableCollection<LayoutAnchorGroup> GetAnchorGroup(EnumAnchorLayoutSide layoutSide, bool CreatIfNone)
        {
            // Maps the side to the matching auto-hide strip of the layout. Float and any other
            // value fall back to the left side.
            LayoutAnchorSide anchorSide = null;
            switch (layoutSide)
            {
                case EnumAnchorLayoutSide.Top: anchorSide = this.DockContainer.DockManager.Layout.TopSide;
                    break;
                case EnumAnchorLayoutSide.Left: anchorSide = this.DockContainer.DockManager.Layout.LeftSide;
                    break;
                case EnumAnchorLayoutSide.Bottom: anchorSide = this.DockContainer.DockManager.Layout.BottomSide;
                    break;
                case EnumAnchorLayoutSide.Right: anchorSide = this.DockContainer.DockManager.Layout.RightSide;
                    break;
                default: anchorSide = this.DockContainer.DockManager.Layout.LeftSide;
                    break;
            }
            // Only the empty case can create. With CreatIfNone, an empty LayoutAnchorGroup is
            // added so the caller has a group to put anchorables into.
            ObservableCollection<LayoutAnchorGroup> layoutAnchorGroup = anchorSide.Children;
            if (layoutAnchorGroup == null || layoutAnchorGroup.Count < 1)
            {
                if (CreatIfNone)
                {
                    LayoutAnchorGroup newGroup = new LayoutAnchorGroup();
                    anchorSide.Children.Add(newGroup);
                }
            }
            // Returns the live Children collection of the side, so adding to it changes the layout
            // directly.
            return anchorSide.Children;
        }

        /// <summary>
        /// 检查是否已经已存在LayoutAnchorable
        /// </summary>
        /// <param name="layAnchor"></param>
        /// <returns></returns>
        private bool CheckAllContainAnchor(LayoutAnchorable layAnchor)
        {
            // Reports whether the anchorable is already placed. It looks in the auto-hide groups
            // of the left, top, right and bottom sides in that order, stopping at the first hit,
            // and then in ViewContentCollection. GetAnchorGroup is called with false so the check
            // never creates groups.
            bool hasAnchor = false;
            ObservableCollection<LayoutAnchorGroup> groups = GetAnchorGroup(EnumAnchorLayoutSide.Left, false);
            if (groups != null)
            {
                foreach (LayoutAnchorGroup group in groups)
                {
                    hasAnchor = group.Children.Contains(layAnchor);
                    if (hasAnchor)
                        return true;
                }
            }
            groups = GetAnchorGroup(EnumAnchorLayoutSide.Top, false);
            if (groups != null)
            {
                foreach (LayoutAnchorGroup group in groups)
                {
                    hasAnchor = group.Children.Contains(layAnchor);
                    if (hasAnchor)
                        return true;
                }
            }
            groups = GetAnchorGroup(EnumAnchorLayoutSide.Right, false);
            if (groups != null)
            {
                foreach (LayoutAnchorGroup group in groups)
                {
                    hasAnchor = group.Children.Contains(layAnchor);
                    if (hasAnchor)
                        return true;
                }
            }
            groups = GetAnchorGroup(EnumAnchorLayoutSide.Bottom, false);
            if (groups != null)
            {
                foreach (LayoutAnchorGroup group in groups)
                {
                    hasAnchor = group.Children.Contains(layAnchor);
                    if (hasAnchor)
                        return true;
                }
            }
            // Catches anchorables already docked in panes or floating. An anchorable that does not
            // implement IViewContent becomes null here and is only found by the auto-hide checks
            // above.
            hasAnchor = this.ViewContentCollection.Contains(layAnchor as IViewContent);
            if (hasAnchor)
                return true;
            return false;
        }

        /// <summary>
        /// 检查是否是隐藏类型的面板，是否需要移除当前的隐藏列表
        /// </summary>
        /// <param name="content"></param>
        /// <param name="remove"></param>
        /// <returns></returns>
        private bool CheckIfHideAndRemove(LayoutAnchorable content, bool remove)
        {
            // Layout.Hidden holds anchorables the user has hidden. ShowDoc passes remove as false,
            // so the entry stays in Hidden and is brought back by setting IsVisible instead.
            bool hasHide = this.DockContainer.DockManager.Layout.Hidden.Contains(content);
            if (hasHide)
                if (remove)
                    this.DockContainer.DockManager.Layout.Hidden.Remove(content);
            return hasHide;
        }

        /// <summary>
        /// Ensures a document pane group holding at least one document pane exists, and returns it
        /// for ShowDoc and the Top and Bottom branches of GetLayoutAnchorablePane.
        /// </summary>
        private LayoutDocumentPaneGroup GetDocPaneGroup()
        {
            var layoutDocumentPaneGroup = this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPaneGroup>().FirstOrDefault();

            if (layoutDocumentPaneGroup == null)
            {
                // A new group is horizontal and appended at the end of RootPanel.
                layoutDocumentPaneGroup = new LayoutDocumentPaneGroup() { Orientation = Orientation.Horizontal };
                this.DockContainer.DockManager.Layout.RootPanel.Children.Add(layoutDocumentPaneGroup);
            }
            // The first document pane anywhere in the layout is used, or a new one is created
            // inside the group. If the group is still empty after that, the found pane is added to
            // it.
            var layoutDocumentPane = this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault();

            if (layoutDocumentPane == null)
            {
                layoutDocumentPane = new LayoutDocumentPane();
                layoutDocumentPaneGroup.Children.Add(layoutDocumentPane);
            }

            if (layoutDocumentPaneGroup.Children.Count < 1)
                layoutDocumentPaneGroup.Children.Add(layoutDocumentPane);

            return layoutDocumentPaneGroup;
        }

        /// <summary>
        /// 获取指定位置上的LayoutAnchorablePane
        /// </summary>
        /// <param name="enumAnchorSide"></param>
        /// <returns></returns>
        private LayoutAnchorablePane GetLayoutAnchorablePane(EnumAnchorLayoutSide enumAnchorSide,Orientation orientation=Orientation.Horizontal,bool newPanelGroup=false,bool newPanel=false)
        {
            // Each side reuses the group cached in LayoutAnchorablePanelGroupTELSAVEL. newPanelGroup
            // builds a fresh group that replaces the cached one. newPanel adds a fresh pane to the
            // existing group. Without either flag, the group's first pane is reused.
            LayoutAnchorablePaneGroup mainAnchorablePaneGroup = null;//主Anchorable面板组对象
            LayoutDocumentPaneGroup docPaneGroup = this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPaneGroup>().FirstOrDefault();

            int docIndex = 0;
            if (docPaneGroup != null)
            {
                var paren = docPaneGroup.Parent as ILayoutGroup;

                docIndex = paren.IndexOfChild(docPaneGroup);
            }
            LayoutAnchorablePane layAnchorablePane = null;
            switch (enumAnchorSide)
            {
                case EnumAnchorLayoutSide.Left:
                    {
                        // Forcing RootPanel horizontal makes index 0 the leftmost slot, so a new
                        // left group sits before the document area.
                        DockContainer.DockManager.Layout.RootPanel.Orientation = Orientation.Horizontal;
                        mainAnchorablePaneGroup = LayoutAnchorablePanelGroupTELSAVEL.LeftAnchorablePanelGroup;
                        if(newPanelGroup)/**是否创建新的组*/
                            mainAnchorablePaneGroup=null;
                        if (mainAnchorablePaneGroup == null)
                        {
                            // The new pane's dock size comes from _anchorDockWidth, 200 unless
                            // changed, and it floats at 600 high at (-80, 400). The group copies
                            // the pane's DockHeight into both DockWidth and DockHeight, so a
                            // default left group is 200 wide.
                            layAnchorablePane = new LayoutAnchorablePane() { DockHeight = new GridLength(this._anchorDockWidth), FloatingWidth = this._anchorDockWidth, FloatingHeight = 600, FloatingLeft = -80, FloatingTop = 400 };
                            mainAnchorablePaneGroup = new LayoutAnchorablePaneGroup(layAnchorablePane) { Orientation = orientation, DockWidth = layAnchorablePane.DockHeight, DockHeight = layAnchorablePane.DockHeight, FloatingWidth = layAnchorablePane.FloatingWidth, FloatingHeight = layAnchorablePane.FloatingHeight, FloatingLeft = layAnchorablePane.FloatingLeft, FloatingTop = layAnchorablePane.FloatingTop };
                            // Once cached, later calls without newPanelGroup reuse this group.
                            // With newPanelGroup, the previously cached group stays in the layout
                            // but is no longer reused.
                            LayoutAnchorablePanelGroupTELSAVEL.LeftAnchorablePanelGroup = mainAnchorablePaneGroup;
                            DockContainer.DockManager.Layout.RootPanel.Children.Insert(0,mainAnchorablePaneGroup);
                        }
                        else
                        {
                            // Example: with a cached group holding one pane, newPanel true gives
                            // the group a second pane and returns it, while newPanel false returns
                            // the existing first pane.
                            if (!newPanel)/***是否创建新的面板*/
                            {
                                layAnchorablePane = mainAnchorablePaneGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                                if (layAnchorablePane == null)
                                    //设置相应的显示参数
                                    layAnchorablePane = new LayoutAnchorablePane() { DockHeight = new GridLength(this._anchorDockWidth), FloatingWidth = this._anchorDockWidth, FloatingHeight = 600, FloatingLeft = -80, FloatingTop = 400 };
                            }
                            else
                                layAnchorablePane = new LayoutAnchorablePane() { DockHeight = new GridLength(this._anchorDockWidth), FloatingWidth = this._anchorDockWidth, FloatingHeight = 600, FloatingLeft = -80, FloatingTop = 400 };
                            if (!mainAnchorablePaneGroup.Children.Contains(layAnchorablePane))
                                mainAnchorablePaneGroup.Children.Add(layAnchorablePane);
                        }
                        break;
                    }
                case EnumAnchorLayoutSide.Top:
                    {
                        //如果没有主结构面板则创建 
                        LayoutDocumentPaneGroup docPanelGroup = GetDocPaneGroup();

                        // The first LayoutPanel below RootPanel is reused. If there is none, a
                        // vertical panel is created and the document group is moved into it, so
                        // index 0 of that panel is the area above the documents. A LayoutPanel
                        // that is found keeps its own Orientation.
                        LayoutPanel mainDocAnchorable = this.DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().FirstOrDefault();
                        if (mainDocAnchorable == null)
                        {
                            mainDocAnchorable = new LayoutPanel(docPanelGroup) { Orientation = Orientation.Vertical };
                            this.DockContainer.DockManager.Layout.RootPanel.Children.Add(mainDocAnchorable);
                        }

                        mainAnchorablePaneGroup = LayoutAnchorablePanelGroupTELSAVEL.TopAnchorablePanelGroup;
                        if (newPanelGroup)
                            mainAnchorablePaneGroup = null;
                        if (mainAnchorablePaneGroup == null)
                        {
                            // Top panes dock 130 high and float at 200 by 600 at (600, 140).
                            layAnchorablePane = new LayoutAnchorablePane() { DockHeight = new GridLength(130), FloatingWidth = 200, FloatingHeight = 600, FloatingLeft = 600, FloatingTop = 140 };
                            mainAnchorablePaneGroup = new LayoutAnchorablePaneGroup(layAnchorablePane) { Orientation = orientation, DockWidth = layAnchorablePane.DockHeight, DockHeight = layAnchorablePane.DockHeight, FloatingWidth = layAnchorablePane.FloatingWidth, FloatingHeight = layAnchorablePane.FloatingHeight, FloatingLeft = layAnchorablePane.FloatingLeft, FloatingTop = layAnchorablePane.FloatingTop };
                            LayoutAnchorablePanelGroupTELSAVEL.TopAnchorablePanelGroup = mainAnchorablePaneGroup;
                            // Inserting at index 0 places the top group before the document group
                            // inside the panel.
                            mainDocAnchorable.Children.Insert(0, mainAnchorablePaneGroup);
                        }
                        else
                        {
                            if (newPanel)
                            {
                                layAnchorablePane = new LayoutAnchorablePane() { DockHeight = new GridLength(130), FloatingWidth = 200, FloatingHeight = 600, FloatingLeft = 600, FloatingTop = 140 };
                            }
                            else
                            {
                                layAnchorablePane = mainAnchorablePaneGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                                if (layAnchorablePane == null)
                                {
                                    layAnchorablePane = new LayoutAnchorablePane() { DockHeight = new GridLength(130), FloatingWidth = 200, FloatingHeight = 600, FloatingLeft = 600, FloatingTop = 140 };
                                }
                            }
                            if (!mainAnchorablePaneGroup.Children.Contains(layAnchorablePane))
                                mainAnchorablePaneGroup.Children.Add(layAnchorablePane);
                        }
                        break;
                    }
                case EnumAnchorLayoutSide.Bottom:
                    {
                        //如果没有主结构面板则创建 
                        LayoutDocumentPaneGroup docPanelGroup = GetDocPaneGroup();

                        LayoutPanel[] mainDocAnchorables = this.DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().ToArray();
                        LayoutPanel mainDocAnchorable = this.DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().FirstOrDefault();
                        if (mainDocAnchorable == null)
                        {
                            mainDocAnchorable = new LayoutPanel(docPanelGroup) { Orientation = Orientation.Vertical };
                            this.DockContainer.DockManager.Layout.RootPanel.Children.Add(mainDocAnchorable);
                        }

                        mainAnchorablePaneGroup = LayoutAnchorablePanelGroupTELSAVEL.BottomAnchorablePanelGroup;
                        if (newPanelGroup)
                            mainAnchorablePaneGroup = null;
                        if (mainAnchorablePaneGroup == null)
                        {
                            // Bottom panes dock at 200 by 200 and float at 200 by 600 at (690,
                            // 690).
                            layAnchorablePane = new LayoutAnchorablePane() { DockWidth = new GridLength(200), DockHeight = new GridLength(200), FloatingWidth = 200, FloatingHeight = 600, FloatingLeft = 690, FloatingTop = 690 };
                            mainAnchorablePaneGroup = new LayoutAnchorablePaneGroup(layAnchorablePane) { Orientation = orientation, DockWidth = layAnchorablePane.DockWidth, DockHeight = layAnchorablePane.DockHeight, FloatingWidth = layAnchorablePane.FloatingWidth, FloatingHeight = layAnchorablePane.FloatingHeight, FloatingLeft = layAnchorablePane.FloatingLeft, FloatingTop = layAnchorablePane.FloatingTop };
                            LayoutAnchorablePanelGroupTELSAVEL.BottomAnchorablePanelGroup = mainAnchorablePaneGroup;

                            // Add appends the bottom group after the document group in the panel,
                            // so it follows the document area.
                            mainDocAnchorable.Children.Add(mainAnchorablePaneGroup);
                        }
                        else
                        {
                            if (newPanel)
                            {
                                layAnchorablePane = new LayoutAnchorablePane() { DockWidth = new GridLength(200), DockHeight = new GridLength(200), FloatingWidth = 200, FloatingHeight = 600, FloatingLeft = 690, FloatingTop = 690 };
                            }
                            else
                            {
                                layAnchorablePane = mainAnchorablePaneGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                                if (layAnchorablePane == null)
                                {
                                    layAnchorablePane = new LayoutAnchorablePane() { DockWidth = new GridLength(200), DockHeight = new GridLength(200), FloatingWidth = 200, FloatingHeight = 600, FloatingLeft = 690, FloatingTop = 690 };
                                }
                            }
                            if (!mainAnchorablePaneGroup.Children.Contains(layAnchorablePane))
                                mainAnchorablePaneGroup.Children.Add(layAnchorablePane);
                        }
                        break;
                    }
                case EnumAnchorLayoutSide.Right:
                    {
                        // Same horizontal RootPanel rule as the left side. Add places the right
                        // group at the end, after all other root children.
                        DockContainer.DockManager.Layout.RootPanel.Orientation = Orientation.Horizontal;
                        mainAnchorablePaneGroup = LayoutAnchorablePanelGroupTELSAVEL.RightAnchorablePanelGroup;
                        if (newPanelGroup)
                            mainAnchorablePaneGroup = null;
                        if (mainAnchorablePaneGroup == null)
                        {
                            // Right panes use _anchorDockWidth for both dock width and height and
                            // float at (1100, 380).
                            layAnchorablePane = new LayoutAnchorablePane() { DockWidth = new GridLength(this._anchorDockWidth), DockHeight = new GridLength(this._anchorDockWidth), FloatingWidth = this._anchorDockWidth, FloatingHeight = 600, FloatingLeft = 1100, FloatingTop = 380 };
                            mainAnchorablePaneGroup = new LayoutAnchorablePaneGroup(layAnchorablePane) { Orientation = orientation, DockWidth = layAnchorablePane.DockWidth, DockHeight = layAnchorablePane.DockHeight, FloatingWidth = layAnchorablePane.FloatingWidth, FloatingHeight = layAnchorablePane.FloatingHeight, FloatingLeft = layAnchorablePane.FloatingLeft, FloatingTop = layAnchorablePane.FloatingTop };
                            LayoutAnchorablePanelGroupTELSAVEL.RightAnchorablePanelGroup = mainAnchorablePaneGroup;

                            DockContainer.DockManager.Layout.RootPanel.Children.Add(mainAnchorablePaneGroup);
                        }
                        else
                        {
                            if (newPanel)
                            {
                                layAnchorablePane = new LayoutAnchorablePane() { DockWidth = new GridLength(this._anchorDockWidth), DockHeight = new GridLength(this._anchorDockWidth), FloatingWidth = this._anchorDockWidth, FloatingHeight = 600, FloatingLeft = 1100, FloatingTop = 380 };
                            }
                            else
                            {
                                layAnchorablePane = mainAnchorablePaneGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                                if (layAnchorablePane == null)
                                {
                                    layAnchorablePane = new LayoutAnchorablePane() { DockWidth = new GridLength(this._anchorDockWidth), DockHeight = new GridLength(this._anchorDockWidth), FloatingWidth = this._anchorDockWidth, FloatingHeight = 600, FloatingLeft = 1100, FloatingTop = 380 };
                                }
                            }
                            if (!mainAnchorablePaneGroup.Children.Contains(layAnchorablePane))
                                mainAnchorablePaneGroup.Children.Add(layAnchorablePane);
                        }
                        break;
                    }
                case EnumAnchorLayoutSide.Float:
                    {
                        // All floating views share the first anchorable floating window, which is
                        // created and registered in the layout when none exists.
                        LayoutAnchorableFloatingWindow floatWin = this.DockContainer.DockManager.Layout.FloatingWindows.OfType<LayoutAnchorableFloatingWindow>().FirstOrDefault();

                        if (floatWin == null)
                        {
                            floatWin = new LayoutAnchorableFloatingWindow();
                            this.DockContainer.DockManager.Layout.FloatingWindows.Add(floatWin);
                        }

                        // newPanelGroup and newPanel are not consulted for Float. orientation only
                        // takes effect when this group is first created and becomes the floating
                        // window's RootPanel.
                        mainAnchorablePaneGroup = floatWin.Children.OfType<LayoutAnchorablePaneGroup>().FirstOrDefault();
                        if (mainAnchorablePaneGroup == null)
                        {
                            mainAnchorablePaneGroup = new LayoutAnchorablePaneGroup() { Orientation = orientation, DockHeight = new GridLength(200), FloatingWidth = 200, FloatingHeight = 550, FloatingLeft = 830, FloatingTop = 140 };
                            floatWin.RootPanel = mainAnchorablePaneGroup;
                        }

                        layAnchorablePane = mainAnchorablePaneGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();

                        if (layAnchorablePane == null)
                        {
                            // A new floating pane copies the group's dock and floating sizes and
                            // enforces a 25 by 25 minimum dock size.
                            layAnchorablePane = new LayoutAnchorablePane() { DockWidth = mainAnchorablePaneGroup.DockWidth, DockHeight = mainAnchorablePaneGroup.DockHeight, DockMinWidth = 25, DockMinHeight = 25, FloatingWidth = mainAnchorablePaneGroup.FloatingWidth, FloatingHeight = mainAnchorablePaneGroup.FloatingHeight, FloatingLeft = mainAnchorablePaneGroup.FloatingLeft, FloatingTop = mainAnchorablePaneGroup.FloatingTop };

                            if (!mainAnchorablePaneGroup.Children.Contains(layAnchorablePane))
                                mainAnchorablePaneGroup.Children.Add(layAnchorablePane);
                        }

                        break;
                    }
            }
            // For a side value that no case handles, this is null. ShowDoc then skips adding the
            // anchorable but still makes it visible.
            return layAnchorablePane;
        }

        /// <summary>
        /// 界面显示
        /// </summary>
        /// <param name="content"></param>
        /// <param name="switchToOpenedView">是否把当前激活对象切换到现实的界面对象</param>
        /// <param name="orientation"></param>
        /// <param name="newPanelGroup"></param>
        /// <param name="newPanel"></param>
        private void ShowDoc(IViewContent content, bool switchToOpenedView, Orientation orientation=Orientation.Horizontal,bool newPanelGroup=false,bool newPanel=false)
        {
            // A null content is ignored. The object placed in the layout is content.Window, which
            // must be a LayoutDocument when it implements IDocView and a LayoutAnchorable when it
            // implements IAnchorView; the explicit casts throw otherwise.
            if (content != null)
            {
                #region 显示文档对象
                var content2 = content.Window;
                if (content2 is IDocView)
                {
                    LayoutDocumentPaneGroup docPanelGroup = GetDocPaneGroup();
                    // Documents always go into the first child of the document group returned by
                    // GetDocPaneGroup.
                    LayoutDocumentPane layoutDocPane = docPanelGroup.Children.FirstOrDefault() as LayoutDocumentPane;
                    LayoutDocument tempDocContent = (LayoutDocument)content2;
                    // The Contains check makes ViewOpened fire and the Closed handler attach only
                    // when the document is newly added to this pane. Showing it again only
                    // reactivates it.
                    if (!layoutDocPane.Children.Contains(tempDocContent))
                    {
                        layoutDocPane.Children.Add(tempDocContent);

                        //在将AnchorableWindow放入DockingManager时触发的 打开文档事件
                        if (ViewOpened != null)
                            ViewOpened(this, new ViewContentEventArgs(content));

                        // The Closed sender is the LayoutDocument itself, so the cast to
                        // IViewContent requires that the document object implements IViewContent.
                        tempDocContent.Closed += (sender, e) =>
                        {
                            var window = (IViewContent)sender;
                            if (ViewClosed != null)
                                ViewClosed(sender, new ViewContentEventArgs(window));
                        };

                    }
                }
                #endregion
                #region 显示停靠Dock
                else if (content2 is IAnchorView)
                {
                    IAnchorView tempContent = content2 as IAnchorView;
                    LayoutAnchorable anchorableContent = (LayoutAnchorable)content2;
                    //先检查隐藏列表，看是否要激活隐藏界面，如果隐藏界面已经存在则激活面板把界面显示
                    if (CheckIfHideAndRemove(anchorableContent, false))
                    {
                        anchorableContent.IsVisible = true;
                    }
                    else
                    {
                        // The target pane is obtained, creating groups if needed, before the check
                        // for whether the anchorable is already placed.
                        LayoutAnchorablePane anchorPane = GetLayoutAnchorablePane(tempContent.AnchorSide, orientation, newPanelGroup, newPanel);

                        // An anchorable already docked, floating or auto-hidden is not moved. It
                        // is only made visible below.
                        if (!CheckAllContainAnchor(anchorableContent) && anchorPane != null)
                        {
                            if (!anchorPane.Children.Contains(anchorableContent))
                                anchorPane.Children.Add(anchorableContent);

                            // Float() is called only when this anchorable is the sole child of the
                            // floating pane. Later floating views join that pane instead.
                            if (tempContent.AnchorSide == EnumAnchorLayoutSide.Float && anchorPane.Children.Count == 1)
                                anchorableContent.Float();
                        }

                        if (!anchorableContent.IsVisible)
                            anchorableContent.IsVisible = true;
                        var floatWin = DockContainer.DockManager.Layout.FloatingWindows.OfType<LayoutAnchorableFloatingWindow>().FirstOrDefault();
                        if (floatWin != null)
                        {
                            var _anchorPane = floatWin.Children.OfType<LayoutAnchorablePaneGroup>().FirstOrDefault();

                        }
                    }
                }
                #endregion
                // Setting the DockManager's ActiveContent raises its ActiveContentChanged, which
                // updates the title and ActiveViewContent through this window's handler.
                if ((content2 != null) && switchToOpenedView)
                    this.DockContainer.DockManager.ActiveContent = content2;
            }
        }

        public void UpdateControlmStatus()
        {
            //获得系统授权的状态
            ForceSetControlStatusType controlStatus = ForceSetControlStatusType.Automatic;
            // controlStatus becomes Disable only when GetRegistUserCodeClass.CheckPass returns
            // false and ConfigService.IsAPPPreviewActivated is true. Otherwise controls update in
            // Automatic mode.
            if (!GetRegistUserCodeClass.CheckPass())
            {
                if (ConfigService.IsAPPPreviewActivated)
                    controlStatus = ForceSetControlStatusType.Disable;
                else
                    controlStatus = ForceSetControlStatusType.Automatic;
            }

            //更新File菜单下的控件状态
            try
            {
                // A failure while updating backstage items is reported and the remaining updates
                // still run. Backstage items always get Automatic, whatever controlStatus is.
                if (ribbon.Menu is Backstage)
                {
                    if (((Backstage)ribbon.Menu).Content is BackstageTabControl)
                    {
                        MenuService.UpdateStatus(((BackstageTabControl)((Backstage)ribbon.Menu).Content).Items, ForceSetControlStatusType.Automatic);
                    }
                }
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.ToString(), "错误", null);
            }

            //更新选项卡菜单下的控件状态
            foreach (RibbonTabItem item in ribbon.Tabs)
            {
                if (item is IStatusUpdate)
                {
                    // Tabs whose header equals the current localized File, View or Tool label
                    // always get Automatic. Every other status-aware tab gets controlStatus.
                    if (!(item.Header.ToString() == SystemStringService.GetResourceString("Global.System.Menu.File") || item.Header.ToString() == SystemStringService.GetResourceString("Global.System.Menu.View") || item.Header.ToString() == SystemStringService.GetResourceString("Global.System.ToolMenuLable")))
                    {
                        ((IStatusUpdate)item).UpdateStatus(controlStatus);

                    }
                    else
                        ((IStatusUpdate)item).UpdateStatus(ForceSetControlStatusType.Automatic);
                }
            }

            //更新扩展的选项卡菜单下的控件状态
            TabService.UpdateStatus(ribbon.ContextualGroups, controlStatus);

            //更新用于快捷启动的工具栏中的控件的状态
            ToolBarService.UpdateStatus(ribbon.ToolBarItems, ForceSetControlStatusType.Automatic);

            //更新窗口部件视图中的控件的状态
            if (DockContainer != null)
            {
                //在窗口部件中的控件即使使用ForceSetControlStatusType.Automatic强制更新都会导致Enable变成Disable
                ((IStatusUpdate)DockContainer).UpdateStatus(controlStatus);
            }
        }

        /// <param name="StyleStr"></param>
        public void UpdateControlsStyle(string StyleStr)
        {
            //更新File菜单下的控件外观
            try
            {
                // The style string from Initialize or ChangeTheme is applied to backstage items,
                // tabs, contextual groups and toolbar items. DockContainer instead receives
                // ConfigService.SystemTheme.
                if (ribbon.Menu is Backstage)
                {
                    if (((Backstage)ribbon.Menu).Content is BackstageTabControl)
                    {
                        MenuService.UpdateStyle(((BackstageTabControl)((Backstage)ribbon.Menu).Content).Items, StyleStr);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in the backstage style update is reported and the other updates
                // continue.
                WpfMessageService.SafeThreadShowError(ex.ToString(), "错误", null);
            }

            //更新选项卡菜单下的控件外观
            TabService.UpdateStyle(ribbon.Tabs, StyleStr);

            //更新扩展的选项卡菜单下的控件外观
            TabService.UpdateStyle(ribbon.ContextualGroups, StyleStr);

            //更新用于快捷启动的工具栏中的控件的外观
            ToolBarService.UpdateStyle(ribbon.ToolBarItems, StyleStr);

            //更新窗口部件视图中的控件的外观
            if (DockContainer != null)
            {
                ((IStyleUpdate)DockContainer).UpdateStyle(ConfigService.SystemTheme);
            }
        }

        public void UpdateControlsText()
        {
            //更新File菜单下的控件文本
            try
            {
                if (ribbon.Menu is Backstage)
                {
                    if (((Backstage)ribbon.Menu).Content is BackstageTabControl)
                    {
                        // After MenuService rewrites the item texts, Items.Refresh regenerates the
                        // backstage item views so the new texts appear.
                        MenuService.UpdateText(((BackstageTabControl)((Backstage)ribbon.Menu).Content).Items);
                        ((BackstageTabControl)((Backstage)ribbon.Menu).Content).Items.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                WpfMessageService.SafeThreadShowError(ex.ToString(), "错误", null);
            }

            //更新选项卡菜单下的控件文本
            TabService.UpdateText(ribbon.Tabs);

            //更新扩展的选项卡菜单下的控件文本
            TabService.UpdateText(ribbon.ContextualGroups);

            //更新用于快捷启动的工具栏中的控件的文本
            ToolBarService.UpdateText(ribbon.ToolBarItems);

            // Runs last so the ribbon re-measures after all text changes. Called from
            // CommandManager_RequerySuggested when ResourceService.IsLanguageChanged is set.
            ribbon.UpdateLayout();
        }


        public void UpdateSystemTheme()
        {
            // Black, Blue and Sliver use the Office2010 ribbon theme with the matching AvalonDock
            // Expression theme, and Generic uses Office2013 with MetroTheme. Any other value
            // changes no theme but still triggers the layout passes below.
            switch (ConfigService.SystemTheme)
            {
                case ThemeType.Black:
                    ChangeTheme(Theme.Office2010, ThemeType.Black);
                    this.DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.ExpressionDarkTheme();
                    break;
                case ThemeType.Blue:
                    ChangeTheme(Theme.Office2010, ThemeType.Blue);
                    this.DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.ExpressionBlueTheme();
                    break;
                case ThemeType.Sliver:
                    ChangeTheme(Theme.Office2010, ThemeType.Sliver);
                    this.DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.ExpressionSilverTheme();
                    break;
                case ThemeType.Generic:
                    ChangeTheme(Theme.Office2013, ThemeType.Generic);
                    this.DockContainer.DockManager.Theme = new Xceed.Wpf.AvalonDock.Themes.MetroTheme();
                    break;
                default:
                    break;
            }

            // ChangeTheme only queues its work at ApplicationIdle, so these layout passes run
            // before the new resource dictionaries are merged.
            this.ribbon.UpdateLayout();
            this.DockContainer.DockManager.UpdateLayout();
            this.uiStatusBar.UpdateLayout();
            this.UpdateLayout();
        }

        /// <param name="theme"></param>
        /// <param name="themeType"></param>
        private void ChangeTheme(Theme theme,ThemeType themeType=ThemeType.Generic)
        {
            // The try covers only the BeginInvoke call. The delegate body runs later on the
            // dispatcher, outside this try.
            try
            {
                // Captured by the delegate and set inside it, then handed to UpdateControlsStyle
                // once the dictionaries are in place.
                var StyleStr = "";  //保存选择的Office皮肤的信息

                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (ThreadStart)delegate
                {
                    var win = Window.GetWindow(this);
                    // BeginInit and EndInit bracket the whole swap so the window's resources are
                    // treated as one batch of changes.
                    win.Resources.BeginInit();

                    if (win != null)
                    {
                        // Every merged dictionary is removed, including any declared in XAML, and
                        // the full set is rebuilt in a fixed order.
                        while (win.Resources.MergedDictionaries.Count > 0)
                        {
                            win.Resources.MergedDictionaries.RemoveAt(0);
                        }
                    }

                    // The base ribbon theme is added first, then the shared MahApps control, font,
                    // color and light-base dictionaries, then the accent and color dictionaries
                    // for the theme type. WPF searches merged dictionaries from last to first, so
                    // the later color dictionaries win on duplicate keys.
                    switch (theme)
                    {
                        case Theme.Office2010:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Generic.xaml") });
                            StyleStr = "./Fluent;component/Themes/Generic.xaml";
                            break;
                        case Theme.Office2013:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2013/Generic.xaml") });
                            StyleStr = "./Fluent;component/Themes/Office2013/Generic.xaml";
                            break;
                    }

                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Controls.xaml")});
                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Fonts.xaml") });
                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Colors.xaml") });
                    win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/BaseLight.xaml") });

                    // Example for Black: Fluent Generic.xaml base, the MahApps set, Steel accent,
                    // the Fluent Office2010 Black.xaml and the EngineBase Black colors. Generic
                    // instead adds the Blue accent, the Office2013 Generic.xaml a second time, and
                    // the EngineBase Generic colors.
                    switch (themeType)
                    {
                        case ThemeType.Generic:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Blue.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2013/Generic.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Generic.xaml", UriKind.Relative) });
                            
                            break;
                        case ThemeType.Black:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Steel.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Black.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Black.xaml", UriKind.Relative) });

                            break;
                        case ThemeType.Blue:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Blue.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Blue.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Blue.xaml", UriKind.Relative) });

                            break;
                        case ThemeType.Sliver:
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Taupe.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Silver.xaml") });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("./EngineBase;Component/Themes/Colors/Silver.xaml", UriKind.Relative) });

                            break;
                        default:
                            break;
                    }

                    if (win != null)
                    {
                        // Restyles the ribbon parts with the path matching the base theme, for
                        // example the Office2013 path for Theme.Office2013.
                        this.UpdateControlsStyle(StyleStr);
                    }
                    win.Resources.EndInit();
                });
            }
            catch { }
        }

        public void RefreshMainWindow()
        {
            // Giving the ribbon focus before the layout pass lets keyboard and requery handling
            // start from the ribbon.
            this.ribbon.Focus();
            this.ribbon.UpdateLayout();
        }
        #endregion
        #endregion

        protected override void OnClosed(EventArgs e)
        {
            // The temp directory is deleted recursively after the window closes. Errors are
            // swallowed, and the Loaded handler clears and recreates it on the next start anyway.
            base.OnClosed(e);
            try
            {
                if (Directory.Exists(EngineBase.ConfigService.TempDirectory))
                    Directory.Delete(EngineBase.ConfigService.TempDirectory, true);
            }
            catch { }
        }

        /// <summary>
        /// Order matters here. The toolbar layout is saved first without exiting, if any view is
        /// open. The base class then raises Closing to subscribers, who may cancel. Only if they do
        /// not cancel are documents asked to close, and one refusal cancels the close.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            //程序强制关闭时保存系统配置文件
            if (this.ViewContentCollection.Count > 0)
                APPExitAndSaveLayout(false, false);

            base.OnClosing(e);

            if (!e.Cancel)
            {
                e.Cancel = !CloseContent();//Close all opened document window
            }

            if (e.Cancel)
            {
                // On cancel, IsAPPClosed is reset and Win32API.GetProcess is given the path of
                // Bin\SysTray.exe under the app directory.
                ConfigService.IsAPPClosed = false;
                //当主窗体关闭引发异常时，也将运行程序退出时将执行的一些自定义操作放于此
                string arg = Path.Combine(ConfigService.AppBaseDirectory, "Bin\\SysTray.exe");
                Win32API.GetProcess(arg);
            }
            else
            {
                // On a real close, message 0x0010 is sent to the handles that
                // Win32API.GetSpecificOpenedWindowHandle returns for "SysTray" and for
                // "SplashScreen".
                ConfigService.IsAPPClosed = true;
                int HWND = Win32API.GetSpecificOpenedWindowHandle("SysTray");
                Win32API.SendMessage((IntPtr)HWND, 0x0010, 0, 0);
                HWND = Win32API.GetSpecificOpenedWindowHandle("SplashScreen");
                Win32API.SendMessage((IntPtr)HWND, 0x0010, 0, 0);
            }
            // Geometry is stored whether or not the close was cancelled, so the next Loaded can
            // restore it.
            if (instance != null)
            {
                this.location.Top = instance.Top;
                this.location.Left = instance.Left;
                this.location.Width = instance.Width;
                this.location.Height = instance.Height;
                this.location.WinState = instance.WindowState;
            }
        }

        #region Event Function

        /// <summary>
        /// 受管属性 Changed 事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 当前激活界面发生变化 
        /// </summary>
        public event EventHandler ActiveContentChanged;

        /// <summary>
        /// 当前激活界面窗口对象发生变化的时触发
        /// </summary>
        public event EventHandler ActiveViewContentChanged;

        /// <summary>
        /// 界面窗口打开时触发
        /// </summary>
        public event ViewContentEventHandler ViewOpened;
        /// <summary>
        /// 界面窗口关闭时触发
        /// </summary>
        public event ViewContentEventHandler ViewClosed;

        /// <summary>
        /// 加载主窗口初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters here. Initialize must run before StatusBar or ribbon.Menu are used.
            // The WndProc hook needs the window handle, which exists by Loaded. Geometry is
            // restored after the temp and work directories are prepared.
            if (this.IsLoaded)
            {
                ConfigService.APPRestartType = SystemRestartType.CancelRestart;
                // DWM use is the inverse of the IsEndableDWM setting.
                this.DontUseDwm = !ConfigService.IsEndableDWM;
                this.Initialize();

                // false shows the dock area and collapses the models view, animating the rotation
                // to 180 degrees.
                this.ShowModelsSelectOrDockView(false);

                HwndSource mainWindowSrc = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource; //hwnd是一个指向主窗口的指针  
                // From here on, WM_COPYDATA messages sent to this window reach WndProc.
                mainWindowSrc.AddHook(WndProc);

                ConfigService.IsAPPClosed = false;

                //change fluent language
                switch (ConfigService.DisplayLanguage)
                {
                    case LanguageType.Chinese:
                        // Chinese maps to "zh-Hans" and English to "en" for both the ribbon and
                        // AvalonDock strings. Other LanguageType values leave both cultures
                        // unchanged.
                        Fluent.Ribbon.Localization.Culture = System.Globalization.CultureInfo.GetCultureInfo("zh-Hans");
                        Xceed.Wpf.AvalonDock.Properties.Resources.Culture=System.Globalization.CultureInfo.GetCultureInfo("zh-Hans");
                        break;
                    case LanguageType.English:
                        Fluent.Ribbon.Localization.Culture = System.Globalization.CultureInfo.GetCultureInfo("en");
                        Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("en");
                        break;
                    default:
                        break;
                }

                #region 系统启动时是否是使用之前保存的布局
                // Every view implementing IAutoHide that is present at load is sent to auto-hide.
                foreach (IViewContent content in this.ViewContentCollection)
                {
                    if (content != null)
                        if (content is IAutoHide)
                        {
                            var StrongContent = content as IAutoHide;
                            StrongContent.AutoHide();
                        }
                }
                #endregion

                #region 创建临时目录
                try
                {
                    // The temp directory is deleted and recreated, so each start begins with it
                    // empty. Errors are swallowed.
                    if (Directory.Exists(ConfigService.TempDirectory))
                        Directory.Delete(EngineBase.ConfigService.TempDirectory, true);
                    if (!Directory.Exists(ConfigService.TempDirectory))
                        Directory.CreateDirectory(ConfigService.TempDirectory);
                }
                catch { }

                try
                {
                    if (!Directory.Exists(EngineBase.ConfigService.WorkDirectory))
                        Directory.CreateDirectory(EngineBase.ConfigService.WorkDirectory);
                }
                catch { }
                #endregion
                // The window state is applied first. Saved bounds are applied only when that state
                // is not Maximized.
                if (instance != null)
                {
                    instance.WindowState = this.location.WinState;
                    if (this.location.WinState != WindowState.Maximized)
                    {
                        instance.Top = this.location.Top;
                        instance.Left = this.location.Left;
                        instance.Width = this.location.Width;
                        instance.Height = this.location.Height;
                    }
                }

                //设置自定义布局布局为默认加载标记
                ConfigService.LastLayoutLoaded = "CustomLayout";

                //设置主窗体界面就绪状态显示在状态窗体上
                this.StatusBar.SetMessage(SystemStringService.GetResourceString("MainWindow.StatusBar.ReadyMessage"));

                // Example: with a window 1280 wide the camera moves to (0, 0, 1280), so the camera
                // distance follows the window width.
                if (ActualWidth > 0 && ActualWidth != double.NaN)
                {
                    _CameraViewHeight = this.ActualWidth;
                    ModelsCamera.Position = new System.Windows.Media.Media3D.Point3D(0, 0, _CameraViewHeight);
                }
            }
        }

        private void RibbonWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading the main window shuts down the current WPF Application, if there is one.
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// 属性值发生了改变的时触发的事件
        /// </summary>
        /// <param name="e"></param>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The window itself subscribes in Initialize, so every raise also runs
            // FluentWorkbench_PropertyChanged.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// 监控属性更改的消息处理
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // The COPYDATASTRUCT is read from lParam and turned into a name such as "[9]hello"
                // for dwData 9 and lpData "hello". handled is set so WPF does no further
                // processing of the message.
                case Win32API.WM_Copydata://Receive messages
                    {
                        COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                        OnPropertyChanged(new PropertyChangedEventArgs("[" + cds.dwData.ToString() + "]" + cds.lpData));
                        handled = true;
                        break;
                    }
                // Message 0x0010 falls through without setting handled, so default window
                // processing still applies to it.
                case 0x0010:
                    {
                        break;
                    }
                default:
                    break;
            }

            // Zero is returned for every message. Only the copy-data case marks itself handled.
            return IntPtr.Zero;
        }

        public void FluentWorkbench_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Splitting "[9]hello" on '[' and ']' gives "", "9" and "hello", so param[1] holds the
            // id. A name without brackets gives one element and is ignored.
            string[] param = e.PropertyName.Split('[', ']');

            if (param.Length > 1)
            {
                switch (param[1])
                {
                    // Id 8 shows the window, 9 hides it, and 10 toggles it. The toggle turns
                    // Hidden into Visible and any other state, Collapsed included, into Hidden.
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
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 语言包改变时事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLanguageTypeChanged(object sender, LanguageTypeChangedEnentArgs e)
        {
            // Only the backstage header and the library cultures change here, with the same
            // mapping as in the Loaded handler. The other ribbon texts are refreshed by
            // CommandManager_RequerySuggested when ResourceService.IsLanguageChanged is set.
            if (ribbon.Menu is Backstage)
                ((Backstage)ribbon.Menu).Header = SystemStringService.GetResourceString("TabItem_File");

            //change fluent language
            switch (e.NewLanguage)
            {
                case LanguageType.Chinese:
                    Fluent.Ribbon.Localization.Culture = System.Globalization.CultureInfo.GetCultureInfo("zh-Hans");
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("zh-Hans");
                    break;
                case LanguageType.English:
                    Fluent.Ribbon.Localization.Culture = System.Globalization.CultureInfo.GetCultureInfo("en");
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("en");
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// CommandManager触发查询事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            // Queued at ApplicationIdle, so the status refresh waits for pending input and
            // rendering. Each requery notification queues its own refresh.
            Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (ThreadStart)delegate
            {
                UpdateControlmStatus();
            });

            // This branch runs once per language change because the flag is cleared at its end. It
            // requeues the text refresh, resets the status message and backstage header, and
            // recomputes the active view and title just as the dock handler does.
            if (ResourceService.IsLanguageChanged)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (ThreadStart)delegate
                {
                    UpdateControlsText();
                });

                //设置主窗体界面就绪状态显示在状态窗体上
                StatusBar.SetMessage(SystemStringService.GetResourceString("MainWindow.StatusBar.ReadyMessage"));

                if (ribbon.Menu is Backstage)
                {
                    ((Backstage)ribbon.Menu).Header = SystemStringService.GetResourceString("TabItem_File");
                }

                LayoutContent layoutDocumentContent = this.DockContainer.DockManager.Layout.ActiveContent;

                if (layoutDocumentContent is IViewContent)
                {
                    // An active IViewContent is stored and announced even when it is not a
                    // LayoutDocument. Only a LayoutDocument puts its own title into the window
                    // title.
                    _activeViewContent = layoutDocumentContent as IViewContent;
                    //在主窗体中触发当前激活工作界面劝改变的事件
                    if (ActiveViewContentChanged != null)
                        ActiveViewContentChanged(this, EventArgs.Empty);
                    //设置所有界面标题
                    if (_activeViewContent != null && _activeViewContent is LayoutDocument)
                    {
                        if (ConfigService.SystemActivated)
                            this.Title = _activeViewContent.Title + " - " + SystemStringService.GetResourceString("Global.SystemTitile");
                        else
                        {
                            // Example: for an unactivated, non-preview copy, the Ex2 text has its
                            // num tag replaced by APPTrialCount padded left-aligned to two
                            // characters, so 5 becomes "5 " and 12 stays "12".
                            if (!ConfigService.IsAPPPreviewActivated)
                                this.Title = _activeViewContent.Title + " - " + SystemStringService.GetResourceString("Global.SystemTitile") + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                            else
                                this.Title = _activeViewContent.Title + " - " + SystemStringService.GetResourceString("Global.SystemTitile") + SystemStringService.GetResourceString("Global.SystemTitile_Ex");
                        }
                    }
                }
                else
                {
                    //设置主窗体标题
                    if (ConfigService.SystemActivated)
                        this.Title = SystemStringService.GetResourceString("Global.SystemTitile");
                    else
                    {
                        if (!ConfigService.IsAPPPreviewActivated)
                            this.Title = SystemStringService.GetResourceString("Global.SystemTitile") + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                        else
                            this.Title = SystemStringService.GetResourceString("Global.SystemTitile") + SystemStringService.GetResourceString("Global.SystemTitile_Ex");
                    }
                }
                // Cleared only after all language-dependent updates have been queued or applied.
                ResourceService.IsLanguageChanged = false;
            }
        }

        /// <summary>
        /// DockContainer.DockManager ActiveContentChanged Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DockContainer_DockManager_ActiveContentChanged(object sender, EventArgs e)
        {
            // The layout's active content decides the title. Activated copies show "document -
            // system title". Unactivated copies append the trial-count text, or the preview text
            // when IsAPPPreviewActivated is set. Non-view content gets the plain system title with
            // the same suffix rules.
            LayoutContent layoutDocumentContent = this.DockContainer.DockManager.Layout.ActiveContent;

            if (layoutDocumentContent is IViewContent)
            {
                // When a non-view item becomes active, _activeViewContent keeps its old value and
                // ActiveViewContentChanged is not raised.
                _activeViewContent = layoutDocumentContent as IViewContent;
                //在主窗体中触发当前激活工作界面劝改变的事件
                if (ActiveViewContentChanged != null)
                    ActiveViewContentChanged(this, EventArgs.Empty);
                //设置所有界面标题
                if (_activeViewContent != null && _activeViewContent is LayoutDocument)
                {
                    if (ConfigService.SystemActivated)
                        this.Title = _activeViewContent.Title + " - " + SystemStringService.GetResourceString("Global.SystemTitile");
                    else
                    {
                        if (!ConfigService.IsAPPPreviewActivated)
                            this.Title = _activeViewContent.Title + " - " + SystemStringService.GetResourceString("Global.SystemTitile") + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                        else
                            this.Title = _activeViewContent.Title + " - " + SystemStringService.GetResourceString("Global.SystemTitile") + SystemStringService.GetResourceString("Global.SystemTitile_Ex");
                    }
                }
            }
            else
            {
                //设置主窗体标题
                if (ConfigService.SystemActivated)
                    this.Title = SystemStringService.GetResourceString("Global.SystemTitile");
                else
                {
                    if (!ConfigService.IsAPPPreviewActivated)
                        this.Title = SystemStringService.GetResourceString("Global.SystemTitile") + StringParser.Parse(SystemStringService.GetResourceString("Global.SystemTitile_Ex2"), new StringTagPair("num", string.Format("{0,-2}", ConfigService.APPTrialCount)));
                    else
                        this.Title = SystemStringService.GetResourceString("Global.SystemTitile") + SystemStringService.GetResourceString("Global.SystemTitile_Ex");
                }
            }
            // DockManager.ActiveContent is the hosted content rather than the layout item. Only a
            // WindowsFormsHost updates _activeContent and raises ActiveContentChanged; any other
            // content leaves both untouched.
            var StrongContent = this.DockContainer.DockManager.ActiveContent;
            bool canTriggleEvent = false;
            if (StrongContent is System.Windows.Forms.Integration.WindowsFormsHost)
            {
                _activeContent = StrongContent;
                canTriggleEvent = true;
            }

            //设置主窗体激活窗体
            if (ActiveContentChanged != null && canTriggleEvent)
                ActiveContentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 在状态栏上显示坐标位置信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CoorText_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this._StatusItemMouseDownCommand != null)
            {
                // The command always runs with a null parameter.
                this._StatusItemMouseDownCommand.Execute(null);
            }
        }

        /// <summary>
        /// 在状态栏上绑定鼠标点击事件
        /// </summary>
        /// <param name="execute"></param>
        public void SetStatusItemMouseDownCommand(Action<object> execute)
        {
            // Each call replaces the previous command, so only the most recent action runs on a
            // status bar click.
            this._StatusItemMouseDownCommand = new DelegateCommand(execute);//pass command execute method here
        }

        /// <summary>
        /// 主程序界面得到焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FluentWorkbench_Activated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 主程序界面失去焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FluentWorkbench_Deactivated(object sender, EventArgs e)
        {

        }

        private void RibbonWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Copies the current bounds on every size change, so OnClosing and the next Loaded
            // work from the latest values.
            if (instance != null)
            {
                this.location.Top = instance.Top;
                this.location.Left = instance.Left;
                this.location.Width = instance.Width;
                this.location.Height = instance.Height;
            }
        }

        private void RibbonWindow_StateChanged(object sender, EventArgs e)
        {
            if (instance != null)
            {
                // The state is always recorded. Only maximizing moves the camera; restoring leaves
                // it where it was.
                this.location.WinState = instance.WindowState;
                if (instance.WindowState == WindowState.Maximized)
                {
                    // Example: a primary working area 1920 wide puts the camera at (0, 0, 1920).
                    _CameraViewHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
                    ModelsCamera.Position = new System.Windows.Media.Media3D.Point3D(0, 0, _CameraViewHeight);
                }
            }
        }

        private void ShowModelsSelectOrDockView(bool isShowModelsSelect = true)
        {
            // The two views swap grid rows 1 and 2 and the one that moves to row 2 is collapsed.
            // The axr rotation angle animates over one second to 0 for the models view and to 180
            // for the dock view.
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromSeconds(1));
            if (isShowModelsSelect)
            {
                this.DockContainer.Visibility = System.Windows.Visibility.Collapsed;
                Grid.SetRow(this.DockContainer, 2);
                this.ModelsViewBorder.Visibility=System.Windows.Visibility.Visible;
                Grid.SetRow(this.ModelsViewBorder, 1);

                animation.To = 0;
                axr.BeginAnimation(AxisAngleRotation3D.AngleProperty, animation);
            }
            else
            {
                animation.To = 180;
                axr.BeginAnimation(AxisAngleRotation3D.AngleProperty, animation);
                this.DockContainer.Visibility = System.Windows.Visibility.Visible;
                Grid.SetRow(this.DockContainer, 1);
                this.ModelsViewBorder.Visibility = System.Windows.Visibility.Collapsed;
                Grid.SetRow(this.ModelsViewBorder, 2);
            }
        }
        #endregion
    }
}
