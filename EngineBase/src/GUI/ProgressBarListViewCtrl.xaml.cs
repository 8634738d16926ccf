/*
 * Code-behind whose constructor loads the control's XAML content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using EngineBase.Controls;

namespace EngineBase.GUI
{
    /// <summary>
    /// ProgressBarListViewCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressBarListViewCtrl :UserControlEx
    {
        public ProgressBarListViewCtrl()
        {
            InitializeComponent();
        }
    }
}
