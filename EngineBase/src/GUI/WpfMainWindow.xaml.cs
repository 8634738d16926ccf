/*
 * Main application window that hosts the menu, the toolbars, a status bar and an AvalonDock
 * docking layout into which view contents are placed either as documents or as anchorable tool
 * panes. The Window_Loaded handler calls Initialize, which builds the menu and toolbars from the
 * configured paths and subscribes to dock activation, command requery, theme and language events,
 * and it then hooks WndProc into the window's message loop. ShowView forwards to ShowDoc, which
 * finds or creates a document pane through GetDocPaneGroup, or a side pane through
 * GetLayoutAnchorablePane, before adding and activating the view. WM_COPYDATA messages are turned
 * into PropertyChanged names of the form "[n]text", and Workbench_PropertyChanged parses them to
 * show, hide or toggle the window. Window bounds and state are kept in the shared `location`
 * object and written on every size or state change.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using Microsoft.Win32;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.AvalonDock.Themes;
using System.Windows.Interop;
using EngineBase;
using EngineBase.Encryption;
using EngineBase.Services;
using EngineBase.Services.StatusBar;
using EngineBase.GUI;
using EngineBase.Controls;
using EngineBase.Controls.DockManage;
using EngineBase.View;
using Fluent;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using MahApps.Metro.Controls;
using MenuItem = System.Windows.Controls.MenuItem;
namespace EngineBase.GUI
{
    /// <summary>
    /// WpfMainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WpfMainWindow :WindowEx,IMainWindow,System.Windows.Forms.IWin32Window, INotifyPropertyChanged,IUpdate
{
        #region 字段

        /// <summary>
        /// Starts true so that the first CommandManager_RequerySuggested call, which Initialize
        /// makes directly, refreshes the menu texts, the status message and the title once even
        /// when the language has not changed. The handler then sets it to false for good.
        /// </summary>
        private bool _updateOnceTitle = true;
        /// <summary>
        /// Filled in Initialize and cast to ILanguageTypeChanged to subscribe
        /// OnLanguageTypeChanged. The service must implement that interface, otherwise the cast
        /// throws an InvalidCastException during Initialize.
        /// </summary>
        private ICSharpCode.Core.IPropertyService propertyService = null;
        private int _CameraViewHeight = 0;
        /// <summary>
        /// Width used only when a new Left or Right anchorable pane or group is created in
        /// GetLayoutAnchorablePane. Changing it through AnchorDockWidth does not resize panes that
        /// already exist.
        /// </summary>
        private double _anchorDockWidth = 200d;
        /// <summary>
        /// Updated only when the dock manager's active content is a WindowsFormsHost. For any other
        /// activation it keeps its previous value.
        /// </summary>
        private object _activeContent = null;
        /// <summary>
        /// Last activated layout content that implements IViewContent. It is not cleared when a
        /// non-view item or nothing becomes active, so it can refer to a view that is no longer
        /// focused.
        /// </summary>
        private IViewContent _activeViewContent = null;
        /// <summary>
        /// Stays null until SetStatusItemMouseDownCommand is called. While it is null,
        /// CoorText_MouseDown does nothing.
        /// </summary>
        private ICommand _StatusItemMouseDownCommand = null;
        /// <summary>
        /// Holds the persisted window bounds and state. Window_SizeChanged and Window_StateChanged
        /// write to it, and Window_Loaded reads WinState from it to restore the maximized or normal
        /// state.
        /// </summary>
        IWindowLocation location = new ConfigServiceWrapper();
        #endregion

        #region 事件

        /// <summary>
        /// Besides outside listeners, Initialize subscribes Workbench_PropertyChanged here. WndProc
        /// raises this event with WM_COPYDATA payloads encoded as property names, so this event
        /// also carries window commands.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised only when the dock manager's active content is a WindowsFormsHost. See
        /// DockContainer_DockManager_ActiveContentChanged.
        /// </summary>
        public event EventHandler ActiveContentChanged;
        /// <summary>
        /// Raised whenever the newly active layout content implements IViewContent, even if it is
        /// the same view again.
        /// </summary>
        public event EventHandler ActiveViewContentChanged;
        /// <summary>
        /// Raised by ShowDoc only for document views, and only when the document is newly added to
        /// a pane. Anchorable views never raise it.
        /// </summary>
        public event ViewContentEventHandler ViewOpened;
        /// <summary>
        /// Raised from the Closed handler that ShowDoc attaches to each document each time it adds
        /// that document to a pane.
        /// </summary>
        public event ViewContentEventHandler ViewClosed;
        #endregion
    
        #region 构造函数
    public WpfMainWindow()
        {
            // Must run first, because the named XAML elements (MainMenu, DockContainer,
            // uiStatusBar) used by every later step only exist after it.
            InitializeComponent();
            // Starts as an empty dictionary, so callers can add keys without a null check.
            SingletonSyncronizer = new Dictionary<string, object>();
            // Captures the dispatcher of the thread that builds the window. Other code can use it
            // to marshal work onto the UI thread.
            this.SynchronizingObject = this.Dispatcher;
            // With Manual, WPF positions the window by its own Left and Top values instead of
            // centring it.
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;  
            this.PreviewMouseDown += new MouseButtonEventHandler(WpfMainWindow_PreviewMouseDown);
      }
    /// <summary>
    /// ToolBarConfigPath, MenuConfigPath and TitleConfigPath must be set before the window loads,
    /// because Initialize reads them. TitleConfigPath is also read again on every title refresh.
    /// </summary>
    public string ToolBarConfigPath { get; set; }
    public string MenuConfigPath { get; set; }
    public string TitleConfigPath { get; set; }
       
    /// <summary>
    /// Called from Window_Loaded. Every call adds another set of event subscriptions and starts
    /// another memory timer, so it is meant to run once per window.
    /// </summary>
    public void Initialize()
    {
        // The title bar is hidden when the application is configured to stay always on top.
        this.IsTitleVisible = !ConfigService.IsAlwaysTopMost;
        Title = SystemStringService.GetResourceString(TitleConfigPath);
        // Must be created before the CommandManager_RequerySuggested call at the end of this
        // method, because that handler calls StatusBar.SetMessage.
        StatusBar = new WpfStatusBarService(new WpfBaseStatusBar(uiStatusBar));
        // The window is passed as both owner and caller, so menu commands built from
        // MenuConfigPath see this window as their context.
        IList menuItems = MenuService.CreateMenuItems(this, this, MenuConfigPath, null, false);
        MenuItem mi;
        foreach (object item in menuItems)
        {
            if (item is MenuItem)
            {
                mi = item as MenuItem;
                // Only top-level items and their direct MenuItem children get the
                // CustomizeMenuItem style. Deeper submenus keep their default look. FindResource
                // throws if the key cannot be found.
                mi.Style = new Style();
                mi.Style = this.FindResource("CustomizeMenuItem") as Style;
                foreach (object itemChannel in mi.Items)
                {
                    if (itemChannel is MenuItem)
                    {
                        (itemChannel as MenuItem).Style = new Style();
                        (itemChannel as MenuItem).Style = this.FindResource("CustomizeMenuItem") as Style;
                    }
                }
            }
        }
        // ItemsSource is assigned after styling, so the items are already styled when the menu
        // first renders them.
        MainMenu.ItemsSource = menuItems;

        // The foreach casts every created element to ToolBarEx. An element of any other type
        // throws an InvalidCastException here.
        IList toolBarItems = ToolBarService.CreateToolBarExs(this, this, ToolBarConfigPath);
        IAddToolBar aToolBar;
        foreach (ToolBarEx tools in toolBarItems)
        {
            aToolBar = this.DockContainer;
            // Each toolbar is docked at the side given by its own Dock value, through the
            // container's IAddToolBar interface.
            aToolBar.Add(tools.Dock, tools, false);
        }
        // Keeps _activeViewContent, the window title and ActiveContentChanged in step with the
        // dock manager's focus.
        this.DockContainer.DockManager.ActiveContentChanged += new EventHandler(DockContainer_DockManager_ActiveContentChanged);
        // RequerySuggested fires often, on focus and input changes. The handler therefore defers
        // its heavier work to ApplicationIdle priority.
        CommandManager.RequerySuggested += new EventHandler(CommandManager_RequerySuggested);
        //回收界面垃圾数据，减少内存
        System.Windows.Threading.DispatcherTimer DT = new System.Windows.Threading.DispatcherTimer();
        // 0.2 minutes is 12 seconds between ticks.
        DT.Interval = TimeSpan.FromMinutes(0.2);
        DT.Tick += delegate (object s, EventArgs e)
        {
            // The config is read again on every tick, so switching MeoryReleaseType takes effect
            // without a restart. The trim is queued at ApplicationIdle so it runs only when the UI
            // has no pending work. The tick runs on the UI thread, so CurrentDispatcher is the
            // window's dispatcher.
            if (ServiceSingleton.GetRequiredService<IConfigService>(true).MeoryReleaseType == SystemMemoryModel.AutoReleaseMeory)
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new ThreadStart(FulshMemor));
        };
        DT.Start();

        // This subscription is what makes WM_COPYDATA commands change the window's visibility.
        this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Workbench_PropertyChanged);
        // Applies the configured theme at start-up. The dock theme changes at once, while the
        // resource dictionary swap runs later at idle priority.
        this.UpdateSystemTheme();
        // A direct call with null arguments. Because _updateOnceTitle is still true, it forces the
        // first refresh of the title, the status message and the menu texts.
        this.CommandManager_RequerySuggested(this, null);

        this.propertyService = ServiceSingleton.GetRequiredService<IPropertyService>(true);
        ((ILanguageTypeChanged)this.propertyService).LanguageTypeChanged += new LanguageTypeChangedEnentHandle(OnLanguageTypeChanged);
        // After every theme change, UpdateSystemTheme runs again and rebuilds the window's merged
        // dictionaries.
        ConfigService.ThemeTypeChanged += new ThemeTypeChangedEventHandle(ConfigService_ThemeTypeChanged);
    }
    private void ConfigService_ThemeTypeChanged(object sender, ThemeTypeChangedEventArgs e)
    {
        UpdateSystemTheme();
    }

    #endregion

        #region 方法
    /// <summary>
    /// 释放内存
    /// </summary>
    public void FulshMemor()//垃圾回收
    {
        // Only Windows NT platforms get the trim. On any other platform the method does nothing.
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            // Asks Windows to shrink the process working set to a minimum of 200000 and a maximum
            // of 500000 bytes, so pages are released to the system. The boolean result is ignored.
            SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, 200000, 500000);
        }
    }


    /// <summary>
    /// SetLastError is enabled so that Marshal.GetLastWin32Error can report why a call failed. The
    /// single caller ignores the result.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize", SetLastError = true)]
    static extern bool SetProcessWorkingSetSize(IntPtr proc, int min, int max);
    public Dictionary<string, object> SingletonSyncronizer { get; set; }
    /// <summary>
    /// 主窗体
    /// </summary>
    public Window MainWin
    {
        // Returns the window itself, so callers get the WPF Window without knowing its concrete
        // type.
        get { return this; }
    }
    /// <summary>
    /// 主UI线程
    /// </summary>
    public Dispatcher SynchronizingObject
    {
        // Set once in the constructor and read-only afterwards.
        get; private set;
    }
    /// <summary>
    /// 状态栏
    /// </summary>
    public IStatusBarService StatusBar
    {
        // Stays null until Initialize runs. Any caller that uses it before the window has loaded
        // gets a NullReferenceException.
        get;
        private set;
    }
    /// <summary>
    /// viewConent停靠窗体改宽
    /// </summary>
    public double AnchorDockWidth
    {
        // Write-only property. The value only affects Left and Right panes created after it is
        // set.
        set
        {
            this._anchorDockWidth = value;
        }
    }
    /// <summary>
    /// 当前活动窗体
    /// </summary>
    public object ActiveContent
    {
        get { return this._activeContent; }
    }
    /// <summary>
    /// 当前激活的视图
    /// </summary>
    public IViewContent ActiveViewContent
    {
        get { return this._activeViewContent; }
    }
    /// <summary>
    /// Walks the live layout on every access and returns a new list, so callers can close views
    /// while iterating over it. The items are gathered in this order: document panes, docked
    /// anchorable panes, auto-hide anchor groups, and then only the first anchorable pane of the
    /// first floating window. OfType keeps only children that implement IViewContent and skips
    /// nulls. Views in other floating windows, or in further panes of that first window, are not
    /// included.
    /// </summary>
    public ICollection<IViewContent> ViewContentCollection
    {
        get
        {
            List<IViewContent> result = new List<IViewContent>();
            foreach (var layDot in this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPane>())
            {
                if (layDot != null)
                    result.AddRange(layDot.Children.OfType<IViewContent>());
            }

            foreach (var layAPane in this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutAnchorablePane>())
            {
                var layAP = layAPane as LayoutAnchorablePane;
                if (layAP != null)
                    result.AddRange(layAP.Children.OfType<IViewContent>());
            }
            foreach (var layAGroup in this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutAnchorGroup>())
            {
                var layAG = layAGroup as LayoutAnchorGroup;
                if (layAG != null)
                    result.AddRange(layAG.Children.OfType<IViewContent>());
            }
            // DockingManager.FloatingWindows holds the floating window controls. Its Model
            // property leads back to the layout element that is searched next.
            var flyWin = this.DockContainer.DockManager.FloatingWindows.FirstOrDefault();
            if (flyWin != null)
            {
                var anchPane = flyWin.Model.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault();
                if (anchPane != null)
                    result.AddRange(anchPane.Children.OfType<IViewContent>());
            }
            return result;
        }
    }
    /// <summary>
    /// This overload always activates the view. Its default orientation is Vertical, which is
    /// passed through to ShowDoc, so document pane groups become vertical unless the caller chooses
    /// otherwise.
    /// </summary>
    public void ShowView(IViewContent content, System.Windows.Controls.Orientation orientation = Orientation.Vertical, bool newPanelGroup = false, bool newPanel = false)
    {
        ShowDoc(content, true, orientation, newPanelGroup,  newPanel);
      }
    /// <summary>
    /// Same as the first overload, except that the caller decides whether the dock manager
    /// activates the view after placing it.
    /// </summary>
    public void ShowView(IViewContent content, bool switchToOpenedView, System.Windows.Controls.Orientation orientation = Orientation.Vertical, bool newPanelGroup = false, bool newPanel = false)
    {
        ShowDoc(content, switchToOpenedView, orientation, newPanelGroup, newPanel);
     }
    /// <summary>
    /// Closes every collected view. A view that implements both IDocView and IAutoHide has
    /// ViewClose called twice, once through each interface. The results are ignored, so one view
    /// refusing to close does not stop the others.
    /// </summary>
    public void CloseAllViews(bool force)
    {
        foreach (var item in ViewContentCollection)
        {
            if (item is IDocView)
            {
                IDocView docView = item as IDocView;
                ICanBeDirty data = item as ICanBeDirty;
                docView.ViewClose(force);
            }
            if (item is IAutoHide)
            {
                IAutoHide ahideView = item as IAutoHide;
                ahideView.ViewClose(force);
            }
        }
    }
   /// <summary>
   /// Asks each document view to close, in collection order, and returns false at the first one
   /// that refuses. Views closed before that one stay closed. Anchorable and auto-hide views are
   /// not asked. OnClosing uses the result to cancel the window close.
   /// </summary>
   public bool CloseContent()
    {
        foreach (var item in ViewContentCollection)
        {
            if (item != null)
                if (item is IDocView)
                {
                    IDocView docView = item as IDocView;
                    if (!docView.ViewClose())
                    {
                        return false;
                    }
                }
        }
        return true;
    }
    /// <summary>
    /// Type.GetType with throwOnError false returns null instead of throwing when the name cannot
    /// be resolved, and the method then returns an empty list. The match is exact type equality, so
    /// instances of subclasses are not included.
    /// </summary>
    public ICollection<IViewContent> GetViews(string viewName)
    {
        List<IViewContent> result = new List<IViewContent>();
        Type viewType = Type.GetType(viewName, false);
        if (viewType != null)
        {
            foreach (var item in ViewContentCollection)
                if (item.GetType().Equals(viewType))
                    result.Add(item);
        }
        return result;
    }
   public ICollection<IViewContent> GetViews(string viewName, string dllFilePath)
    {
        List<IViewContent> result = new List<IViewContent>();
        // Path.Combine returns dllFilePath unchanged when it is a rooted path. Otherwise the path
        // is taken relative to AppBaseDirectory\Bin\Base, for example "Views.dll" becomes
        // AppBaseDirectory\Bin\Base\Views.dll.
        string fileName = Path.Combine(ConfigService.AppBaseDirectory + "\\Bin\\Base", dllFilePath);//Bin\\Base
        // LoadFrom throws if the file is missing or cannot be loaded, so this overload, unlike the
        // single-argument one, can throw on bad input.
        Assembly assemFile = System.Reflection.Assembly.LoadFrom(fileName);
        Type viewType = assemFile.GetType(viewName, false);
        if (viewType != null)
        {
            foreach (var item in ViewContentCollection)
                if (item.GetType().Equals(viewType))
                    result.Add(item);
        }
        return result;
    }
  
    /// <summary>
    /// Shortcut to the AvalonDock manager held inside DockContainer.
    /// </summary>
    public Xceed.Wpf.AvalonDock.DockingManager DockingManager
    {
        get { return DockContainer.DockManager; }
    }
   /// <summary>
   /// Exposes the window title under the WinForms-style name Text, for both reading and writing.
   /// </summary>
   public string Text
   {
       get
       {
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
           return this.DockContainer;
       }
   }
   /// <summary>
   /// Implemented explicitly so WinForms dialogs can use this WPF window as their owner.
   /// PresentationSource.FromVisual returns null until the window's HWND exists, in which case the
   /// property returns IntPtr.Zero.
   /// </summary>
   IntPtr System.Windows.Forms.IWin32Window.Handle
    {
        get 
        {
            IWin32Window window = PresentationSource.FromVisual(this) as IWin32Window; // Will or will not return a handle. 
            if (window != null) 
                return window.Handle;
            return IntPtr.Zero;
        }
    }
   public bool IsRibbonMenuOpen { get; set; }
    /// <summary>
    /// Load handler that drives start-up. Initialize must run before the culture and view steps,
    /// because those steps need the dock layout and StatusBar to be ready.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        if (this.IsLoaded)
        {
            // The restart request is reset, so that a restart flag left in the config does not
            // carry over into this session.
            ConfigService.APPRestartType = SystemRestartType.CancelRestart;
           
            this.Initialize();//窗体初始化工作
            HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            // The HWND source exists only once the window is loaded. Hooking WndProc here is what
            // lets other processes send WM_COPYDATA commands to the window.
            hwndSource.AddHook(new HwndSourceHook(this.WndProc));
            ConfigService.IsAPPClosed = false;
            //语言环境
            switch (ConfigService.DisplayLanguage)
            {
                // Ribbon and dock texts use zh-Hans or en, matching the configured language. Any
                // other LanguageType leaves both cultures unchanged. OnLanguageTypeChanged applies
                // the same mapping when the language changes at run time.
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
            //初始化视图
            foreach (var item in this.ViewContentCollection)
            {
                // Every collected view that implements IAutoHide is collapsed to its auto-hide
                // state when the application starts.
                if (item != null)
                    if (item is IAutoHide)
                    {
                        IAutoHide ahideView = item as IAutoHide;
                        ahideView.AutoHide();
                    }

            }
            // The temp directory is deleted with all its contents and then created again, so files
            // from the previous run are gone. Any IO error, such as a locked file, is swallowed,
            // which can leave the directory partly emptied.
            try
            {
                if (Directory.Exists(ConfigService.TempDirectory))
                    Directory.Delete(ConfigService.TempDirectory, true);
                if (!Directory.Exists(ConfigService.TempDirectory))
                    Directory.CreateDirectory(ConfigService.TempDirectory);//创建临时文件夹
            }
            catch
            {
            }
            // Unlike the temp directory, the work directory is only created if it is missing, so
            // its existing files are kept.
            try
            {
                if (!Directory.Exists(ConfigService.WorkDirectory))
                    Directory.CreateDirectory(ConfigService.WorkDirectory);//创建自动保存文件夹
            }
            catch
            {
            }
             // Only the window state is restored from `location`. Assigning it can raise
             // StateChanged, which writes the state back.
             this.WindowState = location.WinState; 
            // If the saved state is not Maximized, the current bounds are written into `location`.
            // If it is Maximized, the saved bounds are left as they were.
            if (location.WinState != WindowState.Maximized)
            {
                location.Top = this.Top;
                location.Left =this.Left;
                location.Width = this.Width;
                location.Height = this.Height;
                location.WinState = this.WindowState;
            }
            ConfigService.LastLayoutLoaded ="CustomLayout";
            // The ready message is set last, so it appears only after all the start-up steps have
            // run.
            StatusBar.SetMessage(SystemStringService.GetResourceString("MainWindow.StatusBar.ReadyMessage"));
        }
    }
    void WpfMainWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
    }
        #region 布局操作
        /// <summary>
    /// 获取指定位置的停靠视图组
    /// </summary>
    /// <param name="layoutSide"></param>
    /// <param name="CreatIfNone"></param>
    /// <returns></returns>
    System.Collections.ObjectModel.ObservableCollection<LayoutAnchorGroup> GetAnchorGroup(EnumAnchorLayoutSide layoutSide, bool CreatIfNone)
    {
        // Maps a side to the dock layout's side object. Float and any value not listed fall back
        // to LeftSide. The method returns the side's live Children collection, and when
        // CreatIfNone is true and the collection is empty it first adds one empty
        // LayoutAnchorGroup.
        LayoutAnchorSide side = null;
        switch (layoutSide)
        {
            case EnumAnchorLayoutSide.Top:
                side = this.DockContainer.DockManager.Layout.TopSide;
                break;
            case EnumAnchorLayoutSide.Left:
                side = this.DockContainer.DockManager.Layout.LeftSide;
                break;
            case EnumAnchorLayoutSide.Bottom:
                side = this.DockContainer.DockManager.Layout.BottomSide;
                break;
            case EnumAnchorLayoutSide.Right:
                side = this.DockContainer.DockManager.Layout.RightSide;
                break;
            default:
                side = this.DockContainer.DockManager.Layout.LeftSide;
                break;
        }
        var anchorGroup = side.Children;
        if (anchorGroup == null || anchorGroup.Count < 1)
        {
            if (CreatIfNone)
            {
                LayoutAnchorGroup group = new LayoutAnchorGroup();
                side.Children.Add(group);
            }
        }
        // Returns the collection even when it is still empty, so callers iterate over nothing
        // rather than receiving null.
        return side.Children; ;
    }
    /// <summary>
    /// 确定布局对象是否在布局树里
    /// </summary>
    /// <param name="layAnchor"></param>
    /// <returns></returns>
    bool CheckAllContainAnchor(LayoutAnchorable layAnchor)
    {
        // Searches the auto-hide groups in the order Left, Top, Right, Bottom and returns true at
        // the first match, before falling back to ViewContentCollection. It passes CreatIfNone
        // false, so the check itself never changes the layout.
        bool contains = false;

        var Anchorgroups1 = GetAnchorGroup(EnumAnchorLayoutSide.Left, false);
        if (Anchorgroups1 != null)
        {
            foreach (var AnchorGroup1 in Anchorgroups1)
            {
                contains = AnchorGroup1.Children.Contains(layAnchor);
                if (contains)
                    return true;
            }
        }
        Anchorgroups1 = GetAnchorGroup(EnumAnchorLayoutSide.Top, false);
        if (Anchorgroups1 != null)
        {
            foreach (var AnchorGroup1 in Anchorgroups1)
            {
                contains = AnchorGroup1.Children.Contains(layAnchor);
                if (contains)
                    return true;
            }
        }
        Anchorgroups1 = GetAnchorGroup(EnumAnchorLayoutSide.Right, false);
        if (Anchorgroups1 != null)
        {
            foreach (var AnchorGroup1 in Anchorgroups1)
            {
                contains = AnchorGroup1.Children.Contains(layAnchor);
                if (contains)
                    return true;
            }
        }
        Anchorgroups1 = GetAnchorGroup(EnumAnchorLayoutSide.Bottom, false);
        if (Anchorgroups1 != null)
        {
            foreach (var AnchorGroup1 in Anchorgroups1)
            {
                contains = AnchorGroup1.Children.Contains(layAnchor);
                if (contains)
                    return true;
            }
        }
        // If layAnchor does not implement IViewContent, the `as` cast yields null. The collection
        // holds no nulls, because OfType filters them out, so the result is false.
        contains = this.ViewContentCollection.Contains(layAnchor as IViewContent);
        if (contains)
            return true;
        return false;
    }
    /// <summary>
    /// 如果在隐藏里则移除隐藏
    /// </summary>
    /// <param name="content"></param>
    /// <param name="remove"></param>
    /// <returns></returns>
    bool CheckIfHideAndRemove(LayoutAnchorable content, bool remove)
    {
        // Layout.Hidden holds anchorables that have been hidden. ShowDoc passes remove false, so
        // here the method only tests membership, and the caller then makes a hidden anchorable
        // visible again instead of docking it a second time.
        var IshideLaypane = this.DockContainer.DockManager.Layout.Hidden.Contains(content);
        if (IshideLaypane)
            if (remove)
                this.DockContainer.DockManager.Layout.Hidden.Remove(content);
        return IshideLaypane;
    }
    /// <summary>
    /// 获取文档视图面板
    /// </summary>
    /// <returns></returns>
    LayoutDocumentPaneGroup GetDocPaneGroup()
    {
        // Uses the first document pane group anywhere in the layout. If there is none, a
        // horizontal group is appended to RootPanel.
        var layDocPaneGroup = this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPaneGroup>().FirstOrDefault();
        if (layDocPaneGroup == null)
        {
            layDocPaneGroup = new LayoutDocumentPaneGroup();
            layDocPaneGroup.Orientation = System.Windows.Controls.Orientation.Horizontal;
            this.DockContainer.DockManager.Layout.RootPanel.Children.Add(layDocPaneGroup);
        }
        // Finds the first document pane anywhere in the layout, which is not necessarily inside
        // the group chosen above. A new pane is created only when the layout has no document pane
        // at all.
        var laydoc = this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault();
        if (laydoc == null)
        {
            laydoc = new LayoutDocumentPane();
            layDocPaneGroup.Children.Add(laydoc);
        }
        // Makes sure the group is not empty, so that ShowDoc's Children.FirstOrDefault has a pane
        // to work with.
        if (layDocPaneGroup.Children.Count < 1)
            layDocPaneGroup.Children.Add(laydoc);

        return layDocPaneGroup;
    }
    /// <summary>
    /// 获取停靠视图的LayoutAnchorablePane
    /// </summary>
    /// <param name="enumAnchorSide"></param>
    /// <returns>根据配置参数获得不同的布局面板</returns>
    LayoutAnchorablePane GetLayoutAnchorablePane(EnumAnchorLayoutSide enumAnchorSide, System.Windows.Controls.Orientation orientation = Orientation.Horizontal, bool newPanelGroup = false, bool newPanel = false)
    {
        // Each docked side keeps one cached group in LayoutAnchorablePanelGroupTELSAVEL.
        // newPanelGroup forces a new group. When a cached group is reused, newPanel forces a new
        // pane, and otherwise the group's first pane is reused or created. The method returns null
        // only when enumAnchorSide matches none of the cases.
        LayoutAnchorablePaneGroup anchorGroup = null;
        LayoutDocumentPaneGroup layDocPaneGroup = this.DockContainer.DockManager.Layout.Descendents().OfType<LayoutDocumentPaneGroup>().FirstOrDefault();
        int lastDocIndex = 0;
        if (layDocPaneGroup != null)
        {
            var parent = layDocPaneGroup.Parent as ILayoutGroup;
            lastDocIndex = parent.IndexOfChild(layDocPaneGroup);
        }
        LayoutAnchorablePane layAPane = null;
        switch (enumAnchorSide)
        {
            case EnumAnchorLayoutSide.Left:
                this.DockContainer.DockManager.Layout.RootPanel.Orientation = Orientation.Horizontal;
                // When there is no cached group or newPanelGroup is set, a new group is inserted
                // at index 0 of RootPanel, making it the leftmost column. The RootPanel
                // orientation is forced to Horizontal just above, so the group sits beside the
                // documents.
                anchorGroup = LayoutAnchorablePanelGroupTELSAVEL.LeftAnchorablePanelGroup;
                if (newPanelGroup)
                    anchorGroup = null;
                if (anchorGroup == null)
                {
                    layAPane = new LayoutAnchorablePane
                    {
                        DockHeight = new System.Windows.GridLength(_anchorDockWidth),
                        FloatingWidth = _anchorDockWidth,
                        FloatingHeight = 600,
                        FloatingLeft = -80,
                        FloatingTop =400
                    };
                    // The group copies the pane's sizes. Both DockWidth and DockHeight take the
                    // pane's DockHeight, so with the default _anchorDockWidth of 200 the group
                    // docks 200 wide, and it floats at 200 x 600 at (-80, 400).
                    anchorGroup = new LayoutAnchorablePaneGroup(layAPane) { Orientation = orientation, DockWidth = layAPane.DockHeight, DockHeight = layAPane.DockHeight, FloatingWidth = layAPane.FloatingWidth, FloatingHeight = layAPane.FloatingHeight, FloatingLeft = layAPane.FloatingLeft, FloatingTop = layAPane.FloatingTop };
                    LayoutAnchorablePanelGroupTELSAVEL.LeftAnchorablePanelGroup = anchorGroup;
                    this.DockContainer.DockManager.Layout.RootPanel.Children.Insert(0, anchorGroup);
                }
                else
                {
                    if (!newPanel)
                    {
                        layAPane = anchorGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                        if (layAPane == null)
                        {
                            layAPane = new LayoutAnchorablePane
                            {
                                DockHeight = new System.Windows.GridLength(_anchorDockWidth),
                                FloatingWidth = _anchorDockWidth,
                                FloatingHeight = 600,
                                FloatingLeft = -80,
                                FloatingTop =400
                            };

                        }
                    }
                    else
                    {
                        layAPane = new LayoutAnchorablePane
                        {
                            DockHeight = new System.Windows.GridLength(_anchorDockWidth),
                            FloatingWidth = _anchorDockWidth,
                            FloatingHeight = 600,
                            FloatingLeft =-80,
                            FloatingTop =400
                        };
                    }
                    // Adds the pane only if it is not already there. This covers both a fresh pane
                    // and the case where a pane reused from the group is found there again.
                    if (!anchorGroup.Children.Contains(layAPane))
                        anchorGroup.Children.Add(layAPane);
                }

                break;
            case EnumAnchorLayoutSide.Top:
                // Top and Bottom first make sure a document group exists. They then use the first
                // LayoutPanel found below RootPanel, and if there is none they append a new
                // vertical LayoutPanel created with the document group as its first child.
                LayoutDocumentPaneGroup layDocPaneGroup1 = GetDocPaneGroup();
                LayoutPanel layAPanel = this.DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().FirstOrDefault();
                if (layAPanel == null)
                {
                    layAPanel = new LayoutPanel(layDocPaneGroup1) { Orientation = System.Windows.Controls.Orientation.Vertical };
                    this.DockContainer.DockManager.Layout.RootPanel.Children.Add(layAPanel);
                }
                anchorGroup = LayoutAnchorablePanelGroupTELSAVEL.TopAnchorablePanelGroup;
                if (newPanelGroup)
                    anchorGroup = null;
                if (anchorGroup == null)
                {
                    layAPane = new LayoutAnchorablePane
                    {
                        DockHeight = new System.Windows.GridLength(130),
                        FloatingWidth = 200,
                        FloatingHeight = 600,

                        FloatingLeft = 600d,
                        FloatingTop = 140d
                    };
                    // Top panes dock 130 high, and the new group also takes 130 as its DockWidth.
                    // The group is inserted at index 0 of the panel, so it sits above the
                    // documents and floats at 200 x 600 at (600, 140).
                    anchorGroup = new LayoutAnchorablePaneGroup(layAPane) { Orientation = orientation, DockWidth = layAPane.DockHeight, DockHeight = layAPane.DockHeight, FloatingWidth = layAPane.FloatingWidth, FloatingHeight = layAPane.FloatingHeight, FloatingLeft = layAPane.FloatingLeft, FloatingTop = layAPane.FloatingTop };
                    LayoutAnchorablePanelGroupTELSAVEL.TopAnchorablePanelGroup = anchorGroup;
                    layAPanel.Children.Insert(0, anchorGroup);
                }
                else
                {
                    if (newPanel)
                    {
                        layAPane = new LayoutAnchorablePane
                        {
                            DockHeight = new System.Windows.GridLength(130),
                            FloatingWidth = 200,
                            FloatingHeight = 600,

                            FloatingLeft = 600d,
                            FloatingTop = 140d
                        };
                    }
                    else
                    {
                        layAPane = anchorGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                        if (layAPane == null)
                        {
                            layAPane = new LayoutAnchorablePane
                            {
                                DockHeight = new System.Windows.GridLength(130),
                                FloatingWidth = 200,
                                FloatingHeight = 600,

                                FloatingLeft = 600d,
                                FloatingTop = 140d
                            };
                        }
                    }
                    if (!anchorGroup.Children.Contains(layAPane))
                        anchorGroup.Children.Add(layAPane);
                }
                break;
            case EnumAnchorLayoutSide.Bottom:
                LayoutDocumentPaneGroup layDocPaneGroup2 = GetDocPaneGroup();
                // The Bottom case repeats the Top lookup, but the new group is appended to the end
                // of the panel, so it sits below the documents. It docks at 200 x 200 and floats
                // at (690, 690).
                var array1 = this.DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().ToArray();
                LayoutPanel layAPanel2 = this.DockContainer.DockManager.Layout.RootPanel.Descendents().OfType<LayoutPanel>().FirstOrDefault();
                if (layAPanel2 == null)
                {
                    layAPanel2 = new LayoutPanel(layDocPaneGroup2) { Orientation = System.Windows.Controls.Orientation.Vertical };
                    this.DockContainer.DockManager.Layout.RootPanel.Children.Add(layAPanel2);
                }
                anchorGroup = LayoutAnchorablePanelGroupTELSAVEL.BottomAnchorablePanelGroup;
                if (newPanelGroup)
                    anchorGroup = null;
                if (anchorGroup == null)
                {
                    layAPane = new LayoutAnchorablePane
                    {
                        DockWidth = new GridLength(200),
                        DockHeight = new GridLength(200),
                        FloatingWidth =200,
                        FloatingHeight = 600,
                        FloatingLeft = 690,
                        FloatingTop =690
                    };
                    anchorGroup = new LayoutAnchorablePaneGroup(layAPane) { Orientation = orientation, DockWidth = layAPane.DockWidth, DockHeight = layAPane.DockHeight, FloatingWidth = layAPane.FloatingWidth, FloatingHeight = layAPane.FloatingHeight, FloatingLeft = layAPane.FloatingLeft, FloatingTop = layAPane.FloatingTop };
                    LayoutAnchorablePanelGroupTELSAVEL.BottomAnchorablePanelGroup = anchorGroup;
                    layAPanel2.Children.Add(anchorGroup);
                }
                else
                {
                    if (newPanel)
                    {
                        layAPane = new LayoutAnchorablePane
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
                        layAPane = anchorGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                        if (layAPane == null)
                        {
                            layAPane = new LayoutAnchorablePane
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
                    if (!anchorGroup.Children.Contains(layAPane))
                        anchorGroup.Children.Add(layAPane);
                }
                break;
            case EnumAnchorLayoutSide.Right:
                // Like Left, the Right case forces RootPanel to Horizontal, but it appends the
                // group at the end, making it the rightmost column. Both dock sizes take
                // _anchorDockWidth, and it floats at (1100, 380).
                this.DockContainer.DockManager.Layout.RootPanel.Orientation = Orientation.Horizontal;
                anchorGroup = LayoutAnchorablePanelGroupTELSAVEL.RightAnchorablePanelGroup;
                if (newPanelGroup)
                    anchorGroup = null;
                if (anchorGroup == null)
                {
                    layAPane = new LayoutAnchorablePane
                    {
                        DockWidth = new System.Windows.GridLength(_anchorDockWidth),
                        DockHeight=new System.Windows.GridLength(_anchorDockWidth),
                        FloatingWidth =_anchorDockWidth,
                        FloatingHeight = 600,
                        FloatingLeft =1100d,
                        FloatingTop = 380d,
                    };
                    anchorGroup = new LayoutAnchorablePaneGroup(layAPane) { Orientation = orientation, DockWidth = layAPane.DockWidth, DockHeight = layAPane.DockHeight, FloatingWidth = layAPane.FloatingWidth, FloatingHeight = layAPane.FloatingHeight, FloatingLeft = layAPane.FloatingLeft, FloatingTop = layAPane.FloatingTop };
                    LayoutAnchorablePanelGroupTELSAVEL.RightAnchorablePanelGroup = anchorGroup;
                    this.DockContainer.DockManager.Layout.RootPanel.Children.Add(anchorGroup);
                }
                else
                {
                    if (newPanel)
                    {
                        layAPane = new LayoutAnchorablePane
                        {
                            DockWidth = new System.Windows.GridLength(_anchorDockWidth),
                            DockHeight = new System.Windows.GridLength(_anchorDockWidth),
                            FloatingWidth = _anchorDockWidth,
                            FloatingHeight = 600,
                            FloatingLeft = 1100d,
                            FloatingTop = 380d
                        };
                    }
                    else
                    {
                        layAPane = anchorGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                        if (layAPane == null)
                        {
                            layAPane = new LayoutAnchorablePane
                            {
                                DockWidth = new System.Windows.GridLength(_anchorDockWidth),
                                DockHeight = new System.Windows.GridLength(_anchorDockWidth),
                                FloatingWidth = _anchorDockWidth,
                                FloatingHeight = 600,
                                FloatingLeft = 1100d,
                                FloatingTop = 380d
                            };
                        }
                    }
                    if (!anchorGroup.Children.Contains(layAPane))
                        anchorGroup.Children.Add(layAPane);
                }

                break;
            case EnumAnchorLayoutSide.Float:
                // Float uses the first anchorable floating window and does not cache anything, so
                // newPanelGroup and newPanel have no effect here. It creates the window, its pane
                // group and its pane only when each one is missing.
                LayoutAnchorableFloatingWindow layAFWindow = this.DockContainer.DockManager.Layout.FloatingWindows.OfType<LayoutAnchorableFloatingWindow>().FirstOrDefault();
                if (layAFWindow == null)
                {

                    layAFWindow = new LayoutAnchorableFloatingWindow();
                    this.DockContainer.DockManager.Layout.FloatingWindows.Add(layAFWindow);
                }

                anchorGroup = layAFWindow.Children.OfType<LayoutAnchorablePaneGroup>().FirstOrDefault();
                if (anchorGroup == null)
                {
                    anchorGroup = new LayoutAnchorablePaneGroup();
                    anchorGroup.Orientation = orientation;
                    anchorGroup.DockHeight = new System.Windows.GridLength(200); anchorGroup.FloatingWidth = 200; anchorGroup.FloatingHeight = 550; anchorGroup.FloatingLeft = 830; anchorGroup.FloatingTop = 140;
                    layAFWindow.RootPanel = anchorGroup;
                }
                layAPane = anchorGroup.Children.OfType<LayoutAnchorablePane>().FirstOrDefault();
                if (layAPane == null)
                {
                    // The new pane copies the group's sizes, which float at 200 x 550 at (830,
                    // 140), and it gets a minimum docked size of 25.
                    layAPane = new LayoutAnchorablePane { DockWidth = anchorGroup.DockWidth, DockHeight = anchorGroup.DockHeight, DockMinWidth = 25, DockMinHeight = 25, FloatingWidth = anchorGroup.FloatingWidth, FloatingHeight = anchorGroup.FloatingHeight, FloatingLeft = anchorGroup.FloatingLeft, FloatingTop = anchorGroup.FloatingTop };
                    if (!anchorGroup.Children.Contains(layAPane))
                        anchorGroup.Children.Add(layAPane);

                }

                break;
        }
        return layAPane;
    }

    /// <summary>
    /// 显示视图
    /// </summary>
    /// <param name="content">实现IContent接口</param>
    /// <param name="switchToOpenedView">是否切换到已经打开的视图</param>
    /// <param name="orientation"></param>
    /// <param name="newPanelGroup"></param>
    /// <param name="newPanel"></param>
    private void ShowDoc(IViewContent content, bool switchToOpenedView, System.Windows.Controls.Orientation orientation = Orientation.Horizontal, bool newPanelGroup = false, bool newPanel = false)
    {
        if (content != null)
        {
            // content.Window is the layout object that gets docked. A document view must be a
            // LayoutDocument, and an anchor view must be a LayoutAnchorable, for the casts below
            // to work.
            var view = content.Window;
            if (view as IDocView != null)
            {
                LayoutDocumentPaneGroup layDocPaneGroup = GetDocPaneGroup();
                // The requested orientation is applied to the shared document group on every call,
                // so showing one document can re-orient the existing split.
                layDocPaneGroup.Orientation = orientation;
                LayoutDocumentPane layDocPane = null;
                if (newPanel)
                {
                    // newPanel adds a further document pane beside the existing ones in the group.
                    // Without it the group's first child is used, which must itself be a
                    // LayoutDocumentPane.
                    layDocPane = new LayoutDocumentPane { FloatingWidth = 200, FloatingHeight = 600, FloatingLeft = 690, FloatingTop = 690 };
                    layDocPaneGroup.Children.Add(layDocPane);
                }
                else
                {
                    layDocPane = layDocPaneGroup.Children.FirstOrDefault() as LayoutDocumentPane;
                }
                var laydoc = view as LayoutDocument;
                // ViewOpened and the Closed subscription happen only when the document is newly
                // added. Showing a view that is already open just activates it.
                if (!layDocPane.Children.Contains(laydoc))
                {
                    layDocPane.Children.Add(laydoc);
                    if (ViewOpened != null)
                        ViewOpened(this, new ViewContentEventArgs(content));
                    (laydoc).Closed += (sender, e2) =>
                    {
                        // The sender is the LayoutDocument itself, so the cast needs that document
                        // object to implement IViewContent.
                        IViewContent cntent = ((IViewContent)sender);
                        if (ViewClosed != null)
                            ViewClosed(sender, new ViewContentEventArgs(cntent));
                    };
                }

            }
            else
            {
                if (view is IAnchorView)
                {
                    IAnchorView ianchorView = view as IAnchorView;
                    LayoutAnchorable layAnchor = (LayoutAnchorable)view;
                    // A hidden anchorable is simply made visible again, and no pane lookup or
                    // creation takes place in that case.
                    if (CheckIfHideAndRemove(layAnchor, false))//检查布局是否隐藏
                    {
                        layAnchor.IsVisible = true;
                    }
                    else
                    {
                        // The pane is resolved, and possibly created, before the containment
                        // check. The anchorable is added only when it is in none of the side
                        // groups and not in the collected views.
                        LayoutAnchorablePane layAPane = GetLayoutAnchorablePane(ianchorView.AnchorSide, orientation, newPanelGroup, newPanel);
                        if (!CheckAllContainAnchor(layAnchor) && layAPane != null)
                        {
                            if (!layAPane.Children.Contains(layAnchor))
                                layAPane.Children.Add(layAnchor);
                            // For Float, Float() is called only when this anchorable is the pane's
                            // only child, which means it is the first one placed there.
                            if (ianchorView.AnchorSide == EnumAnchorLayoutSide.Float && layAPane.Children.Count == 1)
                                layAnchor.Float();
                        }
                        if (!layAnchor.IsVisible)
                            layAnchor.IsVisible = true;
                        var layAFWindow = this.DockContainer.DockManager.Layout.FloatingWindows.OfType<LayoutAnchorableFloatingWindow>().FirstOrDefault();
                        if (layAFWindow != null)
                            {
                                LayoutAnchorablePaneGroup tmp1 = layAFWindow.Children.OfType<LayoutAnchorablePaneGroup>().FirstOrDefault();
                            }
                    }
                }
            }
            // Setting the dock manager's ActiveContent raises its ActiveContentChanged event,
            // which updates _activeViewContent and the window title.
            if (view != null)
                if (switchToOpenedView)
                    this.DockContainer.DockManager.ActiveContent = view;
        }
    }

    #endregion


        /// <summary>
    /// 菜单和工具条状态更新
    /// </summary>
    public void UpdateControlmStatus()
    {
        // Only a failed registration check with preview activated gives FORCE_PRODUCT_TESTVERSION.
        // A passed check and a failed check without preview both pass FORCE_KEEPRODUCT_BTNDISABLE.
        ForceSetControlStatusType forceType = ForceSetControlStatusType.FORCE_KEEPRODUCT_BTNDISABLE;
        if (!GetRegistUserCodeClass.CheckPass())
        {
            if (ConfigService.IsAPPPreviewActivated)
                forceType = ForceSetControlStatusType.FORCE_PRODUCT_TESTVERSION;
            else
                forceType = ForceSetControlStatusType.FORCE_KEEPRODUCT_BTNDISABLE;
        }

        // Exceptions from menu items are shown to the user through SafeThreadShowError. The
        // toolbar update below is outside this try block. This method is queued at idle on every
        // RequerySuggested.
        try
        {
            //MainMenu 状态修改
            foreach (var item in MainMenu.Items)
            {
                if (item is IStatusUpdate)
                    (item as IStatusUpdate).UpdateStatus(forceType);
            }
        }
        catch (Exception ex)
        {
            WpfMessageService.SafeThreadShowError(ex.ToString(), "错误", null);
        }
     
        //工具条状态修改
        if (this.DockContainer != null)
        {
            ((IStatusUpdate)this.DockContainer).UpdateStatus(forceType);
        }
    }
    /// <summary>
    /// 菜单和工具条主题更新
    /// </summary>
    public void UpdateControlsStyle(String StyleStr)
    {
        // Menu items receive the StyleStr argument, but the toolbar container below receives
        // ConfigService.SystemTheme instead.
        try
        {
            //MainMenu 状态修改
            foreach (var item in MainMenu.Items)
            {
                if (item is IStatusUpdate)
                    (item as IStatusUpdate).UpdateSyle(StyleStr);
            }
        }
        catch (Exception ex)
        {
           WpfMessageService.SafeThreadShowError(ex.ToString(), "错误", null);
        }

        //工具条状态修改
        if (this.DockContainer != null)
        {
            ((IStyleUpdate)this.DockContainer).UpdateStyle(ConfigService.SystemTheme);
           }
    }
    
    /// <summary>
    /// 菜单文本更新
    /// </summary>
    public void UpdateControlsText()
    {
        // Pushes the current language texts into menu items that implement IStatusUpdate.
        // CommandManager_RequerySuggested queues it when the language changes and once at
        // start-up.
        try
        {
            //MainMenu 状态修改
            foreach (var item in MainMenu.Items)
            {
                if (item is IStatusUpdate)
                    (item as IStatusUpdate).UpdateText();
            }
        }
        catch (Exception ex)
        {
     WpfMessageService.SafeThreadShowError(ex.ToString(), "错误", null);
        }
      
    }
    /// <summary>
    /// 系统主题更新
    /// </summary>
    public void UpdateSystemTheme()
    {
        // Each known ThemeType selects a Fluent theme, with Office2013 only for Generic, together
        // with the matching AvalonDock theme. A ThemeType not listed changes neither of them, but
        // the toolbar style and layout refresh below still run.
        switch (ConfigService.SystemTheme)
        {
            case ThemeType.Black:
                ChangeTheme(Theme.Office2010, ThemeType.Black);
                DockContainer.DockManager.Theme = new ExpressionDarkTheme();
                break;
            case ThemeType.Blue:
                ChangeTheme(Theme.Office2010, ThemeType.Blue);
                DockContainer.DockManager.Theme = new ExpressionBlueTheme();
                break;
            case ThemeType.Sliver:
                ChangeTheme(Theme.Office2010, ThemeType.Sliver);
                DockContainer.DockManager.Theme = new ExpressionSilverTheme();
                break;
            case ThemeType.Generic:
                ChangeTheme(Theme.Office2013, ThemeType.Generic);
                DockContainer.DockManager.Theme = new MetroTheme();
                break;
        }
        if (this.DockContainer != null)
        {
            ((IStyleUpdate)this.DockContainer).UpdateStyle(ConfigService.SystemTheme);

        }
        // The dock manager, the status bar and the window re-measure their layout after the theme
        // objects have changed.
        DockContainer.DockManager.UpdateLayout();
        uiStatusBar.UpdateLayout();
        this.UpdateLayout();
    }
        #region 主题的运用
    void ChangeTheme(Theme theme, ThemeType themeType = ThemeType.Generic)
    {
        try
        {
            // The swap is deferred to ApplicationIdle. The surrounding try catches only errors in
            // scheduling the call. An exception thrown inside the delegate surfaces later, on the
            // dispatcher.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                    new ThreadStart(
                        delegate()
                        {
                            Window win = Window.GetWindow(this);
                            if (win != null)
                            {
                                // BeginInit and EndInit batch all the dictionary changes into a
                                // single resource update. The loop clears every merged dictionary,
                                // including any declared in XAML, before the theme set is rebuilt.
                                win.Resources.BeginInit();
                                while (win.Resources.MergedDictionaries.Count > 0)
                                {
                                    win.Resources.MergedDictionaries.RemoveAt(0);
                                }
                            }
                            String StyleStr = "";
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
                                win.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(StyleStr, UriKind.Relative) });
                            // The order of the dictionaries matters, because a dictionary merged
                            // later overrides keys from earlier ones. The base styles come first
                            // and the theme color dictionaries last, so the colors win.
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                            {
                                Source = new Uri("./EngineBase;Component/Themes/Generic.xaml", UriKind.Relative)

                            });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                            {

                                Source = new Uri("pack://application:,,,/ICSharpCode.Core.Fluent;Component/themes/CustomizeGeneric.xaml", UriKind.Absolute)
                            });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                            {
                                Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Controls.xaml", UriKind.Absolute)
                            });
                           
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                            {
                                Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Fonts.xaml", UriKind.Absolute)
                            });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                            {
                                Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Colors.xaml", UriKind.Absolute)
                            });
                            win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                            {
                                Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/BaseLight.xaml",UriKind.Absolute)
                            });
                            // The MahApps accent is Steel for Black, Blue for Blue, Yellow for
                            // Sliver and Taupe for every other value. Each accent is followed by
                            // the matching EngineBase color dictionary.
                            switch (themeType)
                            {
                                case ThemeType.Black:
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Steel.xaml", UriKind.Absolute)
                                    });
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("./EngineBase;Component/Themes/Colors/Black.xaml", UriKind.Relative)
                                    });

                                    break;
                                case ThemeType.Blue:
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Blue.xaml", UriKind.Absolute)
                                    });
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("./EngineBase;Component/Themes/Colors/Blue.xaml", UriKind.Relative)
                                    });
                                    break;
                                case ThemeType.Sliver:
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Yellow.xaml", UriKind.Absolute)
                                    });
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("./EngineBase;Component/Themes/Colors/Sliver.xaml", UriKind.Relative)
                                    });
                                    break;
                                default:
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("pack://application:,,,/MahApps.Metro;component/Styles/Accents/Taupe.xaml", UriKind.Absolute)
                                    });
                                    win.Resources.MergedDictionaries.Add(new ResourceDictionary()
                                    {
                                        Source = new Uri("./EngineBase;Component/Themes/Colors/Generic.xaml", UriKind.Relative)
                                    });
                                    break;
                            }
                            win.Resources.EndInit();
                        }));
        }
        catch { }
    }
    #endregion
    /// <summary>
    /// 刷新主窗体
    /// </summary>
    public void RefreshMainWindow()
    {
    }
    protected override void OnClosed(EventArgs e)
    {
      
          base.OnClosed(e);
    }
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
            // The base call runs first, so that Closing subscribers can cancel. Only if none of
            // them did are the document views asked to close, and any refusal cancels the window
            // close.
            base.OnClosing(e);
            if (!e.Cancel)
            {
                e.Cancel = !this.CloseContent();
            }
    }
    #endregion
    private void Window_Unloaded(object sender, RoutedEventArgs e)
    {

    }
    public void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        // Raises PropertyChanged only when there are subscribers. WndProc also uses this method to
        // deliver its encoded commands.
        if (PropertyChanged != null) PropertyChanged(this, e);
    }
    /// <summary>
    /// 窗体消息
    /// </summary>
    /// <param name="hwnd"></param>
    /// <param name="msg"></param>
    /// <param name="wParam"></param>
    /// <param name="lParam"></param>
    /// <param name="handled"></param>
    /// <returns></returns>

        #region 窗体消息处理
    IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        switch (msg)
        {
            case Win32.WM_COPYDATA:
                // For WM_COPYDATA, lParam points to a COPYDATASTRUCT sent by another process. It
                // is turned into a property name such as "[9]abc" when dwData is 9 and lpData is
                // "abc", and it is marked handled.
                COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                OnPropertyChanged(new PropertyChangedEventArgs("[" + cds.dwData + "]" + cds.lpData));
                handled = true;
                break;
            // This message is left unhandled, so default processing goes on.
            case 16:
                break;
        }
        return IntPtr.Zero;
    }
        #endregion

        #region 事件方法--

        /// <summary>
    /// 窗体属性
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
        public void Workbench_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Splitting "[9]abc" on the brackets gives "", "9" and "abc", so index 1 carries the
        // command. A plain property name such as "Title" splits into a single element and is
        // ignored.
        string[] sArr = e.PropertyName.Split('[', ']');
        if (sArr.Length > 1)
        {
            string second = sArr[1];
            if (second != null)
            {
                // "8" shows the window and "9" hides it. Any other command text is ignored.
                if (second == "8")
                { this.Visibility = System.Windows.Visibility.Visible; }
                else if (second == "9")
                { this.Visibility = System.Windows.Visibility.Hidden; }
                else if (second == "10")
                {
                    // "10" toggles visibility. A window in any state other than Hidden, including
                    // Collapsed, becomes Hidden.
                    if (this.Visibility == System.Windows.Visibility.Hidden)
                    {
                        this.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        this.Visibility = System.Windows.Visibility.Hidden;
                    }
                }






            }
        }

    }
    private void OnLanguageTypeChanged(object sender, LanguageTypeChangedEnentArgs e)
    {
        // Applies the same culture mapping as Window_Loaded, so ribbon and dock texts follow a
        // language change made at run time. Other languages leave the cultures unchanged.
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
    void CommandManager_RequerySuggested(object sender, EventArgs e)
    {
        // The status update is queued at idle on every requery, so bursts of input only cause
        // deferred work. This runs on the UI thread, so CurrentDispatcher is the window's
        // dispatcher.
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new ThreadStart(UpdateControlmStatus));
        // Texts, the status message and the title are refreshed only while
        // ResourceService.IsLanguageChanged is true, or on the very first call. This method does
        // not reset that flag.
        if (ResourceService.IsLanguageChanged || this._updateOnceTitle)
        {
            this._updateOnceTitle = false;
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new ThreadStart(UpdateControlsText));
            StatusBar.SetMessage(SystemStringService.GetResourceString("MainWindow.StatusBar.ReadyMessage"));
            this.Title = SystemStringService.GetResourceString(this.TitleConfigPath);
        }
    }
    /// <summary>
    /// 垂体停靠激活事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void DockContainer_DockManager_ActiveContentChanged(object sender, EventArgs e)
    {
        try
        {
            // Layout.ActiveContent is the layout item, as opposed to DockManager.ActiveContent
            // read below, which is the hosted content object. The two are checked for different
            // purposes.
            var _newActiveContent = this.DockContainer.DockManager.Layout.ActiveContent;
            if (_newActiveContent is IViewContent)
            {
                this._activeViewContent = _newActiveContent as IViewContent;
                if (this.ActiveViewContentChanged != null)
                    this.ActiveViewContentChanged(this, EventArgs.Empty);
            }
            /////////////////////////////活动工具////////////////////////////////
            string sTile = "";
            if (_newActiveContent != null)
                sTile = _newActiveContent.Title + "-";
            // The title becomes the active item's title, a dash and the application title, for
            // example "Doc1-" followed by the resource title. With nothing active it is just the
            // resource title.
            Title = sTile + SystemStringService.GetResourceString(this.TitleConfigPath);
            object contentObj = this.DockContainer.DockManager.ActiveContent;
            bool isOwnerChangedShape = false;
            if (contentObj is System.Windows.Forms.Integration.WindowsFormsHost)
            {
                this._activeContent = contentObj;
                isOwnerChangedShape = true;
            }
            // ActiveContentChanged is raised only for a WindowsFormsHost. Every other activation
            // leaves _activeContent unchanged and raises nothing. Any exception in this handler is
            // swallowed.
            if (this.ActiveContentChanged != null && isOwnerChangedShape)
                this.ActiveContentChanged(this, EventArgs.Empty);
        }
        catch { }
    }
    /// <summary>
    /// 位置信息  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CoorText_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Runs the registered command with a null parameter. There is no CanExecute check.
        if (_StatusItemMouseDownCommand != null)
            _StatusItemMouseDownCommand.Execute(null); 
    }
    public void SetStatusItemMouseDownCommand(Action<object> execute)
    {
        // Each call replaces the previous command. Only the last one registered runs on a status
        // item click.
        _StatusItemMouseDownCommand = new DelegateCommand(execute);
    }
   #endregion

        #region 窗口变化处理
    /// <summary>
    /// 记录窗体位置和大小
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Every size change copies the current bounds and state into `location`, so the last
        // values seen before exit are the ones kept.
        location.Top = this.Top;
        location.Left = this.Left;
        location.Width = this.Width;
        location.Height = this.Height;
        location.WinState = this.WindowState;
    }
    private void Window_StateChanged(object sender, EventArgs e)
    {
        // The state is recorded on every change. When the window is maximized, the primary
        // screen's working-area width is also stored in _CameraViewHeight.
        location.WinState = this.WindowState;
        if (this.WindowState == WindowState.Maximized)
        {
            _CameraViewHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
        }
    }
    #endregion
    }
}
