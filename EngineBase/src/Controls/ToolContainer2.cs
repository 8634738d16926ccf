/*
 * Hosts dockable toolbars around a central area. Four ToolBarTray template parts hold toolbars on
 * each edge, and FloatTooBar2 windows hold toolbars that are detached. Add places a bar: it
 * resolves the target position, optionally from LoadHistoryToolBarService's saved positions, and
 * moves the bar there through AddToToobarTray or a new float window. It then records the placement
 * with that service and reapplies the theme. Each docked bar gets a PreviewMouseDown hook that
 * remembers it as SelectBar and, on a right press, builds a menu whose commands call Add or Remove
 * for that bar. UpdateText, UpdateStatus and UpdateStyle walk every tray and float window to push
 * refreshes into items that implement IStatusUpdate, and the template must be applied before Add,
 * Remove, ClearToolBars or ContainToolBar run, since they use the tray fields without null checks.
 */
using Fluent;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using EngineBase.Services;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Security;
using System.Windows.Automation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using Xceed.Wpf.AvalonDock;
using System.Linq;
using EngineBase.DragDrop;
using EngineBase.Util.LoadHistoryToolBar;
using ICSharpCode.Core.Fluent.Themes;
using System.Windows.Forms.Integration;
using EngineBase.Themes;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using Xceed.Wpf.AvalonDock.Layout;
using System.Windows.Media.Animation;
using MenuItem = System.Windows.Controls.MenuItem;

namespace EngineBase.Controls
{
    /// <summary>
    /// Declares the named parts the control template is expected to supply; OnApplyTemplate looks
    /// each one up by these names, and a part that is missing or of another type leaves its field
    /// null.
    /// </summary>
    [TemplatePart(Name = ToolContainer2.Part_TopLayerGrid, Type = typeof(Grid))]
    [TemplatePart(Name = ToolContainer2.Part_ToolBarsTop, Type = typeof(ToolBarTray))]
    [TemplatePart(Name = ToolContainer2.Part_ToolBarsLeft, Type = typeof(ToolBarTray))]
    [TemplatePart(Name = ToolContainer2.Part_ToolBarsRight, Type = typeof(ToolBarTray))]
    [TemplatePart(Name = ToolContainer2.Part_ToolBarsBottom, Type = typeof(ToolBarTray))]
    [TemplatePart(Name = ToolContainer2.Part_CenterHost, Type = typeof(Grid))]
    [TemplatePart(Name = ToolContainer2.Part_DockManager, Type = typeof(DockingManager))]
    public class ToolContainer2 : UserControl, IStatusUpdate, IAddToolBar,IStyleUpdate
    {
        #region Template parts

        /// <summary>
        /// Element names the control template must carry; both the TemplatePart attributes and
        /// OnApplyTemplate use these constants, so renaming one means the template has to use the
        /// new name as well.
        /// </summary>
        internal const string Part_TopLayerGrid = "Part_TopLayerGrid";
        internal const string Part_ToolBarsTop = "Part_ToolBarsTop";
        internal const string Part_ToolBarsLeft = "Part_ToolBarsLeft";
        internal const string Part_ToolBarsRight = "Part_ToolBarsRight";
        internal const string Part_ToolBarsBottom = "Part_ToolBarsBottom";
        internal const string Part_CenterHost = "Part_CenterHost";
        internal const string Part_DockManager = "Part_DockManager";

        /// <summary>
        /// Filled by OnApplyTemplate and null until then. The four tray fields are the docking
        /// edges Add targets, _CenterHost holds the central content, and _DockManager is exposed
        /// through DockManager.
        /// </summary>
        protected Grid _TopLayerGrid = null;
        protected Grid _CenterHost = null;
        protected DockingManager _DockManager = null;
        protected ToolBarTray _ToolBarsTop = null;
        protected ToolBarTray _ToolBarsLeft = null;
        protected ToolBarTray _ToolBarsRight = null;
        protected ToolBarTray _ToolBarsBottom = null;

        #endregion

        public ToolContainer2()
        {
        }

        /// <summary>
        /// Overrides DefaultStyleKey with this type, so WPF looks for a style keyed by
        /// ToolContainer2 instead of using UserControl's; the template with the named parts has to
        /// come from that style.
        /// </summary>
        static ToolContainer2()
        {
            Type type = typeof(ToolContainer2);            
            DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
        }

        #region Overrides

        /// <summary>
        /// Caches the template parts. This runs every time a template is applied, so the fields
        /// follow the current template, and the as casts yield null instead of throwing for absent
        /// or mistyped parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _TopLayerGrid = this.GetTemplateChild(Part_TopLayerGrid) as Grid;
            _CenterHost = this.GetTemplateChild(Part_CenterHost) as Grid;
            _DockManager = this.GetTemplateChild(Part_DockManager) as DockingManager;
            _ToolBarsTop = this.GetTemplateChild(Part_ToolBarsTop) as ToolBarTray;
            _ToolBarsLeft = this.GetTemplateChild(Part_ToolBarsLeft) as ToolBarTray;
            _ToolBarsRight = this.GetTemplateChild(Part_ToolBarsRight) as ToolBarTray;
            _ToolBarsBottom = this.GetTemplateChild(Part_ToolBarsBottom) as ToolBarTray;
        }

        #endregion

        #region 功能实现

        /// <summary>
        /// Places bar on the given edge or in a new floating window, then records the placement.
        /// When loadHistoryDockInfo is true and the bar is a ToolBarEx whose Name is a key in
        /// SystemToolbarDockInfos, the saved position replaces dock. For example, a bar saved as
        /// Right goes to the right tray even if Top was requested, and Right is what gets saved
        /// again at the end.
        /// </summary>
        public void Add(ContainerDock dock, ToolBar bar,bool loadHistoryDockInfo=false)
        {
           
            if (bar is ToolBarEx && loadHistoryDockInfo)
            {
                // Checking the key first keeps the dictionary indexer from running for a name that
                // was never saved.
                if (LoadHistoryToolBarService.SystemToolbarDockInfos.Keys.Contains(bar.Name))
                {
                    dock = LoadHistoryToolBarService.SystemToolbarDockInfos[bar.Name];
                }
            }

            // A ContainerDock value with no case here leaves the bar where it is, but it is still
            // recorded and the style is still reapplied below.
            switch (dock)
            {
                case ContainerDock.Top:               
                    AddToToobarTray(_ToolBarsTop, bar);
                    break;
                case ContainerDock.Left:
                    AddToToobarTray(_ToolBarsLeft, bar);
                    break;
                case ContainerDock.Right:
                    AddToToobarTray(_ToolBarsRight, bar);
                    break;
                case ContainerDock.Bottom:
                    AddToToobarTray(_ToolBarsBottom, bar);
                    break;
                // The bar is first detached from wherever it sits, including another float window,
                // so AddFloatToolBar receives a bar with no tray parent.
                case ContainerDock.FloatVertical:
                    Remove(bar);
                    FloatTooBar2 floatToolBar = new FloatTooBar2();
                    floatToolBar.FloatToolBarOrientation = Orientation.Vertical;
                    floatToolBar.AddFloatToolBar(bar);
                    floatToolBar.ResizeAll();
                    // The window stays out of the taskbar and above other windows.
                    floatToolBar.ShowInTaskbar = false;
                    floatToolBar.Topmost = true;         
                    
                    // The bar's own text is refreshed first when it implements IStatusUpdate, and
                    // then the header's string becomes the window title. Without a header the
                    // title is left unset.
                    if (bar.Header != null)
                    {
                      
                        if (bar is IStatusUpdate)
                        {
                            ((IStatusUpdate)bar).UpdateText();
                        }

                        floatToolBar.Title = bar.Header.ToString();
                    }
                    
                    // Membership uses List.Contains and so FloatTooBar2's Equals. A window not
                    // found is added to the shared list and shown; on a match the stored window is
                    // shown and the new local reference is dropped.
                    if (!FloatBars.Contains(floatToolBar))
                    {
                        FloatBars.Add(floatToolBar);
                        floatToolBar.Show();
                    }
                    else
                    {
                        FloatBars[FloatBars.IndexOf(floatToolBar)].Show();
                        floatToolBar = null;                                              
                    }
                    break;
                // Same sequence as FloatVertical, but with horizontal orientation.
                case ContainerDock.FloatHorizontal:
                    Remove(bar);  
                    FloatTooBar2 floatToolBarH = new FloatTooBar2();
                    floatToolBarH.FloatToolBarOrientation = Orientation.Horizontal;
                    floatToolBarH.AddFloatToolBar(bar);                    
                    floatToolBarH.ResizeAll();
                    floatToolBarH.ShowInTaskbar = false;
                    floatToolBarH.Topmost = true;

                    if (bar.Header != null)
                    {
                        if (bar is IStatusUpdate)
                        {
                            ((IStatusUpdate)bar).UpdateText();
                        }

                        floatToolBarH.Title = bar.Header.ToString();
                    }
                    
                    if (!FloatBars.Contains(floatToolBarH))
                    {
                        FloatBars.Add(floatToolBarH);                        
                        floatToolBarH.Show();
                    }
                    else
                    {
                       
                        FloatBars[FloatBars.IndexOf(floatToolBarH)].Show();                        
                        floatToolBarH = null;  
                        
                    }
                    break;
                                   
            }

            // ToolBarEx bars flagged IsCanSave are also recorded as created toolbars. Every bar,
            // ToolBarEx or not, is recorded as a system toolbar with the dock value actually used.
            if(bar is ToolBarEx)
            {
                if (((ToolBarEx)bar).IsCanSave)
                {
                    LoadHistoryToolBarService.SaveCreatedToolbarInfo(bar, dock);
                }
            }

            LoadHistoryToolBarService.SaveSystemToolbarInfo(bar, dock);

            // Reapplies the configured theme to everything hosted, including the bar just placed.
            UpdateStyle(ConfigService.SystemTheme);
        }

        /// <summary>
        /// Detaches bar and forgets its saved placement. If the bar's visual parent is a
        /// ToolBarTray, only that tray is touched, and a float window enclosing it is closed. A bar
        /// whose parent is some other element is left alone. With no visual parent, every edge tray
        /// and every float window is searched instead.
        /// </summary>
        public  void Remove(ToolBar bar)
        {
            if (bar == null) return;

            DependencyObject dpo = VisualTreeHelper.GetParent(bar);
            if (dpo is ToolBarTray)
            {
                if (((ToolBarTray)dpo).ToolBars.Contains(bar))
                {
                    // The info removed is the element at the index of bar, which is the same
                    // element Contains just matched.
                    LoadHistoryToolBarService.RemoveToolbarInfo(((ToolBarTray)dpo).ToolBars[((ToolBarTray)dpo).ToolBars.IndexOf(bar)]);
                    ((ToolBarTray)dpo).ToolBars.Remove(bar);
                    FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                    if (floatForm != null)
                    {
                        floatForm.Close();
                    }
                }
            }
            else if (dpo == null)
            {
                // Fallback search over the edge trays, one after the other. Each tray first gets
                // an exact-instance check, then a scan for a bar whose Header is the same object
                // reference (== on object). Two null headers compare equal there, so a header-less
                // bar also matches the first header-less bar in the tray.
                if (_ToolBarsTop.ToolBars.Contains(bar))
                {
                    LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsTop.ToolBars[_ToolBarsTop.ToolBars.IndexOf(bar)]);
                    _ToolBarsTop.ToolBars.Remove(bar);
                    FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                    if (floatForm != null)
                    {
                        floatForm.Close();
                    }
                }

                // The loop breaks right after removing, so the foreach never continues over the
                // collection it just changed.
                foreach (ToolBar temToolBar in _ToolBarsTop.ToolBars)
                {
                    if (temToolBar.Header == bar.Header)
                    {
                        // Saved info is removed under the argument bar, while the element that
                        // leaves the tray is temToolBar.
                        LoadHistoryToolBarService.RemoveToolbarInfo(bar);
                        _ToolBarsTop.ToolBars.Remove(temToolBar);
                        FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                        if (floatForm != null)
                        {
                            floatForm.Close();
                        }
                        break;
                    }
                }

                if (_ToolBarsLeft.ToolBars.Contains(bar))
                {
                    LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsLeft.ToolBars[_ToolBarsLeft.ToolBars.IndexOf(bar)]);
                    _ToolBarsLeft.ToolBars.Remove(bar);
                    FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                    if (floatForm != null)
                    {
                        floatForm.Close();
                    }
                }

                foreach (ToolBar temToolBar in _ToolBarsLeft.ToolBars)
                {
                    if (temToolBar.Header == bar.Header)
                    {
                        LoadHistoryToolBarService.RemoveToolbarInfo(bar);
                        _ToolBarsLeft.ToolBars.Remove(temToolBar);
                        FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                        if (floatForm != null)
                        {
                            floatForm.Close();
                        }
                        break;
                    }
                }

                if (_ToolBarsRight.ToolBars.Contains(bar))
                {
                    LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsRight.ToolBars[_ToolBarsRight.ToolBars.IndexOf(bar)]);
                    _ToolBarsRight.ToolBars.Remove(bar);
                    FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                    if (floatForm != null)
                    {
                        floatForm.Close();
                    }
                }

                foreach (ToolBar temToolBar in _ToolBarsRight.ToolBars)
                {
                    if (temToolBar.Header == bar.Header)
                    {
                        LoadHistoryToolBarService.RemoveToolbarInfo(bar);
                        _ToolBarsRight.ToolBars.Remove(temToolBar);
                        FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                        if (floatForm != null)
                        {
                            floatForm.Close();
                        }
                        break;
                    }
                }

                if (_ToolBarsBottom.ToolBars.Contains(bar))
                {
                    LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsBottom.ToolBars[_ToolBarsBottom.ToolBars.IndexOf(bar)]);
                    _ToolBarsBottom.ToolBars.Remove(bar);
                    FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                    if (floatForm != null)
                    {
                        floatForm.Close();
                    }
                }

                foreach (ToolBar temToolBar in _ToolBarsBottom.ToolBars)
                {
                    if (temToolBar.Header == bar.Header)
                    {
                        LoadHistoryToolBarService.RemoveToolbarInfo(bar);
                        _ToolBarsBottom.ToolBars.Remove(temToolBar);
                        FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                        if (floatForm != null)
                        {
                            floatForm.Close();
                        }
                        break;
                    }
                }

                // Float windows compare headers as strings and require both to be non-null. An
                // exact match closes that window and the outer break ends the search. After a
                // header match the inner break ends only the header loop, so the scan goes on to
                // later windows.
                foreach (FloatTooBar2 tempBar in FloatBars)
                {
                    if (tempBar.FloatToolBarTray.ToolBars.Contains(bar))
                    {
                        LoadHistoryToolBarService.RemoveToolbarInfo(tempBar.FloatToolBarTray.ToolBars[tempBar.FloatToolBarTray.ToolBars.IndexOf(bar)]);
                        tempBar.FloatToolBarTray.ToolBars.Remove(bar);
                        tempBar.Close();
                        break;
                    }
                    else
                    {
                        foreach (ToolBar temToolBar in tempBar.FloatToolBarTray.ToolBars)
                        {
                            if (temToolBar.Header != null && bar.Header != null && temToolBar.Header.ToString() == bar.Header.ToString())
                            {
                                LoadHistoryToolBarService.RemoveToolbarInfo(bar);
                                tempBar.FloatToolBarTray.ToolBars.Remove(temToolBar);
                                tempBar.Close();
                                break;
                            }
                        }
                    }                 
 
                }

            }
        }

        /// <summary>
        /// Empties all four edge trays and closes every float window, dropping the saved placement
        /// for each docked bar removed. Indexes run from Count-1 down to 0 so each removal shifts
        /// only elements already visited; with three bars it removes index 2, then 1, then 0.
        /// </summary>
        public void ClearToolBars()
        {           
            for (int i = _ToolBarsTop.ToolBars.Count - 1; i > -1; i--)
            {                
                LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsTop.ToolBars[i]);
                _ToolBarsTop.ToolBars.Remove(_ToolBarsTop.ToolBars[i]);
            }

            for (int i = _ToolBarsLeft.ToolBars.Count - 1; i > -1; i--)
            {               
                LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsLeft.ToolBars[i]);
                _ToolBarsLeft.ToolBars.Remove(_ToolBarsLeft.ToolBars[i]);
            }

            for (int i = _ToolBarsRight.ToolBars.Count - 1; i > -1; i--)
            {
                LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsRight.ToolBars[i]);
                _ToolBarsRight.ToolBars.Remove(_ToolBarsRight.ToolBars[i]);
            }

            for (int i = _ToolBarsBottom.ToolBars.Count - 1; i > -1; i--)
            {
                LoadHistoryToolBarService.RemoveToolbarInfo(_ToolBarsBottom.ToolBars[i]);
                _ToolBarsBottom.ToolBars.Remove(_ToolBarsBottom.ToolBars[i]);
            }

            // Float windows are closed from the end. This method does not itself remove them from
            // FloatBars, and the backwards order keeps indexes valid if closing does.
            for (int i = FloatBars.Count-1; i > -1; i--)
            {
                FloatBars[i].Close();
            }
        }

        /// <summary>
        /// Reports whether bar is hosted, using the same lookup as Remove but changing nothing. A
        /// tray parent decides directly, and a parent of any other kind yields false. With no
        /// parent, each edge tray is checked for the instance or a same-reference Header (null
        /// equals null), then each float window for the instance or an equal non-null header
        /// string.
        /// </summary>
        public bool ContainToolBar(ToolBar bar)
        {
            if (bar == null) return false;

            DependencyObject dpo = VisualTreeHelper.GetParent(bar);
            if (dpo is ToolBarTray)
            {
                if (((ToolBarTray)dpo).ToolBars.Contains(bar))
                {
                    return true;                    
                }
            }
            else if (dpo == null)
            {
                if (_ToolBarsTop.ToolBars.Contains(bar))
                {
                   return true;                 
                }
                else
                {
                    foreach (ToolBar temToolBar in _ToolBarsTop.ToolBars)
                    {
                        if (temToolBar.Header == bar.Header)
                        {
                           return true;
                        }
                    }

                }
                if (_ToolBarsLeft.ToolBars.Contains(bar))
                {
                   return true;                   
                }
                else
                {
                    foreach (ToolBar temToolBar in _ToolBarsLeft.ToolBars)
                    {
                        if (temToolBar.Header == bar.Header)
                        {
                           return true;
                        }
                    }
                }
                if (_ToolBarsRight.ToolBars.Contains(bar))
                {
                   return true;                    
                }
                else
                {
                    foreach (ToolBar temToolBar in _ToolBarsRight.ToolBars)
                    {
                        if (temToolBar.Header == bar.Header)
                        {
                            return true;
                        }
                    }

                }
                if (_ToolBarsBottom.ToolBars.Contains(bar))
                {
                    return true;                   
                }
                else
                {
                    foreach (ToolBar temToolBar in _ToolBarsBottom.ToolBars)
                    {
                        if (temToolBar.Header == bar.Header)
                        {
                          return true;
                        }
                    }

                }

                foreach (FloatTooBar2 tempBar in FloatBars)
                {
                    if (tempBar.FloatToolBarTray.ToolBars.Contains(bar))
                    {
                        return true;
                    }
                    else
                    {
                        foreach (ToolBar temToolBar in tempBar.FloatToolBarTray.ToolBars)
                        {
                            if (temToolBar.Header != null && bar.Header != null && temToolBar.Header.ToString() == bar.Header.ToString())
                            {
                               return true;
                            }
                        }
                    }
                }

                return false;
            }

            return false;
        }
       

        #endregion

        #region Private Functions        

        /// <summary>
        /// One menu shared by all bars of this container; bar_MouseDown clears and refills it on
        /// every right press, so entries never pile up.
        /// </summary>
        protected ContextMenu m_Context = new ContextMenu();

        /// <summary>
        /// Moves bar into tray. If the bar currently sits in a tray, it is taken out, its saved
        /// info is removed, its mouse hook is detached, and a float window around that tray is
        /// closed, with any exception from Close swallowed. The hook is reattached when the bar
        /// joins the target, so a move from Top to Left ends with exactly one handler. A bar whose
        /// old tray is the target is removed and re-added, so it ends up last in that tray.
        /// </summary>
        private void AddToToobarTray(ToolBarTray tray, ToolBar bar)
        {
            DependencyObject dpo = VisualTreeHelper.GetParent(bar);
            if (dpo is ToolBarTray)
            {
                if (((ToolBarTray)dpo).ToolBars.Contains(bar))
                {
                    if (bar is ToolBarEx)
                        LoadHistoryToolBarService.RemoveToolbarInfo((ToolBarEx)bar); 
                    ((ToolBarTray)dpo).ToolBars.Remove(bar);
                    bar.PreviewMouseDown -= new MouseButtonEventHandler(bar_MouseDown);
                    FloatTooBar2 floatForm = dpo.FindVisualParent<FloatTooBar2>();
                    if (floatForm != null)
                    {
                        try { floatForm.Close(); }
                        catch { }
                    }
                }
            }
            
            // A bar with no visual parent that is already in the target is left untouched, and no
            // second handler is added.
            if (!tray.ToolBars.Contains(bar))
            {
                bar.PreviewMouseDown += new MouseButtonEventHandler(bar_MouseDown);
                tray.ToolBars.Add(bar);
            }
           
        }

        /// <summary>
        /// Context-menu handlers: each one re-docks SelectBar, the bar last pressed, through Add
        /// with the matching edge or float mode and without the history lookup.
        /// </summary>
        private void ExecuteCommandTop(object sender)
        {
            if (SelectBar != null) Add(ContainerDock.Top, SelectBar);
        }

        private void ExecuteCommandLeft(object sender)
        {
            if (SelectBar != null) Add(ContainerDock.Left, SelectBar);
        }

        private void ExecuteCommandRight(object sender)
        {
            if (SelectBar != null) Add(ContainerDock.Right, SelectBar);
        }

        private void ExecuteCommandBottom(object sender)
        {
            if (SelectBar != null) Add(ContainerDock.Bottom, SelectBar);
        }

        private void ExecuteCommandFloatHorizontal(object sender)
        {
            if (SelectBar != null) Add(ContainerDock.FloatHorizontal, SelectBar);
        }

        private void ExecuteCommandFloatVertical(object sender)
        {
            if (SelectBar != null) Add(ContainerDock.FloatVertical, SelectBar);
        }

        /// <summary>
        /// Clears SelectBar after removing it, so later menu commands do nothing until another bar
        /// is pressed.
        /// </summary>
        private void ExecuteCommandClose(object sender)
        {
            if (SelectBar != null)
            {
                Remove(SelectBar);
                SelectBar = null;
            }
        }

        /// <summary>
        /// Availability for entries that never depend on the bar's contents: top, bottom and
        /// horizontal float.
        /// </summary>
        private bool CanExecuteCommand(object sender)
        {
            return true;
        }

        /// <summary>
        /// Set by bar_MouseDown before the menu opens and read by CanExecuteVerticalLayoutCommand,
        /// so the left, right and vertical-float entries are disabled when the pressed bar cannot
        /// be laid out vertically.
        /// </summary>
        bool canVerticalLayout = true;

        private bool CanExecuteVerticalLayoutCommand(object sender)
        {
            return canVerticalLayout;
        }

        /// <summary>
        /// Always enabled; whether the close entry exists at all is decided in bar_MouseDown.
        /// </summary>
        private bool CanExecuteCloseCommand(object sender)
        {
            return true;
        }

        #endregion

        #region 实现接口

        /// <summary>
        /// Asks every IStatusUpdate item on the docked bars to refresh its text. For float windows
        /// the bar itself is refreshed too, and the window title is reset from the first bar's
        /// Header. Null trays (template not applied) and empty trays are skipped.
        /// </summary>
        public void UpdateText()
        {
            if (_ToolBarsTop != null && _ToolBarsTop.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsTop.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                           
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateText();
                    }
                }

            }
            if (_ToolBarsLeft != null && _ToolBarsLeft.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsLeft.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                       
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateText();
                    }
                }
            }
            if (_ToolBarsRight != null && _ToolBarsRight.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsRight.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateText();
                    }
                }

            }
            if (_ToolBarsBottom != null && _ToolBarsBottom.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsBottom.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateText();
                    }
                }
 

            }

            foreach (FloatTooBar2 fmtoolbar in FloatBars)
            {
                if (fmtoolbar.FloatToolBarTray != null)
                {
                    foreach (ToolBar bar in fmtoolbar.FloatToolBarTray.ToolBars)
                    {
                        if (bar is IStatusUpdate)
                            (bar as IStatusUpdate).UpdateText();
                        foreach (object ob in bar.Items)
                        {                           
                            if (ob is IStatusUpdate)
                                (ob as IStatusUpdate).UpdateText();
                        }

                        // Runs once per bar in the window but always reads bar 0, so the title
                        // follows only the first bar.
                        if (fmtoolbar.FloatToolBarTray.ToolBars.Count > 0 && fmtoolbar.FloatToolBarTray.ToolBars[0].Header != null)
                            fmtoolbar.Title = fmtoolbar.FloatToolBarTray.ToolBars[0].Header.ToString();
                    }
                }
            }

            // Forces a synchronous layout pass, so size changes caused by new text take effect
            // before returning.
            this.UpdateLayout();
        }

        /// <summary>
        /// Pushes force to every IStatusUpdate item, then sets each bar's visibility from its
        /// items: a bar shows only when at least one item is Visible. Items Visible and Collapsed
        /// give a visible bar, while an empty bar or one whose items are all Collapsed or Hidden is
        /// collapsed. Items are enumerated as UIElement, so a non-UIElement item makes the cast
        /// throw.
        /// </summary>
        public void UpdateStatus(ForceSetControlStatusType force)
        {
            if (_ToolBarsTop != null && _ToolBarsTop.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsTop.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                       
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateStatus(force);
                    }
                }

                // Runs after all items of the tray are updated, so visibility reflects their new
                // state. Each bar is set Collapsed first and switched to Visible on the first
                // visible item.
                foreach (ToolBar temBar in _ToolBarsTop.ToolBars)
                {
                    if (temBar.Items.Count < 1)
                    {
                        temBar.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        temBar.Visibility = Visibility.Collapsed;
                        foreach (UIElement ctrol in temBar.Items)
                        {
                            if (ctrol.Visibility == Visibility.Visible)
                            {
                                temBar.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            if (_ToolBarsLeft != null && _ToolBarsLeft.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsLeft.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateStatus(force);
                    }
                }

                foreach (ToolBar temBar in _ToolBarsLeft.ToolBars)
                {
                    if (temBar.Items.Count < 1)
                    {
                        temBar.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        temBar.Visibility = Visibility.Collapsed;
                        foreach (UIElement ctrol in temBar.Items)
                        {
                            if (ctrol.Visibility == Visibility.Visible)
                            {
                                temBar.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            if (_ToolBarsRight != null && _ToolBarsRight.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsRight.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateStatus(force);
                    }
                }

                foreach (ToolBar temBar in _ToolBarsRight.ToolBars)
                {
                    if (temBar.Items.Count < 1)
                    {
                        temBar.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        temBar.Visibility = Visibility.Collapsed;
                        foreach (UIElement ctrol in temBar.Items)
                        {
                            if (ctrol.Visibility == Visibility.Visible)
                            {
                                temBar.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            if (_ToolBarsBottom != null && _ToolBarsBottom.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsBottom.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateStatus(force);
                    }
                }

                foreach (ToolBar temBar in _ToolBarsBottom.ToolBars)
                {
                    if (temBar.Items.Count < 1)
                    {
                        temBar.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        temBar.Visibility = Visibility.Collapsed;
                        foreach (UIElement ctrol in temBar.Items)
                        {
                            if (ctrol.Visibility == Visibility.Visible)
                            {
                                temBar.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }

            }

            // Float windows are made Visible whenever they hold at least one bar, even if every
            // bar inside ends up collapsed; null items are skipped in this check.
            foreach (FloatTooBar2 fmtoolbar in FloatBars)
            {
                if (fmtoolbar.FloatToolBarTray != null)
                {
                    foreach (ToolBar bar in fmtoolbar.FloatToolBarTray.ToolBars)
                    {
                        foreach (object ob in bar.Items)
                        {                            
                            if (ob is IStatusUpdate)
                                (ob as IStatusUpdate).UpdateStatus(force);
                        }
                    }

                    foreach (ToolBar temBar in fmtoolbar.FloatToolBarTray.ToolBars)
                    {
                        
                        fmtoolbar.Visibility = Visibility.Visible;  
                        if (temBar.Items.Count < 1)
                        {
                            temBar.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            temBar.Visibility = Visibility.Collapsed;
                            foreach (UIElement ctrol in temBar.Items)
                            {
                                if (ctrol != null && ctrol.Visibility == Visibility.Visible)
                                {
                                    temBar.Visibility = Visibility.Visible;
                                    break;
                                }
                            }
                        }

                        
                    }
                }
            }

            this.UpdateLayout();
        }        

        /// <summary>
        /// Maps theme to a Fluent resource URI. ThemeType.Generic selects the Office2013
        /// Generic.xaml, and any other value selects the base Generic.xaml. That string goes to
        /// each IStatusUpdate item on the docked bars through UpdateSyle, while float windows
        /// receive the ThemeType itself through IStyleUpdate.
        /// </summary>
        public void UpdateStyle(ThemeType theme)
        {
            string uri = "./Fluent;component/Themes/Generic.xaml";
            switch (theme)
            {
                case ThemeType.Generic:
                    uri = "./Fluent;component/Themes/Office2013/Generic.xaml";
                    break;
                default:
                    uri = "./Fluent;component/Themes/Generic.xaml";
                    break;
            }


            if (_ToolBarsTop != null && _ToolBarsTop.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsTop.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                       
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateSyle(uri);
                    }
                }
            }
            if (_ToolBarsLeft != null && _ToolBarsLeft.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsLeft.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateSyle(uri);
                    }
                }
            }
            if (_ToolBarsRight != null && _ToolBarsRight.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsRight.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateSyle(uri);
                    }
                }

            }
            if (_ToolBarsBottom != null && _ToolBarsBottom.ToolBars.Count > 0)
            {
                foreach (ToolBar bar in _ToolBarsBottom.ToolBars)
                {
                    foreach (object ob in bar.Items)
                    {                        
                        if (ob is IStatusUpdate)
                            (ob as IStatusUpdate).UpdateSyle(uri);
                    }
                }
 

            }

            foreach (FloatTooBar2 fmtoolbar in FloatBars)
            {
                // The cast requires FloatTooBar2 to implement IStyleUpdate; if it does not, an
                // InvalidCastException is thrown.
                if (fmtoolbar != null)
                    ((IStyleUpdate)fmtoolbar).UpdateStyle(theme);
            }

            this.UpdateLayout();
        }

        public void UpdateSyle(string StyleStr)
        {
               
        }

        #endregion

        /// <summary>
        /// Static, so every ToolContainer2 instance shares one list of float windows. Remove,
        /// ContainToolBar and the Update methods of one container therefore also reach windows
        /// created through another.
        /// </summary>
        public static List<FloatTooBar2> FloatBars = new List<FloatTooBar2>();

        /// <summary>
        /// The toolbar last pressed; bar_MouseDown sets it and the context-menu commands act on it.
        /// </summary>
        protected ToolBar SelectBar;       
        
        /// <summary>
        /// Carries the vertical-layout answer over from an earlier press; each press starts
        /// canVerticalLayout from this value.
        /// </summary>
        bool temcanVerticalLayout = true;
        /// <summary>
        /// True when the pressed bar's items include a ComboBox, Label, TextBlock or TextBox, and
        /// such bars get no left, right or vertical-float entries. It is not reset for bars that
        /// disallow vertical layout, for non-ToolBarEx bars, or for empty bars, so in those cases
        /// it keeps the value from an earlier press.
        /// </summary>
        bool hasCanReSizeControl = false;

        /// <summary>
        /// Hooked to PreviewMouseDown by AddToToobarTray, so it runs for any mouse button on a
        /// docked bar before the bar's items see the press. It records the bar and works out the
        /// layout flags, and on a right press it rebuilds and opens m_Context.
        /// </summary>
        private void bar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            canVerticalLayout = temcanVerticalLayout;            
            if (sender is ToolBar) SelectBar = sender as ToolBar;            
            
            if (SelectBar is ToolBarEx)
            {
                if (!((ToolBarEx)SelectBar).IsCanVerticalLayoutThisToolBar)
                {
                    canVerticalLayout = false;
                }
                else
                {
                    // Items are scanned in order. For Button then TextBox, the Button sets
                    // hasCanReSizeControl false, and the TextBox sets it true and ends the scan.
                    // With only buttons it ends false.
                    foreach (object obj in ((ToolBarEx)SelectBar).Items)
                    {
                        if (obj is ComboBox || obj is System.Windows.Controls.Label || obj is TextBlock || obj is TextBox)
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
            
                // A bar that allows vertical layout and has no text or combo controls is always
                // offered vertical layout, overriding a false carried over from earlier.
                if (!hasCanReSizeControl && ((ToolBarEx)SelectBar).IsCanVerticalLayoutThisToolBar) canVerticalLayout = true;
            }

            // Only a right press opens the menu; other buttons just update SelectBar and the
            // flags.
            if (e.ChangedButton == MouseButton.Right)
            {                
                m_Context.Items.Clear();
                m_Context.Items.Add(new MenuItem() { Header = "位于最上方", Command = new DelegateCommand(ExecuteCommandTop, CanExecuteCommand) });
                m_Context.Items.Add(new MenuItem() { Header = "位于最下方", Command = new DelegateCommand(ExecuteCommandBottom, CanExecuteCommand) });
                // These entries are omitted entirely for bars with text or combo controls; when
                // present they are still gated by CanExecuteVerticalLayoutCommand.
                if (!hasCanReSizeControl)  m_Context.Items.Add(new MenuItem() { Header = "位于左侧", Command = new DelegateCommand(ExecuteCommandLeft, CanExecuteVerticalLayoutCommand) });
                if (!hasCanReSizeControl)  m_Context.Items.Add(new MenuItem() { Header = "位于右侧", Command = new DelegateCommand(ExecuteCommandRight, CanExecuteVerticalLayoutCommand) });
                m_Context.Items.Add(new System.Windows.Controls.Separator());
                m_Context.Items.Add(new MenuItem() { Header = "横向浮动工具条", Command = new DelegateCommand(ExecuteCommandFloatHorizontal, CanExecuteCommand) });
                if (!hasCanReSizeControl)  m_Context.Items.Add(new MenuItem() { Header = "纵向浮动工具条", Command = new DelegateCommand(ExecuteCommandFloatVertical, CanExecuteVerticalLayoutCommand) });

                // The close entry appears only for a ToolBarEx that sets IsCanRealClosedToolBar.
                if (sender is ToolBarEx && ((ToolBarEx)sender).IsCanRealClosedToolBar)
                {
                    m_Context.Items.Add(new System.Windows.Controls.Separator());
                    m_Context.Items.Add(new MenuItem() { Header = "关闭", Command = new DelegateCommand(ExecuteCommandClose, CanExecuteCloseCommand) });
                }

                // The menu is opened by setting IsOpen; it is not assigned to the bar's
                // ContextMenu property here.
                m_Context.IsOpen = true;
            }

        }
        /// <summary>
        /// Routed-command handlers: CanExecute always answers true. Each Executed handler passes
        /// this container and the event's Source to DockCommands2 when that source is a ToolBar,
        /// and ignores any other source.
        /// </summary>
        private void OnCanDock(object target, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void OnDockTop(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar) DockCommands2.DockTop(this, e.Source as ToolBar);
        }

        private void OnDockLeft(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar) DockCommands2.DockLeft(this, e.Source as ToolBar);
        }

        private void OnDockRight(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar) DockCommands2.DockRight(this, e.Source as ToolBar);
        }

        private void OnDockBottom(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar) DockCommands2.DockBottom(this, e.Source as ToolBar);
        }

        private void OnDockFloat(object target, ExecutedRoutedEventArgs e)
        {
            if (e.Source is ToolBar) DockCommands2.DockFloat(this, e.Source as ToolBar);
        }

        /// <summary>
        /// Returns the template's docking manager; it is null before the template is applied and
        /// after AddChildToCenterHost clears the center content.
        /// </summary>
        public DockingManager DockManager
        {
            get
            {
                return _DockManager;
            }
        }
        #region ICSharpCode.Core.Fluent
        /// <summary>
        /// 添加子控件到此容器的中间层
        /// </summary>
        /// <param name="element"></param>
        /// <param name="clearOldChildren"></param>
        public void AddChildToCenterHost(UIElement element, bool clearOldChildren = true)
        {
            // With clearOldChildren, every existing child is removed, the cached _DockManager is
            // dropped so DockManager returns null, and element goes into row 0. Otherwise element
            // is appended in row 1 beside the existing content. The else branch is also taken when
            // _CenterHost is null, so callers need the template applied first.
            if (clearOldChildren && _CenterHost != null)
            {
                _CenterHost.Children.Clear();
                _DockManager = null;
                _CenterHost.Children.Add(element);
                Grid.SetRow(element, 0);
            }
            else
            {
                _CenterHost.Children.Add(element);
                Grid.SetRow(element, 1);
            }
        }
        #endregion
    }
}
