/*
 * Document view for managing existing projects, reached through a lazily created single instance
 * that builds its control and view model once. The view model scans the folder in m_Path into its
 * project list, and RefreshItems reloads that list. Closing the view drops the instance, so the
 * next GetInstance starts over with a fresh scan and cleared check marks.
 */
using System;
using System.ComponentModel;

namespace RasterTransAddin.View.ExistingProjManage
{
    public class ExistingFrojManageDocView:EngineBase.GUI.WpfControlDocView
    {
        #region 单例模式

        private static ExistingFrojManageDocView m_issueSamplePlotView = null;
        public static ExistingFrojManageDocView GetInstance
        {
            get
            {
                // Unlike ByServeyDataView, the control and view model are built only on first
                // access after creation or close, so checked states survive later GetInstance calls.
                if (m_issueSamplePlotView == null)
                {
                    m_issueSamplePlotView = new ExistingFrojManageDocView();
                    m_issueSamplePlotView.InitializeWinControl();
                }
                return m_issueSamplePlotView;
            }
        }
        #endregion

        #region 属性
        public ExistingFrojManageViewModel _issuePlotViewModel = null;
        private ExitingProjManageView m_issueCtrl = null;
        #endregion

        #region 字段

     
        //旧项目的路径
        private string m_Path = AppDomain.CurrentDomain.BaseDirectory + "数据目录\\已调查数据\\";
        public bool isConnectionAndr = false;
        #endregion

        #region 构造函数
        private ExistingFrojManageDocView()
        {
            
        }

        protected override void InitializeWinControl()
        {            
            Title = "已有项目管理";
            this.IsDirty = false;                   
            m_issueCtrl = new ExitingProjManageView();
			_issuePlotViewModel = new ExistingFrojManageViewModel();       
            _issuePlotViewModel.getOldProjectDataCollection(m_Path);
            m_issueCtrl.DataContext = _issuePlotViewModel;
			
            base.Content = m_issueCtrl;
        }

        #endregion

        #region 方法

        /// <summary>
        /// Relies on InitializeWinControl having run, which GetInstance ensures. Reloading resets
        /// every project's IsChecked to false.
        /// </summary>
        public void RefreshItems()
        {
            _issuePlotViewModel.getOldProjectDataCollection(m_Path);
            m_issueCtrl.DataContext = _issuePlotViewModel;
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            this.IsDirty = false;
            base.OnClosing(args);
        }

        protected override void OnClosed()
        {
            if (m_issueCtrl != null)
                m_issueCtrl = null;
            // Clearing the static field makes the next GetInstance build a new view instead of
            // returning a closed one.
            m_issueSamplePlotView = null;
            // Resets the shared EjectVolume value on the removable-volume monitor whenever this
            // view closes.
            MonitorRemovableVolume.GetInstance.EjectVolume = 0;
            base.OnClosed();
        }

        #endregion

    }
}
