/*
 * Hosts a SubmitToCenterDbView WPF control inside a document view and hands out one shared
 * instance of that view. The instance is built on first access, and its title and content are set
 * before it is returned.
 */
using System.Windows.Forms;
using System.Windows.Controls;
using System.Reflection.Emit;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;

using ICSharpCode.Widgets;
using RasterTransAddin.View.SubmitToCenterDb;

namespace RasterTransAddin.View
{
    public class SubmitToCenterDbDovView : EngineBase.GUI.WpfControlDocView
    {
        protected override void InitializeWinControl()
        {
            this.Title = "提交至中心库";
            m_navigationNodeCtrl = new SubmitToCenterDbView();
            this.Content = m_navigationNodeCtrl;
        }

        public void SelectRasterPath()
        {
        }

        /// <summary>
        /// Drops the reference to the hosted control before the base close logic runs. The static
        /// m_Instance is not reset here.
        /// </summary>
        protected override void OnClosed()
        {
            if (m_navigationNodeCtrl != null)
                m_navigationNodeCtrl = null;

            base.OnClosed();
        }

        private SubmitToCenterDbView m_navigationNodeCtrl = null;

        /// <summary>
        /// The first read creates the view and calls InitializeWinControl itself. Every later read
        /// returns that same object.
        /// </summary>
        public static SubmitToCenterDbDovView GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new SubmitToCenterDbDovView();
                    m_Instance.InitializeWinControl();
                }return m_Instance;
            }
        }
        private static SubmitToCenterDbDovView m_Instance = null;
    }
}
