// Stand-in for MahApps.Metro.Controls.BaseMetroTabControl / MetroTabControl / MetroTabItem: a tab
// control whose items can be closed; TabItemClosingEvent is raised before a tab is removed and
// may cancel it.
using System.ComponentModel;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public abstract class BaseMetroTabControl : TabControl
    {
        public delegate void TabItemClosingEventHandler(object sender, TabItemClosingEventArgs e);

        /// <summary>Raised before a tab item is closed; setting Cancel keeps it.</summary>
        public event TabItemClosingEventHandler TabItemClosingEvent;

        /// <summary>Closes a tab item (removes it from Items) unless a handler cancels.</summary>
        internal bool CloseItem(MetroTabItem item)
        {
            TabItemClosingEventArgs args = new TabItemClosingEventArgs(item);
            if (TabItemClosingEvent != null)
                TabItemClosingEvent(this, args);
            if (args.Cancel)
                return false;
            if (ItemsSource == null)
                Items.Remove(item);
            return true;
        }

        public class TabItemClosingEventArgs : CancelEventArgs
        {
            internal TabItemClosingEventArgs(MetroTabItem item)
            {
                ClosingTabItem = item;
            }

            public MetroTabItem ClosingTabItem { get; private set; }
        }
    }

    public class MetroTabControl : BaseMetroTabControl
    {
    }

    public class MetroTabItem : TabItem
    {
        /// <summary>Closes this tab through its owning Metro tab control.</summary>
        public bool Close()
        {
            BaseMetroTabControl owner = ItemsControl.ItemsControlFromItemContainer(this) as BaseMetroTabControl;
            return owner != null && owner.CloseItem(this);
        }
    }
}
