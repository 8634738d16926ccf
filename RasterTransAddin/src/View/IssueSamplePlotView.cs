namespace RasterTransAddin.View
{
    /// <summary>
    /// The project list of ByServeyDataView for new projects, kept as a single shared instance;
    /// as there, each GetInstance builds a new list control.
    /// </summary>
    public class IssueSamplePlotView : ByServeyDataView
    {
        public static new IssueSamplePlotView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new IssueSamplePlotView();
                }
                m_Instance.InitializeWinControl();
                return m_Instance;
            }
        }
        private static IssueSamplePlotView m_Instance = null;

        private IssueSamplePlotView()
        {
        }

        protected override void InitializeWinControl()
        {
            base.InitializeWinControl();
            Title = "新建数据";
        }
    }
}
