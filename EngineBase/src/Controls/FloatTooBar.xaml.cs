/*
 * A topmost floating window that holds toolbars lifted out of a docked tool container, sizes
 * itself from the controls inside them, and switches its tray between horizontal and vertical
 * layout whenever the window becomes taller than wide or the reverse. AddFloatToolBar moves a bar
 * out of its previous ToolBarTray into this tray, restyles it for the current orientation and
 * hooks a PreviewMouseDown handler. A right-click builds a context menu whose commands dock the
 * selected bar back into the owning ToolContainer, float it again, change its control size or
 * close it. Each docking command hands the bar to the owner, drops this window from
 * ToolContainer.FloatBars and closes the window. The Closing handler then returns every remaining
 * bar to the owner, or discards bars marked as really closable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using ICSharpCode.Core.Fluent;
using EngineBase.Services;

namespace EngineBase.Controls
{
    public partial class FloatTooBar : FloatWindow
    {

        /// <summary>
        /// Makes the window topmost, hooks Closing and Loaded, then tries to adopt the workbench's
        /// dock tool container as owner; any exception from that lookup is swallowed, so
        /// construction succeeds and _dockOwner stays null until something assigns it.
        /// </summary>
        public FloatTooBar()
        {
            this.InitializeComponent();
            Topmost = true;
            this.DefaultStyleKey = typeof(FloatTooBar);
            this.Closing += FloatTooBar_Closing;
            this.Loaded += FloatTooBar_Loaded;

            try
            {
                // The type check leaves _dockOwner null when the workbench container is some other
                // kind of object.
                if (EngineBase.GUI.WorkbenchSingleton.Workbench.DockToolContainer is ToolContainer)
                    _dockOwner = EngineBase.GUI.WorkbenchSingleton.Workbench.DockToolContainer as ToolContainer;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Runs the parameterless constructor first, so the owner passed here replaces any owner
        /// found through the workbench.
        /// </summary>
        public FloatTooBar(ToolContainer dockOwner)
            : this()
        {
            _dockOwner = dockOwner;
        }

        ~FloatTooBar()
        {
            this.Closing -= FloatTooBar_Closing;
        }


        /// <summary>
        /// Set by bar_MouseDown when the first bar in the tray holds a combo box, label, text block
        /// or text box; while it is true the left, right and vertical-float menu items are left
        /// out.
        /// </summary>
        private bool hasCanReSizeControl = false;



        /// <summary>
        /// 浮动停靠父容器
        /// </summary>
        public ToolContainer DockOwner
        {
            get { return _dockOwner; }
            set { this._dockOwner = value; }
        }

        /// <summary>
        /// Reads the tray's orientation directly; setting it also resizes the window through
        /// OnOrientationChanged with size changes on, which also raises MinWidth or MinHeight to
        /// 400.
        /// </summary>
        public Orientation FloatToolBarOrientation
        {
            get
            {
                return FloatToolBarTray.Orientation;
            }
            set
            {
                FloatToolBarTray.Orientation = value;
                OnOrientationChanged(value, true);
            }
        }

        /// <summary>
        /// 当前浮动容器中可见工具条控件的数目
        /// </summary>
        public int VisualToolBarItemsCount
        {
            // Counts the items of every bar in the tray, minus separators, whatever their
            // Visibility; for example a bar of 5 items with 2 separators plus a bar of 3 items
            // gives 3 + 3 = 6.
            get
            {
                int count=0;

                int num;
                int curnum;
                foreach (ToolBar tb in FloatToolBarTray.ToolBars)
                {
                    num = tb.Items.Count;
                    for (curnum = 0; curnum < tb.Items.Count;curnum++ )
                    {
                        if (tb.Items[curnum] is Separator)
                            num--;
                    }
                    count+= num;
                }
                return count;
            }
        }

        /// <summary>
        /// Sizes the window once it is loaded, then applies the configured system theme so the
        /// theme resources are merged before the bars are drawn.
        /// </summary>
        void FloatTooBar_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UpdatethisSize();
                UpdateStyle(ConfigService.SystemTheme); //给默认主题引用相关资源
            }
        }

        /// <summary>
        /// Sets only the window's length along the tray orientation: the ActualWidth (horizontal)
        /// or ActualHeight (vertical) of every item that is a Control, summed over all bars. The
        /// cross dimension is left to OnOrientationChanged, ResizeAll and the size commands.
        /// </summary>
        private void UpdatethisSize()
        {
            double usedLength = 0;

            ToolBar tb;
            object itemob;
            if (FloatToolBarOrientation == Orientation.Horizontal)
            {
                foreach (ToolBar itemt in this.FloatToolBarTray.ToolBars)
                {
                    tb = itemt;
                    foreach (object obj in tb.Items)
                    {
                        itemob = obj;
                        if (itemob is Control)
                            usedLength += (itemob as Control).ActualWidth;
                    }
                }
                // A sum of 0 (no Control items, or nothing measured yet) falls back to 32 per
                // counted item plus 30, so 6 items give 222; a measured total of 300 gets 100 of
                // padding and becomes 400.
                if (usedLength == 0)
                    usedLength = VisualToolBarItemsCount * 32 + 30; //default x32
                else
                    usedLength += 100;
                this.Width = usedLength;
            }
            else
            {
                foreach (ToolBar itemt in this.FloatToolBarTray.ToolBars)
                {
                    tb = itemt;
                    foreach (object obj in tb.Items)
                    {
                        itemob = obj;
                        if (itemob is Control)
                            usedLength += (itemob as Control).ActualHeight;
                    }
                }
                if (usedLength == 0)
                    usedLength = VisualToolBarItemsCount * 32 + 30; //default x32
                else
                    usedLength += 100;

               
                this.Height = usedLength;

            }
        }



        /// <summary>
        /// 更新Layout 缩放
        /// </summary>
        public void ResizeAll()
        {
           
            // Resets the cross dimension to the shared minimum, which was last set from a
            // ToolBarEx size in AddFloatToolBar (85 high or 65 wide until then), then recomputes
            // the length from the items.
            if (FloatToolBarOrientation == Orientation.Horizontal)
            {
                this.Height = _minHeidht;
            }
            else
            {
                this.Width = _minWidth;
            }
            UpdatethisSize();
        }




        /// <summary>
        /// Sets the cross dimension from the first bar: its ActualHeight + 50 when horizontal, its
        /// ActualWidth + 35 when vertical, or + 25 when called from a render-size change. Only a
        /// size-changing call also sets the 400 minimum.
        /// </summary>
        void OnOrientationChanged(Orientation value,bool isChangedSize=true)
        {
            if(isChangedSize)
            {
                if (value == Orientation.Horizontal)
                {
                    if (FloatToolBarTray.ToolBars.Count > 0)
                        this.Height = FloatToolBarTray.ToolBars[0].ActualHeight + 50;
                    this.MinWidth = 400;
                }
                else
                {
                    if (FloatToolBarTray.ToolBars.Count > 0)
                        this.Width = FloatToolBarTray.ToolBars[0].ActualWidth + 35;

                    this.MinHeight = 400;

                }

            }
            else
            {
                if (value == Orientation.Horizontal)
                {
                    if (FloatToolBarTray.ToolBars.Count > 0)
                        this.Height = FloatToolBarTray.ToolBars[0].ActualHeight + 50;
                }
                else
                {
                    if (FloatToolBarTray.ToolBars.Count > 0)
                        this.Width = FloatToolBarTray.ToolBars[0].ActualWidth + 25;
                }
            }

            // Iterates a copy because AddFloatToolBar removes a bar from the tray that is its
            // visual parent and appends it again. Each bar is re-added in its original order with
            // the style for the new orientation, and SelectBar ends on the last bar.
            List<ToolBar> bars = FloatToolBarTray.ToolBars.ToList();
            for (int i = 0; i < bars.Count; i++)
            {
                AddFloatToolBar(bars[i]);
            }

            UpdatethisSize();

        }


        /// <summary>
        /// Chooses the orientation from the new aspect ratio: 300×120 gives Horizontal, 120×300
        /// gives Vertical, and a square size gives Horizontal. The tray is set directly rather than
        /// through FloatToolBarOrientation, so the 400 minimums are not applied here. The width or
        /// height set inside OnOrientationChanged can raise this override again.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            if (sizeInfo.NewSize.Height > sizeInfo.NewSize.Width)
                FloatToolBarTray.Orientation = Orientation.Vertical;
            else
                FloatToolBarTray.Orientation = Orientation.Horizontal;


            OnOrientationChanged(FloatToolBarTray.Orientation, false);
        }


        /// <summary>
        /// 添加浮动工具条
        /// </summary>
        /// <param name="bar"></param>
        public void AddFloatToolBar(ToolBar bar)
        {

            // The bar just added becomes the target of the menu commands, even before any click on
            // it.
            SelectBar = bar;

            //如果不包含,则先删除旧的容器的该工具条的相关事件
            DependencyObject parent = VisualTreeHelper.GetParent(bar);
            // A bar still held by another ToolBarTray is removed from it and unhooked first, so it
            // never sits in two trays or raises the handler twice.
            if (parent is ToolBarTray)
            {
                if ((parent as ToolBarTray).ToolBars.Contains(bar))
                {
                    (parent as ToolBarTray).ToolBars.Remove(bar);
                    bar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
                }
            }

            //添加到浮动ToolBarTray容器中
            if (!this.FloatToolBarTray.ToolBars.Contains(bar))
            {
                // The style key follows the tray's current orientation; FindResource throws if the
                // key cannot be resolved.
                if (FloatToolBarTray.Orientation == Orientation.Horizontal)
                {
                    bar.Style = this.FindResource("ToolBarHorizontalStyle") as Style;

                }
                else
                {
                    bar.Style = this.FindResource("ToolBarVerticalStyle") as Style;
                }

                // PreviewMouseDown tunnels, so the handler sees clicks on the bar before its child
                // controls handle them.
                bar.PreviewMouseDown += new MouseButtonEventHandler(bar_MouseDown);
                // Only bars not already in the tray are restyled, hooked and appended.
                FloatToolBarTray.ToolBars.Add(bar);
            }


            // The minimum sizes are static, so the size of the latest ToolBarEx added to any
            // floating window sets what ResizeAll uses in every window; a Size outside the three
            // cases leaves them unchanged.
            if (bar is ToolBarEx)
            {
                switch ((bar as ToolBarEx).Size)
                {
                    case Fluent.RibbonControlSize.Middle:
                        _minHeidht = 70;
                        _minWidth = 55;
                        break;
                    case Fluent.RibbonControlSize.Small:
                        _minHeidht = 70;
                        _minWidth = 55;
                        break;
                    case Fluent.RibbonControlSize.Large:
                        _minHeidht = 90;
                        _minWidth = 75;
                        break;
                }
            }
        }




        /// <summary>
        /// Enables the left, right and vertical-float menu commands through
        /// CanExecuteVerticalLayoutCommand.
        /// </summary>
        private bool canVerticalLayout = true;
        /// <summary>
        /// Holds the value that canVerticalLayout is reset to at the start of each mouse-down.
        /// </summary>
        private bool temcanVerticalLayout = true;

        /// <summary>
        /// Works out the layout flags from the first bar in the tray, not from the clicked one. A
        /// first bar not flagged IsCanVerticalLayoutThisToolBar disables vertical layout. Otherwise
        /// vertical layout stays enabled and its items are scanned for text-style controls.
        /// </summary>
        void bar_MouseDown(object sender, MouseButtonEventArgs e)
        {


            canVerticalLayout = temcanVerticalLayout;
            if (FloatToolBarTray.ToolBars.Count > 0 && FloatToolBarTray.ToolBars[0] is ToolBarEx)
            {
                if (!((ToolBarEx)FloatToolBarTray.ToolBars[0]).IsCanVerticalLayoutThisToolBar)
                {
                    canVerticalLayout = false;//不可以
                }
                else
                {
                    // Clears hasCanReSizeControl after each non-matching item and breaks on the
                    // first match, so the flag ends true only if a match exists; a bar with no
                    // items keeps the flag's previous value.
                    foreach (object item in (FloatToolBarTray.ToolBars[0] as ToolBarEx).Items)
                    {
                        if (item is System.Windows.Controls.ComboBox
                            || item is System.Windows.Controls.Label
                            || item is System.Windows.Controls.TextBlock
                            || item is System.Windows.Controls.TextBox)
                        {
                            if (canVerticalLayout)
                            {
                                temcanVerticalLayout = canVerticalLayout;
                            }
                            hasCanReSizeControl = true;
                            break;
                        }
                        hasCanReSizeControl = false;
                    }
                }

                // A vertical-capable first bar without text-style controls always re-enables
                // vertical layout.
                if (!hasCanReSizeControl && ((ToolBarEx)FloatToolBarTray.ToolBars[0]).IsCanVerticalLayoutThisToolBar)
                    canVerticalLayout = true;
            }

            // The clicked bar becomes the target of the menu commands, whatever button was
            // pressed.
            if (sender is ToolBar)
                SelectBar = sender as ToolBar;

            // Only the right button builds a menu: the shared ContextMenu is emptied and refilled
            // with fresh commands, and only the vertical-layout items depend on
            // hasCanReSizeControl.
            if (e.ChangedButton == MouseButton.Right)
            {
                m_Context.Items.Clear();

                m_Context.Items.Add(new MenuItem() { Header = "位于最上方", Command = new DelegateCommand(ExecuteCommandTop, CanExecuteCommand) });
                m_Context.Items.Add(new MenuItem() { Header = "位于最下方", Command = new DelegateCommand(ExecuteCommandBottom, CanExecuteCommand) });

                if (!hasCanReSizeControl) m_Context.Items.Add(new MenuItem() { Header = "位于左侧", Command = new DelegateCommand(ExecuteCommandLeft, CanExecuteVerticalLayoutCommand) });
                if (!hasCanReSizeControl) m_Context.Items.Add(new MenuItem() { Header = "位于右侧", Command = new DelegateCommand(ExecuteCommandRight, CanExecuteVerticalLayoutCommand) });

                m_Context.Items.Add(new Separator());

                m_Context.Items.Add(new MenuItem() { Header = "横向浮动工具条", Command = new DelegateCommand(ExecuteCommandFloatHorizontal, CanExecuteCommand) });
                if (!hasCanReSizeControl) m_Context.Items.Add(new MenuItem() { Header = "纵向浮动工具条", Command = new DelegateCommand(ExecuteCommandFloatVertical, CanExecuteVerticalLayoutCommand) });

                m_Context.Items.Add(new Separator());
                m_Context.Items.Add(new MenuItem() { Header = "控件尺寸：小", Command = new DelegateCommand(ExecuteCommandSizeSmall, CanExecuteCommand) });
                m_Context.Items.Add(new MenuItem() { Header = "控件尺寸：中", Command = new DelegateCommand(ExecuteCommandSizeMiddle, CanExecuteCommand) });
                m_Context.Items.Add(new MenuItem() { Header = "控件尺寸：大", Command = new DelegateCommand(ExecuteCommandSizeLarge, CanExecuteCommand) });

                // The close item appears only for a ToolBarEx that allows being really closed.
                if (sender is ToolBarEx && (sender as ToolBarEx).IsCanRealClosedToolBar)
                {
                    m_Context.Items.Add(new Separator());
                    m_Context.Items.Add(new MenuItem() { Header = "关闭", Command = new DelegateCommand(ExecuteCommandClose, CanExecuteCloseCommand) });
                }

                m_Context.IsOpen = true;
            }
        }


        #region 主题
        /// <summary>
        /// 主题设置
        /// </summary>
        /// <param name="theme"></param>
        public override void UpdateStyle(ThemeType theme)
        {
            // Runs the base theme update first, then merges Fluent theme dictionaries between
            // BeginInit and EndInit. The Black, Blue and Silver themes add their Office2010 colour
            // dictionary followed by the Fluent Generic one; any other value adds only the
            // Office2013 Generic dictionary.
            base.UpdateStyle(theme);

            // Exceptions from loading the dictionaries are swallowed, so the per-item theme update
            // below still runs.
            try
            {
                this.Resources.BeginInit();

                switch (theme)
                {
                    case ThemeType.Black:
                        this.Resources.MergedDictionaries.Add(
                            new ResourceDictionary
                            {
                                Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Black.xaml")
                            });
                        this.Resources.MergedDictionaries.Add(
                            new ResourceDictionary
                            {
                                Source = new Uri("pack://application:,,,/Fluent;component/Themes/Generic.xaml")
                            });
                        break;
                    case ThemeType.Blue:
                        this.Resources.MergedDictionaries.Add(
                            new ResourceDictionary
                            {
                                Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Blue.xaml")
                            });
                        this.Resources.MergedDictionaries.Add(
                            new ResourceDictionary
                            {
                                Source = new Uri("pack://application:,,,/Fluent;component/Themes/Generic.xaml")
                            });
                        break;
                    case ThemeType.Sliver:
                        this.Resources.MergedDictionaries.Add(
                            new ResourceDictionary
                            {
                                Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Silver.xaml")
                            });
                        this.Resources.MergedDictionaries.Add(
                            new ResourceDictionary
                            {
                                Source = new Uri("pack://application:,,,/Fluent;component/Themes/Generic.xaml")
                            });
                        break;
                    default: //ThemeType.Generic

                        this.Resources.MergedDictionaries.Add(
                           new ResourceDictionary
                           {
                               Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2013/Generic.xaml")//Office2013
                           });


                        break;

                }

                this.Resources.EndInit();
            }
            catch { }


            // Items that implement IStatusUpdate receive a theme path: the Office2013 Generic path
            // for ThemeType.Generic and the Fluent Generic path for every other theme.
            // UpdateLayout then forces a layout pass with the new styles.
            if (FloatToolBarTray != null)
            {
                string themeUriStr = "./Fluent;component/Themes/Generic.xaml";//generic

                switch (theme)
                {

                    case ThemeType.Generic:
                        themeUriStr = "./Fluent;component/Themes/Office2013/Generic.xaml";
                        break;
                    default:
                        themeUriStr = "./Fluent;component/Themes/Generic.xaml";
                        break;

                }
                foreach (ToolBar itembar in FloatToolBarTray.ToolBars)
                {

                    foreach (object item in itembar.Items)
                    {

                        if (item is ICSharpCode.Core.IStatusUpdate)
                        {
                            (item as ICSharpCode.Core.IStatusUpdate).UpdateSyle(themeUriStr);
                        }
                    }
                }

                this.UpdateLayout();
            }
        }
        #endregion




        /// <summary>
        /// Resolves the owner both ways: a ToolBarEx with no DockOwner is given this window's
        /// owner, and one whose DockOwner is a ToolContainer makes this window adopt that
        /// container. The bar is then docked at the top of the owner, this window leaves FloatBars
        /// and closes; Closing handles any bars still in the tray.
        /// </summary>
        private void ExecuteCommandTop(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer)
                    _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer;


                _dockOwner.Add(ContainerDock.Top, SelectBar, false);

                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);

                this.Close();
            }
        }
        /// <summary>
        /// Same owner resolution and teardown as ExecuteCommandTop, docking the selected bar on the
        /// left of the owner.
        /// </summary>
        private void ExecuteCommandLeft(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer)
                    _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer;


                _dockOwner.Add(ContainerDock.Left, SelectBar, false);
                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);

                this.Close();
            }
        }
        /// <summary>
        /// Same owner resolution and teardown as ExecuteCommandTop, docking the selected bar on the
        /// right of the owner.
        /// </summary>
        private void ExecuteCommandRight(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer)
                    _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer;


                _dockOwner.Add(ContainerDock.Right, SelectBar, false);

                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);

                this.Close();

            }
        }
        /// <summary>
        /// Same owner resolution and teardown as ExecuteCommandTop, docking the selected bar at the
        /// bottom of the owner.
        /// </summary>
        private void ExecuteCommandBottom(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer)
                    _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer;


                _dockOwner.Add(ContainerDock.Bottom, SelectBar, false);

                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);

                this.Close();

            }
        }
        /// <summary>
        /// Hands the selected bar to the owner with the FloatHorizontal dock value, then closes
        /// this window as the docking commands do.
        /// </summary>
        private void ExecuteCommandFloatHorizontal(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer)
                    _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer;


                _dockOwner.Add(ContainerDock.FloatHorizontal, SelectBar, false);
                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);

                this.Close();
            }
        }

        /// <summary>
        /// Hands the selected bar to the owner with the FloatVertical dock value, then closes this
        /// window; it is enabled only while canVerticalLayout is true.
        /// </summary>
        private void ExecuteCommandFloatVertical(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer)
                    _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer;


                _dockOwner.Add(ContainerDock.FloatVertical, SelectBar, false);

                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);

                this.Close();
            }
        }
        /// <summary>
        /// Resolves the owner as the docking commands do, but removes the bar from the owner
        /// instead of adding it, then drops this window from FloatBars and closes it.
        /// </summary>
        private void ExecuteCommandClose(object sender)
        {

            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer)
                    _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer;


                _dockOwner.Remove(SelectBar);

                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);

                this.Close();

            }
        }

        /// <summary>
        /// Sets the selected ToolBarEx to small controls. A horizontal tray gets a fixed height of
        /// 80. A vertical tray takes the first bar's ActualWidth + 20, which is the width from the
        /// last layout pass.
        /// </summary>
        private void ExecuteCommandSizeSmall(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx)
                {
                    (SelectBar as ToolBarEx).Size = Fluent.RibbonControlSize.Small;
                    if (FloatToolBarTray.Orientation == Orientation.Horizontal)
                    {
                        this.Height = 80;
                    }
                    else
                    {
                        if (FloatToolBarTray.ToolBars.Count > 0)
                            this.Width = FloatToolBarTray.ToolBars[0].ActualWidth + 20;
                    }
                }
            }
        }
        /// <summary>
        /// Same as the small size command with middle-size controls: height 80 when horizontal, or
        /// the first bar's ActualWidth + 20 when vertical.
        /// </summary>
        private void ExecuteCommandSizeMiddle(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx)
                {
                    (SelectBar as ToolBarEx).Size = Fluent.RibbonControlSize.Middle;
                    if (FloatToolBarTray.Orientation == Orientation.Horizontal)
                    {
                        this.Height = 80;
                    }
                    else
                    {
                        if (FloatToolBarTray.ToolBars.Count > 0)
                            this.Width = FloatToolBarTray.ToolBars[0].ActualWidth + 20;
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern with large controls; the horizontal height is 90 instead of 80.
        /// </summary>
        private void ExecuteCommandSizeLarge(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx)
                {
                    (SelectBar as ToolBarEx).Size = Fluent.RibbonControlSize.Large;
                    if (FloatToolBarTray.Orientation == Orientation.Horizontal)
                    {
                        this.Height = 90;
                    }
                    else
                    {
                        if (FloatToolBarTray.ToolBars.Count > 0)
                            this.Width = FloatToolBarTray.ToolBars[0].ActualWidth + 20;
                    }
                }
            }
        }



        /// <summary>
        /// Enables the commands whenever a bar is selected.
        /// </summary>
        private bool CanExecuteCommand(object sender)
        {
            return SelectBar != null;
        }
        /// <summary>
        /// Returns the flag computed by the latest bar_MouseDown.
        /// </summary>
        private bool CanExecuteVerticalLayoutCommand(object sender)
        {
            return canVerticalLayout;
        }
        /// <summary>
        /// The close item is only added for closable bars, so its command is always enabled.
        /// </summary>
        private bool CanExecuteCloseCommand(object sender)
        {
            return true;
        }


        /// <summary>
        /// Unhooks the mouse handler from the selected bar and from every bar in the tray before
        /// the bars leave the window.
        /// </summary>
        void FloatTooBar_Closing(object sender, CancelEventArgs e)
        {
            if (SelectBar != null)
                SelectBar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
            foreach (ToolBar bar in FloatToolBarTray.ToolBars)
                bar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
            // Each bar in the tray decides what happens to it on close. A bar that can really be
            // closed is discarded; any other bar goes back to its owner.
            if (FloatToolBarTray.ToolBars.Count > 0)
            {
                //清除相关
                if (ToolContainer.FloatBars.Contains(this))
                    ToolContainer.FloatBars.Remove(this);


                // Iterates a snapshot, so the tray's collection may change while bars are handed
                // back to the owner.
                foreach (ToolBar tb in FloatToolBarTray.ToolBars.ToList())
                if (tb is ToolBarEx)
                {
                    ToolBarEx toolBarEx = tb as ToolBarEx;
                    if (toolBarEx.IsCanRealClosedToolBar)
                    {
                        // A really-closed bar loses its saved customisation entry, keyed by its
                        // header text, unless the application itself is shutting down. It is then
                        // flagged IsRealClosed and its change notification is raised.
                        if (!ConfigService.IsAPPClosed)//程序关闭时候不要删除记录
                            ConfigService.RemoveXmlInfoByKey(
                                EngineBase.Util.LoadHistoryToolBar.LoadHistoryToolBarService.TelsavelCustomizeToolbarInfoFullPath,
                                toolBarEx.Header.ToString());

                        toolBarEx.IsRealClosed = true;
                        toolBarEx.OnToolBarExChanged(null);
                        toolBarEx = null;
                    }
                    else
                    {
                        // Any other ToolBarEx goes back to the owner at its own Dock value, after
                        // the same owner resolution the menu commands use; a plain ToolBar is
                        // docked at the top.
                        toolBarEx.IsRealClosed = false;

                        if (toolBarEx != null && toolBarEx.DockOwner == null)
                            toolBarEx.DockOwner = _dockOwner;
                        else if (toolBarEx.DockOwner is ToolContainer)
                            _dockOwner = toolBarEx.DockOwner as ToolContainer;



                        _dockOwner.Add(toolBarEx.Dock, toolBarEx, false);
                    }
                }
                else
                    _dockOwner.Add(ContainerDock.Top, tb, false);



                // Clearing the tray leaves this closing window holding no bars after they have
                // been handed back.
                FloatToolBarTray.ToolBars.Clear();
            }


        }

        #region 私有变量


        /// <summary>
        /// Static minimum height and width shared by every floating window, rewritten by
        /// AddFloatToolBar and read by ResizeAll.
        /// </summary>
        private static double _minHeidht = 85;
        private static double _minWidth = 65;

        /// <summary>
        /// Bar the menu commands act on; set by AddFloatToolBar and by every mouse-down on a bar.
        /// </summary>
        private ToolBar SelectBar;
        /// <summary>
        /// One menu per window, emptied and refilled on each right-click.
        /// </summary>
        private ContextMenu m_Context = new ContextMenu();
        /// <summary>
        /// Container that bars are docked back into; it may be replaced by a selected bar's own
        /// DockOwner.
        /// </summary>
        private ToolContainer _dockOwner = null;
        #endregion
    }
}
