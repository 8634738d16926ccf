/*
 * Keeps one document view for a new project whose content is an EditProjectView, created together
 * with the view on the first GetInstance.
 */
using EngineBase.GUI;

namespace RasterTransAddin.View
{
    /// <summary>
    /// 新建项目界面，内容为 EditProjectView
    /// </summary>
    public class NewProjectView : WpfControlDocView
    {
        public static NewProjectView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new NewProjectView();
                    m_Instance.InitializeWinControl();
                }
                return m_Instance;
            }
        }
        private static NewProjectView m_Instance = null;

        private EditProjectView m_navigationNodeCtrl = null;

        protected override void InitializeWinControl()
        {
            this.Title = "新建项目";
            m_navigationNodeCtrl = new EditProjectView();
            this.Content = m_navigationNodeCtrl;
        }

        protected override void OnClosed()
        {
            // Only the field's reference is dropped; GetInstance keeps returning the cached view
            // and does not run InitializeWinControl again.
            if (m_navigationNodeCtrl != null)
                m_navigationNodeCtrl = null;
            base.OnClosed();
        }
    }
}
