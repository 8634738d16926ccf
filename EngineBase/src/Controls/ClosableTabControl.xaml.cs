/*
 * Hosts closable tabs as a MetroTabControl subclass whose layout comes from its XAML. The
 * tab-closing handler has an empty body, so it adds nothing when a tab closes.
 */
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.WinForms;
using ICSharpCode.Core.Fluent;
using MahApps.Metro.Controls;

namespace EngineBase.Controls
{
    /// <summary>
    /// Interaction logic for ClosableTabControl.xaml
    /// </summary>
    public partial class ClosableTabControl : MetroTabControl
    {
        public ClosableTabControl()
        {
            InitializeComponent();
        }


        private void MetroTabControl_TabItemClosingEvent(object sender, BaseMetroTabControl.TabItemClosingEventArgs e)
        {
        }
    }
}
