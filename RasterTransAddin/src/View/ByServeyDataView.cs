/*
 * Hosts an IssuePlotControl in a document view reached through one static instance, and lets
 * callers put a list of project catalog entries into its list box. Each GetInstance access
 * rebuilds the hosted control. Items set by RefreshItems therefore last only until the next
 * access, so callers fetch the instance first and then call RefreshItems.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace RasterTransAddin.View
{
    public class ByServeyDataView:EngineBase.GUI.WpfControlDocView
    {
        #region 单例-得到本类的实例
        public static ByServeyDataView GetInstance
        {
            get
            {
                // The instance is created once and kept after the view closes, because OnClosed
                // clears only the control reference.
                if (m_issueSamplePlotView == null)
                {
                    m_issueSamplePlotView = new ByServeyDataView();
                }
                // Runs on every access, not just at creation, and replaces Content with a new,
                // empty control.
                m_issueSamplePlotView.InitializeWinControl();
                return m_issueSamplePlotView;
            }
        }
        #endregion
        //项目调查数据的窗口
        #region 字段
        IssuePlotControl m_issueCtrl = null;
        private static ByServeyDataView m_issueSamplePlotView = null;
        #endregion

        #region 构造

        protected ByServeyDataView()
        {
            
        }

        protected override void InitializeWinControl()
        {
            Title = "已调查数据";
            this.IsDirty = false;
            m_issueCtrl = new IssuePlotControl();
            base.Content = m_issueCtrl;
        }

        #endregion

        #region 方法

        public void RefreshItems(List<Model.ProjectCatalog> DataContext)
        {
            m_issueCtrl.m_listBoxPolt.ItemsSource = DataContext;
        }
        protected override void OnClosing(CancelEventArgs args)
        {
            this.IsDirty = false;
            base.OnClosing(args);
        }

        /// <summary>
        /// Once m_issueCtrl is cleared, RefreshItems would throw until GetInstance builds a new
        /// control.
        /// </summary>
        protected override void OnClosed()
        {
            if (m_issueCtrl != null)
                m_issueCtrl = null;
            base.OnClosed();
        }

        #endregion
    }
}
