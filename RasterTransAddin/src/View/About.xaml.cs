using System.Windows;
using System.Windows.Controls;

namespace RasterTransAddin.View
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : UserControl
    {
        public About()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置更新时间
        /// </summary>
        /// <param name="date"></param>
        public void SetUpdateDate(string date)
        {
            // The text is shown as given. No date parsing or formatting happens here.
            txbModifyDate.Text = date;
        }
    }
}
