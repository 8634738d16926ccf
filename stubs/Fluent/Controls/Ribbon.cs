// Stand-in for Fluent.Ribbon: the ribbon control, keeping its tabs, contextual groups, application
// menu, quick access items, tool bar items and selected tab (its default style, in
// Themes/Generic.xaml, shows them); Ribbon.Localization holds the culture of the ribbon's own texts.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class Ribbon : Control
    {
        private static readonly RibbonLocalization localization = new RibbonLocalization();

        public static readonly DependencyProperty MenuProperty = DependencyProperty.Register(
            "Menu", typeof(UIElement), typeof(Ribbon), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SelectedTabItemProperty = DependencyProperty.Register(
            "SelectedTabItem", typeof(RibbonTabItem), typeof(Ribbon), new FrameworkPropertyMetadata(null));

        private readonly ObservableCollection<RibbonTabItem> _tabs = new ObservableCollection<RibbonTabItem>();
        private readonly ObservableCollection<RibbonContextualTabGroup> _contextualGroups = new ObservableCollection<RibbonContextualTabGroup>();
        private readonly ObservableCollection<QuickAccessMenuItem> _quickAccessItems = new ObservableCollection<QuickAccessMenuItem>();
        private readonly ObservableCollection<UIElement> _toolBarItems = new ObservableCollection<UIElement>();

        static Ribbon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(typeof(Ribbon)));
        }

        public static RibbonLocalization Localization
        {
            get { return localization; }
        }

        public ObservableCollection<RibbonTabItem> Tabs
        {
            get { return _tabs; }
        }

        public ObservableCollection<RibbonContextualTabGroup> ContextualGroups
        {
            get { return _contextualGroups; }
        }

        public ObservableCollection<QuickAccessMenuItem> QuickAccessItems
        {
            get { return _quickAccessItems; }
        }

        public ObservableCollection<UIElement> ToolBarItems
        {
            get { return _toolBarItems; }
        }

        /// <summary>The application menu (for instance a Backstage).</summary>
        public UIElement Menu
        {
            get { return (UIElement)GetValue(MenuProperty); }
            set { SetValue(MenuProperty, value); }
        }

        public RibbonTabItem SelectedTabItem
        {
            get { return (RibbonTabItem)GetValue(SelectedTabItemProperty); }
            set { SetValue(SelectedTabItemProperty, value); }
        }
    }

    public class RibbonLocalization
    {
        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        public CultureInfo Culture
        {
            get { return _culture; }
            // In this stub the culture is only stored, with null falling back to the current UI
            // culture. No ribbon texts are loaded for it, unlike Fluent, where setting the culture
            // switches the ribbon's built-in texts.
            set { _culture = value ?? CultureInfo.CurrentUICulture; }
        }
    }
}
