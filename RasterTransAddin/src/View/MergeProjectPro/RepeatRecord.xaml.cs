/*
 * Code-behind of a WPF window that only loads its RepeatRecord XAML layout when constructed.
 */
using System.Windows;

namespace RasterTransAddin.View.MergeProjectPro
{
    /// <summary>
    /// RepeatRecord.xaml 的交互逻辑
    /// </summary>
    public partial class RepeatRecord : Window
    {
        public RepeatRecord()
        {
            InitializeComponent();
        }
    }
}
