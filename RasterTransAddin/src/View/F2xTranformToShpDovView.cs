/*
 * Hosts the F2xToShp control in one document view for survey data conversion. InitializeWinControl
 * binds the control to the view model from CreateInstance and hands the model a reference back to
 * the control.
 */
using EngineBase.GUI;

namespace RasterTransAddin.View
{
    /// <summary>
    /// 调查数据转换为Shp数据
    /// </summary>
    public class F2xTranformToShpDovView : WpfControlDocView
    {
        /// <summary>
        /// Created once; the control is bound to the shared F2xTranformToShpViewModel.
        /// </summary>
        public static F2xTranformToShpDovView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new F2xTranformToShpDovView();
                    m_Instance.InitializeWinControl();
                }
                return m_Instance;
            }
        }
        private static F2xTranformToShpDovView m_Instance = null;

        private F2xToShp m_navigationNodeCtrl = null;

        protected override void InitializeWinControl()
        {
            this.Title = "调查数据转换";
            m_navigationNodeCtrl = new F2xToShp();
            F2xTranformToShpViewModel viewModel = F2xTranformToShpViewModel.CreateInstance();
            // The model holds the control while also being its data context, so the two reference
            // each other.
            viewModel.View = m_navigationNodeCtrl;
            m_navigationNodeCtrl.DataContext = viewModel;
            this.Content = m_navigationNodeCtrl;
        }

        protected override void OnClosed()
        {
            // Only the field's reference is dropped; GetInstance keeps returning this cached view
            // and does not build its content again.
            if (m_navigationNodeCtrl != null)
                m_navigationNodeCtrl = null;
            base.OnClosed();
        }
    }
}
