/*
 * Code-behind for a user control that only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;
namespace FileMenuAddin.View
{
    /// <summary>
    /// InfoUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class InfoUserControl : UserControl
    {
        public InfoUserControl()
        {
            InitializeComponent();
        }
    }
}
