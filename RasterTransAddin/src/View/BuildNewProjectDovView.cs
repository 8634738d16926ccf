/*
 * Shows the BuildNewProject control as a document view. Unlike a create-once singleton,
 * GetInstance reruns InitializeWinControl on every access. Each access therefore builds a fresh
 * control and wires its close callback to this view. It also clears the raster, vector and basic
 * import collections of the ThematicDataTranViewModel before binding it to the control's
 * ThematicData part.
 */
using System.Windows;

using EngineBase.GUI;
using EngineBase.Services;
using RasterTransAddin.View.ThematicDataTran;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;


namespace RasterTransAddin.View
{
    /// <summary>
    /// 新建项目界面处理
    /// </summary>
    public class BuildNewProjectDovView : WpfControlDocView
    {
        public static BuildNewProjectDovView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new BuildNewProjectDovView();
                }
                // Runs on every access, not just the first, so the previous control is replaced
                // and the import lists are emptied each time the view is requested.
                m_Instance.InitializeWinControl();
                return m_Instance;
            }
        }


        private BuildNewProject m_navigationNodeCtrl = null;
        private static BuildNewProjectDovView m_Instance = null;
        protected override void InitializeWinControl()
        {
            this.Title = "新建图幅数据";            
            m_navigationNodeCtrl = new BuildNewProject();
            // The control holds no reference to its host view, so it closes the view through this
            // callback.
            m_navigationNodeCtrl.CloseCurrentWin = delegate
              {
                  this.Close();
              };//通过委托实现功能关闭

            // The three collections are cleared before binding, so the control opens with empty
            // import lists.
            ThematicDataTranViewModel thematicDataTranViewModel = ThematicDataTranViewModel.CreateInstance();
            thematicDataTranViewModel.ImporttRasterDataCollect.Clear();
            thematicDataTranViewModel.ImporttVectorDataCollect.Clear();
            thematicDataTranViewModel.ImporttBasicDataCollect.Clear();
            m_navigationNodeCtrl.ThematicData.DataContext = thematicDataTranViewModel;

            this.Content = m_navigationNodeCtrl;
        }

        public void SelectRasterPath()
        {
        }

        protected override void OnClosed()
        {
            // m_Instance is not reset, but the next GetInstance rebuilds the control anyway.
            if (m_navigationNodeCtrl != null)
                m_navigationNodeCtrl = null;

            base.OnClosed();
        }
    }
}
