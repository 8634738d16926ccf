/*
 * Hosts the thematic-data control as one lazily created document view. The first GetInstance call
 * builds the view and runs InitializeWinControl, which creates the control, gives it a new view
 * model seeded with the project path, and makes it the view's content.
 */
using EngineBase;
using EngineBase.GUI;

namespace RasterTransAddin.View.ThematicDataTran
{
    public class ThematicDataTranDocView : WpfControlDocView
    {
        /// <summary>
        /// 单实例
        /// </summary>
        public static ThematicDataTranDocView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new ThematicDataTranDocView();
                    // The constructor is empty, so a view created directly with new has no title
                    // or content until this runs.
                    m_Instance.InitializeWinControl();
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Never reset in this class, OnClosed included, so later GetInstance calls return this
        /// same object.
        /// </summary>
        static ThematicDataTranDocView m_Instance = null;

        //导航视图控制器
        ThematicDataTran m_navigationNodeCtrl = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ThematicDataTranDocView()
        {

        }

        /// <summary>
        /// 初始化page页面显示
        /// </summary>
        protected override void InitializeWinControl()
        {
            this.Title = "专题数据制作";

            m_navigationNodeCtrl = new ThematicDataTran();
            ThematicDataTranViewModel viewModel = ThematicDataTranViewModel.CreateInstance();
            // Read once, when the view is built.
            viewModel.OutputDataPath = EngineBase.Services.DbPath.Config.ProjectPath;
            this.m_navigationNodeCtrl.DataContext = viewModel;
            this.Content = m_navigationNodeCtrl;
        }

        public void SelectRasterPath()
        { 
        }

        protected override void OnClosed()
        {
            // Only the control reference is dropped; the cached instance stays.
            if (m_navigationNodeCtrl!=null)
                m_navigationNodeCtrl = null;
            base.OnClosed();
        }


    }
}
