/*
 * Hosts the MobileTerminalDataCtrl in a right-docked anchor pane that cannot be closed, floated or
 * hidden. GetInstance creates the pane once, and nothing here clears the stored instance. The
 * panel's state lives in a MobileTermDataViewModel that is set as the control's DataContext. The
 * public members forward to that view model, so the directory list, the imported-data refresh and
 * the project-selection flag all pass through it. InitializeWinControl must run before any setter
 * or refresh call, and GetInstance makes sure it does.
 */
using System.Xml.Serialization;

using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using System.Windows.Forms;

using EngineBase.GUI;

namespace RasterTransAddin.MobileTerminal
{
    public class MobileTerminalDataView : WpfControlAnchorView
    {
        /// <summary>
        /// 新建项目数据输出的路经
        /// </summary>
        public PathItems MobileTerminalDirectory
        {
            get
            {
                return _mobileDataDirectory;
            }
            set
            {
                // The setter also passes the same collection object to the view model, so
                // assigning it here needs no separate refresh call.
                _mobileDataDirectory = value;
                _mobileTermViewModel.MobileDataDirectory = _mobileDataDirectory;
            }
        }
        private MobileTerminalDataView()
        { }

        private MobileTerminalDataCtrl m_mobileTermDataCtrl = null;
        private MobileTermDataViewModel _mobileTermViewModel = null;
        /// <summary>
        /// Starts as an empty collection, so the getter does not return null before a directory
        /// list is assigned.
        /// </summary>
        private PathItems _mobileDataDirectory=new PathItems();

        private static MobileTerminalDataView  m_mobileTermDataView = null;
        public static MobileTerminalDataView GetInstance
        {
            get
            {
                if (m_mobileTermDataView == null)
                {
                    m_mobileTermDataView = new MobileTerminalDataView();
                    // Initialization runs only when the instance is first created; later accesses
                    // return the control and view model already built.
                    m_mobileTermDataView.InitializeWinControl();

                }
                return m_mobileTermDataView;
            }
        }

        protected override void InitializeWinControl()
        {
            this.Title = "导入或合并项目";
            this.CanClose = false;
            this.CanFloat = false;
            this.CanHide = false;
            // This width is set on the shared workbench instance, not on this view alone.
            FluentWorkbench.Instance.AnchorDockWidth = 350;            
            this.AnchorSide = EnumAnchorLayoutSide.Right;
            m_mobileTermDataCtrl = new MobileTerminalDataCtrl();
            _mobileTermViewModel = new MobileTermDataViewModel();
            // RefreshItem runs before the control gets its DataContext. The view model's directory
            // collection is then cleared, so the panel starts with no directories until
            // MobileTerminalDirectory or RefreshMobilePlotItems supplies them.
            _mobileTermViewModel.RefreshItem();
          
            m_mobileTermDataCtrl.DataContext = _mobileTermViewModel;
            _mobileTermViewModel.MobileDataDirectory.Clear();
            this.Content = m_mobileTermDataCtrl;
        }

        /// <summary>
        /// 手簿数据表的统一刷新
        /// </summary>
        public void RefreshMobilePlotItems()
        {
            // Reassigns the stored collection to the view model, for cases where its contents
            // changed in place without the setter being called.
            _mobileTermViewModel.MobileDataDirectory =_mobileDataDirectory;
        }

        /// <summary>
        /// 已导入数据刷新
        /// </summary>
        public void RefreshImportedPlotItems()
        {
            _mobileTermViewModel.UpdateImportedCollect();
        }

        /// <summary>
        /// 选择项目界面是否可见
        /// </summary>
        /// <param name="isvisible"></param>
        public void SetCallBackVisible(bool isvisible)
        {
            _mobileTermViewModel.callbackSelectedProj = isvisible;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        protected override void OnClosed()
        {

            // Only the control field is cleared. m_mobileTermDataView is not reset, so GetInstance
            // keeps returning this same instance and does not rerun InitializeWinControl.
            if (m_mobileTermDataCtrl != null)
                m_mobileTermDataCtrl = null;

            base.OnClosed();
        }
    }
}
