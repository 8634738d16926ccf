/*
 * Defines a MetroTabItem subclass whose content and appearance come entirely from its XAML, loaded
 * by InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System.Windows.Media.Animation;

namespace EngineBase.Controls
{
    /// <summary>
    /// ClosableTabItem.xaml 的交互逻辑
    /// </summary>
    public partial class ClosableTabItem : MetroTabItem
    {
        public ClosableTabItem()
        {
            InitializeComponent();
        }
    }
}
