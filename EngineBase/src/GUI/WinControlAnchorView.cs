/*
 * Base class for a dockable AvalonDock pane that hosts WinForms content and implements the
 * workbench view interfaces. The constructor takes the docking manager from the main window that
 * matches the application style, listens for active-content changes so it can raise Actived when
 * this pane is activated, and creates the WindowsFormsHost. Subclasses override
 * InitializeWinControl to supply content. Setting the host's Child makes the host the pane's
 * content. VerifyClose returns true, so closing is never cancelled. Dispose releases the hosted
 * child and the host.
 */
using System;
using Xceed.Wpf.AvalonDock;
using System.Windows.Forms.Integration;
using Xceed.Wpf.AvalonDock.Layout;
using ICSharpCode.Core;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Media;
using FocusManager = System.Windows.Input.FocusManager;
using IServiceProvider = System.IServiceProvider;

namespace EngineBase.GUI
{
    public class WinControlAnchorView : LayoutAnchorable, IViewContent, IDisposable, IServiceProvider, IAnchorView, EngineBase.View.IAutoHide
    {
        protected FileName _primaryfileName = null;
        protected string _titileName = "未命名";
        protected FluentWorkbench m_FluentWorkBench;
        protected WpfWorkbench m_WpfWorkBench;
        protected Xceed.Wpf.AvalonDock.DockingManager m_dockingManager;

        protected WindowsFormsHost m_winFormHost;
        protected ImageSource _icon; 
		
		public WinControlAnchorView()
        {
            this.Title = _titileName;
            // The main window is cast to the workbench type for its style, and the docking manager
            // is read from that window's dock container.
            if (WorkbenchSingleton.AppMainWindowStyle == AppMainWindowStyles.Fluent)
            {
                m_FluentWorkBench = WorkbenchSingleton.MainWindow as FluentWorkbench;
                m_dockingManager = m_FluentWorkBench.DockContainer.DockManager;
            }
            else if (WorkbenchSingleton.AppMainWindowStyle == AppMainWindowStyles.Modern)
            {
                m_WpfWorkBench = WorkbenchSingleton.MainWindow as WpfWorkbench;
                m_dockingManager = m_WpfWorkBench.DockContainer.DockManager;
            }
            m_dockingManager.ActiveContentChanged += new EventHandler(m_dockingManager_ActiveContentChanged);
            m_winFormHost = new WindowsFormsHost();
            // Any change of the host's Child makes the host the pane's content. Subclasses that
            // assign Content directly do not go through this.
            m_winFormHost.ChildChanged += (sender, e) => this.Content = m_winFormHost;
            ActiveAnchor();
          }

        public event EventHandler Actived;
        /// <summary>
        /// Actived fires only when the new active content is an IViewContent equal to this pane.
        /// </summary>
        void m_dockingManager_ActiveContentChanged(object sender, EventArgs e)
        {
            LayoutContent content = m_dockingManager.Layout.ActiveContent;
            if (content is IViewContent)
            {
                IViewContent vContent = content as IViewContent;
                if (vContent.Equals(this))
                {
                    if (Actived != null)
                        Actived(this, EventArgs.Empty);
                }
            }
        }
        
        public void ActiveAnchor()
        {
            m_dockingManager.ActiveContent = m_winFormHost;
        }

        #region IAnchorView

        public EnumAnchorLayoutSide AnchorSide
        {
            get { return _AnchorSide;}
            set { _AnchorSide = value; }
        }

        #endregion

        /// <summary>
        /// The base constructor does not call this; a subclass or factory must call it. The base
        /// version puts a multiline placeholder text box in the host.
        /// </summary>
        protected virtual void InitializeWinControl()
        {
            m_winFormHost.Child = new System.Windows.Forms.TextBox { Text = "这里是winform控件", Multiline = true };

        }


        #region IViewContent 成员

        public object Control
        {
            get
            {
                return m_winFormHost;
            }
        }

        public object Window
        {
            get { return this; }
        }

        public object InitiallyFocusedControl
        {
            get { return m_winFormHost.Child; }
        }

        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }

        public void SwitchView(int viewNumber)
        {
        }
        private EnumAnchorLayoutSide _AnchorSide = EnumAnchorLayoutSide.Left;
        #endregion

        #region IWorkbenchWindow 成员

        /// <summary>
        /// Closing is cancelled when VerifyClose returns false; here it returns true.
        /// </summary>
        protected override void OnClosing(CancelEventArgs args)
        {
            args.Cancel = !VerifyClose();
        }

        public bool VerifyClose()
        {
            return true;
        }
        /// <summary>
        /// The force flag is not read: the pane closes and true is returned.
        /// </summary>
        public bool ViewClose(bool force)
        {
            Close();
            return true;
        }
        #endregion

        public void SelectControl()
        {
            m_winFormHost.Child.Focus();
        }
        public FileName PrimaryFileName { get { return _primaryfileName; } }

        #region IDisposable 成员
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes the hosted WinForms child before the host, then drops the references to the
        /// host and the icon.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            if (m_winFormHost.Child != null) m_winFormHost.Child.Dispose();
            m_winFormHost.Dispose();
            m_winFormHost = null;
            _icon = null;
        }
        #endregion

        #region IServiceProvider 成员

        /// <summary>
        /// Returns null for every service type.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return null;
        }
        #endregion

        #region IAutoHide
        /// <summary>
        /// The getter reports the pane's actual auto-hidden state. The setter stores the flag and
        /// toggles only when it is true, so setting false does not unhide the pane.
        /// </summary>
        public bool IsAutoHide
        {
            get { return this.IsAutoHidden; }
            set
            {
                _isAutoHide = value;
                if (_isAutoHide)
                    this.ToggleAutoHide();
            }
        }
        private bool _isAutoHide = false;

        /// <summary>
        /// Each call toggles the pane while the flag is true, so two calls in a row return it to
        /// its earlier state.
        /// </summary>
        public void AutoHide()
        {
            if (_isAutoHide)
                this.ToggleAutoHide();
            
        }
        #endregion

        #region IViewContent 成员

        /// <summary>
        /// Explicit implementation that maps IViewContent.Title onto the pane's Title.
        /// </summary>
        string IViewContent.Title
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
        #endregion
    }
}
