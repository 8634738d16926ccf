/*
 * Hosts detached toolbars in a topmost floating window whose template supplies a ToolBarTray. Bars
 * enter through AddFloatToolBar, which pulls each bar out of any tray it sits in, styles it for
 * the tray's orientation and hooks a mouse handler. That handler records the pressed bar and, on a
 * right click, builds a context menu whose commands hand the bar to a ToolContainer2 owner at a
 * chosen side, or remove it, and then close the window. Window size follows content: a render-size
 * change flips the tray orientation by aspect ratio and restyles every bar, and the length is the
 * sum of item widths or heights. Closing hands each remaining bar back to the owner or marks it
 * closed, and the theme is applied on load and through UpdateStyle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using EngineBase.Services;
using ICSharpCode.Core.Fluent;
using ICSharpCode.Core.WinForms;
using System.Windows.Media;
using EngineBase.Util.LoadHistoryToolBar;

namespace EngineBase.Controls
{
    /// <summary>
    /// Description of FloatTooBar.
    /// </summary>
	[TemplatePart(Name = Part_toolBarTray, Type = typeof(ToolBarTray))]
    public class FloatTooBar2 : FloatWindow,IStyleUpdate
    {
		/// <summary>
		/// Points the default style key at this type, so WPF looks up this class's own theme style,
		/// whose template must contain the part named by Part_toolBarTray.
		/// </summary>
		static FloatTooBar2()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FloatTooBar2), new FrameworkPropertyMetadata(typeof(FloatTooBar2)));
		}

		/// <summary>
		/// If the workbench's dock container is a ToolContainer2, it becomes the default owner. Any
		/// exception there is swallowed and leaves _dockOwner null, so an owner must then come from
		/// the other constructor or DockOwner before any dock command runs.
		/// </summary>
		public FloatTooBar2()
        {
			Topmost = true;

			DefaultStyleKey = typeof(FloatTooBar2);
			// Closing and Loaded are hooked here, so every instance, including those built by the
			// owner-taking constructor, sizes and themes itself once loaded and returns its bars
			// on close.
			this.Closing += new System.ComponentModel.CancelEventHandler(FloatTooBar_Closing);

			this.Loaded += new RoutedEventHandler(FloatTooBar_Loaded);

			try
			{
				if (EngineBase.GUI.WorkbenchSingleton.Workbench.DockToolContainer is ToolContainer2)
					_dockOwner = EngineBase.GUI.WorkbenchSingleton.Workbench.DockToolContainer as ToolContainer2;
			}
			catch
			{ 
				
			}
        }

		/// <summary>
		/// Runs the parameterless constructor first, so the owner given here replaces any owner
		/// found on the workbench.
		/// </summary>
		public FloatTooBar2(ToolContainer2 dockOwner)
			: this()
		{
			_dockOwner =dockOwner;
			
		}

        /// <summary>
        /// One menu instance is reused; bar_MouseDown clears and refills it on each right click.
        /// </summary>
        protected ContextMenu m_Context = new ContextMenu();

		protected ToolContainer2 _dockOwner = null;

		/// <summary>
		/// Set only in OnApplyTemplate. Every member that reads the tray's orientation or bars
		/// dereferences it, so none of them may run before the template is applied.
		/// </summary>
		protected ToolBarTray _toolBarTray;


        internal const string Part_toolBarTray = "Part_toolBarTray";

		/// <summary>
		/// The bar most recently pressed in this window; the dock and close commands act on it.
		/// </summary>
		protected ToolBar SelectBar;

		/// <summary>
		/// True when the last mouse-press check found a ComboBox, Label, TextBlock or TextBox in
		/// the tray's first bar. While true, the left, right and vertical-float menu items are left
		/// out.
		/// </summary>
		private bool hasCanReSizeControl = false;

		/// <summary>
		/// 是否可用竖向布局
		/// </summary>
		private bool temcanVerticalLayout = true;

		/// <summary>
		/// Result of the last mouse-press check. CanExecuteVerticalLayoutCommand returns it to
		/// enable or disable the left, right and vertical-float commands.
		/// </summary>
		private bool canVerticalLayout = true;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
			// The `as` cast yields null when the template lacks the named part or the part is not
			// a ToolBarTray.
			_toolBarTray = GetTemplateChild(Part_toolBarTray) as ToolBarTray;
        }

		public ToolContainer2 DockOwner
		{
			get
			{
				return _dockOwner;
			}
			set
			{
				_dockOwner = value;
			}
		}

		/// <summary>
		/// ToolBarTray Orientation
		/// </summary>
        public System.Windows.Controls.Orientation FloatToolBarOrientation
		{
			get
			{
				return _toolBarTray.Orientation;
			}
			set
			{
				// Setting the orientation also resizes. OnOrientationChanged with isChangedSize
				// true sets the cross dimension, sets a 400 minimum along the axis, recomputes the
				// length and restyles every bar.
				_toolBarTray.Orientation = value;
				OnOrientationChanged(value,true);
			}
		}

		/// <summary>
		/// ToolBarTray
		/// </summary>
		public ToolBarTray FloatToolBarTray
		{
			get
			{
				return _toolBarTray;
			}
		}

		/// <summary>
		/// 存在于ToolBarTray里的Toolbar控件数量（有些Toolbar用于占位，在此不做计算）
		/// </summary>
		public int VisualToolBarItemsCount
		{
			get
			{
				// allcount starts from each bar's full item count and drops one per Separator, and
				// the per-bar results are summed. Example: bars holding [button, separator,
				// button, button] and [combo, button] give 3 + 2 = 5.
				int count = 0;
				int allcount = 0;
				foreach (ToolBar item in _toolBarTray.ToolBars)
				{
					allcount = item.Items.Count;
					for (int i = 0; i < item.Items.Count; i++)
					{
						if (item.Items[i] is Separator)
							allcount--;
					}
					count = count + allcount;
				}

				return count;
			}
		}

        void FloatTooBar_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                // On load, the window is first sized from its items and then given the theme held
                // in ConfigService.SystemTheme.
                UpdatethisSize();
				
                UpdateStyle(ConfigService.SystemTheme);

            }

        }

        /// <summary>
        /// Sets the window length along the tray axis. It sums the ActualWidth (horizontal) or
        /// ActualHeight (vertical) of every item that is a Control, across all bars; items that are
        /// not Controls add nothing.
        /// </summary>
        private void UpdatethisSize()
        {
            double v = 0;

            if (FloatToolBarOrientation == Orientation.Horizontal)
            {
                foreach (ToolBar bar in _toolBarTray.ToolBars)
                {
                    ToolBar ToolBar = bar;
                    foreach (var tempitem in ToolBar.Items)
                    {
                        var item = tempitem;
                        if (item is System.Windows.Controls.Control)
                            v += (item as System.Windows.Controls.Control).ActualWidth;
                    }
                }

                // Before layout, actual sizes are 0, so the fallback estimates 32 per
                // non-separator item plus 30. Example: five such items give 5 * 32 + 30 = 190.
                if (v == 0)
                    v = (VisualToolBarItemsCount * 32) + 30;
                Width = v;
            }
            else
            {
                foreach (ToolBar bar in _toolBarTray.ToolBars)
                {
                    ToolBar ToolBar = bar;
                    foreach (var tempitem in ToolBar.Items)
                    {
                        var item = tempitem;
                        if (item is System.Windows.Controls.Control)
                            v += (item as System.Windows.Controls.Control).ActualHeight;
                    }
                }
                if (v == 0)
                    v = (VisualToolBarItemsCount * 32) + 30;
                Height = v;
            }  
        }

        /// <summary>
        /// Fixes the cross dimension first (70 high when horizontal, 55 wide when vertical), then
        /// recomputes the length along the axis.
        /// </summary>
        public void ResizeAll()
        {
            if (FloatToolBarOrientation == Orientation.Horizontal)
            {
                Height = 70;
            }

            else
            {
                Width = 55;
            }
            UpdatethisSize();
        }

        /// <summary>
        /// With isChangedSize true, as from the FloatToolBarOrientation setter, the cross dimension
        /// follows the first bar plus a margin, the minimum length becomes 400 and the length is
        /// recomputed. With false, as from OnRenderSizeChanged, only the cross dimension is set, so
        /// the length the window was resized to is kept.
        /// </summary>
        private void OnOrientationChanged(Orientation value,bool isChangedSize = true)
        {

			if (isChangedSize)
			{
				if (value == Orientation.Horizontal)
				{
					// Example: a first bar 30 high makes the window 65 high, and a vertical first
					// bar 40 wide makes it 60 wide. With no bars, the size is left alone.
					if (_toolBarTray.ToolBars.Count > 0)
						Height = _toolBarTray.ToolBars[0].ActualHeight + 35;
					MinWidth = 400;
				}
				else
				{
					if (_toolBarTray.ToolBars.Count > 0)
						Width = _toolBarTray.ToolBars[0].ActualWidth + 20;
					MinHeight = 400;
				}
				UpdatethisSize();
			}
			else
			{
				if (value == Orientation.Horizontal)
				{
					if (_toolBarTray.ToolBars.Count > 0)
						Height = _toolBarTray.ToolBars[0].ActualHeight + 35;
				}
				else
				{
					if (_toolBarTray.ToolBars.Count > 0)
						Width = _toolBarTray.ToolBars[0].ActualWidth + 20;
				}
			}
            // Works on a copy because AddFloatToolBar takes each bar out of this same tray and
            // adds it back. That reapplies the style for the current orientation and hooks the
            // mouse handler exactly once.
            var bars = _toolBarTray.ToolBars.ToList();
            for (int i = 0; i < bars.Count; i++)
            {
                AddFloatToolBar(bars[i]);
            }
        }

        /// <summary>
        /// Orientation follows the window's shape: taller than wide gives Vertical, otherwise
        /// Horizontal. So a 200 x 500 window goes vertical and a square one stays horizontal.
        /// Passing false keeps the new length.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            if (sizeInfo.NewSize.Height > sizeInfo.NewSize.Width)
                _toolBarTray.Orientation = Orientation.Vertical;
            else
                _toolBarTray.Orientation = Orientation.Horizontal;
            OnOrientationChanged(_toolBarTray.Orientation,false);
        }

        public void AddFloatToolBar(ToolBar bar)
        {
            // A bar whose visual parent is a ToolBarTray, this one or another, is first removed
            // from it and its handler unhooked, so the later add leaves exactly one handler. A bar
            // with any other parent is not detached.
            DependencyObject obfrom = System.Windows.Media.VisualTreeHelper.GetParent(bar);
            if (obfrom is ToolBarTray)
            { //将该工具条从原容器中分离出来
                if (((ToolBarTray)obfrom).ToolBars.Contains(bar))
                {
                    ((ToolBarTray)obfrom).ToolBars.Remove(bar);
                    bar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
                }
            }

            // Bars already in this tray are skipped. FindResource throws when the key cannot be
            // found from this window, so both toolbar styles must be reachable before bars are
            // added.
            if (!_toolBarTray.ToolBars.Contains(bar))
            {
                if (_toolBarTray.Orientation == Orientation.Horizontal)
                {
                    bar.Style = FindResource("ToolBarHorizontalStyle") as Style;
                }
                else
                {
                    bar.Style = FindResource("ToolBarVerticalStyle") as Style;
                }
                bar.PreviewMouseDown += new MouseButtonEventHandler(bar_MouseDown);
                _toolBarTray.ToolBars.Add(bar);
            }

        }

		/// <summary>
		/// Runs on every mouse button press over a bar, before the bar itself handles it. Only the
		/// tray's first bar is inspected to set the layout flags, whichever bar was pressed.
		/// </summary>
		private void bar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //容器中是否存在不可竖版的工具条

			this.canVerticalLayout = temcanVerticalLayout;

			// The first bar must be a ToolBarEx for any check to run; otherwise
			// hasCanReSizeControl keeps its value from the previous press.
			if (this._toolBarTray.ToolBars.Count > 0)
			{
				if (this._toolBarTray.ToolBars[0] as ICSharpCode.Core.Fluent.ToolBarEx is ICSharpCode.Core.Fluent.ToolBarEx)
				{
					//不允许竖向布局的工具条
					if (!(this._toolBarTray.ToolBars[0] as ICSharpCode.Core.Fluent.ToolBarEx).IsCanVerticalLayoutThisToolBar)
					{
						canVerticalLayout = false;
					}
					else
					{
						// The loop stops at the first ComboBox, Label, TextBlock or TextBox and
						// sets hasCanReSizeControl; every other item resets it to false. After the
						// loop it is therefore true only if such an item was found, and a bar with
						// no items leaves the earlier value.
						foreach (var item in (this._toolBarTray.ToolBars[0] as ICSharpCode.Core.Fluent.ToolBarEx).Items)
						{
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
							{
								hasCanReSizeControl = false;
							}
						}
					}

					// A first bar that allows vertical layout and holds none of those controls
					// re-enables the vertical commands.
					if (!hasCanReSizeControl && (this._toolBarTray.ToolBars[0] as ICSharpCode.Core.Fluent.ToolBarEx).IsCanVerticalLayoutThisToolBar)
						canVerticalLayout = true;
				}
			}

			// SelectBar is updated on any button, so a left press also retargets the menu
			// commands.
			if (sender is ToolBar)
				SelectBar = sender as ToolBar;
			
			// The menu is rebuilt on each right click. Top, bottom and horizontal float always
			// appear. Left, right and vertical float appear only when hasCanReSizeControl is false
			// and are enabled through canVerticalLayout.
			if (e.ChangedButton == MouseButton.Right)
            {
                
                m_Context.Items.Clear();

				m_Context.Items.Add(new MenuItem()
				{
					Header = "位于最上方",
					Command = new EngineBase.Services.DelegateCommand(ExecuteCommandTop, CanExecuteCommand)
				});

				m_Context.Items.Add(new MenuItem()
				{
					Header = "位于最下方",
					Command = new EngineBase.Services.DelegateCommand(ExecuteCommandBottom, CanExecuteCommand)
				});

				if (!hasCanReSizeControl)
				m_Context.Items.Add(new MenuItem()
				{
					Header = "位于左侧",
					Command = new EngineBase.Services.DelegateCommand(ExecuteCommandLeft, CanExecuteVerticalLayoutCommand)
				});

				if (!hasCanReSizeControl)
				m_Context.Items.Add(new MenuItem()
				{
					Header = "位于右侧",
					Command = new EngineBase.Services.DelegateCommand(ExecuteCommandRight, CanExecuteVerticalLayoutCommand)
				});

				m_Context.Items.Add(new Separator());

				m_Context.Items.Add(new MenuItem()
				{
					Header = "横向浮动工具条",
					Command = new EngineBase.Services.DelegateCommand(
						ExecuteCommandFloatHorizontal, CanExecuteCommand)
				});

				if (!hasCanReSizeControl)
				m_Context.Items.Add(new MenuItem()
				{
					Header = "纵向浮动工具条",
					Command =
						new EngineBase.Services.DelegateCommand(ExecuteCommandFloatVertical,
																	CanExecuteVerticalLayoutCommand)
				});

				// A close entry is added only when the pressed bar itself is a ToolBarEx flagged
				// IsCanRealClosedToolBar.
				if (sender is ICSharpCode.Core.Fluent.ToolBarEx && ((ICSharpCode.Core.Fluent.ToolBarEx)sender).IsCanRealClosedToolBar==true)
				{
					m_Context.Items.Add(new Separator());

					m_Context.Items.Add(new MenuItem()
					{
						Header = "关闭",
						Command =
							new EngineBase.Services.DelegateCommand(ExecuteCommandClose, CanExecuteCloseCommand)
					});
				}
                m_Context.IsOpen = true;
            } 
        }

		/// <summary>
		/// Rebuilds this window's merged resources for the theme, then pushes a Fluent theme path
		/// to every bar item implementing IStatusUpdate. Returns at once when DialogResult already
		/// holds a value.
		/// </summary>
		public void UpdateStyle(ThemeType theme)
        {
			if (DialogResult != null)
				return;

			// Everything below sits in a catch-all. Any exception, such as an unresolvable pack
			// URI, ends the update silently and skips the steps after it.
			try
			{
				// BeginInit and EndInit batch the dictionary changes, and clearing first keeps
				// repeated theme switches from stacking dictionaries. Each theme gets EngineBase's
				// Generic and Color dictionaries, then its own color dictionary and the matching
				// Fluent ones. Any theme other than Black, Blue and Sliver takes the Office2013
				// set.
				this.Resources.BeginInit();
				if (this.Resources.MergedDictionaries.Count > 0)
					this.Resources.MergedDictionaries.Clear();

				this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/EngineBase;Component/Themes/Generic.xaml") });

				this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/EngineBase;Component/Themes/Color.xaml") });

				switch (theme)
				{

					case ThemeType.Black:

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/EngineBase;Component/Themes/Colors/Black.xaml") });

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Black.xaml") });

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Generic.xaml") });
						break;
					case ThemeType.Blue:

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/EngineBase;Component/Themes/Colors/Blue.xaml") });

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Blue.xaml") });

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Generic.xaml") });

						break;
					case ThemeType.Sliver:

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/EngineBase;Component/Themes/Colors/Sliver.xaml") });

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2010/Silver.xaml") });

						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Generic.xaml") });
						break;
					default:
						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/EngineBase;Component/Themes/Colors/Generic.xaml") });
						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2013/Generic.xaml") });
						this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Fluent;component/Themes/Office2013/Generic.xaml") });
						break;
				}
				this.Resources.EndInit();

				// Items get the Office2013 path only for ThemeType.Generic; every other theme
				// passes the plain Fluent Generic path.
				string uri = "./Fluent;component/Themes/Generic.xaml";

				switch (theme)
				{
					default:
						uri = "./Fluent;component/Themes/Generic.xaml";
						break;
					case ThemeType.Generic:
						uri = "./Fluent;component/Themes/Office2013/Generic.xaml";
						break;
				}

				foreach (ToolBar item in _toolBarTray.ToolBars)
				{
					foreach (var btnItems in item.Items)
					{
						if (btnItems is ICSharpCode.Core.IStatusUpdate)
						{
							(btnItems as ICSharpCode.Core.IStatusUpdate).UpdateSyle(uri);
						}
					}
				}
				this.UpdateLayout();
			}
			catch
			{ 
			
			}
        }

		/// <summary>
		/// Owner reconciliation shared by all dock commands: a ToolBarEx with no owner adopts this
		/// window's owner, while one whose owner is a ToolContainer2 makes that owner this
		/// window's. The bar is then added at the top and this window leaves
		/// ToolContainer2.FloatBars. Close then fires FloatTooBar_Closing, which deals with any
		/// bars still in the tray.
		/// </summary>
		private void ExecuteCommandTop(object sender)
        { 
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else
                {
                    if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer2)
                        _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer2;
                }

                _dockOwner.Add(ContainerDock.Top, SelectBar, false);

                if (ToolContainer2.FloatBars.Contains(this))
                    ToolContainer2.FloatBars.Remove(this);

                Close();
            }  
        }

        /// <summary>
        /// Same steps as ExecuteCommandTop, with the bar docked at the left.
        /// </summary>
        private void ExecuteCommandLeft(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else
                {
                    if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer2)
                        _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer2;
                }

                _dockOwner.Add(ContainerDock.Left, SelectBar, false);

				if (ToolContainer2.FloatBars.Contains(this))
					ToolContainer2.FloatBars.Remove(this);

                Close();
            }
        }

		/// <summary>
		/// Same steps as ExecuteCommandTop, with the bar docked at the right.
		/// </summary>
		private void ExecuteCommandRight(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else
                {
                    if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer2)
                        _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer2;
                }

                _dockOwner.Add(ContainerDock.Right, SelectBar, false);

				if (ToolContainer2.FloatBars.Contains(this))
					ToolContainer2.FloatBars.Remove(this);

                Close();
            }
        }

		/// <summary>
		/// Same steps as ExecuteCommandTop, with the bar docked at the bottom.
		/// </summary>
		private void ExecuteCommandBottom(object sender)
        {
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else
                {
                    if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer2)
                        _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer2;
                }

                _dockOwner.Add(ContainerDock.Bottom, SelectBar, false);

				if (ToolContainer2.FloatBars.Contains(this))
					ToolContainer2.FloatBars.Remove(this);

                Close();
            }  
        }

		/// <summary>
		/// Same steps as ExecuteCommandTop, handing the bar to the owner as a horizontal floating
		/// bar.
		/// </summary>
		private void ExecuteCommandFloatHorizontal(object sender)
        { 
            if (SelectBar != null)
			{
				if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
					(SelectBar as ToolBarEx).DockOwner = _dockOwner;
				else
				{
					if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer2)
						_dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer2;
				}
				
				_dockOwner.Add(ContainerDock.FloatHorizontal, SelectBar, false);

				if (ToolContainer2.FloatBars.Contains(this))
					ToolContainer2.FloatBars.Remove(this);

				Close();
            }  
        }

		/// <summary>
		/// Same steps as ExecuteCommandTop, handing the bar to the owner as a vertical floating
		/// bar.
		/// </summary>
		private void ExecuteCommandFloatVertical(object sender)
        { 
            if (SelectBar != null)
            {
                if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
                    (SelectBar as ToolBarEx).DockOwner = _dockOwner;
                else
                {
                    if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer2)
                        _dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer2;
                }

                _dockOwner.Add(ContainerDock.FloatVertical, SelectBar, false);

				if (ToolContainer2.FloatBars.Contains(this))
					ToolContainer2.FloatBars.Remove(this);

                Close();
            }  
        }

		/// <summary>
		/// Same owner reconciliation as the dock commands, but the bar is removed from the owner
		/// instead of added before this window closes.
		/// </summary>
		private void ExecuteCommandClose(object sender)
		{
			if (SelectBar != null)
			{
				if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner == null)
					(SelectBar as ToolBarEx).DockOwner = _dockOwner;
				else
				{
					if (SelectBar is ToolBarEx && (SelectBar as ToolBarEx).DockOwner is ToolContainer2)
						_dockOwner = (SelectBar as ToolBarEx).DockOwner as ToolContainer2;
				}

				_dockOwner.Remove(SelectBar);
				if (ToolContainer2.FloatBars.Contains(this))
					ToolContainer2.FloatBars.Remove(this);
				
				Close();
			}  
		}

        /// <summary>
        /// Predicate for the top, bottom and horizontal-float commands, which are never disabled.
        /// </summary>
        private bool CanExecuteCommand(object sender)
        { 
            return true;
        }

		/// <summary>
		/// Predicate for the left, right and vertical-float commands, reflecting the check made on
		/// the last mouse press.
		/// </summary>
		private bool CanExecuteVerticalLayoutCommand(object sender)
		{
			return canVerticalLayout;
		}

        private bool CanExecuteCloseCommand(object sender)
        {
            return true;
        }

        /// <summary>
        /// Every bar in the tray is handled on close. A really closable ToolBarEx is
        /// marked closed, any other ToolBarEx goes back to its own Dock side, and a plain ToolBar
        /// is docked at the top.
        /// </summary>
        void FloatTooBar_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Handlers are unhooked from SelectBar and every tray bar first, so bars handed back
			// to an owner no longer open this window's menu.
			if (SelectBar != null)
				SelectBar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
			foreach (ToolBar bar in _toolBarTray.ToolBars)
				bar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
			// With an empty tray nothing more happens, not even removal from
			// ToolContainer2.FloatBars.
			if (_toolBarTray.ToolBars.Count > 0)
			{
				if (ToolContainer2.FloatBars.Contains(this))
					ToolContainer2.FloatBars.Remove(this);

				// The loop runs over a copy, so the tray's collection may change while bars are
				// handed to the owner.
				foreach (var theToolBar in _toolBarTray.ToolBars.ToList())


				if (theToolBar is ToolBarEx)
				{
					ICSharpCode.Core.Fluent.ToolBarEx tb = theToolBar as ICSharpCode.Core.Fluent.ToolBarEx;
					if (tb.IsCanRealClosedToolBar == true)
					{
						// While the application is still running, the saved customization entry
						// keyed by the bar's header is removed from the stored toolbar history;
						// during shutdown it is kept.
						if (ConfigService.IsAPPClosed == false)
							ConfigService.RemoveXmlInfoByKey(LoadHistoryToolBarService.TelsavelCustomizeToolbarInfoFullPath, tb.Header.ToString());

						tb.IsRealClosed = true;

						tb.OnToolBarExChanged(null);

						tb = null;
					}
					else 
					{
						tb.IsRealClosed = false;
						if (tb != null && tb.DockOwner == null)
							tb.DockOwner = _dockOwner;
						else
						{
							if (tb.DockOwner is ToolContainer2)
								_dockOwner = tb.DockOwner as ToolContainer2;
						}

						// The bar returns at its own Dock side, through whichever owner resulted
						// from the reconciliation above.
						_dockOwner.Add(tb.Dock, tb, false);
					}
				}
				else
					_dockOwner.Add(ContainerDock.Top, theToolBar, false);
			}
        }

	}
}
