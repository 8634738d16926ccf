namespace RasterTransAddin.View
{
    /// <summary>
    /// The project list of ByServeyDataView for converted projects, kept as a single shared
    /// instance; as there, each GetInstance builds a new list control.
    /// </summary>
    public class ByTranformDataView : ByServeyDataView
    {
        public static new ByTranformDataView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new ByTranformDataView();
                }
                m_Instance.InitializeWinControl();
                return m_Instance;
            }
        }
        private static ByTranformDataView m_Instance = null;

        private ByTranformDataView()
        {
        }

        protected override void InitializeWinControl()
        {
            base.InitializeWinControl();
            Title = "已转换数据";
        }
    }
}
