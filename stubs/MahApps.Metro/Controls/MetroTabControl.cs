// Stand-in for MahApps.Metro.Controls.BaseMetroTabControl / MetroTabControl / MetroTabItem: a tab
// control with the TabItemClosingEvent that the code subscribes to.
using System.ComponentModel;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public abstract class BaseMetroTabControl : TabControl
    {
        public delegate void TabItemClosingEventHandler(object sender, TabItemClosingEventArgs e);

        /// <summary>Raised before a tab item is closed; setting Cancel keeps it.</summary>
        public event TabItemClosingEventHandler TabItemClosingEvent;

        public class TabItemClosingEventArgs : CancelEventArgs
        {
        }
    }

    public class MetroTabControl : BaseMetroTabControl
    {
    }

    public class MetroTabItem : TabItem
    {
    }
}
