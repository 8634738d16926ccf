using System.Windows;

using EngineBase.GUI;
using EngineBase.Services;
using MahApps.Metro.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;
using DbPath = EngineBase.Services.DbPath;


namespace RasterTransAddin.View
{
    /// <summary>
    /// 基础数据处理界面
    /// </summary>
    public class SelectRasterImageDovView : WpfControlDocView
    {
        /// <summary>
        /// Created and initialized on first use, so the same SelectProjectPath control, with its loaded
        /// tree and paths, is reused until the view is closed.
        /// </summary>
        public static SelectRasterImageDovView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new SelectRasterImageDovView();
                    m_Instance.InitializeWinControl();
                }
              
                return m_Instance;
            }
        }


        private SelectProjectPath m_navigationNodeCtrl = null;
        private static SelectRasterImageDovView m_Instance = null;
        protected override void InitializeWinControl()
        {
            this.Title = "基础数据处理";
            m_navigationNodeCtrl = new SelectProjectPath();

            this.Content = m_navigationNodeCtrl;
        }

        public void SelectRasterPath()               //  选择基础数据的路径
        {
            // The control's dialog also writes the choice to DbPath.Config.RasterDataPath.
            m_navigationNodeCtrl.SetPath();
        }

        protected override void OnClosed()
        {
            if (m_navigationNodeCtrl != null)
                m_navigationNodeCtrl = null;
            m_Instance = null;

            base.OnClosed();
        }
    }
}
