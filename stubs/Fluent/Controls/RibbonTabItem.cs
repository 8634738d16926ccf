// Stand-in for Fluent.RibbonTabItem and Fluent.RibbonContextualTabGroup: a ribbon tab (a tab of the
// ribbon's tab control: a header and its groups, which it shows side by side) and a group of
// contextual tabs.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class RibbonTabItem : TabItem
    {
        private readonly ObservableCollection<RibbonGroupBox> _groups = new ObservableCollection<RibbonGroupBox>();
        private readonly StackPanel _groupsPanel = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonTabItem()
        {
            Content = _groupsPanel;
            _groups.CollectionChanged += (sender, e) =>
            {
                _groupsPanel.Children.Clear();
                foreach (RibbonGroupBox group in _groups)
                    _groupsPanel.Children.Add(group);
            };
        }

        public ObservableCollection<RibbonGroupBox> Groups
        {
            get { return _groups; }
        }
    }

    public class RibbonContextualTabGroup : Control
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(string), typeof(RibbonContextualTabGroup), new FrameworkPropertyMetadata(null));

        private readonly ObservableCollection<RibbonTabItem> _items = new ObservableCollection<RibbonTabItem>();

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>The tabs of the group.</summary>
        public ObservableCollection<RibbonTabItem> Items
        {
            get { return _items; }
        }
    }
}
