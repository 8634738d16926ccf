using System.Windows.Controls;

namespace RasterTransAddin.View
{
    /// <summary>
    /// IssuePlotControl.xaml 的交互逻辑: lists projects (ProjectCatalog) by name.
    /// </summary>
    public partial class IssuePlotControl : UserControl
    {
        public IssuePlotControl()
        {
            InitializeComponent();
        }
    }
}
