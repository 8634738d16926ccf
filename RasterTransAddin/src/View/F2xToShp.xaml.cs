/*
 * Code-behind that only loads the F2xToShp XAML layout when constructed.
 */
using System.Windows.Controls;

namespace RasterTransAddin.View
{
    /// <summary>
    /// F2xToShp.xaml 的交互逻辑
    /// </summary>
    public partial class F2xToShp : UserControl
    {
        public F2xToShp()
        {
            InitializeComponent();
        }
    }
}
