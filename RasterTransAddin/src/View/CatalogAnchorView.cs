/*
 * Supplies one raster-catalog anchor panel docked on the left, built on the first GetInstance and
 * returned unchanged afterwards.
 */
using EngineBase;
using EngineBase.GUI;

namespace RasterTransAddin.View
{
    /// <summary>
    /// 栅格数据目录面板，内容为 NavigationNodeCtrl
    /// </summary>
    public class CatalogAnchorView : WpfControlAnchorView
    {
        public static CatalogAnchorView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new CatalogAnchorView();
                    // InitializeWinControl runs only here, once, so the NavigationNodeCtrl content
                    // is created a single time and every later caller shares it.
                    m_Instance.InitializeWinControl();
                }
                return m_Instance;
            }
        }
        private static CatalogAnchorView m_Instance = null;

        private CatalogAnchorView()
        {
        }

        protected override void InitializeWinControl()
        {
            this.Title = "栅格数据目录";
            this.AnchorSide = EnumAnchorLayoutSide.Left;
            this.Content = new NavigationNodeCtrl();
        }
    }
}
