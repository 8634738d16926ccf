/*
 * Hosts the survey-line control in a document window as a lazily created singleton. The first
 * GetInstance call constructs the window and runs InitializeWinControl once. That call builds the
 * SurveyLine control, binds it to the shared SurveyLineViewModel and sets that model's project
 * folder to the configured project path.
 */
using EngineBase.GUI;

namespace RasterTransAddin.View.SurveyLine
{
    /// <summary>
    /// 调查路线外的数据转换
    /// </summary>
    public class SurveyLineDocView : WpfControlDocView
    {
        private static SurveyLineDocView m_Instance = null;

        /// <summary>
        /// 获取调查路线外的数据转换实例
        /// </summary>
        public static SurveyLineDocView GetInstance
        {
            get 
            { 
                if (m_Instance == null)
                {
                    m_Instance = new SurveyLineDocView();
                    m_Instance.InitializeWinControl();
                }
                return m_Instance; 
            }
        }
        SurveyLine m_navigationNodeCtrl = null;

        protected override void InitializeWinControl()
        {
            this.Title = "调查路线制作";
            m_navigationNodeCtrl = new SurveyLine();
            var viewModel = SurveyLineViewModel.CreateInstance();
            viewModel.OutputDataPath = EngineBase.Services.DbPath.Config.ProjectPath;
            m_navigationNodeCtrl.DataContext = viewModel;
            this.Content = m_navigationNodeCtrl;

        }

        public void SelectRasterPath()
        { 
            
        }

        protected override void OnClosed()
        {
            // Closing drops the control reference but leaves m_Instance set, so later GetInstance
            // calls return this same object without running InitializeWinControl again.
            if (m_navigationNodeCtrl != null)
                m_navigationNodeCtrl = null;
            base.OnClosed();
        }
    }
}
