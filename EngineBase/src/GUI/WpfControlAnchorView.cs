/*
 * Wraps content as an AvalonDock anchorable pane that the workbench can treat as a view. The
 * constructor looks up the docking manager from the main window according to the configured window
 * style, listens for active-content changes and asks to be activated. Actived is raised whenever
 * the manager reports this pane as the active content. Closing goes through VerifyClose, which
 * here always allows it. IsAutoHide and AutoHide drive AvalonDock's auto-hide toggle from a
 * locally stored flag, and Dispose releases the icon when it is a COM object.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using EngineBase;
using EngineBase.View;

namespace EngineBase.GUI
{
    public class WpfControlAnchorView : LayoutAnchorable, IViewContent, IDisposable, IServiceProvider, IAnchorView, EngineBase.View.IAutoHide
    {
        protected FluentWorkbench m_FluentWorkBench;
        protected WpfWorkbench m_WpfWorkBench;
        /// <summary>
        /// Docking manager of the hosting workbench window; activation requests and the
        /// ActiveContentChanged subscription both go through it.
        /// </summary>
        protected DockingManager m_dockingManager;
        protected string _titileName = "未命名";
        protected ImageSource _icon;

        public event EventHandler Actived;

        /// <summary>
        /// Requires the main window style to be Fluent or Modern with the matching workbench type;
        /// for any other style m_dockingManager stays null and the subscription below throws.
        /// InitializeWinControl is not called here, so Content is whatever a subclass has set by
        /// then.
        /// </summary>
        public WpfControlAnchorView()
        {
            this.Title = _titileName;
            if (WorkbenchSingleton.AppMainWindowStyle == AppMainWindowStyles.Fluent)
            {
                m_FluentWorkBench = WorkbenchSingleton.MainWindow as FluentWorkbench;
                m_dockingManager = m_FluentWorkBench.DockContainer.DockManager;
            }
            else if(WorkbenchSingleton.AppMainWindowStyle == AppMainWindowStyles.Modern)
            {
                m_WpfWorkBench = WorkbenchSingleton.MainWindow as WpfWorkbench;
                m_dockingManager = m_WpfWorkBench.DockContainer.DockManager;
            }
            m_dockingManager.ActiveContentChanged += new EventHandler(m_dockingManager_ActiveContentChanged);
            ActiveAnchor();
        }

        /// <summary>
        /// Compares the manager's new active content with this instance through Equals, so only
        /// this pane's activation raises Actived and other views becoming active are ignored.
        /// </summary>
        private void m_dockingManager_ActiveContentChanged(object sender, EventArgs e)
        {
            LayoutContent layoutItem = m_dockingManager.Layout.ActiveContent;
            if (layoutItem is IViewContent)
            {
                IViewContent view = layoutItem as IViewContent;
                if (view.Equals(this))
                    if (this.Actived != null)
                        this.Actived(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 激活该区域控件
        /// </summary>
        public void ActiveAnchor()
        {
            // Activation is requested by assigning this pane's Content, not the pane itself, to
            // the manager's ActiveContent.
            m_dockingManager.ActiveContent = this.Content;
        }

        private EnumAnchorLayoutSide _AnchorSide = EnumAnchorLayoutSide.Left;
        /// <summary>
        /// 设定窗口显示区域
        /// </summary>
        public EnumAnchorLayoutSide AnchorSide
        {
            get { return _AnchorSide; }
            set { _AnchorSide = value; }
        }

        protected virtual void InitializeWinControl()
        {
            this.Content = new TextBlock() { Text = "WPF!" };
        }
        public object Control
        {
            get
            {
                return this.Content;
            }
        }
        public object Window
        {
            get
            {
                return this;
            }
        }

        public object InitiallyFocusedControl
        {
            get
            {
                return this.Content;
            }
        }

        //几时释放图标句柄都无影响
        /// <summary>
        /// 图片图标
        /// </summary>
        public ImageSource Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }



        /// <summary>
        /// 选择具体某页面
        /// </summary>
        /// <param name="viewNumber"></param>
        public void SwitchView(int viewNumber)
        {
        }

        #region  提供IDocView_LL接口的方法

        /// <summary>
        /// Cancels the close whenever VerifyClose returns false; the VerifyClose below always
        /// returns true.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs args)
        {
            args.Cancel = !VerifyClose();
        }

        /// <summary>
        ///  关闭视图时
        /// </summary>
        /// <returns></returns>
        public bool VerifyClose()
        {
            return true;
        }

        /// <summary>
        /// 视图关闭
        /// </summary>
        /// <param name="force"></param>
        /// <returns></returns>
        public bool ViewClose(bool force)
        {
            // force is not consulted: the pane is closed and true is returned in every case.
            this.Close();
            return true;
        }

        /// <summary>
        /// 文档激活时，默认的控件焦点位置
        /// </summary>
        public void SelectControl()
        {
        }


        public ICSharpCode.Core.FileName PrimaryFileName
        {
            get { return _primaryfileName; }
        }
        protected ICSharpCode.Core.FileName _primaryfileName = null;

        #endregion



        #region IDisposable Support

        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”中。
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            // 释放不受控资源。
            if (_icon != null && System.Runtime.InteropServices.Marshal.IsComObject(_icon))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_icon);
            // The reference is dropped whether or not it was a COM object, so Icon reads null
            // after disposal.
            _icon = null;
        }
        #endregion

        #region IServiceProvider 成员

        public object GetService(Type serviceType)
        {
            return null;
        }

        #endregion


        #region IAutoHide接口
        /// <summary>
        /// The getter reports AvalonDock's actual IsAutoHidden state, while the setter only records
        /// the request in _isAutoHide, so the two can differ. Setting true calls ToggleAutoHide,
        /// which flips the pane between docked and auto-hidden; setting false leaves the pane as it
        /// is.
        /// </summary>
        public bool IsAutoHide
        {
            get { return this.IsAutoHidden; }
            set
            {
                _isAutoHide = value;
                if(_isAutoHide)
                this.ToggleAutoHide();
            }
        }

        /// <summary>
        /// Toggles only when the stored flag is true; each call flips the state again, so two calls
        /// return the pane to where it started.
        /// </summary>
        public void AutoHide()
        {
            if (_isAutoHide == true)
                this.ToggleAutoHide();
        }

        private bool _isAutoHide = false;
        #endregion
        /// <summary>
        /// Explicit IViewContent.Title forwards to LayoutContent.Title so the dock tab and the view
        /// interface share one title.
        /// </summary>
        string IViewContent.Title { get=> base.Title; set=> base.Title = value; }
    }
}
