/*
 * Code-behind for TestControl that only loads its XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace RasterTransAddin.ViewModel
{
    /// <summary>
    /// TestControl.xaml 的交互逻辑
    /// </summary>
    public partial class TestControl : UserControl
    {
        public TestControl()
        {
            InitializeComponent();
        }
    }
}
