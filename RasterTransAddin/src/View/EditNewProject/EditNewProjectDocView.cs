/*
 * Keeps one document view listing the projects in the new-data folder beneath the application
 * directory. The first GetInstance builds it and runs InitializeWinControl, which pairs an
 * ExitingProjManageView with a fresh ExistingFrojManageViewModel loaded from that folder.
 * RefreshItems reloads the same model in place, so the bound control keeps its data context.
 * MobileTerminalDirectory is a settable store that callers read and replace.
 */
using System;
using System.ComponentModel;
using RasterTransAddin.View.ExistingProjManage;

namespace RasterTransAddin.View.EditNewProject
{
    /// <summary>
    /// Lists the projects under 数据目录\新建数据 and keeps the folders found on the connected mobile
    /// terminal. A single instance is read through GetInstance.
    /// </summary>
    public class EditNewProjectDocView : EngineBase.GUI.WpfControlDocView
    {
        #region 单例模式
        private static EditNewProjectDocView m_Instance = null;
        public static EditNewProjectDocView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new EditNewProjectDocView();
                    m_Instance.InitializeWinControl();
                }
                return m_Instance;
            }
        }
        #endregion

        #region 字段
        private ExistingFrojManageViewModel m_projViewModel = null;
        private ExitingProjManageView m_projCtrl = null;
        private PathItems m_mobileTerminalDirectory = new PathItems();
        //新建项目的路径
        private string m_Path = AppDomain.CurrentDomain.BaseDirectory + "数据目录\\新建数据\\";
        #endregion

        /// <summary>
        /// 移动终端上的数据目录
        /// </summary>
        public PathItems MobileTerminalDirectory
        {
            get { return m_mobileTerminalDirectory; }
            set { m_mobileTerminalDirectory = value; }
        }

        private EditNewProjectDocView()
        {
        }

        protected override void InitializeWinControl()
        {
            Title = "新建项目管理";
            // The view starts marked unedited.
            this.IsDirty = false;
            m_projCtrl = new ExitingProjManageView();
            m_projViewModel = new ExistingFrojManageViewModel();
            m_projViewModel.getOldProjectDataCollection(m_Path);
            m_projCtrl.DataContext = m_projViewModel;
            base.Content = m_projCtrl;
        }

        /// <summary>
        /// Reloads the project list from disk.
        /// </summary>
        public void RefreshItems()
        {
            // Needs m_projViewModel from InitializeWinControl, which GetInstance runs before
            // handing out the instance.
            m_projViewModel.getOldProjectDataCollection(m_Path);
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            // IsDirty is cleared before the base closing logic runs, so the view always closes
            // marked unedited.
            this.IsDirty = false;
            base.OnClosing(args);
        }
    }
}
