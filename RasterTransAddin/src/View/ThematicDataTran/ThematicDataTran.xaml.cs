/*
 * Code-behind for a WPF user control: the constructor loads the layout declared in XAML, and the
 * two list-box selection handlers take no action.
 */
using System.Windows;
using System.Windows.Controls;
using SourceDataStruct;

namespace RasterTransAddin.View.ThematicDataTran
{
    /// <summary>
    /// ThematicDataTran.xaml 的交互逻辑
    /// </summary>
    public partial class ThematicDataTran : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public ThematicDataTran()
        {
            // Named elements and event hookups declared in the XAML are usable only after this
            // call.
            InitializeComponent();
        }

        private void m_listBoxPolt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void m_listBoxVector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }


    
}
