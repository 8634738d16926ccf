/*
 * Provides a dirty-tracking AvalonDock document tab that the workbench treats as a view, with
 * load, save and save-as hooks for subclasses. As in the anchor view, the constructor finds the
 * docking manager from the main window style and relays activation as Actived. IsDirty raises
 * IsDirtyChanged, which the constructor uses to keep a trailing '*' on the title. Closing passes
 * through VerifyClose, which may prompt to save. Save writes to PrimaryFileName through the
 * virtual Save(string), or falls back to SaveAs when no file name is known, and only a successful
 * write clears the dirty flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using ICSharpCode.Core;
using EngineBase;
using System.Runtime.InteropServices;
using System.Text;

namespace EngineBase.GUI
{
    /// <summary>
    /// Wpf对象视图
    /// </summary>
    public class WpfControlDocView : LayoutDocument, IViewContent, IDisposable, IServiceProvider, ICanBeDirty, IDocView
    {
        protected FluentWorkbench m_FluentWorkBench;
        protected WpfWorkbench m_WpfWorkBench;
        protected DockingManager m_dockingManager;
        protected string _fullFileName;
        protected ImageSource _icon;
        protected bool _isDirty;
        protected ICSharpCode.Core.FileName _primaryfileName;
       
       /// <summary>
        /// 激活控件时出发，激活当前视图或者选择使用当前控件打开
        /// </summary>
        public event EventHandler Actived;

        /// <summary>
        /// The title-marker handler is attached before IsDirty is set to true, so a new view starts
        /// dirty and titled 未命名*: _isDirty begins false, the change raises IsDirtyChanged, and the
        /// handler appends '*'.
        /// </summary>
        public WpfControlDocView()
        {

            _fullFileName = "未命名";
            this.Title = _fullFileName;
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
            this.IsDirtyChanged += delegate
            {
                // Trim removes every leading and trailing '*', so repeated markers are cleared in
                // one step.
                if (this.IsDirty)
                    this.Title += "*";
                else
                    this.Title = this.Title.Trim(new char[] { '*' });
            };
            IsDirty = true;
        }

        #region IViewContent接口
        /// <summary>
        /// Same activation relay as the anchor view; it is detached in OnClosing once a close goes
        /// ahead.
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

        protected virtual void InitializeWinControl()
        {
            this.Content = new TextBlock() { Text = "这里是wpf控件" };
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
        #endregion

        #region  IDocView_LL接口

        /// <summary>
        /// The ActiveContentChanged handler is removed only when the close is not cancelled, so a
        /// view kept open by the save prompt still reports activation.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs args)
        {
            args.Cancel = !VerifyClose();
            if (!args.Cancel)
                m_dockingManager.ActiveContentChanged -= m_dockingManager_ActiveContentChanged;
        }

        /// <summary>
        /// 视图关闭
        /// </summary>
        /// <param name="force"></param>
        /// <returns></returns>
        public bool ViewClose(bool force)
        {
            // force clears the dirty flag first, so VerifyClose skips the save prompt and unsaved
            // changes are discarded.
            if (force)
                this.IsDirty = false;
            if (VerifyClose())
            {
                this.Close();
                return true;
            }
            // Reached when the user cancels the prompt, or chooses to save and the save fails.
            return false;
        }

        /// <summary>
        ///  关闭视图时
        /// </summary>
        /// <returns></returns>
        private bool VerifyClose()
        {
            // Prompts only when the view is dirty and the config allows it. Cancel (null) keeps
            // the view open. Yes saves and lets the close continue only when the save succeeds;
            // No discards and lets the close continue.
            if (this.IsDirty && ConfigService.IsShowDocViewClosingTip)
            {
                // The '*' marker is trimmed so the prompt shows the plain title.
                bool? dr = WpfMessageService.SafeThreadShowQuestion("界面 - [ " + Title.Trim(new char[] { '*' }) + " ] 的内容已更改，是否在关闭前保存?", "保存更改", false);
                if (dr == null)
                    return false;
                else
                {
                    if (dr == true)
                    {
                        if (!this.Save())
                            return false;
                    }
                    else if (dr == false)
                    {
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 文档激活时，默认的控件焦点位置
        /// </summary>
        public void SelectControl()
        {
        }

        /// <summary>
        /// IsDirtyChanged fires only on a real change, so setting the same value twice does not
        /// append a second '*'.
        /// </summary>
        public virtual bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    if (this.IsDirtyChanged != null)
                    {
                        this.IsDirtyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        public event EventHandler IsDirtyChanged;

        public FileName PrimaryFileName
        {
            get
            {
                return _primaryfileName;
            }
            set
            {
                _primaryfileName = value;
            }
        }

        /// <summary>
        /// 包含文件位置路径
        /// </summary>
        public string FullFileName
        {
            get { return _fullFileName; }
            set { _fullFileName = value; }
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="fileName"></param>
        public virtual void Load(string fileName)
        {
            // Sets _isDirty directly, bypassing IsDirtyChanged; the title is replaced by the file
            // name here, so any '*' marker goes with it.
            _fullFileName = fileName;
            _primaryfileName = new FileName(_fullFileName);
            this.Title = _primaryfileName;
            _isDirty = false;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="fileName"></param>
        protected virtual bool Save(string fileName)
        {
            // Base write hook that reports success without writing anything; derived views
            // override it to persist their content to fileName.
            return true;
        }

        /// <summary>
        /// 另存
        /// </summary>
        public virtual bool SaveAs()
        {
            // Base SaveAs reports success without touching IsDirty, so a view with no file name
            // stays dirty after Save unless a subclass overrides this, for example with
            // ShowSaveAsDialog.
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // With no primary file name, saving is delegated entirely to SaveAs and its result
            // returned as is.
            if (_primaryfileName == null)
            {
                return SaveAs();
            }
            else
            {
                // IsDirty is cleared only on success, so a failed write keeps the '*' and makes
                // VerifyClose keep the view open.
                if (Save(_primaryfileName))
                {
                    IsDirty = false;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 根据对于插入书，生产字符串
        /// </summary>
        /// <param name="addInTreePath"></param>
        /// <returns></returns>
        public static string GetFileFilter(string addInTreePath)
        {
            // Builds a file-dialog filter from the add-in tree strings, each expected as
            // 'description|pattern'. For the entries 'Text|*.txt' and 'Image|*.png' the result is
            // 'All known file types|*.txt;*.png;|Text|*.txt|Image|*.png|All files|*.*'. An entry
            // without '|' gives IndexOf -1, so the whole entry lands in the combined pattern; with
            // no entries the result is 'All known file types||All files|*.*'.
            StringBuilder b = new StringBuilder();
            b.Append("All known file types|");
            foreach (string path in AddInTree.BuildItems<string>(addInTreePath, null))
            {
                b.Append(path.Substring(path.IndexOf('|') + 1));
                b.Append(';');
            }
            // The tree is read a second time to append each entry as its own filter pair after the
            // combined one.
            foreach (string path in AddInTree.BuildItems<string>(addInTreePath, null))
            {
                b.Append('|');
                b.Append(path);
            }
            b.Append("|All files|*.*");
            return b.ToString();
        }

        /// <summary>
        /// 显示另存为窗口
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="defaultExtension"></param>
        /// <returns></returns>
        protected bool ShowSaveAsDialog(string filter, string defaultExtension)
        {
            // The dialog is disposed on leaving the using block whether or not the user confirmed.
            using (SaveFileDialog sf = new SaveFileDialog())
            {
                sf.Filter = filter;
                sf.DefaultExt = defaultExtension;
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    // PrimaryFileName is updated before writing, so it keeps the chosen path even
                    // if Save(string) then fails; false is returned both for a cancelled dialog
                    // and for a failed write.
                    _primaryfileName = new FileName(sf.FileName);
                    if (Save(sf.FileName))
                    {
                        IsDirty = false;
                        return true;
                    }
                }
            }
            return false;
        }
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

            // The COM release is attempted only when the icon actually is a COM object; Content is
            // cleared too, so this view no longer references the hosted control.
            if (_icon!=null && System.Runtime.InteropServices.Marshal.IsComObject(_icon))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_icon);
            this.Content = null;
            _icon = null;
        }     
        #endregion

        #region IServiceProvider 成员

        public object GetService(Type serviceType)
        {
            return null;
        }


        /// <summary>
        /// Explicit interface implementation, so IViewContent.Title reads and writes the same
        /// LayoutContent.Title that carries the '*' marker.
        /// </summary>
        string IViewContent.Title { get=> base.Title; set =>base.Title=value; }
        #endregion

    }
}
